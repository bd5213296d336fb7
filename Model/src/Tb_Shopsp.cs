/*
 * Plain data record with no logic for one tb_shopsp row: ids, names, decimal dj_ columns and int
 * flags. The rq_tj_ date bounds are strings, so any comparison of them with a date happens
 * wherever they are read.
 */
namespace Model
{
    /// <summary>
    /// 门店商品（tb_shopsp；path/mc_spfl/bm_spfl 为关联分类的查询字段）
    /// </summary>
    public class Tb_Shopsp
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_sp { get; set; }
        public string id_xtsp { get; set; }
        public string id_kcsp { get; set; }
        public string id_spfl { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public string barcode { get; set; }
        public string dw { get; set; }
        public decimal dj_jh { get; set; }
        public decimal dj_ls { get; set; }
        public decimal dj_hy { get; set; }
        public decimal dj_hy2 { get; set; }
        public decimal dj_hy3 { get; set; }
        public int flag_czfs { get; set; }
        public int flag_state { get; set; }
        public int flag_nojf { get; set; }
        public int flag_nozk { get; set; }
        public string bz { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
        public decimal dj_hy1 { get; set; }
        public decimal dj_tj { get; set; }
        public string rq_tj_b { get; set; }
        public string rq_tj_e { get; set; }
        public decimal dj_tj_hy { get; set; }
        public string rq_tj_hy_b { get; set; }
        public string rq_tj_hy_e { get; set; }
        /// <summary>
        /// flag_tj and dh_tj are stored as given; nothing here keeps them in step with dj_tj or the
        /// rq_tj_ bounds.
        /// </summary>
        public int flag_tj { get; set; }
        public string dh_tj { get; set; }
        /// <summary>
        /// path, mc_spfl and bm_spfl stay null unless the query that fills this object selects
        /// them.
        /// </summary>
        public string path { get; set; }
        public string mc_spfl { get; set; }
        public string bm_spfl { get; set; }
    }
}
