/*
 * Shows one item of a chapter, section and herb hierarchy in one of three grids, chosen by the
 * exact type passed to SetObject. The section and herb views search
 * BPTCMHerbChapterMgr.aTcmHerbChapterXList for the item's parents and keep them in aChapterSEL and
 * aSectionSEL. The jump buttons feed these back into SetObject to move up the hierarchy. In the
 * herb view, a click on the picture opens every image file in a modal player. SaveFromUI and
 * SaveTCMHerbUI copy the herb boxes back into the object and pass it to BPTCMHerbMgr.Save.
 */
#region Using Directives

using Com.Torvilio.TCMLibrary;
using GaldeLin.UILibraryWPF;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

#endregion Using Directives

namespace GaldeLin
{
    /// <summary>
    /// UCTCMHerbCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class UCTCMHerbCtrl : UserControl
    {
        /// <summary>
        /// The item now shown; SetObject clears all three and then sets at most one.
        /// </summary>
        public TcmHerbChapterX aChapter = null;
        public TcmHerbSectionX aSection = null;
        /// <summary>
        /// Parents found by the last lookup. SetObject does not clear them and the chapter view
        /// never touches them, so they can still hold values from an earlier item.
        /// </summary>
        public TcmHerbChapterX aChapterSEL = null;
        public TcmHerbSectionX aSectionSEL = null;
        public TcmHerbX aHerb = null;

        public UCTCMHerbCtrl()
        {
            WHelper.XSupport_LogInfo("UCTCMHerbCtrl", "Starting");
            InitializeComponent();
            ShowStaticTextStr();
        }

        /// <summary>
        /// Clears the shown item first; a null argument then returns without redrawing, so the
        /// grids keep what they last showed while aChapter, aSection and aHerb are all null.
        /// </summary>
        public void SetObject(object _obj)
        {
            aChapter = null;
            aSection = null;
            aHerb = null;
            if (_obj == null) return;
            if (_obj.GetType() == typeof(TcmHerbChapterX))
            {
                aChapter = _obj as TcmHerbChapterX;
                if (aChapter != null)
                {
                    ShowTCMHerbChapterUI(aChapter);
                }
            }
            else if (_obj.GetType() == typeof(TcmHerbSectionX))
            {
                aSection = _obj as TcmHerbSectionX;
                if (aSection != null)
                {
                    ShowTCMHerbSectionUI(aSection);
                }
            }
            else if (_obj.GetType() == typeof(TcmHerbX))
            {
                aHerb = _obj as TcmHerbX;
                if (aHerb != null)
                {
                    ShowTCMHerbUI(aHerb);
                }
            }
        }

        /// <summary>
        /// Every action box forwards a left mouse-up to MainWindow.tp.ActionTextAction; this is
        /// wired on Loaded, so MainWindow.tp is dereferenced at that point.
        /// </summary>
        public void SetActionTextAction()
        {
            tbProperty.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);

            tbActions.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbCautions.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbIndications.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbDosageAdmit.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbSource.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);

