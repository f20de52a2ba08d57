using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Appointment records.
    /// </summary>
    public static class BPXMDAppointmentMgr
    {
        public static readonly ObservableCollection<XMDAppointment> aXMDAppointmentList = new ObservableCollection<XMDAppointment>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDAppointment", aXMDAppointmentList);
        }
        //-------------------------
        /// <summary>
        /// An appointment listed from a calendar (apptIDX, bookDayIDX, timeSlotGrpIDX) is stored in
        /// that booking's slots, which the list is built from: they take its SchType, Reason and
        /// Note and the calendar is saved. Any other goes to its own table.
        /// </summary>
        public static int Save(XMDAppointment a)
        {
            XMDBooking b = BPXMDBookingMgr.aXMDBookingList.FirstOrDefault(x => x.IDX == a.apptIDX);
            XBookingDay d = b?.aXBookingDays?.FirstOrDefault(x => x.IDX == a.bookDayIDX);
            if (d != null)
            {
                foreach (XBookingTSlot x in d.aXBookingList)
                {
                    if (x.GrpID != a.timeSlotGrpIDX) continue;
                    x.SchType = a.SchType;
                    x.Reason = a.Reason;
                    x.Note = a.Note;
                }
                BPXMDBookingMgr.Save(b);
                return a.IDX;
            }
            return BPAppMgr.bt.Save("XMDAppointment", aXMDAppointmentList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDAppointment", aXMDAppointmentList, idx);
        }
    }
}
