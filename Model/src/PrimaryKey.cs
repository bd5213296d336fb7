namespace Model
{
    /// <summary>
    /// 按主键查询的条件对象：GetItem(PrimaryKey.Create(id)) 过滤 id = @id
    /// </summary>
    public class PrimaryKey
    {
        public string id { get; set; }

        public static PrimaryKey Create(string id)
        {
            return new PrimaryKey { id = id };
        }
    }
}
