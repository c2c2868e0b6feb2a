// Stand-in for Plugin.DeviceInfo: an id made once and kept in the app folder, and the app's version.
using System;
using System.IO;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfo Current { get; } = new DeviceInfo();
    }

    public class DeviceInfo
    {
        public string Id
        {
            get
            {
                var file = Path.Combine(Plugins.PhoneSeam.Folder, "deviceid");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }

        public string AppVersion => Plugins.PhoneSeam.AppVersion;
    }
}
