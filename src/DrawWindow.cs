using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master.Resources;
using Tetra_Master.Settings;

namespace Tetra_Master
{
    /// <summary>
    /// Shared drawing for every screen (frames, bars, text, buttons, icons and the alpha calls)
    /// and the card rules (XP bands, stats, names and prices). The constructor touches no sprite,
    /// so the rules can be used before PreLoader has loaded anything.
    /// </summary>
    public class DrawWindow
    {
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();

        /// <summary>
        /// Black source for Tint, made on the first tint.
        /// </summary>
        private Bitmap tintBitmap;
        private Graphics tintGraphics;

        /// <summary>
        /// Key white to transparent for every sprite drawn here.
        /// </summary>
        public DrawWindow()
        {
            ia.SetColorKey(kTransparentColor, kTransparentColor);
        }

        public void Dispose()
        {
            ia.Dispose();
            if (tintGraphics != null)
            {
                tintGraphics.Dispose();
                tintBitmap.Dispose();
                tintGraphics = null;
                tintBitmap = null;
            }
        }

        #region Screens and frames

        /// <summary>
        /// 0 the base background (640 wide, centred on the 800 screen), 1 the blue static tiled
        /// across the screen, 2 the duel board over the base background, 3 the duel board alone.
        /// </summary>
        public void Background(Graphics g, int id)
        {
            switch (id)
            {
                case 0:
                    Sprite(g, PreLoader.GetWindow(Constants.WindowsId.Background), 80, 0);
                    break;
                case 1:
                    Tile(g, PreLoader.GetWindow(Constants.WindowsId.BlueStatic), 0, 0, 800, 480);
                    break;
                case 2:
                    Sprite(g, PreLoader.GetWindow(Constants.WindowsId.Background), 80, 0);
                    Sprite(g, PreLoader.GetWindow(Constants.WindowsId.Battle), 176, 0);
                    break;
                case 3:
                    Sprite(g, PreLoader.GetWindow(Constants.WindowsId.Battle), 176, 0);
                    break;
            }
        }

        /// <summary>
        /// Style 0 is the grey fill alone, 1 the thin frame, 2 the thick frame; fill tiles the grey
        /// back inside, false redraws the frame only.
        /// </summary>
        public void Window(Graphics g, int style, int x, int y, int w, int h, bool fill)
        {
            Window(g, style, x, y, w, h, fill, true);
        }

        public void Window(Graphics g, int style, int x, int y, int w, int h)
        {
            Window(g, style, x, y, w, h, true, true);
        }

        public void Window(Graphics g, int style, int[] r, bool fill)
        {
            Window(g, style, r[0], r[1], r[2], r[3], fill, true);
        }

        public void Window(Graphics g, int style, Rectangle r, bool fill)
        {
            Window(g, style, r.X, r.Y, r.Width, r.Height, fill, true);
        }

        /// <summary>
        /// top false leaves the top edge open, so the window joins the one right above it.
        /// </summary>
        public void Window(Graphics g, int style, int x, int y, int w, int h, bool fill, bool top)
        {
            if (style == 0)
            {
                if (fill)
                    Tile(g, PreLoader.GetWindow(Constants.WindowsId.GreyBack), x, y, w, h);
                return;
            }
            // thin pieces are 4 to 11 and thick ones 20 to 27, in the same order
            int b = style == 2 ? (int)Constants.WindowsId.thickLeft : (int)Constants.WindowsId.thinLeft;
            Frame(g, b, x, y, w, h, fill, top);
        }

        /// <summary>
        /// The highlight frame (the thin U pieces) over a window.
        /// </summary>
        public void SelectedWindow(Graphics g, int x, int y, int w, int h, bool fill)
        {
            Frame(g, (int)Constants.WindowsId.thinLeftU, x, y, w, h, fill, true);
        }

