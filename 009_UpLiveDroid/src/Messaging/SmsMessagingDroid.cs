/*
 * Sends an SMS through the Plugin.Messaging messenger. It returns false without trying when the
 * device reports it cannot send, and true once the message is handed over.
 */
using Xamarin.Forms;
using telneza.Messaging;
using Plugin.Messaging;

namespace UpLive.Droid.Messaging
{
    public class SmsMessagingDroid : ISmsMessaging
    {
        public bool Send(string recipient, string message)
        {
            var messenger = MessagingPlugin.SmsMessenger;
            if (messenger.CanSendSms)
            {
                messenger.SendSms(recipient, message);
                return true;
            }
            return false;
        }
    }
}
