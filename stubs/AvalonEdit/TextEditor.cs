// Stand-in for AvalonEdit's TextEditor (ICSharpCode.AvalonEdit), whose WPF package is not served
// here. Built into GaldeLin.exe; the program uses only Text, so this is a multi-line TextBox.
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.Wrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
