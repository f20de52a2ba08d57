using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Pictures of a cure.
    /// </summary>
    public static class BPXMDCureImageMgr
    {
        public static readonly ObservableCollection<XMDCureImage> aXMDCureImageList = new ObservableCollection<XMDCureImage>();
        //-------------------------
        public static void LoadAll(bool fChild)
        {
            BPAppMgr.bt.LoadInto("XMDCureImage", aXMDCureImageList);
        }
        //-------------------------
        public static int Save(XMDCureImage a)
        {
            return BPAppMgr.bt.Save("XMDCureImage", aXMDCureImageList, a);
        }
        //-------------------------
        public static bool Delete(int idx, bool fChild)
        {
            return BPAppMgr.bt.Delete("XMDCureImage", aXMDCureImageList, idx);
        }
        //-------------------------
        /// <summary>
        /// A new list of the cure's images; the players add to and remove from it themselves.
        /// </summary>
        public static List<XMDCureImage> FindByCureIDX(int cureIDX)
        {
            return aXMDCureImageList.Where(a => a.CureIDX == cureIDX).ToList();
        }
    }
}
