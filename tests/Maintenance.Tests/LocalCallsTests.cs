/*
 * Exercises BLL calls that answer from the till's main and bill SQLite databases. Each test starts
 * from TillData.Restore, seeds rows with TillData.Exec, makes the call and checks either its
 * return value or the row it wrote, read back with TillData.Scalar.
 */
using System;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Model.Enums;
using Online.Tests;
using Utility;
using Xunit;

namespace Maintenance.Tests
{
    /// <summary>
    /// The public BLL calls that no screen makes and that answer from the till's own databases.
    /// </summary>
    [Collection("BackOffice")]
    public class LocalCallsTests
    {
        /// <summary>
        /// Runs before every test, so each one starts from the same databases with cashier U001
        /// logged on, and rows inserted by one test never reach another.
        /// </summary>
        public LocalCallsTests(BackOfficeFixture backOffice)
        {
            TillData.Restore(backOffice.Url);
        }

        [Fact]
        public void GetDataAuthen_DeniesOnlyTheRestrictedBm()
        {
            // Gives the logged-on cashier U001 role R01, and gives R01 a data-authority row for bm
            // je_jh with flag_lx 1. je_ls gets no row, so only je_jh is expected to be denied.
            TillData.Exec(TillData.Main, "insert into tb_user_role (id, id_user, id_role, flag_delete) values ('UR1', 'U001', 'R01', 0)");
            TillData.Exec(TillData.Main, "insert into tb_role_dataauthority (id, id_role, bm, flag_lx, flag_delete) values ('RD1', 'R01', 'je_jh', 1, 0)");
            Assert.False(new AuthenMgrBLL().GetDataAuthen("je_jh"));
            Assert.True(new AuthenMgrBLL().GetDataAuthen("je_ls"));
        }

        [Fact]
        public void ShopAndParameterReads()
        {
            // SH002 is delivered from SH001 through id_shop_ps, while SH003 is delivered from
            // SH009, which is not in the table. GetPsShop is therefore expected to return SH001
            // and SH002, and OrderBy keeps the check independent of row order.
            TillData.Exec(TillData.Main, "insert into tb_shop (id, bm, mc, id_shop_ps, flag_state, flag_delete) values ('SH002', '002', '二店', 'SH001', 1, 0), ('SH003', '003', '三店', 'SH009', 1, 0)");
            TillData.Exec(TillData.Main, "insert into ts_parm_shop (id, id_shop, parmcode, parmvalue) values ('P1', '0', 'iskt_wxxxtz', '1'), ('P2', '0', 'self_set_autocancel', '60'), ('P3', 'SH001', 'self_set_autocancel', '90')");
            TillData.Exec(TillData.Main, "insert into ts_parm (id, parmcode, parmvalue) values ('P4', 'hy_cx_select', '2')");

            Assert.Equal(new[] { "SH001", "SH002" }, new Tb_ShopBLL().GetPsShop().Select(t => t.id).OrderBy(t => t));
            Assert.Equal("演示自助便利店", new Tb_ShopBLL().GetCurrentShop().mc);
            var member = new MemberBLL();
            // The SH001 row (90) wins over the id_shop '0' row (60). iskt_wxxxtz has only the '0'
            // row, so its 1 is returned.
            Assert.Equal(90, member.GetParamShop("self_set_autocancel"));
            Assert.Equal(1, member.GetParamShop("iskt_wxxxtz"));
            Assert.Equal(2, member.GetParam("hy_cx_select"));
        }

        [Fact]
        public void CzflowAdd_StampsDateUserAndShop()
        {
            // The id_shop 'X' passed in must be replaced: the query looks for SH001, creator U001,
            // rq equal to rq_create and a filled id_lsjb.
            Assert.Equal(1, new Tz_Hy_CzflowBLL().Add(new Tz_Hy_Czflow { id = "CZ1", id_hy = "HY001", dh = "D1", je = 100, je_zs = 10, id_shop = "X" }));
            Assert.Equal("SH001|U001|100", TillData.Scalar<string>(TillData.Main, "select id_shop || '|' || id_create || '|' || je from tz_hy_czflow where id = 'CZ1' and rq = rq_create and id_lsjb is not null"));
        }

        /// <summary>
        /// td_id_bill and ts_exception are written under FlagDbType.SQLite (SavePosSelfBLL) and td_ls_1c by
        /// EDI's archive in Data\yposbill.db; Td_Id_BillBLL, Ts_ExceptionBLL and Td_Ls_1cBLL open them as
        /// Temporary and must see the same rows.
        /// </summary>
        [Fact]
        public void BillQueues_MeetTheTablesTheSaleWrites()
        {
            new Td_Id_BillDAL(FlagDbType.SQLite).Add(new Td_Id_Bill { id = "B1", rq = "2026-12-01 10:00:00" });
            new Ts_ExceptionDAL(FlagDbType.SQLite).Add(new Ts_Exception { id = "E1", rq_create = DateTime.Now, id_bill = "B1", dh = "D1", dh_trade_no = "D1" });
            TillData.Exec(TillData.Bill, "insert into td_ls_1c (id, dh, id_shop, rq, je_ys) values ('B0', 'D0', 'SH001', '2026-11-30 09:00:00', 5), ('B1', 'D1', 'SH001', '2026-12-01 10:00:00', 7.5)");

            // A row written through the DAL under FlagDbType.SQLite is counted by the BLL, so both
            // open the same file. Delete takes the bill id, and the count afterwards confirms the
            // exception row is gone.
            Assert.Equal(1, new Td_Id_BillBLL().GetCount());
            Assert.True(new Ts_ExceptionBLL().Delete("B1"));
            Assert.Equal(0, TillData.Scalar<int>(TillData.Bill, "select count(*) from ts_exception"));
            // The range covers only B1's day, so B0 falls outside it and Single expects D1 alone.
            Assert.Equal("D1", new Td_Ls_1cBLL().GetList("2026-12-01 00:00:00", "2026-12-01 23:59:59").Single().dh);
        }

        /// <summary>
        /// The update check: when the back office's published version (ts_parm_terrace) is the running
        /// one, it answers "no update" without asking the update host.
        /// </summary>
        [Fact]
        public void ExecUpdate_SameVersion_NoUpdate()
        {
            File.Delete(PublicUtil.SettingIni);
            TillData.Exec(TillData.Main, "insert into ts_parm_terrace (id, parmcode, parmvalue) values ('T1', 'selfcash_version', @v)", new { v = VersionUtil.upversion });
            Assert.True(new SysUpdateBLL().ExecUpdate(null, "selfcash_version"));
            // An absent key reads as null and is folded to empty. Because Setting.ini was deleted
            // first, any version found here could only have come from this call.
            Assert.Equal(string.Empty, new IniUtil(PublicUtil.SettingIni).GetValue("Update", "Version") ?? string.Empty);
        }
    }
}
