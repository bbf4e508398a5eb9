/*
 * Describes one scheduled HTTP request plan and answers three questions about it: which URL to
 * call, whether a given moment matches the plan, and when it next runs. CheckTime and GetNextTime
 * read the same public fields and branch on Mode the same way. For ByYear and ByMonth they pick
 * the week-of-month rule whenever WeekOfMonth is non-empty and the day-of-month rule otherwise.
 * Every run takes its minute and second from StartFrom, while the arrays supply months, weeks,
 * weekdays, days and hours. GetPlanDescription renders the same fields as Chinese text for
 * ToString, and the calendar checks go through DateTimeFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// Fields are public and set without checks, and every method reads their values at call time.
    /// Out-of-range values show up later, as empty labels in the description or as exceptions from
    /// DateTime constructors in GetNextTime.
    /// </summary>
    public class TimerRequestInfo
    {
        /// <summary>
        /// 在 Web 服务器中安装的站点。
        /// </summary>
        public SiteInfo SiteInfo = null;

        /// <summary>
        /// Shown before the plan description in ToString.
        /// </summary>
        public string FriendName = null;
        /// <summary>
        /// 请求的地址，相对于 SiteInfo。
        /// </summary>
        public string Url = null;
        /// <summary>
        /// Url 是绝对地址。
        /// </summary>
        public bool IsUrlAbsolute = false;

        /// <summary>
        /// Returned unchanged by GetCustomHeader.
        /// </summary>
        public string CustomHeader = null;
        /// <summary>
        /// 计划开始计算的时间，所有频率相对于此时间。
        /// 分和秒将在 Timer 触发的时候被参考。
        /// 时将被某些 Mode 参考。
        /// </summary>
        public DateTime StartFrom = DateTime.Now.Date;
        /// <summary>
        /// 该计划的过期时间。
        /// </summary>
        public DateTime? EndAt = null;
        public string GetRequestUrl()
        {
            if (IsUrlAbsolute) return this.Url;
            else
            {
                string s = @"http://";
                if (SiteInfo.Https) s = @"https://";
                // A binding that starts with a colon has no host before its port, so localhost is
                // inserted. TrimEnd then strips only trailing colons, leaving ":8080" to follow
                // the host.
                if (SiteInfo.Bindings.StartsWith(":")) s += "localhost";
                // A blank VirtualPath would otherwise add an empty segment and a double slash.
                if (string.IsNullOrWhiteSpace(SiteInfo.VirtualPath))
                    return s + SiteInfo.Bindings.TrimEnd(':') + "/" + this.Url;
                else
                    return s + SiteInfo.Bindings.TrimEnd(':') + "/" + SiteInfo.VirtualPath + "/" + this.Url;
            }
        }

        /// <summary>
        /// Uses the same scheme and host rules as GetRequestUrl but always points at the fixed
        /// /web4 path, ignoring VirtualPath and Url. An absolute Url serves as its own referer.
        /// </summary>
        public string GetRequestUrlReferer()
        {
            if (IsUrlAbsolute) return this.Url;
            else
            {
                string s = @"http://";
                if (SiteInfo.Https) s = @"https://";
                if (SiteInfo.Bindings.StartsWith(":")) s += "localhost";
                return s + SiteInfo.Bindings.TrimEnd(':') + "/web4";
            }
        }

        public string GetCustomHeader()
        {
            return this.CustomHeader;
        }

        /// <summary>
        /// 计划超时时间，毫秒。
        /// </summary>
        public int MillisecondsTimeout = -1;

        /// <summary>
        /// 任务执行的容错时间。
        /// </summary>
        public TimeSpan? Tolerate = null;

        /// <summary>
        /// With the defaults (ByLoop, Hour, Interval 1, StartFrom at midnight of the creation day),
        /// GetNextTime yields each whole hour after that midnight.
        /// </summary>
        public TimerRequestMode Mode = TimerRequestMode.ByLoop;
        public TimerRequestLoopUnit LoopUnit = TimerRequestLoopUnit.Hour;
        /// <summary>
        /// 执行月，1...12。
        /// </summary>
        public int[] MonthOfYear = new int[0];
        /// <summary>
        /// 执行周，1...5。
        /// </summary>
        public int[] WeekOfMonth = new int[0];
        /// <summary>
        /// 执行日，1...7，分别为星期一到星期天。
        /// </summary>
        public int[] DayOfWeek = new int[0];
        /// <summary>
        /// 执行日，1...31，分别为每月的某一天。
        /// </summary>
        public int[] DayOfMonth = new int[0];
        /// <summary>
        /// 执行时间。0...23
        /// </summary>
        public int[] HourOfDay = new int[0];

        /// <summary>
        /// 循环模式的间隔，单位由 LoopUnit 决定。
        /// </summary>
        public int Interval = 1;

        /// <summary>
        /// 使用 Post 方法。
        /// </summary>
        public bool UsePostState = false;

        /// <summary>
        /// 是否允许重入。
        /// </summary>
        public bool AllowReentrant = false;

        /// <summary>
        /// 是否允许日志。
        /// </summary>
        public bool AllowLog = true;

        /// <summary>
        /// 是否可用。
        /// </summary>
        public bool Enabled = true;

        /// <summary>
        /// Lists each hour as HH:mm with the minute taken from StartFrom. For example, HourOfDay
        /// {8, 20} with StartFrom minute 30 gives "(08:30, 20:30)". A single hour gets no
        /// parentheses, and an empty array yields an empty string; the other sections follow the
        /// same bracketing rule.
        /// </summary>
        private string HourOfDaySection
        {
            get
            {
                string hours = string.Join(", ", HourOfDay.Select(hour => string.Format("{0:D2}:{1:D2}", hour, StartFrom.Minute)));
                if (HourOfDay.Length >= 2) return string.Format("({0})", hours); else return hours;
            }
        }

        private string DayOfWeekSection
        {
            get
            {
                // Intersect drops duplicates, so only five distinct days 1 to 5 read as workdays.
                // {1, 1, 2, 3, 4} has five entries but four matches, so it is listed day by day.
                if (DayOfWeek.Length == 5)
                {
                    if (DayOfWeek.Intersect(new int[] { 1, 2, 3, 4, 5 }).Count() == 5)
                        return "工作日";
                }
                // Likewise, exactly Saturday and Sunday with no other day collapse to the weekend
                // label.
                if (DayOfWeek.Length == 2)
                {
                    if (DayOfWeek.Intersect(new int[] { 6, 7 }).Count() == 2)
                        return "周末";
                }
                string days = string.Join(", ", DayOfWeek.Select(day =>
                {
                    switch (day)
                    {
                        case 1: return "周一";
                        case 2: return "周二";
                        case 3: return "周三";
                        case 4: return "周四";
                        case 5: return "周五";
                        case 6: return "周六";
                        case 7: return "周日";
                        // Values outside 1 to 7 become empty entries, so {1, 9} renders as "(周一,
                        // )".
                        default: return "";
                    }
                }));
                if (DayOfWeek.Length >= 2) return string.Format("({0})", days); else return days;
            }
        }

        private string WeekOfMonthSection
        {
            get
            {
                string weeks = string.Join(", ", WeekOfMonth.Select(week =>
                {
                    switch (week)
                    {
                        case 1: return "第一周";
                        case 2: return "第二周";
                        case 3: return "第三周";
                        case 4: return "第四周";
                        // Week 5 is labelled as the month's last week rather than a fifth week.
                        case 5: return "最后一周";
                        default: return "";
                    }
                }));
                if (WeekOfMonth.Length >= 2) return string.Format("({0})", weeks); else return weeks;
            }
        }

        private string DayOfMonthSection
        {
            get
            {
                string days = string.Join(", ", DayOfMonth.Select(day =>
                {
                    switch (day)
                    {
                        case 31: case 30: case 29: case 28: case 27: case 26: case 25: case 24: case 23: case 22: case 21: case 20:
                        case 19: case 18: case 17: case 16: case 15: case 14: case 13: case 12: case 11: case 10: case 9: case 8:
                        case 7: case 6: case 5: case 4: case 3: case 2: case 1:
                            return string.Format("{0} 日", day);
                        // 32 is shown as the last day, and any other value outside 1 to 31 shows
                        // as empty.
                        case 32:
                            return string.Format("最后一天", day);
                    }
                    return "";
                }));
                if (DayOfMonth.Length >= 2) return string.Format("({0})", days); else return days;
            }
        }

        private string MonthOfYearSection
        {
            get
            {
                // Months are printed without a range check, so 13 prints as "13 月".
                string months = string.Join(", ", MonthOfYear.Select(month =>
                {
                    return string.Format("{0} 月", month);
                }));
                if (MonthOfYear.Length >= 2) return string.Format("({0})", months); else return months;
            }
        }

        /// <summary>
        /// Follows the branch order of CheckTime, and every calendar text ends with the hour list.
        /// A LoopUnit outside the three handled values, or an unknown Mode, yields an empty string.
        /// </summary>
        public string GetPlanDescription()
        {
            switch (Mode)
            {
                case TimerRequestMode.ByLoop:
                    switch (LoopUnit)
                    {
                        case TimerRequestLoopUnit.Hour:
                            return string.Format("每 {0} 小时 1 次", Interval);
                        case TimerRequestLoopUnit.Minute:
                            return string.Format("每 {0} 分钟 1 次", Interval);
                        case TimerRequestLoopUnit.Second:
                            return string.Format("每 {0} 秒 1 次", Interval);
                    }
                    break;
                case TimerRequestMode.ByDay:
                    return string.Format("每天的 {0}", HourOfDaySection);
                case TimerRequestMode.ByWeek:
                    return string.Format("每周的 {0} {1}", DayOfWeekSection, HourOfDaySection);
                case TimerRequestMode.ByMonth:
                    // For example, WeekOfMonth {5}, DayOfWeek {5}, HourOfDay {18} and StartFrom
                    // minute 0 read "每月的 最后一周 的 周五 18:00".
                    if (WeekOfMonth.Length != 0) return string.Format("每月的 {0} 的 {1} {2}", WeekOfMonthSection, DayOfWeekSection, HourOfDaySection);
                    return string.Format("每月的 {0} {1}", DayOfMonthSection, HourOfDaySection);
                case TimerRequestMode.ByYear:
                    if (WeekOfMonth.Length != 0) return string.Format("每年的 {0} 的 {1} 的 {2} {3}", MonthOfYearSection, WeekOfMonthSection, DayOfWeekSection, HourOfDaySection);
                    return string.Format("每年的 {0} 的 {1} {2}", MonthOfYearSection, DayOfMonthSection, HourOfDaySection);
            }
            return "";
        }

        /// <summary>
        /// 检查此刻是否应该执行计划。
        /// </summary>
        public bool CheckTime(DateTime now)
        {
            // These gates run before any mode rule: disabled, not yet started or expired plans
            // never match.
            if (!Enabled) return false;
            if (now < StartFrom) return false;
            // When EndAt is null the lifted comparison is false, so a plan without an end date
            // never expires here.
            if (now >= EndAt) return false;

            switch (Mode)
            {
                case TimerRequestMode.ByYear:
                    if (!DateTimeFlag.HasMonth(now, MonthOfYear)) return false;
                    // The week rule wins over DayOfMonth when both are set; with neither set, the
                    // plan cannot match at all.
                    if (WeekOfMonth.Length != 0)
                    {
                        if (!DateTimeFlag.HasWeekOfMonth(now, WeekOfMonth)) return false;
                        if (!DateTimeFlag.HasDayOfWeek(now, DayOfWeek)) return false;
                    }
                    else if (DayOfMonth.Length != 0)
                    {
                        if (!DateTimeFlag.HasDayOfMonth(now, DayOfMonth)) return false;
                    }
                    else
                        return false;

                    if (!DateTimeFlag.HasHourOfDay(now, HourOfDay)) return false;
                    // The run's minute and second are checked against StartFrom, the same values
                    // GetNextTime uses to build its candidates.
                    if (!DateTimeFlag.HasMinutesAndSeconds(now, StartFrom))
                        return false;
                    break;
                // Same checks as ByYear, without the month filter.
                case TimerRequestMode.ByMonth:
                    if (WeekOfMonth.Length != 0)
                    {
                        if (!DateTimeFlag.HasWeekOfMonth(now, WeekOfMonth)) return false;
                        if (!DateTimeFlag.HasDayOfWeek(now, DayOfWeek)) return false;
                    }
                    else if (DayOfMonth.Length != 0)
                    {
                        if (!DateTimeFlag.HasDayOfMonth(now, DayOfMonth)) return false;
                    }
                    else
                        return false;

                    if (!DateTimeFlag.HasHourOfDay(now, HourOfDay)) return false;
                    if (!DateTimeFlag.HasMinutesAndSeconds(now, StartFrom))
                        return false;
                    break;
                case TimerRequestMode.ByWeek:
                    if (!DateTimeFlag.HasDayOfWeek(now, DayOfWeek)) return false;
                    if (!DateTimeFlag.HasHourOfDay(now, HourOfDay)) return false;
                    if (!DateTimeFlag.HasMinutesAndSeconds(now, StartFrom))
                        return false;
                    break;
                case TimerRequestMode.ByDay:
                    if (!DateTimeFlag.HasHourOfDay(now, HourOfDay)) return false;
                    if (!DateTimeFlag.HasMinutesAndSeconds(now, StartFrom))
                        return false;
                    break;
                // MatchLoop receives Interval converted to a TimeSpan in LoopUnit, so Minute with
                // Interval 15 passes 15 minutes.
                case TimerRequestMode.ByLoop:
                    switch (LoopUnit)
                    {
                        case TimerRequestLoopUnit.Hour:
                            if (!DateTimeFlag.MatchLoop(now, StartFrom, TimeSpan.FromHours(Interval)))
                                return false;
                            break;
                        case TimerRequestLoopUnit.Minute:
                            if (!DateTimeFlag.MatchLoop(now, StartFrom, TimeSpan.FromMinutes(Interval)))
                                return false;
                            break;
                        case TimerRequestLoopUnit.Second:
                            if (!DateTimeFlag.MatchLoop(now, StartFrom, TimeSpan.FromSeconds(Interval)))
                                return false;
                            break;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 找出下一次执行的时间。
        /// </summary>
        public DateTime GetNextTime(DateTime now)
        {
            // Throws for expired plans; a null EndAt compares false here and never throws.
            if (now >= EndAt) throw new Exception("该计划已过期。");
            // Before StartFrom the plan has not begun: a loop first runs at StartFrom itself, the other
            // modes at their first time from StartFrom on.
            if (now < StartFrom && Mode == TimerRequestMode.ByLoop) return StartFrom;
            // Clamping lets the calendar modes search from StartFrom, so a plan starting next week
            // gets its first slot on or after that day.
            if (now < StartFrom) now = StartFrom;

            switch (Mode)
            {
                case TimerRequestMode.ByYear:
                    // The lambda collects candidate times for this year and next into dates, then
                    // returns the earliest one at or after now.
                    return new List<DateTime>().Pipe(dates =>
                    {
                        if (WeekOfMonth.Length != 0)
                        {
                            if (MonthOfYear.Length < 1) throw new Exception("未指定计划执行月。");
                            if (DayOfWeek.Length < 1) throw new Exception("未指定计划执行日。");
                            if (HourOfDay.Length < 1) throw new Exception("未指定计划执行时间。");

                            // Cross product of year, month, week, weekday and hour. For example, 2
                            // months × 1 week × 2 weekdays × 1 hour over the two years gives 8
                            // candidates.
                            var xs = new int[]{now.Year, now.Year +1}.SelectMany(Year => MonthOfYear, (Year, Month) => new { Year, Month }).SelectMany(b => WeekOfMonth, (b, Week) => new { b.Year, b.Month, Week }).SelectMany(b => this.DayOfWeek, (b, DayOfWeek) => new { b.Year, b.Month, b.Week, DayOfWeek }).SelectMany(b => HourOfDay, (b, Hour) => new { b.Year, b.Month, b.Week, b.DayOfWeek, Hour });
                            foreach (var x in xs)
                            {
                                // Each candidate starts as the 1st of its month at the chosen
                                // hour, with StartFrom's minute and second. It is then handed to
                                // FromWeekDay with the week and weekday to pick the actual date.
                                var d = new DateTime(x.Year, x.Month, 1, x.Hour, StartFrom.Minute, StartFrom.Second);
                                dates.Add(DateTimeFlag.FromWeekDay(d, x.Week, x.DayOfWeek));
                            }
                        }
                        else if (DayOfMonth.Length != 0)
                        {
                            if (MonthOfYear.Length < 1) throw new Exception("未指定计划执行月。");
                            if (DayOfMonth.Length < 1) throw new Exception("未指定计划执行日。");
                            if (HourOfDay.Length < 1) throw new Exception("未指定计划执行时间。");

                            var xs = new int[] { now.Year, now.Year + 1 }.SelectMany(Year => MonthOfYear, (Year, Month) => new { Year, Month }).SelectMany(b => this.DayOfMonth, (b, DayOfMonth) => new { b.Year, b.Month, DayOfMonth }).SelectMany(b => HourOfDay, (b, Hour) => new { b.Year, b.Month, b.DayOfMonth, Hour });
                            foreach (var x in xs)
                            {
                                var day = x.DayOfMonth;
                                // Days the month lacks are skipped, except 32, which maps to the
                                // month's last day. So 31 in April is dropped, while 32 in
                                // February 2024 becomes the 29th.
                                if (day > DateTime.DaysInMonth(x.Year, x.Month))
                                {
                                    if (day == 32)
                                        day = DateTime.DaysInMonth(x.Year, x.Month);
                                    else
                                        continue;
                                }
                                dates.Add(new DateTime(x.Year, x.Month, day, x.Hour, StartFrom.Minute, StartFrom.Second));
                            }
                        }
                        else
                        {
                            throw new Exception("未指定执行计划执行周或日。");
                        }

                        // First throws InvalidOperationException when no candidate is at or after
                        // now. This happens, for example, with MonthOfYear {2} and DayOfMonth
                        // {31}, where every candidate is skipped.
                        return dates.OrderBy(d => d).First(d => d >= now);
                    });
                case TimerRequestMode.ByMonth:
                    return new List<DateTime>().Pipe(dates =>
                    {
                        if (WeekOfMonth.Length != 0)
                        {
                            if (WeekOfMonth.Length < 1) throw new Exception("未指定计划执行周。");
                            if (DayOfWeek.Length < 1) throw new Exception("未指定计划执行日。");
                            if (HourOfDay.Length < 1) throw new Exception("未指定计划执行时间。");

                            // Only the current and next month are searched for the week rule.
                            var xs = new int[] { now.Month, now.Month + 1 }.SelectMany(Month => WeekOfMonth, (Month, Week) => new { Month, Week }).SelectMany(b => this.DayOfWeek, (b, DayOfWeek) => new { b.Month, b.Week, DayOfWeek }).SelectMany(b => HourOfDay, (b, Hour) => new { b.Month, b.Week, b.DayOfWeek, Hour });
                            foreach (var x in xs)
                            {
                                var year = now.Year;
                                var month = x.Month;
                                // Month 13 wraps to January of the following year, so now in
                                // December searches December and the next January.
                                if (month > 12)
                                {
                                    month = 1;
                                    year++;
                                }
                                var d = new DateTime(year, month, 1, x.Hour, StartFrom.Minute, StartFrom.Second);
                                dates.Add(DateTimeFlag.FromWeekDay(d, x.Week, x.DayOfWeek));
                            }
                        }
                        else if (DayOfMonth.Length != 0)
                        {
                            if (DayOfMonth.Length < 1) throw new Exception("未指定计划执行日。");
                            if (HourOfDay.Length < 1) throw new Exception("未指定计划执行时间。");

                            // Three months, so a day the next month lacks (31 after March) still finds a run.
                            var xs = new int[] { now.Month, now.Month + 1, now.Month + 2 }.SelectMany(Month => DayOfMonth, (Month, DayOfMonth) => new { Month, DayOfMonth }).SelectMany(b => HourOfDay, (b, Hour) => new { b.Month, b.DayOfMonth, Hour });
                            foreach (var x in xs)
                            {
                                var year = now.Year;
                                var month = x.Month;
                                if (month > 12)
                                {
                                    // Subtracting 12 wraps both 13 and 14, so now in December
                                    // searches December, then January and February of the next
                                    // year.
                                    month -= 12;
                                    year++;
                                }

                                var day = x.DayOfMonth;
                                // Same rule as ByYear: missing days are skipped and 32 becomes the
                                // month's last day.
                                if (day > DateTime.DaysInMonth(year, month))
                                {
                                    if (day == 32)
                                        day = DateTime.DaysInMonth(year, month);
                                    else
                                        continue;
                                }
                                dates.Add(new DateTime(year, month, day, x.Hour, StartFrom.Minute, StartFrom.Second));
                            }
                        }
                        else
                        {
                            throw new Exception("未指定执行计划执行周或日。");
                        }

                        return dates.OrderBy(d => d).First(d => d >= now);
                    });
                case TimerRequestMode.ByWeek:
                    return new List<DateTime>().Pipe(dates =>
                    {
                        if (DayOfWeek.Length < 1)
                            throw new Exception("未指定计划执行日。");
                        if (HourOfDay.Length < 1)
                            throw new Exception("未指定计划执行时间。");
                        // Weeks 1 to 5 of the current and next month are all tried for each
                        // weekday and hour, and sorting then picks the nearest slot at or after
                        // now.
                        var xs = new int[] { now.Month, now.Month + 1 }.SelectMany(Month => new int[] { 1, 2, 3, 4, 5 }, (Month, Week) => new { Month, Week }).SelectMany(b => this.DayOfWeek, (b, DayOfWeek) => new { b.Month, b.Week, DayOfWeek }).SelectMany(b => HourOfDay, (b, Hour) => new { b.Month, b.Week, b.DayOfWeek, Hour });
                        foreach (var x in xs)
                        {
                            var year = now.Year;
                            var month = x.Month;
                            // Month 13 wraps to January of the next year, as in ByMonth.
                            if (month > 12)
                            {
                                month = 1;
                                year++;
                            }
                            var d = new DateTime(year, month, 1, x.Hour, StartFrom.Minute, StartFrom.Second);
                            dates.Add(DateTimeFlag.FromWeekDay(d, x.Week, x.DayOfWeek));
                        }

                        return dates.OrderBy(d => d).First(d => d >= now);
                    });
                case TimerRequestMode.ByDay:
                    return new List<DateTime>().Pipe(dates =>
                    {
                        // The second element -1 marks tomorrow, while the first only has to differ
                        // from it. Each hour is built for today, and again through AddDays for the
                        // next day, which also crosses month and year ends. Example: HourOfDay
                        // {9}, StartFrom minute 0 and now 10:15 give 09:00 today (already past)
                        // and 09:00 tomorrow, which is returned.
                        var xs = new int[] { now.Day, -1 }.SelectMany(DayOfMonth => HourOfDay, (DayOfMonth, Hour) => new { DayOfMonth, Hour });
                        foreach (var x in xs)
                        {
                            var year = now.Year;
                            var month = now.Month;
                            var day = now.Day;

                            var d = new DateTime(year, month, day, x.Hour, StartFrom.Minute, StartFrom.Second);
                            if (x.DayOfMonth == -1)
                                d = d.AddDays(1);
                            dates.Add(d);
                        }

                        // An empty HourOfDay produces no candidates; it is reported here rather
                        // than by First.
                        if (dates.Count < 1)
                            throw new Exception("未指定计划执行时间。");

                        return dates.OrderBy(d => d).First(d => d >= now);
                    });
                case TimerRequestMode.ByLoop:
                    // Counts whole seconds since StartFrom, truncated. For example, StartFrom
                    // 00:00, Minute, Interval 15 and now 00:40 give 2400 seconds, a step of 900
                    // and turn 2, so the result is 00:45.
                    int totalSeconds = (int)(now - StartFrom).TotalSeconds;
                    int everySeconds = 1;
                    switch (this.LoopUnit)
                    {
                        case TimerRequestLoopUnit.Hour:
                            everySeconds = 3600;
                            break;
                        case TimerRequestLoopUnit.Minute:
                            everySeconds = 60;
                            break;
                        case TimerRequestLoopUnit.Second:
                            everySeconds = 1;
                            break;
                    }
                    everySeconds *= Interval;
                    int turn = totalSeconds / everySeconds;
                    // Adding 1 to turn makes the result strictly later than now: at exactly 00:45
                    // it yields 01:00, unlike the calendar modes, which accept now itself. An
                    // Interval of 0 makes the division throw DivideByZeroException.
                    return StartFrom.AddSeconds((turn + 1) * everySeconds);
                default:
                    // Reached only for a Mode value outside the five handled cases.
                    throw new Exception("计划的配置格式错误。");
            }
        }

        public override string ToString()
        {
            // With the default settings this reads as the name followed by "每 1 小时 1 次".
            return string.Format("{0} - {1}", FriendName, GetPlanDescription());
        }
    }
}
