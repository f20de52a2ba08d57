/*
 * Provides a WPF window for browsing and editing doctor records. The doctor being edited is chosen
 * from an XMDDoctor or an int index, which is looked up through BPXMDDoctorMgr. Loading wires the
 * callbacks of the form control and the grid control to ShowData, so either one can push a doctor
 * into the form. It also hands the manager's shared doctor list to the grid. Closing with fChanged
 * set asks whether to save first, and a cancelled close leaves the window open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for MDDoctorEditor.xaml
    /// </summary>
    public partial class MDDoctorEditor : Window
    {
        #region Public Variables

        /// <summary>
        /// When true, Window_Closing asks whether to save before the window may close.
        /// </summary>
        public bool fChanged = false;
        public XMDDoctor aXMDDoctorOld = null;
        public XMDDoctor aXMDDoctor = new XMDDoctor();
        /// <summary>
        /// Set by LoadData to the manager's own collection and handed on to the grid, so the window
        /// and the grid share one list instance.
        /// </summary>
        public ObservableCollection<XMDDoctor> aXMDDoctorList = null;
        public List<object> aSelList = new List<object>();

        #endregion
        #region Constructors
        public MDDoctorEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// aPtr must match a type exactly. Any other type, such as a boxed long or a subclass of
        /// XMDDoctor, is ignored and leaves the new XMDDoctor from the field initializer in place.
        /// </summary>
        public MDDoctorEditor(object aPtr)
        {
            InitializeComponent();
            if (aPtr != null)
            {
                if (aPtr.GetType() == typeof(XMDDoctor))
                    aXMDDoctor = aPtr as XMDDoctor;
                else if (aPtr.GetType() == typeof(int))
                    aXMDDoctor = BPXMDDoctorMgr.Find((int)aPtr);
            }
            else
                aXMDDoctor = new XMDDoctor();
        }

        /// <summary>
        /// Chooses the doctor by the same rules as the constructor, then rebinds DataContext so the
        /// bindings show the chosen doctor.
        /// </summary>
        public void SetObject(object aPtr)
        {
            if (aPtr != null)
            {
                if (aPtr.GetType() == typeof(XMDDoctor))
                    aXMDDoctor = aPtr as XMDDoctor;
                else if (aPtr.GetType() == typeof(int))
                    aXMDDoctor = BPXMDDoctorMgr.Find((int)aPtr);
            }
            else
                aXMDDoctor = new XMDDoctor();

            DataContext = aXMDDoctor;
            ShowMDDoctorEditor();
        }
        #endregion

        #region Action Handlers

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ShowData casts the callback's second argument to Int32, so both controls must pass a
            // boxed int as the option.
            ucMDDoctor.pShowCB = (o1, o2) => ShowData(o1, o2);
            ucMDDoctorDG.pShowCB = (o1, o2) => ShowData(o1, o2);
            LoadData();
            // The form starts with a new record, as its New makes, so Add works at once.
            ucMDDoctor.ShowData(new XMDDoctor());
            
        }

        public void LoadData()
        {
            this.Cursor = Cursors.Wait;
            aXMDDoctorList = BPXMDDoctorMgr.aXMDDoctorList;
            
            ucMDDoctorDG.aXMDDoctorList = aXMDDoctorList;
            // Fills in a doctor that has no name, such as the one made by the parameterless
            // constructor, with Name "Unknown" and IDX -1 before binding it.
            if (string.IsNullOrEmpty(aXMDDoctor.Name))
            {
                aXMDDoctor.Name = "Unknown";
                aXMDDoctor.IDX = -1;
            }
            DataContext = aXMDDoctor;
            ShowMDDoctorEditor();
            this.Cursor = Cursors.Arrow;
        }

        public void ShowData(object o1, object o2)
        {
            // A null or non-int o2 throws here, even though only o1 is used.
            int iopt = (Int32)o2;

            // An o1 that is not an XMDDoctor arrives as null.
            this.ucMDDoctor.ShowData(o1 as XMDDoctor);
        }

        private XMDDoctor SaveData(XMDDoctor aXMDDoctor)
        {
            
            return aXMDDoctor;
        }
 
        public void ShowMDDoctorEditor()
        {

        }

        /// <summary>
        /// Cancel keeps the window open; Yes first saves the form's doctor as Update does, and
        /// keeps the window open when the form fails its Name check. Otherwise the window closes
        /// and clears the main window's reference to this editor.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (fChanged)
            {
                MessageBoxResult result = MessageBox.Show("Data changed, do you want to save the MDDoctor before close: " + aXMDDoctor.Name + "?", "Confirmation", MessageBoxButton.YesNoCancel);
                // Because of short-circuit evaluation, ucMDDoctor.SaveData runs only on Yes. No
                // skips saving and lets the window close.
                if (result == MessageBoxResult.Cancel || (result == MessageBoxResult.Yes && !ucMDDoctor.SaveData()))
                {
                    e.Cancel = true;
                    return;
                }
                if (result == MessageBoxResult.Yes) ucMDDoctor.EditXMDDoctor(ucMDDoctor.aXMDDoctor);
            }
            // Reached only when the close goes ahead, so a cancelled close keeps the main window's
            // reference to this editor.
            MainWindow.tp.wMDDoctorEditor = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;
            string sName = button.Name;
            // Dispatches on the button's x:Name, and names not listed here are ignored.
            switch (sName)
            {
                case "btnReload":
                    // Reloading reads the manager's list again and applies the "Unknown" default
                    // again.
                    LoadData();
                    break;
                case "btnFind":
                    string tf = tbFind.Text;
                    ucMDDoctorDG.Find(tf);
                    break;
                case "btnExit":
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Searches on every key press. KeyDown fires before the typed character reaches the
        /// TextBox, so the search uses the text as it stood before this key.
        /// </summary>
        private void tbFind_KeyDown(object sender, KeyEventArgs e)
        {
            
            string tf = tbFind.Text;
            ucMDDoctorDG.Find(tf);
        }
        #endregion
    }
}
