/*
 * Draws the passage symbols of a pneumatic valve cell and handles its model setting. Each
 * visudrawvalveNcon___ helper takes a horizontal offset beginpos, passes rotation unchanged to
 * every MoveToEx_, LineTo_ and Ellipse_ call, and picks the drawing from a symbol number; symbol
 * numbers with no case draw nothing. Before each stroke it selects a pen from a passage state: -1
 * gives unknowpen, 1 gives truepen and any other value gives falsepen. setconf___ is the only
 * member here that writes to the shared record D, and getD hands out that same record.
 */
using System;
partial class asi_valvepneu : lorvenor.asi.asiobj
{
    uint lastetat;

	/// <summary>
	/// Returns the live D instance; datas is a class, so a caller that changes the returned object
	/// changes this object's state.
	/// </summary>
	public override object getD(){return D;}

	/// <summary>
	/// Reports no configuration: the result is a fresh empty properties object, and model 0 with
	/// nmodel -1 are returned whatever D holds.
	/// </summary>
	public override object getconf___(out uint model,out int nmodel)
	{
		properties p=new properties();

		model=0;
		nmodel=-1;
		return p;
	}
	/// <summary>
	/// uint.MaxValue means keep the current model. A real change sets the four low redraw bits (15)
	/// and bit value 2 of the result; e.g. D.model___ 0 with model 3 stores 3 and returns 2, while
	/// passing 3 again returns 0.
	/// </summary>
	public override int setconf___(uint model, object P)
	{int bchanged=0;
		
		if((model!=uint.MaxValue) && (D.model___!=model)){
		    D.pleaseredraw___|=15;
			D.model___=model;
		    bchanged|=2;
		    }

		return bchanged;
	}

	float _lastpetat;
	uint _lastetat;
	int gcount___,sens___;
	/// <summary>
	/// Unmanaged block allocated in dllinit___ with the marshaled size of D; validatedata___ copies
	/// D into and out of it.
	/// </summary>
	IntPtr acodata;
	uint ngroup;

	// draw(valve, 2 voies)
	void visudrawvalve2con___(uint beginpos,int rotation,int valve,
		lorvenor.asi.gdiobj unknowpen,lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int etat
		)
	{
		// Symbols 0, 2, 3 and 5 are a plain vertical passage at x+20 from y 50 to 10; 1 and 4 draw
		// nothing; 6 and 7 draw a forked stem and a circle.
		switch(valve)
		{
		case 0:
		case 2:
		case 3:
		case 5:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+20,50,null);
			LineTo_(rotation,beginpos+20,10);
			break;
		case 1:
		case 4:
			break;
		// A stem from y 50 up to 40 splits into two strokes ending at x+10 and x+30 on y 32, drawn
		// with the first state's pen; everything after it uses the second state's pen.
		case 6:
		case 7:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+20,50,null);
			LineTo_(rotation,beginpos+20,40);
			LineTo_(rotation,beginpos+10,32);

			MoveToEx_(rotation,beginpos+20,40,null);
			LineTo_(rotation,beginpos+30,32);

