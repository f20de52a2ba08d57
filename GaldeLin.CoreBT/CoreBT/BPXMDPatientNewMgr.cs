/*
 * Holds the patient registrations in one shared list, which the store's "XMDPatientNew" table
 * fills. Every load, save and delete then rebuilds BPXMDPatientMgr's view from that list, so the
 * two stay in step. The filter reads only the in-memory list and returns a new collection of its
 * records.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Patient registrations; BPXMDPatientMgr is their XMDPatient view.
    /// </summary>
    public static class BPXMDPatientNewMgr
    {
        public static readonly ObservableCollection<XMDPatientNew> aXMDPatientNewList = new ObservableCollection<XMDPatientNew>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDPatientNew", aXMDPatientNewList);
            // Refresh has to follow the load, because the view is built from aXMDPatientNewList;
            // without it the view would still show the previous records.
            BPXMDPatientMgr.Refresh();
        }
        //-------------------------
        public static XMDPatientNew Find(int idx)
        {
            return XBTStore.Find(aXMDPatientNewList, idx);
        }
        //-------------------------
        public static int Save(XMDPatientNew a)
        {
            int idx = BPAppMgr.bt.Save("XMDPatientNew", aXMDPatientNewList, a);
            BPXMDPatientMgr.Refresh();
            return idx;
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            bool f = BPAppMgr.bt.Delete("XMDPatientNew", aXMDPatientNewList, idx);
            // Refresh runs even when nothing was removed, in which case the view is rebuilt
            // unchanged.
            BPXMDPatientMgr.Refresh();
            return f;
        }
        //-------------------------
        /// <summary>
        /// ID -1, ages and iBegIdx &lt;= 0, "" and iCurrent -1 are off; names and sex match as
        /// substrings.
        /// </summary>
        public static ObservableCollection<XMDPatientNew> FindByFilter(int ID, string sName, string sSex, int iBegAge, int iEndAge, int iBegIdx, int iCurrent)
        {
            // The age bounds are inclusive and independent of each other. iBegAge 30 with iEndAge
            // 0 keeps ages 30 and up, while iBegAge 40 with iEndAge 30 keeps no one.
            return new ObservableCollection<XMDPatientNew>(aXMDPatientNewList.Where(a =>
                (ID == -1 || a.ID == ID) && XBTStore.Match(a.FullName, sName) && XBTStore.Match(a.Sex, sSex)
                && (iBegAge <= 0 || a.Age >= iBegAge) && (iEndAge <= 0 || a.Age <= iEndAge)
                && (iBegIdx <= 0 || a.IDX >= iBegIdx) && (iCurrent == -1 || a.XCurrent == iCurrent)));
        }
    }
}
