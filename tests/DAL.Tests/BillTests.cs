/*
 * Checks the bill-database DALs against restored databases: the upload queue td_id_bill, the
 * archive tables and their purge, the failed-bill marks in ts_exception, and the recharge flow.
 * The DALs are built with several FlagDbType values. The assertions show a row written through one
 * flag being read back through another.
 */
using System.Linq;
using Model;
using Model.Enums;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// The bills in yposbill.db: the partner upload queue, the archive and its purge, the failed-bill
    /// marks; and the recharge flow in yposmain.db.
    /// </summary>
    public class BillTests
    {
        public BillTests()
        {
            TestData.Restore();
        }

        [Fact]
        public void IdBillQueue_AddCountListRemove()
        {
            TestData.Exec(TestData.Bill, "insert into td_ls_1 (id, dh, rq) values ('B1', 'D1', '2026-12-01 10:00:00'), ('B2', 'D2', '2026-12-01 11:00:00')");
            var queue = new Td_Id_BillDAL(FlagDbType.SQLite);
            Assert.Equal(0, queue.GetCount());
            // Add returns the affected row count; only B1 is queued, and B2 stays out.
            Assert.Equal(1, queue.Add(new Td_Id_Bill { id = "B1", rq = "2026-12-01 10:00:01" }));

            // GetCount reads the raw scalar
            Assert.Equal(1, new Td_Id_BillDAL(FlagDbType.Temporary).GetCount());
            // Only D1 comes back, so the upload list holds just the bills whose id is in the
            // queue.
            Assert.Equal("D1", new Td_Ls_1DAL(FlagDbType.Mysql).GetUploadHeadList().Single().dh);

            Assert.True(queue.Remove("B1"));
            Assert.Equal(0, queue.GetCount());
            // After Remove the queue is empty, but B1 remains in td_id_billc.
            Assert.Equal(1, TestData.Scalar<int>(TestData.Bill, "select count(*) from td_id_billc where id = 'B1'"));
        }

        [Fact]
        public void ArchivePurge_GetMaxDateAndDeleteHistory()
        {
            var archive = new Td_Ls_1cDAL(FlagDbType.SQLITE);
            // On an empty archive GetMaxDate gives null.
            Assert.Null(archive.GetMaxDate());
            TestData.Exec(TestData.Bill, "insert into td_ls_1c (id, dh, rq) values ('OLD', 'D1', '2026-01-01 10:00:00'), ('NEW', 'D2', '2026-12-01 10:00:00')");
            TestData.Exec(TestData.Bill, "insert into td_ls_2c (id, id_bill, xh) values ('L1', 'OLD', 1), ('L2', 'NEW', 1)");
            TestData.Exec(TestData.Bill, "insert into td_ls_skc (id, id_bill, xh) values ('K1', 'OLD', 1), ('K2', 'NEW', 1)");

            // GetMaxDate reads the raw scalar
            Assert.Equal("2026-12-01 10:00:00", archive.GetMaxDate());
            // GetList takes a from date and a to date; only OLD, on 2026-01-01, lies in that
            // range.
            Assert.Equal("OLD", new Td_Ls_1cDAL(FlagDbType.Temporary).GetList("2026-01-01", "2026-06-30").Single().id);

            // Heads older than the cut-off are removed together with their td_ls_2c and td_ls_skc
            // lines, matched by id_bill, and td_id_tmp is left empty.
            archive.DeleteHistory("2026-11-01 00:00:00");
            Assert.Equal("NEW,L2,K2", TestData.Scalar<string>(TestData.Bill, "select (select group_concat(id) from td_ls_1c) || ',' || (select group_concat(id) from td_ls_2c) || ',' || (select group_concat(id) from td_ls_skc)"));
            Assert.Equal(0, TestData.Scalar<int>(TestData.Bill, "select count(*) from td_id_tmp"));
        }

        [Fact]
        public void ExceptionMark_AddAndClear()
        {
            var dal = new Ts_ExceptionDAL(FlagDbType.SQLite);
            Assert.Equal(1, dal.Add(new Ts_Exception { id = "E1", id_bill = "B1", dh = "D1", dh_trade_no = "D1", flag_solved = 0, rq_create = new System.DateTime(2026, 12, 1, 10, 0, 0) }));
            Assert.Equal("B1", dal.Get().Single().id_bill);

            Assert.True(new Ts_ExceptionDAL(FlagDbType.Temporary).Delete("B1"));
            // Once the mark is gone, a second Delete finds no row and returns false.
            Assert.False(dal.Delete("B1"));
        }

        [Fact]
        public void RechargeFlow_AddAndListByShift()
        {
            var dal = new Tz_Hy_CzflowDAL(FlagDbType.POS);
            Assert.Equal(1, dal.Add(new Tz_Hy_Czflow { id = "Z1", id_shop = "S1", id_hy = "H1", je = 100m, id_lsjb = "JB1", rq = "2026-12-01 10:00:00", rq_create = "2026-12-01 10:00:00" }));

            // GetList filters by the shift id id_lsjb, so JB2 has no rows.
            Assert.Equal(100m, dal.GetList("JB1").Single().je);
            Assert.Empty(dal.GetList("JB2"));
        }
    }
}