		    if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);

		    // The null brush leaves the circle below outlined, not filled.
		    SelectObject(GetStockObject(NULL_BRUSH));
		    // With etat 0 the rod reaches y 30 and the 10-unit circle spans y 30 to 40; any other
		    // etat moves the circle up 5 units to y 25..35 and shortens the rod to y 25.
		    if(etat==0)
		      {
			  MoveToEx_(rotation,beginpos+20, 10,null);
			  LineTo_(rotation,beginpos+20, 30);

			  Ellipse_(rotation,beginpos+15, 40,beginpos+25, 30);

			  // Symbol 7 adds a zigzag between x+15 and x+25 running from y 30 to y 10 in 5-unit
			  // steps.
			  if(valve==7)
			    {
				MoveToEx_(rotation,beginpos+15, 30,null);
				LineTo_(rotation,beginpos+25, 30);

				LineTo_(rotation,beginpos+15, 25);

				LineTo_(rotation,beginpos+25, 20);

				LineTo_(rotation,beginpos+15, 15);

				LineTo_(rotation,beginpos+25, 10);
			    }
		      }
		    else
		      {
			  MoveToEx_(rotation,beginpos+20, 10,null);
			  LineTo_(rotation,beginpos+20, 25);

			  Ellipse_(rotation,beginpos+15, 35,beginpos+25, 25);

			  // The same zigzag, squeezed into y 25 to 10 with 3-unit steps to follow the raised
			  // circle.
			  if(valve==7)
			    {
				MoveToEx_(rotation,beginpos+15, 25,null);
				LineTo_(rotation,beginpos+25, 22);

				LineTo_(rotation,beginpos+15, 19);

				LineTo_(rotation,beginpos+25, 16);

				LineTo_(rotation,beginpos+15, 13);

				LineTo_(rotation,beginpos+25, 10);
			    }
		      }

		  break;
		}
	}

	// draw(valve, 3 voies)
	void visudrawvalve3con___(uint beginpos,int rotation,int valve,
		lorvenor.asi.gdiobj unknowpen,lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3
		)
	{
		// This first switch only selects the pen: symbol 3 follows the second state, 0, 1 and 4 to
		// 8 the first, and symbol 2 selects no pen and also draws nothing.
		switch(valve)
		{
		case 0:
		case 1:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
		    break;

		case 3:
		    if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			break;
		}

		// Symbols 0, 5 and 6 draw a vertical at x+10; 1, 7 and 8 a diagonal from (x+10,10) to
		// (x+40,50); 3 a U from x+10 to x+40 closed at y 40; 4 a vertical reaching y 0 with a
		// branch at y 40 over to x+40 and down.
		switch(valve)
		{
		case 0:
		case 5:
		case 6:
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,10);
			break;

		case 1:
		case 7:
		case 8:
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+40,50);
			break;

		case 3:
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,40);

			LineTo_(rotation,beginpos+40,40);

			LineTo_(rotation,beginpos+40,50);
			break;

		case 2:
			break;

		case 4:
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,0);

			MoveToEx_(rotation,beginpos+10,40,null);
			LineTo_(rotation,beginpos+40,40);

			LineTo_(rotation,beginpos+40,50);
			break;
		}
	}

	// draw(valve, 4 voies)
	void visudrawvalve4con___(uint beginpos,int rotation,int valve,
		lorvenor.asi.gdiobj unknowpen,lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4
		)
	{switch(valve)
		{
		// Symbols 1 to 4 are one straight passage plus an L-shaped stub at y 35 (1, 2) or y 25 (3,
		// 4); 1 uses the second state's pen, 2 to 4 the first.
		case 1:
		    if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+40,10,null);
			LineTo_(rotation,beginpos+40,50);

			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,35);

			LineTo_(rotation,beginpos+40,35);
			break;

		case 2:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

			MoveToEx_(rotation,beginpos+40,50,null);
			LineTo_(rotation,beginpos+40,35);

			LineTo_(rotation,beginpos+10,35);
			break;

		case 3:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+40,50,null);
			LineTo_(rotation,beginpos+40,10);

			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,25);

			LineTo_(rotation,beginpos+40,25);
			break;

		case 4:
		    if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,10);

			MoveToEx_(rotation,beginpos+40,10,null);
			LineTo_(rotation,beginpos+40,25);

			LineTo_(rotation,beginpos+10,25);
			break;

		// The two inner switches decide which diagonals appear, each with its own pen: 8, 17 and
		// 18 draw both and so make a cross, 11 draws only (x+40,10)-(x+10,50), 7 and 10 only the
		// other. An inner break leaves just the inner switch, so control reaches both checks.
		case 7:
		case 8:
		case 10:
		case 11:
		case 17:
		case 18:
		    switch(valve)
		    {
		    case  8:
		    case 11:
		    case 17:
		    case 18:
		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+40,10,null);
			LineTo_(rotation,beginpos+10,50);
			break;
		    }

		    switch(valve)
		    {
		    case  7:
		    case  8:
		    case 10:
		    case 17:
		    case 18:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+40,50);
			break;
		    }



			break;

		// Same scheme with verticals: 5 and 16 draw both sides, 9 only x+10 with the first pen, 6
		// only x+40 with the second.
		case 5:
		case 6:
		case 9:
		case 16:
		    switch(valve)
		    {
		    case  5:
		    case  9:
		    case 16:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,10);
			break;
		    }

		    switch(valve)
		    {
		    case  5:
		    case  6:
		    case 16:
		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+40,50,null);
			LineTo_(rotation,beginpos+40,10);
			break;
		    }
			break;

		// Symbol 12 draws a U closed at y 35 with the third state's pen, 13 an inverted U closed
		// at y 25 with the first pen, and 14 both.
		case 12:
		case 13:
		case 14:
		    switch(valve)
		    {
		    case 12:
		    case 14:
		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,35);

			LineTo_(rotation,beginpos+40,35);

			LineTo_(rotation,beginpos+40,50);
			break;
		    }

		    switch(valve)
		    {
		    case 13:
		    case 14:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);

			LineTo_(rotation,beginpos+10,25);

			LineTo_(rotation,beginpos+40,25);

			LineTo_(rotation,beginpos+40,10);
			break;
		    }
			break;

		// An H shape: two verticals joined at y 30, all with the first state's pen.
		case 15:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);

			LineTo_(rotation,beginpos+10,50);

			MoveToEx_(rotation,beginpos+40,10,null);
			LineTo_(rotation,beginpos+40,50);

			MoveToEx_(rotation,beginpos+10,30,null);
			LineTo_(rotation,beginpos+40,30);
			break;
		}
	}

	// draw(valve, 6 voies)
	void visudrawvalve6con___(uint beginpos,int rotation,int valve,
		lorvenor.asi.gdiobj unknowpen,lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4
		)
	{switch(valve)
		{
		// Passages sit on three columns at x+10, x+30 and x+50, tied to states 1, 2 and 3: symbol
		// 1 draws all three, 2 the outer two, 3 the middle, 6 the middle and right.
		case 1:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,10,null);
			LineTo_(rotation,beginpos+30,50);

		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);
			break;

		case 2:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);
			break;

		case 3:
		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,10,null);
			LineTo_(rotation,beginpos+30,50);
			break;

		// Two diagonals crossing the full width, the first state's from top left and the third
		// state's from bottom left.
		case 4:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+50,50);

		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+50,10);

			break;

		// A path from top left down to y 30, across to x+50 and down to the bottom, plus a middle
		// vertical with the second pen.
		case 5:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,30);

			LineTo_(rotation,beginpos+50,30);

			LineTo_(rotation,beginpos+50,50);

		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,10,null);
			LineTo_(rotation,beginpos+30,50);
			break;

		case 6:
		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,10,null);
			LineTo_(rotation,beginpos+30,50);

		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);
			break;

		// Like symbol 5, plus a stroke from (x+50,10) to the junction at y 30, marked by a
		// black-filled 6-unit dot centred on (x+50,30).
		case 7:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,30);
			LineTo_(rotation,beginpos+50,30);
			LineTo_(rotation,beginpos+50,50);

			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,30);

		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,10,null);
			LineTo_(rotation,beginpos+30,50);

			SelectObject(GetStockObject(BLACK_BRUSH));
			Ellipse_(rotation,beginpos+50-3,27,beginpos+50+3,33);
			break;
		}
	}

	// draw(valve, 5 voies)
	void visudrawvalve5con___(uint beginpos,int rotation,int valve,
		lorvenor.asi.gdiobj unknowpen,lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4
		)
	{switch(valve)
		{
		// Symbols 1 and 7 draw a right vertical (second state) and a diagonal from (x+30,50) to
		// (x+10,10) (first state); 2 and 8 mirror this; 3, 9 and 10 draw the two outer verticals.
		case 1:
		case 7:
		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);

		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,50,null);
			LineTo_(rotation,beginpos+10,10);
			break;

		case 2:
		case 8:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+30,50,null);
			LineTo_(rotation,beginpos+50,10);
			break;

		case 3:
		case 9:
		case 10:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

		if(visuetat2==-1) SelectObject(unknowpen);else SelectObject(visuetat2==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);
			break;

		// An inverted U closed at y 25 with the first pen, then with the third pen a U closed at y
		// 35 that has a stub at x+30 down to the bottom.
		case 4:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,25);
			LineTo_(rotation,beginpos+50,25);
			LineTo_(rotation,beginpos+50,10);

		if(visuetat3==-1) SelectObject(unknowpen);else SelectObject(visuetat3==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,50,null);
			LineTo_(rotation,beginpos+10,35);
			LineTo_(rotation,beginpos+50,35);
			LineTo_(rotation,beginpos+50,50);

			MoveToEx_(rotation,beginpos+30,50,null);
			LineTo_(rotation,beginpos+30,35);
			break;

		// An H at y 30 with a stub from its middle down to the bottom, all with the first pen.
		case 5:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,50);

			MoveToEx_(rotation,beginpos+50,10,null);
			LineTo_(rotation,beginpos+50,50);

			MoveToEx_(rotation,beginpos+10,30,null);
			LineTo_(rotation,beginpos+50,30);

			MoveToEx_(rotation,beginpos+30,30,null);
			LineTo_(rotation,beginpos+30,50);
			break;

		// An inverted U closed at y 25 with a stem from its middle down to y 50.
		case 6:
		if(visuetat1==-1) SelectObject(unknowpen);else SelectObject(visuetat1==1?truepen:falsepen);
			MoveToEx_(rotation,beginpos+10,10,null);
			LineTo_(rotation,beginpos+10,25);
			LineTo_(rotation,beginpos+50,25);
			LineTo_(rotation,beginpos+50,10);

			MoveToEx_(rotation,beginpos+30,25,null);
			LineTo_(rotation,beginpos+30,50);
			break;
		}
	}
}
