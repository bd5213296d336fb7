/*
 * Checks the till's settings DAL classes against the shipped databases, which the constructor puts
 * back before every test so each one starts from the same data. Each test writes through a DAL or
 * with raw SQL via TestData.Exec, then reads back through the DAL's Get, GetItem, GetParmPos or
 * GetList. ExecTransaction is checked by counting ts_local rows with TestData.Scalar after bodies
 * that return, throw or report failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Model;
using Model.Enums;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// The till's own settings in yposmain.db (ts_local, the ts_parm* tables) and the DAL's
    /// transactions.
    /// </summary>
    public class SettingsTests
    {
        public SettingsTests()
        {
            // xunit builds a new instance of the class for each test, so this runs before every
            // test and rows that one test adds are gone for the next.
            TestData.Restore();
        }

        [Fact]
        public void Local_AddReplacesTheKey_AndListsAreWrittenInOneGo()
        {
            var dal = new Ts_LocalDAL(FlagDbType.POS);
            // Adding an existing bm still reports one row: the second Add replaces the first
            // rather than failing, as the single frxs_api=2 read below shows.
            Assert.Equal(1, dal.Add(new Ts_Local { bm = "frxs_api", value = "0" }));
            Assert.Equal(1, dal.Add(new Ts_Local { bm = "frxs_api", value = "1" }));
            // The list overload returns the number of rows written, here 2, and replaces frxs_api
            // once more; AddRang returns its count as a long.
            Assert.Equal(2, dal.Add(new List<Ts_Local> { new Ts_Local { bm = "frxs_api", value = "2" }, new Ts_Local { bm = "dzc_bs", value = "22" } }));
            Assert.Equal(1L, dal.AddRang(new List<Ts_Local> { new Ts_Local { bm = "id_shop", value = "S1" } }));

            Assert.Equal("2", dal.GetItem("frxs_api").value);
            // frxs_api was added three times but three distinct keys give exactly three rows;
            // sorting keeps the check independent of table order.
            Assert.Equal(new[] { "dzc_bs=22", "frxs_api=2", "id_shop=S1" }, dal.Get().Select(t => t.bm + "=" + t.value).OrderBy(t => t));
            // A missing key gives null rather than throwing.
            Assert.Null(dal.GetItem("none"));
        }

        [Fact]
        public void Parameters_SystemShopAndPlatform()
        {
            Assert.Equal(1, new Ts_ParmDAL(FlagDbType.POS).Add(new Ts_Parm { id = "T1", id_masteruser = "M1", parmcode = "je_digit", parmvalue = "2" }));
            // The shop and platform tables get raw inserts, so only their DALs' reads are under
            // test.
            TestData.Exec(TestData.Main, "insert into ts_parm_shop (id, id_shop, parmcode, parmvalue) values ('PS1', 'S1', 'iskt_self_opendoor', '1')");
            TestData.Exec(TestData.Main, "insert into ts_parm_terrace (id, parmcode, parmvalue) values ('PT1', 'frxs', '0')");

            Assert.Equal("2", new Ts_ParmDAL(FlagDbType.POS).Get().Single(t => t.parmcode == "je_digit").parmvalue);
            Assert.Equal("1", new Ts_Parm_ShopDAL(FlagDbType.POS).Get().Single().parmvalue);
            Assert.Equal("frxs", new Ts_Parm_TerraceDAL(FlagDbType.POS).Get().Single().parmcode);
        }

        [Fact]
        public void GetParmPos_FiltersOnParmcode()
        {
            // The two rows differ only in parmcode, so a lookup that ignored the code could return
            // 9 instead of 2.
            TestData.Exec(TestData.Main, "insert into ts_parm_pos (id_masteruser, id, id_shop, parmcode, parmvalue) values ('M1', 'PP1', 'S1', 'pos_other', '9'), ('M1', 'PP2', 'S1', 'pos_ml', '2')");
            var dal = new Ts_Parm_ShopDAL(FlagDbType.POS);

            Assert.Equal("2", dal.GetParmPos("pos_ml").parmvalue);
            Assert.Null(dal.GetParmPos("none"));
        }

        [Fact]
        public void ExecTransaction_CommitsOrRollsBack()
        {
            var dal = new Ts_LocalDAL(FlagDbType.POS);
            // Counts rows straight from the database on its own connection, so only committed rows
            // are seen.
            Func<string, int> count = bm => TestData.Scalar<int>(TestData.Main, "select count(*) from ts_local where bm = @bm", new { bm });

            dal.ExecTransaction((conn, tran) => { conn.Insert(new Ts_Local { bm = "a", value = "1" }, tran); });
            // The cast selects the Action overload, which lets the exception out; the uncast
            // lambda further down, which also never returns normally, binds to the BaseResult
            // overload instead.
            Assert.Throws<InvalidOperationException>(() => dal.ExecTransaction((Action<IDbConnection, IDbTransaction>)((conn, tran) =>
            {
                conn.Insert(new Ts_Local { bm = "b", value = "1" }, tran);
                throw new InvalidOperationException();
            })));
            Assert.Equal(1, count("a"));
            // b was inserted inside the transaction that threw, so a count of 0 shows it was
            // rolled back.
            Assert.Equal(0, count("b"));

            // a BaseResult commits only when it reports Success; an exception gives a failed result
            Assert.True(dal.ExecTransaction((conn, tran) => { conn.Insert(new Ts_Local { bm = "c", value = "1" }, tran); return new BaseResult { Success = true }; }).Success);
            Assert.False(dal.ExecTransaction((conn, tran) => { conn.Insert(new Ts_Local { bm = "d", value = "1" }, tran); return new BaseResult { Success = false }; }).Success);
            BaseResult failed = dal.ExecTransaction((conn, tran) => { conn.Insert(new Ts_Local { bm = "e", value = "1" }, tran); throw new InvalidOperationException("支付失败"); });
            // The thrown exception's message becomes the failed result's only message.
            Assert.Equal("支付失败", failed.Message.Single());
            // c committed; d was rolled back because its result reported failure, and e because
            // its body threw.
            Assert.Equal(new[] { 1, 0, 0 }, new[] { count("c"), count("d"), count("e") });
        }

        [Fact]
        public void PrintTemplate_UpdatesAndReadsEveryField()
        {
            TestData.Exec(TestData.Main, "insert into ts_print_template (id, name) values ('100', '小票')");
            var dal = new Ts_Print_TemplateDAL(FlagDbType.POS);

            // Update reports one affected row, and each of the five layout fields gets a distinct
            // value so a swapped or skipped column shows in the read-back.
            Assert.Equal(1, dal.Update(new Ts_Print_Template { Id = "100", Size = 80, Attribute = "{}", Count = 2, Sleep = 3, Blank = 4 }));
            var template = dal.Get(new { id = "100" }).Single();
            Assert.Equal("80 {} 2 3 4", $"{template.Size} {template.Attribute} {template.Count} {template.Sleep} {template.Blank}");

            // A print config reads its template's name through the join, and none for a missing template.
            var configs = new Ts_Print_ConfigDAL(FlagDbType.POS);
            Assert.Equal(1, configs.Add(new Ts_Print_Config { id = "P1", id_template = "100", printname = "POS58", flag_type = 1 }));
            Assert.True(configs.Update(new Ts_Print_Config { id = "P1", id_template = "100", printname = "POS80", flag_type = 1 }));
            Assert.Equal(1, configs.Add(new Ts_Print_Config { id = "P2", id_template = "none", printname = "POS58" }));
            // P2's id_template matches no template, so mc_template is null and the interpolation
            // leaves only a trailing space after POS58.
            Assert.Equal(new[] { "P1 POS80 小票", "P2 POS58 " }, configs.GetList().OrderBy(t => t.id).Select(t => $"{t.id} {t.printname} {t.mc_template}"));
            Assert.True(configs.DeleteItem(new Ts_Print_Config { id = "P2" }));
            // DeleteItem needs only the id; P1 is the one row left.
            Assert.Equal("P1", configs.GetList().Single().id);
        }
    }
}
