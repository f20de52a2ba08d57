using System.Collections.ObjectModel;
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
        public static int Save(XMDAppointment a)
        {
            return BPAppMgr.bt.Save("XMDAppointment", aXMDAppointmentList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDAppointment", aXMDAppointmentList, idx);
        }
    }
}
