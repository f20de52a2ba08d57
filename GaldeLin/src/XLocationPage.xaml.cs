/*
 * Lists locations in a grid and edits the selected one in the embedded location form. The list
 * comes from BPXLocationMgr.FindByFilter, using the semicolon-separated text in the filter box.
 * After an add, update or delete in the form, the form's callback refetches the list and reselects
 * the record. Selecting a grid row loads that record into the form. Next and Prev step the
 * selection and keep their enabled states in line with the ends of the list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
	using static WHelper;

	public partial class XLocationPage : Window
	{
		public string ServiceError;
		public int iRtn;
		public string sRtnStr;
		/// <summary>
		/// Replaced by each fetch rather than refilled, so the grid must be rebound after it
		/// changes.
		/// </summary>
		public ObservableCollection<XLocation> aXLocationList = null;

		public XLocationPage()
		{
			XSupport_LogInfo("XLocationPage", "Starting");
            this.InitializeComponent();
            this.aXLocationList = BPXLocationMgr.aXLocationList;
		}

		private void XLocationPage_Loaded(object sender, RoutedEventArgs e)
		{
			// Wired before the first fetch so that the form's stores refresh this grid.
			this.ucXLocation.pShowCB = (o1, o2) => this.UpdateControl(o1, o2);
			this.FetchXLocationList();
			// The form starts with a new record, as its New makes, so Add works at once.
			this.ShowXLocationUI(null);
		}
		public void UpdateControl(object o1, object o2)
		{
			this.FetchXLocationList();
			if (o1 != null)
			{
				// IndexOf gives -1 when the record is not in the fresh list, and a SelectedIndex
				// of -1 clears the grid selection.
				int iSel = this.aXLocationList.IndexOf((XLocation)o1);
				this.dgLocation.SelectedIndex = iSel;
			}
		}
		private void FetchXLocationList()
		{
			string sName = "";
			string sAddress = "";
			string sCity = "";
			string sState = "";
			string sZip = "";
			int iBegIdx = -1;
			int iCurrent = 1;
			// Field 0 is the name only when there is no semicolon; otherwise field 1 replaces it.
			// Field 2 is address, 3 city, 4 state, 5 zip and 6 start index. Trace: "Smith"
			// searches name Smith; ";Smith;;Denver" searches name Smith and city Denver.
			if (this.tbFilter.Text.Length > 0)
			{
				string[] aFilter = this.tbFilter.Text.Split(';');
				sName = aFilter[0].Trim();
				if (aFilter.Length > 1) sName = aFilter[1].Trim();
				if (aFilter.Length > 2) sAddress = aFilter[2].Trim();
				if (aFilter.Length > 3) sCity = aFilter[3].Trim();
				if (aFilter.Length > 4) sState = aFilter[4].Trim();
				if (aFilter.Length > 5) sZip = aFilter[5].Trim();
				if (aFilter.Length > 6) iBegIdx = GetInt32(aFilter[6].Trim());
			}
			XLocation_GetByFilter(sName, sAddress, sCity, sState, sZip, iBegIdx, iCurrent);
		}
        public void XLocation_GetByFilter(string sName, string sAddress, string sCity, string sState, string sZip, int iBegIdx, int iCurrent)
        {
            this.aXLocationList = BPXLocationMgr.FindByFilter(sName, sAddress, sCity, sState, sZip, iBegIdx, iCurrent);
            this.labelN.Content = "#: " + this.aXLocationList.Count.ToString();
			this.ShowXLocationList(this.dgLocation);
        }
		public void SaveXLocation(XLocation aLoc)
        {
            BPXLocationMgr.Save(aLoc);
        }
		private void ShowXLocationList(DataGrid dg)
		{
			// Clearing ItemsSource first makes the grid rebind even when the same collection is
			// assigned again.
			dg.ItemsSource = null;
			dg.ItemsSource = this.aXLocationList;
		}
		private void ShowXLocationUI(XLocation aLoc)
		{
			if (aLoc == null) aLoc = new XLocation();
			this.ucXLocation.ShowData(aLoc);
		}
		// +++++++++++++++++++++++================== user coded
		private void DataGrid_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
		{
			// While tp.iSelectAble is 0, selection changes do not reach the form.
			if (MainWindow.tp.iSelectAble == 0) return;
			if (this.dgLocation.SelectedItem == null) return;
			XLocation aLoc = (XLocation)this.dgLocation.SelectedItem;
			this.ShowXLocationUI(aLoc);
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Button b = (Button)sender;
			if (b == null) return;
			if (b == this.btnNext)
			{
				// At the last row, or with an empty list where Count - 1 is -1, nothing happens;
				// with no selection (-1), the first step selects row 0.
				if (this.dgLocation.SelectedIndex >= this.aXLocationList.Count - 1) return;
				this.dgLocation.SelectedIndex++;
				if (this.dgLocation.SelectedIndex == this.aXLocationList.Count - 1) this.btnNext.IsEnabled = false;
				else this.btnNext.IsEnabled = true;
				if (this.dgLocation.SelectedIndex > 0) this.btnPrev.IsEnabled = true;
				else this.btnPrev.IsEnabled = false;
				this.dgLocation.ScrollIntoView(this.dgLocation.SelectedItem, this.dgLocation.Columns[0]);
			}
			else if (b == this.btnPrev)
			{
				// With the first row selected or nothing selected, Prev does nothing.
				if (this.dgLocation.SelectedIndex <= 0) return;
				this.dgLocation.SelectedIndex--;
				if (this.dgLocation.SelectedIndex == 0) this.btnPrev.IsEnabled = false;
				else this.btnPrev.IsEnabled = true;
				if (this.dgLocation.SelectedIndex == this.aXLocationList.Count - 1) this.btnNext.IsEnabled = false;
				else this.btnNext.IsEnabled = true;
				this.dgLocation.ScrollIntoView(this.dgLocation.SelectedItem, this.dgLocation.Columns[0]);
			}
			else if (b == this.btnFilter)
			{
				this.FetchXLocationList();
			}
			else if (b == this.btnExit)
			{
				this.Close();
			}

		}
		private void labFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			PatientFilter fdlg = new PatientFilter(this.tbFilter.Text.Trim());
			fdlg.Owner = this;
			if (fdlg.ShowDialog() == true)
			{
				// PatientFilter gives "ID;Name;Sex;BegAge;EndAge;BegIdx"; only the name and start index
				// apply to locations, in fields 1 and 6 of the location filter.
				string[] aFilter = fdlg.sFilter.Split(';');
				// The leading semicolon leaves field 0 empty; a name Lee and start 10 give
				// ";Lee;;;;;10", which is seven fields.
				this.tbFilter.Text = ";" + aFilter[1] + ";;;;;" + aFilter[5];
				this.FetchXLocationList();
			}
		}
		// ########################################
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			MainWindow.tp.wXLocationPage = null;
		}
	}
}
