// TEMPORARY scaffold so the whole tree compiles while the missing classes are written. Each
// helper deletes its own block here when its real file is in; the file (and the Microsoft.CSharp
// reference it needs) goes when the last block goes. Nothing here may land in the final tree.
namespace Tetra_Master
{
    public class DrawWindow
    {
        public dynamic Background(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Blinking_h(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Blinking_v(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic CardName(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Coin(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Dispose(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DrawAlpha(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic DrawScrollBar(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic FixCards(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic HorizontalBar(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Max_Stat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Max_Visual_Stat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Max_Xp(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Message_Window(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Price(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic SButton(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Score(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic SelectedWindow(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Special(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic StatNum_to_Letter(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic TButton(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Text(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic TextSize(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Text_b(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Tint(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Transparentize(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Verticalbar(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Window(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic WindowName(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic XP_to_RStat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic XP_to_VStat(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic sNumbers(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic sNumbers_B(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic xp_B(params object[] a) { throw new System.NotImplementedException(); }
    }
}
