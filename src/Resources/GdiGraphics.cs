using System.Drawing;
using System.Drawing.Imaging;

namespace Tetra_Master.Resources
{
    /// <summary>
    /// Cuts the pieces out of a sprite sheet into buffers of their own, and frees them again.
    /// </summary>
    public class GdiGraphics
    {
        /// <summary>
        /// A new, non-indexed bitmap holding the area of the sheet; the sheet may be disposed
        /// right after. Transparency is applied when the piece is drawn, so the flag changes
        /// nothing here.
        /// </summary>
        public Bitmap CreateNativeBuffer(Bitmap source, Rectangle area, bool transparent)
        {
            return source.Clone(area, PixelFormat.Format32bppArgb);
        }
        public void DisposeBuffer(Bitmap buffer)
        {
            buffer.Dispose();
        }
    }
}