        public void Message_Window(Graphics g, int x, int y, int w, int h)
        {
            Frame(g, PreLoader.GetWindow(Constants.WindowsId.m_L), PreLoader.GetWindow(Constants.WindowsId.m_T),
                PreLoader.GetWindow(Constants.WindowsId.m_R), PreLoader.GetWindow(Constants.WindowsId.m_B),
                PreLoader.GetWindow(Constants.WindowsId.m_TL), PreLoader.GetWindow(Constants.WindowsId.m_TR),
                PreLoader.GetWindow(Constants.WindowsId.m_BL), PreLoader.GetWindow(Constants.WindowsId.m_BR),
                x, y, w, h, true, true);
        }

        /// <summary>
        /// Style 2 is the title rail above a window, with its end caps; style 1 a divider inside
        /// a window.
        /// </summary>
        public void HorizontalBar(Graphics g, int x, int y, int len, int style)
        {
            if (style == 2)
            {
                RImage l = PreLoader.GetWindow(Constants.WindowsId.horzTL);
                RImage r = PreLoader.GetWindow(Constants.WindowsId.horzTR);
                RImage t = PreLoader.GetWindow(Constants.WindowsId.horzT);
                Tile(g, t, x + l.Width, y, len - l.Width - r.Width, t.Height);
                Sprite(g, l, x, y);
                Sprite(g, r, x + len - r.Width, y);
            }
            else
            {
                RImage t = PreLoader.GetWindow(Constants.WindowsId.thinTop);
                Tile(g, t, x, y, len, t.Height);
            }
        }

        public void HorizontalBar(Graphics g, int[] k)
        {
            HorizontalBar(g, k[0], k[1], k[2], k[3]);
        }

        public void Verticalbar(Graphics g, int x, int y, int len)
        {
            RImage v = PreLoader.GetWindow(Constants.WindowsId.vertT);
            Tile(g, v, x, y, v.Width, len);
        }

        public void WindowName(Graphics g, int x, int y, Constants.WindowNames n)
        {
            Sprite(g, PreLoader.GetWindowName(n), x, y);
        }

        public void WindowName(Graphics g, int[] k, Constants.WindowNames n)
        {
            WindowName(g, k[0], k[1], n);
        }

        /// <summary>
        /// A bar of len pixels; the thumb covers visible of total entries from pos. No entries
        /// leave the channel empty, and all entries in view fill it.
        /// </summary>
        public void DrawScrollBar(Graphics g, int x, int y, int len, int visible, int total, int pos, bool horizontal)
        {
            RImage a, m, b, no, yes;
            if (horizontal)
            {
                a = PreLoader.GetWindow(Constants.WindowsId.ProgressL);
                m = PreLoader.GetWindow(Constants.WindowsId.ProgressM);
                b = PreLoader.GetWindow(Constants.WindowsId.ProgressR);
                no = PreLoader.GetWindow(Constants.WindowsId.ProgressN);
                yes = PreLoader.GetWindow(Constants.WindowsId.ProgressY);
            }
            else
            {
                a = PreLoader.GetSelectionItem(Constants.CardSelectionItems.ProgressT);
                m = PreLoader.GetSelectionItem(Constants.CardSelectionItems.ProgressM);
                b = PreLoader.GetSelectionItem(Constants.CardSelectionItems.ProgressB);
                no = PreLoader.GetSelectionItem(Constants.CardSelectionItems.ProgressN);
                yes = PreLoader.GetSelectionItem(Constants.CardSelectionItems.ProgressY);
            }
            int start = 0, end = 0;
            if (horizontal)
            {
                int chan = len - a.Width - b.Width;
                Tile(g, m, x + a.Width, y, chan, m.Height);
                Sprite(g, a, x, y);
                Sprite(g, b, x + len - b.Width, y);
                Thumb(chan, visible, total, pos, ref start, ref end);
                int cy = y + (m.Height - no.Height) / 2;
                Tile(g, no, x + a.Width, cy, chan, no.Height);
                Tile(g, yes, x + a.Width + start, cy, end - start, yes.Height);
            }
            else
            {
                int chan = len - a.Height - b.Height;
                Tile(g, m, x, y + a.Height, m.Width, chan);
                Sprite(g, a, x, y);
                Sprite(g, b, x, y + len - b.Height);
                Thumb(chan, visible, total, pos, ref start, ref end);
                int cx = x + (m.Width - no.Width) / 2;
                Tile(g, no, cx, y + a.Height, no.Width, chan);
                Tile(g, yes, cx, y + a.Height + start, yes.Width, end - start);
            }
        }

