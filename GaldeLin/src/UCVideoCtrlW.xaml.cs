using System.Windows.Controls;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// A video player with a list of a record's videos; each item's Tag is its file under
    /// VideoDir.
    /// </summary>
    public partial class UCVideoCtrlW : UserControl
    {
        public UCVideoCtrlW()
        {
            InitializeComponent();
        }
        //-------------------------
        private void cbVideoFileW_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = cbVideoFileW.SelectedItem as ComboBoxItem;
            aVideoCtrl.SetPlay("STOP");
            if (item != null) aVideoCtrl.SetPlayerSource(GlobalVarX.VideoDir, item.Tag.ToString());
        }
    }
}
