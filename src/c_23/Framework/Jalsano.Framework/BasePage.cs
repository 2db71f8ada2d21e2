using System;
using System.IO;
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
        private const string MasterKey = "Jalsano.TDS.QueryString";
        #endregion

        #region "ShowAlertMessage"
        public void ShowAlertMessage(string message)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "ShowAlertMessage", "alert('" + message + "');", true);
        }
        #endregion

        #region "Query string encryption"
        /// <summary>
        /// Encrypts a value with the given key; the token carries the key ahead of the cipher text.
        /// </summary>
        public string Encrypt_Query_String_Others(string value, string key, bool isUrl)
        {
            return key + "." + Encrypt(value, key);
        }

        /// <summary>
        /// Decrypts a token made by Encrypt_Query_String_Others; null when it does not decrypt.
        /// </summary>
        public string Decrypt_Query_String_Others(string token, bool isUrl)
        {
            int pos = string.IsNullOrEmpty(token) ? -1 : token.IndexOf('.');
            if (pos < 0)
            {
                return null;
            }
            return Decrypt(token.Substring(pos + 1), token.Substring(0, pos));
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
                return Convert.ToBase64String(ms.ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        private static string Decrypt(string token, string key)
        {
            try
            {
                string base64 = token.Replace('-', '+').Replace('_', '/');
                byte[] data = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
                using (Aes aes = CreateAes(key))
                {
                    byte[] iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
