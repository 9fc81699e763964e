/*
 * Stateless helpers that answer small yes/no questions and tidy strings for the rest of the app.
 * Version strings decide calendar support and are normalised so that both "1.0" and a missing
 * version read as "1.1". Stored day-state text is decoded, parsed as a calendar and scanned for a
 * day flagged for the week view. Other helpers test for blank input, keep only letters, digits and
 * dots, take the text between a pair of single quotes, and check Base64 shape.
 */
using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Text.RegularExpressions;
using XCalendar.Core.Models;

using Microsoft.Maui.Networking;

using VorbestellAPP.Resources;
using VorbestellAPP.Models;
using VorbestellAPP.Views;
using Microsoft.Maui.Controls;
using Mopups.Services;


namespace VorbestellAPP.Helpers
{
    public static class CheckFunctions
    {

        /// <summary>
        /// The portal address of the last login (url/?token), the start of every secure link.
        /// </summary>
        public static string GetStartUrl()
        {
            // A null from Data.GetURL becomes an empty string, so callers can concatenate without
            // a null check.
            return Data.GetURL() ?? string.Empty;
        }

        /// <summary>
        /// Returns true when the text has at least one non-whitespace character; for null, the
        /// lifted comparison with 0 is false.
        /// </summary>
        public static bool CheckEntry(string text)
        {
            bool retValue = false;

            if (text?.Trim().Length > 0)
            {
                retValue = true;
            }

            return retValue;
        }




        /// <summary>
        /// Ordinal exact match, so only the literal "1.0" and null are rejected; "1.00" or "" count
        /// as calendar-capable.
        /// </summary>
        public static bool ProjectHasCalendarFunctionality(this string version)
        {
            if (version is null) return false;
            if (version.Equals("1.0")) return false;
            return true;
        }

        /// <summary>
        /// Maps null and "1.0" to "1.1"; any other value, e.g. "2.3", passes through unchanged.
        /// </summary>
        public static string SetVersionNumber(string version)
        {
            if (version is null) return "1.1";
            if (version.Equals("1.0")) return "1.1";
            return version;
        }

        public static bool HasOrder_LinkFunctionality()
        {
            return false;
        }


        /// <summary>
        /// Decodes the text with ParceBackProfileData, deserializes it as Ess_Calendar and ORs
        /// every day's displayinweekview. An empty decoded string or an empty days array yields
        /// false, and so does any exception, which is logged.
        /// </summary>
        public static bool MinOneDisplayInWeekview(string daystatesJSON)
        {
            bool retValue = false;
            string calendarJSON = DiverseHelpers.ParceBackProfileData(daystatesJSON);
            try
            {
				if (calendarJSON != string.Empty)
				{
					SerializeJsonData<Ess_Calendar> jsondatacalendar = new(calendarJSON);
					if ((jsondatacalendar is not null) && (jsondatacalendar.deserializedData is not null) && (jsondatacalendar.deserializedData.days.Length>0))
					{
						for (int i = 0; i < jsondatacalendar.deserializedData.days.Length;++i)
						{
							// Once a day sets the flag the result stays true, but the loop still
							// visits the remaining days.
							retValue = retValue || jsondatacalendar.deserializedData.days[i].displayinweekview;
						}
					}
				}
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "MinOneDisplayInWeekview", "CheckFunctions");
            }
            return retValue;
        }


        /// <summary>
        /// Concatenates every run of ASCII letters, digits and dots and drops everything else; e.g.
        /// "A-1 b.2" gives "A1b.2".
        /// </summary>
        public static string FiltereBuchstabenUndZiffern(string text)
        {
            Regex r = new Regex("[a-zA-Z0-9.]+");
            Match m = r.Match(text);
            string result = "";
            while (m.Success)
            {
                result = result + m.Value;
                m = m.NextMatch();
            }
            return result;
        }

        public static string IfNullRetLeerstring(string s)
        {
            return s ?? "";
        }


        /// <summary>
        /// A result is returned only when the text holds exactly two single quotes; e.g. "x 'P123'
        /// y" gives "P123". No quotes or four quotes give an empty string.
        /// </summary>
        public static string GetProjektNrAusWartungsFehler(string s)
        {
            string[] parts = s.Split("'");

            if (parts.Length == 3)
            {
                return parts[1];
            }

            return "";

        }

        /// <summary>
        /// Tests the Base64 alphabet and a length that is a multiple of four, e.g. "abcd" passes
        /// and "abc" fails on length; null or empty gives false.
        /// </summary>
        public static bool CheckIfBase64String(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return false;

            // non base-64 chars present
            if (!Regex.IsMatch(s, "^[a-zA-Z0-9+/=]+$"))
                return false;

            // incorrect length
            if (s.Length % 4 != 0)
                return false;

            return true;
        }


    }
}
