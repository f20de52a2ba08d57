/*
 * A WPF form for one patient record. ShowData copies a record into text boxes, date pickers and
 * combo boxes, and SaveData writes the controls back into the held record. The button handler runs
 * SaveData first, then hands the record to BPXMDPatientNewMgr to save or delete it. After a store
 * or delete, the optional pShowCB callback receives the record and an operation code. The shared
 * state is aXMDPatientNew: ShowData sets it, SaveData fills or creates it, and Loaded checks it to
 * decide whether to apply defaults.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;

namespace GaldeLin {
    public partial class UCMDPatientNew : UserControl {

        # region [Variables]
        public string ServiceError = "";

        /// <summary>
        /// The record being edited. Null means the form is blank, so SaveData builds a new record
        /// from the controls.
        /// </summary>
        public CoreVM.XMDPatientNew aXMDPatientNew = null;

        /// <summary>
        /// Called after a store or delete with code 0 for add, 1 for update and 2 for delete. When
        /// null, no notice is sent.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;
        /// <summary>
        /// Set by SaveData from the held record just before the form's values overwrite it.
        /// </summary>
        public CoreVM.XMDPatientNew aXMDPatientNewCopy = null;
        #endregion

        # region [Constructor]
        public UCMDPatientNew(){
            InitializeComponent();
        }
        /// <summary>
        /// Only a blank form takes these defaults; a record shown before Loaded keeps its own four
        /// selections.
        /// </summary>
        private void UserControl_Loaded( object sender, RoutedEventArgs e ){
            if ( aXMDPatientNew != null ) return;
            cbXReadPrvg.SelectedIndex = 2;
            cbXWritePrvg.SelectedIndex = 4;
            cbXCurrent.SelectedIndex = 1;
            cbXStatus.SelectedIndex = 2;
        }
        # endregion

        # region [Display]
        /// <summary>
        /// The reference is stored even when null. Null leaves the controls as they are, so the
        /// next SaveData creates a new record from what is still shown.
        /// </summary>
        public void ShowData( CoreVM.XMDPatientNew a ){
            aXMDPatientNew = a;
            if ( a == null ) return;

            tbIDX.Text = aXMDPatientNew.IDX.ToString();
            tbXParent_IDX.Text = aXMDPatientNew.XParent_IDX.ToString();
            // The dates are shown as DateTime.ToString text and read back in SaveData through
            // WHelper.GetDateTime.
            dpXCreateTime.Text = aXMDPatientNew.XCreateTime.ToString();
            dpXTime.Text = aXMDPatientNew.XTime.ToString();
            cbXReadPrvg.SelectedIndex = aXMDPatientNew.XReadPrvg;
            cbXWritePrvg.SelectedIndex = aXMDPatientNew.XWritePrvg;
            cbXCurrent.SelectedIndex = aXMDPatientNew.XCurrent;
            cbXStatus.SelectedIndex = aXMDPatientNew.XStatus;

            tbUserIDX.Text = aXMDPatientNew.UserIDX.ToString();
            tbID.Text = aXMDPatientNew.ID.ToString();
            tbPCase.Text = aXMDPatientNew.PCase;
            tbPictureFile.Text = aXMDPatientNew.PictureFile;
            tbFirstName.Text = aXMDPatientNew.FirstName;
            tbMiddleName.Text = aXMDPatientNew.MiddleName;
            tbLastName.Text = aXMDPatientNew.LastName;
            tbFullName.Text = aXMDPatientNew.FullName;
            tbSex.Text = aXMDPatientNew.Sex;
            tbBirthDate.Text = aXMDPatientNew.BirthDate;
            tbAge.Text = aXMDPatientNew.Age.ToString();
            tbAddress.Text = aXMDPatientNew.Address;
            tbCity.Text = aXMDPatientNew.City;
            tbState.Text = aXMDPatientNew.State;
            tbZip.Text = aXMDPatientNew.Zip;
            tbPhone.Text = aXMDPatientNew.Phone;
            tbWorkPhone.Text = aXMDPatientNew.WorkPhone;
            tbEMail.Text = aXMDPatientNew.EMail;
            tbNote.Text = aXMDPatientNew.Note;
            tbEffectiveBegin.Text = aXMDPatientNew.EffectiveBegin.ToString();
            tbEffectiveEnd.Text = aXMDPatientNew.EffectiveEnd.ToString();
        }
        /// <summary>
        /// Returns false and changes nothing when the UserIDX box is empty or only spaces.
        /// Otherwise it writes every control into the held record and returns true.
        /// </summary>
        public bool SaveData(){
            if ( string.IsNullOrEmpty( tbUserIDX.Text.Trim() ) ){
                return false;
            }
            // An existing record is copied before it is updated in place, so any other holder of
            // the same object sees the new values.
            if ( aXMDPatientNew == null )
                aXMDPatientNew = new CoreVM.XMDPatientNew( );
            else
                aXMDPatientNewCopy = CoreVM.XMDPatientNew.Copy(aXMDPatientNew, false, true);
            // A blank or non-numeric IDX or Parent IDX is read as -1 (not yet stored, no parent),
            // and Age as 0.
            aXMDPatientNew.IDX = WHelper.IsInt32(tbIDX.Text) ? WHelper.GetInt32(tbIDX.Text) : -1;
            aXMDPatientNew.XParent_IDX = WHelper.IsInt32(tbXParent_IDX.Text) ? WHelper.GetInt32(tbXParent_IDX.Text) : -1;
            aXMDPatientNew.XCreateTime = WHelper.GetDateTime(dpXCreateTime.Text);
            aXMDPatientNew.XTime = WHelper.GetDateTime(dpXTime.Text);
            aXMDPatientNew.XReadPrvg = cbXReadPrvg.SelectedIndex;
            aXMDPatientNew.XWritePrvg = cbXWritePrvg.SelectedIndex;
            aXMDPatientNew.XCurrent = cbXCurrent.SelectedIndex;
            aXMDPatientNew.XStatus = cbXStatus.SelectedIndex;
            // Unlike IDX, the UserIDX, ID and Age fields are read with GetInt32 without an IsInt32
            // check.
            aXMDPatientNew.UserIDX = WHelper.GetInt32(tbUserIDX.Text);
            aXMDPatientNew.ID = WHelper.GetInt32(tbID.Text);
            aXMDPatientNew.PCase = tbPCase.Text;
            aXMDPatientNew.PictureFile = tbPictureFile.Text;
            aXMDPatientNew.FirstName = tbFirstName.Text;
            aXMDPatientNew.MiddleName = tbMiddleName.Text;
            aXMDPatientNew.LastName = tbLastName.Text;
            // FullName is cleared, then rebuilt by GetFullName. Text typed into tbFullName is
            // never read back.
            aXMDPatientNew.FullName = "";
            aXMDPatientNew.FullName = aXMDPatientNew.GetFullName();
            aXMDPatientNew.Sex = tbSex.Text;
            aXMDPatientNew.BirthDate = tbBirthDate.Text;
            aXMDPatientNew.Age = WHelper.GetInt32(tbAge.Text);
            aXMDPatientNew.Address = tbAddress.Text;
            aXMDPatientNew.City = tbCity.Text;
            aXMDPatientNew.State = tbState.Text;
            aXMDPatientNew.Zip = tbZip.Text;
            aXMDPatientNew.Phone = tbPhone.Text;
            aXMDPatientNew.WorkPhone = tbWorkPhone.Text;
            aXMDPatientNew.EMail = tbEMail.Text;
            aXMDPatientNew.Note = tbNote.Text;
            aXMDPatientNew.EffectiveBegin = WHelper.GetDateTime(tbEffectiveBegin.Text);
            aXMDPatientNew.EffectiveEnd = WHelper.GetDateTime(tbEffectiveEnd.Text);
            return true;
        }
        #endregion

        # region [Button Control] 
        private void btnOper_Click( object sender, RoutedEventArgs e ){
            var b = sender as Button;
            if ( b == null ) return;
            var n = b.Name;
            // The action is picked by the clicked button's Name. Any other name does nothing.
            switch ( n ){
                case "NewX":
                    // The result is ignored and nothing is stored. Current edits go into the old
                    // object, then a fresh record replaces it and the form shows that record's
                    // defaults.
                    SaveData();
                    aXMDPatientNew = new CoreVM.XMDPatientNew();
                    ShowData( aXMDPatientNew );
                    break;
                case "AddX":
                    // Add, Update and Delete stop here when SaveData returns false, i.e. the
                    // UserIDX box is empty.
                    if ( !SaveData() ) break;
                    AddXMDPatientNew( aXMDPatientNew );
                    break;
                case "UpdateX":
                    if ( !SaveData() ) break;
                    EditXMDPatientNew( aXMDPatientNew );
                    break;
                case "DeleteX":
                    if ( !SaveData() ) break;
                    DeleteXMDPatientNew( aXMDPatientNew );
                    break;
            }
        }

        /// <summary>
        /// Rejects a UserIDX of 0 or less. IDX is forced to -1 and ResetIdx is called before Save,
        /// so a record shown with IDX 12 is saved as a new entry, not over record 12.
        /// </summary>
        public void AddXMDPatientNew( XMDPatientNew a){
            if ( a == null ) return;
            if ( a.UserIDX <= 0){
                MessageBox.Show("XMDPatientNew requires to have UserIDX!\r\nThis can not be <= 0!", "ERROR", MessageBoxButton.OK );
                return;
            }

            a.IDX = -1;
            CoreVM.XMDPatientNew.ResetIdx( a );
            BPXMDPatientNewMgr.Save( a );
            pShowCB?.Invoke( a, 0 );
        }
        /// <summary>
        /// Same UserIDX rule as Add, but the IDX from the form is kept. Save therefore receives the
        /// shown record's index.
        /// </summary>
        public void EditXMDPatientNew( XMDPatientNew a){
            if ( a == null ) return;
            if ( a.UserIDX <= 0){
                MessageBox.Show("XMDPatientNew requires to have UserIDX!\r\nThis can not be <= 0>!", "ERROR", MessageBoxButton.OK );
                return;
            }

            BPXMDPatientNewMgr.Save( a );
            pShowCB?.Invoke( a, 1 );
        }
        /// <summary>
        /// Because DeleteX runs SaveData first, the IDX checked is the one in tbIDX. A blank box
        /// reads as -1 and triggers the error message.
        /// </summary>
        public void DeleteXMDPatientNew( XMDPatientNew a){
            if ( a == null ) return;
            if ( a.IDX < 0 ){
                MessageBox.Show( "This XMDPatientNew cannot be deleted: IDX = " + a.IDX, "ERROR", MessageBoxButton.OK );
                return;
            }
            // Delete is called, and pShowCB gets code 2, only after the user answers Yes.
            if ( MessageBox.Show("Are you sure of deleting XMDPatientNew: "+a.IDX+": userIdx:"+a.UserIDX, "Confirmation", 
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes ) {
                BPXMDPatientNewMgr.Delete( a.IDX, true );
                pShowCB?.Invoke( a, 2 );
            }
        }
        #endregion

        private void Window_Closing( object sender, System.ComponentModel.CancelEventArgs e ){
        }
    }
}
