/*
 * Holds one provider's booking record: the header fields shared by the record types here, the
 * provider, and its booking days with their slots. Copy copies the record deeply through
 * XBookingDay.CopyList and keeps IDX only when asked, and ResetIdx sets IDX to -1. CheckData
 * reports only to the console. The Get... methods format identifying fields for display.
 */
using System;
using System.Collections.ObjectModel;

namespace GaldeLin.CoreVM
{
    public class XMDBooking : IBase
    {
        public int IDX { get; set; }
        public int XParent_IDX { get; set; }
        public DateTime? XCreateTime { get; set; }
        public DateTime? XTime { get; set; }
        public int XReadPrvg { get; set; }
        public int XWritePrvg { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }
        public int ProviderIDX { get; set; }
        public string? ProviderName { get; set; }
        public ObservableCollection<XBookingDay>? aXBookingDays { get; set; }

        /// <summary>
        /// Header defaults shared with the other record types here; IDX and ProviderIDX stay 0 and
        /// the day list stays null until set.
        /// </summary>
        public XMDBooking()
        {
            XParent_IDX = -1;
            XCreateTime = DateTime.Now;
            XTime = DateTime.Now;
            XReadPrvg = 2;
            XWritePrvg = 7;
            XCurrent = 1;
            XStatus = 0;
        }

        /// <summary>
        /// With fIDX false, the copy keeps the IDX of 0 from construction; every other field is
        /// taken from a, and the day list is rebuilt down to new slot objects.
        /// </summary>
        public static XMDBooking Copy(XMDBooking a, bool fIDX, bool fChild)
        {
            XMDBooking b = new XMDBooking();
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;
            b.ProviderIDX = a.ProviderIDX;
            b.ProviderName = a.ProviderName;
            b.aXBookingDays = XBookingDay.CopyList(a.aXBookingDays);
            return b;
        }
        public static ObservableCollection<XMDBooking>? Copy(ObservableCollection<XMDBooking>? aList, bool fIDX, bool fChild)
        {
            if (aList == null) return null;
            ObservableCollection<XMDBooking> aR = new ObservableCollection<XMDBooking>();
            foreach (XMDBooking x in aList)
            {
                aR.Add(Copy(x, fIDX, fChild));
            }
            return aR;
        }

        /// <summary>
        /// Writes one console line per missing field and returns nothing, so a caller can't learn
        /// from the call whether anything was reported.
        /// </summary>
        public static void CheckData(string sFile, XMDBooking a, bool fChild)
        {
            if (a.ProviderIDX == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDAppointment.ProviderIDX is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
            if (a.ProviderName == null)
            {
                Console.WriteLine($"ERROR: {sFile} MDAppointment.ProviderName is null. => IDX:{a.IDX} XParent_IDX:{a.XParent_IDX}");
            }
        }
        public static void CheckData(string sFile, ObservableCollection<XMDBooking>? aList, bool fChild)
        {
            if (aList == null) return;
            foreach (XMDBooking x in aList)
            {
                CheckData(sFile, x, fChild);
            }
        }

        /// <summary>
        /// E.g. ProviderIDX 12 with ProviderName X gives "12: X"; a null name leaves "12: ".
        /// </summary>
        public string GetName()
        {
            return $"{ProviderIDX}: {ProviderName}";
        }
        public string? GetFullName()
        {
            return ProviderName;
        }
        public string GetIdxName()
        {
            return $"MDAppointment: {IDX}: {ProviderIDX}: {ProviderName}";
        }
        public string GetIdxParent()
        {
            return $"MDAppointment:{IDX}: {XParent_IDX}";
        }
        public string GetHeaderStr()
        {
            return $"{IDX}: {XParent_IDX}: {ProviderIDX}";
        }

        /// <summary>
        /// Marks the record in place with IDX -1; a null argument is ignored.
        /// </summary>
        public static void ResetIdx(XMDBooking? a)
        {
            if (a == null) return;
            a.IDX = -1;
        }
        public static void ResetIdxAll(ObservableCollection<XMDBooking>? aList)
        {
            if (aList == null) return;
            foreach (XMDBooking x in aList)
            {
                ResetIdx(x);
            }
        }
    }
}
