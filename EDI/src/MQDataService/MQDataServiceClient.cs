using System;
using System.IO;
using System.Net;
using System.Text;

namespace MQDataService
{
    /// <summary>
    /// 数据服务客户端。Upload contract (the back office's data service at ts_local posediadress):
    /// POST {posediadress}/MQDataService/Send?Id={Id}&amp;Mode={Mode}&amp;Length={Length}
    /// Content-Type application/octet-stream, body = the zip bytes;
    /// the answer is JSON {"State":"Done"|"Fail" (or 1|0),"Message":"..."}; Done means the server kept it.
    /// </summary>
    public class MQDataServiceClient
    {
        private readonly string _url;

        /// <summary>
        /// address: 数据服务地址（不带 http:// 时补上）
        /// </summary>
        public MQDataServiceClient(string address)
        {
            if (!address.Contains("http"))
            {
                address = "http://" + address;
            }
            _url = address.TrimEnd('/') + "/MQDataService/Send";
        }

        /// <summary>
        /// 上传数据包，返回服务器应答
        /// </summary>
        public BaseResult Send(BinaryData data)
        {
            string url = _url + "?Id=" + Uri.EscapeDataString(data.Id ?? string.Empty)
                + "&Mode=" + Uri.EscapeDataString(data.Mode ?? string.Empty) + "&Length=" + data.Length;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/octet-stream";
            request.Timeout = 120000;
            byte[] body = data.Body ?? new byte[0];
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResult>(reader.ReadToEnd()) ?? new BaseResult();
            }
        }
    }
}
