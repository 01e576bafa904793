/*
 * Decides whether the device can reach the network. It first checks the platform's reported access
 * level and connection profiles, and the IsConnected variants then add a blocking HTTP request to
 * ReachabilityTestingUrl. The IConnectivity and ConnectivityChangedEventArgs overloads apply the
 * same checks, so a live query and a change event give the same answer. IsConnectedBy puts a gate
 * for the given SyncByConnectionType value in front of IsConnected.
 */
using System;
using System.Linq;
using ALTEVO.CALLAREL.Client.DataAccess;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class ConnectivityExtensions
    {
        /// <summary>
        /// Milliseconds given to HttpWebRequest.Timeout, so a probe that gets no answer blocks its
        /// caller for up to about three seconds.
        /// </summary>
        public const int ReachabilityTimeOut = 3000;
      
        /// <summary>
        /// Read once when the class is first used: the CALLAREL_SERVER_URL environment variable if
        /// set, otherwise a fixed public URL. Later changes to the variable are not seen.
        /// </summary>
        public static readonly string ReachabilityTestingUrl = Environment.GetEnvironmentVariable("CALLAREL_SERVER_URL") ?? "https://www.google.com";

        public static bool HasInternet(this IConnectivity c)
        {
            if (c.NetworkAccess == NetworkAccess.Internet || c.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                // Only WiFi, Ethernet or Cellular count; internet access reported over any other
                // profile alone gives false.
                if (c.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ||
                    c.ConnectionProfiles.Contains(ConnectionProfile.Ethernet) ||
                    c.ConnectionProfiles.Contains(ConnectionProfile.Cellular)
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsConnected(this IConnectivity c)
        {
            // The && short-circuits, so no request is made when the platform reports no usable
            // internet.
            return (c.HasInternet() && _TestRequestResult());
        }

        public static bool HasInternet(this ConnectivityChangedEventArgs c)
        {
            if (c.NetworkAccess == NetworkAccess.Internet || c.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                if (c.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ||
                    c.ConnectionProfiles.Contains(ConnectionProfile.Ethernet) ||
                    c.ConnectionProfiles.Contains(ConnectionProfile.Cellular)
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsConnected(this ConnectivityChangedEventArgs c) => (c.HasInternet() && _TestRequestResult());

        private static bool _TestRequestResult()
        {
            try
            {
                var r = System.Net.WebRequest.Create(ReachabilityTestingUrl);
                ((System.Net.HttpWebRequest)r).Timeout = ReachabilityTimeOut;
                // GetResponse throws on timeouts, name-resolution failures and non-success HTTP
                // statuses, and each of these lands in the catch and yields false. Closing the
                // response releases the connection.
                r.GetResponse().Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static bool IsConnectedBy(this IConnectivity c, SyncByConnectionType allowedConnectionType = SyncByConnectionType.Always)
        {
            switch (allowedConnectionType)
            {
                case SyncByConnectionType.Always:
                    if (IsConnected(c))
                    {
                        return true;
                    }
                    break;
                case SyncByConnectionType.ViaWifiOrDesktop:
                    // Cellular alone fails this gate, so with ViaWifiOrDesktop a device on mobile
                    // data gets false without the probe request being made.
                    if (c.ConnectionProfiles.Contains(ConnectionProfile.WiFi) || c.ConnectionProfiles.Contains(ConnectionProfile.Ethernet))
                    {
                        if (IsConnected(c))
                        {
                            return true;
                        }
                    }
                    break;
                // Any other enum value falls through to false.
                default:
                    break;
            }
            return false;
        }

    }
}
