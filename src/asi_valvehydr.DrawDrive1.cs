/*
 * Draws one glyph for a valve drive, chosen by the numeric drive code, in the strip just left of
 * the horizontal position beginpos and shifted down by yoffset. Every drawing call receives
 * rotation. An optional text label is drawn first. Then proportionnal selects either the large
 * switch of fixed shapes or a three-case switch in which case 1 is scaled by prop. Pen and brush
 * selections stay active from one call to the next, so each SelectObject affects every later
 * outline and fill. Only cases 14 to 16 of the fixed switch write xmec and ymec; every other path
 * leaves the caller's values unchanged.
 */
using static lorvenor.asi;
using UnityEngine;
using Rect = lorvenor.asi.Rect;

internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
	/// <summary>
	/// The glyphs extend left from beginpos, mostly within 50 units, and most sit between yoffset +
	/// 10 and yoffset + 50. Coordinates are computed as (int)(beginpos - n) in unchecked uint
	/// arithmetic, so a small beginpos still yields a negative x. For example, beginpos 0 and n 40
	/// wraps to 4294967256u, which the cast turns into -40. Drive values that no case lists draw
	/// nothing, just like case 0.
	/// </summary>
	private void drawdrive1(int model, float prop, int proportionnal, int rotation, uint beginpos, int drive, int yoffset, gdiobj mobilpen, gdiobj staticpen, gdiobj connexionopen, int driveelecmecvalue, char[] driveelecmecsymbol, uint etat, ref int xmec, ref int ymec)
	{
		// A leading zero character means no label is drawn. The array must have at least one
		// element, because index 0 is read before anything else.
		if (driveelecmecsymbol[0] != 0)
		{
			Rect lpRect = new Rect();
			// The rectangle is collapsed to the single point (beginpos - 40, yoffset + 10), which
			// serves only as the anchor passed to DrawText_.
			lpRect.right = (int)(beginpos - 40);
			lpRect.left = (int)(beginpos - 40);
			lpRect.top = yoffset + 10;
			lpRect.bottom = yoffset + 10;
			// The background mode and text colour set here stay in effect for the case 3 label
			// further down.
			SetBkMode(0);
			SetTextColor(RGB(0u, 0u, 0u));
			DrawText_(rotation, asiproperties.cstos(driveelecmecsymbol), driveelecmecsymbol.Length, ref lpRect, 261 | 0x20);
		}
		// Zero takes the fixed-shape switch. Any other value takes the proportional switch below.
		if (proportionnal == 0)
		{
			switch (drive)
			{
			case 14:
			case 15:
			case 16:
			{
				// Cases 14 to 16 draw a horizontal line from beginpos - 40 to beginpos - 10 at
				// yoffset + 50, ending in a filled three-point head. They then draw a circle whose
				// position depends on driveelecmecvalue, and finally an open link circle.
				decimal[,] arrow = new decimal[3, 2];
				SelectObject(mobilpen);
				SelectObject(GetStockObject(BLACK_BRUSH));
				MoveToEx_(rotation, (int)(beginpos - 40), 50 + yoffset, null);
				LineTo_(rotation, (int)(beginpos - 10), 50 + yoffset);
				arrow[0, 0] = (int)(beginpos - 10);
				arrow[0, 1] = 50 + yoffset;
				arrow[1, 0] = (int)(beginpos - 15);
				arrow[1, 1] = 53 + yoffset;
				arrow[2, 0] = (int)(beginpos - 15);
				arrow[2, 1] = 47 + yoffset;
				Polygon_(rotation, arrow, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				// A value of 1 places the circle at beginpos - 20..beginpos. Any other value moves
				// it to beginpos - 50..beginpos - 30 and adds two slanted strokes with a small
				// ring near the right edge.
				if (driveelecmecvalue == 1)
				{
					Ellipse_(rotation, (int)(beginpos - 20), yoffset + 10, (int)beginpos, yoffset + 30);
					SelectObject(GetStockObject(BLACK_BRUSH));
					Ellipse_(rotation, (int)(beginpos - 12), yoffset + 18, (int)(beginpos - 8), yoffset + 22);
				}
				else
				{
					Ellipse_(rotation, (int)(beginpos - 50), yoffset + 10, (int)(beginpos - 30), yoffset + 30);
					MoveToEx_(rotation, (int)beginpos, yoffset + 35, null);
					LineTo_(rotation, (int)(beginpos - 20), yoffset + 35);
					MoveToEx_(rotation, (int)(beginpos - 22), yoffset + 34, null);
					LineTo_(rotation, (int)(beginpos - 32), yoffset + 24);
					MoveToEx_(rotation, (int)beginpos, yoffset + 41, null);
					LineTo_(rotation, (int)(beginpos - 20), yoffset + 41);
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 40, null);
					LineTo_(rotation, (int)(beginpos - 37), yoffset + 28);
					Ellipse_(rotation, (int)(beginpos - 18), yoffset + 34, (int)(beginpos - 26), yoffset + 42);
					SelectObject(GetStockObject(BLACK_BRUSH));
					Ellipse_(rotation, (int)(beginpos - 42), yoffset + 18, (int)(beginpos - 38), yoffset + 22);
				}
				// The link circle has radius 6 and is centred at a fixed x of -60, independent of
				// beginpos. Its centre is returned through xmec and ymec for the caller to use.
				SelectObject(connexionopen);
				SelectObject(GetStockObject(NULL_BRUSH));
				int xlink = -60;
				int ylink = 20 + yoffset;
				Ellipse_(rotation, xlink - 6, ylink - 6, xlink + 6, ylink + 6);
				xmec = xlink;
				ymec = ylink;
				break;
			}
			case 5:
				SelectObject(mobilpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// Case 5 draws 10 units lower than the other cases. The subtraction after the
				// drawing takes yoffset back to the value it had on entry.
				yoffset += 10;
				// Both variants draw a circle with a filled centre dot and two horizontal strokes
				// reaching to beginpos. With 1, the circle sits at the right edge. Otherwise it
				// sits 30 units further left, and the strokes lengthen from 2 to 32 units.
				if (driveelecmecvalue == 1)
				{
					Ellipse_(rotation, (int)(beginpos - 20), yoffset + 10, (int)beginpos, yoffset + 30);
					SelectObject(GetStockObject(BLACK_BRUSH));
					Ellipse_(rotation, (int)(beginpos - 12), yoffset + 18, (int)(beginpos - 8), yoffset + 22);
					MoveToEx_(rotation, (int)(beginpos - 2), yoffset + 14, null);
					LineTo_(rotation, (int)beginpos, yoffset + 14);
					MoveToEx_(rotation, (int)(beginpos - 2), yoffset + 26, null);
					LineTo_(rotation, (int)beginpos, yoffset + 26);
				}
				else
				{
					Ellipse_(rotation, (int)(beginpos - 50), yoffset + 10, (int)(beginpos - 30), yoffset + 30);
					SelectObject(GetStockObject(BLACK_BRUSH));
					Ellipse_(rotation, (int)(beginpos - 42), yoffset + 18, (int)(beginpos - 38), yoffset + 22);
					MoveToEx_(rotation, (int)(beginpos - 32), yoffset + 14, null);
					LineTo_(rotation, (int)beginpos, yoffset + 14);
					MoveToEx_(rotation, (int)(beginpos - 32), yoffset + 26, null);
					LineTo_(rotation, (int)beginpos, yoffset + 26);
				}
				yoffset -= 10;
				break;
			case 18:
			case 1:
				SelectObject(mobilpen);
				// When beginpos is 0, the zigzag has five segments of 5 units each. Otherwise it
				// has three wider segments, 8 or 9 units apart. Both forms span 25 units, between
				// yoffset + 20 and yoffset + 40.
				if (beginpos == 0)
				{
					MoveToEx_(rotation, beginpos, yoffset + 40, null);
					LineTo_(rotation, (int)(beginpos - 5), yoffset + 20);
					LineTo_(rotation, (int)(beginpos - 10), yoffset + 40);
					LineTo_(rotation, (int)(beginpos - 15), yoffset + 20);
					LineTo_(rotation, (int)(beginpos - 20), yoffset + 40);
					LineTo_(rotation, (int)(beginpos - 25), yoffset + 20);
				}
				else
				{
					MoveToEx_(rotation, beginpos, yoffset + 20, null);
					LineTo_(rotation, (int)(beginpos - 8), yoffset + 40);
					LineTo_(rotation, (int)(beginpos - 16), yoffset + 20);
					LineTo_(rotation, (int)(beginpos - 25), yoffset + 40);
				}
				// Drive 18 adds a diagonal stroke across the zigzag, from (beginpos - 15, yoffset
				// + 50) up to (beginpos - 10, yoffset + 10), and caps its top end with a filled
				// triangle. The black brush is still selected when the case ends.
				if (drive == 18)
				{
					decimal[,] arrowhead = new decimal[3, 2];
					MoveToEx_(rotation, (int)(beginpos - 10), yoffset + 10, null);
					LineTo_(rotation, (int)(beginpos - 15), yoffset + 50);
					SelectObject(GetStockObject(BLACK_BRUSH));
					arrowhead[0, 0] = (int)(beginpos - 10);
					arrowhead[0, 1] = yoffset + 10;
					arrowhead[1, 0] = (int)(beginpos - 13);
					arrowhead[1, 1] = yoffset + 15;
					arrowhead[2, 0] = (int)(beginpos - 8);
					arrowhead[2, 1] = yoffset + 15;
					Polygon_(rotation, arrowhead, 3);
				}
				break;
			case 17:
				SelectObject(mobilpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// Both states draw two horizontal lines and a short cross stroke with a small
				// circle near it. A state of 0 keeps the stroke vertical at beginpos - 25. Any
				// other state tilts the stroke and shifts the circle 7 units to the right.
				if (etat == 0)
				{
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 20, null);
					LineTo_(rotation, beginpos, yoffset + 20);
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
					LineTo_(rotation, beginpos, yoffset + 30);
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 18, null);
					LineTo_(rotation, (int)(beginpos - 25), yoffset + 35);
					// The top coordinate given here is larger than the bottom, so the circle spans
					// yoffset + 13..yoffset + 19.
					Ellipse_(rotation, (int)(beginpos - 28), yoffset + 19, (int)(beginpos - 21), yoffset + 13);
				}
				else
				{
					MoveToEx_(rotation, (int)(beginpos - 20), yoffset + 20, null);
					LineTo_(rotation, beginpos, yoffset + 20);
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
					LineTo_(rotation, beginpos, yoffset + 30);
					MoveToEx_(rotation, (int)(beginpos - 18), yoffset + 18, null);
					LineTo_(rotation, (int)(beginpos - 27), yoffset + 35);
					Ellipse_(rotation, (int)(beginpos - 20), yoffset + 19, (int)(beginpos - 13), yoffset + 13);
				}
				break;
			case 10:
			{
				// ybase - (k + yoffset) works out to yoffset + 50 - k, which flips the shape
				// vertically around yoffset + 25. For example, with yoffset 5, ybase is 60 and k =
				// 20 gives 35, which equals yoffset + 30. With the same yoffset, k = 40 gives 15,
				// which equals yoffset + 10.
				int ybase = 50 + 2 * yoffset;
				SelectObject(mobilpen);
				if (etat == 0)
				{
					MoveToEx_(rotation, (int)(beginpos - 25), ybase - (20 + yoffset), null);
					LineTo_(rotation, beginpos, ybase - (20 + yoffset));
					MoveToEx_(rotation, (int)(beginpos - 25), ybase - (30 + yoffset), null);
					LineTo_(rotation, (int)(beginpos - 20), ybase - (30 + yoffset));
					LineTo_(rotation, (int)(beginpos - 18), ybase - (25 + yoffset));
					LineTo_(rotation, (int)(beginpos - 14), ybase - (30 + yoffset));
					LineTo_(rotation, (int)(beginpos - 10), ybase - (25 + yoffset));
					LineTo_(rotation, (int)(beginpos - 6), ybase - (30 + yoffset));
					LineTo_(rotation, beginpos, ybase - (30 + yoffset));
					MoveToEx_(rotation, (int)(beginpos - 10), ybase - (35 + yoffset), null);
					LineTo_(rotation, (int)(beginpos - 10), ybase - (40 + yoffset));
				}
				else
				{
					MoveToEx_(rotation, (int)(beginpos - 15), ybase - (20 + yoffset), null);
					LineTo_(rotation, beginpos, ybase - (20 + yoffset));
					MoveToEx_(rotation, (int)(beginpos - 15), ybase - (30 + yoffset), null);
					LineTo_(rotation, (int)(beginpos - 10), ybase - (30 + yoffset));
					LineTo_(rotation, (int)(beginpos - 8), ybase - (25 + yoffset));
					LineTo_(rotation, (int)(beginpos - 4), ybase - (30 + yoffset));
					LineTo_(rotation, beginpos, ybase - (25 + yoffset));
					LineTo_(rotation, beginpos, ybase - (30 + yoffset));
					MoveToEx_(rotation, (int)(beginpos - 8), ybase - (35 + yoffset), null);
					LineTo_(rotation, (int)(beginpos - 8), ybase - (40 + yoffset));
				}
				break;
			}
			case 2:
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 35, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 35);
				MoveToEx_(rotation, beginpos, yoffset + 25, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 25);
				MoveToEx_(rotation, (int)(beginpos - 20), yoffset + 20, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 40);
				SelectObject(GetStockObject(NULL_BRUSH));
				// The chord's two end points lie on the vertical line x = beginpos - 20 at the top
				// and bottom of its box, so the chord is that circle's vertical diameter. Only
				// half the circle is drawn, and the value passed to SetArcDirection_ decides which
				// half.
				SetArcDirection_(rotation, 1);
				Chord_(rotation, (int)(beginpos - 30), yoffset + 20, (int)(beginpos - 10), yoffset + 40, (int)(beginpos - 20), yoffset + 20, (int)(beginpos - 20), yoffset + 40);
				break;
			case 19:
			{
				// yshift is always 0, so case 19 draws the same three strokes as case 2 but
				// without the half circle.
				int yshift = 0;
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yshift + 35 + yoffset, null);
				LineTo_(rotation, (int)(beginpos - 20), yshift + 35 + yoffset);
				MoveToEx_(rotation, beginpos, yshift + 25 + yoffset, null);
				LineTo_(rotation, (int)(beginpos - 20), yshift + 25 + yoffset);
				MoveToEx_(rotation, (int)(beginpos - 20), yshift + 20 + yoffset, null);
				LineTo_(rotation, (int)(beginpos - 20), yshift + 40 + yoffset);
				break;
			}
			case 8:
			case 9:
				SelectObject(mobilpen);
				// Drives 8, 9, 6, 7, 13, 11, 4 and 12 all start with this open box: top and bottom
				// edges run from beginpos to beginpos - 25, joined by a left edge, and the right
				// side is left open.
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				// Drive 8 places the outline triangle with its apex to the right, at beginpos -
				// 13. Drive 9 points it left, with its apex at beginpos - 25.
				if (drive == 8)
				{
					MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 22, null);
					LineTo_(rotation, (int)(beginpos - 13), yoffset + 30);
					LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				}
				else
				{
					MoveToEx_(rotation, (int)(beginpos - 13), yoffset + 22, null);
					LineTo_(rotation, (int)(beginpos - 25), yoffset + 30);
					LineTo_(rotation, (int)(beginpos - 13), yoffset + 38);
				}
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
				// -30 is an absolute x, not an offset from beginpos, so this line's length changes
				// with beginpos.
				LineTo_(rotation, -30m, yoffset + 30);
				MoveToEx_(rotation, (int)(beginpos - 12), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 12), yoffset + 38);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 10), yoffset + 38);
				break;
			case 3:
			{
				Rect lpRect2 = new Rect();
				// The top passed here, 20 + yoffset, is larger than the bottom, 10 + yoffset. The
				// text flags given to DrawText_ decide how the label sits against this box.
				SetRect(ref lpRect2, (int)(beginpos - 15), 20 + yoffset, (int)(beginpos - 5), 10 + yoffset);
				// Models 5, 6 and 8 show the label "14". Every other model shows "12".
				if (model == 5 || model == 6 || model == 8)
				{
					DrawText_(rotation, "14", 2, ref lpRect2, 261u);
				}
				else
				{
					DrawText_(rotation, "12", 2, ref lpRect2, 261u);
				}
				// linkpen is built from the colour value of mobilpen. It is selected only for the
				// lead line out to x = -30.
				gdiobj linkpen = new gdiobj(1, mobilpen.value, 2u);
				SelectObject(mobilpen);
				MoveToEx_(rotation, (int)(beginpos - 22), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 10), yoffset + 30);
				LineTo_(rotation, (int)(beginpos - 22), yoffset + 38);
				LineTo_(rotation, (int)(beginpos - 22), yoffset + 22);
				MoveToEx_(rotation, (int)(beginpos - 10), yoffset + 30, null);
				LineTo_(rotation, beginpos, yoffset + 30);
				SetBkMode(0);
				SelectObject(linkpen);
				MoveToEx_(rotation, (int)(beginpos - 22), yoffset + 30, null);
				LineTo_(rotation, -30m, yoffset + 30);
				// This is the only case that selects staticpen before returning. All other cases
				// leave mobilpen selected.
				SelectObject(staticpen);
				break;
			}
			case 6:
			{
				decimal[,] triangle = new decimal[3, 2];
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				SelectObject(GetStockObject(BLACK_BRUSH));
				// The triangle has the same three points as the outline triangle of drive 8, but
				// here it is filled with the black brush. Afterwards the brush is set back to
				// NULL_BRUSH so that later shapes are not filled.
				triangle[0, 0] = (int)(beginpos - 25);
				triangle[0, 1] = yoffset + 22;
				triangle[1, 0] = (int)(beginpos - 13);
				triangle[1, 1] = yoffset + 30;
				triangle[2, 0] = (int)(beginpos - 25);
				triangle[2, 1] = yoffset + 38;
				Polygon_(rotation, triangle, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
				LineTo_(rotation, -30m, yoffset + 30);
				break;
			}
			case 7:
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 13), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 30);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 13), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
				LineTo_(rotation, -30m, yoffset + 30);
				break;
			case 13:
			{
				// Drive 13 draws the box, a square with a diagonal across it, and a filled
				// triangle whose tip reaches beginpos at mid-height. Drive 11 draws the same
				// square and diagonal, but its triangle is only outlined.
				decimal[,] pointer = new decimal[3, 2];
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 13), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 22), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 38);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				SelectObject(GetStockObject(BLACK_BRUSH));
				pointer[0, 0] = (int)(beginpos - 12);
				pointer[0, 1] = yoffset + 22;
				pointer[1, 0] = beginpos;
				pointer[1, 1] = yoffset + 30;
				pointer[2, 0] = (int)(beginpos - 13);
				pointer[2, 1] = yoffset + 38;
				Polygon_(rotation, pointer, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				break;
			}
			case 11:
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 12), yoffset + 22, null);
				LineTo_(rotation, beginpos, yoffset + 30);
				LineTo_(rotation, (int)(beginpos - 12), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 13), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 22), yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 13), yoffset + 38);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				break;
			case 4:
			case 12:
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 10), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 38);
				// Drive 12 adds two leader lines from the absolute x = -30. One runs to the top
				// end of the diagonal at yoffset + 22, and the other to its bottom end at yoffset
				// + 38, each through a corner at yoffset + 10 or yoffset + 50.
				if (drive == 12)
				{
					MoveToEx_(rotation, -30m, yoffset + 10, null);
					LineTo_(rotation, (int)(beginpos - 10), yoffset + 10);
					LineTo_(rotation, (int)(beginpos - 10), yoffset + 22);
					MoveToEx_(rotation, -30m, yoffset + 50, null);
					LineTo_(rotation, (int)(beginpos - 20), yoffset + 50);
					LineTo_(rotation, (int)(beginpos - 20), yoffset + 38);
				}
				break;
			case 0:
				break;
			}
		}
		else
		{
			switch (drive)
			{
			case 1:
			{
				// prop is capped at 1 but has no lower bound. The zigzag pitch is step = 2 +
				// (int)(8 * prop), and five pitches give the total width. For example, prop 0.5
				// gives step 6 and a width of 30, while prop 1 gives step 10 and a width of 50. A
				// negative prop such as -1 gives step -6, so the zigzag runs to the right of
				// beginpos.
				if (prop > 1f)
				{
					prop = 1f;
				}
				int step = 2 + (int)(8.0 * prop);
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 40, null);
				LineTo_(rotation, (int)beginpos - step, yoffset + 20);
				LineTo_(rotation, (int)beginpos - step * 2, yoffset + 40);
				LineTo_(rotation, (int)beginpos - step * 3, yoffset + 20);
				LineTo_(rotation, (int)beginpos - step * 4, yoffset + 40);
				LineTo_(rotation, (int)beginpos - step * 5, yoffset + 20);
				break;
			}
			case 2:
				SelectObject(mobilpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// This shape is the same as state 0 of fixed drive 17.
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 20, null);
				LineTo_(rotation, beginpos, yoffset + 20);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 30, null);
				LineTo_(rotation, beginpos, yoffset + 30);
				MoveToEx_(rotation, (int)(beginpos - 25), yoffset + 18, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 35);
				Ellipse_(rotation, (int)(beginpos - 28), yoffset + 19, (int)(beginpos - 21), yoffset + 13);
				break;
			case 3:
				SelectObject(mobilpen);
				MoveToEx_(rotation, beginpos, yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 22);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 38);
				LineTo_(rotation, beginpos, yoffset + 38);
				MoveToEx_(rotation, (int)(beginpos - 10), yoffset + 22, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 38);
				// The diagonal box of fixed drive 4 gets a longer slanted stroke from yoffset + 44
				// to yoffset + 16, with two short barbs at its upper end. A leader line is also
				// drawn from the absolute x = -30 to the box's left edge at mid-height.
				MoveToEx_(rotation, (int)(beginpos - 10), yoffset + 44, null);
				LineTo_(rotation, (int)(beginpos - 20), yoffset + 16);
				LineTo_(rotation, (int)(beginpos - 21), yoffset + 20);
				MoveToEx_(rotation, (int)(beginpos - 20), yoffset + 16, null);
				LineTo_(rotation, (int)(beginpos - 17), yoffset + 19);
				MoveToEx_(rotation, -30m, yoffset + 30, null);
				LineTo_(rotation, (int)(beginpos - 25), yoffset + 30);
				break;
			}
		}
	}
}
