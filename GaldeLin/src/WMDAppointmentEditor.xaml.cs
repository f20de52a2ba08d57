/*
 * A WPF window whose constructor just loads the layout declared in its XAML.
 */
using System.Windows;


namespace GaldeLin
{

    /// <summary>
    /// WMDAppointmentEditor.xaml 的互動邏輯
    /// </summary>
    public partial class WMDAppointmentEditor : Window
    {
        public WMDAppointmentEditor()
        {
            // Builds the XAML-declared controls; the window stays empty without this call.
            InitializeComponent();
        }
    }
}
