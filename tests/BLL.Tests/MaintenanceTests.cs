/*
 * Checks the start-up maintenance jobs against the shipped databases, each test starting from a
 * fresh copy. The schema update must succeed when run twice and leave behind its settings, index,
 * export row and bill table. The goods purge and the bill-history purge must keep exactly the rows
 * the tests name.
 */
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// The start-up jobs on the shipped schema: the schema update and the purges.
    /// </summary>
    public class MaintenanceTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets the restored databases and
        /// Restore's shop settings.
        /// </summary>
        public MaintenanceTests()
        {
            TestData.Restore();
        }

        [Fact]
        public void DbUpdate_OnShippedSchema_RunsTwice()
        {
            Assert.True(new DbUpdateBLL().UpdateSqlBySelf());
            // The second run checks that the update can be repeated on an already updated schema
            // and still report success.
            Assert.True(new DbUpdateBLL().UpdateSqlBySelf());
            Assert.Equal("22", TestData.Scalar<string>(TestData.Main, "select value from ts_local where bm = 'dzc_bs'"));
            Assert.Equal(1, TestData.Scalar<int>(TestData.Main, "select count(*) from sqlite_master where type = 'index' and name = 'tb_sp_barcode_barcode'"));
            // its export query names the table as the other rows do (select ... as <table> where ...)
            Assert.Equal(1, TestData.Scalar<int>(TestData.Main, "select count(*) from ts_project_receive where table_name = 'ts_parm_pos' and ex_sql like '% as ts_parm_pos where %'"));
            Assert.Equal(1, TestData.Scalar<int>(TestData.Bill, "select count(*) from sqlite_master where name = 'td_id_billc'"));
        }

        [Fact]
        public void Delete_PurgesDeletedRowsButTheLatest()
        {
            // old and latest are both flagged deleted, and latest has the highest nlast (5); kept
            // is live with nlast 3.
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_masteruser, id_sp, bm, flag_delete, nlast) values ('old', 'M1', 'SP1', '1', 1, 1), ('kept', 'M1', 'SP2', '2', 0, 3), ('latest', 'M1', 'SP3', '3', 1, 5)");
            new DeleteDataBLL().Delete();
            Assert.Equal("kept,latest", TestData.Scalar<string>(TestData.Main, "select group_concat(id) from (select id from tb_shopsp order by nlast)"));
        }

        [Fact]
        public void DeleteHistory_KeepsRecentAndExceptionBills()
        {
            // exc is as old as old, but the ts_exception row below names it by id_bill, and that
            // is the only difference between them.
            TestData.Exec(TestData.Bill, "insert into td_pos_1 (id, id_shop, dh, rq) values ('new', 'S1', 'D1', '2026-03-10 10:00:00'), ('old', 'S1', 'D2', '2026-01-01 10:00:00'), ('exc', 'S1', 'D3', '2026-01-01 11:00:00')");
            TestData.Exec(TestData.Bill, "insert into ts_exception (id, rq_create, id_bill, dh, dh_trade_no) values ('e1', '2026-01-01 11:00:00', 'exc', 'D3', 'D3')");
            Assert.True(new DeleteDataBLL().DeleteHistory(30).Success);
            Assert.Equal("exc,new", TestData.Scalar<string>(TestData.Bill, "select group_concat(id) from (select id from td_pos_1 order by id)"));
        }
    }
}
