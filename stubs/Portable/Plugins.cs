// Stand-ins for Microsoft AppCenter Analytics and Crashes (a telemetry service) and for
// Xam.Plugin.Connectivity (the device's network), neither served here: telemetry goes to the
// trace, and the network is connected unless set otherwise.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Plugin.Connectivity.Abstractions;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
            => Trace.WriteLine(name + " " + string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)), "Analytics");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception) => Trace.WriteLine(exception, "Crashes");
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityImplementation
    {
        private bool _isConnected = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Raises ConnectivityChanged when the value changes.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value)
                    return;
                _isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }
}
