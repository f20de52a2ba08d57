/*
 * Edits one XLocation record in a form: ShowData copies the record's fields into the text boxes,
 * date boxes and combo boxes, and SaveData writes them back into that same object, or into a new
 * one if there is none. Each button action goes through Button_Click, which calls SaveData first
 * and then the add, update or delete method. Those methods check the record, call BPXLocationMgr
 * and then report to the host through pShowCB with a code. If pShowCB is null, stores still happen
 * but the host hears nothing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;

namespace GaldeLin
{
	using static WHelper;

	public partial class UCXLocation : UserControl
	{
		/// <summary>
		/// The record the form shows and writes into; ShowData keeps the caller's reference, so
		/// SaveData changes that object in place, including one the host's list holds.
		/// </summary>
		public XLocation	aXLocation = null;
		public UCXLocation()
		{
			this.InitializeComponent();
		}

		public string         ServiceError = "";
		/// <summary>
		/// Called after a store with the record and a code: 0 added, 1 updated, 2 deleted.
		/// </summary>
		public CBHandler2 pShowCB = null;
		/// <summary>
		/// Set by SaveData from XLocation.Copy of the record before the form overwrites it; left as
		/// it was when SaveData creates a new record or returns false.
		/// </summary>
		public XLocation aXLocationCopy = null;
        // +++++++++++++++++++++++++++++++++++
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
			// Defaults for a blank form; ShowData replaces them, since each stored privilege,
			// current and status value is the item index in its combo box.
			this.cbXReadPrvg.SelectedIndex = 2;
			this.cbXWritePrvg.SelectedIndex = 4;
			this.cbXCurrent.SelectedIndex = 1;
			this.cbXStatus.SelectedIndex = 2;
        }

        public void ShowData(XLocation a)
		{
			this.aXLocation = a;
			// A null record clears aXLocation but leaves the controls showing the previous values.
			if (a == null) return;
	
			this.tbIDX.Text = this.aXLocation.IDX.ToString();
			this.tbXParent_IDX.Text = this.aXLocation.XParent_IDX.ToString();
			this.dpXCreateTime.Text = this.aXLocation.XCreateTime.ToString();
			this.dpXTime.Text = this.aXLocation.XTime.ToString();
			this.cbXReadPrvg.SelectedIndex =this.aXLocation.XReadPrvg;
			this.cbXWritePrvg.SelectedIndex =this.aXLocation.XWritePrvg;
			this.cbXCurrent.SelectedIndex =this.aXLocation.XCurrent;
			this.cbXStatus.SelectedIndex =this.aXLocation.XStatus;
			this.tbName.Text = this.aXLocation.Name;
			this.tbAddress.Text = this.aXLocation.Address;
			this.tbCity.Text = this.aXLocation.City;
			this.tbState.Text = this.aXLocation.State;
			this.tbZip.Text = this.aXLocation.Zip;
			this.tbNote.Text = this.aXLocation.Note;
			// The effective dates may be null and show as an empty box; SaveData turns an empty
			// box back into null.
			this.tbEffectiveBegin.Text = this.aXLocation.EffectiveBegin == null ? "" : this.aXLocation.EffectiveBegin.ToString();
			this.tbEffectiveEnd.Text = this.aXLocation.EffectiveEnd == null ? "" : this.aXLocation.EffectiveEnd.ToString();
		}
		public bool SaveData( )
		{
			// Trim makes a name of only spaces count as blank, though the untrimmed text is what
			// gets stored.
			if (String.IsNullOrEmpty(this.tbName.Text.Trim()))
			{
				return false;
			}

			if (this.aXLocation == null) this.aXLocation = new XLocation();
			else this.aXLocationCopy = XLocation.Copy(this.aXLocation);

			// A blank or non-numeric IDX or Parent IDX is read as -1 (not yet stored, no parent).
			this.aXLocation.IDX = IsInt32(this.tbIDX.Text) ? GetInt32(this.tbIDX.Text) : -1;
			this.aXLocation.XParent_IDX = IsInt32(this.tbXParent_IDX.Text) ? GetInt32(this.tbXParent_IDX.Text) : -1;
			this.aXLocation.XCreateTime = GetDateTime(this.dpXCreateTime.Text);
			this.aXLocation.XTime = GetDateTime(this.dpXTime.Text);
			this.aXLocation.XReadPrvg =this.cbXReadPrvg.SelectedIndex;
			this.aXLocation.XWritePrvg =this.cbXWritePrvg.SelectedIndex;
			this.aXLocation.XCurrent =this.cbXCurrent.SelectedIndex;
			this.aXLocation.XStatus =this.cbXStatus.SelectedIndex;
			this.aXLocation.Name = this.tbName.Text;
			this.aXLocation.Address = this.tbAddress.Text;
			this.aXLocation.City = this.tbCity.Text;
			this.aXLocation.State = this.tbState.Text;
			this.aXLocation.Zip = this.tbZip.Text;
			this.aXLocation.Note = this.tbNote.Text;
            if (String.IsNullOrEmpty(this.tbEffectiveBegin.Text.Trim())) this.aXLocation.EffectiveBegin = null;
			else this.aXLocation.EffectiveBegin = GetDateTime(this.tbEffectiveBegin.Text.Trim());
            if (String.IsNullOrEmpty(this.tbEffectiveEnd.Text.Trim())) this.aXLocation.EffectiveEnd = null;
			else this.aXLocation.EffectiveEnd = GetDateTime(this.tbEffectiveEnd.Text.Trim());
			
			return true;
		}	
		/// <summary>
		/// Dispatch is by button Name, which must match the x:Name values in the XAML. Each action
		/// first copies the form into aXLocation. A blank name leaves the record unchanged, and
		/// Add, Update and Delete then do nothing.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Button b = sender as Button;
			if (b == null) return;
			string s = b.Name;
			switch(s)
			{
				case "NewX":
					// The form's values are written into the old record object before it is
					// replaced, but nothing is stored.
					this.SaveData();
					this.aXLocation = new XLocation();
					this.ShowData(this.aXLocation);
					break;
				case "AddX":
					if (!this.SaveData()) break;
					this.AddXLocation(this.aXLocation);
					break;
				case "UpdateX":
					if (!this.SaveData()) break;
					this.EditXLocation(this.aXLocation);
					break;
				case "DeleteX":
					if (!this.SaveData()) break;
					this.DeleteXLocation(this.aXLocation);
					break;
				default:
					break;
			}
		}
		public void AddXLocation(XLocation a)
		{
			if (a == null) return;
			if (String.IsNullOrEmpty(a.Name))
			{
				MessageBox.Show("XLocation requires to have Name!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
				return;
			}

			// Whatever the form held, the record is saved with IDX -1, the value the form uses for
			// a record not yet stored.
			a.IDX = -1;
            BPXLocationMgr.Save(a);
			if (this.pShowCB != null) this.pShowCB(a, 0);
		}
		public void EditXLocation(XLocation a)
		{
			if (a == null) return;
			if (String.IsNullOrEmpty(a.Name))
			{
				MessageBox.Show("XLocation requires to have Name!\r\nThis can not be empty!", "ERROR", MessageBoxButton.OK);
				return;
			}
			BPXLocationMgr.Save(a);
			if (this.pShowCB != null) this.pShowCB(a, 1);
		}
		public void DeleteXLocation(XLocation a)
		{
			if (a == null) return;
			// A negative IDX, as SaveData sets for a blank ID box, marks a record not yet stored.
			if (a.IDX < 0)
			{
				MessageBox.Show("This XLocation cannot be deleted: IDX = " + a.IDX.ToString(), "ERROR", MessageBoxButton.OK);
				return;
			}

			if (MessageBox.Show("Are you sure of deleting XLocation: " + a.IDX.ToString() + ": Name:" + a.Name, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				BPXLocationMgr.Delete(a.IDX, true);
				if (this.pShowCB != null) this.pShowCB(a, 2);
			}
		}
		private void Window_Closing(object sender, CancelEventArgs e)
		{
		}
	}
}
