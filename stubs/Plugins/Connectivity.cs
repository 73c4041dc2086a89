// Stand-in for Connectivity.Plugin: written from the members PocketDoctor calls. The device switches
// CrossConnectivity.Current.IsConnected (true at start); a change raises ConnectivityChanged.
using System;
using Connectivity.Plugin.Abstractions;

namespace Connectivity.Plugin.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Connectivity.Plugin
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : IConnectivity
    {
        bool isConnected = true;

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        /// <summary>Set by the device; a change raises ConnectivityChanged.</summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected == value) return;
                isConnected = value;
                var handler = ConnectivityChanged;
                if (handler != null) handler(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }
}

// Namespace PocketDoctor only imports (the plugin's later name).
namespace Plugin.Connectivity { internal class Anchor { } }
