/*
 * Records one move of a duel: the card placed, an optional attack on a defender, and any combo and
 * flip entries. The record can be filled in two ways. BaseStats, the array overload of Attack,
 * InCombo and InFlip store the caller's arrays as they are. Add_grid, the int overload of Attack,
 * Duel_Result, Combo and Flip instead turn a grid index into a column and row, or copy the slot
 * data. Add_grid clears the attack, combo and flip flags, so it must come before those calls. The
 * X_ methods turn each part into tagged text, and Step, H_combo, H_flipped and the step getters
 * hand the data back as integers.
 */
namespace Tetra_Master.Settings
{
	public sealed class DuelLog
	{
		public int side;
		int card_num;
		int card;
		int[] card_place = new int[2];
		bool attacked;
		int defender_side;
		int defender_card;
		int[] defender_place = new int[2];
		public int attacker_won;
		bool has_combo;
		bool flipped;
		/// <summary>
		/// Up to seven entries of three values each. A first value of -1 marks an empty slot, which
		/// the X_ and copy methods skip.
		/// </summary>
		int[,] combo_places = new int[7, 3];
		int[,] flip_places = new int[8, 3];

		public DuelLog()
		{
		}
		/// <summary>
		/// Array parameters are kept by reference, so later changes to _place by the caller show up
		/// in this log.
		/// </summary>
		public void BaseStats(int _side, int _card, int _face, int[] _place, int _result)
		{
			this.side = _side;
			this.card_num = _card;
			this.card = _face;
			this.card_place = _place;
			this.attacker_won = _result;
		}
		public void Attack(int _def_side, int _def_card, int[] _place)
		{
			this.attacked = true;
			this.defender_side = _def_side;
			this.defender_card = _def_card;
			this.defender_place = _place;
		}
		/// <summary>
		/// Sets has_combo even when every slot is -1, unlike Combo, which sets it only for a used
		/// slot.
		/// </summary>
		public void InCombo(int[,] _combos)
		{
			this.has_combo = true;
			this.combo_places = _combos;
		}
		public void InFlip(int[,] _flips)
		{
			this.flipped = true;
			this.flip_places = _flips;
		}

		/// <summary>
		/// For example, side 1, card 3, face 5, place {2,1} and result 0 give
		/// "&lt;bse&gt;1,3,5,2.1,0&lt;/bse&gt;".
		/// </summary>
		public string X_BaseStats()
		{
			string _temp = "<bse>";
			_temp += this.side.ToString() + ",";
			_temp += this.card_num.ToString() + ",";
			_temp += this.card.ToString() + ",";
			_temp += this.card_place[0].ToString() + ".";
			_temp += this.card_place[1].ToString() + ",";
			_temp += this.attacker_won.ToString() + "</bse>";
			return _temp;
		}
		public string X_Attack()
		{
			// Returns an empty string when no attack has been recorded.
			string _temp = "";
			if (this.attacked)
			{
				_temp += "<att>";
				_temp += this.defender_side.ToString() + ",";
				_temp += this.defender_card.ToString() + ",";
				_temp += this.defender_place[0].ToString() + ".";
				_temp += this.defender_place[1].ToString() + "</att>";
			}
			return _temp;
		}
		public string X_Combo()
		{
			string _temp = "";
			if (this.has_combo)
			{
				_temp += "<cbo>";
				// Each used slot is written as its three values joined by dots.
				for (int i = 0; i < 7; i++)
				{
					if (this.combo_places[i, 0] != -1)
					{
						_temp += this.combo_places[i, 0] + ".";
						_temp += this.combo_places[i, 1] + ".";
						_temp += this.combo_places[i, 2];
					}
					// A comma goes only between used slots, so e.g. slots 0 and 1, or 1 and 3, give
					// "a.b.c,d.e.f" with no leading or trailing comma.
					if (i < 6 && this.combo_places[(i + 1), 0] != -1 && _temp != "<cbo>")
					{
						_temp += ",";
					}
				}
				_temp += "</cbo>";
			}
			return _temp;
		}
		public string X_Flip()
		{
			string _temp = "";
			if (this.flipped)
			{
				_temp += "<flp>";
				for (int i = 0; i < 8; i++)
				{
					if (this.flip_places[i, 0] != -1)
					{
						_temp += this.flip_places[i, 0] + ".";
						_temp += this.flip_places[i, 1] + ".";
						_temp += this.flip_places[i, 2];
					}
					// Uses the same comma rule as X_Combo, but over eight slots.
					if (i < 7 && this.flip_places[(i + 1), 0] != -1 && _temp != "<flp>")
					{
						_temp += ",";
					}
				}
				_temp += "</flp>";
			}
			return _temp;
		}

