/*
 * Runs the timed board animations of a duel: flashing cards whose owner changes after a flip, a
 * battle or a combo; blinking the cards a user may duel; and sliding a dropped card to its resting
 * spot. Each tick composes an 84x102 card area in mcard_bitmap, lays it onto offScreenBitmap and
 * copies only the changed rectangle to the screen. When a card lands on the grid, snap_Tick calls
 * After_Action, which asks _Duel whether the placement flips neighbours or starts a duel. Flips
 * start the flash timer, and duels go through duel_Action, which rolls the numbers and starts
 * duel_actionT. Control passes on only by switching timers: flash stops, then Turn_Timer or
 * duel_actionT starts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;

using Microsoft.WindowsCE.Forms;


namespace Tetra_Master
{
	public partial class Duel : System.Windows.Forms.Form
	{
		/// <summary>
		/// Draws one frame of the current flash animation, chosen by flash_type and advanced by
		/// flash_stepper; it is called once per flash tick while no duel target is being picked.
		/// </summary>
		private void CardFlash()
		{
			int x;
			int y;
			bool finished_flash = false;
			// Type 4 blinks arrows and then hands over to type 3. Type 3 hands over to type 1 when
			// flip_cards still holds entries. Types 1 and 2 end the animation themselves.
			switch(flash_type)
			{
				case 1: //Normal card phase
					int num_f_cards = 0;
					int[] f_cards = new int[8];
					// Packs the indices of the used flip_cards rows into the front of f_cards, so
					// rows 1 and 4 in use give f_cards = {1,4,-1,...} and num_f_cards = 2.
					for(int f = 0; f < 8; f++)
					{
						f_cards[f] = -1;
						if(flip_cards[f,0] != -1)
						{
							f_cards[num_f_cards] = f;
							num_f_cards += 1;
						}
					}
					for(int c = 0; c < num_f_cards; c++)
					{
						// Column 0 holds a 0-15 grid index on a 4-wide board: index 9 gives row 2,
						// column 1, which grid_x and grid_y turn into pixel positions.
						y = flip_cards[f_cards[c],0]/4;
						x = flip_cards[f_cards[c],0] - (y*4);
						x = grid_x[x];
						y = grid_y[y];
						// The owner change happens on exactly one frame, so each card is toggled
						// once: an owner of 0 becomes 1, and any other value becomes 0.
						if(flash_stepper == 7)
						{
							Settings.BattleCard CF_Card = new Settings.BattleCard();
							int ownercolor = -1;
							// Column 1 picks the array (0 means Y_Cards, otherwise E_Cards) and
							// column 2 the slot; the changed card is written back into that slot.
							if(flip_cards[f_cards[c],1] == 0)
							{
								CF_Card = Y_Cards[flip_cards[f_cards[c],2]];
								if(CF_Card.Ownership == 0)
								{
									CF_Card.Ownership = 1;
									ownercolor = 1;
								}
								else
								{
									CF_Card.Ownership = 0;
									ownercolor = 0;
								}
								Y_Cards[flip_cards[f_cards[c],2]] = CF_Card;
							}
							else
							{
								CF_Card = E_Cards[flip_cards[f_cards[c],2]];
								if(CF_Card.Ownership == 0)
								{
									CF_Card.Ownership = 1;
									ownercolor = 1;
								}
								else
								{
									CF_Card.Ownership = 0;
									ownercolor = 0;
								}
								E_Cards[flip_cards[f_cards[c],2]] = CF_Card;
							}
							// Redraws the card on card_layer in its new owner colour, so the
							// frames copied from card_bitmap afterwards show the new side.
							_Card.DrawCard(card_layer,x,y,ownercolor,CF_Card.CardFace,CF_Card.Stats,CF_Card.Arrows);
						}
						mcard_graphics.Clear(this.BackColor);
						mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
						// finished_flash keeps only the result for the last card in the loop, and
						// every card shares the same stepper.
						finished_flash = _Duel.Flash_Image(mcard_graphics,mcard_bitmap,true,flash_stepper);
						offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
					}
					// The score is updated on the same frame as the owner change, so the count
					// matches the redrawn colours.
					if(flash_stepper == 7)
					{
						UpdateScore();
					}
					if(finished_flash)
					{
						flash.Enabled = false;
						enable_switchTurns = true;
					}
					flash_stepper += 1;
					// One copy of the whole board rectangle covers every flipped card at once.
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(224,33,342,414),new Rectangle(224,33,342,414),GraphicsUnit.Pixel);
					break;
				case 2: //Normal Battle.
					// Only the single card at Battle_Results[1,0] changes here; column 1 equal to
					// 1 means E_Cards, the reverse of the flip_cards convention above.
					y = Battle_Results[1,0]/4;
					x = Battle_Results[1,0] - (y*4);
					x = grid_x[x];
					y = grid_y[y];
					// The card is drawn with the colour of the owner it is about to get, then
					// Ownership is toggled the same way as in the flip phase.
					if(flash_stepper == 6)
					{
						if(Battle_Results[1,1] == 1)
						{
							Settings.BattleCard B_Card = E_Cards[Battle_Results[1,2]];
							if(B_Card.Ownership == 0)
							{
								_Card.DrawCard(card_layer,x,y,1,B_Card.CardFace,B_Card.Stats,B_Card.Arrows);
								B_Card.Ownership = 1;
							}
							else
							{
								_Card.DrawCard(card_layer,x,y,0,B_Card.CardFace,B_Card.Stats,B_Card.Arrows);
								B_Card.Ownership = 0;
							}
							E_Cards[Battle_Results[1,2]] = B_Card;
						}
						else
						{
							Settings.BattleCard B_Card = Y_Cards[Battle_Results[1,2]];
							if(B_Card.Ownership == 0)
							{
								_Card.DrawCard(card_layer,x,y,1,B_Card.CardFace,B_Card.Stats,B_Card.Arrows);
								B_Card.Ownership = 1;
							}
							else
							{
								_Card.DrawCard(card_layer,x,y,0,B_Card.CardFace,B_Card.Stats,B_Card.Arrows);
								B_Card.Ownership = 0;
							}
							Y_Cards[Battle_Results[1,2]] = B_Card;
						}
					}
					mcard_graphics.Clear(this.BackColor);
					mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
					finished_flash = _Duel.Flash_Image(mcard_graphics,mcard_bitmap,false,flash_stepper);
					// If the flipped card is the defender picked in duel_chosen, it shows the
					// defender's final HP (row 1 of hp_drop); otherwise it shows the attacker's.
					if(Battle_Results[1,0] == duel_chosen)
					{
						_Duel.Duel_HP(mcard_graphics,hp_drop[1,9]);
					}
					else
					{
						_Duel.Duel_HP(mcard_graphics,hp_drop[0,9]);
					}
					if(flash_stepper == 6)
					{
						UpdateScore();
					}
					// Ending the battle flash starts duel_actionT instead of the turn timer, so
					// the duel sequence continues.
					if(finished_flash)
					{
						flash.Enabled = false;
						duel_actionT.Enabled = true;
					}
					flash_stepper += 1;
					offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(x,y,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
					break;
				case 3: //Combo Card Phase
					int num_c_cards = 0;
					// From frame 6 on, the board area is rebuilt from the background and card
					// layers, which wipes the previous frame's overlays and the combo logo.
					if(flash_stepper > 5)
					{
						offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(192,33,388,414),new Rectangle(192,33,388,414),GraphicsUnit.Pixel);
						offScreenGraphics.DrawImage(card_bitmap, new Rectangle(192,33,388,414),192,33,388,414,GraphicsUnit.Pixel,ia);
					}
					// combo_cards has 7 rows; column 0 is a grid index or -1, columns 1 and 2
					// select the array and slot, and column 3 is passed to Flash_Image.
					for(int c = 0; c < 7; c++)
					{
						if(combo_cards[c,0] != -1)
						{
							num_c_cards += 1;
							y = combo_cards[c,0]/4;
							x = combo_cards[c,0] - (y*4);
							x = grid_x[x];
							y = grid_y[y];
							if(flash_stepper == 5)
							{
								Settings.BattleCard CF_Card = new Settings.BattleCard();
								int ownercolor = -1;
								if(combo_cards[c,1] == 0)
								{
									CF_Card = Y_Cards[combo_cards[c,2]];
									if(CF_Card.Ownership == 0)
									{
										CF_Card.Ownership = 1;
										ownercolor = 1;
									}
									else
									{
										CF_Card.Ownership = 0;
										ownercolor = 0;
									}
									Y_Cards[combo_cards[c,2]] = CF_Card;
								}
								else
								{
									CF_Card = E_Cards[combo_cards[c,2]];
									if (CF_Card.Ownership == 0)
									{
										CF_Card.Ownership = 1;
										ownercolor = 1;
									}
									else
									{
										CF_Card.Ownership = 0;
										ownercolor = 0;
									}
									E_Cards[combo_cards[c,2]] = CF_Card;
								}
								_Card.DrawCard(card_layer,x,y,ownercolor,CF_Card.CardFace,CF_Card.Stats,CF_Card.Arrows);
							}
							mcard_graphics.Clear(this.BackColor);
							mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
							finished_flash = _Duel.Flash_Image(mcard_graphics,mcard_bitmap,flash_stepper,combo_cards[c,3]);
							offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
						}
					}
					// show_combo_logo is only turned off by the arrow phase, so once set here it
					// stays set for the rest of this combo phase.
					if(flash_stepper == 5 && num_c_cards >= 1)
					{
						show_combo_logo = true;
					}
					// The logo count is num_c_cards + 1, so two combo cards display 3.
					if(show_combo_logo)
					{
						y = Battle_Results[1,0]/4;
						x = Battle_Results[1,0] - (y*4);
						x = grid_x[x];
						y = grid_y[y];
						_Duel.Show_Combo(offScreenGraphics,x,y,(num_c_cards+1));
					}
					else
					{
						// Without the logo, the battle card is redrawn with its final HP so that
						// the HP stays visible over the restored board.
						y = Battle_Results[1,0]/4;
						x = Battle_Results[1,0] - (y*4);
						x = grid_x[x];
						y = grid_y[y];
						mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
						if(Battle_Results[1,0] == duel_chosen)
						{
							_Duel.Duel_HP(mcard_graphics,hp_drop[1,9]);
						}
						else
						{
							_Duel.Duel_HP(mcard_graphics,hp_drop[0,9]);
						}
						offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),new Rectangle(0,0,84,102),GraphicsUnit.Pixel);
					}
					if(flash_stepper == 5)
					{
						UpdateScore();
					}
					if(finished_flash)
					{
						offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(192,33,388,414),new Rectangle(192,33,388,414),GraphicsUnit.Pixel);
						offScreenGraphics.DrawImage(card_bitmap, new Rectangle(192,33,388,414),192,33,388,414,GraphicsUnit.Pixel,ia);
						// After the combo flash, a non-empty first row of flip_cards restarts the
						// animation as a normal flip from step 0.
						if(flip_cards[0,0] != -1)
						{
							flash_stepper = 0;
							flash_type = 1;
						}
						else
						{
							flash.Enabled = false;
							enable_switchTurns = true;
						}
					}
					else
					{
						// The stepper is not advanced on the finishing frame, so a switch to type
						// 1 starts cleanly at 0.
						flash_stepper += 1;
					}
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(192,33,388,414),new Rectangle(192,33,388,414),GraphicsUnit.Pixel);
					break;
				case 4:
					y = Battle_Results[1,0]/4;
					x = Battle_Results[1,0] - (y*4);
					x = grid_x[x];
					y = grid_y[y];
					// Even steps 0, 2, 4 and 6 darken the arrows and odd steps restore the card,
					// giving four dark blinks over seven frames.
					if(flash_stepper == 0 || flash_stepper == 2 || flash_stepper == 4 || flash_stepper == 6)
					{
						shade_arrows = true;
					}
					else
					{
						shade_arrows = false;
					}
					if(shade_arrows)
					{
						for(int c = 0; c < 7; c++)
						{
							if(combo_cards[c,0] != -1)
							{
								Rectangle arr_o = new Rectangle();
								Rectangle arr_i = new Rectangle();
								// Column 4 picks one of eight arrow spots around the battle card,
								// clockwise from top-left (0) to left (7); each has an outer and
								// an inner rectangle.
								switch(combo_cards[c,4])
								{
									case 0:
										arr_o = new Rectangle(x+4,y+4,8,6);
										arr_i = new Rectangle(x+4,y+10,4,2);
										break;
									case 1:
										arr_o = new Rectangle(x+36,y+4,12,4);
										arr_i = new Rectangle(x+40,y+2,4,2);
										break;
									case 2:
										arr_o = new Rectangle(x+72,y+4,8,6);
										arr_i = new Rectangle(x+76,y+10,4,2);
										break;
									case 3:
										arr_o = new Rectangle(x+76,y+45,4,12);
										arr_i = new Rectangle(x+80,y+49,2,4);
										break;
									case 4:
										arr_o = new Rectangle(x+72,y+92,8,6);
										arr_i = new Rectangle(x+76,y+90,4,2);
										break;
									case 5:
										arr_o = new Rectangle(x+36,y+94,12,4);
										arr_i = new Rectangle(x+40,y+98,4,2);
										break;
									case 6:
										arr_o = new Rectangle(x+4,y+90,6,8);
										arr_i = new Rectangle(x+10,y+94,2,4);
										break;
									case 7:
										arr_o = new Rectangle(x+4,y+45,4,12);
										arr_i = new Rectangle(x+2,y+49,2,4);
										break;
								}
								SolidBrush shady = new SolidBrush(Color.FromArgb(24,16,16));
								offScreenGraphics.FillRectangle(shady,arr_o);
								offScreenGraphics.FillRectangle(shady,arr_i);
								shady.Dispose();
							}
						}
					}
					else
					{
						// Repaints the battle card from card_bitmap, which restores the arrows
						// darkened on the previous step.
						offScreenGraphics.DrawImage(card_bitmap,new Rectangle(x,y,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
					}
					// The HP value is redrawn on top of the composed card each frame, so the
					// shading never covers it.
					mcard_graphics.DrawImage(offScreenBitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
					if(Battle_Results[1,0] == duel_chosen)
					{
						_Duel.Duel_HP(mcard_graphics,hp_drop[1,9]);
					}
					else
					{
						_Duel.Duel_HP(mcard_graphics,hp_drop[0,9]);
					}
					offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),new Rectangle(0,0,84,102),GraphicsUnit.Pixel);
					flash_stepper += 1;
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(x,y,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
					// After steps 0-6, control passes to the combo flash (type 3) from step 0 with
					// the logo cleared.
					if(flash_stepper == 7)
					{
						show_combo_logo = false;
						flash_type = 3;
						flash_stepper = 0;
					}
					break;
			}
			// The flag is cleared right away, so Turn_Timer is switched on only once per finished
			// animation.
			if(enable_switchTurns)
			{
				enable_switchTurns = false;
				Turn_Timer.Enabled = true;
			}
		}

		/// <summary>
		/// Handles the flash timer; while the user picks a duel target, it blinks those targets
		/// instead of running CardFlash.
		/// </summary>
		private void flash_Tick(object sender, System.EventArgs e)
		{
			if(Select_DuelCard)
			{
					int x;
					int y;
					
					// For each of the duelable_cards targets, finds the c-th used row of
					// Select_DCards by counting used rows; setting f to 8 ends the search early.
					for(int c = 0; c < duelable_cards; c++)
					{
						int check = 0;
						int num = 0;
						for(int f = 0; f < 8; f++)
						{
							if(Select_DCards[f,0] != -1)
							{
								if(check == c)
								{
									num = f;
									f = 8;
								}
								else
								{
									check++;
								}
							}
						}
						y = Select_DCards[num,0]/4;
						x = Select_DCards[num,0] - (y*4);
						x = grid_x[x];
						y = grid_y[y];
						// ShowSelect alternates each tick, so targets switch between the flashed
						// image and the plain card.
						if(ShowSelect)
						{
							mcard_graphics.Clear(this.BackColor);
							mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
							_Duel.Flash_DuelCard(mcard_graphics,mcard_bitmap);
						}
						else
						{
							mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
						}
						offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle(x,y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
					}
					// Every other occupied cell except the attacking card that is not a target and
					// whose type letter is not "g" is shaded, so only the targets stand out.
					for(int c = 0; c < 16; c++)
					{
						if(grid_objects[c] != null)
						{
							if(c != dueling_card)
							{
								int check = int.Parse(grid_objects[c].Substring(2,1));
								bool OK_to_shade = false;
								// The loop runs Length/4 times and matches column 0 of each row
								// against the cell index.
								for(int f = 0; f < Select_DCards.Length/4; f++)
								{
									if(c == Select_DCards[f,0])
									{
										OK_to_shade = true;
									}
								}
								if(!OK_to_shade)
								{
									if(grid_objects[c].Substring(0,1) != "g")
									{
										y = c/4;
										x = c - (y*4);
										x = grid_x[x];
										y = grid_y[y];
										mcard_graphics.DrawImage(card_bitmap,new Rectangle(0,0,84,102),new Rectangle(x,y,84,102),GraphicsUnit.Pixel);
										_Duel.Shade_card(offScreenGraphics,mcard_bitmap,x,y);
									}
								}
							}
						}
					}
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(224,33,342,414),new Rectangle(224,33,342,414),GraphicsUnit.Pixel);
					// Blocks the form's thread for 200 ms on each tick, which sets the blink pace
					// on top of the timer interval.
					Thread.Sleep(200);
					if(ShowSelect)
					{
						ShowSelect = false;
					}
					else
					{
						ShowSelect = true;
					}
			}
			else
			{
				CardFlash();
			}
		}


		/// <summary>
		/// Moves the dropped card (c_x, c_y) a step per tick toward its snap point, then hands off
		/// when it arrives.
		/// </summary>
		private void snap_Tick(object sender, System.EventArgs e)
		{
			int old_x = (int)c_x;
			int old_y = (int)c_y;
			// snap_x of -1 means no target is set yet. A card placed on the grid aims at its cell;
			// otherwise the first two values from PreLoader.Key give the target.
			if(snap_x == -1)
			{
				if(card_added)
				{
					snap_x = grid_x[grid_place[0]];
					snap_y = grid_y[grid_place[1]];
				}
				else
				{
					t_buffer = PreLoader.Key(10, new int[] { -1, 3, 0, card_number });
					snap_x = t_buffer[0];
					snap_y = t_buffer[1];
				}
				snap_speed[0] = -1;
				snap_speed[1] = -1;
			}
			// Per-axis speeds are worked out once per snap: the longer axis moves 10 px per tick
			// and the shorter one is scaled so both arrive together.
			if(snap_speed[0] == -1)
			{
				int snap_value = 10;
				int dist_x = snap_x - (int)c_x;
				int dist_y = snap_y - (int)c_y;
				if(dist_x < 0) dist_x = dist_x * -1;
				if(dist_y < 0) dist_y = dist_y * -1;
				// Example: dist_x 95 and dist_y 40 give 95/10 = 9 steps, so the y speed is 40/9 ≈
				// 4.44. If the longer distance is 10 or less, the shorter axis moves 1 px. Equal
				// distances take the y branch.
				if(dist_x > dist_y)
				{
					snap_speed[0] = snap_value;
					if(dist_x > snap_value)
					{
						int many_times = dist_x / snap_value;
						snap_speed[1] = (double)dist_y / many_times;
					}
					else
					{
						snap_speed[1] = 1;
					}
				}
				else
				{
					snap_speed[1] = snap_value;
					if(dist_y > snap_value)
					{
						int many_times = dist_y / snap_value;
						snap_speed[0] = (double)dist_x / many_times;
					}
					else
					{
						snap_speed[0] = 1;
					}
				}
			}
			// go_left is true whenever c_x is at or below snap_x, which is a move toward larger x,
			// despite the name.
			bool go_left = true;
			if(c_x > snap_x)
			{
				go_left = false;
			}
			bool go_down = true;
			if(c_y > snap_y)
			{
				go_down = false;
			}
			if(go_left)
			{
				// A step that would pass the target is replaced by the exact remaining distance,
				// so the card stops on snap_x and the equality test below can succeed.
				if((c_x + snap_speed[0]) <= snap_x)
				{
					c_x += snap_speed[0];
				}
				else
				{
					double m = snap_x - c_x;
					c_x += m;
				}
			}
			else
			{
				if((c_x - snap_speed[0]) >= snap_x)
				{
					c_x -= snap_speed[0];
				}
				else
				{
					double m = c_x - snap_x;
					c_x -= m;
				}
			}
			if(go_down)
			{
				if((c_y + snap_speed[1]) <= snap_y)
				{
					c_y += snap_speed[1];
				}
				else
				{
					double m = snap_y - c_y;
					c_y += m;
				}
			}
			else
			{
				if((c_y - snap_speed[1]) >= snap_y)
				{
					c_y -= snap_speed[1];
				}
				else
				{
					double m = c_y - snap_y;
					c_y -= m;
				}
			}
			// On arrival the timer stops and the card is stamped into card_layer; only a grid
			// placement goes on to scoring and After_Action, while any other drop just clears
			// snapping.
			if((int)c_x == snap_x && (int)c_y == snap_y)
			{
				snap.Enabled = false;
				if(card_added)
				{
					card_layer.DrawImage(mcard_bitmap,new Rectangle((int)c_x,(int)c_y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
					offScreenGraphics.DrawImage(card_bitmap,new Rectangle((int)c_x,(int)c_y,84,102),new Rectangle((int)c_x,(int)c_y,84,102),GraphicsUnit.Pixel);
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle((int)c_x,(int)c_y,84,102),new Rectangle((int)c_x,(int)c_y,84,102),GraphicsUnit.Pixel);
					UpdateScore();
					After_Action();
				}
				else
				{
					card_layer.DrawImage(mcard_bitmap,new Rectangle((int)c_x,(int)c_y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
					offScreenGraphics.DrawImage(card_bitmap,new Rectangle((int)c_x,(int)c_y,84,102),new Rectangle((int)c_x,(int)c_y,84,102),GraphicsUnit.Pixel);
					onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle((int)c_x,(int)c_y,84,102),new Rectangle((int)c_x,(int)c_y,84,102),GraphicsUnit.Pixel);
					snapping = false;
				}
			}
			// Each tick erases the card's old rectangle from the background and card layers, draws
			// the card at its new position, and copies the old rectangle to the screen.
			offScreenGraphics.DrawImage(BackgroundBitmap,new Rectangle(old_x,old_y,84,102),new Rectangle(old_x,old_y,84,102),GraphicsUnit.Pixel);
			offScreenGraphics.DrawImage(card_bitmap,new Rectangle(old_x,old_y,84,102),old_x,old_y,84,102,GraphicsUnit.Pixel,ia);
			offScreenGraphics.DrawImage(mcard_bitmap,new Rectangle((int)c_x,(int)c_y,84,102),0,0,84,102,GraphicsUnit.Pixel,ia);
			onScreenGraphics.DrawImage(offScreenBitmap,new Rectangle(old_x,old_y,84,102),new Rectangle(old_x,old_y,84,102),GraphicsUnit.Pixel);
		}

		/// <summary>
		/// After a placement, asks _Duel what the card at dueling_card triggers and starts the
		/// matching animation, duel, or next turn.
		/// </summary>
		private void After_Action()
		{
			if(_Duel.Area_Action(dueling_card,grid_objects))
			{
				int[][,] Post_Action = _Duel.Flip_or_Duel(dueling_card,grid_objects,Y_Cards,E_Cards);
				// Post_Action[0][0,0] gives the outcome (0: nothing, 1: flips, 2: duel choices),
				// and Post_Action[1] holds the rows for that outcome.
				if(Post_Action[0][0,0] == 0)
				{
					Turn_Timer.Enabled = true;
					return;
				}
				if(Post_Action[0][0,0] == 1)
				{
					flash_type = 1;
					flash_stepper = 0;
					flip_cards = Post_Action[1];
					Settings.BattleCard Temp_Card = new Settings.BattleCard();
					int num_in_dictionary = int.Parse(grid_objects[dueling_card].Substring(2,1));
					if(Users_Turn)
					{
						Temp_Card = Y_Cards[num_in_dictionary];
					}
					else
					{
						Temp_Card = E_Cards[num_in_dictionary];
					}
					// The placed card gains one PowerXP_p per neighbour it flips, so three flips
					// add 3.
					for(int d = 0; d < 8; d++)
					{
						if(flip_cards[d,0] != -1)
						{
							Temp_Card.PowerXP_p += 1;
						}
					}
					if(Users_Turn)
					{
						Y_Cards[num_in_dictionary] = Temp_Card;
					}
					else
					{
						E_Cards[num_in_dictionary] = Temp_Card;
					}
					// flip_cards must be set before flash starts, because CardFlash type 1 reads
					// it on the next tick.
					now_step.Flip(flip_cards);
					flash.Enabled = true;
					return;
				}
				if(Post_Action[0][0,0] == 2)
				{
					d_places = Post_Action[1];
					duelable_cards = 0;
					duel_chosen = -1;
					int last_row = -1;
					for(int d = 0; d < 8; d++)
					{
						if(d_places[d,0] != -1)
						{
							duelable_cards += 1;
							last_row = d;
						}
					}
					// A single possible target is dueled at once without asking; last_row is the
					// only used row.
					if(duelable_cards == 1)
					{
						duel_chosen = d_places[last_row,0];
						duel_Action();
						return;
					}
					// On the user's turn the flash timer switches into selection mode, and a later
					// pick sets duel_chosen.
					if(Users_Turn)
					{
						Select_DuelCard = true;
						duel_chosen = -1;
						Select_DCards = d_places;
						flash.Enabled = true;
						return;
					}
					else
					{
						// The computer packs the target grid indices into poss and draws one
						// uniformly from the first num entries.
						int[] poss = new int[8];
						int num = 0;
						for(int p = 0; p < 8; p++)
						{
							poss[p] = -1;
							if(d_places[p,0] != -1)
							{
								poss[num] = d_places[p,0];
								num += 1;
							}
						}
						while(duel_chosen == -1)
						{
							duel_chosen = poss[rand.Next(0,num)];
						}
						duel_Action();
						return;
					}
				}
			}
			else
			{
				Turn_Timer.Enabled = true;
			}
		}
		/// <summary>
		/// Picks the attacker and defender, rolls the duel until the two HP values differ, and
		/// builds the ten-frame HP countdowns used by the animations.
		/// </summary>
		private void duel_Action()
		{
			User_action = false;
			// Grid object strings carry a type letter at position 0 and a card slot digit at
			// position 2; the defender's letter picks E_Cards ("e", defender_check 1) or Y_Cards
			// ("y").
			int num_in_d = int.Parse(grid_objects[dueling_card].Substring(2,1));
			if(Users_Turn)
			{
				Attacker = Y_Cards[num_in_d];
			}
			else
			{
				Attacker = E_Cards[num_in_d];
			}
			int defender_check = 0;
			num_in_d = int.Parse(grid_objects[duel_chosen].Substring(2,1));
			switch(grid_objects[duel_chosen].Substring(0,1))
			{
				case "e":
					defender_check = 1;
					Defender = E_Cards[num_in_d];
					break;
				case "y":
					Defender = Y_Cards[num_in_d];
					break;
			}
			now_step.Attack(defender_check,num_in_d,Defender.GridPlace);
			att_max = 0;
			att_roll = 0;
			def_max = 0;
			def_roll = 0;
			bool battle_on_point = true;
			int checker = 0;
			while(battle_on_point)
			{
				// Attacker.Stats[1] selects the matchup, and each max is rolled as rand.Next(0,
				// max+1), so the roll lies from 0 to max. Types 0 and 1 use Stats[0] against
				// Stats[2] or Stats[3]; type 2 uses the smaller of those two; type 3 takes the
				// attacker's largest and the defender's smallest of Stats[0], [2] and [3].
				switch(Attacker.Stats[1])
				{
					case 0: // all attack damage.
						att_max = Attacker.Stats[0];
						att_roll = rand.Next(0,att_max+1);
						def_max = Defender.Stats[2];
						def_roll = rand.Next(0,def_max+1);
						break;
					case 1:
						att_max = Attacker.Stats[0];
						att_roll = rand.Next(0,att_max+1);
						def_max = Defender.Stats[3];
						def_roll = rand.Next(0,def_max+1);
						break;
					case 2:
						att_max = Attacker.Stats[0];
						att_roll = rand.Next(0,att_max+1);
						if(Defender.Stats[2] < Defender.Stats[3])
						{
							def_max = Defender.Stats[2];
						}
						else
						{
							def_max = Defender.Stats[3];
						}
						def_roll = rand.Next(0,def_max+1);
						break;
					case 3:
						if(Attacker.Stats[0] > Attacker.Stats[2])
						{
							if(Attacker.Stats[0] > Attacker.Stats[3])
							{
								att_max = Attacker.Stats[0];
							}
							else
							{
								att_max = Attacker.Stats[3];
							}
						}
						else
						{
							if(Attacker.Stats[2] > Attacker.Stats[3])
							{
								att_max = Attacker.Stats[2];
							}
							else
							{
								att_max = Attacker.Stats[3];
							}
						}
						att_roll = rand.Next(0,att_max+1);
						if(Defender.Stats[0] < Defender.Stats[2])
						{
							if(Defender.Stats[0] < Defender.Stats[3])
							{
								def_max = Defender.Stats[0];
							}
							else
							{
								def_max = Defender.Stats[3];
							}
						}
						else
						{
							if(Defender.Stats[2] < Defender.Stats[3])
							{
								def_max = Defender.Stats[2];
							}
							else
							{
								def_max = Defender.Stats[3];
							}
						}
						def_roll = rand.Next(0,def_max+1);
						break;
				}
				//Make sure no weak cards.
				if(att_max < 1)
				{
					// A max below 1 is raised to 1 and rolled with rand.Next(0,1), which always
					// returns 0, so that side keeps 1 HP.
					att_max = 1;
					att_roll = rand.Next(0,att_max);
				}
				if(def_max < 1)
				{
					def_max = 1;
					def_roll = rand.Next(0,def_max);
				}
				Attacker_hp = att_max - att_roll;
				Defender_hp = def_max - def_roll;
				// HP is max minus roll; for example, a max of 5 with a roll of 3 leaves 2.
				if(Attacker_hp != Defender_hp) // Draw spin off test
				{
					battle_on_point = false;
				}
				else
				{
					checker += 1;
					// After three ties the values are forced to attacker 2 and defender 0, so the
					// loop always ends.
					if(checker == 3)
					{
						att_max = 2;
						att_roll = 0;
						def_max = 1;
						def_roll = 1;
						Attacker_hp = att_max - att_roll;
						Defender_hp = def_max - def_roll;
						battle_on_point = false;
					}
				}
			}
			//Make Hp drop Arrays
			// Frame 9 is the last, so it shows max - roll, the HP the winner was picked by.
			for(int h = 0; h < 10; h++)
			{
				// Frame h shows max minus floor(roll*h/9). For max 5 and roll 3 that gives
				// 5,5,5,4,4,4,3,3,3,2. Any 0 before frame 9 is raised to 1, and frame 9 becomes 0
				// when frame 8 reads 1.
				hp_drop[0,h] = att_max - (int)((att_roll/9.0)*h);
				if(hp_drop[0,h] == 0 && h != 9)
				{
					hp_drop[0,h] = 1;
				}
				if(hp_drop[0,8] == 1 && h == 9)
				{
					hp_drop[0,9] = 0;
				}
				hp_drop[1,h] = def_max - (int)((def_roll/9.0)*h);
				if(hp_drop[1,h] == 0 && h != 9)
				{
					hp_drop[1,h] = 1;
				}
				if(hp_drop[1,8] == 1 && h == 9)
				{
					hp_drop[1,9] = 0;
				}
			}
			// CardFlash later reads entry 9 of these rows as the final HP, so they must be filled
			// before duel_actionT starts.
			duel_movement = _Duel.Duel_moving(dueling_card,duel_chosen);
			battle_action = 0;
			duel_actionT.Enabled = true;
		}
	}
}
