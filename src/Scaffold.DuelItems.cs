// TEMPORARY scaffold so the whole tree compiles while the missing classes are written. Each
// helper deletes its own block here when its real file is in; the file (and the Microsoft.CSharp
// reference it needs) goes when the last block goes. Nothing here may land in the final tree.
namespace Tetra_Master
{
    public class DuelItems
    {
        public dynamic After_opt(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Area_Action(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Arrow_to_Space(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Card_opt(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Color_RevertCard(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Color_RevertCard2(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Dispose(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Draw_opt(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Duel_HP(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Duel_moving(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Flash_DuelCard(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Flash_Image(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Flip_or_Duel(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Game_Results(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Load(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Menu(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic ScoreUpdate(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Shade_card(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic Show_Combo(params object[] a) { throw new System.NotImplementedException(); }
        public dynamic explosion(params object[] a) { throw new System.NotImplementedException(); }
    }
}