        public void DrawScrollBar(Graphics g, int[] k, int total, int pos, bool horizontal)
        {
            DrawScrollBar(g, k[0], k[1], k[2], k[3], total, pos, horizontal);
        }

        private void Thumb(int chan, int visible, int total, int pos, ref int start, ref int end)
        {
            if (total <= 0)
                return;
            if (total <= visible)
            {
                end = chan;
                return;
            }
            start = Math.Max(0, Math.Min(chan, chan * pos / total));
            end = Math.Max(start, Math.Min(chan, chan * (pos + visible) / total));
        }

        #endregion

        #region Text

        /// <summary>
        /// Font 1 the big letters (alt picks the grey set), 2 the mini letters, 3 the small
        /// numbers; any other font draws as font 1. Glyphs are 2 pixels apart and sit on the
        /// bottom of the line, quotes at its top.
        /// </summary>
        public void Text(Graphics g, string s, int x, int y, int font, bool alt)
        {
            int line = LineHeight(font);
            for (int i = 0; i < s.Length; i++)
            {
                RImage r = Glyph(s[i], font, alt);
                int gy = y + line - r.Height;
                if (s[i] == '\'' || s[i] == '"')
                    gy = y;
                else if (s[i] == '-' || s[i] == '+' || s[i] == '=')
                    gy = y + (line - r.Height) / 2;
                Sprite(g, r, x, gy);
                x += r.Width + 2;
            }
        }

        public void Text(Graphics g, string s, int x, int y, int font)
        {
            Text(g, s, x, y, font, false);
        }

        /// <summary>
        /// k is {x, y, font} or {x, y, font, alt}.
        /// </summary>
        public void Text(Graphics g, string s, int[] k)
        {
            Text(g, s, k[0], k[1], k[2], k.Length > 3 && k[3] != 0);
        }

        /// <summary>
        /// The text ending at r.X; r packs x, y, font and alt.
        /// </summary>
        public void Text_b(Graphics g, string s, Rectangle r)
        {
            Text(g, s, r.X - TextSize(s, r.Width), r.Y, r.Width, r.Height != 0);
        }

        /// <summary>
        /// The width Text covers for s in font.
        /// </summary>
        public int TextSize(string s, int font)
        {
            int w = 0;
            for (int i = 0; i < s.Length; i++)
                w += Glyph(s[i], font, false).Width + 2;
            return s.Length > 0 ? w - 2 : 0;
        }

        public void sNumbers(Graphics g, string s, int x, int y)
        {
            Text(g, s, x, y, 3, false);
        }

        public void sNumbers(Graphics g, string s, int[] k)
        {
            Text(g, s, k[0], k[1], 3, false);
        }

        /// <summary>
        /// Small numbers ending at x.
        /// </summary>
        public void sNumbers_B(Graphics g, string s, int x, int y)
        {
            Text(g, s, x - TextSize(s, 3), y, 3, false);
        }

        /// <summary>
        /// Big digits ending at x, their top at y.
        /// </summary>
        public void xp_B(Graphics g, string s, int x, int y)
        {
            Text(g, s, x - TextSize(s, 1), y - 2, 1, false);
        }

        private int LineHeight(int font)
        {
            if (font == 2) return 18;
            if (font == 3) return 16;
            return 22;
        }

