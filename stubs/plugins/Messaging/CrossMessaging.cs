// Stand-in for Plugin.Messaging: calls and e-mails are the phone's device lines.
namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }

    public class Messaging
    {
        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }

    public class PhoneDialer
    {
        /// <summary>
        /// Always true here; the plugin checks whether the device can dial.
        /// </summary>
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number) => Plugins.PhoneSeam.DeviceLine("call: " + number);
    }

    public class EmailMessenger
    {
        public bool CanSendEmail => true;

        public void SendEmail(string to) => Plugins.PhoneSeam.DeviceLine("e-mail: " + to);
    }
}
