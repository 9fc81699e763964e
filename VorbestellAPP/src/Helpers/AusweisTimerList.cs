/*
 * Keeps one process-wide list of MyAusweisTimer entries that are matched by their guid string.
 * Callers add timers, test for a guid or fetch the first entry with it, and remove every entry
 * that carries it.
 */
using System.Collections.Generic;
using System.Linq;
using VorbestellAPP.Models;

namespace VorbestellAPP.Helpers
{
    public static class AusweisTimerList
    {
        private static readonly List<MyAusweisTimer> myAusweisTimers;

        static AusweisTimerList()
        {
            myAusweisTimers = new List<MyAusweisTimer>();
        }

        /// <summary>
        /// Duplicate guids are accepted, so after a second insert with the same guid, lookups still
        /// return the first entry.
        /// </summary>
        public static void InsertTimer(MyAusweisTimer t)
        {
            myAusweisTimers.Add(t);
        }

        public static bool TimerExist(string guid)
        {
            MyAusweisTimer t = null;
            if (myAusweisTimers != null)
            {
                t = myAusweisTimers.Where(arg => arg.guid == guid).FirstOrDefault();
            }
            return (t != null);
        }

        public static MyAusweisTimer getTimer(string guid)
        {
            return myAusweisTimers.Where(arg => arg.guid == guid).FirstOrDefault();
        }

        public static void DeleteTimer(string guid)
        {
            // Removes every entry with a matching guid; an unknown guid removes nothing.
            myAusweisTimers.RemoveAll(arg => arg.guid == guid);
        }


    }
}
