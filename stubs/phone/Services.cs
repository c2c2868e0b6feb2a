// Phone stand-in: the platform side of the app's DependencyService interfaces.
using System.IO;
using CaldeNo.DepServices;
using CaldeNo.Phone;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(SQLiteService))]
[assembly: Dependency(typeof(CommonIntents))]
[assembly: Dependency(typeof(OrientationHandler))]

namespace CaldeNo.Phone
{
    public class SQLiteService : ISQLite
    {
        public SQLiteConnection GetConnection() =>
            new SQLiteConnection(Path.Combine(Plugins.PhoneSeam.Folder, "CaldeNo.db3"));
    }

    public class CommonIntents : ICommonIntents
    {
        public static string PackageName => typeof(CommonIntents).Assembly.GetName().Name;

        public PackageInfoModel GetPackageInfo() => new PackageInfoModel
        {
            PackageName = PackageName,
            VersionName = Plugins.PhoneSeam.AppVersion,
            VersionCode = typeof(CommonIntents).Assembly.GetName().Version.Major.ToString()
        };

        public void Action(string action, string url = null) => Open(action);

        public void ActionPackageName(string action, string url = null) => Open(action);

        static void Open(string action)
        {
            switch (action)
            {
                case "ActionSettings":
                    Plugins.PhoneSeam.DeviceLine("settings: " + PackageName);
                    break;
                case "ActionAppStore":
                    Plugins.PhoneSeam.DeviceLine("store: " + PackageName);
                    break;
            }
        }
    }

    public class OrientationHandler : IOrientationHandler
    {
        /// <summary>The orientation lock, shown in the status line.</summary>
        public static string Lock = "rotates";

        public void ForceUnspecified() => Lock = "rotates";

        public void ForcePortrait() => Lock = "portrait";

        public void ForceLandscape() => Lock = "landscape";
    }
}
