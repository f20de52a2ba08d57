using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for FactInputDlg.xaml
    /// </summary>
    public partial class FactInputDlg : Window
    {
        public ObservableCollection<InputFact> aInputFactList;
        public string Goal;
        public FactInputDlg()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Edits the caller's collection in place: each value reaches its InputFact as soon as it
        /// is picked, so Cancel does not undo the changes.
        /// </summary>
        public FactInputDlg(ObservableCollection<InputFact> _facts, string _goal, bool fSelGoal)
        {
            InitializeComponent();
            aInputFactList = _facts;
            Goal = _goal;
            dgFact.ItemsSource = aInputFactList;
            cbGoal.ItemsSource = OExpert.aXRuleNet.aConclusionList.Select(a => a.conclusion);
            if (!fSelGoal) gridGoal.Visibility = Visibility.Collapsed;
            else
            {
                gridGoal.Visibility = Visibility.Visible;
                WHelper.CBSetSelect(cbGoal, Goal);
            }
        }

        public void ShowData()
        {
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            if (b == btnOk)
            {
                // Read only when the goal row is shown; otherwise the goal passed in is kept.
                if (gridGoal.Visibility == Visibility.Visible) Goal = WHelper.CBGetSelect(cbGoal);
                DialogResult = true;
                Close();
            }
            else if (b == btnCancel) { DialogResult = false; Close(); }
        }

        private void Options_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The row is the combo's own, not the grid's selected row, which a click on another
            // row's combo has not moved yet.
            ComboBox a = sender as ComboBox;
            InputFact input = a?.DataContext as InputFact;
            // A recycled row's combo clears its selection before it shows its new fact's value.
            if (input != null && a.SelectedItem != null)
            {
                input.value = a.SelectedItem.ToString();
                // Keeps the option's position next to its text.
                input.ivalue = a.SelectedIndex;
            }
        }
    }
}
