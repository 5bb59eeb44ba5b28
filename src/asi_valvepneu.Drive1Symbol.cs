/*
 * Draws one of a family of small line-art symbols onto the current drawing surface, placed against
 * a reference x position (`beginpos`) and a vertical offset (`yoffset`). A numeric `drive` code
 * selects the shape, and a nonzero `proportionnal` flag switches to a separate set of three shapes
 * and skips everything else. An optional text label is drawn first. Every point goes through the
 * rotation-aware wrappers (`MoveToEx_`, `LineTo_`, `Ellipse_`, `Polygon_`, `Chord_`, `DrawText_`),
 * which take `rotation` as their first argument. The method never restores the pen or brush it
 * selects, so the caller inherits whatever the chosen case selected last. Only drives 14, 15 and
 * 16 write the `xmec`/`ymec` connection point.
 */
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;
partial class asi_valvepneu: lorvenor.asi.asiobj
    {

		// *******************************************************************************************
		// drawdrive1
		// *******************************************************************************************
		//==============================================================================================
		//TITLE: 		drawdrive1
		//
		//	Trace de la vanne
		//
		//INPUT:		model, prop, proportionnal, rotation, beginpos, drive, yoffset, mobilpen, staticpen,
		//			connexionopen, driveelecmecvalue, driveelecmecsymbol, etat
		//INPUT/OUTPUT: 	xmec, ymec
		//==============================================================================================
		private void drawdrive1(int model, float prop, int proportionnal, int rotation, uint beginpos, int drive, int yoffset, gdiobj mobilpen, gdiobj staticpen, gdiobj connexionopen, int driveelecmecvalue, char[] driveelecmecsymbol, uint etat, ref int xmec, ref int ymec)
		{
			int X;
			int Y;
			// Shared scratch value: the zigzag pitch in proportional drive 1, and the mirror base
			// in drive 10.
			int decal;
			Rect szrect;
			decimal[,] poly;
			int j;
			gdiobj crayonieme;

			// A label is drawn only when the first character is not the terminator, so an empty
			// symbol array means no label. The array itself must be non-null and hold at least one
			// element, or this index fails.
			if (driveelecmecsymbol[0] != '\0')
			{
				szrect = new Rect();
				// The rectangle collapses to a single point at (beginpos-40, yoffset+10), so the
				// text is placed against that point rather than fitted in a box.
				szrect.right = (int)beginpos - 40;
				szrect.left = (int)beginpos - 40;
				szrect.top = (int)(yoffset + 10);
				szrect.bottom = (int)(yoffset + 10);
				SetBkMode(0);
				SetTextColor(RGB((uint)0, (uint)0, (uint)0));
				// The length passed is the full array length, not the length of the string that
				// `cstos` returns.
				DrawText_(rotation, asiproperties.cstos(driveelecmecsymbol), driveelecmecsymbol.Length, ref szrect, 293u);
			}

			// Proportional symbols are handled entirely in this block. The early return below
			// means the main switch never runs for them.
			if (proportionnal != 0)
			{
				switch (drive)
				{
                    case 1:
                        // Only the upper bound is clamped. A `prop` below zero is not raised, so
                        // it gives a smaller or even negative pitch.
                        if (prop > 1.0F)
                        {
                            prop = 1.0F;
                        }

                        // Pitch grows with `prop`. For example, prop=0.5 gives 2+(int)4.0=6, so
                        // the five segments span 30 units; prop=1 gives 10 and spans 50 units;
                        // prop=0 gives the minimum of 2.
                        decal = 2 + ((int)(8.0 * prop));
                        SelectObject(mobilpen);
                        // A five-segment zigzag runs leftward from beginpos. Its points alternate
                        // between y=40 and y=20, and each step moves left by one pitch.
                        MoveToEx_(rotation, (decimal)beginpos, (decimal)(40 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - decal), (decimal)(20 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - (decal * 2)), (decimal)(40 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - (decal * 3)), (decimal)(20 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - (decal * 4)), (decimal)(40 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - (decal * 5)), (decimal)(20 + yoffset));
                        
                        break;

                        // Two horizontal lines at y 20 and 30 run from beginpos-25 to beginpos. A
                        // vertical bar at beginpos-25 crosses them, and a small ellipse is drawn
                        // above the bar.
                        case 2:
                        SelectObject(mobilpen);
                        SelectObject(GetStockObject(NULL_BRUSH));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(20 + yoffset), null);
                        LineTo_(rotation, (decimal)(beginpos), (decimal)(20 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                        LineTo_(rotation, (decimal)(beginpos), (decimal)(30 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(18 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(35 + yoffset));
                        Ellipse_(rotation, (decimal)((int)beginpos - 28), (decimal)(19 + yoffset), (decimal)((int)beginpos - 21), (decimal)(13 + yoffset));

						break;
					// A three-sided box runs from beginpos to beginpos-25 between y 22 and 38,
					// with a diagonal inside it. A longer diagonal from (beginpos-10, 44) to
					// (beginpos-20, 16) gets two short strokes at its upper end, forming an arrow
					// tip.
					case 3:
                        SelectObject(mobilpen);
                        MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                        LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(22 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(38 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(44 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(16 + yoffset));
                        LineTo_(rotation, (decimal)((int)beginpos - 21), (decimal)(20 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 20), (decimal)(16 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 17), (decimal)(19 + yoffset));
                        // This stem starts at the fixed x of -30, not at a position relative to
                        // `beginpos`, and ends at the box's left side on y=30.
                        MoveToEx_(rotation, -30, (decimal)(30 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset));

                        break;
				}

                // Returning here keeps proportional symbols from also getting a non-proportional
                // drawing. A `drive` value other than 1, 2 or 3 draws nothing beyond the optional
                // label.
                return;
			}

			// In the non-proportional path, a drive code with no matching case draws nothing
			// beyond the label and leaves `xmec`/`ymec` unchanged.
			switch (drive)
			{
                case 14:
                case 15:
                case 16:
                    
                    // Three vertices in x,y pairs, later passed to `Polygon_` with a count of 3.
                    poly = new decimal[3, 2];
                   
                    SelectObject(mobilpen);
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    // A horizontal shaft at y=50 runs from beginpos-40 to beginpos-10. The filled
                    // triangle built next puts its tip at the shaft's right end, (beginpos-10,
                    // 50), with its base 5 units to the left, spanning y 47 to 53.
                    MoveToEx_(rotation, (decimal)((int)beginpos - 40), (decimal)(50 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(50 + yoffset));
                    poly[0,0] = (decimal) ((int)beginpos - 10);
                    poly[0,1] = (decimal) (50 + yoffset);
                    poly[1,0] = (decimal) ((int)beginpos - 15);
                    poly[1,1] = (decimal) (53 + yoffset);
                    poly[2,0] = (decimal) ((int)beginpos - 15);
                    poly[2, 1] = (decimal) (47 + yoffset);
                    Polygon_(rotation, poly, 3);

                    SelectObject(GetStockObject(NULL_BRUSH));
                    // A value of 1 draws a single 20-unit circle at the right end with a black dot
                    // at its centre (beginpos-10, 20). Any other value moves the circle to the
                    // left end (beginpos-50 to beginpos-30). It then adds two parallel
                    // horizontals, two slanted strokes, a small circle between them, and a dot in
                    // the left circle.
                    if (driveelecmecvalue == 1)
                    {
                        Ellipse_(rotation, (decimal) ((int)beginpos - 20), (decimal)(10 + yoffset), (decimal)beginpos, (decimal)(30 + yoffset));
                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, (decimal)((int)beginpos - 12), (decimal)(18 + yoffset), (decimal)((int)beginpos - 8), (decimal)(22 + yoffset));
                    }
                    else
                    {
                        Ellipse_(rotation, (decimal)((int)beginpos - 50), (decimal)(10 + yoffset), (decimal)((int)beginpos - 30), (decimal)(30 + yoffset));
                        MoveToEx_(rotation, (decimal)beginpos, (decimal)(35 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(35 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 22), (decimal)(34 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 32), (decimal)(24 + yoffset));
                        MoveToEx_(rotation, (decimal)beginpos, (decimal)(41 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(41 + yoffset));
                        MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(40 + yoffset), null);
                        LineTo_(rotation, (decimal)((int)beginpos - 37), (decimal)(28 + yoffset));
                        Ellipse_(rotation, (decimal)((int)beginpos - 18), (decimal)(34 + yoffset), (decimal)((int)beginpos - 26), (decimal)(42 + yoffset));
                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, (decimal)((int)beginpos - 42), (decimal)(18 + yoffset), (decimal)((int)beginpos - 38), (decimal)(22 + yoffset));
                    }

                    // The connection marker uses its own pen and the null brush, and is drawn as a
                    // radius-6 circle.
                    SelectObject(connexionopen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    // The centre x is the fixed value -60, not a position relative to `beginpos`.
                    // Only y follows `yoffset`, as 20+yoffset.
                    X = (int)-60;
                    Y = (int) (20 + yoffset);
                    Ellipse_(rotation, X - 6, Y - 6, X + 6, Y + 6);
                    // This is the only place the `ref` outputs are assigned. For every other drive
                    // code, the caller's `xmec` and `ymec` come back unchanged.
                    xmec = X;
                    ymec = Y;

				break;

			case 5:
                
                SelectObject(mobilpen);
                SelectObject(GetStockObject(NULL_BRUSH));
                // Every shape in this case sits 10 units lower than the same coordinates in drives
                // 14–16. For example, the circle spans y 20 to 40 when `yoffset` is 0.
                yoffset += 10;

                // A value of 1 draws the circle on the right with short ticks from beginpos-2 to
                // beginpos at y 14 and 26. Otherwise the circle moves left and the two lines
                // stretch from beginpos-32 all the way to beginpos.
                if (driveelecmecvalue == 1)
                {
                    Ellipse_(rotation, (decimal)((int)beginpos - 20), (decimal)(10 + yoffset), (decimal)beginpos, (decimal)(30 + yoffset));
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    Ellipse_(rotation, (decimal)((int)beginpos - 12), (decimal)(18 + yoffset), (decimal)((int)beginpos - 8), (decimal)(22 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 2), (decimal)(14 + yoffset), null);
                    LineTo_(rotation, (decimal)beginpos, (decimal)(14 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 2), (decimal)(26 + yoffset), null);
                    LineTo_(rotation, (decimal)beginpos, (decimal)(26 + yoffset));
                }
                else
                {
                    Ellipse_(rotation, (decimal)((int)beginpos - 50), (decimal)(10 + yoffset), (decimal)((int)beginpos - 30), (decimal)(30 + yoffset));
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    Ellipse_(rotation, (decimal)((int)beginpos - 42), (decimal)(18 + yoffset), (decimal)((int)beginpos - 38), (decimal)(22 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 32), (decimal)(14 + yoffset), null);
                    LineTo_(rotation, (decimal)beginpos, (decimal)(14 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 32), (decimal)(26 + yoffset), null);
                    LineTo_(rotation, (decimal)beginpos, (decimal)(26 + yoffset));
                }

				// Undoing the shift keeps `yoffset` equal to its passed value for the rest of this
				// case.
				yoffset -= 10;
                break;
			case 1:
			case 18: // Vanne tout ou rien ou motor
                SelectObject(mobilpen);
                // With `beginpos` at 0, the zigzag has five segments on a 5-unit pitch. Any other
                // position gives three segments on a pitch of about 8. Both versions end at
                // beginpos-25.
                if (beginpos == 0)
                {
                    MoveToEx_(rotation, (decimal)(beginpos), (decimal)(40 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 5), (decimal)(20 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(40 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 15), (decimal)(20 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(40 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(20 + yoffset));
                }
                else
                {
                    MoveToEx_(rotation, (decimal)(beginpos), (decimal)(20 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 8), (decimal)(40 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 16), (decimal)(20 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(40 + yoffset));
                }

                // Only drive 18 adds a slanted stroke across the zigzag, from (beginpos-10, 10)
                // down to (beginpos-15, 50). A filled arrowhead sits at the stroke's upper end.
                if (drive == 18)
                {  // Motor
                    poly = new decimal[3, 2];

                    MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(10 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 15), (decimal)(50 + yoffset));

                    // The black brush stays selected after this block, so the caller sees a filled
                    // brush after drive 18.
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    poly[0, 0] = (decimal)((int)beginpos - 10);
                    poly[0, 1] = (decimal)(10 + yoffset);
                    poly[1, 0] = (decimal)((int)beginpos - 13);
                    poly[1, 1] = (decimal)(15 + yoffset);
                    poly[2, 0] = (decimal)((int)beginpos - 8);
                    poly[2, 1] = (decimal)(15 + yoffset);
                    Polygon_(rotation, poly, 3);
                }

				break;
			case 17:// vanne Out Of Service
                SelectObject(mobilpen);
                SelectObject(GetStockObject(NULL_BRUSH));

                // An `etat` of 0 draws the bar upright at beginpos-25 with its small circle above
                // it. Any other state tilts the bar from (beginpos-18, 18) to (beginpos-27, 35),
                // shifts the circle right, and shortens the top line to start at beginpos-20.
                if (etat == 0)
                {
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(20 + yoffset), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(20 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(30 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(18 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(35 + yoffset));
                    Ellipse_(rotation, (decimal)((int)beginpos - 28), (decimal)(19 + yoffset), (decimal)((int)beginpos - 21), (decimal)(13 + yoffset));
                }
                else
                {
                    MoveToEx_(rotation, (decimal)((int)beginpos - 20), (decimal)(20 + yoffset), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(20 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(30 + yoffset));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 18), (decimal)(18 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 27), (decimal)(35 + yoffset));
                    Ellipse_(rotation, (decimal)((int)beginpos - 20), (decimal)(19 + yoffset), (decimal)((int)beginpos - 13), (decimal)(13 + yoffset));
                }

				break;
			case 10:
                // Each y below is computed as decal-(k+yoffset), which equals 50+yoffset-k. This
                // mirrors the shape vertically about yoffset+25. For example, with yoffset=0, k=20
                // lands at y=30 and k=40 lands at y=10.
                decal = 50 + 2 * yoffset;
                SelectObject(mobilpen);

                if (etat == 0)
                {
                    // `etat` 0 draws the wider version, which starts 25 units left of `beginpos`.
                    // Any other state compresses the same pattern to start 15 units left and ends
                    // the wave at beginpos itself.
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(decal - (20 + yoffset)), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(decal - (20 + yoffset)));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(decal - (30 + yoffset)), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(decal - (30 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 18), (decimal)(decal - (25 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 14), (decimal)(decal - (30 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(decal - (25 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 6), (decimal)(decal - (30 + yoffset)));
                    LineTo_(rotation, (decimal)((int)(beginpos)), (decimal)(decal - (30 + yoffset)));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(decal - (35 + yoffset)), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(decal - (40 + yoffset)));
                }
                else
                {
                    MoveToEx_(rotation, (decimal)((int)beginpos - 15), (decimal)(decal - (20 + yoffset)), null);
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(decal - (20 + yoffset)));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 15), (decimal)(decal - (30 + yoffset)), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(decal - (30 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 8), (decimal)(decal - (25 + yoffset)));
                    LineTo_(rotation, (decimal)((int)beginpos - 4), (decimal)(decal - (30 + yoffset)));
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(decal - (25 + yoffset)));
                    LineTo_(rotation, (decimal)(beginpos), (decimal)(decal - (30 + yoffset)));
                    MoveToEx_(rotation, (decimal)((int)beginpos - 8), (decimal)(decal - (35 + yoffset)), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 8), (decimal)(decal - (40 + yoffset)));
                }

				break;
			// Two horizontals at y 25 and 35 and a vertical bar at beginpos-20 form the base. The
			// chord is added after them.
			case 2:
				// vanne secteur de cylindre
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(35 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(35 + yoffset));
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(25 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(25 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 20), (decimal)(20 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(40 + yoffset));

                SelectObject(GetStockObject(NULL_BRUSH));
                // The chord's two end points are the top and bottom centres of its 20-unit box,
                // (beginpos-20, 20) and (beginpos-20, 40). The chord therefore cuts the circle in
                // half, and the arc direction set here decides which half is drawn.
                SetArcDirection_(rotation, 1);
                SetArcDirection_(rotation, 1);
                Chord_(rotation, (decimal)((int)beginpos - 30), (decimal)(20 + yoffset), (decimal)((int)beginpos - 10), (decimal)(40 + yoffset), (decimal)((int)beginpos - 20), (decimal)(20 + yoffset), (decimal)((int)beginpos - 20), (decimal)(40 + yoffset));
  				break;
		case 19:
				// `j` is always zero here, so these lines match the base lines of drive 2, drawn
				// without the chord.
				j = 0;
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(j + 35 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(j + 35 + yoffset));
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(j + 25 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(j + 25 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 20), (decimal)(j + 20 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(j + 40 + yoffset));
				break;
               
			// Both codes share a three-sided box from beginpos to beginpos-25 between y 22 and 38.
			// They differ only in which way the inner triangle points.
			case 8:
			case 9:
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));

                // For drive 8 the triangle's apex is on the right, at (beginpos-13, 30). For drive
                // 9 the apex moves to the left side at (beginpos-25, 30), and the base stands at
                // beginpos-13.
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

                // A stem runs from the box's left side to the fixed x of -30. It is followed by a
                // vertical bar at beginpos-12 and a diagonal from the top-right corner down to
                // (beginpos-10, 38).
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                LineTo_(rotation, -30, (decimal)(30 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 12), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 12), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(38 + yoffset));

                break;
			case 3:
				szrect = new Rect();
				// The label box spans x beginpos-15 to beginpos-5 and y 10 to 20 above `yoffset`.
				// Its top is passed the larger value, 20+yoffset.
				SetRect(ref szrect, (decimal)((int)beginpos - 15), (decimal)(20 + yoffset), (decimal)((int)beginpos - 5), (decimal)(10 + yoffset));

                // `model` is read only here. Models 5, 6 and 8 get the label "14", and every other
                // model gets "12".
                if ((model == 5) || (model == 6) || (model == 8))
                {
                    DrawText_(rotation, "14", 2, ref szrect, 261u);
                }
                else
                {
                    DrawText_(rotation, "12", 2, ref szrect, 261u);
                }

                // A separate pen object is built from the `mobilpen` value and used only for the
                // stem drawn further down. A new one is created on every call that reaches this
                // case.
                crayonieme = new gdiobj(1, mobilpen.value, (uint)2);
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)((int)beginpos - 22), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(30 + yoffset));
                // A closed triangle has its apex at (beginpos-10, 30) and its base along
                // x=beginpos-22. A short line then carries on from the apex to beginpos.
                LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(22 + yoffset));

                MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(30 + yoffset), null);
                LineTo_(rotation, (decimal)(beginpos), (decimal)(30 + yoffset));
                SetBkMode(0);
                // The stem runs from the triangle's base at (beginpos-22, 30) to the fixed x of
                // -30, drawn with the pen built above.
                SelectObject(crayonieme);
                MoveToEx_(rotation, (decimal)((int)beginpos - 22), (decimal)(30 + yoffset), null);
                LineTo_(rotation, -30, (decimal)(30 + yoffset));
                // This is the only case that leaves `staticpen` selected on exit. Every other case
                // ends with `mobilpen` or `connexionopen` still selected.
                SelectObject(staticpen);
				break;
			case 7:
                
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                // A left-pointing triangle has its apex at (beginpos-25, 30) and its base on a
                // vertical bar at beginpos-13. A stem then runs from the apex to x=-30. This
                // matches drive 9 without the extra bar and diagonal.
                MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                LineTo_(rotation, -30, (decimal)(30 + yoffset));
				break;
			case 13:
                
                poly = new decimal[3, 2];

                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                // The inner rectangle spans beginpos-25 to beginpos-13 and has one diagonal. The
                // filled triangle to its right has its apex at (beginpos, 30), pointing right.
                MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));

                SelectObject(GetStockObject(BLACK_BRUSH));
                poly[0, 0] = (decimal)((int)beginpos - 12);
                poly[0, 1] = (decimal)(22 + yoffset);
                poly[1, 0] = (decimal)beginpos;
                poly[1, 1] = (decimal)(30 + yoffset);
                poly[2, 0] = (decimal)((int)beginpos - 13);
                poly[2, 1] = (decimal)(38 + yoffset);
                Polygon_(rotation, poly, 3);

                // The null brush is re-selected after the fill, so the next filled shape drawn by
                // the caller is not painted black by accident.
                SelectObject(GetStockObject(NULL_BRUSH));
                break;
			case 11:
                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                // This draws the same outline triangle and inner rectangle as drive 13, but the
                // triangle is only stroked and never filled. The brush selection is left
                // untouched.
                MoveToEx_(rotation, (decimal)((int)beginpos - 12), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)(beginpos), (decimal)(30 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 12), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 22), (decimal)(38 + yoffset));
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 13), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                break;
			case 4:
            case 12:

                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                // The diagonal runs from (beginpos-10, 22) to (beginpos-20, 38).
                MoveToEx_(rotation, (decimal)((int)beginpos - 10), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(38 + yoffset));

                // Drive 12 adds two L-shaped leads from the fixed x of -30. One runs at y=10 down
                // to the diagonal's top end, and the other runs at y=50 up to its bottom end.
                if (drive == 12)
                {
                    MoveToEx_(rotation, -30, (decimal)(10 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(10 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 10), (decimal)(22 + yoffset));
                    MoveToEx_(rotation, -30, (decimal)(50 + yoffset), null);
                    LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(50 + yoffset));
                    LineTo_(rotation, (decimal)((int)beginpos - 20), (decimal)(38 + yoffset));
                }
				break;
			case 6:
                poly = new decimal[3, 2];

                SelectObject(mobilpen);
                MoveToEx_(rotation, (decimal)(beginpos), (decimal)(22 + yoffset), null);
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(22 + yoffset));
                LineTo_(rotation, (decimal)((int)beginpos - 25), (decimal)(38 + yoffset));
                LineTo_(rotation, (decimal)(beginpos), (decimal)(38 + yoffset));
                // A filled triangle points right. Its base is on the box's left side at
                // beginpos-25, and its apex is at (beginpos-13, 30).
                SelectObject(GetStockObject(BLACK_BRUSH));
                poly[0, 0] = (decimal)((int)beginpos - 25);
                poly[0, 1] = (decimal)(22 + yoffset);
                poly[1, 0] = (decimal)((int)beginpos - 13);
                poly[1, 1] = (decimal)(30 + yoffset);
                poly[2, 0] = (decimal)((int)beginpos - 25);
                poly[2, 1] = (decimal)(38 + yoffset);
                Polygon_(rotation, poly, 3);
                SelectObject(GetStockObject(NULL_BRUSH));
                // The stem starts at the triangle's base on y=30 and runs to the fixed x of -30,
                // like the stems in drives 3, 7, 8 and 9.
                MoveToEx_(rotation, (decimal)((int)beginpos - 25), (decimal)(30 + yoffset), null);
                LineTo_(rotation, -30, (decimal)(30 + yoffset));

                break;
			}
		}
    }
