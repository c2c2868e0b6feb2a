/*
 * Checks the permissions a feature needs and requests any that are missing, walking the rows
 * returned by ListPerm. A granted last row gives true. A denied permission leads either to an
 * explanation alert, which can repeat until granted, or to a dialog offering the device settings.
 * Every other outcome, including exceptions, gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Acr.UserDialogs;

using CaldeNo.DepServices;
using CaldeNo.Helpers;
using CaldeNo.Lang;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;

namespace CaldeNo.Class {
    public static class ClassPermissions {
        public static async Task<bool> CheckPerm(EnumPerm perm, bool isRetry = false) {
            try {
                //GET ALL PERMISSIONS REQUIRED
                var mList = ListPerm(perm);

                //CHECK DEVICE LOCALIZATION ON LAST ROW
                var last = mList.Last().permission;

                // Comparing with the last row means true is returned only when the final row is
                // granted. A granted earlier row falls through to the next row.
                foreach (var row in mList) {
                    while (true) {
                        var status = await CrossPermissions.Current
                            .CheckPermissionStatusAsync(row.permission).ConfigureAwait(false);

                        // Only a missing grant triggers a request, and the answer replaces the
                        // status when it is reported for this permission.
                        if (status != PermissionStatus.Granted) {
                            var mResult = await CrossPermissions.Current
                                .RequestPermissionsAsync(new[] {row.permission}).ConfigureAwait(false);
                            if (mResult.ContainsKey(row.permission))
                                status = mResult[row.permission];
                        }

                        if (status.Equals(PermissionStatus.Granted) && row.permission.Equals(last))
                            return true;

                        // Any status other than Denied ends this row; for the last row that means
                        // false is returned.
                        if (!status.Equals(PermissionStatus.Denied))
                            break;

                        //	TRY SOLVE BY THE APP
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(row.permission).ConfigureAwait(false)) {
                            //	INFORMATION ALERT
                            var mLoop = new AlertConfig {
                                Message = row.message
                            };

                            // With isRetry, the alert's OK button reads Retry and the same row is
                            // checked again. Otherwise false is returned once the message is
                            // dismissed.
                            if (isRetry)
                                mLoop.OkText = MultiLanguage.Retry;

                            await UserDialogs.Instance.AlertAsync(mLoop).ConfigureAwait(false);

                            if (isRetry)
                                continue;
                            return false;
                        }

                        //	PERMISSION REFUSED, TRY GO CONFIGURATION BY PHONE
                        if (await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig {
                            Message = MultiLanguage.PermissionRefused,
                            CancelText = MultiLanguage.Definitions
                        }).ConfigureAwait(false))
                            return false;

                        // Only reached when the user picks the cancel button, labelled with the
                        // Definitions text; pressing OK returned false above.
                        var mConfiguration = DependencyService.Get<ICommonIntents>();
                        // Android and iOS use different calls with the same action name, and other
                        // platforms open nothing.
                        switch (Device.RuntimePlatform) {
                            case Device.Android:
                                mConfiguration.ActionPackageName("ActionSettings");
                                break;
                            case Device.iOS:
                                mConfiguration.Action("ActionSettings");
                                break;
                        }

                        // The settings screen is only opened, so false is returned even if the
                        // user grants the permission there.
                        return false;
                    }
                }
            }
            catch (Exception e) {
                DebugMethods.WtLine("EXCEPTION (PERMISSIONS) {0}", e);
            }

            return false;
        }

        //  GET ALL PERMISSIONS REQUIRED
        private static List<PermModel> ListPerm(EnumPerm e) {
            // Only Location has a row list; any other value returns null.
            if (e.Equals(EnumPerm.Location))
                return new List<PermModel> {
                    new PermModel {
                        permission = Permission.Location,
                        message = MultiLanguage.PermissionLocation
                    }
                };

            return null;
        }
    }

    /// <summary>
    /// Pairs a permission with the message shown when the platform asks for an explanation.
    /// </summary>
    public class PermModel {
        public Permission permission { get; set; }
        public string message { get; set; }
    }

    public enum EnumPerm {
        Location
    }
}
