/*
 * Shows patients and their visit records in a WPF window with two grids and two detail panels.
 * Loading the window, pressing Go or confirming the filter dialog reads the semicolon-separated
 * filter text, asks BPXMDPatientMgr for matching patients, and copies them into flat row objects
 * bound to lvPatientList. Choosing a patient row finds the full XMDPatient by IDX, fills the
 * patient fields, then loads that patient's visits through BPXMDCureMgr into lvPatientCureList;
 * choosing a visit row fills the visit fields. The source lists and row lists are fields shared by
 * these steps, and each reload replaces the source list and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Data;

using GaldeLin.CoreVM;

using GaldeLin.UILibraryWPF;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDPatientPage.xaml
    /// </summary>
    public partial class MDPatientPage : Window
    {
        public string ServiceError;
        public int iRtn;
        public string sRtnStr;

        /// <summary>
        /// Full patient records from the last fetch; row clicks are mapped back to entries here by
        /// IDX, since grid rows carry only a few fields.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<XMDPatient> aXMDPatientList = null;
        /// <summary>
        /// Flat rows bound to lvPatientList, created once and cleared and refilled on each fetch
        /// rather than replaced.
        /// </summary>
        public List<LVPATIENTLISTDATA> xLVPatientList = null;
        
        public int nPatientCount = 0;

        /// <summary>
        /// Full visit records for the patient now shown, searched by IDX when a visit row is
        /// chosen.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<XMDCure> aXMDPatientCureList = null;
        public List<LVPATIENTCURELISTDATA> xLVPatientCureList = null;

        //----------------------------------------------------------------------
        public MDPatientPage()
        {
            WHelper.XSupport_LogInfo("MDPatientPage", "Starting");

            // ShowStaticTextStr and SetActionTextAction use named controls, so they must run after
            // InitializeComponent, which creates those controls.
            InitializeComponent();

            ShowStaticTextStr();

            SetActionTextAction();

            // Starting list only; the Loaded handler replaces it with a filtered fetch before
            // anything is shown.
            aXMDPatientList = BPXMDPatientMgr.aXMDPatientList;
        }
        /// <summary>
        /// Hands tbDrug the ActionTextAction of MainWindow.tp through its pActionLeftMouseUp
        /// member.
        /// </summary>
        public void SetActionTextAction()
        {
            tbDrug.pActionLeftMouseUp = MainWindow.tp.ActionTextAction;
        }


        private void MDPatientPage_Loaded(object sender, RoutedEventArgs e)
        {
            FetchPatientList();
        }
        /// <summary>
        /// Splits the filter text on ';' into up to six fields: ID or name, name, sex, start age,
        /// end age, start IDX. For example "12;;F;30;50" gives ID 12, name "", sex "F", ages 30 to
        /// 50 and start IDX -1. Missing fields keep -1 or "".
        /// </summary>
        private void FetchPatientList()
        {
            int ID = -1;
            string sName = "";
            string sSex = "";
            int iBegAge = -1;
            int iEndAge = -1;
            int iBegIdx = -1;
            // Always passed as 1 to the manager.
            int iCurrent = 1;

            if (tbFilter.Text.Length > 0)
            {
                string[] sFields = tbFilter.Text.Split(';');
                // The first field counts as an ID only when it is non-blank and WHelper.IsInt32
                // accepts it; "abc" leaves ID at -1 and makes "abc" the name.
                if (sFields[0].Trim() != "" && WHelper.IsInt32(sFields[0]))
                    ID = WHelper.GetInt32(sFields[0].Trim());
                else
                    sName = sFields[0].Trim();
                // A second field replaces any name taken from the first, so "abc;def" searches for
                // "def".
                if (sFields.Length > 1)
                    sName = sFields[1].Trim();
                if (sFields.Length > 2)
                    sSex = sFields[2].Trim();
                // Int32.TryParse writes 0 when parsing fails, so a non-numeric age or IDX field
                // becomes 0, not -1.
                if (sFields.Length > 3)
                    Int32.TryParse(sFields[3].Trim(), out iBegAge);
                if (sFields.Length > 4)
                    Int32.TryParse(sFields[4].Trim(), out iEndAge);
                if (sFields.Length > 5)
                    Int32.TryParse(sFields[5].Trim(), out iBegIdx);
            }

            XMDPatient_GetByFilter(ID, sName, sSex, iBegAge, iEndAge, iBegIdx, iCurrent);

        }
        public void XMDPatient_GetByFilter(int ID, string sName, string sSex, int iBegAge, int iEndAge, int iBegIdx, int iCurrent)
        {
            // Replaces the shared patient list that row selection later searches.
            aXMDPatientList = BPXMDPatientMgr.FindByFilter(ID, sName, sSex, iBegAge, iEndAge, iBegIdx, iCurrent);

            nPatientCount = aXMDPatientList.Count;
            labelN.Content = "#: " + nPatientCount.ToString();

            ShowXMDPatientList(lvPatientList);
        }
        /// <summary>
        /// Loads visits for one patient ID within the given date strings and shows them in the
        /// visit grid.
        /// </summary>
        public void PatientGetCure(int iID, string sBegDate, string sEndDate)
        {
            aXMDPatientCureList = BPXMDCureMgr.FindByID(iID, sBegDate, sEndDate);

            ShowXMDPatientCureList(lvPatientCureList);
        }
        public void SavePatient(XMDPatient aPatient)
        {
            BPXMDPatientMgr.Save(aPatient);
        }
        //----------------------------------------------------------------------
        private void ShowXMDPatientList(DataGrid dg)
        {
            // Columns are added by hand below, so auto-generation is turned off to avoid duplicate
            // columns.
            if (dg.AutoGenerateColumns)
                dg.AutoGenerateColumns = false;
            if (xLVPatientList == null)
                xLVPatientList = new List<LVPATIENTLISTDATA>();

            // The bound List does not report changes, so the grid is detached before the list is
            // cleared and refilled, and reattached below to make it redraw.
            dg.SelectedItem = null;
            dg.ItemsSource = null;

            xLVPatientList.Clear();

            if (aXMDPatientList != null)
            {
                foreach (XMDPatient r in aXMDPatientList)
                {
                    LVPATIENTLISTDATA p = new LVPATIENTLISTDATA();
                    {
                        p.Age = r.Age;
                        p.ID = r.ID;
                        p.Name = r.Name;
                        p.Sex = r.Sex;
                        p.IDX = r.IDX;
                    }
                    xLVPatientList.Add(p);
                }
            }
            // A fresh list starts with no selection, so Prev is off and Next is on only when there
            // are at least two rows to step through.
            btnPrev.IsEnabled = false;
            if (xLVPatientList.Count > 1)
                btnNext.IsEnabled = true;
            else
                btnNext.IsEnabled = false;

            // Columns are created only on the first call; later refreshes reuse them and only the
            // rows change.
            if (dg.Columns.Count <= 0)
            {
                dg.Columns.Clear();

                DataGridTextColumn tb1 = new DataGridTextColumn();
                tb1.Header = RS_ChineseMDS.RS_IDX;
                tb1.FontFamily = GlobalVarX.gFontFamily;
                tb1.FontSize = GlobalVarX.gFontSize;
                tb1.FontWeight = GlobalVarX.gFontWeight;
                tb1.Width = new DataGridLength(40);
                // Binding paths name LVPATIENTLISTDATA properties; renaming a property leaves its
                // column blank without an error.
                tb1.Binding = new Binding("IDX");
                tb1.IsReadOnly = true;
                dg.Columns.Add(tb1);

                DataGridTextColumn tb2 = new DataGridTextColumn();
                tb2.Header = RS_ChineseMDS.RS_GID;
                tb2.FontFamily = GlobalVarX.gFontFamily;
                tb2.FontSize = GlobalVarX.gFontSize;
                tb2.FontWeight = GlobalVarX.gFontWeight;
                tb2.Width = new DataGridLength(40);
                tb2.Binding = new Binding("ID");
                tb2.IsReadOnly = true;
                dg.Columns.Add(tb2);

                DataGridTextColumn tb3 = new DataGridTextColumn();
                tb3.Header = RS_ChineseMDS.RS_Name;
                tb3.FontFamily = GlobalVarX.gFontFamily;
                tb3.FontSize = GlobalVarX.gFontSize;
                tb3.FontWeight = GlobalVarX.gFontWeight;
                tb3.Width = new DataGridLength(96);
                tb3.Binding = new Binding("Name");
                tb3.IsReadOnly = true;
                dg.Columns.Add(tb3);

                DataGridTextColumn tb4 = new DataGridTextColumn();
                tb4.Header = RS_ChineseMDS.RS_Sex;
                tb4.FontFamily = GlobalVarX.gFontFamily;
                tb4.FontSize = GlobalVarX.gFontSize;
                tb4.FontWeight = GlobalVarX.gFontWeight;
                tb4.Width = new DataGridLength(40);
                tb4.Binding = new Binding("Sex");
                tb4.IsReadOnly = true;
                dg.Columns.Add(tb4);

                DataGridTextColumn tb5 = new DataGridTextColumn();
                tb5.Header = RS_ChineseMDS.RS_Age;
                tb5.FontFamily = GlobalVarX.gFontFamily;
                tb5.FontSize = GlobalVarX.gFontSize;
                tb5.FontWeight = GlobalVarX.gFontWeight;
                tb5.IsReadOnly = true;
                tb5.Width = new DataGridLength(25);
                tb5.Binding = new Binding("Age");
                dg.Columns.Add(tb5);
            }

            // Reattaching after the refill makes the grid pick up the new rows.
            dg.ItemsSource = xLVPatientList;
            dg.SelectedItem = null;

        }
        /// <summary>
        /// Same rebuild steps as the patient grid: detach, refill the flat visit rows, build
        /// columns once, reattach.
        /// </summary>
        private void ShowXMDPatientCureList(DataGrid dg)
        {
            if (dg.AutoGenerateColumns)
                dg.AutoGenerateColumns = false;

            dg.SelectedItem = null;
            dg.ItemsSource = null;

            if (xLVPatientCureList == null)
                xLVPatientCureList = new List<LVPATIENTCURELISTDATA>();

            xLVPatientCureList.Clear();

            if (aXMDPatientCureList != null)
            {
                foreach (XMDCure r in aXMDPatientCureList)
                {
                    LVPATIENTCURELISTDATA p = new LVPATIENTCURELISTDATA();
                    {
                        p.ID = r.ID;
                        p.IDX = r.IDX;
                        p.Seq = r.Seq;
                        // The visit date is stored as text in the row, so the grid shows the
                        // DateTime's default string form.
                        p.VisitDate = r.VisitDate.ToString();
                        p.Tongue = r.Tongue;
                        p.Pulse = r.Pulse;
                        p.History = r.History;
                    }
                    xLVPatientCureList.Add(p);
                }
            }

            if (dg.Columns.Count <= 0)
            {
                dg.Columns.Clear();

                // Fonts are also set on the grid itself, so all columns use the shared global
                // font.
                dg.FontFamily = GlobalVarX.gFontFamily;
                dg.FontSize = GlobalVarX.gFontSize;
                dg.FontWeight = GlobalVarX.gFontWeight;

                DataGridTextColumn tb2 = new DataGridTextColumn();
                tb2.Header = RS_ChineseMDS.RS_GID;
                tb2.FontFamily = GlobalVarX.gFontFamily;
                tb2.FontSize = GlobalVarX.gFontSize;
                tb2.FontWeight = GlobalVarX.gFontWeight;
                tb2.Width = new DataGridLength(40);
                tb2.Binding = new Binding("ID");
                tb2.IsReadOnly = true;
                dg.Columns.Add(tb2);

                DataGridTextColumn tb3 = new DataGridTextColumn();
                tb3.Header = RS_ChineseMDS.RS_Seq;
                tb3.FontFamily = GlobalVarX.gFontFamily;
                tb3.FontSize = GlobalVarX.gFontSize;
                tb3.FontWeight = GlobalVarX.gFontWeight;
                tb3.Width = new DataGridLength(40);
                tb3.Binding = new Binding("Seq");
                tb3.IsReadOnly = true;
                dg.Columns.Add(tb3);

                DataGridTextColumn tb4 = new DataGridTextColumn();
                tb4.Header = RS_ChineseMDS.RS_Date;
                tb4.FontFamily = GlobalVarX.gFontFamily;
                tb4.FontSize = GlobalVarX.gFontSize;
                tb4.FontWeight = GlobalVarX.gFontWeight;
                tb4.Width = new DataGridLength(100);
                tb4.Binding = new Binding("VisitDate");
                tb4.IsReadOnly = true;
                dg.Columns.Add(tb4);

                DataGridTextColumn tb5 = new DataGridTextColumn();
                tb5.Header = RS_ChineseMDS.RS_Pulse;
                tb5.FontFamily = GlobalVarX.gFontFamily;
                tb5.FontSize = GlobalVarX.gFontSize;
                tb5.FontWeight = GlobalVarX.gFontWeight;
                tb5.IsReadOnly = true;
                tb5.Width = new DataGridLength(40);
                tb5.Binding = new Binding("Pulse");
                dg.Columns.Add(tb5);

                DataGridTextColumn tb6 = new DataGridTextColumn();
                tb6.Header = RS_ChineseMDS.RS_Tongue;
                tb6.FontFamily = GlobalVarX.gFontFamily;
                tb6.FontSize = GlobalVarX.gFontSize;
                tb6.FontWeight = GlobalVarX.gFontWeight;
                tb6.IsReadOnly = true;
                tb6.Width = new DataGridLength(300);
                tb6.Binding = new Binding("Tongue");
                dg.Columns.Add(tb6);

                DataGridTextColumn tb7 = new DataGridTextColumn();
                tb7.Header = RS_ChineseMDS.RS_PatHistory;
                tb7.FontFamily = GlobalVarX.gFontFamily;
                tb7.FontSize = GlobalVarX.gFontSize;
                tb7.FontWeight = GlobalVarX.gFontWeight;
                tb7.IsReadOnly = true;
                tb7.Width = new DataGridLength(400);
                tb7.Binding = new Binding("History");
                dg.Columns.Add(tb7);

                DataGridTextColumn tb8 = new DataGridTextColumn();
                tb8.Header = RS_ChineseMDS.RS_IDX;
                tb8.FontFamily = GlobalVarX.gFontFamily;
                tb8.FontSize = GlobalVarX.gFontSize;
                tb8.FontWeight = GlobalVarX.gFontWeight;
                tb8.Width = new DataGridLength(40);
                // IDX stays collapsed; the selection handler reads IDX from the row object, not
                // from this column.
                tb8.Visibility = Visibility.Collapsed;
                tb8.Binding = new Binding("IDX");
                tb8.IsReadOnly = true;
                dg.Columns.Add(tb8);
            }

            dg.ItemsSource = xLVPatientCureList;
            // Selecting the first row raises SelectionChanged, so with
            // lvPatientCureList_SelectedIndexChanged attached the first visit fills the visit
            // fields.
            if (xLVPatientCureList != null && xLVPatientCureList.Count > 0)
                dg.SelectedIndex = 0;
            else
            {
                // No visits: the Cure tab is cleared, so no earlier patient's visit stays shown.
                dg.SelectedItem = null;
                ShowPatientCureUI(null);
            }

            // Forces a layout pass now so the rebuilt grid is measured before the method returns.
            dg.UpdateLayout();
        }
        /// <summary>
        /// Fills the patient fields from one record, or blanks them on null; a patient record also
        /// triggers loading of that patient's visits.
        /// </summary>
        private void ShowMDPatientUI(XMDPatient aPatient)
        {
            if (aPatient == null)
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
                return;
            }
            tbIDX.Text = aPatient.IDX.ToString();
            // A zero ID or age is shown as an empty box rather than "0".
            if (aPatient.ID != 0)
                tbID.Text = aPatient.ID.ToString();
            else
                tbID.Text = "";
            tbCase.Text = aPatient.PCase;
            tbName.Text = aPatient.Name;
            tbSex.Text = aPatient.Sex;
            tbBirthDay.Text = aPatient.BirthDay;
            if (aPatient.Age != 0)
                tbAge.Text = aPatient.Age.ToString();
            else
                tbAge.Text = "";
            tbAddress.Text = aPatient.Address;
            tbPhone.Text = aPatient.Phone;
            tbNote.Text = aPatient.Note;

            // Runs after tbName is filled because ShowPatientCureUI copies tbName into tbPatient
            // for the first visit.
            PatientGetCure(aPatient.ID, "", "");
        }
        /// <summary>
        /// Linear search returning the first visit with the given IDX, or null when none matches.
        /// </summary>
        private XMDCure oFindXMDCureByIDX(int iIdx)
        {
            foreach (XMDCure r in aXMDPatientCureList)
            {
                if (r.IDX == iIdx)
                    return r;
            }
            return null;
        }
        /// <summary>
        /// Fills the visit fields from one record, or clears them all on null; zero ID, Seq and
        /// Doctor_IDX show as empty.
        /// </summary>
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
                return;
            }
            tbIDXCure.Text = aCure.IDX.ToString();
            // Takes the name from the patient panel, so it shows whoever ShowMDPatientUI last
            // filled.
            tbPatient.Text = tbName.Text;
            if (aCure.ID != 0)
                tbIDCure.Text = aCure.ID.ToString();
            else
                tbIDCure.Text = "";
            tbVisitDate.Text = aCure.VisitDate.ToString();
            if (aCure.Seq != 0)
                tbSeq.Text = aCure.Seq.ToString();
            else
                tbSeq.Text = "";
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
            if (aCure.Doctor_IDX != 0)
                tbDoctor_IDX.Text = aCure.Doctor_IDX.ToString();
            else
                tbDoctor_IDX.Text = "";
        }
        /// <summary>
        /// Builds a new XMDPatient from the patient fields and passes it to the manager's Save;
        /// iopt 1 marks a new record by forcing IDX to 0.
        /// </summary>
        private void SaveMDPatientUI(int iopt)
        {
            XMDPatient xPatient = new XMDPatient();

            if (iopt == 1) // case new
                xPatient.IDX = 0;
            else
            {
                // For an existing record the IDX box identifies the row; a blank box falls back to
                // 0 like a new one.
                if (tbIDX.Text != "")
                    xPatient.IDX = int.Parse(tbIDX.Text.Trim());
                else
                    xPatient.IDX = 0;
            }
            // tbID and tbAge must hold integers when not empty, since int.Parse throws on other
            // text.
            if (tbID.Text != "")
               xPatient.ID = int.Parse(tbID.Text.Trim());
            // The empty check uses the untrimmed text, so a field of only spaces is not skipped
            // and is stored as an empty string; truly empty fields keep XMDPatient's defaults.
            if (tbCase.Text != "")
                xPatient.PCase = tbCase.Text.Trim();
            if (tbName.Text != "")
                xPatient.Name = tbName.Text.Trim();
            if (tbSex.Text != "")
                xPatient.Sex = tbSex.Text.Trim();
            if (tbBirthDay.Text != "")
                xPatient.BirthDay = tbBirthDay.Text.Trim();
            if (tbAge.Text != "")
                xPatient.Age = int.Parse(tbAge.Text.Trim());
            if (tbAddress.Text != "")
                xPatient.Address = tbAddress.Text.Trim();
            if (tbPhone.Text != "")
                xPatient.Phone = tbPhone.Text.Trim();
            if (tbNote.Text != "")
                xPatient.Note = tbNote.Text.Trim();

            SavePatient(xPatient);
        }
        //--------------------------------------------------------------------------
        // Grid Events
        //--------------------------------------------------------------------------
        private void lvPatientList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MainWindow.tp.iSelectAble == 0) return; // not opened yet

            // Detaching and reattaching ItemsSource during a refresh raises this event with no
            // selection, which is ignored here.
            if (lvPatientList.SelectedItem == null)
            {
                return;
            }
            LVPATIENTLISTDATA li = (LVPATIENTLISTDATA)lvPatientList.SelectedItem;


            // Maps the thin grid row back to the full record, which holds address, phone, note and
            // other fields the grid lacks.
            XMDPatient xPatient = oFindXMDPatientByIDX(li.IDX);
            ShowMDPatientUI(xPatient);
        }
        /// <summary>
        /// Linear search of the last fetched patients, first IDX match wins, null when none.
        /// </summary>
        private XMDPatient oFindXMDPatientByIDX(int iIDX)
        {
            foreach (XMDPatient r in aXMDPatientList)
            {
                if (r.IDX == iIDX)
                    return r;
            }
            return null;
        }

        private void btnPatientCure_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Refetches with the current filter text.
        /// </summary>
        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            FetchPatientList();
        }

        /// <summary>
        /// Moves the selection one row down and resets both buttons. With 3 rows and index 1, the
        /// index becomes 2, which equals Count - 1, so Next is turned off and Prev on. With no
        /// selection (-1) it moves to row 0 and Prev stays off.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (lvPatientList.SelectedIndex >= xLVPatientList.Count - 1)
                return;

            // Changing SelectedIndex raises the grid's selection event, which shows the newly
            // selected patient.
            lvPatientList.SelectedIndex++;

            if (lvPatientList.SelectedIndex == xLVPatientList.Count - 1)
                btnNext.IsEnabled = false;
            else
                btnNext.IsEnabled = true;
            if (lvPatientList.SelectedIndex > 0)
                btnPrev.IsEnabled = true;
            else
                btnPrev.IsEnabled = false;

            // Columns[0] exists because ShowXMDPatientList has already built the columns.
            lvPatientList.ScrollIntoView(lvPatientList.SelectedItem, lvPatientList.Columns[0]);
        }

        /// <summary>
        /// Moves the selection one row up; index 0 and no selection (-1) both stop here. From index
        /// 1 it goes to 0, turning Prev off and Next on when more than one row exists.
        /// </summary>
        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (lvPatientList.SelectedIndex <= 0)
                return;

            lvPatientList.SelectedIndex--;

            if (lvPatientList.SelectedIndex == 0)
                btnPrev.IsEnabled = false;
            else
                btnPrev.IsEnabled = true;
            if (lvPatientList.SelectedIndex == xLVPatientList.Count - 1)
                btnNext.IsEnabled = false;
            else
                btnNext.IsEnabled = true;

            lvPatientList.ScrollIntoView(lvPatientList.SelectedItem, lvPatientList.Columns[0]);
        }
        /// <summary>
        /// Sets label and button captions from the RS_ChineseMDS strings, most followed by a colon.
        /// </summary>
        private void ShowStaticTextStr()
        {
            this.labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            this.labelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            this.labelPatient.Text = RS_ChineseMDS.RS_Patient + ":";
            this.labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":";
            this.labelCase.Text = RS_ChineseMDS.RS_Case + ":";
            this.labelAge.Text = RS_ChineseMDS.RS_Age + ":";
            this.labelIDX.Text = RS_ChineseMDS.RS_IDX + ":";
            this.labelAddress.Text = RS_ChineseMDS.RS_Address + ":";
            this.labelPhone.Text = RS_ChineseMDS.RS_Phone + ":";
            this.labelNote.Text = RS_ChineseMDS.RS_NoteX + ":";
            this.btnDOB.Content = "?";
            // Both GID labels use the bare text without a colon.
            this.labelGID.Text = RS_ChineseMDS.RS_GID;
            this.labelGIDX.Text = RS_ChineseMDS.RS_GID;
            this.labelChineseMDX.Text = RS_ChineseMDS.RS_ChineseMD + ":";
            this.labelMDDiagX.Text = RS_ChineseMDS.RS_ChineseMDDiag + ":";
            this.labelCurHandleX.Text = RS_ChineseMDS.RS_CurrentHandle + ":";
            this.labelWestMDDiagX.Text = RS_ChineseMDS.RS_WesternMDDiag + ":";
            this.labelCurePlanX.Text = RS_ChineseMDS.RS_CurePlan + ":";
            this.labelCureMethodX.Text = RS_ChineseMDS.RS_CureMethod + ":";
            this.labelSymptom.Text = RS_ChineseMDS.RS_Symptom + ":";
            this.labelFutureX.Text = RS_ChineseMDS.RS_Future + ":";
            this.labelAllergyX.Text = RS_ChineseMDS.RS_Allergy + ":";
            this.labelPulseX.Text = RS_ChineseMDS.RS_Pulse + ":";
            this.labelTongueX.Text = RS_ChineseMDS.RS_Tongue + ":";
            this.labelMainDespX.Text = RS_ChineseMDS.RS_MainDesp + ":";
            this.labelPDrugX.Text = RS_ChineseMDS.RS_PDrug + ":";
            this.labelSeqX.Text = RS_ChineseMDS.RS_Seq + ":";
            this.labelPatHistoryX.Text = RS_ChineseMDS.RS_PatHistory + ":";
            this.labelDateX.Text = RS_ChineseMDS.RS_Date + ":";
            this.labelChemCheck.Text = RS_ChineseMDS.RS_ChemCheck + ":";
            this.labelIDXX.Text = RS_ChineseMDS.RS_IDX + ":";
            this.labelPhyExam.Text = RS_ChineseMDS.RS_PhysicalExam + ":";
            this.labelNoteX.Text = RS_ChineseMDS.RS_NoteX + ":";
            this.labelPatientNameX.Text = RS_ChineseMDS.RS_Patient + ":";
        }
        private void tbDrug_MouseClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// A null selection, as when the grid is detached during a refresh, is skipped; otherwise
        /// the full visit is found by IDX and shown.
        /// </summary>
        private void lvPatientCureList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lvPatientCureList.SelectedItem == null)
            {
                return;
            }
            LVPATIENTCURELISTDATA li = (LVPATIENTCURELISTDATA)lvPatientCureList.SelectedItem;

            XMDCure xCure = oFindXMDCureByIDX(li.IDX);
            ShowPatientCureUI(xCure);
        }

        /// <summary>
        /// Opens the filter dialog prefilled with the current trimmed filter and owned by this
        /// window, so it stays above it.
        /// </summary>
        private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PatientFilter patientFilter = new PatientFilter(tbFilter.Text.Trim());
            patientFilter.Owner = this;
            // Only a true result updates the filter and refetches; cancelling leaves the list as
            // it is.
            if (patientFilter.ShowDialog() == true)
            {
                tbFilter.Text = patientFilter.sFilter;

                FetchPatientList();
            }
        }
        /// <summary>
        /// Clears the reference to this window held on MainWindow.tp, so it no longer points at a
        /// closed window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MainWindow.tp.wMDPatientPage = null;
        }
    }
}
