/*
 * Lists the roles held by MDUserRoleMgr, shows the picked role's fields and member users, and
 * writes edits back or deletes a role. The constructor sets the label text. The Loaded handler
 * calls MDUserRoleMgr.Init and then fills lbRoleList from MDUserRoleMgr.aXMDRoleList. Picking a
 * name looks the role up again by that name to fill the detail boxes, and Save and Delete also
 * find roles by trimmed name.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDRoleUI_Page.xaml
    /// </summary>
    public partial class MDRoleUI_Page : Window
    {
        public MDRoleUI_Page()
        {
            InitializeComponent();
            // Labels are set here, after InitializeComponent, because the named controls exist
            // only once the XAML has been loaded.
            ShowStaticTextStr();
        }

        private void MDRoleUI_Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Init is called before DisplayRoleList, so the role list is read only after the
            // manager has been set up.
            MDUserRoleMgr.Init();
            DisplayRoleList(null);
        }

        public void DisplayRoleList(Object o)
        {
            // The list holds only role names, so every later step that needs the role object goes
            // back through FindMDRoleByName.
            lbRoleList.Items.Clear();
            foreach (GaldeLin.CoreVM.XMDRole aRole in MDUserRoleMgr.aXMDRoleList)
                lbRoleList.Items.Add(aRole.Name);
        }

        private void lbRoleList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is shown while MainWindow.tp.iSelectAble is 0 or when no item is selected.
            if (MainWindow.tp.iSelectAble == 0 || lbRoleList.SelectedItem == null)
                return;
            string RoleName = lbRoleList.SelectedItem.ToString().Trim();
            GaldeLin.CoreVM.XMDRole aRole = MDUserRoleMgr.FindMDRoleByName(RoleName);
            ShowXMDRole(aRole);
        }

        private void ShowXMDRole(GaldeLin.CoreVM.XMDRole aRole)
        {
            tbName.Text = aRole.Name;
            tbExecute.Text = aRole.ExecPrivilege.ToString();
            tbRead.Text = aRole.ReadPrivilege.ToString();
            tbWrite.Text = aRole.WritePrivilege.ToString();
            tbDelete.Text = aRole.DeletePrivilege.ToString();
            tbGroupName.Text = aRole.GroupName;
            tbDescription.Text = aRole.Description;
            tbIDX.Text = aRole.IDX.ToString();
            // The user list is cleared first so that users of the previously shown role do not
            // remain.
            lbUsers.Items.Clear();
            foreach (GaldeLin.CoreVM.XMDUser aUser in aRole.aMDUser)
                lbUsers.Items.Add(aUser.UserID);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveMDRoleDB();
        }

        private void SaveMDRoleDB()
        {
            string RoleName = tbName.Text.Trim();
            if (RoleName == null || RoleName == "")
            {
                MessageBox.Show("You must give the Role Name");
                return;
            }
            GaldeLin.CoreVM.XMDRole oXMDRole = null;
            oXMDRole  = MDUserRoleMgr.FindMDRoleByName(RoleName);
            // Lookup is by trimmed name. An existing name updates that role object, while an
            // unknown or edited name builds a new XMDRole, so changing the name of a shown role
            // does not change the role it was loaded from.
            if (oXMDRole == null)
                oXMDRole = new GaldeLin.CoreVM.XMDRole();
            oXMDRole.Name = tbName.Text.Trim();
            oXMDRole.GroupName = tbGroupName.Text.Trim();
            oXMDRole.Description = tbDescription.Text.Trim();
            // The four privilege boxes go through WHelper.GetInt32, while IDX and the user list
            // are not taken from the form.
            oXMDRole.ReadPrivilege = WHelper.GetInt32(tbRead.Text);
            oXMDRole.WritePrivilege = WHelper.GetInt32(tbWrite.Text);
            oXMDRole.ExecPrivilege = WHelper.GetInt32(tbExecute.Text);
            oXMDRole.DeletePrivilege = WHelper.GetInt32(tbDelete.Text);
            MDUserRoleMgr.SaveMDRole(oXMDRole);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lbRoleList.SelectedItem == null)
            {
                MessageBox.Show("Please select a Role first");
                return;
            }
            // The name is read before RemoveAt, since removing the item changes the selection.
            string RoleName = lbRoleList.SelectedItem.ToString().Trim();
            lbRoleList.Items.RemoveAt(lbRoleList.SelectedIndex);
            GaldeLin.CoreVM.XMDRole oXMDRole = MDUserRoleMgr.FindMDRoleByName(RoleName);
            MDUserRoleMgr.DeleteMDRole(oXMDRole);
        }

        private void ShowStaticTextStr()
        {
            // Label text comes from RS_ChineseMDS with a colon added, and button captions take the
            // bare string.
            labelDescription.Text = RS_ChineseMDS.RS_Description + ":";
            labelName.Text = RS_ChineseMDS.RS_Name + ":";
            labelRoles.Text = RS_ChineseMDS.RS_Roles + ":";
            labelDelete.Text = RS_ChineseMDS.RS_Delete + ":";
            labelExecute.Text = RS_ChineseMDS.RS_Execute + ":";
            labelWrite.Text = RS_ChineseMDS.RS_Write + ":";
            labelRead.Text = RS_ChineseMDS.RS_Read + ":";
            labelGroupName.Text = RS_ChineseMDS.RS_GroupName + ":";
            btnSave.Content = RS_ChineseMDS.RS_Save;
            btnDelete.Content = RS_ChineseMDS.RS_Delete;
            labelAccess.Text = RS_ChineseMDS.RS_Access + ":";
            labelUsers.Text = RS_ChineseMDS.RS_Users + ":";
        }
    }
}
