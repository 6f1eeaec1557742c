using System.Globalization;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Expands recurrence rules (RFC 5545: FREQ DAILY, WEEKLY, MONTHLY or YEARLY with INTERVAL, COUNT, UNTIL, BYDAY, BYMONTHDAY, BYMONTH and BYSETPOS) into occurrences.
    /// </summary>
    internal static class SchedulerRecurrenceManager
    {
        #region Fields

        /// <summary>
        /// The two-letter day codes of the rules, by day of the week.
        /// </summary>
        private static readonly string[] DayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the start times of the occurrences of a rule that overlap the range from the visible start to the visible end.
        /// </summary>
        /// <param name="recurrenceRule">The rule.</param>
        /// <param name="recurrenceStartDate">The start of the first occurrence.</param>
        /// <param name="visibleStartDate">The start of the range, or null for no start.</param>
        /// <param name="visibleEndDate">The end of the range, or null for no end.</param>
        /// <param name="recurrenceEndDate">The end of the first occurrence, which gives each occurrence its length.</param>
        /// <param name="firstDayOfWeek">The day weeks start on.</param>
        /// <returns>The start times in order, or null when the rule has no frequency.</returns>
        internal static List<DateTime>? GetDateTimeOccurrences(string recurrenceRule, DateTime recurrenceStartDate, DateTime? visibleStartDate, DateTime? visibleEndDate, DateTime recurrenceEndDate, DayOfWeek firstDayOfWeek)
        {
            Dictionary<string, string> rule = ParseRule(recurrenceRule);
            // Null only when FREQ is absent; an unknown FREQ yields no candidates and so gives an
            // empty list.
            if (!rule.TryGetValue("FREQ", out string? frequency))
            {
                return null;
            }

            // Missing, unparsable, zero or negative INTERVAL falls back to 1, so the candidate
            // loops always advance.
            int interval = rule.TryGetValue("INTERVAL", out string? intervalText) && int.TryParse(intervalText, out int parsedInterval) && parsedInterval > 0 ? parsedInterval : 1;
            // -1 means no COUNT limit; COUNT=0 gives no occurrences.
            int count = rule.TryGetValue("COUNT", out string? countText) && int.TryParse(countText, out int parsedCount) ? parsedCount : -1;
            // An unparsable UNTIL gives null, which sets no end limit.
            DateTime? until = rule.TryGetValue("UNTIL", out string? untilText) ? ParseUntil(untilText) : null;
            // An end at or before the start gives zero length, so an occurrence then overlaps the
            // range only by its start.
            TimeSpan duration = recurrenceEndDate > recurrenceStartDate ? recurrenceEndDate - recurrenceStartDate : TimeSpan.Zero;
            var occurrences = new List<DateTime>();
            int found = 0;
            foreach (DateTime date in GetCandidateDates(frequency, interval, recurrenceStartDate, rule, firstDayOfWeek))
            {
                // Candidates are dates only; every occurrence takes the start's time of day.
                DateTime occurrence = date.Date + recurrenceStartDate.TimeOfDay;
                // Candidates begin at the start of the week, month or year of the start, so
                // earlier ones are skipped here and never count toward COUNT.
                if (occurrence < recurrenceStartDate)
                {
                    continue;
                }

                // Breaking, not skipping, is right only because every frequency yields its
                // candidates in ascending order. COUNT is checked before counting the current one.
                if ((count >= 0 && found >= count) || (until != null && occurrence > until) || (visibleEndDate != null && occurrence > visibleEndDate))
                {
                    break;
                }

                // Counted even when outside the range, so COUNT numbers occurrences from the
                // rule's start, not from the visible start.
                found++;
                // An occurrence starting before the visible start still shows when it runs into
                // it: 23:00 lasting 2 hours ends at 01:00, past a visible start of 00:00.
                if (visibleStartDate == null || occurrence >= visibleStartDate || occurrence + duration > visibleStartDate)
                {
                    occurrences.Add(occurrence);
                }
            }

            return occurrences;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits a rule into its parts by name.
        /// </summary>
        private static Dictionary<string, string> ParseRule(string recurrenceRule)
        {
            var rule = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A null rule parses as empty, so the caller returns null for lacking FREQ.
            foreach (string part in (recurrenceRule ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                // Only the first '=' splits, so a value may itself contain '='.
                string[] pair = part.Split('=', 2);
                if (pair.Length == 2)
                {
                    // Names match in any case through the comparer, and values are upper-cased to
                    // match the upper-case constants. A repeated name keeps its last value.
                    rule[pair[0].Trim()] = pair[1].Trim().ToUpperInvariant();
                }
            }

            return rule;
        }

        /// <summary>
        /// Reads the UNTIL of a rule; a date without a time lasts to the end of its day.
        /// </summary>
        private static DateTime? ParseUntil(string text)
        {
            string[] formats = { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd", "M/d/yyyy", "yyyy-MM-dd" };
            if (!DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime until))
            {
                return null;
            }

            if (text.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
            {
                // A trailing Z means UTC, shown in local time.
                return DateTime.SpecifyKind(until, DateTimeKind.Utc).ToLocalTime();
            }

            // A time of exactly midnight, whether written or not, is moved to the last tick of
            // that day, so an occurrence later that day still falls within UNTIL.
            return until.TimeOfDay == TimeSpan.Zero ? until.Date.AddDays(1).AddTicks(-1) : until;
        }

        /// <summary>
        /// Gets the dates that the frequency, interval and BY parts give, in order, from the week, month or year of the start.
        /// </summary>
        private static IEnumerable<DateTime> GetCandidateDates(string frequency, int interval, DateTime start, Dictionary<string, string> rule, DayOfWeek firstDayOfWeek)
        {
            // Codes are read by their last two letters, so ordinals are ignored here and unknown
            // codes dropped. A BYDAY of only unknown codes leaves an empty list, and DAILY and
            // WEEKLY then yield nothing.
            List<DayOfWeek>? weekDays = rule.TryGetValue("BYDAY", out string? byDay) ? byDay.Split(',').Select(code => GetDayOfWeek(code)).Where(day => day != null).Select(day => day!.Value).ToList() : null;
            switch (frequency)
            {
                case "DAILY":
                    // The loops end only at year 9999, before AddDays could pass
                    // DateTime.MaxValue. Callers stop earlier through COUNT, UNTIL or the visible
                    // end.
                    for (DateTime date = start.Date; date.Year < 9999; date = date.AddDays(interval))
                    {
                        if (weekDays == null || weekDays.Contains(date.DayOfWeek))
                        {
                            yield return date;
                        }
                    }

                    break;
                case "WEEKLY":
                    // Without BYDAY a weekly rule repeats on the start's day of the week.
                    weekDays ??= new List<DayOfWeek> { start.DayOfWeek };
                    // Starts at the week holding the start, so INTERVAL counts whole weeks from
                    // it. Days run from firstDayOfWeek, which keeps them ascending.
                    for (DateTime week = start.Date.AddDays(-(((int)start.DayOfWeek - (int)firstDayOfWeek + 7) % 7)); week.Year < 9999; week = week.AddDays(7 * interval))
                    {
                        for (int day = 0; day < 7; day++)
                        {
                            if (weekDays.Contains(week.AddDays(day).DayOfWeek))
                            {
                                yield return week.AddDays(day);
                            }
                        }
                    }

                    break;
                case "MONTHLY":
                    // Aligned to the 1st so that AddMonths never shortens a day such as the 31st.
                    for (DateTime month = new DateTime(start.Year, start.Month, 1); month.Year < 9999; month = month.AddMonths(interval))
                    {
                        foreach (DateTime date in GetDatesOfMonth(month, rule, start))
                        {
                            yield return date;
                        }
                    }

                    break;
                case "YEARLY":
                    // Months are sorted so that a year's dates come in ascending order; months
                    // outside 1 to 12 are dropped.
                    List<int> months = rule.TryGetValue("BYMONTH", out string? byMonth) ? byMonth.Split(',').Select(int.Parse).Where(month => month >= 1 && month <= 12).OrderBy(month => month).ToList() : new List<int> { start.Month };
                    for (int year = start.Year; year < 9999; year += interval)
                    {
                        foreach (int month in months)
                        {
                            foreach (DateTime date in GetDatesOfMonth(new DateTime(year, month, 1), rule, start))
                            {
                                yield return date;
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Gets the dates of a month that BYDAY (with BYSETPOS) or BYMONTHDAY give, by default the day of the month of the start.
        /// </summary>
        private static IEnumerable<DateTime> GetDatesOfMonth(DateTime month, Dictionary<string, string> rule, DateTime start)
        {
            int daysInMonth = DateTime.DaysInMonth(month.Year, month.Month);
            // BYDAY takes precedence; BYMONTHDAY is then ignored.
            if (rule.TryGetValue("BYDAY", out string? byDay))
            {
                var dates = new List<DateTime>();
                foreach (string code in byDay.Split(','))
                {
                    DayOfWeek? dayOfWeek = GetDayOfWeek(code);
                    if (dayOfWeek == null)
                    {
                        continue;
                    }

                    List<DateTime> matching = Enumerable.Range(0, daysInMonth).Select(day => month.AddDays(day)).Where(date => date.DayOfWeek == dayOfWeek).ToList();
                    // A prefix before the two letters picks one match: "2MO" is the second Monday,
                    // and "-1FR" in a month with 5 Fridays is index 5 - 1 = 4, the last. No prefix
                    // fails to parse and keeps every match. An ordinal past the matches gives
                    // nothing that month.
                    if (int.TryParse(code.Substring(0, code.Length - 2), out int ordinal) && ordinal != 0)
                    {
                        int index = ordinal > 0 ? ordinal - 1 : matching.Count + ordinal;
                        if (index >= 0 && index < matching.Count)
                        {
                            dates.Add(matching[index]);
                        }
                    }
                    else
                    {
                        dates.AddRange(matching);
                    }
                }

                // Sorted because codes may come in any order. BYSETPOS then picks from the merged
                // dates.
                dates.Sort();
                // Only a single BYSETPOS is read; a list fails to parse and keeps every date.
                if (rule.TryGetValue("BYSETPOS", out string? setPositionText) && int.TryParse(setPositionText, out int setPosition) && setPosition != 0)
                {
                    int index = setPosition > 0 ? setPosition - 1 : dates.Count + setPosition;
                    return index >= 0 && index < dates.Count ? new[] { dates[index] } : Array.Empty<DateTime>();
                }

                return dates;
            }

            // Only a single BYMONTHDAY is read; a list fails to parse and falls back to the
            // start's day.
            int monthDay = rule.TryGetValue("BYMONTHDAY", out string? byMonthDay) && int.TryParse(byMonthDay, out int parsedDay) ? parsedDay : start.Day;
            // Negative days count from the month's end: -1 in a 30-day month gives 30.
            monthDay = monthDay < 0 ? daysInMonth + monthDay + 1 : monthDay;
            // A day past the month's end, such as 31 in April, skips that month rather than moving
            // to its last day.
            return monthDay >= 1 && monthDay <= daysInMonth ? new[] { month.AddDays(monthDay - 1) } : Array.Empty<DateTime>();
        }

        /// <summary>
        /// Gets the day of the week of a day code such as "MO" or "-1FR".
        /// </summary>
        private static DayOfWeek? GetDayOfWeek(string code)
        {
            // Only the last two letters name the day, so any ordinal prefix is ignored.
            int index = code.Length >= 2 ? Array.IndexOf(DayCodes, code.Substring(code.Length - 2)) : -1;
            // The index maps straight to DayOfWeek because both begin at Sunday = 0.
            return index < 0 ? null : (DayOfWeek)index;
        }

        #endregion
    }
}
