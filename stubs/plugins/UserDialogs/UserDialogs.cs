// Stand-in for Acr.UserDialogs: UserDialogs.Instance is the phone's dialogs, set by stubs/phone.
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
        void Toast(string message);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title = null, string cancelButton = null, string destructiveButton = null, CancellationToken? cancelToken = null, params string[] otherButtons);
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }
}
