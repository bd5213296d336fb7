/*
 * One member row of tb_hy. Unlike the member-system Baseinfo, flag_sex and flag_nl are bytes and
 * the birthday is a DateTime rather than MMdd text, so moving data between the two needs a
 * conversion. flag_yhlx and zk stay nullable, as they are in Baseinfo and Tb_Hyfl.
 */
using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 会员（tb_hy）
    /// </summary>
    public class Tb_Hy
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_hyfl { get; set; }
        public string membercard { get; set; }
        public string wxmembercard { get; set; }
        public string phone { get; set; }
        public string name { get; set; }
        public byte flag_sex { get; set; }
        public byte flag_nl { get; set; }
        /// <summary>
        /// DateTime cannot be null, so a member with no birthday set holds DateTime.MinValue.
        /// </summary>
        public DateTime birthday { get; set; }
        public byte? flag_yhlx { get; set; }
        public decimal? zk { get; set; }
        public int flag_jf { get; set; }
        public int flag_cz { get; set; }
        public string rq_b { get; set; }
        public string rq_e { get; set; }
        public int flag_stop { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
