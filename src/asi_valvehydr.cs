/*
 * Draws small line symbols, one per variant number, and lets the model number be set through the
 * asiobj overrides. Each visudrawvalveNcon___ method places its connection points on a grid offset
 * horizontally by beginpos, mostly between y 10 and y 50. It picks a layout from its valve
 * argument and chooses a pen for each group of lines from a state value. It then issues MoveToEx_,
 * LineTo_ and Ellipse_ calls that all carry the same rotation. The drawers change the selected
 * pen, and in two places the brush, and none restore them, so whatever draws next must select its
 * own. setconf___ only updates D.model___ and the redraw flags.
 */
using System;
using UnityEngine;
using static lorvenor.asi;
partial class asi_valvehydr: lorvenor.asi.asiobj
{
    uint lastetat;
    float _lastpetat;
    uint _lastetat;
    int gcount___;
    int sens___;
    IntPtr acodata;
    uint ngroup;
    /// <summary>
    /// Exposes D, the object whose model___ and pleaseredraw___ fields setconf___ updates.
    /// </summary>
    public override object getD()
    {
        return D;
    }
    /// <summary>
    /// Reports model 0 and nmodel -1 whatever D.model___ holds, and returns a new default
    /// properties instance on each call, so nothing read here reflects an earlier setconf___.
    /// </summary>
    public override object getconf___(out uint model,out int nmodel)
    {
        properties pr=new properties();
        model = 0;
        nmodel =-1;
        return pr;     
    }
    /// <summary>
    /// Returns a bit mask of what changed: 2 when the model was switched, otherwise 0.
    /// UInt32.MaxValue means leave the model alone, and passing the current model is also a no-op;
    /// P is not read. Example: with D.model___ = 3 and model = 5, the redraw flags gain bits 1, 2,
    /// 4 and 8, D.model___ becomes 5 and the result is 2.
    /// </summary>
    public override int setconf___(uint model,object P)
    {
        int qui = 0;
        if(model!=UInt32.MaxValue && D.model___!=model)
        {
            // OR-ing 15 sets the four low redraw bits while keeping any bits that were already
            // set.
            D.pleaseredraw___ |= 15;
            D.model___ = model;
            qui|=2;
        }
        return qui;       
    }

