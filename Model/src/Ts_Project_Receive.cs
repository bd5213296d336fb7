/*
 * Plain record with no logic. ex_sql, im_column, im_from, im_filter, link_table and update_table
 * are raw strings that nothing here validates, and sort_id is a plain int.
 */
namespace Model
{
    /// <summary>
    /// 下载数据的表（InitBLL 按 sort_id 逐表下载：行先进 im_from，再按 im_filter 替换 update_table）
    /// </summary>
    public class Ts_Project_Receive
    {
        public string table_name { get; set; }
        public string table_mc { get; set; }
        public string ex_sql { get; set; }
        public string im_column { get; set; }
        public string im_from { get; set; }
        public string im_filter { get; set; }
        public string link_table { get; set; }
        public string update_table { get; set; }
        public int sort_id { get; set; }
    }
}
