/*
 * Shows and edits one record from a three-level tree: a chapter holds sections, and a section
 * holds prescriptions. SetObject picks the display from the runtime type it is given and shows one
 * of three grids. For a section or a prescription, it searches the shared chapter list in
 * BPTCMPrescribeChapterMgr by IDX to find the parents and keeps them in aChapterSEL and
 * aSectionSEL, which the jump buttons feed back into SetObject to move upward. SaveFromUI copies
 * the prescription text boxes back into aPrescribe, and SaveTCMPrescribeUI stores the result
 * through BPTCMPrescribeMgr.Save.
 */
using Com.Torvilio.TCMLibrary;

using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    public partial class UCTCMPrescribeCtrl : UserControl
    {
        public static UCTCMPrescribeCtrl ctrl = null;
        /// <summary>
        /// After a non-null SetObject call, at most one of aChapter, aSection and aPrescribe is
        /// non-null: the one matching the type being shown.
        /// </summary>
        public TcmPrescribeChapterX aChapter = null;
        public TcmPrescribeSectionX aSection = null;

        /// <summary>
        /// These are filled only by the FindParent methods and are the targets of the jump buttons;
        /// SetObject does not clear them.
        /// </summary>
        public TcmPrescribeChapterX aChapterSEL = null;
        public TcmPrescribeSectionX aSectionSEL = null;
        /// <summary>
        /// The prescription being shown, and the object SaveFromUI writes into.
        /// </summary>
        public TcmPrescribeX aPrescribe = null;

        public UCTCMPrescribeCtrl()
        {
            InitializeComponent();
            ShowStaticTextStr();
        }
        public void SetObject(Object _obj)
        {
            // A null argument leaves the current display and all fields as they were, so a jump
            // with no parent found changes nothing.
            if (_obj == null) return;

            aChapter = null;
            aSection = null;
            aPrescribe = null;

            // The type check is exact, so an instance of a derived type matches no branch: the
            // three fields stay null and the previous grid stays visible.
            if (_obj.GetType() == typeof(TcmPrescribeChapterX))
            {
                aChapter = _obj as TcmPrescribeChapterX;
                if (aChapter != null)
                {
                    ShowTCMPrescribeChapterUI(aChapter);
                }
            }
            else if (_obj.GetType() == typeof(TcmPrescribeSectionX))
            {
                aSection = _obj as TcmPrescribeSectionX;
                if (aSection != null)
                {
                    ShowTCMPrescribeSectionUI(aSection);
                }
            }
            else if (_obj.GetType() == typeof(TcmPrescribeX))
            {
                aPrescribe = _obj as TcmPrescribeX;
                if (aPrescribe != null)
                {
                    ShowTCMPrescribeUI(aPrescribe);
                }
            }
        }
        public void SetActionTextAction()
        {
            // Every field is bound to the handler of the MainWindow.tp instance that exists at
            // call time. This is not done in the constructor but on Loaded, once tp is set.
            tbAdministrations.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbContraindication.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbEffect.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbExplanation.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbIndications.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbSource.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbIngredient.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetActionTextAction();
        }

        /// <summary>
        /// The parameter hides the field of the same name, so replacing it with an empty chapter
        /// below does not change the field.
        /// </summary>
        private void ShowTCMPrescribeChapterUI(TcmPrescribeChapterX aChapter)
        {
            labelType.Content = "Prescribe Chapter Information";
            gridChapter.Visibility = Visibility.Visible;
            gridSection.Visibility = Visibility.Collapsed;
            gridPrescribe.Visibility = Visibility.Collapsed;

            // SetObject never passes null. On a direct null call the empty chapter fills the boxes
            // with its default values.
            if (aChapter == null)
                aChapter = new TcmPrescribeChapterX();

            tbChapIDX.Text = aChapter.IDX.ToString();
            tbChapXName.Text = aChapter.XName;

            dgSectionList.ItemsSource = aChapter.aSectionList;
        }
        private void ShowTCMPrescribeSectionUI(TcmPrescribeSectionX aSection)
        {
            labelType.Content = "Prescribe Section Information";
            gridChapter.Visibility = Visibility.Collapsed;
            gridSection.Visibility = Visibility.Visible;
            gridPrescribe.Visibility = Visibility.Collapsed;

            // FindParentBySection sets aChapterSEL; on the null path it is cleared instead, so an
            // old parent name is not shown.
            if (aSection == null)
            {
                aSection = new TcmPrescribeSectionX();
                aChapterSEL = null;
            }
            else
                FindParentBySection(aSection);

            // The chapter name is blank when no chapter lists a section with this IDX.
            if (aChapterSEL != null)
                tbChapNameSEL.Text = aChapterSEL.XName;
            else
                tbChapNameSEL.Text = "";
            tbSectIDX.Text = aSection.IDX.ToString();
            tbSectXName.Text = aSection.XName;

            dgPrescribeList.ItemsSource = aSection.aPrescribeList;
        }
        private void ShowTCMPrescribeUI(TcmPrescribeX aPrescribe)
        {
            labelType.Content = "Prescribe Information";
            gridChapter.Visibility = Visibility.Collapsed;
            gridSection.Visibility = Visibility.Collapsed;
            gridPrescribe.Visibility = Visibility.Visible;

            // FindParentByPrescribe sets both aChapterSEL and aSectionSEL, so after this call both
            // jump targets point at this prescription's parents.
            if (aPrescribe == null)
            {
                aPrescribe = new TcmPrescribeX();
                aSectionSEL = null;
            }
            else
                FindParentByPrescribe(aPrescribe);

            if (aSectionSEL != null)
                tbSectNameSEL.Text = aSectionSEL.XName;
            else
                tbSectNameSEL.Text = "";
            tbIDX.Text = aPrescribe.IDX.ToString();
            tbGID.Text = aPrescribe.iGrpIDX.ToString();
            tbXName.Text = aPrescribe.XName;
            tbChineseName.Text = aPrescribe.ChineseName;
            tbName.Text = aPrescribe.Name;
            tbSrcUrl.Text = aPrescribe.SrcUrl;
            // The display reads the X-suffixed properties, while SaveFromUI writes the properties
            // without the suffix.
            tbAdministrations.Text = aPrescribe.aEffect.AdministrationsX;
            tbContraindication.Text = aPrescribe.aEffect.ContraindicationX;
            tbEffect.Text = aPrescribe.aEffect.EffectX;
            tbIndications.Text = aPrescribe.aEffect.IndicationsX;
            tbSource.Text = aPrescribe.aPrescription.SourceX;
            tbExplanation.Text = aPrescribe.aPrescription.ExplanationX;

            // Each ingredient is followed by CRLF, so ingredients "A" and "B" give "A\r\nB\r\n",
            // ending with a line break.
            if (aPrescribe.aPrescription.Ingredients != null)
            {
                string sIngredient = "";
                foreach (TcmIngredient aIng in aPrescribe.aPrescription.Ingredients)
                {
                    sIngredient += aIng.IngredientX + "\r\n";
                }
                tbIngredient.Text = sIngredient;
            }
            else
                tbIngredient.Text = "";

            // Only the first image file is shown. Its path is ImageDir + "Prescribe\\" + whatever
            // WHelper.GetUrlLast returns for the stored URL.
            if (aPrescribe.aImageFiles != null && aPrescribe.aImageFiles.Count > 0)
            {
                string loc = GlobalVarX.ImageDir + "Prescribe\\" + WHelper.GetUrlLast(aPrescribe.aImageFiles[0]);
                WHelper.ShowImage(pictureBox1, loc, 1d);
            }
            else
            {
                // No pictures: the previous prescription's picture is cleared.
                WHelper.ShowImage(pictureBox1, "", 1d);
            }
        }

        /// <summary>
        /// The match is on IDX, not on the object reference. If two chapters hold sections with the
        /// same IDX, the first chapter in list order wins.
        /// </summary>
        public void FindParentBySection(TcmPrescribeSectionX aSection)
        {
            aChapterSEL = null;
            if (BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList == null) return;
            foreach (var aChapter in BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList)
            {
                foreach (var aSect in aChapter.aSectionList)
                {
                    if (aSect.IDX == aSection.IDX)
                    {
                        aChapterSEL = aChapter;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// This is the same IDX search one level deeper. It stops at the first prescription whose
        /// IDX matches and records both its section and that section's chapter.
        /// </summary>
        public void FindParentByPrescribe(TcmPrescribeX aPrescribe)
        {
            aChapterSEL = null;
            aSectionSEL = null;
            if (BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList == null) return;
            foreach (var aChapter in BPTCMPrescribeChapterMgr.aTcmPrescribeChapterXList)
            {
                foreach (var aSect in aChapter.aSectionList)
                {
                    foreach (var aPres in aSect.aPrescribeList)
                    {
                        if (aPres.IDX == aPrescribe.IDX)
                        {
                            aChapterSEL = aChapter;
                            aSectionSEL = aSect;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Int32.Parse throws FormatException if the IDX or group text is empty or not a number, so
        /// both boxes must hold integers. If nothing was shown, a new prescription is created to
        /// receive the values.
        /// </summary>
        public TcmPrescribeX SaveFromUI()
        {
            if (aPrescribe == null)
                aPrescribe = new TcmPrescribeX();

            aPrescribe.IDX = Int32.Parse(tbIDX.Text.Trim());
            aPrescribe.iGrpIDX = Int32.Parse(tbGID.Text.Trim());
            aPrescribe.XName = tbXName.Text;
            aPrescribe.ChineseName = tbChineseName.Text;
            aPrescribe.Name = tbName.Text;
            aPrescribe.SrcUrl = tbSrcUrl.Text;

            aPrescribe.aEffect.Administrations = tbAdministrations.Text;
            aPrescribe.aEffect.Contraindication = tbContraindication.Text;
            aPrescribe.aEffect.Effect = tbEffect.Text;
            aPrescribe.aEffect.Indications = tbIndications.Text;
            aPrescribe.aPrescription.Source = tbSource.Text;
            aPrescribe.aPrescription.Explanation = tbExplanation.Text;
            return aPrescribe;
        }
        /// <summary>
        /// With iopt 1, IDX is forced to 0; any other value keeps the IDX typed in the box. The IDX
        /// in the message is read after Save returns.
        /// </summary>
        private void SaveTCMPrescribeUI(int iopt)
        {
            aPrescribe = SaveFromUI();
            if (iopt == 1)
            {
                aPrescribe.IDX = 0;
            }
            else
            {
                if (tbIDX.Text != "")
                    aPrescribe.IDX = Int32.Parse(tbIDX.Text.Trim());
                else
                    aPrescribe.IDX = 0;
            }

            // Only a return value greater than zero counts as success; zero or a negative value
            // shows the failure message.
            if (BPTCMPrescribeMgr.Save(aPrescribe) > 0)
            {
                MessageBox.Show("Successfully saved the Prescribe: " + aPrescribe.IDX.ToString());
            }
            else
            {
                MessageBox.Show("Save Prescribe failed: " + aPrescribe.IDX.ToString());
            }
        }

        /// <summary>
        /// The ID and group labels take their text from resource strings and not from the XAML.
        /// </summary>
        private void ShowStaticTextStr()
        {
            labelGIDX.Text = RS_ChineseMDS.RS_GID;
            labelIDX.Text = RS_ChineseMDS.RS_IDX;
        }

        private void pictureBox1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (aPrescribe == null) return;
            // If there is no prescription or it has no images, the click does nothing and no
            // player opens.
            if (aPrescribe.aImageFiles == null || aPrescribe.aImageFiles.Count <= 0) return;

            System.Collections.ObjectModel.ObservableCollection<XFILECNT> aList
                = new System.Collections.ObjectModel.ObservableCollection<XFILECNT>();

            // Each URL becomes an entry with a path under "Prescribe\\", and the entries keep the
            // list order. The type is always "jpg", whatever the actual file extension.
            foreach (string sUrl in aPrescribe.aImageFiles)
            {
                XFILECNT aFile = new XFILECNT();
                aFile.sFile = "Prescribe\\" + WHelper.GetUrlLast(sUrl);
                aFile.sName = WHelper.GetUrlLast(sUrl);
                aFile.sType = "jpg";
                aList.Add(aFile);
            }

            // The player is modal and owned by the window containing this control, so this call
            // blocks until the player closes.
            PicturePlayerW aPicturePlayer = new PicturePlayerW(aList);
            aPicturePlayer.Owner = WHelper.GetParentWindow(this);
            aPicturePlayer.ShowDialog();
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            // Each jump passes the stored parent to SetObject. When that parent is null, SetObject
            // returns early and the display does not change.
            if (btn == btnJumpSection)
            {
                SetObject(aSectionSEL);
            }
            else if (btn == btnJumpChapter)
            {
                SetObject(aChapterSEL);
            }
        }
    }
}
