using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 加密: MD5 digests and the reversible pair used for the remembered password.
    /// </summary>
    public static class EncryptUtil
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("SYSLOG");

        /// <summary>
        /// Key string of MD5Encrypt / MD5Decrypt; the DES key and IV are the first 8 characters of its MD5.
        /// </summary>
        private const string CryptKey = "YPOSSelf";

        /// <summary>
        /// MD5 (upper-case hex, UTF-8)
        /// </summary>
        public static string Md5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// MD5 (upper-case hex, UTF-8)
        /// </summary>
        public static string GetMD5(string str)
        {
            return Md5(str);
        }

        /// <summary>
        /// 加密 (DES, upper-case hex); MD5Decrypt gives the text back.
        /// </summary>
        public static string MD5Encrypt(this string str)
        {
            using (DESCryptoServiceProvider des = CreateDes())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(str ?? string.Empty);
                    cs.Write(data, 0, data.Length);
                }
                StringBuilder sb = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 解密 what MD5Encrypt made; "" when the text is not such a value.
        /// </summary>
        public static string MD5Decrypt(this string str)
        {
            try
            {
                byte[] data = new byte[str.Length / 2];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
                }
                using (DESCryptoServiceProvider des = CreateDes())
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(data, 0, data.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception ex)
            {
                Log.Error("     MD5Decrypt: " + ex.Message);
                return string.Empty;
            }
        }

        private static DESCryptoServiceProvider CreateDes()
        {
            byte[] key = Encoding.ASCII.GetBytes(Md5(CryptKey).Substring(0, 8));
            return new DESCryptoServiceProvider { Key = key, IV = key };
        }
    }
}
