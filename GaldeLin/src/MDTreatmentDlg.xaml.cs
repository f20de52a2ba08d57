using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDTreatmentDlg.xaml
    /// </summary>
    public partial class MDTreatmentDlg : Window
    {
        public XMDPatient aXMDPatient = null;
        public XMDCure aXMDCure = null;
        public XMDCure aXMDCureCopy = null;

        public bool fRtn = false;

        /// <summary>
        /// Constructor for the dialog box.
        /// </summary>
        public MDTreatmentDlg()
        {
            WHelper.XSupport_LogInfo("MDTreatmentDlg", "Starting");
            InitializeComponent();
        }

        /// <summary>
        /// Handler for the Loaded event, called when the window is loaded.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data associated with the Loaded event.</param>
        private void MDTreatmentDlg_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
        }

        /// <summary>
        /// Sets the static text content based on predefined resource strings.
        /// </summary>
        void ShowStaticTextStr()
        {
            // The record-number label is the patient text followed by the IDX text.
            labPatientMRN.Content = RS_ChineseMDS.RS_Patient + RS_ChineseMDS.RS_IDX;            
            labPatientName.Content = RS_ChineseMDS.RS_Patient;
            labProviderName.Content = RS_ChineseMDS.RS_Doctor;
        }

        #region MDCure
        /// <summary>
        /// Saves the cure information.
        /// </summary>
        /// <param name="a">The cure information to be saved.</param>
        public void SaveMDCure(XMDCure a)
        {
            BPXMDCureMgr.Save(a);
        }

        /// <summary>
        /// Assigns the specified cure information to the current instance and updates the UI.
        /// </summary>
        /// <param name="_cure">The cure information to be assigned.</param>
        public void SetObject(XMDCure _cure)
        {
            // _cure must not be null, because ShowPatientCureUI reads its ID and Doctor_IDX.
            aXMDCure = _cure;
            ShowPatientCureUI(aXMDCure);
        }

        /// <summary>
        /// Displays the patient cure information in the UI.
        /// </summary>
        /// <param name="aCure">The cure information.</param>
        public void ShowPatientCureUI(XMDCure aCure)
        {
            XMDPatient p = BPXMDPatientMgr.FindByID(aCure.ID);
            if (p != null)
            {
                tbPatientName.Text = p.Name;
                tbPatientMRN.Text = p.ID.ToString();
            }
            else
            {
                // Clear both fields when no patient matches, so values from an earlier record do
                // not remain.
                tbPatientName.Text = "";
                tbPatientMRN.Text = "";
            }
            tbProviderName.Text = BPXMDDoctorMgr.GetDoctorName(aCure.Doctor_IDX);
            ucMDCure.editMode = true;
            ucMDCure.ShowPatientCureUI(aCure);
        }

        /// <summary>
        /// Handles the Click event for buttons in the treatment dialog.
        /// </summary>
        /// <param name="sender">The object that triggered the event (button).</param>
        /// <param name="e">The event data associated with the Click event.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button ab = (Button)sender;
            if (ab == null)
                return;
            if (ab == btnCopy)
            {
                // Copies aXMDCure as last set by SetObject, Paste or Save; it does not read back
                // from ucMDCure.
                aXMDCureCopy = XMDCure.Copy(aXMDCure, false, false);
            }
            if (ab == btnPaste)
            {
                // Paste before any Copy does nothing.
                if (aXMDCureCopy != null)
                {
                    // Pastes a fresh copy each time, so the stored copy stays untouched and can be
                    // pasted again as another new visit.
                    aXMDCure = XMDCure.Copy(aXMDCureCopy, false, false);
                    aXMDCure.VisitDate = DateTime.Now;
                    ShowPatientCureUI(aXMDCure);
                }
            }
            else if (ab == btnSave)
            {
                // The caller reads fRtn after Close to learn whether the visit was saved.
                fRtn = true;

                // The record saved is the one rebuilt from the editor, replacing aXMDCure.
                aXMDCure = ucMDCure.SaveFromUI();

                SaveMDCure(aXMDCure);
                ShowPatientCureUI(aXMDCure);

                this.Close();
            }
            else if (ab == btnExit)
            {
                fRtn = false;
                this.Close();
            }
        }

        #endregion

    }
}
