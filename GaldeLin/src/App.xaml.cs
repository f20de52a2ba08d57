/*
 * Starts the application: the base startup runs, then the main window is created and shown after
 * the command-line arguments are read.
 */
using System.Windows;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            string xmlFile = "";
            // Evaluate the parameters here:
            foreach (string s in e.Args)
            {
                // Each argument overwrites the previous one, so only the last argument is kept.
                xmlFile = s;
            }

            base.OnStartup(e);
            MainWindow aMainWindow = new MainWindow();
            aMainWindow.Show();
        }


    }
}
