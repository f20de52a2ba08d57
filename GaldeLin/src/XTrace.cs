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
  public class XTrace
  {
        public List<InputFact> aInputFactList;
        public XTrace()
        {
        }
        public XTrace(List<InputFact> inputFactList)
        {
            aInputFactList = inputFactList;
        }
        /// <summary>
        /// Each fact goes on its own line after a CRLF, so a non-empty result starts with a line
        /// break and an empty list gives an empty string.
        /// </summary>
        public string toStr()
        {
            string str = "";
            foreach (InputFact inputF in aInputFactList)
            {
                str += "\r\n" + inputF.toStr("  ");
            }
            return str;
        }
    }

  public class XTrace2
  {
        public List<XInputFact> aXInputFactList;
        public XTrace2()
        {
        }
        public XTrace2(List<XInputFact> inputFactList)
        {
            aXInputFactList = inputFactList;
        }
        /// <summary>
        /// Same layout as XTrace.toStr, for XInputFact entries.
        /// </summary>
        public string toStr()
        {
            string str = "";
            foreach (XInputFact inputF in aXInputFactList)
            {
                str += "\r\n" + inputF.toStr("  ");
            }
            return str;
        }
    }
    /// <summary>
    /// BookingDlg.xaml 的交互逻辑
    /// </summary>
    public partial class BookingDlg : Window
    {
        public WHelper.CBHandler pShowCB = null;
        public ObservableCollection<XBookingTSlot> aXBookings;
        public string sDate;
        public ObservableCollection<XBookingTSlot> aXBookingAvailList;
        public XMDDoctor aXMDDoctor;
        public XMDPatientNew aXMDPatientNew;
        public XLocation aXLocation;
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
            SchType = _schType.ToString();
            SchLength = _length;
            aXLocation = _location;
            SchReason = "";
            
            aXBookingAvailList = new ObservableCollection<XBookingTSlot>();
            foreach (object o in _xbookings)
            {
                // Every item of _xbookings must be an XBookingTSlot, or this cast throws
                // InvalidCastException.
                XBookingTSlot sl = (XBookingTSlot)o;       
                // The reason comes from the first slot with a non-empty Reason.
                if (string.IsNullOrEmpty(SchReason)) SchReason = sl.Reason;
                // iGrpID ends as the GrpID of the last slot that has one above zero. _newGrp is
                // used only when no slot carries a group, so slots already in a group keep it.
                if (sl.GrpID > 0) iGrpID = sl.GrpID;                
                aXBookingAvailList.Add(sl);
            }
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
            // The total comes from the length the caller passed in, not from the number of slots
            // listed.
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
                // The caller reads aXBookings after the dialog closes. Null means Cancel or a
                // close without OK, because only OK fills it.
                this.aXBookings = null;
                this.Close();
                return;
            }
            else if (pBtn == btnOK)
            {
                SchReason = tbReason.Text;
                this.aXBookings = new ObservableCollection<XBookingTSlot>();
                foreach (XBookingTSlot sl in this.aXBookingAvailList)
                {
                    XBookingTSlot sl1= XBookingTSlot.Copy(sl);
                    // GetMDAppointmentList lists a group only when its GrpID is above zero and its
                    // first slot is not available, so the GrpID and IsAvailable stamps here decide
                    // whether the booking shows up there.
                    sl1.GrpID = iGrpID;
                    sl1.LocationIDX = aXLocation != null ? aXLocation.IDX : -1;                    
                    sl1.PatientIDX = aXMDPatientNew.IDX;
                    sl1.PatientName = aXMDPatientNew.FullName;
                    sl1.ColorSet = "Azure";
                    sl1.SchType = SchType;
                    sl1.IsAvailable = false;
                    sl1.Reason = SchReason;
                    this.aXBookings.Add(sl1);
                }                
                this.Close();
            }
        }
    }

    public partial class MDAppointmentPage : Window
    {
        public ObservableCollection<XMDBooking> aXMDBookingList = null;

        public List<XMDAppointment> aXMDAppointmentListALL = null;
        public List<XMDAppointment> xLVAppointmentList= null;       
        public int nAppointmentCount = 0;  
      
        public string ServiceError;
        public int iRtn;
        public string sRtnStr;            
              
        public MDAppointmentPage()
        {
            WHelper.XSupport_LogInfo("MDAppointmentPage", "Starting");
            InitializeComponent();    
        }
           

        #region private methods      


        private void MDAppointmentPage_Loaded(object sender, RoutedEventArgs e)
        {
          
            ucMDAppointment.SetMode(0);
            ucMDAppointment.ShowMode();
            // Lets the detail control trigger UpdateLV to rebind the grid.
            ucMDAppointment.pShowCB = new WHelper.CBHandler2((object o1, object o2) => UpdateLV(o1, o2));

            //Get list from local repository
            aXMDBookingList = GaldeLin.CoreBT.BPXMDBookingMgr.aXMDBookingList;
            GetMDAppointmentList();
            FetchBookingList();
        }
        public void GetMDAppointmentList()
        {
            // The list is reused and cleared, so repeated loads do not stack duplicate
            // appointments.
            if (aXMDAppointmentListALL == null) aXMDAppointmentListALL = new List<XMDAppointment>();
            else aXMDAppointmentListALL.Clear();
            
            if (aXMDBookingList != null)
            {
                foreach (XMDBooking b in aXMDBookingList)
                {
                    foreach (XBookingDay d in b.aXBookingDays)
                    {

                        // Slots that share a GrpID form one appointment. GroupBy keeps list order,
                        // so the first slot of each group in d.aXBookingList supplies the start
                        // time, patient, location, type and reason for the whole appointment.
                        var groupedBookings = d.aXBookingList.GroupBy(row => row.GrpID).Select(bk => new
                        {
                            GrpID = bk.Key,
                            aTSlot = bk.First(),
                            CountOfItems = (bk.Count() > 0) ? bk.Count() : 0
                        });

                        foreach (var gpBooking in groupedBookings)
                        {
                            // A GrpID of zero or less marks slots that belong to no appointment.
                            // Only the first slot's IsAvailable is checked for the whole group.
                            if (gpBooking.GrpID <= 0) continue;
                            if (gpBooking.aTSlot.IsAvailable == true) continue;
                            // Every slot in a group counts as 15 minutes, so a group of 3 slots is
                            // listed as a 45-minute appointment.
                            int iSchLength = gpBooking.CountOfItems * 15;

                            // booked Appointment
                            XMDAppointment appt = new XMDAppointment();
                            
                            if (gpBooking.aTSlot.LocationIDX > 0)  
                            {
                                XLocation locationInfo = GaldeLin.CoreBT.BPXLocationMgr.Find(gpBooking.aTSlot.LocationIDX);
                                if (locationInfo != null)
                                    appt.Location = locationInfo.Name;
                                else
                                    appt.Location = "";
                            }
                            else
                                appt.Location = "";


                            appt.ProviderIDX = b.ProviderIDX;
                            appt.ProviderName = b.ProviderName;
                            appt.apptIDX = b.IDX;
                            appt.bookDayIDX = d.IDX;
                            // The filter parses this text back with WHelper.GetDateTime for its
                            // range checks, so the stored format decides how dates compare.
                            appt.SchDate = d.XDate.ToString("MM/dd/yyyy");
                            appt.timeSlotGrpIDX = gpBooking.aTSlot.GrpID;
                            appt.PatientIDX = gpBooking.aTSlot.PatientIDX;
                            appt.PatientName = gpBooking.aTSlot.PatientName;
                            appt.SchTime = gpBooking.aTSlot.TSlot;
                            appt.PatientIDX = gpBooking.aTSlot.PatientIDX;
                            appt.PatientName = gpBooking.aTSlot.PatientName;  

                            appt.SchLength = iSchLength;
                            appt.LocationIDX = gpBooking.aTSlot.LocationIDX;
                            appt.Location = GaldeLin.CoreBT.BPXLocationMgr.GetName(gpBooking.aTSlot.LocationIDX);                          
                            appt.SchType = gpBooking.aTSlot.SchType;
                            appt.Reason = gpBooking.aTSlot.Reason;
                            appt.Note = gpBooking.aTSlot.Note;
                            aXMDAppointmentListALL.Add(appt);                            
                        }
                     }
                }
            }  
        }

        public void UpdateLV(object o1, object o2)
        {
            int iSelect = lvAppointmentList.SelectedIndex;
            // Setting ItemsSource to null first makes the grid re-read xLVAppointmentList, which
            // as a List raises no change notifications. The selection is then restored by
            // position, not by item.
            lvAppointmentList.ItemsSource = null;
            lvAppointmentList.ItemsSource = xLVAppointmentList;
            lvAppointmentList.SelectedIndex = iSelect;
        }
        private void FetchBookingList()
        {
            DateTime? startDt = dpFilterDate.SelectedDate;
            int nday = WHelper.GetInt32(tbNDays.Text);
            // A day count of zero or less falls back to a single day.
            if (!(nday>0)) nday = 1;
            string patName = tbFilterPatName.Text;
            string proName = tbFilterProName.Text;          
            MDAppointment_GetByFilter(startDt, nday, patName, proName);
        }
        public void MDAppointment_GetByFilter(DateTime? startDt, int nday, string patName, string proName)
        {
            DateTime? endDt=null;
            // With no date picked, endDt stays null, both date bounds are skipped and nday has no
            // effect.
            if (startDt.HasValue) endDt = startDt.Value.AddDays(nday);
            
            xLVAppointmentList = new List<XMDAppointment>();
            foreach (XMDAppointment a in aXMDAppointmentListALL)
            {
                // The start bound is inclusive and the end bound exclusive, so nday = 1 lists the
                // start day only.
                if (    ((startDt.HasValue && WHelper.GetDateTime(a.SchDate) >= startDt)
                            || !startDt.HasValue)
                        && ((endDt.HasValue && WHelper.GetDateTime(a.SchDate) < endDt)
                            || !endDt.HasValue)
                        &&((string.IsNullOrEmpty(patName) || a.PatientName.IndexOf(patName) >= 0)
                            &&
                            (string.IsNullOrEmpty(proName) || a.ProviderName.IndexOf(proName) >= 0))                            
                       )
                {
                    xLVAppointmentList.Add(a);
                }
            }
            // This holds the unfiltered total. The label text set here is replaced in
            // ShowAppointmentList by the filtered count.
            nAppointmentCount = aXMDAppointmentListALL.Count;
            labelN.Content = "#: " + nAppointmentCount.ToString();

            ShowAppointmentList(lvAppointmentList);
        }

        public void SaveBooking(XMDBooking aBooking)
        {           
            GaldeLin.CoreBT.BPXMDBookingMgr.Save(aBooking);
        }
        
        private void ShowAppointmentList(DataGrid dg)
        {
            dg.SelectedItem=null;
            dg.ItemsSource = null;            

            // Selection is cleared on every rebind, so Prev starts disabled and Next is enabled
            // only when there are at least two rows.
            btnPrev.IsEnabled = false;
            if (xLVAppointmentList.Count > 1) btnNext.IsEnabled = true;
            else btnNext.IsEnabled = false;

            if (xLVAppointmentList != null) labelN.Content = "#: " + xLVAppointmentList.Count.ToString();
            else labelN.Content = "#: 0";
            dg.ItemsSource = xLVAppointmentList;
            dg.SelectedItem = null;
        }
       
        private void ShowAppointmentUI(XMDAppointment a)
        {           
            if (a == null) a = new XMDAppointment();
            ucMDAppointment.ShowData(a);           
        }

        #endregion 

        private void lvAppointmentList_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection also changes to null when ShowAppointmentList rebinds the grid. That case
            // and iSelectAble == 0 leave the detail panel as it is.
            if (MainWindow.tp.iSelectAble == 0 || lvAppointmentList.SelectedItem == null) return;
            XMDAppointment a = (XMDAppointment)lvAppointmentList.SelectedItem;           
            ShowAppointmentUI(a);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button pBtn = (Button)sender;
            if (pBtn == null) return;
            if (pBtn == btnNext)
            {
                if (lvAppointmentList.SelectedIndex < xLVAppointmentList.Count - 1)
                {
                    // Stepping SelectedIndex also goes through
                    // lvAppointmentList_SelectedIndexChanged, which refreshes the detail panel.
                    lvAppointmentList.SelectedIndex++;
                    if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                        btnNext.IsEnabled = false;
                    else
                        btnNext.IsEnabled = true;
                    if (lvAppointmentList.SelectedIndex > 0)
                        btnPrev.IsEnabled = true;
                    else
                        btnPrev.IsEnabled = false;

                    lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);                  
                }
                return;
            }
            if (pBtn == btnPrev)
            {
                if (lvAppointmentList.SelectedIndex > 0)
                {
                    lvAppointmentList.SelectedIndex--;
                    if (lvAppointmentList.SelectedIndex == 0)
                        btnPrev.IsEnabled = false;
                    else
                        btnPrev.IsEnabled = true;
                    if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                        btnNext.IsEnabled = false;
                    else
                        btnNext.IsEnabled = true;
                    lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);                    
                }
                return;
            }
            if (pBtn == btnFilter)
            {
                FetchBookingList();
                return;
            }
            if (pBtn == btnExit)
            {
                Close();
                return;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the page reference kept in MainWindow.tp so that it no longer points at this
            // closed window.
            MainWindow.tp.wMDAppointmentPage = null;
        }
    }
}
