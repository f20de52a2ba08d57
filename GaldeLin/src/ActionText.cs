using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GaldeLin
{
    /// <summary>
    /// A TextBlock for text that carries links in XStr's tag form "<<shown@TAG>>". Text keeps the
    /// marked-up string; only the shown parts are displayed, the links underlined. A left click on
    /// a link calls pActionLeftMouseUp with a TextBlock whose Tag is the link's TAG, e.g.
    /// "HERB:12".
    /// </summary>
    public class ActionText : TextBlock
    {
        public delegate void ActionLeftMouseUp(object sender, MouseButtonEventArgs e);
        public ActionLeftMouseUp pActionLeftMouseUp = null;

        private string sText = "";

        public ActionText()
        {
            TextWrapping = TextWrapping.Wrap;
        }
        //-------------------------
        public new string Text
        {
            get { return sText; }
            set
            {
                sText = value;
                ShowText();
            }
        }
        //-------------------------
        /// <summary>
        /// One Run per plain part and per link; a link's Run holds its TAG in Tag.
        /// </summary>
        private void ShowText()
        {
            Inlines.Clear();
            string sRest = sText;
            while (!string.IsNullOrEmpty(sRest))
            {
                string sShown = null;
                XStr.GetOneDBTag(sRest, ref sShown);
                if (sShown == null)
                {
                    Inlines.Add(new Run(sRest));
                    break;
                }
                int begN = sRest.IndexOf("<<");
                int endN = sRest.IndexOf(">>", begN);
                Inlines.Add(new Run(sRest.Substring(0, begN)));
                Run aLink = new Run(sShown);
                aLink.Tag = XStr.GetSubstr(sRest.Substring(begN, endN - begN), "@", ">>", true).Trim();
                aLink.Foreground = Brushes.Blue;
                aLink.TextDecorations = System.Windows.TextDecorations.Underline;
                aLink.Cursor = Cursors.Hand;
                Inlines.Add(aLink);
                sRest = sRest.Substring(endN + 2);
            }
        }
        //-------------------------
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Run aLink = e.OriginalSource as Run;
            if (aLink == null || aLink.Tag == null || pActionLeftMouseUp == null) return;
            pActionLeftMouseUp(new TextBlock { Text = aLink.Text, Tag = aLink.Tag }, e);
        }
    }
}
