// Stand-in for Microsoft.WindowsCE.Forms.SystemSettings and ScreenOrientation of the .NET Compact
// Framework. A desktop has no display rotation to set, so the stand-in only keeps the value.
namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
        Angle0 = 0,
        Angle270 = 270
    }
    public static class SystemSettings
    {
        static ScreenOrientation orientation = ScreenOrientation.Angle0;
        public static ScreenOrientation ScreenOrientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
    }
}
