/*
 * Hosts the role form in a window. The constructor stores the role, and Loaded passes it to
 * ucMDRole.ShowData, so the role must be set before the window loads.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for WMDRole.xaml
    /// </summary>
    public partial class WMDRole : Window
    {
        public XMDRole aXMDRole;
        public WMDRole()
        {
            InitializeComponent();
        }

        public WMDRole(XMDRole a)
        {
            InitializeComponent();
            aXMDRole = a;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ucMDRole.ShowData(aXMDRole);
        }


        public WHelper.CBHandler pShowCB = null;

        public XMDRole aXMDRoleCopy = null;

    }
}
