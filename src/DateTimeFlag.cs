/*
 * Independent predicates, each testing one part of a plan (month, week, weekday, day, hour, or
 * minute and second) against a time; the caller combines them. MatchLoop tests fixed-interval
 * plans, and FromWeekDay computes the date of the nth weekday of a month.
 */
using System;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 计划时间的判断：月 1...12，周 1...5（5 为最后一周），星期 1...7（星期一到星期天），
    /// 日 1...31（32 为最后一天），时 0...23，分和秒取自计划开始时间。
    /// </summary>
    public static class DateTimeFlag
    {
        public static bool HasMonth(DateTime now, int[] months)
        {
            return months.Contains(now.Month);
        }

        /// <summary>
        /// 第几周按该星期几在本月第几次出现计算；5 为本月最后一次出现。
        /// </summary>
        public static bool HasWeekOfMonth(DateTime now, int[] weeks)
        {
            // Counts the occurrence of this weekday in the month: days 1–7 give 1, days 8–14 give
            // 2, and day 29 gives 5.
            if (weeks.Contains((now.Day - 1) / 7 + 1)) return true;
            // This is the last occurrence when the date a week later falls in the next month. For
            // example, the 25th of a 31-day month matches week 5 even though the formula above
            // gives 4.
            return weeks.Contains(5) && now.AddDays(7).Month != now.Month;
        }

        public static bool HasDayOfWeek(DateTime now, int[] days)
        {
            return days.Contains(GetDayOfWeek(now));
        }

        public static bool HasDayOfMonth(DateTime now, int[] days)
        {
            if (days.Contains(now.Day)) return true;
            // Value 32 matches the month's last day, for example February 28 in a non-leap year.
            return days.Contains(32) && now.Day == DateTime.DaysInMonth(now.Year, now.Month);
        }

        public static bool HasHourOfDay(DateTime now, int[] hours)
        {
            return hours.Contains(now.Hour);
        }

        public static bool HasMinutesAndSeconds(DateTime now, DateTime startFrom)
        {
            return now.Minute == startFrom.Minute && now.Second == startFrom.Second;
        }

        /// <summary>
        /// 自 startFrom 起每隔 interval 一次，精确到秒。
        /// </summary>
        public static bool MatchLoop(DateTime now, DateTime startFrom, TimeSpan interval)
        {
            // Fractional seconds are truncated. Times before the start never match, and an
            // interval under one second never matches, which avoids dividing by zero. Example:
            // start 08:00:00, interval 15 min, now 08:45:00 gives 2700 % 900 = 0, a match.
            long seconds = (long)(now - startFrom).TotalSeconds;
            long every = (long)interval.TotalSeconds;
            if (seconds < 0 || every <= 0) return false;
            return seconds % every == 0;
        }

        /// <summary>
        /// 从 month（该月任一天，时分秒保留）求第 week 周的星期 dayOfWeek；week 为 5 时取最后一次。
        /// </summary>
        public static DateTime FromWeekDay(DateTime month, int week, int dayOfWeek)
        {
            var first = month.AddDays(1 - month.Day);
            // Example: if the 1st is a Wednesday (3) and Monday (1) is wanted, (1 - 3 + 7) % 7 =
            // 5, which gives the 6th.
            var d = first.AddDays((dayOfWeek - GetDayOfWeek(first) + 7) % 7);
            if (week >= 5)
            {
                while (d.AddDays(7).Month == first.Month) d = d.AddDays(7);
                return d;
            }
            // Week 2 adds 7 days to the first occurrence, so the 6th becomes the 13th.
            return d.AddDays(7 * (week - 1));
        }

        /// <summary>
        /// 1...7，分别为星期一到星期天。
        /// </summary>
        public static int GetDayOfWeek(DateTime date)
        {
            // DayOfWeek numbers Sunday as 0, so Sunday is mapped to 7; Monday to Saturday keep
            // 1...6.
            return date.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
        }

        /// <summary>
        /// 把对象交给 func，返回 func 的结果。
        /// </summary>
        public static TResult Pipe<T, TResult>(this T obj, Func<T, TResult> func)
        {
            return func(obj);
        }
    }
}
