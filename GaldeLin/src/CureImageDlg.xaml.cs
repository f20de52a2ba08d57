/*
 * A modal window that edits one XMDCureImage record. The constructor that takes a record fills the
 * labels, text boxes, state combo and picture from it. The user may pick an image file, which is
 * copied under GlobalVarX.ImageDir + "Data\\" and stored as a path relative to ImageDir. Save
 * copies the fields back into aCureImage, sets fRtn and closes, so callers read fRtn and
 * aCureImage after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GaldeLin.CoreVM;
using GaldeLin.CoreBT;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for CureImageDlg.xaml
    /// </summary>
    public partial class CureImageDlg : Window
    {
        /// <summary>
        /// True only when the window was closed through Save; stays false for Close or the window's
        /// own close box.
        /// </summary>
        public bool fRtn = false;
        /// <summary>
        /// The record being edited; SaveFromUI writes into this same object, creating one only if
        /// none was passed in.
        /// </summary>
        public XMDCureImage aCureImage = null;
        public CureImageDlg()
        {
            InitializeComponent();
        }

        public CureImageDlg(XMDCureImage _a)
        {
            InitializeComponent();
            aCureImage = _a;
            // ShowCureImageData reads members of _a straight away, so this constructor needs a
            // non-null record.
            ShowCureImageData(aCureImage);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStaticTextStr();
        }

        private void ShowStaticTextStr()
        {
        }

        public void ShowCureImageData(XMDCureImage a)
        {
            labelVName.Content = RS_ChineseMDS.RS_Name + ": " + a.XName;
            // SaveFromUI later recovers sType by splitting this label on ':', so the type must
            // follow the first colon, e.g. "Type: .png" gives ".png".
            labelVType.Content = RS_ChineseMDS.RS_Type + ": " +  a.sType;
            SetPictureFile(a.ImageFile);
            tbDate.Text = a.VisitDate.ToString();
            WHelper.CBSetSelect(cbState, a.State);
            tbXName.Text = a.XName;
            tbImageFile.Text = a.ImageFile;
            tbNote.Text = a.Note;
        }

        public void SetPictureFile(string sPictureFile)
        {
            // An empty name leaves whatever picture is already shown.
            if (string.IsNullOrEmpty(sPictureFile)) return;
            if (aPictureCtrl.pictureBoxD != null)
            {
                // The picture is shown only if WHelper accepts the name relative to ImageDir;
                // otherwise the previous picture stays.
                if (WHelper.IsValidFile(GlobalVarX.ImageDir, sPictureFile))
                {
                    PictureHelper.SetPlayerSource(aPictureCtrl, GlobalVarX.ImageDir, sPictureFile);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            if (b == null) return;
            if (b == btnSave)
            {
                // Set before closing so the caller sees true once ShowDialog returns.
                fRtn = true;
                SaveFromUI();
                Close();
            }
            else if (b == btnClose)
            {
                fRtn = false;
                Close();
            }
            else if (b == btnSelFile)
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Image files(*.bmp; *.png; *.jpg; *.jpeg; *.jfif)|*.bmp;*.png;*.jpg;*.jpeg;*.jfif|All files(*.*)|*.*";
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    string sFileName = System.IO.Path.GetFileName(dlg.FileName);
                    // A name the user already typed is kept; only a blank name takes the file
                    // name.
                    if (string.IsNullOrEmpty(tbXName.Text.Trim())) tbXName.Text = sFileName;

                    labelVName.Content = RS_ChineseMDS.RS_Name + ": " + tbXName.Text;
                    // The extension, e.g. ".jpg", becomes the type that SaveFromUI stores in
                    // sType.
                    labelVType.Content = RS_ChineseMDS.RS_Type + ": " + System.IO.Path.GetExtension(dlg.FileName);
                    string newDir = GlobalVarX.ImageDir + "Data\\";
                    string sDest = newDir + sFileName;
                    // Full paths are compared so that picking a file already in the Data folder
                    // skips the copy but still records its name.
                    if (System.IO.Path.GetFullPath(dlg.FileName) != System.IO.Path.GetFullPath(sDest))
                    {
                        if (!System.IO.Directory.Exists(newDir)) System.IO.Directory.CreateDirectory(newDir);
                        // A different file already stored under this name is kept: the copy takes
                        // the first free name, e.g. "scan_1.png", "scan_2.png".
                        for (int n = 1; System.IO.File.Exists(newDir + sFileName); n++) sFileName = System.IO.Path.GetFileNameWithoutExtension(dlg.FileName) + "_" + n + System.IO.Path.GetExtension(dlg.FileName);
                        System.IO.File.Copy(dlg.FileName, newDir + sFileName, true);
                    }
                    // The stored path is relative, e.g. "Data\\scan_1.png", and is resolved
                    // against ImageDir when shown.
                    tbImageFile.Text = "Data\\" + sFileName;
                    SetPictureFile("Data\\" + sFileName);
                }
            }
        }

        public void SaveFromUI()
        {
            // Happens only when the parameterless constructor was used.
            if (aCureImage == null) aCureImage = new XMDCureImage();
            aCureImage.VisitDate = WHelper.GetDateTime(tbDate.Text.Trim());
            aCureImage.State = WHelper.CBGetSelect(cbState);
            aCureImage.XName = tbXName.Text;
            // Only the text after the first ':' is kept; a label with no colon leaves sType
            // unchanged.
            string[] s = labelVType.Content.ToString().Split(':');
            if (s.Length > 1) aCureImage.sType = s[1].Trim();
            aCureImage.ImageFile = tbImageFile.Text;
            aCureImage.Note = tbNote.Text;
        }
    }
}
