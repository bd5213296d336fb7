using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 应答的形状: the POS back office and the member service answer Model.ServiceResult
    /// {State "Done"/"Fail", Message, Data}; the self-store service and GetParmByCode answer
    /// Model.BaseResult {Success, Message [..], Data}.
    /// </summary>
    public static class Reply
    {
        public static JObject Done(object data, string message = "")
        {
            return new JObject { ["State"] = "Done", ["Message"] = message, ["Data"] = data == null ? null : JToken.FromObject(data) };
        }

        public static JObject Fail(string message)
        {
            return new JObject { ["State"] = "Fail", ["Message"] = message, ["Data"] = null };
        }

        public static JObject Result(bool success, string message, object data = null)
        {
            return new JObject { ["Success"] = success, ["Message"] = string.IsNullOrEmpty(message) ? new JArray() : new JArray(message), ["Data"] = data == null ? null : JToken.FromObject(data) };
        }

        /// <summary>
        /// MD5 (upper-case hex, UTF-8), as Utility.EncryptUtil.Md5
        /// </summary>
        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)))
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        public static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        public static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// A row version above every seeded one (the till downloads rows whose nlast is newer than its own)
        /// </summary>
        public static long NewNlast() => DateTime.UtcNow.Ticks / 10000;
    }
}
