/*
 * Drives EDI's bill upload, re-upload and member notice jobs end to end. Each test starts from
 * fresh copies of the shipped databases, seeded with one shop, one member and a WeChat pay type.
 * It then starts a FakeServer with a canned JSON answer, adds bills and runs a job through
 * TillDomain. The assertions read what the server recorded (path, query and body, including the
 * SQLite database zipped inside an upload) and what the job left in yposbill.db. Serve has to run
 * before a job, since it both creates the server that Dispose closes and writes the addresses in
 * ts_local that point the jobs at it.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

// The tests share the Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EDI.Tests
{
    /// <summary>
    /// EDI's jobs (SendBLL, ResendBLL, WxTemplateSendBLL, run in the TillDomain) against a
    /// FakeServer, on the shipped databases put back before each test.
    /// </summary>
    public class EdiJobTests : IDisposable
    {
        /// <summary>
        /// The answer the upload tests expect to be accepted; the refusal test answers with State
        /// Fail instead.
        /// </summary>
        private const string Done = "{\"State\":\"Done\",\"Message\":\"ok\"}";
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string Main = Path.Combine(Base, "Data", "yposmain.db");
        private static readonly string Bill = Path.Combine(Base, "Data", "yposbill.db");
        private FakeServer server;

        public EdiJobTests()
        {
            // Overwriting the Data copies with the Shipped ones gives every test the same starting
            // databases, since xunit constructs the class anew for each test.
            foreach (var file in Directory.GetFiles(Path.Combine(Base, "Shipped"), "*.db"))
            {
                File.Copy(file, Path.Combine(Base, "Data", Path.GetFileName(file)), true);
            }
            // Shop S1 with iskt_wxxxtz set to 1, member H1 with card C001 and pay type WX with
            // flag_type 5 are what the bills and the WeChat notice below refer to.
            Exec(Main, @"insert into ts_local (bm, value) values ('id_masteruser','M1'),('id_shop','S1'),('appid','A1'),('appkey','K1');
                insert into tb_shop (id, mc) values ('S1', '一号店');
                insert into ts_parm_shop (id, id_shop, parmcode, parmvalue) values ('P1', 'S1', 'iskt_wxxxtz', '1');
                insert into tb_hy (id, membercard, phone, name) values ('H1', 'C001', '13800000000', '张三');
                insert into tb_pay (id, flag_type) values ('WX', 5);");
        }

        /// <summary>
        /// server stays null in a test that never calls Serve, hence the null check.
        /// </summary>
        public void Dispose() => server?.Dispose();

        /// <summary>
        /// Starts the stand-in and points the data service and member service addresses at it.
        /// </summary>
        private void Serve(string answer)
        {
            server = new FakeServer(answer);
            // Both addresses get the same URL, so the one server receives the bill uploads and the
            // purchase notice alike.
            Exec(Main, "insert into ts_local (bm, value) values ('posediadress', @url), ('memberserviceadress', @url)", ("@url", server.Url));
        }

        /// <summary>
        /// A paid bill of one line and one WeChat payment in td_ls_1/2/sk (suffix "") or the archive (suffix "c").
        /// </summary>
        private static void AddBill(string suffix, string id, string rq, string id_hy, decimal je, decimal jf)
        {
            // suffix picks the live tables or the archive ones; the line and the payment both take
            // the id "<bill>-1", so one bill is three rows in all.
            Exec(Bill, $@"insert into td_ls_1{suffix} (id, id_shop, rq, id_hy, je_mxtotal, je_ys, jf_yd_mxtotal) values (@id, 'S1', @rq, @id_hy, @je, @je, @jf);
                insert into td_ls_2{suffix} (id, id_shop, id_bill, xh, sl, je) values (@id || '-1', 'S1', @id, 1, 1, @je);
                insert into td_ls_sk{suffix} (id, id_shop, id_bill, xh, id_pay, je) values (@id || '-1', 'S1', @id, 1, 'WX', @je);",
                ("@id", id), ("@rq", rq), ("@id_hy", id_hy), ("@je", je), ("@jf", jf));
        }

        /// <summary>
        /// Uses the same text format as the rq values written directly, so five minutes ago is
        /// already in the past when the job runs.
        /// </summary>
        private static string MinutesAgo(int m) => DateTime.Now.AddMinutes(-m).ToString("yyyy-MM-dd HH:mm:ss");

        [Fact]
        public void Send_uploads_a_finished_sale_and_archives_it()
        {
            Serve(Done);
            AddBill("", "B1", MinutesAgo(5), null, 10m, 0m);

            Assert.True(TillDomain.Create().Send());

            var request = Assert.Single(server.Requests);
            Assert.Equal("/MQDataService/Send", request.Path);
            // The job and the mode travel in the query string, and the data travels as a zip in
            // the body.
            Assert.Equal("send", request.Query["Id"]);
            Assert.Equal("update", request.Query["Mode"]);
            Assert.Equal(1L, UploadedCount(request.Body, "td_ls_1"));
            // After an accepted upload the bill leaves the live tables: B1's header, line and
            // payment, three rows, are now in the archive tables.
            Assert.Equal(0L, Scalar(Bill, "select count(*) from td_ls_1"));
            Assert.Equal(3L, Scalar(Bill, "select (select count(*) from td_ls_1c) + (select count(*) from td_ls_2c) + (select count(*) from td_ls_skc)"));
        }

        [Fact]
        public void Resend_uploads_the_archived_bills_of_the_range()
        {
            Serve(Done);
            // B2 falls in the January range and B3 in February outside it, so one bill's rows are
            // uploaded.
            AddBill("c", "B2", "2026-01-05 10:00:00", null, 8m, 0m);
            AddBill("c", "B3", "2026-02-05 10:00:00", null, 9m, 0m);

            Assert.True(TillDomain.Create().Resend("2026-01-01 00:00:00", "2026-01-31 23:59:59"));

            var request = Assert.Single(server.Requests);
            Assert.Equal(1L, UploadedCount(request.Body, "td_ls_1"));
            Assert.Equal(1L, UploadedCount(request.Body, "td_ls_sk"));
        }

        [Fact]
        public void A_refused_upload_is_reported_as_failure()
        {
            Serve("{\"State\":\"Fail\",\"Message\":\"refused\"}");
            AddBill("", "B1", MinutesAgo(5), null, 10m, 0m);
            AddBill("c", "B2", "2026-01-05 10:00:00", null, 8m, 0m);

            // Both jobs still call the server, two requests in all, but the refused answer leaves
            // B1 in td_ls_1 instead of archiving it.
            Assert.False(TillDomain.Create().Send());
            Assert.False(TillDomain.Create().Resend("2026-01-01 00:00:00", "2026-01-31 23:59:59"));
            Assert.Equal(2, server.Requests.Count);
            Assert.Equal(1L, Scalar(Bill, "select count(*) from td_ls_1 where id='B1'"));
        }

        [Fact]
        public void WxTemplateSend_posts_the_purchase_notice_with_the_money_amount()
        {
            Serve(Done);
            AddBill("", "B4", MinutesAgo(5), "H1", 12.5m, 3m);

            TillDomain.Create().WxTemplateSend();

            var request = Assert.Single(server.Requests);
            Assert.Equal("/WXMemberCard/SendTpMsg", request.Path);
            // The notice is posted as a UTF-8 form whose json_param field holds a JSON array of
            // notices.
            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(request.Body));
            var notice = JArray.Parse(form["json_param"])[0];
            // 12.5m and 3m come back with two decimals: totalamount and amount are 12.50, bonus is
            // 3.00, and cardCode is member H1's card.
            Assert.Equal("12.50", (string)notice["totalamount"]);
            Assert.Equal("12.50", (string)notice["amount"]);
            Assert.Equal("3.00", (string)notice["bonus"]);
            Assert.Equal("C001", (string)notice["cardCode"]);
            // Sending the notice records a row keyed by the bill id in td_sendwxmessage.
            Assert.Equal(1L, Scalar(Bill, "select count(*) from td_sendwxmessage where id='B4'"));
        }

        /// <summary>
        /// Rows of a table in the middle database inside the uploaded zip.
        /// </summary>
        private static long UploadedCount(byte[] zip, string table)
        {
            // The poslite.db entry is written to a uniquely named temp file because the SQLite
            // connection opens a database from a path, not from a stream.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            using (var entry = archive.GetEntry("poslite.db").Open())
            using (var file = File.Create(db))
            {
                entry.CopyTo(file);
            }
            // table is spliced into the SQL text because a table name can't be a parameter.
            return Scalar(db, $"select count(*) from {table}");
        }

        private static void Exec(string db, string sql, params (string, object)[] parameters)
        {
            using (var conn = new SQLiteConnection("Data Source=" + db))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                foreach (var (name, value) in parameters)
                {
                    // A null value, such as a bill with no member, is bound as DBNull so SQLite
                    // stores NULL.
                    cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
                }
                cmd.ExecuteNonQuery();
            }
        }

        private static long Scalar(string db, string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + db))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                // SQLite returns count(*) as a 64-bit integer, which is why the callers compare
                // with long literals.
                return (long)cmd.ExecuteScalar();
            }
        }
    }
}
