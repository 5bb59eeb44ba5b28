/*
 * Draws a pneumatic valve symbol for one of nine models, animates its state for display, and turns
 * the code of a single valve cell into entries of the simulation arrays. draw___ lays out the body
 * from the offset computepos returns. It then draws one symbol per cell, adds port stubs and
 * labels at fixed coordinates, and draws the drives at each end. animate___ is the only code shown
 * that advances D.petat___ and D.etat___, which draw___ and the proportional branches of the run
 * methods read. The runvalve*con___ methods read D.proportionnal___, D.petat___ and the D.valve
 * fields, and write matrixout, matrixwrite and D.rs___[0].
 */
using System;

internal partial class asi_valvepneu : lorvenor.asi.asiobj {
	/// <summary>
	/// Renders the whole valve in three passes, each a switch on D.model___: body outline, cell
	/// symbols with labels, and fixed port stubs. It then draws the left drives at ref_dx and the
	/// right drives at a model-specific shifted offset. A model value outside 0 to 8 matches no
	/// case, so only the drives are drawn.
	/// </summary>
	public override void draw___(
		lorvenor.asi.gdiobj staticpen,
		lorvenor.asi.gdiobj mobilpen,
		lorvenor.asi.gdiobj connexionpen,
		int rotation)
	{
		// Masking with 254 clears bit 0 of the redraw flag. If the field is wider than a byte, it
		// also clears any bit above 7.
		D.pleaseredraw___ &= 254;
		uint ref_dx = 0;
		uint power = 0;
		// Resets the shared min/max state on lorvenor.asi before any primitive of this drawing is
		// emitted.
		lorvenor.asi.resetminmax();

		SelectObject(staticpen);
		// ref_dx is the horizontal offset of the body. The outline, every cell and the first drive
		// are placed relative to it, while port stubs and labels are not.
		ref_dx = computepos();
		SelectObject(mobilpen);
		SelectObject(GetStockObject(NULL_BRUSH));

		// Body width is the cell count times the cell width. Model 2 has 2 cells of 40 (80),
		// models 0/3 have 2 of 50 (100), models 1/4 have 3 of 50 (150), model 5 has 2 of 60 (120),
		// models 6/7 have 3 of 60 (180), and model 8 has 4 of 60 (240). The inner vertical lines
		// divide the cells.
		switch (D.model___) {
			case 2:
				// Proportional valves get two extra horizontal lines, at y 6 and y 54, spanning
				// the full body width just outside the outline.
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(80), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(80), new decimal(54));
				}
				// The outline runs from y 10 to 51, while the cell dividers stop at y 50.
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(80), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(40), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(40), new decimal(50));
				break;
			case 0:
			case 3:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(100), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(100), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(100), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(50), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(50), new decimal(50));
				break;
			case 1:
			case 4:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(150), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(150), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(150), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(50), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(50), new decimal(50));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(100), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(100), new decimal(50));
				break;
			case 5:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(120), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(50));
				break;
			case 6:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(180), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(50));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(50));
				break;
			case 8:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(240), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(240), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(240), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(50));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(50));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(50));
				break;
			case 7:
				if (D.proportionnal___ != 0) {
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(6), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(6));
					MoveToEx_(rotation, new decimal(ref_dx), new decimal(54), null);
					LineTo_(rotation, new decimal(ref_dx) + new decimal(180), new decimal(54));
				}
				Rectangle_(rotation, new decimal(ref_dx), new decimal(10), new decimal(ref_dx) + new decimal(180), new decimal(51));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(60), new decimal(50));
				MoveToEx_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(10), null);
				LineTo_(rotation, new decimal(ref_dx) + new decimal(120), new decimal(50));
				break;
		}

		// Each cell is drawn at ref_dx plus its index times the cell width. With three cells,
		// D.valve3___ sits in the middle and D.valve2___ on the right. power records the number of
		// positions, 2 or 3, and is used later for the drive state.
		SetBkMode(0);
		switch (D.model___) {
			case 2: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					// Model 2 is the only model whose cell drawer also receives an internal state,
					// D.internaletat1___ or D.internaletat2___. runvalve2con___ writes such a
					// state for codes 6 and 7.
					drawvalve2con___(ref_dx, rotation, (int) D.valve1___, D.internaletat1___);
					drawvalve2con___(ref_dx + 40, rotation, (int) D.valve2___, D.internaletat2___);
					// Label rectangles use absolute coordinates without ref_dx, so the port
					// letters stay fixed while the body moves with ref_dx.
					lorvenor.asi.SetRect(ref rc, new decimal(40), new decimal(-10), new decimal(60), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(40), new decimal(50), new decimal(60), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					power = 2;
					break;
				}
			case 0: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve3con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve3con___(ref_dx + 50, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(50), new decimal(-10), new decimal(60), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(50), new decimal(50), new decimal(60), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(90), new decimal(50), new decimal(110), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 2;
					break;
				}
			// Model 1 places its labels over the third cell, at x 100 to 160. In model 0 they sit
			// over the second cell.
			case 1: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve3con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve3con___(ref_dx + 50, rotation, (int) D.valve3___);
					drawvalve3con___(ref_dx + 100, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(100), new decimal(-10), new decimal(110), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(100), new decimal(50), new decimal(110), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(140), new decimal(50), new decimal(160), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 3;
					break;
				}
			case 3: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve4con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve4con___(ref_dx + 50, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(50), new decimal(-10), new decimal(60), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(90), new decimal(-10), new decimal(110), new decimal(10));
					DrawText_(rotation, "B", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(50), new decimal(50), new decimal(60), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(90), new decimal(50), new decimal(110), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 2;
					break;
				}
			case 4: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve4con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve4con___(ref_dx + 50, rotation, (int) D.valve3___);
					drawvalve4con___(ref_dx + 100, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(100), new decimal(-10), new decimal(110), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(140), new decimal(-10), new decimal(160), new decimal(10));
					DrawText_(rotation, "B", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(100), new decimal(50), new decimal(110), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(140), new decimal(50), new decimal(160), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 3;
					break;
				}
			case 5: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve5con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve5con___(ref_dx + 60, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(60), new decimal(-10), new decimal(70), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(110), new decimal(-10), new decimal(130), new decimal(10));
					DrawText_(rotation, "B", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(60), new decimal(50), new decimal(70), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(80), new decimal(50), new decimal(90), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(110), new decimal(50), new decimal(130), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 2;
					break;
				}
			case 6: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve5con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve5con___(ref_dx + 60, rotation, (int) D.valve3___);
					drawvalve5con___(ref_dx + 120, rotation, (int) D.valve2___);
					lorvenor.asi.SetRect(ref rc, new decimal(120), new decimal(-10), new decimal(130), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(170), new decimal(-10), new decimal(190), new decimal(10));
					DrawText_(rotation, "B", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(120), new decimal(50), new decimal(130), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(140), new decimal(50), new decimal(150), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(170), new decimal(50), new decimal(190), new decimal(70));
					DrawText_(rotation, "T", 1, ref rc, 261);
					power = 3;
					break;
				}
			case 8: {
					lorvenor.asi.Rect rc = new lorvenor.asi.Rect();
					drawvalve5con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve5con___(ref_dx + 60, rotation, (int) D.valve3___);
					drawvalve5con___(ref_dx + 120, rotation, (int) D.valve2___);
					drawvalve5con___(ref_dx + 180, rotation, (int) D.valve4___);
					lorvenor.asi.SetRect(ref rc, new decimal(180), new decimal(-10), new decimal(190), new decimal(10));
					DrawText_(rotation, "A", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(230), new decimal(-10), new decimal(250), new decimal(10));
					DrawText_(rotation, "B", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(180), new decimal(50), new decimal(190), new decimal(70));
					DrawText_(rotation, "R", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(200), new decimal(50), new decimal(210), new decimal(70));
					DrawText_(rotation, "P", 1, ref rc, 261);
					lorvenor.asi.SetRect(ref rc, new decimal(230), new decimal(50), new decimal(250), new decimal(70));
					DrawText_(rotation, "S", 1, ref rc, 261);
					power = 3;
					break;
				}
			// Model 7 draws three cells but no port letters.
			case 7: {
					drawvalve6con___(ref_dx, rotation, (int) D.valve1___);
					drawvalve6con___(ref_dx + 60, rotation, (int) D.valve3___);
					drawvalve6con___(ref_dx + 120, rotation, (int) D.valve2___);
					power = 3;
					break;
				}
		}

		// Port stubs are drawn with the static pen at fixed x positions. They run from y 0 to 10
		// above the body and from y 50 to 60 below it, and match the label columns of each model.
		SelectObject(staticpen);
		switch (D.model___) {
			case 2:
				MoveToEx_(rotation, new decimal(60), new decimal(0), null);
				LineTo_(rotation, new decimal(60), new decimal(10));
				MoveToEx_(rotation, new decimal(60), new decimal(50), null);
				LineTo_(rotation, new decimal(60), new decimal(60));
				break;
			case 0:
				MoveToEx_(rotation, new decimal(60), new decimal(0), null);
				LineTo_(rotation, new decimal(60), new decimal(10));
				MoveToEx_(rotation, new decimal(60), new decimal(50), null);
				LineTo_(rotation, new decimal(60), new decimal(60));
				MoveToEx_(rotation, new decimal(90), new decimal(50), null);
				LineTo_(rotation, new decimal(90), new decimal(60));
				break;
			case 1:
				MoveToEx_(rotation, new decimal(110), new decimal(0), null);
				LineTo_(rotation, new decimal(110), new decimal(10));
				MoveToEx_(rotation, new decimal(110), new decimal(50), null);
				LineTo_(rotation, new decimal(110), new decimal(60));
				MoveToEx_(rotation, new decimal(140), new decimal(50), null);
				LineTo_(rotation, new decimal(140), new decimal(60));
				break;
			case 3:
				MoveToEx_(rotation, new decimal(60), new decimal(0), null);
				LineTo_(rotation, new decimal(60), new decimal(10));
				MoveToEx_(rotation, new decimal(90), new decimal(0), null);
				LineTo_(rotation, new decimal(90), new decimal(10));
				MoveToEx_(rotation, new decimal(60), new decimal(50), null);
				LineTo_(rotation, new decimal(60), new decimal(60));
				MoveToEx_(rotation, new decimal(90), new decimal(50), null);
				LineTo_(rotation, new decimal(90), new decimal(60));
				break;
			case 4:
				MoveToEx_(rotation, new decimal(110), new decimal(0), null);
				LineTo_(rotation, new decimal(110), new decimal(10));
				MoveToEx_(rotation, new decimal(140), new decimal(0), null);
				LineTo_(rotation, new decimal(140), new decimal(10));
				MoveToEx_(rotation, new decimal(110), new decimal(50), null);
				LineTo_(rotation, new decimal(110), new decimal(60));
				MoveToEx_(rotation, new decimal(140), new decimal(50), null);
				LineTo_(rotation, new decimal(140), new decimal(60));
				break;
			case 5:
				MoveToEx_(rotation, new decimal(70), new decimal(0), null);
				LineTo_(rotation, new decimal(70), new decimal(10));
				MoveToEx_(rotation, new decimal(110), new decimal(0), null);
				LineTo_(rotation, new decimal(110), new decimal(10));
				MoveToEx_(rotation, new decimal(70), new decimal(50), null);
				LineTo_(rotation, new decimal(70), new decimal(60));
				MoveToEx_(rotation, new decimal(90), new decimal(50), null);
				LineTo_(rotation, new decimal(90), new decimal(60));
				MoveToEx_(rotation, new decimal(110), new decimal(50), null);
				LineTo_(rotation, new decimal(110), new decimal(60));
				break;
			case 6:
				MoveToEx_(rotation, new decimal(130), new decimal(0), null);
				LineTo_(rotation, new decimal(130), new decimal(10));
				MoveToEx_(rotation, new decimal(170), new decimal(0), null);
				LineTo_(rotation, new decimal(170), new decimal(10));
				MoveToEx_(rotation, new decimal(130), new decimal(50), null);
				LineTo_(rotation, new decimal(130), new decimal(60));
				MoveToEx_(rotation, new decimal(150), new decimal(50), null);
				LineTo_(rotation, new decimal(150), new decimal(60));
				MoveToEx_(rotation, new decimal(170), new decimal(50), null);
				LineTo_(rotation, new decimal(170), new decimal(60));
				break;
			case 8:
				MoveToEx_(rotation, new decimal(190), new decimal(0), null);
				LineTo_(rotation, new decimal(190), new decimal(10));
				MoveToEx_(rotation, new decimal(230), new decimal(0), null);
				LineTo_(rotation, new decimal(230), new decimal(10));
				MoveToEx_(rotation, new decimal(190), new decimal(50), null);
				LineTo_(rotation, new decimal(190), new decimal(60));
				MoveToEx_(rotation, new decimal(210), new decimal(50), null);
				LineTo_(rotation, new decimal(210), new decimal(60));
				MoveToEx_(rotation, new decimal(230), new decimal(50), null);
				LineTo_(rotation, new decimal(230), new decimal(60));
				break;
			case 7:
				MoveToEx_(rotation, new decimal(130), new decimal(0), null);
				LineTo_(rotation, new decimal(130), new decimal(10));
				MoveToEx_(rotation, new decimal(150), new decimal(0), null);
				LineTo_(rotation, new decimal(150), new decimal(10));
				MoveToEx_(rotation, new decimal(170), new decimal(0), null);
				LineTo_(rotation, new decimal(170), new decimal(10));
				MoveToEx_(rotation, new decimal(130), new decimal(50), null);
				LineTo_(rotation, new decimal(130), new decimal(60));
				MoveToEx_(rotation, new decimal(150), new decimal(50), null);
				LineTo_(rotation, new decimal(150), new decimal(60));
				MoveToEx_(rotation, new decimal(170), new decimal(50), null);
				LineTo_(rotation, new decimal(170), new decimal(60));
				break;
		}

		// Three-position models pass D.petat___ + 1 to the drive. animate___ moves their petat
		// between -1 and 1, so the drive sees 0 to 2, for example -0.5 becomes 0.5. Two-position
		// models pass petat unchanged.
		if (D.driveb1___ == 0) {
			drawdrive1((int) D.model___, (power == 2 ? D.petat___ : (D.petat___ + 1)), D.proportionnal___, rotation, ref_dx,
			           (int) D.drive1___, 0, mobilpen, staticpen, connexionpen, D.drive1elecmecvalue___, D.drive1elecmecsymbol___,
			           D.etat___,
			           ref D.mec2apos1x___, ref D.mec2apos1y___);
		} else {
			// When a second drive is set for this end, the two are drawn side by side at offsets
			// -10 and +10. Each writes its own mechanical position pair, mec2a or mec2b.
			drawdrive1((int) D.model___, (power == 2 ? D.petat___ : (D.petat___ + 1)), D.proportionnal___, rotation, ref_dx,
			           (int) D.drive1___, -10, mobilpen, staticpen, connexionpen, D.drive1elecmecvalue___, D.drive1elecmecsymbol___,
			           D.etat___,
			           ref D.mec2apos1x___, ref D.mec2apos1y___);
			drawdrive1((int) D.model___, (power == 2 ? D.petat___ : (D.petat___ + 1)), D.proportionnal___, rotation, ref_dx,
			           (int) D.driveb1___, 10, mobilpen, staticpen, connexionpen, D.driveb1elecmecvalue___, D.driveb1elecmecsymbol___,
			           D.etat___,
			           ref D.mec2bpos1x___, ref D.mec2bpos1y___);
		}

		// Moves the reference for the right-hand drives to suit each body width. For example,
		// model 1 with ref_dx 0 becomes 50, and model 8 becomes 140. Models 0 and 3 keep the
		// offset unchanged.
		switch (D.model___) {
			case 2:
				ref_dx -= 20;
				break;
			case 1:
			case 4:
				ref_dx += 50;
				break;
			case 5:
				ref_dx += 20;
				break;
			case 6:
				ref_dx += 80;
				break;
			case 8:
				ref_dx += 140;
				break;
			case 7:
				ref_dx += 80;
				break;
			case 0:
			case 3:
				break;
		}

		// Unlike drawdrive1, this drive receives the raw D.petat___ without the +1 shift, together
		// with all four cell codes.
		if (D.driveb2___ == 0) {
			drawdrive2(D.petat___, D.proportionnal___, (int) D.model___, rotation, ref_dx, (int) D.drive2___, 0, mobilpen, staticpen,
			           connexionpen, D.drive2elecmecvalue___, D.drive2elecmecsymbol___, D.etat___,
			           ref D.mec2apos2x___, ref D.mec2apos2y___, (int) D.valve1___, (int) D.valve2___, (int) D.valve3___, (int) D.valve4___);
		} else {
			drawdrive2(D.petat___, D.proportionnal___, (int) D.model___, rotation, ref_dx, (int) D.drive2___, -10, mobilpen, staticpen,
			           connexionpen, D.drive2elecmecvalue___, D.drive2elecmecsymbol___, D.etat___,
			           ref D.mec2apos2x___, ref D.mec2apos2y___, (int) D.valve1___, (int) D.valve2___, (int) D.valve3___, (int) D.valve4___);
			drawdrive2(D.petat___, D.proportionnal___, (int) D.model___, rotation, ref_dx, (int) D.driveb2___, 10, mobilpen, staticpen,
			           connexionpen, D.driveb2elecmecvalue___, D.driveb2elecmecsymbol___, D.etat___,
			           ref D.mec2bpos2x___, ref D.mec2bpos2y___, (int) D.valve1___, (int) D.valve2___, (int) D.valve3___, (int) D.valve4___);
		}
	}

	/// <summary>
	/// Runs once per animation tick and changes only D.petat___, sens___, gcount___ and D.etat___.
	/// The slide of a proportional valve moves 0.01 per call, and the discrete state advances every
	/// 100 calls.
	/// </summary>
	public override void animate___()
	{
		if (D.proportionnal___ != 0) {
			// Two-position models never go below 0. A negative petat left by a three-position
			// setting is clamped to 0 and the direction is set to rising.
			if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5) {
				if (D.petat___ < 0) {
					D.petat___ = 0;
					sens___ = 0;
				}
			}
			// Rising phase. When petat reaches 1, sens___ flips, and the falling block below runs
			// in the same call, so the value steps straight back down. For example, 0.995 rises to
			// 1.005, then falls to 0.995.
			if (sens___ == 0) {
				D.petat___ += 0.01f;
				if (D.petat___ >= 1) {
					sens___ = 1;
				}
			}
			// Falling phase. It bottoms out at 0 for two-position models and at -1 for all others,
			// then rises again on the next call.
			if (sens___ == 1) {
				D.petat___ -= 0.01f;
				if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5) {
					if (D.petat___ <= 0) {
						sens___ = 0;
					}
				} else {
					if (D.petat___ <= -1) {
						sens___ = 0;
					}
				}
			}
		}
		// Every 100th call, D.etat___ advances. Models 2/0/3/5 toggle between 0 and 1, models
		// 1/4/6/7 cycle 0, 1, 2, and model 8 cycles 0, 1, 2, 3. Any value beyond the last state
		// wraps to 0.
		if (++gcount___ == 100) {
			gcount___ = 0;
			if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5) {
				D.etat___ = (D.etat___ != 0) ? (uint) 0 : (uint) 1;
			}
			if (D.model___ == 1 || D.model___ == 4 || D.model___ == 6 || D.model___ == 7) {
				D.etat___ = (D.etat___ == 0) ? (uint) 1 : (D.etat___ == 1) ? (uint) 2 : (uint) 0;
			}
			if (D.model___ == 8) {
				D.etat___ = (D.etat___ == 0) ? (uint) 1 : (D.etat___ == 1) ? (uint) 2 : (D.etat___ == 2) ? (uint) 3 : (uint) 0;
			}
		}
	}

	/// <summary>
	/// Computes the port entries of a two-connection cell for one simulation step. In matrixwrite,
	/// code 2 pairs with a value in matrixout, code 3 is set with no value, and code 1 pairs with a
	/// computed value. Entries that are not assigned keep whatever the caller left in them.
	/// </summary>
	private void runvalve2con___(int iEllapsed, ref double[] matrixin,
	                             ref double[] matrixout, ref int[] matrixwrite, int valve,
	                             ref int internaletat, double openprc)
	{
		double a = 0;
		double b = 0;
		double c = 0;

		// Resistance defaults to 0 and is set only in the proportional mid-travel branch.
		D.rs___[0] = 0;
		// The proportional path applies only strictly between the end positions, using exact float
		// comparison. At exactly 0 or 1 the discrete code in valve is used instead.
		if (D.proportionnal___ != 0 && D.petat___ != 0 && D.petat___ != 1) {
			// This branch ignores the valve parameter. It reads the codes of both cells from D:
			// code 1 gives a resistance term of 100000, and any other code gives 0.
			switch (D.valve1___) {
				case 0:
				case 2:
				case 3:
					b = 0;
					break;
				case 1:
					b = 100000;
					break;
			}
			switch (D.valve2___) {
				case 0:
				case 2:
				case 3:
					c = 0;
					break;
				case 1:
					c = 100000;
					break;
			}
			// Blends the two cells' resistances as the magnitude of their weighted vector. For
			// example, with only the first cell at 100000 and petat 0.25, a is 25000. With both at
			// 100000 and petat 0.5, a is about 70711.
			a = Math.Sqrt((b * D.petat___) * (b * D.petat___) + (c * (1 - D.petat___)) * (c * (1 - D.petat___)));
			D.rs___[0] = a;
			matrixwrite[0] = 2;
			matrixout[0] = 1;
		} else {
			// Discrete behaviour by cell code: 0/2/3 write entry 0 with the value 1, and 1 marks
			// both entries with code 3.
			switch (valve) {
				case 0:
				case 2:
				case 3:
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					break;
				case 1:
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
					break;
				// Moves both inputs toward each other by openprc per mille of their gap. For
				// example, with inputs 6 and 2 and openprc 250, the gap is 4 and the outputs are 5
				// and 3. openprc 500 meets in the middle at 4, and 1000 swaps the two values.
				case 5: {
						// variable restriction
						double an = matrixin[0]-matrixin[1];
						matrixout[0] = matrixin[0]-(an * openprc / 1000);
						matrixout[1] = matrixin[1]+(an * openprc / 1000);
						matrixwrite[0] = 1;
						matrixwrite[1] = 1;
					} break;
				// Decides from the sign of the input difference. When input 0 is below input 1,
				// the cell behaves like code 0 and sets internaletat to 1. Otherwise, including
				// when they are equal, it behaves like code 1 with state 0.
				case 6:
					if ((matrixin[0] - matrixin[1]) < 0) {
						internaletat = 1;
						matrixwrite[0] = 2;
						matrixout[0] = 1;
					} else {
						internaletat = 0;
						matrixwrite[0] = 3;
						matrixwrite[1] = 3;
					}
					break;
				// Opens only when input 1 exceeds input 0 by more than openprc, as a strict
				// comparison. For example, with input 0 at 2 and openprc 3, input 1 of 5.5 opens
				// the cell but 5 does not.
				case 7: {
						double flow12 = matrixin[0];
						double flow22 = matrixin[1];
						if (flow22 > (flow12 + openprc)) {
							internaletat = 1;
							matrixwrite[0] = 2;
							matrixout[0] = 1;
						} else {
							internaletat = 0;
							matrixwrite[0] = 3;
							matrixwrite[1] = 3;
						}
					}
					break;
				// Code 4, like any unlisted code, writes nothing and leaves internaletat
				// unchanged.
				case 4:
					break;
			}
		}
	}

	/// <summary>
	/// Maps a three-connection cell code to port entries, without reading proportional state or
	/// touching D.rs___. Each case assigns only two or three of the three entries, and codes
	/// outside 0 to 10 write nothing.
	/// </summary>
	private void runvalve3con___(int iEllapsed, ref double[] matrixin,
	                             ref double[] matrixout, ref int[] matrixwrite, int valve)
	{
		// Codes that share a case produce identical entries. 0/5/6/9 pair entry 0 with 1 and mark
		// entry 2 with code 3, while 1/7/8/10 pair entry 0 with 2 and mark entry 1 with code 3.
		switch (valve) {
			case 0:
			case 5:
			case 6:
			case 9:
				matrixout[0] = 1;
				matrixwrite[0] = 2;
				matrixwrite[2] = 3;
				break;
			case 1:
			case 7:
			case 8:
			case 10:
				matrixout[0] = 2;
				matrixwrite[0] = 2;
				matrixwrite[1] = 3;
				break;
			case 2:
				matrixwrite[0] = 3;
				matrixwrite[1] = 3;
				matrixwrite[2] = 3;
				break;
			case 3:
				matrixwrite[0] = 3;
				matrixout[1] = 2;
				matrixwrite[1] = 2;
				break;
			case 4:
				matrixout[0] = 1;
				matrixwrite[0] = 2;
				matrixout[1] = 2;
				matrixwrite[1] = 2;
				break;
		}
	}

	/// <summary>
	/// Maps a four-connection cell code to port entries. For a proportional valve in mid-travel, it
	/// also sets a resistance in D.rs___[0] that depends on how far petat is from the nearest end.
	/// </summary>
	private void runvalve4con___(int iEllapsed, ref double[] matrixin,
	                             ref double[] matrixout, ref int[] matrixwrite, int valve)
	{
		// Resistance is 0 unless the proportional mid-travel branch runs.
		D.rs___[0] = 0;
		if (D.proportionnal___ != 0 && D.petat___ != 0 && D.petat___ != 1) {
			double restriction;
			double resistance = 0;
			// Up to a petat of 0.5, the pattern comes from D.valve2___, the second cell drawn for
			// models 3/4. Above 0.5 it comes from D.valve1___. The valve parameter is ignored in
			// this branch.
			if (D.petat___ <= 0.5) {
				// Codes 5/16 and 8/17/18 write the same entries here as in the discrete switch.
				// Code 14 writes entries 1 and 3 in this half but entries 1 and 2 in the other.
				// Code 15 and unlisted codes write no entries, although the resistance is still
				// set.
				switch (D.valve2___) {
					case 5:
					case 16:
						matrixout[0] = 2;
						matrixwrite[0] = 2;
						matrixout[1] = 3;
						matrixwrite[1] = 2;
						break;
					case 14:
						matrixout[1] = 0;
						matrixwrite[1] = 2;
						matrixout[3] = 2;
						matrixwrite[3] = 2;
						break;
					case 8:
					case 17:
					case 18:
						matrixout[0] = 3;
						matrixwrite[0] = 2;
						matrixout[1] = 2;
						matrixwrite[1] = 2;
						break;
					case 15:
						break;
				}
				// Resistance is 100000 divided by the square of the remaining distance to the
				// middle. For example, petat 0.25 gives a restriction of 0.5 and a resistance of
				// 400000. Exactly 0.5 divides by zero, which in double arithmetic gives positive
				// infinity.
				restriction = (D.petat___ * 2);
				restriction = (1 - restriction);
				resistance = 100000 / Math.Pow(restriction, 2);
				D.rs___[0] = resistance;
			} else {
				switch (D.valve1___) {
					case 5:
					case 16:
						matrixout[0] = 2;
						matrixwrite[0] = 2;
						matrixout[1] = 3;
						matrixwrite[1] = 2;
						break;
					case 14:
						matrixout[1] = 0;
						matrixwrite[1] = 2;
						matrixout[2] = 3;
						matrixwrite[2] = 2;
						break;
					case 8:
					case 17:
					case 18:
						matrixout[0] = 3;
						matrixwrite[0] = 2;
						matrixout[1] = 2;
						matrixwrite[1] = 2;
						break;
					case 15:
						break;
				}
				// Mirror of the lower half. For example, petat 0.75 gives a restriction of 0.5 and
				// a resistance of 400000, and as petat nears 1 the resistance falls toward 100000.
				restriction = ((D.petat___-0.5) * 2);
				resistance = 100000 / Math.Pow(restriction, 2);
				D.rs___[0] = resistance;
			}
		} else {
			// Discrete mapping for codes 0 to 18. Code 0 marks all four entries with code 3, the
			// other codes pair one or more entries with a value and mark the rest with code 3 or
			// leave them untouched, and codes outside this range write nothing.
			switch (valve) {
				case 0:
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
					matrixwrite[2] = 3;
					matrixwrite[3] = 3;
					break;
				case 1:
					matrixwrite[0] = 3;
					matrixout[1] = 2;
					matrixwrite[1] = 2;
					matrixout[2] = 3;
					matrixwrite[2] = 2;
					break;
				case 2:
					matrixwrite[1] = 3;
					matrixout[0] = 2;
					matrixwrite[0] = 2;
					matrixout[2] = 3;
					matrixwrite[2] = 2;
					break;
				case 3:
					matrixwrite[2] = 3;
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					matrixout[1] = 3;
					matrixwrite[1] = 2;
					break;
				case 4:
					matrixwrite[3] = 3;
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					matrixout[1] = 2;
					matrixwrite[1] = 2;
					break;
				// 5/16, 7/10 and 8/17/18 are groups of codes that produce exactly the same
				// entries.
				case 5:
				case 16:
					matrixout[0] = 2;
					matrixwrite[0] = 2;
					matrixout[1] = 3;
					matrixwrite[1] = 2;
					break;
				case 9:
					matrixout[0] = 2;
					matrixwrite[0] = 2;
					matrixwrite[1] = 3;
					matrixwrite[3] = 3;
					break;
				case 6:
					matrixout[1] = 3;
					matrixwrite[1] = 2;
					matrixwrite[0] = 3;
					matrixwrite[2] = 3;
					break;
				case 7:
				case 10:
					matrixout[0] = 3;
					matrixwrite[0] = 2;
					matrixwrite[1] = 3;
					matrixwrite[2] = 3;
					break;
				case 8:
				case 17:
				case 18:
					matrixout[0] = 3;
					matrixwrite[0] = 2;
					matrixout[1] = 2;
					matrixwrite[1] = 2;
					break;
				case 11:
					matrixout[1] = 2;
					matrixwrite[1] = 2;
					matrixwrite[0] = 3;
					matrixwrite[2] = 3;
					break;
				case 12:
					matrixout[2] = 3;
					matrixwrite[2] = 2;
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
					break;
				case 13:
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					matrixwrite[2] = 3;
					matrixwrite[3] = 3;
					break;
				case 14:
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					matrixout[2] = 3;
					matrixwrite[2] = 2;
					break;
				case 15:
					matrixout[0] = 1;
					matrixwrite[0] = 2;
					matrixout[1] = 2;
					matrixwrite[1] = 2;
					matrixout[2] = 3;
					matrixwrite[2] = 2;
					break;
			}
		}
	}
}
