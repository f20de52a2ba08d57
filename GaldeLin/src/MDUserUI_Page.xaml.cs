/*
 * Administers user accounts in a window with a list of user IDs, a form for one user, and a grid
 * of that user's recent access log. Loading initializes MDUserRoleMgr and fills the role combo and
 * the user list from its lists. Choosing an ID looks that user up in the manager and fills the
 * form, the sex and role combos and the log grid. Edit and New both write the form back through
 * SaveMDUserUI, which reloads the manager and the ID list afterward. Closing clears this window's
 * slot in MainWindow.tp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using System.Windows.Threading;

using GaldeLin.UILibraryWPF;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT.XLog;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDUserUI_Page.xaml
    /// </summary>
    public partial class MDUserUI_Page : Window
    {
        public string ServiceError = "";
        /// <summary>
        /// Log entries for the user on show, refilled on each selection; XLog2DataGrid turns them
        /// into grid rows.
        /// </summary>
        public ObservableCollection<XLOG> aXLogList = new ObservableCollection<XLOG>();
        /// <summary>
        /// Rows bound to the access log grid, built as a new list on each call of XLog2DataGrid.
        /// </summary>
        private List<LVUSERACCESSLOG> xAList = null;

        public MDUserUI_Page()
        {
            InitializeComponent();
            // Labels and captions are set after InitializeComponent, because the named controls
            // exist only once the XAML has loaded.
            ShowStaticTextStr();
        }
        private void MDUserUI_Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The manager is initialized before its role and user lists are read below.
            MDUserRoleMgr.Init();
            ShowRoleList(null);
            DisplayMDUserList(null);
            ResetFields();
        }

        public void ShowUserList(object o)
        {
            // Re-initializing before listing lets users saved through the manager show up; the
            // argument is not used.
            MDUserRoleMgr.Init();
            DisplayMDUserList(null);
        }
        public void ShowRoleList(object o)
        {
            // -1 leaves the blank entry selected unless some role has IDX -1.
            ListRoles(-1);
        }
        private void DisplayMDUserList(object o)
        {
            // The list holds user ID strings only, so the selection handler has to look each user
            // up again by that ID.
            lbUserList.Items.Clear();
            foreach (XMDUser xUser in MDUserRoleMgr.aXMDUserList)
            {
                lbUserList.Items.Add(xUser.UserID);
            }
        }
        public void ShowMDUserData(XMDUser aUser)
        {
            // Clearing first keeps the age blank when the new birth date cannot be read, instead
            // of leaving the previous user's age on show.
            ResetFields();
            tbIDX.Text = aUser.IDX.ToString();
            tbID.Text = aUser.UserID;
            tbPassword.Password = aUser.Password;
            tbPasswordQuestion.Text=aUser.PasswordQuestion;
            tbPasswordAnswer.Text=aUser.PasswordAnswer;

           
            tbPhone.Text=aUser.Phone;
            tbWorkPhone.Text=aUser.WorkPhone;
           
            tbAddress.Text=aUser.Address;
            tbCity.Text=aUser.City;
            tbState.Text=aUser.State;
            tbZip.Text=aUser.Zip;
            tbFirstName.Text = aUser.FirstName;
            tbLastName.Text = aUser.LastName;
            tbNote.Text=aUser.Note;
            tbBirthDay.Text = aUser.BirthDate;
            tbEMail.Text = aUser.EMail;
            // These dates come from WHelper.GetDateTime when saving; an unset nullable date prints
            // as empty text.
            tbEffectiveBegin.Text = aUser.EffectiveBegin.ToString();
            tbEffectiveTo.Text = aUser.EffectiveEnd.ToString();
            // Only XCurrent 1 ticks the box; any other value leaves it clear.
            chkActive.IsChecked = aUser.XCurrent == 1;
            
            // Age counts full years, one less until this year's birthday has come. A birth date
            // that cannot be read leaves the age blank.
            DateTime? dtBirth = WHelper.GetDateTime(aUser.BirthDate);
            if (dtBirth != null)
            {
                var age = System.DateTime.Now.Year - dtBirth.Value.Year;
                if (System.DateTime.Today < dtBirth.Value.Date.AddYears(age)) age--;
                tbAge.Text = age.ToString();
            }
            ListSex(aUser.Sex);
            // The role combo is chosen by the user's XParent_IDX, which SaveMDUserUI fills with
            // the role's IDX.
            ListRoles(aUser.XParent_IDX);
            ListUserAccessLog(aUser);
        }
        /// <summary>
        /// Fills aXLogList with up to 1000 entries that XLogMgr finds for this user ID, then binds
        /// them to the grid.
        /// </summary>
        private void ListUserAccessLog(XMDUser aUser)
        {
            List<string> sL = new List<string>();
            sL.Add("ip");
            sL.Add("time");
            sL.Add("page");
            sL.Add("userid");
            sL.Add("action");
            sL.Add(RS_ChineseMDS.RS_IDX);
            string sSql = "SELECT Top 1000 * from LOG where Title = '" + (aUser.UserID ?? "").Replace("'", "''") + "' ORDER BY Timestamp DESC";
            aXLogList.Clear();
            foreach (XLOG a in XLogMgr.FindLog(aUser.UserID, 1000))
                aXLogList.Add(a);
            XLog2DataGrid(lvUserAccessLog);
        }
        private void XLog2DataGrid(DataGrid lv)
        {
            // An empty log list unbinds the grid so the previous user's rows do not stay visible.
            if (!(aXLogList.Count > 0))
            {
                lv.ItemsSource = null;
                return;
            }
            xAList = new List<LVUSERACCESSLOG>();
            foreach (XLOG aLog in aXLogList)
            {
                
                LVUSERACCESSLOG a = new LVUSERACCESSLOG();
                // The message must hold at least three '|'-separated parts in the order page, ip,
                // action; "Home | x | login" gives page Home, ip x and action login, while time,
                // user ID and row IDX come from the log record itself.
                string[] sArr = aLog.Message.Split('|');
                a.page  = sArr[0].Trim();
                a.ip = sArr[1].Trim();
                a.time = aLog.Timestamp;
                a.userid = aLog.Title;
                a.action = sArr[2].Trim();
                a.IDX = aLog.LogID;
                xAList.Add(a);
            }
            lv.ItemsSource = xAList;
        }
        private void ListSex(string sSel)
        {
            cbSex.Items.Clear();
            WHelper.AddComboBoxItem(ref cbSex, RS_ChineseMDS.RS_Male);
            WHelper.AddComboBoxItem(ref cbSex, RS_ChineseMDS.RS_Female);
            WHelper.ComboBoxSetSelect(ref cbSex, sSel);

        }
        /// <summary>
        /// Index 0 is a blank entry, so role j in aXMDRoleList sits at index j+1. With roles of IDX
        /// 5 and 7 and iRoleIDX 7, j is 1 at the match and index 2 is selected. With no match k
        /// stays 0 and the blank is chosen; if two roles share the IDX, the later one wins.
        /// </summary>
        private void ListRoles(int iRoleIDX)
        {
            cbRole.Items.Clear();
            int k = 0;
            WHelper.AddComboBoxItem(ref cbRole, "");
            int j = 0;
            foreach (XMDRole aX in MDUserRoleMgr.aXMDRoleList)
            {
                if (iRoleIDX == aX.IDX)
                    k = j + 1;
                WHelper.AddComboBoxItem(ref cbRole, aX.Name);
                j++;
            }
            cbRole.SelectedIndex = k;
            
        }
        private void lbUserList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // iSelectAble is 0 while the form is being filled, so selection events raised during
            // that time return here.
            if (MainWindow.tp.iSelectAble == 0)
                return;
            if (lbUserList.SelectedItem == null)
                return;
            MainWindow.tp.iSelectAble = 0;
            string sUserID = lbUserList.SelectedItem.ToString().Trim();
            XMDUser aUser = MDUserRoleMgr.FindMDUserByUserID(sUserID);
            ShowMDUserData(aUser);
            MainWindow.tp.iSelectAble = 1;
        }
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Edit and New behave the same: SaveMDUserUI updates the user when the ID exists and
            // creates one otherwise.
            SaveMDUserUI();
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            SaveMDUserUI();
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ResetFields();
        }
        private void SaveMDUserUI()
        {
            string sUserID = tbID.Text.Trim();
            // A blank ID stops the save before anything is looked up or changed.
            if (sUserID==null||sUserID == "")
            {
                MessageBox.Show("You must give the User ID value");
                return;
            }
            XMDUser aUser = null;
            // The user is found by the ID typed in the form, so changing the ID and saving writes
            // a separate user instead of renaming the one on show.
            aUser = MDUserRoleMgr.FindMDUserByUserID(sUserID);
            if (aUser == null)
                aUser = new XMDUser();
            aUser.UserID = sUserID;          
            aUser.EMail = tbEMail.Text.Trim();
            // The password box text goes through BPXMDUserMgr.PasswordFromBox before it is stored.
            aUser.Password = CoreBT.BPXMDUserMgr.PasswordFromBox(tbPassword.Password.Trim());
            aUser.PasswordQuestion = tbPasswordQuestion.Text.Trim();
            aUser.PasswordAnswer = tbPasswordAnswer.Text.Trim();
            aUser.Phone = tbPhone.Text.Trim();
            aUser.WorkPhone = tbWorkPhone.Text;
            aUser.Address = tbAddress.Text.Trim();
            aUser.City = tbCity.Text.Trim();
            aUser.State = tbState.Text.Trim();
            aUser.Zip = tbZip.Text.Trim();
            aUser.FirstName = tbFirstName.Text.Trim();
            aUser.LastName = tbLastName.Text;
            aUser.Note = tbNote.Text;
            aUser.BirthDate = tbBirthDay.Text;
            aUser.EffectiveBegin = WHelper.GetDateTime(tbEffectiveBegin.Text);
            aUser.EffectiveEnd = WHelper.GetDateTime(tbEffectiveTo.Text);
            // Active is stored as 1, inactive as 0.
            aUser.XCurrent = chkActive.IsChecked == true ? 1 : 0;
            // With no sex chosen, the stored value becomes null.
            if (cbSex.SelectedItem != null)
            {
                ComboBoxItem cbItem = (ComboBoxItem)cbSex.SelectedItem;
                aUser.Sex = cbItem.Content.ToString();
            }
            else
                aUser.Sex = null;
            // The role is matched by its displayed name; when no role of that name is found,
            // XParent_IDX keeps its old value.
            if (cbRole.SelectedItem != null)
            {
                ComboBoxItem cbItem = (ComboBoxItem)cbRole.SelectedItem;
                XMDRole aRole = MDUserRoleMgr.FindMDRoleByName(cbItem.Content.ToString());
                if (aRole != null)
                    aUser.XParent_IDX = aRole.IDX;
            }
            MDUserRoleMgr.SaveMDUser(aUser);
            // Reloads the manager and the ID list so that a newly created user appears.
            ShowUserList(null);
        }
        
        /// <summary>
        /// Empties the form for a new entry; the sex and role combos are rebuilt with nothing
        /// chosen.
        /// </summary>
        private void ResetFields()
        {
            tbID.Text = "";
            tbEMail.Text = "";
            tbPassword.Password = "";
            tbPasswordQuestion.Text="";
            tbPasswordAnswer.Text="";
            tbPhone.Text="";
            tbWorkPhone.Text="";
            tbAddress.Text="";
            tbCity.Text="";
            tbState.Text="";
            tbZip.Text="";
            tbFirstName.Text = "";
            tbLastName.Text = "";
            tbNote.Text="";
            tbBirthDay.Text = "";
            tbAge.Text = "";
            tbEffectiveBegin.Text = "";
            tbEffectiveTo.Text = "";
            // A new user is current, as XMDUser starts with XCurrent 1.
            chkActive.IsChecked = true;
            ListSex("");
            ListRoles(-1);
        }
        private void ShowStaticTextStr()
        {

            // Each label is the RS_ChineseMDS text with a colon appended.
            labelUsers.Text = RS_ChineseMDS.RS_Users + ":";
            labelPasswordAnswer.Text = RS_ChineseMDS.RS_PasswordAnswer + ":";
            labelPasswordQuestion.Text = RS_ChineseMDS.RS_PasswordQuestion + ":";
            labelEmail.Text = RS_ChineseMDS.RS_EMail + ":";
            labelWorkPhone.Text = RS_ChineseMDS.RS_WorkPhone + ":";
            labelFirstName.Text = RS_ChineseMDS.RS_FirstName + ":";
            labelLastName.Text = RS_ChineseMDS.RS_LastName + ":";
            labelCity.Text = RS_ChineseMDS.RS_City + ":";
            labelState.Text = RS_ChineseMDS.RS_State + ":";
            labelZip.Text = RS_ChineseMDS.RS_Zip + ":";


            labelIDX.Text = RS_ChineseMDS.RS_IDX + ":";
            labelNote.Text = RS_ChineseMDS.RS_NoteE + ":";
            labelRole.Text = RS_ChineseMDS.RS_Role + ":";
            labelHomePhone.Text = RS_ChineseMDS.RS_HomePhone + ":";
            labelAge.Text = RS_ChineseMDS.RS_Age + ":";
            labelAddress.Text = RS_ChineseMDS.RS_Address + ":";
            labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":";
            labelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            labelPassword.Text = RS_ChineseMDS.RS_Password + ":";
            labelID.Text = RS_ChineseMDS.RS_UserID + ":";

            btnEdit.Content = RS_ChineseMDS.RS_Edit;
            btnNew.Content = RS_ChineseMDS.RS_New;
            btnClear.Content = RS_ChineseMDS.RS_Clear;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops the reference that MainWindow.tp keeps to this window.
            MainWindow.tp.wMDUserUI_Page = null;
        }
    }
    /// <summary>
    /// One row of the access log grid; DataGrid binding reads these public properties.
    /// </summary>
    public class LVUSERACCESSLOG
    {
        public string ip { get; set; }
        public DateTime time { get; set; }
        public string page { get; set; }
        public string userid { get; set; }
        public string action { get; set; }
        public int IDX { get; set; }

        public LVUSERACCESSLOG()
        {

        }
    }
}
