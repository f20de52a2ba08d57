/*
 * Hosts the user form in a window. The constructor stores the user, and Loaded hands it to
 * ucMDUser.ShowData, so the parameterless constructor gives a blank form with defaults.
 */
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for WMDUser.xaml
    /// </summary>
    public partial class WMDUser : Window
    {
        public XMDUser aXMDUser;
        public WMDUser()
        {
            InitializeComponent();
        }

        public WMDUser(XMDUser a)
        {
            InitializeComponent();
            aXMDUser = a;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ucMDUser.ShowData(aXMDUser);
        }


        public WHelper.CBHandler pShowCB = null;

        public XMDUser aXMDUserCopy = null;

    }
}
