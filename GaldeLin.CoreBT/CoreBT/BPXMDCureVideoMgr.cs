using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Videos of a cure.
    /// </summary>
    public static class BPXMDCureVideoMgr
    {
        public static readonly ObservableCollection<XMDCureVideo> aXMDCureVideoList = new ObservableCollection<XMDCureVideo>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDCureVideo", aXMDCureVideoList);
        }
        //-------------------------
        public static int Save(XMDCureVideo a)
        {
            return BPAppMgr.bt.Save("XMDCureVideo", aXMDCureVideoList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDCureVideo", aXMDCureVideoList, idx);
        }
        //-------------------------
        /// <summary>
        /// A new list of the cure's videos; the players add to and remove from it themselves.
        /// </summary>
        public static List<XMDCureVideo> FindByCureIDX(int cureIDX)
        {
            return aXMDCureVideoList.Where(a => a.CureIDX == cureIDX).ToList();
        }
    }
}