        /// <summary>
        /// The sprite for c in font; a character with no glyph gives the space.
        /// </summary>
        private RImage Glyph(char c, int font, bool alt)
        {
            int id = -1;
            if (font == 2)
            {
                if (c >= 'A' && c <= 'Z') id = c - 'A';
                else if (c >= 'a' && c <= 'z') id = c - 'a' + 26;
                else if (c >= '0' && c <= '9') id = c - '0' + (int)Constants.Mini.n0;
                else if (miniMarks.IndexOf(c) >= 0) id = miniMarks.IndexOf(c) + (int)Constants.Mini.spls;
                else id = (int)Constants.Mini.space;
                return PreLoader.GetMNumLett(id);
            }
            if (font == 3)
            {
                if (c >= '0' && c <= '9') id = c - '0' + (int)Constants.NumLetts.s0;
                else if (c >= 'a' && c <= 'z') id = c - 'a' + (int)Constants.NumLetts._a;
                else if (c >= 'A' && c <= 'Z') id = c - 'A' + (int)Constants.NumLetts._a;
                else if (c == '/') id = (int)Constants.NumLetts.ss;
                else if (c == '$') id = (int)Constants.NumLetts.sd;
                else if (c == ':') id = (int)Constants.NumLetts.sc;
                else id = (int)Constants.NumLetts.space;
                return PreLoader.GetNumLett(id);
            }
            if (c >= 'A' && c <= 'Z') id = c - 'A';
            else if (c >= 'a' && c <= 'z') id = c - 'a' + 26;
            if (alt)
            {
                // the grey set's own loader order, not its enum, past the letters
                if (id < 0 && c >= '0' && c <= '9') id = c - '0' + 66;
                else if (id < 0 && gMarks.IndexOf(c) >= 0) id = gMarks.IndexOf(c) + 52;
                else if (id < 0 && c == '/') id = 76;
                else if (id < 0 && c == '$') id = 78;
                if (id < 0) id = (int)Constants.GNumLetts.space;
                return PreLoader.GetGNumLett(id);
            }
            if (id < 0 && c >= '0' && c <= '9') id = c - '0' + (int)Constants.NumLetts.n0;
            else if (id < 0 && bigMarks.IndexOf(c) >= 0) id = bigMarks.IndexOf(c) + (int)Constants.NumLetts.uCC;
            else if (id < 0 && c == '$') id = (int)Constants.NumLetts.nd;
            if (id < 0) id = (int)Constants.NumLetts.space;
            return PreLoader.GetNumLett(id);
        }

        /// <summary>
        /// NumLetts uCC to uSLH, in enum order; uGG, udot and uPT have no known character.
        /// </summary>
        private const string bigMarks = ":\0!?.\0\0&(),'\"+-=/";
        /// <summary>
        /// GNumLetts loader ids 52 to 65 (udot and uPT have no known character).
        /// </summary>
        private const string gMarks = ":!?\0.\0&(),'\"/*";
        /// <summary>
        /// Mini spls to sdot, ids 62 to 80.
        /// </summary>
        private const string miniMarks = "+-/*=%()!~?&;\"\"'.:,";

        #endregion

        #region Buttons and icons

        /// <summary>
        /// k is {x, y, w, h, style, font}.
        /// </summary>
        public void TButton(Graphics g, string s, int[] k, bool grey)
        {
            TButton(g, s, k[4], k[5], k, grey);
        }

        /// <summary>
        /// A window with its label centred; grey draws the label in the grey letters.
        /// </summary>
        public void TButton(Graphics g, string s, int style, int font, int[] r, bool grey)
        {
            Window(g, style, r[0], r[1], r[2], r[3], true);
            Text(g, s, r[0] + (r[2] - TextSize(s, font)) / 2, r[1] + (r[3] - LineHeight(font)) / 2 + 1, font, grey);
        }

        /// <summary>
        /// A button with the highlight frame when selected.
        /// </summary>
        public void SButton(Graphics g, string s, int[] k, bool selected)
        {
            TButton(g, s, k, false);
            if (selected)
                SelectedWindow(g, k[0], k[1], k[2], k[3], false);
        }

        /// <summary>
        /// 1 the card, 4 to 7 the PW, PH, MG and G labels, 8 money, 9 the file label.
        /// </summary>
        public void Special(Graphics g, int x, int y, int id)
        {
            switch (id)
            {
                case 1:
                    Sprite(g, PreLoader.GetWindow(Constants.WindowsId.card), x, y);
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                    Sprite(g, PreLoader.GetSelectionItem(Constants.CardSelectionItems.PW + (id - 4)), x, y);
                    break;
                case 8:
                    Sprite(g, PreLoader.GetSelectionItem(Constants.CardSelectionItems.Money), x, y);
                    break;
                case 9:
                    Sprite(g, PreLoader.GetSelectionItem(Constants.CardSelectionItems.FILE), x, y);
                    break;
            }
        }

