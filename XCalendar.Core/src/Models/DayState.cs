// The app's modified XCalendar.Core: reads the day states that DiverseHelpers.MakeCalendarDataJson writes.
using System.Globalization;
using System.Text.RegularExpressions;

namespace XCalendar.Core.Models
{
    /// <summary>
    /// The state of one date as the order calendar reports it.
    /// </summary>
    internal sealed class DayState
    {
        public bool IsBooked;
        public bool IsInvalid;
        public bool NoOffer;
        public bool IsHoliday;
        public bool IsVacation;
        public bool IsClosed;
        public bool IsCancelable;
        public bool NoCatering;
        public bool IsOrderable;
        public bool IsOfferable;
        public bool Displayinweekview;
        public int WeekOfYear;
        public string Closinggroup = "";
        public string Closingdetail = "";
        public string DisplayOrder = "";
        public string DisplayCancel = "";

        // A key counts only at the start of a day object or right after a comma and before a
        // colon, quoted or not; so a comma inside an unquoted text value stays part of the value.
        private static readonly Regex KeyPattern = new Regex(
            "(?:^|,)\\s*\"*(date|isBooked|isInvalid|noOffer|isHoliday|isVacation|isClosed|isCancelable|noCatering|" +
            "isOrderable|isOfferable|displayinweekview|weekofyear|closinggroup|closingdetail|display_order|display_cancel)\"*\\s*:");

        /// <summary>
        /// Reads the days array of the day-state text, in either of the two forms the app stores:
        /// the unquoted one of MakeCalendarDataJson ({days : [{date:13.12.2025,isBooked:true,...,
        /// closingdetail:Menü 1,display_order:...,display_cancel:...},...]}) and the quoted JSON that
        /// ParceBackProfileData makes of it. Days whose date cannot be read are skipped; for a date
        /// listed twice the later entry wins. Null or text without days gives an empty map.
        /// </summary>
        public static Dictionary<DateTime, DayState> Parse(string? text)
        {
            var states = new Dictionary<DateTime, DayState>();
            if (string.IsNullOrEmpty(text))
            {
                return states;
            }

            int position = text.IndexOf('[');
            while (position >= 0)
            {
                int open = text.IndexOf('{', position);
                if (open < 0) break;
                int close = text.IndexOf('}', open);
                if (close < 0) break;
                ReadDay(text.Substring(open + 1, close - open - 1), states);
                position = close + 1;
            }
            return states;
        }

        private static void ReadDay(string body, Dictionary<DateTime, DayState> states)
        {
            var fields = new Dictionary<string, string>();
            MatchCollection keys = KeyPattern.Matches(body);
            for (int i = 0; i < keys.Count; i++)
            {
                int start = keys[i].Index + keys[i].Length;
                int end = i + 1 < keys.Count ? keys[i + 1].Index : body.Length;
                fields[keys[i].Groups[1].Value] = body.Substring(start, end - start).Trim().Trim('"').Trim();
            }

            if (!fields.TryGetValue("date", out string? dateText) || !TryParseDate(dateText, out DateTime date))
            {
                return;
            }

            states[date] = new DayState
            {
                IsBooked = Flag(fields, "isBooked"),
                IsInvalid = Flag(fields, "isInvalid"),
                NoOffer = Flag(fields, "noOffer"),
                IsHoliday = Flag(fields, "isHoliday"),
                IsVacation = Flag(fields, "isVacation"),
                IsClosed = Flag(fields, "isClosed"),
                IsCancelable = Flag(fields, "isCancelable"),
                NoCatering = Flag(fields, "noCatering"),
                IsOrderable = Flag(fields, "isOrderable"),
                IsOfferable = Flag(fields, "isOfferable"),
                Displayinweekview = Flag(fields, "displayinweekview"),
                WeekOfYear = fields.TryGetValue("weekofyear", out string? week) && int.TryParse(week, out int number) ? number : 0,
                Closinggroup = fields.GetValueOrDefault("closinggroup", ""),
                Closingdetail = fields.GetValueOrDefault("closingdetail", ""),
                DisplayOrder = fields.GetValueOrDefault("display_order", ""),
                DisplayCancel = fields.GetValueOrDefault("display_cancel", "")
            };
        }

        // A missing flag is false: the placeholder day carries only date, isBooked, isInvalid and
        // noOffer.
        private static bool Flag(Dictionary<string, string> fields, string key)
        {
            return fields.TryGetValue(key, out string? value) && bool.TryParse(value, out bool flag) && flag;
        }

        /// <summary>
        /// The writer uses ToShortDateString of the device culture, so that pattern is tried first,
        /// then the German form of the placeholder day (31.12.2099), then ISO, then any form the
        /// culture reads.
        /// </summary>
        private static bool TryParseDate(string text, out DateTime date)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (DateTime.TryParseExact(text, culture.DateTimeFormat.ShortDatePattern, culture, DateTimeStyles.None, out date)
                || DateTime.TryParseExact(text, new[] { "d.M.yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, culture, DateTimeStyles.None, out date))
            {
                date = date.Date;
                return true;
            }
            return false;
        }
    }
}
