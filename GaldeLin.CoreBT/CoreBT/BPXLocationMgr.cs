/*
 * Holds the clinic locations in one shared list, which the store's "XLocation" table fills and
 * which Save and Delete keep in step with the file. Lookups and the filter read only that
 * in-memory list, so they show the last load plus this program's own saves.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Clinic locations.
    /// </summary>
    public static class BPXLocationMgr
    {
        public static readonly ObservableCollection<XLocation> aXLocationList = new ObservableCollection<XLocation>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XLocation", aXLocationList);
        }
        //-------------------------
        public static XLocation Find(int idx)
        {
            return XBTStore.Find(aXLocationList, idx);
        }
        //-------------------------
        public static string GetName(int idx)
        {
            // A missing location gives "" rather than null, so callers can show the result
            // directly.
            return Find(idx)?.Name ?? "";
        }
        //-------------------------
        /// <summary>
        /// Text criteria match as substrings and "" is off; iBegIdx &lt;= 0 and iCurrent -1 are off.
        /// </summary>
        public static ObservableCollection<XLocation> FindByFilter(string sName, string sAddress, string sCity, string sState, string sZip, int iBegIdx, int iCurrent)
        {
            // All criteria must hold together, and text matches are case-sensitive. For example,
            // sCity "Spring" with iBegIdx 5 and iCurrent -1 keeps locations numbered 5 or more
            // whose City contains "Spring", whatever their XCurrent. The result is a new
            // collection holding the list's own records.
            return new ObservableCollection<XLocation>(aXLocationList.Where(a =>
                XBTStore.Match(a.Name, sName) && XBTStore.Match(a.Address, sAddress) && XBTStore.Match(a.City, sCity)
                && XBTStore.Match(a.State, sState) && XBTStore.Match(a.Zip, sZip)
                && (iBegIdx <= 0 || a.IDX >= iBegIdx) && (iCurrent == -1 || a.XCurrent == iCurrent)));
        }
        //-------------------------
        public static int Save(XLocation a)
        {
            return BPAppMgr.bt.Save("XLocation", aXLocationList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XLocation", aXLocationList, idx);
        }
    }
}
