/*
 * Draws one logic-gate symbol for the object's data D from lines, arcs, rectangles, text and small
 * ellipses, in a local frame where input stubs start at x = 0, the body spans x = 10 to 50 and the
 * output ends at x = 60. Every primitive receives the rotation value along with these local
 * coordinates. AND-type and OR-type models are handled first: a per-count case sets body height
 * and pin positions for 1 and 3 to 16 contacts, and every other count gets a two-pin layout. Each
 * model also selects a classic outline or a labelled box, and a plain output or a bubble. Arcs use
 * a rotation whose low two bits are temporarily turned, and the caller's value is restored before
 * anything else is drawn. A final loop stacks one inverter or buffer per contact, 50 units apart,
 * and rewrites any count above 16 to 1.
 */
using static lorvenor.asi;
using System;

public partial class asi_logice : lorvenor.asi.asiobj
{
	/// <summary>
	/// Draws the symbol for the current D.model___ and D.ncontact___ and returns nothing. Its
	/// effects are the primitives it issues and two writes to D: bit 0 of pleaseredraw___ is
	/// cleared at the start, and a contact count above 16 is rewritten to 1 in the final loop. The
	/// rotation parameter is changed locally around each group of arcs and put back afterwards, so
	/// every straight line, rectangle, label and bubble is drawn with the value the caller passed.
	/// </summary>
	public override void draw___ (gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
	{
		// ANDing with 0xFE clears bit 0 and keeps bits 1 to 7; any bit above bit 7 is cleared as
		// well, because the mask has none set there. This runs before any drawing, so the bit is
		// cleared even when nothing is drawn, for example for an inverter with zero contacts.
		D.pleaseredraw___ &= unchecked((int) 0xFE);

		// Vertical offset for the stacked inverter and buffer symbols in the final loop. It starts
		// at 0 and grows by 50 on every pass, so the symbol drawn on pass k spans y = 50k to 50k +
		// 40, leaving a 10-unit gap before the next one. The AND and OR layouts never read it.
		int decalage = 0;

		// Called once per draw, before the pen is selected and before any primitive, so everything
		// drawn below comes after it.
		resetminmax ();

		// staticpen is the only pen selected in this method, so every stroke below, for every
		// model, uses it; after this only the brush is changed.
		SelectObject (staticpen);

		// Only the AND and OR families draw inside this switch. Any other model value, including
		// the inverter and buffer models, matches no case here, draws nothing yet, and is handled
		// by the loop after the switch.
		switch (D.model___)
		{
			case (uint) gatemodel.and__:
			case (uint) gatemodel.and__inv:
			case (uint) gatemodel.and__inv_inp:
			case (uint) gatemodel.and__inv_out:
				// Body height H follows the contact count: 40 for one to three contacts, then 20
				// more for each further pair (4 and 5 give 60, 6 and 7 give 80, up to 180 for 16),
				// and the output always sits at y = H / 2. Count 2 has no case of its own; like 0
				// or anything above 16 it reaches the default two-pin layout.
				switch (D.ncontact___)
				{
					// One contact: the body has the two-input size, H = 40 with the output at y =
					// 20, and the single contact is drawn as a stub that feeds both body pins.
					case 1:
						// The stock NULL_BRUSH is selected before the bracket, arc, rectangle or
						// bubble is drawn. Every case repeats this selection, so no case depends
						// on a brush left selected by an earlier draw.
						SelectObject (GetStockObject (NULL_BRUSH));
						// and__ and and__inv get the classic outline (straight bracket plus arc);
						// and__inv_inp and and__inv_out get the labelled box. The output-bubble
						// test further down groups the same four models differently, so outline
						// and bubble are chosen independently.
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							// The bracket runs from (30, 0) left to (10, 0), down to (10, H) and
							// right to (30, H), leaving the side at x = 30 open for the arc; here
							// H = 40.
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 40);
							LineTo_ (rotation, 30, 40);
							
							// The arc is drawn with a rotation different from the rest of the
							// gate. getscalex and getscaley are read from the unaltered rotation,
							// and orientation keeps that value so it can be put back once the arc
							// is drawn.
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							// spin is the low two bits of rotation advanced by one quarter step,
							// wrapping through & 0x3: low bits 0 give 1, and low bits 3 give (3 +
							// 1) & 3 = 0.
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							// When exactly one of the two scale values is non-zero the XOR is true
							// and spin advances two more steps, a net three quarters from the
							// original; with both zero or both non-zero it stays one step ahead.
							// Example: low bits 1 with one scale non-zero give 1 + 1 = 2, then (2
							// + 2) & 3 = 0.
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							// Only bits 0 and 1 are replaced by spin; every higher bit of
							// rotation, whatever it carries, reaches SetArcDirection_ and Arc_
							// unchanged.
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// Arc bounding box and start and end points, written first in gate-like
						// coordinates and shifted below. For one and three contacts and for the
						// default, x2 is 50 and beginx is 30; from four contacts up both x2 and
						// beginx equal H + 10. x1, y1, y2, beginy, endx and endy never change with
						// the count.
						int x1 = 10;
						int y1 = 10;
						int x2 = 50;
						int y2 = 40;
							
						int beginx = 30;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							// Every y moves by -70 and every x by -10. For this case that gives
							// box (0, -60) to (40, -30), start (20, -30) and end (20, -60). The
							// box's x span, 0 to 40, equals the bracket's vertical span 0 to H,
							// and since x2 is H + 10 in every case this match holds for all
							// counts.
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							// The arc direction is set with the same spun rotation immediately
							// before Arc_, so both calls see the same turned frame; the direction
							// argument is always 1.
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							// Putting the caller's rotation back here is needed because the input
							// stubs and output drawn after this block use the gate's own
							// orientation; leaving spin in the low bits would turn them too.
							rotation = orientation;
							}
						else
							{
							// Box variant: the Rect gets the same bounds as the rectangle outline,
							// 10 to 50 across and 0 to H down, and is passed to DrawText_ by
							// reference so the label is laid out against the body outline. A fresh
							// Rect is built for every label.
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 40;
							
							Rectangle_ (rotation, 10, 0, 50, 40);
							
							SetBkMode (0);
							// The label is the single character &, with length argument 1 matching
							// the string. SetBkMode(0) is issued just before it, and the format
							// value 37 is the same for every label in this method.
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// With one contact the stubs form a fork: a stub at y = 10, a vertical at
						// x = 0 from y = 10 to y = 30, and a stub at y = 30, so one contact point
						// feeds both body pins. AND stubs are drawn for both outlines and always
						// end at x = 10, the body edge.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 0, 30);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						
						// Output: and__ and and__inv_inp get a plain stub from x = 50 to 60;
						// and__inv and and__inv_out get a bubble. Each outline style therefore
						// occurs both with and without the bubble.
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							// The bubble is a 6 by 6 ellipse from x = 50 to 56 centred on the
							// output height (17 to 23 around y = 20), and the stub starts at its
							// right edge, x = 56, so the output still ends at x = 60.
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;

					// Three contacts keep the one-contact body, H = 40 with the output at y = 20,
					// but give each contact its own pin instead of the fork.
					case 3:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 40);
							LineTo_ (rotation, 30, 40);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// Same arc numbers as the one-contact case: x2 = 50 and beginx = 30, so
						// after the shift the box is (0, -60) to (40, -30).
						int x1 = 10;
						int y1 = 10;
						int x2 = 50;
						int y2 = 40;
							
						int beginx = 30;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 40;
							
							Rectangle_ (rotation, 10, 0, 50, 40);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Pins at y = 10, 20 and 30, each a 10-unit stub ending on the body edge;
						// the middle pin lies at the output height.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;
						
					// Four contacts: H = 60 with the output at y = 30. Even counts leave the
					// middle slot y = H / 2 empty so the pins stay mirror-symmetric about the
					// output: here 10, 20, 40 and 50.
					case 4:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 60);
							LineTo_ (rotation, 30, 60);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// From four contacts up, x2 and beginx both equal H + 10, here 70. After
						// the shift the box is (0, -60) to (60, -30), start (60, -30) and end (20,
						// -60); endx stays 30 (20 after the shift) for every count.
						int x1 = 10;
						int y1 = 10;
						int x2 = 70;
						int y2 = 40;
							
						int beginx = 70;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 60;
							
							Rectangle_ (rotation, 10, 0, 50, 60);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Pins at 10, 20, 40 and 50; y = 30 is skipped because it is the output
						// height H / 2.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = H / 2 = 30; the bubble below spans 27 to 33, the same
							// ±3 around the output used for every count.
							MoveToEx_ (rotation, 50, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						else
							{
							Ellipse_ (rotation, 50, 27, 56, 33);
							MoveToEx_ (rotation, 56, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						break;
						
					// Five contacts share the four-contact body, H = 60, and fill every 10-unit
					// slot from 10 to 50, including the one at the output height.
					case 5:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 60);
							LineTo_ (rotation, 30, 60);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 70;
						int y2 = 40;
							
						int beginx = 70;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 60;
							
							Rectangle_ (rotation, 10, 0, 50, 60);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Five pins, 10 to 50 in steps of 10. Odd counts need no skipped slot,
						// since the (H - 20) / 10 + 1 = 5 slots match the count exactly.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						else
							{
							Ellipse_ (rotation, 50, 27, 56, 33);
							MoveToEx_ (rotation, 56, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						break;
						
					// Six contacts: H = 80 with the output at y = 40. The seven slots from 10 to
					// 70 lose the middle one, giving pins 10, 20, 30, 50, 60 and 70.
					case 6:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 80);
							LineTo_ (rotation, 30, 80);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = H + 10 = 90; after the shift the box spans x = 0 to 80,
						// matching the bracket drawn from y = 0 to 80.
						int x1 = 10;
						int y1 = 10;
						int x2 = 90;
						int y2 = 40;
							
						int beginx = 90;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 80;
							
							Rectangle_ (rotation, 10, 0, 50, 80);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Six pins with the gap at y = 40, the output height.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 40 for six and seven contacts; the bubble spans 37 to
							// 43.
							MoveToEx_ (rotation, 50, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						else
							{
							Ellipse_ (rotation, 50, 37, 56, 43);
							MoveToEx_ (rotation, 56, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						break;

					// Seven contacts use the six-contact body, H = 80 with output at 40, and fill
					// all seven slots from 10 to 70.
					case 7:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 80);
							LineTo_ (rotation, 30, 80);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 90;
						int y2 = 40;
							
						int beginx = 90;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 80;
							
							Rectangle_ (rotation, 10, 0, 50, 80);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						else
							{
							Ellipse_ (rotation, 50, 37, 56, 43);
							MoveToEx_ (rotation, 56, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						break;
						
					// Eight contacts: H = 100 with the output at y = 50. The nine slots 10 to 90
					// lose y = 50, leaving four pins above and four below the output.
					case 8:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 100);
							LineTo_ (rotation, 30, 100);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = 110, one 20-unit step more than the six- and seven-contact
						// arc, so the shifted box spans x = 0 to 100, the new H.
						int x1 = 10;
						int y1 = 10;
						int x2 = 110;
						int y2 = 40;
							
						int beginx = 110;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 100;
							
							Rectangle_ (rotation, 10, 0, 50, 100);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Eight pins: 10 to 40 and 60 to 90.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 50 for eight and nine contacts; the bubble spans 47 to
							// 53.
							MoveToEx_ (rotation, 50, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						else
							{
							Ellipse_ (rotation, 50, 47, 56, 53);
							MoveToEx_ (rotation, 56, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						break;

					// Nine contacts share the eight-contact body, H = 100, with all nine slots
					// from 10 to 90 used.
					case 9:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 100);
							LineTo_ (rotation, 30, 100);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 110;
						int y2 = 40;
							
						int beginx = 110;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 100;
							
							Rectangle_ (rotation, 10, 0, 50, 100);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						else
							{
							Ellipse_ (rotation, 50, 47, 56, 53);
							MoveToEx_ (rotation, 56, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						break;
						
					// Ten contacts: H = 120 with the output at y = 60; the eleven slots 10 to 110
					// lose y = 60.
					case 10:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 120);
							LineTo_ (rotation, 30, 120);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = 130 = H + 10, giving a shifted box from x = 0 to 120.
						int x1 = 10;
						int y1 = 10;
						int x2 = 130;
						int y2 = 40;
							
						int beginx = 130;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 120;
							
							Rectangle_ (rotation, 10, 0, 50, 120);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Ten pins: 10 to 50 and 70 to 110.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 60 for ten and eleven contacts; the bubble spans 57 to
							// 63.
							MoveToEx_ (rotation, 50, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						else
							{
							Ellipse_ (rotation, 50, 57, 56, 63);
							MoveToEx_ (rotation, 56, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						break;

					// Eleven contacts share the ten-contact body, H = 120, with every slot from 10
					// to 110 used.
					case 11:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 120);
							LineTo_ (rotation, 30, 120);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 130;
						int y2 = 40;
							
						int beginx = 130;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 120;
							
							Rectangle_ (rotation, 10, 0, 50, 120);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						else
							{
							Ellipse_ (rotation, 50, 57, 56, 63);
							MoveToEx_ (rotation, 56, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						break;
						
					// Twelve contacts: H = 140 with the output at y = 70; the thirteen slots 10 to
					// 130 lose y = 70.
					case 12:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 140);
							LineTo_ (rotation, 30, 140);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = 150 = H + 10, giving a shifted box from x = 0 to 140.
						int x1 = 10;
						int y1 = 10;
						int x2 = 150;
						int y2 = 40;
							
						int beginx = 150;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 140;
							
							Rectangle_ (rotation, 10, 0, 50, 140);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Twelve pins: 10 to 60 and 80 to 130.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						MoveToEx_ (rotation, 0, 120, null);
						LineTo_ (rotation, 10, 120);
						MoveToEx_ (rotation, 0, 130, null);
						LineTo_ (rotation, 10, 130);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 70 for twelve and thirteen contacts; the bubble spans
							// 67 to 73.
							MoveToEx_ (rotation, 50, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						else
							{
							Ellipse_ (rotation, 50, 67, 56, 73);
							MoveToEx_ (rotation, 56, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						break;

					// Thirteen contacts share the twelve-contact body, H = 140, with all thirteen
					// slots from 10 to 130 used.
					case 13:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 140);
							LineTo_ (rotation, 30, 140);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 150;
						int y2 = 40;
							
						int beginx = 150;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 140;
							
							Rectangle_ (rotation, 10, 0, 50, 140);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						MoveToEx_ (rotation, 0, 120, null);
						LineTo_ (rotation, 10, 120);
						MoveToEx_ (rotation, 0, 130, null);
						LineTo_ (rotation, 10, 130);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						else
							{
							Ellipse_ (rotation, 50, 67, 56, 73);
							MoveToEx_ (rotation, 56, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						break;
						
					// Fourteen contacts: H = 160 with the output at y = 80; the fifteen slots 10
					// to 150 lose y = 80.
					case 14:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 160);
							LineTo_ (rotation, 30, 160);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = 170 = H + 10, giving a shifted box from x = 0 to 160.
						int x1 = 10;
						int y1 = 10;
						int x2 = 170;
						int y2 = 40;
							
						int beginx = 170;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 160;
							
							Rectangle_ (rotation, 10, 0, 50, 160);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Fourteen pins: 10 to 70 and 90 to 150.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						MoveToEx_ (rotation, 0, 120, null);
						LineTo_ (rotation, 10, 120);
						MoveToEx_ (rotation, 0, 130, null);
						LineTo_ (rotation, 10, 130);
						MoveToEx_ (rotation, 0, 140, null);
						LineTo_ (rotation, 10, 140);
						MoveToEx_ (rotation, 0, 150, null);
						LineTo_ (rotation, 10, 150);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 80 for fourteen and fifteen contacts; the bubble spans
							// 77 to 83.
							MoveToEx_ (rotation, 50, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						else
							{
							Ellipse_ (rotation, 50, 77, 56, 83);
							MoveToEx_ (rotation, 56, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						break;
						
					// Fifteen contacts share the fourteen-contact body, H = 160, with every slot
					// from 10 to 150 used.
					case 15:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 160);
							LineTo_ (rotation, 30, 160);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						int x1 = 10;
						int y1 = 10;
						int x2 = 170;
						int y2 = 40;
							
						int beginx = 170;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 160;
							
							Rectangle_ (rotation, 10, 0, 50, 160);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 90, null);
						LineTo_ (rotation, 10, 90);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						MoveToEx_ (rotation, 0, 120, null);
						LineTo_ (rotation, 10, 120);
						MoveToEx_ (rotation, 0, 130, null);
						LineTo_ (rotation, 10, 130);
						MoveToEx_ (rotation, 0, 140, null);
						LineTo_ (rotation, 10, 140);
						MoveToEx_ (rotation, 0, 150, null);
						LineTo_ (rotation, 10, 150);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						else
							{
							Ellipse_ (rotation, 50, 77, 56, 83);
							MoveToEx_ (rotation, 56, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						break;
						
					// Sixteen contacts, the largest count with its own case: H = 180 with the
					// output at y = 90; the seventeen slots 10 to 170 lose y = 90.
					case 16:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 180);
							LineTo_ (rotation, 30, 180);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
						// x2 = beginx = 190 = H + 10, giving a shifted box from x = 0 to 180.
						int x1 = 10;
						int y1 = 10;
						int x2 = 190;
						int y2 = 40;
							
						int beginx = 190;
						int beginy = 40;
						
						int endx = 30;
						int endy = 10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 180;
							
							Rectangle_ (rotation, 10, 0, 50, 180);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Sixteen pins: 10 to 80 and 100 to 170.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 20, null);
						LineTo_ (rotation, 10, 20);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						MoveToEx_ (rotation, 0, 40, null);
						LineTo_ (rotation, 10, 40);
						MoveToEx_ (rotation, 0, 50, null);
						LineTo_ (rotation, 10, 50);
						MoveToEx_ (rotation, 0, 60, null);
						LineTo_ (rotation, 10, 60);
						MoveToEx_ (rotation, 0, 70, null);
						LineTo_ (rotation, 10, 70);
						MoveToEx_ (rotation, 0, 80, null);
						LineTo_ (rotation, 10, 80);
						MoveToEx_ (rotation, 0, 100, null);
						LineTo_ (rotation, 10, 100);
						MoveToEx_ (rotation, 0, 110, null);
						LineTo_ (rotation, 10, 110);
						MoveToEx_ (rotation, 0, 120, null);
						LineTo_ (rotation, 10, 120);
						MoveToEx_ (rotation, 0, 130, null);
						LineTo_ (rotation, 10, 130);
						MoveToEx_ (rotation, 0, 140, null);
						LineTo_ (rotation, 10, 140);
						MoveToEx_ (rotation, 0, 150, null);
						LineTo_ (rotation, 10, 150);
						MoveToEx_ (rotation, 0, 160, null);
						LineTo_ (rotation, 10, 160);
						MoveToEx_ (rotation, 0, 170, null);
						LineTo_ (rotation, 10, 170);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							// Output at y = 90; the bubble spans 87 to 93.
							MoveToEx_ (rotation, 50, 90, null);
							LineTo_ (rotation, 60, 90);
							}
						else
							{
							Ellipse_ (rotation, 50, 87, 56, 93);
							MoveToEx_ (rotation, 56, 90, null);
							LineTo_ (rotation, 60, 90);
							}
						break;
					// Every count without a case, meaning 0, 2 and anything above 16, gets the
					// two-pin layout: H = 40, pins at y = 10 and 30 with no joining vertical, and
					// the output at y = 20. A count above 16 drawn here is then rewritten to 1 by
					// the loop after the switch, so a later draw reads 1 and uses the one-contact
					// case.
					default:
						SelectObject (GetStockObject (NULL_BRUSH));
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv))
							{
							MoveToEx_ (rotation, 30, 0, null);
							LineTo_ (rotation, 10, 0);
							LineTo_ (rotation, 10, 0+40);
							LineTo_ (rotation, 30, 0+40);
							
							int scalex = getscalex (rotation);
							int scaley = getscaley (rotation);
							int orientation = rotation;
							long spin = (rotation & 0x3);
							spin += 1;
							spin &= 0x3;
							if ((scalex != 0) ^ (scaley != 0))
								{
								spin += 2;
								spin &= 0x3;
								}
							
							rotation &= ~0x3;
							rotation |= (int)spin;
							
							int x1 = 10;
							int y1 = 10;
							int x2 = 50;
							int y2 = 40;
							
							// Written with 0 + offsets, these are the one-contact values: after
							// the shift, box (0, -60) to (40, -30), start (20, -30) and end (20,
							// -60).
							int beginx = 0+30;
							int beginy = 0+40;
						
							int endx = 0+30;
							int endy = 0+10;
							
							y1 -= 70;
							y2 -= 70;
							endy -= 70;
							beginy -= 70;
							
							x1 -= 10;
							x2 -= 10;
							endx -= 10;
							beginx -= 10;
							
							SetArcDirection_ (rotation, 1);
							Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

							rotation = orientation;
							}
						else
							{
							// Box of the two-pin layout, 10 to 50 across and 0 to 40 down,
							// labelled & like every boxed AND.
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = (int) 0;
							rect___.bottom = 0 + 40;
							
							Rectangle_ (rotation, 10, 0, 50, 0 + 40);
							
							SetBkMode (0);
							DrawText_ (rotation, "&", 1, ref rect___, 37);
							}
							
						// Two separate stubs at y = 10 and 30; unlike the one-contact fork there
						// is no vertical at x = 0, so the two contacts stay distinct.
						MoveToEx_ (rotation, 0, 10, null);
						LineTo_ (rotation, 10, 10);
						MoveToEx_ (rotation, 0, 30, null);
						LineTo_ (rotation, 10, 30);
						
						if ((D.model___ == (uint) gatemodel.and__) || (D.model___ == (uint) gatemodel.and__inv_inp))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;
				}
				// Leaves the AND family. Control continues to the per-contact loop, which draws
				// nothing for AND models but still applies the rewrite of counts above 16.
				break;

			// OR family, including x_or and xnor2. It uses the same count layout as AND: identical
			// body heights, pin slots and output heights for each count, with the default again
			// covering 0, 2 and counts above 16.
			case (uint) gatemodel.or:
			case (uint) gatemodel.or_inv:
			case (uint) gatemodel.or_inv_inp:
			case (uint) gatemodel.or_inv_out:
			case (uint) gatemodel.x_or:
			case (uint) gatemodel.xnor2:
				// Each count below repeats the same structure: classic arcs or box, then stubs,
				// then the output; only x2, the stub lengths and the heights change.
				switch (D.ncontact___)
				{
					// One contact: H = 40, output at y = 20, and a fork joining both pins as in
					// the AND family.
					case 1:
						SelectObject (GetStockObject (NULL_BRUSH));

						// or, or_inv and x_or get a curved outline built only from arcs, with no
						// straight bracket; or_inv_inp, or_inv_out and xnor2 get the box. x_or is
						// the only classic model drawn with three arcs rather than two.
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							// Exclusive-OR outline. The spin calculation is repeated inside each
							// branch because rotation must be turned for the arcs and restored
							// before the straight stubs are drawn.
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// First arc, before the shift: box (10, 8) to (50, 55), start (10,
								// 55), end (10, 8). After y - 70 and x - 10: box (0, -62) to (40,
								// -15), start (0, -15), end (0, -62), so both end points lie on
								// the box edge x = 0.
								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								// Second arc, reusing the same variables: before the shift box
								// (10, 45) to (50, 60), start (10, 60), end (10, 45); after it box
								// (0, -25) to (40, -10), start (0, -10), end (0, -25). Its x1, x2,
								// beginx and endx are kept unchanged for the third arc.
								x1 = 10;
								y1 = 45;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								// No SetArcDirection_ call comes before this Arc_ or the next one;
								// both depend on the direction set before the first arc remaining
								// in effect.
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								// The third arc is the second one moved 5 more units in the
								// shifted y only: box (0, -30) to (40, -15), start (0, -15), end
								// (0, -30). The 5 is applied after the -70 shift, so it counts in
								// the spun frame, and no x value changes.
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								// Restores the caller's rotation before the classic-OR stubs,
								// which must be drawn in the gate's own orientation.
								rotation = orientation;
								}
							else
								{
								// Plain OR outline, for or and or_inv: two arcs, with the first
								// one's lower box edge 5 units further out than in x_or.
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// Before the shift: box (10, 8) to (50, 60), start (10, 60), end
								// (10, 8); after it box (0, -62) to (40, -10), start (0, -10), end
								// (0, -62). Compared with x_or, y2 and beginy are 60 instead of
								// 55.
								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								// Second arc: box (10, 50) to (50, 60), shifted to (0, -20) to
								// (40, -10), start (0, -10), end (0, -20). Its shifted bottom, y =
								// -10, is the same as the first arc's.
								x1 = 10;
								y1 = 50;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								// Like the x_or arcs after the first, this Arc_ relies on the
								// direction set just before the first arc of the branch.
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Classic-OR stubs run to x = 18, past the body edge at 10, unlike AND
							// stubs which stop at 10; the one contact still forks through a
							// vertical at x = 0 between y = 10 and 30. These stubs belong to the
							// classic branch only; the box branch draws its own.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 18, 10);
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 0, 30);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 18, 30);
							}
						else
							{
							// Box variant for or_inv_inp, or_inv_out and xnor2: the same 10 to 50
							// by 0 to H body as the boxed AND, with a different label.
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 40;
							
							Rectangle_ (rotation, 10, 0, 50, 40);
							
							SetBkMode (0);
							// xnor2 is labelled =1 with length 2, every other boxed OR model >=1
							// with length 3. The two conditional expressions test the same model,
							// so each length always matches its own string.
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							// Box stubs stop at the rectangle edge, x = 10; the one-contact fork
							// through x = 0 is kept.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 0, 30);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							}
						
						// Plain output for or, or_inv_inp, x_or and xnor2; bubble for or_inv and
						// or_inv_out. Both classic and box outlines therefore occur with and
						// without the bubble.
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;

					// Three contacts: H = 40 with output at 20. The arcs are the one-contact arcs,
					// since x2 stays 50.
					case 3:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// Same x_or arc numbers as for one contact; only x2 will grow from
								// four contacts on.
								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Classic-OR stub lengths follow the outline: the outer pins reach x =
							// 18 and the middle one x = 20. For every count the lengths are
							// mirror-symmetric about the output height and longest near it.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 18, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 20, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 18, 30);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 40;
							
							Rectangle_ (rotation, 10, 0, 50, 40);
							
							SetBkMode (0);
							// Same label choice as every boxed OR: =1 for xnor2, >=1 otherwise.
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;

					// Four contacts: H = 60 with the output at y = 30, pins at 10, 20, 40 and 50.
					case 4:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 70 = H + 10 for the first arc and for the second and third;
								// the shifted boxes span x = 0 to 60. In the OR arcs only x2
								// changes with the count: every y value and every start and end x
								// stay as in the one-contact case.
								int x1 = 10;
								int y1 = 8;
								int x2 = 70;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 70;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// Plain-OR arcs for four contacts: the same y values as before,
								// with x2 = 70.
								int x1 = 10;
								int y1 = 8;
								int x2 = 70;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 70;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Four stubs reaching x = 17, 19, 19 and 17. The outer ones are one
							// unit shorter than with three contacts, and the slot at y = 30 stays
							// empty.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 17, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 19, 20);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 17, 50);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 60;
							
							Rectangle_ (rotation, 10, 0, 50, 60);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							// Box stubs for four contacts, each ending at x = 10, with y = 30
							// skipped.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						else
							{
							Ellipse_ (rotation, 50, 27, 56, 33);
							MoveToEx_ (rotation, 56, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						break;
						
					// Five contacts: H = 60, output at 30, every slot from 10 to 50 used.
					case 5:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 70;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 70;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 70;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 70;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 17, 19, 20, 19 and 17; the middle pin, at the
							// output height, is the longest.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 17, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 19, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 20, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 17, 50);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 60;
							
							Rectangle_ (rotation, 10, 0, 50, 60);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						else
							{
							Ellipse_ (rotation, 50, 27, 56, 33);
							MoveToEx_ (rotation, 56, 30, null);
							LineTo_ (rotation, 60, 30);
							}
						break;
						
					// Six contacts: H = 80 with the output at y = 40; pins at 10, 20, 30, 50, 60
					// and 70.
					case 6:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 90 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 80.
								int x1 = 10;
								int y1 = 8;
								int x2 = 90;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 90;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 90;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 90;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 17, 19, 20 above the gap at y = 40 and 20, 19, 17
							// below it.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 17, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 19, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 20, 30);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 19, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 17, 70);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 80;
							
							Rectangle_ (rotation, 10, 0, 50, 80);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							// Output at y = 40 for six and seven contacts; a bubble spans 37 to
							// 43.
							MoveToEx_ (rotation, 50, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						else
							{
							Ellipse_ (rotation, 50, 37, 56, 43);
							MoveToEx_ (rotation, 56, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						break;

					// Seven contacts: H = 80, output at 40, all slots from 10 to 70 used.
					case 7:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 90;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								x1 = 10;
								y1 = 45;
								x2 = 90;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 90;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 90;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 17, 19, 20, 20, 20, 19 and 17.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 17, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 19, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 20, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 20, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 19, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 17, 70);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 80;
							
							Rectangle_ (rotation, 10, 0, 50, 80);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						else
							{
							Ellipse_ (rotation, 50, 37, 56, 43);
							MoveToEx_ (rotation, 56, 40, null);
							LineTo_ (rotation, 60, 40);
							}
						break;
						
					// Eight contacts: H = 100 with the output at y = 50; pins at 10 to 40 and 60
					// to 90.
					case 8:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 110 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 100.
								int x1 = 10;
								int y1 = 8;
								int x2 = 110;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 110;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 110;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 110;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 16, 18, 19, 20 above the gap and 20, 19, 18, 16
							// below it; the outer pins are shorter than for six or seven contacts.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 16, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 18, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 19, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 20, 40);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 20, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 19, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 18, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 16, 90);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 100;
							
							Rectangle_ (rotation, 10, 0, 50, 100);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						else
							{
							Ellipse_ (rotation, 50, 47, 56, 53);
							MoveToEx_ (rotation, 56, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						break;
						
					// Nine contacts: H = 100, output at 50, all slots from 10 to 90 used.
					case 9:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 110;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 110;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 110;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 110;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 16, 18, 19, 20, 20, 20, 19, 18 and 16.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 16, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 18, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 19, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 20, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 20, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 19, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 18, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 16, 90);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 100;
							
							Rectangle_ (rotation, 10, 0, 50, 100);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						else
							{
							Ellipse_ (rotation, 50, 47, 56, 53);
							MoveToEx_ (rotation, 56, 50, null);
							LineTo_ (rotation, 60, 50);
							}
						break;
						
					// Ten contacts: H = 120 with the output at y = 60; pins at 10 to 50 and 70 to
					// 110.
					case 10:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 130 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 120.
								int x1 = 10;
								int y1 = 8;
								int x2 = 130;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 130;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 130;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 130;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 17, 19, 19, 20 above the gap at y = 60 and 20,
							// 19, 19, 17, 15 below it.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 17, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 19, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 19, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 19, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 17, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 15, 110);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 120;
							
							Rectangle_ (rotation, 10, 0, 50, 120);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						else
							{
							Ellipse_ (rotation, 50, 57, 56, 63);
							MoveToEx_ (rotation, 56, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						break;
						
					// Eleven contacts: H = 120, output at 60, all slots from 10 to 110 used.
					case 11:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 130;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 130;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 130;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 130;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 17, 19, 19, 20, 20, 20, 19, 19, 17 and 15.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 17, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 19, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 20, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 19, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 19, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 17, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 15, 110);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 120;
							
							Rectangle_ (rotation, 10, 0, 50, 120);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						else
							{
							Ellipse_ (rotation, 50, 57, 56, 63);
							MoveToEx_ (rotation, 56, 60, null);
							LineTo_ (rotation, 60, 60);
							}
						break;
						
					// Twelve contacts: H = 140 with the output at y = 70; pins at 10 to 60 and 80
					// to 130.
					case 12:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 150 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 140.
								int x1 = 10;
								int y1 = 8;
								int x2 = 150;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 150;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 150;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 150;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 17, 19, 19, 20, 20 above the gap at y = 70 and
							// the same in reverse below it.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 17, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 19, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 20, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 20, 60);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 20, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 20, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 19, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 19, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 17, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 15, 130);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 140;
							
							Rectangle_ (rotation, 10, 0, 50, 140);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 10, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 10, 130);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						else
							{
							Ellipse_ (rotation, 50, 67, 56, 73);
							MoveToEx_ (rotation, 56, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						break;

					// Thirteen contacts: H = 140, output at 70, all slots from 10 to 130 used.
					case 13:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 150;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 150;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 150;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 150;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 17, 18, 19, 19, 20, 20, 20, 19, 19, 18, 17 and
							// 15; the third pin from each end reaches 18 here, not 19 as with
							// twelve contacts.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 17, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 18, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 19, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 20, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 20, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 19, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 19, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 18, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 17, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 15, 130);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 140;
							
							Rectangle_ (rotation, 10, 0, 50, 140);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 10, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 10, 130);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						else
							{
							Ellipse_ (rotation, 50, 67, 56, 73);
							MoveToEx_ (rotation, 56, 70, null);
							LineTo_ (rotation, 60, 70);
							}
						break;
						
					// Fourteen contacts: H = 160 with the output at y = 80; pins at 10 to 70 and
					// 90 to 150.
					case 14:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 170 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 160.
								int x1 = 10;
								int y1 = 8;
								int x2 = 170;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 170;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 170;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 170;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 16, 17, 19, 19, 19, 20 above the gap at y = 80
							// and the same in reverse below it.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 16, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 17, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 19, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 19, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 20, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 19, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 19, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 19, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 17, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 16, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 15, 150);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 160;
							
							Rectangle_ (rotation, 10, 0, 50, 160);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 10, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 10, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 10, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 10, 150);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						else
							{
							Ellipse_ (rotation, 50, 77, 56, 83);
							MoveToEx_ (rotation, 56, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						break;
						
					// Fifteen contacts: H = 160, output at 80, all slots from 10 to 150 used.
					case 15:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 170;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 170;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 170;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 170;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 15, 16, 17, 19, 19, 19, 20, 20, 20, 19, 19, 19, 17,
							// 16 and 15.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 15, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 16, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 17, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 19, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 19, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 19, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 20, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 20, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 19, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 19, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 19, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 17, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 16, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 15, 150);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 160;
							
							Rectangle_ (rotation, 10, 0, 50, 160);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 90, null);
							LineTo_ (rotation, 10, 90);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 10, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 10, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 10, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 10, 150);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						else
							{
							Ellipse_ (rotation, 50, 77, 56, 83);
							MoveToEx_ (rotation, 56, 80, null);
							LineTo_ (rotation, 60, 80);
							}
						break;
						
					// Sixteen contacts, the largest OR count with its own case: H = 180 with the
					// output at y = 90; pins at 10 to 80 and 100 to 170.
					case 16:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								// x2 = 190 = H + 10 for all x_or arcs; shifted boxes span x = 0 to
								// 180.
								int x1 = 10;
								int y1 = 8;
								int x2 = 190;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 190;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 190;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 190;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Stub ends at x = 14, 16, 17, 18, 19, 19, 20, 20 above the gap at y =
							// 90 and the same in reverse below it; the outermost stubs, at 14, are
							// the shortest of any count.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 14, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 16, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 17, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 18, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 19, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 19, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 20, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 20, 80);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 20, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 20, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 19, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 19, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 18, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 17, 150);
							MoveToEx_ (rotation, 0, 160, null);
							LineTo_ (rotation, 16, 160);
							MoveToEx_ (rotation, 0, 170, null);
							LineTo_ (rotation, 14, 170);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 180;
							
							Rectangle_ (rotation, 10, 0, 50, 180);
							
							SetBkMode (0);
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 20, null);
							LineTo_ (rotation, 10, 20);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							MoveToEx_ (rotation, 0, 40, null);
							LineTo_ (rotation, 10, 40);
							MoveToEx_ (rotation, 0, 50, null);
							LineTo_ (rotation, 10, 50);
							MoveToEx_ (rotation, 0, 60, null);
							LineTo_ (rotation, 10, 60);
							MoveToEx_ (rotation, 0, 70, null);
							LineTo_ (rotation, 10, 70);
							MoveToEx_ (rotation, 0, 80, null);
							LineTo_ (rotation, 10, 80);
							MoveToEx_ (rotation, 0, 100, null);
							LineTo_ (rotation, 10, 100);
							MoveToEx_ (rotation, 0, 110, null);
							LineTo_ (rotation, 10, 110);
							MoveToEx_ (rotation, 0, 120, null);
							LineTo_ (rotation, 10, 120);
							MoveToEx_ (rotation, 0, 130, null);
							LineTo_ (rotation, 10, 130);
							MoveToEx_ (rotation, 0, 140, null);
							LineTo_ (rotation, 10, 140);
							MoveToEx_ (rotation, 0, 150, null);
							LineTo_ (rotation, 10, 150);
							MoveToEx_ (rotation, 0, 160, null);
							LineTo_ (rotation, 10, 160);
							MoveToEx_ (rotation, 0, 170, null);
							LineTo_ (rotation, 10, 170);
							}
						
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							// Output at y = 90; a bubble spans 87 to 93.
							MoveToEx_ (rotation, 50, 90, null);
							LineTo_ (rotation, 60, 90);
							}
						else
							{
							Ellipse_ (rotation, 50, 87, 56, 93);
							MoveToEx_ (rotation, 56, 90, null);
							LineTo_ (rotation, 60, 90);
							}
						break;
					// Default OR layout for 0, 2 and counts above 16: H = 40, output at 20, and
					// the one-contact arcs with x2 = 50.
					default:
						SelectObject (GetStockObject (NULL_BRUSH));

						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv) || (D.model___ == (uint) gatemodel.x_or))
							{
							if (D.model___ == (uint) gatemodel.x_or)
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 55;
								
								int beginx = 10;
								int beginy = 55;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 45;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 45;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);
								
								y1 -= 5;
								y2 -= 5;
								beginy -= 5;
								endy -= 5;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}
							else
								{
								int scalex = getscalex (rotation);
								int scaley = getscaley (rotation);
								int orientation = rotation;
								long spin = (rotation & 0x3);
								spin += 1;
								spin &= 0x3;
								if ((scalex != 0) ^ (scaley != 0))
									{
									spin += 2;
									spin &= 0x3;
									}
								
								rotation &= ~0x3;
								rotation |= (int)spin;

								int x1 = 10;
								int y1 = 8;
								int x2 = 50;
								int y2 = 60;
								
								int beginx = 10;
								int beginy = 60;
								
								int endx = 10;
								int endy = 8;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								SetArcDirection_ (rotation, 1);
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								x1 = 10;
								y1 = 50;
								x2 = 50;
								y2 = 60;
								
								beginx = 10;
								beginy = 60;
								
								endx = 10;
								endy = 50;
								
								y1 -= 70;
								y2 -= 70;
								endy -= 70;
								beginy -= 70;
								
								x1 -= 10;
								x2 -= 10;
								endx -= 10;
								beginx -= 10;
								
								Arc_ (rotation, x1, y1, x2, y2, beginx, beginy, endx, endy);

								rotation = orientation;
								}

							// Two stubs to x = 18 at y = 10 and 30, with no joining vertical, so
							// the two contacts stay separate.
							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 18, 10);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 18, 30);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = 0;
							rect___.bottom = 40;
							
							Rectangle_ (rotation, 10, 0, 50, 40);
							
							SetBkMode (0);
							// The boxed default carries the same label rule: =1 for xnor2, >=1
							// otherwise.
							DrawText_ (rotation, (D.model___ == (uint) gatemodel.xnor2) ? "=1" : ">=1", (D.model___ == (uint) gatemodel.xnor2) ? 2 : 3, ref rect___, 37);

							MoveToEx_ (rotation, 0, 10, null);
							LineTo_ (rotation, 10, 10);
							MoveToEx_ (rotation, 0, 30, null);
							LineTo_ (rotation, 10, 30);
							}
						
						// Output at y = 20 for the default layout, with the same model grouping as
						// every other count.
						if ((D.model___ == (uint) gatemodel.or) || (D.model___ == (uint) gatemodel.or_inv_inp) || (D.model___ == (uint) gatemodel.x_or) || (D.model___ == (uint) gatemodel.xnor2))
							{
							MoveToEx_ (rotation, 50, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						else
							{
							Ellipse_ (rotation, 50, 17, 56, 23);
							MoveToEx_ (rotation, 56, 20, null);
							LineTo_ (rotation, 60, 20);
							}
						break;
				}
				// Leaves the OR family; the loop below then runs for it too, drawing nothing but
				// applying the rewrite of counts above 16.
				break;
		}

		// The bound Min(Max(1, n), Min(16, n)) is 0 for n = 0, n for 1 to 16, and 16 for larger n.
		// It is re-read on every pass, so the rewrite inside the body changes it mid-loop. The
		// loop runs for every model, but only the inverter and buffer cases draw.
		for (uint i = 0; i < System.Math.Min (System.Math.Max (1, D.ncontact___), System.Math.Min (16, D.ncontact___)); i++, decalage += 50)
			{
				// A count above 16 is rewritten to 1 on the first pass; the next bound check gives
				// Min(1, 1) = 1 with i = 1, so the loop stops after one symbol. Example: n = 20
				// draws one inverter at offset 0 and leaves D.ncontact___ at 1. For AND and OR
				// models the rewrite comes after their switch has already drawn the default
				// layout.
				if (D.ncontact___ > 16)
					{
					D.ncontact___ = 1;
					}
			
				// Each pass draws one complete inverter or buffer, 40 units tall, starting at y =
				// decalage; other models have no case here, so their passes draw nothing.
				switch (D.model___)
				{
					// not and not_out draw one inverter per contact: not as a triangle, not_out as
					// a box labelled 1, and both end in a bubble.
					case (uint) gatemodel.not:
					case (uint) gatemodel.not_out:
						SelectObject (GetStockObject (NULL_BRUSH));

						if (D.model___ == (uint) gatemodel.not)
							{
							// Triangle from (10, d) down to (10, d + 40), then to the tip at (50,
							// d + 20) and back to (10, d), where d is decalage; the last LineTo_
							// closes it at its start point.
							MoveToEx_ (rotation, 10, 0 + decalage, null);
							LineTo_ (rotation, 10, 40 + decalage);
							LineTo_ (rotation, 50, 20 + decalage);
							LineTo_ (rotation, 10, 0 + decalage);
							}
						else
							{
							// Boxed variant: the label rectangle repeats the body bounds, 10 to 50
							// across and d to d + 40 down, and the label is 1 with length 1.
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = (int) decalage;
							rect___.bottom = 40 + (int) decalage;
							
							Rectangle_ (rotation, 10, decalage, 50, 40 + decalage);
							
							SetBkMode (0);
							DrawText_ (rotation, "1", 1, ref rect___, 37);
							}
						// Single input stub at the symbol's middle, y = d + 20, from x = 0 to the
						// body at x = 10; on the second pass, d = 50, it lies at y = 70.
						MoveToEx_ (rotation, 0, 20 + decalage, null);
						LineTo_ (rotation, 10, 20 + decalage);

						// Bubble from x = 50 to 56 and y = d + 17 to d + 23, then the output stub
						// from 56 to 60; drawn for both inverter variants.
						Ellipse_ (rotation, 50, 17 + decalage, 56, 23 + decalage);
						MoveToEx_ (rotation, 56, 20 + decalage, null);
						LineTo_ (rotation, 60, 20 + decalage);
						break;
						
					// buffer and buffer_out use the inverter geometry, the same triangle or box
					// labelled 1 and the same input stub, but end in a plain output with no
					// bubble.
					case (uint) gatemodel.buffer:
					case (uint) gatemodel.buffer_out:
						SelectObject (GetStockObject (NULL_BRUSH));

						if (D.model___ == (uint) gatemodel.buffer)
							{
							MoveToEx_ (rotation, 10, 0 + decalage, null);
							LineTo_ (rotation, 10, 40 + decalage);
							LineTo_ (rotation, 50, 20 + decalage);
							LineTo_ (rotation, 10, 0 + decalage);
							}
						else
							{
							Rect rect___ = new Rect ();
							
							rect___.right = 50;
							rect___.left = 10;
							rect___.top = (int) decalage;
							rect___.bottom = 40 + (int) decalage;
							
							Rectangle_ (rotation, 10, decalage, 50, 40 + decalage);
							
							SetBkMode (0);
							DrawText_ (rotation, "1", 1, ref rect___, 37);
							}
						
						// Input stub at y = d + 20 from x = 0 to the body edge at 10, as for the
						// inverter.
						MoveToEx_ (rotation, 0, 20 + decalage, null);
						LineTo_ (rotation, 10, 20 + decalage);
						
						// Plain output from the body edge x = 50 to 60 at y = d + 20, ending where
						// the inverter's output ends after its bubble.
						MoveToEx_ (rotation, 50, 20 + decalage, null);
						LineTo_ (rotation, 60, 20 + decalage);
						break;
				}
			}
	}
}
