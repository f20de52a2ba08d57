/*
 * Shows test results in a window that loads its hosted result control when it opens. The exit
 * button closes it, and closing clears the shared OExpert.tp.wResultTestDlg reference so it does
 * not point at a closed window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for ResultTestDlg.xaml
    /// </summary>
    public partial class ResultTestDlg : Window
    {
        public ResultTestDlg()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateDisplayX();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if(e.Key == Key.Escape)
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            string buttonName = b.Name;

            // Buttons are matched by their XAML Name, so renaming btnExit leaves the click doing
            // nothing.
            switch (buttonName)
            {
                case "btnExit":
                    Close();
                    break;
            }
        }

        /// <summary>
        /// This is public, so it can be called again to reload results while the window is open.
        /// </summary>
        public void UpdateDisplayX()
        {
            ucResultTest.LoadTestResult();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            OExpert.tp.wResultTestDlg = null;
        }
    }
}
