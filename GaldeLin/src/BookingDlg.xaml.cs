/*
 * Shows a booking of time slots already chosen for a patient with a doctor, and on OK turns them
 * into booked slots. The constructor takes the slots, the first non-empty reason and a group ID,
 * then Window_Loaded fills the fields through ShowData. Button_Click leaves aXBookings null on
 * Cancel, or on OK fills it with one marked copy per slot, and then closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Data;

using System.ComponentModel;
using System.Printing;
using System.Collections.ObjectModel;
using System.Windows.Markup;
using System.IO.Packaging;
using System.Xml.Serialization;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

 
namespace GaldeLin
{
    /// <summary>
    /// BookingDlg.xaml 的交互逻辑
    /// </summary>
    public partial class BookingDlg : Window
    {
        public WHelper.CBHandler pShowCB = null;
        /// <summary>
        /// This stays null until OK fills it, so it is still null after Cancel or after the window
        /// is closed any other way.
        /// </summary>
        public ObservableCollection<XBookingTSlot> aXBookings;
        public string sDate;
        public ObservableCollection<XBookingTSlot> aXBookingAvailList;
        public XMDDoctor aXMDDoctor;
        public XMDPatientNew aXMDPatientNew;
        public XLocation aXLocation;
        /// <summary>
        /// Every booked slot gets this group: the GrpID of a passed slot when one is above zero,
        /// otherwise the group number passed in.
        /// </summary>
        public int iGrpID = -1;
        public string SchType;
        public int SchLength;
        public string SchReason;
        public BookingDlg()
        {
            InitializeComponent();
        }
        public BookingDlg(string _date, System.Collections.IList _xbookings, XMDDoctor _doctor, XMDPatientNew _patient, object _schType, int _length, XLocation _location, int _newGrp) 
        {
            InitializeComponent();
                     
            sDate = _date;          
            aXMDDoctor = _doctor;
            aXMDPatientNew = _patient;
            // _schType must not be null, because ToString is called on it.
            SchType = _schType.ToString();
            SchLength = _length;
            aXLocation = _location;
            SchReason = "";
            
            aXBookingAvailList = new ObservableCollection<XBookingTSlot>();
            // Every item of _xbookings must be an XBookingTSlot, or the loop's cast throws
            // InvalidCastException.
            foreach (XBookingTSlot sl in _xbookings)
            {
                if (string.IsNullOrEmpty(SchReason)) SchReason = sl.Reason;
                // A later positive GrpID overwrites an earlier one, so slots with GrpID 0, 7 and 9
                // leave 9.
                if (sl.GrpID > 0) iGrpID = sl.GrpID;                
                aXBookingAvailList.Add(sl);
            }
            // If it is still -1, no slot had a positive GrpID, so the passed _newGrp is used.
            if (iGrpID < 0) iGrpID = _newGrp;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowData();
        }
        public void ShowData()
        {            
            tbSchType.Text = SchType;
            tbDate.Text = sDate;
            lbTimes.ItemsSource = aXBookingAvailList;
            tbPatient.Text = aXMDPatientNew.FullName;
            tbProvider.Text = aXMDDoctor.Name;
            // A doctor with no location books with none (LocationIDX -1).
            tbLocation.Text = aXLocation?.Name;            
            tbReason.Text = SchReason;
            // A SchLength of 45 shows as "Total booked time: 45 minutes".
            this.labelTime.Content = "Time Slots:  (Total booked time: " + SchLength.ToString() + " minutes)";
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {          
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button pBtn = (Button)sender;
            if (pBtn == null) return;
            if (pBtn == btnCancel)
            {
                this.aXBookings = null;
                this.Close();
                return;
            }
            else if (pBtn == btnOK)
            {
                // The reason is read back from the box, so an edit made in the dialog reaches
                // every slot.
                SchReason = tbReason.Text;
                this.aXBookings = new ObservableCollection<XBookingTSlot>();
                foreach (XBookingTSlot sl in this.aXBookingAvailList)
                {
                    XBookingTSlot sl1= XBookingTSlot.Copy(sl);
                    // Every slot gets the same iGrpID, so the slots of one booking share one
                    // group.
                    sl1.GrpID = iGrpID;
                    sl1.LocationIDX = aXLocation != null ? aXLocation.IDX : -1;                    
                    sl1.PatientIDX = aXMDPatientNew.IDX;
                    sl1.PatientName = aXMDPatientNew.FullName;
                    sl1.ColorSet = "Azure";
                    sl1.SchType = SchType;
                    // IsAvailable false and the Azure color set mark the copy as taken; these
                    // fields are set on what Copy returns, not on the entries of
                    // aXBookingAvailList.
                    sl1.IsAvailable = false;
                    sl1.Reason = SchReason;
                    this.aXBookings.Add(sl1);
                }                
                this.Close();
            }
        }
    }
}