		public void Add_grid(int _side, int _card_num, int face, int place)
		{
			this.side = _side;
			this.card_num = _card_num;
			this.card = face;
			// The grid is four columns wide, so place 6 gives row 6/4=1 and column 6-4=2, stored
			// as {2,1}.
			int _row = place / 4;
			int _col = place - (_row * 4);
			this.card_place[0] = _col;
			this.card_place[1] = _row;
			attacked = false;
			flipped = false;
			has_combo = false;
		}
		public void Attack(int _side, int _defender_card, int _defender_place)
		{
			this.attacked = true;
			this.defender_side = _side;
			this.defender_card = _defender_card;
			int _row = _defender_place / 4;
			int _col = _defender_place - (_row * 4);
			this.defender_place[0] = _col;
			this.defender_place[1] = _row;
		}
		public void Duel_Result(int _attacker_won)
		{
			this.attacker_won = _attacker_won;
		}

		public void Combo(int[,] _combo)
		{
			for (int i = 0; i < 7; i++)
			{
				// Every slot is reset to -1 first, so used slots from an earlier move don't
				// linger. has_combo is never cleared here.
				this.combo_places[i, 0] = -1;
				if (_combo[i, 0] != -1)
				{
					this.has_combo = true;
					this.combo_places[i, 0] = _combo[i, 0];
					this.combo_places[i, 1] = _combo[i, 1];
					this.combo_places[i, 2] = _combo[i, 2];
				}
			}
		}
		public void Flip(int[,] _flip)
		{
			for (int i = 0; i < 8; i++)
			{
				this.flip_places[i, 0] = -1;
				if (_flip[i, 0] != -1)
				{
					this.flipped = true;
					this.flip_places[i, 0] = _flip[i, 0];
					this.flip_places[i, 1] = _flip[i, 1];
					this.flip_places[i, 2] = _flip[i, 2];
				}
			}
		}

		public int[][] Step()
		{
			// Row 0 holds side, card number, face, column and row. Row 1 holds the defender's
			// side, card, column, row and the result, or the single value -1 if there was no
			// attack.
			int[][] steps = new int[2][];
			steps[0] = new int[5];
			steps[0][0] = this.side;
			steps[0][1] = this.card_num;
			steps[0][2] = this.card;
			steps[0][3] = this.card_place[0];
			steps[0][4] = this.card_place[1];

			if (attacked)
			{
				steps[1] = new int[5];
				steps[1][0] = this.defender_side;
				steps[1][1] = this.defender_card;
				steps[1][2] = this.defender_place[0];
				steps[1][3] = this.defender_place[1];
				steps[1][4] = this.attacker_won;
			}
			else
			{
				steps[1] = new int[1];
				steps[1][0] = -1;
			}

			return steps;
		}

		public bool H_combo() { return this.has_combo; }
		/// <summary>
		/// Returns the internal array itself, so a caller's edits change this log.
		/// </summary>
		public int[,] Combo_Steps() { return this.combo_places; }

		public bool H_flipped() { return this.flipped; }
		public int[,] Flip_Steps() { return this.flip_places; }
	}
}
