using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI;

namespace Jalsano.Framework
{
    /// <summary>
    /// Base of the application's pages: alerts and the encrypted query string values.
    /// </summary>
    public class BasePage : Page
    {
        #region "Application key"
        // Set for the installation in the environment (run.sh makes one at each start), else a fresh one for this process.
        private static readonly string MasterKey = Environment.GetEnvironmentVariable("TDS_QUERY_STRING_KEY") ?? new SecureRandom().GetRandomKey();
        #endregion

        #region "ShowAlertMessage"
        public void ShowAlertMessage(string message)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "ShowAlertMessage", "alert('" + message + "');", true);
        }
        #endregion

        #region "Query string encryption"
        /// <summary>
        /// Encrypts a value with the given key and the application's; the token carries the given key ahead of the cipher text.
        /// </summary>
        public string Encrypt_Query_String_Others(string value, string key, bool isUrl)
        {
            return key + "." + Encrypt(value, MasterKey + key);
        }

        /// <summary>
        /// Decrypts a token made by Encrypt_Query_String_Others; null when it does not decrypt or was altered.
        /// </summary>
        public string Decrypt_Query_String_Others(string token, bool isUrl)
        {
            int pos = string.IsNullOrEmpty(token) ? -1 : token.IndexOf('.');
            if (pos < 0)
            {
                return null;
            }
            return Decrypt(token.Substring(pos + 1), MasterKey + token.Substring(0, pos));
        }

        public string Decrypt_Query_String_Master(string token)
        {
            return string.IsNullOrEmpty(token) ? null : Decrypt(token, MasterKey);
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }

        private static string Encrypt(string value, string key)
        {
            using (Aes aes = CreateAes(key))
            using (MemoryStream ms = new MemoryStream())
            {
                aes.GenerateIV();
                ms.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(value ?? "");
                    cs.Write(data, 0, data.Length);
                }
                byte[] token = ms.ToArray();
                token = token.Concat(Sign(token, token.Length, key)).ToArray();
                return Convert.ToBase64String(token).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        private static string Decrypt(string token, string key)
        {
            try
            {
                string base64 = token.Replace('-', '+').Replace('_', '/');
                byte[] data = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
                int length = data.Length - 32, difference = 0;
                byte[] mac = Sign(data, length, key);
                for (int i = 0; i < mac.Length; i++)
                {
                    difference |= mac[i] ^ data[length + i];
                }
                if (difference != 0)
                {
                    return null;
                }
                using (Aes aes = CreateAes(key))
                {
                    byte[] iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, length - iv.Length));
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // HMAC-SHA256 of the first count bytes, so that an altered token does not decrypt.
        private static byte[] Sign(byte[] data, int count, string key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes("mac:" + key)))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }
        #endregion
    }
}
