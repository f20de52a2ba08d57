/*
 * Dialog that edits a patient filter string field by field. The string constructor splits an
 * existing filter into the text boxes and the sex combo box. OK rebuilds six semicolon-separated
 * fields into sFilter, and the caller reads that after ShowDialog returns true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for PatientFilter.xaml
    /// </summary>
    public partial class PatientFilter : Window
    {
        /// <summary>
        /// Holds the incoming filter; OK replaces it with the rebuilt one.
        /// </summary>
        public string sFilter = "";
        /// <summary>
        /// This constructor does not call SetFields, so pCbSex gets no items here.
        /// </summary>
        public PatientFilter()
        {
            InitializeComponent();
            SetStaticFields();
        }
        public PatientFilter(string _filter)
        {
            InitializeComponent();
            sFilter = _filter;
            SetStaticFields();
            SetFields();
        }
        public void SetStaticFields()
        {
            pLabelID.Text = RS_ChineseMDS.RS_ID + ":";
            pLabelName.Text = RS_ChineseMDS.RS_Name + ":";
            pLabelSex.Text = RS_ChineseMDS.RS_Sex + ":";
            pLabelBegAge.Text = RS_ChineseMDS.RS_Age + ":";
        }

        public void SetFields()
        {
            // Items are added only once. The first item is a blank entry at index 0 that stands
            // for no sex filter.
            if (pCbSex.Items.Count <= 0)
            {
                WHelper.AddComboBoxItem(ref pCbSex, " ");
                WHelper.AddComboBoxItem(ref pCbSex, RS_ChineseMDS.RS_Male);
                WHelper.AddComboBoxItem(ref pCbSex, RS_ChineseMDS.RS_Female);
            }
            if (string.IsNullOrEmpty(sFilter))
            {
                pTbID.Text = "";
                pTbName.Text = "";
                pCbSex.SelectedIndex = 0;
                pTbBegAge.Text = "";
                pTbEndAge.Text = "";
                pTbBegIdx.Text = "";
            }
            else
            {
                // Same field order as the pages' FetchPatientList. Missing trailing fields leave
                // their boxes unchanged, and ages saved as -1 reappear as "-1".
                string[] aItems = sFilter.Split(';');
                pTbID.Text = aItems[0].Trim();
                if (aItems.Length > 1)
                    pTbName.Text = aItems[1].Trim();
                if (aItems.Length > 2)
                {
                    if (aItems[2].Trim().Equals(""))
                        pCbSex.SelectedIndex = 0;
                    else
                        WHelper.ComboBoxSetSelect(ref pCbSex, aItems[2].Trim());
                }
                if (aItems.Length > 3)
                    pTbBegAge.Text = aItems[3].Trim();
                if (aItems.Length > 4)
                    pTbEndAge.Text = aItems[4].Trim();
                if (aItems.Length > 5)
                    pTbBegIdx.Text = aItems[5].Trim();
            }
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Local string that shadows the field; it is copied to this.sFilter only after every
            // field has been appended.
            string sFilter = "";
            int _num = -1;

            // A non-numeric ID is dropped, which leaves the first field empty. Example: ID "7",
            // name "Lee", blank sex, empty ages gives "7;Lee; ;-1;-1;-1".
            if (int.TryParse(pTbID.Text.Trim(), out _num))
                sFilter += _num.ToString();
            sFilter += ";" + pTbName.Text.Trim();

            if (pCbSex.SelectedIndex < 0)
                sFilter += ";";
            else
            {
                // The blank first item contributes a single space, which readers trim to an empty
                // sex.
                ComboBoxItem item = pCbSex.SelectedItem as ComboBoxItem;
                sFilter += ";" + (item.Content ?? "").ToString();
            }

            // Empty or non-numeric ages and IDX are written as -1, the same default the readers
            // use when a field is absent.
            if (int.TryParse(pTbBegAge.Text.Trim(), out _num))
                sFilter += ";" + _num.ToString();
            else
                sFilter += ";-1";

            if (int.TryParse(pTbEndAge.Text.Trim(), out _num))
                sFilter += ";" + _num.ToString();
            else
                sFilter += ";-1";

            if (int.TryParse(pTbBegIdx.Text.Trim(), out _num))
                sFilter += ";" + _num.ToString();
            else
                sFilter += ";-1";


            this.sFilter = sFilter;

            // ShowDialog then returns true; Cancel sets false so the caller keeps its old filter.
            DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