        public void Special(Graphics g, int[] k, int id)
        {
            Special(g, k[0], k[1], id);
        }

        /// <summary>
        /// The side arrows: BA0/BA1 left on/off, BA2/BA3 right on/off, drawn whole so the off
        /// frame covers the arrow.
        /// </summary>
        public void Blinking_h(Graphics g, int x, int y, bool left, bool on)
        {
            RImage r = PreLoader.GetAnimationItem((int)Constants.AnimationItems.BA0 + (left ? 0 : 2) + (on ? 0 : 1));
            g.DrawImage(r.ImageData, x, y);
        }

        /// <summary>
        /// The up and down arrows, as Blinking_h with BB0 to BB3.
        /// </summary>
        public void Blinking_v(Graphics g, int x, int y, bool up, bool on)
        {
            RImage r = PreLoader.GetAnimationItem((int)Constants.AnimationItems.BB0 + (up ? 0 : 2) + (on ? 0 : 1));
            g.DrawImage(r.ImageData, x, y);
        }

        /// <summary>
        /// Coin frame 0 to 7, centred on the 84 x 102 card surface.
        /// </summary>
        public void Coin(Graphics g, int frame)
        {
            RImage r = PreLoader.GetAnimationItem((int)Constants.AnimationItems.C0 + frame);
            Sprite(g, r, (84 - r.Width) / 2, (102 - r.Height) / 2);
        }

        /// <summary>
        /// The score digit n, blue or red.
        /// </summary>
        public RImage Score(bool blue, int n)
        {
            return PreLoader.GetScoreNumber((Constants.ScoreNumbers)(2 * n + (blue ? 0 : 1)));
        }

        #endregion

        #region Alpha

        /// <summary>
        /// Blends src from its origin onto dst at x, y with the constant alpha (0 to 255).
        /// </summary>
        public void DrawAlpha(Graphics dst, Graphics src, int alpha, int x, int y, int w, int h)
        {
            Blend(dst, x, y, w, h, src, 0, 0, w, h, alpha);
        }

        /// <summary>
        /// Blends the s rectangle of src onto the d rectangle of dst.
        /// </summary>
        public void Transparentize(Graphics dst, Graphics src, int alpha, int[] d, int[] s)
        {
            Blend(dst, d[0], d[1], d[2], d[3], src, s[0], s[1], s[2], s[3], alpha);
        }

        /// <summary>
        /// Darkens the rectangle by blending black over it.
        /// </summary>
        public void Tint(Graphics g, int alpha, int x, int y, int w, int h)
        {
            if (tintBitmap == null)
            {
                tintBitmap = new Bitmap(8, 8);
                tintGraphics = Graphics.FromImage(tintBitmap);
                tintGraphics.Clear(Color.Black);
            }
            Blend(g, x, y, w, h, tintGraphics, 0, 0, 8, 8, alpha);
        }

        public void Tint(Graphics g, int alpha, int[] r)
        {
            Tint(g, alpha, r[0], r[1], r[2], r[3]);
        }

        private void Blend(Graphics dst, int x, int y, int w, int h, Graphics src, int sx, int sy, int sw, int sh, int alpha)
        {
            BlendFunction bf = new BlendFunction();
            bf.BlendOp = (byte)BlendOperation.AC_SRC_OVER;
            bf.BlendFlags = (byte)BlendFlags.Zero;
            bf.SourceConstantAlpha = (byte)alpha;
            bf.AlphaFormat = 0;
            IntPtr hdcDst = dst.GetHdc();
            IntPtr hdcSrc = src.GetHdc();
            PlatformAPIs.AlphaBlend(hdcDst, x, y, w, h, hdcSrc, sx, sy, sw, sh, bf);
            src.ReleaseHdc(hdcSrc);
            dst.ReleaseHdc(hdcDst);
        }

        #endregion

        #region Card rules

