/*
 * A result type with two untyped object fields, Request and CustomData.
 */
namespace PlayFab.Internal
{
    public class PlayFabResultCommon
    {
        public object Request;
        public object CustomData;
    }
}
