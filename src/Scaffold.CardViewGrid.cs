// TEMPORARY scaffold so the whole tree compiles while the missing classes are written. Each
// helper deletes its own block here when its real file is in; the file (and the Microsoft.CSharp
// reference it needs) goes when the last block goes. Nothing here may land in the final tree.
namespace Tetra_Master
{
    public class CardViewGrid
    {
        public dynamic CardNameNumber(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DisplayDateTime(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DisplayPrice(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DisplayStat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Dispose(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DrawSelection(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic GridIndex(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Highlight(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Load(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic PaintBackground(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic gridSquares(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic showName(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic userStats(params object[] a) { throw new System.NotImplementedException(); }
    }
}
