/*
 * Lists visit records that match a filter text, shows one visit with its patient's details, and
 * writes the edited fields back as a new, updated or deleted record. The Loaded handler loads the
 * data, fetches the filtered list and sets the static ctrl. Each fetch rebinds the grid and shows
 * the first row. Selecting a row, or stepping with Next and Prev, goes through ShowMDCureUI, which
 * reloads the patient only when the ID changes. A second panel sends a command and a file path
 * through MainWindow.tp, and the reply comes back through the static SetResult.
 */
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GaldeLin
{
    /// <summary>
    /// MDCurePage.xaml.cs
    /// </summary>
    public partial class MDCurePage : Window
    {
        public int     iRtn       = 0;
        public string  sRtnStr    = "";
        /// <summary>
        /// Set only in the Loaded handler, so SetResult works only after this window has loaded;
        /// until then it is null.
        /// </summary>
        public static MDCurePage ctrl;

        public string       ServiceError = "";
        /// <summary>
        /// The collection from the last fetch; the grid is bound to it, and Next and Prev compare
        /// the grid's SelectedIndex against its Count.
        /// </summary>
        public ObservableCollection<XMDCure> aXMDCureList    = null;
        /// <summary>
        /// The patient for the visit on screen; ShowPatientCureUI copies its Name into tbPatient,
        /// so it must be loaded before that call.
        /// </summary>
        public XMDPatient   aXMDPatient    = null;

        private System.Windows.Threading.DispatcherTimer timer 
            = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Patient ID whose details are on screen, -1 for none, so stepping through visits of one
        /// patient skips the lookup: with IDs 7, 7, 9 only the first and third rows call FindByID.
        /// </summary>
        private int iPatientID = -1;
        /// <summary>
        /// Row count of the last fetch, shown in the filter box tooltip.
        /// </summary>
        private int nCureCount = 0;

        public CureFilter wCureFilter = null;

        public MDCurePage()
        {
            WHelper.XSupport_LogInfo("MDCurePage", "Starting");
            InitializeComponent();
            // Must follow InitializeComponent, because it writes to named controls and to
            // lvCureList.Columns.
            ShowStaticTextStr();
        }

        public void SetActionTextAction()
        {
            // tbDrug's left mouse-up is handed to the main window's handler; this runs on every
            // Loaded.
            tbDrug.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
        }
        private void MDCurePage_Loaded(object sender, RoutedEventArgs e)
        {
            MDCureDataMgr.GetAllCure();
            FetchCureList();

            SetActionTextAction();
            // Set last, after the list is loaded and the handler wired.
            ctrl = this;
        }

        private void FetchCureList()
        {
            // From this screen only the trimmed filter text varies, and iBegID and iCurrent are
            // always -1.
            XMDCure_GetByFilter(-1, tbFilter.Text.Trim(), -1);
        }

        public void XMDCure_GetByFilter(int iBegID, string sFilter, int iCurrent)
        {
            // The wait cursor covers the query and the grid rebinding and is put back at the end.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            aXMDCureList = MDCureDataMgr.GetCureByFilterH(iBegID, sFilter, iCurrent);
            ShowXMDCureList(lvCureList);
            nCureCount = aXMDCureList.Count;
            // For example, 12 rows give the tooltip "Total Cure: 12".
            ToolTipService.SetToolTip(tbFilter, "Total Cure: " + nCureCount.ToString());

            // On an empty result, the detail panes are cleared. Otherwise the first row is shown
            // even though the grid has no selection.
            if (nCureCount > 0)
                ShowMDCureUI(aXMDCureList[0]);
            else
                ShowMDCureUI(null);

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        public void XMDCure_GetPatientDB(int iID)
        {
            aXMDPatient = BPXMDPatientMgr.FindByID(iID);
            DisplayXMDCure();
        }

        private void ShowXMDCureList(DataGrid dg)
        {
            // Turns off generated columns so the defined columns are kept, since ShowStaticTextStr
            // sets their headers by position.
            if (dg.AutoGenerateColumns)
                dg.AutoGenerateColumns = false;

            // The source is cleared before it is set, so the grid rebinds even when the same
            // collection comes back. The null selection makes the selection handler return early.
            dg.SelectedItem = null;
            dg.ItemsSource = null;
            // Prev starts disabled because no row is selected. Next is enabled only with two or
            // more rows, so a single row is reachable only through the first-row display.
            btnPrev.IsEnabled = false;
            if (aXMDCureList.Count > 1)
                btnNext.IsEnabled = true;
            else
                btnNext.IsEnabled = false;
            dg.ItemsSource = aXMDCureList;
            // Leaves SelectedIndex at -1, so the first Next moves to row 0.
            dg.SelectedItem = null;
        }

        /// <summary>
        /// A null visit blanks both panes and resets iPatientID. Otherwise aCure.ID is used as the
        /// patient ID, and the patient is loaded before the visit fields are filled.
        /// </summary>
        private void ShowMDCureUI(XMDCure aCure)
        {
            if (aCure == null)
            {
                tbIDX.Text  = "";
                tbID.Text   = "";
                tbCase.Text = "";
                tbName.Text = "";
                tbSex.Text  = "";
                tbBirthDay.Text = "";
                tbAge.Text = "";
                tbAddress.Text = "";
                tbPhone.Text = "";
                tbNote.Text = "";
                iPatientID  = -1;
                ShowPatientCureUI(null);
            }
            else
            {
                if (iPatientID != aCure.ID)
                {
                    XMDCure_GetPatientDB(aCure.ID);
                    // Set even when FindByID finds no patient and the fields are blank, so that ID
                    // is not looked up again until the patient ID changes.
                    iPatientID = aCure.ID;
                }
                ShowPatientCureUI(aCure);
            }
        }

        /// <summary>
        /// Fills the patient fields from aXMDPatient, or blanks them all when it is null. ID and
        /// Age of 0 show as blank, while IDX is always shown.
        /// </summary>
        private void DisplayXMDCure()
        {
            if (aXMDPatient != null)
            {
                tbPatient.Text   = aXMDPatient.Name;
                tbIDX.Text       = aXMDPatient.IDX.ToString();
                if (aXMDPatient.ID != 0)
                     tbID.Text   = aXMDPatient.ID.ToString();
                else tbID.Text   = "";
                tbCase.Text      = aXMDPatient.PCase;
                tbName.Text      = aXMDPatient.Name;
                tbSex.Text       = aXMDPatient.Sex;
                tbBirthDay.Text  = aXMDPatient.BirthDay;
                if (aXMDPatient.Age != 0)
                     tbAge.Text  = aXMDPatient.Age.ToString();
                else tbAge.Text  = "";
                tbAddress.Text   = aXMDPatient.Address;
                tbPhone.Text     = aXMDPatient.Phone;
                tbNote.Text      = aXMDPatient.Note;
            }
            else
            {
                tbPatient.Text   = "";
                tbIDX.Text       = "";
                tbID.Text        = "";
                tbCase.Text      = "";
                tbName.Text      = "";
                tbSex.Text       = "";
                tbBirthDay.Text  = "";
                tbAge.Text       = "";
                tbAddress.Text   = "";
                tbPhone.Text     = "";
                tbNote.Text      = "";
            }
        }

        /// <summary>
        /// Fills the visit fields from aCure, or blanks them on null. ID and Seq of 0 show as
        /// blank. The doctor key is shown as a name, and a key of 0 as blank.
        /// </summary>
        private void ShowPatientCureUI(XMDCure aCure)
        {
            if (aCure == null)
            {
                tbIDXCure.Text = "";
                tbPatient.Text = "";
                tbIDCure.Text  = "";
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
                // aXMDPatient is current here because ShowMDCureUI loads it first.
                if (aXMDPatient != null)
                    tbPatient.Text   = aXMDPatient.Name;
                else
                    tbPatient.Text = "";
                if (aCure.ID != 0)
                    tbIDCure.Text    = aCure.ID.ToString();
                else
                    tbIDCure.Text    = "";
                tbVisitDate.Text     = aCure.VisitDate.ToString();
                if (aCure.Seq != 0)
                    tbSeq.Text       = aCure.Seq.ToString();
                else
                    tbSeq.Text = "";
                tbMainApply.Text     = aCure.MainApply;
                tbHistory.Text       = aCure.History;
                tbPhysicalExam.Text  = aCure.PhysicalExam;
                tbTongue.Text        = aCure.Tongue;
                tbPulse.Text         = aCure.Pulse;
                tbAllergy.Text       = aCure.Allergy;
                tbChemCheck.Text     = aCure.ChemCheck;
                tbSymptom.Text       = aCure.Symptom;
                tbCurePlan.Text      = aCure.CurePlan;
                tbCurrentHandle.Text = aCure.CurrentHandle;
                tbChineseMDDiag.Text = aCure.ChineseMDDiag;
                tbWesternMDDiag.Text = aCure.WesternMDDiag;
                tbCureMethod.Text    = aCure.CureMethod;
                tbDrug.Text          = aCure.Drug;
                tbFuture.Text        = aCure.Future;
                tbNoteCure.Text      = aCure.Note;
                if (aCure.Doctor_IDX != 0)
                    tbDoctor_IDX.Text = BPXMDDoctorMgr.GetDoctorName(aCure.Doctor_IDX);
                else
                    tbDoctor_IDX.Text = "";
            }
        }


        /// <summary>
        /// Builds a fresh XMDCure from the visit boxes without touching the grid's list. Delete
        /// uses only its IDX, and Save uses every field.
        /// </summary>
        public XMDCure SaveFromUI()
        {
            XMDCure aCure = new XMDCure();
            // A blank IDX box (no visit shown yet) and blank ID and Seq boxes (shown for 0) read
            // as 0.
            aCure.IDX = WHelper.GetInt32(tbIDXCure.Text);
            aCure.ID = WHelper.GetInt32(tbIDCure.Text);
            // tbVisitDate is filled with VisitDate.ToString() and parsed back here, both in the
            // current culture; a blank or bad date reads as no date.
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
            // The box holds the doctor's name, so the key is looked up from that name.
            aCure.Doctor_IDX = BPXMDDoctorMgr.GetDoctorIDX(tbDoctor_IDX.Text);

            return aCure;
        }

        /// <summary>
        /// When iopt is 1 (New), IDX is cleared to 0, so the key on screen is not carried over. Any
        /// other value (Edit) reads IDX again from the box with int.Parse, which throws
        /// FormatException on text that is not a whole number.
        /// </summary>
        private void SaveMDCureUI(int iopt)
        {
            XMDCure aCure = SaveFromUI();
            if (iopt == 1)
            {
                aCure.IDX = 0;
            }
            else
            {
                if (tbIDXCure.Text != "")
                    aCure.IDX = int.Parse(tbIDXCure.Text.Trim());
                else
                    aCure.IDX = 0;
            }
            // A result above 0 counts as success; the message shows aCure.IDX as it stands after
            // Save.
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
            // Ignores changes while MainWindow.tp.iSelectAble is 0. It also ignores the null
            // selections set during rebinding.
            if (MainWindow.tp.iSelectAble == 0 || lvCureList.SelectedItem == null)
                return;

            XMDCure aCure = lvCureList.SelectedItem as XMDCure;

            ShowMDCureUI(aCure);
        }

        /// <summary>
        /// Deletes the visit whose IDX is in the box; with no visit shown the box is blank and 0 is
        /// passed. The list is then fetched again with the current filter and its first row shown.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            lvCureList.ItemsSource = null;
            XMDCure aCure = SaveFromUI();
            BPXMDCureMgr.Delete(aCure.IDX, true);
            FetchCureList();

            lvCureList.ItemsSource = aXMDCureList;
        }

        /// <summary>
        /// Saves the on-screen fields over the visit shown, then fetches the list again, which
        /// shows the first row rather than the edited one.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            lvCureList.ItemsSource = null;
            SaveMDCureUI(0);

            FetchCureList();

            lvCureList.ItemsSource = aXMDCureList;
        }

        /// <summary>
        /// Saves the on-screen fields with IDX 0, then fetches the list again.
        /// </summary>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            lvCureList.ItemsSource = null;

            SaveMDCureUI(1);
 
            FetchCureList();

            lvCureList.ItemsSource = aXMDCureList;
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            FetchCureList();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Stops at the last row. The increment raises the selection handler, which updates the
            // panes.
            if (lvCureList.SelectedIndex >= aXMDCureList.Count - 1)
                return;
            lvCureList.SelectedIndex++;
            // Example with 3 rows: index 1 becomes 2, Next is disabled and Prev enabled.
            if (lvCureList.SelectedIndex == aXMDCureList.Count - 1)
                btnNext.IsEnabled = false;
            else
                btnNext.IsEnabled = true;
            if (lvCureList.SelectedIndex > 0)
                btnPrev.IsEnabled = true;
            else
                btnPrev.IsEnabled = false;
            // Keeps the newly selected row visible, scrolling to its first column.
            lvCureList.ScrollIntoView(lvCureList.SelectedItem, lvCureList.Columns[0]);
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing on row 0 or when nothing is selected (-1).
            if (lvCureList.SelectedIndex  <= 0) return;

            lvCureList.SelectedIndex--;
            // Example: index 1 becomes 0, Prev is disabled, and Next stays enabled unless the list
            // has one row.
            if (lvCureList.SelectedIndex == 0)
                btnPrev.IsEnabled = false;
            else
                btnPrev.IsEnabled = true;
            if (lvCureList.SelectedIndex == aXMDCureList.Count - 1)
                btnNext.IsEnabled = false;
            else
                btnNext.IsEnabled = true;

            lvCureList.ScrollIntoView(lvCureList.SelectedItem, lvCureList.Columns[0]);
        }

        /// <summary>
        /// Puts the resource strings on the labels, buttons and grid headers. Headers are set by
        /// position 0 to 4, so the grid needs at least five columns.
        /// </summary>
        private void ShowStaticTextStr()
        {
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";

            labelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            labelPatient.Text   = RS_ChineseMDS.RS_Patient + ":";
            labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":";
            labelCase.Text      = RS_ChineseMDS.RS_Case + ":";
            labelAge.Text       = RS_ChineseMDS.RS_Age + ":";
            labelIDX.Text       = RS_ChineseMDS.RS_IDX + ":";
            labelAddress.Text   = RS_ChineseMDS.RS_Address + ":";
            labelPhone.Text     = RS_ChineseMDS.RS_Phone + ":";
            labelNote.Text      = RS_ChineseMDS.RS_NoteX + ":";

            btnDOB.Content = "?";
            btnDelete.Content = RS_ChineseMDS.RS_Delete;
            btnEdit.Content = RS_ChineseMDS.RS_Edit;
            btnNew.Content = RS_ChineseMDS.RS_New;
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;

            labelGID.Text = RS_ChineseMDS.RS_GID;
            // Both ID labels get the same RS_GID text.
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

            lvCureList.Columns[0].Header = RS_ChineseMDS.RS_IDX;
            lvCureList.Columns[1].Header = RS_ChineseMDS.RS_GID;
            lvCureList.Columns[2].Header = RS_ChineseMDS.RS_Date;
            lvCureList.Columns[3].Header = RS_ChineseMDS.RS_Seq;
            lvCureList.Columns[4].Header = RS_ChineseMDS.RS_PatHistory;
        }

        private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Maps the combo box index to a command name; index 0 and any index outside 0 to 4 give
        /// "Load".
        /// </summary>
        public string GetCmdStr(int idx)
        {
            if (idx == 0) return "Load";
            else if (idx == 1) return "Run";
            else if (idx == 2) return "RunTests";
            else if (idx == 3) return "ShowLastResult";
            else if (idx == 4) return "ShowTestsResult";
            else return "Load";
        }

        /// <summary>
        /// Callback for the TCP reply. It shows MainWindow.tp.sTcpResponse rather than str, in the
        /// window held by ctrl.
        /// </summary>
        public static void SetResult(String str)
        {
            ctrl.tbExpertResult.Text = MainWindow.tp.sTcpResponse;
        }

        /// <summary>
        /// Shared by two buttons and told apart by sender. Run sends the command and rule net path
        /// as one string, such as "Run|net.rn". Select fills the path box from a file dialog.
        /// </summary>
        private void btnExpert_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == btnExpertRun)
            {
                // With no command chosen, the first entry is selected, which maps to "Load".
                if (cbRunCmd.SelectedIndex < 0) cbRunCmd.SelectedIndex = 0;
                string cmd = GetCmdStr(cbRunCmd.SelectedIndex);
                string net = tbRuleNet.Text.Trim();
                MainWindow.tp.SendTcpOExpertMessage(cmd + "|" + net, SetResult);
            }
            else if (btn == btnSelectRuleNet)
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                // Offers .json and .rn rule network files, or all files.
                dlg.Filter = "Rule Network files(*.json; *.rn)|*.json;*.rn|All files(*.*)|*.*";
                if (dlg.ShowDialog() == true)
                {
                    tbRuleNet.Text = dlg.FileName;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference so it no longer points at this closed window.
            MainWindow.tp.wMDCurePage = null;
        }
    }
}
