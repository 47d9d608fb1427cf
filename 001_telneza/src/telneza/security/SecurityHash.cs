/*
 * Applies Security to request and response text, and leaves text unchanged while isEncrypted is
 * false. With TripleDES, hash wraps the encrypted text in Base64 of its UTF-8 bytes, while unhash
 * only decrypts. Otherwise, unhash decrypts and then decodes the result from Base64 as UTF-8.
 */
using System;
using System.Text;
using Xamarin.Forms;
using telneza.security;

using telneza.util.strings;
using Newtonsoft.Json;
using telneza.connectionManager;

namespace telneza.security
{
    public static class SecurityHash
    {
        public static string hash(string data)
        {
            if (!Security.isEncrypted)
                return data;

            var encryptedString = Security.EncryptMessage(data);

            return Security.isEncryptionTripleDES
                ? Convert.ToBase64String(Encoding.UTF8.GetBytes(encryptedString))
                : encryptedString;
        }

        public static string unhash(string data)
        {
            try
            {
                // Null or empty input gives an empty string. Any failure, including a null from
                // DecryptMessage reaching FromBase64String, gives null.
                if (string.IsNullOrEmpty(data))
                    return string.Empty;

                if (Security.isEncrypted)
                {
                    if (Security.isEncryptionTripleDES)
                        return Security.DecryptMessage(data);
                    data = Security.DecryptMessage(data);
                    var base64EncodedBytes = Convert.FromBase64String(data);
                    return Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                }
                return data;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
