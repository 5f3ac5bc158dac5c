// TEMPORARY scaffold so the whole tree compiles while the missing classes are written. Each
// helper deletes its own block here when its real file is in; the file (and the Microsoft.CSharp
// reference it needs) goes when the last block goes. Nothing here may land in the final tree.
namespace Tetra_Master
{
    public class SaveLoaditems
    {
        public dynamic AdjustSize(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DisplayDateTime(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Dispose(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DrawBall(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Drawback(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic MakeProfiles(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Message(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic ProgressWindow(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic more_blink(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic progressStat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic progresssettings(params object[] a) { throw new System.NotImplementedException(); }
    }
}
