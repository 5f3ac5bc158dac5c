/*
 * Shows a full-screen list of save profiles as three visible 124-pixel blocks, and lets the user
 * drag or arrow-scroll the list, double-tap a block to save or load it, or slide a block sideways
 * to remove it. Every frame is composed in an off-screen bitmap from a background bitmap, a
 * wrapping profile strip, a scroll bar bitmap, a three-panel R-block bitmap and a progress layer,
 * then copied to the form. The mouse handlers drive the state field (list, popup, finished,
 * prompt) and set direction flags that the 10 ms SelectionSnap timer reads to glide the list or
 * the slid block to a resting offset. Paint runs Drawback, which reads profiles from IO once and
 * shares them through Main.Profiles; ForLoad picks load or save mode before that.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Tetra_Master.Settings;
using Microsoft.WindowsCE.Forms;
using System.Drawing.Imaging;
using System.Threading;

namespace Tetra_Master {
	/// <summary>
	/// The form keeps all interaction state in fields shared between the three mouse handlers and
	/// the snap timer, so a change to one handler usually needs the matching change in the others.
	/// </summary>
	public class SaveLoad : Form {
		private IContainer components = null;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer BlinkingArrowsTimer;
		private System.Windows.Forms.Timer SelectionSnap;

		private SaveLoaditems _SL = new SaveLoaditems();
		private IO _IO = new IO();
		DrawWindow _Draw = new DrawWindow();

		/// <summary>
		/// Each PreLoader.Key call replaces this array, so an index read after a later call refers
		/// to that later call's values, not the earlier ones.
		/// </summary>
		private int[] t_buff; //This key is mainly used for drawing. The array indexes are as follows: 0 = t_wide, 1 = t_high, 2 = t_x_pos, 3 = T_y_pos, 4 = dif_pos
		private Rectangle r_buff;
		private Bitmap BackgroundBitmap, Profiles_bitmap, Scroll_bitmap, Layer1_bitmap, RBlock_bitmap;
		private Graphics Background, ProfileGs, Scroll, Layer1, RBlock;
		/// <summary>
		/// Equals the form's BackColor set in InitializeComponent, so anything cleared to BackColor
		/// in a layer bitmap is dropped by the color key on ia when drawn.
		/// </summary>
		private Color kTransparentColor = Color.FromArgb(8, 8, 8);
		private ImageAttributes ia = new ImageAttributes();

		//State 0 - Profile display
		//State 1 - Profile display Message Window
		//State 2 - Save/Load finished, Continue button
		//State 3 - Profile display Message Window - Empty block
		//			Profile display confirmation - Overwrite

		private int state = -1;
		/// <summary>
		/// r_Blocks[1] of -1 means no block is open for removal; r_Blocks[2] rests at multiples of
		/// 624, the spacing of the panels in RBlock_bitmap.
		/// </summary>
		private int[] r_Blocks = new int[3]; //Index 0 - used to identify the state of the R block position, where 0 = normal, 1 = moved a little, 2 = moved over. 
											 //Index 1 - where the Block click line is placed.
											 //Index 2 - the x offset of the R block.
		private bool v_snap = true;

		/// <summary>
		/// Holds the touch-down point; in the popup states index 0 instead carries a button code
		/// (-1 or -2) that MouseUp reads to decide what the release does.
		/// </summary>
		private int[] moveInit = new int[2],
					  moveNow = new int[2];
		/// <summary>
		/// Number of block rows held in the profile strip; it starts at 9 and is only ever lowered,
		/// to totalP when fewer rows exist.
		/// </summary>
		private int MX_sb = 9;
		private int org_int;
		/// <summary>
		/// totalP is the number of block rows including trailing empty ones; moved_ammount is the
		/// list's current vertical drag offset in pixels, with one block being 124.
		/// </summary>
		private int totalP, moved_ammount;
		public SaveLoad() {		
			InitializeComponent();

			Rectangle bounds = Screen.PrimaryScreen.Bounds;
			offScreenBitmap = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
			offScreenGraphics = Graphics.FromImage(offScreenBitmap);
			offScreenGraphics.Clear(BackColor);

			// The scroll bar gets its own bitmap so the ball and blinking arrows can be redrawn
			// without touching the profile area.
			t_buff = PreLoader.Key(2, new int[] { 0, 3, 5 }); //Scroll bar.
			Scroll_bitmap = new Bitmap(t_buff[0], t_buff[1]);
			Scroll = Graphics.FromImage(Scroll_bitmap);
			_Draw.Window(Scroll, 0, new int[] { 0, 0, t_buff[0], t_buff[1] }, true);
			//Bounds of this bitma are wide 22 and high 348.

			BackgroundBitmap = new Bitmap(bounds.Width, bounds.Height);
			Background = Graphics.FromImage(BackgroundBitmap);
			Background.Clear(BackColor);

			// Sized to the progress window that SL_Action and SFile draw at (144, 184).
			Layer1_bitmap = new Bitmap(486, 173);
			Layer1 = Graphics.FromImage(Layer1_bitmap);
			Layer1.Clear(BackColor);

			// Holds three 620-wide panels at x 0, 624 and 1248, one per R-block state, so 1248 +
			// 620 gives the 1868 width; MoveBlocks picks a panel by state times 624.
			RBlock_bitmap = new Bitmap(1868, 120);
			RBlock = Graphics.FromImage(RBlock_bitmap);
			_Draw.Window(RBlock, 0, 0, 0, 1868, 120, true);
			
			// This graphics object draws straight onto the form, which lets timers and mouse
			// handlers update the screen outside Paint.
			onScreenGraphics = this.CreateGraphics();

			// Pixels of exactly kTransparentColor become transparent whenever a draw call passes
			// ia.
			ia.SetColorKey(kTransparentColor, kTransparentColor);
			timer1.Enabled = true;
			BlinkingArrowsTimer.Enabled = true;
		} //End SaveLoad();

		private bool For_Loading;
		/// <summary>
		/// Selects load mode when true and save mode when false; Drawback uses it for the header
		/// and SL_Action for the branch taken.
		/// </summary>
		public void ForLoad(bool loading) {
			For_Loading = loading;
		} //End ForLoad();

		/// <summary>
		/// Any rotation away from 270 degrees starts a thread that waits 500 ms and then sets the
		/// orientation back, marshalling the change onto the UI thread when Invoke is required.
		/// </summary>
		private void SaveLoad_Resize(object sender, EventArgs e) {
			if (SystemSettings.ScreenOrientation != Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270) {
				new Thread(delegate() {
					Thread.Sleep(500);
					if (this.InvokeRequired) {
						this.Invoke((MethodInvoker)delegate() {
							SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
						});
					} else {
						SystemSettings.ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation.Angle270;
					}
				}).Start();
			}
		} //End SaveLoad_Resize();

		private void SaveLoad_Paint(object sender, PaintEventArgs e) {
			Drawback();
		} //End SaveLoad_Paint();

		private Graphics offScreenGraphics, onScreenGraphics;
		private Bitmap offScreenBitmap = null;
		private Dictionary<int, Settings.ProfileData> ProfilesD;
		private int message;
		/// <summary>
		/// Rebuilds the whole screen; the profile dictionary is read from disk only while
		/// Main.FirstLoad is set, and later paints reuse Main.Profiles.
		/// </summary>
		private void Drawback() {
			if (Main.FirstLoad) {
				Main.FirstLoad = false;
				_IO.Load();
				ProfilesD = _IO.Profile_list();
				Main.Profiles = ProfilesD;
			} else {
				ProfilesD = Main.Profiles;
			}
			
			_SL.Drawback(Background);
			offScreenGraphics.DrawImage(BackgroundBitmap, 0, 0);

			//Figure out the total profiles
			int profile_h = 0;
			// Profile numbers can have gaps, so the highest number rather than the count decides
			// how many rows to show.
			foreach (KeyValuePair<int, Settings.ProfileData> kvp in ProfilesD) {
				if (kvp.Value.ProfileNumber > profile_h) profile_h = kvp.Value.ProfileNumber;
			}
			// One row past the highest profile is added plus one empty row to save into; for
			// numbers {0, 1, 4} the highest is 4, 4 >= 3, so totalP is 6. An empty dictionary
			// gives 0 >= 0, so totalP is 2, which the floor below raises to 4.
			if (profile_h >= ProfilesD.Count) {
				totalP = profile_h + 2;
			} else {
				totalP = ProfilesD.Count + 2;
			}
			if (totalP < 4) totalP = 4; 
			//in case Main.Profiles is empty

			_SL.DrawBall(Scroll, totalP, choiceint, moved_ammount);
			offScreenGraphics.DrawImage(Scroll_bitmap, new Rectangle(703, 96, 22, 348), new Rectangle(0, 0, 22, 348), GraphicsUnit.Pixel);
			
			//Adjusts MX_sb if there are less than default profiles.
			if (totalP < MX_sb) MX_sb = totalP;

			t_buff = PreLoader.Key(2, new int[] { 3, 0, 0 });
			// The profile strip holds MX_sb block rows plus the extra height from t_buff[3], so
			// every visible row can be copied out without reading past the bitmap. The strip of
			// the last paint is released first.
			if (Profiles_bitmap != null) {
				ProfileGs.Dispose();
				Profiles_bitmap.Dispose();
			}
			Profiles_bitmap = new Bitmap(t_buff[0], (t_buff[1] * MX_sb) + t_buff[3]); //Max of 9 block positions.
			ProfileGs = Graphics.FromImage(Profiles_bitmap);
			ProfileGs.Clear(BackColor);

			// Keeps three rows on screen: with totalP 6 the top row can be at most index 3,
			// showing rows 3, 4 and 5.
			if (choiceint > totalP - 3) choiceint = totalP - 3;
			_SL.AdjustSize(MX_sb);
			_SL.MakeProfiles(ProfileGs, ProfilesD, choiceint);
			DisplayProfiles(0);
			
			//Text header
			if (For_Loading) {
				_Draw.Text(offScreenGraphics, "Load from...", 109, 30, 2, false);
			} else {
				_Draw.Text(offScreenGraphics, "Save to...", 109, 30, 2, false);
			}

			// A repaint always returns to the plain list state, dropping any open popup.
			state = 0;
			onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
		} //End Drawback();

		private void timer1_Tick(object sender, EventArgs e) {
			// Once a second only the 276x26 clock area is restored from the background, redrawn
			// and copied to the screen, leaving the rest of the frame alone.
			offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(287, 22, 276, 26), new Rectangle(287, 22, 276, 26), GraphicsUnit.Pixel);
			_SL.DisplayDateTime(offScreenGraphics);
			onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(287, 22, 276, 26), new Rectangle(287, 22, 276, 26), GraphicsUnit.Pixel);
		} //End timer1_Tick();

		private void BlinkingArrowsTimer_Tick(object sender, EventArgs e) {
			// Redraws the arrows in the scroll bitmap every 700 ms from the current PreviousArrow
			// and MoreArrow flags, then pushes only the scroll bar rectangle to the screen.
			_SL.more_blink(Scroll, PreviousArrow, MoreArrow);
			
			offScreenGraphics.DrawImage(Scroll_bitmap, new Rectangle(703, 96, 22, 348), new Rectangle(0, 0, 22, 348), GraphicsUnit.Pixel);
			onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(703, 96, 22, 348), new Rectangle(703, 96, 22, 348), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Runs every 10 ms while enabled; each tick moves by at most 20 px and clips the last step
		/// so the offset lands exactly on a resting point, then applies the pending choiceint or
		/// R-block state change and stops itself.
		/// </summary>
		private void SelectionSnap_Tick(object sender, EventArgs e) {
			//This is where the profiles and the r block will snap to the predermined position. 
			//First int - The y amount to be moved at the current snap
			int step = 20;

			bool snapping, settled;
			if (v_snap) {
				// A full block dragged up (-124) with more than three rows counts as settled at 0,
				// so the pending add_one can move choiceint instead of the list gliding further.
				if (moved_ammount == -124 && move_up && totalP > 3) moved_ammount = 0;
				
				snapping = true;
				settled = false;
				// Settled means the offset is a whole number of blocks: 0, 124, 248 and so on.
				for (int i = 0; i < totalP; i++) {
					if (moved_ammount == (i * 124)) settled = true;
				}
				if (settled) snapping = false;
				// At the top of the list any leftover offset springs back to 0 even if it is a
				// whole block.
				if (choiceint == 0 && moved_ammount != 0) snapping = true;

				if (snapping) {
					//moved_ammount will be the same position as pullST, but the distance will be calculated normally so that the profiles will go up 
					//and down without losing tha performance.
					if (move_up) {
						// Moving up, a positive offset shrinks toward 0 and a negative one heads
						// toward -124; from -70 the ticks go -90, -110, then a clipped step of 14
						// reaches -124.
						if (moved_ammount > 0) {
							if (moved_ammount < step) step = moved_ammount;
						} else {
							if ((124 + moved_ammount) < step) step = 124 + moved_ammount;
						}
						DisplayProfiles(moved_ammount - step);
					} else {
						//For moving down the position becomes a negitive when the profiles are moved down, so here, it gets put back to positive and 
						//in comparison to the y snap translation number. This is here for 3 reasons: A) for decending into it's default position, 
						//B) for trying to go over the end when in the middle of a move, and C) when you want to move the profiles down for one profile.
						if (moved_ammount < 0) {
							// Moving down, a negative offset rises toward 0 and a positive one
							// toward 124; from 100 the ticks go 120, then a clipped step of 4
							// reaches 124.
							if ((moved_ammount * -1) < step) step = (moved_ammount * -1);
						} else {
							if ((124 - moved_ammount) < step) step = 124 - moved_ammount;
						}
						DisplayProfiles(moved_ammount + step);
					}

					onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(77, 82, 650, 376), new Rectangle(77, 82, 650, 376), GraphicsUnit.Pixel);
				} else {
					// Once settled, nBlocks from MouseUp is applied to choiceint and the strip is
					// rebuilt for the new top row before redrawing at offset 0.
					if (add_one) {
						choiceint += nBlocks;
					}
					if (neg_one) {
						choiceint -= nBlocks;
					}
					//Finalize
					if (add_one || neg_one) {
						_SL.MakeProfiles(ProfileGs, ProfilesD, choiceint);
						DisplayProfiles(0);
					}
					SelectionSnap.Enabled = false;
				}
			} else {
				//Now for the movement of the R block
				bool sliding = true;
				// The slid block rests at 0, ±624 or ±1248, matching the panel spacing in
				// RBlock_bitmap.
				for (int ba = 0; ba < 3; ba++) {
					if (r_Blocks[2] == (ba * 624) || r_Blocks[2] == (ba * -624)) sliding = false;
				}

				if (sliding) {
					//Check to see the direction it is going
					if (move_up) {
						// Moving up drives the x offset down, toward -624 when already negative
						// and toward 0 when positive; moving down does the mirror image below.
						if (r_Blocks[2] < 0) {
							if ((624 + r_Blocks[2]) < step) step = (624 + r_Blocks[2]);
						} else {
							if (r_Blocks[2] < step) step = r_Blocks[2];
						}
						MoveBlocks(r_Blocks[2] - step);
					} else {
						if (r_Blocks[2] > 0) {
							if ((624 - r_Blocks[2]) < step) step = (624 - r_Blocks[2]);
						} else {
							if ((r_Blocks[2] * -1) < step) step = (r_Blocks[2] * -1);
						}
						MoveBlocks(r_Blocks[2] + step);
					}
					onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
				} else {
					// After a slide settles, the offset is reset to 0 and the committed move is
					// stored as a change of r_Blocks[0] instead.
					r_Blocks[2] = 0;

					// Sliding left twice reaches state 2, which removes the profile from storage,
					// closes the block and copies the panel at x 1248 into the strip row; for
					// ChosenFile 2 that row starts at 4 * 3 + 120 * 2 = 252.
					if (add_one) {
						//Action
						r_Blocks[0]++;
						MoveBlocks(0);
						if (r_Blocks[0] == 2) {
							_IO.Remove(r_Blocks[1]);
							ProfilesD = Main.Profiles;
							r_Blocks[0] = 0;
							r_Blocks[1] = -1;
							ProfileGs.DrawImage(RBlock_bitmap, new Rectangle(0, ((4 * (ChosenFile + 1)) + (120 * ChosenFile)), 620, 120), new Rectangle((624 * 2), 0, 620, 120), GraphicsUnit.Pixel);
						}
						onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(77, 82, 620, 376), new Rectangle(77, 82, 620, 376), GraphicsUnit.Pixel);
					}
					// Sliding right steps the block back one state, from 2 to 1 or from 1 to 0.
					if (neg_one) {
						//Action
						r_Blocks[0]--;
						MoveBlocks(0);
						onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(77, 82, 620, 376), new Rectangle(77, 82, 620, 376), GraphicsUnit.Pixel);
					}
					SelectionSnap.Enabled = false;
				}
			}
		} //End SelectionSnap_Tick();

		private bool PreviousArrow, MoreArrow = true;
		private int pullST, nBlocks;
		private Rectangle Click_Area;
		private int choiceint;
		/// <summary>
		/// Draws the three visible blocks from the wrapping profile strip at vertical offset y_pos,
		/// then updates moved_ammount and the scroll ball. A first pass copies from strip row
		/// pullST; when the visible window crosses the strip's end, a second pass (dp non-zero)
		/// copies the wrapped rows from the other end.
		/// </summary>
		private void DisplayProfiles(int y_pos) {
			// The fractional part of choiceint / 9 times 10, truncated, gives the strip row of the
			// top block: choiceint 4 gives 4, 9 gives 0 and 10 gives 1.
			pullST = (int)((((double)choiceint / 9) - (int)(((double)choiceint / 9))) * 10);
			// These lines only raise the arrow flags; clearing them is left to the branches below
			// and to the callers.
			if (choiceint > 0) PreviousArrow = true;
			if ((choiceint + 3) < totalP) MoreArrow = true;

			t_buff = PreLoader.Key(2, new int[] { 3, 0, 0 });
			
			int wide = t_buff[0],
				high = t_buff[1],
				y = t_buff[3],
				tlp = t_buff[4];
			// Indexes 0 to 2 describe the first copy (screen y, height, source y) and 3 to 5 the
			// second copy (screen y, height, source y).
			int[] disp = new int[6]; //0 = end position, 1 = height of second pass, 2 = location of second pass, 3 = start position of first pass, 4 = height of first pass, 5 = starting point of second pass
			int dp = 0; //position of where pass 1 should go

			bool difP = false;
			// At rest the area is restored from the background first, so transparent pixels in the
			// strip do not show the previous frame.
			if (y_pos == 0) {
				r_buff = PreLoader.Key(2, 0, new int[] { 3, 2, 0 });
				offScreenGraphics.DrawImage(BackgroundBitmap, r_buff, r_buff, GraphicsUnit.Pixel);

				disp = new int[6];
				t_buff = PreLoader.Key(2, new int[] { 3, 2, 0 });
				disp[0] = t_buff[1];
				disp[1] = t_buff[3];
				disp[2] = pullST * high;

				dp = 0;
				if (pullST > MX_sb) {
					dp = ((high * 3) - ((pullST - 6) * high));
					disp[0] = t_buff[1];
					disp[1] = dp;
					disp[2] = pullST * high;
					disp[3] = t_buff[1] + dp;
					disp[4] = t_buff[3] - dp;
					if (disp[3] + disp[4] > ((MX_sb + 1) * high)) {
						disp[4] = disp[3] + disp[4] - (high * (MX_sb + 1));
						disp[3] = 0;
					}
					disp[5] = 0;
				}
				offScreenGraphics.DrawImage(Profiles_bitmap, new Rectangle(t_buff[0], disp[0], t_buff[2], disp[1]), 0, disp[2], t_buff[2], disp[1], GraphicsUnit.Pixel, ia);
				if (dp != 0) {
					offScreenGraphics.DrawImage(Profiles_bitmap, new Rectangle(t_buff[0], disp[3], t_buff[2], disp[4]), 0, disp[5], wide, disp[4], GraphicsUnit.Pixel, ia);
				}
			} else {
				t_buff = PreLoader.Key(2, new int[] { 3, 2, 0 });

				offScreenGraphics.DrawImage(BackgroundBitmap, t_buff[0], t_buff[1], new Rectangle(t_buff[0], t_buff[1], t_buff[2], t_buff[3]), GraphicsUnit.Pixel);
				disp[0] = t_buff[1]; //End position of first pass
				disp[1] = t_buff[3]; //Height of first pass
				disp[2] = (pullST * high) - y_pos; //That thing for the "1.0" thing

				// A positive y_pos is a downward drag, which reveals rows above the current top
				// one.
				if (y_pos > 0) {
					// At the top of the list a downward pull pushes the first pass down by y_pos
					// and starts it at strip row 0, leaving an empty gap above and clearing the
					// Previous arrow.
					if (((y_pos - (pullST * high)) > 0) && (choiceint == 0)) {
						dp = y_pos;
						disp[0] = disp[0] + dp;
						disp[1] = ((tlp * high) + y) - dp;
						disp[2] = 0;
						PreviousArrow = false;
						MoreArrow = true;
					} else {
						// The drag reaches above the strip's start, so a second pass fills the top
						// of the view from the end of the strip, starting dp pixels before MX_sb
						// rows.
						if (((pullST * high) - y_pos) < 0) {
							difP = true;
							dp = y_pos - (pullST * high);
							disp[0] = t_buff[1] + dp;
							disp[1] = t_buff[3] - dp;
							disp[2] = 0;
							disp[3] = t_buff[1];
							disp[4] = dp;
							disp[5] = (MX_sb * high) - dp;
						}
						if ((((pullST + 3) * high) - y_pos) > ((MX_sb * high) + y)) {
							difP = true;
							dp = ((MX_sb - pullST) * high) + (y - y_pos);
							disp[0] = t_buff[1];
							disp[1] = ((MX_sb + 1 - pullST) * high) + y_pos;
							disp[2] = ((MX_sb + 1) * high) - (((MX_sb + 1 - pullST) * high) + y_pos);
							disp[3] = t_buff[1] + disp[1];
							disp[4] = t_buff[3] - disp[1];
							disp[5] = 0;
						}
					}
				} else {
					// Dragging up past the last row keeps the previous offset in y_pos, so the
					// list stops at its end, and the More arrow is turned off.
					if (((choiceint + 3) * high) - y_pos > (totalP * high)) {
						//Checks to see if it is on the last item to show and disables the arrow...correctly.
						disp[2] = pullST * high;
						y_pos = moved_ammount;
						PreviousArrow = true;
						MoreArrow = false;
					}
					// The bottom of the view runs past the strip's last row, so the first pass is
					// cut short and a second pass wraps to strip row 0 for the rest.
					if ((((pullST + 3) * high) + (y - y_pos)) > ((MX_sb * high) + y)) {
						difP = true;

						disp[0] = t_buff[1];
						
						//The (+1)'s are used because when the second pass is at Zero, there is a line across the profiles, so the +1 will offset that.
						if ((pullST + 2) >= MX_sb) {
							disp[2] = (pullST * high) - y_pos;
							disp[1] = ((MX_sb + 1) * high) - disp[2];
							dp = -1;
							if (disp[1] > t_buff[3]) {
								disp[1] = t_buff[3] - (disp[1] - t_buff[3]);
							}
						} else {
							dp = (pullST * high) - y_pos;
							disp[1] = ((MX_sb * high) - dp);
							disp[2] = dp;
						}
						if (disp[2] > (MX_sb * high)) {
							disp[2] = disp[2] - (MX_sb * high);
							disp[1] = t_buff[3];
						}
						if (disp[1] < t_buff[3]) {
							disp[3] = t_buff[1] + disp[1];
							disp[4] = t_buff[3] - disp[1];
							disp[5] = 0;
						}
					}
				}

				offScreenGraphics.DrawImage(Profiles_bitmap, new Rectangle(t_buff[0], disp[0], t_buff[2], disp[1]), 0, disp[2], wide, disp[1], GraphicsUnit.Pixel, ia);
				if (dp != 0) {
					if (difP) {
						offScreenGraphics.DrawImage(Profiles_bitmap, new Rectangle(t_buff[0], disp[3], t_buff[2], disp[4]), 0, disp[5], wide, disp[4], GraphicsUnit.Pixel, ia);
					}
				}
			}
			// SelectionSnap and MouseUp read this offset to decide how far and which way to snap.
			moved_ammount = y_pos;

			_SL.DrawBall(Scroll, totalP, choiceint, moved_ammount);
			r_buff = PreLoader.Key(2, 0, new int[] { 0, 3, 4 });
			offScreenGraphics.DrawImage(Scroll_bitmap, r_buff, new Rectangle(0, 0, r_buff.Width, r_buff.Height), GraphicsUnit.Pixel);
			onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
		} //End DisplayProfiles();

		/// <summary>
		/// Redraws the open R block at horizontal offset x_pos on its screen row, which is
		/// (r_Blocks[1] - choiceint) * 124 below y 86; r_Blocks[1] 5 with choiceint 4 gives y 210.
		/// </summary>
		private void MoveBlocks(int x_pos) {
			offScreenGraphics.DrawImage(BackgroundBitmap, new Rectangle(71, (86 + ((r_Blocks[1] - choiceint) * 124)), 626, 120), new Rectangle(71, (86 + ((r_Blocks[1] - choiceint) * 124)), 626, 120), GraphicsUnit.Pixel);
			r_Blocks[2] = x_pos;
			int dif = 0,
				bu = 0;
			//happens if moved to the right and at position 0
			if (x_pos > 0 && r_Blocks[0] == 0) {
				dif = x_pos;
				bu = x_pos;
				x_pos = 0;
			}
			//happens if moved to the left and at state 2
			if (x_pos < 0 && r_Blocks[0] == 2) {
				dif = (x_pos * -1);
			}
			
			//dif = the difference for the block width
			//r_Blocks[0] is the state of the R block (0, 1, or 2)
			offScreenGraphics.DrawImage(RBlock_bitmap, new Rectangle(77 + bu, (0 + ((r_Blocks[1] - choiceint) * 124)) + 86, 620 - dif, 120), new Rectangle((r_Blocks[0] * (624) - x_pos), 0, 620 - dif, 120), GraphicsUnit.Pixel);
		} //End MoveBlocks()

		/// <summary>
		/// press counts downs and ups in the list for double-tap detection: 1 after the first down,
		/// 2 after its up, 4 after a second up. A leftover odd count, or a first tap older than 600
		/// ms, starts the count over.
		/// </summary>
		private void SaveLoad_MouseDown(object sender, MouseEventArgs e) {
			if (press == 1 || press == 3) press = 0;
			if (press == 2) {
				if (Environment.TickCount - tickNow > 600) {
					press = 0;
				}
			}
			if (press == 0) {
				moveInit[0] = 0;
				moveInit[1] = 0;
			}

			moved = false;
			d_blocks = true;
			b_has = 0;
			// With no block slid open, any previously chosen block is forgotten.
			if (r_Blocks[0] == 0) r_Blocks[1] = -1;

			switch (state) {
				case 0:
					if (new Rectangle(595, 10, 118, 52).Contains(e.X, e.Y)) {
						moveInit[0] = -4;
					}
					if (new Rectangle(77, 86, 620, 368).Contains(e.X, e.Y)) {
						// A 32x32 square around the touch point; leaving it turns the gesture into
						// a drag, and a tap must end inside it.
						Click_Area = new Rectangle(e.X - 16, e.Y - 16, 32, 32);
						moveInit[0] = e.X;
						moveInit[1] = e.Y;
						org_int = choiceint;

						// Blocks span y 86-206, 210-330 and 334-454, so touches in the 4-pixel
						// gaps between them leave ChosenFile at -1.
						ChosenFile = -1;
						if (e.Y < 206) ChosenFile = choiceint;
						if (e.Y > 209 && e.Y < 330) ChosenFile = choiceint + 1;
						if (e.Y > 333) ChosenFile = choiceint + 2;

						press++;
						if (press == 1) tickInt = Environment.TickCount;
					}
					// The scroll column is split into an up arrow (y 86-118), a track (118-422)
					// and a down arrow (422-454).
					if (new Rectangle(697, 86, 34, 368).Contains(e.X, e.Y) && state == 0) {
						if (new Rectangle(697, 86, 34, 32).Contains(e.X, e.Y)) Click_Area = new Rectangle(697, 86, 34, 32);
						if (new Rectangle(697, 118, 34, 304).Contains(e.X, e.Y)) {
							Click_Area = new Rectangle(697, e.Y - 22, 34, 44);
							moveInit[1] = e.Y;
						}
						if (new Rectangle(697, 422, 34, 32).Contains(e.X, e.Y)) {
							Click_Area = new Rectangle(697, 422, 34, 32);
							return;
						}
					}
					break;
				case 1:
					// Back and Home buttons of the help popup are highlighted and tagged -1 and -2
					// in moveInit[0].
					if (new Rectangle(270, 278, 88, 44).Contains(e.X, e.Y)) {
						_Draw.SelectedWindow(offScreenGraphics, 270, 278, 88, 44, false);
						_Draw.Tint(offScreenGraphics, 100, 270, 278, 88, 44);
						moveInit[0] = -1;
					}
					if (new Rectangle(412, 278, 92, 44).Contains(e.X, e.Y)) {
						_Draw.SelectedWindow(offScreenGraphics, 412, 278, 92, 44, false);
						_Draw.Tint(offScreenGraphics, 100, 412, 278, 92, 44);
						moveInit[0] = -2;
					}
					break;
				case 2:
					if (new Rectangle(307, 136, 160, 50).Contains(e.X, e.Y)) moveInit[0] = -2;
					break;
				// Message 1 has a single button tagged -1; message 2 has two buttons, the left
				// tagged -1 and the right -2, which MouseUp reads.
				case 3:
					if (new Rectangle(354, 284, 66, 40).Contains(e.X, e.Y)) {
						if (message == 1) {
							_Draw.SelectedWindow(offScreenGraphics, 354, 284, 66, 40, false);
							moveInit[0] = -1;
						}
					}
					if (message == 2) {
						if (new Rectangle(277, 284, 66, 40).Contains(e.X, e.Y)) {
							_Draw.SelectedWindow(offScreenGraphics, 277, 284, 66, 40, false);
							moveInit[0] = -1;
						}
						if (new Rectangle(432, 284, 66, 40).Contains(e.X, e.Y)) {
							_Draw.SelectedWindow(offScreenGraphics, 432, 284, 66, 40, false);
							moveInit[0] = -2;
						}
					}
					onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(277, 284, 222, 40), new Rectangle(277, 284, 222, 40), GraphicsUnit.Pixel);
					break;
			}
		} //End SaveLoad_MouseDown();

		bool move_up;
		bool add_one, neg_one;
		bool d_blocks;
		int b_has;
		/// <summary>
		/// In the list, a vertical drag scrolls by whole blocks every 124 px and shows the
		/// remainder as an offset, while a nearly horizontal drag on a stored profile slides its R
		/// block instead.
		/// </summary>
		private void SaveLoad_MouseMove(object sender, MouseEventArgs e) {
			switch (state) {
				case 0:
					if (new Rectangle(77, 86, 620, 368).Contains(e.X, e.Y)) {

						moveNow[0] = e.X;
						moveNow[1] = e.Y;
						int move = 0;
						// Crossing 124 px from the anchor moves choiceint by one and re-anchors at
						// the current y, so a long drag steps one block at a time.
						if (moveNow[1] > moveInit[1] + 124) move = -1;
						if (moveNow[1] < moveInit[1] - 124) move = 1;

						int old = choiceint;
						// Scrolling is locked while a block is slid open.
						if (r_Blocks[0] == 0) {
							if (move > 0 && choiceint + 3 < totalP) {
								choiceint++;
								PreviousArrow = true;
								if (choiceint + 3 == totalP) MoreArrow = false;
							}
							if (move < 0 && choiceint > 0) {
								choiceint--;
								MoreArrow = true;
								if (choiceint == 0) PreviousArrow = false;
							}
						}
						if (old != choiceint) {
							moved = true;
							moveInit[1] = moveNow[1];
						} else {
							switch(r_Blocks[0]) {
								case 0:
									// On the first move out of the tap square the code checks
									// whether the touched row holds a stored profile, looking up
									// dictionary keys 0 to Count-1.
									if (!Click_Area.Contains(e.X, e.Y) && d_blocks) {
										d_blocks = false;
										for (int i = 0; i < ProfilesD.Count; i++) {
											if (ProfilesD[i].ProfileNumber == ChosenFile) {
												b_has = 1;
												i = ProfilesD.Count;
											}
										}
										// The R-block panels are prepared once per gesture: the
										// block image is copied into two panel slots, then tinted
										// and labelled with the swipe hints and an empty-block
										// number.
										if (b_has == 1 && r_Blocks[1] == -1) {
											RBlock.DrawImage(Profiles_bitmap, PreLoader.Key(2, 0, new int[] { 3, 3, 0 }), PreLoader.Key(2, 0, new int[] { 3, 3, 1, ChosenFile }), GraphicsUnit.Pixel);
											RBlock.DrawImage(Profiles_bitmap, PreLoader.Key(2, 0, new int[] { 3, 3, 2 }), PreLoader.Key(2, 0, new int[] { 3, 3, 1, ChosenFile }), GraphicsUnit.Pixel);
											_Draw.Tint(RBlock, 120, PreLoader.Key(2, new int[] { 3, 3, 3 }));
											_Draw.Text(RBlock, "Swipe left to remove", PreLoader.Key(2, new int[] { 3, 3, 4 }));
											_Draw.Text(RBlock, "Swipe right to cancel", PreLoader.Key(2, new int[] { 3, 3, 5 }));

											_Draw.Window(RBlock, 1, PreLoader.Key(2, 0, new int[] { 3, 3, 6 }), true);
											_Draw.Special(RBlock, PreLoader.Key(2, new int[] { 3, 3, 7 }), 9);
											string n = "";
											// Numbers are shown as two digits: ChosenFile 4 gives
											// "05" and ChosenFile 9 gives "10".
											if (ChosenFile < 9) n = "0";
											n = n + (ChosenFile + 1).ToString();
											_Draw.sNumbers(RBlock, n, PreLoader.Key(2, new int[] { 3, 3, 8 }));
											_Draw.Text(RBlock, "Empty Block", PreLoader.Key(2, new int[] { 3, 3, 9 }));
										}
									}

									if (!d_blocks) {
										if (b_has == 1) {
											// A nearly horizontal swipe (slope below 0.05 either
											// way and under 80 px of vertical drift) turns the drag
											// into a horizontal block slide; a vertical drag gives
											// a large slope up or down and stays a scroll. With no
											// x movement the division gives infinity or NaN, which
											// fails the test.
											double slope = (double)(moveNow[1] - moveInit[1]) / (moveNow[0] - moveInit[0]);
											if (Math.Abs(slope) < 0.05 && (moveNow[1] - moveInit[1]) < 80) {
												b_has++;
												DisplayProfiles(0);
												r_Blocks[1] = ChosenFile;
												moveInit[0] = moveNow[0] + (moveInit[0] - moveNow[0]);
											}
										}
										// While sliding a closed block, dragging back to or right
										// of the start point cancels the slide and restores the
										// list.
										if (b_has == 2) {
											if ((moveNow[0] - moveInit[0]) >= 0) {
												r_Blocks[0] = 0;
												r_Blocks[2] = 0;
												d_blocks = true;
												b_has = 0;
												DisplayProfiles(0);
											}
										}
									}
									break;
								case 1:
									// Touching the block that is already open goes straight to
									// sliding mode.
									if (r_Blocks[1] == ChosenFile) {
										if (b_has == 0) b_has = 2;
									}
									break;
							}
						}

						if (!Click_Area.Contains(e.X, e.Y)) moved = true;
						// b_has below 2 means a vertical list drag; 2 means the horizontal block
						// slide.
						if (b_has < 2) {
							DisplayProfiles(moveNow[1] - moveInit[1]);
						} else {
							MoveBlocks(moveNow[0] - moveInit[0]);
						}
						onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
					}
					break;
				case 1:
					// Both buttons are redrawn normally on each move, so only the one under the
					// pointer ends up highlighted, and moveInit[0] falls back to 0 when it is over
					// neither.
					_Draw.Window(offScreenGraphics, 1, 270, 278, 88, 44, true);
					_Draw.Text(offScreenGraphics, "Back", 282, 290, 1, false);
					_Draw.Window(offScreenGraphics, 1, 412, 278, 92, 44, true);
					_Draw.Text(offScreenGraphics, "Home", 424, 290, 1, false);

					moveInit[0] = 0;
					if (new Rectangle(270, 278, 88, 44).Contains(e.X, e.Y)) {
						_Draw.SelectedWindow(offScreenGraphics, 270, 278, 88, 44, false);
						_Draw.Tint(offScreenGraphics, 100, 270, 278, 88, 44);
						moveInit[0] = -1;
					}
					if (new Rectangle(412, 278, 92, 44).Contains(e.X, e.Y)) {
						_Draw.SelectedWindow(offScreenGraphics, 412, 278, 92, 44, false);
						_Draw.Tint(offScreenGraphics, 100, 412, 278, 92, 44);
						moveInit[0] = -2;
					}
					onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
					break;
				case 2: break;
				case 3:
					moveInit[1] = 0;
					if (message == 1) {
						_Draw.Window(offScreenGraphics, 1, 354, 284, 66, 40, false);
						if (new Rectangle(354, 284, 66, 40).Contains(e.X, e.Y)) {
							_Draw.SelectedWindow(offScreenGraphics, 354, 284, 66, 40, false);
							moveInit[0] = -1;
						}
					}
					if (message == 2) {
						_Draw.Window(offScreenGraphics, 1, 277, 284, 66, 40, false);
						_Draw.Window(offScreenGraphics, 1, 432, 284, 66, 40, false);
						if (new Rectangle(277, 284, 66, 40).Contains(e.X, e.Y)) {
							_Draw.SelectedWindow(offScreenGraphics, 277, 284, 66, 40, false);
							moveInit[0] = -1;
						}
						if (new Rectangle(432, 284, 66, 40).Contains(e.X, e.Y)) {
							_Draw.SelectedWindow(offScreenGraphics, 432, 284, 66, 40, false);
							moveInit[0] = -2;
						}
					}
					onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(277, 284, 222, 40), new Rectangle(277, 284, 222, 40), GraphicsUnit.Pixel);
					break;
			}
		} //End SaveLoad_MouseMove();
		int tickInt;
		int tickNow;
		/// <summary>
		/// A release after a drag only sets the snap flags and starts SelectionSnap; a release
		/// without a drag handles taps according to the current state.
		/// </summary>
		private void SaveLoad_MouseUp(object sender, MouseEventArgs e) {
			bool back = false;
			// The header button opens the help popup only from the list state and only if the
			// gesture was not a drag.
			if (new Rectangle(595, 10, 118, 52).Contains(e.X, e.Y) && state == 0 && !moved) {
				BlinkingArrowsTimer.Enabled = false;
				_Draw.Tint(offScreenGraphics, 100, new int[] { 59, 72, 682, 396 });
				_Draw.Window(offScreenGraphics, 2, 207, 172, 360, 184, true);
				_Draw.Text(offScreenGraphics, "Slide a block left to show", 249, 210, 2, false);
				_Draw.Text(offScreenGraphics, "it's removal prompt.", 277, 234, 2, false);

				_Draw.TButton(offScreenGraphics, "Back", new int[] { 270, 278, 88, 44, 1, 1 }, false);
				_Draw.TButton(offScreenGraphics, "Home", new int[] { 412, 278, 92, 44, 1, 1 }, false);
				
				onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
				state = 1;
			}

			if (moved) {
				add_one = false;
				neg_one = false;
				move_up = false;

				if (b_has < 2) {
					v_snap = true;
					nBlocks = 0;

					// An offset beyond 64 px, about half a block, counts as one block, and each
					// further 124 px adds one; -200 gives nBlocks 2 and add_one. Offsets between
					// -64 and 0 snap back down to 0.
					if (moved_ammount < -64 || moved_ammount > 0) {
						move_up = true;

						//Now find out how much
						if (moved_ammount < 0) {
							if (moved_ammount < -64) nBlocks++;
							if (moved_ammount < -188) nBlocks++;
							if (moved_ammount < -312) nBlocks++;
							if (nBlocks > 0) add_one = true;
						} else {
							if (moved_ammount > 64) {
								// At the top row a downward pull has nothing above it, so it snaps
								// back instead of setting neg_one.
								if (choiceint != 0) {
									if (moved_ammount > 64) nBlocks++;
									if (moved_ammount > 188) nBlocks++;
									if (moved_ammount > 312) nBlocks++;
									neg_one = true;
									move_up = false;
								}
							}
						}
					}
					//if we reached the end of the list, no increment
					if ((choiceint == totalP - 3) && moved_ammount < 0) {
						add_one = false;
						move_up = false;
					}
				} else {
					v_snap = false;
					//There will be a point where the distance between the Block override and the Block, must be negative since it will be going back the same way it already came.
					if (r_Blocks[2] > 0) move_up = true;
					if (r_Blocks[2] < -300) {
						add_one = true;
						move_up = true;
					}
					if (r_Blocks[2] > 300) {
						neg_one = true;
						move_up = false;
					}
				}

				SelectionSnap.Enabled = true;
			} else {
				tickNow = Environment.TickCount;
				switch (state) {
					case 0:
						if (new Rectangle(77, 86, 620, 368).Contains(e.X, e.Y)) {
							// The second down and up bring press to 4, which counts as a double
							// tap only if it comes within 600 ms of the first down and inside the
							// tap square.
							press++;
							if (press == 4 && r_Blocks[0] == 0) {
								if (tickNow - tickInt < 600 && Click_Area.Contains(e.X, e.Y)) {
									//Click events
									if (e.Y < (124 * 1) + 82) SL_Action();
									if (e.Y > (124 * 1) + 85 && e.Y < (124 * 2) + 82) SL_Action();
									if (e.Y > (124 * 2) + 85) SL_Action();
								}
								press = 0;
							}
						}
						if (press == 1 || press == 3) press = 0;
						if (press == 2) {
							// A first tap held longer than 300 ms does not start a double tap.
							if (tickNow - tickInt > 300) press = 0;
						}

						if (new Rectangle(697, 86, 34, 368).Contains(e.X, e.Y)) {
							// An arrow acts only when both the press and the release fall inside
							// its rectangle, because Click_Area was set to that arrow on the down.
							if (new Rectangle(697, 86, 34, 32).Contains(e.X, e.Y) && Click_Area.Contains(e.X, e.Y)) {
								if (choiceint > 0) {
									choiceint--;
									MoreArrow = true;
									if (choiceint == 0) PreviousArrow = false;
									DisplayProfiles(0);
									onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
								}
							}
							if (new Rectangle(697, 118, 34, 304).Contains(e.X, e.Y)) {
								moveInit[1] = e.Y;
							}
							if (new Rectangle(697, 422, 34, 32).Contains(e.X, e.Y) && Click_Area.Contains(e.X, e.Y)) {
								if (choiceint + 3 < totalP) {
									choiceint++;
									PreviousArrow = true;
									if ((choiceint + 3) == totalP) MoreArrow = false;
									DisplayProfiles(0);
									onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
								}
							}
						}
						break;
					case 1:
						if (new Rectangle(270, 278, 88, 44).Contains(e.X, e.Y)) {
							// Back restores the list, reopening a half-slid block if one was in
							// state 1.
							_SL.Drawback(offScreenGraphics, true);
							DisplayProfiles(0);
							if (r_Blocks[0] == 1) MoveBlocks(0);
							onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
							BlinkingArrowsTimer.Enabled = true;
							state = 0;
						}
						// Home is deferred to the end of the method so Leave runs after the switch
						// is finished.
						if (new Rectangle(412, 278, 92, 44).Contains(e.X, e.Y)) {
							back = true;
						}
						break;
					case 2:
						if (moveInit[0] == -2) {
							Leave();
						}
						break;
					case 3:
						if (message == 1) {
							if (moveInit[0] == -1) {
								_SL.Drawback(offScreenGraphics, true);
								DisplayProfiles(0);
								state = 0;
								message = 0;
								onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
								BlinkingArrowsTimer.Enabled = true;
							}
						}

						if (message == 2) {
							if (moveInit[0] == -1) {
								SFile();
							}
							if (moveInit[0] == -2) {
								_SL.Drawback(offScreenGraphics, true);
								DisplayProfiles(0);
								state = 0;
								message = 0;
								onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
								BlinkingArrowsTimer.Enabled = true;
							}
						}
						break;
				}
			}
			if (back) Leave();
		} //End SaveLoad_MouseUp();


		int press;
		private bool moved;
		/// <summary>
		/// In load mode a stored profile is loaded and a progress animation plays; an empty slot
		/// shows message 1. In save mode an empty slot saves at once and a stored one asks for
		/// overwrite with message 2.
		/// </summary>
		private void SL_Action() {
			press = 0;
			if (For_Loading) {
				state = 1;
				BlinkingArrowsTimer.Enabled = false;
				where = -1;
				for (int i = 0; i < ProfilesD.Count; i++) {
					if (ChosenFile == ProfilesD[i].ProfileNumber) {
						where = i;
						i = ProfilesD.Count;
					}
				}
				if (where != -1) {
					Main.LoadData(ProfilesD[where]);
					int total = ProfilesD[where].UserCards.Count;
					// The progress bar has total + 3 steps: four setting rows, then one per card;
					// with total 5 each step is 12.5 and the loop runs 8 times.
					double amount = 100d / (total + 3);

					int s = 0;
					int run = 0; //0 = slot card, 1 = slot card empty, 2 = slot clock, 3 = player ID
					bool ssSp = true;

					_Draw.Tint(offScreenGraphics, 100, new int[] { 59, 72, 682, 396 });
					_SL.ProgressWindow(Layer1);
					for (double i = 0; i < (amount * (total + 3)); i += amount) {
						// The fourth setting row and the first card count land in the same pass,
						// so s reaches total on the last pass.
						if (run < 4) {
							_SL.progresssettings(Layer1, For_Loading, run, ssSp, i);
							run++;
							if (run == 3) ssSp = false;
						}
						if (run == 4) {
							s++;
							_SL.progressStat(Layer1, For_Loading, s, total, i);
						}

						offScreenGraphics.DrawImage(Layer1_bitmap, new Rectangle(144, 184, 486, 173), 0, 0, 486, 173, GraphicsUnit.Pixel, ia);
						if (i == 0) {
							onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
						} else {
							onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(144, 184, 486, 173), new Rectangle(144, 184, 486, 173), GraphicsUnit.Pixel);
						}
					}
					
					_SL.progresssettings(Layer1, For_Loading, 4, false, total);
					offScreenGraphics.DrawImage(Layer1_bitmap, new Rectangle(144, 184, 486, 173), 0, 0, 486, 173, GraphicsUnit.Pixel, ia);
					onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(144, 184, 486, 173), new Rectangle(144, 184, 486, 173), GraphicsUnit.Pixel);
										
					Bitmap buffer = new Bitmap(160, 50);
					Graphics x = Graphics.FromImage(buffer);
					x.Clear(BackColor);
					_Draw.TButton(x, "Continue", new int[] { 0, 0, 160, 66, 2, 1 }, false);

					// The Continue button is revealed 4 px at a time over 13 frames with 80 ms
					// sleeps, which blocks the UI thread for about a second.
					for (int i = 0; i < 50; i+=4) {
						offScreenGraphics.DrawImage(buffer, new Rectangle(307, 186 - i, 160, i), 0, 0, 160, i, GraphicsUnit.Pixel, ia);
						onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(307, 136, 160, 50), new Rectangle(307, 136, 160, 50), GraphicsUnit.Pixel);
						Thread.Sleep(80);
					}
					x.Dispose();
					buffer.Dispose();

					// State 2 waits for a tap on Continue, which calls Leave.
					state = 2;
				} else {
					//Pop up window explaining data is empty.
					_Draw.Tint(offScreenGraphics, 100, new int[] { 59, 72, 682, 396 });
					_SL.Message(offScreenGraphics, 1);
					onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

					state = 3;
					message = 1;
				}
			} else {
				state = 1;
				BlinkingArrowsTimer.Enabled = false;
				where = -1;
				for (int i = 0; i < ProfilesD.Count; i++) {
					if (ChosenFile == ProfilesD[i].ProfileNumber) {
						where = i;
						i = ProfilesD.Count;
					}
				}
				if (where == -1) {
					SFile();
				} else {
					_Draw.Tint(offScreenGraphics, 100, new int[] { 59, 72, 682, 396 });
					_SL.Message(offScreenGraphics, 2);
					onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);

					state = 3;
					message = 2;
				}
			}
		} //End SL_Action();

		int ChosenFile = -1, where = -1;
		/// <summary>
		/// Saves the current game under ChosenFile, reloads the profile list so the screen and
		/// Main.Profiles reflect the new save, and plays the same progress and Continue animation
		/// as loading.
		/// </summary>
		private void SFile() {
			Main.profile_id = ChosenFile;
			_IO.Save();
			_IO.Load();
			ProfilesD = _IO.Profile_list();
			Main.Profiles = ProfilesD;
			
			int total = Main.UserCards.Count;
			double amount = 100d / (total + 3);

			int s = 0;
			int run = 0; //0 = slot card, 1 = slot card empty, 2 = slot clock, 3 = player ID
			bool ssSp = true;

			ssSp = false;
			_Draw.Tint(offScreenGraphics, 100, new int[] { 59, 72, 682, 396 });
			_SL.ProgressWindow(Layer1);
			for (double i = 0; i < (amount * (total + 3)); i += amount) {
				if (run < 4) {
					_SL.progresssettings(Layer1, For_Loading, run, ssSp, i);
					run++;
				}
				if (run == 4) {
					s++;
					_SL.progressStat(Layer1, For_Loading, s, total, i);
				}
				offScreenGraphics.DrawImage(Layer1_bitmap, new Rectangle(144, 184, 486, 173), 0, 0, 486, 173, GraphicsUnit.Pixel, ia);
				if (i == 0) {
					onScreenGraphics.DrawImage(offScreenBitmap, 0, 0);
				} else {
					onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(144, 184, 486, 173), new Rectangle(144, 184, 486, 173), GraphicsUnit.Pixel);
				}
			}

			_SL.progresssettings(Layer1, For_Loading, 4, false, total);
			offScreenGraphics.DrawImage(Layer1_bitmap, new Rectangle(144, 184, 486, 173), 0, 0, 486, 173, GraphicsUnit.Pixel, ia);
			onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(144, 184, 486, 173), new Rectangle(144, 184, 486, 173), GraphicsUnit.Pixel);
			
			Bitmap buffer = new Bitmap(160, 50);
			Graphics x = Graphics.FromImage(buffer);
			x.Clear(BackColor);
			_Draw.TButton(x, "Continue", new int[] { 0, 0, 160, 66, 2, 1 }, false);
			for (int i = 0; i < 50; i+=4) {
				offScreenGraphics.DrawImage(buffer, new Rectangle(307, 184 - i, 160, i), 0, 0, 160, i, GraphicsUnit.Pixel, ia);
				onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(307, 136, 160, 50), new Rectangle(307, 136, 160, 50), GraphicsUnit.Pixel);
				Thread.Sleep(80);
			}
			// The final frame draws the whole 50-pixel button, because the loop's last step only
			// reaches 48 pixels.
			offScreenGraphics.DrawImage(buffer, new Rectangle(307, 184 - 50, 160, 50), 0, 0, 160, 50, GraphicsUnit.Pixel, ia);
			onScreenGraphics.DrawImage(offScreenBitmap, new Rectangle(307, 136, 160, 50), new Rectangle(307, 136, 160, 50), GraphicsUnit.Pixel);
			x.Dispose();
			buffer.Dispose();

			state = 2;
		} //end SFile();

		/// <summary>
		/// The timers are stopped before anything is disposed so no tick draws into a released
		/// bitmap; every bitmap and graphics object is then released and the form is closed.
		/// </summary>
		private void Leave() {
			timer1.Enabled = false;
			BlinkingArrowsTimer.Enabled = false;
			SelectionSnap.Enabled = false;
			_SL.Dispose();
			_Draw.Dispose();
			BackgroundBitmap.Dispose();
			Background.Dispose();
			Scroll_bitmap.Dispose();
			Scroll.Dispose();
			Profiles_bitmap.Dispose();
			Layer1_bitmap.Dispose();
			Layer1.Dispose();
			RBlock_bitmap.Dispose();
			RBlock.Dispose();
			ProfileGs.Dispose();
			offScreenGraphics.Dispose();
			onScreenGraphics.Dispose();
			offScreenBitmap.Dispose();
			ia.Dispose();
			GC.Collect();
			Close();
		} //End Leave();

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// timer1 ticks once a second for the clock, the arrows blink every 700 ms, and the snap
		/// animation steps every 10 ms. BackColor is the same color as the transparency key.
		/// </summary>
		private void InitializeComponent() {
			this.timer1 = new System.Windows.Forms.Timer();
			this.BlinkingArrowsTimer = new System.Windows.Forms.Timer();
			this.SelectionSnap = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// BlinkingArrowsTimer
			// 
			this.BlinkingArrowsTimer.Interval = 700;
			this.BlinkingArrowsTimer.Tick += new System.EventHandler(this.BlinkingArrowsTimer_Tick);
			// 
			// SelectionSnap
			// 
			this.SelectionSnap.Interval = 10;
			this.SelectionSnap.Tick += new System.EventHandler(this.SelectionSnap_Tick);
			// 
			// SaveLoad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(8, 8, 8);
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "SaveLoad";
			this.Text = "SaveLoad";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SaveLoad_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SaveLoad_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SaveLoad_MouseDown);
			this.Resize += new System.EventHandler(this.SaveLoad_Resize);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SaveLoad_MouseMove);
			this.ResumeLayout(false);
		}
	}
}
