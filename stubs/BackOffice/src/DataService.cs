using System;
using System.Collections.Generic;

namespace BackOffice
{
    /// <summary>
    /// 数据服务 (ts_local posediadress): keeps each bill package that EDI's MQDataServiceClient sends,
    /// POST /MQDataService/Send?Id=&amp;Mode=&amp;Length= with the zip as the body, and answers Done.
    /// </summary>
    public class DataService
    {
        private readonly Store _store;

        public DataService(Store store)
        {
            _store = store;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/MQDataService/Send"] = Send;
        }

        private object Send(Request r)
        {
            int.TryParse(r["Length"], out int length);
            if (r.Body.Length == 0 || length != r.Body.Length)
            {
                return new { State = "Fail", Message = $"数据包长度不符：声明 {length}，收到 {r.Body.Length}" };
            }
            _store.Exec("insert into bo_bill_upload (pkg_id, mode, length, body, rq) values (@id, @mode, @length, @body, @rq)",
                new { id = r["Id"], mode = r["Mode"], length, body = r.Body, rq = Reply.Now });
            return new { State = "Done", Message = $"已接收 {length} 字节" };
        }
    }
}