        /// <summary>
        /// The XP each visual level starts at, the bands of xpCap in ShopItems, TradeBuyItems
        /// and CardSelectionGrid; level 15 runs up to their top of 99200.
        /// </summary>
        private static readonly int[] xpBands = new int[] { 50, 190, 500, 1080, 2060, 3600, 5860, 9030, 13330, 19030, 26400, 35700, 47300, 61500, 78650 };
        private const int xpTop = 99200;

        /// <summary>
        /// The first face of each band c_Image in ShopItems draws: monsters, summons, weapons,
        /// ships, birds, castles, unknown, and the end.
        /// </summary>
        private static readonly int[] faceBands = new int[] { 0, 56, 70, 80, 88, 93, 95, 100 };

        /// <summary>
        /// The visual level 0 to 15 of an XP value.
        /// </summary>
        public int XP_to_VStat(int xp)
        {
            int v = 0;
            while (v < xpBands.Length && xp >= xpBands[v])
                v++;
            return v;
        }

        /// <summary>
        /// The most XP a stat may hold while its visual level stays at most vis.
        /// </summary>
        public int Max_Xp(int vis)
        {
            if (vis >= xpBands.Length)
                return xpTop;
            if (vis < 0)
                return 0;
            return xpBands[vis] - 1;
        }

        /// <summary>
        /// The stored stat of an XP value. It is on the visual scale, since a duel raises Stats[0]
        /// by one exactly when the visual level of power rises.
        /// </summary>
        public int XP_to_RStat(int xp)
        {
            return XP_to_VStat(xp);
        }

        /// <summary>
        /// The stat as the hex digit "0" to "F" ICard picks its sprite by.
        /// </summary>
        public string StatNum_to_Letter(int stat)
        {
            return "0123456789ABCDEF".Substring(Math.Max(0, Math.Min(15, stat)), 1);
        }

        /// <summary>
        /// The top levels {power, type, physical, magical} of a face. The per-card table is not in
        /// the tree, so this is its plainest form from what the files hold: the top level rises
        /// from 8 to 15 across each face band of c_Image, and summons attack by magic (type 1),
        /// the rest physically (type 0).
        /// </summary>
        public int[] Max_Visual_Stat(int face)
        {
            int b = Band(face);
            int len = Math.Max(1, faceBands[b + 1] - faceBands[b] - 1);
            int top = 8 + 7 * (face - faceBands[b]) / len;
            return new int[] { top, b == 1 ? 1 : 0, top, top };
        }

        /// <summary>
        /// The top stored stats of a face, a new array on every call (callers write into it);
        /// stored stats are on the visual scale.
        /// </summary>
        public int[] Max_Stat(int face)
        {
            return Max_Visual_Stat(face);
        }

        /// <summary>
        /// A new card of the face, made the way IO makes one: the face's stats with the three
        /// battle stats worked out from its (zero) experience, and a fresh set of arrows.
        /// </summary>
        public CardData NewCard(int face, Random rand)
        {
            int[] stats = Max_Stat(face);
            stats[0] = XP_to_RStat(0);
            stats[2] = XP_to_RStat(0);
            stats[3] = XP_to_RStat(0);
            int[] arrows = new int[8];
            for (int a = 0; a < 8; a++)
                arrows[a] = rand.Next(0, 2);
            return new CardData(face, stats, arrows, 0, 0, 0);
        }

        /// <summary>
        /// The price of a card. No price list is in the tree, so this is its plainest form: 100
        /// for each face band of c_Image up to the card's own, 10 per top level, 20 per level of
        /// power and defences and 100 per step of type.
        /// </summary>
        public int Price(int face, int[] stats)
        {
            return 100 * (Band(face) + 1) + 10 * Max_Visual_Stat(face)[0] + 20 * (stats[0] + stats[2] + stats[3]) + 100 * stats[1];
        }

        public int Price(CardData c)
        {
            return Price(c.CardFace, c.Stats);
        }

        /// <summary>
        /// The name of a face from Constants.CardId, words split at capitals and digits
        /// ("HildaGarde3" gives "Hilda Garde 3").
        /// </summary>
        public string CardName(int face)
        {
            string n = ((Constants.CardId)face).ToString().Replace("the", " the");
            string s = "";
            for (int i = 0; i < n.Length; i++)
            {
                if (i > 0 && n[i - 1] != ' ' && n[i] != ' ' && (char.IsUpper(n[i]) || char.IsDigit(n[i]) && !char.IsDigit(n[i - 1])))
                    s += " ";
                s += n[i];
            }
            return s;
        }

