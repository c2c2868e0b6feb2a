/*
 * Wraps HttpClient GET and POST calls and turns their outcomes into strings for callers to test.
 * Both return null when offline, on a non-success status, on a non-JSON media type or on an
 * unexpected exception. On timeout both return the literal "taskCanceled". IsErrorContent treats
 * null, empty and that marker as one error case. GetContentApi returns the JSON body, or any body
 * when onlyContent is set; PostContentApi returns "true" only when the JSON reports data.Success.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CaldeNo.Class;
using CaldeNo.Helpers;
using CaldeNo.Models;
using Newtonsoft.Json;

namespace CaldeNo.Data
{
    public class WebService
    {
        /// <summary>
        /// timeout is in seconds; 0 keeps HttpClient's default timeout.
        /// </summary>
        public static async Task<string> GetContentApi(string url, int timeout = 0, bool onlyContent = false)
        {
            try
            {
                if (!ClassConnectivity.CheckConnectivity(false)) return null;
                // A new client is made for each call and disposed along with its response when the
                // method returns.
                using (var client = new HttpClient())
                {
                    if (timeout != 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                    using (var response = await client.GetAsync(url).ConfigureAwait(false))
                    {
                        var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        // onlyContent skips the status and media-type checks, so even an error
                        // page body comes back as text; the store lookups rely on this.
                        if (onlyContent) return content;
                        // MediaType excludes parameters, so "application/json; charset=utf-8"
                        // still compares equal; a response without a Content-Type throws here and
                        // the method returns null.
                        var contentType = response.Content.Headers.ContentType.MediaType;
                        if (response.IsSuccessStatusCode)
                        {
                            if (contentType.Equals("application/json"))
                            {
                                // A successful JSON response with an empty body falls through to
                                // string.Empty at the end.
                                if (!string.IsNullOrEmpty(content))
                                {
                                    return content;
                                }
                            }
                            else
                            {
                                DebugMethods.WtLine("ERROR CONTENT TYPE (GET CONTENT API) {0}", content);
                                return null;
                            }
                        }
                        else
                        {
                            DebugMethods.WtLine("ERROR RESPONSE (GET CONTENT API) {0}", content);
                            return null;
                        }
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                DebugMethods.WtLine("EXCEPTION TASK CANCELED (GET CONTENT API) {0}", ex);
                // HttpClient reports its timeout as a cancellation, so this marker means no answer
                // came within timeout seconds.
                return "taskCanceled";
            }
            catch (Exception ex)
            {
                DebugMethods.WtLine("EXCEPTION (GET CONTENT API) {0}", ex);
                return null;
            }
            return string.Empty;
        }
        
        public async Task<string> PostContentApi(string url, FormUrlEncodedContent data, int timeout = 0)
        {
            try
            {
                if (!ClassConnectivity.CheckConnectivity(false)) return null;
                using (var client = new HttpClient())
                {
                    if (timeout != 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                    using (var response = await client.PostAsync(url, data).ConfigureAwait(false))
                    {
                        var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        var contentType = response.Content.Headers.ContentType.MediaType;
                        if (response.IsSuccessStatusCode)
                        {
                            if (contentType.Equals("application/json"))
                            {
                                if (!string.IsNullOrEmpty(content))
                                {
                                    var deserialize = JsonConvert.DeserializeObject<RootObject>(content);
                                    // The body must deserialize into a RootObject with a data
                                    // object; a null data throws and the method returns null.
                                    if (deserialize.data.Success) return "true";

                                    // A false Success falls through to string.Empty, which callers
                                    // that test for "true" treat as not accepted.
                                    DebugMethods.WtLine("FAILED RESPONSE (POST CONTENT API) {0}", content);
                                }
                            }
                            else
                            {
                                DebugMethods.WtLine("ERROR CONTENT TYPE (POST CONTENT API) {0}", content);
                                return null;
                            }
                        }
                        else
                        {
                            DebugMethods.WtLine("ERROR RESPONSE (POST CONTENT API) {0}", content);
                            return null;
                        }
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                DebugMethods.WtLine("EXCEPTION TASK CANCELED (GET CONTENT API) {0}", ex);
                return "taskCanceled";
            }
            catch (Exception ex)
            {
                DebugMethods.WtLine("EXCEPTION (POST CONTENT API) {0}", ex);
                return null;
            }
            return string.Empty;
        }

        public static bool IsErrorContent(string content)
        {
            // Null, empty and the timeout marker count as errors; any other text, including a
            // non-JSON page, does not.
            return string.IsNullOrEmpty(content) || content == "taskCanceled";
        }
    }
}
