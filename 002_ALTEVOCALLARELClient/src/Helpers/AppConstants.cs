/*
 * Holds the client's fixed settings: service endpoints, sign-in identifiers, timeouts, cache
 * lifetimes, display placeholders, file extensions, notification and retry values. Most members
 * are constants. The discovery address is worked out once, when the class is first initialised,
 * from an environment variable. The session identifier is created on first access and then kept
 * for the rest of the process.
 */
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class AppConstants
    {
        public const string QuantityUnitSecondGedmLocalId = "Std";

        public static readonly string DiscoveryServiceUri = Environment.GetEnvironmentVariable("CALLAREL_SERVER_URL") is string serverUrl ? new Uri(new Uri(serverUrl), "/discovery").ToString() : "https://discovery.example/api";

        public const string DiscoveryServiceAzureAdAppId = "00000000-0000-0000-0000-000000000000";

        public const string GraphUri = "https://graph.microsoft.com/beta";

        public const string GraphAdAppId = "https://graph.microsoft.com";

        public const string BearerIdentifier = "Bearer";

        public const string AuthenticationRedirectUri_UWP = "ms-appx-web://Microsoft.AAD.BrokerPlugIn/YOUR_PACKAGE_SID";

        public const string AuthenticationRedirectUri_Android = "ms-appx-web://Microsoft.AAD.BrokerPlugIn/YOUR_PACKAGE_SID";

        public const string AuthenticationRedirectUri_iOS = "ms-appx-web://Microsoft.AAD.BrokerPlugIn/YOUR_PACKAGE_SID";

        /// <summary>
        /// The value is in minutes, kept as a double to match TimeSpan.FromMinutes.
        /// </summary>
        public const double HttpRequestExpirationTimeoutInMinutes = 5;

        public const double MinutesToAccountExpiration = 15;

        public static string UseMockedServicesPreferencesKey = "UseMockedServices";

        public static char SettingsStringDelimiter = ';';

        public static TimeSpan CacheExpirationDuration = TimeSpan.FromMinutes(5);

        /// <summary>
        /// The first read creates a GUID string, and every later read returns that same value,
        /// giving one identifier per process run.
        /// </summary>
        public static string SessionId
        {
            get
            {
                if (_sessionId == null)
                {
                    _sessionId = Guid.NewGuid().ToString();
                }

                return _sessionId;
            }
        }

        private static string _sessionId;

        public const string CacheAuthTokenPreKey = "authtoken_";

        // Authority for authenticating with any tenant
        public static readonly string Authority = "https://login.microsoftonline.com/common/";

        public const string ServiceId = "00000000-0000-0000-0000-000000000001";

        public const string ApplicationId = "00000000-0000-0000-0000-000000000002";

        public const string EnvironmentId = "00000000-0000-0000-0000-000000000003";

        public static string DefaultProtocolFormattingLanguageCode = "Application";

        /// <summary>
        /// Seven choices in minutes, ascending from 5 to 60.
        /// </summary>
        public static readonly List<int> SynchronizationPeriodsInMinutes = new List<int>() { 5, 10, 15, 20, 30, 45, 60 };

        public const string AddressNameDelimiter = ", ";

        public const string EmptyDisplayDateTime = "?";

        public const string EmptyDisplayValue = "N/A";

        public const string EmptyDisplayValueResourceKey = "Lbl_EmptyDisplayValue";

        public static string FileExtensionPdf = ".pdf";

        public static string FileExtensionDocx = ".docx";

        public static string FileExtensionHtml = ".html";

        public static string FileExtensionPng = ".png";

        public static string FileExtensionJpg = ".jpg";

        /// <summary>
        /// This is a fixed set of characters rather than Path.GetInvalidFileNameChars, so it is the
        /// same on every platform.
        /// </summary>
        public static readonly char[] CommonInvalidFileNameChars = { ':', '\\', '/', '?', '<', '>', ';', '*', '|' };

        public const string NotificationHubConnectionString = "Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";

        public const string NotificationHubName = "scsnt-notification-prod-hub";

        public const string MainNotificationTemplateName = "MainNotificationTemplate";

        public const int RetryPolicy_RetryCount = 3;

        public const int RetryPolicy_RetryDelayInSeconds = 3;

        public const int NumberOfPreviewedItems = 3;

        public const string BuiltForUITest = "False";
    }
}
