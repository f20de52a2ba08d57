using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreBT;

namespace Com.Torvilio.TCMLibrary
{
    public static class BPTCMPrescribeMgr
    {
        public static readonly ObservableCollection<TcmPrescribeX> aTcmPrescribeXList = new ObservableCollection<TcmPrescribeX>();
        //-------------------------
        public static TcmPrescribeX Find(int idx)
        {
            return XBTStore.Find(aTcmPrescribeXList, idx);
        }
        //-------------------------
        /// <summary>
        /// IDX 0 is a new prescription; the sections gather the prescriptions again.
        /// </summary>
        public static int Save(TcmPrescribeX a)
        {
            int idx = BPTcmMgr.GetBT().Save("TcmPrescribeX", aTcmPrescribeXList, a);
            BPTCMPrescribeChapterMgr.LinkAll();
            return idx;
        }
    }
    //-------------------------
    /// <summary>
    /// The chapter -> section -> prescription tree.
    /// </summary>
    public static class BPTCMPrescribeChapterMgr
    {
        public static readonly ObservableCollection<TcmPrescribeChapterX> aTcmPrescribeChapterXList = new ObservableCollection<TcmPrescribeChapterX>();
        //-------------------------
        /// <summary>
        /// Fills each section with the prescriptions whose iGrpIDX is its IDX.
        /// </summary>
        public static void LinkAll()
        {
            foreach (TcmPrescribeSectionX s in aTcmPrescribeChapterXList.SelectMany(c => c.aSectionList))
            {
                s.aPrescribeList.Clear();
                foreach (TcmPrescribeX p in BPTCMPrescribeMgr.aTcmPrescribeXList.Where(o => o.iGrpIDX == s.IDX)) s.aPrescribeList.Add(p);
            }
        }
        //-------------------------
        /// <summary>
        /// "" gives every chapter; otherwise those holding a section or prescription whose name
        /// holds the text.
        /// </summary>
        public static List<TcmPrescribeChapterX> GetByFilter(string sFilter)
        {
            if (sFilter == "") return aTcmPrescribeChapterXList.ToList();
            return aTcmPrescribeChapterXList.Where(c => c.aSectionList.Any(s => s.XName.Contains(sFilter)
                || s.aPrescribeList.Any(p => p.XName.Contains(sFilter) || p.ChineseName.Contains(sFilter) || p.Name.Contains(sFilter)))).ToList();
        }
    }
}
