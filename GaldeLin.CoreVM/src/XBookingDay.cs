/*
 * Models a schedule as days, each with a date and a list of time slots, with static helpers that
 * check dates, deep-copy days and slots, find a day or a slot, and query slots. Copying runs
 * downward: XBookingDay.CopyList copies each day, and each day's Copy calls
 * XBookingTSlot.CopyList, which builds fresh slot objects, so editing a copied slot leaves the
 * source untouched. Lookups scan in list order and return the first match. Each list helper treats
 * a null list as empty and returns null, -1, 0 or 1, or does nothing.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace GaldeLin.CoreVM
{
    public class XBookingDay
    {
        public int IDX { get; set; }
        public DateTime XDate { get; set; }
        public ObservableCollection<XBookingTSlot>? aXBookingList { get; set; }

        /// <summary>
        /// Reports rather than throws: a day whose XDate was never assigned still holds
        /// DateTime.MinValue, so an error line naming sFile and IDX is printed.
        /// </summary>
        public static void CheckData(string sFile, XBookingDay a)
        {
            if (a.XDate == DateTime.MinValue)
            {
                Console.WriteLine($"ERROR: {sFile} XBookingDay.XDate is not set. => IDX:{a.IDX}");
            }
        }
        public static void CheckData(string sFile, ObservableCollection<XBookingDay>? aList)
        {
            if (aList == null) return;
            foreach (XBookingDay x in aList)
            {
                CheckData(sFile, x);
            }
        }

        /// <summary>
        /// Deep copy: XBookingTSlot.CopyList rebuilds the slot list, so the new day shares no slot
        /// objects with a, while a null slot list stays null.
        /// </summary>
        public static XBookingDay? Copy(XBookingDay? a)
        {
            if (a == null) return null;
            XBookingDay xr = new XBookingDay();
            xr.IDX = a.IDX;
            xr.XDate = a.XDate;
            xr.aXBookingList = XBookingTSlot.CopyList(a.aXBookingList);
            return xr;
        }
        /// <summary>
        /// Keeps order; a null day in aList becomes a null entry, since Copy returns null for it.
        /// </summary>
        public static ObservableCollection<XBookingDay>? CopyList(ObservableCollection<XBookingDay>? aList)
        {
            if (aList == null) return null;
            ObservableCollection<XBookingDay> aR = new ObservableCollection<XBookingDay>();
            foreach (XBookingDay xb in aList)
            {
                aR.Add(Copy(xb));
            }
            return aR;
        }

        /// <summary>
        /// DateTime == compares ticks including time of day and ignores Kind, so a day stored at
        /// midnight is not found by a value with a time part.
        /// </summary>
        public static XBookingDay? FindByDay(ObservableCollection<XBookingDay>? aList, DateTime dt)
        {
            if (aList == null) return null;
            foreach (XBookingDay xb in aList)
            {
                if (xb.XDate == dt) return xb;
            }
            return null;
        }
    }

    public class XBookingTSlot
    {
        public int GrpID { get; set; }
        public int PatientIDX { get; set; }
        public string? PatientName { get; set; }
        public int LocationIDX { get; set; }
        public string? TSlot { get; set; }
        public string? SchType { get; set; }
        public string? Reason { get; set; }
        public string? Note { get; set; }
        public string? ColorSet { get; set; }
        public bool IsAvailable { get; set; }


        /// <summary>
        /// Field-by-field copy; every field is a value type or an immutable string, so the new slot
        /// shares nothing changeable with a.
        /// </summary>
        public static XBookingTSlot? Copy(XBookingTSlot? a)
        {
            if (a == null) return null;
            XBookingTSlot xr = new XBookingTSlot();
            xr.GrpID = a.GrpID;
            xr.PatientIDX = a.PatientIDX;
            xr.PatientName = a.PatientName;
            xr.LocationIDX = a.LocationIDX;
            xr.TSlot = a.TSlot;
            xr.SchType = a.SchType;
            xr.Reason = a.Reason;
            xr.Note = a.Note;
            xr.ColorSet = a.ColorSet;
            xr.IsAvailable = a.IsAvailable;
            return xr;
        }
        /// <summary>
        /// Unlike Copy, writes a's values into the existing object x and returns x, so every holder
        /// of x sees the change; if either argument is null, nothing is written and null is
        /// returned.
        /// </summary>
        public static XBookingTSlot? CopyContent(XBookingTSlot? a, XBookingTSlot? x)
        {
            if (a == null) return null;
            if (x == null) return null;
            x.GrpID = a.GrpID;
            x.PatientIDX = a.PatientIDX;
            x.PatientName = a.PatientName;
            x.LocationIDX = a.LocationIDX;
            x.TSlot = a.TSlot;
            x.SchType = a.SchType;
            x.Reason = a.Reason;
            x.Note = a.Note;
            x.ColorSet = a.ColorSet;
            x.IsAvailable = a.IsAvailable;
            return x;
        }
        public static ObservableCollection<XBookingTSlot>? CopyList(ObservableCollection<XBookingTSlot>? aList)
        {
            if (aList == null) return null;
            ObservableCollection<XBookingTSlot> aR = new ObservableCollection<XBookingTSlot>();
            foreach (XBookingTSlot xb in aList)
            {
                aR.Add(Copy(xb));
            }
            return aR;
        }

        /// <summary>
        /// Ordinal match on TSlot; a null or empty key returns null before scanning, so a slot
        /// whose TSlot is empty can't be found this way.
        /// </summary>
        public static XBookingTSlot? Find(ObservableCollection<XBookingTSlot>? aList, string _tSlot)
        {
            if (aList == null) return null;
            if( String.IsNullOrEmpty(_tSlot)) return null;
            foreach (XBookingTSlot xb in aList)
            {
                if (xb.TSlot == _tSlot) return xb;
            }
            return null;
        }

        /// <summary>
        /// Gives the zero-based position of the first slot whose TSlot equals that of _x, so a
        /// different object with the same TSlot text matches; -1 for a null list, a null _x or no
        /// match.
        /// </summary>
        public static int Find(ObservableCollection<XBookingTSlot>? aList, object _x)
        {
            if (aList == null || _x == null) return -1;
            XBookingTSlot? x = _x as XBookingTSlot;
            int iIdx = 0;
            foreach (XBookingTSlot xb in aList)
            {
                if (xb.TSlot == x!.TSlot) return iIdx;
                iIdx++;
            }
            return -1;
        }
        
        /// <summary>
        /// One above the highest GrpID, e.g. GrpIDs 2, 5 and 3 give 6; a null or empty list, or one
        /// with only zero or negative GrpIDs, gives 1.
        /// </summary>
        public static int GetNextGrpID(ObservableCollection<XBookingTSlot>? aList)
        {
            if (aList == null) return 1;
            int iMaxGrp = 0;
            foreach (XBookingTSlot xb in aList)
            {
                if (xb.GrpID > iMaxGrp) iMaxGrp= xb.GrpID;
            }
            return iMaxGrp + 1;
        }
        public static int CountAvailable(ObservableCollection<XBookingTSlot>? aList)
        {
            if (aList == null) return 0;
            int iCnt = 0;
            foreach (XBookingTSlot xb in aList)
            {
                if (xb.IsAvailable) iCnt++;
            }
            return iCnt;
        }
        /// <summary>
        /// Overload for a non-generic IList; the foreach casts each element to XBookingTSlot, and
        /// null entries are not counted.
        /// </summary>
        public static int CountAvailable(IList? aList)
        {
            if (aList == null) return 0;
            int iCnt = 0;
            foreach (XBookingTSlot? xb in aList)
            {
                if (xb!= null && xb.IsAvailable) iCnt++;
            }
            return iCnt;
        }
    }
}
