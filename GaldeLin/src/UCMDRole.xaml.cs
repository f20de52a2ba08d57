/*
 * Edits a single XMDRole in a user control. ShowData copies a role into the fields and its users
 * into the child ucMDUserX. SaveData copies the fields back into aXMDRole, creating one when none
 * is on show and keeping the previous state in aXMDRoleCopy. The operation buttons share
 * btnOper_Click, which picks New, Add, Update or Delete by button name and then calls
 * MDUserRoleMgr. After a store or a delete, the owner is told through pShowCB with code 0 for add,
 * 1 for update and 2 for delete.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.UILibraryWPF;

using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// UCMDRole.xaml 的交互逻辑
    /// </summary>
    public partial class UCMDRole : UserControl
    {
        
        /// <summary>
        /// The role the form edits; null marks a blank form, for which SaveData creates a new role.
        /// </summary>
        public GaldeLin.CoreVM.XMDRole aXMDRole;
        public string ServiceError = "";
        /// <summary>
        /// Owner callback after a change, given the role and 0, 1 or 2 for add, update or delete.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;
        /// <summary>
        /// State of aXMDRole taken by SaveData just before the form overwrites it.
        /// </summary>
        public XMDRole aXMDRoleCopy = null;
        public XMDUser aXMDUserCopy = null;

        public UCMDRole()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each combo item i has the text "i", so these indexes equal the default values: read 2,
        /// write 4, current 1, status 2. Only a blank form takes them; a role shown before Loaded
        /// keeps its own.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (aXMDRole != null) return;
            cbXReadPrvg.SelectedIndex = 2;
            cbXWritePrvg.SelectedIndex = 4;
            cbXCurrent.SelectedIndex = 1;
            cbXStatus.SelectedIndex = 2;
        }
        public void ShowData(XMDRole a)
        {
            // aXMDRole is set before the null check, so ShowData(null) puts the form back into
            // blank-form mode without clearing the fields.
            aXMDRole = a;
            if (a == null)
                return;
            tbIDX.Text = aXMDRole.IDX.ToString();
            tbXParent_IDX.Text = aXMDRole.XParent_IDX.ToString();
            dpXCreateTime.Text = aXMDRole.XCreateTime.ToString();
            dpXTime.Text = aXMDRole.XTime.ToString();
            // Stored values are used directly as combo indexes, which works because item i shows
            // the text i.
            cbXReadPrvg.SelectedIndex = aXMDRole.XReadPrvg;
            cbXWritePrvg.SelectedIndex = aXMDRole.XWritePrvg;
            cbXCurrent.SelectedIndex = aXMDRole.XCurrent;
            cbXStatus.SelectedIndex = aXMDRole.XStatus;
            tbName.Text = aXMDRole.Name;
            tbGroupName.Text = aXMDRole.GroupName;
            tbDescription.Text = aXMDRole.Description;
            // The role's users go to the child control, whose list SaveData reads back.
            ucMDUserX.ShowData(aXMDRole.aMDUser);
        }
        /// <summary>
        /// A blank or non-numeric IDX or Parent IDX is read as -1 (not yet stored, no parent).
        /// </summary>
        public bool SaveData()
        {
            if (string.IsNullOrEmpty(tbName.Text.Trim()))
            {
                MessageBox.Show("Please provide Name value");
                return false;
            }
            if (aXMDRole == null)///new XTable, will not copy
                aXMDRole = new XMDRole();
            else
                aXMDRoleCopy = XMDRole.Copy(aXMDRole, false, true);
            aXMDRole.IDX = WHelper.IsInt32(tbIDX.Text) ? WHelper.GetInt32(tbIDX.Text) : -1;
            aXMDRole.XParent_IDX = WHelper.IsInt32(tbXParent_IDX.Text) ? WHelper.GetInt32(tbXParent_IDX.Text) : -1;
            aXMDRole.XCreateTime = WHelper.GetDateTime(dpXCreateTime.Text);
            aXMDRole.XTime = WHelper.GetDateTime(dpXTime.Text);
            aXMDRole.XReadPrvg = cbXReadPrvg.SelectedIndex;
            aXMDRole.XWritePrvg = cbXWritePrvg.SelectedIndex;
            aXMDRole.XCurrent = cbXCurrent.SelectedIndex;
            aXMDRole.XStatus = cbXStatus.SelectedIndex;
            aXMDRole.Name = tbName.Text;
            aXMDRole.GroupName = tbGroupName.Text;
            aXMDRole.Description = tbDescription.Text;
            // These parse the chosen item's text, which equals the index stored above; exec and
            // delete rights follow the write right.
            aXMDRole.ReadPrivilege = WHelper.GetInt32(WHelper.CBGetSelect(cbXReadPrvg));
            aXMDRole.WritePrivilege = WHelper.GetInt32(WHelper.CBGetSelect(cbXWritePrvg));
            aXMDRole.ExecPrivilege = aXMDRole.WritePrivilege;
            aXMDRole.DeletePrivilege = aXMDRole.WritePrivilege;
            // The role's users are taken from the child control's list.
            aXMDRole.aMDUser = ucMDUserX.aXMDUserList;
            return true;
        }

        private void btnOper_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;
            string sName = button.Name;
            // The cases must match the buttons' x:Name values in the XAML. Each case first pulls
            // the form into aXMDRole; a blank Name stops Add, Update and Delete. Add and Update
            // check Name again themselves.
            switch (sName)
            {
                case "NewX":
                    // The result of SaveData is ignored here, so New blanks the form even when
                    // Name is empty; the previous role is not stored.
                    SaveData();
                    aXMDRole = new XMDRole();
                    ShowData(aXMDRole);
                    break;
                case "AddX":
                    if (!SaveData()) break;
                    AddXMDRole(aXMDRole);
                    break;
                case "UpdateX":
                    if (!SaveData()) break;
                    EditXMDRole(aXMDRole);
                    break;
                case "DeleteX":
                    if (!SaveData()) break;
                    DeleteXMDRole(aXMDRole);
                    break;
                default:
                    return;
            }
        }
        public void AddXMDRole(XMDRole a)
        {
            if (a == null)
                return;
            if (string.IsNullOrEmpty(a.Name))
            {
                MessageBox.Show("XMDRole requires to have Name!\r\nThis can not be empty!", "ERROR", System.Windows.MessageBoxButton.OK);
                return;
            }
            // IDX is forced to -1 before ResetIdx, so the role goes to SaveMDRole as not yet
            // stored, even when the form showed a stored role's IDX.
            a.IDX = -1;
            XMDRole.ResetIdx(a);
            MDUserRoleMgr.SaveMDRole(a);

            if (pShowCB != null)
                pShowCB(a, 0);
        }
        public void EditXMDRole(XMDRole a)
        {
            if (a == null)
                return;
            if (string.IsNullOrEmpty(a.Name))
            {
                MessageBox.Show("XMDRole requires to have Name!\r\nThis can not be empty!", "ERROR", System.Windows.MessageBoxButton.OK);
                return;
            }
            MDUserRoleMgr.SaveMDRole(a);

            if (pShowCB != null)
                pShowCB(a, 1);
        }
        public void DeleteXMDRole(XMDRole a)
        {
            if (a == null)
                return;
            // A negative IDX, which SaveData gives a blank or non-numeric IDX field, means the
            // role was never stored.
            if (a.IDX < 0)
            {
                MessageBox.Show("This XMDRole cannot be deleted: IDX = " + a.IDX.ToString(), "ERROR", System.Windows.MessageBoxButton.OK);
                return;
            }
            MessageBoxResult result = MessageBox.Show("Are you sure of deleting XMDRole: " + a.IDX.ToString() + ": " + a.Name
                    , "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Only Yes deletes the role and notifies the owner.
            if (result == MessageBoxResult.Yes)
            {
                MDUserRoleMgr.DeleteMDRole(a);

                if (pShowCB != null)
                    pShowCB(a, 2);
            }
            else
            {
                return;
            }
        }
    }
}
