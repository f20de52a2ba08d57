/*
 * Holds a Bitmap together with a row and column index; the empty constructor leaves bitmap null
 * and both indexes zero.
 */
using System.Drawing;

namespace GaldeLin
{
    public class XBitmap
    {
        public int row;
        public int col;
        public Bitmap bitmap;

        public XBitmap()
        {
        }

        public XBitmap(int _row, int _col, Bitmap _bitmap)
        {
            row = _row;
            col = _col;
            bitmap = _bitmap;
        }
    }
}
