using System;
using System.Globalization;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class TimerRequestInfoTests
    {
        // 2026-01-01 is a Thursday; every plan takes minute 30 and second 15 from StartFrom.
        static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 30, 15);

        static DateTime At(string s) => DateTime.Parse(s, CultureInfo.InvariantCulture);

        static TimerRequestInfo Plan(TimerRequestMode mode, int[] hours = null, int[] days = null, int[] weeks = null, int[] dom = null, int[] months = null,
            TimerRequestLoopUnit unit = TimerRequestLoopUnit.Hour, int interval = 1) =>
            new TimerRequestInfo { Mode = mode, StartFrom = Start, HourOfDay = hours ?? new[] { 8 }, DayOfWeek = days ?? new int[0], WeekOfMonth = weeks ?? new int[0],
                DayOfMonth = dom ?? new int[0], MonthOfYear = months ?? new int[0], LoopUnit = unit, Interval = interval };

        static TimerRequestInfo Named(string name)
        {
            switch (name)
            {
                case "loop2h": return Plan(TimerRequestMode.ByLoop, interval: 2);
                case "loop15m": return Plan(TimerRequestMode.ByLoop, unit: TimerRequestLoopUnit.Minute, interval: 15);
                case "loop30s": return Plan(TimerRequestMode.ByLoop, unit: TimerRequestLoopUnit.Second, interval: 30);
                case "day8": return Plan(TimerRequestMode.ByDay);
                case "day8_20": return Plan(TimerRequestMode.ByDay, hours: new[] { 8, 20 });
                case "workdays": return Plan(TimerRequestMode.ByWeek, days: new[] { 1, 2, 3, 4, 5 });
                case "weekend": return Plan(TimerRequestMode.ByWeek, days: new[] { 7, 6 });
                case "monSun": return Plan(TimerRequestMode.ByWeek, days: new[] { 1, 7 });
                case "lastFri": return Plan(TimerRequestMode.ByMonth, weeks: new[] { 5 }, days: new[] { 5 });
                case "firstFri": return Plan(TimerRequestMode.ByMonth, weeks: new[] { 1 }, days: new[] { 5 }, dom: new[] { 15 });
                case "lastDay": return Plan(TimerRequestMode.ByMonth, dom: new[] { 32 });
                case "day31": return Plan(TimerRequestMode.ByMonth, dom: new[] { 31 });
                case "noDay": return Plan(TimerRequestMode.ByMonth);
                case "febLast": return Plan(TimerRequestMode.ByYear, months: new[] { 2 }, dom: new[] { 32 });
                case "novThu4": return Plan(TimerRequestMode.ByYear, months: new[] { 11 }, weeks: new[] { 4 }, days: new[] { 4 });
                case "noDayYear": return Plan(TimerRequestMode.ByYear, months: new[] { 1 });
            }
            throw new ArgumentException(name);
        }

        [Fact]
        public void CheckTimeGuardsDisabledNotStartedAndExpired()
        {
            var plan = Named("day8");
            Assert.True(plan.CheckTime(At("2026-01-01 08:30:15")));
            Assert.False(plan.CheckTime(At("2025-12-31 08:30:15")));
            plan.EndAt = At("2026-01-02 08:30:15");
            Assert.True(plan.CheckTime(At("2026-01-01 08:30:15")));
            Assert.False(plan.CheckTime(At("2026-01-02 08:30:15")));
            plan.EndAt = null;
            plan.Enabled = false;
            Assert.False(plan.CheckTime(At("2026-01-01 08:30:15")));
        }

        [Theory]
        [InlineData("loop2h", "2026-01-01 02:30:15", true)]
        [InlineData("loop2h", "2026-01-01 03:30:15", false)]
        [InlineData("loop2h", "2026-01-02 00:30:15", true)]
        [InlineData("loop15m", "2026-01-01 00:45:15", true)]
        [InlineData("loop15m", "2026-01-01 00:50:15", false)]
        [InlineData("loop30s", "2026-01-01 00:30:45", true)]
        [InlineData("loop30s", "2026-01-01 00:31:00", false)]
        [InlineData("day8", "2026-01-05 08:30:15", true)]
        [InlineData("day8", "2026-01-05 08:30:16", false)]
        [InlineData("day8", "2026-01-05 08:31:15", false)]
        [InlineData("day8", "2026-01-05 09:30:15", false)]
        [InlineData("monSun", "2026-01-05 08:30:15", true)]
        [InlineData("monSun", "2026-01-11 08:30:15", true)]
        [InlineData("monSun", "2026-01-10 08:30:15", false)]
        [InlineData("lastFri", "2026-01-30 08:30:15", true)]
        [InlineData("lastFri", "2026-01-23 08:30:15", false)]
        [InlineData("lastFri", "2026-02-27 08:30:15", true)]
        [InlineData("firstFri", "2026-01-02 08:30:15", true)]
        [InlineData("firstFri", "2026-01-09 08:30:15", false)]
        [InlineData("firstFri", "2026-01-15 08:30:15", false)]
        [InlineData("lastDay", "2026-01-31 08:30:15", true)]
        [InlineData("lastDay", "2026-01-30 08:30:15", false)]
        [InlineData("lastDay", "2028-02-28 08:30:15", false)]
        [InlineData("lastDay", "2028-02-29 08:30:15", true)]
        [InlineData("noDay", "2026-01-01 08:30:15", false)]
        [InlineData("febLast", "2027-02-28 08:30:15", true)]
        [InlineData("febLast", "2027-03-31 08:30:15", false)]
        [InlineData("novThu4", "2026-11-26 08:30:15", true)]
        [InlineData("novThu4", "2026-11-19 08:30:15", false)]
        [InlineData("novThu4", "2026-12-24 08:30:15", false)]
        [InlineData("noDayYear", "2026-01-01 08:30:15", false)]
        public void CheckTimeFollowsEachMode(string plan, string now, bool expected)
        {
            Assert.Equal(expected, Named(plan).CheckTime(At(now)));
        }

        [Theory]
        [InlineData("loop2h", "2026-01-01 03:00:00", "2026-01-01 04:30:15")]
        [InlineData("loop2h", "2026-01-01 02:30:15", "2026-01-01 04:30:15")]
        [InlineData("loop2h", "2025-12-31 23:00:00", "2026-01-01 00:30:15")]
        [InlineData("loop15m", "2026-01-01 01:00:00", "2026-01-01 01:00:15")]
        [InlineData("day8_20", "2026-12-31 08:30:15", "2026-12-31 08:30:15")]
        [InlineData("day8_20", "2026-12-31 09:00:00", "2026-12-31 20:30:15")]
        [InlineData("day8_20", "2026-12-31 21:00:00", "2027-01-01 08:30:15")]
        [InlineData("day8", "2025-12-20 09:00:00", "2026-01-01 08:30:15")]
        [InlineData("monSun", "2026-12-29 00:00:00", "2027-01-03 08:30:15")]
        [InlineData("lastFri", "2026-01-31 00:00:00", "2026-02-27 08:30:15")]
        [InlineData("lastFri", "2026-12-26 00:00:00", "2027-01-29 08:30:15")]
        [InlineData("lastDay", "2026-01-31 09:00:00", "2026-02-28 08:30:15")]
        [InlineData("day31", "2026-03-31 09:00:00", "2026-05-31 08:30:15")]
        [InlineData("day31", "2026-12-31 09:00:00", "2027-01-31 08:30:15")]
        [InlineData("febLast", "2027-03-01 00:00:00", "2028-02-29 08:30:15")]
        [InlineData("novThu4", "2026-12-01 00:00:00", "2027-11-25 08:30:15")]
        public void GetNextTimeFindsTheNextRun(string plan, string now, string expected)
        {
            Assert.Equal(At(expected), Named(plan).GetNextTime(At(now)));
        }

        [Fact]
        public void GetNextTimeRejectsExpiredAndIncompletePlans()
        {
            var expired = Named("day8");
            expired.EndAt = At("2026-02-01");
            Assert.Equal("该计划已过期。", Assert.Throws<Exception>(() => expired.GetNextTime(At("2026-02-01"))).Message);
            Assert.Equal("未指定计划执行日。", Assert.Throws<Exception>(() => Plan(TimerRequestMode.ByWeek).GetNextTime(Start)).Message);
            Assert.Equal("未指定计划执行时间。", Assert.Throws<Exception>(() => Plan(TimerRequestMode.ByDay, hours: new int[0]).GetNextTime(Start)).Message);
            Assert.Equal("未指定执行计划执行周或日。", Assert.Throws<Exception>(() => Named("noDay").GetNextTime(Start)).Message);
            Assert.Equal("未指定计划执行月。", Assert.Throws<Exception>(() => Plan(TimerRequestMode.ByYear, dom: new[] { 1 }).GetNextTime(Start)).Message);
        }

        [Theory]
        [InlineData("loop2h", "每 2 小时 1 次")]
        [InlineData("loop15m", "每 15 分钟 1 次")]
        [InlineData("loop30s", "每 30 秒 1 次")]
        [InlineData("day8", "每天的 08:30")]
        [InlineData("day8_20", "每天的 (08:30, 20:30)")]
        [InlineData("workdays", "每周的 工作日 08:30")]
        [InlineData("weekend", "每周的 周末 08:30")]
        [InlineData("monSun", "每周的 (周一, 周日) 08:30")]
        [InlineData("lastFri", "每月的 最后一周 的 周五 08:30")]
        [InlineData("firstFri", "每月的 第一周 的 周五 08:30")]
        [InlineData("lastDay", "每月的 最后一天 08:30")]
        [InlineData("febLast", "每年的 2 月 的 最后一天 08:30")]
        [InlineData("novThu4", "每年的 11 月 的 第四周 的 周四 08:30")]
        public void GetPlanDescriptionReadsThePlan(string plan, string expected)
        {
            Assert.Equal(expected, Named(plan).GetPlanDescription());
        }
    }
}
