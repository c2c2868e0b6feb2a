/*
 * Platform service contract: package info lookup and two action calls.
 */
namespace CaldeNo.DepServices {
    public interface ICommonIntents {
        PackageInfoModel GetPackageInfo();

        void Action(string action, string url = null);

        void ActionPackageName(string action, string url = null);
    }
}
