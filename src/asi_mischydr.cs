/*
 * Draws and simulates a family of thirteen schematic symbols with pressure and flow readouts,
 * selected by D.model___ (0 to 12), inside the lorvenor asi object framework. All state lives in
 * the D block, which dllinit___ mirrors into unmanaged memory and validatedata___ copies in either
 * direction. draw___ paints the static outline and clears bit 0 of D.pleaseredraw___, and
 * visudraw___ paints the live parts and clears bit 1. run___, the property setters and setconf___
 * set those bits again whenever something visible changes. run___ turns the input array into
 * on/off states, a filtered value, a fill level or outputs, and getconnexion___ reports connection
 * points placed on the leads that the drawings use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using lorvenor;

public class asi_mischydr : lorvenor.asi.asiobj
{
	public override object getD()
	{
		return D;
	}

	/// <summary>
	/// Each model draws in its own local grid, mostly 0..60 by 0..40; model 9 spans 0..20 by 0..90
	/// and model 12 reaches x = 70. The rotation is passed to every primitive. Leads from (0,20) to
	/// (10,20) and from (50,20) to (60,20) line up with the points getconnexion___ reports.
	/// </summary>
	public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
	{
		// Clearing bit 0 marks the static layer as drawn; init___, setconf___ and run___ case 8
		// set it again to ask for another pass.
		D.pleaseredraw___ &= 0xFE;
		lorvenor.asi.resetminmax();
		SelectObject(staticpen);
		switch(D.model___)
		{
			// Draws the diamond through (10,20), (30,40), (50,20) and (30,0), both leads, and a
			// dashed vertical line of four 5-unit dashes from y = 40 down to y = 5.
			case 0:
				//-----
				MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				MoveToEx_(rotation,50,20);
        LineTo_(rotation,60,20);
				MoveToEx_(rotation,30,40);
        LineTo_(rotation,30,35);
				MoveToEx_(rotation,30,30);
				LineTo_(rotation,30,25);
				MoveToEx_(rotation,30,20);
        LineTo_(rotation,30,15);
				MoveToEx_(rotation,30,10);
        LineTo_(rotation,30,5);
      break;
			// Same as model 0 without the right lead; getconnexion___ likewise gives model 1 only
			// the left point.
			case 1:
				//-4-
				MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				MoveToEx_(rotation,30,40);
        LineTo_(rotation,30,35);
				MoveToEx_(rotation,30,30);
				LineTo_(rotation,30,25);
				MoveToEx_(rotation,30,20);
        LineTo_(rotation,30,15);
				MoveToEx_(rotation,30,10);
        LineTo_(rotation,30,5);
      break;
			// t3 holds three (x,y) rows and is refilled before each Polygon_ call. Both filled
			// triangles have their apex at the diamond centre (30,20); one base sits at y = 10 and
			// the other at y = 30. The null brush is restored afterwards so that later outlines
			// stay unfilled.
			case 2:
				//-P-
				decimal[,] t3 = new decimal[3, 2];
        MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				LineTo_(rotation,60,20);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t3[0, 0] = 30; t3[0, 1] = 20;
				t3[1, 0] = 32; t3[1, 1] = 10;
				t3[2, 0] = 28; t3[2, 1] = 10;
				Polygon_(rotation, t3, 3);
				t3[0, 0] = 30; t3[0, 1] = 20;
				t3[1, 0] = 32; t3[1, 1] = 30;
				t3[2, 0] = 28; t3[2, 1] = 30;
				Polygon_(rotation, t3, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,30,0);
				LineTo_(rotation,30,40);
      break;
			// Same outline as model 2, but the triangle tips sit on the diamond corners (30,0) and
			// (30,40), with bases at y = 10 and y = 30.
			case 3:
				//-D-
				decimal[,] t4 = new decimal[3, 2];
        MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				LineTo_(rotation,60,20);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t4[0, 0] = 30; t4[0, 1] = 0;
				t4[1, 0] = 32; t4[1, 1] = 10;
				t4[2, 0] = 28; t4[2, 1] = 10;
				Polygon_(rotation, t4, 3);
				t4[0, 0] = 30; t4[0, 1] = 40;
				t4[1, 0] = 32; t4[1, 1] = 30;
				t4[2, 0] = 28; t4[2, 1] = 30;
				Polygon_(rotation, t4, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,30,0);
				LineTo_(rotation,30,30);
      break;
			// Model 3 plus two vertical strokes at x = 15 and x = 45, running from y = 15 to y =
			// 0, each ending in a small filled triangle. The brush stays black until after the
			// last triangle.
			case 4:
				//-//-
				decimal[,] t5 = new decimal[3, 2];
        MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				LineTo_(rotation,60,20);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t5[0, 0] = 30; t5[0, 1] = 0;
				t5[1, 0] = 32; t5[1, 1] = 10;
				t5[2, 0] = 28; t5[2, 1] = 10;
				Polygon_(rotation, t5, 3);
				t5[0, 0] = 30; t5[0, 1] = 40;
				t5[1, 0] = 32; t5[1, 1] = 30;
				t5[2, 0] = 28; t5[2, 1] = 30;
				Polygon_(rotation, t5, 3);
				MoveToEx_(rotation,30,0);
				LineTo_(rotation,30,30);
				MoveToEx_(rotation,15,15);
				LineTo_(rotation,15,0);
				t5[0, 0] = 15; t5[0, 1] = 0;
				t5[1, 0] = 10; t5[1, 1] = -5;
				t5[2, 0] = 20; t5[2, 1] = -5;
				Polygon_(rotation, t5, 3);
				MoveToEx_(rotation,45,15);
				LineTo_(rotation,45,0);
				t5[0, 0] = 40; t5[0, 1] = 0;
				t5[1, 0] = 45; t5[1, 1] = -5;
				t5[2, 0] = 50; t5[2, 1] = 0;
				Polygon_(rotation, t5, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
      break;
			// Same figure as model 4, except the two small end triangles are traced with LineTo_
			// after the null brush is selected, so they remain outlines.
			case 5:
				//-/--/-
				decimal[,] t6 = new decimal[3, 2];
        MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				LineTo_(rotation,60,20);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t6[0, 0] = 30; t6[0, 1] = 0;
				t6[1, 0] = 32; t6[1, 1] = 10;
				t6[2, 0] = 28; t6[2, 1] = 10;
				Polygon_(rotation, t6, 3);
				t6[0, 0] = 30; t6[0, 1] = 40;
				t6[1, 0] = 32; t6[1, 1] = 30;
				t6[2, 0] = 28; t6[2, 1] = 30;
				Polygon_(rotation, t6, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,30,0);
				LineTo_(rotation,30,30);
				MoveToEx_(rotation,15,15);
				LineTo_(rotation,15,0);
				LineTo_(rotation,10,-5);
				LineTo_(rotation,20,-5);
				LineTo_(rotation,15,0);
				MoveToEx_(rotation,45,15);
				LineTo_(rotation,45,0);
				LineTo_(rotation,40,0);
				LineTo_(rotation,45,-5);
				LineTo_(rotation,50,0);
				LineTo_(rotation,45,0);
      break;
			// The first triangle has its apex at the centre (30,20) and its base at y = 10; the
			// second has its apex at (30,40) and its base at y = 30.
			case 6:
				//-X-
				decimal[,] t7 = new decimal[3, 2];
        MoveToEx_(rotation,0,20);
        LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				LineTo_(rotation,60,20);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t7[0, 0] = 30; t7[0, 1] = 20;
				t7[1, 0] = 32; t7[1, 1] = 10;
				t7[2, 0] = 28; t7[2, 1] = 10;
				Polygon_(rotation, t7, 3);
				t7[0, 0] = 30; t7[0, 1] = 40;
				t7[1, 0] = 32; t7[1, 1] = 30;
				t7[2, 0] = 28; t7[2, 1] = 30;
				Polygon_(rotation, t7, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,30,0);
				LineTo_(rotation,30,30);
      break;
			// Draws a lead into a circle of diameter 30 centred on (35,20), with a cross through
			// it; visudraw___ case 7 paints the coloured fill.
			case 7:
				//-led-
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20);
        LineTo_(rotation,20,20);
				Ellipse_(rotation, 20, 5, 50, 35);
				MoveToEx_(rotation,25,10);
        LineTo_(rotation,45,30);
				MoveToEx_(rotation,25,30);
				LineTo_(rotation,45,10);
      break;
			// The static pass already draws the needle at the current filtered value fetat1___,
			// using the same formula as visudraw___ case 8.
			case 8:
				//-manometre-
				double pi3 = 3.1415926535,a3;
				int x3 = 0, y3 = 0;

				decimal[,] t3x = new decimal[3, 2];
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20);
				LineTo_(rotation,20,20);
				Ellipse_(rotation, 20, 5, 50, 35);
				// The angle is a3*pi/8 radians. With fetat1___ = 0, a3 = 1 gives 22.5 degrees, x3
				// = (int)13.07 = 13 and y3 = (int)5.41 = 5, so the needle runs from (48,25) to
				// (22,15) through the centre (35,20). Each 1000 units of fetat1___ adds 13*pi/8
				// radians.
				a3 = ((double)D.fetat1___) * 13 / 1000 + 1;
				x3 = (int)(14.15 * Math.Cos((a3) * pi3 / 8));
				y3 = (int)(14.15 * Math.Sin((a3) * pi3 / 8));
				MoveToEx_(rotation, 35 + x3, 20 + y3);
				LineTo_(rotation, 35 - x3, 20 - y3);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t3x[0, 0] = 35 - x3;
				t3x[0, 1] = 20 - y3;
				// The arrowhead tip is the needle end. Its two base points lie at radius 11,
				// offset by ±0.25 in a3, which is ±pi/32 radians either side of the needle.
				a3 = ((double)D.fetat1___) * 13.0 / 1000.0 + 1.25;
				t3x[1, 0] = 35 - (int)(11.0 * Math.Cos((a3) * pi3 / 8));
				t3x[1, 1] = 20 - (int)(11.0 * Math.Sin((a3) * pi3 / 8));
				a3 = ((double)D.fetat1___) * 13 / 1000 + 0.75;
				t3x[2, 0] = 35 - (int)(11 * Math.Cos((a3) * pi3 / 8));
				t3x[2, 1] = 20 - (int)(11 * Math.Sin((a3) * pi3 / 8));
				Polygon_(rotation, t3x, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
      break;
			// Draws a rounded rectangle 20 wide and 80 tall, a stem from (10,80) to (10,90) ending
			// at the single connection point, and two small arcs at mid height.
			case 9:
				SelectObject(GetStockObject(NULL_BRUSH));
				SelectObject(staticpen);
				RoundRect_(rotation, 0, 0, 20, 80, 15, 15);
				MoveToEx_(rotation,10,80);
				LineTo_(rotation,10,90);
				SetArcDirection_(rotation, 1);
				Arc_(rotation,0,35,10,45,0,40,10,40);
				Arc_(rotation,10,35,20,45,10,40,20,40);
      break;
			// Like model 0, but with one short tick from (30,40) to (30,30) in place of the
			// dashes.
			case 10:
				//-+-
				MoveToEx_(rotation,0,20);
				LineTo_(rotation,10,20);
				LineTo_(rotation,30,40);
				LineTo_(rotation,50,20);
				LineTo_(rotation,30,0);
				LineTo_(rotation,10,20);
				MoveToEx_(rotation,50,20);
				LineTo_(rotation,60,20);
				MoveToEx_(rotation,30,40);
				LineTo_(rotation,30,30);
			break;
			// The leads join a half arc of the box (10,0)-(50,40), with endpoints at (10,20) and
			// (50,20).
			case 11:
				//-/-
				MoveToEx_(rotation,0,20);
				LineTo_(rotation,10,20);
				SetArcDirection_(rotation, 1);
				Arc_(rotation,10,0,50,40,10,20,50,20);
				MoveToEx_(rotation,50,20);
				LineTo_(rotation,60,20);
			break;
			// Same as model 8 plus a right lead to (70,20), which matches model 12's second
			// connection point.
			case 12:
				//-debitmetre-
				double pi31 = 3.1415926535,a31;
				int x31 = 0, y31 = 0;

				decimal[,] t3x1 = new decimal[3, 2];
				SelectObject(staticpen);
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,20);
				LineTo_(rotation,20,20);
				Ellipse_(rotation, 20, 5, 50, 35);
				MoveToEx_(rotation,50,20);
				LineTo_(rotation,70,20);
				a31 = ((double)D.fetat1___) * 13 / 1000 + 1;
				x31 = (int)(14.15 * Math.Cos((a31) * pi31 / 8));
				y31 = (int)(14.15 * Math.Sin((a31) * pi31 / 8));
				MoveToEx_(rotation, 35 + x31, 20 + y31);
				LineTo_(rotation, 35 - x31, 20 - y31);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t3x1[0, 0] = 35 - x31;
				t3x1[0, 1] = 20 - y31;
				a31 = ((double)D.fetat1___) * 13.0 / 1000.0 + 1.25;
				t3x1[1, 0] = 35 - (int)(11.0 * Math.Cos((a31) * pi31 / 8));
				t3x1[1, 1] = 20 - (int)(11.0 * Math.Sin((a31) * pi31 / 8));
				a31 = ((double)D.fetat1___) * 13 / 1000 + 0.75;
				t3x1[2, 0] = 35 - (int)(11 * Math.Cos((a31) * pi31 / 8));
				t3x1[2, 1] = 20 - (int)(11 * Math.Sin((a31) * pi31 / 8));
				Polygon_(rotation, t3x1, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
			break;
		}
	}
	/// <summary>
	/// Converts bar to psi. Since 1 psi is 0.0689476 bar, 1 bar gives about 14.50.
	/// </summary>
	double bartopsi(double v)
	{
		return v / 0.0689476;
	}

	/// <summary>
	/// A stored colour of 0 is replaced with a fixed nonzero default, so the LED fill in
	/// visudraw___ case 7 has colour bytes to scale.
	/// </summary>
	public override void afterloadinit___()
	{
		if (D.color___ == 0) D.color___ = 0x00FFFF00;
	}

	/// <summary>
	/// Pen choice follows the state: -1 selects the unknown pen, 0 the false pen, and any other
	/// value the true pen.
	/// </summary>
	public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
	{
		// Clears bit 1, the dynamic-layer request set by run___ and the setters.
		D.pleaseredraw___ &= 0xFD;
		switch(D.model___)
		{
			// Only the left lead is coloured, by etat1___, because model 1 has no right lead.
			case 1:
				//-X-
					if(D.etat1___ == -1)
						SelectObject(unknowpen);
					else
					if(D.etat1___==0)
						SelectObject(falsepen);
					else
						SelectObject(truepen);
					MoveToEx_(rotation, 0,20);LineTo_(rotation,10,20);
      break;
			case 0:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 10:
					if(D.etat1___ == -1)
						SelectObject(unknowpen);
					else
					if(D.etat1___==0)
						SelectObject(falsepen);
					else
						SelectObject(truepen);
					MoveToEx_(rotation, 0,20);LineTo_(rotation,10,20);
					// The right lead follows etat2___ independently, so the two sides can show
					// different states.
					if(D.etat2___ == -1)
						SelectObject(unknowpen);
					else
					if(D.etat2___==0)
						SelectObject(falsepen);
					else
						SelectObject(truepen);
					MoveToEx_(rotation, 50, 20);LineTo_(rotation, 60, 20);
      break;
			case 7:
				//-led-
				uint v1 = D.color___ & 0x000000ff;
				uint v2 = (D.color___ >> 8) & 0x000000ff;
				uint v3 = (D.color___ >> 16) & 0x000000ff;
				if(D.etat1___>0)
				{
					float r1 = ((float)v1) * D.etat1___ / 255.0f;
					if(r1 > 1) r1 = 1;
					float r2 = ((float)v2) * D.etat1___ / 255.0f;
					if(r2 > 1) r2 = 1;
					float r3 = ((float)v3) * D.etat1___ / 255.0f;
					if(r3 > 1) r3 = 1;
					Color c3 = new Color(r1, r2, r3, 1);
					asi.gdiobj led2 = new asi.gdiobj(2, c3);
					SelectObject(led2);
				}
				// The null pen lets the fill be painted without an outline; the black outline and
				// cross are drawn on top afterwards.
				SelectObject(GetStockObject(NULL_PEN));
				Ellipse_(rotation, 20, 5, 50, 35);
				if(D.etat1___ > 0)
					SelectObject(truepen);
				else
					SelectObject(falsepen);
				MoveToEx_(rotation,0,20);
        LineTo_(rotation,20,20);
				SelectObject(GetStockObject(BLACK_PEN));
				Ellipse_(rotation, 20, 5, 50, 35);
				MoveToEx_(rotation,25,10);
        LineTo_(rotation,45,30);
				MoveToEx_(rotation,25,30);
				LineTo_(rotation,45,10);
      break;
			case 8:
				//-manometre-
				double pi3 = 3.1415926535,a3;
				int x3 = 0, y3 = 0;

				decimal[,] t3x = new decimal[3, 2];
				string s3="";
				asi.Rect re3 = new asi.Rect();
				re3.left=0;
				re3.right=120;
				re3.top=0;
				re3.bottom=120;
				// Dividing by 100 gives bar, by 1000 gives MPa, and multiplying by 10 gives hPa,
				// which is consistent with fetat1___ holding kPa. For example, fetat1___ = 250
				// shows 2500.00hPa, 0.25Mpa, 2.50bar or 36.26psi. A unit outside 0..3 leaves s3
				// empty.
				switch(D.unit___)
				{
					case 1:
						s3 = (D.fetat1___*10).ToString("0.00")+"hPa";
					break;
					case 0:
						s3 = (D.fetat1___ / 1000.0).ToString("0.00") + "Mpa";
					break;
					case 2:
						s3 = ((double)D.fetat1___ / 100.0).ToString("0.00") + "bar";
					break;
					case 3:
						s3 = bartopsi(D.fetat1___ / 100.0).ToString("0.00") + "psi";
					break;

				}
				SetBkMode(0);
				SetTextColor(asi.RGB(0, 0, 0));
				DrawText_(rotation, s3, s3.Length, ref re3, 0x125);
				SelectObject(GetStockObject(BLACK_PEN));
				Ellipse_(rotation, 20, 5, 50, 35);
				a3 = ((double)D.fetat1___) * 13 / 1000 + 1;
				x3 = (int)(14.15 * Math.Cos((a3) * pi3 / 8));
				y3 = (int)(14.15 * Math.Sin((a3) * pi3 / 8));
				MoveToEx_(rotation, 35 + x3, 20 + y3);
				LineTo_(rotation, 35 - x3, 20 - y3);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t3x[0, 0] = 35 - x3;
				t3x[0, 1] = 20 - y3;
				a3 = ((double)D.fetat1___) * 13.0 / 1000.0 + 1.25;
				t3x[1, 0] = 35 - (int)(11.0 * Math.Cos((a3) * pi3 / 8));
				t3x[1, 1] = 20 - (int)(11.0 * Math.Sin((a3) * pi3 / 8));
				a3 = ((double)D.fetat1___) * 13 / 1000 + 0.75;
				t3x[2, 0] = 35 - (int)(11 * Math.Cos((a3) * pi3 / 8));
				t3x[2, 1] = 20 - (int)(11 * Math.Sin((a3) * pi3 / 8));
				Polygon_(rotation, t3x, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
      break;
			case 12:
				//-debitmetre-
				double pi31 = 3.1415926535,a31;
				int x31 = 0, y31 = 0;

				decimal[,] t3x1 = new decimal[3, 2];
				string s31="";
				asi.Rect re31 = new asi.Rect();
				re31.left=0;
				re31.right=120;
				re31.top=0;
				re31.bottom=120;
				// The text shows the raw D.debit___, while the needle follows fetat1___, which
				// run___ case 12 smooths. Magnitudes below 0.0001 are shown as 0.00.
				s31 = ((System.Math.Abs(D.debit___) < 0.0001 ? 0f : D.debit___).ToString("0.00") + "l/min");
				SetBkMode(0);
				SetTextColor(asi.RGB(0, 0, 0));
				DrawText_(rotation, s31, s31.Length, ref re31, 0x125);
				SelectObject(GetStockObject(BLACK_PEN));
				Ellipse_(rotation, 20, 5, 50, 35);
				a31 = ((double)D.fetat1___) * 13 / 1000 + 1;
				x31 = (int)(14.15 * Math.Cos((a31) * pi31 / 8));
				y31 = (int)(14.15 * Math.Sin((a31) * pi31 / 8));
				MoveToEx_(rotation, 35 + x31, 20 + y31);
				LineTo_(rotation, 35 - x31, 20 - y31);
				SelectObject(GetStockObject(BLACK_BRUSH));
				t3x1[0, 0] = 35 - x31;
				t3x1[0, 1] = 20 - y31;
				a31 = ((double)D.fetat1___) * 13.0 / 1000.0 + 1.25;
				t3x1[1, 0] = 35 - (int)(11.0 * Math.Cos((a31) * pi31 / 8));
				t3x1[1, 1] = 20 - (int)(11.0 * Math.Sin((a31) * pi31 / 8));
				a31 = ((double)D.fetat1___) * 13 / 1000 + 0.75;
				t3x1[2, 0] = 35 - (int)(11 * Math.Cos((a31) * pi31 / 8));
				t3x1[2, 1] = 20 - (int)(11 * Math.Sin((a31) * pi31 / 8));
				Polygon_(rotation, t3x1, 3);
				SelectObject(GetStockObject(NULL_BRUSH));
      break;
			case 9:
				// v is the y where the true-pen part begins, and run___ keeps remplissage___
				// within 0..100. At 50, v = 40: the false pen runs from (10,0) to (10,40) and the
				// true pen from there to (10,80). The integer maths truncates: at 33, v = 80 -
				// 2640/100 = 54.
				uint v = 80-(D.remplissage___*80/100);
				MoveToEx_(rotation,10,0);
				SelectObject(falsepen);
				LineTo_(rotation,10, v);
				SelectObject(truepen);
				LineTo_(rotation,10,80);
      break;
			case 11:
					// Only etat1___ == 1 counts as true, so -1 draws like false. The whole arc is
					// redrawn in that pen, not just the leads.
					if(D.etat1___ == 1)
						SelectObject(truepen);
					else
						SelectObject(falsepen);
					MoveToEx_(rotation, 0,20);LineTo_(rotation,10,20);
					SetArcDirection_(rotation, 1);
					Arc_(rotation,10,0,50,40,10,20,50,20);
					MoveToEx_(rotation,50,20);
					LineTo_(rotation,60,20);
			break;
		}
	}

	/// <summary>
	/// Toggles etat1___ between 0 and 1 every 20 calls; a -1 state becomes 0 on the first toggle.
	/// No redraw bit is set here.
	/// </summary>
	public override void animate___()
	{
		if(++gcount___ >= 20)
		{
			D.etat1___ = (D.etat1___ == 0 ? 1 : 0);
			gcount___ = 0;
		}
	}

	public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		switch(D.model___)
		{
			case 1:
				matrixwrite[0] = 3;
				// Models 1 and 7 use >=, while the two-lead group uses strict >. With the default
				// threshold of 400, an input of exactly 400 counts as true here but false there.
				int newstate1 = (matrixin[0] >= D.seuilpression___ ? 1 : 0);
				if(newstate1 != D.etat1___)
				{
					D.pleaseredraw___ |= 2;
					D.etat1___ = newstate1;
				}
				break;
			case 0:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 10:
			case 11:
				matrixwrite[0] = 2;
				matrixout[0] = 1.0;
				int newstate0a = (matrixin[0] > D.seuilpression___ ? 1 : 0);
				int newstate0b = (matrixin[1] > D.seuilpression___ ? 1 : 0);
				// Both states are always stored, but a redraw is requested only when either one
				// changes.
				if(newstate0a != D.etat1___ || newstate0b != D.etat2___)
					D.pleaseredraw___ |= 2;
				D.etat1___ = newstate0a;
				D.etat2___ = newstate0b;
				break;
			case 7:
				int newstate7 = (matrixin[0] >= D.seuilpression___ ? 1 : 0);
				if(newstate7 != D.etat1___)
				{
					D.pleaseredraw___ |= 2;
					D.etat1___ = newstate7;
				}
				break;
			case 8:
				// v1 keeps the previous average so the change can be measured after recomputing.
				double v1 = D.fetat1___;
				// Inputs of 1e6 or more never enter the history, but the average is still
				// recomputed from the existing slots.
				if(matrixin[0] < 1e6)
				{
					int i = 99;
					// Shifts the history up by one so index 0 takes the newest value and the old
					// index 99 is dropped.
					for(; i > 0; i --)
					{
						D.lastvalues___[i] = D.lastvalues___[(i-1)];
					}
					D.lastvalues___[0] = matrixin[0];
				}
				// This averages all 100 slots, including zeros left by init___. The first reading
				// of 500 after init___ gives 5, and the average reaches the full value only after
				// 100 readings. Bits 1 and 2 (value 3) are both set because draw___ also draws the
				// needle.
				D.fetat1___ = 0;
				for(int i = 0; i < 100; i ++)
				{
					D.fetat1___ += D.lastvalues___[i];
				}
				D.fetat1___ /= 100;
				if(System.Math.Abs(D.fetat1___-v1) > 0.009)
				{
					D.pleaseredraw___ |= 3;
				}
			break;
			case 12:
				// First-order smoothing moves fetat1___ 10% toward debit___ on each call. Starting
				// from 0 with debit___ = 10, it goes to 1, then 1.9, then 2.71.
				D.fetat1___ = (D.fetat1___*9 + D.debit___) / 10;
				matrixwrite[0] = 2;
				matrixout[0] = 1.0;
				break;
			case 9:
				D.fetat1___ = matrixin[0];
				if(matrixin[0] > D.seuilpression___)
				{
					// The cast to long keeps the sum from wrapping in uint. At 95 with iEllapsed =
					// 10, the sum of 105 clamps to 100, and nothing is written to matrixout that
					// tick. While filling, matrixout[0] receives the input minus 100 and
					// matrixwrite[0] = 1.
					if(((long)D.remplissage___+iEllapsed) < 100)
					{
						D.remplissage___ += (uint)iEllapsed;
						matrixout[0] = matrixin[0]-100;
						matrixwrite[0] = 1;
					}
					else
						D.remplissage___ = 100;
				}
				else
				{
					// Draining mirrors filling. At 5 with iEllapsed = 10, the level is set to 0
					// and no output is written.
					if(D.remplissage___ > iEllapsed)
					{
						D.remplissage___ -= (uint)iEllapsed;
						matrixout[0] = matrixin[0]+100;
						matrixwrite[0] = 1;
					}
					else
						D.remplissage___ = 0;
				}
			break;
		}
	}

	/// <summary>
	/// Fills the three parallel arrays from index 0 and stores the count in nconnexion[0]. The
	/// callers' arrays need room for two entries, and a model outside 0..12 reports 0 points.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		//connexiontype : 0=in, 1=out, 2=inout, 3=statique
		uint i = 0;
		switch(D.model___)
		{
			case 9:
				connexiontype[i] = 3;
				connexionsx[i] = 10;
				connexionsy[i] = 90;
				i ++;
			break;
			case 1:
			case 7:
			case 8:
				connexiontype[i] = 3;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i ++;
			break;
			case 12:
				connexiontype[i] = 3;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i ++;
				
				connexiontype[i] = 3;
				connexionsx[i] = 70;
				connexionsy[i] = 20;
				i ++;
			break;
			case 0:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 10:
			case 11:
				connexiontype[i] = 3;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i ++;
				
				connexiontype[i] = 3;
				connexionsx[i] = 60;
				connexionsy[i] = 20;
				i ++;
			break;
		}
		nconnexion[0] = (int)i;
	}

	/// <summary>
	/// Returns 1 when the property is served through value, and 0 otherwise. measureval is served
	/// only for model 12; other models fall through to 0.
	/// </summary>
	public override int getproperties___(int propertie, ref object value)
	{
		switch(propertie)
		{
			case (int)asi.aio.proprty.pleaseredraw___:
				value = D.pleaseredraw___;
			return 1;
			case (int)asi.aio.proprty.nconnexion___:
				switch(D.model___)
				{
					case 0:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 10:
					case 11:
						value = 2147483650u; return 1;
					case 1:
					case 7:
						value = 0; return 1;
					default:
						if(D.model___ == 12)
							value = 2147483650u;
						else
						if(D.model___ == 8)
							value = (int)0;
						else
						if(D.model___ == 9)
							value = 2147483670u;
						else
							value = 0xFFFFFFFF;
						return 1;
				}
			case (int)asi.aio.proprty.measureval___:
				if(D.model___ == 12)
				{
					value = D.debit___;
					return 1;
				}
			break;
			case (int)asi.aio.proprty.largeur___:
				value = D.largeur___; return 1;
			case (int)asi.aio.proprty.hauteur___:
				// Height is doubled for every model except 9. The default of 20 set by dllinit___
				// is reported as 40, matching the 0..40 grid, while model 9 reports the 90 set by
				// init___.
				switch(D.model___)
				{
					case 9:
						value = D.hauteur___;
					break;
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 10:
					case 11:
					case 12:
						value = D.hauteur___*2;
					break;
				}
			return 1;
			case (int)asi.aio.proprty.selectionne___:
				value = (uint)D.selectionne___; return 1;
			case (int)asi.aio.proprty.moving___:
				value = (int)0; return 1;
			case (int)asi.aio.proprty.rotation___:
				value = (int)D.rotation___; return 1;
			case (int)asi.aio.proprty.posx___:
				value = D.posx___; return 1;
			case (int)asi.aio.proprty.posy___:
				value = D.posy___; return 1;
			case (int)asi.aio.proprty.ref___:
				value = D.ref___; return 1;
			case (int)asi.aio.proprty.desi___:
				value = D.desi___; return 1;
			case (int)asi.aio.proprty.fourni___:
				value = D.fourni___; return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 1 when a value is accepted. Width, height and connection count are refused with 0,
	/// and moving___ is accepted with no effect.
	/// </summary>
	public override int setproperties___(int propertie, object value)
	{
		switch(propertie)
		{
			case (int)asi.aio.proprty.pleaseredraw___:
				D.pleaseredraw___ = (int)value;
			return 1;
			case (int)asi.aio.proprty.nconnexion___: return 0;
			case (int)asi.aio.proprty.largeur___: return 0;
			case (int)asi.aio.proprty.hauteur___: return 0;
			case (int)asi.aio.proprty.selectionne___:
				D.selectionne___ = (int)value;
			return 1;
			case (int)asi.aio.proprty.moving___: return 1;
			case (int)asi.aio.proprty.rotation___:
				D.rotation___ = (UInt32)((int)value);
			return 1;
			case (int)asi.aio.proprty.posx___:
				D.posx___ = (int)value;
			return 1;
			case (int)asi.aio.proprty.posy___:
				D.posy___ = (int)value;
			return 1;
			case (int)asi.aio.proprty.ref___:
				D.ref___ = (char[])value;
			return 1;
			case (int)asi.aio.proprty.desi___:
				D.desi___ = (char[])value;
			return 1;
			case (int)asi.aio.proprty.fourni___:
				D.fourni___ = (char[])value;
			return 1;
			case (int)asi.aio.proprty.unit___:
				D.unit___ = (int)value;
			return 1;
			// Sets both states to the same value and requests a redraw only on change; this case
			// then leaves the switch and returns 0.
			case (int)asi.aio.proprty.rmtstate_bool___:
				if(D.etat1___ != (int)value)
				{
					D.pleaseredraw___ |= 2;
					D.etat1___ = (int)value;
				}
				if(D.etat2___ != (int)value)
				{
					D.pleaseredraw___ |= 2;
					D.etat2___ = (int)value;
				}
				break;
			// Changes of 0.009 or less are ignored and leave debit___ and the redraw bits
			// untouched.
			case (int)asi.aio.proprty.measureval___:
				if(System.Math.Abs(D.debit___-(float)value) > 0.009)
				{
					D.pleaseredraw___ |= 2;
					D.debit___ = (float)value;
				}
				return 1;
		}
		return 0;
	}

	//==========================================================================================================================
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		// Reports no clickable zones.
		nactionzones[0] = 0;
	}

	//==========================================================================================================================
	public override void setexternals___(uint num)
	{
	}

	//==========================================================================================================================
	public override void init___()
	{
		// Requests a static redraw, clears the 100-value history, marks both states unknown and
		// sets the threshold to 400. Model 9 gets a size of 20 by 90 to match its drawing.
		D.pleaseredraw___ |= 1;
		for(int i=0;i<100;i++)
		{
			D.lastvalues___[i] = 0;
		}
		D.etat1___ = -1;
		D.etat2___ = -1;
		D.seuilpression___ = 400;
		D.debit___ = 0;
		if(D.model___ == 9)
		{
			D.largeur___ = 20;
			D.hauteur___ = 90;
		}
		D.unit___ = asi.getdefunit___(3);
	}

	//==========================================================================================================================
	public override void mouseevent___(int _event, int zone)
	{
	}

	//==========================================================================================================================
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public class datas
	{
		/// <summary>
		/// Sequential layout with Pack = 8 fixes field order and offsets for marshalling into the
		/// unmanaged block, so adding or reordering fields changes Marshal.SizeOf(D) and the
		/// layout. run___ and init___ assume lastvalues___ holds exactly 100 entries.
		/// </summary>
		public Int32 posx___;
		public Int32 posy___;
		public UInt32 rotation___;
		public UInt32 largeur___;
		public UInt32 hauteur___;
		public Int32 selectionne___;
		public UInt32 model___;
		public UInt32 truecolor___;
		public UInt32 falsecolor___;
		public Int32 etat1___;
		public Int32 etat2___;
		public double seuilpression___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)] public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)] public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)] public char[] fourni___;
		public double fetat1___;
		public UInt32 color___;
		public Int32 unit___;
		public UInt32 remplissage___;
		public float debit___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=100)] public double[] lastvalues___;
		public Int32 pleaseredraw___;
	}

	//==========================================================================================================================
	public datas D = new datas();
	/// <summary>
	/// Counts animate___ calls between toggles.
	/// </summary>
	int gcount___ = 0;
	/// <summary>
	/// Points to the unmanaged copy of D created by dllinit___ and used by validatedata___.
	/// </summary>
	IntPtr acodata = IntPtr.Zero;
	/// <summary>
	/// Sizes and allocates the block from D, copies D into it, then sets the defaults and allocates
	/// the arrays. Those later values reach the block only on the next validatedata___(true). The
	/// pointer is kept in acodata and returned.
	/// </summary>
	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		gasi = asi;
		D.hauteur___ = 20;
		D.largeur___ = 60;
		datasize = (uint)Marshal.SizeOf(D);
		IntPtr ret = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, ret, false);
		D.etat1___ = -1;
		D.etat2___ = -1;
		D.color___ = asi.RGB(0xff, 0xff,0);
		D.unit___ = -1;
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		D.lastvalues___ = new double[100];
		acodata = ret;
		return ret;
	}

	//==========================================================================================================================
	public override void validatedata___(bool read)
	{
		// A read of true copies the managed D into the block; false refreshes D from the block.
		if(read)
			Marshal.StructureToPtr(D, acodata, false);
		else
			Marshal.PtrToStructure(acodata, D);
	}

	//==========================================================================================================================
	public override double getmeasure(int index)
	{
		// Only index 0 of model 8 gives a reading, converted as in visudraw___ case 8. Units
		// outside 0..3 return 0.
		if((index != 0) || (D.model___ != 8))
			return 0;
		double r = 0;
		switch(D.unit___)
		{
			case 1:
				r = D.fetat1___*10;
				break;
			case 0:
				r = D.fetat1___ / 1000.0;
				break;
			case 2:
				r = ((double)D.fetat1___/100.0);
				break;
			case 3:
				r = bartopsi(((double)D.fetat1___/100.0));
				break;
		}
		return r;
	}

	//==========================================================================================================================
	public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
	{
		// The list is always replaced: model 12 adds a float flow entry in l/min, model 8 adds a
		// real pressure entry, and every other model gets an empty list.
		mvs = new List<monotoringvariable>();
		if(D.model___ == 12)
		{
			monotoringvariable mv;
			mv = new monotoringvariable();
			mv.name = "Flow";
			mv.unitname = "l/min";
			mv.techno = asi.rmttypes.RMT_FLOAT;
			mv.coef = 1;
			mvs.Add(mv);
		}
		if(D.model___ == 8)
		{
			monotoringvariable mv;
			mv = new monotoringvariable();
			mv.name = "Pressure";
			mv.unitname = "[PU]";
			mv.techno = asi.rmttypes.RMT_REAL;
			mv.coef = 1;
			mvs.Add(mv);
		}
	}

	//==========================================================================================================================
	private class properties
	{
	}

	//==========================================================================================================================
	public override object getconf___(out uint model, out int nmodel)
	{
		// Returns an empty properties object together with the current model and the model count.
		properties P = new properties();
		model = D.model___;
		nmodel = NMODELS;
		return P;
	}

	public override int setconf___(uint model, object P)
	{
		// A model of 0xFFFFFFFF leaves the model unchanged. A real change sets redraw bits 1, 2, 4
		// and 8 and returns 2, while choosing the same model returns 0.
		int consequences = 0;
		if((uint)model != 0xFFFFFFFF)
		{
			if(D.model___ != (uint)model)
			{
				D.pleaseredraw___ |= 1+2+4+8;
				D.model___ = (uint)model;
				consequences |= 2;
			}
		}
		return consequences;
	}
	/// <summary>
	/// The count of 13 matches models 0 to 12, which the switches handle.
	/// </summary>
	public const int NMODELS = 13;
}