    /// <summary>
    /// Draws the two-connection symbol around x = beginpos+20. Valve 0, 2, 3 and 5 give a plain
    /// vertical; 1, 4 and any value not listed draw nothing; 6 and 7 add a fork and a circle whose
    /// height follows etat. visuetat1 colours the stem and fork, visuetat2 the circle and what
    /// hangs from it, and visuetat3 has no effect.
    /// </summary>
    void visudrawvalve2con___(uint beginpos,int rotation,int valve,gdiobj unknowpen,gdiobj truepen,gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int etat)
    {
        // Pen rule used in every drawer: -1 selects unknowpen, 1 selects truepen, and any other
        // value, such as 0 or 2, selects falsepen.
        switch(valve)
        {
            case 0:
            case 2:
            case 3:        
            case 5:        
            // une entree       
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            // Stem from the bottom connection at y 50 up to the top one at y 10.
            MoveToEx_(rotation, ((decimal)(beginpos + 20)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 20)), ((decimal)10));
            break;

            // These variants select no pen and draw nothing.
            case 1:
            case 4:
            break;

            case 6:
            case 7:
            // une entree deux sortie

            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            // Stem from the bottom point up to y 40, then a fork: one arm to (beginpos+10, 32)
            // and, after moving back to the junction, one to (beginpos+30, 32).
            MoveToEx_(rotation, ((decimal)(beginpos + 20)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 20)), ((decimal)40));
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)32));
            MoveToEx_(rotation, ((decimal)(beginpos + 20)), ((decimal)40), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)32));

            // carreaux
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            // The null brush leaves the circle hollow. Without it, a black brush left by the
            // six-connection drawer would fill the circle if that was the last brush chosen.
            SelectObject(GetStockObject(NULL_BRUSH));
            // With etat 0 the circle is centred at (beginpos+20, 35), so its lower edge touches
            // the stem top at y 40. Any other etat lifts the circle and its rod by 5 to centre y
            // 30, which leaves a gap above the junction.
            if ( etat == 0 )
            {
                MoveToEx_(rotation, ((decimal)(beginpos + 20)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 20)), ((decimal)30));
                // Ellipse_ takes bounding-box corners; x 15..25 and y 40..30 give a circle 10
                // units across.
                Ellipse_(rotation, ((decimal)(beginpos + 15)), ((decimal)40), ((decimal)(beginpos + 25)), ((decimal)30));                
                // Valve 7 adds a zigzag from y 30 to y 10: a flat stroke at y 30, then four 5-unit
                // diagonals alternating between beginpos+15 and beginpos+25.
                if ( valve == 7 )
                {
                    MoveToEx_(rotation, ((decimal)(beginpos + 15)), ((decimal)30), null);
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)30));
                    LineTo_(rotation, ((decimal)(beginpos + 15)), ((decimal)25));
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)20));
                    LineTo_(rotation, ((decimal)(beginpos + 15)), ((decimal)15));
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)10));
                }
            }
            else
            {
                MoveToEx_(rotation, ((decimal)(beginpos + 20)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 20)), ((decimal)25));
                Ellipse_(rotation, ((decimal)(beginpos + 15)), ((decimal)35), ((decimal)(beginpos + 25)), ((decimal)25));
                // Compressed zigzag for the lifted state: it runs from y 25 to y 10 in five 3-unit
                // steps (25, 22, 19, 16, 13, 10), so its top end stays at y 10 as in the etat 0
                // drawing.
                if ( valve == 7 )
                {
                    MoveToEx_(rotation, ((decimal)(beginpos + 15)), ((decimal)25), null);
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)22));
                    LineTo_(rotation, ((decimal)(beginpos + 15)), ((decimal)19));
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)16));
                    LineTo_(rotation, ((decimal)(beginpos + 15)), ((decimal)13));
                    LineTo_(rotation, ((decimal)(beginpos + 25)), ((decimal)10));
                }            
            }
        break;
        }
    }
    /// <summary>
    /// Draws the three-connection symbol with points at (beginpos+10, 10), (beginpos+10, 50) and
    /// (beginpos+40, 50). The first switch picks the pen and the second draws the lines for the
    /// same valve value, so the two must stay in step. A value drawn in the second switch but given
    /// no pen in the first would use whatever pen is already selected. Values outside 0 to 8 draw
    /// nothing, and visuetat3 has no effect.
    /// </summary>
    void visudrawvalve3con___(uint beginpos,int rotation,int valve,gdiobj unknowpen,gdiobj truepen,gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3)
    {
        switch(valve)
        {
            // visuetat1 colours every variant except 2 and 3.
            case 0 : //1*3
            // entree verticale
            case 1 : //2*3
            case 4 : //1*3 seuil
            case 5 : //1*3 trois voies
            case 6 : //1*3 trois voies
            case 7 : // 2*3
            case 8 : // 2*3
                if ( visuetat1 == -1 )
                    SelectObject(unknowpen);
                else
                    SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            break;
            // Variant 3 is coloured by visuetat2 instead; variant 2 gets no pen and also draws
            // nothing.
            case 3 : //2*3 en l'air
                if ( visuetat2 == -1 )
                    SelectObject(unknowpen);
                else
                    SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            break;
        }
        switch(valve)
        {
            case 0 : //1*3 trois voies
            case 5 : //1*3 trois voies
            case 6 : //1*3 trois voies
            // Straight vertical joining the top and bottom left points.
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)10));
            break;
            case 1 : //2*3
            case 7 : // 2*3
            case 8 : // 2*3
            // Diagonal from the top left point down to the bottom right one at beginpos+40.
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
            break;
            case 2 : // 1*3 en l'air
            break;
            case 3 : //2*3 en l'air
            // Bridge between the two bottom points: up to y 40, across to beginpos+40 and back
            // down to y 50.
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)40));
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)40));
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
            break;
            case 4 : //1*3 seuil
            // A full-height vertical that continues to y 0, above the usual top at y 10, plus the
            // same y 40 bridge as variant 3.
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)0));
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)40), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)40));
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
            break;
        }
    }
    /// <summary>
    /// Draws the four-connection symbol, with points at beginpos+10 and beginpos+40 on both y 10
    /// and y 50. Variants 1 to 4 draw a straight line with a side branch meeting it at y 35 or y
    /// 25. Variants 5, 6, 9 and 16 draw parallel verticals, and 7, 8, 10, 11, 17 and 18 draw
    /// diagonals. Variants 12 to 14 bridge the top or bottom pair, 15 draws an H, and 0 or any
    /// unlisted value draws nothing. visuetat4 has no effect.
    /// </summary>
    void visudrawvalve4con___(uint beginpos,int rotation,int valve,gdiobj unknowpen,gdiobj truepen,gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4)
    {
        switch(valve)
        {
            // The branch from (beginpos+10, 50) meets the right vertical at y 35 and shares its
            // visuetat2 pen, so both show one state.
            case 1 : //2*4 anti retour H-V
            // verticale
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
            // horizontale
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)35));
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)35));
            break;
            // Mirror of variant 1: the vertical is on the left and the branch from the bottom
            // right point joins it at y 35, all in the visuetat1 pen.
            case 2 : //2*4 anti retour V-H
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)35));
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)35));
            break;
            // Variant 1 flipped top to bottom: the branch leaves the top left point and meets the
            // right vertical at y 25, and here the pen follows visuetat1.
            case 3 : //2*4 anti retour H-V
            // verticale
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)10));
            // horizontale
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)25));
            break;
            // Left vertical with a branch from the top right point meeting it at y 25.
            case 4 : //2*4 anti retour V-H
            // horizontale
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)10));
            // verticale
            MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)25));
            break;
            case 7 : //2*4 
            case 8 : //2*4 
            case 10 :
            case 11 :
            case 17 :
            case 18 :
            // Shared case group in which the inner tests decide which diagonals each value draws.
            // 8, 17 and 18 draw both as an X, 11 only the one from top right to bottom left, and 7
            // and 10 only the one from top left to bottom right.
            if ( (valve == 8) || (valve == 11) || (valve == 17) || (valve == 18) )
            {
                if ( visuetat2 == -1 )
                    SelectObject(unknowpen);
                else
                    SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
                MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            }

            // Drawn second, so where the two diagonals cross, the visuetat1 pen covers the
            // visuetat2 one.
            if ( (valve == 7) || (valve == 8) || (valve == 10) || (valve == 17) || (valve == 18) )
            {
                if ( visuetat1 == -1 )
                    SelectObject(unknowpen);
                else
                    SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
                MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
            }
            break;
                case 5 : //2*4 
                case 6 : //2*4 
                case 9 : // non utilise
                case 16:
                // 5 and 16 draw both verticals, 9 only the left one in visuetat1, and 6 only the
                // right one in visuetat2.
                if ( (valve == 5) || (valve == 9) || (valve == 16) )
                {
                    if ( visuetat1 == -1 )
                        SelectObject(unknowpen);
                    else
                        SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
                    MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
                    LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)10));

                }
                if ( (valve == 5) || (valve == 6) || (valve == 16) )
                {
                    if ( visuetat2 == -1 )
                        SelectObject(unknowpen);
                    else
                        SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
                    MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)50), null);
                    LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)10));
                }
                break;

                case 12 : // non utilise
                case 13 :
                case 14 :
                // 12 draws only the bottom bridge at y 35 in the visuetat3 pen, 13 only the top
                // bridge at y 25 in the visuetat1 pen, and 14 draws both.
                if ( (valve == 12) || (valve == 14) )
                {
                    if ( visuetat3 == -1 )
                        SelectObject(unknowpen);
                    else
                        SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
                    MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
                    LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)35));
                    LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)35));
                    LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
                }
                if ( (valve == 13) || (valve == 14) )
                {
                    if ( visuetat1 == -1 )
                        SelectObject(unknowpen);
                    else
                        SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
                    MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
                    LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)25));
                    LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)25));
                    LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)10));
                }
                break;

                // H shape of both verticals and a crossbar at y 30, all in the visuetat1 pen, so
                // visuetat2 and visuetat3 play no part here.
                case 15 : // 'H'
                if ( visuetat1 == -1 )
                    SelectObject(unknowpen);
                else
                    SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
                MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
                MoveToEx_(rotation, ((decimal)(beginpos + 40)), ((decimal)10), null);
                LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)50));
                MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)30), null);
                LineTo_(rotation, ((decimal)(beginpos + 40)), ((decimal)30));
                break;
        }
    }
    /// <summary>
    /// Draws the six-connection symbol: three columns at beginpos+10, +30 and +50, each with a top
    /// point at y 10 and a bottom point at y 50. In the straight variants 1, 2, 3 and 6, visuetat1,
    /// visuetat2 and visuetat3 colour the left, middle and right columns. The crossing and path
    /// variants choose a pen for each line. Variant 0 and any unlisted value draw nothing, and
    /// visuetat4 has no effect.
    /// </summary>
    void visudrawvalve6con___(uint beginpos,int rotation,int valve,gdiobj unknowpen,gdiobj truepen,gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4)
    {
        switch(valve)
        {
            case 1 : //3*6 tripartite l1-h-l3
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            if ( visuetat3 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            break;
            // Same as variant 1 without the middle line.
            case 2 : //3*6 tripartite l2-h-l3
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            if ( visuetat3 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            break;
            // Only the middle column, in the visuetat2 pen.
            case 3 : //3*6 tripartite h-l2-h
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            break;
            // Two diagonals crossing at (beginpos+30, 30); the visuetat3 one is drawn last and so
            // covers the crossing point.
            case 4 : //3*6 tripartite h-l2-h
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            if ( visuetat3 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)10));
            break;
            // Path from the top left point down to y 30, across to the right column and down to
            // its bottom point. Then comes the middle vertical in the visuetat2 pen, which crosses
            // the path at (beginpos+30, 30).
            case 5 : //3*6 verrou l1-h-l2
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)30));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)30));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            break;
            // Middle and right columns only, in visuetat2 and visuetat3.
            case 6 : //3*6 verrou h-l2-l3
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            if ( visuetat3 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            break;
            

            // The same path as variant 5 plus a stub from the top right point down to the junction
            // at (beginpos+50, 30), where a filled dot marks the join.
            case 7 : //3*6 retardateur
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos +10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)30));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)30));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)30));
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            // Selects a black brush for the dot, 6 units across and centred at (beginpos+50, 30)
            // (box x 47..53, y 27..33); nothing here restores the previous brush.
            SelectObject(GetStockObject(BLACK_BRUSH));
            Ellipse_(rotation, ((decimal)(beginpos + 47)), ((decimal)27), ((decimal)(beginpos + 53)), ((decimal)33));
            break;
            
            case 0 : // sans retardateur
            break;
        }
    }
    /// <summary>
    /// Draws the five-connection symbol, with top points at beginpos+10 and beginpos+50 on y 10 and
    /// bottom points at beginpos+10, +30 and +50 on y 50. Some values share one drawing (1 and 7; 2
    /// and 8; 3, 9 and 10), so those look alike. visuetat1 and visuetat2 colour most lines, and
    /// visuetat3 only the bottom bridge of variant 4. visuetat4 has no effect, and 0 or any
    /// unlisted value draws nothing.
    /// </summary>
    void visudrawvalve5con___(uint beginpos,int rotation,int valve,gdiobj unknowpen,gdiobj truepen,gdiobj falsepen,int visuetat1,int visuetat2,int visuetat3,int visuetat4)
    {
        switch(valve)
        {
            case 1 : //3*5 tripartite l1-h-l3
            case 7 : //3*5 antiretour l1-h-l3
            // Right vertical in visuetat2, then a diagonal from the bottom middle point to the top
            // left one in visuetat1.
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)10));
            break;
            case 2 : //3*5 tripartite 13-h-l1
            case 8 : //3*5 antiretour 13-h-l1
            // Mirror of variants 1 and 7: left vertical in visuetat1, then a diagonal from the
            // bottom middle point to the top right one in visuetat2.
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)10));
            break;
            case 3 : //3*5 tripartite l1-h-l2
            case 9 : //3*5 antiretour l1-h-l2
            case 10 : //3*5 bloque h-l2
            // Two outer verticals, leaving the bottom middle point unconnected.
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            if ( visuetat2 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat2 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));            
            break;
            case 4 : //3*5 antiretour 13-l3-l1
            // Top bridge at y 25 in visuetat1. A bottom bridge at y 35 with a stub from the bottom
            // middle point joins all three bottom points in visuetat3.
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)10));
            if ( visuetat3 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat3 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)35));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)35));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)50), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)35));
            break;
            case 5 : //3*5 verrou h-l2-h
            // Like the four-connection H, with a stub from the crossbar centre down to the bottom
            // middle point; every line takes the visuetat1 pen.
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)50));
            MoveToEx_(rotation, ((decimal)(beginpos + 50)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)50));
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)30), null);
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)30));
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)30), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            break;
            case 0 :
            break;
            // Top bridge at y 25 with a stem from its middle down to the bottom middle point, all
            // in visuetat1; the outer bottom points stay unconnected.
            case 6 : //3*5 antiretour 13-h-l2
            if ( visuetat1 == -1 )
                SelectObject(unknowpen);
            else
                SelectObject(( visuetat1 == 1 ) ? truepen : falsepen);
            MoveToEx_(rotation, ((decimal)(beginpos + 10)), ((decimal)10), null);
            LineTo_(rotation, ((decimal)(beginpos + 10)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)25));
            LineTo_(rotation, ((decimal)(beginpos + 50)), ((decimal)10));
            MoveToEx_(rotation, ((decimal)(beginpos + 30)), ((decimal)25), null);
            LineTo_(rotation, ((decimal)(beginpos + 30)), ((decimal)50));
            break;
        }
    }
}
