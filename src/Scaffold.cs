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
    public class NameChooser : System.Windows.Forms.Form { public NameChooser(bool b) { } }
    public class Shop : System.Windows.Forms.Form { }
    public class WagerSelection : System.Windows.Forms.Form { }
    public class Help : System.Windows.Forms.Form { public void Type(int t) { } }
    public partial class Duel { new static class Select { public const int Yes = 1, No = 2, Normal = 0; } static class Ownership { public const int Self = 0; } void DTOpen() { } }
}
