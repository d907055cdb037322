/*
 * Names the X-AUTH-TOKEN request parameter as one shared constant.
 */
namespace APIUtils.Constants
{
    public static class RequestParamNames
    {
        public const string XAuthToken = "X-AUTH-TOKEN";
    }
}
