// Stand-in for Plugin.Connectivity: the phone's network (wifi, cellular or none).
using System;
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        /// <summary>
        /// Each read gives a new object, unlike the plugin's one shared instance, and no change
        /// event exists to tell of a network switch.
        /// </summary>
        public static IConnectivity Current => new Connectivity();
    }

    class Connectivity : IConnectivity
    {
        public bool IsConnected => Plugins.PhoneSeam.Network != "none";

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                if (Plugins.PhoneSeam.Network == "wifi") yield return ConnectionType.WiFi;
                if (Plugins.PhoneSeam.Network == "cellular") yield return ConnectionType.Cellular;
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity : IDisposable
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
    }

    public enum ConnectionType
    {
        Cellular,
        WiFi
    }
}
