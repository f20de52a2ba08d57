/*
 * Lets the user build, save, browse and delete named search filters of type "MDCure", each holding
 * 21 text fields and a matching set of checkboxes. When the window loads, it lists the stored
 * filters from XQueryFilterMgr in a combo box as "IDX: QName". Choosing an entry, directly or
 * through Next/Prev, fetches that filter and spreads its '|'-separated QString over the text boxes
 * and its AndOr flag string over the checkboxes. Saving reverses this: MakeQueryFilter joins the
 * boxes and SaveAndOrCheckBox encodes the checkboxes, so all these places must keep one field
 * order. OK saves, copies the QString into the caller's text box and closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using GaldeLin.UILibraryWPF;

using PatientMgmt.BusinessTier;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;


namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for CureFilter.xaml
    /// </summary>
    public partial class CureFilter : Window
    {
        /// <summary>
        /// Caller's text box. Only the TextBox constructor sets it, and btnQOk_Click writes the
        /// saved QString into it, so OK needs that constructor; the parameterless one leaves it
        /// null.
        /// </summary>
        public TextBox tbFilter = null;
        public String ServiceError = "";
        /// <summary>
        /// Holds the caller's text box content as it was when the window was opened with the
        /// TextBox constructor.
        /// </summary>
        public String sFilter = "";
        /// <summary>
        /// Last result of XQueryFilterMgr.ListByType. ShowXQueryFilterList builds the combo entries
        /// from it and leaves the combo empty when it is null.
        /// </summary>
        public ObservableCollection<XQueryFilter> aQueryFilterList = new ObservableCollection<XQueryFilter>();
        /// <summary>
        /// Filter currently shown or being saved. Find replaces it on selection, and it may then be
        /// null; MakeQueryFilter replaces it with a new instance.
        /// </summary>
        public XQueryFilter aQueryFilter = new XQueryFilter();

        public CureFilter()
        {
            InitializeComponent();

            // Labels can only be set after InitializeComponent has created the named controls.
            SetStaticFields();
        }
        public CureFilter(TextBox _tbfilter)
        {
            InitializeComponent();

            SetStaticFields();

            tbFilter = _tbfilter;
            sFilter = tbFilter.Text;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The stored list is fetched once the window has loaded, not in the constructors.
            ShowQueryList();
        }
        public void SetStaticFields()
        {
            // Fills button captions, tab headers and labels from the RS_ChineseMDS resource
            // strings, adding a colon after each label text.
            btnQOk.Content = RS_ChineseMDS.RS_Put;

            labelQPatient.Text = RS_ChineseMDS.RS_Patient + ":";
            labelQIDX.Text = RS_ChineseMDS.RS_IDX + ":";

            labelQSymptom.Text = RS_ChineseMDS.RS_Symptom + ":";
            labelQCurrentHandle.Text = RS_ChineseMDS.RS_CurrentHandle + ":"; 
            labelQFuture.Text = RS_ChineseMDS.RS_Future + ":";
            labelQMainDesp.Text = RS_ChineseMDS.RS_MainDesp + ":";
            labelQWesternMDDiag.Text = RS_ChineseMDS.RS_WesternMDDiag + ":";
            labelQAllergy.Text = RS_ChineseMDS.RS_Allergy + ":";
            labelQChineseMDDiag.Text = RS_ChineseMDS.RS_ChineseMDDiag + ":";
            labelQCureMethod.Text = RS_ChineseMDS.RS_CureMethod + ":";
            labelQCurePlan.Text = RS_ChineseMDS.RS_CurePlan + ":";
            labelQNoteX.Text = RS_ChineseMDS.RS_NoteX + ":";
            labelQChemCheck.Text = RS_ChineseMDS.RS_ChemCheck + ":";
            tabPageOthers.Header = RS_ChineseMDS.RS_Others;
            labelQPatHistory.Text = RS_ChineseMDS.RS_PatHistory + ":";
            labelQPDrug.Text = RS_ChineseMDS.RS_PDrug + ":";
            labelQGID.Text = RS_ChineseMDS.RS_ID + ":";
            labelQTongue.Text = RS_ChineseMDS.RS_Tongue + ":";
            labelQSeq.Text = RS_ChineseMDS.RS_Seq + ":";
            labelQPulse.Text = RS_ChineseMDS.RS_Pulse + ":";
            labelQPhysicalExam.Text = RS_ChineseMDS.RS_PhysicalExam + ":";
            labelQDate.Text = RS_ChineseMDS.RS_Date + ":";
            labelQDoctorIDX.Text = RS_ChineseMDS.RS_DoctorIDX + ":";
            tabPageGeneral.Header = RS_ChineseMDS.RS_GeneralContent;
            btnQDelete.Content = RS_ChineseMDS.RS_Delete;
            btnQSave.Content = RS_ChineseMDS.RS_Save;
        }
        private void ShowQueryList()
        {
            // The "MDCure" type must match the QType set in MakeQueryFilter, or filters saved here
            // would not appear in this list.
            aQueryFilterList = XQueryFilterMgr.ListByType("MDCure");
            ShowXQueryFilterList(cbQueryList);
        }
        private void ShowXQueryFilterList(ComboBox cb)
        {
            // Items are cleared before the null check, so a null list leaves the combo empty
            // rather than showing old entries.
            cb.Items.Clear();
            if (aQueryFilterList == null)
                return;
            foreach (XQueryFilter d in aQueryFilterList)
            {
                // The "IDX: " prefix is what the selection and Next/Prev handlers split on ':' and
                // parse back into the filter ID, so this format must stay in step with them.
                WHelper.AddComboBoxItem(ref cb, d.IDX.ToString() + ": " + d.QName);
            }
        }
        private void Save()
        {
            // An empty name is replaced by a generated "QQ_n" name before the filter is built.
            if (tbQQName.Text == "")
                tbQQName.Text = GetNextQName();
            aQueryFilter = MakeQueryFilter();
            XQueryFilterMgr.Save(aQueryFilter);
            // Shows the IDX the filter object carries after XQueryFilterMgr.Save returns. The list
            // is then reloaded so the combo reflects the save.
            tbQIDX.Text = aQueryFilter.IDX.ToString();
            ShowQueryList();
        }
        public String GetNextQName()
        {
            // Counts the manager's aXQueryFilterList, not this window's aQueryFilterList. With 4
            // entries it returns "QQ_5", and a null list gives "QQ_1".
            if (XQueryFilterMgr.aXQueryFilterList != null)
                return "QQ_" + (XQueryFilterMgr.aXQueryFilterList.Count + 1).ToString();
            else
                return "QQ_1";
        }
        public XQueryFilter MakeQueryFilter()
        {
            aQueryFilter = new XQueryFilter();
            // A blank ID box yields IDX 0; non-numeric text makes int.Parse throw.
            if (tbQIDX.Text != "")
                aQueryFilter.IDX = int.Parse(tbQIDX.Text.Trim());
            else
                aQueryFilter.IDX = 0;
            aQueryFilter.QName = tbQQName.Text.Trim();
            // Joins the 21 trimmed boxes with '|' in a fixed order, which the split in
            // cbQueryList_SelectedIndexChanged reads back position by position. For example, an
            // empty ID box and "A" in the patient box make the string start with "|A|".
            String s = tbQGID.Text.Trim() + "|" + tbQPatient.Text.Trim() + "|" +
                        tbQVisitDate.Text.Trim() + "|" + tbQSeq.Text.Trim() + "|" + 
                        tbQMainApply.Text.Trim() + "|" +
                        tbQHistory.Text.Trim() +"|" + tbQPhysicalExam.Text.Trim() + "|" +
                        tbQTongue.Text.Trim() + "|" + tbQPulse.Text.Trim() + "|" +
                        tbQAllergy.Text.Trim() + "|" + tbQChemCheck.Text.Trim() + "|" +
                        tbQSymptom.Text.Trim() + "|" + tbQCurePlan.Text.Trim() + "|" +
                        tbQCurrentHandle.Text.Trim() + "|" + tbQChineseMDDiag.Text.Trim() +"|" +
                        tbQWesternMDDiag.Text.Trim() + "|" + tbQCureMethod.Text.Trim() + "|" + 
                        tbQDrug.Text.Trim() + "|" + tbQFuture.Text.Trim() + "|" + 
                        tbQNote.Text.Trim() + "|" +
                        tbQDoctor_IDX.Text.Trim();
            // SaveAndOrCheckBox also writes AndOr on the fresh aQueryFilter created above; the
            // assignment below sets the same value again.
            String s1 = SaveAndOrCheckBox();
            aQueryFilter.QType = "MDCure";
            aQueryFilter.AndOr = s1;
            aQueryFilter.QString = s;
            aQueryFilter.XCurrent = 1;
            aQueryFilter.XStatus = 0;
            return aQueryFilter;
        }
        private String SaveAndOrCheckBox()
        {
            // A 128-character buffer of '0' is built, and only the first 21 positions are set, one
            // per checkbox, in the same order as the QString fields. Ticking only Patient and
            // Tongue gives '1' at indexes 1 and 7 and '0' everywhere else.
            char[] ch = new char[128];
            for (int i = 0; i < 128; i++)
                ch[i] = '0';
            // k moves on after every checkbox whether or not it is ticked, so each box keeps a
            // fixed index.
            int k = 0;

            if (ckGID.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckPatient.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckVisitDate.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckSeq.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckMainApply.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckHistory.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckPhysicalExam.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckTongue.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckPulse.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckAllergy.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckChemCheck.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckSymptom.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckCurePlan.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckCurrentHandle.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckChineseMDDiag.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckWesternMDDiag.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckCureMethod.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckDrug.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckFuture.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckNote.IsChecked == true)
                ch[k] = '1';
            k++;
            if (ckDoctor_IDX.IsChecked == true)
                ch[k] = '1';
            k++;
            // The result is stored on aQueryFilter as well as returned, so aQueryFilter must
            // already be the filter being built.
            aQueryFilter.AndOr = XStr.CharArray2String(ch);
            return aQueryFilter.AndOr;
        }
        /// <summary>
        /// Sets the 21 checkboxes from aQueryFilter.AndOr, using the same positions as
        /// SaveAndOrCheckBox. Unlike the selection handler it neither pads nor checks for null, so
        /// AndOr must be non-null and at least 21 characters long. It always returns null.
        /// </summary>
        private String ShowAndOrCheckBox()
        {
            char[] ch = aQueryFilter.AndOr.ToCharArray();
            int k = 0;
            if (ch[k] == '1')
                ckGID.IsChecked = true;
            else
                ckGID.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckPatient.IsChecked = true;
            else
                ckPatient.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckVisitDate.IsChecked = true;
            else
                ckVisitDate.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckSeq.IsChecked = true;
            else
                ckSeq.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckMainApply.IsChecked = true;
            else
                ckMainApply.IsChecked = false;
            k++;

            if (ch[k] == '1')
                ckHistory.IsChecked = true;
            else
                ckHistory.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckPhysicalExam.IsChecked = true;
            else
                ckPhysicalExam.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckTongue.IsChecked = true;
            else
                ckTongue.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckPulse.IsChecked = true;
            else
                ckPulse.IsChecked = false;
            k++;

            if (ch[k] == '1')
                ckAllergy.IsChecked = true;
            else
                ckAllergy.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckChemCheck.IsChecked = true;
            else
                ckChemCheck.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckSymptom.IsChecked = true;
            else
                ckSymptom.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckCurePlan.IsChecked = true;
            else
                ckCurePlan.IsChecked = false;
            k++;

            if (ch[k] == '1')
                ckCurrentHandle.IsChecked = true;
            else
                ckCurrentHandle.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckChineseMDDiag.IsChecked = true;
            else
                ckChineseMDDiag.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckWesternMDDiag.IsChecked = true;
            else
                ckWesternMDDiag.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckCureMethod.IsChecked = true;
            else
                ckCureMethod.IsChecked = false;
            k++;

            if (ch[k] == '1')
                ckDrug.IsChecked = true;
            else
                ckDrug.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckFuture.IsChecked = true;
            else
                ckFuture.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckNote.IsChecked = true;
            else
                ckNote.IsChecked = false;
            k++;
            if (ch[k] == '1')
                ckDoctor_IDX.IsChecked = true;
            else
                ckDoctor_IDX.IsChecked = false;
            k++;

            return null;
        }
        private void btnQDelete_Click(object sender, RoutedEventArgs e)
        {
            // Without an ID there is no stored filter to delete.
            if (tbQIDX.Text.Trim() == "")
                return;
            if (MessageBox.Show("Are you sure of deleting " + tbQIDX.Text.Trim(),
                "Confirmation", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // After the delete, only the list is reloaded; the edit boxes keep the deleted
                // filter's values, including its ID.
                XQueryFilterMgr.Delete(int.Parse(tbQIDX.Text.Trim()), true);
                ShowQueryList();
            }
        }
        private void btnQSave_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }
        private void btnQNext_Click(object sender, RoutedEventArgs e)
        {
            // With no selection SelectedIndex is -1, so Next selects the first entry.
            int k = cbQueryList.SelectedIndex + 1;
            if (k < cbQueryList.Items.Count)
            {
                ComboBoxItem cbi = (ComboBoxItem)(cbQueryList.Items[k]);
                String s1 = cbi.Content.ToString();
                String[] s2 = s1.Split(':');
                int IDX = int.Parse(s2[0].Trim());
                // This Find only sets aQueryFilter. The form is filled by
                // cbQueryList_SelectedIndexChanged, which the SelectedIndex change below triggers
                // and which fetches the filter again.
                aQueryFilter = XQueryFilterMgr.Find(IDX);
                cbQueryList.SelectedIndex = k;
            }

            // Button states follow k even when it ran past the end. With 3 entries and the last
            // one selected, k is 3, so Next is disabled and Prev enabled; from index 1, k is 2 and
            // the result is the same.
            if (k > 0)
                btnQPrev.IsEnabled = true;
            else
                btnQPrev.IsEnabled = false;
            if (k < cbQueryList.Items.Count - 1)
                btnQNext.IsEnabled = true;
            else
                btnQNext.IsEnabled = false;
        }
        private void btnQPrev_Click(object sender, RoutedEventArgs e)
        {
            // With no selection k is -2, so nothing is selected, Prev is disabled and Next stays
            // enabled.
            int k = cbQueryList.SelectedIndex - 1;
            if (k >= 0)
            {
                ComboBoxItem cbi = (ComboBoxItem)(cbQueryList.Items[k]);
                String s1 = cbi.Content.ToString();
                String[] s2 = s1.Split(':');
                int IDX = int.Parse(s2[0].Trim());
                aQueryFilter = XQueryFilterMgr.Find(IDX);
                cbQueryList.SelectedIndex = k;
            }

            if (k > 0)
                btnQPrev.IsEnabled = true;
            else
                btnQPrev.IsEnabled = false;
            if (k < cbQueryList.Items.Count - 1)
                btnQNext.IsEnabled = true;
            else
                btnQNext.IsEnabled = false;
        }
        private void btnQOk_Click(object sender, RoutedEventArgs e)
        {
            // Save runs first so that aQueryFilter holds the newly built filter whose QString goes
            // to the caller; tbFilter must be non-null here.
            Save();

            tbFilter.Text = aQueryFilter.QString;

            this.Close();
        }
        private void btnQClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void cbQueryList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns when nothing is selected, as when the combo has just been cleared and
            // refilled.
            if (cbQueryList.SelectedItem == null)
                return;

            ComboBoxItem cbi = (ComboBoxItem)cbQueryList.SelectedItem;
            String[] s1 = cbi.Content.ToString().Split(':');
            // The ID is the text before the first ':' of the entry written by
            // ShowXQueryFilterList. A QName containing ':' does not matter, since only the first
            // piece is parsed.
            int IDX = int.Parse(s1[0]);
            aQueryFilter = XQueryFilterMgr.Find(IDX);

            // Find may return null, in which case the form keeps its previous contents.
            if (aQueryFilter != null)
            {
                // Pieces are read back in the order MakeQueryFilter wrote them, so the QString
                // must have at least 21 pieces or the indexing throws.
                String[] s = aQueryFilter.QString.Split('|');
                int i = 0;
                tbQQName.Text = aQueryFilter.QName;
                tbQIDX.Text = aQueryFilter.IDX.ToString();
                tbQGID.Text = s[i++].Trim();
                tbQPatient.Text = s[i++].Trim();
                tbQVisitDate.Text = s[i++].Trim();
                tbQSeq.Text = s[i++].Trim();
                tbQMainApply.Text = s[i++].Trim();
                tbQHistory.Text = s[i++].Trim();
                tbQPhysicalExam.Text = s[i++].Trim();
                tbQTongue.Text = s[i++].Trim();
                tbQPulse.Text = s[i++].Trim();
                tbQAllergy.Text = s[i++].Trim();
                tbQChemCheck.Text = s[i++].Trim();
                tbQSymptom.Text = s[i++].Trim();
                tbQCurePlan.Text = s[i++].Trim();
                tbQCurrentHandle.Text = s[i++].Trim();
                tbQChineseMDDiag.Text = s[i++].Trim();
                tbQWesternMDDiag.Text = s[i++].Trim();
                tbQCureMethod.Text = s[i++].Trim();
                tbQDrug.Text = s[i++].Trim();
                tbQFuture.Text = s[i++].Trim();
                tbQNote.Text = s[i++].Trim();
                tbQDoctor_IDX.Text = s[i++].Trim();
                // AndOr is copied over a 128-character '0' buffer, so a null or short AndOr leaves
                // the remaining checkboxes unticked. An AndOr longer than 128 characters would run
                // past the buffer.
                char[] ch = new char[128];
                for (int j = 0; j < 128; j++)
                    ch[j] = '0';
                if (aQueryFilter.AndOr != null)
                {
                    char[] ch1 = aQueryFilter.AndOr.ToCharArray();
                    for (int j = 0; j < ch1.Length; j++)
                        ch[j] = ch1[j];
                }          
                // i restarts at 0 so the flags line up with the positions SaveAndOrCheckBox used.
                i = 0;
                if (ch[i++] == '1')
                    ckGID.IsChecked = true;
                else
                    ckGID.IsChecked = false;
                if (ch[i++] == '1')
                    ckPatient.IsChecked = true;
                else
                    ckPatient.IsChecked = false;
                if (ch[i++] == '1')
                    ckVisitDate.IsChecked = true;
                else
                    ckVisitDate.IsChecked = false;
                if (ch[i++] == '1')
                    ckSeq.IsChecked = true;
                else
                    ckSeq.IsChecked = false;
                if (ch[i++] == '1')
                    ckMainApply.IsChecked = true;
                else
                    ckMainApply.IsChecked = false;

                if (ch[i++] == '1')
                    ckHistory.IsChecked = true;
                else
                    ckHistory.IsChecked = false;
                if (ch[i++] == '1')
                    ckPhysicalExam.IsChecked = true;
                else
                    ckPhysicalExam.IsChecked = false;
                if (ch[i++] == '1')
                    ckTongue.IsChecked = true;
                else
                    ckTongue.IsChecked = false;
                if (ch[i++] == '1')
                    ckPulse.IsChecked = true;
                else
                    ckPulse.IsChecked = false;
                if (ch[i++] == '1')
                    ckAllergy.IsChecked = true;
                else
                    ckAllergy.IsChecked = false;

                if (ch[i++] == '1')
                    ckChemCheck.IsChecked = true;
                else
                    ckChemCheck.IsChecked = false;
                if (ch[i++] == '1')
                    ckSymptom.IsChecked = true;
                else
                    ckSymptom.IsChecked = false;
                if (ch[i++] == '1')
                    ckCurePlan.IsChecked = true;
                else
                    ckCurePlan.IsChecked = false;
                if (ch[i++] == '1')
                    ckCurrentHandle.IsChecked = true;
                else
                    ckCurrentHandle.IsChecked = false;
                if (ch[i++] == '1')
                    ckChineseMDDiag.IsChecked = true;
                else
                    ckChineseMDDiag.IsChecked = false;
                if (ch[i++] == '1')
                    ckWesternMDDiag.IsChecked = true;
                else
                    ckWesternMDDiag.IsChecked = false;
                if (ch[i++] == '1')
                    ckCureMethod.IsChecked = true;
                else
                    ckCureMethod.IsChecked = false;
                if (ch[i++] == '1')
                    ckDrug.IsChecked = true;
                else
                    ckDrug.IsChecked = false;
                if (ch[i++] == '1')
                    ckFuture.IsChecked = true;
                else
                    ckFuture.IsChecked = false;
                if (ch[i++] == '1')
                    ckNote.IsChecked = true;
                else
                    ckNote.IsChecked = false;
                if (ch[i++] == '1')
                    ckDoctor_IDX.IsChecked = true;
                else
                    ckDoctor_IDX.IsChecked = false;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This drops the owner's reference to this window when the owner is an MDEncounterPage,
            // so it does not keep pointing at a closed window. Any other owner is left alone.
            MDEncounterPage wEncounterPage = Owner as MDEncounterPage;
            if (wEncounterPage != null)
                wEncounterPage.wCureFilter = null;
        }

    }
}
