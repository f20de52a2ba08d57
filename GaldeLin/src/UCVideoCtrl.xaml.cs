/*
 * Wraps a media element with play, pause and stop, and keeps a one-second timer in step with
 * playback so a label shows the position; SetPlayerSource picks the file and SetPlay drives both
 * player and timer.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GaldeLin.UILibraryWPF;

namespace GaldeLin
{
    /// <summary>
    /// Plays one video file with play, pause and stop; a timer shows the position while it plays.
    /// </summary>
    public partial class UCVideoCtrl : UserControl
    {
        private DispatcherTimer aTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public UCVideoCtrl()
        {
            InitializeComponent();
            // The tick runs on the dispatcher thread, so it may set the label directly; it shows
            // the position as hh:mm:ss, e.g. 75 seconds as 00:01:15.
            aTimer.Tick += (s, e) => labelPosition.Content = mediaPlayer.Position.ToString(@"hh\:mm\:ss");
        }
        //-------------------------
        /// <summary>
        /// "PLAY", "PAUSE" or "STOP".
        /// </summary>
        public void SetPlay(string sCmd)
        {
            // A command other than these three leaves both player and timer unchanged.
            if (sCmd == "PLAY")
            {
                mediaPlayer.Play();
                aTimer.Start();
            }
            else if (sCmd == "PAUSE")
            {
                mediaPlayer.Pause();
                // Pause keeps the last position shown in the label.
                aTimer.Stop();
            }
            else if (sCmd == "STOP")
            {
                mediaPlayer.Stop();
                aTimer.Stop();
                labelPosition.Content = "";
            }
        }
        //-------------------------
        /// <summary>
        /// Loads sDir + sFile (under AppDirectory unless rooted), ready to play; "" clears the
        /// player.
        /// </summary>
        public void SetPlayerSource(string sDir, string sFile)
        {
            if (string.IsNullOrEmpty(sFile))
            {
                mediaPlayer.Source = null;
                return;
            }
            // sDir is joined to sFile by plain concatenation, so it needs its trailing separator:
            // "Video\" and "a.mp4" give AppDirectory\Video\a.mp4.
            mediaPlayer.Source = new Uri(Path.IsPathRooted(sFile) ? sFile : Path.Combine(GlobalVarX.AppDirectory, sDir + sFile));
        }
        //-------------------------
        public void CloseTimer()
        {
            aTimer.Stop();
        }
        //-------------------------
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnPlay) SetPlay("PLAY");
            else if (sender == btnPause) SetPlay("PAUSE");
            else if (sender == btnStop) SetPlay("STOP");
        }
    }
}
