partial class asi_valvehydr : lorvenor.asi.asiobj
{

    /// <summary>
    /// Draws the component's symbol from D fields only. It draws the first drive (or the
    /// drive1/driveb1 pair), then the second drive (or the drive2/driveb2 pair) at a
    /// model-dependent shift from a base position, then one valve symbol chosen by D.etat___ and
    /// slid along from that base. Every call passes rotation and the three pens through unchanged.
    /// </summary>
    public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
    {
        // Masking with 253 clears the bit worth 2 of the redraw request and keeps the bits worth 1
        // and 4 through 128; run___ raises the bits worth 1, 2, 4 and 8 with |= 15 whenever etat
        // or petat changes.
        D.pleaseredraw___ &= 253;
        // p is the base position given as beginpos to every drawing call below; it is shifted for
        // the second drive and shifted back before the valve is drawn.
        uint p = computepos();
        // When driveb1___ is 0, a single drive1 is drawn at offset 0. Otherwise drive1 and driveb1
        // are drawn side by side at -10 and 10, each with its own elecmec, pneu and visuelec
        // values.
        if(D.driveb1___ == 0)
            visudrawdrive1(D.proportionnal___, rotation, p, (int)D.drive1___, 0, truepen, falsepen, unknowpen, D.drive1elecmecvalue___, D.drive1pneuvalue___, D.etat___, D.visuelec21___, D.visuelec31___);
        else
        {
            visudrawdrive1(D.proportionnal___, rotation, p, (int)D.drive1___, -10, truepen, falsepen, unknowpen, D.drive1elecmecvalue___, D.drive1pneuvalue___, D.etat___, D.visuelec21___, D.visuelec31___);
            visudrawdrive1(D.proportionnal___, rotation, p, (int)D.driveb1___, 10, truepen, falsepen, unknowpen, D.driveb1elecmecvalue___, D.driveb1pneuvalue___, D.etat___, D.visuelecb21___, D.visuelecb31___);
        }
        // Moves p to where the second drive sits for this model: model 2 goes back 20, models 1
        // and 4 go on 50, model 5 goes on 20, models 6 and 7 go on 80, and model 8 goes on 140.
        // Models 0, 3 and any other value keep p. For model 8 with p = 100, the second drive is
        // drawn at 240.
        switch(D.model___)
        {
            case 2:
                p -= 20;
                break;
            case 1:
            case 4:
                p += 50;
                break;
            case 5:
                p += 20;
                break;
            case 6:
                p += 80;
                break;
            case 8:
                p += 140;
                break;
            case 7:
                p += 80;
                break;
        }
        // Same split as side 1: one drive2 at offset 0, or drive2 and driveb2 at -10 and 10 when
        // driveb2___ is non-zero. Unlike drive 1, the model number is passed as well.
        if(D.driveb2___ == 0)
            visudrawdrive2(D.proportionnal___, (int)D.model___, rotation, p, (int)D.drive2___, 0, truepen, falsepen, unknowpen, D.drive2elecmecvalue___, D.drive2pneuvalue___, D.etat___, D.visuelec22___, D.visuelec32___);
        else
        {
            visudrawdrive2(D.proportionnal___, (int)D.model___, rotation, p, (int)D.drive2___, -10, truepen, falsepen, unknowpen, D.drive2elecmecvalue___, D.drive2pneuvalue___, D.etat___, D.visuelec22___, D.visuelec32___);
            visudrawdrive2(D.proportionnal___, (int)D.model___, rotation, p, (int)D.driveb2___, 10, truepen, falsepen, unknowpen, D.driveb2elecmecvalue___, D.driveb2pneuvalue___, D.etat___, D.visuelecb22___, D.visuelecb32___);
        }
        // Undoes the shift above with the same amounts and opposite signs, so the valve calls
        // start again from the computepos() value (240 back to 100 in the model 8 example). A
        // model added to one switch needs the matching entry in the other.
        switch(D.model___)
        {
            case 2:
                p += 20;
                break;
            case 1:
            case 4:
                p -= 50;
                break;
            case 5:
                p -= 20;
                break;
            case 6:
                p -= 80;
                break;
            case 8:
                p -= 140;
                break;
            case 7:
                p -= 80;
                break;
        }
        // Each model block draws exactly one valve symbol, picked by D.etat___, at p or at p plus
        // a model-specific offset. The blocks are separate ifs, but model___ holds one value, so
        // at most one runs; a model outside 0 to 8 draws no valve. Here any non-zero etat shows
        // valve1 at p with internaletat1___, and etat 0 shows valve2 forty further on with
        // internaletat2___.
        if(D.model___ == 2)
        {
            if(D.etat___ != 0)
                visudrawvalve2con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, D.internaletat1___);
            else
                visudrawvalve2con___(p + 40, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, D.internaletat2___);
        }
        // Same two-state pattern with visudrawvalve3con___ and a step of 50.
        if(D.model___ == 0)
        {
            if(D.etat___ != 0)
                visudrawvalve3con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___);
            else
                visudrawvalve3con___(p + 50, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___);
        }
        // Three states: etat 1 shows valve1 at p, etat 0 shows valve2 at p + 100, and any other
        // value, such as the 2 set by run___, shows valve3 midway at p + 50.
        if(D.model___ == 1)
        {
            if(D.etat___ == 1)
                visudrawvalve3con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___);
            else if(D.etat___ == 0)
                visudrawvalve3con___(p + 100, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___);
            else
                visudrawvalve3con___(p + 50, rotation, (int)D.valve3___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___);
        }
        // Two-state pattern with a step of 50, using visudrawvalve4con___ and the fourth visuetat
        // value.
        if(D.model___ == 3)
        {
            if(D.etat___ != 0)
                visudrawvalve4con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve4con___(p + 50, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
        // Same three-state layout as model 1 (0, 50 and 100), drawn with visudrawvalve4con___.
        if(D.model___ == 4)
        {
            if(D.etat___ == 1)
                visudrawvalve4con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else if(D.etat___ == 0)
                visudrawvalve4con___(p + 100, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve4con___(p + 50, rotation, (int)D.valve3___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
        // Two-state pattern with visudrawvalve5con___ and a step of 60.
        if(D.model___ == 5)
        {
            if(D.etat___ != 0)
                visudrawvalve5con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve5con___(p + 60, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
        // Three states spaced by 60: etat 1 at p, other values at p + 60 with valve3, and etat 0
        // at p + 120 with valve2.
        if(D.model___ == 6)
        {
            if(D.etat___ == 1)
                visudrawvalve5con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else if(D.etat___ == 0)
                visudrawvalve5con___(p + 120, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve5con___(p + 60, rotation, (int)D.valve3___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
        // Four states, each with its own valve field: etat 1 gives valve1 at p, 3 gives valve3 at
        // p + 60, 0 gives valve4 at p + 180, and anything else, 2 included, gives valve2 at p +
        // 120. The offsets do not follow the etat numbers, so 3 is drawn nearer to p than 2.
        if(D.model___ == 8)
        {
            if(D.etat___ == 1)
                visudrawvalve5con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else if(D.etat___ == 0)
                visudrawvalve5con___(p + 180, rotation, (int)D.valve4___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else if(D.etat___ == 3)
                visudrawvalve5con___(p + 60, rotation, (int)D.valve3___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve5con___(p + 120, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
        // Same three-state spacing as model 6, drawn with visudrawvalve6con___.
        if(D.model___ == 7)
        {
            if(D.etat___ == 1)
                visudrawvalve6con___(p, rotation, (int)D.valve1___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else if(D.etat___ == 0)
                visudrawvalve6con___(p + 120, rotation, (int)D.valve2___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
            else
                visudrawvalve6con___(p + 60, rotation, (int)D.valve3___, unknowpen, truepen, falsepen, (int)D.visuetat1___, (int)D.visuetat2___, (int)D.visuetat3___, (int)D.visuetat4___);
        }
    }

    /// <summary>
    /// Steps the low two bits of r through 0, 1, 2, 3 and back to 0, keeping bits 2 to 14 through
    /// the mask 32764; bits from 15 up are dropped. For r = 7, s is 4 and the low bits 3 wrap to 0,
    /// giving 4; for r = 5 the result is 6.
    /// </summary>
    int rotate90(int r)
    {
        int s = r & 32764;
        r &= 3;
        r++;
        if(r == 4)
            r = 0;
        return r | s;
    }

    /// <summary>
    /// Draws one valve symbol between y = 10 and y = 50 around x = beginpos + 20, passing rotation
    /// to every drawing wrapper. valve picks the shape, and etat matters only for valves 6 and 7.
    /// Valve 4 and any value not listed draw nothing. tBCpts holds the three (x, y) vertices of one
    /// triangle and is refilled before each Polygon_ call.
    /// </summary>
    void drawvalve2con___(uint beginpos, int rotation, int valve, int etat)
    {
        decimal[,] tBCpts = new decimal[3, 2];
        switch(valve)
        {
            case 0:
            case 2:
            case 3:
                MoveToEx_(rotation, beginpos + 20, 50, null);
                LineTo_(rotation, beginpos + 20, 10);
                // The stock black brush is selected before the triangles; in GDI the selected
                // brush is what closed shapes are filled with.
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Valve 0 adds the arrowhead at the y = 10 end, valve 2 the one at the y = 50 end,
                // and valve 3 both.
                if((valve == 0) || (valve == 3))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 15);
                    tBCpts[0, 1] = (decimal)20;
                    tBCpts[1, 0] = (decimal)(beginpos + 20);
                    tBCpts[1, 1] = (decimal)10;
                    tBCpts[2, 0] = (decimal)(beginpos + 25);
                    tBCpts[2, 1] = (decimal)20;
                    Polygon_(rotation, tBCpts, 3);
                }
                if((valve == 2) || (valve == 3))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 15);
                    tBCpts[0, 1] = (decimal)40;
                    tBCpts[1, 0] = (decimal)(beginpos + 20);
                    tBCpts[1, 1] = (decimal)50;
                    tBCpts[2, 0] = (decimal)(beginpos + 25);
                    tBCpts[2, 1] = (decimal)40;
                    Polygon_(rotation, tBCpts, 3);
                }
                break;
            // Two short bars with stubs, one at y = 40 reaching to 50 and one at y = 20 reaching
            // to 10, with no line joining them.
            case 1:
                MoveToEx_(rotation, beginpos + 15, 40, null);
                LineTo_(rotation, beginpos + 25, 40);
                MoveToEx_(rotation, beginpos + 20, 40, null);
                LineTo_(rotation, beginpos + 20, 50);
                MoveToEx_(rotation, beginpos + 15, 20, null);
                LineTo_(rotation, beginpos + 25, 20);
                MoveToEx_(rotation, beginpos + 20, 20, null);
                LineTo_(rotation, beginpos + 20, 10);
                break;
            // The valve 0 shape, followed by two arcs and a slanted arrow drawn across them.
            case 5:
                MoveToEx_(rotation, beginpos + 20, 50, null);
                LineTo_(rotation, beginpos + 20, 10);
                SelectObject(GetStockObject(BLACK_BRUSH));
                tBCpts[0, 0] = (decimal)(beginpos + 15);
                tBCpts[0, 1] = (decimal)20;
                tBCpts[1, 0] = (decimal)(beginpos + 20);
                tBCpts[1, 1] = (decimal)10;
                tBCpts[2, 0] = (decimal)(beginpos + 25);
                tBCpts[2, 1] = (decimal)20;
                Polygon_(rotation, tBCpts, 3);
                // l sets the far x of both arcs' bounding boxes: 30 + n to l - 30 + n, that is, 20
                // wide.
                int l = 80;
                // The arcs are drawn with the rotation stepped once by rotate90, and their points
                // take -beginpos in the second coordinate instead of beginpos in the first.
                int rotation1 = rotate90(rotation);
                // The first arc is drawn with direction 0 and the second with direction 1, so the
                // direction must be set before each Arc_ call.
                SetArcDirection_(rotation, 0);
                int m = -40;
                int n = -5;
                // m and n move the arcs when getscalex or getscaley reports a negative scale. A
                // negative x scale moves m from -40 to 0. Exactly one negative scale (the XOR)
                // moves n from -5 to -75, while two negative scales leave n at -5.
                if(lorvenor.asi.getscalex(rotation) < 0)
                    m += 40;
                if((lorvenor.asi.getscaley(rotation) < 0) ^ (lorvenor.asi.getscalex(rotation) < 0))
                    n -= 70;
                Arc_(rotation1, 30 + n, -beginpos + m, l - 30 + n,
                    -beginpos + 18 + m, 10 + n, -beginpos + 10 + m,
                    l - 10 + n, -beginpos + 10 + m);
                SetArcDirection_(rotation, 1);
                Arc_(rotation1, 30 + n, -beginpos + 24 + m, l - 30 + n,
                    -beginpos + 40 + m, l - 10 + n, -beginpos + 30 + m,
                    10 + n, -beginpos + 30 + m);
                // arrow
                MoveToEx_(rotation, beginpos + 10, 40, null);
                // The shaft runs from (beginpos + 10, 40) to the head at (beginpos + 30, 30); the
                // two barbs end at (beginpos + 25, 30) and (beginpos + 26, 35).
                LineTo_(rotation, beginpos + 30, 30);
                LineTo_(rotation, beginpos + 25, 30);
                MoveToEx_(rotation, beginpos + 30, 30, null);
                LineTo_(rotation, beginpos + 26, 35);
                break;
            // A V of two slanted lines on a stem from y = 50 to 40, then a ball on a line from y =
            // 10; valve 7 adds a zigzag between the ball and y = 10.
            case 6:
            case 7:
                MoveToEx_(rotation, beginpos + 20, 50, null);
                LineTo_(rotation, beginpos + 20, 40);
                LineTo_(rotation, beginpos + 10, 32);
                MoveToEx_(rotation, beginpos + 20, 40, null);
                LineTo_(rotation, beginpos + 30, 32);
                // The stock null brush is selected here, unlike the black brush of the other
                // cases, so the ball ellipse is left unfilled.
                SelectObject(GetStockObject(NULL_BRUSH));
                // With etat 0 the ball spans y = 30 to 40, touching the V. Any other etat moves it
                // 5 toward y = 10 (25 to 35) and shortens the line to end at 25.
                if(etat == 0)
                {
                    MoveToEx_(rotation, beginpos + 20, 10, null);
                    LineTo_(rotation, beginpos + 20, 30);
                    Ellipse_(rotation, beginpos + 15, 40, beginpos + 25, 30);
                    // The zigzag runs from y = 30 down to 10 in five steps of 5.
                    if(valve == 7)
                    {
                        MoveToEx_(rotation, beginpos + 15, 30, null);
                        LineTo_(rotation, beginpos + 25, 30);
                        LineTo_(rotation, beginpos + 15, 25);
                        LineTo_(rotation, beginpos + 25, 20);
                        LineTo_(rotation, beginpos + 15, 15);
                        LineTo_(rotation, beginpos + 25, 10);
                    }
                }
                else
                {
                    MoveToEx_(rotation, beginpos + 20, 10, null);
                    LineTo_(rotation, beginpos + 20, 25);
                    Ellipse_(rotation, beginpos + 15, 35, beginpos + 25, 25);
                    // Here the zigzag keeps its ends at 25 and 10, so its five steps shrink to 3
                    // units and it is drawn compressed along with the moved ball.
                    if(valve == 7)
                    {
                        MoveToEx_(rotation, beginpos + 15, 25, null);
                        LineTo_(rotation, beginpos + 25, 22);
                        LineTo_(rotation, beginpos + 15, 19);
                        LineTo_(rotation, beginpos + 25, 16);
                        LineTo_(rotation, beginpos + 15, 13);
                        LineTo_(rotation, beginpos + 25, 10);
                    }
                }
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// Draws one valve symbol whose three ends sit at (beginpos + 10, 10), (beginpos + 10, 50) and
    /// (beginpos + 40, 50). A short bar with a stub marks an end that is not joined, and lines mark
    /// ends that are joined. Values not listed draw nothing.
    /// </summary>
    void drawvalve3con___(uint beginpos, int rotation, int valve)
    {
        decimal[,] tBCpts = new decimal[3, 2];
        switch(valve)
        {
            // For valves 0, 5 and 6, the vertical line at beginpos + 10 joins the top and
            // bottom-left ends, and the bottom-right end gets a bar.
            case 0:
            case 5:
            case 6:
                MoveToEx_(rotation, beginpos + 35, 40, null);
                LineTo_(rotation, beginpos + 45, 40);
                MoveToEx_(rotation, beginpos + 40, 40, null);
                LineTo_(rotation, beginpos + 40, 50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                MoveToEx_(rotation, beginpos + 10, 50, null);
                LineTo_(rotation, beginpos + 10, 10);
                // Valves 0 and 6 get the arrowhead at y = 10, and valves 5 and 6 the one at y =
                // 50.
                if((valve == 0) || (valve == 6) || (valve == 9))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 5);
                    tBCpts[0, 1] = (decimal)20;
                    tBCpts[1, 0] = (decimal)(beginpos + 10);
                    tBCpts[1, 1] = (decimal)10;
                    tBCpts[2, 0] = (decimal)(beginpos + 15);
                    tBCpts[2, 1] = (decimal)20;
                    Polygon_(rotation, tBCpts, 3);
                }
                if((valve == 5) || (valve == 6))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 5);
                    tBCpts[0, 1] = (decimal)40;
                    tBCpts[1, 0] = (decimal)(beginpos + 10);
                    tBCpts[1, 1] = (decimal)50;
                    tBCpts[2, 0] = (decimal)(beginpos + 15);
                    tBCpts[2, 1] = (decimal)40;
                    Polygon_(rotation, tBCpts, 3);
                }
                break;
            // For valves 1, 7 and 8, the bottom-left end gets a bar and a diagonal joins the top
            // end to the bottom-right end.
            case 1:
            case 7:
            case 8:
                MoveToEx_(rotation, beginpos + 5, 40, null);
                LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null);
                LineTo_(rotation, beginpos + 10, 50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                MoveToEx_(rotation, beginpos + 10, 10, null);
                LineTo_(rotation, beginpos + 40, 50);
                // Valves 1 and 8 get the arrowhead at the bottom-right end (tip at beginpos + 40,
                // 50), and valves 7 and 8 the one at the top end (tip at beginpos + 10, 10).
                if((valve == 1) || (valve == 8) || (valve == 10))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 40);
                    tBCpts[0, 1] = (decimal)50;
                    tBCpts[1, 0] = (decimal)(beginpos + 27);
                    tBCpts[1, 1] = (decimal)40;
                    tBCpts[2, 0] = (decimal)(beginpos + 35);
                    tBCpts[2, 1] = (decimal)35;
                    Polygon_(rotation, tBCpts, 3);
                }
                if((valve == 7) || (valve == 8))
                {
                    tBCpts[0, 0] = (decimal)(beginpos + 10);
                    tBCpts[0, 1] = (decimal)10;
                    tBCpts[1, 0] = (decimal)(beginpos + 23);
                    tBCpts[1, 1] = (decimal)20;
                    tBCpts[2, 0] = (decimal)(beginpos + 15);
                    tBCpts[2, 1] = (decimal)25;
                    Polygon_(rotation, tBCpts, 3);
                }
                break;
            // All three ends get a bar and nothing is joined.
            case 2:
                MoveToEx_(rotation, beginpos + 5, 20, null);
                LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null);
                LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 35, 40, null);
                LineTo_(rotation, beginpos + 45, 40);
                MoveToEx_(rotation, beginpos + 40, 40, null);
                LineTo_(rotation, beginpos + 40, 50);
                MoveToEx_(rotation, beginpos + 5, 40, null);
                LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null);
                LineTo_(rotation, beginpos + 10, 50);
                break;
            // The top end gets a bar, and a path from (beginpos + 10, 50) over y = 40 to (beginpos
            // + 40, 50) joins the two bottom ends.
            case 3:
                MoveToEx_(rotation, beginpos + 5, 20, null);
                LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null);
                LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 10, 50, null);
                LineTo_(rotation, beginpos + 10, 40);
                LineTo_(rotation, beginpos + 40, 40);
                LineTo_(rotation, beginpos + 40, 50);
                break;
            // All three ends are joined. The vertical runs from y = 50 up to 0, past the y = 10
            // end used by the other cases, with a branch at y = 40 to the bottom-right end.
            case 4:
                MoveToEx_(rotation, beginpos + 10, 50, null);
                LineTo_(rotation, beginpos + 10, 0);
                MoveToEx_(rotation, beginpos + 10, 40, null);
                LineTo_(rotation, beginpos + 40, 40);
                LineTo_(rotation, beginpos + 40, 50);
                break;
        }
    }
}
