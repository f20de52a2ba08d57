/*
 * Defines a staff role record with stored privilege and status numbers, a name and group, and a
 * user list that is not serialized. The constructor sets the defaults. Copy starts from those
 * defaults, then overwrites every stored field from the source. GetIdxName and ResetIdx read or
 * clear the IDX.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GaldeLin.CoreVM
{
    /// <summary>
    /// Staff role record. aMDUser holds the role's users, whose XParent_IDX is the role's IDX.
    /// </summary>
    public class XMDRole : IBase {
        //-------------------------
        // Properties
        //-------------------------
        public int IDX { get; set; }
        /// <summary>
        /// A new role starts here at -1, while IDX stays at the int default 0 because the
        /// constructor never sets it.
        /// </summary>
        public int XParent_IDX { get; set; }
        public DateTime? XCreateTime { get; set; }
        public DateTime? XTime { get; set; }
        public int XReadPrvg { get; set; }
        public int XWritePrvg { get; set; }
        public int XCurrent { get; set; }
        public int XStatus { get; set; }

        //------
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public int ReadPrivilege { get; set; }
        public int WritePrivilege { get; set; }
        public int ExecPrivilege { get; set; }
        public int DeletePrivilege { get; set; }
        /// <summary>
        /// Not stored: BPXMDRoleMgr.LoadAll rebuilds it from the users' XParent_IDX.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<XMDUser> aMDUser { get; set; }
        //-------------------------
        // Constructor
        //-------------------------
        public XMDRole() {
            // Privileges stay within the 0-5 combo items of UCMDRole.
            XParent_IDX = -1;
            // Both times start at the local time of construction, and Copy overwrites them with
            // the source's times.
            XCreateTime = System.DateTime.Now;
            XTime = System.DateTime.Now;
            XReadPrvg = 2;
            XWritePrvg = 4;
            XCurrent = 1;
            XStatus = 0;
            ReadPrivilege = 2;
            WritePrivilege = 4;
            ExecPrivilege = 4;
            DeletePrivilege = 4;
            aMDUser = new ObservableCollection<XMDUser>();
        }
        //-------------------------
        // Class Methods
        //-------------------------
        public static XMDRole Copy(XMDRole a, bool fIDX, bool fChild) {
            // With fChild the users are copied too, else the copy's user list is empty.
            XMDRole b = new XMDRole();
            // Without fIDX the copy keeps IDX 0, the int default, not the -1 that ResetIdx writes.
            if (fIDX) b.IDX = a.IDX;
            b.XParent_IDX = a.XParent_IDX;
            b.XCreateTime = a.XCreateTime;
            b.XTime = a.XTime;
            b.XReadPrvg = a.XReadPrvg;
            b.XWritePrvg = a.XWritePrvg;
            b.XCurrent = a.XCurrent;
            b.XStatus = a.XStatus;

            b.Name = a.Name;
            b.GroupName = a.GroupName;
            b.Description = a.Description;
            b.ReadPrivilege = a.ReadPrivilege;
            b.WritePrivilege = a.WritePrivilege;
            b.ExecPrivilege = a.ExecPrivilege;
            b.DeletePrivilege = a.DeletePrivilege;
            // If fChild is set but the source's list is null, the copy keeps its empty list from
            // the constructor; a null a throws NullReferenceException at its first field read.
            if (fChild && a.aMDUser != null) b.aMDUser = XMDUser.Copy(a.aMDUser, fIDX, fChild);
            return b;
        }
        //---------------
        // Methods
        //---------------
        public string GetName() {
            return Name;
        }
        public string GetIdxName() {
            // IDX 3, XParent_IDX -1 and Name "Admin" give "MDRole: 3: -1: Admin"; a null Name adds
            // nothing after the last colon.
            return "MDRole: " + IDX.ToString() + ": " + XParent_IDX.ToString() + ": " + Name;
        }
        public static void ResetIdx(XMDRole a) {
            // A null record is ignored rather than throwing.
            if (a == null) return;
            a.IDX = -1;
        }
    }
}