        /// <summary>
        /// Re-keys the cards 0 to Count - 1 in their key order, in place, so a removal leaves no
        /// gap; the same dictionary is returned.
        /// </summary>
        public Dictionary<int, CardData> FixCards(Dictionary<int, CardData> d)
        {
            List<int> keys = new List<int>(d.Keys);
            keys.Sort();
            List<CardData> cards = new List<CardData>();
            foreach (int k in keys)
                cards.Add(d[k]);
            d.Clear();
            for (int i = 0; i < cards.Count; i++)
                d.Add(i, cards[i]);
            return d;
        }

        private int Band(int face)
        {
            int b = 0;
            while (b < faceBands.Length - 2 && face >= faceBands[b + 1])
                b++;
            return b;
        }

        #endregion

        #region Sprites

        private void Sprite(Graphics g, RImage r, int x, int y)
        {
            g.DrawImage(r.ImageData, new Rectangle(x, y, r.Width, r.Height), 0, 0, r.Width, r.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Repeats r over the rectangle, cutting the last tiles short.
        /// </summary>
        private void Tile(Graphics g, RImage r, int x, int y, int w, int h)
        {
            for (int ty = 0; ty < h; ty += r.Height)
                for (int tx = 0; tx < w; tx += r.Width)
                {
                    int cw = Math.Min(r.Width, w - tx);
                    int ch = Math.Min(r.Height, h - ty);
                    g.DrawImage(r.ImageData, new Rectangle(x + tx, y + ty, cw, ch), 0, 0, cw, ch, GraphicsUnit.Pixel, ia);
                }
        }

        /// <summary>
        /// A frame of the eight WindowsId pieces from b (left, top, right, bottom, then the
        /// corners TL, TR, BL, BR).
        /// </summary>
        private void Frame(Graphics g, int b, int x, int y, int w, int h, bool fill, bool top)
        {
            Frame(g, PreLoader.GetWindow((Constants.WindowsId)b), PreLoader.GetWindow((Constants.WindowsId)(b + 1)),
                PreLoader.GetWindow((Constants.WindowsId)(b + 2)), PreLoader.GetWindow((Constants.WindowsId)(b + 3)),
                PreLoader.GetWindow((Constants.WindowsId)(b + 4)), PreLoader.GetWindow((Constants.WindowsId)(b + 5)),
                PreLoader.GetWindow((Constants.WindowsId)(b + 6)), PreLoader.GetWindow((Constants.WindowsId)(b + 7)),
                x, y, w, h, fill, top);
        }

        private void Frame(Graphics g, RImage l, RImage t, RImage r, RImage b, RImage tl, RImage tr, RImage bl, RImage br,
            int x, int y, int w, int h, bool fill, bool top)
        {
            // An open top lets the sides run up to y.
            int ly = top ? tl.Height : 0;
            int ry = top ? tr.Height : 0;
            int fy = top ? t.Height : 0;
            if (fill)
                Tile(g, PreLoader.GetWindow(Constants.WindowsId.GreyBack), x + l.Width, y + fy, w - l.Width - r.Width, h - fy - b.Height);
            if (top)
                Tile(g, t, x + tl.Width, y, w - tl.Width - tr.Width, t.Height);
            Tile(g, b, x + bl.Width, y + h - b.Height, w - bl.Width - br.Width, b.Height);
            Tile(g, l, x, y + ly, l.Width, h - ly - bl.Height);
            Tile(g, r, x + w - r.Width, y + ry, r.Width, h - ry - br.Height);
            if (top)
            {
                Sprite(g, tl, x, y);
                Sprite(g, tr, x + w - tr.Width, y);
            }
            Sprite(g, bl, x, y + h - bl.Height);
            Sprite(g, br, x + w - br.Width, y + h - br.Height);
        }

        #endregion
    }
}
