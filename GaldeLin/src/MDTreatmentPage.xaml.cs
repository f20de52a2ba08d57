/*
 * A window that lists booked appointments, filters them, and shows the chosen appointment's
 * patient and treatment history, where treatments can be created, copied, edited and deleted. On
 * load it turns the booking manager's bookings into one flat appointment list, then filters that
 * list into the grid. Choosing a grid row loads the patient, and then the patient's visits, newest
 * first, into the history list. Choosing a visit fills the ucMDCure form. The chosen appointment,
 * patient, visit and copied visit are kept in public fields, which the button handlers read and
 * replace.
 */
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.UILibraryWPF;
using Point = System.Windows.Point;
using Path = System.IO.Path;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDTreatmentPage.xaml
    /// </summary>
    public partial class MDTreatmentPage : System.Windows.Window
    {
        public String ServiceError;
        public int iRtn;
        public string sRtnStr;

        /// <summary>
        /// The booking manager's own collection, taken at load; this window reads it but never
        /// replaces it.
        /// </summary>
        public ObservableCollection<XMDBooking> aXMDBookingList = null;
        /// <summary>
        /// Every booked appointment from all bookings, one entry per slot group;
        /// GetMDAppointmentList clears and refills this same list.
        /// </summary>
        public List<XMDAppointment> aXMDAppointmentListALL = null;
        /// <summary>
        /// The filtered subset bound to the grid; a new list is built on each filter, and the Next
        /// and Prev bounds are checked against it.
        /// </summary>
        public List<XMDAppointment> xLVAppointmentList = null;
        /// <summary>
        /// The appointment last chosen in the grid; the Treatment button refuses to start while it
        /// is null.
        /// </summary>
        public XMDAppointment aXMDAppointment = null;
        public int nAppointmentCount = 0;
        /// <summary>
        /// Looked up by the appointment's PatientIDX, so it is null when no patient matches; the
        /// history and form then stay empty.
        /// </summary>
        public XMDPatient aXMDPatient = null;
        public List<XMDCure> aXMDCureList = null;
        public XMDCure aXMDCure = null;
        /// <summary>
        /// Set only by the Copy button; used as the starting record for each visit later opened
        /// with the Treatment button.
        /// </summary>
        public XMDCure aXMDCureCopy = null;

        public MDTreatmentPage()
        {
            WHelper.XSupport_LogInfo("MDTreatmentPage", "Starting");
            InitializeComponent();
        }
        /// <summary>
        /// The order matters: GetMDAppointmentList must fill aXMDAppointmentListALL before
        /// FetchBookingList filters it, since the filter loops over that list and a foreach over
        /// null throws.
        /// </summary>
        private void MDTreatmentPage_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();

            // Mirgate into appointment UI....
            ucMDAppointment.SetMode(2);
            ucMDAppointment.ShowMode();
            // The appointment control is given a callback that rebinds the grid through UpdateLV,
            // so its edits show in the list.
            ucMDAppointment.pShowCB = new WHelper.CBHandler2((o1, o2) => UpdateLV(o1, o2));

            aXMDBookingList = BPXMDBookingMgr.aXMDBookingList;
            GetMDAppointmentList();
            FetchBookingList();
        }
        /// <summary>
        /// Fills labels, grid column headers and tab headers from the RS_ChineseMDS resource
        /// strings; most labels get a trailing colon.
        /// </summary>
        private void ShowStaticTextStr() // "静态" English
        {
            labelSex.Text = RS_ChineseMDS.RS_Sex + ":"; //"性别:";
            labelPatient.Text = RS_ChineseMDS.RS_Patient + ":"; //"病人:";
            labelBirthDate.Text = RS_ChineseMDS.RS_BirthDate + ":"; //"出生日期:";
            labelCase.Text = RS_ChineseMDS.RS_Case + ":"; //"病历:";
            labelAge.Text = RS_ChineseMDS.RS_Age + ":"; //"年龄:";
            labelIDX.Text = RS_ChineseMDS.RS_IDX + ":"; //"索引:";
            labelAddress.Text = RS_ChineseMDS.RS_Address + ":"; //"住址:";
            labelPhone.Text = RS_ChineseMDS.RS_Phone + ":"; //"电话:";
            labelNote.Text = RS_ChineseMDS.RS_NoteX + ":"; //"笔记:";
            btnDOB.Content = "?";
            labelGID.Text = RS_ChineseMDS.RS_GID; //"病历号(ID)";

            // The headers are set by column position, so they follow the column order in the XAML.
            lvCureList.Columns[0].Header = RS_ChineseMDS.RS_IDX; ; //"索引号(IDX)";
            lvCureList.Columns[1].Header = RS_ChineseMDS.RS_GID; //"病人号(GID)";
            lvCureList.Columns[2].Header = RS_ChineseMDS.RS_Date; //"时间";
            lvCureList.Columns[3].Header = RS_ChineseMDS.RS_Seq; //"序号";
            lvCureList.Columns[4].Header = RS_ChineseMDS.RS_PatHistory; //"病史";

            tiAppointment.Header = RS_ChineseMDS.RS_Appointment;
            tiPatient.Header = RS_ChineseMDS.RS_PatientData;
            tiCure.Header = RS_ChineseMDS.RS_PatHistory;
            tiExpert.Header = RS_ChineseMDS.RS_Expert;
            // The window opens on the third tab, since the index is zero-based.
            tabData.SelectedIndex = 2;
        }
        /// <summary>
        /// Flattens the bookings into appointments: for each booking and each day, the day's slots
        /// are grouped by GrpID and each group becomes one XMDAppointment. The booking gives the
        /// provider and booking index, the day gives the date, and the group's first slot gives the
        /// patient, time, location, type, reason and note.
        /// </summary>
        public void GetMDAppointmentList()
        {
            if (aXMDAppointmentListALL == null) aXMDAppointmentListALL = new List<XMDAppointment>();
            else aXMDAppointmentListALL.Clear();
            if (aXMDBookingList != null)
            {
                foreach (XMDBooking aXMDBooking in aXMDBookingList) // all bookings
                {
                    // Each booking holds its days, and each day holds its slot list.
                    foreach (XBookingDay aDay in aXMDBooking.aXBookingDays) // for oen booking
                    {
                        // GroupBy keeps groups in the order their keys first appear, so First is
                        // the earliest slot of the group in list order.
                        var groupedBookings = aDay.aXBookingList // one day
                         .GroupBy(row => row.GrpID)
                         .Select(group => new
                         {
                             GrpID = group.Key,
                             First = group.First(),
                             CountOfItems = group.Count()
                         });
                        foreach (var gpBooking in groupedBookings)
                        {
                            // A GrpID of zero or below, or a group whose first slot is still
                            // available, is not a booked appointment and is skipped.
                            if (gpBooking.GrpID <= 0) continue;
                            if (gpBooking.First.IsAvailable == true) continue;

                            // The length grows with the number of slots, e.g. a group of 3 slots
                            // gives 3 * 15 = 45.
                            int nLength = gpBooking.CountOfItems * 15;

                            XMDAppointment aAppointmentInfo = new XMDAppointment();
                            // Get Location Information !!!!!! 
                            if (gpBooking.First.LocationIDX > 0)
                            {
                                XLocation aLocation = BPXLocationMgr.Find(gpBooking.First.LocationIDX);
                                if (aLocation != null) aAppointmentInfo.Location = aLocation.Name;
                                else aAppointmentInfo.Location = "";
                            }
                            else aAppointmentInfo.Location = "";
                            aAppointmentInfo.ProviderIDX = aXMDBooking.ProviderIDX;
                            aAppointmentInfo.ProviderName = aXMDBooking.ProviderName;
                            aAppointmentInfo.apptIDX = aXMDBooking.IDX;
                            aAppointmentInfo.bookDayIDX = aDay.IDX;
                            // The date is stored as text; MDAppointment_GetByFilter parses it back
                            // with WHelper.GetDateTime to compare it with the filter dates.
                            aAppointmentInfo.SchDate = aDay.XDate.ToString("MM/dd/yyyy");
                            aAppointmentInfo.timeSlotGrpIDX = gpBooking.First.GrpID;
                            aAppointmentInfo.PatientIDX = gpBooking.First.PatientIDX;
                            aAppointmentInfo.PatientName = gpBooking.First.PatientName;
                            aAppointmentInfo.SchTime = gpBooking.First.TSlot;
                            aAppointmentInfo.SchLength = nLength;
                            aAppointmentInfo.LocationIDX = gpBooking.First.LocationIDX;
                            aAppointmentInfo.Location = BPXLocationMgr.GetName(gpBooking.First.LocationIDX);
                            aAppointmentInfo.SchType = gpBooking.First.SchType;
                            aAppointmentInfo.Reason = gpBooking.First.Reason;
                            aAppointmentInfo.Note = gpBooking.First.Note;

                            aXMDAppointmentListALL.Add(aAppointmentInfo);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebinds the grid and restores the chosen row; ItemsSource is set to null first because
        /// assigning the same list again is no change to WPF, and the grid would not re-read the
        /// rows.
        /// </summary>
        public void UpdateLV(Object o1, Object o2)
        {
            int i = lvAppointmentList.SelectedIndex;

            lvAppointmentList.ItemsSource = null;
            lvAppointmentList.ItemsSource = xLVAppointmentList;
            lvAppointmentList.SelectedIndex = i;
        }

        /// <summary>
        /// Reads the filter controls; a day count at or below zero becomes 1, so a start date
        /// always covers at least that one day.
        /// </summary>
        private void FetchBookingList()
        {
            DateTime? startDt = dpFilterDate.SelectedDate;
            int nday = WHelper.GetInt32(tbNDays.Text);
            if (nday <= 0) nday = 1;
            string patName = tbFilterPatName.Text;
            string proName = tbFilterProName.Text;
            MDAppointment_GetByFilter(startDt, nday, patName, proName);
        }
        /// <summary>
        /// Builds a new grid list from every flattened appointment that passes all four tests. An
        /// empty name filter lets every row through; otherwise the patient or provider name must
        /// contain the text, using IndexOf's case-sensitive match.
        /// </summary>
        public void MDAppointment_GetByFilter(DateTime? startDt, int nday, string patName, string proName)
        {
            DateTime? endDt;
            // The start bound is inclusive and the end bound exclusive, and SchDate is parsed back
            // at midnight; a start of 03/01 with 2 days lists 03/01 and 03/02. With no start date
            // there is no date bound at all.
            endDt = null; if (startDt != null) endDt = startDt.Value.AddDays(nday);
            xLVAppointmentList = new List<XMDAppointment>();
            foreach (XMDAppointment bk in aXMDAppointmentListALL)
            {
                if (
                (startDt == null || WHelper.GetDateTime(bk.SchDate) >= startDt)
                && (endDt == null || WHelper.GetDateTime(bk.SchDate) < endDt)
                && (String.IsNullOrEmpty(patName) || (bk.PatientName.IndexOf(patName) >= 0))
                && (String.IsNullOrEmpty(proName) || (bk.ProviderName.IndexOf(proName) >= 0)))
                {
                    xLVAppointmentList.Add(bk);
                }
            }
            // labelN is written again by ShowAppointmentList with the filtered count, and that is
            // the count left on screen.
            nAppointmentCount = aXMDAppointmentListALL.Count;
            labelN.Content = "#: " + nAppointmentCount.ToString();
            ShowAppointmentList(lvAppointmentList);
        }
        public void SaveBooking(XMDBooking aBooking)
        {
            BPXMDBookingMgr.Save(aBooking);
        }
        //-----------------------------------------------------
        // COMMON UI Part
        //-----------------------------------------------------
        private void ShowAppointmentList(DataGrid dg)
        {
            dg.SelectedItem = null;
            dg.ItemsSource = null;
            // xLVAppointmentList.Count is read here before the null test on the next line.
            btnPrev.IsEnabled = false; if (xLVAppointmentList.Count > 1) btnNext.IsEnabled = true; else btnNext.IsEnabled = false;
            if (xLVAppointmentList != null) labelN.Content = "#: " + xLVAppointmentList.Count.ToString();
            else labelN.Content = "#: 0";
            dg.ItemsSource = xLVAppointmentList;
            dg.SelectedItem = null;
        }
        /// <summary>
        /// A null appointment is replaced with an empty one, so the control shows blank fields and
        /// not the last appointment.
        /// </summary>
        private void ShowAppointmentUI(XMDAppointment a)
        {
            if (a == null) a = new XMDAppointment();
            ucMDAppointment.ShowData(a);
        }
        //-----------------------------------------------------
        // COMMON UI Part - END 
        //-----------------------------------------------------
        private void lvAppointmentList_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // While MainWindow.tp.iSelectAble is zero, selection changes are ignored and the
            // patient and history stay as they are.
            if (MainWindow.tp.iSelectAble == 0) return;
            // Rebinding clears the selection, which raises this handler with no item; it returns
            // here without touching the patient or history.
            if (lvAppointmentList.SelectedItem == null) return;

            aXMDAppointment = (XMDAppointment)lvAppointmentList.SelectedItem;
            ShowAppointmentUI(aXMDAppointment);

            // The patient is looked up again on every pick, so DisplayXMDPatient and
            // ShowCureHistory always work from the appointment's current patient.
            aXMDPatient = BPXMDPatientMgr.Find(aXMDAppointment.PatientIDX);
            DisplayXMDPatient();

            ShowCureHistory();
        }

        /// <summary>
        /// Selects aSel, a visit just saved, when given; otherwise the latest visit.
        /// </summary>
        private void ShowCureHistory(XMDCure aSel = null)
        {
            lvCureList.ItemsSource = null;
            // Visits are found by the patient's ID, not its IDX; with no patient the list is null
            // and the else branch clears the form.
            aXMDCureList = aXMDPatient != null ? BPXMDCureMgr.FindByPatientID(aXMDPatient.ID) : null;
            if (aXMDCureList != null && aXMDCureList.Count > 0)
            {
                // The list is sorted newest VisitDate first, so index 0 is the latest visit.
                // Setting the selection raises lvCureList_SelectedIndexChanged, which fills the
                // form.
                lvCureList.ItemsSource = aXMDCureList.OrderByDescending(o => o.VisitDate);
                if (aSel != null) lvCureList.SelectedItem = aSel;
                else lvCureList.SelectedIndex = 0;
            }
            else
            {
                // No visits: the form and its players are cleared, so no earlier patient's visit
                // stays to be edited, deleted or copied.
                aXMDCure = null;
                ShowPatientCureUI(null);
            }
        }

        private void lvCureList_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The same iSelectAble gate as the appointment grid; a null item, as during a rebind,
            // is ignored.
            if (MainWindow.tp.iSelectAble == 0) return;
            if (lvCureList.SelectedItem == null) return;
            aXMDCure = (XMDCure)lvCureList.SelectedItem;
            ShowPatientCureUI(aXMDCure);
        }
        //-----------------------------------------------------
        // COMMON UI Part 1 : Patient
        //-----------------------------------------------------
        private void DisplayXMDPatient()
        {
            if (aXMDPatient != null)
            {
                tbIDX.Text = aXMDPatient.IDX.ToString();
                if (aXMDPatient.ID != 0) tbID.Text = aXMDPatient.ID.ToString();
                else tbID.Text = "";
                tbCase.Text = aXMDPatient.PCase;
                tbName.Text = aXMDPatient.Name;
                tbSex.Text = aXMDPatient.Sex;
                tbBirthDay.Text = aXMDPatient.BirthDay;
                if (aXMDPatient.Age != 0)
                    tbAge.Text = aXMDPatient.Age.ToString();
                else tbAge.Text = "";
                tbAddress.Text = aXMDPatient.Address;
                tbPhone.Text = aXMDPatient.Phone;
                tbNote.Text = aXMDPatient.Note;
            }
            else
            {
                tbIDX.Text = "";
                tbID.Text = "";
                tbCase.Text = "";
                tbName.Text = "";
                tbSex.Text = "";
                tbBirthDay.Text = "";
                tbAge.Text = "";
                tbAddress.Text = "";
                tbPhone.Text = "";
                tbNote.Text = "";
            }
        }
        //-----------------------------------------------------
        // COMMON UI Part 2 : Patient Cure
        //-----------------------------------------------------
        private void ShowPatientCureUI(XMDCure aCure)
        {
            if (aCure == null)
            {
                ucMDCure.SetObject(new XMDCure());
            }
            else
            {
                // The Expert tab's patient is refreshed only when a real treatment is shown; an
                // age of zero is shown as blank.
                tbCaseIDX.Text = aXMDPatient.PCase;
                tbPatientSex.Text = aXMDPatient.Sex;
                tbPatientAge.Text = aXMDPatient.Age != 0 ? aXMDPatient.Age.ToString() : "";
                tbPatientName.Text = aXMDPatient.Name;
                ucMDCure.SetObject(aCure);
            }
        }

        //-----------------------------------------------------
        // Button List: Start from here
        //-----------------------------------------------------
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button bn = (System.Windows.Controls.Button)sender;
            if (bn == null) return;
            if (bn == btnNext)
            {
                // Next stops at the last row; e.g. with 3 rows and row 1 chosen it moves to row 2
                // and then disables itself, because 2 equals Count - 1.
                if (lvAppointmentList.SelectedIndex >= xLVAppointmentList.Count - 1) return;
                lvAppointmentList.SelectedIndex += 1;
                if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                    btnNext.IsEnabled = false;
                else btnNext.IsEnabled = true;
                if (lvAppointmentList.SelectedIndex > 0) btnPrev.IsEnabled = true;
                else btnPrev.IsEnabled = false;
                // The newly chosen row is scrolled into view at its first column.
                lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);
            }
            else if (bn == btnPrev)
            {
                // Prev stops at row 0, and after moving it sets both buttons from the new index,
                // the same way Next does.
                if (lvAppointmentList.SelectedIndex <= 0) return;
                lvAppointmentList.SelectedIndex -= 1;
                if (lvAppointmentList.SelectedIndex == 0)
                    btnPrev.IsEnabled = false;
                else btnPrev.IsEnabled = true;
                if (lvAppointmentList.SelectedIndex == xLVAppointmentList.Count - 1)
                    btnNext.IsEnabled = false;
                else btnNext.IsEnabled = true;
                lvAppointmentList.ScrollIntoView(lvAppointmentList.SelectedItem, lvAppointmentList.Columns[0]);
            }
            else if (bn == btnFilter)
            {
                // Only re-filters the list already flattened at load; bookings are not read again
                // from the manager.
                FetchBookingList();
            }
            else if (bn == btnExpertRun)
            {
                // cbRunCmd lists the commands by name, so its text is the command, e.g. "Run|net.json".
                MainWindow.tp.SendTcpOExpertMessage(cbRunCmd.Text + "|" + tbRuleNet.Text.Trim(), s => tbExpertResult.Text = s);
            }
            else if (bn == btnSelectRuleNet)
            {
                OExpert.SelectRuleNet(tbRuleNet);
            }
            else if (bn == btnCopyTreatment)
            {
                if (aXMDCure != null)
                {
                    // Keeps a copy of the shown visit, so later edits to aXMDCure do not change
                    // the stored starting record.
                    aXMDCureCopy = XMDCure.Copy(aXMDCure, false, false);
                }
            }
            else if (bn == btnTreatment)
            {
                if (aXMDAppointment == null)
                {
                    MessageBox.Show("Please select an appointment to start!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    // The patient is looked up again here, so the new visit is tied to the
                    // appointment's current patient and not to whatever the history last showed.
                    aXMDPatient = BPXMDPatientMgr.Find(aXMDAppointment.PatientIDX);
                    if (aXMDPatient == null)
                    {
                        MessageBox.Show("Patient not found!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    MDTreatmentDlg aDlg = new MDTreatmentDlg();
                    aDlg.Owner = this;
                    aDlg.aXMDCureCopy = aXMDCureCopy;
                    aDlg.ucMDCure.editMode = true;
                    // The new visit starts from the copied visit when one is kept, or from an
                    // empty one; it then takes the patient's ID, the doctor of the visit last
                    // shown, the current time, and a Seq one above the record it started from.
                    XMDCure aXCure = new XMDCure();
                    if (aXMDCureCopy != null)
                    {
                        aXCure = XMDCure.Copy(aXMDCureCopy, false, false);
                    }
                    aXCure.ID = aXMDPatient.ID;
                    if (aXMDCure != null) aXCure.Doctor_IDX = aXMDCure.Doctor_IDX;
                    aXCure.VisitDate = DateTime.Now;
                    aXCure.Seq += 1;
                    aDlg.SetObject(aXCure);
                    aDlg.ShowDialog();
                    // The history is reloaded only when the dialog reports fRtn as true, and the
                    // latest visit is then selected.
                    if (aDlg.fRtn == true) ShowCureHistory(); // Refresh
                }
            }
            // This starts a second chain, so it is tested even after a branch above ran; each
            // button matches just one branch, so at most one action runs per click.
            if (bn == btnDeleteTreatment)
            {
                // The visit to delete is read back from the form, and it is deleted by that
                // record's IDX.
                aXMDCure = ucMDCure.SaveFromUI();
                BPXMDCureMgr.Delete(aXMDCure.IDX, true);
                // The history is reloaded as after a save; with no visit left the form is cleared.
                if (aXMDPatient != null) ShowCureHistory();
            }
            else if (bn == btnEditTreatment)
            {
                // The form's current values are saved over the shown visit, since SaveFromUI
                // writes into the record the form holds.
                aXMDCure = ucMDCure.SaveFromUI();
                BPXMDCureMgr.Save(aXMDCure);
                // The history shows the saved Date and History, with this visit still selected.
                if (aXMDPatient != null) ShowCureHistory(aXMDCure);
            }
            else if (bn == btnNewTreatment)
            {
                // SaveFromUI writes into the control's record, the shown visit itself; cleared, it
                // builds a new record, so the shown visit stays as stored.
                ucMDCure.aXMDCure = null;
                aXMDCure = ucMDCure.SaveFromUI();
                // IDX is set to -1 before saving the record built from the form.
                aXMDCure.IDX = -1;
                string stmp1 = "";
                // A result above zero is treated as success; the control then shows the new visit,
                // selected in the reloaded history.
                if (BPXMDCureMgr.Save(aXMDCure) > 0)
                {
                    ucMDCure.SetObject(aXMDCure);
                    if (aXMDPatient != null) ShowCureHistory(aXMDCure);
                    stmp1 = "Save Treatment Successful!";
                    MessageBox.Show(stmp1, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    stmp1 = "Save Treatment Failed!";
                    MessageBox.Show(stmp1, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else if (bn == btnExit)
            {
                Close();
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference to this page, so MainWindow.tp no longer points
            // at the closed window.
            MainWindow.tp.wMDTreatmentPage = null;
        }
    }
}
