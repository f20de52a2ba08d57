using System;
using System.Windows;
using System.Windows.Media;

namespace GaldeLin.UILibraryWPF
{
    /// <summary>
    /// Program-wide settings and the signed-in user. The folders are relative to AppDirectory and
    /// end with a separator, since callers append file names to them; MainWindow.Window_Loaded
    /// overrides them from App.config.
    /// </summary>
    public static class GlobalVarX
    {
        public static string AppDirectory = AppDomain.CurrentDomain.BaseDirectory;
        public static string btDirectory = "BT\\";
        public static string LogDir = "Log\\";
        public static string JsonDir = "Json\\";
        public static string ImageDir = "Images\\";
        public static string VideoDir = "Videos\\";
        /// <summary>
        /// The name of the app store under btDirectory.
        /// </summary>
        public static string sAppName = "ChineseMD";

        public static bool isLogin = false;
        public static string cUserID = "";
        public static string cUserName = "";
        public static string cPassWord = "";
        public static int cUserPrvg = 0;

        public static FontFamily gFontFamily = new FontFamily("Segoe UI");
        public static double gFontSize = 12;
        public static FontWeight gFontWeight = FontWeights.Normal;
    }
}
