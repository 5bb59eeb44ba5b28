/*
 * Draws small line symbols at the left and right ends of a drawn element, and computes a
 * horizontal offset from the state held in D. visudrawdrive1 draws to the left of beginpos and
 * runs each symbol's lead out to x = -30. visudrawdrive2 draws between beginpos+100 and
 * beginpos+125 and runs the lead out to an x chosen by model. Both pick a pen per group of
 * segments from the pneumatic or electromechanical value passed in, and both return at once when
 * proportionnal is nonzero. computepos turns D.petat___ (proportional) or D.etat___ (discrete)
 * into an offset per model; it also clamps D.petat___ in place and writes lastetat, so calling it
 * changes shared state.
 */
using SimpleFileBrowser;
using lorvenor;
using static lorvenor.asi;

partial class asi_valvepneu : lorvenor.asi.asiobj
    {
    /// <summary>
    /// Every symbol sits in the band y = 22..38 (plus yoffset), with its centre line at y = 30, and
    /// spans from beginpos-25 to beginpos. For example, with beginpos 100, yoffset 0 and drive 6: a
    /// bracket from x 75 to 100, a chevron with its tip at (87,30), and a lead from (75,30) to
    /// (-30,30). A drive code with no case draws nothing.
    /// </summary>
    private void visudrawdrive1(int proportionnal, int rotation, uint beginpos, int drive, int yoffset, gdiobj truepen, gdiobj falsepen, gdiobj unknowopen, int driveelecmecvalue, int drivepneuvalue, uint etat, uint visuelec1, uint visuelec2) { if (proportionnal!=0) return; switch (drive)
				{
				// The outer bracket and the lead follow drivepneuvalue; the inner box on the right
				// follows driveelecmecvalue, so one symbol can show two states at once.
				case 8:
				case 9:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				// This draws the top, the left edge and the bottom, leaving the bracket open on
				// the beginpos side where the inner box closes it later.
				MoveToEx_((int) rotation,(decimal)(beginpos), (decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos),(decimal)(38+ yoffset));
				// Drive 8 puts the chevron tip at beginpos-13, pointing right; drive 9 puts it at
				// the left edge, beginpos-25, pointing left.
				if (drive == 8) 
					{
					MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset),null); LineTo_((int)rotation,(decimal)((int)beginpos-13),(decimal)(30+ yoffset));
					LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
					}
					else
					{
					MoveToEx_((int) rotation, (decimal)((int)beginpos-13),(decimal)(22+ yoffset),null);
					LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(30+ yoffset));
					LineTo_((int) rotation, (decimal)((int)beginpos-13),(decimal)(38+ yoffset));
					}
				// The lead is drawn before the pen switch below, so it keeps the pneumatic pen.
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation, -30m,(decimal)(30+ yoffset));
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				// This is a box from beginpos-12 to beginpos with a diagonal from its top-right
				// corner to (beginpos-10, 38+yoffset); the outline is drawn after the diagonal and
				// shares its corners.
				MoveToEx_((int) rotation,(decimal)((int)beginpos-12),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-12),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-10),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-12),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-12),(decimal)(38+ yoffset));
				break;
				// The triangle and the stub to beginpos are drawn with whatever pen is selected on
				// entry, because no SelectObject comes before them. Only the lead uses the new
				// object.
				case 3:
				// The new object takes the value of truepen or falsepen, chosen by drivepneuvalue;
				// the other two constructor arguments are passed as they are.
				gdiobj wgdiobj = new gdiobj(1,(uint)(drivepneuvalue!=0?truepen.value:falsepen.value),2);
				MoveToEx_((int) rotation,(decimal)((int)beginpos-22),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-10),(decimal)(30+ yoffset));
				LineTo_((int) rotation,(decimal)((int)beginpos-22),(decimal)(38+ yoffset));
				LineTo_((int) rotation,(decimal)((int)beginpos-22),(decimal)(22+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-10),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos),(decimal)(30+ yoffset));

				SelectObject(wgdiobj);
				MoveToEx_((int) rotation, (decimal)((int)beginpos-22),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation, -30M,(decimal)(30+ yoffset));
				// Re-selecting falsepen afterwards means the caller continues with falsepen rather
				// than wgdiobj.
				SelectObject(falsepen);
				break;

				// This is the same bracket and right-pointing chevron as drive 8 without the inner
				// box, all drawn in the pneumatic pen.
				case 6:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation,(decimal)(beginpos),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset),null); LineTo_((int)rotation,(decimal)((int)beginpos-13),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation, -30m,(decimal)(30+ yoffset));
				break;

				// This is a bracket with a left-pointing chevron and a vertical bar at beginpos-13
				// through the chevron's open end.
				case 7:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);

				MoveToEx_((int) rotation,(decimal)(beginpos),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-13),(decimal)(22+ yoffset),null); LineTo_((int)rotation,(decimal)((int)beginpos-25),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-13),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-13),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)((int)beginpos-13),(decimal)(38+ yoffset));
				// The test repeats the one above, so the lead is drawn in the same pen as the
				// symbol.
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation, -30m,(decimal)(30+ yoffset));
				break;
				// All segments follow driveelecmecvalue. The shape is a full box with a
				// right-pointing chevron whose tip touches beginpos, plus an inner box from
				// beginpos-25 to beginpos-13 crossed by a diagonal. No lead to -30 is drawn for
				// these codes.
				case 11:
				case 13:
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-12),(decimal)(22+ yoffset),null); LineTo_((int)rotation,(decimal)(beginpos),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-12),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-13),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-22),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-13),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-13),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				break;
				// This is a box crossed by one diagonal from (beginpos-10, 22) down to
				// (beginpos-20, 38), with y offset by yoffset.
				case 4:case 12:
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)((int)beginpos-25),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)((int)beginpos-10),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)((int)beginpos-20),(decimal)(38+ yoffset));
				// Drive 12 adds two wires from x = -30 that end where the diagonal does: the top
				// wire (pen from visuelec1) at y 10 drops to the box top at beginpos-10, and the
				// bottom wire (pen from visuelec2) at y 50 rises to the box bottom at beginpos-20.
				if (drive == 12) 
					{
					if (visuelec1!=0) SelectObject(truepen);
                    else SelectObject(falsepen);
					MoveToEx_((int) rotation, -30M,10+ yoffset,null);
					LineTo_((int) rotation, (decimal)((int)beginpos-10),(decimal)(10+ yoffset));
					LineTo_((int) rotation, (decimal)((int)beginpos-10),(decimal)(22+ yoffset));
					if (visuelec2!=0) SelectObject(truepen);
                    else SelectObject(falsepen);
					MoveToEx_((int) rotation, -30M,50+ yoffset,null);
					LineTo_((int) rotation, (decimal)((int)beginpos-20),(decimal)(50+ yoffset));
					LineTo_((int) rotation, (decimal)((int)beginpos-20),(decimal)(38+ yoffset));
					}
				break;
				} } private void visudrawdrive2(int proportionnal, int model, int rotation, uint beginpos, int drive, int yoffset, gdiobj truepen, gdiobj falsepen, gdiobj unknowopen, int driveelecmecvalue, int drivepneuvalue, uint etat, uint visuelec1, uint visuelec2) { if (proportionnal!=0) return; switch (drive)
				{
				// This is the mirror image of the left-side drawing, placed between beginpos+100
				// and beginpos+125. The lead leaves the right edge at the centre line and ends at
				// a fixed x that depends on model. For example, with beginpos 0 and model 1, the
				// lead runs from (125,30) to (280,30).
				case 8:
				case 9:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				// This bracket is open toward beginpos+112, where the inner box begins.
				MoveToEx_((int) rotation, (decimal)(beginpos+112),(decimal)(22+ yoffset),null); LineTo_((int)rotation,(decimal)(beginpos+125),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+112),(decimal)(38+ yoffset));
				// Drive 8 puts the chevron tip at beginpos+113, pointing left; drive 9 puts it at
				// the right edge, beginpos+125.
				if (drive == 8) 
					{
					MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(22+ yoffset),null); LineTo_((int)rotation, (decimal)(beginpos+113),(decimal)(30+ yoffset));
					LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
					}
					else
					{
					MoveToEx_((int) rotation, (decimal)(beginpos+113),(decimal)(22+ yoffset),null); LineTo_((int)rotation, (decimal)(beginpos+125),(decimal)(30+ yoffset));
					LineTo_((int) rotation, (decimal)(beginpos+113),(decimal)(38+ yoffset));
					}
				MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(30+ yoffset),null);
				// The lead end depends on model: model 2 ends at 160, models 0 and 3 at 180,
				// models 1 and 4 at 280, model 5 at 220, and models 6, 7 and 8 at 340. Each model
				// matches at most one of these tests. For any other model only the MoveToEx runs,
				// so no lead appears.
				if (model == 2) LineTo_((int) rotation, 160m,(decimal)(30+ yoffset));
				if ((model == 0) || (model == 3)) LineTo_((int) rotation, 180m,(decimal)(30+ yoffset));
				if ((model == 1) || (model == 4)) LineTo_((int) rotation, 280m,(decimal)(30+ yoffset));
				if (model == 5) LineTo_((int) rotation, 220m,(decimal)(30+ yoffset));
				if (model == 6) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 8) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 7) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				// This box spans beginpos+100 to beginpos+112 and is open on its left side, with a
				// diagonal from its top-left corner to (beginpos+110, 38+yoffset). The right edge
				// at +112 is drawn twice.
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+112),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos+112),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+100),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+110),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+112),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+112),(decimal)(38+ yoffset));
				break;
				// The triangle (tip at beginpos+110, pointing left) and the stub from beginpos+100
				// are drawn with the pen current on entry; only the lead uses xgdiobj.
				case 3:
				gdiobj xgdiobj = new gdiobj(1,(uint)(drivepneuvalue!=0?truepen.value:falsepen.value),2);
				MoveToEx_((int) rotation, (decimal)(beginpos+122),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+110),(decimal)(30+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos+122),(decimal)(38+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos+122),(decimal)(22+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(30+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+110),(decimal)(30+ yoffset));
				// Unlike the left-side case 3, this case calls SetBkMode(0) before switching to
				// xgdiobj.
				SetBkMode(0);
				SelectObject(xgdiobj);
				MoveToEx_((int) rotation, (decimal)(beginpos+122),(decimal)(30+ yoffset),null);
				if (model == 2) LineTo_((int) rotation, 160m,(decimal)(30+ yoffset));
				if ((model == 0) || (model == 3)) LineTo_((int) rotation, 180m,(decimal)(30+ yoffset));
				if ((model == 1) || (model == 4)) LineTo_((int) rotation, 280m,(decimal)(30+ yoffset));
				if (model == 5) LineTo_((int) rotation, 220m,(decimal)(30+ yoffset));
				if (model == 6) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 8) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 7) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				SelectObject(falsepen);
				break;

				// This is a full-width bracket with a right-opening chevron whose tip is at
				// beginpos+113, all in the pneumatic pen.
				case 6:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+125),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos+125),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+100),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(22+ yoffset),null); LineTo_((int)rotation, (decimal)(beginpos+113),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(30+ yoffset),null);
				if (model == 2) LineTo_((int) rotation, 160m,(decimal)(30+ yoffset));
				if ((model == 0) || (model == 3)) LineTo_((int) rotation, 180m,(decimal)(30+ yoffset));
				if ((model == 1) || (model == 4)) LineTo_((int) rotation, 280m,(decimal)(30+ yoffset));
				if (model == 5) LineTo_((int) rotation, 220m,(decimal)(30+ yoffset));
				if (model == 6) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 8) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 7) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				break;

				// This is a bracket with a chevron whose tip is on the right edge, and a vertical
				// bar at beginpos+113.
				case 7:
				if (drivepneuvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);

				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+125),(decimal)(22+ yoffset));
				LineTo_((int) rotation,(decimal)(beginpos+125),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+100),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+113),(decimal)(22+ yoffset),null); LineTo_((int)rotation, (decimal)(beginpos+125),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+113),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+113),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation,(decimal)(beginpos+113),(decimal)(38+ yoffset));
				// The test is inverted here: the lead gets truepen when drivepneuvalue is zero, so
				// it is drawn in the opposite pen to the symbol above.
				if (drivepneuvalue==0)SelectObject(truepen);
                else SelectObject(falsepen);

				MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(30+ yoffset),null);
				if (model == 2) LineTo_((int) rotation, 160m,(decimal)(30+ yoffset));
				if ((model == 0) || (model == 3)) LineTo_((int) rotation, 180m,(decimal)(30+ yoffset));
				if ((model == 1) || (model == 4)) LineTo_((int) rotation, 280m,(decimal)(30+ yoffset));
				if (model == 5) LineTo_((int) rotation, 220m,(decimal)(30+ yoffset));
				if (model == 6) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 8) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				if (model == 7) LineTo_((int) rotation, 340m,(decimal)(30+ yoffset));
				break;
				// This is a box open on the left with a left-pointing chevron from beginpos+112,
				// two vertical bars at +113 and +125, and a diagonal between them. No lead is
				// drawn.
				case 11:
				case 13:
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+100),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+112),(decimal)(22+ yoffset),null); LineTo_((int)rotation, (decimal)(beginpos+100),(decimal)(30+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+112),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+113),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+113),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+125),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+114),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+124),(decimal)(38+ yoffset));
				break;
				// This is a box crossed by a diagonal from (beginpos+110, 22) to (beginpos+120,
				// 38), with y offset by yoffset.
				case 4:case 12:
				if (driveelecmecvalue!=0) SelectObject(truepen);
                else SelectObject(falsepen);
				MoveToEx_((int) rotation, (decimal)(beginpos+100),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(22+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+125),(decimal)(38+ yoffset));
				LineTo_((int) rotation, (decimal)(beginpos+100),(decimal)(38+ yoffset));
				MoveToEx_((int) rotation, (decimal)(beginpos+110),(decimal)(22+ yoffset),null);
				LineTo_((int) rotation, (decimal)(beginpos+120),(decimal)(38+ yoffset));
				if (drive == 12) 
					{
					// The drive-12 wires start at x = 170 + xcor. The sum is computed in uint, so
					// model 2's value of uint.MaxValue - 19 wraps to a start of 150. The other
					// starts are 180 for models 0 and 3, 280 for 1 and 4, 210 for 5, 330 for 6 and
					// 7, 390 for 8, and 170 for any other model.
					uint xcor = 0;
					switch (model)
						{
						case 2:xcor = uint.MaxValue - 20 + 1; break;
						case 0:case 3:xcor = 10;break;
						case 1: case 4:xcor = 50 + 50 + 10;break;
						case 5: xcor = 10 + 30;break;
						case 6: xcor = 100 + 60;break;
						case 8: xcor = 160 + 60;break;
						case 7: xcor = 100 + 60;break;
						}
					if (visuelec1!=0) SelectObject(truepen);
                    else SelectObject(falsepen);
					// Each wire runs along y 10 or y 50 to the end of the diagonal, then turns
					// vertically to meet the box top (+110) or bottom (+120).
					MoveToEx_((int) rotation, (decimal)(170+xcor), (decimal)(10 + yoffset),null);
					LineTo_((int) rotation, (decimal)(beginpos+110),(decimal)(10+ yoffset));
					LineTo_((int) rotation, (decimal)(beginpos+110),(decimal)(22+ yoffset));
					if (visuelec2!=0) SelectObject(truepen);
                    else SelectObject(falsepen);
					MoveToEx_((int) rotation, (decimal)(170+xcor), (decimal)(50 + yoffset),null);
					LineTo_((int) rotation, (decimal)(beginpos+120),(decimal)(50+ yoffset));
					LineTo_((int) rotation, (decimal)(beginpos+120),(decimal)(38+ yoffset));
					}
				break;
				} } private uint computepos() { uint pos=0;
							// The offset starts at 0 and stays 0 for any model not tested below.
							// In proportional mode, D.petat___ is clamped to -1..1 and written
							// back into D, so the caller also sees the clamped value.
							if (D.proportionnal___ != 0)
							{
							if (D.petat___ < -1) D.petat___ = -1;
							if (D.petat___ > 1) D.petat___ = 1;
							// Models 2, 0/3 and 5 scale petat directly by 40, 50 and 60. The cast
							// to uint drops the fraction: model 0 with petat 0.99 gives 49.5,
							// which becomes 49.
							if (D.model___ == 2) pos = (uint)(D.petat___*40);
							if (D.model___ == 0 || D.model___ == 3) pos = (uint)(D.petat___*50);
							// These models centre the range on 50. Negative petat maps to 0..50
							// and positive petat to 50..100, so -0.5 gives 25, 0 gives 50 and 0.5
							// gives 75.
							if (D.model___ == 1 || D.model___ == 4) { if (D.petat___ < 0) pos = (uint)((1 +D.petat___)*50);else pos = 50+(uint)(D.petat___*50); }
							if (D.model___ == 5) pos = (uint)(D.petat___*60);
							// This uses the same centred scheme with a step of 60, giving 0..120
							// with the centre at 60. For example, petat -0.5 gives 30 and petat 1
							// gives 120.
							if (D.model___ == 6) { if (D.petat___ < 0) pos = (uint)((1 +D.petat___)*60);else pos = 60+(uint)(D.petat___*60); }
							if (D.model___ == 8) { if (D.petat___ < 0) pos = (uint)((1 +D.petat___)*60);else pos = 60+(uint)(D.petat___*60); }
							if (D.model___ == 7) { if (D.petat___ < 0) pos = (uint)((1 +D.petat___)*60);else pos = 60+(uint)(D.petat___*60); }
							if (D.model___ == 8) { if (D.petat___ < 0) pos = (uint)((1 +D.petat___)*60);else pos = 60+(uint)(D.petat___*60); }
							}
							else
							{
							// In discrete mode, etat___ cast to int picks a fixed offset, and any
							// state without a case gives 0. In three-state models, state 2 is the
							// middle position: for models 1 and 4, state 0 gives 0, state 2 gives
							// 50 and state 1 gives 100.
							if (D.model___ == 2) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 40; break;default: pos = 0; break; }
							if (D.model___ == 0 || D.model___ == 3) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 50; break;default: pos = 0; break; }
							if (D.model___ == 1 || D.model___ == 4) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 100; break; case 2: pos = 50; break;default: pos = 0; break; }
							if (D.model___ == 5) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 60; break;default: pos = 0; break; }
							if (D.model___ == 6) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 120; break; case 2: pos = 60; break;default: pos = 0; break; }
							// Model 8 has four states spaced 60 apart: state 0 gives 0, state 2
							// gives 60, state 3 gives 120 and state 1 gives 180. It also copies
							// D.etat___ into lastetat whenever the two differ.
							if (D.model___ == 8)
								{
								switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 180; break; case 2: pos = 60; break; case 3: pos = 120; break; default: pos = 0; break; }
								if(lastetat!=D.etat___) lastetat=D.etat___;
								}

							// Model 7 uses the same three-state layout as model 6: state 0 gives
							// 0, state 2 gives 60 and state 1 gives 120.
							if (D.model___ == 7) switch ((int) D.etat___) { case 0: pos = 0; break; case 1: pos = 120; break; case 2: pos = 60; break;default: pos = 0; break; }
							}
							// The offset is the value set by the last matching model test; a model
							// with no test returns 0.
							return pos; }
}
