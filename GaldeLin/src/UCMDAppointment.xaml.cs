/*
 * Edits and checks in one appointment held in aXMDAppointment. ShowData copies its fields into
 * text boxes, and SaveData writes them back into the same object, keeping a prior copy, then
 * notifies the host through pShowCB. Each button first runs SaveData and then passes the object to
 * the add, edit or delete helper. Those helpers store it through BPXMDAppointmentMgr and call
 * pShowCB with 0, 1 or 2. iMode decides whether the edit buttons or the check-in group is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    public partial class UCMDAppointment : UserControl
    {
        public string ServiceError = "";
        public WHelper.CBHandler2 pShowCB = null;
        public XMDAppointment aXMDAppointment;
        /// <summary>
        /// Holds the appointment as it stood before SaveData overwrote it from the form, and is set
        /// only when an object already existed.
        /// </summary>
        public XMDAppointment aXMDAppointmentCopy = null;
        public int iMode = 0; // 0: edit; 1: checkin; 2: other

        public UCMDAppointment()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The status list is filled on first load so the numeric status can be shown by its
            // display name.
            if (UILibraryWPF.GConstants.aXStatusList == null)
                UILibraryWPF.GConstants.SetXStatusList();
            if (aXMDAppointment != null)
                tbXStatus.Text = UILibraryWPF.GConstants.GetXStatusName(aXMDAppointment.XStatus);
            ShowMode();
        }

        public void SetMode(int _mode)
        {
            iMode = _mode;
            ShowMode();
        }
        /// <summary>
        /// Mode 0 shows the edit buttons, mode 1 shows the check-in group, and any other value
        /// hides both.
        /// </summary>
        public void ShowMode()
        {
            if (iMode == 0)
            {
                gEditButtions.Visibility = Visibility.Visible;
                gCheckIn.Visibility = Visibility.Hidden;
            }
            else if (iMode == 1)
            {
                gEditButtions.Visibility = Visibility.Hidden;
                gCheckIn.Visibility = Visibility.Visible;
            }
            else
            {
                gEditButtions.Visibility = Visibility.Hidden;
                gCheckIn.Visibility = Visibility.Hidden;
            }
        }


        public void ShowData(XMDAppointment a) 
        {
            aXMDAppointment = a;
            // A null appointment is stored and nothing else happens, so the boxes keep their
            // previous values.
            if (a == null)
                return;
            dpXCreateTime.Text = aXMDAppointment.XCreateTime.ToString();
            dpXTime.Text = aXMDAppointment.XTime.ToString();
            tbXStatus.Text = UILibraryWPF.GConstants.GetXStatusName(aXMDAppointment.XStatus);
            tbProviderIDX.Text = aXMDAppointment.ProviderIDX.ToString();
            tbProviderName.Text = aXMDAppointment.ProviderName;
            tbPatientIDX.Text = aXMDAppointment.PatientIDX.ToString();
            tbPatientName.Text = aXMDAppointment.PatientName;
            tbSchType.Text = aXMDAppointment.SchType;
            tbLocation.Text = aXMDAppointment.Location;
            tbSchDate.Text = aXMDAppointment.SchDate;
            tbSchTime.Text = aXMDAppointment.SchTime;
            tbSchLength.Text = aXMDAppointment.SchLength.ToString();
            tbNote.Text = aXMDAppointment.Note;
            tbReason.Text = aXMDAppointment.Reason;
            // Address, city, state and zip come from the location found by LocationIDX, not from
            // the appointment. When no location is found, these four boxes keep what they showed
            // before.
            XLocation aLoc = BPXLocationMgr.Find(aXMDAppointment.LocationIDX);
            if (aLoc != null)
            {
                tbAddress.Text = aLoc.Address;
                tbCity.Text = aLoc.City;
                tbState.Text = aLoc.State;
                tbZip.Text = aLoc.Zip;
            }
        }

        public bool SaveData()
        {
            // checks data
            if (string.IsNullOrEmpty(tbProviderIDX.Text.Trim()))
            {
                return false;
            }

            // This point is reached only when a provider index was typed. A missing object is
            // created fresh; otherwise the current one is copied into aXMDAppointmentCopy first,
            // because the lines below overwrite it in place.
            if (aXMDAppointment == null)
                aXMDAppointment =  new XMDAppointment();
            else
                aXMDAppointmentCopy = XMDAppointment.Copy(aXMDAppointment, false, true);

            // The status box holds a display name, which GetXStatus turns back into the number
            // kept on the object.
            aXMDAppointment.XCreateTime = WHelper.GetDateTime(dpXCreateTime.Text);
            aXMDAppointment.XTime = WHelper.GetDateTime(dpXTime.Text);
            aXMDAppointment.XStatus = UILibraryWPF.GConstants.GetXStatus(tbXStatus.Text);

            aXMDAppointment.ProviderIDX = WHelper.GetInt32(tbProviderIDX.Text);
            aXMDAppointment.ProviderName = tbProviderName.Text;
            aXMDAppointment.PatientIDX = WHelper.GetInt32(tbPatientIDX.Text);
            aXMDAppointment.PatientName = tbPatientName.Text;
            aXMDAppointment.SchType = tbSchType.Text;
            aXMDAppointment.Location = tbLocation.Text;
            aXMDAppointment.SchDate = tbSchDate.Text;
            aXMDAppointment.SchTime = tbSchTime.Text;
            aXMDAppointment.SchLength = WHelper.GetInt32(tbSchLength.Text);
            aXMDAppointment.Note = tbNote.Text;
            aXMDAppointment.Reason = tbReason.Text;

            // The host gets code 1, the same code EditXMDAppointment sends. SaveData itself never
            // writes through BPXMDAppointmentMgr.
            if (pShowCB != null)
                pShowCB(aXMDAppointment, 1);

            return true;
        }

        #region buttons show
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aBtn = sender as Button;
            if (aBtn == null)
                return;
            string sName = aBtn.Name;
            switch (sName)
            {
                case "NewX":
                    // Each action saves the form first so the helper works on what was typed. With
                    // a blank provider box, SaveData changes nothing and the helper gets the
                    // object as it was.
                    SaveData();
                    // New saves the current form, then swaps in an empty appointment and shows it.
                    aXMDAppointment = new XMDAppointment();
                    ShowData(aXMDAppointment);
                    break;
                case "AddX":
                    SaveData();
                    AddXMDAppointment(aXMDAppointment);
                    break;
                case "UpdateX":
                    SaveData();
                    EditXMDAppointment(aXMDAppointment);
                    break;
                case "DeleteX":
                    SaveData();
                    DeleteXMDAppointment(aXMDAppointment);
                    break;
                case "CheckIn":
                case "CheckInX":
                    // Check-in needs a patient index above zero. It puts the checked-in status
                    // name and the current time into the boxes, then SaveData copies both into the
                    // object.
                    if (aXMDAppointment !=null && aXMDAppointment.PatientIDX > 0)
                    {
                        string sMsg = "Checked-In for appointment " + "\r\n\r\n" +
                            "Patient: " + aXMDAppointment.PatientName +
                            " with " + aXMDAppointment.ProviderName + "\r\n" +
                            " on " + aXMDAppointment.SchDate + " " + aXMDAppointment.SchTime +
                            " for " + aXMDAppointment.SchLength.ToString() + " minutes";
                        MessageBox.Show(sMsg, 
                            "Check-In", MessageBoxButton.OK, MessageBoxImage.Warning);
                        tbXStatus.Text = UILibraryWPF.GConstants.GetXStatusName((int)EnumXStatus.CheckedIn);
                        dpXTime.Text = DateTime.Now.ToString();
                        SaveData();
                    }
                    break;
            }
        }
        #endregion

        #region functions

        public void AddXMDAppointment(XMDAppointment a) 
        {
            if (a == null)
                return;
            // A provider index of zero or below is refused with a message, and nothing is saved.
            if (a.ProviderIDX <= 0)
            {
                MessageBox.Show("XMDAppointment requires to have ProviderIDX!\r\n" + 
                    "This can not be <= 0!", "ERROR", MessageBoxButton.OK);
                return;
            }
            // The index is set to -1 and passed through XMDAppointment.ResetIdx before saving, so
            // the object does not keep the index it was shown with. The host then gets code 0.
            a.IDX = -1;
            XMDAppointment.ResetIdx(a);
            BPXMDAppointmentMgr.Save(a);
            if (pShowCB != null)
                pShowCB(a, 0);
        }

        public void EditXMDAppointment(XMDAppointment a) 
        {
            if (a == null)
                return;
            if (a.ProviderIDX <= 0)
            {
                MessageBox.Show("XMDAppointment requires to have ProviderIDX!\r\n" +
                    "This can not be <= 0>!", "ERROR", MessageBoxButton.OK);
                return;
            }
            BPXMDAppointmentMgr.Save(a);
            if (pShowCB != null)
                pShowCB(a, 1);
        }

        public void DeleteXMDAppointment(XMDAppointment a) 
        {
            if (a == null)
                return;
            // A negative index is refused. Otherwise the record is deleted by index only after the
            // user answers Yes, and the host then gets code 2.
            if (a.IDX < 0)
            {
                MessageBox.Show("This XMDAppointment cannot be deleted: IDX = " + a.IDX.ToString(), "ERROR", MessageBoxButton.OK);
                return;
            }
            if (MessageBox.Show("Are you sure of deleting XMDAppointment: " +
                a.IDX.ToString() + ": userIdx:" + a.ProviderIDX.ToString(),
                "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                BPXMDAppointmentMgr.Delete(a.IDX,true);
                if (pShowCB != null)
                    pShowCB(a, 2);
            }
        }
        #endregion

        #region for ProviderSelect
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion

    }
}
