/*
 * Edits a list of XMDDoctor records in a DataGrid bound to aXMDDoctorList, which is set through
 * ShowData or at Loaded. Menu items and buttons share one click handler that adds, copies, pastes,
 * cuts or edits rows by changing the list itself. Find selects the next row that matches a query,
 * and every selection change is passed on to pShowCB. Copy and Paste share aXMDDoctorCopy, so
 * Paste does nothing until a Copy has run.
 */
using GaldeLin.CoreVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDDoctorDG.xaml
    /// </summary>
    public partial class UCMDDoctorDG : UserControl
    {
        /// <summary>
        /// Called with the selected item on every selection change, or with null when the selection
        /// clears, and always with -1.
        /// </summary>
        public WHelper.CBHandler2 pShowCB = null;
        public UCMDDoctor ucMDDoctor = null;
        public ObservableCollection<XMDDoctor> aXMDDoctorList;
        public XMDDoctor aXMDDoctor;
        public XMDDoctor aXMDDoctorCopy = null;

        public UCMDDoctorDG()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            dg.ItemsSource = aXMDDoctorList;
        }

        public void ShowData(ObservableCollection<XMDDoctor> aList)
        {
            aXMDDoctorList = aList;
            dg.ItemsSource = aXMDDoctorList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Menu items are matched by their Header text and buttons by their Name, so these must
            // read exactly Clear, Add, Copy, Paste, Cut or Edit.
            MenuItem mi = sender as MenuItem;
            String aName = "";
            if (mi != null) aName = mi.Header.ToString();
            else
            {
                Button bt = sender as Button;
                if (bt == null) return;
                aName = bt.Name;
            }

            XMDDoctor cc = null;
            int n = -1;
            if (dg.SelectedItem != null) cc = dg.SelectedItem as XMDDoctor;
            switch (aName)
            {
                case "Clear":
                    // Only unbinds the grid; the list keeps its rows, and a later Add or Paste
                    // binds it again.
                    dg.ItemsSource = null;
                    break;
                case "Add":
                    dg.ItemsSource = null;
                    if (cc != null)
                    {
                        n = (aXMDDoctorList != null) ? aXMDDoctorList.IndexOf(cc) : -1;
                    }
                    else n = -1;

                    if (aXMDDoctorList == null) aXMDDoctorList = new ObservableCollection<XMDDoctor>();
                    // The blank row goes before the selected row. With three rows and the second
                    // selected, n is 1, so the new row becomes the second. With no selection it
                    // goes last.
                    if (n >= 0 && n < aXMDDoctorList.Count) aXMDDoctorList.Insert(n, new XMDDoctor());
                    else aXMDDoctorList.Add(new XMDDoctor());
                    dg.ItemsSource = aXMDDoctorList;
                    break;
                case "Copy":
                    if (cc != null)
                    {
                        // Stores a copy rather than the row itself, so later edits to that row do
                        // not change what is pasted.
                        aXMDDoctorCopy = XMDDoctor.Copy(cc, true, true);
                    }
                    break;
                case "Paste":
                    // Nothing is pasted until something has been copied.
                    if (aXMDDoctorCopy == null) break;
                    if (cc != null && (aXMDDoctorList != null))
                    {
                        if (MessageBox.Show("Are you sure of replacing the selected Item?", "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            dg.ItemsSource = null;
                            n = aXMDDoctorList.IndexOf(cc);
                            // Each paste makes a fresh copy, so one copied record can be pasted
                            // many times as separate objects. Replacing uses the flags true, true,
                            // while appending below uses false, true.
                            if (n >= 0 && n < aXMDDoctorList.Count) aXMDDoctorList[n] = XMDDoctor.Copy(aXMDDoctorCopy, true, true);
                            dg.ItemsSource = aXMDDoctorList;
                        }
                    }
                    else
                    {
                        dg.ItemsSource = null;
                        if (aXMDDoctorCopy != null) aXMDDoctorList.Add(XMDDoctor.Copy(aXMDDoctorCopy, false, true));
                        dg.ItemsSource = aXMDDoctorList;
                    }
                    break;
                case "Cut":
                    if (cc != null && (aXMDDoctorList != null))
                    {
                        if (MessageBox.Show("are you sure of delete the selected item? ", "WARNING", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // The grid stays bound here, and the removal reaches it through the
                            // ObservableCollection change notification.
                            aXMDDoctorList.Remove(cc);
                        }
                    }
                    break;
                case "Edit":
                    WMDDoctor w1 = new WMDDoctor(dg.SelectedItem as XMDDoctor);
                    w1.ShowDialog();
                    break;
            }
        }

        public void Find(String sWant)
        {
            if (aXMDDoctorList == null) return;
            // The search starts on the row after the selected one, or at row 0 when nothing is
            // selected. It does not wrap to the top, so repeated calls step through the matches.
            int i = dg.SelectedIndex;
            if (i < 0 || i > aXMDDoctorList.Count) i = 0;
            else i++;
            // Cleared first, so no row stays selected when nothing matches.
            dg.SelectedIndex = -1;
            bool b = WHelper.IsInt32(sWant);
            int n = -1;
            // When WHelper.IsInt32 accepts the query, it also matches any row whose Age is that
            // number or more. For example, "40" picks a row with Age 52 even if no text field
            // contains "40".
            if (b) n = WHelper.GetInt32(sWant);

            // Text fields match by case-sensitive substring. The first matching row is selected
            // and the loop stops.
            for (int i0 = i; i0 < aXMDDoctorList.Count; i0++)
            {
                // A null field, as in a row from the grid's Add, is empty text.
                if ((aXMDDoctorList[i0].Name ?? "").IndexOf(sWant) >= 0 ||
                    (aXMDDoctorList[i0].Sex ?? "").IndexOf(sWant) >= 0 ||
                    (aXMDDoctorList[i0].Speciality ?? "").IndexOf(sWant) >= 0 ||
                    (aXMDDoctorList[i0].Phone ?? "").IndexOf(sWant) >= 0 ||
                    ((n >= 0) && (aXMDDoctorList[i0].Age >= n)))
                {
                    dg.SelectedIndex = i0;
                    break;
                }
            }
        }

        private void dg_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (pShowCB != null)
            {
                pShowCB(dg.SelectedItem, -1);
            }
        }
    }
}
