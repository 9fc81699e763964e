/*
 * Fetches a profile's calendar from the server through App._todoService and turns the answer into
 * the day-state text of a UserItem's calendar. The fetch leaves its answer in the service, so
 * GetRetCalendarData is read only after HoleCalendarData has completed; the blocking constructor
 * and the async GetCalenderData both keep that order and store the answer in CalendarData, or null
 * on failure. WorkCalenderData then checks the answer's runtime type: calendar data is converted
 * with MakeCalendarDataJson, and error -2000 puts the item into maintenance mode.
 */
using System;
using System.Threading.Tasks;
using XCalendar.Core.Models;


using Microsoft.Maui.Devices;




namespace VorbestellAPP.Helpers
{
    public class HoleCalendarData
    {
        /// <summary>
        /// The last answer read from the service: calendar data, an error object, or null after a
        /// failed fetch.
        /// </summary>
        public Ess_base CalendarData;
        public HoleCalendarData()
        {

        }

        //------------------
        // Ist das Wertobjekt der Projekticonliste
        public HoleCalendarData(Ess_order xCommand)
        {
            // A constructor cannot await, so it waits for the fetch (on a pool thread, which does
            // not need the UI thread to finish) before the answer is read.
            try
            {
                Task.Run(() => GetCalendarData(xCommand)).Wait();
                // Read only after Wait returns, so the service already holds this fetch's answer.
                CalendarData = App._todoService.GetRetCalendarData();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleCalendarData", "Konstruktor");
                CalendarData = null;
            }
        }  // Konstruktor

        //------------------
        public async Task GetCalenderData(Ess_order xCommand)
        {
            try
            {
                await GetCalendarData(xCommand);
                // Read only after the await, so the service already holds this fetch's answer.
                CalendarData = App._todoService.GetRetCalendarData();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleCalendarData", "Konstruktor");
                CalendarData = null;
            }
        }  // GetCalenderData

        // holt die Calendar Daten
        private async Task GetCalendarData(Ess_order xCommand)
        {
            await App._todoService.HoleCalendarData(xCommand);
        }  // GetCalendarData

        //-----------------
        // liefert die Calendardaten als String
        public string WorkCalenderData(string daystates)
        {
            // Weiterbearbeiten der Calendardaten
            if (CalendarData != null)
            {
                // The answer type is told apart by its full type name, so renaming or moving these
                // classes changes which branch runs.
                String classname = CalendarData.GetType().ToString();
                if (classname.CompareTo("VorbestellAPP.Ess_ResponseError") != 0)
                {
                    if (classname.CompareTo("VorbestellAPP.Ess_ResponserCalendarData") == 0)
                    {
                        return (DiverseHelpers.MakeCalendarDataJson((Ess_ResponserCalendarData)CalendarData));
                    }
                }
            }
            // Errors, other answer types and a null answer all give the empty string.
            return ("");
        }

        //-----------------
        // liefert die Calendardaten als String
        public void WorkCalenderData(ref string daystates, ref UserItem uitem)
        {
            // Weiterbearbeiten der Calendardaten
            if (CalendarData != null)
            {
                String classname = CalendarData.GetType().ToString();
                if (classname.CompareTo("VorbestellAPP.Ess_ResponseError") != 0)
                {
                    if (classname.CompareTo("VorbestellAPP.Ess_ResponserCalendarData") == 0)
                    {
                        // The new day states go into all three places the item keeps them, before
                        // the calendar is initialised from them.
                        daystates = DiverseHelpers.MakeCalendarDataJson((Ess_ResponserCalendarData)CalendarData);
                        uitem.DayStates = daystates;
                        uitem.DayStatesJson = daystates;
                        uitem.XBestellCommandPar.data_ess_order.daystates = daystates;
                        // initialisiere den Kalender
                        uitem.InitCalendar();
                    }
                }
                else
                {
                    //Bei einem -2000 'projekt ist gesperrt' entspricht ein Verhalten wie ein -1015 also Profilbilder ausschalten
                    if (((Ess_ResponseError)CalendarData).status != null && ((Ess_ResponseError)CalendarData).code != null
                        && Convert.ToInt16(((Ess_ResponseError)CalendarData).code) == -2000)
                    {
                        // For error -2000 the item is marked as in maintenance and the calendar is
                        // initialised with the daystates the caller passed in, unchanged; other
                        // errors leave the item as it is. Convert.ToInt16 throws if code is not a
                        // small whole number, and nothing here catches it.
                        uitem.ProjectIsInMaintenance = true;
                        uitem.DayStates = daystates;
                        uitem.DayStatesJson = daystates;
                        uitem.XBestellCommandPar.data_ess_order.daystates = daystates;
                        // initialisiere den Kalender
                        uitem.InitCalendar();
                    }
                }
            }
        }
    }
}
