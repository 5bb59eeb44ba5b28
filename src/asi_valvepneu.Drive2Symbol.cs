/*
 * Draws one drive symbol of the valve. It picks a fixed figure of lines, ellipses, polygons or a
 * chord by drive code, placing most points at offsets from beginpos and yoffset through the
 * rotation-aware wrappers MoveToEx_, LineTo_, Ellipse_, Polygon_, Chord_ and DrawText_. A label
 * from driveelecmecsymbol is written first when one is given. A non-zero proportionnal switches to
 * a short table that draws codes 1 to 3 and returns; otherwise the main switch covers codes 1 to
 * 19, with etat or driveelecmecvalue choosing between variants of some figures. Several figures
 * run a horizontal line out to an absolute x chosen by model, and codes 14 to 16 hand the centre
 * of their connection circle back through xmec and ymec. Pens and brushes are selected inside each
 * case and stay selected after return.
 */
using static lorvenor.asi;
	partial class asi_valvepneu : lorvenor.asi.asiobj
	{
	    /// <summary>
	    /// Draws only, and changes caller state solely through xmec and ymec. Those two are written
	    /// for drive codes 14 to 16 and left untouched otherwise. prop matters only in the
	    /// proportional rampe case and etat only for codes 1, 18, 17 and 10. driveelecmecvalue
	    /// matters only for codes 14 to 16 and 5, connexionopen only for 14 to 16, and staticpen
	    /// and valve1 to valve4 only for code 3.
	    /// </summary>
	    void drawdrive2(float prop, int proportionnal, int model,int rotation, uint beginpos, int drive, int yoffset,
		    gdiobj mobilpen, gdiobj staticpen,
		    gdiobj connexionopen,int driveelecmecvalue ,
		    char[] driveelecmecsymbol,uint etat,
		    ref int  xmec, ref int  ymec,int valve1,int valve2,int valve3,int valve4)
	    {
		    decimal[,] pf ;
		    int offset_half_valve;
		    int offset_elecmec_text;

		    // The length test runs first, so an empty array never reaches the index. A first
		    // character of NUL also counts as no label, and then nothing is written.
		    if ((driveelecmecsymbol.Length != 0) && (driveelecmecsymbol [0] != '\0'))
		    {
			    // The label's x grows with model from a base of 120. Model 1 gives 170, so the
			    // text anchor lands at beginpos + 190; model 2 and any model not listed keep 120
			    // and land at beginpos + 140.
			    offset_elecmec_text = 120;

			    switch(model)
			    {
				     case 0:
				     case 3:
                        offset_elecmec_text += 10;
                        break;
                     case 1:
                     case 4:
                        offset_elecmec_text += 50;
                        break;
                     case 5:
                        offset_elecmec_text += 40;
                        break;
                     case 6:
                        offset_elecmec_text += 60;
                        break;
                     case 8:
                        offset_elecmec_text += 80;
                        break;
                     case 7:
                        offset_elecmec_text += 60;
                        break;
			    }

                // Left equals right and top equals bottom, so the rectangle is a single point ten
                // units below yoffset. Where the text sits around that point is left to the format
                // flags given to DrawText_.
                Rect rec = new Rect();
                rec.right = (int)beginpos + offset_elecmec_text + 20;
                rec.left = (int)beginpos + offset_elecmec_text + 20;
                rec.top = yoffset + 10;
                rec.bottom = yoffset + 10;
				
				SetBkMode(0);                    
				SetTextColor(RGB(0,0,0));
				DrawText_(rotation,asiproperties.cstos(driveelecmecsymbol),driveelecmecsymbol.Length,ref rec,293u);
			    
				
		    }

            // Every case of this switch returns, so a proportional drive never reaches the main
            // switch below. Code 4 and unknown codes draw nothing here beyond the optional label.
            if (proportionnal != 0)
            {
             switch (drive)
                {

        	
            case 1 : /* rampe */
            // prop is inverted and clamped to 0..1, so offset_fleche runs from 2 to 10. Example:
            // prop 0.25 becomes 0.75, 8 * 0.75 truncates to 6, offset_fleche is 8, and the
            // five-segment zigzag spans beginpos+100 to beginpos+140. A prop of 1 or more gives a
            // step of 2 and a width of only 10.
            prop = (float)1.0-prop ;
			if (prop <0)
			    prop = 0;
			if (prop > 1.0)
			    prop = (float)1.0;
		    int offset_fleche ;
		    offset_fleche = 2+((int)(8*prop));
		    SelectObject(mobilpen);
		    // The pen alternates between y offsets 40 and 20, moving one step of offset_fleche per
		    // segment, so a larger inverted prop stretches the zigzag horizontally.
		    MoveToEx_ (rotation,  (int)(beginpos+100), 40+yoffset, null);
		    LineTo_   (rotation,  (int)(beginpos+100+offset_fleche), (20+yoffset));

            LineTo_(rotation, (int)(beginpos + 100 + 2 * offset_fleche), (40 + yoffset));
            LineTo_(rotation, (int)(beginpos + 100 + 3 * offset_fleche), (20 + yoffset));
            LineTo_(rotation, (int)(beginpos + 100 + 4 * offset_fleche), (40 + yoffset));
            LineTo_(rotation, (int)(beginpos + 100 + 5 * offset_fleche), (20 + yoffset));
            return;	
          		
    	    case 2 : /* cloche */
		    SelectObject(mobilpen);
		    // NULL_BRUSH keeps the small ellipse below hollow, so only the mobilpen outline shows.
		    SelectObject(GetStockObject(NULL_BRUSH));
		    MoveToEx_ (rotation, beginpos+125,20+yoffset, null);
		    LineTo_   (rotation,beginpos+100,20+yoffset);

		    MoveToEx_ (rotation,beginpos+125,30+yoffset, null);
		    LineTo_   (rotation,beginpos+100,30+yoffset);

		    MoveToEx_ (rotation,beginpos+125,18+yoffset, null);
		    LineTo_   (rotation,beginpos+125,35+yoffset);
		    Ellipse_  (rotation,beginpos+129,19+yoffset,beginpos+122,13+yoffset);
		    return;
    	    
    		case 3 : /* tiroir */
		    // The bar at the end of this case starts at an absolute x of 170 plus this model
		    // offset, not at beginpos. Model 1 gives 280, model 2 gives 150, and a model not in
		    // the table keeps 170.
		    offset_half_valve = 0;
		    SelectObject(mobilpen);

		    /* petit rectangle */
		    MoveToEx_ (rotation,beginpos+100,22+yoffset, null);
		    LineTo_   (rotation,beginpos+125,22+yoffset);
		    LineTo_   (rotation,beginpos+125,38+yoffset);
		    LineTo_   (rotation,beginpos+100,38+yoffset);

		    /* diagonale */
		    MoveToEx_ (rotation,beginpos+110,22+yoffset, null);
		    LineTo_   (rotation,beginpos+120,38+yoffset);

		    /* fleche pression */	
		    MoveToEx_ (rotation,beginpos+110,44+yoffset, null);
		    LineTo_   (rotation,beginpos+120,16+yoffset);
		    LineTo_   (rotation,beginpos+121,20+yoffset);

		    MoveToEx_ (rotation,beginpos+120,16+yoffset, null);
		    LineTo_   (rotation,beginpos+117,19+yoffset);


		    switch(model)
		    {
			    case 2:
			    offset_half_valve += -20;
			    break;
			    case 0:
			    case 3:
			    offset_half_valve += 10;
			    break;
			    case 1:
			    case 4:
			    offset_half_valve += 110;
			    break;
			    case 5:
			    offset_half_valve += 40;
			    break;
			    case 6:
			    offset_half_valve  += 160;
			    break;
			    case 8:
			    offset_half_valve  += 220;
			    break;
			    case 7:
			    offset_half_valve  += 160;
			    break;
		    }

		    /* barre */
		    MoveToEx_ (rotation,170+offset_half_valve ,30+yoffset, null);
		    LineTo_   (rotation,beginpos+125, 30+yoffset);
		    return;

            case 4 : /* retour */
            return;

            default :
            return;
				}
			}

            switch(drive)
            {

            // Codes 14 to 16 draw a left-pointing filled arrowhead on a line at y 50 and a circle
            // whose place depends on driveelecmecvalue. They then draw a connection circle of
            // radius 6 whose centre is returned through xmec and ymec.
            case 14 :
            case 15 :
            case 16 :
            int xconnect, yconnect;
            offset_half_valve = 0;
            SelectObject(mobilpen);
            SelectObject(GetStockObject(BLACK_BRUSH));
            MoveToEx_ (rotation,  beginpos+140, 50+yoffset, null);
            LineTo_   (rotation,    beginpos+110, 50+yoffset);

            // The triangle's tip is at beginpos+110 on the line, with a base six units high at
            // beginpos+115. The BLACK_BRUSH selected above fills it, and NULL_BRUSH is restored
            // right after so the next circle stays hollow.
            pf = new decimal[3,2];
            pf[0,0] = beginpos + 110   ; pf[0,1] = 50 + yoffset;
            pf[1,0] = beginpos + 115   ; pf[1,1] = 53 + yoffset;
            pf[2,0] = beginpos + 115   ; pf[2,1] = 47 + yoffset;

            Polygon_(rotation, pf, 3);

            SelectObject(GetStockObject(NULL_BRUSH));

            // A value of exactly 1 places the circle at beginpos+100..+120. Any other value, 0
            // included, moves it to +130..+150 and adds two pairs of lines and a hollow small
            // circle at +118..+126. Both variants end with a filled dot at the circle's centre.
            if (driveelecmecvalue == 1)
            {
                Ellipse_  (rotation, beginpos+120, 10+yoffset, beginpos+100, 30+yoffset);
                SelectObject(GetStockObject(BLACK_BRUSH));
                Ellipse_  (rotation, beginpos+112, 18+yoffset, beginpos+108, 22+yoffset);
            }
            else
            {
                Ellipse_  (rotation, beginpos+150, 10+yoffset, beginpos+130, 30+yoffset);

                MoveToEx_ (rotation, beginpos+100, 35+yoffset, null);
                LineTo_   (rotation, beginpos+120, 35+yoffset);
                MoveToEx_ (rotation, beginpos+122, 34+yoffset, null);
                LineTo_   (rotation, beginpos+132, 24+yoffset);

                MoveToEx_ (rotation, beginpos+100, 41+yoffset, null);
                LineTo_   (rotation, beginpos+120, 41+yoffset);
                MoveToEx_ (rotation, beginpos+125, 40+yoffset, null);
                LineTo_   (rotation, beginpos+137, 28+yoffset);

                Ellipse_  (rotation, beginpos+118, 34+yoffset, beginpos+126, 42+yoffset);
                SelectObject(GetStockObject(BLACK_BRUSH));
                Ellipse_  (rotation, beginpos+142, 18+yoffset, beginpos+138, 22+yoffset);
            }

            // The connection circle is drawn with connexionopen and no fill.
            SelectObject(connexionopen);
            SelectObject(GetStockObject(NULL_BRUSH));

            switch(model)
            {
                case 2:
                offset_half_valve += -20;
                break;
                case 0:
                case 3:
                offset_half_valve += 10;
                break;
                case 1:
                case 4:
                offset_half_valve += 110;
                break;
                case 5:
                offset_half_valve += 40;
                break;
                case 6:
                offset_half_valve  += 160;
                break;
                case 8:
                offset_half_valve  += 220;
                break;
                case 7:
                offset_half_valve  += 160;
                break;
            }

            // xconnect is absolute, not relative to beginpos. Model 0 gives 210, so the circle
            // spans 204..216, the same 6-unit half-width as the box run() builds around the stored
            // mec positions. Unlisted models keep offset 0 and give 200.
            xconnect = 200 + offset_half_valve;
            yconnect = 30 + yoffset;
            Ellipse_  (rotation, xconnect-6, yconnect-6, xconnect+6, yconnect+6);
            // Only these drive codes write the ref outputs; for every other code the caller keeps
            // its previous xmec and ymec.
            xmec = xconnect;
            ymec = yconnect;
            return;

            case 5 :
            SelectObject(mobilpen);
            SelectObject(GetStockObject(NULL_BRUSH));
            // All of code 5's shapes are drawn 10 units lower than the matching circles of codes
            // 14 to 16.
            yoffset += 10;

            // As in codes 14 to 16, a value of 1 keeps the filled-dot circle on the left, marked
            // here by two short stubs at y 14 and 26. Other values draw the circle on the right,
            // with lines running back to beginpos+100.
            if (driveelecmecvalue == 1)
            {
                Ellipse_  (rotation, beginpos+120, 10+yoffset, beginpos+100, 30+yoffset);
                SelectObject(GetStockObject(BLACK_BRUSH));
                Ellipse_  (rotation, beginpos+112, 18+yoffset, beginpos+108, 22+yoffset);

                MoveToEx_ (rotation, beginpos+102, 14+yoffset, null);
                LineTo_   (rotation, beginpos+100, 14+yoffset);
                MoveToEx_ (rotation, beginpos+102, 26+yoffset, null);
                LineTo_   (rotation, beginpos+100, 26+yoffset);
            }
            else
            {
                Ellipse_  (rotation, beginpos+150, 10+yoffset, beginpos+130, 30+yoffset);
                SelectObject(GetStockObject(BLACK_BRUSH));
                Ellipse_  (rotation, beginpos+142, 18+yoffset, beginpos+138, 22+yoffset);

                MoveToEx_ (rotation, beginpos+132, 14+yoffset, null);
                LineTo_   (rotation, beginpos+100, 14+yoffset);
                MoveToEx_ (rotation, beginpos+132, 26+yoffset, null);
                LineTo_   (rotation, beginpos+100, 26+yoffset);
            }

            yoffset -= 10;
            return;

            // With etat non-zero, the zigzag has five 5-unit steps from beginpos+100 to +125. With
            // etat 0 it has three wider steps of 8, 8 and 9 units over the same span, so the
            // drawing shows the state.
            case 1 : /* rampe */
            case 18 :
            SelectObject(mobilpen);

            if (etat != 0)
            {
                MoveToEx_ (rotation,  beginpos+100, 40+yoffset, null);
                LineTo_   (rotation,    beginpos+105,20+yoffset);
                LineTo_   (rotation,    beginpos+110,40+yoffset);
                LineTo_   (rotation,    beginpos+115,20+yoffset);
                LineTo_   (rotation,    beginpos+120,40+yoffset);
                LineTo_   (rotation,    beginpos+125,20+yoffset);
            } 
            else
            {
                MoveToEx_ (rotation,  beginpos+100,20+yoffset, null);
                LineTo_   (rotation,    beginpos+108,40+yoffset);
                LineTo_   (rotation,    beginpos+116,20+yoffset);
                LineTo_   (rotation,    beginpos+125,40+yoffset);
            }

            // Code 18 adds a near-vertical line with a filled triangular head at its top end, at
            // beginpos+110 and y 10. BLACK_BRUSH remains selected when the method returns.
            if(drive == 18)
            {
                pf = new decimal[3,2];

                MoveToEx_ (rotation,    beginpos+110,10+yoffset, null);
                LineTo_   (rotation,    beginpos+115,50+yoffset);

                SelectObject(GetStockObject(BLACK_BRUSH));

                pf[0,0] = (beginpos + 110)   ;	            pf [0,1] = 10+yoffset;
                pf[1,0] = (beginpos + 113)   ;	            pf [1,1] = 15+yoffset;
                pf[2,0] = (beginpos + 108)   ;	            pf [2,1] = 15+yoffset;

                Polygon_(rotation, pf, 3);
            }

            return;	
            	

    	    case 2 : /* cloche */
		    SelectObject(mobilpen);
		    MoveToEx_ (rotation,  beginpos+100, 35+yoffset, null);
		    LineTo_   (rotation,beginpos+120,35+yoffset);

            MoveToEx_(rotation, beginpos + 100, 25 + yoffset, null);
            LineTo_(rotation, beginpos + 120, 25 + yoffset);

            MoveToEx_(rotation, beginpos + 120, 20 + yoffset, null);
            LineTo_(rotation, beginpos + 120, 40 + yoffset);

            SelectObject(GetStockObject(NULL_BRUSH));

            // Only the two low bits of rotation matter: 1 and 3 pass 0, while 0 and 2 pass 1.
            // Example: rotation 6 gives 6 & 3 = 2, so 1 is passed. The chord below depends on this
            // setting.
            if (((rotation & 3)== 1) || ((rotation & 3)== 3))
				SetArcDirection_(rotation,0);
			else
				SetArcDirection_(rotation,1);
				
            // The bounding box is beginpos+110..+130 by 20..40, and both radial points lie on x =
            // beginpos+120. The chord is therefore cut along the vertical line drawn just above.
            Chord_(rotation, beginpos + 130, 20 + yoffset, beginpos + 110, 40 + yoffset, beginpos + 120, 40 + yoffset, beginpos + 120, 20 + yoffset);
            return;
    	
            // Draws the same three lines as code 2 and returns without the chord.
            case 19 : /* CLOCHE AVEC SEUIL */
            SelectObject(mobilpen);
            MoveToEx_(rotation, beginpos + 100, 35 + yoffset, null);
            LineTo_(rotation, beginpos + 120, 35 + yoffset);

            MoveToEx_(rotation, beginpos + 100, 25 + yoffset, null);
            LineTo_(rotation, beginpos + 120, 25 + yoffset);

            MoveToEx_(rotation, beginpos + 120, 20 + yoffset, null);
            LineTo_(rotation, beginpos + 120, 40 + yoffset);

           /* ARC NON !!!!!!!!!!!!! */
            return;	
    	
    		// Only etat equal to 1 draws the first variant, with the vertical stroke at
    		// beginpos+125 and the circle above it. etat 0 or 2 draws a shorter top line, a
    		// slanted stroke from (118, 18) to (127, 35), and the circle moved 8 units left.
    		case 17 : /* tiroir */
		    SelectObject(mobilpen);
		    SelectObject(GetStockObject(NULL_BRUSH));

		    if (etat ==1)
			{
			    MoveToEx_ (rotation,beginpos+125,20+yoffset, null);
			    LineTo_   (rotation,beginpos+100,20+yoffset);

			    MoveToEx_ (rotation,beginpos+125,30+yoffset, null);
			    LineTo_   (rotation,beginpos+100,30+yoffset);

			    MoveToEx_ (rotation,beginpos+125,18+yoffset, null);
			    LineTo_   (rotation,beginpos+125,35+yoffset);
			    Ellipse_  (rotation,beginpos+129,19+yoffset,beginpos+122,13+yoffset);
			}
		    else
			{
			    MoveToEx_ (rotation,beginpos+120,20+yoffset, null);
			    LineTo_   (rotation,beginpos+100,20+yoffset);

			    MoveToEx_ (rotation,beginpos+125,30+yoffset, null);
			    LineTo_   (rotation,beginpos+100,30+yoffset);

			    MoveToEx_ (rotation,beginpos+118,18+yoffset, null);
			    LineTo_   (rotation,beginpos+127,35+yoffset);
			    Ellipse_  (rotation,beginpos+121,19+yoffset,beginpos+114,13+yoffset);
			}
			return;

    	
    	// middle = 50 + 2 * yoffset makes middle - (k + yoffset) equal 50 - k + yoffset, so the
    	// shape is mirrored top to bottom within the 0..50 band. Example: yoffset 100 gives middle
    	// 300, and the k = 20 line lands at 180, which is yoffset + 30.
    	case 10 : /* temporised sw on */
		    int middle ;

		    middle = 50 + 2 * yoffset;

		    SelectObject(mobilpen);

		    // etat exactly 1 draws the version reaching beginpos+125; any other value draws a
		    // narrower one ending at +115.
		    if (etat == 1)
			{
			    MoveToEx_ (rotation, beginpos+125, middle-(20+yoffset), null);
			    LineTo_   (rotation, beginpos+100, middle-(20+yoffset));

			    MoveToEx_ (rotation,beginpos+125, middle-(30+yoffset), null);
			    LineTo_   (rotation,beginpos+120, middle-(30+yoffset));
			    LineTo_   (rotation,beginpos+118, middle-(25+yoffset));
			    LineTo_   (rotation,beginpos+114, middle-(30+yoffset));
			    LineTo_   (rotation,beginpos+110, middle-(25+yoffset));
			    LineTo_   (rotation,beginpos+106, middle-(30+yoffset));
			    LineTo_   (rotation,beginpos+100, middle-(30+yoffset));

			    MoveToEx_ (rotation, beginpos+110, middle-(35+yoffset), null);
			    LineTo_   (rotation, beginpos+110, middle-(40+yoffset));
			}
		    else
			{
			    MoveToEx_ (rotation, beginpos+115, middle-(20+yoffset), null);
			    LineTo_   (rotation, beginpos+100, middle-(20+yoffset));

			    MoveToEx_ (rotation, beginpos+115, middle-(30+yoffset), null);
			    LineTo_   (rotation, beginpos+110, middle-(30+yoffset));
			    LineTo_   (rotation, beginpos+108, middle-(25+yoffset));
			    LineTo_   (rotation, beginpos+104, middle-(30+yoffset));
			    LineTo_   (rotation, beginpos+100, middle-(25+yoffset));
			    LineTo_   (rotation, beginpos+100, middle-(30+yoffset));

			    MoveToEx_ (rotation, beginpos+108, middle-(35+yoffset), null);
			    LineTo_   (rotation, beginpos+108, middle-(40+yoffset));
			}
		    return;

    	// Codes 8 and 9 share a three-sided box open at beginpos+100 and a vertical stroke at
    	// +112. Code 8 puts a triangle in the box pointing left to +113; code 9 puts one pointing
    	// right to +125.
    	case 8 : /* normally on */
    	case 9 : /* normally off */

		    
		    SelectObject(mobilpen);
		    
		    MoveToEx_ (rotation,  beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125,22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);

		    if(drive == 8)
			{
			    MoveToEx_ (rotation,    beginpos+125,22+yoffset, null);
			    LineTo_   (rotation,    beginpos+113,30+yoffset);
			    LineTo_   (rotation,    beginpos+125,38+yoffset);
			}
		    else
			{
			    MoveToEx_ (rotation,    beginpos+113,20+yoffset, null);
			    LineTo_   (rotation,    beginpos+125,30+yoffset);
			    LineTo_   (rotation,    beginpos+113,38+yoffset);
			}

		    // The line ends at an absolute x chosen by model; model 1 or 4 reaches 280. For a
		    // model not listed, no LineTo_ runs and only the current position moves.
		    MoveToEx_ (rotation,  beginpos+125,30+yoffset, null);

            switch(model)
		    {
			    case 2:LineTo_ (rotation,  160, 30+yoffset); break;
			    
			    case 0:
                case 3:LineTo_ (rotation,  180, 30+yoffset); break;
			    
			    case 1:
			    case 4:LineTo_ (rotation,  280, 30+yoffset); break;
			    
			    case 5:LineTo_ (rotation,  220, 30+yoffset); break;
			    
			    case 6:LineTo_ (rotation,  340, 30+yoffset); break;

			    case 8:LineTo_ (rotation,  340, 30+yoffset); break;

			    case 7:LineTo_ (rotation,  340, 30+yoffset); break;
		    }

		    MoveToEx_ (rotation,  beginpos+100,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+110,38+yoffset);
		    MoveToEx_ (rotation,  beginpos+112,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+112,38+yoffset);
		    return;

    	
    		case 3 : /* amp */
		    gdiobj ampopen;
		    Rect rect = new Rect();
		    SetRect (ref rect, (int)(beginpos+105),20+yoffset,(int)(beginpos+115),(10+yoffset));



            // dual_coil starts at 1, and any disqualifying valve code clears it. For models 5, 6
            // and 8, that is a code of 0 or 4 in any of the first two, three or four valves
            // respectively. The label is then 12 if the flag survives, 10 if not. Example: model 6
            // with valve3 = 4 prints 10.
            if ((model == 5) || (model == 6) || (model == 8))
            {
                int dual_coil = 1;
                switch (model)
                {
                case 5:
                    if (((valve1 == 0) || (valve1 == 4)))
                        dual_coil = 0;
                    if (((valve2 == 0) || (valve2 == 4)))
                        dual_coil = 0;
                    break;
                case 6:
                    if (((valve1 == 0) || (valve1 == 4)))
                        dual_coil = 0;
                    if (((valve2 == 0) || (valve2 == 4)))
                        dual_coil = 0;
                    if (((valve3 == 0) || (valve3 == 4)))
                        dual_coil = 0;
                    break
                ;
                case 8:
                    if (((valve1 == 0) || (valve1 == 4)))
                        dual_coil = 0;
                    if (((valve2 == 0) || (valve2 == 4)))
                        dual_coil = 0;
                    if (((valve3 == 0) || (valve3 == 4)))
                        dual_coil = 0;
                    if (((valve4 == 0) || (valve4 == 4)))
                        dual_coil = 0;
                    break
                ;
                }
                if (dual_coil != 0)
                {
                    DrawText_(rotation, "1" + "2", 2, ref rect, 261u);
                }
                else
                {
                    DrawText_(rotation, "1" + "0", 2, ref rect, 261u);
                }

            }
            else
            {
                // For the other models, the disqualifying codes depend on the model, and a
                // surviving flag prints 23 instead. Model 7 has no case here, so it prints 23.
                // Example: model 0 with valve1 = 1 and valve2 = 5 prints 23, while valve2 = 3
                // would print 10.
                int dual_coil = 1;
                switch (model)
                {
                    case 2:				/* 2/2 extended body */
                    if ((valve1 == 1) || (valve2 == 1))
                        dual_coil = 0;
                    break;
                    case 0:				/* 3/2 reduced body */
                    if ((valve1 == 2) || (valve1 == 3))
                        dual_coil = 0;
                    if ((valve2 == 2) || (valve2 == 3))
                        dual_coil = 0;
                    break;
                    case 1:				/* 3/2 extended body */
                    if ((valve1 == 2) || (valve1 == 3))
                        dual_coil = 0;
                    if ((valve2 == 2) || (valve2 == 3))
                        dual_coil = 0;
                    if ((valve3 == 2) || (valve3 == 3))
                        dual_coil = 0;
                    break;
                    case 3:				/* 3/3 reduced body */
                    if ((valve1 == 0) || (valve1 == 12) || (valve1 == 13) || (valve1 == 14))
                        dual_coil = 0;
                    if ((valve2 == 0) || (valve2 == 12) || (valve2 == 13) || (valve2 == 14))
                        dual_coil = 0;
                    break;
                    case 4:				/* 3/3 extended body */
                    if ((valve1 == 0) || (valve1 == 12) || (valve1 == 13) || (valve1 == 14))
                        dual_coil = 0;
                    if ((valve2 == 0) || (valve2 == 12) || (valve2 == 13) || (valve2 == 14))
                        dual_coil = 0;
                    if ((valve3 == 0) || (valve3 == 12) || (valve3 == 13) || (valve3 == 14))
                        dual_coil = 0;
                    break;
                }


                if (dual_coil != 0)
                {
                    DrawText_(rotation, "2" + "3", 2, ref rect, 261u);
                }
                else
                {
                    DrawText_(rotation, "1" + "0", 2, ref rect, 261u);
                }

            }

    	

		    // ampopen, built from mobilpen's value, draws only the long horizontal line. staticpen
		    // is selected before returning, so the caller is left with staticpen rather than
		    // ampopen.
		    ampopen  = new gdiobj (1, mobilpen.value, 2);

		    SelectObject(mobilpen);
		    MoveToEx_ (rotation,    beginpos+122,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+110,30+yoffset);
		    LineTo_   (rotation,    beginpos+122,38+yoffset);
		    LineTo_   (rotation,    beginpos+122,22+yoffset);

		    MoveToEx_ (rotation,  beginpos+100,30+yoffset, null);
		    LineTo_   (rotation,    beginpos+110,30+yoffset);
		    SetBkMode(0);

		    SelectObject(ampopen);
		    MoveToEx_ (rotation, beginpos+122,30+yoffset, null);
		    // Uses the same end-x table as codes 8 and 9, except model 8, which stops at 400 here.
		    switch(model)
		    {
			    case 2:LineTo_ (rotation,  160,30+yoffset); break;
			    
			    case 0:
				case 3:LineTo_ (rotation,  180,30+yoffset); break;
			    
				case 1:
			    case 4:LineTo_ (rotation,  280,30+yoffset); break;
			    
				case 5:LineTo_ (rotation,  220,30+yoffset); break;
			    
				case 6:LineTo_ (rotation,  340,30+yoffset); break;

			    case 8:LineTo_ (rotation,  400,30+yoffset); break;

			    case 7:LineTo_ (rotation,  340,30+yoffset); break;
		    }

		    SelectObject(staticpen);
		    return;
            
            // Code 7 draws the same box as code 8, an outlined right-pointing triangle closed by a
            // vertical at +113, and a line whose model 8 end reaches 460.
            case 7 : /* amp suppression */
		    SelectObject(mobilpen);

		    
		    MoveToEx_ (rotation,  beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125, 22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+113,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125,30+yoffset);
		    LineTo_   (rotation,    beginpos+113,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+113,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+113,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+125,30+yoffset, null);
		    switch(model)
		    {
			    
			    case 2:LineTo_ (rotation,  160, 30+yoffset); break;
			    
			    
			    case 0:
				case 3:LineTo_ (rotation,  180, 30+yoffset); break;
			    
			    
				case 1:
			    case 4:LineTo_ (rotation, 280, 30+yoffset); break;
			    
			    
				case 5:LineTo_ (rotation,  220, 30+yoffset); break;
			    
			    
				case 6:LineTo_ (rotation,  340, 30+yoffset); break;

			    
			    case 8:LineTo_ (rotation,  460, 30+yoffset); break;

			    case 7:LineTo_ (rotation,  340, 30+yoffset); break;
		    }
		    return;

    	// Code 6 fills the left-pointing triangle with BLACK_BRUSH. It restores NULL_BRUSH before
    	// the long line, whose end-x table matches code 7.
    	case 6 : /* boost pressure */
		    pf = new decimal[3,2];
		    SelectObject(mobilpen);
		    MoveToEx_ (rotation,    beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125,22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);

			SelectObject(GetStockObject(BLACK_BRUSH));

            pf[0,0] = beginpos + 125   ; pf[0,1] = 22 + yoffset;
            pf[1,0] = beginpos + 113   ; pf[1,1] = 30 + yoffset;
            pf[2,0] = beginpos + 125   ; pf[2,1] = 38 + yoffset;
            
			Polygon_(rotation, pf, 3);

            SelectObject(GetStockObject(NULL_BRUSH));

		    MoveToEx_ (rotation,  beginpos+125,30+yoffset, null);
		    switch(model)
		    {
			    
			    case 2:LineTo_ (rotation,  160, 30+yoffset); break;
			    
			    
			    case 0:
				case 3:LineTo_ (rotation,  180, 30+yoffset); break;
			    
			    
				case 1:
			    case 4:LineTo_ (rotation,  280, 30+yoffset); break;
			    
			    
				case 5:LineTo_ (rotation,  220, 30+yoffset); break;
			    
			    
				case 6:LineTo_ (rotation,  340, 30+yoffset); break;

			    
			    case 8:LineTo_ (rotation,  460, 30+yoffset); break;

			    case 7:LineTo_ (rotation,  340, 30+yoffset); break;
		    }
		    return;

    	
    		// Code 13 fills its left-pointing triangle, with the apex at beginpos+100, and
    		// restores NULL_BRUSH. Code 11 below draws the same shapes with the triangle only
    		// outlined.
    		case 13 : /* progressive */
		    SelectObject(mobilpen);

		    
		    MoveToEx_ (rotation,  beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125, 22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);

		    pf = new decimal[3,2];

			SelectObject(GetStockObject(BLACK_BRUSH));

            pf[0,0] = beginpos + 112   ; pf[0,1] = 22 + yoffset;
            pf[1,0] = beginpos + 100   ; pf[1,1] = 30 + yoffset;
            pf[2,0] = beginpos + 112   ; pf[2,1] = 38 + yoffset;
            
            Polygon_(rotation, pf, 3);

            SelectObject(GetStockObject(NULL_BRUSH));

		    MoveToEx_ (rotation,  beginpos+113, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+113,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+125, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+114,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+124,38+yoffset);
		    return;

    		case 11 : /* boost progressive */
		    SelectObject(mobilpen);

		    
		    MoveToEx_ (rotation,  beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125, 22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+112,22+yoffset, null);
		    LineTo_   (rotation,      beginpos+100,30+yoffset);
		    LineTo_   (rotation,      beginpos+112,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+113, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+113,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+125, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);

		    MoveToEx_ (rotation,  beginpos+114,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+124,38+yoffset);
		    return;

    		// Codes 4 and 12 draw a box with a diagonal. Only code 12 adds two lines from the
    		// absolute x 170 + offset_half_valve, at y 10 and 50, to the box's top and bottom.
    		// Example: model 4 starts them at 280; an unknown model falls to the default and
    		// starts at 170.
    		case 4 : /* return pipe */
    		case 12  : /* pressure operated */
		    SelectObject(mobilpen);

		    MoveToEx_ (rotation,  beginpos+100, 22+yoffset, null);
		    LineTo_   (rotation,    beginpos+125, 22+yoffset);
		    LineTo_   (rotation,    beginpos+125,38+yoffset);
		    LineTo_   (rotation,    beginpos+100,38+yoffset);


		    MoveToEx_ (rotation,  beginpos+110,22+yoffset, null);
		    LineTo_   (rotation,    beginpos+120,38+yoffset);
		    if(drive == 12)
			{
			    switch(model)
			    {
				    
				    case 2:
					offset_half_valve  = -20; break;
				    
				    case 0:
					case 3:
					offset_half_valve  = 10; break;

				    
				    case 1:
				    case 4:
					offset_half_valve  = 110; break;

				    case 5:
					offset_half_valve  = 40; break;

				    case 6:
					offset_half_valve  = 160; break;

				    case 8:
					offset_half_valve  = 220; break;

				    case 7:
					offset_half_valve  = 160; break;

			    default :
					offset_half_valve = 0; break;
			    }

			    MoveToEx_ (rotation,  170+offset_half_valve,10+yoffset, null);

			    LineTo_   (rotation,    beginpos+110,10+yoffset);
			    LineTo_   (rotation,    beginpos+110,22+yoffset);

			    MoveToEx_ (rotation,  170+offset_half_valve,50+yoffset, null);


			    LineTo_   (rotation,    beginpos+120,50+yoffset);
			    LineTo_   (rotation,    beginpos+120,38+yoffset);
			}
		    return;


            // Unknown drive codes draw nothing beyond the optional label.
            default:
            return; 
            }
        }
    }
