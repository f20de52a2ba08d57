/*
 * The main window of a desktop app. On load it reads folder and port settings from the app config,
 * makes sure the folders exist and asks for a login. Only after a login succeeds does it open the
 * day's log, the app data store and the TCM data. Its buttons open feature windows, reusing the
 * instance held in a field when that field is not null. Clickable text blocks carry a
 * "TYPE:number" tag that either shows a herb or prescription popup or is forwarded over TCP to a
 * local port. Logout and window closing release what login opened, and static fields expose the
 * window and the current user to other code.
 */
using Com.Torvilio.TCMLibrary;
using GaldeLin.CoreBT;
using GaldeLin.CoreBT.XLog;
using GaldeLin.CoreVM;
using GaldeLin.UILibraryWPF;
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GaldeLin
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static handle to the live window, set in the constructor and again in Window_Loaded, so
        /// code elsewhere can reach this instance's fields and methods without being passed a
        /// reference.
        /// </summary>
        public static MainWindow tp;
        /// <summary>
        /// Dereferenced for the greeting in XLogin and for the role lookup after login, and set
        /// back to null on logout; Menu_Click treats null as nobody logged in.
        /// </summary>
        public static XMDUser cMDUser = null;
        public static XMDRole cMDRole = null;

        // --- other windows ---
        public OExpert wOExpert = null;
        /// <summary>
        /// Each field holds the open instance of one feature window: Button_Click creates it when
        /// the field is null and otherwise calls Activate on the existing one.
        /// </summary>
        public MDPatientPage wMDPatientPage = null;
        public MDCheckInPage wMDCheckInPage = null;
        public MDTreatmentPage wMDTreatmentPage = null;
        public MDCurePage wMDCurePage = null;
        public MDEncounterPage wMDEncounterPage = null;
        public MDDoctorEditor wMDDoctorEditor = null;
        public MDUserUI_Page wMDUserUI_Page = null;
        public MDRoleEditor wMDRoleEditor = null;
        public MDPatientNewPage wMDPatientNewPage = null;
        public MDAppointmentPage wMDAppointmentPage = null;
        public WBooking wBooking = null;
        public XLocationPage wXLocationPage = null;

        /// <summary>
        /// The chapter viewers and the subject selector below are opened from Button_Click by the
        /// herb, prescription and subject buttons.
        /// </summary>
        public TCMHerbViewer wTCMHerbViewer = null;
        public TCMHerbChapterViewer wTCMHerbChapterViewer = null;
        public TCMPrescribeViewer wTCMPrescribeViewer = null;
        public TCMPrescribeChapterViewer wTCMPrescribeChapterViewer = null;
        public TCMSubjectSelector wTCMSubjectSelector = null;

        /// <summary>
        /// One popup per kind, reused by ActionTextAction: a later click re-points it at another
        /// record through SetObject instead of opening a second popup.
        /// </summary>
        public TCMHerbViewerPU popTCMHerbViewer = null;
        public TCMPrescribeViewerPU popTCMPrescribeViewer = null;

        /// <summary>
        /// Default ports, replaced in Window_Loaded only when the config has the TcpChineseMDPort
        /// or TcpOExpertPort key; int.Parse throws there on a non-numeric value.
        /// </summary>
        public int iTcpChineseMDPort = 8888;
        public int iTcpOExpertPort = 8080;
        /// <summary>
        /// Last reply from SendTcpOExpertMessage, overwritten by each call.
        /// </summary>
        public string sTcpResponse;
        /// <summary>
        /// Set to 0 by StatusWait and back to 1 by StatusNormal; this file only writes it.
        /// </summary>
        public int iSelectAble = 1;

        public MainWindow()
        {
            // tp is set right after InitializeComponent so the static handle exists before the
            // Loaded event fires.
            InitializeComponent();
            tp = this;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The label shows the executing assembly's version, the same string ShowHelp puts in
            // the About box.
            labelVersion.Content = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Each setting overrides its default only when the key is present, so a missing key
            // keeps the port field or GlobalVarX value as it was.
            if (System.Configuration.ConfigurationManager.AppSettings["TcpChineseMDPort"] != null) iTcpChineseMDPort = int.Parse(System.Configuration.ConfigurationManager.AppSettings["TcpChineseMDPort"]);
            if (System.Configuration.ConfigurationManager.AppSettings["TcpOExpertPort"] != null) iTcpOExpertPort = int.Parse(System.Configuration.ConfigurationManager.AppSettings["TcpOExpertPort"]);
            if (System.Configuration.ConfigurationManager.AppSettings["BTDir"] != null) GlobalVarX.btDirectory = System.Configuration.ConfigurationManager.AppSettings["BTDir"];
            if (System.Configuration.ConfigurationManager.AppSettings["LogDir"] != null) GlobalVarX.LogDir = System.Configuration.ConfigurationManager.AppSettings["LogDir"];
            if (System.Configuration.ConfigurationManager.AppSettings["JsonDir"] != null) GlobalVarX.JsonDir = System.Configuration.ConfigurationManager.AppSettings["JsonDir"];
            if (System.Configuration.ConfigurationManager.AppSettings["ImageDir"] != null) GlobalVarX.ImageDir = System.Configuration.ConfigurationManager.AppSettings["ImageDir"];
            if (System.Configuration.ConfigurationManager.AppSettings["VideoDir"] != null) GlobalVarX.VideoDir = System.Configuration.ConfigurationManager.AppSettings["VideoDir"];

            // The value returned by ValidateDir replaces each folder setting, so the log path and
            // others built later use the validated form rather than the raw config text.
            GlobalVarX.AppDirectory = AppDomain.CurrentDomain.BaseDirectory;
            WHelper.ValidateDir("Temp", true);
            GlobalVarX.LogDir = WHelper.ValidateDir(GlobalVarX.LogDir, true);
            GlobalVarX.JsonDir = WHelper.ValidateDir(GlobalVarX.JsonDir, true);
            GlobalVarX.ImageDir = WHelper.ValidateDir(GlobalVarX.ImageDir, true);
            GlobalVarX.VideoDir = WHelper.ValidateDir(GlobalVarX.VideoDir, true);
            // The store folder does not go through ValidateDir; it is only created when missing.
            if (!System.IO.Directory.Exists(GlobalVarX.btDirectory)) System.IO.Directory.CreateDirectory(GlobalVarX.btDirectory);

            // The yyyyMMdd stamp gives one log name per day, so restarts on the same day reuse the
            // same file name.
            string fileName = "GaldeLin_" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            tp = this;
            // If the login is cancelled or fails, loading stops here: no log, store or TCM data is
            // opened, and Button_Click ignores every button but Exit until a later mnuILogin
            // succeeds.
            if (!XLogin()) return;
            this.Cursor = Cursors.Wait;
            XLogMgr.Open(GlobalVarX.LogDir + fileName);
            XLogMgr.Write("++++++++++++++++++++++++> Start ChineseMDS at " + DateTime.Now.ToString());

            // The store is opened and fully loaded before the role lookup below, which reads from
            // it.
            BPAppMgr.OpenBT(GlobalVarX.btDirectory, GlobalVarX.sAppName);
            BPAppMgr.LoadAll(true);
            // The user's role is looked up again in the open store, which logs the login.
            MDUserRoleMgr.Init();
            // cMDUser is non-null here, since XLogin already dereferenced it when the login
            // succeeded.
            Login.GetUserRole(cMDUser.XParent_IDX);
            LoadTCMdata();
            this.Cursor = Cursors.Arrow;
        }

        //-------------
        public void LoadTCMdata()
        {
            // Opens the "TCM" store in the same folder, loads it all, then closes it again
            // straight away; both the startup path and mnuILogin call this after the role lookup.
            BPTcmMgr.OpenBT(GlobalVarX.btDirectory, "TCM");
            BPTcmMgr.LoadAll(true);
            BPTcmMgr.CloseBT();
        }
        //-------------
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves every button by comparing the sender to each named button; a
            // sender that is not a Button gives null and matches none.
            Button p = sender as Button;
            // Before login, or after logout, every button except Exit returns here without doing
            // anything.
            if (!GlobalVarX.isLogin && p != btnExit) return;

            // Any exception from building or showing a window is shown in a message box rather
            // than ending the app.
            try
            {
                // Each branch below follows the same pattern: create, set Owner to this window and
                // Show when the field is null, otherwise bring the existing window forward.
                if (p == btnRegistration)
                {
                    if (wMDPatientNewPage == null)
                    {
                        wMDPatientNewPage = new MDPatientNewPage();
                        wMDPatientNewPage.Owner = this;
                        wMDPatientNewPage.Show();
                    }
                    else
                    {
                        wMDPatientNewPage.Activate();
                    }
                }
                else if (p == btnBooking)
                {
                    if (wBooking == null)
                    {
                        wBooking = new WBooking();
                        wBooking.Owner = this;
                        wBooking.Show();
                    }
                    else
                    {
                        wBooking.Activate();
                    }
                }
                else if (p == btnAppointment)
                {
                    if (wMDAppointmentPage == null)
                    {
                        wMDAppointmentPage = new MDAppointmentPage();
                        wMDAppointmentPage.Owner = this;
                        wMDAppointmentPage.Show();
                    }
                    else
                    {
                        wMDAppointmentPage.Activate();
                    }
                }
                else if (p == btnLocation)
                {
                    if (wXLocationPage == null)
                    {
                        wXLocationPage = new XLocationPage();
                        wXLocationPage.Owner = this;
                        wXLocationPage.Show();
                    }
                    else wXLocationPage.Activate();
                }
                else if (p == btnCheckIn)
                {
                    if (wMDCheckInPage == null)
                    {
                        wMDCheckInPage = new MDCheckInPage();
                        wMDCheckInPage.Owner = this;
                        wMDCheckInPage.Show();
                    }
                    else wMDCheckInPage.Activate();
                }
                else if (p == btnTreatment)
                {
                    if (wMDTreatmentPage == null)
                    {
                        wMDTreatmentPage = new MDTreatmentPage();
                        wMDTreatmentPage.Owner = this;
                        wMDTreatmentPage.Show();
                    }
                    else wMDTreatmentPage.Activate();
                }
                else if (p == btnCure)
                {
                    if (wMDCurePage == null)
                    {
                        wMDCurePage = new MDCurePage();
                        wMDCurePage.Owner = this;
                        wMDCurePage.Show();
                    }
                    else
                    {
                        wMDCurePage.Activate();
                    }
                }
                else if (p == btnEncounter)
                {
                    if (wMDEncounterPage == null)
                    {
                        wMDEncounterPage = new MDEncounterPage();
                        wMDEncounterPage.Owner = this;
                        wMDEncounterPage.Show();
                    }
                    else
                    {
                        wMDEncounterPage.Activate();
                    }
                }
                else if (p == btnPatient)
                {
                    if (wMDPatientPage == null)
                    {
                        wMDPatientPage = new MDPatientPage();
                        wMDPatientPage.Owner = this;
                        wMDPatientPage.Show();
                    }
                    else
                    {
                        wMDPatientPage.Activate();
                    }
                }
                else if (p == btnDoctor)
                {
                    if (wMDDoctorEditor == null)
                    {
                        wMDDoctorEditor = new MDDoctorEditor();
                        wMDDoctorEditor.Owner = this;
                        wMDDoctorEditor.Show();
                    }
                    else wMDDoctorEditor.Activate();
                }
                else if (p == btnExpert)
                {
                    if (wOExpert == null)
                    {
                        wOExpert = new OExpert();
                        wOExpert.Owner = this;
                        wOExpert.Show();
                    }
                    else wOExpert.Activate();
                }
                else if (p == btnHelp)
                {
                    ShowHelp();
                }
                else if (p == btnUser)
                {
                    if (wMDUserUI_Page == null)
                    {
                        wMDUserUI_Page = new MDUserUI_Page();
                        wMDUserUI_Page.Owner = this;
                        wMDUserUI_Page.Show();
                    }
                    else
                    {
                        wMDUserUI_Page.Activate();
                    }
                }
                else if (p == btnRole)
                {
                    if (wMDRoleEditor == null)
                    {
                        wMDRoleEditor = new MDRoleEditor();
                        wMDRoleEditor.Owner = this;
                        wMDRoleEditor.Show();
                    }
                    else wMDRoleEditor.Activate();
                }
                else if (p == btnTcmHerb)
                {
                    if (wTCMHerbChapterViewer == null)
                    {
                        wTCMHerbChapterViewer = new TCMHerbChapterViewer();
                        wTCMHerbChapterViewer.Owner = this;
                        wTCMHerbChapterViewer.Show();
                    }
                    else wTCMHerbChapterViewer.Activate();
                }
                else if (p == btnTcmPrescribe)
                {
                    if (wTCMPrescribeChapterViewer == null)
                    {
                        wTCMPrescribeChapterViewer = new TCMPrescribeChapterViewer();
                        wTCMPrescribeChapterViewer.Owner = this;
                        wTCMPrescribeChapterViewer.Show();
                    }
                    else wTCMPrescribeChapterViewer.Activate();
                }
                else if (p == btnTcmSubject)
                {
                    if (wTCMSubjectSelector == null)
                    {
                        wTCMSubjectSelector = new TCMSubjectSelector();
                        wTCMSubjectSelector.Owner = this;
                        wTCMSubjectSelector.Show();
                    }
                    else wTCMSubjectSelector.Activate();
                }
                else if (p == btnExit)
                {
                    // Close raises Window_Closing, which closes the store and the log.
                    if (MessageBox.Show("Are you sure of Exiting GaldeLin?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Close();
                    }
                }
            }
            catch (Exception ep)
            {
                MessageBox.Show("ERROR: " + ep.ToString());
            }
        }
        //---------
        public void ShowHelp()
        {
            // Builds the About text from resource strings and the assembly version, joined by CRLF
            // with a blank line before the description.
            MessageBox.Show(RS_ChineseMDS.RS_Product + "\r\n" + RS_ChineseMDS.RS_Company + "\r\n"
                + "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\r\n\r\n"
                + RS_ChineseMDS.RS_AboutAbstract + "\r\n" + RS_ChineseMDS.RS_AboutContent, "About");
        }
        //------------
        public async void SendTcpOExpertMessage(string sMsg, Action<string> pSetResult)
        {
            // The reply is stored and also passed to the sending page's pSetResult.
            var _client = new XTcpClient();
            // Because the method is async void, callers cannot await it or catch its exceptions.
            // The continuation resumes on the captured context, so pSetResult runs on the UI
            // thread when the call starts from it.
            sTcpResponse = await _client.SendMessage("localhost", iTcpOExpertPort, sMsg);
            pSetResult(sTcpResponse);
        }
        //---------
        public void ActionTextAction(object sender, MouseButtonEventArgs e)
        {
            // Handler for clicks on text blocks whose Tag names what to show; errors, including a
            // null sender or Tag, end in the message box below.
            try
            {
                TextBlock p = sender as TextBlock;
                // For example, "HERB:12" gives stype "HERB" and iIDX 12. A tag without a colon is
                // forwarded whole, but "X:abc" throws in int.Parse before it can be forwarded,
                // because the number is parsed before the type is checked.
                string[] ss = p.Tag.ToString().Split(':');
                if (ss.Length > 1)
                {
                    string stype = ss[0].Trim();
                    int iIDX = int.Parse(ss[1].Trim());
                    if (stype == "HERB")
                    {
                        // Whatever Find returns is handed to the popup as-is, with no check here.
                        TcmHerbX aHerb = BPTCMHerbMgr.Find(iIDX);
                        if (popTCMHerbViewer == null)
                        {
                            popTCMHerbViewer = new TCMHerbViewerPU();
                            popTCMHerbViewer.Owner = this;
                            popTCMHerbViewer.SetObject(aHerb);
                            popTCMHerbViewer.Show();
                        }
                        else
                        {
                            popTCMHerbViewer.SetObject(aHerb);
                            popTCMHerbViewer.Activate();
                        }
                    }
                    else if (stype == "PRESCRIBE")
                    {
                        // Same reuse as the herb popup: one prescription popup, re-pointed with
                        // SetObject on later clicks.
                        TcmPrescribeX aPrescribe = BPTCMPrescribeMgr.Find(iIDX);
                        if (popTCMPrescribeViewer == null)
                        {
                            popTCMPrescribeViewer = new TCMPrescribeViewerPU();
                            popTCMPrescribeViewer.SetObject(aPrescribe);
                            popTCMPrescribeViewer.Owner = this;
                            popTCMPrescribeViewer.Show();
                        }
                        else
                        {
                            popTCMPrescribeViewer.SetObject(aPrescribe);
                            popTCMPrescribeViewer.Activate();
                        }
                    }
                    else SendTcpMessage(p.Tag.ToString());
                }
                else
                    SendTcpMessage(p.Tag.ToString());
            }
            catch (Exception ep)
            {
                MessageBox.Show("ERROR: " + ep.ToString());
            }
        }
        //------------
        public async void SendTcpMessage(string sMsg)
        {
            // The call is fire and forget: the reply is discarded and, because the method is async
            // void, a failure is not seen by ActionTextAction's catch.
            var _client = new XTcpClient();
            await _client.SendMessage("localhost", iTcpChineseMDPort, sMsg);
        }
        //---------------
        public bool XLogin()
        {
            // The dialog is modal, so this method blocks until Login closes, then copies its
            // result into GlobalVarX.isLogin, the flag Button_Click checks.
            this.Cursor = Cursors.Wait;
            Login fLogin = new Login();
            fLogin.Owner = this;
            fLogin.ShowDialog();
            if (fLogin.isLogin)
                labelCUser.Content = "Hi " + MainWindow.cMDUser.GetFullName();
            else
                labelCUser.Content = "";
            GlobalVarX.isLogin = fLogin.isLogin;
            this.Cursor = Cursors.Arrow;
            return GlobalVarX.isLogin;
        }
        //************
        public void StatusWait()
        {
            // A busy marker for other code: the wait cursor plus iSelectAble set to 0, undone by
            // StatusNormal.
            iSelectAble = 0;
            this.Cursor = Cursors.Wait;
        }
        //************
        public void StatusNormal()
        {
            iSelectAble = 1;
            this.Cursor = Cursors.Arrow;
        }
        //*****************
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            // Menu items share this handler the way buttons share Button_Click; a non-MenuItem
            // sender is ignored.
            MenuItem p = sender as MenuItem;
            if (p == null) return;
            if (p == mnuILogin)
            {
                // The log, the app store and the TCM data are (re)opened here, so a login cancelled
                // at start can be made here.
                if (XLogin())
                {
                    XLogMgr.Open(GlobalVarX.LogDir + "GaldeLin_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    BPAppMgr.OpenBT(GlobalVarX.btDirectory, GlobalVarX.sAppName);
                    BPAppMgr.LoadAll(true);
                    // The role manager is set up again and the role looked up only after LoadAll,
                    // in the same order as in Window_Loaded.
                    MDUserRoleMgr.Init();
                    Login.GetUserRole(cMDUser.XParent_IDX);
                    LoadTCMdata();
                }
            }
            else if (p == mnuILogout)
            {
                // Logging out when nobody is logged in does nothing, not even show the prompt.
                if (cMDUser == null) return;
                if (MessageBox.Show("Hi " + cMDUser.UserID + ",\r\nAre you sure of logging out?", "Please confirm", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Clearing the user and the flag first makes Button_Click ignore further
                    // clicks at once; the feature windows are then closed and the app store
                    // emptied and closed.
                    cMDUser = null;
                    GlobalVarX.isLogin = false;
                    labelCUser.Content = " > None ";
                    if (wMDPatientNewPage != null) wMDPatientNewPage.Close();
                    if (wBooking != null) wBooking.Close();
                    if (wMDAppointmentPage != null) wMDAppointmentPage.Close();
                    if (wXLocationPage != null) wXLocationPage.Close();
                    if (wMDCheckInPage != null) wMDCheckInPage.Close();
                    if (wMDTreatmentPage != null) wMDTreatmentPage.Close();
                    if (wMDCurePage != null) wMDCurePage.Close();
                    if (wMDEncounterPage != null) wMDEncounterPage.Close();
                    if (wMDPatientPage != null) wMDPatientPage.Close();
                    if (wMDDoctorEditor != null) wMDDoctorEditor.Close();
                    if (wOExpert != null) wOExpert.Close();
                    if (wMDUserUI_Page != null) wMDUserUI_Page.Close();
                    if (wMDRoleEditor != null) wMDRoleEditor.Close();
                    // The TCM store needs no closing here, since LoadTCMdata already closed it
                    // after loading.
                    BPAppMgr.ClearAll();
                    BPAppMgr.CloseBT();
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including one where no login ever happened, so the store and
            // the log are closed even if they were never opened.
            BPAppMgr.CloseBT();
            XLogMgr.Close();
        }
    }
    /// <summary>
    /// Holds a display text and a tag string, with no behavior of its own.
    /// </summary>
    public class ObjectLink
    {
        public string sText;
        public string sTag;
    }
}
