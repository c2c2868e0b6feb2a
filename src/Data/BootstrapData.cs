/*
 * Keeps the local SQLite content in step with the server at startup. Init loops, asking the
 * version endpoint whether Settings.VersionBootstrap is current, calling UpdateBootstrap when it
 * is not and UpdateRegisterVotes once a bootstrap has succeeded. Settings.IsUpdatedBootstrap
 * decides how failures end: while false, Init shows a retry alert and loops again; once true, an
 * error response or a declined update lets the app go on with its existing data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CaldeNo.Data.SQLite;
using CaldeNo.Helpers;
using CaldeNo.Lang;
using CaldeNo.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;

namespace CaldeNo.Data
{
    public class BootstrapData
    {
        public static async Task Init()
        {
            try
            {
                while (true)
                {
                    //Result content message ! Check API is ok
                    var contentApi = await WebService.GetContentApi(Constants.ApiVersion + Settings.VersionBootstrap, 10, false).ConfigureAwait(false);
                    // Waits a second on each pass, so retries after the alert are at least a
                    // second apart.
                    await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);

                    if (WebService.IsErrorContent(contentApi))
                    {
                        //If is first install, demands connection
                        if (!Settings.IsUpdatedBootstrap)
                        {
                            // The loading overlay is hidden for each dialog and shown again before
                            // the next pass.
                            UserDialogs.Instance.HideLoading();

                            //Ask for reset connection
                            await UserDialogs.Instance.AlertAsync(MultiLanguage.MessageRequired, null, MultiLanguage.Retry).ConfigureAwait(false);

                            UserDialogs.Instance.ShowLoading(MultiLanguage.MessageLoading);
                        }
                        else
                            break;
                    }
                    else
                    {
                        //Result content API
                        var resultAPI = JsonConvert.DeserializeObject<RootObject>(contentApi);

                        //if is not the latest version
                        if (!resultAPI.IsLatest)
                        {
                            //If is not the first, asks for update
                            if (Settings.IsUpdatedBootstrap)
                            {
                                // Reached only after an earlier successful bootstrap; on first
                                // install the update runs without asking.
                                UserDialogs.Instance.HideLoading();

                                //Ask update database
                                var response = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                                {
                                    Message = MultiLanguage.NewUpdateApi,
                                    OkText = MultiLanguage.Yes,
                                    CancelText = MultiLanguage.No
                                }).ConfigureAwait(false);

                                // Declining ends Init without updating the tables or refreshing
                                // ratings.
                                if (!response) break;

                                UserDialogs.Instance.ShowLoading(MultiLanguage.MessageLoading);
                            }

                            //method update bootstrap bd
                            await UpdateBootstrap().ConfigureAwait(false);
                        }

                        // Read after UpdateBootstrap, which sets it true only on success; if it is
                        // still false, as when the update failed or the server reports latest
                        // before any bootstrap succeeded, control falls through to the retry
                        // alert.
                        if (Settings.IsUpdatedBootstrap)
                        {
                            await UpdateRegisterVotes().ConfigureAwait(false);
                            break;
                        }

                        UserDialogs.Instance.HideLoading();

                        //Ask for reset connection
                        await UserDialogs.Instance.AlertAsync(MultiLanguage.MessageRequired, null, MultiLanguage.Retry).ConfigureAwait(false);

                        UserDialogs.Instance.ShowLoading(MultiLanguage.MessageLoading);
                    }
                }
            }
            catch (Exception ex)
            {
                // DebugMethods writes only in DEBUG builds; in release the exception is dropped
                // and Init returns.
                DebugMethods.WtLine("EXCEPTION (BOOTSTRAP INIT) {0}", ex);
            }

            // Runs after every loop exit, including the exception path.
            UserDialogs.Instance.HideLoading();
        }

        public static async Task UpdateBootstrap()
        {
            // The query sends the stored version, the device ID and the local favorites, e.g.
            // "version=&deviceid=ID&favorites=3,8" with no version stored yet and favorites 3 and
            // 8.
            try
            {
                //Result content message ! Check API is ok
                var contentApi = await WebService.GetContentApi(Constants.ApiSqlite + Settings.VersionBootstrap + "&deviceid=" + CrossDeviceInfo.Current.Id + "&favorites=" + FavoritesData.GetFavorites, 120, false).ConfigureAwait(false);

                // An error response returns with every setting unchanged.
                if (WebService.IsErrorContent(contentApi)) return;

                //Result content API
                var resultAPI = JsonConvert.DeserializeObject<RootObject>(contentApi);

                //Update tables
                if (!SQLiteData.UpdateBootstrap(resultAPI))
                {
                    Settings.IsUpdatedBootstrap = false;
                    return;
                }

                // An empty or null list leaves local favorites as they are; a non-empty one
                // replaces them.
                if (resultAPI.GetFavorites != null && resultAPI.GetFavorites.Any())
                    FavoritesData.UpdateFavorites(resultAPI.GetFavorites);

                // Written only after the tables were updated, so an earlier failure keeps the old
                // version for the next attempt; FirstApp false also switches
                // MultiLanguage.MessageRequired and MessageLoading to their update texts.
                Settings.FirstApp = false;
                Settings.IsUpdatedBootstrap = true;
                Settings.VersionBootstrap = resultAPI.GetVersion;
            }
            catch (Exception ex)
            {
                DebugMethods.WtLine("EXCEPTION (UPDATE BOOTSTRAP) {0}", ex);
            }
        }

        /// <summary>
        /// Fetches this device's ratings and passes them to SQLiteData.UpdateRating; an error
        /// response returns before the table is touched.
        /// </summary>
        public static async Task UpdateRegisterVotes()
        {
            try
            {
                //Result content message ! Check API is ok
                var contentApi = await WebService.GetContentApi(Constants.ApiRatings + "deviceid=" + CrossDeviceInfo.Current.Id, 0, false).ConfigureAwait(false);

                if (WebService.IsErrorContent(contentApi)) return;

                //Result content API
                var resultAPI = JsonConvert.DeserializeObject<RootObject>(contentApi);

                //Update table Ratings
                SQLiteData.UpdateRating(resultAPI);
            }
            catch (Exception ex)
            {
                DebugMethods.WtLine("EXCEPTION (UPDATE REGISTER VOTES) {0}", ex);
            }
        }
    }
}
