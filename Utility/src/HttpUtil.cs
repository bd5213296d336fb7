using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Utility
{
    /// <summary>
    /// HTTP 请求 (UTF-8 form posts and a JSON body post).
    /// </summary>
    public class HttpUtil
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("SYSLOG");

        /// <summary>
        /// key=value&amp;... with the values URL-encoded (UTF-8), in the dictionary's order; a null value is sent empty.
        /// </summary>
        public static string BuildQuery(IDictionary<string, string> parameters)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in parameters)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(kv.Key).Append('=').Append(HttpUtility.UrlEncode(kv.Value ?? string.Empty, Encoding.UTF8));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 表单 POST; returns the response body and throws on a transport error or timeout (ms).
        /// </summary>
        public static string Post(string url, IDictionary<string, string> parameters, int timeout)
        {
            return Send(url, "POST", BuildQuery(parameters), "application/x-www-form-urlencoded;charset=utf-8", null, timeout, false);
        }

        /// <summary>
        /// 表单 POST on a kept-alive connection (the pay gateway). With throwException false an
        /// error is logged and "" returned, so the caller treats the payment as unknown and queries it.
        /// </summary>
        public static string Post_KeepAlive(string url, IDictionary<string, string> parameters, int timeout, bool throwException)
        {
            try
            {
                return Send(url, "POST", BuildQuery(parameters), "application/x-www-form-urlencoded;charset=utf-8", null, timeout, true);
            }
            catch (Exception ex)
            {
                Log.Error("     " + url + " " + ex.Message);
                if (throwException)
                {
                    throw;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 发送 body (e.g. JSON) with an Authorization header; an error status still returns its body
        /// (the partner answers 未授权 that way).
        /// </summary>
        public string PostDataBodyWithHeaderAuthentication(string url, string body, string authorization, string method, int timeout, string contentType)
        {
            try
            {
                return Send(url, method.ToUpper(), body, contentType, authorization, timeout, false);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static string Send(string url, string method, string body, string contentType, string authorization, int timeout, bool keepAlive)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            request.KeepAlive = keepAlive;
            request.ServicePoint.Expect100Continue = false;
            request.ContentType = contentType;
            if (authorization != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = authorization;
            }
            byte[] data = Encoding.UTF8.GetBytes(body ?? string.Empty);
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
