namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 定时请求的计划模式。
    /// </summary>
    public enum TimerRequestMode
    {
        ByLoop,
        ByDay,
        ByWeek,
        ByMonth,
        ByYear
    }

    /// <summary>
    /// 循环模式的间隔单位。
    /// </summary>
    public enum TimerRequestLoopUnit
    {
        Second,
        Minute,
        Hour
    }
}
