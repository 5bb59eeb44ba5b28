/*
 * Lays out UI objects in rows of 40-pixel slots, sliding them in from the right when shown and out
 * to the right when hidden. Each fmitem keeps a fixed order key ocol and a computed col, which is
 * its slot among the active items of its row. Per-row scroll offsets shift a whole row by whole
 * slots. The owner calls update each frame to advance the slides, and checkmenuitems to repair
 * overlapping or gapped columns, which are flagged whenever an item changes state. Width sx is
 * static, so every flexmenu shares the size set by the last updatesize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class flexmenu
{
	public List<fmitem> fmitems = new List<fmitem>();
	public List<int> rowsoffset = new List<int>();
	public class fmitem
	{
		public GameObject o;
		public int row;
		public int col;
		public int ocol;
		/// <summary>
		/// stat 0 is hidden, 1 shown and settled, 2 sliding out and 3 sliding in; anim is the extra
		/// x offset in pixels during a slide.
		/// </summary>
		public int stat;
		public float anim;
		public flexmenu fm;
		public fmitem(flexmenu _fm, GameObject _o, int _row, int _ocol)
		{
			stat = 0;
			o = _o;
			row = _row;
			col = -1;
			ocol = _ocol;
			fm = _fm;
		}
		public Vector2 getposition()
		{
			// Slot c in row r sits at x = 30 + 40*(c + row offset) and y = -40 - 40*r, plus anim
			// while sliding. For example col 2, offset -1, anim 0 and row 1 give (70, -80).
			if (stat == 3)
			{
				return new Vector2(30 + 40 * (col + fm.getrowoffset(row)) + (float)anim, -40 - 40 * row);
			}
			else if (stat == 2)
			{
				return new Vector2(30 + 40 * (col + fm.getrowoffset(row)) + (float)anim, -40 - 40 * row);
			}
			else
			{
				return new Vector2(30 + 40 * (col + fm.getrowoffset(row)), -40 - 40 * row);
			}
		}
		/// <summary>
		/// Counts the other active items in the same row that have a smaller ocol. With ocols 0, 2
		/// and 5 where 2 is hidden, the item with ocol 5 gets col 1.
		/// </summary>
		public int getcol()
		{
			int ncol = 0;
			for (int p = 0; p < fm.fmitems.Count; p++)
			{
				if (fm.fmitems[p].row == row && fm.fmitems[p].o != o)
				{
					if (fm.fmitems[p].stat == 1 || fm.fmitems[p].stat == 3)
					{
						if (fm.fmitems[p].ocol < ocol)
						{
							ncol++;
						}
					}
				}
			}
			return ncol;

		}
		public void setactive(bool a, bool nomove = false)
		{
			if (a)
			{
				if (!isactive())
				{
					fm.pleasecheckmenu = true;
					o.SetActive(true);
					stat = 3;
					// Showing starts anim at sx+100, just past the right edge, and update decays
					// it toward 0; nomove starts it at 1, so the item appears nearly in place.
					anim = nomove ? 1f : sx + 100;
					setpos(getposition(), false);
					col = getcol();
				}
			}
			else
			{
				if (isactive())
				{
					fm.pleasecheckmenu = true;
					stat = 2;
					anim = 1f;
				}
			}
		}
		public bool isactive()
		{
			return (stat == 1 || stat == 3);
		}
		public void setpos(Vector2 v, bool endmove)
		{
			if (fm.rightmask != null && fm.rightmask[row] != null)
			{
				fm.rightmask[row].SetActive(false);
			}
			if (fm.leftmask != null && fm.leftmask[row] != null)
			{
				// The left mask shows whenever the row is scrolled left. The right mask is hidden
				// while the item moves and is shown again only when a finished move leaves the
				// item's right edge, x+25, beyond the width sx.
				fm.leftmask[row].SetActive(fm.getrowoffset(row) < 0);
			}
			o.GetComponent<RectTransform>().anchoredPosition = v;
			if (v.x + 25 > sx & endmove)
			{
				if (fm.rightmask != null && fm.rightmask[row] != null)
				{
					fm.rightmask[row].SetActive(true);
					fm.rightmask[row].GetComponent<RectTransform>().anchoredPosition = new Vector2(sx - 20, v.y);
				}
			}
		}
	}
	bool pleasecheckmenu;
	public void checkmenuitems()
	{
		if (!pleasecheckmenu) return;
		for (int j = 0; j < fmitems.Count; j++)
		{
			for (int k = 0; k < fmitems.Count; k++)
			{
				// Two active items in one row that share a col mean the columns are stale, so
				// every item is laid out again.
				if (fmitems[j].row == fmitems[k].row && (k != j) && fmitems[j].col == fmitems[k].col && fmitems[j].isactive() && fmitems[k].isactive())
				{
					refreshallbuttons();
					pleasecheckmenu = false;
					return;
				}
			}
		}
		for (int j = 0; j < fmitems.Count; j++)
		{
			// An active item with col above 0 needs an active neighbour at col-1 in its row; a gap
			// also forces a full relayout.
			bool ok = !fmitems[j].isactive() || fmitems[j].col == 0;
			for (int k = 0; k < fmitems.Count; k++)
			{
				if(fmitems[j].isactive() && fmitems[k].isactive())
				{
					if(fmitems[j].row == fmitems[k].row && fmitems[ j ] .col-1== fmitems[k].col)
					{
						ok = true;
					}
				}
			}
			if(!ok)
			{
				refreshallbuttons();
				pleasecheckmenu = false;
				return;
			}
		}

		pleasecheckmenu = false;
		return;
	}
	public void additem(GameObject o, int _row, int _ocol, bool a = false)
	{
		fmitems.Add(new fmitem(this,o, _row, _ocol));
		setitemactive(o, a);
	}
	void setrowoffset(int row, int offset)
	{
		// Pads the list with zero offsets so that any row index can be set.
		for (; rowsoffset.Count <= row;)
		{
			rowsoffset.Add(0);
		}
		rowsoffset[row] = offset;
		return;
	}
	public int getrowoffset(int row)
	{
		int o = 0;
		if (rowsoffset.Count > row)
		{
			o = rowsoffset[row];
		}
		return o;
	}
	public void scrollleft(int row)
	{
		setrowoffset(row, getrowoffset(row) - 1);
		refreshallbuttons();
	}
	public void scrollright(int row)
	{
		setrowoffset(row, getrowoffset(row) + 1);
		refreshallbuttons();
	}
	static float sx;
	static float sy;
	public GameObject[] leftmask;
	public GameObject[] rightmask;
	public void updatesize(GameObject surface)
	{
		RectTransform testrt = surface.GetComponent<RectTransform>();
		sx = testrt.sizeDelta.x;
		sy = testrt.sizeDelta.y;
		// A resize drops every row's scroll offset.
		rowsoffset = new List<int>();
		refreshallbuttons();

	}
	public void refreshallbuttons()
	{
		int k;
		// Hides every item, then reshows the ones that were active with nomove, so getcol runs
		// again for each. During the second loop, items later in the list still have stat 2 and
		// are not counted by getcol.
		bool[] a = new bool[fmitems.Count];
		for(k=0; k < fmitems.Count; k++)
		{
			a[k] = fmitems[k].isactive();
			fmitems[k].setactive(false);
		}
		for (k = 0; k < fmitems.Count; k++)
		{
			if (a[k])
				fmitems[k].setactive(true, true);
		}
	}

	public void setendoflinesmask(GameObject[] left, GameObject[] right)
	{
		leftmask = left;
		rightmask = right;
	}
	public void setitemactive(GameObject o, bool a)
	{
		for (int j = 0; j < fmitems.Count; j++)
		{
			if (fmitems[j].o == o)
			{
				bool wasactive = fmitems[j].isactive();
				fmitems[j].setactive(a);
				if (!a && wasactive)
				{
					// Hiding an item in a scrolled row resets that row's scroll to 0 and lays
					// everything out again.
					if (getrowoffset(fmitems[j].row) != 0)
					{
						setrowoffset(fmitems[j].row, 0);
						refreshallbuttons();
					}
				}
			}
		}
	}
	void Start()
	{

	}

	public void update()
	{
		for (int j=0; j< fmitems.Count; j++)
		{
			if (fmitems[j].stat == 2)
			{
				if (fmitems[j].anim < sx+100)
				{
					// Sliding out grows anim by a fifth on each call, from 1 up to sx+100; with sx
					// 800 that takes about 38 calls. The position is left alone until anim passes
					// 1.21, so the first call does not move the item.
					fmitems[j].anim += fmitems[j].anim / 5;
					if (fmitems[j].anim >= sx + 100)
					{
						fmitems[j].anim = sx + 100;
						fmitems[j].stat -= 2;
						fmitems[j].o.SetActive(false);
						fmitems[j].col = -1;
					}
					if (fmitems[j].anim > 1.21f)
					{
						fmitems[j].setpos(fmitems[j].getposition(), false);
					}
				}
			}
			else if (fmitems[j].stat == 3)
			{
				if (fmitems[j].anim > 0)
				{
					bool endmove = false;
					// Sliding in shrinks anim by a fifth on each call until it falls below 0.0001.
					// It then snaps to 0, marks the item settled and lets setpos place the
					// right-edge mask.
					fmitems[j].anim -= fmitems[j].anim / 5;
					if (fmitems[j].anim < 0.0001)
					{
						fmitems[j].anim = 0;
						fmitems[j].stat -= 2;
						endmove = true;
					}
					fmitems[j].setpos(fmitems[j].getposition(), endmove);
				}
			}
		}
	}
}
