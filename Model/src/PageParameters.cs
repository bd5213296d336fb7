namespace Model
{
    /// <summary>
    /// 分页参数：查询字段 ShowField、from 部分 Sql、页码 PageIndex（从 1 起）、每页行数 PageSize
    /// </summary>
    public class PageParameters
    {
        public string ShowField { get; set; }
        public string Sql { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
