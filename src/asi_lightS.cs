/*
 * Draws each model of a two-terminal symbol in a 70 by 40 box and keeps its state in the shared D
 * record, which the host reads and writes through numbered properties. draw___ paints the static
 * outline, and visudraw___ paints the state-dependent wires and readouts over it. The
 * pleaseredraw___ bits link the two: setters, init___ and setconf___ set bit 0 or bit 1, and each
 * draw method clears its own bit. dllinit___ must run first, because it creates the unmanaged
 * block that validatedata___ later copies D to and from.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;
using UnityEngine;
using Rect = lorvenor.asi.Rect;

public partial class asi_light
{
	public override void draw___(gdiobj staticpen,gdiobj mobilpen,gdiobj connexionpen,int rotation)
	{
		// The mask 0x01^0xFF is 0xFE, so this clears bit 0, which init___ and setconf___ set to
		// ask for this redraw. It also clears any bit above bit 7.
		D.pleaseredraw___&=(0x00000001^0xFF);
		resetminmax();
		uint model=D.model___;
		// Wire ends sit at x 0 and x 70 on y 20, matching getconnexion___; model 5 instead has
		// both ends at x 0, on y 10 and y 30. Every primitive gets rotation, and model numbers
		// outside 0 to 10 draw nothing.
		switch (model)
		{
			case 0:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				// Terminal labels go in 10 by 10 boxes at y 30 to 40, the left one at x 10 to 20
				// and the right one at x 55 to 65; most cases reuse these two boxes.
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"X1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"X2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// Lead in, a circle from x 20 to 50 with a diagonal cross inside, then lead out;
				// NULL_BRUSH keeps the circle hollow.
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,20,20);
				Ellipse_(rotation,20,5,50,35);
				MoveToEx_(rotation,25,10,null);
				LineTo_(rotation,45,30);
				MoveToEx_(rotation,25,30,null);
				LineTo_(rotation,45,10);
				MoveToEx_(rotation,50,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 1:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// The left lead runs to x 30 and drops to a small box at y 25 to 35. A polyline
				// from the box's underside dips to y 55, below the 40-high box, and returns at x
				// 40, where the right lead starts.
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,30,20);
				LineTo_(rotation,30,25);
				Rectangle_(rotation,25,25,45,35);
				MoveToEx_(rotation,30,35,null);
				LineTo_(rotation,27,55);
				LineTo_(rotation,45,50);
				LineTo_(rotation,40,34);
				MoveToEx_(rotation,40,25,null);
				LineTo_(rotation,40,20);
				LineTo_(rotation,70,20);
			}
			break;
			case 9:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				// Two vertical bars at x 30 and x 40 span the full height, each fed by one lead;
				// no brush is chosen because nothing here is filled.
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,30,20);
				MoveToEx_(rotation,30,0,null);
				LineTo_(rotation,30,40);
				MoveToEx_(rotation,40,0,null);
				LineTo_(rotation,40,40);
				MoveToEx_(rotation,40,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 10:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,10,20);
				// The arc direction is fixed before the three arcs, whose 15-wide bounding boxes
				// sit side by side from x 10 to 55, each with its start and end points on y 20.
				SetArcDirection_(rotation,0);
				Arc_(rotation,10,10,25,30,0,20,30,20);
				Arc_(rotation,25,10,40,30,15,20,45,20);
				Arc_(rotation,40,10,55,30,30,20,60,20);
				MoveToEx_(rotation,55,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 7:
			case 8:
			{
				// Models 7 and 8 share the lead-and-rectangle body; model 8 adds a diagonal from
				// (20,35) to (50,5) with two short strokes at its upper end that form an
				// arrowhead.
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,15,20);
				Rectangle_(rotation,15,15,55,25);
				MoveToEx_(rotation,55,20,null);
				LineTo_(rotation,70,20);
				if (D.model___==8)
				{
					MoveToEx_(rotation,20,35,null);
					LineTo_(rotation,50,5);
					LineTo_(rotation,43,7);
					MoveToEx_(rotation,50,5,null);
					LineTo_(rotation,49,12);
				}
			}
			break;
			case 2:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,55,30,65,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				// A square wave between y 0 and y 40 with 10-wide steps joins the two leads as one
				// continuous polyline.
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,15,20);
				LineTo_(rotation,15,0);
				LineTo_(rotation,25,0);
				LineTo_(rotation,25,40);
				LineTo_(rotation,35,40);
				LineTo_(rotation,35,0);
				LineTo_(rotation,45,0);
				LineTo_(rotation,45,40);
				LineTo_(rotation,55,40);
				LineTo_(rotation,55,20);
				LineTo_(rotation,70,20);
			}
			break;
			case 3:
			case 6:
			{
				Rect rect=new Rect();	Rect crect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref crect,10,30,20,40);
				DrawText_(rotation,"X1",2,ref crect,0x00000105);
				SetRect(ref crect,55,30,65,40);
				DrawText_(rotation,"X2",2,ref crect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,20,20);
				Ellipse_(rotation,20,5,50,35);
				MoveToEx_(rotation,50,20,null);
				LineTo_(rotation,70,20);
				// rect is set to the circle's bounds, 20,5 to 50,35, so the single letter (V for
				// model 3, A for model 6) lands inside the circle; flag 32 is added only for this
				// text.
				rect.left=20;rect.right=50;rect.top=5;rect.bottom=35;
				DrawText_(rotation,(D.model___==3)?"V":"A",1,ref rect,0x00000105|32);
			}
			break;
			case 4:
			{
				decimal[,] actionzone=new decimal[3,2];
				Rect crect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				SetRect(ref crect,10,30,20,40);
				DrawText_(rotation,"1",2,ref crect,0x00000105);
				SetRect(ref crect,55,30,65,40);
				DrawText_(rotation,"2",2,ref crect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,20,20);
				// The rectangle runs from y -10 to 50, so it reaches 10 units above and below the
				// 40-high box.
				Rectangle_(rotation,20,-10,50,50);
				MoveToEx_(rotation,50,20,null);
				LineTo_(rotation,70,20);
				MoveToEx_(rotation,30,40,null);
				LineTo_(rotation,40,20);
				LineTo_(rotation,30,20);
				LineTo_(rotation,40,0);
				// BLACK_BRUSH makes the triangle filled, unlike the hollow shapes drawn with
				// NULL_BRUSH.
				SelectObject(GetStockObject(BLACK_BRUSH));
				// Each row of actionzone is one polygon vertex, x then y; the three rows form a
				// small triangle at the top end of the zigzag.
				actionzone[0,0]=40;actionzone[0,1]=0;
				actionzone[1,0]=40;actionzone[1,1]=8;
				actionzone[2,0]=33;actionzone[2,1]=5;
				Polygon_(rotation,actionzone,3);
			}
			break;
			case 5:
			{
				Rect rect=new Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				// Both labels sit on the left, at y 0 to 10 and 30 to 40, next to the two
				// connection points at y 10 and y 30.
				SetRect(ref rect,10,0,20,10);
				DrawText_(rotation,"1",2,ref rect,0x00000105);
				SetRect(ref rect,10,30,20,40);
				DrawText_(rotation,"2",2,ref rect,0x00000105);
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				Ellipse_(rotation,15,0,55,40);
				MoveToEx_(rotation,0,10,null);
				LineTo_(rotation,18,10);
				MoveToEx_(rotation,0,30,null);
				LineTo_(rotation,18,30);
				// From the circle's top at (35,0) a line runs right to x 70, down to y 20 and back
				// left to x 54, the circle's right edge.
				MoveToEx_(rotation,35,00,null);
				LineTo_(rotation,70,0);LineTo_(rotation,70,20);LineTo_(rotation,54,20);
			}
			break;
		}
	}
	public override void visudraw___(gdiobj truepen,gdiobj falsepen,gdiobj unknowpen,int rotation)
	{
		// Clears bit 1 with mask 0xFD, along with any bit above bit 7; the property setters set
		// bit 1 whenever a displayed state value changes.
		D.pleaseredraw___&=(0x00000002^0xFF);
		uint model=D.model___;
		switch (model)
		{
			case 0:
			{
				// The colour pen is built only when etat___ is positive.
				if (D.etat___>0)
				{
					// Each of the low three bytes of color___ is scaled by etat___/255 and again
					// by 1/255 into a 0 to 1 channel, then clamped at 1. For example, a byte of
					// 200 with etat___ 128 gives 200*128/65025, about 0.39, while etat___ above
					// 255 can push a full byte past 1 and hit the clamp.
					uint red=D.color___&0x000000ff;
					uint blue=(D.color___>>8)&0x000000ff;
					uint green=(D.color___>>16)&0x000000ff;
					float fr=(float)red*(float)D.etat___/255.0f/255.0f;
					if (fr>1) fr=1;
					float fb=(float)blue*(float)D.etat___/255.0f/255.0f;
					if (fb>1) fb=1;
					float fg=(float)green*(float)D.etat___/255.0f/255.0f;
					if (fg>1) fg=1;
					Color C=new Color(fr,fb,fg);
					gdiobj pen1=new gdiobj(2,C);
					SelectObject(pen1);
				}
				// The circle is first drawn with NULL_PEN, so without an outline; the black
				// outline and cross are drawn again at the end, on top of the coloured leads.
				SelectObject(GetStockObject(NULL_PEN));
				Ellipse_(rotation,20,5,50,35);
				// Each lead takes truepen or falsepen from its own terminal state: etat1___ on the
				// left, etat2___ on the right.
				if (D.etat1___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,20,20);
				if (D.etat2___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,50,20,null);
				LineTo_(rotation,70,20);
				SelectObject(GetStockObject(BLACK_PEN));
				Ellipse_(rotation,20,5,50,35);
				MoveToEx_(rotation,25,10,null);
				LineTo_(rotation,45,30);
				MoveToEx_(rotation,25,30,null);
				LineTo_(rotation,45,10);
			}
			break;
			case 1:
			{
				if (D.etat1___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,30,20);
				if (D.etat2___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,40,20,null);
				LineTo_(rotation,70,20);
				// The box and loop follow etat___, while the two leads above followed the terminal
				// states.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation,25,25,45,35);
				MoveToEx_(rotation,30,35,null);
				LineTo_(rotation,27,55);
				LineTo_(rotation,45,50);
				LineTo_(rotation,40,34);
			}
			break;
			case 10:
			{
				// Only the two straight leads are recoloured from etat___; the arcs keep their
				// static look.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,10,20);
				MoveToEx_(rotation,55,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 7:
			case 8:
			case 9:
			{
				// Models 7 to 9 recolour only the outer lead segments, x 0 to 15 and 55 to 70,
				// from etat___.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,15,20);
				MoveToEx_(rotation,55,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 2:
			{
				// The whole square-wave polyline, leads included, is recoloured from etat___.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,15,20);
				LineTo_(rotation,15,0);
				LineTo_(rotation,25,0);
				LineTo_(rotation,25,40);
				LineTo_(rotation,35,40);
				LineTo_(rotation,35,0);
				LineTo_(rotation,45,0);
				LineTo_(rotation,45,40);
				LineTo_(rotation,55,40);
				LineTo_(rotation,55,20);
				LineTo_(rotation,70,20);
			}
			break;
			case 3:
			case 6:
			{
				string text="";
				Rect rect=new Rect();
				// The readout box spans 40 to 80 on both axes, below and to the right of the
				// circle.
				rect.left=40;rect.right=80;rect.top=40;rect.bottom=80;
				// The readout has two decimals: model 3 shows fetat1___ and model 6 shows
				// intensity___, so 0.5 gives "0.50". Model 6 shows "0.00" outright when fetat1___
				// is exactly -1.
				if ((D.model___==6)&&(D.fetat1___==-1))
				{
					text="0.00";
				}
				else
				{
					text=(D.model___==3)?D.fetat1___.ToString("0.00"):D.intensity___.ToString("0.00");
				}
				SetBkMode(0);
				SetTextColor(RGB(0,0,0));
				DrawText_(rotation,text,text.Length,ref rect,0x00000105|32);
				SelectObject(GetStockObject(NULL_BRUSH));
				if (D.etat1___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,0,20,null);
				LineTo_(rotation,20,20);
				if (D.etat2___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				MoveToEx_(rotation,50,20,null);
				LineTo_(rotation,70,20);
			}
			break;
			case 4:
			{
				// Only the outer rectangle is recoloured; the zigzag and triangle keep their
				// static colour.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation,20,-10,50,50);
			}
			break;
			case 5:
			{
				// The circle and all wires are recoloured together from etat___.
				if (D.etat___!=0) SelectObject(truepen);
				else SelectObject(falsepen);
				SelectObject(GetStockObject(NULL_BRUSH));
				Ellipse_(rotation,15,0,55,40);
				MoveToEx_(rotation,0,10,null);
				LineTo_(rotation,18,10);
				MoveToEx_(rotation,0,30,null);
				LineTo_(rotation,18,30);
				MoveToEx_(rotation,35,00,null);
				LineTo_(rotation,70,0);LineTo_(rotation,70,20);LineTo_(rotation,54,20);
			}
			break;
		}
	}
	/// <summary>
	/// Writes two connection points of type 2 into the first elements of the caller's arrays, so
	/// connexiontype, connexionsx and connexionsy each need room for two entries. Models outside 0
	/// to 10 leave the arrays untouched.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion,ref int[] connexiontype,ref decimal[] connexionsx,ref decimal[] connexionsy)
	{
		switch (D.model___)
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			{
				nconnexion[0]=2;
				connexiontype[0]=2;connexionsx[0]=0;connexionsy[0]=20;
				connexiontype[1]=2;connexionsx[1]=70;connexionsy[1]=20;
			}
			break;
			case 5:
			{
				// Model 5 has both terminals on the left edge, matching its two left-hand leads at
				// y 10 and y 30.
				nconnexion[0]=2;
				connexiontype[0]=2;connexionsx[0]=0;connexionsy[0]=10;
				connexiontype[1]=2;connexionsx[1]=0;connexionsy[1]=30;
			}
			break;
		}
	}
	/// <summary>
	/// Boxes the requested field into value and returns 1; unknown ids return 0 and leave value
	/// unchanged. Ids 256 and 0x80000001 both read resistance___, and id 3 always reads as zero.
	/// </summary>
	public override int getproperties___(int propertie,ref object value)
	{
    	switch ((uint)propertie)
    	{
			default: return (int)0;
			case (uint)0:value=D.largeur___;return 1;
			case (uint)1:value=D.hauteur___;return 1;
			case (uint)2:value=D.selectionne___;return 1;
			case (uint)3:value=0;return 1;
			case (uint)4:value=D.rotation___;return 1;
			case (uint)5:value=D.posx___;return 1;
			case (uint)6:value=D.posy___;return 1;
			case (uint)7:value=D.ref___;return 1;
			case (uint)8:value=D.desi___;return 1;
			case (uint)9:value=D.fourni___;return 1;
			case (uint)256: value=D.resistance___;return 1;
			case (uint)258: value=D.intensity___;return 1;
			case (uint)546: value=D.capacitor___;return 1;
			case (uint)0x223:value=D.inductor___;return 1;
			case (uint)0x500: value=D.symbol___;return 1;
			case (uint)(0x80000000+1):value=D.resistance___;return 1;
			case (uint)(0x50000000-1):value=D.pleaseredraw___;return 1;
			// Reports 0x8000000C for model numbers up to 10 and 0xffffffff for any higher model.
			case (uint)(0x55667788): if (D.model___<=(uint)(10))value=(uint)(0x8000000CU);
				else value=(uint)(0xffffffffU);return 1;
			case (uint)(0x50000000):value=D.model___;return 1;
			case (uint)(0x50000000+1):value=D.capacitor___;return 1;
			case (uint)(0x50000000+2):value=D.inductor___;return 1;
		}
	}
	/// <summary>
	/// Returns 1 when the write is accepted; ids 0, 1 and 3 and unknown ids return 0 and change
	/// nothing. The direct casts need value boxed as exactly the expected type, int for most ids
	/// and float for ids 0x80000001 and 0x50000002, otherwise they throw InvalidCastException.
	/// </summary>
	public override int setproperties___(int propertie,object value)
	{
    	switch ((uint)propertie)
    	{
			default: return (int)0;
			case (uint)(0):return (0);
			case (uint)(1):return (0);
			case (uint)(2): D.selectionne___=(uint)(int)value;return 1;
			case (uint)(3):return (0);
			case (uint)(4):D.rotation___=(uint)(int)value;return 1;
			case (uint)(5): D.posx___=(int)value;return 1;
			case (uint)(6):D.posy___=(int)value;return 1;
			case (uint)(7):D.ref___=(char[])value;return 1;
			case (uint)(8):D.desi___=(char[])value;return 1;
			case (uint)(9):D.fourni___=(char[])value;return 1;
			// Accepts any value Convert.ToSingle can convert and requests a state redraw only when
			// the number changes, but stamps intensitywritetime___ on every call.
			case (uint)258: if (D.intensity___!=System.Convert.ToSingle(value))
			    {
			     D.intensity___=System.Convert.ToSingle(value);D.pleaseredraw___|=0x00000002;
			    }D.intensitywritetime___=GetTickCount();return 1;
			case (uint)(0x80000000+1): D.resistance___=(float)value;return 1;
			// symbol___ is stored, yet the call still returns 0.
			case (uint)0x500: D.symbol___=(char[])value;return 0;
			case (uint)(0x50000000-1):D.pleaseredraw___=(int)value;return 1;
			// Any nonzero value becomes 1, so 5 stores 1. Only a change from lastlightstate___
			// writes the state through quickvarwrite, and only if symbol___ starts with a nonzero
			// character; the new state is then recorded and a redraw requested.
			case (uint)(0x50000000): int a;if ((int)value==0) a=0;else a=1;
				D.lightstate___=a;if (D.lightstate___!=D.lastlightstate___){if(D.symbol___[0]!=0)
				{quickvarwrite(D.symbol___,D.lightstate___);}D.lastlightstate___=D.lightstate___;
				D.pleaseredraw___|=0x00000002;}
				return (1);
			// Terminal states trigger a redraw only on change; id +1 sets etat2___ and id +3 sets
			// etat1___.
			case (uint)(0x50000000+1): if (D.etat2___!=(int)value)
				{D.etat2___=(int)value;D.pleaseredraw___|=0x00000002;}return (1);
			case (uint)(0x50000000+3): if (D.etat1___!=(int)value)
				{D.etat1___=(int)value;D.pleaseredraw___|=0x00000002;}return (1);
			// The float is kept twice, truncated toward zero into etat___ and whole in fetat1___.
			// For example, 2.7 stores 2 and 2.7, and a redraw is requested if either value differs
			// from before.
			case (uint)(0x50000000+2): float v=0;
				v=(float)value;
				if ((D.etat___!=(int)v)||(D.fetat1___!=v))
				{
				D.etat___=(int)v;D.fetat1___=v;
				D.pleaseredraw___|=0x00000002;
				}return (1);
	}
	}
	public override void getactionzones___(int rotation,ref decimal[] nactionzones,ref int[] rect,ref int[] id)
	{
		// Reports zero action zones through the first element.
		nactionzones[0]=0;
	}
	public override void init___()
	{
		// Requests a static redraw and resets the run counters. Only models 3 and 6 override
		// component values: model 3 gets a very large resistance and zero capacitor and inductor,
		// model 6 zero resistance, and other models keep what they had.
		D.pleaseredraw___|=0x00000001;
		D.notfirstrun___=false;
		D.hstat___=0;
		D.counstat0___=0;
		D.counstat1___=0;
		switch (D.model___)
		{
			case 3: D.resistance___=100000000000;D.capacitor___=0;D.inductor___=0;
				break;
			case 6: D.resistance___=0;
				break;
		}
	}
	public override void mouseevent___(int _event,int zone)
	{
	}
    /// <summary>
    /// Sets defaults, sizes the unmanaged block from the sequential layout of datas, allocates it
    /// with AllocHGlobal and copies D into it. The pointer is returned and also kept in acodata for
    /// validatedata___, and datasize gives the caller its length.
    /// </summary>
    public override IntPtr dllinit___(asi asi,ref uint datasize)
    {
		gasi=asi;
		
		D.largeur___=70;
		D.hauteur___=40;
		D.etat___=0;
		D.selectionne___=0;
		D.color___=RGB(255,255,0);
		D.resistance___=100.0f;
		D.capacitor___=0.1f;
		D.inductor___=1.0f;
		datasize=(uint)Marshal.SizeOf(D);
		IntPtr d=Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D,d,false);
		// Each text buffer gets 512 characters, the SizeConst of its marshalling attribute, so
		// later copies between D and the block keep that length.
		D.desi___=new char[512];
		D.ref___=new char[512];
		D.fourni___=new char[512];
		D.symbol___=new char[512];
		
		acodata=d;
    	return d;
    }
    public override void setexternals___(uint num)
    {
		D.num___=num;
    }
    /// <summary>
    /// read true copies D out into the block at acodata, and false fills the existing D from it in
    /// place; both depend on dllinit___ having set acodata.
    /// </summary>
    public override void validatedata___(bool read)
    {
		if (read)
		{
			Marshal.StructureToPtr(D,acodata,false);
		}
		else
		{
			Marshal.PtrToStructure(acodata,D);
		}
    }
    public override void afterloadinit___()
    {
		// A stored colour of zero is replaced by this default after loading.
		if (D.color___==0) D.color___=0x00FFFF00;
    }
}
