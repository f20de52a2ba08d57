using System.Collections.ObjectModel;
using System.Linq;
using GaldeLin.CoreVM;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// The XMDPatient view of the registration records (BPXMDPatientNewMgr), IDX and ID kept, so
    /// a booking slot's PatientIDX finds the patient here too.
    /// </summary>
    public static class BPXMDPatientMgr
    {
        public static readonly ObservableCollection<XMDPatient> aXMDPatientList = new ObservableCollection<XMDPatient>();
        //-------------------------
        /// <summary>
        /// Rebuilds the view; BPXMDPatientNewMgr calls it whenever its records load or change.
        /// </summary>
        public static void Refresh()
        {
            aXMDPatientList.Clear();
            foreach (XMDPatient a in XMDPatient.FromXMDPatientNewList(BPXMDPatientNewMgr.aXMDPatientNewList)) aXMDPatientList.Add(a);
        }
        //-------------------------
        public static XMDPatient Find(int idx)
        {
            return XBTStore.Find(aXMDPatientList, idx);
        }
        //-------------------------
        public static XMDPatient FindByID(int id)
        {
            return aXMDPatientList.FirstOrDefault(a => a.ID == id);
        }
        //-------------------------
        /// <summary>
        /// BPXMDPatientNewMgr.FindByFilter's matches, as the view's own records.
        /// </summary>
        public static ObservableCollection<XMDPatient> FindByFilter(int ID, string sName, string sSex, int iBegAge, int iEndAge, int iBegIdx, int iCurrent)
        {
            return new ObservableCollection<XMDPatient>(BPXMDPatientNewMgr.FindByFilter(ID, sName, sSex, iBegAge, iEndAge, iBegIdx, iCurrent).Select(a => Find(a.IDX)));
        }
        //-------------------------
        /// <summary>
        /// Saves back into the registration; the fields the view lacks keep their stored values.
        /// The IDX is written into a and returned.
        /// </summary>
        public static int Save(XMDPatient a)
        {
            XMDPatientNew x = XMDPatient.ToXMDPatientNew(a);
            XMDPatientNew old = BPXMDPatientNewMgr.Find(a.IDX);
            if (old != null)
            {
                x.UserIDX = old.UserIDX;
                x.PictureFile = old.PictureFile;
                x.City = old.City;
                x.State = old.State;
                x.Zip = old.Zip;
                x.WorkPhone = old.WorkPhone;
                x.EMail = old.EMail;
                x.EffectiveBegin = old.EffectiveBegin;
                x.EffectiveEnd = old.EffectiveEnd;
            }
            a.IDX = BPXMDPatientNewMgr.Save(x);
            return a.IDX;
        }
    }
}
