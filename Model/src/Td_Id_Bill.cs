namespace Model
{
    /// <summary>
    /// 待上传单据 id（td_id_bill）
    /// </summary>
    public class Td_Id_Bill
    {
        public string id { get; set; }
        public string rq { get; set; }
    }
}
