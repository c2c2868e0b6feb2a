/*
 * Checks whether a newer build of the app is published in the platform store and, if so, asks the
 * user to update. Init first runs CompareVersion. On Android it reads the Play Store page and on
 * iOS the iTunes lookup JSON, and it saves the parsed number in a persisted setting. When the
 * installed version is lower, RequiredUpdateApp asks the user, checks the store again and opens
 * it. Both versions are doubles parsed with the invariant culture and compared as numbers.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CaldeNo.Class;
using CaldeNo.DepServices;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Xamarin.Forms;

namespace CaldeNo.Data
{
    public class LatestVersion
    {
        /// <summary>
        /// Settings key under which the last store version found survives app restarts; until
        /// something is stored, reads return 0.0.
        /// </summary>
        private const string StoreVersionKey = "store_version_key";
        private static readonly double StoreVersionDefault = 0.0;
        private static readonly PackageInfoModel PackageInfo = DependencyService.Get<ICommonIntents>().GetPackageInfo();

        /// <summary>
        /// Installed version read as a number, e.g. "2.3" parses to 2.3.
        /// </summary>
        private static readonly double AppVersion = double.Parse(CrossDeviceInfo.Current.AppVersion, CultureInfo.InvariantCulture);
        /// <summary>
        /// Backed by the settings plugin, so when a later lookup is skipped or finds nothing, the
        /// value stored by an earlier run is compared instead.
        /// </summary>
        private static double StoreVersion
        {
            get => CrossSettings.Current.GetValueOrDefault(StoreVersionKey, StoreVersionDefault);
            set => CrossSettings.Current.AddOrUpdateValue(StoreVersionKey, value);
        }

        public static async Task Init ()
        {
            try
            {
                await CompareVersion().ConfigureAwait(false);
                // Example: installed 2.3 with store 2.4 goes on to the prompt; installed 2.4 with
                // store 2.4, or a store value still at 0, returns here.
                if (AppVersion >= StoreVersion) return;
                await RequiredUpdateApp().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Helpers.DebugMethods.WtLine("EXCEPTION (APP VERSION) {0}", ex);
                // Any failure lands here, such as a store text that double.Parse rejects or a
                // missing iOS JSON key. Resetting to 0 means the next Init cannot prompt until a
                // lookup succeeds.
                StoreVersion = 0;
            }
        }

        private static async Task CompareVersion ()
        {
            UserDialogs.Instance.ShowLoading(Lang.MultiLanguage.MessageLoading);

            // Without a connection, returns with StoreVersion unchanged.
            if (!ClassConnectivity.CheckConnectivity(false)) return;

            var platform = Device.RuntimePlatform;
            switch (platform)
            {
                case "Android":

                    var datapackname = await WebService.GetContentApi("https://play.google.com/store/apps/details?id=" + PackageInfo.PackageName + "&hl=en", 10, true).ConfigureAwait(true);
                    if (WebService.IsErrorContent(datapackname)) break;
                    // Group 1 captures the text after the "Current Version" label on the store
                    // page; if the pattern does not match, StoreVersion is left unchanged.
                    var vercode = Regex.Match(datapackname, "<div[^>]*>Current Version</div><span[^>]*><div><span[^>]*>(.*?)<").Groups[1];
                    if (vercode.Success) StoreVersion = double.Parse(vercode.Value.Trim(), CultureInfo.InvariantCulture);
                    break;

                case "iOS":

                    var respIos = await WebService.GetContentApi("http://itunes.apple.com/lookup?bundleId=" + PackageInfo.PackageName, 10, true).ConfigureAwait(true);
                    if (WebService.IsErrorContent(respIos)) break;
                    var deserialize = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(respIos);
                    // Indexing a missing "resultCount" key throws and ends in Init's catch; a
                    // count of zero leaves StoreVersion unchanged.
                    if (deserialize == null || deserialize.Count < 1 || deserialize["resultCount"] == null || !(Convert.ToInt32(deserialize["resultCount"].ToString()) > 0)) break;
                    var results = JsonConvert.DeserializeObject<System.Collections.Generic.List<object>>(deserialize["results"].ToString());
                    if (results == null || results.Count <= 0) break;
                    // The first result is turned back into JSON text and read as a dictionary;
                    // without a "version" key the empty string reaches double.Parse and throws.
                    var json2 = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(results[0].ToString());
                    var version = json2.ContainsKey("version") ? json2["version"].ToString() : string.Empty;
                    StoreVersion = double.Parse(version, CultureInfo.InvariantCulture);
                    break;
            }
        }

        private static async Task RequiredUpdateApp()
        {
            // Hides the loading dialog shown by CompareVersion before the confirmation appears.
            UserDialogs.Instance.HideLoading();
            var question = await UserDialogs.Instance.ConfirmAsync(Lang.MultiLanguage.NewUpdateApplication, null, Lang.MultiLanguage.Update, Lang.MultiLanguage.Cancel).ConfigureAwait(false);
            if (!question) return;

            // After the user accepts, the store is checked again, and the store is opened only if
            // the installed version is still lower.
            await CompareVersion().ConfigureAwait(false);
            if (AppVersion >= StoreVersion) return;
            var dependecyIntent = DependencyService.Get<ICommonIntents>();
            var platform = Device.RuntimePlatform;
            switch (platform)
            {
                case "Android":
                    dependecyIntent.ActionPackageName("ActionAppStore");
                    break;
                case "iOS":
                    dependecyIntent.Action("ActionAppStore");
                    break;
            }
        }
    }
}
