using PatientMgmt.BusinessTier;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// The program's store (BTDir\ChineseMD) and every record manager that lives in it.
    /// </summary>
    public static class BPAppMgr
    {
        /// <summary>
        /// The open store, null while closed. The managers' Save and Delete write through it.
        /// </summary>
        public static XBTStore bt = null;
        //-------------------------
        /// <summary>
        /// Opens the store dir/name, creating its folder when missing; may be called while open.
        /// </summary>
        public static void OpenBT(string dir, string name)
        {
            bt = new XBTStore(dir, name);
        }
        //-------------------------
        /// <summary>
        /// Lets go of the store; writes nothing, since Save and Delete have written already.
        /// </summary>
        public static void CloseBT()
        {
            bt = null;
        }
        //-------------------------
        /// <summary>
        /// Reloads every manager's list from the store, each cleared first.
        /// </summary>
        public static void LoadAll(bool fChild)
        {
            BPXMDUserMgr.LoadAll(fChild);
            BPXMDRoleMgr.LoadAll(fChild);
            BPXMDDoctorMgr.LoadAll(fChild);
            BPXLocationMgr.LoadAll(fChild);
            BPXMDPatientNewMgr.LoadAll(fChild);
            BPXMDCureMgr.LoadAll(fChild);
            BPXMDCureImageMgr.LoadAll(fChild);
            BPXMDCureVideoMgr.LoadAll(fChild);
            BPXMDBookingMgr.LoadAll(fChild);
            BPXMDAppointmentMgr.LoadAll(fChild);
            XQueryFilterMgr.LoadAll(fChild);
        }
        //-------------------------
        public static void ClearAll()
        {
            BPXMDUserMgr.aXMDUserList.Clear();
            BPXMDRoleMgr.aXMDRoleList.Clear();
            BPXMDDoctorMgr.aXMDDoctorList.Clear();
            BPXLocationMgr.aXLocationList.Clear();
            BPXMDPatientNewMgr.aXMDPatientNewList.Clear();
            BPXMDPatientMgr.aXMDPatientList.Clear();
            BPXMDCureMgr.aXMDCureList.Clear();
            BPXMDCureImageMgr.aXMDCureImageList.Clear();
            BPXMDCureVideoMgr.aXMDCureVideoList.Clear();
            BPXMDBookingMgr.aXMDBookingList.Clear();
            BPXMDAppointmentMgr.aXMDAppointmentList.Clear();
            XQueryFilterMgr.aXQueryFilterList.Clear();
        }
    }
}
