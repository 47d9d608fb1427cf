/*
 * Encrypts and decrypts text through the platform ISecurity service obtained from the
 * Xamarin.Forms DependencyService. isEncryptionTripleDES chooses between the service's two method
 * pairs, and isCompressed is passed only to the other decryption method. Both methods return null
 * when no service is registered or the service throws, so callers must handle null.
 */
using System;
using System.Text;
using Xamarin.Forms;

namespace telneza.security
{
    public static class Security
    {
        // criptografia está habilitada no server e no client?
        public static bool isEncrypted;
        // alguns servidores criptografam a string em GZip
        public static bool isCompressed;
        public static bool isEncryptionTripleDES;

        public static string DecryptMessage(string text)
        {
            try
            {
                var sec = DependencyService.Get<ISecurity>();
                if (sec == null)
                    return null;
                return isEncryptionTripleDES ? sec.DescriptografarString(text) : sec.DecryptMessage(text, isCompressed);
            }
            catch (Exception e)
            {
                return null;
            }
        }
        public static string EncryptMessage(string text)
        {
            try
            {
                var sec = DependencyService.Get<ISecurity>();
                if (sec == null)
                    return null;
                return isEncryptionTripleDES ? sec.CriptografarString(text) : sec.EncryptMessage(Encoding.UTF8.GetBytes(text));
            }
            catch (Exception e)
            {
                return null;
            }

        }
    }
}
