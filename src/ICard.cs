/*
 * Paints cards with GDI+ from images fetched through PreLoader: a back, a face scaled up twofold,
 * four 14-pixel stat glyphs along the lower edge and up to eight direction arrows. The DrawCard
 * overloads that take a BattleCard or CardData unpack it and forward to the seven-argument
 * overload, which draws at a given position. The DrawCard_g overloads repeat the same steps at the
 * origin of the Graphics they are given. Every draw except BlankCard_g passes the shared
 * ImageAttributes, whose color key makes pure white pixels transparent. The instance owns a
 * DrawWindow and the ImageAttributes, so call Dispose when drawing is finished.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Tetra_Master;
using Tetra_Master.Settings;
using Tetra_Master.Resources;

namespace Tetra_Master
{
    /// <summary>
    /// One instance can draw any number of cards in turn. Between calls it keeps only the scratch
    /// _symbol and the disposable drawing helpers.
    /// </summary>
    public class ICard : IDisposable
    {
        /// <summary>
        /// X offsets of the four stat glyphs, measured from the card's left edge; all of them sit
        /// 76 pixels down. Each glyph is 14 pixels wide and they start 12 apart, so neighbouring
        /// glyphs overlap by two pixels.
        /// </summary>
        private int[] Lx = new int[] { 18, 30, 42, 54 };	// left right stats
                
        // NORTH, N-E, E, S-E, SOUTH, S-W, W, N-W
        private int[] Ax = new int[] { 2, 34, 70, 74, 70, 34, 2, 0 };		// arrow xx
        /// <summary>
        /// Ax and Ay give, for each arrow index 0 to 7 in the order listed above, the offset of
        /// that arrow image from the card's top-left corner. Index i is drawn with feature image i
        /// + 19; for example, index 2 uses feature 21 at offset (70, 2).
        /// </summary>
        private int[] Ay = new int[] { 2, 0, 2, 43, 88, 92, 88, 43 };	// arrow yy

        /// <summary>
        /// Holds the feature index chosen for the stat being drawn. Because it is a field, a stat
        /// value that matches no case leaves the previous index in place, and that earlier glyph is
        /// drawn again.
        /// </summary>
        private int _symbol;
        private DrawWindow _Draw = new DrawWindow();
        /// <summary>
        /// Pure white is both the low and the high bound of the color key, so only pixels of
        /// exactly (255, 255, 255) become transparent.
        /// </summary>
        private Color kTransparentColor = Color.FromArgb(255, 255, 255);
        private ImageAttributes ia = new ImageAttributes();

        /// <summary>
        /// Applies the white color key once; every later draw that passes ia relies on it.
        /// </summary>
        public ICard()
        {
            ia.SetColorKey(kTransparentColor, kTransparentColor);
        }

        /// <summary>
        /// Releases the DrawWindow and the ImageAttributes, then forces a garbage collection. No
        /// drawing may follow, because every method except BlankCard_g uses ia.
        /// </summary>
        public void Dispose()
        {
            _Draw.Dispose();
            ia.Dispose();
            System.GC.Collect();
        }
        
        /// <summary>
        /// Draws only a back, and only when background is 2, 3 or 4; any other value draws nothing.
        /// Unlike the fixed 84 by 102 overloads, it uses the back image's own width and height.
        /// </summary>
        public void DrawCard(Graphics g, int ix, int iy, int background)
        {
            if (background >= 2 && background <= 4)
            {
                RImage rimage = PreLoader.GetBack(background);
                g.DrawImage(rimage.ImageData, new Rectangle(ix, iy, rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
            }
        }

        /// <summary>
        /// Draws the back first and the face over it. The face source is a 42 by 51 region
        /// stretched into the 84 by 102 card, doubling it in both directions, and white face pixels
        /// let the back show through.
        /// </summary>
        public void DrawCard(Graphics g, int ix, int iy, int background, int face)
        {
            RImage rimage = PreLoader.GetBack(background);
            g.DrawImage(rimage.ImageData, new Rectangle(ix, iy, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(face);
            g.DrawImage(rimage.ImageData, new Rectangle(ix, iy, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Passes Card.Ownership as the background index.
        /// </summary>
        public void DrawCard(Graphics g, int ix, int iy, BattleCard Card)
        {
            DrawCard(g, ix, iy, Card.Ownership, Card.CardFace, Card.Stats, Card.Arrows);
        }

        public void DrawCard(Graphics g, int[] xy, BattleCard Card)
        {
            DrawCard(g, xy[0], xy[1], Card.Ownership, Card.CardFace, Card.Stats, Card.Arrows);
        }

        /// <summary>
        /// Works like the array overload, except that color replaces Card.Ownership as the
        /// background, so the back can be chosen independently of the card.
        /// </summary>
        public void DrawCard(Graphics g, int[] xy, int color, BattleCard Card)
        {
            DrawCard(g, xy[0], xy[1], color, Card.CardFace, Card.Stats, Card.Arrows);
        }

        public void DrawCard(Graphics g, int ix, int iy, int background, CardData Card)
        {
            DrawCard(g, ix, iy, background, Card.CardFace, Card.Stats, Card.Arrows);
        }

        /// <summary>
        /// Draws a full card at (ix, iy) in this order: back, doubled face, four stats, then
        /// arrows, so each later layer sits on top. stats needs at least four entries and arrows at
        /// least eight; otherwise the loops throw IndexOutOfRangeException.
        /// </summary>
        public void DrawCard(Graphics g, int ix, int iy, int background, int face, int[] stats, int[] arrows)
        {
            RImage rimage = PreLoader.GetBack(background);
            g.DrawImage(rimage.ImageData, new Rectangle(ix, iy, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(face);
            g.DrawImage(rimage.ImageData, new Rectangle(ix, iy, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);

            // Stat 1 is read as a raw code with its own glyph table. Stats 0, 2 and 3 go through
            // StatNum_to_Letter and are mapped from one character, 0 to 9 or A to F, to features 0
            // to 15.
            for (int i = 0; i < 4; i++)
            {
                if (i == 1)
                {
                    // Codes 0, 1 and 2 select features 17, 16 and 18. Code 3 reuses feature 10,
                    // the same glyph as the letter A in the other stats, so stats[1] = 3 draws
                    // feature 10.
                    switch (stats[i])
                    {
                        case 1:
                            _symbol = 16;
                            break;

                        case 0:
                            _symbol = 17;
                            break;

                        case 2:
                            _symbol = 18;
                            break;

                        case 3:
                            _symbol = 10;
                            break;
                    }
                }
                else
                {
                    // The returned string must match exactly, so only one of these sixteen
                    // uppercase characters picks a glyph; for example, "C" gives feature 12. Any
                    // other string keeps the previous _symbol.
                    switch (_Draw.StatNum_to_Letter(stats[i]))
                    {
                        case "0":
                            _symbol = 0;
                            break;
                        case "1":
                            _symbol = 1;
                            break;
                        case "2":
                            _symbol = 2;
                            break;
                        case "3":
                            _symbol = 3;
                            break;
                        case "4":
                            _symbol = 4;
                            break;
                        case "5":
                            _symbol = 5;
                            break;
                        case "6":
                            _symbol = 6;
                            break;
                        case "7":
                            _symbol = 7;
                            break;
                        case "8":
                            _symbol = 8;
                            break;
                        case "9":
                            _symbol = 9;
                            break;
                        case "A":
                            _symbol = 10;
                            break;
                        case "B":
                            _symbol = 11;
                            break;
                        case "C":
                            _symbol = 12;
                            break;
                        case "D":
                            _symbol = 13;
                            break;
                        case "E":
                            _symbol = 14;
                            break;
                        case "F":
                            _symbol = 15;
                            break;
                    }
                }
                rimage = PreLoader.Getfeature(_symbol);
                // Each glyph is cut as 14 by 14 from the top-left of the feature image. For
                // example, stat 2 lands at (ix + 42, iy + 76).
                g.DrawImage(rimage.ImageData, new Rectangle(ix + Lx[i], iy + 76, 14, 14), 0, 0, 14, 14, GraphicsUnit.Pixel, ia);
            }

            // An arrow is drawn only when its entry is exactly 1; 0 or any other value leaves that
            // direction bare. Arrow images keep their native size, unlike the fixed-size stat
            // glyphs.
            for (int i = 0; i < 8; i++)
            {
                if (arrows[i] == 1)
                {
                    rimage = PreLoader.Getfeature(i + 19);
                    g.DrawImage(rimage.ImageData, new Rectangle(Ax[i] + ix, Ay[i] + iy, rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
                }
            }
        }

        /// <summary>
        /// When blankBack is true, the back's rectangle is first filled with near-black (8, 8, 8),
        /// so the color-keyed white areas of the clear back show dark rather than whatever lay
        /// underneath. The four-argument overload then does the rest.
        /// </summary>
        public void BlankCard(Graphics g, int x, int y, int number, bool blankBack)
        {
            // This image is fetched here only for its width and height, which size the fill.
            RImage rimage = PreLoader.GetBack(Constants.CardBacks.clearB);
            if (blankBack)
            {
                using (SolidBrush b = new SolidBrush(Color.FromArgb(8, 8, 8)))
                    g.FillRectangle(b, x, y, rimage.Width, rimage.Height);
            }

            BlankCard(g, x, y, number);
        }

        /// <summary>
        /// Draws the clear back at its native size. For number 0 to 9 only, it then centres the
        /// matching score image on the back; any other number leaves a bare back.
        /// </summary>
        public void BlankCard(Graphics g, int x, int y, int number)
        {
            RImage rimage = PreLoader.GetBack(Constants.CardBacks.clearB);
            g.DrawImage(rimage.ImageData, new Rectangle(x, y, rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
            
            if (number >= 0 && number <= 9)
            {
                int c_X = rimage.Width;
                int c_Y = rimage.Height;
                rimage = _Draw.Score(true, number);

                // Centring uses integer halves of both sizes. For example, an 84 by 102 back with
                // a 20 by 30 digit gives offsets 42 - 10 = 32 and 51 - 15 = 36.
                c_X = x + (c_X / 2 - rimage.Width / 2);
                c_Y = y + (c_Y / 2 - rimage.Height / 2);
                g.DrawImage(rimage.ImageData, new Rectangle(c_X, c_Y, rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
            }
        }

        /// <summary>
        /// The _g overloads take no position and draw at (0, 0) of g. To place a card elsewhere,
        /// the caller must supply a Graphics whose origin is at the card, such as one made from a
        /// card-sized bitmap.
        /// </summary>
        public void DrawCard_g(Graphics g, int background)
        {
            RImage rimage = PreLoader.GetBack(background);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
        }

        public void DrawCard_g(Graphics gfx, int background, int face)
        {
            RImage rimage = PreLoader.GetBack(background);
            gfx.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(face);
            gfx.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Follows the same layering, stat tables and arrow rules as the seven-argument DrawCard,
        /// without the ix and iy offsets.
        /// </summary>
        public void DrawCard_g(Graphics g, int background, int face, int[] stats, int[] arrows)
        {
            RImage rimage = PreLoader.GetBack(background);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(face);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);

            for (int i = 0; i < 4; i++)
            {
                if (i == 1)
                {
                    switch (stats[i])
                    {
                        case 1:
                            _symbol = 16;
                            break;

                        case 0:
                            _symbol = 17;
                            break;

                        case 2:
                            _symbol = 18;
                            break;

                        case 3:
                            _symbol = 10;
                            break;
                    }
                }
                else
                {
                    switch (_Draw.StatNum_to_Letter(stats[i]))
                    {
                        case "0":
                            _symbol = 0;
                            break;
                        case "1":
                            _symbol = 1;
                            break;
                        case "2":
                            _symbol = 2;
                            break;
                        case "3":
                            _symbol = 3;
                            break;
                        case "4":
                            _symbol = 4;
                            break;
                        case "5":
                            _symbol = 5;
                            break;
                        case "6":
                            _symbol = 6;
                            break;
                        case "7":
                            _symbol = 7;
                            break;
                        case "8":
                            _symbol = 8;
                            break;
                        case "9":
                            _symbol = 9;
                            break;
                        case "A":
                            _symbol = 10;
                            break;
                        case "B":
                            _symbol = 11;
                            break;
                        case "C":
                            _symbol = 12;
                            break;
                        case "D":
                            _symbol = 13;
                            break;
                        case "E":
                            _symbol = 14;
                            break;
                        case "F":
                            _symbol = 15;
                            break;
                    }
                }
                rimage = PreLoader.Getfeature(_symbol);
                g.DrawImage(rimage.ImageData, new Rectangle(Lx[i], 76, 14, 14), 0, 0, 14, 14, GraphicsUnit.Pixel, ia);
            }

            for (int i = 0; i < 8; i++)
            {
                if (arrows[i] == 1)
                {
                    rimage = PreLoader.Getfeature(i + 19);
                    g.DrawImage(rimage.ImageData, new Rectangle(Ax[i], Ay[i], rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
                }
            }
        }

        /// <summary>
        /// Repeats the same steps inline, using Card.Ownership as the background and reading
        /// Card.Stats and Card.Arrows directly. Any change to the stat tables has to be repeated in
        /// every copy in this class.
        /// </summary>
        public void DrawCard_g(Graphics g, BattleCard Card)
        {
            RImage rimage = PreLoader.GetBack(Card.Ownership);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(Card.CardFace);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);

            for (int i = 0; i < 4; i++)
            {
                if (i == 1)
                {
                    switch (Card.Stats[i])
                    {
                        case 1:
                            _symbol = 16;
                            break;

                        case 0:
                            _symbol = 17;
                            break;

                        case 2:
                            _symbol = 18;
                            break;

                        case 3:
                            _symbol = 10;
                            break;
                    }
                }
                else
                {
                    switch (_Draw.StatNum_to_Letter(Card.Stats[i]))
                    {
                        case "0":
                            _symbol = 0;
                            break;
                        case "1":
                            _symbol = 1;
                            break;
                        case "2":
                            _symbol = 2;
                            break;
                        case "3":
                            _symbol = 3;
                            break;
                        case "4":
                            _symbol = 4;
                            break;
                        case "5":
                            _symbol = 5;
                            break;
                        case "6":
                            _symbol = 6;
                            break;
                        case "7":
                            _symbol = 7;
                            break;
                        case "8":
                            _symbol = 8;
                            break;
                        case "9":
                            _symbol = 9;
                            break;
                        case "A":
                            _symbol = 10;
                            break;
                        case "B":
                            _symbol = 11;
                            break;
                        case "C":
                            _symbol = 12;
                            break;
                        case "D":
                            _symbol = 13;
                            break;
                        case "E":
                            _symbol = 14;
                            break;
                        case "F":
                            _symbol = 15;
                            break;
                    }
                }
                rimage = PreLoader.Getfeature(_symbol);
                g.DrawImage(rimage.ImageData, new Rectangle(Lx[i], 76, 14, 14), 0, 0, 14, 14, GraphicsUnit.Pixel, ia);
            }

            for (int i = 0; i < 8; i++)
            {
                if (Card.Arrows[i] == 1)
                {
                    rimage = PreLoader.Getfeature(i + 19);
                    g.DrawImage(rimage.ImageData, new Rectangle(Ax[i], Ay[i], rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
                }
            }
        }

        /// <summary>
        /// Repeats the same steps with an explicit background and the face, stats and arrows taken
        /// from Card.
        /// </summary>
        public void DrawCard_g(Graphics g, int background, CardData Card)
        {
            RImage rimage = PreLoader.GetBack(background);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 84, 102, GraphicsUnit.Pixel, ia);
            rimage = PreLoader.GetCard(Card.CardFace);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), 0, 0, 42, 51, GraphicsUnit.Pixel, ia);

            for (int i = 0; i < 4; i++)
            {
                if (i == 1)
                {
                    switch (Card.Stats[i])
                    {
                        case 1:
                            _symbol = 16;
                            break;

                        case 0:
                            _symbol = 17;
                            break;

                        case 2:
                            _symbol = 18;
                            break;

                        case 3:
                            _symbol = 10;
                            break;
                    }
                }
                else
                {
                    switch (_Draw.StatNum_to_Letter(Card.Stats[i]))
                    {
                        case "0":
                            _symbol = 0;
                            break;
                        case "1":
                            _symbol = 1;
                            break;
                        case "2":
                            _symbol = 2;
                            break;
                        case "3":
                            _symbol = 3;
                            break;
                        case "4":
                            _symbol = 4;
                            break;
                        case "5":
                            _symbol = 5;
                            break;
                        case "6":
                            _symbol = 6;
                            break;
                        case "7":
                            _symbol = 7;
                            break;
                        case "8":
                            _symbol = 8;
                            break;
                        case "9":
                            _symbol = 9;
                            break;
                        case "A":
                            _symbol = 10;
                            break;
                        case "B":
                            _symbol = 11;
                            break;
                        case "C":
                            _symbol = 12;
                            break;
                        case "D":
                            _symbol = 13;
                            break;
                        case "E":
                            _symbol = 14;
                            break;
                        case "F":
                            _symbol = 15;
                            break;
                    }
                }
                rimage = PreLoader.Getfeature(_symbol);
                g.DrawImage(rimage.ImageData, new Rectangle(Lx[i], 76, 14, 14), 0, 0, 14, 14, GraphicsUnit.Pixel, ia);
            }

            for (int i = 0; i < 8; i++)
            {
                if (Card.Arrows[i] == 1)
                {
                    rimage = PreLoader.Getfeature(i + 19);
                    g.DrawImage(rimage.ImageData, new Rectangle(Ax[i], Ay[i], rimage.Width, rimage.Height), 0, 0, rimage.Width, rimage.Height, GraphicsUnit.Pixel, ia);
                }
            }
        }

        /// <summary>
        /// Draws the back at a fixed 84 by 102 without ia. No color key is applied, so white pixels
        /// stay opaque, unlike in every other method here.
        /// </summary>
        public void BlankCard_g(Graphics g, int card)
        {
            RImage rimage = PreLoader.GetBack(card);
            g.DrawImage(rimage.ImageData, new Rectangle(0, 0, 84, 102), new Rectangle(0, 0, 84, 102), GraphicsUnit.Pixel);
        }
    }
}
