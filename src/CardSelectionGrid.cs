/*
 * Draws the parts of a card selection screen onto a caller's Graphics and maps pointer positions
 * to and from a 100-cell card grid. The parts are the background with a wager-type label, the
 * framed 10x10 grid with stock and type totals, a stats block, the card name and number, a Yes/No
 * prompt, a scroll bar, selection and add/remove blocks, and stat lines. Every position and size
 * comes from PreLoader.Key lookups whose first argument is 9, and every image from
 * PreLoader.GetSelectionItem or GetGriditem. Framed boxes are four corner images plus edge strips
 * tiled in fixed steps, with the last piece clipped. GridTiles, Highlight and GridIndex all use
 * the column-major layout index = column * 10 + row.
 */
using System;
using System.Drawing;
using Tetra_Master.Resources;

namespace Tetra_Master
{
	/// <summary>
	/// Holds no game state of its own; callers pass in everything that is drawn, and the instance
	/// should be disposed when the screen is done with it.
	/// </summary>
	public class CardSelectionGrid : IDisposable
	{
		/// <summary>
		/// Owned by this instance and disposed in Dispose along with the image attributes.
		/// </summary>
		DrawWindow _Draw = new DrawWindow();
		
		/// <summary>
		/// Scratch buffers for the latest layout lookup. Every method loads them before reading
		/// them, so no value carries from one call to the next.
		/// </summary>
		private Rectangle r_buff;
		private int[] t_buff;
		/// <summary>
		/// Pure white is the color key: when an image is drawn with ia, its white pixels are left
		/// out. DrawImage calls that do not pass ia draw white as it is.
		/// </summary>
		private Color kTransparentColor = Color.FromArgb(255, 255, 255);
		private System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
		private int pCard = -1;
		
		/// <summary>
		/// The low and high key colors are the same, so only exact (255, 255, 255) becomes
		/// transparent, not near-white shades.
		/// </summary>
		public CardSelectionGrid()
		{
			//transparancy color for images
			ia.SetColorKey(kTransparentColor, kTransparentColor);
		}


