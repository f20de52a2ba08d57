using GaldeLin.CoreBT;
using GaldeLin.UILibraryWPF;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// The Expert window: loads a rule net, takes the input facts and a goal, and asks the expert
    /// helper program to run the net.
    /// </summary>
    public partial class OExpert : Window
    {
        public static OExpert tp;
        /// <summary>
        /// The loaded rule net; FactInputDlg lists its conclusions as goals.
        /// </summary>
        public static XRuleNet aXRuleNet = null;
        public ResultTestDlg wResultTestDlg = null;
        public string sGoal = "";

        public OExpert()
        {
            InitializeComponent();
            tp = this;
        }
        //-------------------------
        /// <summary>
        /// Lets the user pick a rule net file, starting in the Json folder, into tb. The dialog
        /// ignores a relative folder, so JsonDir is given under AppDirectory.
        /// </summary>
        public static void SelectRuleNet(TextBox tb)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = GlobalVarX.AppDirectory + GlobalVarX.JsonDir;
            dlg.Filter = "Rule Network files(*.json; *.rn)|*.json;*.rn|All files(*.*)|*.*";
            if (dlg.ShowDialog() == true) tb.Text = dlg.FileName;
        }
        //-------------------------
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            string sFile = tbRuleNet.Text.Trim();
            if (b == btnSelectRuleNet)
            {
                SelectRuleNet(tbRuleNet);
            }
            else if (b == btnLoad)
            {
                if (sFile == "")
                {
                    MessageBox.Show("Please choose a rule network file first!", "Expert", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                try
                {
                    aXRuleNet = XRuleNet.Load(sFile);
                    tbResult.Text = "Loaded " + sFile + ": " + aXRuleNet.aConclusionList.Count + " conclusions, " + aXRuleNet.aInputFactList.Count + " input facts";
                }
                catch (Exception ep)
                {
                    MessageBox.Show("ERROR: " + ep.Message, "Expert", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else if (b == btnFacts)
            {
                if (aXRuleNet == null)
                {
                    MessageBox.Show("Please load a rule network first!", "Expert", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The dialog edits the net's own InputFact objects, so XTrace lists the picks.
                FactInputDlg dlg = new FactInputDlg(new ObservableCollection<InputFact>(aXRuleNet.aInputFactList), sGoal, true);
                dlg.Owner = this;
                if (dlg.ShowDialog() == true)
                {
                    sGoal = dlg.Goal;
                    tbResult.Text = "Goal: " + sGoal + new XTrace(aXRuleNet.aInputFactList).toStr();
                }
            }
            else if (b == btnRun)
            {
                tbResult.Text = await new XTcpClient().SendMessage("localhost", MainWindow.tp.iTcpOExpertPort, "Run|" + sFile + (aXRuleNet == null ? "" : "\r\nGoal: " + sGoal + new XTrace(aXRuleNet.aInputFactList).toStr()));
            }
            else if (b == btnTestResult)
            {
                if (wResultTestDlg == null)
                {
                    wResultTestDlg = new ResultTestDlg();
                    wResultTestDlg.Owner = this;
                    wResultTestDlg.Show();
                }
                else
                {
                    wResultTestDlg.UpdateDisplayX();
                    wResultTestDlg.Activate();
                }
            }
            else if (b == btnExit)
            {
                Close();
            }
        }
        //-------------------------
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing the handle lets the main window's Expert button open a new window.
            MainWindow.tp.wOExpert = null;
            if (wResultTestDlg != null) wResultTestDlg.Close();
        }
    }
}
