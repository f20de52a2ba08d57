/*
 * Dialog for picking one patient record. Its grid is bound directly to XMDPatientNew records from
 * BPXMDPatientNewMgr, first to the manager's shared list and then to each filtered result.
 * Filtering works like MDPatientNewPage: tbFilter, or the PatientFilter dialog opened from the
 * label, is parsed into the arguments of FindByFilter. OK stores the grid's selected record in
 * aXMDPatientNew and Cancel stores null; the caller reads that field after the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using GaldeLin.UILibraryWPF;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for SelectPatientNewDlg.xaml
    /// </summary>
    public partial class SelectPatientNewDlg : Window
    {
        /// <summary>
        /// 病人記錄列表
        /// </summary>
        public ObservableCollection<XMDPatientNew> aXMDPatientNewList = null;
        /// <summary>
        /// Record count of the last fetch, shown in labelN.
        /// </summary>
        public int nPatientNewCount = 0;
        /// <summary>
        /// The caller's result. It is null after Cancel, after closing the window another way, or
        /// after OK with no row selected, since casting a null SelectedItem yields null.
        /// </summary>
        public XMDPatientNew aXMDPatientNew = null;

        public SelectPatientNewDlg()
        {
            InitializeComponent();
            // Shown on load before any filter has been applied.
            aXMDPatientNewList = BPXMDPatientNewMgr.aXMDPatientNewList;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows are the records themselves, so SelectedItem can be cast straight to
            // XMDPatientNew on OK.
            dgPatientNewList.ItemsSource = aXMDPatientNewList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null)
                return;
            if (btn == btnFilter)
            {
                FetchPatientList();
            }
            if (btn == btnCancel)
            {
                aXMDPatientNew = null;
                Close();
            }
            if (btn == btnOK)
            {
                aXMDPatientNew = (XMDPatientNew)(dgPatientNewList.SelectedItem);
                Close();
            }
        }

        private void FetchPatientList()
        {
            // Same defaults as MDPatientNewPage: -1 or empty for absent fields, and iCurrent
            // always 1.
            int ID = -1;
            string sName = "";
            string sSex = "";
            int iBegAge = -1;
            int iEndAge = -1;
            int iBegIdx = -1;
            int iCurrent = 1;

            // Fields are ID;Name;Sex;BegAge;EndAge;BegIdx. A non-numeric first field is a name
            // unless a second field overwrites it, and unparsable numbers become 0 through
            // int.TryParse.
            if (tbFilter.Text.Length > 0)
            {
                string[] aItems = tbFilter.Text.Split(';');
                if (aItems[0].Trim() != "" && WHelper.IsInt32(aItems[0]))
                    ID = WHelper.GetInt32(aItems[0].Trim());
                else
                    sName = aItems[0].Trim();
                if (aItems.Length > 1)
                    sName = aItems[1].Trim();
                if (aItems.Length > 2)
                    sSex = aItems[2].Trim();
                if (aItems.Length > 3)
                    int.TryParse(aItems[3].Trim(), out iBegAge);
                if (aItems.Length > 4)
                    int.TryParse(aItems[4].Trim(), out iEndAge);
                if (aItems.Length > 5)
                    int.TryParse(aItems[5].Trim(), out iBegIdx);

            }
            XMDPatientNew_GetByFilter(ID, sName, sSex, iBegAge, iEndAge, iBegIdx, iCurrent);

        }

        /// <summary>
        /// 依過濾條件提取患者列表
        /// </summary>
        public void XMDPatientNew_GetByFilter(
            int ID, string sName, string sSex, int iBegAge, int iEndAge, int iBegIdx, int iCurrent)
        {
            // The grid is detached before the collection is replaced, then bound to the new result
            // below.
            dgPatientNewList.ItemsSource = null;
            aXMDPatientNewList = BPXMDPatientNewMgr.FindByFilter(ID, sName, sSex,
                iBegAge, iEndAge, iBegIdx, iCurrent);
            nPatientNewCount = aXMDPatientNewList.Count;
            labelN.Content = "#: " + nPatientNewCount.ToString();
            dgPatientNewList.ItemsSource = aXMDPatientNewList;
        }

        private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens with the current filter; only OK replaces tbFilter and refetches.
            PatientFilter Dlg = new PatientFilter(tbFilter.Text.Trim());
            Dlg.Owner = this;
            if (Dlg.ShowDialog() == true)
            {
                tbFilter.Text = Dlg.sFilter;
                FetchPatientList();
            }
        }

        /// <summary>
        /// Linear search of the current list; returns the first record with that IDX, or null.
        /// </summary>
        private XMDPatientNew oFindXMDPatientNewByIDX(int iIDX)
        {
            foreach (XMDPatientNew aPatient in aXMDPatientNewList)
            {
                if (aPatient.IDX == iIDX) return aPatient;
            }
            return null;
        }
    }
}
