// Stand-in for Fyber's Ad, AdResult, AdStatus, AdFormat and RequestError: a started ad raises AdStarted, then finishes at once as watched (OK, "CLOSE_FINISHED").
namespace FyberPlugin
{
	public enum AdFormat
	{
		REWARDED_VIDEO,
		INTERSTITIAL
	}

	public enum AdStatus
	{
		OK
	}

	public class Ad
	{
		public AdFormat AdFormat { get; private set; }

		internal Ad(AdFormat format) { AdFormat = format; }

		public void Start()
		{
			FyberCallback.RaiseAdStarted(this);
			FyberCallback.RaiseAdFinished(new AdResult(AdFormat, AdStatus.OK, "CLOSE_FINISHED"));
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; private set; }
		public AdStatus Status { get; private set; }
		public string Message { get; private set; }

		internal AdResult(AdFormat format, AdStatus status, string message)
		{
			AdFormat = format; Status = status; Message = message;
		}
	}

	public class RequestError
	{
		public string Description { get; private set; }

		internal RequestError(string description) { Description = description; }
	}
}
