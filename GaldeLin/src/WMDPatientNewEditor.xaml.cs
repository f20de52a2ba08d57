/*
 * A WPF window that builds its XAML-defined layout when constructed.
 */
using System.Windows;

namespace GaldeLin
{
    public partial class WMDPatientNewEditor : Window
    {
        public WMDPatientNewEditor()
        {
            // Named elements from the markup stay null until this call runs.
            InitializeComponent();
        }
    }
}
