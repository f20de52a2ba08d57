using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GaldeLin
{
    /// <summary>
    /// Shows one picture, loaded by PictureHelper.SetPlayerSource, with zoom and stretch choices.
    /// </summary>
    public partial class UCPictureCtrl : UserControl
    {
        /// <summary>
        /// The path of the picture shown.
        /// </summary>
        public string sImageFile = "";
        /// <summary>
        /// The bitmap's size, and the viewer's sizes taken when the first picture loaded.
        /// </summary>
        public double originWidth = 0;
        public double originHeight = 0;
        public double dViewportWidth = 0;
        public double dViewportHeight = 0;
        public double dExtentWidth = 0;
        public double dExtentHeight = 0;
        public Stretch gStretch = Stretch.Uniform;

        public UCPictureCtrl()
        {
            InitializeComponent();
        }
        //-------------------------
        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            double f = (sender == btnZoomIn) ? 1.25 : 0.8;
            pictureBoxD.Width = pictureBoxD.ActualWidth * f;
            pictureBoxD.Height = pictureBoxD.ActualHeight * f;
        }
        //-------------------------
        private void Stretch_Click(object sender, RoutedEventArgs e)
        {
            Stretch s = Stretch.Uniform;
            if (sender == ImageNone) s = Stretch.None;
            else if (sender == ImageFill) s = Stretch.Fill;
            else if (sender == ImageUniformToFill) s = Stretch.UniformToFill;
            PictureHelper.SetImageStretch(this, s, true);
        }
    }
}
