/*
 * Tests TimerRequestInfo's schedule logic across its modes. CheckTime says whether a moment is a
 * run time, GetNextTime finds the next run after a moment, and GetPlanDescription renders the plan
 * as text. Plans are built by Plan from one shared StartFrom and looked up by name. Each theory
 * row holds a plan name, its expected description, its checks and its next-time pairs.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;
using static TaldaLor.CityInterfaceAgent.TimerRequestLoopUnit;
using static TaldaLor.CityInterfaceAgent.TimerRequestMode;

namespace TaldaLor.CityInterfaceAgent.Tests;

public class TimerRequestInfoTests
{
    // 2026-01-01 is a Thursday; runs take minute 30 and second 15 from StartFrom.
    static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 30, 15);

    // A bare date means 08:30:15 that day.
    static DateTime At(string s) => DateTime.Parse(s.Length == 10 ? s + "T08:30:15" : s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Unset lists default to empty and hours default to 8, so with the start's minute and second
    /// every daily run falls at 08:30:15. Loops default to every 2 hours.
    /// </summary>
    static TimerRequestInfo Plan(TimerRequestMode mode, int[] days = null, int[] weeks = null, int[] dom = null, int[] months = null, int[] hours = null,
        TimerRequestLoopUnit unit = Hour, int interval = 2)
    {
        var none = new int[0];
        return new TimerRequestInfo { Mode = mode, StartFrom = Start, HourOfDay = hours ?? new[] { 8 }, DayOfWeek = days ?? none, WeekOfMonth = weeks ?? none,
            DayOfMonth = dom ?? none, MonthOfYear = months ?? none, LoopUnit = unit, Interval = interval };
    }

    /// <summary>
    /// Day numbers run from 1 for Monday to 7 for Sunday. WeekOfMonth 5 selects the last week and
    /// DayOfMonth 32 the last day, as the lastFri, lastDay and febLast checks show, including 29
    /// February in a leap year.
    /// </summary>
    static TimerRequestInfo Named(string name) => name switch
    {
        "loop2h" => Plan(ByLoop),
        "loop15m" => Plan(ByLoop, unit: Minute, interval: 15),
        "loop30s" => Plan(ByLoop, unit: Second, interval: 30),
        "day8" => Plan(ByDay),
        "day8_20" => Plan(ByDay, hours: new[] { 8, 20 }),
        "workdays" => Plan(ByWeek, new[] { 1, 2, 3, 4, 5 }),
        "weekend" => Plan(ByWeek, new[] { 7, 6 }),
        "monSun" => Plan(ByWeek, new[] { 1, 7 }),
        "lastFri" => Plan(ByMonth, new[] { 5 }, new[] { 5 }),
        "firstFri" => Plan(ByMonth, new[] { 5 }, new[] { 1 }, new[] { 15 }),
        "lastDay" => Plan(ByMonth, dom: new[] { 32 }),
        "day31" => Plan(ByMonth, dom: new[] { 31 }),
        "noDay" => Plan(ByMonth),
        "febLast" => Plan(ByYear, dom: new[] { 32 }, months: new[] { 2 }),
        _ => Plan(ByYear, new[] { 4 }, new[] { 4 }, months: new[] { 11 }), // novThu4
    };

    [Fact]
    public void CheckTimeGuardsDisabledNotStartedAndExpired()
    {
        // Nothing runs before StartFrom. A run at exactly EndAt is refused, so EndAt is exclusive,
        // and a disabled plan never runs.
        var plan = Named("day8");
        Assert.False(plan.CheckTime(At("2025-12-31")));
        plan.EndAt = At("2026-01-02");
        Assert.True(plan.CheckTime(At("2026-01-01")));
        Assert.False(plan.CheckTime(At("2026-01-02")));
        plan.EndAt = null;
        plan.Enabled = false;
        Assert.False(plan.CheckTime(At("2026-01-01")));
    }

    // checks: "+time" runs, "-time" does not; nexts: "now>next time".
    [Theory]
    [InlineData("loop2h", "每 2 小时 1 次", "+2026-01-01T02:30:15 -2026-01-01T03:30:15",
        "2026-01-01T03:00>2026-01-01T04:30:15 2026-01-01T02:30:15>2026-01-01T04:30:15 2025-12-31T23:00>2026-01-01T00:30:15")]
    [InlineData("loop15m", "每 15 分钟 1 次", "+2026-01-01T00:45:15", "2026-01-01T01:00>2026-01-01T01:00:15")]
    [InlineData("loop30s", "每 30 秒 1 次", "+2026-01-01T00:30:45 -2026-01-01T00:30:46", "")]
    [InlineData("day8", "每天的 08:30", "+2026-01-05 -2026-01-05T08:30:16 -2026-01-05T09:30:15", "2025-12-20T09:00>2026-01-01")]
    [InlineData("day8_20", "每天的 (08:30, 20:30)", "", "2026-12-31T21:00>2027-01-01")]
    [InlineData("workdays", "每周的 工作日 08:30", "", "")]
    [InlineData("weekend", "每周的 周末 08:30", "", "")]
    [InlineData("monSun", "每周的 (周一, 周日) 08:30", "+2026-01-05 +2026-01-11 -2026-01-10", "2026-12-29T00:00>2027-01-03")]
    [InlineData("lastFri", "每月的 最后一周 的 周五 08:30", "+2026-01-30 -2026-01-23 +2026-02-27", "2026-01-31T00:00>2026-02-27 2026-12-26T00:00>2027-01-29")]
    [InlineData("firstFri", "每月的 第一周 的 周五 08:30", "+2026-01-02 -2026-01-15", "")]
    [InlineData("lastDay", "每月的 最后一天 08:30", "+2026-01-31 -2026-01-30 +2028-02-29", "2026-01-31T09:00>2026-02-28")]
    [InlineData("day31", "每月的 31 日 08:30", "", "2026-03-31T09:00>2026-05-31")]
    [InlineData("noDay", "每月的  08:30", "-2026-01-01", "")]
    [InlineData("febLast", "每年的 2 月 的 最后一天 08:30", "+2027-02-28 -2027-03-31", "2027-03-01T00:00>2028-02-29")]
    [InlineData("novThu4", "每年的 11 月 的 第四周 的 周四 08:30", "+2026-11-26 -2026-11-19", "2026-12-01T00:00>2027-11-25")]
    public void EachModeChecksFindsNextAndDescribes(string name, string description, string checks, string nexts)
    {
        var plan = Named(name);
        Assert.Equal(description, plan.GetPlanDescription());
        // Times must match to the second: day8 runs at 08:30:15 but not one second later, and
        // loop2h runs at 02:30:15 but not at 03:30:15.
        foreach (var check in checks.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            Assert.True(plan.CheckTime(At(check.Substring(1))) == (check[0] == '+'), check);
        // GetNextTime returns the first run strictly after the moment. For loop2h, 02:30:15 itself
        // gives 04:30:15, and a moment before StartFrom gives StartFrom. Day31 skips a month
        // without a 31st, going from March to May.
        foreach (var next in nexts.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Split('>')))
            Assert.Equal(At(next[1]), plan.GetNextTime(At(next[0])));
    }

    [Fact]
    public void GetNextTimeRejectsExpiredAndIncompletePlans()
    {
        // Asking at exactly EndAt counts as expired.
        var expired = Named("day8");
        expired.EndAt = At("2026-02-01");
        Assert.Equal("该计划已过期。", Assert.Throws<Exception>(() => expired.GetNextTime(At("2026-02-01"))).Message);
        // Each incomplete plan fails with its own message: a week plan with no days, a day plan
        // with no hours, and a month plan with neither weeks nor days of the month.
        Assert.Equal("未指定计划执行日。", Assert.Throws<Exception>(() => Plan(ByWeek).GetNextTime(Start)).Message);
        Assert.Equal("未指定计划执行时间。", Assert.Throws<Exception>(() => Plan(ByDay, hours: new int[0]).GetNextTime(Start)).Message);
        Assert.Equal("未指定执行计划执行周或日。", Assert.Throws<Exception>(() => Named("noDay").GetNextTime(Start)).Message);
    }
}
