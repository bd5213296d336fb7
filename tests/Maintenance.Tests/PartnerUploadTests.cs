/*
 * Seeds sale bills, their lines and their td_id_bill queue entries in the bill database, and turns
 * the partner upload on through ts_local. It then runs ServiceBLL.OrderAdd and checks that the
 * queue is empty and that the back office received each order. The order's salesNo comes from the
 * bill's bz, and the item fields come from the JSON held in each line's bz.
 */
using BLL;
using Online.Tests;
using Xunit;

namespace Maintenance.Tests
{
    /// <summary>
    /// The partner upload that FrmMain runs every minute when frxs_api is 1: Td_Id_BillBLL.GetCount
    /// sees the queued bills, ServiceBLL.OrderAdd sends each to the partner API (the stand-in's frxs
    /// user frxs01/S001) and moves it to td_id_billc.
    /// </summary>
    [Collection("BackOffice")]
    public class PartnerUploadTests
    {
        /// <summary>
        /// Used to give the upload the back office's url and to read the orders it stored.
        /// </summary>
        private readonly BackOfficeFixture _backOffice;

        public PartnerUploadTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            TillData.Restore(backOffice.Url);
        }

        [Fact]
        public void OrderAdd_UploadsTheQueuedBillOnce()
        {
            // frxs_api 1 switches the upload on, and frxs_url points it at the test back office
            // with its seeded user and staff code.
            TillData.Exec(TillData.Main, "insert into ts_local (bm, value) values ('frxs_api', '1'), ('frxs_url', @url), ('frxs_username', 'frxs01'), ('frxs_staffcode', 'S001')", new { url = _backOffice.Url });
            TillData.Exec(TillData.Bill, "insert into td_ls_1 (id, dh, id_shop, rq, je_ys, je_yh_total, bz) values ('B1', 'D1', 'SH001', '2026-12-01 10:00:00', 6, 0, 'FRXS-SALE-1')");
            // The line's bz holds the item data as JSON; its itemCode must appear in the order
            // body the back office stores.
            TillData.Exec(TillData.Bill, "insert into td_ls_2 (id, id_bill, xh, sl, dj, dj_ls, je, je_yh_total, bz) values ('L1', 'B1', 1, 2, 3, 3, 6, 0, '{\"id\":\"SP001\",\"itemCode\":\"6901000000011\",\"itemName\":\"可口可乐330ml\"}')");
            TillData.Exec(TillData.Bill, "insert into td_id_bill (id, rq) values ('B1', '2026-12-01 10:00:00')");

            Assert.Equal(1, new Td_Id_BillBLL().GetCount());
            var result = new ServiceBLL().OrderAdd();
            Assert.True(result.Success, string.Join(";", result.Message));
            // The queue count drops from 1 to 0, and B1 is found exactly once in td_id_billc.
            Assert.Equal(0, new Td_Id_BillBLL().GetCount());
            Assert.Equal(1, TillData.Scalar<int>(TillData.Bill, "select count(*) from td_id_billc where id = 'B1'"));
            Assert.Contains("\"itemCode\":\"6901000000011\"", _backOffice.Server<string>("select body from bo_frxs_order where salesNo = 'FRXS-SALE-1'"));
        }

        /// <summary>
        /// A line without the partner's item data (a shopping bag of the till's own goods) does not
        /// stop the run: both queued bills go.
        /// </summary>
        [Fact]
        public void OrderAdd_LineWithoutItemDataStopsNoBill()
        {
            TillData.Exec(TillData.Main, "insert into ts_local (bm, value) values ('frxs_api', '1'), ('frxs_url', @url), ('frxs_username', 'frxs01'), ('frxs_staffcode', 'S001')", new { url = _backOffice.Url });
            TillData.Exec(TillData.Bill, "insert into td_ls_1 (id, dh, id_shop, rq, je_ys, je_yh_total, bz) values ('B1', 'D1', 'SH001', '2026-12-01 10:00:00', 0.2, 0, 'FRXS-SALE-3'), ('B2', 'D2', 'SH001', '2026-12-01 10:05:00', 3, 0, 'FRXS-SALE-4')");
            // B1's only line has an empty bz and so carries no item data, while B2's line has it.
            TillData.Exec(TillData.Bill, "insert into td_ls_2 (id, id_bill, xh, sl, dj, dj_ls, je, je_yh_total, bz) values ('L1', 'B1', 1, 1, 0.2, 0.2, 0.2, 0, ''), ('L2', 'B2', 1, 1, 3, 3, 3, 0, '{\"id\":\"SP001\",\"itemCode\":\"6901000000011\",\"itemName\":\"可口可乐330ml\"}')");
            TillData.Exec(TillData.Bill, "insert into td_id_bill (id, rq) values ('B1', '2026-12-01 10:00:00'), ('B2', '2026-12-01 10:05:00')");

            var result = new ServiceBLL().OrderAdd();
            Assert.True(result.Success, string.Join(";", result.Message));
            Assert.Equal(0, new Td_Id_BillBLL().GetCount());
            // Both bills have left the queue, and both orders reached the back office.
            Assert.Equal(2, _backOffice.Server<int>("select count(*) from bo_frxs_order where salesNo in ('FRXS-SALE-3', 'FRXS-SALE-4')"));
        }
    }
}
