/*
 * Turns dates into localized display text. Weekday and month lookups map fixed English names or
 * month numbers to resource strings. ConvSchlussDate parses a closing-time string, labels it
 * relative to now when the calendar day is today, and passes the label and time to
 * MakeSchlussString. That method picks a pattern from the current UI culture's language and
 * country. Both formatting methods swallow every exception and return an empty string instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography;
using VorbestellAPP.Resources;
using XCalendar.Core.Models;

namespace VorbestellAPP.Helpers
{
    public static class DateTimeHelper
    {

        /// <summary>
        /// Maps English weekday names to localized ones; any other input
        /// returns an empty string.
        /// </summary>
        public static string TranslateWeekday(string _weekday)
        {
            string retValue = "";
            // Matching is exact and case-sensitive, so "sunday" or null falls through to the empty
            // string.
            switch (_weekday)
            {

                case "Sunday":
                    retValue = VorbestellAPPRes.Sunday;
                    break;
                case "Monday":
                    retValue = VorbestellAPPRes.Monday;
                    break;
                case "Tuesday":
                    retValue = VorbestellAPPRes.Tuesday;
                    break;
                case "Wednesday":
                    retValue = VorbestellAPPRes.Wednesday;
                    break;
                case "Thursday":
                    retValue = VorbestellAPPRes.Thursday;
                    break;
                case "Friday":
                    retValue = VorbestellAPPRes.Friday;
                    break;
                case "Saturday":
                    retValue = VorbestellAPPRes.Saturday;
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Expects the month number without a leading zero: "1" to "12" give short month names,
        /// while "01", "13" or null give an empty string.
        /// </summary>
        public static string ConvToMonth(string _month)
        {
            string retValue = "";
            switch (_month)
            {

                case "1":
                    retValue = VorbestellAPPRes.JanuarKurz;
                    break;
                case "2":
                    retValue = VorbestellAPPRes.FebruarKurz;
                    break;
                case "3":
                    retValue = VorbestellAPPRes.MaerzKurz;
                    break;
                case "4":
                    retValue = VorbestellAPPRes.AprilKurz;
                    break;
                case "5":
                    retValue = VorbestellAPPRes.MaiKurz;
                    break;
                case "6":
                    retValue = VorbestellAPPRes.JuniKurz;
                    break;
                case "7":
                    retValue = VorbestellAPPRes.JuliKurz;
                    break;
                case "8":
                    retValue = VorbestellAPPRes.AugustKurz;
                    break;
                case "9":
                    retValue = VorbestellAPPRes.SeptemberKurz;
                    break;
                case "10":
                    retValue = VorbestellAPPRes.OktoberKurz;
                    break;
                case "11":
                    retValue = VorbestellAPPRes.NovemberKurz;
                    break;
                case "12":
                    retValue = VorbestellAPPRes.DezemberKurz;
                    break;

            }

            return retValue;
        }

        /// <summary>
        /// An empty tag selects the full weekday, date and time pattern; otherwise the tag is
        /// followed by the time alone. German and every unlisted language append " Uhr", US English
        /// puts the month before the day, and French spells the time as "14 heures et 05". Example:
        /// tag Heute, 14:05, German gives "Heute 14:05 Uhr".
        /// </summary>
        public static string MakeSchlussString(string tag, DateTime SchlussDate)
        {
            try
            {
                CultureInfo ci = CultureInfo.CurrentUICulture;
                // Reads language and country from the culture name, e.g. "en-US" gives "en" and
                // "us". A name shorter than five characters, such as "de", has no country.
                string aLang = ci.CompareInfo.Name.Substring(0, 2).ToLower();
                string aCountry = ci.CompareInfo.Name.Length >= 5 ? ci.CompareInfo.Name.Substring(3, 2).ToLower() : "";

                // DateTime.ToString renders ddd and the digits with the current culture, which is
                // read separately from the CurrentUICulture that chose the pattern.
                string timeonly = "HH:mm";
                string timeonlyfr = "HH 'heures et' mm";
                string enus = "ddd dd-MM HH:mm";
                string monusen = "ddd MM-dd HH:mm";
                string frstr = "ddd dd-MM HH 'heures et' mm";
                string all = "ddd dd.MM HH:mm";
                switch (aLang)
                {

                    case "de":
                        return string.IsNullOrEmpty(tag) ? SchlussDate.ToString(all) + " Uhr" :
                                        tag + " " + SchlussDate.ToString(timeonly) + " Uhr";

                    case "en":
                        if (aCountry.Equals("us"))
                        {
                            return string.IsNullOrEmpty(tag) ? SchlussDate.ToString(monusen) :
                                            tag + " " + SchlussDate.ToString(timeonly);
                        }

                        return string.IsNullOrEmpty(tag) ? SchlussDate.ToString(enus) :
                                    tag + " " + SchlussDate.ToString(timeonly);

                    case "fr":
                        return string.IsNullOrEmpty(tag) ? SchlussDate.ToString(frstr) :
                                        tag + " " + SchlussDate.ToString(timeonlyfr);

                    default:
                        return string.IsNullOrEmpty(tag) ? SchlussDate.ToString(all) + " Uhr" :
                                     tag + " " + SchlussDate.ToString(timeonly) + " Uhr";
                }

            }
            catch (Exception )
            {
            }

            // Reached only when an exception was caught, for instance from Substring when the
            // culture name is shorter than two characters.
            return "";
        }

        /// <summary>
        /// DateTime.Parse reads the date with the current culture. Relative labels apply only when
        /// xCalendarDay is today; any other day gets the full date pattern.
        /// </summary>
        public static string ConvSchlussDate(string date, DateTime xCalendarDay)
        {
            try
            {
                string dateformat = "dd-MM-yyyy";
                DateTime dtschluss = DateTime.Parse(date);
                DateTime dtnow = DateTime.Now;

                string strschluss = dtschluss.ToString(dateformat);
                string strnow = dtnow.ToString(dateformat);

                // Both strings use the fixed dd-MM-yyyy length, so EndsWith acts as equality and
                // tests whether xCalendarDay falls on today's date.
                if (xCalendarDay.ToString(dateformat).EndsWith(strnow))
                {
                    if (strschluss.Equals(strnow))
                        return MakeSchlussString(VorbestellAPPRes.Heute, dtschluss);

                    // A positive span means the closing time has passed. With now at 10:00, a
                    // closing yesterday at 18:00 gives 16 h and the label Gestern, and tomorrow at
                    // 08:00 gives -22 h and Morgen. Yesterday at 09:00 gives 25 h, so no tag is
                    // used. Same-day closings already returned Heute above.
                    TimeSpan vorhin = dtnow.Subtract(dtschluss);
                    if (vorhin.TotalHours >= 0 && vorhin.TotalHours <= 23)
                    {
                       return MakeSchlussString(VorbestellAPPRes.Gestern, dtschluss);
                    }
                    else if (vorhin.TotalHours < 0 && vorhin.TotalHours >= -23)
                    {
                        return MakeSchlussString(VorbestellAPPRes.Morgen, dtschluss);
                    }
                    else
                        return MakeSchlussString("", dtschluss);
                }
                else
                {
                    return MakeSchlussString("", dtschluss);
                }
            }
            catch (Exception )
            {
            }

            // Reached only after an exception, e.g. a date string that DateTime.Parse cannot read.
            return "";
        }




    }
}
