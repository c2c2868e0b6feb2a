// Stand-in for Plugin.Permissions: the system's permission prompt as a dialog; the answer lasts the run.
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static Permissions Current { get; } = new Permissions();
    }

    public class Permissions
    {
        public const string Allow = "Allow", Deny = "Deny", Never = "Don't ask again";

        readonly Dictionary<Permission, string> answers = new Dictionary<Permission, string>();

        /// <summary>A new run of the phone forgets the answers.</summary>
        public void Reset() => answers.Clear();

        /// <summary>
        /// Status comes only from answers given in this run's dialogs; unlike the plugin, nothing
        /// is read from the operating system.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(Status(permission));

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                if (Status(permission) != PermissionStatus.Granted && Answer(permission) != Never)
                    answers[permission] = await UserDialogs.Instance.ActionSheetAsync(
                        $"Allow the app to access this device's {permission.ToString().ToLowerInvariant()}?", null, null, null, Allow, Deny, Never) ?? Deny;
                result[permission] = Status(permission);
            }
            return result;
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) =>
            Task.FromResult(Answer(permission) == Deny);

        string Answer(Permission permission) => answers.TryGetValue(permission, out var answer) ? answer : null;

        PermissionStatus Status(Permission permission)
        {
            switch (Answer(permission))
            {
                case null: return PermissionStatus.Unknown;
                case Allow: return PermissionStatus.Granted;
                default: return PermissionStatus.Denied;
            }
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }
}
