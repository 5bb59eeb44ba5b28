/*
 * Models a switching element with NMODELS (44) model variants that the host can draw, operate and
 * query. All per-instance state lives in D, and model___ selects the symbol drawn, the connection
 * points listed and which of those points conduct. draw___ paints the static symbol with the blade
 * placed by value___. visudraw___ repaints the conducting parts with truepen or falsepen, using
 * the per-contact _etat flags stored by setproperties___. getconnexion___ lists the connection
 * points, and getlinkedconnexion___ says which point a given point conducts to under the current
 * value___. dllinit___ is expected to run first, since D's arrays stay null and acodata stays 0
 * until it allocates them; validatedata___ later copies D to and from that unmanaged block.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;


/// <summary>
/// Everything that marshals lives in D; the few fields declared directly on this class are not part
/// of the block that validatedata___ copies.
/// </summary>
class asi_contact : lorvenor.asi.asiobj
{
	/// <summary>
	/// Call counter for animate___: it rises by one per call and goes back to 0 on reaching 100, so
	/// value___ flips once every 100 calls.
	/// </summary>
	int gcount___;
	int GG;
	/// <summary>
	/// Length that dllinit___ gives the _etat arrays. It must stay equal to SizeConst 32 on those
	/// fields in datas, because marshaling expects a ByValArray to hold exactly SizeConst elements.
	/// </summary>
	const int MAXCONTACT= 32;
	/// <summary>
	/// Address of the unmanaged copy of D that dllinit___ allocates; validatedata___ copies in both
	/// directions through it.
	/// </summary>
	nint acodata;
	/// <summary>
	/// Model count reported by getconf___, so valid models run from 0 to 43, the same bound
	/// getproperties___ checks. The drawing code also uses it as the x coordinate 44, where a
	/// contact line stops one unit short of the right terminal segment that starts at 45.
	/// </summary>
	const int NMODELS= 44;
	int lastmodel;
	/// <summary>
	/// Per-instance state read and written by every method here. Its field order is the layout
	/// copied into the unmanaged block.
	/// </summary>
	public datas D=new datas();
	/// <summary>
	/// Returns the live D object itself, a reference rather than a copy, so changes the host makes
	/// through it are seen by every method here.
	/// </summary>
	public override object getD()
	{
		return D;
	}
	/// <summary>
	/// Paints the static symbol of the current model with staticpen, once per stacked contact, with
	/// the blade in the position set by value___. Coordinates sit in a grid 70 wide (70 tall for
	/// models 28-32, 40 otherwise, as init___ sets). Every primitive goes through the
	/// rotation-aware wrappers, so the method only passes rotation along. Model families share
	/// geometry, and small per-model marks are added inside each case.
	/// </summary>
	public override void draw___(gdiobj staticpen,gdiobj mobilpen,gdiobj connexionpen,int rotation)
	{
		uint i;
		uint num=0;
		// The 0xFE mask clears bit 0, the redraw bit this method answers for, and also drops every
		// bit above 7. visudraw___ clears bit 1 the same way, while value changes in
		// setproperties___ and mouseevent___ set bits 0-3.
		D.pleaseredraw___ &= 0b0000_0000_1111_1110;
		// Outside a run, the displayed state always falls back to initialstate___. lastvalue___
		// and lastvalue2___ are reset with it, so the next change detection in setproperties___ or
		// mouseevent___ compares against the initial state.
		if (getisruning___()==false) {
			D.value___=D.initialstate___;
			D.lastvalue___=D.initialstate___;
			D.lastvalue2___=D.initialstate___;
		}
		resetminmax();
		SelectObject(staticpen);
		SetTextColor(RGB(0,0,0));
		// A text label is drawn only when ref___ is empty (first char 0) and symbol___ is not.
		// Both arrays must already exist, which dllinit___ ensures.
		if (D.ref___[0] == 0 && D.symbol___[0] != 0) {
			Rect r=new Rect();
			gasi.SetTextColor(staticpen.value);
			SetBkMode(0);
			r.left=0;r.right=0;r.top=0;r.bottom=0;
			// This first call starts from an all-zero rectangle, and the rectangle it hands back
			// through ref is read as the text size: r.right becomes dx and r.bottom becomes dy.
			DrawText_(rotation,lorvenor.asi.asiobj.tostr(D.symbol___),D.symbol___.Length,ref r,1318u);
			int dx=r.right;
			int dy=r.bottom;
			// Cases 0 and 2 offset the label by its height dy; cases 1 and 3 offset it by its
			// width dx. The tick at x 35 always spans 10 units, starting 13 units above the
			// offset. Example with dy 12: the tick runs from y -25 to -35 and the text box from y
			// -22 to 0.
			switch(rotation&3)
			{
			case 0:
		    	{
			    	MoveToEx_(rotation,35,-dy-13,null);
			    	LineTo_(rotation,35,-dy-23);
					r.left=25;r.right=45;r.top=-dy-10;r.bottom=0;
		    		DrawText_(rotation,lorvenor.asi.asiobj.tostr(D.symbol___),D.symbol___.Length,ref r,293u);
		    		break;
		    	}
			case 1:
		    	{
			    	MoveToEx_(rotation,35,-dx-3,null);
			    	LineTo_(rotation,35,-dx-13);
					r.left=25;r.right=45;r.top=0;r.bottom=-dx;
		    		DrawText_(rotation,lorvenor.asi.asiobj.tostr(D.symbol___),D.symbol___.Length,ref r,294u);
		    		break;
		    	}
			case 2:
		    	{
			    	MoveToEx_(rotation,35,-dy-13,null);
			    	LineTo_(rotation,35,-dy-23);
					r.left=25;r.right=45;r.top=-dy-10;r.bottom=0;
		    		DrawText_(rotation,lorvenor.asi.asiobj.tostr(D.symbol___),D.symbol___.Length,ref r,293u);
		    		break;
		    	}
			case 3:
		    	{
			    	MoveToEx_(rotation,35,-dx-3,null);
			    	LineTo_(rotation,35,-dx-13);
					r.left=25;r.right=45;r.top=-dx;r.bottom=0;
		    		DrawText_(rotation,lorvenor.asi.asiobj.tostr(D.symbol___),D.symbol___.Length,ref r,294u);
		    		break;
		    	}
			}
		}
		// Runs at least once even when ncontact___ is 0. Each stacked contact lies 20 units below
		// the previous one, so ncontact___ 3 draws at num 0, 20 and 40. Every y coordinate below
		// adds num.
		for (i=0; i<Math.Max(1u,D.ncontact___); num+=20,i++) {
			switch (D.model___) {
				// Models missing from this switch draw nothing. continue moves to the next contact
				// and still advances num.
				default:continue;
				// Changeover symbol with the common terminal at (0,30) and two outputs on the
				// right at y 30 and y 20. The terminal labels use fixed y values without num, so
				// with several contacts they stay on the first row.
				case 12:
				case 43:
				{
					Rect r=new Rect();
					SetBkMode(0);
					SetRect(ref r,10,30,20,40);
					DrawRText_(rotation,"11",2,ref r,261u);
					SetRect(ref r,55,30,65,40);
					DrawRText_(rotation,"14",2,ref r,261u);
					SetRect(ref r,55,20,65,30);
					DrawRText_(rotation,"12",2,ref r,261u);
					// Model 43 gets a flat bracket above the blade, and model 12 a longer outline
					// with slanted strokes. Neither mark depends on value___.
					if (D.model___==43) {
						MoveToEx_(rotation,29,(int)(10+num),null);
						LineTo_(rotation,29,(int)(8+num));
						LineTo_(rotation,39,(int)(8+num));
						LineTo_(rotation,39,(int)(10+num));
					}
					if (D.model___==12) {
						MoveToEx_(rotation,29,(int)(10+num),null);
						LineTo_(rotation,29,(int)(8+num));
						LineTo_(rotation,39,(int)(8+num));
						LineTo_(rotation,39,(int)(6+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,38,(int)(10+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,32,(int)(15+num));
						MoveToEx_(rotation,34,(int)(16+num),null);
						LineTo_(rotation,38,(int)(17+num));
					}
					// Three short segments at x 34 (y 8-11, 14-17 and 20-23, plus num) form the
					// dashed link running down from the actuator towards the blade.
					MoveToEx_(rotation,34,(int)(8+num),null);
					LineTo_(rotation,34,(int)(11+num));
					MoveToEx_(rotation,34,(int)(14+num),null);
					LineTo_(rotation,34,(int)(17+num));
					MoveToEx_(rotation,34,(int)(20+num),null);
					LineTo_(rotation,34,(int)(23+num));
					SelectObject(GetStockObject(NULL_BRUSH));
					Ellipse_(rotation,42,(int)(28+num),46,(int)(32+num));
					Ellipse_(rotation,38,(int)(18+num),42,(int)(22+num));
					// value___ 0 draws the straight path to the right terminal at y 30, broken at
					// x 25-26 and 44-45, plus the idle upper output and a link stub at y 26-29.
					// Any other value swings the blade from (25,30) to (40,20), joining the input
					// to the y 20 output. getlinkedconnexion___ uses the same rule: connection 0
					// links to 1 at value 0 and to 2 otherwise.
					if (D.value___==0) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						MoveToEx_(rotation,26,(int)(30+num),null);
						LineTo_(rotation,NMODELS,(int)(30+num));
						MoveToEx_(rotation,45,(int)(30+num),null);
						LineTo_(rotation,70,(int)(30+num));
						MoveToEx_(rotation,40,(int)(20+num),null);
						LineTo_(rotation,70,(int)(20+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
					} else {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,40,(int)(20+num));
						LineTo_(rotation,70,(int)(20+num));
						MoveToEx_(rotation,45,(int)(30+num),null);
						LineTo_(rotation,70,(int)(30+num));
					}
					continue;
				}
				// Mirror image of models 12/43: the common terminal is at (70,30) and the outputs
				// leave to the left. x coordinates are reflected around 35, so the ring at 42-46
				// becomes 24-28 and the blade tip at 40 becomes 30.
				case 24:
				{
					MoveToEx_(rotation,29,(int)(10+num),null);
					LineTo_(rotation,29,(int)(8+num));
					LineTo_(rotation,39,(int)(8+num));
					LineTo_(rotation,39,(int)(6+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,38,(int)(10+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,32,(int)(15+num));
					MoveToEx_(rotation,34,(int)(16+num),null);
					LineTo_(rotation,38,(int)(17+num));
					MoveToEx_(rotation,34,(int)(8+num),null);
					LineTo_(rotation,34,(int)(11+num));
					MoveToEx_(rotation,34,(int)(14+num),null);
					LineTo_(rotation,34,(int)(17+num));
					MoveToEx_(rotation,34,(int)(20+num),null);
					LineTo_(rotation,34,(int)(23+num));
					SelectObject(GetStockObject(NULL_BRUSH));
					Ellipse_(rotation,28,(int)(28+num),24,(int)(32+num));
					Ellipse_(rotation,32,(int)(18+num),28,(int)(22+num));
					if (D.value___==0) {
						MoveToEx_(rotation,70,(int)(30+num),null);
						LineTo_(rotation,45,(int)(30+num));
						MoveToEx_(rotation,NMODELS,(int)(30+num),null);
						LineTo_(rotation,26,(int)(30+num));
						MoveToEx_(rotation,25,(int)(30+num),null);
						LineTo_(rotation,0,(int)(30+num));
						MoveToEx_(rotation,30,(int)(20+num),null);
						LineTo_(rotation,0,(int)(20+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
					} else {
						MoveToEx_(rotation,70,(int)(30+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,30,(int)(20+num));
						LineTo_(rotation,0,(int)(20+num));
						MoveToEx_(rotation,25,(int)(30+num),null);
						LineTo_(rotation,0,(int)(30+num));
					}
					continue;
				}
				// Three-position changeover with the input at (0,30) and outputs at (70,20) and
				// (70,40), matching the three points getconnexion___ lists for model 13. The "14"
				// label box here is 20 units tall, reaching down to the lower output.
				case 13:
				{
					Rect r=new Rect();
					SetBkMode(0);
					SetRect(ref r,10,30,20,40);
					DrawRText_(rotation,"11",2,ref r,261u);
					SetRect(ref r,55,40,65,60);
					DrawRText_(rotation,"14",2,ref r,261u);
					SetRect(ref r,55,20,65,30);
					DrawRText_(rotation,"12",2,ref r,261u);
					MoveToEx_(rotation,29,(int)(10+num),null);
					LineTo_(rotation,29,(int)(8+num));
					LineTo_(rotation,39,(int)(8+num));
					LineTo_(rotation,39,(int)(6+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,32,(int)(13+num));
					MoveToEx_(rotation,34,(int)(12+num),null);
					LineTo_(rotation,38,(int)(11+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,38,(int)(14+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,32,(int)(15+num));
					MoveToEx_(rotation,34,(int)(16+num),null);
					LineTo_(rotation,38,(int)(17+num));
					MoveToEx_(rotation,34,(int)(8+num),null);
					LineTo_(rotation,34,(int)(11+num));
					MoveToEx_(rotation,34,(int)(14+num),null);
					LineTo_(rotation,34,(int)(17+num));
					MoveToEx_(rotation,34,(int)(20+num),null);
					LineTo_(rotation,34,(int)(23+num));
					SelectObject(GetStockObject(NULL_BRUSH));
					Ellipse_(rotation,38,(int)(18+num),42,(int)(22+num));
					Ellipse_(rotation,38,(int)(38+num),42,(int)(42+num));
					// value___ 0 leaves the blade touching neither output. 2 swings it down to
					// (40,40), and any other non-zero value swings it up to (40,20). The extra
					// stem segments at y 32-35 in the value 2 branch follow the blade down.
					// getlinkedconnexion___ maps the same way: value 1 links connection 0 to 2,
					// and value 2 links it to 1.
					if (D.value___==0) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						MoveToEx_(rotation,26,(int)(30+num),null);
						LineTo_(rotation,NMODELS,(int)(30+num));
						MoveToEx_(rotation,40,(int)(40+num),null);
						LineTo_(rotation,70,(int)(40+num));
						MoveToEx_(rotation,40,(int)(20+num),null);
						LineTo_(rotation,70,(int)(20+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
					} else if (D.value___!=2) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,40,(int)(20+num));
						LineTo_(rotation,70,(int)(20+num));
						MoveToEx_(rotation,40,(int)(40+num),null);
						LineTo_(rotation,70,(int)(40+num));
					} else {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,40,(int)(40+num));
						LineTo_(rotation,70,(int)(40+num));
						MoveToEx_(rotation,40,(int)(20+num),null);
						LineTo_(rotation,70,(int)(20+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						MoveToEx_(rotation,34,(int)(32+num),null);
						LineTo_(rotation,34,(int)(35+num));
					}
					continue;
				}
				// Mirror of model 13 with the input at (70,30) and the outputs leaving to the
				// left. In its value 0 branch the link stub sits at x 36 instead of 34.
				case 25:
				{
					MoveToEx_(rotation,29,(int)(10+num),null);
					LineTo_(rotation,29,(int)(8+num));
					LineTo_(rotation,39,(int)(8+num));
					LineTo_(rotation,39,(int)(6+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,32,(int)(13+num));
					MoveToEx_(rotation,34,(int)(12+num),null);
					LineTo_(rotation,38,(int)(11+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,38,(int)(14+num));
					MoveToEx_(rotation,30,(int)(14+num),null);
					LineTo_(rotation,32,(int)(15+num));
					MoveToEx_(rotation,34,(int)(16+num),null);
					LineTo_(rotation,38,(int)(17+num));
					MoveToEx_(rotation,34,(int)(8+num),null);
					LineTo_(rotation,34,(int)(11+num));
					MoveToEx_(rotation,34,(int)(14+num),null);
					LineTo_(rotation,34,(int)(17+num));
					MoveToEx_(rotation,34,(int)(20+num),null);
					LineTo_(rotation,34,(int)(23+num));
					SelectObject(GetStockObject(NULL_BRUSH));
					Ellipse_(rotation,32,(int)(18+num),28,(int)(22+num));
					Ellipse_(rotation,32,(int)(38+num),28,(int)(42+num));
					if (D.value___==0) {
						MoveToEx_(rotation,70,(int)(30+num),null);
						LineTo_(rotation,45,(int)(30+num));
						MoveToEx_(rotation,NMODELS,(int)(30+num),null);
						LineTo_(rotation,26,(int)(30+num));
						MoveToEx_(rotation,30,(int)(40+num),null);
						LineTo_(rotation,0,(int)(40+num));
						MoveToEx_(rotation,30,(int)(20+num),null);
						LineTo_(rotation,0,(int)(20+num));
						MoveToEx_(rotation,36,(int)(26+num),null);
						LineTo_(rotation,36,(int)(29+num));
					} else if (D.value___!=2) {
						MoveToEx_(rotation,70,(int)(30+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,30,(int)(20+num));
						LineTo_(rotation,0,(int)(20+num));
						MoveToEx_(rotation,30,(int)(40+num),null);
						LineTo_(rotation,0,(int)(40+num));
					} else {
						MoveToEx_(rotation,70,(int)(30+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,30,(int)(40+num));
						LineTo_(rotation,0,(int)(40+num));
						MoveToEx_(rotation,30,(int)(20+num),null);
						LineTo_(rotation,0,(int)(20+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						MoveToEx_(rotation,34,(int)(32+num),null);
						LineTo_(rotation,34,(int)(35+num));
					}
					continue;
				}
				// Contacts that conduct when value___ is non-zero. Closed is a straight line from
				// x 0 to 70 at y 30; open is a blade raised to about (40,20).
				// getlinkedconnexion___ handles these models in its default branch with the same
				// rule. Most actuator drawings below test num==0, so they appear only above the
				// first contact, while the dashed links join the contacts beneath.
				case 0:
				case 2:
				case 4:
				case 6:
				case 8:
				case 10:
				case 14:
				case 16:
				case 17:
				case 19:
				case 20:
				case 21:
				case 22:
				case 26:
				case 33:
				case 35:
				case 37:
				case 39:
				case 41:
				{
					Rect r=new Rect();
					SetBkMode(0);
					// With several contacts, each row is numbered from its index i, with the left
					// end even and the right end odd. For i 1 that gives "4" on the left and "3"
					// on the right at y 50-60. A single contact shows fixed labels at y 30-40.
					if (D.ncontact___>1) {
						String tmp=(i*2+2).ToString();
						SetRect(ref r,10,(int)(30+num),20,(int)(40+num));
						DrawRText_(rotation,tmp,tmp.Length,ref r,261u);
						tmp=(i*2+1).ToString();
						SetRect(ref r,55,(int)(30+num),65,(int)(40+num));
						DrawRText_(rotation,tmp,tmp.Length,ref r,261u);
					} else {
						SetRect(ref r,10,30,20,40);
						DrawRText_(rotation,"14",2,ref r,261u);
						SetRect(ref r,55,30,65,40);
						DrawRText_(rotation,"13",2,ref r,261u);
					}
					// Models 14 and 22 add a hollow ring at the right terminal (x 42-46). It is
					// drawn before the blade, so both states share it.
					if (D.model___==14 || D.model___==22) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Ellipse_(rotation,42,(int)(28+num),46,(int)(32+num));
					}
					// Closed state: model 0 adds small rings at x 24-26 and 44-46. Model 16
					// replaces the middle segment with a slightly raised blade to (48,28) and a
					// small ring. Model 19 draws a box around the gap, and model 17 draws a small
					// hook.
					if (D.value___!=0) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						if (D.model___==0) {
							Ellipse_(rotation,24,(int)(29+num),26,(int)(31+num));
						}
						if (D.model___==16) {
							LineTo_(rotation,48,(int)(28+num));
							Ellipse_(rotation,45,(int)(29+num),43,(int)(31+num));
						} else {
							MoveToEx_(rotation,26,(int)(30+num),null);
							LineTo_(rotation,NMODELS,(int)(30+num));
						}
						if (D.model___==0) {
							Ellipse_(rotation,NMODELS,(int)(29+num),46,(int)(31+num));
						}
						MoveToEx_(rotation,45,(int)(30+num),null);
						LineTo_(rotation,70,(int)(30+num));
						if (D.model___==19) {
							SelectObject(GetStockObject(NULL_BRUSH));
							Rectangle_(rotation,28,(int)(25+num),42,(int)(35+num));
						}
						if (D.model___==17) {
							MoveToEx_(rotation,25,(int)(30+num),null);
							LineTo_(rotation,35,(int)(25+num));
							LineTo_(rotation,35,(int)(30+num));
						}
					} else {
						// Open state: the blade runs from (25,30) to (40,20), or to (39,20) for
						// model 19 and (42,18) for model 16. Model 19 adds a four-point outline
						// passed to Polylines_ as a decimal[,] of x,y pairs offset by num.
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						if (D.model___==0) {
							Ellipse_(rotation,24,(int)(29+num),26,(int)(31+num));
						}
						if (D.model___==16) {
							LineTo_(rotation,42,(int)(18+num));
							Ellipse_(rotation,45,(int)(29+num),43,(int)(31+num));
						} else if (D.model___==19) {
							LineTo_(rotation,39,(int)(20+num));
						}else {
							LineTo_(rotation,40,(int)(20+num));
						}
						if (D.model___==0) {
							Ellipse_(rotation,NMODELS,(int)(29+num),46,(int)(31+num));
						}
						MoveToEx_(rotation,45,(int)(30+num),null);
						LineTo_(rotation,70,(int)(30+num));
						if (D.model___==17) {
							MoveToEx_(rotation,25,(int)(30+num),null);
							LineTo_(rotation,28,(int)(23+num));
							LineTo_(rotation,33,(int)(25+num));
						}
						if (D.model___==19) {
							decimal[,] b= {{25 ,26+num},
										 {35,18+num},
										 {39,25+num},
										 {29,33+num}};
							Polylines_(rotation,b,4);
						}
					}
					// Models 19, 20 and 26 get a short vertical bar at x 45 across the right
					// terminal, in both states.
					if (D.model___==19 || D.model___==20 || D.model___==26) {
						MoveToEx_(rotation,45,(int)(26+num),null);
						LineTo_(rotation,45,(int)(35+num));
					}
					// This ring uses fixed y 28-32 without num, so every pass draws it on the
					// first row.
					if (D.model___==26) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Ellipse_(rotation,41,28,45,32);
					}
					if (D.model___==21) {
						MoveToEx_(rotation,40,(int)(25+num),null);
						LineTo_(rotation,50,(int)(35+num));
						MoveToEx_(rotation,50,(int)(25+num),null);
						LineTo_(rotation,40,(int)(35+num));
					}
					// Actuator heads for models 33, 35, 37, 41 and 2 draw the head plus stem
					// segments at y 14-17 and 20-23. The segment at 26-29 appears only when
					// value___ is non-zero, which carries the stem down to the closed blade. Model
					// 39 draws only its head.
					if (D.model___==33 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Rectangle_(rotation,27,0,41,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					if (D.model___==39 && num==0) {
						MoveToEx_(rotation,27,3,null);
						LineTo_(rotation,41,3);
						MoveToEx_(rotation,27,11,null);
						LineTo_(rotation,41,11);
						MoveToEx_(rotation,44,7,null);
						LineTo_(rotation,38,-2);
						MoveToEx_(rotation,44,7,null);
						LineTo_(rotation,38,16);
					}
					if (D.model___==35 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Ellipse_(rotation,30,6,38,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					if (D.model___==37 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						MoveToEx_(rotation,28,14,null);
						LineTo_(rotation,40,14);
						SetArcDirection_(rotation,1);
						Arc_(rotation,28,10,40,16,28,14,40,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					if (D.model___==41 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Rectangle_(rotation,24,0,44,15);
						MoveToEx_(rotation,14,4,null);
						LineTo_(rotation,31,4);
						LineTo_(rotation,39,8);
						MoveToEx_(rotation,54,10,null);
						LineTo_(rotation,37,10);
						LineTo_(rotation,29,6);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					if (D.model___==2 && num==0) {
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,27,(int)(7+num));
						LineTo_(rotation,34,(int)num);
						LineTo_(rotation,41,(int)(7+num));
						LineTo_(rotation,34,(int)(14+num));
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,32,(int)(12+num),null);
						LineTo_(rotation,32,(int)(2+num));
						MoveToEx_(rotation,36,(int)(12+num),null);
						LineTo_(rotation,36,(int)(2+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					// Dashed link between stacked contacts, three 4-unit dashes with 4-unit gaps
					// going up from the blade of this row. For num 20 at value 0 the dashes span y
					// 44-40, 36-32 and 28-24. A non-zero value shifts them down by 6 to follow the
					// closed blade: y 50-46, 42-38 and 34-30.
					if (num>0) {
						if (D.value___==0) {
							MoveToEx_(rotation,34,(int)(24+num),null);
							LineTo_(rotation,34,(int)(24+num-4));
							MoveToEx_(rotation,34,(int)(24+num-8),null);
							LineTo_(rotation,34,(int)(24+num-12));
							MoveToEx_(rotation,34,(int)(24+num-16),null);
							LineTo_(rotation,34,(int)(24+num-20));
						} else {
							MoveToEx_(rotation,34,(int)(30+num),null);
							LineTo_(rotation,34,(int)(30+num-4));
							MoveToEx_(rotation,34,(int)(30+num-8),null);
							LineTo_(rotation,34,(int)(30+num-12));
							MoveToEx_(rotation,34,(int)(30+num-16),null);
							LineTo_(rotation,34,(int)(30+num-20));
						}
					}
					// Model 4 draws a bracket whose crossbar sits at y 18 when value___ is
					// non-zero and at y 14 when it is 0, so it moves 4 units with the state, and
					// its stem segments shift to match.
					if (D.model___==4 && num==0) {
						if (D.value___!=0) {
							MoveToEx_(rotation,29,(int)(22+num),null);
							LineTo_(rotation,29,(int)(18+num));
							LineTo_(rotation,39,(int)(18+num));
							LineTo_(rotation,39,(int)(22+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						} else {
							MoveToEx_(rotation,29,(int)(18+num),null);
							LineTo_(rotation,29,(int)(14+num));
							LineTo_(rotation,39,(int)(14+num));
							LineTo_(rotation,39,(int)(18+num));
							MoveToEx_(rotation,34,(int)(14+num),null);
							LineTo_(rotation,34,(int)(17+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
						}
					}
					// Model 22 places the same outline used for model 12 above the first contact,
					// with a final stem segment only in the closed state.
					if (D.model___==22 && num==0) {
						MoveToEx_(rotation,29,(int)(10+num),null);
						LineTo_(rotation,29,(int)(8+num));
						LineTo_(rotation,39,(int)(8+num));
						LineTo_(rotation,39,(int)(6+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,38,(int)(10+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,32,(int)(15+num));
						MoveToEx_(rotation,34,(int)(16+num),null);
						LineTo_(rotation,38,(int)(17+num));
						MoveToEx_(rotation,34,(int)(8+num),null);
						LineTo_(rotation,34,(int)(11+num));
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					// Selects the stock null brush so that any closed shape after this point is
					// drawn unfilled, whichever brush an earlier branch left selected.
					SelectObject(GetStockObject(NULL_BRUSH));
					// Models 14, 19, 20 and 26 draw a plain crossbar on the stem, at y 18 when
					// closed and at y 14 when open, like model 4 without the bracket sides.
					if (D.model___==14 || D.model___==19 || D.model___==20 || D.model___==26) {
						if (num==0) {
							if (D.value___!=0) {
								MoveToEx_(rotation,29,(int)(18+num),null);
								LineTo_(rotation,39,(int)(18+num));
								MoveToEx_(rotation,34,(int)(20+num),null);
								LineTo_(rotation,34,(int)(23+num));
								MoveToEx_(rotation,34,(int)(26+num),null);
								LineTo_(rotation,34,(int)(29+num));
							} else {
								MoveToEx_(rotation,29,(int)(14+num),null);
								LineTo_(rotation,39,(int)(14+num));
								MoveToEx_(rotation,34,(int)(14+num),null);
								LineTo_(rotation,34,(int)(17+num));
								MoveToEx_(rotation,34,(int)(20+num),null);
								LineTo_(rotation,34,(int)(23+num));
							}
						}
					}
					// Models 6, 8 and 10 draw rods at x 32 and 36 plus arcs: model 6 one arc with
					// direction 1, model 8 one arc above with direction 0, model 10 both. Every y
					// is 4 units higher when value___ is 0 (for example rods from 18 when closed,
					// from 14 when open). These coordinates do not add num.
					if ((D.model___==6||D.model___==8||D.model___==10) && num==0) {
						if (D.value___!=0) {
							MoveToEx_(rotation,32,18,null);
							LineTo_(rotation,32,30);
							MoveToEx_(rotation,36,18,null);
							LineTo_(rotation,36,30);
							if (D.model___==6||D.model___==10) {
								SetArcDirection_(rotation,1);
								Arc_(rotation,26,17,43,30,43,23,26,23);
							}
							if (D.model___==8||D.model___==10) {
								SetArcDirection_(rotation,0);
								Arc_(rotation,26,5,43,18,26,11,43,11);
							}
						} else {
							MoveToEx_(rotation,32,14,null);
							LineTo_(rotation,32,25);
							MoveToEx_(rotation,36,14,null);
							LineTo_(rotation,36,23);
							if (D.model___==6||D.model___==10) {
								SetArcDirection_(rotation,1);
								Arc_(rotation,26,13,43,26,43,19,26,19);
							}
							if (D.model___==8||D.model___==10) {
								SetArcDirection_(rotation,0);
								Arc_(rotation,26,1,43,14,26,7,43,7);
							}
						}
					}
					continue;
				}
				// Boxed element 70 by 70 (init___ sets that height), drawn at fixed coordinates
				// that ignore num. It has an input stub from (0,30) to the box edge at x 10, an
				// output from x 45 to 70, and a lead from (20,70) up to (20,30) that feeds the
				// blade. getconnexion___ lists exactly these three points, and
				// getlinkedconnexion___ links only the output and the bottom lead, and only at a
				// non-zero value___.
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
		    	{
		    		// Three x,y points, reused for each filled triangle of model 32.
		    		decimal[,] p = new decimal[3, 2];
					SelectObject(GetStockObject(NULL_BRUSH));
					Rectangle_(rotation,10,0,60,60);
					MoveToEx_(rotation,0,30,null);
					LineTo_(rotation,10,30);
					MoveToEx_(rotation,45,30,null);
					LineTo_(rotation,70,30);
					MoveToEx_(rotation,20,70,null);
					LineTo_(rotation,20,30);
					LineTo_(rotation,30,30);
					// A non-zero value___ lays the blade straight across to (45,30), meeting the
					// output; 0 tilts it up to (40,25), short of it.
					if (D.value___!=0) {
						MoveToEx_(rotation,30,30,null);
						LineTo_(rotation,45,30);
					} else {
				    	MoveToEx_(rotation,30,30,null);
				    	LineTo_(rotation,40,25);
					}
					// A diamond with two inner vertical strokes in the upper left of the box,
					// drawn for all five models.
					MoveToEx_(rotation,24,18,null);
					LineTo_(rotation,17,11);
					LineTo_(rotation,24,4);
					LineTo_(rotation,31,11);
					LineTo_(rotation,24,18);
					MoveToEx_(rotation,22,16,null);
					LineTo_(rotation,22,6);
					MoveToEx_(rotation,26,16,null);
					LineTo_(rotation,26,6);
					// Models 29 to 32 each add their own mark in the lower right of the box; model
					// 28 adds none.
					if (D.model___==29) {
				    	MoveToEx_(rotation,40,45,null);
				    	LineTo_(rotation,45,45);
				    	MoveToEx_(rotation,45,35,null);
				    	LineTo_(rotation,45,55);
				    	MoveToEx_(rotation,50,45,null);
				    	LineTo_(rotation,55,45);
				    	MoveToEx_(rotation,50,35,null);
				    	LineTo_(rotation,50,55);
					}
					if (D.model___==30) {
						MoveToEx_(rotation,35,55,null);
						LineTo_(rotation,35,44);
						MoveToEx_(rotation,45,55,null);
						LineTo_(rotation,45,44);
						MoveToEx_(rotation,55,55,null);
						LineTo_(rotation,55,45);
						SetArcDirection_(rotation,0);
						Arc_(rotation,46,55,35,40,46,45,35,45);
						Arc_(rotation,56,55,45,40,56,45,45,45);
					}
			    	if (D.model___==31) {
				    	MoveToEx_(rotation,35,40,null);
				    	LineTo_(rotation,35,55);
				    	LineTo_(rotation,55,55);
				    	LineTo_(rotation,55,40);
				    	MoveToEx_(rotation,35,50,null);
				    	LineTo_(rotation,55,50);
			    	}
			    	if (D.model___==32) {
				    	MoveToEx_(rotation,55,50,null);
				    	LineTo_(rotation,40,50);
				    	MoveToEx_(rotation,50,55,null);
				    	LineTo_(rotation,50,45);
				    	LineTo_(rotation,45,50);
			   	    	LineTo_(rotation,50,55);
			   	    	MoveToEx_(rotation,45,45,null);
			   	    	LineTo_(rotation,45,55);
			   	    	MoveToEx_(rotation,30,45,null);
			   	    	LineTo_(rotation,30,55);
			   	    	MoveToEx_(rotation,22,57,null);
			   	    	LineTo_(rotation,30,52);
			   	    	MoveToEx_(rotation,22,43,null);
			   	    	LineTo_(rotation,30,48);
			   	    	MoveToEx_(rotation,24,41,null);
			   	    	LineTo_(rotation,25,45);
			    	   	LineTo_(rotation,21,45);
				    	// The triangles are filled by switching to the black stock brush for
				    	// Polygon_, then back to the null brush, so later shapes are not filled.
				    	SelectObject(GetStockObject(BLACK_BRUSH));
				    	p[0,0] = 31;p[0,1] =40;
				    	p[1,0] = 31;p[1,1] =43;
				    	p[2,0] = 34;p[2,1] =43;
				    	Polygon_(rotation,p,3);
				    	p[0,0] = 34;p[0,1] =44;
				    	p[1,0] = 34;p[1,1] =47;
				    	p[2,0] = 37;p[2,1] =47;
				    	Polygon_(rotation,p,3);
				    	SelectObject(GetStockObject(NULL_BRUSH));
			    	 	MoveToEx_(rotation,32,42,null);
						LineTo_(rotation,35,39);
						MoveToEx_(rotation,35,46,null);
						LineTo_(rotation,38,43);
				    	SelectObject(GetStockObject(BLACK_BRUSH));
				    	p[0,0] = 42;p[0,1] =43;
				    	p[1,0] = 42;p[1,1] =40;
				    	p[2,0] = 45;p[2,1] =40;
				    	Polygon_(rotation,p,3);
				    	p[0,0] = 45;p[0,1] =39;
				    	p[1,0] = 45;p[1,1] =36;
				    	p[2,0] = 48;p[2,1] =36;
				    	Polygon_(rotation,p,3);
				    	SelectObject(GetStockObject(NULL_BRUSH));
				    	MoveToEx_(rotation,43,41,null);
			    		LineTo_(rotation,46,44);
				    	MoveToEx_(rotation,46,37,null);
				    	LineTo_(rotation,49,40);
			    	}
			     	continue;
		    	}
			// Models 23 and 27 conduct when value___ is 0: the blade ends at (47,42) on the hook
			// rising at x 45. A non-zero value leaves the blade at (45,45), below the hook's lower
			// end at y 42. The white-filled ring at the right terminal is drawn after the lines,
			// so it covers their ends.
			case 27:
			case 23:
				{
					if (D.value___==0) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,47,(int)(42+num));
						MoveToEx_(rotation,45,(int)(42+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,70,(int)(30+num));
					} else {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,45,(int)(45+num));
						MoveToEx_(rotation,45,(int)(42+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,70,(int)(30+num));
					}
					SelectObject(GetStockObject(WHITE_BRUSH));
					Ellipse_(rotation,45,(int)(28+num),50,(int)(32+num));
					// Same dashed link as in the even group, but starting lower to match this
					// blade. At num 20 it spans y 55-51, 47-43 and 39-35 for value 0, and 57-53,
					// 49-45 and 41-37 otherwise.
					if (num>0) {
						if (D.value___==0) {
							MoveToEx_(rotation,34,(int)(35+num),null);
							LineTo_(rotation,34,(int)(35+num-4));
							MoveToEx_(rotation,34,(int)(35+num-8),null);
							LineTo_(rotation,34,(int)(35+num-12));
							MoveToEx_(rotation,34,(int)(35+num-16),null);
							LineTo_(rotation,34,(int)(35+num-20));
						} else {
							MoveToEx_(rotation,34,(int)(37+num),null);
							LineTo_(rotation,34,(int)(37+num-4));
							MoveToEx_(rotation,34,(int)(37+num-8),null);
							LineTo_(rotation,34,(int)(37+num-12));
							MoveToEx_(rotation,34,(int)(37+num-16),null);
							LineTo_(rotation,34,(int)(37+num-20));
						}
					}
					// Model 23 places the model 12 outline above the first contact, with stem
					// segments reaching down to y 35, near where the closed blade lies.
					if (D.model___==23 && num==0) {
						MoveToEx_(rotation,29,(int)(10+num),null);
						LineTo_(rotation,29,(int)(8+num));
						LineTo_(rotation,39,(int)(8+num));
						LineTo_(rotation,39,(int)(6+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,38,(int)(10+num));
						MoveToEx_(rotation,30,(int)(14+num),null);
						LineTo_(rotation,32,(int)(15+num));
						MoveToEx_(rotation,34,(int)(16+num),null);
						LineTo_(rotation,38,(int)(17+num));
						MoveToEx_(rotation,34,(int)(8+num),null);
						LineTo_(rotation,34,(int)(11+num));
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						MoveToEx_(rotation,34,(int)(32+num),null);
						LineTo_(rotation,34,(int)(35+num));
					}
					// Model 27 draws, above the first contact, an L-shaped lever whose upper arm
					// sits at y 10 when value___ is non-zero and at y 0 when it is 0, plus a
					// horizontal stroke at y 15.
					if (D.model___==27 && num==0) {
						if (D.value___!=0) {
							MoveToEx_(rotation,20,10,null);
							LineTo_(rotation,34,10);
							LineTo_(rotation,34,40);
							MoveToEx_(rotation,20,20,null);
							LineTo_(rotation,34,20);
						} else {
							MoveToEx_(rotation,20,0,null);
							LineTo_(rotation,34,0);
							LineTo_(rotation,34,40);
							MoveToEx_(rotation,20,10,null);
							LineTo_(rotation,34,10);
						}
						MoveToEx_(rotation,10,15,null);
						LineTo_(rotation,24,15);
					}
					if (D.model___==27) {
						// The closing dashes and the bottom bracket go under the last contact
						// only. num/20 is the contact index, so with ncontact___ 3 they are drawn
						// when num is 40 (40/20 = 2 = 3-1). ncontact___ 0 is treated as a single
						// contact.
						if (D.ncontact___==0 || (num/20)==(D.ncontact___-1)) {
							MoveToEx_(rotation,34,(int)(40+num),null);
							LineTo_(rotation,34,(int)(44+num));
							MoveToEx_(rotation,34,(int)(48+num),null);
							LineTo_(rotation,34,(int)(52+num));
							MoveToEx_(rotation,10,(int)(num+50),null);
							LineTo_(rotation,20,(int)(num+50));
							LineTo_(rotation,20,(int)(num+60));
							LineTo_(rotation,48,(int)(num+60));
							LineTo_(rotation,48,(int)(num+50));
							LineTo_(rotation,58,(int)(num+50));
						}
					}
					continue;
		    }
			// Contacts that conduct when value___ is 0, drawn with the blade resting on the hook
			// at x 45 when closed. A single contact is labelled "22" on the left and "21" on the
			// right; stacked contacts are numbered as in the even group. getlinkedconnexion___
			// lists these models, together with 23 and 27, as conducting at value 0.
			case 42:
			case 38:
			case 40:
			case 36:
			case 34:
			case 7:
			case 3:
			case 15:
			case 11:
			case 9:
			case 5:
			case 1:
			case 18:
		    	{
		    		Rect r=new Rect();
					SetBkMode(0);
					if (D.ncontact___>1) {
						string tmp=(i*2+2).ToString();
						SetRect(ref r,10,(int)(30+num),20,(int)(40+num));
						DrawRText_(rotation,tmp,tmp.Length,ref r,261u);
						tmp=(i*2+1).ToString();
						SetRect(ref r,55,(int)(30+num),65,(int)(40+num));
						DrawRText_(rotation,tmp,tmp.Length,ref r,261u);
					} else {
						SetRect(ref r,10,30,20,40);
						DrawRText_(rotation,"22",2,ref r,261u);
						SetRect(ref r,55,30,65,40);
						DrawRText_(rotation,"21",2,ref r,261u);
					}
					if (D.value___==0) {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,47,(int)(42+num));
						MoveToEx_(rotation,45,(int)(42+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,70,(int)(30+num));
						// Model 18 adds a small barbed stroke on the blade, angled differently in
						// each state.
						if (D.model___==18) {
							MoveToEx_(rotation,25,(int)(30+num),null);
							LineTo_(rotation,40,(int)(28+num));
							LineTo_(rotation,37,(int)(36+num));
						}
					} else {
						MoveToEx_(rotation,0,(int)(30+num),null);
						LineTo_(rotation,25,(int)(30+num));
						LineTo_(rotation,45,(int)(45+num));
						MoveToEx_(rotation,45,(int)(42+num),null);
						LineTo_(rotation,45,(int)(30+num));
						LineTo_(rotation,70,(int)(30+num));
						if (D.model___==18) {
							MoveToEx_(rotation,25,(int)(30+num),null);
							LineTo_(rotation,40,(int)(32+num));
							LineTo_(rotation,35,(int)(38+num));
						}
					}
					// Model 15 gets the white-filled terminal ring here. Models 23 and 27 draw
					// theirs in their own case above.
					if (D.model___==15||D.model___==23||D.model___==27) {
						SelectObject(GetStockObject(WHITE_BRUSH));
						Ellipse_(rotation,45,(int)(28+num),50,(int)(32+num));
					}
					// Actuators for models 42, 3, 34, 36, 40 and 38 match those of 41, 2, 33, 35,
					// 39 and 37 in the even group. When value___ is non-zero, those with stems add
					// a segment at y 32-35, one step lower than in the even group, because this
					// blade sits lower.
					if (D.model___==42 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Rectangle_(rotation,24,0,44,15);
						MoveToEx_(rotation,14,4,null);
						LineTo_(rotation,31,4);
						LineTo_(rotation,39,8);
						MoveToEx_(rotation,54,10,null);
						LineTo_(rotation,37,10);
						LineTo_(rotation,29,6);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						}
					}
					if (D.model___==3 && num==0) {
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,27,(int)(7+num));
						LineTo_(rotation,34,(int)num);
						LineTo_(rotation,41,(int)(7+num));
						LineTo_(rotation,34,(int)(14+num));
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,32,(int)(12+num),null);
						LineTo_(rotation,32,(int)(2+num));
						MoveToEx_(rotation,36,(int)(12+num),null);
						LineTo_(rotation,36,(int)(2+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						}
					}
					if (D.model___==34 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Rectangle_(rotation,27,0,41,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						}
					}
					if (D.model___==36 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						Ellipse_(rotation,30,6,38,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						}
					}
					if (D.model___==40 && num==0) {
						MoveToEx_(rotation,27,3,null);
						LineTo_(rotation,41,3);
						MoveToEx_(rotation,27,11,null);
						LineTo_(rotation,41,11);
						MoveToEx_(rotation,44,7,null);
						LineTo_(rotation,38,-2);
						MoveToEx_(rotation,44,7,null);
						LineTo_(rotation,38,16);
					}
					if (D.model___==38 && num==0) {
						SelectObject(GetStockObject(NULL_BRUSH));
						MoveToEx_(rotation,28,14,null);
						LineTo_(rotation,40,14);
						SetArcDirection_(rotation,1);
						Arc_(rotation,28,10,40,16,28,14,40,14);
						MoveToEx_(rotation,34,(int)(14+num),null);
						LineTo_(rotation,34,(int)(17+num));
						MoveToEx_(rotation,34,(int)(20+num),null);
						LineTo_(rotation,34,(int)(23+num));
						MoveToEx_(rotation,34,(int)(26+num),null);
						LineTo_(rotation,34,(int)(29+num));
						if (D.value___!=0) {
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						}
					}
					// Dashed link between stacked contacts, placed as in the model 23/27 case: y
					// 35+num downward at value 0, and 37+num otherwise.
					if (num>0) {
						if (D.value___==0) {
							MoveToEx_(rotation,34,(int)(35+num),null);
							LineTo_(rotation,34,(int)(35+num-4));
							MoveToEx_(rotation,34,(int)(35+num-8),null);
							LineTo_(rotation,34,(int)(35+num-12));
							MoveToEx_(rotation,34,(int)(35+num-16),null);
							LineTo_(rotation,34,(int)(35+num-20));
						} else {
							MoveToEx_(rotation,34,(int)(37+num),null);
							LineTo_(rotation,34,(int)(37+num-4));
							MoveToEx_(rotation,34,(int)(37+num-8),null);
							LineTo_(rotation,34,(int)(37+num-12));
							MoveToEx_(rotation,34,(int)(37+num-16),null);
							LineTo_(rotation,34,(int)(37+num-20));
						}
					}
					// Model 5 is model 4's bracket for this group: the crossbar is at y 18 when
					// value___ is non-zero and at y 14 when it is 0, and the stem continues down
					// to y 29 or 35.
					if (D.model___==5&&num==0) {
						if (D.value___!=0) {
							MoveToEx_(rotation,29,(int)(22+num),null);
							LineTo_(rotation,29,(int)(18+num));
							LineTo_(rotation,39,(int)(18+num));
							LineTo_(rotation,39,(int)(22+num));
							MoveToEx_(rotation,34,(int)(18+num),null);
							LineTo_(rotation,34,(int)(17+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						} else {
							MoveToEx_(rotation,29,(int)(18+num),null);
							LineTo_(rotation,29,(int)(14+num));
							LineTo_(rotation,39,(int)(14+num));
							LineTo_(rotation,39,(int)(18+num));
							MoveToEx_(rotation,34,(int)(14+num),null);
							LineTo_(rotation,34,(int)(17+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					// Model 15 draws the same crossbar as model 14, with its stem extended down to
					// y 29 or 35.
					if (D.model___==15 && num==0) {
						if (D.value___!=0) {
							MoveToEx_(rotation,29,(int)(18+num),null);
							LineTo_(rotation,39,(int)(18+num));
							MoveToEx_(rotation,34,(int)(18+num),null);
							LineTo_(rotation,34,(int)(17+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
							MoveToEx_(rotation,34,(int)(32+num),null);
							LineTo_(rotation,34,(int)(35+num));
						} else {
							MoveToEx_(rotation,29,(int)(14+num),null);
							LineTo_(rotation,39,(int)(14+num));
							MoveToEx_(rotation,34,(int)(14+num),null);
							LineTo_(rotation,34,(int)(17+num));
							MoveToEx_(rotation,34,(int)(20+num),null);
							LineTo_(rotation,34,(int)(23+num));
							MoveToEx_(rotation,34,(int)(26+num),null);
							LineTo_(rotation,34,(int)(29+num));
						}
					}
					// Models 7, 9 and 11 pair with 6, 8 and 10: same arcs and directions, but the
					// rods run longer (to y 35 and 38 when closed, 33 and 36 when open) to reach
					// this group's lower blade.
					if (D.model___==7||D.model___==9||D.model___==11) {
						if (num==0) {
							if (D.value___!=0) {
								MoveToEx_(rotation,32,18,null);
								LineTo_(rotation,32,35);
								MoveToEx_(rotation,36,18,null);
								LineTo_(rotation,36,38);
								if (D.model___==7||D.model___==11) {
									SetArcDirection_(rotation,1);
									Arc_(rotation,26,17,43,30,43,23,26,23);
								}
								if (D.model___==9||D.model___==11) {
									SetArcDirection_(rotation,0);
									Arc_(rotation,26,5,43,18,26,11,43,11);
								}
							} else {
								MoveToEx_(rotation,32,14,null);
								LineTo_(rotation,32,33);
								MoveToEx_(rotation,36,14,null);
								LineTo_(rotation,36,36);
								if (D.model___==7||D.model___==11) {
									SetArcDirection_(rotation,1);
									Arc_(rotation,26,13,43,26,43,19,26,19);
								}
								if (D.model___==9||D.model___==11) {
									SetArcDirection_(rotation,0);
									Arc_(rotation,26,1,43,14,26,7,43,7);
								}
							}
						}
					}
					continue;
				}
			}
		}
	}
	/// <summary>
	/// Repaints the signal-carrying parts of the symbol. For each part it picks truepen when the
	/// matching flag at contact index i is 1, and falsepen for any other flag value, reading
	/// D._etat1___, _etat2___ and _etat3___. It follows the same value___ geometry as draw___, so
	/// each segment lands on the static drawing. A selected pen stays in force until the next
	/// SelectObject, which is why each part makes its own choice first.
	/// </summary>
	public override void visudraw___(gdiobj truepen,gdiobj falsepen,gdiobj unknowpen,int rotation)
	{
		uint i;
		uint num=0;
		// The 0xFD mask clears bit 1, the bit that setproperties___ sets when an _etat flag
		// changes, and drops every bit above 7.
		D.pleaseredraw___ &= 0b0000_0000_1111_1101;
		// i indexes the _etat arrays, which dllinit___ sizes to MAXCONTACT entries, and num adds
		// 20 per contact as in draw___.
		for (i=0; i<Math.Max(1u,D.ncontact___); num+=20,i++) {
			switch (D.model___) {
				default:continue;
				// _etat1___ colours the input stub, _etat2___ the output wire, and _etat3___ the
				// bottom lead together with the blade, which is the path getlinkedconnexion___
				// joins to the output.
				case  28:
				case  29:
				case  30:
				case  31:
				case  32:
		    	{
					SelectObject(GetStockObject(NULL_BRUSH));
					Rectangle_(rotation,10,0,60,60);
				 	if ((D._etat1___[i])==1) {
						SelectObject(truepen);
					} else {
						SelectObject(falsepen);
					}
					MoveToEx_(rotation,0,30,null);
					LineTo_(rotation,10,30);
				 	if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					} else {
						SelectObject(falsepen);
					}
					MoveToEx_(rotation,45,30,null);
					LineTo_(rotation,70,30);
				 	if ((D._etat3___[i])==1) {
						SelectObject(truepen);
					} else {
						SelectObject(falsepen);
					}
					MoveToEx_(rotation,20,70,null);
					LineTo_(rotation,20,30);
					LineTo_(rotation,30,30);
				 	if (D.value___!=0) {
				    	MoveToEx_(rotation,30,30,null);
				    	LineTo_(rotation,45,30);
			      	} else {
				    	MoveToEx_(rotation,30,30,null);
				    	LineTo_(rotation,40,25);
			      	}
					break;
		    	}
				// _etat1___ always colours the input, plus the blade and the output it reaches
				// when the blade is swung. Any output not reached keeps its own flag: _etat2___
				// for the one at y 40 and _etat3___ for the one at y 20. Each output ring is
				// redrawn with its line's pen.
				case 13:
				{
			      	if (D.value___==0) {
				 	  if ((D._etat1___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
				      }
				      MoveToEx_(rotation,0,30+num,null);
				      LineTo_(rotation,25,30+num);
				      MoveToEx_(rotation,26,30+num,null);
				      LineTo_(rotation,NMODELS,30+num);
			 	      if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      MoveToEx_(rotation,40,40+num,null);
				      LineTo_(rotation,70,40+num);
				      Ellipse_(rotation,38,38+num,42,42+num);
			 	      if ((D._etat3___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      MoveToEx_(rotation,40,20+num,null);
				      LineTo_(rotation,70,20+num);
				      Ellipse_(rotation,38,18+num,42,22+num);
			      	} else {
			      	  if (D.value___!=2) {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,0,30+num,null);
				    	LineTo_(rotation,25,30+num);
				    	LineTo_(rotation,40,20+num);
				    	LineTo_(rotation,70,20+num);
				    	Ellipse_(rotation,38,18+num,42,22+num);
			 	  		if ((D._etat2___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,40,40+num,null);
			    		LineTo_(rotation,70,40+num);
			    		Ellipse_(rotation,38,38+num,42,42+num);
			    	  } else {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,0,30+num,null);
				    	LineTo_(rotation,25,30+num);
				    	LineTo_(rotation,40,40+num);
				    	LineTo_(rotation,70,40+num);
				    	Ellipse_(rotation,38,38+num,42,42+num);
			 	  		if ((D._etat3___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,40,20+num,null);
			    		LineTo_(rotation,70,20+num);
			    		Ellipse_(rotation,38,18+num,42,22+num);
			      	  }
			      	}
			      	break;
				}
				// Same flag roles as model 13, mirrored: the input is on the right at (70,30), and
				// the outputs at y 20 and y 40 run to x 0.
				case 25:
				{
			      	if (D.value___==0) {
				 	  if ((D._etat1___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
			      	  }
			      	  MoveToEx_(rotation,70,30+num,null);
			      	  LineTo_(rotation,45,30+num);
				      MoveToEx_(rotation,NMODELS,30+num,null);
				      LineTo_(rotation,26,30+num);
			 	      if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      MoveToEx_(rotation,30,40+num,null);
				      LineTo_(rotation,0,40+num);
				      Ellipse_(rotation,32,38+num,28,42+num);
			 	      if ((D._etat3___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      MoveToEx_(rotation,30,20+num,null);
				      LineTo_(rotation,0,20+num);
				      Ellipse_(rotation,32,18+num,28,22+num);
			      	} else {
			      	  if (D.value___!=2) {
			      	    if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				      	}
				      	MoveToEx_(rotation,70,30+num,null);
			      	    LineTo_(rotation,45,30+num);
				    	LineTo_(rotation,30,20+num);
				    	LineTo_(rotation,0,20+num);
				    	Ellipse_(rotation,32,18+num,28,22+num);
			 	  	if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
				    	}
				      	MoveToEx_(rotation,30,40+num,null);
				      	LineTo_(rotation,0,40+num);
				      	Ellipse_(rotation,32,38+num,28,42+num);
			    	  } else {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,70,30+num,null);
			      	    LineTo_(rotation,45,30+num);
				    	LineTo_(rotation,30,40+num);
				    	LineTo_(rotation,0,40+num);
				    	Ellipse_(rotation,32,38+num,28,42+num);
			 	  		if ((D._etat3___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
				    	}
				    	MoveToEx_(rotation,30,20+num,null);
				      	LineTo_(rotation,0,20+num);
			      		Ellipse_(rotation,32,18+num,28,22+num);
			    	  }
				    }
				    break;
				}
			// At value___ 0, _etat1___ colours the input path, _etat2___ the right terminal at y
			// 30 and its ring, and _etat3___ the idle upper output. With the blade up, _etat1___
			// covers the input, the blade and the upper output, while _etat2___ colours the idle
			// lower terminal.
			case 12:
			case 43:
		    	{
			      	if (D.value___==0) {
				 	  if ((D._etat1___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
			          }
			          MoveToEx_(rotation,0,30+num,null);
			          LineTo_(rotation,25,30+num);
				      MoveToEx_(rotation,26,30+num,null);
				      LineTo_(rotation,NMODELS,30+num);
			 	      if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      MoveToEx_(rotation,45,30+num,null);
				      LineTo_(rotation,70,30+num);
				      Ellipse_(rotation,42,28+num,46,32+num);
			 	      if ((D._etat3___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
					  Ellipse_(rotation,38,18+num,42,22+num);
				      MoveToEx_(rotation,40,20+num,null);
				      LineTo_(rotation,70,20+num);
			      	} else {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	MoveToEx_(rotation,0,30+num,null);
			    	  	LineTo_(rotation,25,30+num);
			    	  	LineTo_(rotation,40,20+num);
			    	  	LineTo_(rotation,70,20+num);
				      	Ellipse_(rotation,38,18+num,42,22+num);
			 	  		if ((D._etat2___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
					  	Ellipse_(rotation,42,28+num,46,32+num);
			    	  	MoveToEx_(rotation,45,30+num,null);
			    	  	LineTo_(rotation,70,30+num);
			      	}
			      	break;
		    	}
			// Mirror of models 12/43 with the same flag roles. The common input comes in from x 70
			// at y 30, and the outputs leave to x 0 at y 30 and y 20.
			case 24:
		    	{
			      	if (D.value___==0) {
				 	  if ((D._etat1___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
			          }
			          MoveToEx_(rotation,70,30+num,null);
			      	  LineTo_(rotation,45,30+num);
				      MoveToEx_(rotation,NMODELS,30+num,null);
				      LineTo_(rotation,26,30+num);
			 	      if ((D._etat2___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
			      	  MoveToEx_(rotation,25,30+num,null);
			      	  LineTo_(rotation,0,30+num);
				      Ellipse_(rotation,28,28+num,24,32+num);
			 	      if ((D._etat3___[i])==1) {
						SelectObject(truepen);
					  } else {
						SelectObject(falsepen);
					  }
				      Ellipse_(rotation,32,18+num,28,22+num);
				      MoveToEx_(rotation,30,20+num,null);
				      LineTo_(rotation,0,20+num);
			      	} else {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	MoveToEx_(rotation,70,30+num,null);
			    	  	LineTo_(rotation,45,30+num);
			    	  	LineTo_(rotation,30,20+num);
			    	  	LineTo_(rotation,0,20+num);
					  	Ellipse_(rotation,32,18+num,28,22+num);
			 	  		if ((D._etat2___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	Ellipse_(rotation,28,28+num,24,32+num);
			    	  	MoveToEx_(rotation,25,30+num,null);
			    	  	LineTo_(rotation,0,30+num);
			      	}
			      	break;
		    	}
			// For these models a non-zero value___ means closed, and the whole through line takes
			// _etat1___. When open, _etat1___ colours the input and the raised blade, and
			// _etat2___ colours the output from x 45 to 70. The ring of models 14 and 22 is drawn
			// with the null brush so it stays hollow.
			case 0:
			case 2:
			case 4:
			case 6:
			case 8:
			case 10:
			case 14:
			case 16:
			case 17:
			case 19:
			case 20:
			case 21:
			case 22:
			case 26:
			case 33:
			case 35:
			case 37:
			case 39:
			case 41:
		    	{
			      	if (D.value___!=0) {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	if (D.model___==14 || D.model___==22) {
			    	  		SelectObject(GetStockObject(NULL_BRUSH));
			    	  		Ellipse_(rotation,42,28+num,46,32+num);
			    	  	}
			    	  	MoveToEx_(rotation,0,30+num,null);
			    	  	LineTo_(rotation,25,30+num);
			    	  	if (D.model___==16) {
			    	  		LineTo_(rotation,48,28+num);
			    	  		Ellipse_(rotation,45,29+num,43,31+num);
			    	  	} else {
			    	  		MoveToEx_(rotation,26,30+num,null);
			    	  		LineTo_(rotation,NMODELS,30+num);
			    	  	}
			    	  	MoveToEx_(rotation,45,30+num,null);
			    	  	LineTo_(rotation,70,30+num);
			      	} else {
				 	  	if ((D._etat1___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	MoveToEx_(rotation,0,30+num,null);
			    	  	LineTo_(rotation,25,30+num);
			    	  	if (D.model___==16) {
			    	  		LineTo_(rotation,42,18+num);
			    	  		Ellipse_(rotation,45,29+num,43,31+num);
			    	  	} else if (D.model___==19) {
			    	  		LineTo_(rotation,39,20+num);
			    	  	} else {
			    	  		LineTo_(rotation,40,20+num);
			    	  	}
			 	  		if ((D._etat2___[i])==1) {
							SelectObject(truepen);
					  	} else {
							SelectObject(falsepen);
			    	  	}
			    	  	if (D.model___==14 || D.model___==22) {
			    	  		SelectObject(GetStockObject(NULL_BRUSH));
			    	  		Ellipse_(rotation,42,28+num,46,32+num);
			    	  	}
			    	  	MoveToEx_(rotation,45,30+num,null);
			    	  	LineTo_(rotation,70,30+num);
			      	}
			      	break;
		    	}
			// For these models value___ 0 means conducting, and the whole path takes _etat1___. A
			// non-zero value splits it: the input and the dropped blade take _etat1___, and the
			// hook and output take _etat2___. Models 15, 23 and 27 draw the white-filled terminal
			// ring over the line ends.
			case 1:
			case 3:
			case 5:
			case 7:
			case 9:
			case 11:
			case 15:
			case 18:
			case 23:
			case 27:
			case 34:
			case 36:
			case 38:
			case 40:
			case 42:
		    	{
			    	if (D.value___==0) {
				 		if ((D._etat1___[i])==1) {
							SelectObject(truepen);
				  		} else {
							SelectObject(falsepen);
			    		}
			    		MoveToEx_(rotation,0,30+num,null);
			    		LineTo_(rotation,25,30+num);
			    		LineTo_(rotation,47,42+num);
			    		MoveToEx_(rotation,45,42+num,null);
			    		LineTo_(rotation,45,30+num);
			    		LineTo_(rotation,70,30+num);
			    		if (D.model___==15 || D.model___==23 || D.model___==27) {
				     		SelectObject(GetStockObject(WHITE_BRUSH));
				     		Ellipse_(rotation,45,28+num,50,32+num);
			    		}
			    	} else {
				 		if ((D._etat1___[i])==1) {
							SelectObject(truepen);
				  		} else {
							SelectObject(falsepen);
			    		}
			    		MoveToEx_(rotation,0,30+num,null);
			    		LineTo_(rotation,25,30+num);
			    		LineTo_(rotation,45,45+num);
				 		if ((D._etat2___[i])==1) {
							SelectObject(truepen);
				  		} else {
							SelectObject(falsepen);
			    		}
			    		MoveToEx_(rotation,45,42+num,null);
			    		LineTo_(rotation,45,30+num);
			    		LineTo_(rotation,70,30+num);
			    		if (D.model___==15 || D.model___==23 || D.model___==27) {
				     		SelectObject(GetStockObject(WHITE_BRUSH));
				     		Ellipse_(rotation,45,28+num,50,32+num);
			    		}
			    	}
			     	break;
			    }
			}
		}
	}
	/// <summary>
	/// Flips value___ between 0 and 1 every 100th call. Any non-zero value, including 2, becomes 0.
	/// It does not set any pleaseredraw___ bits itself.
	/// </summary>
	public override void animate___()
	{
		if (++gcount___==100) {
			gcount___=0;
			D.value___= (D.value___ != 0) ? 0 : 1;
		}
	}
	/// <summary>
	/// Takes a connection index num in the order getconnexion___ lists them. If num conducts to
	/// another point, it writes that index into list[0] and returns 1; otherwise it sets
	/// intensity___ to 0 and returns 0. Only list[0] is ever written, so the caller's array needs
	/// at least one element. The result depends on model___ and value___.
	/// </summary>
	public override int getlinkedconnexion___(uint num,ref uint[] list)
	{
    	int d=0;
        // Models 28-32 link only connection 1 (the right output) and connection 2 (the bottom
        // lead) to each other, and only when value___ is non-zero. Connection 0, the left stub,
        // always gets 0.
        if ((D.model___>=28 && D.model___<=32)) {
        	if (d==0 && D.value___==0) {
		         D.intensity___=0;
		         return 0;
			}
        	if (d!=0) {
        		if (D.value___==0) {
		         	D.resistance___=float.NaN;
				} else {
		         	D.resistance___=0;
				}
			}
	    	switch (num) {
	    		case 1:	list[0]=2;
	    				return 1;
	    		case 2:	list[0]=1;
	    				return 1;
	    	}
         	D.intensity___=0;
         	return 0;
    	}
        // Every model except 12, 13, 24, 25, 28-32 and 43 is a plain make or break contact with
        // two connection points per stacked contact.
        if ((D.model___ <= 11 ||
			(D.model___ >= 14 && D.model___ <= 23) ||
			(D.model___ >= 26 && D.model___ != 43)
			)) {
				switch (D.model___) {
				case 1:
				case 3:
				case 5:
				case 7:
				case 9:
				case 11:
				case 15:
				case 18:
				case 23:
				case 27:
				case 34:
				case 36:
				case 38:
				case 40:
				case 42:
        			// These models conduct at value___ 0 and are open for any non-zero value.
        			if (d==0 && D.value___!=0) {
		        	 	D.intensity___=0;
		        	 	return 0;
					}
        			if (d!=0) {
        				if (D.value___!=0) {
		         			D.resistance___=float.NaN;
				 		}
        				else {
		         			D.resistance___=0;
						}
					}
        	    	// num^1 pairs the two ends of the same contact, which getconnexion___ lists
        	    	// next to each other: 0 with 1, 2 with 3, and num 5 links to 4.
        	    	list[0]=(num^1);
            		return 1;

				default:
		        	// All other models in this group conduct at any non-zero value___ and are open
		        	// at 0.
		        	if (d==0 && D.value___==0) {
		        	 	D.intensity___=0;
		        	 	return 0;
					}
        			if (d!=0) {
        				if (D.value___==0) {
		         			D.resistance___=float.NaN;
				 		}
        				else {
		         			D.resistance___=0;
						}
					}
                	list[0]=(num^1);
                	return 1;
				}
		    }
		    // For these changeovers, connection 0 is the common terminal, 1 is the output it
		    // touches at value___ 0, and 2 is the output it touches otherwise, all in
		    // getconnexion___ order. Indices above 2 leave the switch and end at the final return
		    // 0.
		    if ( D.model___==12 || D.model___==43 || D.model___==24) {
		    	switch(num)
		    		{
		    		// The common terminal always links somewhere, to 1 or 2, so it never returns
		    		// 0.
		    		case 0:
		    			if (d!=0 || D.value___==0) {
		    				list[0]=1;
					} else {
		    				list[0]=2;
					}
		    			if (d!=0) {
		    				D.resistance___=0;
					}
		    			return 1;
		    		// Output 1 links back only while value___ is 0, and output 2 only while it is
		    		// non-zero, so each link is reported the same way from both ends.
		    		case 1:
		    			if (d!=0 || D.value___==0) {
		    				if (d!=0) {
		    					if (D.value___!=0) {
		    						D.resistance___=float.NaN;
					    		} else {
		    							D.resistance___=0;
					    		}
					    	}
		    				list[0]=0;
		    				return 1;
					}
		        	D.intensity___=0;
					return 0;
		    		case 2:
		    			if (d!=0 || D.value___!=0) {
		    				if (d!=0) {
		    					if (D.value___==0) {
		    						D.resistance___=float.NaN;
					    		} else {
		    							D.resistance___=0;
					    		}
					    	}
		    				list[0]=0;
		    				return 1;
					}
		        	D.intensity___=0;
					return 0;
		    		}
			}
		    // Three-position models return 0 at value___ 0 before num is examined. At value 2 the
		    // common connection 0 pairs with 1; at any other non-zero value it pairs with 2.
		    // Connection 2 links back only at exactly 1, and connection 1 only at exactly 2.
		    if ( D.model___==13 || D.model___==25 ) {
		    	if (d==0 && D.value___==0) {
		        	D.intensity___=0;
		        	return 0;
		    	}	
		    	switch(num)
		    		{
		    		case 0:
		    			if (d!=0) {
		    				D.resistance___=0;
					}
		    			if (D.value___==2) {
		    				list[0]=1;
					} else {
		    				list[0]=2;
					}
		    			return 1;
		    		case 1:
		    			if (d!=0 || D.value___==2) {
		    				if (d!=0) {
		    					if (D.value___!=2) {
		    						D.resistance___=float.NaN;
					    		} else {
		    							D.resistance___=0;
					    		}
					    	}
		    				list[0]=0;
		    				return 1;
					}
		        	D.intensity___=0;
					return 0;
		    		case 2:
		    			if (d!=0 || D.value___==1) {
		    				if (d!=0) {
		    					if (D.value___!=1) {
		    						D.resistance___=float.NaN;
					    		} else {
		    							D.resistance___=0;
					    		}
					    	}
		    				list[0]=0;
		    				return 1;
					}
		        	D.intensity___=0;
					return 0;
		    	}
		       	 }
		        // Reached only for models 12, 24 and 43 with num above 2, and for models 13 and 25
		        // with num outside 0-2.
		        D.intensity___=0;
		        return 0;
	}
	/// <summary>
	/// Fills connexiontype, connexionsx and connexionsy with one entry per connection point, in the
	/// index order getlinkedconnexion___ uses, and stores the count in nconnexion[0]. Every point
	/// gets type 2. The caller's arrays must hold three entries per contact, three times max(1,
	/// ncontact___), or the writes throw IndexOutOfRangeException.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion,ref int[] connexiontype,ref decimal[] connexionsx,ref decimal[] connexionsy)
	{
		int count=0;
		// The boxed models always have exactly three points, left stub, right output and bottom
		// lead, whatever ncontact___ is.
		if ((D.model___==28 || D.model___==29 || D.model___==30 || D.model___==31 || D.model___==32)) {
	        connexiontype[count]=2;connexionsx[count]=0;connexionsy[count++]=30;
	        connexiontype[count]=2;connexionsx[count]=70;connexionsy[count++]=30;
	        connexiontype[count]=2;connexionsx[count]=20;connexionsy[count++]=70;
		} else {
			int i;
			// Each stacked contact adds 20 to y. For example, model 0 with ncontact___ 2 yields
			// (0,30), (70,30), (0,50) and (70,50), a count of 4.
			for (i=0; i<Math.Max(1u,D.ncontact___); i++) {
				// Mirrored changeovers list the right-hand common terminal first, then the two
				// left outputs. Model 25's second point is at y 40 instead of 30.
				if (D.model___==24 || D.model___==25) {
					connexiontype[count]=2;connexionsx[count]=70;connexionsy[count++]=30+i*20;
					connexiontype[count]=2;connexionsx[count]=0;
					if ((D.model___ ==25)) {
			        	connexionsy[count++]=40+i*20;
			      	} else {
			        	connexionsy[count++]=30+i*20;
				  	}
					connexiontype[count]=2;connexionsx[count]=0;connexionsy[count++]=20+i*20;
					continue;
			    	}
					// All other models list the left point first and the right one second; model
					// 13's right point is at y 40. Changeovers 12, 43 and 13 add a third point at
					// (70,20).
					connexiontype[count]=2;connexionsx[count]=0;connexionsy[count++]=30+i*20;
					connexiontype[count]=2;connexionsx[count]=70;
					if ((D.model___ == 13) ) {
			        	connexionsy[count++]=40+i*20;
			      	} else {
			        	connexionsy[count++]=30+i*20;
				  	}
					if ((D.model___ == 12 || D.model___ == 43 || D.model___ == 13) ) {
						connexiontype[count]=2;connexionsx[count]=70;connexionsy[count++]=20+i*20;
					}
				}
		}
	    // The count covers all contacts, so for changeovers it is three times the contact count.
	    nconnexion[0]=count;
	  return;
	}
	/// <summary>
	/// Looks a property up by numeric code, boxes the field into value with the field's own type,
	/// and returns 1. For an unknown code, or code 1024 on a model other than 0 or 1, it returns 0
	/// and leaves value as passed in.
	/// </summary>
	public override int getproperties___(int propertie,ref object value)
	{
		switch(propertie) {
			// Returns the whole redraw bit word, the one draw___ and visudraw___ clear and value
			// changes set.
			case 0x4FFFFFFF	: value=D.pleaseredraw___;
								  return 1;
			// Models 0 to 43 answer with the constant 0x80000003|8, which is 0x8000000B boxed as a
			// uint. Any higher model answers with uint.MaxValue.
			case 0x55667788	:
				if (D.model___<=43) {
					value=(0x80000003|(1<<3));
					return 1;
				}
				value=uint.MaxValue;
				return 1;
			// Reading the model also sets valdalor___ to 1; init___ sets it back to 0.
			case 0x50000000	: D.valdalor___ = 1;
							  value=D.model___;
							  return 1;
			case 0x50000001	: value=D.ncontact___;
							  return 1;
			case 0x50000002	: {
							  	// tempo___ is stored as a double but is handed out narrowed to
							  	// float.
							  	float t=(float)D.tempo___;
							  	value=t;
							  	return 1;
							  }
			case 0x50000003	: 
							  value=D.initialstate___;
							  return 1;
			case 0		: value=D.largeur___;return 1;
			case 1		: value=D.hauteur___;return 1;
			case 2		: value=D.selectionne___;return 1;
			// Code 3 always reads 0, and setproperties___ refuses to write it.
			case 3		: value=0;return 1;
			case 4		: value=D.rotation___;return 1;
			case 5		: value=D.posx___;return 1;
			case 6		: value=D.posy___;return 1;
			case 7		: value=D.ref___;return 1;
			case 8		: value=D.desi___;return 1;
			case 9		: value=D.fourni___;return 1;
			case 256	: value=D.resistance___;return 1;
			case 259	: value=D.shortcircuit___;return 1;
			// Only models 0 and 1 answer here, with the contact count in the upper 16 bits. Model
			// 0 with ncontact___ 2 gives 0x7B | 0x20000 = 0x2007B.
			case 1024	:
				switch(D.model___)
				{
					case 0: value=0x007b | (D.ncontact___<<16); return 1;
					case 1: value=0x007c | (D.ncontact___<<16); return 1;
				}
				break;
			// Codes 1025 and 1280 both return the symbol___ array itself, so writing into the
			// returned array changes D.
			case 1025	: value=D.symbol___;return 1;
			case 258	: value=D.intensity___;return 1;
			case 1280	: value=D.symbol___;return 1;
		}
		// Any code not matched above returns 0.
		return 0;
	}
	/// <summary>
	/// Writes a property by numeric code and returns 1 if the code is accepted, 0 otherwise. value
	/// must be boxed as the exact type each cast expects (int, float or char[]); a boxed value of
	/// another type makes the unboxing cast throw InvalidCastException.
	/// </summary>
	public override int setproperties___(int propertie,object value)
	{
		// Codes from 0x50000001 onward address the per-contact flags three at a time: offset/3 is
		// the contact index, and offset%3 selects _etat1___, _etat2___ or _etat3___. Example:
		// 0x50000005 has offset 4, which means contact 1 and _etat2___. This range is tested
		// before the switch, so 0x50000001 is a flag here, not ncontact___ as in getproperties___.
		if (propertie>=0x50000001 && propertie<0x50000001+3*128) {
			int num=(propertie-0x50000001)/3;
			switch ((propertie-0x50000001)%3) {
				case 0:
					// A flag that actually changes sets bit 1 of pleaseredraw___, the bit
					// visudraw___ clears. Writing an unchanged value leaves the redraw bits alone.
					if (D._etat1___[num]!=(int)value) {D.pleaseredraw___|=2;D._etat1___[num]=(int)value;}
					return 1;
				case 1:
					if (D._etat2___[num]!=(int)value) {D.pleaseredraw___|=2;D._etat2___[num]=(int)value;}
					return 1;
				case 2:
					if (D._etat3___[num]!=(int)value) {D.pleaseredraw___|=2;D._etat3___[num]=(int)value;}
					return 1;
			}
		}
		switch(propertie)
		{
			// Overwrites all redraw bits at once with the given int.
			case 0x4FFFFFFF: {
				D.pleaseredraw___=(int)value;
				return 1;
		}
			// Width, height and code 3 cannot be written; width and height come only from init___
			// and dllinit___.
			case 0: {
					return 0;
				}
			case 1: {
					return 0;
				}
			case 2: {
					// The int is reinterpreted as uint, so -1 is stored as 0xFFFFFFFF.
					D.selectionne___=(uint)(int)value;
					return 1;
				}
			case 3: {
					return 0;
				}
			case 4: {
					D.rotation___=(int)value;
					return 1;
				}
			case 5: {
					D.posx___=(int)value;
					return 1;
				}
			case 6: {
					D.posy___=(int)value;
					return 1;
				}
			// Codes 7, 8, 9 and 1280 store the caller's array itself. For validatedata___ to
			// marshal D, that array must have exactly 512 elements, the SizeConst of these fields.
			case 7: {
					D.ref___=(char[])value;
					return 1;
				}
			case 8: {
					D.desi___=(char[])value;
					return 1;
				}
			case 9: {
					D.fourni___=(char[])value;
					return 1;
				}
			case 258: {
					D.intensity___=(float)value;
					return 1;
				}
			// Any write to 259 sets shortcircuit___ to 1 whatever value is passed; init___ and
			// dllinit___ set it back to 0.
			case 259: {
					D.shortcircuit___=1;
					return 1;
				}
			case 1026: {
					D.pagenum___=(int)value;
					return 1;
				}
			case 1280: {
					D.symbol___=(char[])value;
					return 1;
				}
			// Code 0x50000000 sets the contact state. The value -1 asks for it to be loaded from
			// the variable named by symbol___ through quickvarread, and quickread___ and value___
			// change only if that read succeeds. A change compared with lastvalue___ sets
			// pleaseredraw___ bits 0-3, so both drawing passes run again.
			case 0x50000000: {
					if ((int) value==-1) {
						int readvalue=0;
						if (quickvarread(D.symbol___,ref readvalue)==true) {
							D.quickread___=1;
							D.value___=readvalue;
							if (D.lastvalue___!=D.value___) {
								UnityEngine.Debug.Log("contact value <-"+D.value___);
								D.pleaseredraw___|=15;
							}
							D.lastvalue___=D.value___;
						}
						return 1;
					}
					if (D.symbol___[0]!=0) {
						int value___=0;
						quickvarread(D.symbol___,ref value___);
					}
					// Any other int becomes the state directly; for example, 2 swings the blade of
					// models 13 and 25 to their y 40 output.
					D.value___=(int)value;
					if (D.lastvalue___!=D.value___)
					{
						D.pleaseredraw___|=15;
					}
					D.lastvalue___=D.value___;
					return 1;
				}
		}
		// Any code not matched above returns 0.
		return 0;
	}
	/// <summary>
	/// Reports clickable zones. The listed models get one zone, id 1, covering the 20 by 20 square
	/// from x 25-45 and y 10-30 around the actuator, stored as left, top, right, bottom in
	/// rect[0..3] and rotated with the symbol. Every other model reports nactionzones[0] = 0 and
	/// leaves rect and id untouched.
	/// </summary>
	public override void getactionzones___(int rotation,ref decimal[]nactionzones,ref int[] rect,ref int[] id)
	{
		uint count=0;
		switch (D.model___)
		{
		 case  4:
		 case  5:
		 case 12:case 13:
		 case 14:case 15:
		 case 19:case 20:
		 case 22:
		 case 23:case 24:
		 case 25:case 26:
		 case 27:
		 case 37:case 38:
		 case 39:case 40:
		 case 43:
			rect[0]=25;rect[1]=10;rect[2]=45;rect[3]=30;
			count=1;
			// rotaterect_ takes the four corners by ref, so rect holds the rotated zone when it
			// returns.
			rotaterect_(rotation,ref rect[0],ref rect[1],ref rect[2],ref rect[3]);
			id[0]=1;
			break;
		}
		nactionzones[0]=count;
	}
	/// <summary>
	/// Resets the runtime state and leaves configuration alone (model___, ncontact___, tempo___,
	/// initialstate___ and the text arrays). value___ and both lastvalue fields go back to
	/// initialstate___, and bit 0 of pleaseredraw___ requests a static redraw.
	/// </summary>
	public override void init___()
	{
		D.pleaseredraw___ |= 1;
		D.valdalor___ = 0;
		D.shortcircuit___ = 0;
		D.value___=D.initialstate___;
		D.lastvalue___=D.initialstate___;
		D.lastvalue2___=D.initialstate___;
		D.quickread___=0;
		D.tempofinie___=0;D.tempolancee___=0;
		D.tempofinie2___=0;D.tempolancee2___=0;
		// Models 8 to 11 start with tempofinie2___ and tempolancee2___ at 1; every other model
		// starts with them at 0.
		if ((D.model___ == 8 ||	D.model___ == 9 ||	D.model___ == 10 ||	D.model___ == 11) ) {
	  		D.tempofinie2___=1;
			D.tempolancee2___=1;
		}
    	// The boxed models 28-32 need a 70 by 70 area for their lower lead at y 70; all others use
    	// 70 by 40.
    	if ((D.model___ == 28 || D.model___ == 29 || D.model___ == 30 || D.model___ == 31 || D.model___ == 32) ) {
	  		D.largeur___=70;
	  		D.hauteur___=70;
		} else {
	  		D.largeur___=70;
	  		D.hauteur___=40;
		}
	}
	/// <summary>
	/// Changes value___ in response to host events 1, 2 and 3 for the models that can be operated,
	/// then publishes the result. It writes the new value to the variable named by symbol___, lets
	/// yfastevent___ undo it, and on a real change updates lastvalue___ and sets pleaseredraw___
	/// bits 0-3. Event 0, any other event and any unlisted model change nothing.
	/// </summary>
	public override void mouseevent___(int _event,int zone)
	{
		int value=D.value___;
		switch(_event)
		{
		// Event 1: models 13 and 25 step forward through 0, 1, 2, 0. The other listed models
		// toggle between 0 and 1, with any non-zero value becoming 0. Models 4, 5 and 43 are
		// forced to 0. Example: model 13 at 2 goes to 0.
		case 1:
		    if (D.model___ == 4 || D.model___ == 5 || D.model___ == 12 || D.model___ == 43 ||
				D.model___ == 13 || D.model___ == 14 || D.model___ == 15 || D.model___ == 19 ||
				D.model___ == 20 || D.model___ == 22 || D.model___ == 23 || D.model___ == 24 ||
				D.model___ == 25 || D.model___ == 26 || D.model___ == 27 || D.model___ == 37 ||
				D.model___ == 38 ) {
				if (D.model___ == 12 ||
					D.model___ == 13 ||
					D.model___ == 14 ||
					D.model___ == 15 || D.model___ == 19 || D.model___ == 20 || D.model___ == 22 ||
					D.model___ == 23 || D.model___ == 24 || D.model___ == 25 || D.model___ == 26 ||
					D.model___ == 27 || D.model___ == 37 || D.model___ == 38 ) {
					if (D.model___ == 13 || D.model___ == 25 ) {
						switch(D.value___) {
							case 0: D.value___=1;break;
							case 1:	D.value___=2;break;
							case 2: D.value___=0;break;
						}
					} else {
         				D.value___= (D.value___!= 0) ? 0 : 1;
					}
				} else {
         			D.value___= 0;
				}
				// A non-empty symbol___ names a variable that receives the new value through
				// quickvarwrite.
				if (D.symbol___[0] != 0) {
					quickvarwrite(D.symbol___,D.value___);
				}
				// When yfastevent___ returns 1, value___ goes back to the value saved on entry,
				// and the change test below then finds no change unless lastvalue___ differed
				// already.
				if (yfastevent___(gasi,0,D.value___)==1) {
					D.value___=value;
				}
   				// The message is logged and the redraw bits 0-3 set only when the value really
   				// differs from lastvalue___; an unchanged value leaves both untouched.
   				if (D.lastvalue___!=D.value___) {
UnityEngine.Debug.Log("contact value <-"+D.value___);
					D.lastvalue___=D.value___;D.pleaseredraw___|=15;return;
				}
			}
			break;
		// Event 2 sets models 43, 4 and 5 to 1. Together with event 1 forcing them to 0, these two
		// events switch those three models on and off.
		case 2:
		    if (D.model___ == 43 || D.model___ == 4 || D.model___ == 5  ) {
				D.value___=1;
				if (D.symbol___[0] != 0) {
					quickvarwrite(D.symbol___,D.value___);
				}
				if (yfastevent___(gasi,0,D.value___)==1) {
					D.value___=value;
				}
   				if (D.lastvalue___!=D.value___) {
					D.lastvalue___=D.value___;
					UnityEngine.Debug.Log("contact value <-"+D.value___);
					D.pleaseredraw___|=15;
					return;
				}
			}
		    break;
		// Event 3 steps models 13 and 25 backwards (1 to 0, 2 to 1, 0 to 2) and toggles models 4,
		// 5 and 43 between 0 and 1.
		case 3:
			if (D.model___ == 4 || D.model___ == 43 || D.model___ == 5 || D.model___ == 13 || D.model___ == 25 ) {
				if (D.model___ == 13 || D.model___ == 25 ) {
					switch (D.value___) {
						case 1: D.value___=0;break;
						case 2: D.value___=1;break;
						case 0: D.value___=2;break;
					}
				} else {
         			D.value___=(D.value___!= 0) ? 0 : 1;
				}
				if (D.symbol___[0] != 0) {
					quickvarwrite(D.symbol___,D.value___);
				}
				if (yfastevent___(gasi,0,D.value___)==1) {
					D.value___=value;
				}
   				if (D.lastvalue___!=D.value___) {
					D.lastvalue___=D.value___;
					D.pleaseredraw___|=15;
					UnityEngine.Debug.Log("contact value <-"+D.value___);
				}
			}
			break;
		case 0:
			break;
		}
	}
	/// <summary>
	/// One-time setup. It stores the host object in gasi, writes the default configuration into D
	/// (one contact, 70 by 40, tempo 0.1, initial state 0, resistance 0), allocates an unmanaged
	/// block of D's marshaled size, and returns its address, which is also kept in acodata.
	/// datasize receives the block size in bytes.
	/// </summary>
	public override nint dllinit___(lorvenor.asi asi,ref uint datasize)
	{
		D.pleaseredraw___ |= 1;
		gasi = asi;
		D.shortcircuit___ = 0;
		D.largeur___ = 70;
		D.hauteur___ = 40;
		D.ncontact___ = 1;
		D.tempo___ = 0.1;
		D.tempofinie___ = 0;D.tempolancee___ = 0;
		D.valtempo___ = 0;
		D.tempofinie2___ = 0;D.tempolancee2___ = 0;
		D.valtempo2___ = 0;
		D.sens___ = 0;
		D.initialstate___ = 0;
		D.resistance___ = 0;
		// Marshal.SizeOf depends only on the declared layout of datas, with each ByValArray
		// counted at its SizeConst, so it can be taken before the arrays exist.
		datasize=(uint)System.Runtime.InteropServices.Marshal.SizeOf(D);
		nint datadata=System.Runtime.InteropServices.Marshal.AllocHGlobal((int)datasize);
		// The first copy of D into the block is made here, before the arrays below are allocated;
		// later copies go through validatedata___.
		System.Runtime.InteropServices.Marshal.StructureToPtr(D, datadata, false);
		// Text arrays get 512 chars and state arrays MAXCONTACT ints, matching their SizeConst so
		// validatedata___ can marshal D.
		D.symbol___= new char[512];
		D._etat1___= new int [MAXCONTACT];
		D._etat2___= new int [MAXCONTACT];
		D._etat3___= new int [MAXCONTACT];
		D.desi___= new char[512];
		D.ref___= new char[512];
		D.fourni___= new char[512];
		D._etat4___= new int [MAXCONTACT];
		// The block comes from AllocHGlobal, so it stays allocated until it is released with
		// Marshal.FreeHGlobal.
		acodata=datadata;
		return datadata;
	}
	/// <summary>
	/// Keeps D and the unmanaged block at acodata in step. read true copies the managed fields into
	/// the block with StructureToPtr; read false copies the block back into the same D object with
	/// PtrToStructure. dllinit___ must have run, so that acodata is set and every array has its
	/// SizeConst length.
	/// </summary>
	public override void validatedata___(bool read)
	{
		if (read == true) {
			System.Runtime.InteropServices.Marshal.StructureToPtr(D, acodata, false);
		} else {
			System.Runtime.InteropServices.Marshal.PtrToStructure(acodata, D);
		}
	}
	/// <summary>
	/// Declaration order is the unmanaged layout. Sequential with Pack 8 places each field after
	/// the previous one, aligned to at most 8 bytes, so reordering, adding or retyping a field
	/// changes both the offsets and the size dllinit___ reports. dummy1___ and dummy2___ still take
	/// their place in that layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public class datas
	{
		public int posx___;
		public int posy___;
		public int rotation___;
		public uint largeur___;
		public uint hauteur___;
		public uint selectionne___;
		/// <summary>
		/// Marshaled inline as exactly 512 chars, so any array stored in this field must have that
		/// length.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] symbol___;
		public uint model___;
		public uint instance___;
		/// <summary>
		/// Contact state: 0 or 1 for most models, and 0, 1 or 2 for models 13 and 25. Whether a
		/// value conducts is decided per model in getlinkedconnexion___.
		/// </summary>
		public int value___;
		public uint num___;
		public int dummy1___;
		public int dummy2___;
		public int quickread___;
		public uint ncontact___;
		/// <summary>
		/// 32 here must equal MAXCONTACT, the length dllinit___ allocates for each _etat array.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] _etat1___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] _etat2___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] _etat3___;
		public double tempo___;
		public uint valtempo___;
		public int tempolancee___;
		public int tempofinie___;
		public int lastvalue___;
		public uint valtempo2___;
		public int tempolancee2___;
		public int tempofinie2___;
		public int lastvalue2___;
		public int sens___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;
		public int initialstate___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] _etat4___;
		public float resistance___;
		public float intensity___;
		public int shortcircuit___;
		public int pagenum___;
		public int valdalor___;
		/// <summary>
		/// Redraw request bits: draw___ clears bit 0 and visudraw___ clears bit 1. Value changes
		/// set bits 0-3, and _etat flag changes set bit 1. Property code 0x4FFFFFFF reads or
		/// replaces the whole word.
		/// </summary>
		public int pleaseredraw___;
	}
	/// <summary>
	/// Reports the current model and the model count NMODELS (44), so valid models run from 0 to
	/// 43. The returned properties object carries no fields.
	/// </summary>
	public override object getconf___(out uint model,out int nmodel)
	{
		properties P=new properties();
		model=D.model___;
		nmodel=NMODELS;
		return P;
	}
	class properties
	{
	}
	/// <summary>
	/// Switches the model. Passing a model different from the current one stores it, sets
	/// pleaseredraw___ bits 0-3 and returns 2. Passing the current model returns 0 and changes
	/// nothing.
	/// </summary>
	public override int setconf___( uint model,object P)
	{
		int dataread=0;
		// uint.MaxValue means "leave the model as is", so the method returns 0 without touching D.
		if (model!=uint.MaxValue) {
        	if (D.model___!=model) {
          		D.pleaseredraw___|=15;
          		D.model___=model;
				dataread|= 2;
       		}
       	}
	  	return dataread;
	}
}
