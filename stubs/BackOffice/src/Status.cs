namespace BackOffice
{
    /// <summary>
    /// A reply sent with another HTTP status than 200 (the partner API answers 未授权 with 401).
    /// </summary>
    public class Status
    {
        public int Code { get; set; }
        public object Body { get; set; }
    }
}
