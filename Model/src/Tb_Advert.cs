/*
 * One row of tb_advert: a file name, a type, play date and time ranges kept as text, and a
 * sort_id. Like most tb_ models here, it also carries flag_delete and nlast alongside its data.
 */
namespace Model
{
    /// <summary>
    /// 广告（tb_advert）
    /// </summary>
    public class Tb_Advert
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string mc { get; set; }
        public string filename { get; set; }
        public int flag_type { get; set; }
        public int flag { get; set; }
        public string rq_play_b { get; set; }
        public string rq_play_e { get; set; }
        public string sj_play_b { get; set; }
        public string sj_play_e { get; set; }
        public int sort_id { get; set; }
        public int flag_delete { get; set; }
        /// <summary>
        /// nlast is a long, not an int, in this and the other tb_ models.
        /// </summary>
        public long nlast { get; set; }
    }
}
