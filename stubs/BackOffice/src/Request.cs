using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 请求：form fields (x-www-form-urlencoded body, UTF-8) and query fields by name, the raw body,
    /// the JSON body and the Authorization header.
    /// </summary>
    public class Request
    {
        public string Path { get; }
        public NameValueCollection Form { get; }
        public NameValueCollection Query { get; }
        public byte[] Body { get; }
        public string Authorization { get; }

        public Request(HttpListenerRequest request, string path)
        {
            Path = path;
            Query = HttpUtility.ParseQueryString(request.Url.Query, Encoding.UTF8);
            Authorization = request.Headers["Authorization"];
            using (var ms = new MemoryStream())
            {
                if (request.HasEntityBody)
                {
                    request.InputStream.CopyTo(ms);
                }
                Body = ms.ToArray();
            }
            bool form = (request.ContentType ?? string.Empty).StartsWith("application/x-www-form-urlencoded");
            Form = form ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Body), Encoding.UTF8) : new NameValueCollection();
        }

        /// <summary>
        /// A form field, else a query field; null when neither is sent.
        /// </summary>
        public string this[string name] => Form[name] ?? Query[name];

        /// <summary>
        /// The body as a JSON object (the partner API)
        /// </summary>
        public JObject Json => Body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(Body));

        /// <summary>
        /// 签名校验 as the till signs (Utility.SignUtil): the values of every form field but "sign" and
        /// the skipped ones, ordered by name, joined, the key appended, MD5 upper-case hex.
        /// </summary>
        public bool SignOk(string key, params string[] skip)
        {
            string values = string.Concat(Form.AllKeys.Where(k => k != null && k != "sign" && !skip.Contains(k))
                .OrderBy(k => k, System.StringComparer.Ordinal).Select(k => Form[k]));
            return string.Equals(Reply.Md5(values + key), Form["sign"], System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
