/*
 * Holds the doctors in one shared list, which the store's "XMDDoctor" table fills and which Save
 * and Delete keep in step with the file. Lookups go both ways, from IDX to name and from name to
 * IDX, and each gives a blank value instead of null when nothing matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Doctors (providers).
    /// </summary>
    public static class BPXMDDoctorMgr
    {
        public static readonly ObservableCollection<XMDDoctor> aXMDDoctorList = new ObservableCollection<XMDDoctor>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDDoctor", aXMDDoctorList);
        }
        //-------------------------
        public static XMDDoctor Find(int idx)
        {
            return XBTStore.Find(aXMDDoctorList, idx);
        }
        //-------------------------
        public static XMDDoctor Find(string name)
        {
            // The name must match exactly, case included.
            return aXMDDoctorList.FirstOrDefault(a => a.Name == name);
        }
        //-------------------------
        /// <summary>
        /// "" when no doctor has this IDX (0 is no doctor).
        /// </summary>
        public static string GetDoctorName(int idx)
        {
            return Find(idx)?.Name ?? "";
        }
        //-------------------------
        /// <summary>
        /// 0 (no doctor, shown blank) when no doctor has this name.
        /// </summary>
        public static int GetDoctorIDX(string name)
        {
            // When two doctors share a name, the IDX of the first one in list order is returned.
            return Find(name)?.IDX ?? 0;
        }
        //-------------------------
        public static int Save(XMDDoctor a)
        {
            return BPAppMgr.bt.Save("XMDDoctor", aXMDDoctorList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDDoctor", aXMDDoctorList, idx);
        }
    }
}
