/*
 * Window that holds one booking time slot, given through the second constructor; on closing it
 * clears MainWindow.tp.wBooking so that shared reference no longer points at the closed window.
 */
using System.ComponentModel;
using System.Windows;
using GaldeLin.CoreVM;

namespace GaldeLin
{
	using static WHelper;

	public partial class WBooking : Window
	{
		public XBookingTSlot aXBooking;
		public WBooking()
		{
            this.InitializeComponent();
		}
		public WBooking(XBookingTSlot a)
		{
            this.InitializeComponent();
			this.aXBooking = a;
		}
		// +++++++++++++++++++++++

		public CBHandler pShowCB = null;
		public XBookingTSlot aXBookingCopy = null;
        // +++++++++++++++++++++++
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			MainWindow.tp.wBooking = null;
		}
	}
}
