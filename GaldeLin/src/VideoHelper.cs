using System;
using System.Windows.Controls;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    public class VideoHelper
    {
        /// <summary>
        /// Stops playback, then rebuilds the combo box so each ';'-separated entry of aVideoFile
        /// becomes one item labeled "sType : sName"; with no valid file the list stays empty and
        /// the player source is cleared.
        /// </summary>
        public static void SetVideoCtrlData(UCVideoCtrlW aVideoCtrlW, string aVideoFile, string sType, string sName)
        {
	        if (aVideoCtrlW == null) { return; }
	        aVideoCtrlW.aVideoCtrl.SetPlay("STOP");

	        // Cleared before the validity check, so old entries never stay beside a new or empty
	        // file.
	        aVideoCtrlW.cbVideoFileW.Items.Clear();
	        if (!string.IsNullOrEmpty(aVideoFile)
	            && WHelper.IsValidFile(GlobalVarX.VideoDir, aVideoFile))
	        {
		        string[] lstVideoFile = aVideoFile.Split(';');
		        for (int i = 0; i < lstVideoFile.Length; i++)
		        {
			        // The Tag keeps the entry minus GlobalVarX.VideoDir; "a.mp4;b.mp4" yields two
			        // items with one label, told apart only by Tag.
			        string sVideoFile = lstVideoFile[i].Replace(GlobalVarX.VideoDir, "");
			        ComboBoxItem aItem = new ComboBoxItem { Content = sType + " : " + sName, Tag = sVideoFile };
                    aItem.FontFamily = GlobalVarX.gFontFamily;
                    aItem.FontSize = GlobalVarX.gFontSize;
                    aItem.FontWeight = GlobalVarX.gFontWeight;
			        aVideoCtrlW.cbVideoFileW.Items.Add(aItem);
                }
		        // Picks the first entry of the rebuilt list.
		        aVideoCtrlW.cbVideoFileW.SelectedIndex = 0;
	        }
	        else
	        {
		        aVideoCtrlW.aVideoCtrl.mediaPlayer.Source = null;
	        }
        }

        /// <summary>
        /// 設定視訊来源
        /// </summary>
        public static void SetPlayerSource(UCVideoCtrl aVideoCtrl, string aVideoFile, string sType, string sName)
        {
	        if (aVideoCtrl == null) { return; }
	        aVideoCtrl.SetPlay("STOP");
	        // Unlike SetVideoCtrlData, the string goes to the control unsplit, and an empty name
	        // replaces a missing or invalid one.
	        if (!string.IsNullOrEmpty(aVideoFile)
	            && WHelper.IsValidFile(GlobalVarX.VideoDir, aVideoFile))
	        {
		        aVideoCtrl.SetPlayerSource(GlobalVarX.VideoDir, aVideoFile);
	        }
	        else
	        {
		        aVideoCtrl.SetPlayerSource(GlobalVarX.VideoDir, "");
	        }
        }

        public static void ShowVideoDialog(string sName)
        {
        }
    }
}