            tbOrigin.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbLocation.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbHarvest.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbRealSmellTaste.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbBestQuality.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
            tbProcessing.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetActionTextAction();
        }

        /// <summary>
        /// The parameter hides the field of the same name; a null parameter is replaced by a blank
        /// chapter for display only, leaving the field unchanged.
        /// </summary>
        private void ShowTCMHerbChapterUI(TcmHerbChapterX aChapter)
        {
            labelType.Content = "Herb Chapter Information";

            gridChapter.Visibility = Visibility.Visible;
            gridSection.Visibility = Visibility.Hidden;
            gridHerb.Visibility = Visibility.Hidden;

            if (aChapter == null) aChapter = new TcmHerbChapterX();

            tbChapIDX.Text = aChapter.IDX.ToString();
            tbChapXName.Text = aChapter.XName;

            // The grid is given the chapter's own section list object, not a copy.
            dgSectionList.ItemsSource = aChapter.aSectionList;
        }

        private void ShowTCMHerbSectionUI(TcmHerbSectionX aSection)
        {
            labelType.Content = "Herb Section Information";

            gridChapter.Visibility = Visibility.Hidden;
            gridSection.Visibility = Visibility.Visible;
            gridHerb.Visibility = Visibility.Hidden;

            // A null section clears the parent chapter. Otherwise FindParentBySection sets
            // aChapterSEL, or leaves it null when no chapter holds a section with this IDX.
            if (aSection == null)
            {
                aSection = new TcmHerbSectionX();
                aChapterSEL = null;
            }
            else
                FindParentBySection(aSection);

            if (aChapterSEL != null) tbChapNameSEL.Text = aChapterSEL.XName; else tbChapNameSEL.Text = "";

            tbSectIDX.Text = aSection.IDX.ToString();
            tbSectXName.Text = aSection.XName;

            dgHerbList.ItemsSource = aSection.aTcmHerbXList;
        }

        private void ShowTCMHerbUI(TcmHerbX aHerb)
        {
            labelType.Content = "Herb Information";

            gridChapter.Visibility = Visibility.Hidden;
            gridSection.Visibility = Visibility.Hidden;
            gridHerb.Visibility = Visibility.Visible;

            // A null herb clears aSectionSEL; otherwise FindParentByHerb resets both parents and
            // sets them only on a match.
            if (aHerb == null)
            {
                aHerb = new TcmHerbX();
                aSectionSEL = null;
            }
            else
                FindParentByHerb(aHerb);

            if (aSectionSEL != null) tbSectNameSEL.Text = aSectionSEL.XName; else tbSectNameSEL.Text = "";

            tbIDX.Text = aHerb.IDX.ToString();
            tbGID.Text = aHerb.iGrpIDX.ToString();
            tbXName.Text = aHerb.XName;
            tbChineseName.Text = aHerb.ChineseName;
            tbName.Text = aHerb.Name;
            tbSrcUrl.Text = aHerb.SrcUrl;
            // The boxes are filled from the X-suffixed effect and processing members, while
            // SaveFromUI writes back to the members without the suffix.
            tbProperty.Text = aHerb.aEffect.PropertyX;
            tbActions.Text = aHerb.aEffect.ActionsX;
            tbIndications.Text = aHerb.aEffect.IndicationsX;
            tbDosageAdmit.Text = aHerb.aEffect.DosageAdmitX;
            tbSource.Text = aHerb.aEffect.SourcesX;
            tbCautions.Text = aHerb.aEffect.CautionsX;

            tbOrigin.Text = aHerb.aProcessing.OriginX;
            tbLocation.Text = aHerb.aProcessing.LocationX;
            tbHarvest.Text = aHerb.aProcessing.HarvestX;
            tbRealSmellTaste.Text = aHerb.aProcessing.RealSmellTasteX;
            tbBestQuality.Text = aHerb.aProcessing.BestQualityX;
            tbProcessing.Text = aHerb.aProcessing.ProcessingX;

            // Only the first image file is shown, looked up under ImageDir's Herb folder by the
            // last part of its URL; with no images, ShowImage gets an empty path.
            if (aHerb.aImageFiles != null && aHerb.aImageFiles.Count > 0)
            {
                string sUrl = GlobalVarX.ImageDir + "Herb\\" + WHelper.GetUrlLast(aHerb.aImageFiles[0]);
                WHelper.ShowImage(pictureBox1, sUrl, 1.0);
            }
            else
            {
                WHelper.ShowImage(pictureBox1, "", 1.0);
            }
        }

        /// <summary>
        /// Scans chapters in list order and stops at the first section with the same IDX, so with
        /// duplicate IDX values the earliest chapter wins. A null chapter list leaves aChapterSEL
        /// null, and aSectionSEL is never changed here.
        /// </summary>
        public void FindParentBySection(TcmHerbSectionX aSection)
        {
            aChapterSEL = null;
            if (BPTCMHerbChapterMgr.aTcmHerbChapterXList == null) return;
            foreach (TcmHerbChapterX p in BPTCMHerbChapterMgr.aTcmHerbChapterXList)
            {
                foreach (TcmHerbSectionX s in p.aSectionList)
                {
                    if (s.IDX == aSection.IDX)
                    {
                        aChapterSEL = p;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Matches by IDX across every section of every chapter and takes the first hit, setting
        /// both parents together; if no herb matches, both stay null as cleared on entry.
        /// </summary>
        public void FindParentByHerb(TcmHerbX aHerb)
        {
            aChapterSEL = null;
            aSectionSEL = null;
            if (BPTCMHerbChapterMgr.aTcmHerbChapterXList == null) return;
            foreach (TcmHerbChapterX p in BPTCMHerbChapterMgr.aTcmHerbChapterXList)
            {
                foreach (TcmHerbSectionX s in p.aSectionList)
                {
                    foreach (TcmHerbX h in s.aTcmHerbXList)
                    {
                        if (h.IDX == aHerb.IDX)
                        {
                            aChapterSEL = p;
                            aSectionSEL = s;
                            return;
                        }
                    }
                }
            }
        }

        private void ShowStaticTextStr()
        {
            labelGIDX.Text = RS_ChineseMDS.RS_GID;
            labelIDX.Text = RS_ChineseMDS.RS_IDX;
        }

        private void pictureBox1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A herb whose image list is empty but not null passes this check, so the player is
            // still created with an empty list.
            if (aHerb == null || aHerb.aImageFiles == null) return;

            ObservableCollection<XFILECNT> aList = new ObservableCollection<XFILECNT>();

            foreach (string sUrl in aHerb.aImageFiles)
            {
                XFILECNT aFile = new XFILECNT();
                // sFile carries the same Herb\\ prefix and last URL part that ShowTCMHerbUI puts
                // after ImageDir, and every entry is typed jpg whatever its extension.
                aFile.sFile = "Herb\\" + WHelper.GetUrlLast(sUrl);
                aFile.sName = WHelper.GetUrlLast(sUrl);
                aFile.sType = "jpg";
                aList.Add(aFile);
            }

            // ShowDialog blocks until the player closes, and owning it by the parent window keeps
            // it above that window.
            PicturePlayerW w = new PicturePlayerW(aList);
            w.Owner = WHelper.GetParentWindow(this);
            w.ShowDialog();
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            // When no parent was found, the jump passes null, which SetObject turns into clearing
            // the shown item without redrawing. Jumping to a section recomputes aChapterSEL for
            // it, while aSectionSEL keeps its value.
            if (btn == this.btnJumpSection)
            {
                SetObject(aSectionSEL);
            }
            else if (btn == this.btnJumpChapter)
            {
                SetObject(aChapterSEL);
            }
        }

        /// <summary>
        /// Writes the boxes into the very herb passed to SetObject, not a copy, or into a new herb
        /// if none is shown. Int32.Parse throws FormatException on an empty or non-numeric box. A
        /// bad ID box fails before anything is written, while a bad group box fails after IDX is
        /// already written.
        /// </summary>
        public TcmHerbX SaveFromUI()
        {
            if (aHerb == null) aHerb = new TcmHerbX();
            aHerb.IDX = Int32.Parse(tbIDX.Text.Trim());
            aHerb.iGrpIDX = Int32.Parse(tbGID.Text.Trim());
            aHerb.XName = tbXName.Text;
            aHerb.ChineseName = tbChineseName.Text;
            aHerb.Name = tbName.Text;
            aHerb.SrcUrl = tbSrcUrl.Text;
            aHerb.aEffect.Property = tbProperty.Text;
            aHerb.aEffect.Actions = tbActions.Text;
            aHerb.aEffect.Indications = tbIndications.Text;
            aHerb.aEffect.DosageAdmit = tbDosageAdmit.Text;
            aHerb.aEffect.Sources = tbSource.Text;
            aHerb.aEffect.Cautions = tbCautions.Text;

            aHerb.aProcessing.Origin = tbOrigin.Text;
            aHerb.aProcessing.Location = tbLocation.Text;
            aHerb.aProcessing.Harvest = tbHarvest.Text;
            aHerb.aProcessing.RealSmellTaste = tbRealSmellTaste.Text;
            aHerb.aProcessing.BestQuality = tbBestQuality.Text;
            aHerb.aProcessing.Processing = tbProcessing.Text;

            return aHerb;
        }

        /// <summary>
        /// With iopt 1 the herb is saved with IDX 0, whatever the ID box says; any other value
        /// keeps the parsed ID. A Save result above zero counts as success, and both messages show
        /// aHerb.IDX as it stands after Save.
        /// </summary>
        private void SaveTCMHerbUI(int iopt)
        {
            aHerb = SaveFromUI();
            if (iopt == 1)
            {
                aHerb.IDX = 0;
            }
            else
            {
                if (tbIDX.Text != "")
                    aHerb.IDX = Int32.Parse(tbIDX.Text.Trim());
                else
                    aHerb.IDX = 0;
            }

            if (BPTCMHerbMgr.Save(aHerb) > 0)
            {
                MessageBox.Show("Successfully saved the Herb: " + aHerb.IDX);
            }
            else
            {
                MessageBox.Show("Save Herb failed: " + aHerb.IDX);
            }
        }
    }
}
