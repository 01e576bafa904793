// Stand-in for the phone's network connection, which a user can lose and regain (flight mode, a dead spot): the
// environment variable CALLAREL_NETWORK=off starts the phone offline, the text screen's typed "network off|on"
// switches it. Connectivity reports the state and raises ConnectivityChanged on each switch.
using System;

namespace Xamarin.Essentials
{
    public static class NetworkSwitch
    {
        public const string Variable = "CALLAREL_NETWORK";

        public static bool IsOn { get; private set; } =
            !string.Equals(Environment.GetEnvironmentVariable(Variable), "off", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Turns the connection on or off; false when it already was.
        /// </summary>
        public static bool Switch(bool on)
        {
            if (on == IsOn)
            {
                return false;
            }

            IsOn = on;
            Connectivity.OnChanged();
            return true;
        }
    }
}
