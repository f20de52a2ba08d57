using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreBT;

namespace Com.Torvilio.TCMLibrary
{
    public static class BPTCMHerbMgr
    {
        public static readonly ObservableCollection<TcmHerbX> aTcmHerbXList = new ObservableCollection<TcmHerbX>();
        //-------------------------
        public static TcmHerbX Find(int idx)
        {
            return XBTStore.Find(aTcmHerbXList, idx);
        }
        //-------------------------
        /// <summary>
        /// "" gives every herb; otherwise those whose XName, ChineseName or Name holds the text.
        /// </summary>
        public static ObservableCollection<TcmHerbX> GetByFilter(string sFilter)
        {
            return new ObservableCollection<TcmHerbX>(aTcmHerbXList.Where(o => IsMatch(o, sFilter)));
        }
        //-------------------------
        internal static bool IsMatch(TcmHerbX a, string sFilter)
        {
            return a.XName.Contains(sFilter) || a.ChineseName.Contains(sFilter) || a.Name.Contains(sFilter);
        }
        //-------------------------
        /// <summary>
        /// IDX 0 is a new herb; the sections gather the herbs again, as iGrpIDX may have changed.
        /// </summary>
        public static int Save(TcmHerbX a)
        {
            int idx = BPTcmMgr.GetBT().Save("TcmHerbX", aTcmHerbXList, a);
            BPTCMHerbChapterMgr.LinkAll();
            return idx;
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            bool fDone = BPTcmMgr.GetBT().Delete("TcmHerbX", aTcmHerbXList, idx);
            BPTCMHerbChapterMgr.LinkAll();
            return fDone;
        }
    }
    //-------------------------
    /// <summary>
    /// The chapter -> section -> herb tree.
    /// </summary>
    public static class BPTCMHerbChapterMgr
    {
        public static readonly ObservableCollection<TcmHerbChapterX> aTcmHerbChapterXList = new ObservableCollection<TcmHerbChapterX>();
        //-------------------------
        /// <summary>
        /// Fills each section with the herbs whose iGrpIDX is its IDX.
        /// </summary>
        public static void LinkAll()
        {
            foreach (TcmHerbSectionX s in aTcmHerbChapterXList.SelectMany(c => c.aSectionList))
            {
                s.aTcmHerbXList.Clear();
                foreach (TcmHerbX h in BPTCMHerbMgr.aTcmHerbXList.Where(o => o.iGrpIDX == s.IDX)) s.aTcmHerbXList.Add(h);
            }
        }
        //-------------------------
        /// <summary>
        /// "" gives every chapter; otherwise those holding a section or herb whose name holds the
        /// text.
        /// </summary>
        public static List<TcmHerbChapterX> GetByFilter(string sFilter)
        {
            if (sFilter == "") return aTcmHerbChapterXList.ToList();
            return aTcmHerbChapterXList.Where(c => c.aSectionList.Any(s => s.XName.Contains(sFilter)
                || s.aTcmHerbXList.Any(h => BPTCMHerbMgr.IsMatch(h, sFilter)))).ToList();
        }
    }
}
