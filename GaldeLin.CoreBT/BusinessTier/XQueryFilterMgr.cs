/*
 * Holds the saved filter queries in one shared list, which the store's "XQueryFilter" table fills
 * and which Save and Delete change together with the file. ListByType gives a window a separate
 * copy holding only its own queries. Load, Save and Delete need the store open (BPAppMgr.bt set);
 * Find and ListByType read only the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreBT;

namespace PatientMgmt.BusinessTier
{
    /// <summary>
    /// The saved queries, kept in the program's store like the records.
    /// </summary>
    public static class XQueryFilterMgr
    {
        public static readonly ObservableCollection<XQueryFilter> aXQueryFilterList = new ObservableCollection<XQueryFilter>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XQueryFilter", aXQueryFilterList);
        }
        //-------------------------
        public static ObservableCollection<XQueryFilter> ListByType(string sType)
        {
            // The result is a new collection, so adding to it or removing from it leaves
            // aXQueryFilterList unchanged. QType must match exactly, case included.
            return new ObservableCollection<XQueryFilter>(aXQueryFilterList.Where(a => a.QType == sType));
        }
        //-------------------------
        public static XQueryFilter Find(int idx)
        {
            return XBTStore.Find(aXQueryFilterList, idx);
        }
        //-------------------------
        public static int Save(XQueryFilter a)
        {
            return BPAppMgr.bt.Save("XQueryFilter", aXQueryFilterList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XQueryFilter", aXQueryFilterList, idx);
        }
    }
}
