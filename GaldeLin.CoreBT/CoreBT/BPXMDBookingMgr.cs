using System;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Provider calendars: one XMDBooking per doctor, its days and 15-minute slots.
    /// </summary>
    public static class BPXMDBookingMgr
    {
        public static readonly ObservableCollection<XMDBooking> aXMDBookingList = new ObservableCollection<XMDBooking>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDBooking", aXMDBookingList);
        }
        //-------------------------
        public static int Save(XMDBooking a)
        {
            return BPAppMgr.bt.Save("XMDBooking", aXMDBookingList, a);
        }
        //-------------------------
        /// <summary>
        /// The doctor's calendar, found or created and saved, with a day for each date from today
        /// through today + 7: free slots every 15 minutes from 09:00 to 17:00.
        /// </summary>
        public static XMDBooking MakeProviderXMDAppointment(int providerIDX)
        {
            XMDBooking b = aXMDBookingList.FirstOrDefault(x => x.ProviderIDX == providerIDX);
            if (b == null) b = new XMDBooking { ProviderIDX = providerIDX, ProviderName = BPXMDDoctorMgr.GetDoctorName(providerIDX) };
            if (b.aXBookingDays == null) b.aXBookingDays = new ObservableCollection<XBookingDay>();
            for (int i = 0; i <= 7; i++)
            {
                MakeProviderDay(b, DateTime.Today.AddDays(i));
            }
            Save(b);
            return b;
        }
        //-------------------------
        /// <summary>
        /// The calendar's day for dt (a date at midnight). A date with no day yet is given one, free
        /// slots every 15 minutes from 09:00 to 17:00, which the caller saves with the calendar.
        /// </summary>
        public static XBookingDay MakeProviderDay(XMDBooking b, DateTime dt)
        {
            XBookingDay d = XBookingDay.FindByDay(b.aXBookingDays, dt);
            if (d != null) return d;
            d = new XBookingDay { XDate = dt, aXBookingList = new ObservableCollection<XBookingTSlot>() };
            d.IDX = b.aXBookingDays.Count == 0 ? 1 : b.aXBookingDays.Max(x => x.IDX) + 1;
            for (DateTime t = dt.AddHours(9); t < dt.AddHours(17); t = t.AddMinutes(15))
            {
                d.aXBookingList.Add(new XBookingTSlot { TSlot = t.ToString("HH:mm"), IsAvailable = true, GrpID = -1, PatientIDX = -1, LocationIDX = -1, PatientName = "", Reason = "" });
            }
            b.aXBookingDays.Add(d);
            return d;
        }
    }
}
