/*
 * Browses visit (cure) records in a WPF window. A filter box drives a fetch through MDCureDataMgr
 * into a grid, and the chosen visit and its patient are shown in form boxes. On load the list is
 * fetched and the first match fills the form through ShowMDCureUI, which looks up the patient
 * first and then writes the visit fields. Grid selection or the Prev and Next buttons show other
 * rows. New, Edit and Delete read the whole form back through SaveFromUI, call BPXMDCureMgr, then
 * refetch the list; a second panel sends a command and rule network path through
 * MainWindow.tp.SendTcpOExpertMessage and shows the reply through the static ctrl set on load.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    /// <summary>
    /// MDEncounterPage.xaml 的交互逻辑
    /// </summary>
    public partial class MDEncounterPage : Window
    {
        public int iRtn;
        public string sRtnStr;
        public string ServiceError = "";
        public ObservableCollection<XMDCure> aXMDCureList = null;
        public XMDPatient aXMDPatient = null;
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Set to the window on each Loaded; the static SetResult callback writes through it, so it
        /// refers to the last window that loaded.
        /// </summary>
        public static MDEncounterPage ctrl = null;

        /// <summary>
        /// Patient ID whose record fills the patient boxes, -1 when none; ShowMDCureUI compares
        /// against it to avoid refetching the same patient.
        /// </summary>
        int iPatientID = -1;
        private int nCureCount = 0;
        /// <summary>
        /// Kept after the first click so that later clicks on the filter label reuse one CureFilter
        /// window.
        /// </summary>
        public CureFilter wCureFilter = null;
        public MDEncounterPage()
        {
            WHelper.XSupport_LogInfo("MDCheckInPage", "Starting");
            // InitializeComponent must run first, because ShowStaticTextStr writes into named
            // controls and grid columns that exist only after it.
            InitializeComponent();
            ShowStaticTextStr();
        }
        public void SetActionTextAction()
        {
            // Clicking the drug box routes its left mouse up to the main window's ActionTextAction
            // handler.
            tbDrug.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
        }
        private void MDEncounterPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The full cure list is loaded through MDCureDataMgr before the first filtered fetch,
            // and ctrl is set last, once the list and the drug box handler are in place.
            MDCureDataMgr.GetAllCure();
            FetchCureList();
            SetActionTextAction(); 
            ctrl = this;    
        }
        private void FetchCureList()
        {
            // Passes -1 for both the start ID and the current position, with the trimmed filter
            // text; every button that changes data calls this afterwards, so the grid and form
            // reset to the first match.
            XMDCure_GetByFilter(-1, tbFilter.Text.Trim(), -1);
        }
        public void XMDCure_GetByFilter(int iBegID, string sFilter, int iCurrent)
        {
            // The wait cursor stays up across the fetch, the grid rebind and the form refresh, and
            // is set back to the arrow at the end.
            this.Cursor = Cursors.Wait;
            aXMDCureList = MDCureDataMgr.GetCureByFilter(iBegID, sFilter, iCurrent);
            ShowXMDCureList(lvCureList);
            nCureCount = aXMDCureList.Count;
            ToolTipService.SetToolTip(tbFilter, "Total Cure: " + nCureCount.ToString());
            // The first visit is shown, but no grid row is selected, so SelectedIndex stays -1.
            // With no visits the form is cleared.
            if (nCureCount > 0) ShowMDCureUI(aXMDCureList[0]);
            else ShowMDCureUI(null);
            this.Cursor = Cursors.Arrow;
        }

        public void XMDCure_GetPatientDB(int iID)
        {

            // The patient lookup uses the visit's ID field, so a visit's ID is its patient's ID;
            // if FindByID returns null, DisplayXMDCure clears the patient boxes.
            aXMDPatient = BPXMDPatientMgr.FindByID(iID);
            DisplayXMDCure();
        }

        private void ShowXMDCureList(DataGrid dg)
        {
            // Columns are defined in the window, so auto generation is turned off before binding.
            if (dg.AutoGenerateColumns) dg.AutoGenerateColumns = false;
            dg.SelectedItem = null;
            // ItemsSource is cleared and reassigned so the grid rebinds to the new collection, and
            // the selection is cleared on both sides, which leaves SelectedIndex at -1.
            dg.ItemsSource = null;
            // With no row selected Prev has nowhere to go; Next is enabled only with two or more
            // rows, e.g. three rows enable Next and its first click selects row 0.
            btnPrev.IsEnabled = false;
            if (aXMDCureList.Count > 1) btnNext.IsEnabled = true;
            else btnNext.IsEnabled = false;
            dg.ItemsSource = aXMDCureList;
            dg.SelectedItem = null;

        }
        private void ShowMDCureUI(XMDCure aCure)
        {
            // A null visit clears the patient boxes and resets iPatientID to -1, so the next visit
            // refetches its patient; aXMDPatient itself keeps its old value.
            if (aCure == null)
            {
                tbIDX.Text = "";
                tbID.Text = "";
                tbCase.Text = "";
                tbName.Text = "";
                tbSex.Text = "";
                tbBirthDay.Text = "";
                tbAge.Text = "";
                tbAddress.Text = "";
                tbPhone.Text = "";
                tbNote.Text = "";
                iPatientID = -1;
                ShowPatientCureUI(null);
            }
            else
            {
                // The patient is refetched only when the visit's ID differs from the one shown, so
                // stepping through visits with IDs 5, 5, 7 reads patients twice, not three times.
                if (!(iPatientID == aCure.ID))
                {
                    XMDCure_GetPatientDB(aCure.ID);
                    iPatientID = aCure.ID;
                }
                // The visit boxes are filled after the patient lookup because ShowPatientCureUI
                // takes the patient name from aXMDPatient.
                ShowPatientCureUI(aCure);

            }
        }

        private void DisplayXMDCure()
        {
            if (aXMDPatient != null)
            {
                tbPatient.Text = aXMDPatient.Name;
                tbIDX.Text = aXMDPatient.IDX.ToString();
                // An ID or age of 0 is shown as a blank box, not as 0.
                if (aXMDPatient.ID != 0) tbID.Text = aXMDPatient.ID.ToString();
                else tbID.Text = "";
                tbCase.Text = aXMDPatient.PCase;
                tbName.Text = aXMDPatient.Name;
                tbSex.Text = aXMDPatient.Sex;
                tbBirthDay.Text = aXMDPatient.BirthDay;
                if (aXMDPatient.Age != 0) tbAge.Text = aXMDPatient.Age.ToString();
                else tbAge.Text = "";
                tbAddress.Text = aXMDPatient.Address;
                tbPhone.Text = aXMDPatient.Phone;
                tbNote.Text = aXMDPatient.Note;
            }
            else
            {
                tbPatient.Text = "";
                tbIDX.Text = "";
                tbID.Text = "";
                tbCase.Text = "";
                tbName.Text = "";
                tbSex.Text = "";
                tbBirthDay.Text = "";
                tbAge.Text = "";
                tbAddress.Text = "";
                tbPhone.Text = "";
                tbNote.Text = "";
            }

        }


        private void ShowPatientCureUI(XMDCure aCure)
        {
            if (aCure == null)
            {
                tbIDXCure.Text = "";
                tbPatient.Text = "";
                tbIDCure.Text = "";
                tbVisitDate.Text = "";
                tbSeq.Text = "";
                tbMainApply.Text = "";
                tbHistory.Text = "";
                tbPhysicalExam.Text = "";
                tbTongue.Text = "";
                tbPulse.Text = "";
                tbAllergy.Text = "";
                tbChemCheck.Text = "";
                tbSymptom.Text = "";
                tbCurePlan.Text = "";
                tbCurrentHandle.Text = "";
                tbChineseMDDiag.Text = "";
                tbWesternMDDiag.Text = "";
                tbCureMethod.Text = "";
                tbDrug.Text = "";
                tbFuture.Text = "";
                tbNoteCure.Text = "";
                tbDoctor_IDX.Text = "";
                
            }
            else
            { 
                tbIDXCure.Text = aCure.IDX.ToString();
                if (aXMDPatient != null) tbPatient.Text = aXMDPatient.Name;
                else tbPatient.Text = "";
                if (aCure.ID != 0) tbIDCure.Text = aCure.ID.ToString();
                else tbIDCure.Text = "";
                tbVisitDate.Text = aCure.VisitDate.ToString();
                // A Seq of 0, like a visit ID of 0, is shown as blank.
                if (aCure.Seq != 0) tbSeq.Text = aCure.Seq.ToString();
                else tbSeq.Text = "";
                tbMainApply.Text = aCure.MainApply;
                tbHistory.Text = aCure.History;
                tbPhysicalExam.Text = aCure.PhysicalExam;
                tbTongue.Text = aCure.Tongue;
                tbPulse.Text = aCure.Pulse;
                tbAllergy.Text = aCure.Allergy;
                tbChemCheck.Text = aCure.ChemCheck;
                tbSymptom.Text = aCure.Symptom;
                tbCurePlan.Text = aCure.CurePlan;
                tbCurrentHandle.Text = aCure.CurrentHandle;
                tbChineseMDDiag.Text = aCure.ChineseMDDiag;
                tbWesternMDDiag.Text = aCure.WesternMDDiag;
                tbCureMethod.Text = aCure.CureMethod;
                tbDrug.Text = aCure.Drug;
                tbFuture.Text = aCure.Future;
                tbNoteCure.Text = aCure.Note;
                // The doctor box holds a name, not the index: 0 shows blank and an index with no
                // doctor shows an empty string; SaveFromUI maps the name back through
                // GetDoctorIDX.
                if (aCure.Doctor_IDX != 0) tbDoctor_IDX.Text = GetDoctorName(aCure.Doctor_IDX);
                else tbDoctor_IDX.Text = "";
            }
        }

        /// <summary>
        /// The whole form is read back on every save and delete. A blank IDX box (no visit shown
        /// yet) reads as 0, as do blank or bad ID and Seq boxes; a blank or bad visit date reads
        /// as no date.
        /// </summary>
        public XMDCure SaveFromUI()
        {
            XMDCure aCure = new XMDCure();
            aCure.IDX = WHelper.GetInt32(tbIDXCure.Text);
            // An empty box becomes 0, which mirrors how the display shows 0 as blank.
            aCure.ID = WHelper.GetInt32(tbIDCure.Text);
            // The date box is filled with VisitDate.ToString() and read back in the same current
            // culture.
            aCure.VisitDate = WHelper.GetDateTime(tbVisitDate.Text);
            aCure.Seq = WHelper.GetInt32(tbSeq.Text);
            aCure.MainApply = tbMainApply.Text;
            aCure.History = tbHistory.Text;
            aCure.PhysicalExam = tbPhysicalExam.Text;
            aCure.Tongue = tbTongue.Text;
            aCure.Pulse = tbPulse.Text;
            aCure.Allergy = tbAllergy.Text;
            aCure.ChemCheck = tbChemCheck.Text;
            aCure.Symptom = tbSymptom.Text;
            aCure.CurePlan = tbCurePlan.Text;
            aCure.CurrentHandle = tbCurrentHandle.Text;
            aCure.ChineseMDDiag = tbChineseMDDiag.Text;
            aCure.WesternMDDiag = tbWesternMDDiag.Text;
            aCure.CureMethod = tbCureMethod.Text;
            aCure.Drug = tbDrug.Text;
            aCure.Future = tbFuture.Text;
            aCure.Note = tbNoteCure.Text;
            aCure.Doctor_IDX = GetDoctorIDX(tbDoctor_IDX.Text);
            return aCure;
        }

        public string GetDoctorName(int idx)
        {
            // Looks the doctor up by index; an unknown index gives an empty name.
            XMDDoctor dr = BPXMDDoctorMgr.Find(idx);
            if (dr != null) return dr.Name;
            else return "";
        }
        /// <summary>
        /// Reverse of GetDoctorName: a name with no matching doctor gives -1, not the 0 that
        /// ShowPatientCureUI shows as blank.
        /// </summary>
        public int GetDoctorIDX(string name)
        {
            XMDDoctor dr = BPXMDDoctorMgr.Find(name);
            if (dr != null) return dr.IDX;
            else return -1;
        }
        private void SaveMDCureUI(int iopt)
        {
            XMDCure aCure = SaveFromUI();
            // iopt 1 (New) forces IDX to 0; any other value (Edit) keeps the IDX shown in the
            // form.
            if (iopt == 1)
            {
                aCure.IDX = 0;
            }
            else
            {
                // Here int.Parse is used instead of WHelper.GetInt32, so a non-blank box must hold
                // a whole number; a blank box gives 0.
                if (tbIDXCure.Text != "") aCure.IDX = int.Parse(tbIDXCure.Text.Trim());
                else aCure.IDX = 0;             
            }
            // A result above 0 counts as success; the message shows the IDX that was sent, which
            // is 0 for a new visit.
            if (BPXMDCureMgr.Save(aCure) > 0)
            {
                MessageBox.Show("Successfully saved the Cure: " + aCure.IDX.ToString());
            }
            else
            {
                MessageBox.Show("Save Cure failed: " + aCure.IDX.ToString());
            }
        }
        private void lvCureList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while MainWindow.tp.iSelectAble is 0, and when the selection is cleared, as
            // ShowXMDCureList does on each rebind.
            if (MainWindow.tp.iSelectAble == 0 || lvCureList.SelectedItem == null) return;
            XMDCure aCure = lvCureList.SelectedItem as XMDCure;
            ShowMDCureUI(aCure);

        }
        /// <summary>
        /// Linear search of the loaded list; returns the first visit with that IDX, or null when
        /// none matches.
        /// </summary>
        private XMDCure oFindXMDCureByIDX(int iIDX)
        {
            foreach (XMDCure aCure in aXMDCureList )
            {
                if (aCure.IDX == iIDX) return aCure;
            }
            return null;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The deleted row is the one whose IDX is in the form, not the grid selection; the
            // list is refetched afterwards.
            XMDCure aCure = SaveFromUI();
            if (BPXMDCureMgr.Delete(aCure.IDX, true)) MessageBox.Show("Cure: " + aCure.IDX.ToString() + ": " + aCure.GetName() + "\r\n Succesfully Deleted");
            else MessageBox.Show("Cure: " + aCure.IDX.ToString() + ": " + aCure.GetName() + "\r\n Deletion Failed");
            FetchCureList();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Edit (iopt 0) saves under the shown IDX; the list is then refetched, which shows the
            // first match again.
            SaveMDCureUI(0);
            FetchCureList();
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // New (iopt 1) saves the form with IDX 0, then refetches the list.
            SaveMDCureUI(1);
            FetchCureList();
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            FetchCureList();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Next stops at the last row, and from -1 after a rebind its first click selects row
            // 0. Both buttons are recomputed from the new index, e.g. with 3 rows reaching index 2
            // disables Next and enables Prev.
            if (lvCureList.SelectedIndex < aXMDCureList.Count - 1)
            {
                lvCureList.SelectedIndex += 1;
                if (lvCureList.SelectedIndex == (aXMDCureList.Count - 1)) btnNext.IsEnabled = false;
                else btnNext.IsEnabled = true;
                if (lvCureList.SelectedIndex > 0) btnPrev.IsEnabled = true;
                else btnPrev.IsEnabled = false;
                // ScrollIntoView is given Columns[0], so the grid needs at least one column.
                lvCureList.ScrollIntoView(lvCureList.SelectedItem, lvCureList.Columns[0]);
            }
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Prev stops at row 0 and then disables itself; Next is re-enabled unless the new
            // index is the last row.
            if (lvCureList.SelectedIndex > 0)
            {
                lvCureList.SelectedIndex -= 1;
                if (lvCureList.SelectedIndex == 0) btnPrev.IsEnabled = false;
                else btnPrev.IsEnabled = true;
                if (lvCureList.SelectedIndex == aXMDCureList.Count - 1) btnNext.IsEnabled = false;
                else btnNext.IsEnabled = true;
                lvCureList.ScrollIntoView(lvCureList.SelectedItem, lvCureList.Columns[0]);
            }
        }


        private void ShowStaticTextStr()
        {
            // Labels and button captions come from RS_ChineseMDS, with a colon appended to field
            // labels; the header lines below need at least four grid columns.
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            labelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            labelPatient.Text = RS_ChineseMDS.RS_Patient + ":";
            labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":";
            labelCase.Text = RS_ChineseMDS.RS_Case + ":";
            labelAge.Text = RS_ChineseMDS.RS_Age + ":";
            labelIDX.Text = RS_ChineseMDS.RS_IDX + ":";
            labelAddress.Text = RS_ChineseMDS.RS_Address + ":";
            labelPhone.Text = RS_ChineseMDS.RS_Phone + ":";
            labelNote.Text = RS_ChineseMDS.RS_NoteX + ":";
            btnDOB.Content = "?";
            btnDelete.Content = RS_ChineseMDS.RS_Delete;
            btnEdit.Content = RS_ChineseMDS.RS_Edit;
            btnNew.Content = RS_ChineseMDS.RS_New;
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;
            labelGID.Text = RS_ChineseMDS.RS_GID;
            labelGIDX.Text = RS_ChineseMDS.RS_GID;
            labelDoctorX.Text = RS_ChineseMDS.RS_ChineseMD + ":";
            labelMDDiagX.Text = RS_ChineseMDS.RS_ChineseMDDiag + ":";
            labelCurHandleX.Text = RS_ChineseMDS.RS_CurrentHandle + ":";
            labelWestMDDiagX.Text = RS_ChineseMDS.RS_WesternMDDiag + ":";
            labelCurePlanX.Text = RS_ChineseMDS.RS_CurePlan + ":";
            labelCureMethodX.Text = RS_ChineseMDS.RS_CureMethod + ":";
            labelSymptomX.Text = RS_ChineseMDS.RS_Symptom + ":";
            labelFutureX.Text = RS_ChineseMDS.RS_Future + ":";
            labelAllergyX.Text = RS_ChineseMDS.RS_Allergy + ":";
            labelPulseX.Text = RS_ChineseMDS.RS_Pulse + ":";
            labelTongueX.Text = RS_ChineseMDS.RS_Tongue + ":";
            labelMainDespX.Text = RS_ChineseMDS.RS_MainDesp + ":";
            labelPDrugX.Text = RS_ChineseMDS.RS_PDrug + ":";
            labelSeqX.Text = RS_ChineseMDS.RS_Seq + ":";
            labelHistoryX.Text = RS_ChineseMDS.RS_PatHistory + ":";
            labelDateX.Text = RS_ChineseMDS.RS_Date + ":";
            labelChemCheckX.Text = RS_ChineseMDS.RS_ChemCheck + ":";
            labelIDXX.Text = RS_ChineseMDS.RS_IDX + ":";
            labelPhyExamX.Text = RS_ChineseMDS.RS_PhysicalExam + ":";     
            labelNoteX.Text = RS_ChineseMDS.RS_NoteX + ":";
            labelPatientX.Text = RS_ChineseMDS.RS_Patient + ":";
            lvCureList.Columns[0].Header = RS_ChineseMDS.RS_GID;
            lvCureList.Columns[1].Header = RS_ChineseMDS.RS_Date;
            lvCureList.Columns[2].Header = RS_ChineseMDS.RS_Seq;
            lvCureList.Columns[3].Header = RS_ChineseMDS.RS_PatHistory;
        }

        private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only the first click creates the CureFilter, bound to tbFilter and owned by this
            // window; later clicks only Activate it.
            if (wCureFilter == null)
            {
                wCureFilter = new CureFilter(tbFilter);
                wCureFilter.Owner = this;
                wCureFilter.Show();
            }
            else
            {
                wCureFilter.Activate();
            }
          
        }

        public string GetCmdStr(int idx)
        { 
            // Maps the command combo index 0 to 4 to a command word; any other index falls back to
            // Load.
            if(idx == 0 ) return "Load";
            else if (idx == 1 ) return "Run";
            else if (idx == 2 ) return "RunTests";
            else if (idx == 3 ) return "ShowLastResult";
            else if (idx == 4 ) return "ShowTestsResult";
            else return "Load";
        }
        public static void SetResult(string str)
        {           
            // Shows MainWindow.tp.sTcpResponse, not the str argument, and reaches the window
            // through ctrl, which Loaded must have set first.
            ctrl.tbExpertResult.Text = MainWindow.tp.sTcpResponse;
        }
        private void btnExpert_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == btnExpertRun)
            {
                // With no command picked, index 0, Load, is used.
                if (cbRunCmd.SelectedIndex < 0) cbRunCmd.SelectedIndex = 0;
                string cmd = GetCmdStr(cbRunCmd.SelectedIndex);
                string sRuleNetPath = tbRuleNet.Text.Trim();
                // The message is the command and the trimmed rule path joined by a bar, e.g. index
                // 2 with rules.json sends RunTests|rules.json; SetResult is passed as the reply
                // callback.
                MainWindow.tp.SendTcpOExpertMessage(cmd + "|" + sRuleNetPath, SetResult);
            }
            else if (btn == btnSelectRuleNet)
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                // Offers .json and .rn rule network files with an all-files fallback; cancelling
                // the dialog leaves the path box unchanged.
                dlg.Filter = ("Rule Network files(*.json; *.rn)|*.json;*.rn|All files(*.*)|*.*");
                if (dlg.ShowDialog() == true)
                {
                    tbRuleNet.Text = dlg.FileName;
                }

            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference to this page as it closes.
            MainWindow.tp.wMDEncounterPage = null;
        }
    }
}
