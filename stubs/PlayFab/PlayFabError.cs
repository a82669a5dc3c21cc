// Stand-in for PlayFab's error answer: the code and message a failed call hands its error callback.
namespace PlayFab
{
	public delegate void ErrorCallback(PlayFabError error);

	public enum PlayFabErrorCode { InvalidParams, AccountNotFound, NotAuthenticated, ServiceUnavailable }

	public class PlayFabError
	{
		public int HttpCode;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public object CustomData;
	}
}
