/*
 * Rotates the device screen by 270 degrees, then runs a PreLoader form as the application's
 * message loop.
 */
using System;
using System.Windows.Forms;


namespace Tetra_Master
{
    public sealed class Program
    {
        [MTAThread]
        public static void Main()
        {
            Microsoft.WindowsCE.Forms.SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
            Application.Run(new PreLoader());
        }
    }
}
