/*
 * Draws one gate symbol as straight segments and small circles in a local frame about 60 units
 * wide, with inputs on the left from x 0 and the output on the right ending at x 60. The layout
 * comes from D.model___ and the pin count from D.ncontact___. Models 0, 4, 6 and 10 and models 1,
 * 5, 7, 11, 12 and 13 draw up to sixteen stacked inputs 10 units apart and one output. Models 2,
 * 3, 8 and 9 draw one input and output pair per channel, 50 units apart. Before each wire, one of
 * the three caller pens is selected from that wire's state: -1 unknown, 0 false, anything else
 * true. A selected pen stays active for every later segment, so the order of selection and drawing
 * carries the colours.
 */
using System;

public partial class asi_logice : lorvenor.asi.asiobj
{
	/// <summary>
	/// Entry point for drawing the gate's current state with the three pens the caller passes in.
	/// The pens are only selected here, never created or released, so the caller keeps them and
	/// they must stay valid for the whole call. Every helper call gets rotation together with local
	/// coordinates, so no case needs its own rotated geometry. If D.model___ matches none of the
	/// outer cases, nothing is drawn and the method returns after the flag update on the next line.
	/// </summary>
	public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
	{
		// Masking with 253 clears only the bit of weight 2 in D.pleaseredraw___ and leaves every
		// other bit as it was. For example 7 becomes 5, 6 becomes 4, and 5 stays 5. This runs
		// before the model switch, so the bit is cleared even when the model matches no case and
		// nothing is drawn.
		D.pleaseredraw___ &= 253;
		// Copies the model once for the outer switch. The inner tests read D.model___ again rather
		// than modelc, so within one call both must hold the same value for the chosen group and
		// the inner choices to agree.
		uint modelc = D.model___;
		// Three groups of model values share the three layouts: stacked inputs with short stubs,
		// stacked inputs whose stubs may be lengthened, and independent channels. A value outside
		// all three groups falls through with nothing drawn.
		switch (modelc)
		{
			// First group. All four models draw input stubs from x 0 to x 10. They differ only at
			// the output: models 0 and 6 draw a plain stub from x 50 to 60, while models 4 and 10
			// draw a six-unit circle at x 50 to 56 and then a stub from 56 to 60.
			case 0:
			case 4:
			case 6:
			case 10:
				// The pin count picks the row layout. Counts 1 and 3 to 16 have their own cases;
				// 0, 2 and anything above 16 go to default, which draws two inputs. Inputs sit on
				// rows 10, 20, 30 and so on, and the output sits at 10 * (n / 2) + 10 with integer
				// division. For n = 7 that is 40, which matches input 4. For even n it falls
				// between the halves, so that input row is left empty; n = 8 gives 50, and rows 40
				// and 60 bracket it.
				switch (D.ncontact___)
				{
					// One pin feeding both stubs. All three segments, the stub at y 10, the
					// vertical link along x 0 and the stub at y 30, use the pen chosen from
					// D.etat1___. The result matches the two-input outline, but with both inputs
					// joined and coloured alike.
					case 1:
						// Selects the stock null brush before any shape, so the circle drawn by
						// Ellipse_ later in this case is an outline only. It has to come before
						// Ellipse_ because the brush is read when the circle is drawn, not when
						// this case starts.
						SelectObject(GetStockObject(NULL_BRUSH));

						// sortie 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// Top stub at y 10 from x 0 to x 10, drawn with the pen just chosen from
						// D.etat1___ despite the existing label.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 1
						MoveToEx_(rotation, 0, 10, null);
						// Vertical link along x 0 from y 10 down to y 30. No pen is selected in
						// between, so it keeps the D.etat1___ colour and visibly ties the two
						// stubs into one input.
						LineTo_(rotation, 0, 30);

						// entrée 2
						MoveToEx_(rotation, 0, 30, null);
						// Bottom stub at y 30, still in the D.etat1___ pen. The output pen is
						// chosen only after this line, so moving the output selection earlier
						// would recolour this stub.
						LineTo_(rotation, 10, 30);

						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6: a full stub from x 50 to x 60 at
							// the output height 20, which is 10 * (1 / 2) + 10 with n = 1, drawn
							// with the pen from D.etats___.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// The box from x 50 to 56 and y 17 to 23 is a 6-by-6 square centred on
							// y 20, so the circle sits on the output row. It uses the output pen
							// selected just above, and because of the null brush only its outline
							// shows.
							Ellipse_(rotation, 50, 17, 56, 23);
							// The stub starts at x 56, the circle's right edge, rather than x 50,
							// so it continues the circle instead of crossing it. The output still
							// ends at x 60 as in the plain variant.
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Ends the call. Nothing runs after the inner switch for this case, so the
						// brush and the output pen stay selected when the method returns.
						return;
					// Three inputs on consecutive rows 10, 20 and 30, each with its own pen. The
					// output is at 20, since 3 / 2 = 1 gives 10 * 1 + 10 = 20, level with the
					// middle input. No row is skipped because the count is odd.
					case 3:
						// Same hollow-circle setup as the other cases. Each case selects the null
						// brush itself, so none depends on an earlier case having run.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Stub for input 1. Its pen was chosen just above from D.etat1___, and
						// that pen stays active until the next selection before input 2.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 2 on row 20. Its pen is chosen from D.etat2___ immediately before
						// the move, so it cannot inherit input 1's colour.
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 3 on the last row, 30. The output pen is selected after it, so
						// reordering these blocks would change which wire gets which colour.
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output stub for models 0 and 6 at y 20, which is level with
							// input 2 in this three-input layout.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// Circle centred on y 20 (box 17 to 23) for models 4 and 10, in the
							// output pen, followed by the short stub from its right edge.
							Ellipse_(rotation, 50, 17, 56, 23);
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Leaves the method after the three-input symbol.
						return;
					// Four inputs on rows 10, 20, 40 and 50. Row 30 is skipped because it is the
					// output height (4 / 2 = 2, so 10 * 2 + 10 = 30), leaving two stubs above and
					// two below the output.
					case 4:
						// The null brush again, needed before the possible circle at the end of
						// this case.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 at the top row, 10, drawn with the D.etat1___ pen.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2 
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 2 on row 20, the last row above the gap.
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 3 jumps from row 20 to row 40, leaving the output row 30 without
						// an input stub. The row numbers for inputs 3 and 4 are the only ones
						// shifted by the gap.
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 4 on row 50, the bottom of the four-input symbol. It mirrors input
						// 1 around the output row: 30 - 10 = 50 - 30.
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 30, the centre of rows 10 to
							// 50.
							MoveToEx_(rotation, 50, 30, null);
							LineTo_(rotation, 60, 30);
						}
						else
						{
							// Circle box 27 to 33 centres the circle on y 30. The pair of numbers
							// always equals the output height minus and plus 3.
							Ellipse_(rotation, 50, 27, 56, 33);
							MoveToEx_(rotation, 56, 30, null);
							LineTo_(rotation, 60, 30);
						}
						// Leaves after the four-input symbol.
						return;
					// Five inputs fill rows 10 to 50 without a gap. The output at 30 (5 / 2 = 2, 2
					// * 10 + 10 = 30) lines up with input 3, so for odd counts the middle input
					// and the output share a row.
					case 5:
						// Null brush, as in every case of this switch.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10 with its own pen. Rows then step by exactly 10 through
						// input 5.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 3 on row 30, the same height as the output stub drawn later on the
						// right side.
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 5 on row 50, the last input. After it the pen is switched to the
						// D.etats___ colour for the output.
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output stub at y 30 for models 0 and 6.
							MoveToEx_(rotation, 50, 30, null);
							LineTo_(rotation, 60, 30);
						}
						else
						{
							// Circle at y 30 (box 27 to 33) for models 4 and 10, then the stub
							// from x 56 to 60.
							Ellipse_(rotation, 50, 27, 56, 33);
							MoveToEx_(rotation, 56, 30, null);
							LineTo_(rotation, 60, 30);
						}
						// Leaves after the five-input symbol.
						return;
					// Six inputs on rows 10, 20, 30, 50, 60 and 70. Row 40 is skipped because it
					// is the output height (6 / 2 = 3, so 3 * 10 + 10 = 40), leaving three stubs
					// on each side.
					case 6:
						// Null brush before any drawing, so the possible output circle stays
						// hollow.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10. Each input re-selects its pen, so a state change on
						// one wire only recolours that wire.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 3 on row 30, the last row before the gap at 40.
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 4 starts below the gap on row 50, not 40. Inputs 4 to 6 are
						// therefore all 10 lower than their index alone would give.
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 6 
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 6 on row 70, the bottom edge of the six-input symbol. It mirrors
						// row 10 around the output row 40.
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 40, the midpoint of rows 10 and
							// 70.
							MoveToEx_(rotation, 50, 40, null);
							LineTo_(rotation, 60, 40);
						}
						else
						{
							// Circle box 37 to 43 centres the circle on the output row 40 for
							// models 4 and 10.
							Ellipse_(rotation, 50, 37, 56, 43);
							MoveToEx_(rotation, 56, 40, null);
							LineTo_(rotation, 60, 40);
						}
						// Leaves after the six-input symbol.
						return;
					// Seven inputs on rows 10 to 70 with no gap. The output at 40 (7 / 2 = 3, 3 *
					// 10 + 10 = 40) is level with input 4.
					case 7:
						// Null brush for the hollow circle, selected before the first stub.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10, pen from D.etat1___.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 4 on row 40, which is also the output height. This is the middle
						// input of the seven.
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6 
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7 
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 7 on row 70, the last input stub before the output pen is
						// selected.
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 40 for models 0 and 6.
							MoveToEx_(rotation, 50, 40, null);
							LineTo_(rotation, 60, 40);
						}
						else
						{
							// Circle at y 40 (box 37 to 43) for models 4 and 10, then the short
							// stub.
							Ellipse_(rotation, 50, 37, 56, 43);
							MoveToEx_(rotation, 56, 40, null);
							LineTo_(rotation, 60, 40);
						}
						// Leaves after the seven-input symbol.
						return;
					// Eight inputs on rows 10 to 40 and 60 to 90. Row 50 is skipped because the
					// output sits there (8 / 2 = 4, so 4 * 10 + 10 = 50).
					case 8:
						// Null brush, as required before the possible Ellipse_ call below.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10 with its own pen.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 4 on row 40, the last row above the gap.
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 5 resumes on row 60, stepping over row 50. Inputs 5 to 8 sit 10
						// lower than a gap-free layout would put them.
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 6 
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 7 
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 8 on row 90, the bottom of the eight-input symbol. It mirrors row
						// 10 around 50.
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 50, halfway between rows 10 and
							// 90.
							MoveToEx_(rotation, 50, 50, null);
							LineTo_(rotation, 60, 50);
						}
						else
						{
							// Circle box 47 to 53 centres the circle on y 50 for models 4 and 10.
							Ellipse_(rotation, 50, 47, 56, 53);
							MoveToEx_(rotation, 56, 50, null);
							LineTo_(rotation, 60, 50);
						}
						// Leaves after the eight-input symbol.
						return;
					// Nine inputs on rows 10 to 90 without a gap. The output at 50 (9 / 2 = 4, 4 *
					// 10 + 10 = 50) is level with input 5.
					case 9:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 5 on row 50, the middle input and the output height.
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6 
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7 
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 9 on row 90, the last input before the output pen is chosen.
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 50 for models 0 and 6.
							MoveToEx_(rotation, 50, 50, null);
							LineTo_(rotation, 60, 50);
						}
						else
						{
							// Circle at y 50 (box 47 to 53) for models 4 and 10.
							Ellipse_(rotation, 50, 47, 56, 53);
							MoveToEx_(rotation, 56, 50, null);
							LineTo_(rotation, 60, 50);
						}
						// Leaves after the nine-input symbol.
						return;
					// Ten inputs on rows 10 to 50 and 70 to 110. Row 60 is left free for the
					// output (10 / 2 = 5, so 5 * 10 + 10 = 60).
					case 10:
						// Null brush for the hollow circle.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10, pen from D.etat1___.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 5 on row 50, the last above the gap.
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 6 starts on row 70, not 60, because of the gap. Inputs 6 to 10 are
						// each 10 lower than their index alone would give.
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 10 on row 110, the bottom of the ten-input symbol.
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 60, the midpoint of rows 10 and
							// 110.
							MoveToEx_(rotation, 50, 60, null);
							LineTo_(rotation, 60, 60);
						}
						else
						{
							// Circle box 57 to 63 centres the circle on y 60 for models 4 and 10.
							Ellipse_(rotation, 50, 57, 56, 63);
							MoveToEx_(rotation, 56, 60, null);
							LineTo_(rotation, 60, 60);
						}
						// Leaves after the ten-input symbol.
						return;
					// Eleven inputs on rows 10 to 110 with no gap. The output at 60 (11 / 2 = 5, 5
					// * 10 + 10 = 60) lines up with input 6.
					case 11:
						// Null brush, selected before the first stub as in every case.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 6 on row 60, the middle input, level with the output.
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 11 
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 11 on row 110, the last input before the output pen.
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 60 for models 0 and 6.
							MoveToEx_(rotation, 50, 60, null);
							LineTo_(rotation, 60, 60);
						}
						else
						{
							// Circle at y 60 (box 57 to 63) for models 4 and 10.
							Ellipse_(rotation, 50, 57, 56, 63);
							MoveToEx_(rotation, 56, 60, null);
							LineTo_(rotation, 60, 60);
						}
						// Leaves after the eleven-input symbol.
						return;
					// Twelve inputs on rows 10 to 60 and 80 to 130. Row 70 is skipped for the
					// output (12 / 2 = 6, so 6 * 10 + 10 = 70).
					case 12:
						// Null brush before any drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10, its own pen.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 6 on row 60, the last above the gap.
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 7 jumps to row 80, stepping over the output row 70.
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// entrée 11
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 120, null);
						LineTo_(rotation, 10, 120);

						// entrée 12
						if (D.etat12___ == -1) { SelectObject(unknowpen); }
						else if (D.etat12___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 12 on row 130, the bottom row of this symbol.
						MoveToEx_(rotation, 0, 130, null);
						LineTo_(rotation, 10, 130);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 70, halfway between rows 10 and
							// 130.
							MoveToEx_(rotation, 50, 70, null);
							LineTo_(rotation, 60, 70);
						}
						else
						{
							// Circle box 67 to 73 centres the circle on y 70 for models 4 and 10.
							Ellipse_(rotation, 50, 67, 56, 73);
							MoveToEx_(rotation, 56, 70, null);
							LineTo_(rotation, 60, 70);
						}
						// Leaves after the twelve-input symbol.
						return;
					// Thirteen inputs on rows 10 to 130 with no gap. The output at 70 (13 / 2 = 6,
					// 6 * 10 + 10 = 70) is level with input 7.
					case 13:
						// Null brush for the possible circle.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 7 on row 70, the middle one and the output height.
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 11
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// entrée 12
						if (D.etat12___ == -1) { SelectObject(unknowpen); }
						else if (D.etat12___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 120, null);
						LineTo_(rotation, 10, 120);

						// entrée 13
						if (D.etat13___ == -1) { SelectObject(unknowpen); }
						else if (D.etat13___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 13 on row 130, the last input before the output pen.
						MoveToEx_(rotation, 0, 130, null);
						LineTo_(rotation, 10, 130);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 70 for models 0 and 6.
							MoveToEx_(rotation, 50, 70, null);
							LineTo_(rotation, 60, 70);
						}
						else
						{
							// Circle at y 70 (box 67 to 73) for models 4 and 10.
							Ellipse_(rotation, 50, 67, 56, 73);
							MoveToEx_(rotation, 56, 70, null);
							LineTo_(rotation, 60, 70);
						}
						// Leaves after the thirteen-input symbol.
						return;
					// Fourteen inputs on rows 10 to 70 and 90 to 150. Row 80 is free for the
					// output (14 / 2 = 7, so 7 * 10 + 10 = 80).
					case 14:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 7 on row 70, the last above the gap.
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 8 resumes on row 90, skipping the output row 80.
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// entrée 11
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 120, null);
						LineTo_(rotation, 10, 120);

						// entrée 12
						if (D.etat12___ == -1) { SelectObject(unknowpen); }
						else if (D.etat12___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 130, null);
						LineTo_(rotation, 10, 130);

						// entrée 13
						if (D.etat13___ == -1) { SelectObject(unknowpen); }
						else if (D.etat13___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 140, null);
						LineTo_(rotation, 10, 140);

						// entrée 14
						if (D.etat14___ == -1) { SelectObject(unknowpen); }
						else if (D.etat14___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 14 on row 150, the bottom row.
						MoveToEx_(rotation, 0, 150, null);
						LineTo_(rotation, 10, 150);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 80, the midpoint of rows 10 and
							// 150.
							MoveToEx_(rotation, 50, 80, null);
							LineTo_(rotation, 60, 80);
						}
						else
						{
							// Circle box 77 to 83 centres the circle on y 80 for models 4 and 10.
							Ellipse_(rotation, 50, 77, 56, 83);
							MoveToEx_(rotation, 56, 80, null);
							LineTo_(rotation, 60, 80);
						}
						// Leaves after the fourteen-input symbol.
						return;
					// Fifteen inputs on rows 10 to 150 without a gap. The output at 80 (15 / 2 =
					// 7, 7 * 10 + 10 = 80) is level with input 8.
					case 15:
						// Null brush, selected first as in every case.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 8 on row 80, the middle input and the output height.
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 90, null);
						LineTo_(rotation, 10, 90);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 11
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// entrée 12
						if (D.etat12___ == -1) { SelectObject(unknowpen); }
						else if (D.etat12___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 120, null);
						LineTo_(rotation, 10, 120);

						// entrée 13
						if (D.etat13___ == -1) { SelectObject(unknowpen); }
						else if (D.etat13___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 130, null);
						LineTo_(rotation, 10, 130);

						// entrée 14
						if (D.etat14___ == -1) { SelectObject(unknowpen); }
						else if (D.etat14___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 140, null);
						LineTo_(rotation, 10, 140);

						// entrée 15
						if (D.etat15___ == -1) { SelectObject(unknowpen); }
						else if (D.etat15___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 15 on row 150, the last input before the output pen.
						MoveToEx_(rotation, 0, 150, null);
						LineTo_(rotation, 10, 150);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 80 for models 0 and 6.
							MoveToEx_(rotation, 50, 80, null);
							LineTo_(rotation, 60, 80);
						}
						else
						{
							// Circle at y 80 (box 77 to 83) for models 4 and 10.
							Ellipse_(rotation, 50, 77, 56, 83);
							MoveToEx_(rotation, 56, 80, null);
							LineTo_(rotation, 60, 80);
						}
						// Leaves after the fifteen-input symbol.
						return;
					// The largest layout: sixteen inputs on rows 10 to 80 and 100 to 170, with row
					// 90 kept for the output (16 / 2 = 8, so 8 * 10 + 10 = 90). Each input reads
					// its own field, D.etat1___ through D.etat16___, so there is no seventeenth
					// input state for this layout to use.
					case 16:
						// Null brush before the first stub.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 20, null);
						LineTo_(rotation, 10, 20);

						// entrée 3 
						if (D.etat3___ == -1) { SelectObject(unknowpen); }
						else if (D.etat3___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// entrée 4 
						if (D.etat4___ == -1) { SelectObject(unknowpen); }
						else if (D.etat4___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 40, null);
						LineTo_(rotation, 10, 40);

						// entrée 5 
						if (D.etat5___ == -1) { SelectObject(unknowpen); }
						else if (D.etat5___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 50, null);
						LineTo_(rotation, 10, 50);

						// entrée 6
						if (D.etat6___ == -1) { SelectObject(unknowpen); }
						else if (D.etat6___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 60, null);
						LineTo_(rotation, 10, 60);

						// entrée 7
						if (D.etat7___ == -1) { SelectObject(unknowpen); }
						else if (D.etat7___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 70, null);
						LineTo_(rotation, 10, 70);

						// entrée 8 
						if (D.etat8___ == -1) { SelectObject(unknowpen); }
						else if (D.etat8___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 8 on row 80, the last row above the gap.
						MoveToEx_(rotation, 0, 80, null);
						LineTo_(rotation, 10, 80);

						// entrée 9 
						if (D.etat9___ == -1) { SelectObject(unknowpen); }
						else if (D.etat9___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 9 jumps to row 100, leaving the output row 90 empty on the input
						// side.
						MoveToEx_(rotation, 0, 100, null);
						LineTo_(rotation, 10, 100);

						// entrée 10 
						if (D.etat10___ == -1) { SelectObject(unknowpen); }
						else if (D.etat10___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 110, null);
						LineTo_(rotation, 10, 110);

						// entrée 11
						if (D.etat11___ == -1) { SelectObject(unknowpen); }
						else if (D.etat11___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 120, null);
						LineTo_(rotation, 10, 120);

						// entrée 12
						if (D.etat12___ == -1) { SelectObject(unknowpen); }
						else if (D.etat12___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 130, null);
						LineTo_(rotation, 10, 130);

						// entrée 13
						if (D.etat13___ == -1) { SelectObject(unknowpen); }
						else if (D.etat13___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 140, null);
						LineTo_(rotation, 10, 140);

						// entrée 14
						if (D.etat14___ == -1) { SelectObject(unknowpen); }
						else if (D.etat14___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 150, null);
						LineTo_(rotation, 10, 150);

						// entrée 15
						if (D.etat15___ == -1) { SelectObject(unknowpen); }
						else if (D.etat15___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						MoveToEx_(rotation, 0, 160, null);
						LineTo_(rotation, 10, 160);

						// entrée 16
						if (D.etat16___ == -1) { SelectObject(unknowpen); }
						else if (D.etat16___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 16 on row 170, the bottom of the tallest symbol in this group.
						MoveToEx_(rotation, 0, 170, null);
						LineTo_(rotation, 10, 170);

						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output for models 0 and 6 at y 90, halfway between rows 10 and
							// 170.
							MoveToEx_(rotation, 50, 90, null);
							LineTo_(rotation, 60, 90);
						}
						else
						{
							// Circle box 87 to 93 centres the circle on y 90 for models 4 and 10.
							Ellipse_(rotation, 50, 87, 56, 93);
							MoveToEx_(rotation, 56, 90, null);
							LineTo_(rotation, 60, 90);
						}
						// This case leaves the inner switch with break instead of return. Control
						// then reaches the break after the switch and the method ends, so the
						// result matches the other cases.
						break;
					// Used for counts 0, 2 and anything above 16. It draws two inputs on rows 10
					// and 30, each with its own pen, and the output at 20. Unlike case 1, there is
					// no vertical link, so the two inputs can show different colours.
					default:
						// Null brush, also needed here because this branch may draw the circle.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 1 on row 10, pen from D.etat1___.
						MoveToEx_(rotation, 0, 10, null);
						LineTo_(rotation, 10, 10);

						// entrée 2
						if (D.etat2___ == -1) { SelectObject(unknowpen); }
						else if (D.etat2___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input 2 on row 30, pen from D.etat2___. Row 20 stays free because it is
						// the output height.
						MoveToEx_(rotation, 0, 30, null);
						LineTo_(rotation, 10, 30);

						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 0 || D.model___ == 6)
						{
							// Plain output at y 20 for models 0 and 6.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// Circle at y 20 (box 17 to 23) for models 4 and 10.
							Ellipse_(rotation, 50, 17, 56, 23);
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Leaves after the default two-input symbol.
						return;
				}
				// Reached only from case 16 above, which uses break. It ends the outer case, and
				// with it the method.
				break;
			// Second group. Rows and output heights are the same as in the first group, but two
			// separate model tests apply. Models 1 and 5 lengthen the input stubs to between x 14
			// and x 20, and models 1 and 7 end in a plain output. So model 1 has long stubs and no
			// circle, 5 long stubs and a circle, 7 short stubs and no circle, and 11, 12 and 13
			// short stubs and a circle.
			case 1:
			case 5:
			case 7:
			case 11:
			case 12:
			case 13:
				// Same count mapping as the first group: counts 1 and 3 to 16 have their own
				// cases, and 0, 2 and anything above 16 fall to default. Each case here returns,
				// so nothing after this switch runs for this group.
				switch (D.ncontact___)
				{
					// One pin feeding both stubs. As in the first group, all three segments use
					// the D.etat1___ pen, but each horizontal stub has its length chosen by model.
					case 1:
						// Null brush, selected before the possible circle at the end.
						SelectObject(GetStockObject(NULL_BRUSH));

						// sortie 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// For models 1 and 5 the top stub reaches x 18; for the rest it stops at x
						// 10. The same length is used for the bottom stub below, so the two stay
						// equal.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 18, 10);
						}
						else
						{
							// Short stub to x 10 for models 7, 11, 12 and 13.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);
						}

						// entrée 1
						MoveToEx_(rotation, 0, 10, null);
						// Vertical link along x 0 from row 10 to row 30. It is drawn in the same
						// pen, so the input reads as one joined wire.
						LineTo_(rotation, 0, 30);

						// entrée 2
						MoveToEx_(rotation, 0, 30, null);
						// The bottom stub uses the same model test as the top stub: x 18 for
						// models 1 and 5, otherwise x 10. Only the end point differs, so the
						// single move above serves both branches.
						if (D.model___ == 1 || D.model___ == 5)
						{
							LineTo_(rotation, 18, 30);
						}
						else
						{
							LineTo_(rotation, 10, 30);
						}

						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output for models 1 and 7 at y 20. This test differs from the
							// stub test, which is why model 5 gets long stubs and a circle.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// Circle at y 20 (box 17 to 23) for models 5, 11, 12 and 13, in the
							// output pen.
							Ellipse_(rotation, 50, 17, 56, 23);
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Leaves after the one-pin symbol of this group.
						return;
					// Three inputs on rows 10, 20 and 30 with the output at 20. For models 1 and 5
					// the stubs end at 18, 20 and 18, longest in the middle.
					case 3:
						// Null brush first, as in the first group.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// The pen for input 1 is already chosen above the test, so both branches
						// start drawing at once. Inputs 2 and 3 pick their pens inside each
						// branch, which is why the selection code appears twice.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 18, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							// The middle row reaches x 20, two units further than the outer rows'
							// x 18.
							LineTo_(rotation, 20, 20);

							// entrée 3
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							// Input 3 ends at x 18, mirroring input 1, so the ends are symmetric
							// about the output row 20.
							LineTo_(rotation, 18, 30);
						}
						else
						{
							// Short stubs to x 10 for the models without the long form.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 20 for models 1 and 7.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// Circle at y 20 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 17, 56, 23);
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Leaves after the three-input symbol.
						return;
					// Four inputs on rows 10, 20, 40 and 50, with row 30 kept for the output as in
					// the first group. For models 1 and 5 the stub ends are 17, 19, 19 and 17.
					case 4:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// Chooses long or short stubs for all four inputs at once. Each branch
						// keeps the same rows, so only the x end points differ between the
						// branches.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							// The outer rows end at x 17. Any change to one row's length should be
							// mirrored on the row the same distance below the output.
							LineTo_(rotation, 17, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							// The inner row above the gap reaches x 19, two beyond the outer row.
							LineTo_(rotation, 19, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							// Row 40, just below the gap, also ends at 19, matching row 20 across
							// the output row 30.
							LineTo_(rotation, 19, 40);

							// entrée 4
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							// Row 50 ends at 17, matching row 10.
							LineTo_(rotation, 17, 50);
						}
						else
						{
							// Short stubs, all to x 10.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 4
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);
						}
						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 30 for models 1 and 7.
							MoveToEx_(rotation, 50, 30, null);
							LineTo_(rotation, 60, 30);
						}
						else
						{
							// Circle at y 30 (box 27 to 33) for the remaining models of this
							// group.
							Ellipse_(rotation, 50, 27, 56, 33);
							MoveToEx_(rotation, 56, 30, null);
							LineTo_(rotation, 60, 30);
						}
						// Leaves after the four-input symbol.
						return;
					// Five inputs on rows 10 to 50 with the output at 30. Long stubs end at 17,
					// 19, 20, 19 and 17, so the middle row, level with the output, is the longest.
					case 5:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// Long stubs for models 1 and 5, short stubs otherwise. Each input's pen
						// is chosen inside the branch just before its stub.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 17, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 19, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							// Row 30, the middle input, reaches x 20, the longest length used in
							// this group.
							LineTo_(rotation, 20, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							// Row 50 ends at 17, mirroring row 10.
							LineTo_(rotation, 17, 50);
						}
						else
						{
							// Short stubs to x 10 for models 7, 11, 12 and 13.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 30 for models 1 and 7.
							MoveToEx_(rotation, 50, 30, null);
							LineTo_(rotation, 60, 30);
						}
						else
						{
							// Circle at y 30 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 27, 56, 33);
							MoveToEx_(rotation, 56, 30, null);
							LineTo_(rotation, 60, 30);
						}
						// Leaves after the five-input symbol.
						return;
					// Six inputs on rows 10, 20, 30, 50, 60 and 70, with the output at 40. Long
					// stubs end at 17, 19, 20, 20, 19 and 17 across those rows.
					case 6:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch for models 1 and 5. The rows here must match the short
						// branch below so the gap at 40 is the same in both.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 17, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 19, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							// Row 30 is the last above the gap and reaches x 20.
							LineTo_(rotation, 20, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							// Row 50, the first below the gap, also reaches 20, matching row 30
							// across the output row.
							LineTo_(rotation, 20, 50);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 19, 60);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							// Row 70 ends at 17, matching row 10.
							LineTo_(rotation, 17, 70);
						}
						else
						{
							// Short stubs, all to x 10, on the same six rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 40 for models 1 and 7.
							MoveToEx_(rotation, 50, 40, null);
							LineTo_(rotation, 60, 40);
						}
						else
						{
							// Circle at y 40 (box 37 to 43) for the remaining models.
							Ellipse_(rotation, 50, 37, 56, 43);
							MoveToEx_(rotation, 56, 40, null);
							LineTo_(rotation, 60, 40);
						}
						// Leaves after the six-input symbol.
						return;
					// Seven inputs on rows 10 to 70 with the output at 40. Long stubs end at 17,
					// 19, 20, 20, 20, 19 and 17, so the three middle rows share the longest
					// length.
					case 7:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 17, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 19, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 20, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							// Row 40, the middle input and the output height, reaches x 20 like
							// its neighbours.
							LineTo_(rotation, 20, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 20, 50);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 19, 60);

							// entrée 7 
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							// Row 70 ends at 17, mirroring row 10.
							LineTo_(rotation, 17, 70);
						}
						else
						{
							// Short stubs to x 10 for the other models.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7 
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 40 for models 1 and 7.
							MoveToEx_(rotation, 50, 40, null);
							LineTo_(rotation, 60, 40);
						}
						else
						{
							// Circle at y 40 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 37, 56, 43);
							MoveToEx_(rotation, 56, 40, null);
							LineTo_(rotation, 60, 40);
						}
						// Leaves after the seven-input symbol.
						return;
					// Eight inputs on rows 10 to 40 and 60 to 90, with the output at 50. Long
					// stubs end at 16, 18, 19, 20, 20, 19, 18 and 16, so the shortest length drops
					// to 16 as the symbol gets taller.
					case 8:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch. Both branches skip row 50 in the same way.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							// The top row ends at x 16.
							LineTo_(rotation, 16, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 18, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 19, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							// Row 40, the last above the gap, reaches x 20.
							LineTo_(rotation, 20, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							// Row 60, the first below the gap, also reaches 20.
							LineTo_(rotation, 20, 60);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 19, 70);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 18, 80);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							// Row 90 ends at 16, matching row 10.
							LineTo_(rotation, 16, 90);
						}
						else
						{
							// Short stubs to x 10 on the same eight rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 50 for models 1 and 7.
							MoveToEx_(rotation, 50, 50, null);
							LineTo_(rotation, 60, 50);
						}
						else
						{
							// Circle at y 50 (box 47 to 53) for the remaining models.
							Ellipse_(rotation, 50, 47, 56, 53);
							MoveToEx_(rotation, 56, 50, null);
							LineTo_(rotation, 60, 50);
						}
						// Leaves after the eight-input symbol.
						return;
					// Nine inputs on rows 10 to 90 with the output at 50. Long stubs end at 16,
					// 18, 19, 20, 20, 20, 19, 18 and 16.
					case 9:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 16, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 18, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 19, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 20, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							// Row 50, the middle input at the output height, reaches x 20.
							LineTo_(rotation, 20, 50);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 20, 60);

							// entrée 7 
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 19, 70);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 18, 80);

							// entrée 9 
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							// Row 90 ends at 16, mirroring row 10.
							LineTo_(rotation, 16, 90);
						}
						else
						{
							// Short stubs to x 10.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6 
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7 
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 9 
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);
						}
						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 50 for models 1 and 7.
							MoveToEx_(rotation, 50, 50, null);
							LineTo_(rotation, 60, 50);
						}
						else
						{
							// Circle at y 50 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 47, 56, 53);
							MoveToEx_(rotation, 56, 50, null);
							LineTo_(rotation, 60, 50);
						}
						// Leaves after the nine-input symbol.
						return;
					// Ten inputs on rows 10 to 50 and 70 to 110, with the output at 60. Long stubs
					// end at 15, 17, 19, 19, 20, 20, 19, 19, 17 and 15.
					case 10:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch for models 1 and 5. Its rows must keep the gap at 60,
						// as the short branch does.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							// The top row ends at x 15.
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 17, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 19, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							// Row 50, the last above the gap, reaches x 20.
							LineTo_(rotation, 20, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							// Input 6 starts on row 70, below the gap, and also reaches 20.
							LineTo_(rotation, 20, 70);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 19, 80);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 19, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 17, 100);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							// Row 110 ends at 15, matching row 10.
							LineTo_(rotation, 15, 110);
						}
						else
						{
							// Short stubs to x 10 on the same ten rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);
						}
						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 60 for models 1 and 7.
							MoveToEx_(rotation, 50, 60, null);
							LineTo_(rotation, 60, 60);
						}
						else
						{
							// Circle at y 60 (box 57 to 63) for the remaining models.
							Ellipse_(rotation, 50, 57, 56, 63);
							MoveToEx_(rotation, 56, 60, null);
							LineTo_(rotation, 60, 60);
						}
						// Leaves after the ten-input symbol.
						return;
					// Eleven inputs on rows 10 to 110 with the output at 60. Long stubs end at 15,
					// 17, 19, 19, 20, 20, 20, 19, 19, 17 and 15.
					case 11:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 17, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 19, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 20, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							// Row 60, the middle input level with the output, reaches x 20.
							LineTo_(rotation, 20, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 20, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 19, 80);

							// entrée 9 
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 19, 90);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 17, 100);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							// Row 110 ends at 15, mirroring row 10.
							LineTo_(rotation, 15, 110);
						}
						else
						{
							// Short stubs to x 10.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8 
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 9 
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);
						}
						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 60 for models 1 and 7. This uses the same test as the
						// other cases, though this case has no label for it.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 60, null);
							LineTo_(rotation, 60, 60);
						}
						else
						{
							// Circle at y 60 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 57, 56, 63);
							MoveToEx_(rotation, 56, 60, null);
							LineTo_(rotation, 60, 60);
						}
						// Leaves after the eleven-input symbol.
						return;
					// Twelve inputs on rows 10 to 60 and 80 to 130, with the output at 70. Long
					// stubs end at 15, 17, 19, 19, 20, 20, 20, 20, 19, 19, 17 and 15.
					case 12:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch. The rows skip 70 exactly as in the short branch.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 17, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 19, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 20, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							// Row 60, the last above the gap, reaches x 20.
							LineTo_(rotation, 20, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							// Input 7 starts on row 80, below the gap, also at x 20.
							LineTo_(rotation, 20, 80);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 20, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 19, 100);

							// entrée 10
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 19, 110);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 17, 120);

							// entrée 12
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							// Row 130 ends at 15, matching row 10.
							LineTo_(rotation, 15, 130);
						}
						else
						{
							// Short stubs to x 10 on the same twelve rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 10
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 10, 120);

							// entrée 12
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 10, 130);
						}
						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 70 for models 1 and 7.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 70, null);
							LineTo_(rotation, 60, 70);
						}
						else
						{
							// Circle at y 70 (box 67 to 73) for the remaining models.
							Ellipse_(rotation, 50, 67, 56, 73);
							MoveToEx_(rotation, 56, 70, null);
							LineTo_(rotation, 60, 70);
						}
						// Leaves after the twelve-input symbol.
						return;
					// Thirteen inputs on rows 10 to 130 with the output at 70. Long stubs end at
					// 15, 17, 18, 19, 19, 20, 20, 20, 19, 19, 18, 17 and 15.
					case 13:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 17, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							// Row 30 ends at 18, a step this profile adds between 17 and 19.
							LineTo_(rotation, 18, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 19, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 20, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							// Row 70, the middle input at the output height, reaches x 20.
							LineTo_(rotation, 20, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 20, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 19, 90);

							// entrée 10
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 19, 100);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 18, 110);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 17, 120);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							// Row 130 ends at 15, mirroring row 10.
							LineTo_(rotation, 15, 130);
						}
						else
						{
							// Short stubs to x 10.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 10
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 10, 120);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 10, 130);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 70 for models 1 and 7.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 70, null);
							LineTo_(rotation, 60, 70);
						}
						else
						{
							// Circle at y 70 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 67, 56, 73);
							MoveToEx_(rotation, 56, 70, null);
							LineTo_(rotation, 60, 70);
						}
						// Leaves after the thirteen-input symbol.
						return;
					// Fourteen inputs on rows 10 to 70 and 90 to 150, with the output at 80. Long
					// stubs end at 15, 16, 17, 19, 19, 19, 20, 20, 19, 19, 19, 17, 16 and 15.
					case 14:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch. Both branches keep row 80 free.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 16, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 17, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 19, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 19, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							// Row 70, the last above the gap, reaches x 20.
							LineTo_(rotation, 20, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							// Input 8 starts on row 90, below the gap, also at x 20.
							LineTo_(rotation, 20, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 19, 100);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 19, 110);

							// entrée 11 
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 19, 120);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 17, 130);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 16, 140);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							// Row 150 ends at 15, matching row 10.
							LineTo_(rotation, 15, 150);
						}
						else
						{
							// Short stubs to x 10 on the same fourteen rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 10
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);

							// entrée 11
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 10, 120);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 10, 130);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 10, 140);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							LineTo_(rotation, 10, 150);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 80 for models 1 and 7.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 80, null);
							LineTo_(rotation, 60, 80);
						}
						else
						{
							// Circle at y 80 (box 77 to 83) for the remaining models.
							Ellipse_(rotation, 50, 77, 56, 83);
							MoveToEx_(rotation, 56, 80, null);
							LineTo_(rotation, 60, 80);
						}
						// Leaves after the fourteen-input symbol.
						return;
					// Fifteen inputs on rows 10 to 150 with the output at 80. Long stubs end at
					// 15, 16, 17, 19, 19, 19, 20, 20, 20, 19, 19, 19, 17, 16 and 15.
					case 15:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 15, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 16, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 17, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 19, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 19, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 19, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 20, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							// Row 80, the middle input at the output height, reaches x 20 together
							// with rows 70 and 90.
							LineTo_(rotation, 20, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 20, 90);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 19, 100);

							// entrée 11 
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 19, 110);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 19, 120);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 17, 130);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 16, 140);

							// entrée 15 
							if (D.etat15___ == -1) { SelectObject(unknowpen); }
							else if (D.etat15___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							// Row 150 ends at 15, mirroring row 10.
							LineTo_(rotation, 15, 150);
						}
						else
						{
							// Short stubs to x 10.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 90, null);
							LineTo_(rotation, 10, 90);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 11 
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 10, 120);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 10, 130);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 10, 140);

							// entrée 15 
							if (D.etat15___ == -1) { SelectObject(unknowpen); }
							else if (D.etat15___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							LineTo_(rotation, 10, 150);

						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 80 for models 1 and 7.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 80, null);
							LineTo_(rotation, 60, 80);
						}
						else
						{
							// Circle at y 80 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 77, 56, 83);
							MoveToEx_(rotation, 56, 80, null);
							LineTo_(rotation, 60, 80);
						}
						// Leaves after the fifteen-input symbol.
						return;
					// Sixteen inputs on rows 10 to 80 and 100 to 170, with the output at 90. Long
					// stubs end at 14, 16, 17, 18, 19, 19, 20, 20, 20, 20, 19, 19, 18, 17, 16 and
					// 14. The shortest end, 14, appears only in this tallest layout.
					case 16:
						// Null brush before drawing.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long-stub branch for models 1 and 5. Its rows skip 90 exactly as in the
						// short branch.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							// The top row ends at x 14.
							LineTo_(rotation, 14, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 16, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 17, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 18, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 19, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 19, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 20, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							// Row 80, the last above the gap, reaches x 20.
							LineTo_(rotation, 20, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							// Input 9 starts on row 100, below the gap, also at x 20.
							LineTo_(rotation, 20, 100);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 20, 110);

							// entrée 11 
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 19, 120);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 19, 130);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 18, 140);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							LineTo_(rotation, 17, 150);

							// entrée 15 
							if (D.etat15___ == -1) { SelectObject(unknowpen); }
							else if (D.etat15___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 160, null);
							LineTo_(rotation, 16, 160);

							// entrée 16 
							if (D.etat16___ == -1) { SelectObject(unknowpen); }
							else if (D.etat16___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 170, null);
							// Row 170 ends at 14, matching row 10.
							LineTo_(rotation, 14, 170);
						}
						else
						{
							// Short stubs to x 10 on the same sixteen rows.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);

							// entrée 3 
							if (D.etat3___ == -1) { SelectObject(unknowpen); }
							else if (D.etat3___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);

							// entrée 4 
							if (D.etat4___ == -1) { SelectObject(unknowpen); }
							else if (D.etat4___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 40, null);
							LineTo_(rotation, 10, 40);

							// entrée 5 
							if (D.etat5___ == -1) { SelectObject(unknowpen); }
							else if (D.etat5___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 50, null);
							LineTo_(rotation, 10, 50);

							// entrée 6
							if (D.etat6___ == -1) { SelectObject(unknowpen); }
							else if (D.etat6___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 60, null);
							LineTo_(rotation, 10, 60);

							// entrée 7
							if (D.etat7___ == -1) { SelectObject(unknowpen); }
							else if (D.etat7___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 70, null);
							LineTo_(rotation, 10, 70);

							// entrée 8
							if (D.etat8___ == -1) { SelectObject(unknowpen); }
							else if (D.etat8___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 80, null);
							LineTo_(rotation, 10, 80);

							// entrée 9
							if (D.etat9___ == -1) { SelectObject(unknowpen); }
							else if (D.etat9___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 100, null);
							LineTo_(rotation, 10, 100);

							// entrée 10 
							if (D.etat10___ == -1) { SelectObject(unknowpen); }
							else if (D.etat10___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 110, null);
							LineTo_(rotation, 10, 110);

							// entrée 11 
							if (D.etat11___ == -1) { SelectObject(unknowpen); }
							else if (D.etat11___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 120, null);
							LineTo_(rotation, 10, 120);

							// entrée 12 
							if (D.etat12___ == -1) { SelectObject(unknowpen); }
							else if (D.etat12___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 130, null);
							LineTo_(rotation, 10, 130);

							// entrée 13 
							if (D.etat13___ == -1) { SelectObject(unknowpen); }
							else if (D.etat13___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 140, null);
							LineTo_(rotation, 10, 140);

							// entrée 14 
							if (D.etat14___ == -1) { SelectObject(unknowpen); }
							else if (D.etat14___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 150, null);
							LineTo_(rotation, 10, 150);

							// entrée 15 
							if (D.etat15___ == -1) { SelectObject(unknowpen); }
							else if (D.etat15___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 160, null);
							LineTo_(rotation, 10, 160);

							// entrée 16 
							if (D.etat16___ == -1) { SelectObject(unknowpen); }
							else if (D.etat16___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 170, null);
							LineTo_(rotation, 10, 170);
						}
						// sortie s 
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Plain output at y 90 for models 1 and 7.
						if (D.model___ == 1 || D.model___ == 7)
						{
							MoveToEx_(rotation, 50, 90, null);
							LineTo_(rotation, 60, 90);
						}
						else
						{
							// Circle at y 90 (box 87 to 93) for the remaining models.
							Ellipse_(rotation, 50, 87, 56, 93);
							MoveToEx_(rotation, 56, 90, null);
							LineTo_(rotation, 60, 90);
						}
						// Leaves after the sixteen-input symbol.
						return;
					// Counts 0, 2 and anything above 16 land here. It draws two inputs on rows 10
					// and 30 with separate pens and no vertical link. For models 1 and 5 both
					// stubs end at x 18, the same length case 1 uses.
					default:
						// Null brush first.
						SelectObject(GetStockObject(NULL_BRUSH));

						// entrée 1
						if (D.etat1___ == -1) { SelectObject(unknowpen); }
						else if (D.etat1___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Long stubs to x 18 for models 1 and 5.
						if (D.model___ == 1 || D.model___ == 5)
						{
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 18, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 18, 30);
						}
						else
						{
							// Short stubs to x 10 for models 7, 11, 12 and 13.
							MoveToEx_(rotation, 0, 10, null);
							LineTo_(rotation, 10, 10);

							// entrée 2
							if (D.etat2___ == -1) { SelectObject(unknowpen); }
							else if (D.etat2___ == 0) { SelectObject(falsepen); }
							else { SelectObject(truepen); }
							MoveToEx_(rotation, 0, 30, null);
							LineTo_(rotation, 10, 30);
						}

						// sortie s
						if (D.etats___ == -1) { SelectObject(unknowpen); }
						else if (D.etats___ == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }

						// cercle tueur
						if (D.model___ == 1 || D.model___ == 7)
						{
							// Plain output at y 20 for models 1 and 7.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						else
						{
							// Circle at y 20 for models 5, 11, 12 and 13.
							Ellipse_(rotation, 50, 17, 56, 23);
							MoveToEx_(rotation, 56, 20, null);
							LineTo_(rotation, 60, 20);
						}
						// Leaves after the default two-input symbol of this group.
						return;
				}
				break;
			// Channel group. Each of D.ncontact___ channels draws an input stub from x 0 to 10 and
			// an output at x 50 to 60, 50 units below the previous channel. Models 2 and 8 draw
			// the output stub in the input's pen. Models 3 and 9 draw a circle and output stub in
			// the opposite pen, with unknown staying unknown.
			case 2:
			case 3:
			case 8:
			case 9:
				// j is the vertical offset of the current channel and grows by 50 after each one.
				// Channel 0 sits at y 20, channel 1 at 70, channel 2 at 120. Being uint, it starts
				// at 0 and only grows within the loop.
				uint j = 0;
				// The null brush is selected once for all channels, since nothing in the loop
				// changes the brush, so every channel's circle is outlined only.
				SelectObject(GetStockObject(NULL_BRUSH));
				// boucle pour dessiner les fleches entre les portes
				for (uint i = 0; i < Math.Min(Math.Max(1, D.ncontact___), Math.Min((uint)16, D.ncontact___)); i++)  // ne depasse pas 16 fleches
				{
					// The loop bound Min(Max(1, n), Min(16, n)) equals n limited to at most 16,
					// and it is 0 when n is 0, so nothing is drawn then. The bound is re-read on
					// every pass, so this write changes the loop. With n = 20, the first pass sees
					// a bound of 16, this line stores 1, the next check gives Min(1, 1) = 1, and
					// the loop stops after one channel. The stored 1 stays in D.ncontact___ after
					// the call.
					if (D.ncontact___ >= 17)
					{
						D.ncontact___ = 1;
					}
					// Models 2 and 8 use the same pen for input and output. The else branch,
					// models 3 and 9, switches pens between the two.
					if (D.model___ == 2 || D.model___ == 8)
					{
						if (D.etatouinon[i + 1] == -1) { SelectObject(unknowpen); }
						else if (D.etatouinon[i + 1] == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input stub for this channel at y 20 + j. Its pen was chosen just above
						// from D.etatouinon[i + 1]. Channel i reads element i + 1, so element 0 is
						// never read here, and up to 16 channels read elements 1 to 16.
						MoveToEx_(rotation, 0, 20 + j, null);
						LineTo_(rotation, 10, 20 + j);
						// Output stub at the same height in the same pen. No circle is drawn for
						// these models.
						MoveToEx_(rotation, 50, 20 + j, null);
						LineTo_(rotation, 60, 20 + j);
						// Moves to the next channel's row 50 units lower. Without it every channel
						// would overlap at y 20.
						j += 50;
					}
					else
					{
						// Pen for the input stub of models 3 and 9, from the same array element as
						// the other branch.
						if (D.etatouinon[i + 1] == -1) { SelectObject(unknowpen); }
						else if (D.etatouinon[i + 1] == 0) { SelectObject(falsepen); }
						else { SelectObject(truepen); }
						// Input stub at y 20 + j from x 0 to 10.
						MoveToEx_(rotation, 0, 20 + j, null);
						LineTo_(rotation, 10, 20 + j);
						// Re-selects the pen with true and false swapped: a state of 0 draws with
						// truepen, any other value except -1 draws with falsepen, and -1 keeps the
						// unknown pen. A channel whose state is 1 therefore has its input in
						// truepen and its circle and output in falsepen.
						if (D.etatouinon[i + 1] == -1) { SelectObject(unknowpen); }
						else if (D.etatouinon[i + 1] == 0) { SelectObject(truepen); }
						else { SelectObject(falsepen); }
						// Circle box x 50 to 56 and y 17 + j to 23 + j centres the circle on the
						// channel row 20 + j, drawn with the swapped pen.
						Ellipse_(rotation, 50, 17 + j, 56, 23 + j);
						// The stub starts at the circle's right edge, x 56, and ends at x 60 like
						// every output stub.
						MoveToEx_(rotation, 56, 20 + j, null);
						LineTo_(rotation, 60, 20 + j);
						// Steps to the next channel row, as in the other branch.
						j += 50;
					}
				}
				// Leaves after the last channel. It is reached with no channel drawn when
				// D.ncontact___ is 0.
				return;
		}
	}
}
