/*
 * Exposes the native AlphaBlend routine so managed code can draw a source device-context rectangle
 * onto a destination with transparency.
 */
namespace Tetra_Master.Resources
{
    using System;
    using System.Runtime.InteropServices;


    public class PlatformAPIs
    {
        /// <summary>
        /// coredll.dll is the Windows CE system library; the source rectangle is scaled to the
        /// destination size.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int AlphaBlend(
            IntPtr hdcDest,
            int xDest,
            int yDest,
            int cxDest,
            int cyDest,
            IntPtr hdcSrc,
            int xSrc,
            int ySrc,
            int cxSrc,
            int cySrc,
            BlendFunction blendFunction);

    }
}
