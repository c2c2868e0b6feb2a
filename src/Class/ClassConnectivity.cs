using System.Linq;

using Acr.UserDialogs;

using CaldeNo.Lang;

using Plugin.Connectivity;

namespace CaldeNo.Class {
    /// <summary>
    /// Internet checks; Type records the last connection kind seen while connected.
    /// </summary>
    public class ClassConnectivity {
        public static EnumType Type { get; set; }

        /// <summary>
        /// Check Internet Connectivity
        /// </summary>
        /// <param name="showAlert">Show an alert if true</param>
        /// <param name="messageAlert">Change alert message if is not null</param>
        /// <returns></returns>
        public static bool CheckConnectivity(bool showAlert = false, string messageAlert = null) {
            // With showAlert, any loading overlay is hidden first so the alert is not covered by
            // it.
            if (IsConnectivity())
                return true;

            if (showAlert) {
                UserDialogs.Instance.HideLoading();
                // The alert is not awaited; the method returns false at once.
                UserDialogs.Instance.AlertAsync(messageAlert ?? MultiLanguage.UnableNet);
            }
            return false;
        }

        /// <summary>
        /// Check if there is Internet Connections and set Type variable
        /// </summary>
        /// <returns></returns>
        private static bool IsConnectivity() {
            if (!CrossConnectivity.IsSupported)
                return false;

            using (var mCurrent = CrossConnectivity.Current) {
                if (!mCurrent.IsConnected)
                    return false;

                // If neither WiFi nor cellular is listed, Type keeps its previous value.
                var get = mCurrent.ConnectionTypes.AsQueryable();
                if (get.Contains(Plugin.Connectivity.Abstractions.ConnectionType.WiFi)) Type = EnumType.Wifi;
                else if (get.Contains(Plugin.Connectivity.Abstractions.ConnectionType.Cellular)) Type = EnumType.Cellular;

                return mCurrent.IsConnected;
            }
        }
    }

    public enum EnumType {
        Wifi,
        Cellular
    }
}
