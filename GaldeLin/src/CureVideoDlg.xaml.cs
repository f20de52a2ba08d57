/*
 * Edits one cure-video record in a dialog. The constructor that takes a record fills the controls
 * from it, and the user may then pick a new video file. Save writes the controls back into
 * aCureVideo and closes with fRtn set to true. A picked file is copied into the Data folder under
 * GlobalVarX.VideoDir unless it already sits at that exact path. The record keeps only the path
 * relative to VideoDir, and SetVideoFile hands that path to the player.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using GaldeLin.CoreVM;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Printing;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    public partial class CureVideoDlg : Window
    {

        /// <summary>
        /// True only when the dialog was closed by Save; Close leaves it false.
        /// </summary>
        public bool fRtn = false;
        public XMDCureVideo aCureVideo = null;

        /// <summary>
        /// Leaves aCureVideo null, so saving from this dialog builds a new record in SaveFromUI.
        /// </summary>
        public CureVideoDlg()
        {
            InitializeComponent();
        }

        public CureVideoDlg(XMDCureVideo _a)
        {
            InitializeComponent();
            aCureVideo = _a;
            // Runs after InitializeComponent because it writes into the named controls.
            ShowCureVideoData(aCureVideo);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
        }

        private void ShowStaticTextStr()
        {
        }

        public void ShowCureVideoData(XMDCureVideo a)
        {
            labelVName.Content = $"{RS_ChineseMDS.RS_Name}: {a.XName}";
            labelVType.Content= $"{RS_ChineseMDS.RS_Type}: {a.sType}";
            SetVideoFile(a.VideoFile,a.XName);
            tbDate.Text= a.VisitDate.ToString();
            WHelper.CBSetSelect(cbState,a.State);
            tbXName.Text= a.XName;
            tbVideoFile.Text= a.VideoFile;
            tbNote.Text= a.Note;
        }

        public void SetVideoFile(string sVideoFile, string sName)
        {
            // A null or empty path returns at once and leaves the player as it was.
            if (string.IsNullOrEmpty(sVideoFile))
                return;
            if (WHelper.IsValidFile(GlobalVarX.VideoDir, sVideoFile))
            {
                VideoHelper.SetPlayerSource(aVideoCtrl, sVideoFile, "Cure", sName);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null)
                return;

            if (btn == btnSave)
            {
                fRtn = true;
                SaveFromUI();
                this.Close();
            }
            else if (btn == btnClose)
            {
                fRtn = false;
                this.Close();
            }
            else if (btn == btnSelFile)
            {
                var dlg = new OpenFileDialog();
                dlg.Filter = "Video files(*.wmv; *.mp4 )|*.wmv;*.mp4|All files(*.*)|*.*";
                if (dlg.ShowDialog() == true)
                {
                    string sFileName = System.IO.Path.GetFileName(dlg.FileName);
                    // The file name becomes the record name only when the name box is blank or
                    // whitespace; a name already typed is kept.
                    if (string.IsNullOrEmpty(tbXName.Text.Trim())) tbXName.Text = sFileName;
                    labelVName.Content = $"{RS_ChineseMDS.RS_Name}: {tbXName.Text}";
                    labelVType.Content = $"{RS_ChineseMDS.RS_Type}: {System.IO.Path.GetExtension(dlg.FileName)}";
                    // Plain concatenation, so VideoDir is expected to end with a path separator.
                    string sDir = GlobalVarX.VideoDir + @"Data\";
                    string sDest = sDir + sFileName;
                    // Comparing full paths skips the copy when the picked file is already the
                    // stored one, so a file is never copied onto itself.
                    if (System.IO.Path.GetFullPath(dlg.FileName) != System.IO.Path.GetFullPath(sDest))
                    {
                        if (!Directory.Exists(sDir))
                            Directory.CreateDirectory(sDir);
                        // A different file already stored under this name is kept: the copy takes
                        // the first free name, e.g. "clip_1.mp4", "clip_2.mp4".
                        for (int n = 1; System.IO.File.Exists(sDir + sFileName); n++) sFileName = System.IO.Path.GetFileNameWithoutExtension(dlg.FileName) + "_" + n + System.IO.Path.GetExtension(dlg.FileName);
                        System.IO.File.Copy(dlg.FileName, sDir + sFileName, true);
                    }
                    // The record keeps the path relative to VideoDir, the same form
                    // ShowCureVideoData passes to SetVideoFile.
                    tbVideoFile.Text = @"Data\" + sFileName;
                    SetVideoFile(@"Data\" + sFileName, tbXName.Text);
                }
            }

        }

        public void SaveFromUI()
        {
            // A dialog opened without a record gets a fresh one here, so aCureVideo is never null
            // after saving.
            if (aCureVideo == null) aCureVideo = new XMDCureVideo();
            aCureVideo.VisitDate = WHelper.GetDateTime(tbDate.Text.Trim());
            aCureVideo.State= WHelper.CBGetSelect(cbState);
            aCureVideo.XName= tbXName.Text;
            // The type is read back from the label text: "<type label>: .mp4" splits on ':' into
            // two parts, and XX[1] trimmed gives ".mp4"; with no colon the old sType is kept.
            string[] XX = labelVType.Content.ToString().Split(':');
            if (XX.Length > 1) aCureVideo.sType = XX[1].Trim();
            aCureVideo.VideoFile= tbVideoFile.Text;
            aCureVideo.Note= tbNote.Text;
        }
}
}
