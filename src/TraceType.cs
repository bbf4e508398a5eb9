namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 跟踪级别。数值越小越严重；输出开关按 item.Level &lt;= 开关 过滤，Off 关闭输出。
    /// </summary>
    public enum TraceType
    {
        Off = 0,
        Fatal = 1,
        Error = 2,
        Warn = 3,
        Notice = 4,
        Info = 5,
        Debug = 6,
        Verbose = 7
    }
}
