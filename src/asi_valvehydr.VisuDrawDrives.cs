/*
 * Draws the actuator symbols at the two ends of a valve drawing and works out a horizontal offset
 * from the valve's state. visudrawdrive1 draws to the left, with shapes spanning beginpos-25 to
 * beginpos and signal lines running out to x = -30. visudrawdrive2 draws the mirror image to the
 * right, spanning beginpos+100 to beginpos+125, with lines running out to an x that depends on
 * model. Both pick truepen or falsepen from the state flags before each stroke, and they leave
 * whichever pen they last selected in place. computepos reads and clamps fields of D, and for
 * model 8 writes lastetat; it does not call either drawing method.
 */
using UnityEngine;

internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
	/// <summary>
	/// Draws the left-hand actuator chosen by drive, with every point measured back from beginpos
	/// and down from yoffset. The box shapes span y = 22..38 around a centre line at y = 30, and
	/// rotation is passed unchanged to every MoveToEx_ and LineTo_ call. beginpos is cast to int
	/// before subtracting, so a small beginpos gives negative x instead of wrapping: beginpos 10
	/// gives 10 - 22 = -12. Codes 5, 10, 14, 15, 16 and any code not listed draw nothing.
	/// </summary>
	private void visudrawdrive1(int proportionnal, int rotation, uint beginpos, int drive, int yoffset, lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowopen, int driveelecmecvalue, int drivepneuvalue, uint etat, uint visuelec1, uint visuelec2)
	{
		// Any nonzero proportionnal returns before anything is drawn or selected, so the current
		// pen stays as the caller left it.
		if (proportionnal != 0)
		{
			return;
		}
		switch (drive)
		{
		case 3:
		{
			// The pen colour comes from truepen or falsepen depending on drivepneuvalue. This
			// object is only used for the line out to x = -30 further down.
			lorvenor.asi.gdiobj gdiobj = new lorvenor.asi.gdiobj(1, (drivepneuvalue != 0) ? truepen.value : falsepen.value, 2u);
			// The triangle and its stub are drawn before any SelectObject call, so they use
			// whatever pen was current on entry. With beginpos 100 and yoffset 0, the triangle has
			// corners (78,22), (90,30) and (78,38), and the stub runs from (90,30) to (100,30).
			MoveToEx_(rotation, (decimal)((int)beginpos - 22), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(22 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(30 + yoffset), null);
			LineTo_(rotation, (decimal)beginpos, (decimal)(30 + yoffset));
			SelectObject(gdiobj);
			MoveToEx_(rotation, (decimal)((int)beginpos - 22), (decimal)(30 + yoffset), null);
			LineTo_(rotation, -30m, (decimal)(30 + yoffset));
			// Selecting falsepen after the line means the method never returns with the locally
			// built gdiobj still selected.
			SelectObject(falsepen);
			return;
		}
		// Codes 4 and 12 share the same box with a diagonal stroke, coloured by driveelecmecvalue.
		// Code 12 also gets two extra wires.
		case 4:
		case 12:
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			// The box has three sides and is open toward beginpos. With beginpos 100 and yoffset 0
			// the path is (100,22), (75,22), (75,38), (100,38).
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			// The diagonal runs from beginpos-10 at the top to beginpos-20 at the bottom. The two
			// wires drawn for code 12 attach at exactly these x values.
			MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(38 + yoffset));
			if (drive == 12)
			{
				if (visuelec1 != 0u)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				// The upper wire is coloured by visuelec1 and runs along y = 10 from x = -30, then
				// drops to the top end of the diagonal at y = 22.
				MoveToEx_(rotation, -30m, (decimal)(10 + yoffset), null);
				LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(10 + yoffset));
				LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(22 + yoffset));
				if (visuelec2 != 0u)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				// The lower wire is coloured by visuelec2 and runs along y = 50, then rises to the
				// bottom end of the diagonal at y = 38.
				MoveToEx_(rotation, -30m, (decimal)(50 + yoffset), null);
				LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(50 + yoffset));
				LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(38 + yoffset));
				return;
			}
			return;
		case 5:
		case 10:
		case 14:
		case 15:
		case 16:
			return;
		// Code 6 draws the same open box, plus a chevron with its tip at beginpos-13 pointing
		// toward beginpos. A line from the box's far side runs to x = -30, and the whole shape
		// uses one pen chosen by drivepneuvalue.
		case 6:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
			LineTo_(rotation, -30m, (decimal)(30 + yoffset));
			return;
		// Code 7 reverses the chevron so its tip sits at beginpos-25, and closes it with a
		// vertical bar at beginpos-13.
		case 7:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
			LineTo_(rotation, -30m, (decimal)(30 + yoffset));
			return;
		// Codes 8 and 9 share an outer box and a line to x = -30 coloured by drivepneuvalue. Code
		// 8 points its chevron toward beginpos and code 9 points it away.
		case 8:
		case 9:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			if (drive == 8)
			{
				MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
				LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(30 + yoffset));
				LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			}
			else
			{
				MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
				LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset));
				LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
			}
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
			LineTo_(rotation, -30m, (decimal)(30 + yoffset));
			// The second pen, chosen by driveelecmecvalue, draws a small closed box from
			// beginpos-12 to beginpos with a diagonal inside. Because it is drawn after the outer
			// box, it overwrites that box's right-hand part.
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)((int)beginpos - 12), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 12), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 12), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)beginpos, (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 12), (decimal)(38 + yoffset));
			return;
		// Codes 11 and 13 are drawn entirely with the pen chosen by driveelecmecvalue. They
		// combine a chevron touching beginpos, an inner closed box from beginpos-25 to beginpos-13
		// and a diagonal inside it, and no line leaves the shape.
		case 11:
		case 13:
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)beginpos, (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)beginpos, (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 12), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)beginpos, (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 12), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Draws the right-hand mirror of visudrawdrive1, shifted by 100: each offset -k becomes
	/// +(100+k), so -25 becomes +125 and -10 becomes +110. Lines that run out to x = -30 on the
	/// left end at a model-dependent x here: 160 for model 2, 180 for models 0 and 3, 280 for
	/// models 1 and 4, 220 for model 5, and 340 for models 6, 7 and 8. beginpos stays uint, so the
	/// additions are unsigned.
	/// </summary>
	private void visudrawdrive2(int proportionnal, int model, int rotation, uint beginpos, int drive, int yoffset, lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowopen, int driveelecmecvalue, int drivepneuvalue, uint etat, uint visuelec1, uint visuelec2)
	{
		if (proportionnal != 0)
		{
			return;
		}
		switch (drive)
		{
		case 3:
		{
			// As on the left, the triangle and stub use the pen current on entry, and only the
			// outgoing line uses this locally built object.
			lorvenor.asi.gdiobj gdiobj = new lorvenor.asi.gdiobj(1, (drivepneuvalue != 0) ? truepen.value : falsepen.value, 2u);
			MoveToEx_(rotation, (decimal)(beginpos + 122u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 110u), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 122u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 122u), (decimal)(22 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(30 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 110u), (decimal)(30 + yoffset));
			// SetBkMode is called here only in code 3. It is not restored afterwards.
			SetBkMode(0);
			SelectObject(gdiobj);
			MoveToEx_(rotation, (decimal)(beginpos + 122u), (decimal)(30 + yoffset), null);
			// The model checks are separate ifs, but each model value matches at most one of them,
			// so at most one LineTo_ runs. For a model outside 0..8, only the pen position moves
			// to (beginpos+122, 30) and no line is drawn.
			if (model == 2)
			{
				LineTo_(rotation, 160m, (decimal)(30 + yoffset));
			}
			if (model == 0 || model == 3)
			{
				LineTo_(rotation, 180m, (decimal)(30 + yoffset));
			}
			if (model == 1 || model == 4)
			{
				LineTo_(rotation, 280m, (decimal)(30 + yoffset));
			}
			if (model == 5)
			{
				LineTo_(rotation, 220m, (decimal)(30 + yoffset));
			}
			if (model == 6)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 8)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 7)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			SelectObject(falsepen);
			return;
		}
		case 4:
		case 12:
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			// The box is open toward beginpos+100. With beginpos 0 and yoffset 0 the path is
			// (100,22), (125,22), (125,38), (100,38).
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 110u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 120u), (decimal)(38 + yoffset));
			if (drive == 12)
			{
				// num shifts the x where the two code-12 wires start away from 170. It uses
				// unchecked uint arithmetic, so for model 2 it wraps to 2^32-20, and 170 + num
				// wraps back to 150. The starts are 180 for models 0 and 3, 280 for models 1 and
				// 4, 210 for model 5, 330 for models 6 and 7, 390 for model 8, and 170 for any
				// other model.
				uint num = 0u;
				if (model == 2)
				{
					num -= 20u;
				}
				if (model == 0 || model == 3)
				{
					num += 10u;
				}
				if (model == 1 || model == 4)
				{
					num += 110u;
				}
				if (model == 5)
				{
					num += 40u;
				}
				if (model == 6)
				{
					num += 160u;
				}
				if (model == 8)
				{
					num += 220u;
				}
				if (model == 7)
				{
					num += 160u;
				}
				if (visuelec1 != 0u)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				// The upper wire is coloured by visuelec1 and runs along y = 10 to beginpos+110,
				// then down to the top of the diagonal. The lower wire, coloured by visuelec2,
				// mirrors it at y = 50 and x = beginpos+120.
				MoveToEx_(rotation, (decimal)(170u + num), (decimal)(10 + yoffset), null);
				LineTo_(rotation, (decimal)(beginpos + 110u), (decimal)(10 + yoffset));
				LineTo_(rotation, (decimal)(beginpos + 110u), (decimal)(22 + yoffset));
				if (visuelec2 != 0u)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, (decimal)(170u + num), (decimal)(50 + yoffset), null);
				LineTo_(rotation, (decimal)(beginpos + 120u), (decimal)(50 + yoffset));
				LineTo_(rotation, (decimal)(beginpos + 120u), (decimal)(38 + yoffset));
				return;
			}
			return;
		case 5:
		case 10:
		case 14:
		case 15:
		case 16:
			return;
		// The chevron tip sits at beginpos+113 and points back toward beginpos+100. The outgoing
		// line starts at the box's far side, beginpos+125.
		case 6:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(30 + yoffset), null);
			if (model == 2)
			{
				LineTo_(rotation, 160m, (decimal)(30 + yoffset));
			}
			if (model == 0 || model == 3)
			{
				LineTo_(rotation, 180m, (decimal)(30 + yoffset));
			}
			if (model == 1 || model == 4)
			{
				LineTo_(rotation, 280m, (decimal)(30 + yoffset));
			}
			if (model == 5)
			{
				LineTo_(rotation, 220m, (decimal)(30 + yoffset));
			}
			if (model == 6)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 8)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 7)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			return;
		// Code 7 places the chevron tip at beginpos+125 and adds a vertical bar at beginpos+113.
		case 7:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 113u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 113u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(38 + yoffset));
			if (drivepneuvalue == 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(30 + yoffset), null);
			if (model == 2)
			{
				LineTo_(rotation, 160m, (decimal)(30 + yoffset));
			}
			if (model == 0 || model == 3)
			{
				LineTo_(rotation, 180m, (decimal)(30 + yoffset));
			}
			if (model == 1 || model == 4)
			{
				LineTo_(rotation, 280m, (decimal)(30 + yoffset));
			}
			if (model == 5)
			{
				LineTo_(rotation, 220m, (decimal)(30 + yoffset));
			}
			if (model == 6)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 8)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 7)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			return;
		case 8:
		case 9:
			if (drivepneuvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			// The pneumatic box here starts at beginpos+112, not beginpos+100. This leaves
			// beginpos+100..112 for the small electric box drawn after the outgoing line.
			MoveToEx_(rotation, (decimal)(beginpos + 112u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 112u), (decimal)(38 + yoffset));
			if (drive == 8)
			{
				MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset), null);
				LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(30 + yoffset));
				LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			}
			else
			{
				MoveToEx_(rotation, (decimal)(beginpos + 113u), (decimal)(22 + yoffset), null);
				LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(30 + yoffset));
				LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(38 + yoffset));
			}
			MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(30 + yoffset), null);
			if (model == 2)
			{
				LineTo_(rotation, 160m, (decimal)(30 + yoffset));
			}
			if (model == 0 || model == 3)
			{
				LineTo_(rotation, 180m, (decimal)(30 + yoffset));
			}
			if (model == 1 || model == 4)
			{
				LineTo_(rotation, 280m, (decimal)(30 + yoffset));
			}
			if (model == 5)
			{
				LineTo_(rotation, 220m, (decimal)(30 + yoffset));
			}
			if (model == 6)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 8)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			if (model == 7)
			{
				LineTo_(rotation, 340m, (decimal)(30 + yoffset));
			}
			// The electric part is a closed box from beginpos+100 to beginpos+112 with a diagonal,
			// coloured by driveelecmecvalue. Its right side at beginpos+112 is drawn twice, once
			// by the rectangle path and once by the last stroke.
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 112u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 112u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 110u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 112u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 112u), (decimal)(38 + yoffset));
			return;
		// Codes 11 and 13 use one pen chosen by driveelecmecvalue. They draw an outer box with a
		// chevron whose tip touches beginpos+100, plus vertical bars at +113 and +125 and a
		// diagonal from +114 to +124.
		case 11:
		case 13:
			if (driveelecmecvalue != 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			MoveToEx_(rotation, (decimal)(beginpos + 100u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 112u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 100u), (decimal)(30 + yoffset));
			LineTo_(rotation, (decimal)(beginpos + 112u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 113u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 113u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 125u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 125u), (decimal)(38 + yoffset));
			MoveToEx_(rotation, (decimal)(beginpos + 114u), (decimal)(22 + yoffset), null);
			LineTo_(rotation, (decimal)(beginpos + 124u), (decimal)(38 + yoffset));
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Returns an unsigned offset, based on D.model___, of 0 up to a model-specific maximum. When
	/// D.proportionnal___ is nonzero, the offset is derived from D.petat___; otherwise it comes
	/// from a lookup on the discrete state D.etat___. A model with no matching branch leaves result
	/// at 0.
	/// </summary>
	private uint computepos()
	{
		uint result = 0u;
		if (this.D.proportionnal___ != 0)
		{
			// The clamp writes back into D.petat___, so the stored value itself is limited to
			// -1..1 and not just this computation.
			if (this.D.petat___ < -1f)
			{
				this.D.petat___ = -1f;
			}
			if (this.D.petat___ > 1f)
			{
				this.D.petat___ = 1f;
			}
			// Models 2, 0/3 and 5 scale petat directly by 40, 50 and 60. For petat in 0..1 this
			// gives 0..40, 0..50 and 0..60, so model 0 with petat 0.5 gives 25.
			if (this.D.model___ == 2u)
			{
				result = (uint)(this.D.petat___ * 40f);
			}
			if (this.D.model___ == 0u || this.D.model___ == 3u)
			{
				result = (uint)(this.D.petat___ * 50f);
			}
			// Models 1 and 4 map the whole range -1..1 onto 0..100 with 0 at the midpoint 50. For
			// example, -0.5 gives (1 - 0.5) * 50 = 25, and 0.5 gives 50 + 25 = 75.
			if (this.D.model___ == 1u || this.D.model___ == 4u)
			{
				if (this.D.petat___ < 0f)
				{
					result = (uint)((1f + this.D.petat___) * 50f);
				}
				else
				{
					result = 50u + (uint)(this.D.petat___ * 50f);
				}
			}
			if (this.D.model___ == 5u)
			{
				result = (uint)(this.D.petat___ * 60f);
			}
			// Models 6, 7 and 8 use the same midpoint mapping scaled by 60. The range -1..1
			// becomes 0..120, and petat 0.25 gives 60 + 15 = 75.
			if (this.D.model___ == 6u)
			{
				if (this.D.petat___ < 0f)
				{
					result = (uint)((1f + this.D.petat___) * 60f);
				}
				else
				{
					result = 60u + (uint)(this.D.petat___ * 60f);
				}
			}
			if (this.D.model___ == 8u)
			{
				if (this.D.petat___ < 0f)
				{
					result = (uint)((1f + this.D.petat___) * 60f);
				}
				else
				{
					result = 60u + (uint)(this.D.petat___ * 60f);
				}
			}
			if (this.D.model___ == 7u)
			{
				if (this.D.petat___ < 0f)
				{
					result = (uint)((1f + this.D.petat___) * 60f);
				}
				else
				{
					result = 60u + (uint)(this.D.petat___ * 60f);
				}
			}
			if (this.D.model___ == 8u)
			{
				if (this.D.petat___ < 0f)
				{
					result = (uint)((1f + this.D.petat___) * 60f);
				}
				else
				{
					result = 60u + (uint)(this.D.petat___ * 60f);
				}
			}
		}
		else
		{
			// In discrete mode each model maps etat to a fixed offset. Any etat the model's switch
			// does not list falls to default and gives 0.
			if (this.D.model___ == 2u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 40u;
					break;
				default:
					result = 0u;
					break;
				}
			}
			if (this.D.model___ == 0u || this.D.model___ == 3u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 50u;
					break;
				default:
					result = 0u;
					break;
				}
			}
			// Models 1 and 4 have three states: 0 gives 0, 2 gives the middle 50, and 1 gives the
			// far end 100.
			if (this.D.model___ == 1u || this.D.model___ == 4u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 100u;
					break;
				case 2u:
					result = 50u;
					break;
				default:
					result = 0u;
					break;
				}
			}
			if (this.D.model___ == 5u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 60u;
					break;
				default:
					result = 0u;
					break;
				}
			}
			if (this.D.model___ == 6u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 120u;
					break;
				case 2u:
					result = 60u;
					break;
				default:
					result = 0u;
					break;
				}
			}
			// Model 8 has four states spread in steps of 60. State 0 gives 0, 2 gives 60, 3 gives
			// 120 and 1 gives 180.
			if (this.D.model___ == 8u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 180u;
					break;
				case 2u:
					result = 60u;
					break;
				case 3u:
					result = 120u;
					break;
				default:
					result = 0u;
					break;
				}
				// lastetat is updated only for model 8, and only in discrete mode. It is compared
				// after widening both sides to ulong.
				if ((ulong)this.lastetat != (ulong)((long)((int)this.D.etat___)))
				{
					this.lastetat = this.D.etat___;
				}
			}
			if (this.D.model___ == 7u)
			{
				switch (this.D.etat___)
				{
				case 0u:
					result = 0u;
					break;
				case 1u:
					result = 120u;
					break;
				case 2u:
					result = 60u;
					break;
				default:
					result = 0u;
					break;
				}
			}
		}
		// Several model blocks are separate ifs, but because the model values differ, only the
		// block for the current model assigns result.
		return result;
	}
}
