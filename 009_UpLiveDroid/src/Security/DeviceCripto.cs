/*
 * Offers two separate string-protection schemes. CriptografarString and DescriptografarString wrap
 * text in two TripleDES layers through Encrypt and Decrypt. The inner layer uses _CHAVE_CONHECIDA
 * plus a random eight-character secret; that secret is then appended after a separator, and the
 * result is encrypted again with _CHAVE_CONHECIDA alone. EncryptMessage and DecryptMessage use
 * Rijndael with a 256-bit block and a key from KEY, and they carry the generated IV inside the
 * Base64 payload after a text marker. GenerateKeyIV only makes a fresh key and IV. Public methods
 * return null on failure, except Encrypt and Decrypt, which throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO.Compression;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(UpLive.Droid.Security.DeviceCripto))]

namespace UpLive.Droid.Security
{
    public class DeviceCripto : telneza.security.ISecurity
    {
        private const string KEY = "YOUR_ENCRYPTION_KEY_HERE";

        public const string encodeName = "iso-8859-1";
        public const string QS_CRIPTOGRAFADA = "ENCR=";
        private const string _SEPARADOR_QS_CRIPT = "&$&$&$&";
        private const string _CHAVE_CONHECIDA = "CHANGE_ME_";

        public const char CARRIAGE_RETURN = '\r';

        private string _GetRandomSecretKey()
        {
            // Eight random bytes encode to 12 Base64 characters, of which the first eight are
            // kept. These are all Base64 alphabet characters, so the secret can never contain the
            // separator.
            byte[] randomBytes = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(randomBytes);
            string key = Convert.ToBase64String(randomBytes);
            return key.Substring(0, 8);
        }
        public string CriptografarString(string stringToCrypt)
        {
            try
            {
                string value = null;
                string secretKey = _GetRandomSecretKey();

                value = Encrypt(stringToCrypt, _CHAVE_CONHECIDA + secretKey);
                // The inner ciphertext is Base64 and the secret is too, so neither contains the
                // separator. The first IndexOf match in DescriptografarString therefore always
                // splits them correctly.
                value = value + _SEPARADOR_QS_CRIPT + secretKey;
                value = Encrypt(value, _CHAVE_CONHECIDA);

                return value;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string DescriptografarString(string criptStr)
        {
            try
            {
                string plainText = null;
                string secretKey = string.Empty;
                string aux = string.Empty;

                // Undoes the outer layer first. That recovers "inner ciphertext + separator +
                // secret", and the secret is needed to rebuild the inner key.
                aux = Decrypt(criptStr, _CHAVE_CONHECIDA);

                int index = aux.IndexOf(_SEPARADOR_QS_CRIPT);
                criptStr = aux.Substring(0, index);
                secretKey = aux.Substring(index + _SEPARADOR_QS_CRIPT.Length);

                plainText = Decrypt(criptStr, _CHAVE_CONHECIDA + secretKey);

                return plainText;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public void GenerateKeyIV(out string key, out string IV)
        {
            RijndaelManaged aesAlg = new RijndaelManaged
            {
                Padding = PaddingMode.PKCS7,
                Mode = CipherMode.CBC,
                KeySize = 256,
                BlockSize = 256
            };

            // With KeySize and BlockSize both at 256, the key and IV are each 32 bytes, which is
            // 44 Base64 characters. Nothing here connects them to KEY.
            aesAlg.GenerateKey();
            aesAlg.GenerateIV();

            key = Convert.ToBase64String(aesAlg.Key);
            IV = Convert.ToBase64String(aesAlg.IV);
        }
        public string DecryptMessage(string text, bool isCompressed)
        {
            try
            {
                // unCompress hands back its input unchanged when gunzip fails, so a payload that
                // was not compressed still goes on as if isCompressed were false.
                if (isCompressed)
                {
                    text = unCompress(text);
                }

                RijndaelManaged rijndaelCipher = new RijndaelManaged
                {
                    KeySize = 256,
                    BlockSize = 256,
                    Padding = PaddingMode.Zeros,
                    Mode = CipherMode.CBC,
                    Key = System.Text.Encoding.GetEncoding(encodeName).GetBytes(KEY),
                };

                // ISO-8859-1 maps each byte to the character with the same code and back again.
                // This lets raw ciphertext and IV bytes travel as characters without loss, which
                // is why every conversion here uses encodeName.
                text = System.Text.Encoding.GetEncoding(encodeName).GetString(Convert.FromBase64String(text));

                string IVDecryptKEY = text;
                // Everything after the first marker is taken as the IV, and that marker together
                // with the IV is then removed from text. The layout matches what EncryptMessage
                // writes: ciphertext, then marker, then IV.
                IVDecryptKEY = IVDecryptKEY.Substring(IVDecryptKEY.IndexOf("-[--IV-[-") + "-[--IV-[-".Length);

                text = text.Replace("-[--IV-[-" + IVDecryptKEY, string.Empty);

                // EncryptMessage produces a 32-character IV, and since 32 % 4 is 0, this loop adds
                // nothing for those payloads.
                while ((IVDecryptKEY.Length % 4) != 0)
                    IVDecryptKEY += "=";

                text = Convert.ToBase64String(System.Text.Encoding.GetEncoding(encodeName).GetBytes(text));
                rijndaelCipher.IV = System.Text.Encoding.GetEncoding(encodeName).GetBytes(IVDecryptKEY);

                var decryptor = rijndaelCipher.CreateDecryptor(rijndaelCipher.Key, rijndaelCipher.IV);
                var encrypted = Convert.FromBase64String(text);
                string fromEncrypt = System.Text.Encoding.GetEncoding(encodeName).GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));

                // Zeros padding fills the final 32-byte block with 0 bytes, which decode to '\0'.
                // Removing them also removes any nul characters that were part of the message
                // itself.
                fromEncrypt = fromEncrypt.Replace("\0", string.Empty);

                return fromEncrypt;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string EncryptMessage(byte[] text)
        {
            try
            {
                RijndaelManaged rijndaelCipher = new RijndaelManaged
                {
                    KeySize = 256,
                    BlockSize = 256,
                    Padding = PaddingMode.Zeros,
                    Mode = CipherMode.CBC,
                    Key = System.Text.Encoding.GetEncoding(encodeName).GetBytes(KEY),
                };

                // A fresh IV is made for every call and sent along in the output, so
                // DecryptMessage can read it back instead of needing it passed separately.
                rijndaelCipher.GenerateIV();

                string iv = "-[--IV-[-" + System.Text.Encoding.GetEncoding(encodeName).GetString(rijndaelCipher.IV);

                var plainText = text;
                var encryptor = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);

                // Output is Base64 of the ciphertext bytes followed by the marker and the IV
                // bytes, all joined as ISO-8859-1 text. No compression is applied here, so the
                // matching DecryptMessage call uses isCompressed false.
                return Convert.ToBase64String(System.Text.Encoding.GetEncoding(encodeName).GetBytes(System.Text.Encoding.GetEncoding(encodeName).GetString(encryptor.TransformFinalBlock(plainText, 0, plainText.Length)) + iv)); ;
            }
            catch (Exception)
            {
                return null;
            }
        }
        private string unCompress(string text)
        {
            try
            {
                var zippedData = Convert.FromBase64String(text);
                using (var memoryStream = new MemoryStream(zippedData))
                using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                using (var reader = new StreamReader(gzipStream))
                {
                    // The decompressed bytes are read as text with StreamReader's default UTF-8
                    // and are expected to be the Base64 message that the steps below decode.
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                return text;
            }
        }

        public string Encrypt(string text, params object[] info)
        {
            TripleDES des = new TripleDESCryptoServiceProvider();
            CryptoStream cs;
            string cipherString;
            String textoCriptografar = text;

            // info[0] must be a string; an empty info throws IndexOutOfRangeException and any
            // other type throws InvalidCastException. The password is fitted to a 16-byte
            // TripleDES key.
            String senha = (String)info[0];
            byte[] bKey = convertToByteArray(senha, 16);

            byte[] bIV = new byte[bKey.Length];
            for (int i = 0; i < bKey.Length; i++)
                bIV[i] = 0x01;

            MemoryStream ms = new MemoryStream();

            cs = new CryptoStream(ms, des.CreateEncryptor(bKey, bIV), CryptoStreamMode.Write);
            // Plaintext is encoded as UTF-16 (UnicodeEncoding), so Decrypt must read it back with
            // UnicodeEncoding as well.
            byte[] inData = new UnicodeEncoding().GetBytes(textoCriptografar);
            cs.Write(inData, 0, inData.Length);
            cs.Close();
            cipherString = Convert.ToBase64String(ms.ToArray());

            return cipherString;
        }
        public string Decrypt(string crypt, params object[] info)
        {
            TripleDES des = new TripleDESCryptoServiceProvider();
            CryptoStream cs;
            string plainString;
            String textoDescriptografar = crypt;

            String senha = (String)info[0];
            byte[] bKey = convertToByteArray(senha, 16);

            byte[] bIV = new byte[bKey.Length];
            for (int i = 0; i < bKey.Length; i++)
                bIV[i] = 0x01;

            MemoryStream ms = new MemoryStream();
            byte[] infoCrypt = Convert.FromBase64String(textoDescriptografar);

            ms.Write(infoCrypt, 0, infoCrypt.Length);
            ms.Seek(0, SeekOrigin.Begin);
            cs = new CryptoStream(ms, des.CreateDecryptor(bKey, bIV), CryptoStreamMode.Read);
            plainString = new StreamReader(cs, new UnicodeEncoding()).ReadToEnd();
            return plainString;
        }
        private String convertToString(byte[] byteArray)
        {
            int tam = byteArray.Length;
            char[] ch = new char[tam];
            for (int i = 0; i < tam; i++)
            {
                ch[i] = Convert.ToChar(byteArray[i]);
            }
            return new string(ch);
        }
        /// <summary>
        /// Copies one byte per character up to size, zero-fills the rest and drops extra
        /// characters. For example, "abc" with size 16 gives 97, 98, 99 and then 13 zeros. A
        /// character above 255 makes Convert.ToByte throw OverflowException.
        /// </summary>
        private byte[] convertToByteArray(String text, int size)
        {
            Int32 tam = text.Length;
            byte[] ret = new byte[size];
            for (int i = 0; i < tam && i < size; i++)
            {
                ret[i] = Convert.ToByte(text[i]);
            }
            return ret;
        }
        private byte[] convertToByteArray(String text)
        {
            Int32 tam = text.Length;
            return convertToByteArray(text, tam);
        }
    }
}
