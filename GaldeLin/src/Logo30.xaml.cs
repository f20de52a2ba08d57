/*
 * Runs the "Logo_Rotate" storyboard from the control's resources. It starts when the control
 * loads, a left-button release toggles it through Go, and LogoPlay and LogoStop start or stop it
 * outright. Each method looks the storyboard up again and writes any exception from the storyboard
 * calls to the console rather than letting it escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace GaldeLin

{
    public partial class Logo30 : UserControl
    {
        public Logo30()
        {
            InitializeComponent();
        }

        private void Logo30_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Go();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BeginStoryboard sb = this.FindResource("Logo_Rotate") as BeginStoryboard;
            try
            {
                // Started on load, so the logo rotates without any click.
                sb.Storyboard.Begin();
            }
            catch (Exception es)
            {
                Console.WriteLine("ERROR: Logo: " + es.ToString());
            }
        }

        public void Go()
        {
            BeginStoryboard sb = this.FindResource("Logo_Rotate") as BeginStoryboard;

            try
            {
                // Only Stopped restarts the animation; Active, and also Filling, where a finished
                // animation holds its last value, both stop it.
                ClockState aS = sb.Storyboard.GetCurrentState();
                if (aS == ClockState.Stopped)
                    sb.Storyboard.Begin();
                else
                    sb.Storyboard.Stop();
            }
            catch (Exception es)
            {
                Console.WriteLine("LOGO: " + es.ToString());
                // If reading the state fails, the animation is started rather than left as it was.
                sb.Storyboard.Begin();
            }
        }

        public void LogoPlay()
        {
            BeginStoryboard sb = this.FindResource("Logo_Rotate") as BeginStoryboard;

            try
            {
                sb.Storyboard.Begin();
            }
            catch (Exception es)
            {
                Console.WriteLine("ERROR: LogoPlay: " + es.ToString());
            }
        }
        public void LogoStop()
        {
            BeginStoryboard sb = this.FindResource("Logo_Rotate") as BeginStoryboard;

            try
            {
                sb.Storyboard.Stop();
            }
            catch (Exception es)
            {
                Console.WriteLine("ERROR: LogoStop: " + es.ToString());
            }
        }
}
}
