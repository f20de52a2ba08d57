/*
 * Popup window that shows one TcmPrescribeX in its embedded prescribe control and offers only an
 * Exit button.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeLin;
using Com.Torvilio.TCMLibrary;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for TCMPrescribeViewerPU.xaml
    /// </summary>
    public partial class TCMPrescribeViewerPU : Window
    {
        public TcmPrescribeX aPrescribe = null;

        public TCMPrescribeViewerPU()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the prescription and hands it to the embedded control for display.
        /// </summary>
        public void SetObject(TcmPrescribeX _prescribe)
        {
            aPrescribe = _prescribe;
            ucTCMPrescribeCtrl.SetObject(aPrescribe);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = (Button)sender;
            if (btnSender == null) return;

            if (btnSender == btnExit)
            {
                Close();
            }
       }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the main window's reference to this popup when it closes.
            MainWindow.tp.popTCMPrescribeViewer = null;
        }

    }
}
