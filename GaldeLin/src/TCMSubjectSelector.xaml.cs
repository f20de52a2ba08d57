/*
 * Lets the user pick a subject from the list that BPTCMSubjectMgr returns for a filter text,
 * sorted by Object. Each fetch rebuilds aTCMSubjectList, rebinds the grid and shows the first
 * subject. Selecting a row or stepping with Next and Prev shows that subject's fields. For HERB or
 * PRESCRIBE subjects it also shows the matching herb or prescription, looked up by the subject's
 * IDX. When a button closes the window, the result stays in aSelSubject and iSelMode for the
 * caller to read afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Data;
using System.ComponentModel;
using GaldeLin;
using Com.Torvilio.TCMLibrary;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    public partial class TCMSubjectSelector : Window
    {
        public string ServiceError = "";
        public int iRtn;
        public string sRtnStr;

        /// <summary>
        /// Rows bound to the grid; this is the manager's shared list until a fetch returns a
        /// non-null result, which replaces it with a new sorted collection.
        /// </summary>
        public ObservableCollection<SubjectXX> aTCMSubjectList = null;
        public SubjectXX aSubject = null;
        /// <summary>
        /// Result for the caller: it stays null unless Select or Select Component is clicked, and
        /// Exit sets it back to null.
        /// </summary>
        public SubjectXX aSelSubject = null;
        /// <summary>
        /// 0 for a plain Select and 1 for Select Component; Exit leaves it unchanged.
        /// </summary>
        public int iSelMode = 0;
        private int nSubjectCount = 0;  //全局变量用于接收全部的记录数量

        public TCMSubjectSelector()
        {
            WHelper.XSupport_LogInfo("TCMSubjectSelector", "Starting");
            InitializeComponent();
            ShowStaticTextStr();
        }

        public void SetObject(SubjectXX _subject)
        {
            // Updates only the detail area; the grid selection does not move.
            aSubject = _subject;
            ShowTCMSubjectUI(aSubject);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            aTCMSubjectList = BPTCMSubjectMgr.aSubjectXXList;
            FetchSubjectList();
        }

        private void FetchSubjectList()
        {
            SubjectXX_GetByFilter(tbFilter.Text.Trim());
        }

        //SubjectXX 列表
        public void SubjectXX_GetByFilter(string sFilter)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            ObservableCollection<SubjectXX> aSubjectXXList = BPTCMSubjectMgr.GetByFilter(sFilter);
            if (aSubjectXXList != null)
            {
                // Sorting by the Object text places subjects with the same Object next to each
                // other, in a new collection.
                var temp = aSubjectXXList.OrderBy(o => o.Object).ToList();
                aTCMSubjectList = new ObservableCollection<SubjectXX>();
                foreach (SubjectXX p in temp)
                {
                    aTCMSubjectList.Add(p);
                }
            }
            ShowSubjectXXList(lvSubjectList);
            nSubjectCount = aTCMSubjectList.Count;
            ToolTipService.SetToolTip(tbFilter, "Total Subjects: " + nSubjectCount.ToString());
            // With no rows, aSubject keeps its previous value; a null subject is shown as an empty
            // SubjectXX.
            if (nSubjectCount > 0) aSubject = aTCMSubjectList[0];
            ShowTCMSubjectUI(aSubject);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }


        private void ShowSubjectXXList(DataGrid dg)
        {
            if (dg.AutoGenerateColumns) dg.AutoGenerateColumns = false;
            dg.SelectedItem = null;
            dg.ItemsSource = null;
            btnPrev.IsEnabled = false;
            if (aTCMSubjectList.Count > 1) btnNext.IsEnabled = true;
            else btnNext.IsEnabled = false;

            dg.ItemsSource = aTCMSubjectList;
            dg.SelectedItem = null;
        }

        private void ShowTCMSubjectUI(SubjectXX aSubject)
        {
            if (aSubject == null) aSubject = new SubjectXX();
            // The Select Component button appears only for PRESCRIBE subjects, and the match is
            // case-sensitive.
            if (aSubject.Object == "PRESCRIBE") btnSelectComponent.Visibility = Visibility.Visible;
            else btnSelectComponent.Visibility = Visibility.Collapsed;

            tbIDX.Text = aSubject.IDX.ToString();
            tbObject.Text = aSubject.Object;
            tbValue.Text = aSubject.Value;
            tbTag.Text = aSubject.Tag;
            // HERB and PRESCRIBE swap which embedded control is visible and load it from its
            // manager by the subject's IDX; any other Object leaves both controls as they were.
            if (aSubject.Object == "HERB")
            {
                ucTCMPrescribeCtrl.Visibility = Visibility.Collapsed;
                ucTCMHerbCtrl.Visibility = Visibility.Visible;
                TcmHerbX aTcmHerb = BPTCMHerbMgr.Find(aSubject.IDX);
                ucTCMHerbCtrl.SetObject(aTcmHerb);
            }
            else if (aSubject.Object == "PRESCRIBE")
            {
                ucTCMPrescribeCtrl.Visibility = Visibility.Visible;
                ucTCMHerbCtrl.Visibility = Visibility.Collapsed;
                TcmPrescribeX aPrescribe = BPTCMPrescribeMgr.Find(aSubject.IDX);
                ucTCMPrescribeCtrl.SetObject(aPrescribe);
            }

        }

        private void lvSubject_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while MainWindow.tp.iSelectAble is 0 or nothing is selected, as happens when
            // the list is rebound.
            if ((MainWindow.tp.iSelectAble == 0) || lvSubjectList.SelectedItem == null) return;
            aSubject = lvSubjectList.SelectedItem as SubjectXX;
            ShowTCMSubjectUI(aSubject);
        }

    
        /// <summary>
        /// Linear search of the current list that returns the first subject with the given IDX, or
        /// null if none matches; o is never assigned and serves only as that null.
        /// </summary>
        private SubjectXX oFindSubjectXXByIDX(int iIDX)
        {
            SubjectXX o = null;
            foreach (SubjectXX t in aTCMSubjectList)
            {
                if (t.IDX == iIDX) return t;
            }
            return o;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = (Button)sender;
            if (btnSender == null) return;

            if (btnSender == btnNext)
            {
                // With 3 rows, index 1 moves to 2, the last row, which disables Next and enables
                // Prev; with no selection the first step selects row 0.
                if (lvSubjectList.SelectedIndex < aTCMSubjectList.Count - 1)
                {
                    lvSubjectList.SelectedIndex++;
                    if (lvSubjectList.SelectedIndex == aTCMSubjectList.Count - 1) btnNext.IsEnabled = false;
                    else btnNext.IsEnabled = true;

                    if (lvSubjectList.SelectedIndex > 0) btnPrev.IsEnabled = true;
                    else btnPrev.IsEnabled = false;
                    lvSubjectList.ScrollIntoView(lvSubjectList.SelectedItem, lvSubjectList.Columns[0]);
                }
            }
            else if (btnSender == btnPrev)
            {
                // Does nothing at row 0 or with no selection; the new row is shown through the
                // selection handler.
                if (lvSubjectList.SelectedIndex > 0)
                {
                    lvSubjectList.SelectedIndex--;

                    if (lvSubjectList.SelectedIndex == 0) btnPrev.IsEnabled = false;
                    else btnPrev.IsEnabled = true;
                    if (lvSubjectList.SelectedIndex == aTCMSubjectList.Count - 1) btnNext.IsEnabled = false;
                    else btnNext.IsEnabled = true;
                    lvSubjectList.ScrollIntoView(lvSubjectList.SelectedItem, lvSubjectList.Columns[0]);
                }
            }
            else if (btnSender == btnGo)
            {
                FetchSubjectList();
            }
            else if (btnSender == btnSelect)
            {
                iSelMode = 0;
                // aSubject is the subject currently shown, so that is what the caller receives.
                aSelSubject = aSubject;
                Close();
            }
            else if (btnSender == btnSelectComponent)
            {
                iSelMode = 1;
                aSelSubject = aSubject;
                Close();
            }
            else if (btnSender == btnExit)
            {
                // Cancels the selection, so the caller sees a null aSelSubject.
                aSelSubject = null;
                Close();
            }
        }

        private void ShowStaticTextStr()
        {
            // Only the filter label, the Go tooltip and the IDX label get localized text here.
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;
            labelIDX.Text = RS_ChineseMDS.RS_IDX;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference to this selector.
            MainWindow.tp.wTCMSubjectSelector = null;
        }

    }
}
