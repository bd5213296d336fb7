/*
 * Brings the local databases up to the schema and default settings the program expects, and can be
 * run again and again because almost every step first checks sqlite_master or ts_local and acts
 * only when the item is missing. UpdateSqlBySelf runs three Transaction blocks in a fixed order:
 * the first against the inherited dbType, the second against FlagDbType.SQLITE, and the third
 * against FlagDbType.POS. The first and third blocks share many of the same column and table
 * steps, so each database gets them on its own connection. An exception in any block stops the
 * later blocks, is logged, and makes the method return false.
 */
using DAL;
using Dapper;
using Model;
using System;
using System.Data;
using System.Linq;
using Utility;
using Model.Enums;

namespace BLL
{
    /// <summary>
    /// pos后台数据库更新
    /// </summary>
    public class DbUpdateBLL : BaseBLL
    {
        /// <summary>
        /// 更新数据库
        /// </summary>
        public bool UpdateSqlBySelf()
        {
            // Returns true only when all three Transaction calls finish without throwing; the
            // single catch below covers every block.
            try
            {
                //后台
                Transaction((conn, tran) =>
                {
                    //早版本用
                    if (PUtil.TYPE == Model.Enums.PTYPE.SQLITE)
                    {
                        // The LIKE test is a substring search of the table's CREATE statement
                        // text, and it looks only for dh_tj, the last of the nine columns added
                        // below. If dh_tj is found, all nine columns are taken to exist.
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name='tb_shopsp' and sql like '%dh_tj%';", commandType: CommandType.Text)) == 0)
                        {
                            // SQLite ALTER TABLE adds one column per statement, which is why each
                            // new column has its own Execute call.
                            conn.Execute("alter table tb_shopsp add dj_hy1 decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add dj_tj decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add rq_tj_b varchar(30);");
                            conn.Execute("alter table tb_shopsp add rq_tj_e varchar(30);");
                            conn.Execute("alter table tb_shopsp add dj_tj_hy decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add rq_tj_hy_b varchar(30);");
                            conn.Execute("alter table tb_shopsp add rq_tj_hy_e varchar(30);");
                            conn.Execute("alter table tb_shopsp add flag_tj int DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add dh_tj varchar(30) DEFAULT '';");


                            // The _tmp copy of tb_shopsp gets the same nine columns, but this is
                            // gated on the check against tb_shopsp itself. The two tables are
                            // therefore assumed to always be in the same state.
                            conn.Execute("alter table tb_shopsp_tmp add dj_hy1 decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp_tmp add dj_tj decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp_tmp add rq_tj_b varchar(30);");
                            conn.Execute("alter table tb_shopsp_tmp add rq_tj_e varchar(30);");
                            conn.Execute("alter table tb_shopsp_tmp add dj_tj_hy decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp_tmp add rq_tj_hy_b varchar(30);");
                            conn.Execute("alter table tb_shopsp_tmp add rq_tj_hy_e varchar(30);");
                            conn.Execute("alter table tb_shopsp_tmp add flag_tj int DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp_tmp add dh_tj varchar(30) DEFAULT '';");
                        }
                        // tb_hy_jfrule and its _tmp table are checked separately, so either one
                        // can be brought up to date without the other.
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name = 'tb_hy_jfrule' and sql like '%je_cx%';", commandType: CommandType.Text)) == 0)
                        {
                            conn.Execute("ALTER TABLE tb_hy_jfrule ADD je_cx DECIMAL(28,7) NULL Default 0;");
                        }
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name = 'tb_hy_jfrule_tmp' and sql like '%je_cx%';", commandType: CommandType.Text)) == 0)
                        {
                            conn.Execute("ALTER TABLE tb_hy_jfrule_tmp ADD je_cx DECIMAL(28,7) NULL Default 0;");
                        }
                        //2019-10-09 菜品类别-增加新字段-是否打印烧企单
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name = 'tb_spfl' and sql like '%flag_noprintzl%';", commandType: CommandType.Text)) == 0)
                        {
                            // Only tb_spfl is checked here, yet flag_noprintzl is added to
                            // tb_spfl_tmp as well, so the _tmp table must still lack the column
                            // whenever tb_spfl does.
                            conn.Execute("ALTER TABLE tb_spfl ADD flag_noprintzl int NULL Default 0;");
                            conn.Execute("ALTER TABLE tb_spfl_tmp ADD flag_noprintzl int NULL Default 0;");
                        }
                    }
                    //2019-06-25
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='dzc_bs';", commandType: CommandType.Text)) == 0)
                    {
                        // The ts_local defaults here and below are inserted only when their bm key
                        // is absent, so values already stored for these keys are never
                        // overwritten.
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('dzc_bs','22')");
                    }
                    //2019-07-15 条码
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='barcode_type';", commandType: CommandType.Text)) == 0)
                    {
                        // Each barcode setting gets its own check, so on an older database only
                        // the missing keys are added. Keys that already exist keep their values.
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('barcode_type','2')");
                    }
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='barcode_zl_digit';", commandType: CommandType.Text)) == 0)
                    {
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('barcode_zl_digit','3')");
                    }
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='barcode_sl_digit';", commandType: CommandType.Text)) == 0)
                    {
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('barcode_sl_digit','2')");
                    }
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='barcode_dj_digit';", commandType: CommandType.Text)) == 0)
                    {
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('barcode_dj_digit','2')");
                    }
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_local where bm='barcode_je_digit';", commandType: CommandType.Text)) == 0)
                    {
                        conn.Execute("INSERT INTO ts_local (bm,value) VALUES ('barcode_je_digit','2')");
                    }
                    //2019-04-12 
                    if (conn.Count("select count(*)  from sqlite_master where type='index' and name = 'tb_sp_barcode_barcode'", null, tran) <= 0)
                    {
                        conn.Execute("CREATE INDEX \"tb_sp_barcode_barcode\" ON \"tb_sp_barcode\" ( \"barcode\" )", tran);//增加条码的索引
                        conn.Execute("CREATE INDEX \"tb_sp_barcode_id_sp\" ON \"tb_sp_barcode\" ( \"id_sp\" )", tran);//增加菜品的索引
                        conn.Execute("CREATE INDEX \"tb_shopsp_bm\" ON \"tb_shopsp\" ( \"bm\" )", tran);
                        conn.Execute("CREATE INDEX \"tb_shopsp_id_sp\" ON \"tb_shopsp\" ( \"id_sp\" )", tran);
                    }

                    //2019-07-23
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name='tb_user' and sql like '%qxm%';", commandType: CommandType.Text)) == 0)
                    {
                        // The column is added only when the text qxm does not occur anywhere in
                        // tb_user's CREATE statement.
                        conn.Execute("alter table tb_user add qxm varchar(40);");
                    }
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name='tb_user_tmp' and sql like '%qxm%';", commandType: CommandType.Text)) == 0)
                    {
                        conn.Execute("alter table tb_user_tmp add qxm varchar(40);");
                    }

                    // CREATE TABLE IF NOT EXISTS makes these two statements safe to repeat on
                    // every run. The _tmp table has the same columns as ts_parm_pos, with its own
                    // primary key name.
                    conn.Execute("create table if not exists \"ts_parm_pos\" ( \"id_masteruser\" VARCHAR(40) NOT NULL, \"id\" VARCHAR(40) NOT NULL, \"id_shop\" VARCHAR(40), \"version\" VARCHAR(60), \"parmcode\" VARCHAR(30), \"parmname\" NVARCHAR(60), \"parmvalue\" VARCHAR(200), \"parmdescribe\" VARCHAR(50), \"flag_editstyle\" TINYINT, \"flag_type\" TINYINT, \"flag_allowedit\" TINYINT, \"sort_id\" INT, \"regex\" VARCHAR(200), \"isvisible\" TINYINT, \"flag_updatetype\" TINYINT, \"flag_control_edit\" TINYINT, \"nlast\" bigint, CONSTRAINT \"pk_ts_parm_pos\" PRIMARY KEY(\"id\") );");
                    conn.Execute("create table if not exists \"ts_parm_pos_tmp\" ( \"id_masteruser\" VARCHAR(40) NOT NULL, \"id\" VARCHAR(40) NOT NULL, \"id_shop\" VARCHAR(40), \"version\" VARCHAR(60), \"parmcode\" VARCHAR(30), \"parmname\" NVARCHAR(60), \"parmvalue\" VARCHAR(200), \"parmdescribe\" VARCHAR(50), \"flag_editstyle\" TINYINT, \"flag_type\" TINYINT, \"flag_allowedit\" TINYINT, \"sort_id\" INT, \"regex\" VARCHAR(200), \"isvisible\" TINYINT, \"flag_updatetype\" TINYINT, \"flag_control_edit\" TINYINT, \"nlast\" bigint, CONSTRAINT \"pk_ts_parm_pos_tmp\" PRIMARY KEY(\"id\") );");

                    // The double equals sign is SQLite's equality operator. The registration row
                    // below is inserted only when no row for ts_parm_pos exists yet.
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from ts_project_receive where table_name=='ts_parm_pos'", commandType: CommandType.Text)) <= 0)
                    {
                        // Registers ts_parm_pos in ts_project_receive. The row supplies a source
                        // query that selects rows whose nlast is above @n_last, the staging table
                        // ts_parm_pos_tmp, a match on id, the target table ts_parm_pos, and
                        // sort_id 150.
                        conn.Execute("INSERT INTO \"ts_project_receive\" ( \"table_name\", \"table_mc\", \"ex_sql\", \"im_column\", \"im_from\", \"im_filter\", \"link_table\", \"update_table\", \"sort_id\" ) VALUES ( 'ts_parm_pos', 'POS参数', 'select @table.* from @DataBase..ts_parm_pos as ts_parm_pos where @table.nlast>@n_last', '*', 'ts_parm_pos_tmp', 'ts_parm_pos.id=ts_parm_pos_tmp.id', 'ts_parm_pos', 'ts_parm_pos', '150' );");
                    }
                }, dbType, System.Data.IsolationLevel.ReadCommitted);

                //前台后台公用的数据库更新
                Transaction((conn, tran) =>
                {
                    // This block always runs against FlagDbType.SQLITE whatever dbType is. Each of
                    // its five tables uses CREATE TABLE IF NOT EXISTS, so running it again changes
                    // nothing.
                    conn.Execute("create table if not exists ts_exception ( id varchar(40) NOT NULL, rq_create datetime NOT NULL, id_bill varchar(40) NOT NULL, dh varchar(40) NOT NULL, flag_type int, bz nvarchar(200), flag_solved int, dh_trade_no varchar(60) NOT NULL, constraint pk_ts_exception primary key (id) )", tran);
                    conn.Execute("create table if not exists td_sendwxmessage ( id varchar(40) NOT NULL, constraint pk_td_sendwxmessage primary key (id) )", tran);
                    conn.Execute("create table if not exists td_id_tmp ( id varchar(40) NOT NULL, constraint pk_td_id_tmp primary key (id) )", tran);
                    conn.Execute("create table if not exists td_id_bill ( id varchar(40) NOT NULL, rq varchar(40) NOT NULL, constraint pk_td_id_bill primary key (id) )", tran);
                    conn.Execute("create table if not exists td_id_billc ( id varchar(40) NOT NULL, rq varchar(40) NOT NULL, constraint pk_td_id_billc primary key (id) )", tran);
                }, Model.Enums.FlagDbType.SQLITE, System.Data.IsolationLevel.ReadCommitted);

                //前台的数据库更新
                Transaction((conn, tran) =>
                {
                    //早版本用
                    if (Utility.PUtil.TYPE == Model.Enums.PTYPE.SQLITE)
                    {
                        // This is the same nine-column check as in the first block, now on the POS
                        // connection. Here only tb_shopsp is altered, not its _tmp table.
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name='tb_shopsp' and sql like '%dh_tj%';", commandType: CommandType.Text)) == 0)
                        {
                            conn.Execute("alter table tb_shopsp add dj_hy1 decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add dj_tj decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add rq_tj_b varchar(30);");
                            conn.Execute("alter table tb_shopsp add rq_tj_e varchar(30);");
                            conn.Execute("alter table tb_shopsp add dj_tj_hy decimal(28 , 7) DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add rq_tj_hy_b varchar(30);");
                            conn.Execute("alter table tb_shopsp add rq_tj_hy_e varchar(30);");
                            conn.Execute("alter table tb_shopsp add flag_tj int DEFAULT 0;");
                            conn.Execute("alter table tb_shopsp add dh_tj varchar(30) DEFAULT '';");
                        }
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name = 'tb_hy_jfrule' and sql like '%je_cx%';", commandType: CommandType.Text)) == 0)
                        {
                            // On the POS connection only tb_hy_jfrule gains je_cx. No _tmp table
                            // is touched in this block.
                            conn.Execute("ALTER TABLE tb_hy_jfrule ADD je_cx DECIMAL(28,7) NULL Default 0;");
                        }
                        //2019-10-09 菜品类别-增加新字段-是否打印烧企单
                        if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name = 'tb_spfl' and sql like '%flag_noprintzl%';", commandType: CommandType.Text)) == 0)
                        {
                            // Unlike the first block, only tb_spfl gets flag_noprintzl here.
                            conn.Execute("ALTER TABLE tb_spfl ADD flag_noprintzl int NULL Default 0;");
                        }
                    }
                    //2019-07-23
                    if (Convert.ToInt32(conn.ExecuteScalar("select count(0) from sqlite_master where name='tb_user' and sql like '%qxm%';", commandType: CommandType.Text)) == 0)
                    {
                        // Only tb_user is checked and altered here, with no _tmp counterpart.
                        conn.Execute("alter table tb_user add qxm varchar(40);");
                    }
                    // Only the main ts_parm_pos table is created on the POS connection. No _tmp
                    // table or ts_project_receive registration is added here.
                    conn.Execute("create table if not exists \"ts_parm_pos\" ( \"id_masteruser\" VARCHAR(40) NOT NULL, \"id\" VARCHAR(40) NOT NULL, \"id_shop\" VARCHAR(40), \"version\" VARCHAR(60), \"parmcode\" VARCHAR(30), \"parmname\" NVARCHAR(60), \"parmvalue\" VARCHAR(200), \"parmdescribe\" VARCHAR(50), \"flag_editstyle\" TINYINT, \"flag_type\" TINYINT, \"flag_allowedit\" TINYINT, \"sort_id\" INT, \"regex\" VARCHAR(200), \"isvisible\" TINYINT, \"flag_updatetype\" TINYINT, \"flag_control_edit\" TINYINT, \"nlast\" bigint, CONSTRAINT \"pk_ts_parm_pos\" PRIMARY KEY(\"id\") );");
                }, Model.Enums.FlagDbType.POS, System.Data.IsolationLevel.ReadCommitted);
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so callers learn of a failure only
                // through the false return value.
                Log.Error(ex);
                return false;
            }
            return true;
        }
      
    }
}
