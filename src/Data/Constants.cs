/*
 * Endpoint URLs, each the shared base address plus a path; ApiVersion, ApiSqlite and ApiRatings
 * end mid-query, so callers append the values.
 */
namespace CaldeNo.Data
{
    public class Constants
    {
        public Constants()
        {
        }

        public static string ip = "http://tourism-api.example";
        public static string ApiVersion = ip + "/api/mobile/version?version=";
        public static string ApiSqlite = ip + "/api/mobile/sqlite?version=";

        public static string ApiRatings = ip + "/api/mobile/ratings?";
        public static string ApiRegVotes = ip + "/api/mobile/registervotes";
        public static string ApiRegViews = ip + "/api/mobile/registerviews";
    }
}