        /// <summary>
        /// Once this has run, ia and _Draw are disposed, so the instance must not be used for
        /// drawing again.
        /// </summary>
        public void Dispose()
        {
            _Draw.Dispose();
            ia.Dispose();
            GC.SuppressFinalize(this);
            GC.Collect();
        }
		/// <summary>
		/// Background without grid
		/// </summary>
		public void PaintBackground(Graphics g)
		{
			//Main Background
			_Draw.Background(g, 0);

            //Game Type
            string type ="Type: ";
            // The label is taken from the first queued game, so Main.Queue must hold at least one
            // entry before painting.
            int wType = Main.Queue[0].wager_type;
            
            // Only types 1, 2 and 5 add a word. For 3 and 4 the text stays "Type: ", and the rest
            // of that label is drawn from pieces in the next switch.
            switch(wType)
            {
                case 1:
                    {
                        type += "Cards";
                        break;
                    }
                case 2:
                    {
                        type += "Money"; break;
                    }
                case 5:
                    {
                        type += "Practice"; break;
                    }
            }

            // Any wager type other than 1 to 5 gets no label window at all. The menu button and
            // the main picture are still drawn.
            switch(wType)
            {
                case 3://Shots
                case 4://Rounds
                    {
                        wager_window(g, PreLoader.Key(9, new int[] { 0, 4, 1, 0 }));
                        // Builds the label from four parts, each with its own layout entry: the
                        // text, special glyph 1, a separator ("/" for type 3, "&" for type 4),
                        // then special glyph 8.
                        for (int count = 1; count < 5; count++)
                        {
                            t_buff = PreLoader.Key(9, new int[] { 0, 4, 1, count });
                            switch (count)
                            {
                                case 1:
                                    _Draw.Text(g, type, t_buff);
                                    break;
                                case 2:
                                    _Draw.Special(g, t_buff, 1);
                                    break;
                                case 3:
                                    if(wType == 3)
                                        _Draw.Text(g, "/", t_buff);
                                    else
                                        _Draw.Text(g, "&", t_buff);
                                    break;
                                case 4:
                                    _Draw.Special(g, t_buff, 8);
                                    break;
                            }
                        }
                        break;
                    }
                case 1://cards
                case 2://money
                case 5://practice
                    {
                        t_buff = PreLoader.Key(9, new int[] { 0, 4, 0, 0 });
                        // Widens the window leftward by the text width so that its right edge
                        // stays fixed. For example, with key {300, 10, 40, 20} and a text width of
                        // 60, the window is left 200, width 100, and 200 + 100 = 300.
                        wager_window(g, new int[] { t_buff[0] - t_buff[2] - _Draw.TextSize(type, 1), t_buff[1], t_buff[2] + _Draw.TextSize(type, 1), t_buff[3] });
                        _Draw.Text_b(g, type, PreLoader.Key(9, 0, new int[] { 0, 4, 0, 1 }));
                        break;
                    }
            }
			//Menu Button
			_Draw.TButton(g, "Menu", PreLoader.Key(9, new int[] { -1, 2, 0 }), false);
				
			//Bulk of picture
			RImage Paint = PreLoader.GetSelectionItem(Constants.CardSelectionItems.cardSelection);
			// Drawn last, after the background, label and menu button, so it lies over them except
			// where its white pixels are keyed out.
			r_buff = PreLoader.Key(9, 0, new int[] { -1, -2 });
			g.DrawImage(Paint.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);
		}
		//Window for the top label
		private void wager_window(Graphics g, int[] window)
		{
			// window is {left, top, width, height}. The local width and height are the lengths to
			// tile edges along, while window[2] and window[3] still give the outer box.
			int left = window[0];
			int top = window[1];
			int width = window[2];
			int height = window[3];

			int corner = 0;
			int corner2 = 0;
			// At res 0 and 1 the edge length is shrunk by the corner sizes and corner pieces are
			// 16 tall and 23 wide. At res 2 and 3 corner stays 0, so both tiling loops are
			// skipped.
			switch (PreLoader.res)
			{
				case 0://240+
				case 1://curve
					{
						width -= 46;
						height -= 30;
						corner = 16;
						corner2 = 23;
						break;
					}
				case 2:
				case 3:
					{
						break;
					}
			}

			// Fill rectangle for res 0 with window {10, 20, 200, 60}: left 10 + 23/2 = 21, top 20
			// + 8 = 28, size 200 - 46 = 154 by 60 - 32 = 28.
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(33, 24, 24)))
				g.FillRectangle(brush,
					new Rectangle(left + corner2 / 2, top + corner / 2, window[2] - corner2 * 2, window[3] - corner * 2));
			RImage rt = new RImage();
			int fill = 0;
			// Edges are tiled in steps of corner pixels, with the last piece clipped to what is
			// left. With corner 0 (res 2 and 3) there are no edge pieces and only the fill is drawn.
			for (int y = 0; y < height && corner > 0; y += corner)
			{
				fill = corner;
				if ((height - y) < corner)
				{
					fill = height - y;
				}
				//side left
				rt.ImageData = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniLeft).ImageData;
				// Edge strips are corner - 1 pixels thick and are clipped from the source image at
				// the same size. With a height of 30, the loop draws pieces of 16 and 14 pixels.
				g.DrawImage(rt.ImageData, new Rectangle(left, top + (corner - 1) + y, corner - 1, fill), new Rectangle(0, 0, corner - 1, fill), GraphicsUnit.Pixel);
				//side right
				rt.ImageData = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniRight).ImageData;
				g.DrawImage(rt.ImageData, new Rectangle(left + (window[2] - 15), top + (corner - 1) + y, corner - 1, fill), new Rectangle(0, 0, corner - 1, fill), GraphicsUnit.Pixel);
			}
			// Top and bottom strips start corner2 to the right of left, so they begin past the
			// top-left corner image.
			for (int x = 0; x < width && corner > 0; x += corner)
			{
				fill = corner;
				if ((width - x) < corner)
				{
					fill = width - x;
				}
				//top
				rt.ImageData = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTop).ImageData;
				g.DrawImage(rt.ImageData, new Rectangle(left + corner2 + x, top, fill, corner - 1), new Rectangle(0, 0, fill, corner - 1), GraphicsUnit.Pixel);
				//bottom
				rt.ImageData = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBottom).ImageData;
				g.DrawImage(rt.ImageData, new Rectangle(left + corner2 + x, top + (window[3] - (corner - 1)), fill, corner - 1), new Rectangle(0, 0, fill, 15), GraphicsUnit.Pixel);
			}
			// The corner images that follow use the same corner - 1 thickness as the edge strips.
			corner -= 1;
			
			//corner tl
			rt = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTLCorner);
			// Corners are drawn after the edges and use the color key, so they cover the strip
			// ends while white areas stay transparent.
			g.DrawImage(rt.ImageData, new Rectangle(left , top, corner2, corner), 0, 0, corner2, corner, GraphicsUnit.Pixel, ia);
			//corner bl
			rt = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBLCorner);
			g.DrawImage(rt.ImageData, new Rectangle(left , top + (window[3] - corner), corner2, corner), 0, 0, corner2, corner, GraphicsUnit.Pixel, ia);
			//corner tR
			rt = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTRCorner);
			g.DrawImage(rt.ImageData, new Rectangle(left + (window[2] - corner2), top , corner2, corner), 0, 0, corner2, corner, GraphicsUnit.Pixel, ia);
			//corner bR
			rt = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBRCorner);
			g.DrawImage(rt.ImageData, new Rectangle(left + (window[2] - corner2), top + (window[3] - corner), corner2, corner), 0, 0, corner2, corner, GraphicsUnit.Pixel, ia);
		}
		//draw the grid with current cards out lined in yellow
		public void GridPaint(Graphics g, int[] CardGrid)
		{
			//top
			t_buff = PreLoader.Key(9, new int[] { 3, 0, 1 });
			// Each frame piece is copied from its image at the width and height in t_buff[2] and
			// t_buff[3], with white keyed out.
			RImage tp = PreLoader.GetSelectionItem(Constants.CardSelectionItems.gridTop);
			g.DrawImage(tp.ImageData, PreLoader.IR(t_buff),
				0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
			//bottom
            t_buff = PreLoader.Key(9, new int[] { 3, 0, 2 });
			tp = PreLoader.GetSelectionItem(Constants.CardSelectionItems.gridBottom);
			g.DrawImage(tp.ImageData, PreLoader.IR(t_buff),
				0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
			//left
            t_buff = PreLoader.Key(9, new int[] { 3, 0, 3 });
			tp = PreLoader.GetSelectionItem(Constants.CardSelectionItems.gridLeft);
			g.DrawImage(tp.ImageData, PreLoader.IR(t_buff),
				0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
			//right
            t_buff = PreLoader.Key(9, new int[] { 3, 0, 4 });
			tp = PreLoader.GetSelectionItem(Constants.CardSelectionItems.gridRight);
			g.DrawImage(tp.ImageData, PreLoader.IR(t_buff),
				0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);

			//fill
			t_buff = PreLoader.Key(9, new int[] { 3, 0, 0 });
			// The dark fill is drawn after the frame pieces and before the tiles, so the tiles sit
			// on it.
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(16, 8, 8)))
				g.FillRectangle(brush, PreLoader.IR(t_buff));

			t_buff = PreLoader.Key(9, new int[] { 3, 0, 5 });
			// GridTiles overwrites t_buff, so it is loaded again before the stock and type labels
			// below.
			GridTiles(g, CardGrid, t_buff[0], t_buff[1]);
            int totalcards = 0;
            int totaltypes = 0;
			// Only positive entries count. For example, {3, 0, 1, 0, ...} gives totaltypes 2 and
			// totalcards 4; zero and negative entries add nothing.
			for(int count = 0; count < CardGrid.Length; count++)
			{
				if(CardGrid[count] > 0)
				{
                    totaltypes++;
                    totalcards += CardGrid[count];
				}
			}
            t_buff = PreLoader.Key(9, new int[] { 0, 5, 0 });
			RImage Stock = PreLoader.GetSelectionItem(Constants.CardSelectionItems.stock);
			// The Stock and Type images share one y (t_buff[2]) and differ only in x (t_buff[0]
			// and t_buff[1]). Their counts are drawn from their own layout entries.
			g.DrawImage(Stock.ImageData, new Rectangle(t_buff[0], t_buff[2], Stock.Width, Stock.Height), 0, 0, Stock.Width, Stock.Height, GraphicsUnit.Pixel, ia);
            _Draw.sNumbers(g, totalcards.ToString(), PreLoader.Key(9, new int[] { 0, 5, 1 }));
			RImage Type = PreLoader.GetSelectionItem(Constants.CardSelectionItems.type);
			g.DrawImage(Type.ImageData, new Rectangle(t_buff[1], t_buff[2], Type.Width, Type.Height), 0, 0, Type.Width, Type.Height, GraphicsUnit.Pixel, ia);
            _Draw.sNumbers(g, totaltypes.ToString(), PreLoader.Key(9, new int[] { 0, 5, 2 }));
        }
        /// <summary>
        /// The 100 tiles from beginx, beginy. CardViewGrid draws its own grid with it at its own spot.
        /// </summary>
        internal void GridTiles(Graphics g, int[] CardGrid, int beginx, int beginy)
        {
			// x is the column and y the row. Tiles go down a column first, so count = x * 10 + y;
			// count 37 lands in column 3, row 7.
			int x = 0;
			int y = 0;

			// Gap in pixels between neighbouring tiles: 2 at res 0 and 1, 1 at res 2 and 3.
			int chillout = 2;
			if (PreLoader.res == 2 || PreLoader.res == 3)
			{
				chillout -= 1;
			}
            

			// Reads exactly 100 entries, so CardGrid must hold at least 100 values or indexing
			// throws.
			for (int count = 0; count < 100; count++)
			{
                int cardtype = CardGrid[count];
                RImage type = new RImage();

				// A value of 0 gives the brown empty tile. A negative value matches no branch
				// below, so type stays the blank RImage made above.
				if(cardtype == 0)
				{
					type = PreLoader.GetGriditem(Constants.GridItems.brown);
				}
				else
				{
					// The index ranges pick the tile family: 0-55, 56-69, 70-79, 80-87, 88-92,
					// 93-94 and 95-99. A count of 1 uses the plain image; higher counts use the S
					// variant, which also gets digits.
					if(count >= 0 && count <= 55)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.monsterS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.monster);

					}
					if(count >= 56 && count <= 69)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.summonS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.summon);
					}
					if(count >= 70 && count <= 79)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.weaponS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.weapon);
					}
					if(count >= 80 && count <= 87)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.shipS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.ship);
					}
					if(count >= 88 && count <= 92)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.birdS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.bird);
					}
					if(count >= 93 && count <= 94)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.castleS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.castle);
					}
					if(count >= 95 && count <= 99)
					{
						if(cardtype > 1)
							type = PreLoader.GetGriditem(Constants.GridItems.unknownS);
						if(cardtype == 1)
							type = PreLoader.GetGriditem(Constants.GridItems.unknown);
					}

					// Only counts above 1 get digits, drawn into the tile image with DrawImage on
					// the RImage before the tile is placed on g.
					if (cardtype > 1)
					{
                        t_buff = PreLoader.Key(9, new int[] { 3, 0, 6 });
                        string str = cardtype.ToString();
                        for (int count2 = 0; count2 < str.Length; count2++)
						{
                            // Takes the digits from the right. For a count of 12, count2 0 gives 2
                            // and count2 1 gives 1, and each one is placed t_buff[2] * count2 from
                            // the base x of type.Width - t_buff[0].
                            int group = int.Parse(str.Substring(str.Length - 1 - count2, 1));
                            type.DrawImage(CardNumber(group).ImageData, type.Width - t_buff[0] + t_buff[2] * count2, t_buff[1]);
						}
					}
				}
				// A tile's position is its column or row times (tile size + gap) from the origin.
				// With a 20-pixel tile and gap 2, column 3 is at beginx + 66.
				g.DrawImage(type.ImageData, new Rectangle(beginx + (type.Width + chillout) * x, beginy + (type.Height + chillout) * y,
				                                          type.Width, type.Height), 0, 0, type.Width, type.Height, GraphicsUnit.Pixel, ia);
				// After 10 rows the row returns to 0 and the column advances, which gives the
				// column-major order.
				y++;
				if (y == 10)
				{
					y = 0;
					x++;
				}
			}
        }
        //returns the RImage of number for grid
        private RImage CardNumber(int number)
        {
            // Starts at n0 so the method always returns an image. Callers pass one decimal digit
            // from int.Parse of a single character, so only 0 to 9 occur.
            RImage n = PreLoader.GetGriditem(Constants.GridItems.n0);
            switch (number)
			{
				case 0:{n = PreLoader.GetGriditem(Constants.GridItems.n0);break;}//0
				case 1:{n = PreLoader.GetGriditem(Constants.GridItems.n1);break;}//1
				case 2:{n = PreLoader.GetGriditem(Constants.GridItems.n2);break;}//2
				case 3:{n = PreLoader.GetGriditem(Constants.GridItems.n3);break;}//3
				case 4:{n = PreLoader.GetGriditem(Constants.GridItems.n4);break;}//4
				case 5:{n = PreLoader.GetGriditem(Constants.GridItems.n5);break;}//5
				case 6:{n = PreLoader.GetGriditem(Constants.GridItems.n6);break;}//6
				case 7:{n = PreLoader.GetGriditem(Constants.GridItems.n7);break;}//7
				case 8:{n = PreLoader.GetGriditem(Constants.GridItems.n8);break;}//8
				case 9:{n = PreLoader.GetGriditem(Constants.GridItems.n9);break;}//9
			}
            return n;
        }

        //special block labeled "User Stats"
        public void userStats(Graphics g, int level, int win, int lose, int draw)
        {
            // Four corner images are stretched to their layout rectangles before the edges are
            // tiled between them.
            RImage line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTLCorner);
            r_buff = PreLoader.Key(9, 0, new int[] { 3, 1, 0 });
            g.DrawImage(line.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);

            line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTRCorner);
            r_buff = PreLoader.Key(9, 0, new int[] { 3, 1, 1 });
            g.DrawImage(line.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);

            line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBLCorner);
            r_buff = PreLoader.Key(9, 0, new int[] { 3, 1, 2 });
            g.DrawImage(line.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);

            line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBRCorner);
            r_buff = PreLoader.Key(9, 0, new int[] { 3, 1, 3 });
            g.DrawImage(line.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);

            // limits holds {horizontal length, vertical length, step}. Each loop draws pieces of
            // the step size and clips the last one to what is left, as wager_window does.
            int[] limits = PreLoader.Key(9, new int[] { 3, 1, 4 });
            t_buff = PreLoader.Key(9, new int[] { 3, 1, 5 });
            int v = 0;
            // Top and bottom strips are t_buff[5] thick, at y t_buff[1] and t_buff[2], and start
            // from x t_buff[0].
            for (int x = 0; x < limits[0]; x += limits[2])
            {
                v = limits[2];
                if (limits[0] - x < limits[2])
                {
                    v = limits[0] - x;
                }

                line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTop);
                g.DrawImage(line.ImageData,
                    new Rectangle(t_buff[0] + x, t_buff[1], v, t_buff[5]),
                    new Rectangle(0, 0, v, t_buff[5]),
                    GraphicsUnit.Pixel);

                line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBottom);
                g.DrawImage(line.ImageData,
                    new Rectangle(t_buff[0] + x, t_buff[2], v, t_buff[5]),
                    new Rectangle(0, 0, v, t_buff[5]),
                    GraphicsUnit.Pixel);
            }

            // This loop tiles the miniRight strip at x t_buff[3], starting from y t_buff[4].
            for (int y = 0; y < limits[1]; y += limits[2])
            {
                v = limits[2];
                if (limits[1] - y < limits[2])
                {
                    v = limits[1] - y;
                }

                line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniRight);
                g.DrawImage(line.ImageData,
                    new Rectangle(t_buff[3], t_buff[4] + y, t_buff[5], v),
                    new Rectangle(0, 0, t_buff[5], v),
                    GraphicsUnit.Pixel);
            }

            // The fill goes over the area inside the frame before the label image and numbers are
            // drawn on it.
            using (SolidBrush blockFill = new SolidBrush(Color.FromArgb(33, 24, 24)))
                g.FillRectangle(blockFill, PreLoader.Key(9, 0, new int[] { 3, 1, 6 }));

            //number level come from
            line = PreLoader.GetSelectionItem(Constants.CardSelectionItems.LWLD);
            r_buff = PreLoader.Key(9, 0, new int[] { 3, 1, 7 });
            g.DrawImage(line.ImageData, r_buff, 0, 0, r_buff.Width, r_buff.Height, GraphicsUnit.Pixel, ia);

            t_buff = PreLoader.Key(9, new int[] { 3, 1, 8 });

            // Four values go in one column, t_buff[2] apart, in the order level, win, lose, draw.
            _Draw.sNumbers_B(g, level.ToString(), t_buff[0], t_buff[1]);
            _Draw.sNumbers_B(g, win.ToString(), t_buff[0], t_buff[1] + t_buff[2]);
            _Draw.sNumbers_B(g, lose.ToString(), t_buff[0], t_buff[1] + t_buff[2] * 2);
            _Draw.sNumbers_B(g, draw.ToString(), t_buff[0], t_buff[1] + t_buff[2] * 3);
        }
		//block for card name showing card number
		public void CardNameNumber(Graphics g, int card)
		{
			// -1 means no card, and then nothing is drawn.
			if (card != -1)
			{
                RImage number = PreLoader.GetSelectionItem(Constants.CardSelectionItems.number);
                t_buff = PreLoader.Key(9, new int[] { 0, 6, 0 });
				g.DrawImage(number.ImageData, new Rectangle(t_buff[0], t_buff[1], number.Width, number.Height), 0, 0, number.Width, number.Height, GraphicsUnit.Pixel, ia);
                _Draw.Text(g, _Draw.CardName(card), PreLoader.Key(9, new int[] { 0, 6, 1 }));
                // The index is shown counting from 1, so card 0 appears as "1".
                _Draw.sNumbers(g, (card+1).ToString(), PreLoader.Key(9, new int[] { 0, 6, 2 }));
			}
		}
		//when the confirmation pops up
		public void ShowRequest(Graphics g) 
		{
            // Draws the whole prompt: window, question and both buttons, none of them selected.
            // The other overload only redraws the buttons.
            _Draw.Window(g, 2, PreLoader.Key(9, new int[] { -1, 4, 0 }), true);
            _Draw.Text(g, "Confirm Selection?", PreLoader.Key(9, new int[] { -1, 4, 1 }));
            _Draw.TButton(g, "Yes", PreLoader.Key(9, new int[] { -1, 4, 2 }), false);
            _Draw.TButton(g, "No", PreLoader.Key(9, new int[] { -1, 4, 3 }), false);
		}
		/// <summary>
		/// Redraws only the two buttons at the same places as the full prompt. selected 1 marks
		/// Yes, 2 marks No, and any other value marks neither.
		/// </summary>
		public void ShowRequest(Graphics g, int selected)
		{
            _Draw.SButton(g, "Yes", PreLoader.Key(9, new int[] { -1, 4, 2 }), (selected == 1));
            _Draw.SButton(g, "No", PreLoader.Key(9, new int[] { -1, 4, 3 }), (selected == 2));
		}
		//draw the scrollbar
		public void DrawProgress(Graphics g, int card_ammount, int position)
		{
            // Uses the same scroll bar area as the empty bar drawn by DrawSelection for window 1.
            _Draw.DrawScrollBar(g, PreLoader.Key(9, new int[] { -1, -3 }), card_ammount, position, false);
		}
		#region CS Selections
		/// <summary>
		/// windowid 1 draws the scroll bar frame and windowid 2 the current selection block. Any
		/// other id draws nothing.
		/// </summary>
		public void DrawSelection(Graphics g, int windowid, int Location)
		{
			int[] Limits;
			int Fill = 0;
			RImage block = new RImage();
			RImage block2 = new RImage();
			switch (windowid)
			{
				case 1://scrollbar
					{
						//The Block
                        t_buff = PreLoader.Key(9, new int[] { 1, 1, 0 });
						block2 = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTLCorner);
						g.DrawImage(block2.ImageData, new Rectangle(0, 0, t_buff[2], t_buff[3]), 0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
						block2 = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBLCorner);
						g.DrawImage(block2.ImageData, new Rectangle(0, t_buff[1], t_buff[2], t_buff[3]), 0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
						block2 = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTRCorner);
						g.DrawImage(block2.ImageData, new Rectangle(t_buff[0], 0, t_buff[2], t_buff[3]), 0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);
						block2 = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBRCorner);
						g.DrawImage(block2.ImageData, new Rectangle(t_buff[0], t_buff[1], t_buff[2], t_buff[3]), 0, 0, t_buff[2], t_buff[3], GraphicsUnit.Pixel, ia);

                        Limits = PreLoader.Key(9, new int[] { 1, 1, 1 });
                        t_buff = PreLoader.Key(9, new int[] { 1, 1, 2 });
						//Sides
						for (int counter = 0; counter < Limits[0]; counter += Limits[2])
						{
							Fill = Limits[2];
							if ((Limits[0] - counter) < Limits[2])
							{
								Fill = Limits[0] - counter;
							}
							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniLeft);
							g.DrawImage(block.ImageData, new Rectangle(0, t_buff[2] + counter, t_buff[2], Fill),
								new Rectangle(0, 0, t_buff[2], Fill), GraphicsUnit.Pixel);

							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniRight);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[0], t_buff[2] + counter, t_buff[2], Fill),
								new Rectangle(0, 0, t_buff[2], Fill), GraphicsUnit.Pixel);
						}
						//Top and Bottom
						for (int counter = 0; counter < Limits[1]; counter += Limits[2])
						{
							Fill = Limits[2];
							if ((Limits[1] - counter) < Limits[2])
							{
								Fill = Limits[1] - counter;
							}
							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTop);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[1] + counter, 0, Fill, t_buff[2]),
								new Rectangle(0, 0, Fill, t_buff[2]), GraphicsUnit.Pixel);

							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBottom);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[1] + counter, t_buff[3], Fill, t_buff[2]),
								new Rectangle(0, 0, Fill, t_buff[2]), GraphicsUnit.Pixel);
						}
						//block and bar
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(33, 24, 24)))
							g.FillRectangle(brush, PreLoader.Key(9, 0, new int[] { 1, 1, 3 }));
						// Draws the bar with 0 cards at position 0, which is its empty state;
						// DrawProgress draws it later with real values.
						_Draw.DrawScrollBar(g, PreLoader.Key(9, new int[] { -1, -3 }), 0, 0, false);
						break;
					}
				case 2://current selection
					{
						int moveForBlock = 0;

                        t_buff = PreLoader.Key(9, new int[] { 1, 2, 0 });
						// Location 0, 1 or 2 picks one of three vertical offsets from the layout.
						// Any other value leaves the offset 0, so the block is drawn at the first
						// offset's origin.
						switch (Location)
						{
							case 0:
								{
									moveForBlock = t_buff[0];
									break;
								}
							case 1:
								{
									moveForBlock = t_buff[1];
									break;
								}
							case 2:
								{
									moveForBlock = t_buff[2];
									break;
								}
						}
                        t_buff = PreLoader.Key(9, new int[] { 1, 2, 1 });
						//corner tl
						block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTLCorner);
						g.DrawImage(block.ImageData, new Rectangle(0, moveForBlock, t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
						//corner bl
						block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBLCorner);
						g.DrawImage(block.ImageData, new Rectangle(0, moveForBlock + t_buff[2], t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
						//corner tR
						block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTRCorner);
						g.DrawImage(block.ImageData, new Rectangle(t_buff[3], moveForBlock, t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
						//corner bR
						block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBRCorner);
						g.DrawImage(block.ImageData, new Rectangle(t_buff[3], moveForBlock + t_buff[2], t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);

                        Limits = PreLoader.Key(9, new int[] { 1, 2, 2 });
                        t_buff = PreLoader.Key(9, new int[] { 1, 2, 3 });
						//top and bottom
						for (int counter = 0; counter < Limits[0]; counter += Limits[2])
						{
							Fill = Limits[2];
							if ((Limits[0] - counter) < Limits[2])
							{
								Fill = Limits[0] - counter;
							}
							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTop);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[0] + counter, moveForBlock, Fill, t_buff[1]), new Rectangle(0, 0, Fill, t_buff[1]), GraphicsUnit.Pixel);

							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBottom);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[0] + counter, moveForBlock + t_buff[2], Fill, t_buff[1]), new Rectangle(0, 0, Fill, t_buff[1]), GraphicsUnit.Pixel);
						}
						//sides
						for (int counter = 0; counter < Limits[1]; counter += Limits[2])
						{
							Fill = Limits[2];
							if ((Limits[1] - counter) < Limits[2])
							{
								Fill = Limits[1] - counter;
							}
							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniLeft);
							g.DrawImage(block.ImageData, new Rectangle(0, moveForBlock + (t_buff[1] + counter), t_buff[1], Fill),
								new Rectangle(0, 0, t_buff[1], Fill), GraphicsUnit.Pixel);

							block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniRight);
							g.DrawImage(block.ImageData, new Rectangle(t_buff[3], moveForBlock + (t_buff[1] + counter), t_buff[1], Fill),
								new Rectangle(0, 0, t_buff[1], Fill), GraphicsUnit.Pixel);
						}
						//block
                        t_buff = PreLoader.Key(9, new int[] { 1, 2, 4 });
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(33, 24, 24)))
							g.FillRectangle(brush, new Rectangle(t_buff[0], moveForBlock + t_buff[1],
								 t_buff[2], t_buff[3]));

                        // The offset is passed to Key as a fourth element, so the label positions
                        // follow the chosen block.
                        _Draw.Text(g, "Power:", PreLoader.Key(9, new int[] { 1, 2, 5, moveForBlock }));
						
						_Draw.Text(g, "Phys. Def:", PreLoader.Key(9, new int[] { 1, 2, 6, moveForBlock }));

						_Draw.Text(g, "Mag. Def:", PreLoader.Key(9, new int[] { 1, 2, 7, moveForBlock }));
						break;
					}
			}
		}
		//Add or Remove buttons
		public void AddButton(Graphics g, int location, bool add)
		{
			// Same slot choice as in DrawSelection: location 0 to 2 picks an offset from the
			// layout, and any other value leaves it 0.
			int moveForBlock = 0;

            t_buff = PreLoader.Key(9, new int[] { 1, 3, 0 });
			switch (location)
			{
				case 0:
					{
						moveForBlock = t_buff[0];
						break;
					}
				case 1:
					{
						moveForBlock = t_buff[1];
						break;
					}
				case 2:
					{
						moveForBlock = t_buff[2];
						break;
					}
			}
            t_buff = PreLoader.Key(9, new int[] { 1, 3, 1 });

            int[] corners = PreLoader.Key(9, new int[] { 1, 3, 2 });

			//corner tl
			RImage block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTLCorner);
			g.DrawImage(block.ImageData, new Rectangle(corners[0], moveForBlock, t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
			//corner tr
			block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniTRCorner);
			g.DrawImage(block.ImageData, new Rectangle(corners[1], moveForBlock, t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
			//corner bl
			block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBLCorner);
			g.DrawImage(block.ImageData, new Rectangle(corners[0], moveForBlock + t_buff[2], t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
			//corner br
			block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniBRCorner);
			g.DrawImage(block.ImageData, new Rectangle(corners[1], moveForBlock + t_buff[2], t_buff[0], t_buff[1]), 0, 0, t_buff[0], t_buff[1], GraphicsUnit.Pixel, ia);
			//fill
			r_buff = PreLoader.Key(9, 0, new int[] { 1, 3, 3 });
            // The fill rectangle comes from the layout unshifted and is moved down by the slot
            // offset here.
            r_buff.Y += moveForBlock;
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(33, 24, 24)))
				g.FillRectangle(brush, r_buff);

			int[] sides = PreLoader.Key(9, new int[] { 1, 3, 4 });
			block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniLeft);
			g.DrawImage(block.ImageData, sides[0], moveForBlock + sides[2]);
			
			block = PreLoader.GetSelectionItem(Constants.CardSelectionItems.miniRight);
			g.DrawImage(block.ImageData, sides[1], moveForBlock + sides[2]);

            int[] buttons = PreLoader.Key(9, new int[] { 1, 3, 5 });
			// add true draws the add image at y offset buttons[1]; false draws the subtract image
			// at buttons[2]. Both use x buttons[0].
			if (add)
			{
				RImage add_dot = PreLoader.GetSelectionItem(Constants.CardSelectionItems.add);
				g.DrawImage(add_dot.ImageData, new Rectangle(buttons[0], moveForBlock + buttons[1], add_dot.Width, add_dot.Height), 0, 0, add_dot.Width, add_dot.Height, GraphicsUnit.Pixel, ia);
			}
			else
			{
				RImage subtract_bar = PreLoader.GetSelectionItem(Constants.CardSelectionItems.subtract);
				g.DrawImage(subtract_bar.ImageData, new Rectangle(buttons[0], moveForBlock + buttons[2], subtract_bar.Width, subtract_bar.Height), 0, 0, subtract_bar.Width, subtract_bar.Height, GraphicsUnit.Pixel, ia);
			}
		}
		//Display power physical and magical defencese of the card
		public void DisplayStat(Graphics g, int ly, int power, int phys, int mag)
		{
			int moveForBlock = 0;
            t_buff = PreLoader.Key(9, new int[] { 2, 1, 0 });
			// ly picks the row block in the same way as the location in AddButton, and any other
			// value leaves the offset 0.
			switch (ly)
			{
				case 0:
					{
						moveForBlock = t_buff[0];
						break;
					}
				case 1:
					{
						moveForBlock = t_buff[1];
						break;
					}
				case 2:
					{
						moveForBlock = t_buff[2];
						break;
					}
			}
            t_buff = PreLoader.Key(9, new int[] { 2, 1, 1 });
            // Each stat is shown as value/next threshold; power 120 appears as "120/190". The
            // three lines are at offsets 0, t_buff[2] and t_buff[3] from the block.
            string buffa = power.ToString() + "/" + xpCap(power).ToString();
			_Draw.xp_B(g, buffa, t_buff[0], moveForBlock);

            buffa = phys.ToString() + "/" + xpCap(phys).ToString();
			_Draw.xp_B(g, buffa, t_buff[0], moveForBlock + t_buff[2]);

            buffa = mag.ToString() + "/" + xpCap(mag).ToString();
			_Draw.xp_B(g, buffa, t_buff[0], moveForBlock + t_buff[3]);
	
		}
		#endregion
		#region private xp function(PWA)

		/// <summary>
		/// Returns the first threshold above xp. Values below 50 give 50, 50 to 189 give 190, 2060
		/// gives 3600 because a boundary belongs to the higher band, and anything from 78650 up
		/// gives 99200.
		/// </summary>
		internal static int xpCap(int xp)
		{
			if (xp < 50)
			{
				return 50;
			}
			if (xp >= 50 && xp < 190)
			{
				return 190;
			}
			if (xp >= 190 && xp < 500)
			{
				return 500;
			}
			if (xp >= 500 && xp < 1080)
			{
				return 1080;
			}
			if (xp >= 1080 && xp < 2060)
			{
				return 2060;
			}
			if (xp >= 2060 && xp < 3600)
			{
				return 3600;
			}
			if (xp >= 3600 && xp < 5860)
			{
				return 5860;
			}
			if (xp >= 5860 && xp < 9030)
			{
				return 9030;
			}
			if (xp >= 9030 && xp < 13330)
			{
				return 13330;
			}
			if (xp >= 13330 && xp < 19030)
			{
				return 19030;
			}
			if (xp >= 19030 && xp < 26400)
			{
				return 26400;
			}
			if (xp >= 26400 && xp < 35700)
			{
				return 35700;
			}
			if (xp >= 35700 && xp < 47300)
			{
				return 47300;
			}
			if (xp >= 47300 && xp < 61500)
			{
				return 61500;
			}
			if (xp >= 61500 && xp < 78650)
			{
				return 78650;
			}
			if (xp >= 78650)
			{
				return 99200;
			}
			return 0;
		}

		#endregion
		#region Highlight Grid
		//re draw selected to yellow
		public int[] Highlight(int card)
		{
            // Computes the pixel position of a grid cell and draws nothing. t_buff holds the
            // origin x, origin y and the step between cells, used for both axes.
            t_buff = PreLoader.Key(9, new int[] { -1, 5 });
            int x = t_buff[0];
            int y = t_buff[1];

			// The tens digit gives the column. Cards 0 to 9 match no range here, so they stay in
			// column 0.
			if (card >= 10 && card <= 19)
				x += t_buff[2];
			if (card >= 20 && card <= 29)
				x += t_buff[2] * 2;
			if (card >= 30 && card <= 39)
				x += t_buff[2] * 3;
			if (card >= 40 && card <= 49)
				x += t_buff[2] * 4;
			if (card >= 50 && card <= 59)
				x += t_buff[2] * 5;
			if (card >= 60 && card <= 69)
				x += t_buff[2] * 6;
			if (card >= 70 && card <= 79)
				x += t_buff[2] * 7;
			if (card >= 80 && card <= 89)
				x += t_buff[2] * 8;
			if (card >= 90 && card <= 99)
				x += t_buff[2] * 9;

            // The units digit gives the row: for card 37 the second character is "7", so y moves 7
            // steps and x moves 3 steps, matching GridTiles.
            int spot = card;
            if (card > 9)
                spot = int.Parse(card.ToString().Substring(1, 1));
			y += t_buff[2] * spot;
            return new int[] { x, y };
		}
		#endregion

		/// <summary>
		/// Turns a pixel point into a grid index, the reverse of Highlight, and returns -200 for a
		/// point that hits no cell.
		/// </summary>
		public int GridIndex(int gridX, int gridY)
		{
            // t_buff holds the origin x, origin y, the step between cells and the cell size.
            t_buff = PreLoader.Key(9, new int[] { -1, 6 });
            int x = t_buff[0];
            int y = t_buff[1];

			int index = -200;
			bool found = false;

			// Quick rejection outside the 10-step square. For example, with origin (100, 50), step
			// 20 and cell 18, the point (165, 97) passes and the loop finds column 3 (160 to 178)
			// and row 2 (90 to 108), giving 32.
			if (gridX < x || gridX > x + t_buff[2] * 10)
				return index;
			if (gridY < y || gridY > y + t_buff[2] * 10)
				return index;
			// Column and row are found by stepping the origin t_buff[2] at a time and testing
			// against a cell width of t_buff[3]. The index is column * 10 + row, the same layout
			// as GridPaint. A point in a gap between cells leaves found false, and then -200 is
			// returned as for a point outside the grid.
			for (int in_x = 0; in_x < 10; in_x++)
			{
				if (gridX >= x && gridX <= x + t_buff[3] && !found)
				{
					index = in_x * 10;
					for (int in_y = 0; in_y < 10; in_y++)
					{
						if (gridY >= y && gridY <= y + t_buff[3])
						{
							index += in_y;
							found = true;
							in_y = 10;
						}
						y += t_buff[2];
					}
				}
				x += t_buff[2];
			}
			return found ? index : -200;
		}
	}
}
