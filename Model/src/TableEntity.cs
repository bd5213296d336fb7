namespace Model
{
    /// <summary>
    /// sqlite_master 中的表名
    /// </summary>
    public class TableEntity
    {
        public string name { get; set; }
    }
}
