/*
 * Lets the user pick one doctor from the list held by BPXMDDoctorMgr, optionally narrowed by a
 * filter text. On load the grid shows the whole shared list, and each Filter click rebuilds
 * aXMDDoctorList from that shared list and rebinds the grid. The caller reads aXMDDoctor after
 * ShowDialog returns: OK leaves the selected row, or null if none is selected, and Cancel leaves
 * null. Closing the window any other way keeps the doctor given to the constructor.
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
    /// Interaction logic for SelectDoctorDlg.xaml
    /// </summary>
    public partial class SelectDoctorDlg : Window
    {
        public XMDDoctor aXMDDoctor;
        public ObservableCollection<XMDDoctor> aXMDDoctorList = null;

        public SelectDoctorDlg()
        {
            InitializeComponent();
        }
        public SelectDoctorDlg(XMDDoctor a)
        {
            InitializeComponent();
            aXMDDoctor = a;
        }

        /// <summary>
        /// Binds the grid to the manager's own list object, so the count shown is of every doctor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            aXMDDoctorList = BPXMDDoctorMgr.aXMDDoctorList;
            dgDoctor.ItemsSource = aXMDDoctorList;
            labelN.Content = "#: " + aXMDDoctorList.Count.ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button aButton = sender as Button;
            if (aButton == null) return;
            if (aButton == btnFilter)
            {
                FetchDoctorList(tbFilter.Text);
            }
            else if (aButton == btnCancel)
            {
                aXMDDoctor = null;
                Close();
            }
            else if (aButton == btnOK)
            {
                aXMDDoctor = dgDoctor.SelectedItem as XMDDoctor;
                Close();
            }
        }

        /// <summary>
        /// A doctor matches when Name, Sex, Speciality or Phone contains the text, or when the age
        /// test passes. An empty text matches every doctor, because IndexOf of an empty string
        /// returns 0.
        /// </summary>
        public void FetchDoctorList(string sWant)
        {
            // Cleared first, so that if the manager holds no list, the grid is left empty and the
            // count label is not updated.
            dgDoctor.ItemsSource = null;
            if (BPXMDDoctorMgr.aXMDDoctorList == null) return;

            // Text that is a whole number adds an age test: "40" also matches doctors aged 40, 52
            // and so on. Otherwise iAge stays -1 and the age test is off.
            bool isInt32 = WHelper.IsInt32(sWant);
            int iAge = -1;
            if (isInt32) iAge = WHelper.GetInt32(sWant);
            aXMDDoctorList = new ObservableCollection<XMDDoctor>();
            foreach (XMDDoctor a in BPXMDDoctorMgr.aXMDDoctorList)
            {
                if (a.Name.IndexOf(sWant) >= 0 || a.Sex.IndexOf(sWant) >= 0 || a.Speciality.IndexOf(sWant) >= 0 || a.Phone.IndexOf(sWant) >= 0 || (iAge >= 0 && a.Age >= iAge))
                {
                    aXMDDoctorList.Add(a);
                }
            }
            dgDoctor.ItemsSource = aXMDDoctorList;
            labelN.Content = "#: " + aXMDDoctorList.Count.ToString();
        }
    }
}
