/*
 * Lets the user pick one location from the list held by BPXLocationMgr, with the same load, filter
 * and OK/Cancel flow as the doctor picker. After ShowDialog the caller reads aXLocation. It holds
 * the selected row on OK (null if none is selected) and null on Cancel. If the window is closed
 * any other way, it keeps the constructor's value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for SelectLocationDlg.xaml
    /// </summary>
    public partial class SelectLocationDlg : Window
    {
        public XLocation aXLocation;
        public ObservableCollection<XLocation> aXLocationList = null;


        public SelectLocationDlg()
        {
            InitializeComponent();
        }
        public SelectLocationDlg(XLocation a)
        {
            InitializeComponent();
            aXLocation = a;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            aXLocationList = BPXLocationMgr.aXLocationList;
            dgLocation.ItemsSource = aXLocationList;
            labelN.Content = "#: " + aXLocationList.Count.ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aButton = sender as Button;
            if (aButton == null) return;
            if (aButton == btnFilter)
            {
                FetchLocationList(tbFilter.Text);
            }
            else if (aButton == btnCancel)
            {
                aXLocation = null;
                Close();
            }
            else if (aButton == btnOK)
            {
                aXLocation = dgLocation.SelectedItem as XLocation;
                Close();
            }
        }

        /// <summary>
        /// Keeps each location whose Name, Address, City, State or Zip contains the text. An empty
        /// text keeps all of them, since IndexOf of an empty string returns 0. The matches go into
        /// a new collection, so this method does not change the manager's list.
        /// </summary>
        public void FetchLocationList(string sWant)
        {
            // Detached first, so a missing manager list leaves the grid empty and the count
            // unchanged.
            dgLocation.ItemsSource = null;
            if (BPXLocationMgr.aXLocationList == null) return;

            aXLocationList = new ObservableCollection<XLocation>();
            foreach (XLocation a in BPXLocationMgr.aXLocationList)
            {
                if (a.Name.IndexOf(sWant) >= 0 || a.Address.IndexOf(sWant) >= 0 || a.City.IndexOf(sWant) >= 0 || a.State.IndexOf(sWant) >= 0 || a.Zip.IndexOf(sWant) >= 0)
                {
                    aXLocationList.Add(a);
                }
            }
            dgLocation.ItemsSource = aXLocationList;
            labelN.Content = "#: " + aXLocationList.Count.ToString();
        }
    }
}
