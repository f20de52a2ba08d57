/*
 * A dialog that shows one doctor record. The constructor that takes an XMDDoctor stores it, and on
 * Loaded the record is handed to the embedded ucMDDoctor control's ShowData.
 */
using GaldeLin.CoreVM;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for WMDDoctor.xaml
    /// </summary>
    public partial class WMDDoctor : Window
    {
        public WHelper.CBHandler pShowCB = null;
        public XMDDoctor aXMDDoctor;
        public XMDDoctor aXMDDoctorCopy = null;

        /// <summary>
        /// Leaves aXMDDoctor null, so Loaded passes null to ShowData.
        /// </summary>
        public WMDDoctor()
        {
            InitializeComponent();
        }

        public WMDDoctor(XMDDoctor a)
        {
            InitializeComponent();
            aXMDDoctor = a;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ucMDDoctor.ShowData(aXMDDoctor);
        }
    }
}
