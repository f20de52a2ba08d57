/*
 * Lists patient records from BPXMDPatientNewMgr that match a semicolon-separated filter, and shows
 * the chosen record in the ucMDPatientNew control. FetchPatientList parses tbFilter into the
 * arguments of XMDPatientNew_GetByFilter, which stores the manager's result in aXMDPatientNewList.
 * ShowXMDPatientList then copies each record into an LVPATIENTNEWLISTDATA row for the grid.
 * Selecting a row maps it back to its record by IDX through oFindXMDPatientNewByIDX. Prev and Next
 * move the grid selection. The filter label opens PatientFilter, whose result string replaces
 * tbFilter and triggers a refetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using GaldeLin.UILibraryWPF;
using System.Windows.Controls;
using System.Windows.Data;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDPatientNewPage.xaml
    /// </summary>
    public partial class MDPatientNewPage : Window
    {
        public string ServiceError;
        public int iRtn;
        public string sRtnStr;
        /// <summary>
        /// 病人記錄列表
        /// </summary>
        public ObservableCollection<XMDPatientNew> aXMDPatientNewList = null;
        /// <summary>
        /// Grid rows built from aXMDPatientNewList; the same List instance is cleared and refilled
        /// on every refresh and is the grid's ItemsSource.
        /// </summary>
        public List<LVPATIENTNEWLISTDATA> xLVPatientList = null;
        /// <summary>
        /// Record count of the last fetch, shown in labelN.
        /// </summary>
        public int nPatientNewCount = 0;

        public MDPatientNewPage()
        {
            WHelper.XSupport_LogInfo("MDPatientPage", "Starting");
            InitializeComponent();
            // Until the first fetch this is the manager's own aXMDPatientNewList; each fetch
            // replaces it with FindByFilter's result.
            aXMDPatientNewList = BPXMDPatientNewMgr.aXMDPatientNewList;
        }
        private void MDPatientNewPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The control's add, edit and delete callbacks refetch the list and show the saved record
            // again, so the form holds its stored IDX; after a delete the form starts a new record.
            ucMDPatientNew.pShowCB = (o1, o2) => { FetchPatientList(); ShowMDPatientUI((int)o2 == 2 ? null : (XMDPatientNew)o1); };
            FetchPatientList();
            // The form starts with a new record, as its New makes, so Add works at once.
            ShowMDPatientUI(null);
        }

        private void FetchPatientList()
        {
            // Defaults passed to FindByFilter for any field the filter leaves out; iCurrent is
            // always 1.
            int ID = -1;
            string sName = "";
            string sSex = "";
            int iBegAge = -1;
            int iEndAge = -1;
            int iBegIdx = -1;
            int iCurrent = 1;

            // The filter fields are ID;Name;Sex;BegAge;EndAge;BegIdx, as PatientFilter builds
            // them. For example, "7;Lee; ;-1;-1;-1" gives ID 7, sName "Lee", sSex "" and -1 for
            // the rest.
            if (tbFilter.Text.Length > 0)
            {
                string[] aItems = tbFilter.Text.Split(';');
                // A non-numeric first field is taken as a name, but a second field overwrites it.
                // So "Lee" searches by name, while "Lee;" ends with sName "".
                if (aItems[0].Trim() != "" && WHelper.IsInt32(aItems[0]))
                    ID = WHelper.GetInt32(aItems[0].Trim());
                else
                    sName = aItems[0].Trim();
                if (aItems.Length > 1)
                    sName = aItems[1].Trim();
                if (aItems.Length > 2)
                    sSex = aItems[2].Trim();
                // int.TryParse writes 0 when parsing fails, so a non-numeric age or IDX field is
                // passed as 0, not -1.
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
            // Replacing the field here is what both the grid rows and the IDX lookup read
            // afterwards.
            aXMDPatientNewList = BPXMDPatientNewMgr.FindByFilter(ID, sName, sSex, 
                iBegAge, iEndAge, iBegIdx, iCurrent);
            nPatientNewCount = aXMDPatientNewList.Count;
            labelN.Content = "#: " + nPatientNewCount.ToString();
            ShowXMDPatientList(lvPatientNewList);
        }

        /// <summary>
        /// 存擋
        /// </summary>
        public void SavePatient(XMDPatientNew aPatient)
        {
            BPXMDPatientNewMgr.Save(aPatient);
        }
        /// <summary>
        /// 顯示病人資料列表
        /// </summary>
        private void ShowXMDPatientList(DataGrid dg)
        {
            // Columns are built by hand below; automatic generation would add a second column for
            // each row property.
            if (dg.AutoGenerateColumns)
                dg.AutoGenerateColumns = false;

            if (xLVPatientList == null)
                xLVPatientList = new List<LVPATIENTNEWLISTDATA>();

            // The same List is reused and raises no change notifications, so the grid is detached
            // here and rebound at the end to make it reread the rows. With no selected item, the
            // selection handler returns early.
            dg.SelectedItem = null;
            dg.ItemsSource = null;

            xLVPatientList.Clear();
            if (aXMDPatientNewList != null)
            {
                foreach (XMDPatientNew aPatient in aXMDPatientNewList)
                {
                    var xLV = new LVPATIENTNEWLISTDATA();
                    xLV.Age = aPatient.Age;
                    xLV.ID = aPatient.ID;
                    xLV.Name = aPatient.FullName;
                    xLV.Sex = aPatient.Sex;
                    xLV.IDX = aPatient.IDX;
                    xLVPatientList.Add(xLV);
                }
            }
            // After a refresh no row is selected, so Prev starts off and Next is on only when
            // there are at least two rows.
            btnPrev.IsEnabled = false;

            if (xLVPatientList.Count > 1)
                btnNext.IsEnabled = true;
            else
                btnNext.IsEnabled = false;

            // Columns are created only on the first refresh and kept afterwards, in the order IDX,
            // ID, name, sex, age.
            if (dg.Columns.Count <= 0)
            {
                dg.Columns.Clear();
                DataGridTextColumn c = new DataGridTextColumn();
                c.Header = RS_ChineseMDS.RS_IDX;
                c.FontFamily = GlobalVarX.gFontFamily;
                c.FontSize = GlobalVarX.gFontSize;
                c.FontWeight = GlobalVarX.gFontWeight;
                c.Width = new DataGridLength(40);
                // Bindings name LVPATIENTNEWLISTDATA properties by string, so renaming a property
                // there empties its column without a compile error.
                c.Binding = new Binding("IDX");
                c.IsReadOnly = true;
                dg.Columns.Add(c);
                DataGridTextColumn r = new DataGridTextColumn();
                r.Header = RS_ChineseMDS.RS_GID;
                r.FontFamily = GlobalVarX.gFontFamily;
                r.FontSize = GlobalVarX.gFontSize;
                r.FontWeight = GlobalVarX.gFontWeight;
                r.Width = new DataGridLength(40);
                r.Binding = new Binding("ID");
                r.IsReadOnly = true;
                dg.Columns.Add(r);
                DataGridTextColumn c1 = new DataGridTextColumn();
                c1.Header = RS_ChineseMDS.RS_Name;
                c1.FontFamily = GlobalVarX.gFontFamily;
                c1.FontSize = GlobalVarX.gFontSize;
                c1.FontWeight = GlobalVarX.gFontWeight;
                c1.Width = new DataGridLength(96);
                c1.Binding = new Binding("Name");
                c1.IsReadOnly = true;
                dg.Columns.Add(c1);
                DataGridTextColumn c2 = new DataGridTextColumn();
                c2.Header = RS_ChineseMDS.RS_Sex;
                c2.FontFamily = GlobalVarX.gFontFamily;
                c2.FontSize = GlobalVarX.gFontSize;
                c2.FontWeight = GlobalVarX.gFontWeight;
                c2.Width = new DataGridLength(40);
                c2.Binding = new Binding("Sex");
                c2.IsReadOnly = true;
                dg.Columns.Add(c2);
                DataGridTextColumn c3 = new DataGridTextColumn();
                c3.Header = RS_ChineseMDS.RS_Age;
                c3.FontFamily = GlobalVarX.gFontFamily;
                c3.FontSize = GlobalVarX.gFontSize;
                c3.FontWeight = GlobalVarX.gFontWeight;
                c3.IsReadOnly = true;
                c3.Width = new DataGridLength(25);
                c3.Binding = new Binding("Age");
                dg.Columns.Add(c3);
            }

            dg.ItemsSource = xLVPatientList;
            // Nothing is selected after a refresh, so the form keeps whatever record it showed
            // before.
            dg.SelectedItem = null;
        }

        /// <summary>
        /// A null argument shows a new, empty XMDPatientNew.
        /// </summary>
        private void ShowMDPatientUI(XMDPatientNew aPatient)
        {
            if (aPatient == null)
                aPatient = new XMDPatientNew();
            ucMDPatientNew.ShowData(aPatient);
        }

        private void lvPatientNewList_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // When MainWindow.tp.iSelectAble is 0, selection changes do not update the form.
            if (MainWindow.tp.iSelectAble == 0)
                return;
            if (lvPatientNewList.SelectedItem == null)
                return;
            // Grid rows are copies, so the full record is looked up by its IDX. If there is no
            // match, the lookup returns null and the form shows a blank record.
            LVPATIENTNEWLISTDATA aLV = (LVPATIENTNEWLISTDATA)lvPatientNewList.SelectedItem;
            XMDPatientNew aPatient = oFindXMDPatientNewByIDX(aLV.IDX);
            ShowMDPatientUI(aPatient);
        }

        /// <summary>
        /// Linear search of aXMDPatientNewList; returns the first record with that IDX, or null.
        /// </summary>
        private XMDPatientNew oFindXMDPatientNewByIDX(int iIDX)
        {
            foreach (XMDPatientNew aPatient in aXMDPatientNewList)
            {
                if (aPatient.IDX == iIDX) return aPatient;
            }
            return null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null)
                return;
            // Moving SelectedIndex fires the selection handler, which shows that patient. Example
            // with 3 rows: from index 1, Next goes to 2, which equals Count-1, so Next turns off
            // and Prev turns on. From -1 (nothing selected) it goes to 0 and Prev stays off.
            if (btn == btnNext)
            {
                if (lvPatientNewList.SelectedIndex >= (xLVPatientList.Count - 1))
                    return;
                lvPatientNewList.SelectedIndex++;
                if (lvPatientNewList.SelectedIndex == (xLVPatientList.Count - 1))
                    btnNext.IsEnabled = false;
                else
                    btnNext.IsEnabled = true;
                if (lvPatientNewList.SelectedIndex > 0)
                    btnPrev.IsEnabled = true;
                else
                    btnPrev.IsEnabled = false;
                // Keeps the newly selected row visible in the grid.
                lvPatientNewList.ScrollIntoView(lvPatientNewList.SelectedItem, lvPatientNewList.Columns[0]);
            }
            if (btn == btnPrev)
            {
                // Mirrors Next: at index 0, or with nothing selected, it does nothing; reaching
                // index 0 turns Prev off.
                if (lvPatientNewList.SelectedIndex <= 0)
                    return;
                lvPatientNewList.SelectedIndex--;
                if (lvPatientNewList.SelectedIndex == 0)
                    btnPrev.IsEnabled = false;
                else
                    btnPrev.IsEnabled = true;
                if (lvPatientNewList.SelectedIndex == (xLVPatientList.Count - 1))
                    btnNext.IsEnabled = false;
                else
                    btnNext.IsEnabled = true;
                lvPatientNewList.ScrollIntoView(lvPatientNewList.SelectedItem, lvPatientNewList.Columns[0]);
            }
            if (btn == btnFilter)
            {
                // Rereads tbFilter, so text typed there directly takes effect as well.
                FetchPatientList();
            }
            if (btn == btnExit)
            {
                Close();
            }
        }

        private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog opens with the current filter. Only OK replaces tbFilter and refetches;
            // Cancel leaves both unchanged.
            PatientFilter Dlg = new PatientFilter(tbFilter.Text.Trim());
            Dlg.Owner = this;
            if (Dlg.ShowDialog() == true)
            {
                tbFilter.Text = Dlg.sFilter;
                FetchPatientList();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the window reference kept in MainWindow.tp.
            MainWindow.tp.wMDPatientNewPage = null;
        }
    }

    /// <summary>
    /// Row shape bound by the grid's columns; Name holds the record's FullName.
    /// </summary>
    public class LVPATIENTNEWLISTDATA
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Sex { get; set; }
        public int Age { get; set; }
        public int IDX { get; set; }
    }
}
