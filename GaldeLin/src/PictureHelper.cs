/*
 * Loads picture files into WPF image controls and fills combo boxes with picture entries. WHelper
 * checks and lists files on disk, and each combo box item carries a picture path in its Tag.
 * Loading an image and moving through the list both end in SetPlayerSource, which builds a bitmap,
 * sizes pictureBoxD against the scroll viewer, and then calls SetImageStretch. SetImageStretch
 * applies the stretch mode, stores it in gStretch so the next load reuses it, and syncs the zoom
 * buttons and mode checkboxes. Fonts, the image directory and the application directory come from
 * the shared GlobalVarX settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    public class PictureHelper
    {
        /// <summary>
        /// Returns true only when the file passes the WHelper check, a pictureBox is given, and the
        /// bitmap is assigned. The textbox is still updated when pictureBox is null, but the result
        /// is then false. Any exception, such as a malformed URI, is logged and turned into false.
        /// </summary>
        public static bool IsValidPictureFile(string sDir, string sPath, Image pictureBox, TextBox tbPicture)
        {
            try
            {
                if (!WHelper.IsValidFile(sDir, sPath))
                    return false;

                if (tbPicture != null)
                    tbPicture.Text = sPath;
                if (pictureBox != null)
                {
                    // The directory and relative path are joined by plain concatenation, so no
                    // separator is inserted between them.
                    Uri fileUri = new Uri(sDir + sPath);
                    if (fileUri != null)
                    {
                        BitmapImage fileSource = new BitmapImage(fileUri);
                        if (fileSource != null)
                        {
                            pictureBox.Source = fileSource;
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("FileError: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Get picture file list
        /// </summary>
        public static string GetPictureFiles(UCPictureCtrlW aCtrl, string sDir, string sFile,
            string sType, string sName)
        {
            // Each item's Tag holds the path with sDir removed, and every item gets the same "type
            // : name" caption. The returned string is the first full, unstripped path. For
            // example, with sDir "C:\img\" and s "C:\img\a\1.jpg", the Tag is "a\1.jpg" and the
            // method returns "C:\img\a\1.jpg".
            ObservableCollection<string> ret = WHelper.GetPictureFiles(sDir, sFile);
            if (aCtrl.cbPictureFile != null)
                aCtrl.cbPictureFile.Items.Clear();
            string sPath1 = "";
            if (ret != null)
            {
                if (aCtrl.cbPictureFile != null)
                {
                    foreach (string s in ret)
                    {
                        string sPath = s.Replace(sDir, "");
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = sType + " : " + sName;
                        item.Tag = sPath;
                        item.FontFamily = GlobalVarX.gFontFamily;
                        item.FontSize = GlobalVarX.gFontSize;
                        item.FontWeight = GlobalVarX.gFontWeight;
                        aCtrl.cbPictureFile.Items.Add(item);

                        // Only the first listed file is remembered; it stays empty when the list
                        // is empty or the combo box is missing.
                        if (string.IsNullOrEmpty(sPath1))
                            sPath1 = s;
                    }
                }

                if (aCtrl.cbPictureFile.Items.Count > 0)
                {
                    aCtrl.cbPictureFile.SelectedIndex = 0;
                }
                else
                {
                    aCtrl.cbPictureFile.SelectedIndex = -1;
                }
            }
            return sPath1;
        }

        /// <summary>
        /// Set picture files of a data item into the control.
        /// </summary>
        public static void SetPictureCtrlData(UCPictureCtrlW aCtrl, string sDir, string sPath0, string sDataType, string sDataName)
        {
            if (aCtrl == null)
                return;

            // Forward slashes are turned into backslashes before the directory is stripped, so
            // "C:/img/x.jpg" with sDir "C:\img\" becomes "x.jpg". Unlike GetPictureFiles, the Tags
            // here keep the strings exactly as WHelper returned them.
            string sPath = sPath0.Replace('/', '\\').Replace(sDir, "");
            ObservableCollection<string> ret = WHelper.GetPictureFiles(sDir, sPath);
            aCtrl.cbPictureFile.Items.Clear();
            if (ret != null && ret.Count > 0)
            {
                foreach (string s in ret)
                {
                    ComboBoxItem itemX = new ComboBoxItem();
                    itemX.Tag = s;
                    itemX.Content = sDataType + " : " + sDataName;
                    itemX.FontFamily = GlobalVarX.gFontFamily;
                    itemX.FontSize = GlobalVarX.gFontSize;
                    itemX.FontWeight = GlobalVarX.gFontWeight;
                    aCtrl.cbPictureFile.Items.Add(itemX);
                }

                aCtrl.cbPictureFile.SelectedIndex = 0;
                // The first file is shown at once. An empty string in the else branch makes
                // SetPlayerSource fall back to empty.jpg.
                SetPlayerSource(aCtrl.aPictureCtrl, GlobalVarX.ImageDir, ret[0]);
            }
            else
            {
                SetPlayerSource(aCtrl.aPictureCtrl, GlobalVarX.ImageDir, "");
            }
        }

        /// <summary>
        /// Each entry has the form "caption,tag"; anything after a second comma is ignored. Before
        /// adding, only the first entry is compared with each existing item's "Content,Tag". If it
        /// matches, the whole list is skipped and the selection is left unchanged.
        /// </summary>
        public static void AddPictureFiles2CB(ComboBox cbCtrl, List<string> fileList, int iSel)
        {
            int count0 = cbCtrl.Items.Count;
            // An empty list adds nothing and leaves the selection as it is.
            if (fileList != null && fileList.Count > 0)
            {
                bool fAdd = true;
                if (count0 > 0)
                {
                    foreach (ComboBoxItem item0 in cbCtrl.Items)
                    {
                        string s1 = item0.Content.ToString() + "," + item0.Tag.ToString();
                        if (s1.Equals(fileList[0]))
                        {
                            fAdd = false;
                            break;
                        }
                    }
                }

                if (fAdd)
                {
                    foreach (string s in fileList)
                    {
                        string[] words = s.Split(',');
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = words[0].Trim();
                        item.Tag = words[1].Trim();
                        item.FontFamily = GlobalVarX.gFontFamily;
                        item.FontSize = GlobalVarX.gFontSize;
                        item.FontWeight = GlobalVarX.gFontWeight;
                        cbCtrl.Items.Add(item);
                    }

                    // iSel is an offset into the newly added block. With 3 existing items and iSel
                    // 1, the selected index becomes 4.
                    cbCtrl.SelectedIndex = count0 + iSel;
                }
            }
        }

        public static void ShowPictureX(ComboBox cbPicture, UCPictureCtrl aPictureCtrl, int inc)
        {
            if (cbPicture == null)
                return;

            if (cbPicture.Items != null && cbPicture.Items.Count > 0)
            {
                // The index wraps around at both ends. With 5 items, moving forward from index 4
                // gives 5, which wraps to 0. With nothing selected (-1), stepping back gives -2,
                // which wraps to 4.
                int iQIndex = cbPicture.SelectedIndex + inc;
                if (iQIndex < 0)
                    iQIndex = cbPicture.Items.Count - 1;
                else if (iQIndex > cbPicture.Items.Count - 1)
                    iQIndex = 0;

                ComboBoxItem item = cbPicture.Items[iQIndex] as ComboBoxItem;
                string sQPath = item.Tag.ToString();
                // The image directory is stripped from the Tag, so the stored path may be either
                // absolute or relative to ImageDir.
                SetPlayerSource(aPictureCtrl, GlobalVarX.ImageDir,
                    sQPath.Replace(GlobalVarX.ImageDir, ""));
                cbPicture.SelectedIndex = iQIndex;
            }
        }

        public static void ShowPictureDlgX(string sName)
        {
        }

        /// <summary>
        /// sDir is used only for the validity check; the final path is built from GlobalVarX. An
        /// empty or invalid name is replaced by empty.jpg.
        /// </summary>
        public static void SetPlayerSource(UCPictureCtrl aPictureCtrl, string sDir, string sPictureFile0)
        {
            try
            {
                string sPictureFile = sPictureFile0;
                if (string.IsNullOrEmpty(sPictureFile0) || !WHelper.IsValidFile(sDir, sPictureFile0))
                {
                    sPictureFile = "empty.jpg";
                }

                // A null Source means nothing has been shown yet, so this is a first load and the
                // control's saved sizes still have to be captured.
                bool setSize = false;
                if (aPictureCtrl.pictureBoxD.Source == null)
                    setSize = true;

                string sPath = sPictureFile;
                // A name without a colon is treated as relative and prefixed with the application
                // and image directories. A name with a drive letter, such as "C:\x.jpg", is used
                // as it is.
                if (sPictureFile.IndexOf(":") < 0)
                    sPath = GlobalVarX.AppDirectory + GlobalVarX.ImageDir + sPictureFile;

                Uri uriPath = new Uri(sPath);
                BitmapImage bitmapImage = new BitmapImage();
                // Setting UriSource between BeginInit and EndInit makes the bitmap load from that
                // URI, which makes its Width and Height available for the sizing below.
                bitmapImage.BeginInit();
                bitmapImage.UriSource = uriPath;
                bitmapImage.EndInit();

                aPictureCtrl.sImageFile = sPath;
                aPictureCtrl.pictureBoxD.Source = bitmapImage;
                aPictureCtrl.pictureBoxD.Width = aPictureCtrl.svPictureBoxD.ViewportWidth;
                aPictureCtrl.pictureBoxD.Height = aPictureCtrl.svPictureBoxD.ViewportHeight;
                // A viewport width of 0 means the scroll viewer has not been laid out yet, so half
                // the bitmap's size (in device-independent units) is used instead.
                if (aPictureCtrl.pictureBoxD.Width == 0)
                {
                    aPictureCtrl.pictureBoxD.Width = bitmapImage.Width / 2.0;
                    aPictureCtrl.pictureBoxD.Height = bitmapImage.Height / 2.0;
                }
                aPictureCtrl.originHeight = bitmapImage.Height;
                aPictureCtrl.originWidth = bitmapImage.Width;

                // On a first load the picture gets the bitmap's full size, and the viewport is
                // recorded. The extents are recorded only while they are still zero, so they keep
                // their first captured values.
                if (setSize)
                {
                    aPictureCtrl.pictureBoxD.Width = bitmapImage.Width;
                    aPictureCtrl.pictureBoxD.Height = bitmapImage.Height;
                    aPictureCtrl.dViewportWidth = aPictureCtrl.svPictureBoxD.ViewportWidth;
                    aPictureCtrl.dViewportHeight = aPictureCtrl.svPictureBoxD.ViewportHeight;
                    if (aPictureCtrl.dExtentWidth == 0)
                        aPictureCtrl.dExtentWidth = aPictureCtrl.svPictureBoxD.ExtentWidth;
                    if (aPictureCtrl.dExtentHeight == 0)
                        aPictureCtrl.dExtentHeight = aPictureCtrl.svPictureBoxD.ExtentHeight;
                    SetImageStretch(aPictureCtrl, aPictureCtrl.gStretch, true);
                    aPictureCtrl.svPictureBoxD.InvalidateVisual();
                }
                else
                {
                    SetImageStretch(aPictureCtrl, aPictureCtrl.gStretch, true);
                }
            }
            catch (Exception ex)
            {
                // On failure the picture is cleared so a stale image is not left showing.
                aPictureCtrl.pictureBoxD.Source = null;
                Console.WriteLine("FileError: " + ex.ToString());
            }
        }

        /// <summary>
        /// When fSetSize is true, Stretch.None resizes the picture to the saved extent and disables
        /// zooming. Any other mode only fills in a width or height that is zero or negative from
        /// the saved viewport, and enables zooming.
        /// </summary>
        public static void SetImageStretch(UCPictureCtrl aPictureCtrl, Stretch s, bool fSetSize)
        {
            if (fSetSize)
            {
                if (s == Stretch.None)
                {
                    aPictureCtrl.pictureBoxD.Width = aPictureCtrl.dExtentWidth;
                    aPictureCtrl.pictureBoxD.Height = aPictureCtrl.dExtentHeight;
                    aPictureCtrl.btnZoomIn.IsEnabled = false;
                    aPictureCtrl.btnZoomOut.IsEnabled = false;
                }
                else
                {
                    if (aPictureCtrl.pictureBoxD.Width <= 0)
                        aPictureCtrl.pictureBoxD.Width = aPictureCtrl.dViewportWidth;
                    if (aPictureCtrl.pictureBoxD.Height <= 0)
                        aPictureCtrl.pictureBoxD.Height = aPictureCtrl.dViewportHeight;
                    aPictureCtrl.btnZoomIn.IsEnabled = true;
                    aPictureCtrl.btnZoomOut.IsEnabled = true;
                }
            }

            aPictureCtrl.pictureBoxD.Stretch = s;
            aPictureCtrl.gStretch = s;
            // All four mode checkboxes are cleared first, so exactly one ends up checked for any
            // of the four Stretch values.
            aPictureCtrl.ImageNone.IsChecked = false;
            aPictureCtrl.ImageFill.IsChecked = false;
            aPictureCtrl.ImageUniform.IsChecked = false;
            aPictureCtrl.ImageUniformToFill.IsChecked = false;
            if (s == Stretch.Fill)
                aPictureCtrl.ImageFill.IsChecked = true;
            else if (s == Stretch.None)
                aPictureCtrl.ImageNone.IsChecked = true;
            else if (s == Stretch.Uniform)
                aPictureCtrl.ImageUniform.IsChecked = true;
            else if (s == Stretch.UniformToFill)
                aPictureCtrl.ImageUniformToFill.IsChecked = true;
        }
    }
}
