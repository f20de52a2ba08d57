using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using GaldeLin.CoreBT.XLog;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// Helpers shared by the pages: text conversion, folders and files, combo boxes, trees.
    /// </summary>
    public static class WHelper
    {
        public delegate void CBHandler(object o);
        public delegate void CBHandler2(object o1, object o2);

        #region text
        /// <summary>
        /// 0 for blank or bad text.
        /// </summary>
        public static int GetInt32(string s)
        {
            int i;
            return int.TryParse((s ?? "").Trim(), out i) ? i : 0;
        }
        //-------------------------
        public static bool IsInt32(string s)
        {
            int i;
            return int.TryParse((s ?? "").Trim(), out i);
        }
        //-------------------------
        /// <summary>
        /// Reads the pages' "MM/dd/yyyy" (with or without a trailing day name, as in
        /// "03/05/2024 Tuesday") and any date the current culture reads; null for blank or bad
        /// text.
        /// </summary>
        public static DateTime? GetDateTime(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            s = s.Trim();
            int n = s.LastIndexOf(' ');
            if (n > 0 && Enum.IsDefined(typeof(DayOfWeek), s.Substring(n + 1))) s = s.Substring(0, n);
            DateTime dt;
            if (DateTime.TryParseExact(s, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
            return null;
        }
        //-------------------------
        /// <summary>
        /// As GetDateTime, with DateTime.MinValue for blank or bad text.
        /// </summary>
        public static DateTime GetDateTimeX(string s)
        {
            return GetDateTime(s) ?? DateTime.MinValue;
        }
        //-------------------------
        /// <summary>
        /// The part after the last '/' or '\', e.g. "Herb/ginseng.jpg" gives "ginseng.jpg".
        /// </summary>
        public static string GetUrlLast(string sUrl)
        {
            if (sUrl == null) return "";
            return sUrl.Substring(sUrl.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }
        #endregion

        #region folders and files
        /// <summary>
        /// Creates the folder (under AppDirectory when relative) and returns dir with a trailing
        /// separator, still relative, so AppDirectory + dir + file is the file's path.
        /// </summary>
        public static string ValidateDir(string dir, bool create)
        {
            if (!dir.EndsWith("\\") && !dir.EndsWith("/")) dir += Path.DirectorySeparatorChar;
            string sPath = Path.Combine(GlobalVarX.AppDirectory, dir);
            if (create && !Directory.Exists(sPath)) Directory.CreateDirectory(sPath);
            return dir;
        }
        //-------------------------
        /// <summary>
        /// The full path of file: file itself when rooted, else AppDirectory + dir + file.
        /// </summary>
        private static string GetFullPath(string dir, string file)
        {
            if (Path.IsPathRooted(file)) return file;
            return Path.Combine(GlobalVarX.AppDirectory, dir + file);
        }
        //-------------------------
        public static bool IsValidFile(string dir, string file)
        {
            try
            {
                return !string.IsNullOrEmpty(file) && File.Exists(GetFullPath(dir, file));
            }
            catch (Exception)
            {
                return false;
            }
        }
        //-------------------------
        /// <summary>
        /// The full paths of the ';'-separated files in sFiles that exist under sDir.
        /// </summary>
        public static ObservableCollection<string> GetPictureFiles(string sDir, string sFiles)
        {
            ObservableCollection<string> ret = new ObservableCollection<string>();
            if (string.IsNullOrEmpty(sFiles)) return ret;
            foreach (string s in sFiles.Split(';'))
            {
                if (IsValidFile(sDir, s.Trim())) ret.Add(GetFullPath(sDir, s.Trim()));
            }
            return ret;
        }
        //-------------------------
        /// <summary>
        /// Shows the picture at sPath (relative to AppDirectory unless rooted) scaled by dScale;
        /// a blank or missing file clears the image.
        /// </summary>
        public static void ShowImage(Image pictureBox, string sPath, double dScale)
        {
            if (!IsValidFile("", sPath))
            {
                pictureBox.Source = null;
                return;
            }
            pictureBox.Source = new BitmapImage(new Uri(GetFullPath("", sPath)));
            pictureBox.LayoutTransform = new ScaleTransform(dScale, dScale);
        }
        #endregion

        #region controls
        public static Window GetParentWindow(DependencyObject o)
        {
            return Window.GetWindow(o);
        }
        //-------------------------
        /// <summary>
        /// The first item, at any depth, whose Tag is x, or, for a search by text (a non-empty
        /// string x), whose Header holds the text; a search by text also selects the item found.
        /// </summary>
        public static TreeViewItem FindTreeItem(ItemsControl tv, object x)
        {
            foreach (object o in tv.Items)
            {
                TreeViewItem item = o as TreeViewItem;
                if (item == null) continue;
                if (Equals(item.Tag, x) || (x is string s && s != "" && ("" + item.Header).Contains(s)))
                {
                    if (x is string) item.IsSelected = true;
                    return item;
                }
                TreeViewItem child = FindTreeItem(item, x);
                if (child != null) return child;
            }
            return null;
        }
        //-------------------------
        /// <summary>
        /// 0 for a root item, 1 for its children, and so on.
        /// </summary>
        public static int GetTreeNodeLevel(TreeViewItem item)
        {
            int n = 0;
            for (TreeViewItem p = item.Parent as TreeViewItem; p != null; p = p.Parent as TreeViewItem) n++;
            return n;
        }
        //-------------------------
        public static void AddComboBoxItem(ref ComboBox cb, string s)
        {
            cb.Items.Add(new ComboBoxItem { Content = s });
        }
        //-------------------------
        public static void ComboBoxSetSelect(ref ComboBox cb, string s)
        {
            CBSetSelect(cb, s);
        }
        //-------------------------
        /// <summary>
        /// Selects the item whose text is s, or none.
        /// </summary>
        public static void CBSetSelect(ComboBox cb, string s)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (GetItemText(cb.Items[i]) == s)
                {
                    cb.SelectedIndex = i;
                    return;
                }
            }
            cb.SelectedIndex = -1;
        }
        //-------------------------
        /// <summary>
        /// The selected item's text, "" when none.
        /// </summary>
        public static string CBGetSelect(ComboBox cb)
        {
            return cb.SelectedItem == null ? "" : GetItemText(cb.SelectedItem);
        }
        //-------------------------
        private static string GetItemText(object o)
        {
            ComboBoxItem item = o as ComboBoxItem;
            object c = item != null ? item.Content : o;
            return c == null ? "" : c.ToString();
        }
        #endregion

        //-------------------------
        /// <summary>
        /// Writes "page: action" to the log file and a "page|host|action" row for the signed-in user
        /// to the store's LOG table; a failure to write is ignored.
        /// </summary>
        public static void XSupport_LogInfo(string sPage, string sAction)
        {
            try
            {
                XLogMgr.Write(sPage + ": " + sAction);
                XLogMgr.WriteLog(GlobalVarX.cUserID, sPage + "|" + System.Net.Dns.GetHostName() + "|" + sAction);
            }
            catch (Exception)
            {
            }
        }
    }
}
