/*
 * Read-only lookups against the main database. Each method runs one parameterised query through
 * SQLiteHelper and returns a string, via Convert.ToString, or a DataTable.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Utility;

namespace EDI
{
    /// <summary>
    /// 主数据库（Data\yposmain.db）的数据访问：会员、支付方式、上传表清单、本地设置
    /// </summary>
    public class MainDbDAL
    {
        /// <summary>
        /// The path is relative to the program's base directory, not the current directory.
        /// </summary>
        SQLiteHelper helper = new SQLiteHelper(AppDomain.CurrentDomain.BaseDirectory + @"Data\yposmain.db");

        /// <summary>
        /// 会员姓名
        /// </summary>
        public string GetHyName(string id_hy)
        {
            // Convert.ToString turns a missing row (null) or a database NULL into an empty string.
            return Convert.ToString(helper.ExecuteScalar("select name from tb_hy where id=@id", new SQLiteParameter("@id", id_hy)));
        }

        /// <summary>
        /// 支付方式类型（3 为储值卡）
        /// </summary>
        public string GetPay(string id_pay)
        {
            return Convert.ToString(helper.ExecuteScalar("select flag_type from tb_pay where id=@id", new SQLiteParameter("@id", id_pay)));
        }

        /// <summary>
        /// 会员卡号、手机号
        /// </summary>
        public DataTable GeTbHy(string id_hy)
        {
            return helper.ExecuteDataTable("select membercard, phone from tb_hy where id=@id", new SQLiteParameter("@id", id_hy));
        }

        /// <summary>
        /// 需要上传的业务表
        /// </summary>
        public DataTable GetProjectSend()
        {
            return helper.ExecuteDataTable("select table_name from ts_project_send order by sort_id");
        }

        /// <summary>
        /// ts_local 中 bm 对应的值，没有时为空串
        /// </summary>
        public string GetLocal(string bm)
        {
            return Convert.ToString(helper.ExecuteScalar("select value from ts_local where bm=@bm", new SQLiteParameter("@bm", bm)));
        }

        /// <summary>
        /// 平台参数值，没有时为空串
        /// </summary>
        public string GetParmTerrace(string parmcode)
        {
            return Convert.ToString(helper.ExecuteScalar("select parmvalue from ts_parm_terrace where parmcode=@parmcode", new SQLiteParameter("@parmcode", parmcode)));
        }

        /// <summary>
        /// 门店参数值：先取本门店，没有再取 id_shop='0' 的通用值
        /// </summary>
        public string GetParmShop(string parmcode, string id_shop)
        {
            // Example: shop "5" with an empty value and shop '0' with "Y" gives "Y"; empty or null
            // values are skipped, so the generic value fills in.
            return Convert.ToString(helper.ExecuteScalar("select parmvalue from ts_parm_shop where parmcode=@parmcode and id_shop in (@id_shop, '0') and ifnull(parmvalue,'')<>'' order by case when id_shop=@id_shop then 0 else 1 end limit 1",
                new SQLiteParameter("@parmcode", parmcode), new SQLiteParameter("@id_shop", id_shop)));
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string GetShopName(string id_shop)
        {
            return Convert.ToString(helper.ExecuteScalar("select mc from tb_shop where id=@id", new SQLiteParameter("@id", id_shop)));
        }
    }
}
