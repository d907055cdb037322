namespace APIUtils
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resource
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp = new System.Resources.ResourceManager("APIUtils.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ApiNameIsRequired => ResourceManager.GetString("ApiNameIsRequired", resourceCulture);

        internal static string ApplicationIsStarting => ResourceManager.GetString("ApplicationIsStarting", resourceCulture);

        internal static string ApplicationStartedSuccessfully => ResourceManager.GetString("ApplicationStartedSuccessfully", resourceCulture);

        internal static string AppSettingsEntryNotFound => ResourceManager.GetString("AppSettingsEntryNotFound", resourceCulture);

        internal static string BadRequest => ResourceManager.GetString("BadRequest", resourceCulture);

        internal static string ConnectionStringNotFound => ResourceManager.GetString("ConnectionStringNotFound", resourceCulture);

        internal static string CouldNotExtractResponseMessage => ResourceManager.GetString("CouldNotExtractResponseMessage", resourceCulture);

        internal static string CriticalInitializationError => ResourceManager.GetString("CriticalInitializationError", resourceCulture);

        internal static string DatabaseNotSupported => ResourceManager.GetString("DatabaseNotSupported", resourceCulture);

        internal static string ErrorWritingRequestLogsToDatabase => ResourceManager.GetString("ErrorWritingRequestLogsToDatabase", resourceCulture);

        internal static string Forbidden => ResourceManager.GetString("Forbidden", resourceCulture);

        internal static string IniParseError => ResourceManager.GetString("IniParseError", resourceCulture);

        internal static string InvalidConnectionString => ResourceManager.GetString("InvalidConnectionString", resourceCulture);

        internal static string MissingData => ResourceManager.GetString("MissingData", resourceCulture);

        internal static string NotFound => ResourceManager.GetString("NotFound", resourceCulture);

        internal static string PowerBuilderError => ResourceManager.GetString("PowerBuilderError", resourceCulture);

        internal static string RestClientError => ResourceManager.GetString("RestClientError", resourceCulture);

        internal static string Success => ResourceManager.GetString("Success", resourceCulture);

        internal static string Unauthorized => ResourceManager.GetString("Unauthorized", resourceCulture);

        internal static string UnexpectedError => ResourceManager.GetString("UnexpectedError", resourceCulture);

        internal static string XAuthToken => ResourceManager.GetString("XAuthToken", resourceCulture);

        internal static string XAuthTokenExpired => ResourceManager.GetString("XAuthTokenExpired", resourceCulture);

        internal static string XAuthTokenInvalid => ResourceManager.GetString("XAuthTokenInvalid", resourceCulture);

        internal static string XAuthTokenNotProvided => ResourceManager.GetString("XAuthTokenNotProvided", resourceCulture);
    }
}
