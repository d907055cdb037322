/*
 * Its message is a resource format string filled with the RequestParamNames.XAuthToken parameter
 * name.
 */
using APIUtils.Constants;

namespace APIUtils.Exceptions;

public class XAuthTokenNotProvidedException : Exception
{
    public XAuthTokenNotProvidedException() : base(string.Format(Resource.XAuthTokenNotProvided, RequestParamNames.XAuthToken))
    {
    }
}
