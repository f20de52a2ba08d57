using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// The text editor the cure control edits the drug text in.
    /// </summary>
    public partial class UCAvalonEditor : UserControl
    {
        public UCAvalonEditor()
        {
            InitializeComponent();
        }
    }
}
