/*
 * Gets a device position, using the last known fix when there is one and otherwise asking for a
 * fresh fix within time seconds. On failure it can ask the user to retry in a loop, and it returns
 * null once it stops.
 */
using System;
using System.Threading.Tasks;

using Acr.UserDialogs;

using CaldeNo.Helpers;
using CaldeNo.Lang;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace CaldeNo.Class {
    public class ClassGeoLocator {
        public static async Task<Position> GeoLocator(int time = 10, bool isRetry = false, bool isLoading = false) {
            // Each pass tries both sources. If neither gives a position and isRetry is set, the
            // loading indicator is hidden and the user is asked to retry; it is shown again before
            // the next pass only if isLoading is true.
            while (true) {
                try {
                    //	START GEOLOCATOR PROCESS
                    var mLocator = CrossGeolocator.Current;

                    //	TRY GET LAST KNOWN GPS PROCESS
                    var mPosition = await mLocator.GetLastKnownLocationAsync().ConfigureAwait(false);
                    if (mPosition != null)
                        return mPosition;

                    //	TRY GET NEW PROCESS
                    var mPosition2 = await mLocator.GetPositionAsync(TimeSpan.FromSeconds(time)).ConfigureAwait(false);
                    if (mPosition2 != null)
                        return mPosition2;
                }
                catch (Exception e) {
                    // Exceptions are only logged, so a failed pass is treated like one that found
                    // no position.
                    DebugMethods.WtLine("EXCEPTION (GEOLOCATOR) {0}", e);
                }

                //	RETRY (LOOP)
                if (!isRetry)
                    break;

                //	ALERT (LOADING)
                UserDialogs.Instance.HideLoading();

                //  LOOP ALERT (TRUE / FALSE)
                if (!await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig {
                    Message = $"{MultiLanguage.UnableGps}",
                    OkText = $"{MultiLanguage.Retry}",
                    CancelText = $"{MultiLanguage.Cancel}"
                }).ConfigureAwait(false))
                    break;

                //  LOADING
                if (isLoading)
                    UserDialogs.Instance.ShowLoading(MultiLanguage.Loading);
            }

            // Reached when retries are off or the user declines the retry dialog.
            return null;
        }
    }
}
