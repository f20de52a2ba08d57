using GaldeLin.CoreBT;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Shows the expert helper's test results for OExpert's rule net.
    /// </summary>
    public partial class UCResultTest : UserControl
    {
        public UCResultTest()
        {
            InitializeComponent();
        }
        //-------------------------
        public async void LoadTestResult()
        {
            tbResult.Text = await new XTcpClient().SendMessage("localhost", MainWindow.tp.iTcpOExpertPort, "ShowTestsResult|" + OExpert.tp.tbRuleNet.Text.Trim());
        }
    }
}
