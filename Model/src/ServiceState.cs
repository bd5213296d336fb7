namespace Model
{
    /// <summary>
    /// 服务端响应状态。A reply without a state reads as Fail (0), so only an explicit Done counts.
    /// </summary>
    public enum ServiceState
    {
        Fail = 0,
        Done = 1
    }
}
