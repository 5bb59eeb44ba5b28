/*
 * Draws a valve symbol built from two to four side-by-side cells, moves its display state forward
 * on each tick, and fills per-connection output arrays. draw___ picks a layout from D.model___ and
 * draws in order: the outline with the mobile pen, each cell through a drawvalveNcon___ helper fed
 * from one valve field, letter labels, connection stubs with the static pen, and finally the
 * drives through drawdrive1 and drawdrive2. animate___ sweeps D.petat___ back and forth in 0.01
 * steps and, every 100 calls, cycles D.etat___, so draw___ and the run methods read both values as
 * they change. The runvalveNcon___ methods read matrixin and write values into matrixout and codes
 * into matrixwrite. The two- and four-connection variants also store a computed value in
 * D.rs___[0] when the valve is proportional and sits strictly between its end positions.
 */
using System;
internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
    /// <summary>
    /// Draws the symbol in three passes over D.model___: the outline, then the cell contents and
    /// labels, then the connection stubs, followed by the drives. Every coordinate goes through the
    /// rotation argument of the *_ helpers. A model not listed in the switches draws no outline,
    /// cells or stubs and leaves drivecount at 0, but the drive methods are still called.
    /// </summary>
    public override void draw___(
            lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
    {
        // Left edge of the cell block as returned by computepos; before the second drive is drawn
        // it is shifted by a per-model amount.
        uint xcoord = 0;
        // The cell pass sets this to 2 or 3. Any other value, including the 0 left for an unlisted
        // model, makes drawdrive1 receive D.petat___ + 1.
        uint drivecount = 0;
        // Clears only bit 0 of D.pleaseredraw___ and keeps the other bits, so 0x03 becomes 0x02.
        D.pleaseredraw___ &= 254;
        lorvenor.asi.resetminmax();
        // computepos runs while the static pen is selected; every outline and cell position below
        // adds its result.
        SelectObject(staticpen);
        xcoord = computepos();
        SelectObject(mobilpen);
        lorvenor.asi.Rect r;
        // Selecting the GDI null brush makes Rectangle_ draw the body as an outline with no fill.
        SelectObject(GetStockObject(lorvenor.asi.NULL_BRUSH));
        // In the outline pass, each case draws a rectangle from y 10 to 51 whose width is the cell
        // width times the cell count, plus vertical dividers from y 10 to 50 between cells. For
        // lv12 the cells are 40 wide, so the box spans xcoord to xcoord + 80 with one divider at
        // xcoord + 40.
        switch (((asi_valvehydr.TYPE)(D.model___)))
        {
            case asi_valvehydr.TYPE.lv12:
                // Proportional valves get two extra horizontal lines at y 6 and y 54 across the
                // full width, 4 units above and 3 units below the body.
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 80))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 80))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 80))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 40))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 40))), 50);
                break;
            // lv31 and lv34 share this layout: two cells of 50, with the box running from xcoord
            // to xcoord + 100.
            case asi_valvehydr.TYPE.lv31:
            case asi_valvehydr.TYPE.lv34:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 100))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 100))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 100))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 50))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 50))), 50);
                break;
            // Three cells of 50, with dividers at xcoord + 50 and xcoord + 100.
            case asi_valvehydr.TYPE.lv32:
            case asi_valvehydr.TYPE.lv35:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 150))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 150))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 150))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 50))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 50))), 50);
                MoveToEx_(rotation, ((decimal)((xcoord + 100))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 100))), 50);
                break;
            // Two cells of 60 across 120 units.
            case asi_valvehydr.TYPE.lv221:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 120))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 120))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 120))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 60))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 60))), 50);
                break;
            // Three cells of 60, with dividers at xcoord + 60 and xcoord + 120.
            case asi_valvehydr.TYPE.lv222:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 180))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 180))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 180))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 60))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 60))), 50);
                MoveToEx_(rotation, ((decimal)((xcoord + 120))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 120))), 50);
                break;
            // Four cells of 60 across 240 units, with three dividers.
            case asi_valvehydr.TYPE.lv223:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 240))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 240))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 240))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 60))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 60))), 50);
                MoveToEx_(rotation, ((decimal)((xcoord + 120))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 120))), 50);
                MoveToEx_(rotation, ((decimal)((xcoord + 180))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 180))), 50);
                break;
            // Uses the same outline geometry as lv222: three cells of 60 across 180 units.
            case asi_valvehydr.TYPE.lv241:
                if (D.proportionnal___ != 0)
                {
                    MoveToEx_(rotation, ((decimal)(xcoord)), 6
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 180))), 6);
                    MoveToEx_(rotation, ((decimal)(xcoord)), 54
                         , ((asi.cs.Point32)(null)));
                    LineTo_(rotation,
                    ((decimal)((xcoord + 180))), 54);
                }
                Rectangle_(rotation, ((decimal)(xcoord)), 10, ((decimal)((xcoord + 180))), 51);
                MoveToEx_(rotation, ((decimal)((xcoord + 60))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 60))), 50);
                MoveToEx_(rotation, ((decimal)((xcoord + 120))), 10, ((asi.cs.Point32)(null)));
                LineTo_(rotation, ((decimal)((xcoord + 120))), 50);
                break;
        }
        SetBkMode(0);
        // In the cell pass, each cell is drawn by the helper for the model at xcoord plus a
        // multiple of the cell width used in the outline pass. With three cells the middle one
        // shows D.valve3___ and the right one D.valve2___; lv223 puts D.valve4___ in its fourth
        // cell.
        switch (((asi_valvehydr.TYPE)(D.model___)))
        {
            // lv12 is the only model that passes an extra per-cell state to its drawing helper,
            // D.internaletat1___ and D.internaletat2___.
            case asi_valvehydr.TYPE.lv12:
                r = new lorvenor.asi.Rect();
                drawvalve2con___(xcoord, rotation
                         , (int)(D.valve1___
                             ), D.internaletat1___
                );
                // The second cell starts one cell width to the right, at xcoord + 40, which
                // matches the divider drawn in the outline pass.
                drawvalve2con___((xcoord + 40), rotation
                         , (int)(D.valve2___
                             ), D.internaletat2___
                );
                // Each label is a one-letter string placed in a rectangle given in fixed
                // coordinates, and every label uses the same flags, 261u.
                lorvenor.asi.SetRect(ref r, ((decimal)(40)), ((decimal)(-10)), ((decimal)(60)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(40)), 50, ((decimal)(60)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                drivecount = 2;
                break;
            case asi_valvehydr.TYPE.lv31:
                r = new lorvenor.asi.Rect();
                drawvalve3con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve3con___((xcoord + 50), rotation
                         , (int)(D.valve2___
                             )
                );
                lorvenor.asi.SetRect(ref r, ((decimal)(50)), ((decimal)(-10)), ((decimal)(60)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(50)), 50, ((decimal)(60)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(90)), 50, ((decimal)(110)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 2;
                break;
            case asi_valvehydr.TYPE.lv32:
                r = new lorvenor.asi.Rect();
                drawvalve3con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve3con___((xcoord + 50), rotation
                         , (int)(D.valve3___
                             )
                );
                drawvalve3con___((xcoord + 100), rotation
                         , (int)(D.valve2___
                             )
                );
                lorvenor.asi.SetRect(ref r, ((decimal)(100)), ((decimal)(-10)), ((decimal)(110)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(100)), 50, ((decimal)(110)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(140)), 50, ((decimal)(160)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 3;
                break;
            case asi_valvehydr.TYPE.lv34:
                r = new lorvenor.asi.Rect();
                drawvalve4con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve4con___((xcoord + 50), rotation
                         , (int)(D.valve2___
                             )
                );
                lorvenor.asi.SetRect(ref r, ((decimal)(50)), ((decimal)(-10)), ((decimal)(60)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(90)), ((decimal)(-10)), ((decimal)(110)), 10);
                DrawText_(rotation, "B", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(50)), 50, ((decimal)(60)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(90)), 50, ((decimal)(110)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 2;
                break;
            case asi_valvehydr.TYPE.lv35:
                r = new lorvenor.asi.Rect();
                drawvalve4con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve4con___((xcoord + 50), rotation
                         , (int)(D.valve3___
                             )
                );
                drawvalve4con___((xcoord + 100), rotation
                         , (int)(D.valve2___
                             )
                );
                lorvenor.asi.SetRect(ref r, ((decimal)(100)), ((decimal)(-10)), ((decimal)(110)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(140)), ((decimal)(-10)), ((decimal)(160)), 10);
                DrawText_(rotation, "B", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(100)), 50, ((decimal)(110)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(140)), 50, ((decimal)(160)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 3;
                break;
            case asi_valvehydr.TYPE.lv221:
                r = new lorvenor.asi.Rect();
                drawvalve5con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve5con___((xcoord + 60), rotation
                         , (int)(D.valve2___
                             )
                );
                lorvenor.asi.SetRect(ref r, ((decimal)(60)), ((decimal)(-10)), ((decimal)(70)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(110)), ((decimal)(-10)), ((decimal)(130)), 10);
                DrawText_(rotation, "B", 1, ref r, 261u);
                // The lower edge carries three labels, with T on both sides of P.
                lorvenor.asi.SetRect(ref r, ((decimal)(60)), 50, ((decimal)(70)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(80)), 50, ((decimal)(90)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(110)), 50, ((decimal)(130)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 2;
                break;
            case asi_valvehydr.TYPE.lv222:
                r = new lorvenor.asi.Rect();
                drawvalve5con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve5con___((xcoord + 60), rotation
                         , (int)(D.valve3___
                             )
                );
                drawvalve5con___((xcoord + 120), rotation
                         , (int)(D.valve2___
                             )
                );
                // Labels move right as the cell count grows: lv222 puts A at x 120 and B at x 170,
                // which is 60 units further right than lv221's 60 and 110.
                lorvenor.asi.SetRect(ref r, ((decimal)(120)), ((decimal)(-10)), ((decimal)(130)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(170)), ((decimal)(-10)), ((decimal)(190)), 10);
                DrawText_(rotation, "B", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(120)), 50, ((decimal)(130)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(140)), 50, ((decimal)(150)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(170)), 50, ((decimal)(190)), 70);
                DrawText_(rotation, "T", 1, ref r, 261u);
                drivecount = 3;
                break;
            case asi_valvehydr.TYPE.lv223:
                r = new lorvenor.asi.Rect();
                drawvalve5con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve5con___((xcoord + 60), rotation
                         , (int)(D.valve3___
                             )
                );
                drawvalve5con___((xcoord + 120), rotation
                         , (int)(D.valve2___
                             )
                );
                drawvalve5con___((xcoord + 180), rotation
                         , (int)(D.valve4___
                             )
                );
                // lv223 labels its lower edge R, P and S. It sets drivecount to 3, the same as the
                // three-cell models.
                lorvenor.asi.SetRect(ref r, ((decimal)(180)), ((decimal)(-10)), ((decimal)(190)), 10);
                DrawText_(rotation, "A", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(230)), ((decimal)(-10)), ((decimal)(250)), 10);
                DrawText_(rotation, "B", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(180)), 50, ((decimal)(190)), 70);
                DrawText_(rotation, "R", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(200)), 50, ((decimal)(210)), 70);
                DrawText_(rotation, "P", 1, ref r, 261u);
                lorvenor.asi.SetRect(ref r, ((decimal)(230)), 50, ((decimal)(250)), 70);
                DrawText_(rotation, "S", 1, ref r, 261u);
                drivecount = 3;
                break;
            // lv241 draws three cells with drawvalve6con___ and no letter labels, and r is not
            // assigned in this case.
            case asi_valvehydr.TYPE.lv241:
                drawvalve6con___(xcoord, rotation
                         , (int)(D.valve1___
                             )
                );
                drawvalve6con___((xcoord + 60), rotation
                         , (int)(D.valve3___
                             )
                );
                drawvalve6con___((xcoord + 120), rotation
                         , (int)(D.valve2___
                             )
                );
                drivecount = 3;
                break;
        }
        // In the connection pass, with the static pen, each stub is a vertical line from y 0 to 10
        // above the body or from y 50 to 60 below it, at fixed x positions.
        SelectObject(staticpen);
        switch (((asi_valvehydr.TYPE)(D.model___)))
        {
            // lv12 gets one stub on each side, both at x 60.
            case asi_valvehydr.TYPE.lv12:
                MoveToEx_(rotation, 60, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 10);
                MoveToEx_(rotation, 60, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 60);
                break;
            // One stub above at x 60, and two below at x 60 and 90.
            case asi_valvehydr.TYPE.lv31:
                MoveToEx_(rotation, 60, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 10);
                MoveToEx_(rotation, 60, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 60);
                MoveToEx_(rotation, 90, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 90, 60);
                break;
            case asi_valvehydr.TYPE.lv32:
                MoveToEx_(rotation, 110, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 10);
                MoveToEx_(rotation, 110, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 60);
                MoveToEx_(rotation, 140, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 140, 60);
                break;
            // Two stubs on each side, at x 60 and 90.
            case asi_valvehydr.TYPE.lv34:
                MoveToEx_(rotation, 60, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 10);
                MoveToEx_(rotation, 90, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 90, 10);
                MoveToEx_(rotation, 60, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 60, 60);
                MoveToEx_(rotation, 90, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 90, 60);
                break;
            case asi_valvehydr.TYPE.lv35:
                MoveToEx_(rotation, 110, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 10);
                MoveToEx_(rotation, 140, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 140, 10);
                MoveToEx_(rotation, 110, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 60);
                MoveToEx_(rotation, 140, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 140, 60);
                break;
            // Two stubs above and three below; the lower middle one at x 90 sits between the outer
            // two at 70 and 110.
            case asi_valvehydr.TYPE.lv221:
                MoveToEx_(rotation, 70, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 70, 10);
                MoveToEx_(rotation, 110, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 10);
                MoveToEx_(rotation, 70, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 70, 60);
                MoveToEx_(rotation, 90, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 90, 60);
                MoveToEx_(rotation, 110, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 110, 60);
                break;
            case asi_valvehydr.TYPE.lv222:
                MoveToEx_(rotation, 130, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 130, 10);
                MoveToEx_(rotation, 170, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 170, 10);
                MoveToEx_(rotation, 130, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 130, 60);
                MoveToEx_(rotation, 150, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 150, 60);
                MoveToEx_(rotation, 170, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 170, 60);
                break;
            case asi_valvehydr.TYPE.lv223:
                MoveToEx_(rotation, 190, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 190, 10);
                MoveToEx_(rotation, 230, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 230, 10);
                MoveToEx_(rotation, 190, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 190, 60);
                MoveToEx_(rotation, 210, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 210, 60);
                MoveToEx_(rotation, 230, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 230, 60);
                break;
            // lv241 is the only model with three stubs on each side.
            case asi_valvehydr.TYPE.lv241:
                MoveToEx_(rotation, 130, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 130, 10);
                MoveToEx_(rotation, 150, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 150, 10);
                MoveToEx_(rotation, 170, 0, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 170, 10);
                MoveToEx_(rotation, 130, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 130, 60);
                MoveToEx_(rotation, 150, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 150, 60);
                MoveToEx_(rotation, 170, 50, ((asi.cs.Point32)(null)));
                LineTo_(rotation, 170, 60);
                break;
        }
        // When D.driveb1___ is zero, one first drive is drawn with offset 0. Otherwise two are
        // drawn at offsets -10 and +10, and the second one uses the b fields and its own mec2b
        // position pair.
        if ((D.driveb1___ == 0))
        {
            // The second argument is D.petat___ unchanged when drivecount is 2 and D.petat___ + 1
            // otherwise, so 0.3 becomes 1.3 when drivecount is 3. The last two arguments are
            // passed by ref, so drawdrive1 can write the mec2apos1 coordinates back into D.
            drawdrive1((int)(D.model___
                          ), ((drivecount == 2)
                        ? (D.petat___
                        )
                        : (D.petat___ + 1)), D.proportionnal___
                     , rotation, xcoord, (int)(D.drive1___), 0,
                (mobilpen), staticpen, connexionpen, (D.drive1elecmecvalue___
                         ), (D.drive1elecmecsymbol___), D.etat___,
                ref D.mec2apos1x___, ref D.mec2apos1y___);
        }
        else
        {
            drawdrive1((int)(D.model___
                          ), ((drivecount == 2)
                        ? (D.petat___
                        )
                        : (D.petat___ + 1)), D.proportionnal___
                     , rotation, xcoord, (int)(D.drive1___), -10,
                (mobilpen), staticpen, connexionpen, (D.drive1elecmecvalue___
                         ), (D.drive1elecmecsymbol___), D.etat___,
                ref D.mec2apos1x___, ref D.mec2apos1y___);
            // Repeats the call above with D.driveb1___ as the drive value, offset 10, the driveb1
            // mechanical value and symbol, and the mec2bpos1 pair.
            drawdrive1((int)(D.model___
                          ), ((drivecount == 2)
                        ? (D.petat___
                        )
                        : (D.petat___ + 1)), D.proportionnal___
                     , rotation, xcoord, (int)(D.driveb1___
                         ), 10, (mobilpen), staticpen, connexionpen,
                (D.driveb1elecmecvalue___), (D.driveb1elecmecsymbol___
                         ), D.etat___, ref D.mec2bpos1x___, ref D.mec2bpos1y___);
        }
        // Moves xcoord to where the second drive is drawn. lv12 moves by -20, lv32 and lv35 by
        // +50, lv221 by +20, lv222 and lv241 by +80, and lv223 by +140; lv31, lv34 and unlisted
        // models keep the value from computepos.
        switch (((asi_valvehydr.TYPE)(D.model___)))
        {
            case asi_valvehydr.TYPE.lv12:
                // xcoord is unsigned, so this step relies on computepos having returned at least
                // 20.
                xcoord -= 20;
                break;
            case asi_valvehydr.TYPE.lv32:
            case asi_valvehydr.TYPE.lv35:
                xcoord += 50;
                break;
            case asi_valvehydr.TYPE.lv221:
                xcoord += 20;
                break;
            case asi_valvehydr.TYPE.lv222:
                xcoord += 80;
                break;
            case asi_valvehydr.TYPE.lv223:
                xcoord += 140;
                break;
            case asi_valvehydr.TYPE.lv241:
                xcoord += 80;
                break;
            case asi_valvehydr.TYPE.lv31:
                break;
            default:
                break;
        }
        // Uses the same single-or-pair pattern as the first drive, keyed on D.driveb2___.
        if ((D.driveb2___ == 0))
        {
            // Unlike drawdrive1, drawdrive2 receives D.petat___ without the drivecount shift, and
            // it also gets all four valve values.
            drawdrive2(D.petat___, D.proportionnal___, (int)(D.model___
                        ), rotation, xcoord, (int)(D.drive2___), 0,
                (mobilpen), staticpen, connexionpen, (D.drive2elecmecvalue___
                         ), (D.drive2elecmecsymbol___), D.etat___,
                ref D.mec2apos2x___, ref D.mec2apos2y___, (int)(D.valve1___)
                     , (int)(D.valve2___), (int)(D.valve3___)
                     , (int)(D.valve4___));
        }
        else
        {
            drawdrive2(D.petat___, D.proportionnal___, (int)(D.model___
                        ), rotation, xcoord, (int)(D.drive2___), -10,
                (mobilpen), staticpen, connexionpen, (D.drive2elecmecvalue___
                         ), (D.drive2elecmecsymbol___), D.etat___,
                ref D.mec2apos2x___, ref D.mec2apos2y___, (int)(D.valve1___)
                     , (int)(D.valve2___), (int)(D.valve3___)
                     , (int)(D.valve4___));
            // Second drive of the pair, using D.driveb2___ with its own mechanical value and
            // symbol and the mec2bpos2 position pair.
            drawdrive2(D.petat___, D.proportionnal___, (int)(D.model___
                        ), rotation, xcoord, (int)(D.driveb2___
                         ), 10, (mobilpen), staticpen, connexionpen,
                (D.driveb2elecmecvalue___), (D.driveb2elecmecsymbol___
                         ), D.etat___, ref D.mec2bpos2x___, ref D.mec2bpos2y___, (int)(D.valve1___
                         ), (int)(D.valve2___), (int)(D.valve3___
                         ), (int)(D.valve4___));
        }
    }
    /// <summary>
    /// Advances the display state once per call. For proportional valves, D.petat___ moves 0.01 per
    /// call in the direction held by sens___: between 0 and 1 for lv12, lv31, lv34 and lv221, and
    /// between -1 and 1 for the other models. Separately, every 100th call steps D.etat___ through
    /// a cycle whose length depends on the model.
    /// </summary>
    public override void animate___()
    {
        if ((D.proportionnal___ != 0))
        {
            // For the four models that sweep from 0 to 1, a negative D.petat___ is clamped to 0
            // and sens___ is reset to 0, so the sweep starts rising again.
            if (((D.model___ == ((uint)(asi_valvehydr.TYPE.lv12)))
                        || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv31)))
                        || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv34))) || (D.model___ == (
                        (uint)(asi_valvehydr.TYPE.lv221)))))))
            {
                if ((D.petat___ < 0))
                {
                    D.petat___ = 0;
                    sens___ = 0;
                }
            }
            // In the rising half the test uses >= because repeated float additions of 0.01 do not
            // land exactly on 1.
            if ((sens___ == 0))
            {
                D.petat___ += ((float)(0.01));
                if ((D.petat___ >= 1))
                {
                    // The falling block below is a separate if, so it runs in this same call and
                    // takes 0.01 back off. The turning call therefore leaves D.petat___ roughly
                    // where it started.
                    sens___ = 1;
                }
            }
            // The falling half stops at 0 for the four 0-to-1 models and at -1 for the rest;
            // sens___ is set back to 0 in that call, so rising resumes on the next one.
            if ((sens___ == 1))
            {
                D.petat___ -= ((float)(0.01));
                if (((D.model___ == ((uint)(asi_valvehydr.TYPE.lv12)))
                            || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv31)))
                            || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv34))) || (D.model___ == (
                            (uint)(asi_valvehydr.TYPE.lv221)))))))
                {
                    if ((D.petat___ <= 0))
                    {
                        sens___ = 0;
                    }
                }
                else
                {
                    if ((D.petat___ <= -1))
                    {
                        sens___ = 0;
                    }
                }
            }
        }
        // gcount___ is pre-incremented, so D.etat___ changes on the 100th call after each reset,
        // and then the counter goes back to 0.
        if ((++gcount___ == 100))
        {
            gcount___ = 0;
            // These four models toggle D.etat___ between 0 and 1, and any non-zero value goes to
            // 0.
            if (((D.model___ == ((uint)(asi_valvehydr.TYPE.lv12)))
                        || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv31)))
                        || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv34))) || (D.model___ == (
                        (uint)(asi_valvehydr.TYPE.lv221)))))))
            {
                if ((D.etat___ != 0))
                {
                    D.etat___ = 0;
                }
                else
                {
                    D.etat___ = 1;
                }
            }
            // lv32, lv35, lv222 and lv241 cycle 0, 1, 2 and back to 0; any value other than 0 or 1
            // restarts at 0.
            if (((D.model___ == ((uint)(asi_valvehydr.TYPE.lv32))) || ((D.model___ == ((uint)(
                        asi_valvehydr.TYPE.lv35))) || ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv222)))
                        || (D.model___ == ((uint)(asi_valvehydr.TYPE.lv241)))))))
            {
                if ((D.etat___ == 0))
                {
                    D.etat___ = 1;
                }
                else
                {
                    if ((D.etat___ == 1))
                    {
                        D.etat___ = 2;
                    }
                    else
                    {
                        D.etat___ = 0;
                    }
                }
            }
            // lv223 cycles through four states, 0 to 3, and any value other than 0, 1 or 2 goes to
            // 0.
            if ((D.model___ == ((uint)(asi_valvehydr.TYPE.lv223))))
            {
                if ((D.etat___ == 0))
                {
                    D.etat___ = 1;
                }
                else
                {
                    if ((D.etat___ == 1))
                    {
                        D.etat___ = 2;
                    }
                    else
                    {
                        if ((D.etat___ == 2))
                        {
                            D.etat___ = 3;
                        }
                        else
                        {
                            D.etat___ = 0;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the outputs for a two-connection cell at indices 0 and 1. Each case sets only some
    /// entries of matrixout and matrixwrite, and the entries it does not set keep whatever the
    /// caller put there. D.rs___[0] is reset to 0 first, so it stays 0 unless the proportional
    /// branch runs.
    /// </summary>
    void runvalve2con___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite, int valve, ref int internaletat, double openprc)
    {
        D.rs___[0] = 0;
        // The proportional branch runs only strictly between the end positions; at D.petat___ of
        // exactly 0 or 1 the discrete switch on valve applies. This branch takes its modes from
        // D.valve1___ and D.valve2___ rather than from the valve argument.
        if (((D.proportionnal___ != 0) && ((D.petat___ != 0)
                    && (D.petat___ != 1))))
        {
            double devidetant = 0;
            double v1proc = 0;
            double v2proc = 0;
            // A side counts as 100000 only in LVOPENED mode. The closed and changed modes give 0,
            // and any other mode keeps the initial 0.
            switch (D.valve1___)
            {
                case ((int)(asi_valvehydr.VALVEMODE.LVCLOSED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED2)):
                    v1proc = 0;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LVOPENED)):
                    v1proc = 100000;
                    break;
            }
            switch (D.valve2___)
            {
                case ((int)(asi_valvehydr.VALVEMODE.LVCLOSED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED2)):
                    v2proc = 0;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LVOPENED)):
                    v2proc = 100000;
                    break;
            }
            // devidetant combines the two sides as a Euclidean length, with valve 1 weighted by
            // D.petat___ and valve 2 by 1 - D.petat___. With both open and D.petat___ = 0.25 it is
            // sqrt(25000² + 75000²), about 79057; with only valve 1 open it is 100000 × 0.25 =
            // 25000.
            devidetant = Math.Sqrt(((v1proc * D.petat___)
                        * (v1proc * D.petat___)) + ((v2proc
                        * (1 - D.petat___)) * (v2proc * (1 - D.petat___))));
            D.rs___[0] = devidetant;
            // The proportional result always writes value 1 with code 2 at index 0, the same as a
            // closed cell, and leaves index 1 alone.
            matrixwrite[0] = 2;
            matrixout[0] = 1;
        }
        else
        {
            switch (valve)
            {
                // Closed and changed modes write value 1 with code 2 at index 0 only.
                case ((int)(asi_valvehydr.VALVEMODE.LVCLOSED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED)):
                case ((int)(asi_valvehydr.VALVEMODE.LVCHANGED2)):
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    break;
                // Open mode writes code 3 to both connections and writes no values.
                case ((int)(asi_valvehydr.VALVEMODE.LVOPENED)):
                    matrixwrite[0] = 3;
                    matrixwrite[1] = 3;
                    break;
                // Moves the two inputs toward each other by openprc thousandths of their
                // difference. With inputs 10 and 4 and openprc 500, the shift is 6 × 500 / 1000 =
                // 3, so both outputs are 7. An openprc of 0 copies the inputs, and 1000 swaps
                // them.
                case ((int)(asi_valvehydr.VALVEMODE.ANTIREFLUX)):
                    double devidetant = 0;
                    devidetant = (matrixin[0] - matrixin[1]);
                    matrixout[0] = (matrixin[0]
                                - ((devidetant * openprc)
                                / 1000));
                    matrixout[1] = (matrixin[1]
                                + ((devidetant * openprc)
                                / 1000));
                    matrixwrite[0] = 1;
                    matrixwrite[1] = 1;
                    break;
                // The cell acts open while input 0 is at least input 1, and closed when input 1 is
                // higher. internaletat is set to 1 in the closed case and 0 otherwise.
                case ((int)(asi_valvehydr.VALVEMODE.FLUXCONTROL)):
                    if (((matrixin[0] - matrixin[1]) < 0))
                    {
                        internaletat = 1;
                        matrixwrite[0] = 2;
                        matrixout[0] = 1;
                    }
                    else
                    {
                        internaletat = 0;
                        matrixwrite[0] = 3;
                        matrixwrite[1] = 3;
                    }
                    break;
                // Works like the flux case, but input 1 must exceed input 0 by more than openprc.
                // With input 0 at 5 and openprc 2, an input 1 of 8 closes the cell, while 7 leaves
                // it open.
                case ((int)(asi_valvehydr.VALVEMODE.FREQCONTROL)):
                    if ((matrixin[1] > (matrixin[0] + openprc)))
                    {
                        internaletat = 1;
                        matrixwrite[0] = 2;
                        matrixout[0] = 1;
                    }
                    else
                    {
                        internaletat = 0;
                        matrixwrite[0] = 3;
                        matrixwrite[1] = 3;
                    }
                    break;
                // Unlisted modes write nothing, and internaletat keeps its value.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Maps a three-connection mode directly to outputs at indices 0 to 2, using only the valve
    /// argument. Each group of modes listed before a break shares one outcome, and indices a case
    /// does not mention keep the caller's content.
    /// </summary>
    void runvalve3con___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite, int valve)
    {
        switch (valve)
        {
            // These four modes put value 1 with code 2 on index 0 and code 3 on index 2, leaving
            // index 1 untouched.
            case ((int)(asi_valvehydr.VALVEMODE.LV23PAI)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORB21)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORB22)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORB23)):
                matrixout[0] = 1;
                matrixwrite[0] = 2;
                matrixwrite[2] = 3;
                break;
            // These four modes put value 2 with code 2 on index 0 and code 3 on index 1, leaving
            // index 2 untouched.
            case ((int)(asi_valvehydr.VALVEMODE.LV23PBI)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORA21)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORA22)):
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORA23)):
                matrixout[0] = 2;
                matrixwrite[0] = 2;
                matrixwrite[1] = 3;
                break;
            // Writes code 3 on all three indices and no values.
            case ((int)(asi_valvehydr.VALVEMODE.LV23CLOSED)):
                matrixwrite[0] = 3;
                matrixwrite[1] = 3;
                matrixwrite[2] = 3;
                break;
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORBTA)):
                // Valve port P reliée à A
                matrixwrite[0] = 3;
                matrixout[1] = 2;
                matrixwrite[1] = 2;
                break;
            case ((int)(asi_valvehydr.VALVEMODE.LV23ORBATB)):
                // Valve port P reliée à A et port B reliée à T
                matrixout[0] = 1;
                matrixwrite[0] = 2;
                matrixout[1] = 2;
                matrixwrite[1] = 2;
                break;
            // An unlisted mode writes nothing, so the caller's arrays pass through unchanged.
            default:
                break;
        }
    }
    /// <summary>
    /// Computes outputs for a four-connection cell at indices 0 to 3. In proportional mode,
    /// strictly between the end positions, D.petat___ picks a half: up to 0.5 the result follows
    /// D.valve2___, above 0.5 it follows D.valve1___. In that mode D.rs___[0] receives a value that
    /// grows as D.petat___ nears 0.5. Otherwise the valve argument selects one of the fixed
    /// patterns below, and D.rs___[0] keeps the 0 set on entry.
    /// </summary>
    void runvalve4con___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite, int valve)
    {
        D.rs___[0] = 0;
        if (((D.proportionnal___ != 0) && ((D.petat___ != 0)
                    && (D.petat___ != 1))))
        {
            double pres = 0;
            double Rs = 0;
            if ((D.petat___ <= 0.5))
            {
                // Each half handles the same four groups of modes. LV24A2C4HALFP is the only one
                // that differs between halves: it writes value 2 at index 3 in this half and value
                // 3 at index 2 in the other.
                switch (D.valve2___)
                {
                    case ((int)(asi_valvehydr.VALVEMODE.LV24A3TB4A2)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24C4ORB41)):
                        matrixout[0] = 2;
                        matrixwrite[0] = 2;
                        matrixout[1] = 3;
                        matrixwrite[1] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24A2C4HALFP)):
                        matrixout[1] = 0;
                        matrixwrite[1] = 2;
                        matrixout[3] = 2;
                        matrixwrite[3] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA4)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS2)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS3)):
                        matrixout[0] = 3;
                        matrixwrite[0] = 2;
                        matrixout[1] = 2;
                        matrixwrite[1] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24P2T4)):
                        // rien
                        break;
                }
                // pres falls linearly from 1 at D.petat___ = 0 to 0 at 0.5, and Rs = 100000 /
                // pres². At 0.25, pres is 0.5 and Rs is 400000. At exactly 0.5, pres is 0 and the
                // double division gives positive infinity instead of throwing. A negative
                // D.petat___ such as -0.5 gives pres 2 and Rs 25000.
                pres = ((D.petat___
                            * 2));
                pres = (1 - pres);
                Rs = (100000 / Math.Pow(pres, 2));
                D.rs___[0] = Rs;
            }
            else
            {
                switch (D.valve1___)
                {
                    case ((int)(asi_valvehydr.VALVEMODE.LV24A3TB4A2)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24C4ORB41)):
                        matrixout[0] = 2;
                        matrixwrite[0] = 2;
                        matrixout[1] = 3;
                        matrixwrite[1] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24A2C4HALFP)):
                        matrixout[1] = 0;
                        matrixwrite[1] = 2;
                        matrixout[2] = 3;
                        matrixwrite[2] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA4)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS2)):
                    case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS3)):
                        matrixout[0] = 3;
                        matrixwrite[0] = 2;
                        matrixout[1] = 2;
                        matrixwrite[1] = 2;
                        break;
                    case ((int)(asi_valvehydr.VALVEMODE.LV24P2T4)):
                        // rien
                        break;
                }
                // The upper half mirrors the lower one: pres rises from 0 just above 0.5 to 1 at
                // D.petat___ = 1, so 0.75 also gives pres 0.5 and Rs 400000.
                pres = (((D.petat___ - 0.5)
                            * 2));
                Rs = (100000 / Math.Pow(pres, 2));
                D.rs___[0] = Rs;
            }
        }
        else
        {
            // In discrete mode each case writes a fixed set of values and codes, and any index a
            // case does not mention keeps the caller's content.
            switch (valve)
            {
                // Writes code 3 on all four indices and no values.
                case ((int)(asi_valvehydr.VALVEMODE.LVCLOSED)):
                    matrixwrite[0] = 3;
                    matrixwrite[1] = 3;
                    matrixwrite[2] = 3;
                    matrixwrite[3] = 3;
                    break;
                // Each of these cases writes code 3 on some indices and a value with code 2 on
                // others. For LV24A2AOB that means code 3 on index 0 and values 2 and 3 on indices
                // 1 and 2.
                case ((int)(asi_valvehydr.VALVEMODE.LV24A2AOB)):
                    matrixwrite[0] = 3;
                    matrixout[1] = 2;
                    matrixwrite[1] = 2;
                    matrixout[2] = 3;
                    matrixwrite[2] = 2;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24B2BOA)):
                    matrixwrite[1] = 3;
                    matrixout[0] = 2;
                    matrixwrite[0] = 2;
                    matrixout[2] = 3;
                    matrixwrite[2] = 2;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24B1COA)):
                    matrixwrite[2] = 3;
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    matrixout[1] = 3;
                    matrixwrite[1] = 2;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24C1DOB)):
                    matrixwrite[3] = 3;
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    matrixout[1] = 2;
                    matrixwrite[1] = 2;
                    break;
                // Gives the same outcome as the matching group in the proportional halves: value 2
                // at index 0 and value 3 at index 1, both with code 2.
                case ((int)(asi_valvehydr.VALVEMODE.LV24A3TB4A2)):
                case ((int)(asi_valvehydr.VALVEMODE.LV24C4ORB41)):
                    matrixout[0] = 2;
                    matrixwrite[0] = 2;
                    matrixout[1] = 3;
                    matrixwrite[1] = 2;
                    break;
                // Writes one value, 2 at index 0, and code 3 on indices 1 and 3, leaving index 2
                // alone.
                case ((int)(asi_valvehydr.VALVEMODE.LV24C2OD31)):
                    matrixout[0] = 2;
                    matrixwrite[0] = 2;
                    matrixwrite[1] = 3;
                    matrixwrite[3] = 3;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3)):
                    matrixout[1] = 3;
                    matrixwrite[1] = 2;
                    matrixwrite[0] = 3;
                    matrixwrite[2] = 3;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24PBB3)):
                case ((int)(asi_valvehydr.VALVEMODE.LV24ORA2)):
                    matrixout[0] = 3;
                    matrixwrite[0] = 2;
                    matrixwrite[1] = 3;
                    matrixwrite[2] = 3;
                    break;
                // Writes value 3 at index 0 and value 2 at index 1, matching the proportional
                // halves for these modes.
                case ((int)(asi_valvehydr.VALVEMODE.LV24PAA4)):
                case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS2)):
                case ((int)(asi_valvehydr.VALVEMODE.LV24PAA3SENS3)):
                    matrixout[0] = 3;
                    matrixwrite[0] = 2;
                    matrixout[1] = 2;
                    matrixwrite[1] = 2;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24A2OB31)):
                    matrixout[1] = 2;
                    matrixwrite[1] = 2;
                    matrixwrite[0] = 3;
                    matrixwrite[2] = 3;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24B2OA32)):
                    matrixout[2] = 3;
                    matrixwrite[2] = 2;
                    matrixwrite[0] = 3;
                    matrixwrite[1] = 3;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24C1OD31)):
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    matrixwrite[2] = 3;
                    matrixwrite[3] = 3;
                    break;
                case ((int)(asi_valvehydr.VALVEMODE.LV24A2C4HALFP)):
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    matrixout[2] = 3;
                    matrixwrite[2] = 2;
                    break;
                // The only case that writes values on three indices: 1, 2 and 3 at indices 0, 1
                // and 2.
                case ((int)(asi_valvehydr.VALVEMODE.LV24P2T4)):
                    matrixout[0] = 1;
                    matrixwrite[0] = 2;
                    matrixout[1] = 2;
                    matrixwrite[1] = 2;
                    matrixout[2] = 3;
                    matrixwrite[2] = 2;
                    break;
                // Unlisted modes write nothing, so the caller's arrays pass through unchanged.
                default:
                    break;
            }
        }
    }
}
