using System.Windows.Controls;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// A picture viewer with a list of a record's pictures; each item's Tag is its file.
    /// </summary>
    public partial class UCPictureCtrlW : UserControl
    {
        public UCPictureCtrlW()
        {
            InitializeComponent();
        }
        //-------------------------
        private void cbPictureFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = cbPictureFile.SelectedItem as ComboBoxItem;
            if (item != null) PictureHelper.SetPlayerSource(aPictureCtrl, GlobalVarX.ImageDir, item.Tag.ToString());
        }
    }
}
