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
        /// Key string of the older DES form of a remembered password, which MD5Decrypt still reads;
        /// the DES key and IV are the first 8 characters of its MD5.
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
        /// 加密 for the current user of this machine (the system's data protection, upper-case hex);
        /// only MD5Decrypt run by the same user gives the text back.
        /// </summary>
        public static string MD5Encrypt(this string str)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(str ?? string.Empty), null, DataProtectionScope.CurrentUser);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 解密 what MD5Encrypt made, or a value of the older DES form; "" when the text is neither.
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
                try
                {
                    return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
                }
                catch (CryptographicException)
                {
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
