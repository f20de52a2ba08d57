/*
 * Shows the herbs that BPTCMHerbMgr returns for a filter text in a grid, sorted by iGrpIDX, next
 * to a detail control for one herb. The window fetches the list when it loads. Each fetch rebuilds
 * aTCMHerbList, rebinds the grid and puts the first herb in the detail control. Row selection,
 * Next and Prev all work through the grid's selection, and its change handler moves the chosen
 * herb into aHerb and the detail control. Edit, New and Delete read the herb back from the detail
 * control, not from the grid.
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
    public partial class TCMHerbViewer : Window
    {
        public string ServiceError = "";
        public int iRtn;
        public string sRtnStr;
        /// <summary>
        /// Rows bound to the grid; at load it is the manager's shared list, and each fetch that
        /// returns a non-null result replaces it with a new sorted collection.
        /// </summary>
        public ObservableCollection<TcmHerbX> aTCMHerbList = null;
        /// <summary>
        /// Herb in the detail control; fetches, row selection, SetObject and saves all set it.
        /// </summary>
        public TcmHerbX aHerb = null;
        private int nHerbCount = 0;
        /// <summary>
        /// Set to this window once it has loaded and made its first fetch.
        /// </summary>
        public static TCMHerbViewer ctrl;

        public TCMHerbViewer()
        {
            WHelper.XSupport_LogInfo("TCMHerbViewer", "Starting");
            InitializeComponent();
            ShowStaticTextStr();
        }

        public void SetObject(TcmHerbX _herb)
        {
            aHerb = _herb;
            // Setting SelectedIndex raises the grid's selection-changed handler, which may show
            // the herb too; the direct call below shows it even when that handler returns early.
            int index = TcmHerbX.Find(aTCMHerbList, aHerb.IDX);
            lvHerbList.SelectedIndex = index;
            ShowTCMHerbUI(aHerb);
        }

        private void TCMHerbViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // This list stays in use if the filtered fetch returns null, because a null result
            // leaves aTCMHerbList unchanged.
            aTCMHerbList = BPTCMHerbMgr.aTcmHerbXList;
            FetchHerbList();
            ctrl = this;
        }

        private void FetchHerbList()
        {
            TcmHerbX_GetByFilter(tbFilter.Text.Trim());
        }

        //TcmHerbX 列表
        public void TcmHerbX_GetByFilter(string sFilter)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            ObservableCollection<TcmHerbX> aTcmHerbXList = BPTCMHerbMgr.GetByFilter(sFilter);
            if (aTcmHerbXList != null)
            {
                // OrderBy builds a new sorted sequence, so the manager's collection keeps its own
                // order.
                var temp = aTcmHerbXList.OrderBy(o => o.iGrpIDX).ToList();
                aTCMHerbList = new ObservableCollection<TcmHerbX>();
                foreach (TcmHerbX p in temp)
                {
                    aTCMHerbList.Add(p);
                }
            }
            ShowTcmHerbXList(lvHerbList);
            nHerbCount = aTCMHerbList.Count;
            ToolTipService.SetToolTip(tbFilter, "Total Herb: " + nHerbCount.ToString());
            // With zero rows aHerb keeps its previous value, which may be null; ShowTCMHerbUI then
            // shows a blank herb.
            if (nHerbCount > 0) aHerb = aTCMHerbList[0];
            ShowTCMHerbUI(aHerb);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }


        private void ShowTcmHerbXList(DataGrid dg)
        {
            if (dg.AutoGenerateColumns) dg.AutoGenerateColumns = false;
            dg.SelectedItem = null;
            // Clearing ItemsSource first makes the grid rebind even when the same collection is
            // assigned again.
            dg.ItemsSource = null;
            btnPrev.IsEnabled = false;
            // Prev starts disabled, and Next is enabled only when there is a second row: 1 row
            // disables both, 2 or more enable Next.
            if (aTCMHerbList.Count > 1) btnNext.IsEnabled = true;
            else btnNext.IsEnabled = false;

            dg.ItemsSource = aTCMHerbList;
            // No row is left selected after binding.
            dg.SelectedItem = null;
        }
        private void ShowTCMHerbUI(TcmHerbX aHerb)
        {
            // A null herb becomes a new empty TcmHerbX, so the detail control always gets an
            // object and shows blank fields.
            if (aHerb == null) aHerb = new TcmHerbX();
            ucTCMHerbCtrl.SetObject(aHerb);
        }

        public TcmHerbX SaveFromUI()
        {
            aHerb = ucTCMHerbCtrl.SaveFromUI();
            return aHerb;
        }

        private void SaveTCMHerbUI(int iopt)
        {
            aHerb = SaveFromUI();
            // Option 1 (New) clears IDX so the edited fields are saved with IDX 0 instead of the
            // shown herb's IDX; option 0 (Edit) keeps it.
            if (iopt == 1)
            {
                aHerb.IDX = 0;
            }
            // A result above zero counts as success; zero or below shows the failure message.
            if (BPTCMHerbMgr.Save(aHerb) > 0)
            {
                System.Windows.MessageBox.Show("Successfully saved the Herb: " + aHerb.IDX.ToString());
            }
            else
            {
                System.Windows.MessageBox.Show("Save Herb failed: " + aHerb.IDX.ToString());
            }
        }

        private void lvHerb_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while MainWindow.tp.iSelectAble is 0 or nothing is selected, as happens when
            // the list is rebound.
            if ((MainWindow.tp.iSelectAble == 0) || lvHerbList.SelectedItem == null) return;
            aHerb = lvHerbList.SelectedItem as TcmHerbX;
            ShowTCMHerbUI(aHerb);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = (Button)sender;
            if (btnSender == null) return;

            if (btnSender == btnNext)
            {
                // Example with 5 rows: index 3 moves to 4, the last row, so Next is disabled and
                // Prev enabled. With no selection (-1), the first step selects row 0.
                if (lvHerbList.SelectedIndex < aTCMHerbList.Count - 1)
                {
                    lvHerbList.SelectedIndex++;
                    if (lvHerbList.SelectedIndex == aTCMHerbList.Count - 1) btnNext.IsEnabled = false;
                    else btnNext.IsEnabled = true;

                    if (lvHerbList.SelectedIndex > 0) btnPrev.IsEnabled = true;
                    else btnPrev.IsEnabled = false;
                    lvHerbList.ScrollIntoView(lvHerbList.SelectedItem, lvHerbList.Columns[0]);
                }
            }
            else if (btnSender == btnPrev)
            {
                // Does nothing at row 0 or with no selection; the new row reaches the detail
                // control through the selection handler.
                if (lvHerbList.SelectedIndex > 0)
                {
                    lvHerbList.SelectedIndex--;

                    if (lvHerbList.SelectedIndex == 0) btnPrev.IsEnabled = false;
                    else btnPrev.IsEnabled = true;
                    if (lvHerbList.SelectedIndex == aTCMHerbList.Count - 1) btnNext.IsEnabled = false;
                    else btnNext.IsEnabled = true;
                    lvHerbList.ScrollIntoView(lvHerbList.SelectedItem, lvHerbList.Columns[0]);
                }
            }
            else if (btnSender == btnDelete)
            {
                // The IDX to delete comes from the detail control's contents, not from the grid's
                // selected row.
                TcmHerbX aHerb = SaveFromUI();
                BPTCMHerbMgr.Delete(aHerb.IDX, true);
            }
            else if (btnSender == btnEdit)
            {
                SaveTCMHerbUI(0);
            }
            else if (btnSender == btnNew)
            {
                SaveTCMHerbUI(1);
            }
            else if (btnSender == btnGo)
            {
                FetchHerbList();
            }
            else if (btnSender == btnExit)
            {
                Close();
            }
        }

        private void ShowStaticTextStr()
        {
            // Column headers are set by position, so the grid needs at least four columns in this
            // order; this must run after InitializeComponent has created the controls.
            labFilter.Text = RS_ChineseMDS.RS_Filter + ":";
            btnDelete.Content = RS_ChineseMDS.RS_Delete;
            btnEdit.Content = RS_ChineseMDS.RS_Edit;
            btnNew.Content = RS_ChineseMDS.RS_New;
            btnGo.ToolTip = RS_ChineseMDS.RS_Go;
            lvHerbList.Columns[0].Header = RS_ChineseMDS.RS_GID;
            lvHerbList.Columns[1].Header = RS_ChineseMDS.RS_IDX;
            lvHerbList.Columns[2].Header = RS_ChineseMDS.RS_Name;
            lvHerbList.Columns[3].Header = RS_ChineseMDS.RS_ChName;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference to this viewer.
            MainWindow.tp.wTCMHerbViewer = null;
        }


    }
}
