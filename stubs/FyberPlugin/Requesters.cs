// Stand-in for Fyber's InterstitialRequester and RewardedVideoRequester: a request answers AdNotAvailable unless a test made the format available (Fyber.MakeAdAvailable), then AdAvailable.
namespace FyberPlugin
{
	public abstract class Requester
	{
		readonly AdFormat m_format;

		protected Requester(AdFormat format) { m_format = format; }

		public void Request()
		{
			if (Fyber.IsAdAvailable(m_format)) FyberCallback.RaiseAdAvailable(new Ad(m_format));
			else FyberCallback.RaiseAdNotAvailable(m_format);
		}
	}

	public class InterstitialRequester : Requester
	{
		InterstitialRequester() : base(AdFormat.INTERSTITIAL) { }

		public static InterstitialRequester Create() { return new InterstitialRequester(); }
	}

	public class RewardedVideoRequester : Requester
	{
		RewardedVideoRequester() : base(AdFormat.REWARDED_VIDEO) { }

		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
	}
}
