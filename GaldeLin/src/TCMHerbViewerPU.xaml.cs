/*
 * Pop-up window that shows one herb in its embedded herb control. SetObject stores the herb and
 * passes it on, the static ctrl is set once the window loads, and closing the window clears
 * MainWindow.tp.popTCMHerbViewer.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;

using Com.Torvilio.TCMLibrary;

namespace GaldeLin
{
    public partial class TCMHerbViewerPU : Window
    {
        public static TCMHerbViewerPU ctrl;

        public TcmHerbX aHerb = null;

        public TCMHerbViewerPU()
        {
            WHelper.XSupport_LogInfo("TCMHerbViewerPU", "Starting");
            InitializeComponent();
        }
        public void SetObject(TcmHerbX _herb)
        {
            aHerb = _herb;
            ucTCMHerbCtrl.SetObject(aHerb);
        }
        private void TCMHerbViewerPU_Loaded(object sender, RoutedEventArgs e)
        {
            // Being static, it points at the most recently loaded instance.
            ctrl = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null) return;

            if (btn == btnExit)
            {
                this.Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainWindow.tp.popTCMHerbViewer = null;
        }
    }
}
