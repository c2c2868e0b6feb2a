/*
 * Plain holder for a package's name, version name and version code.
 */
namespace CaldeNo.DepServices
{
    public class PackageInfoModel
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public string VersionCode { get; set; }
    }
}
