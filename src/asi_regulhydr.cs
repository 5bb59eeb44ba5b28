/*
 * Draws one of 24 schematic symbol variants chosen by D.model___, and serves that symbol's state,
 * properties and connection points to a host through the lorvenor.asi.asiobj overrides. All
 * per-instance state lives in the nested datas object D. dllinit___ copies D into an unmanaged
 * block whose pointer the host keeps, and validatedata___ later copies between D and that block in
 * either direction. draw___ paints the outline, with D.etat___ choosing where some parts sit.
 * visudraw___ then repaints the flow segments with a true or false pen per etat1___, etat2___ or
 * etat3___. setproperties___ and setconf___ raise bits in D.pleaseredraw___, and draw___ clears
 * bit 0 when it paints.
 */
using static lorvenor.asi;
using System.Runtime.InteropServices;

public class asi_regulhydr : lorvenor.asi.asiobj
{
    /// <summary>
    /// Call counter for animate___; it climbs from 0 and is reset to 0 when it reaches 100.
    /// </summary>
    private int gcount___;
    /// <summary>
    /// Unmanaged copy of D allocated by dllinit___; validatedata___ marshals D into or out of this
    /// block, so it must be set before validatedata___ is called.
    /// </summary>
    private nint acodata;
    /// <summary>
    /// Number of variants reported by getconf___; draw___ has a case for each model value 0 through
    /// 23, which is exactly 24 values.
    /// </summary>
    private const int NMODELS = 24;

    /// <summary>
    /// Holds every value the host reads or writes; getD hands out this same object, so changes made
    /// through it show up in D directly.
    /// </summary>
    public datas D = new datas();

    public override object getD()
    {
        return D;
    }

    /// <summary>
    /// Divides by the bar size of one psi, so 1 bar gives about 14.504 psi; psitobar is the exact
    /// inverse.
    /// </summary>
    private double bartopsi(double v)
    {
        return v / 0.0689476;
    }

    /// <summary>
    /// Multiplies by 0.0689476, so 10 psi gives 0.689476 bar.
    /// </summary>
    private double psitobar(double v)
    {
        return v * 0.0689476;
    }

    /// <summary>
    /// Paints the static outline with staticpen in the symbol's local frame: a 100 by 40 box by
    /// default, with the main line at y 20. Every primitive gets the rotation argument, so the
    /// rotated wrappers place each point. Some variants draw above y 0 or below y 40, out to y -20
    /// and y 46, where their extra connection points sit. Values of D.model___ outside 0 to 23 draw
    /// nothing.
    /// </summary>
    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
        // Masking with 254 keeps only bits 1 to 7. This clears bit 0, which init___ and the state
        // setters raise, while bits 1 to 3 set by setconf___ survive, so 3 becomes 2 and 15
        // becomes 14.
        D.pleaseredraw___ &= 254;
        resetminmax();
        SelectObject(staticpen);
        switch (D.model___)
        {
            // Models 0 and 1 draw a full-width line at y 20 with one arc above and one below it,
            // each spanning from x 30 to largeur___ - 30, which is 30 to 70 at the default width
            // of 100.
            case 0u:
            case 1u:
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, (int)D.largeur___, 20);
                // The arc direction changes between the two arcs because the second arc lists its
                // start and end points in reverse order, right to left.
                SetArcDirection_(rotation, 0);
                Arc_(rotation, 30, 0, (int)(D.largeur___ - 30), 18, 10, 10, (int)(D.largeur___ - 10), 10);
                SetArcDirection_(rotation, 1);
                Arc_(rotation, 30, 24, (int)(D.largeur___ - 30), 40, (int)(D.largeur___ - 10), 30, 10, 30);
                // Model 1 adds a diagonal from (30,40) to (70,0) with two short lines at the top
                // end forming an arrowhead.
                if (D.model___ == 1)
                {
                    MoveToEx_(rotation, 30, 40, null);
                    LineTo_(rotation, 70, 0);
                    LineTo_(rotation, 65, 10);
                    MoveToEx_(rotation, 70, 0, null);
                    LineTo_(rotation, 60, 5);
                }

                break;
            // Model 23 repeats model 1's lines and arrow inside a hollow frame from (10,-10) to
            // (90,50), then adds a filled triangle with its tip at (90,20) on the main line.
            case 23u:
                {
                    // Three x,y rows that Polygon_ reads with a point count of 3.
                    var array4 = new decimal[3, 2];
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, -10, 90, 50);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, (int)D.largeur___, 20);
                    SetArcDirection_(rotation, 0);
                    Arc_(rotation, 30, 0, (int)(D.largeur___ - 30), 18, 10, 10, (int)(D.largeur___ - 10), 10);
                    SetArcDirection_(rotation, 1);
                    Arc_(rotation, 30, 24, (int)(D.largeur___ - 30), 40, (int)(D.largeur___ - 10), 30, 10, 30);
                    MoveToEx_(rotation, 30, 40, null);
                    LineTo_(rotation, 70, 0);
                    LineTo_(rotation, 65, 10);
                    MoveToEx_(rotation, 70, 0, null);
                    LineTo_(rotation, 60, 5);
                    array4[0, 0] = 90;
                    array4[0, 1] = 20;
                    array4[1, 0] = 80;
                    array4[1, 1] = 26;
                    array4[2, 0] = 80;
                    array4[2, 1] = 14;
                    // The black brush is selected only for the filled triangle; the null brush is
                    // restored right after so later closed shapes stay hollow.
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    Polygon_(rotation, array4, 3);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    break;
                }
            // Model 21 draws a hollow body from (30,5) to (70,35) and a stem up to y -20 with a
            // crossbar from x 37 to 63. It adds a filled triangle tipped at (70,20), two V shapes
            // meeting near (50,20), a diagonal across the body, and a second filled triangle in
            // the stem.
            case 21u:
                {
                    var array6 = new decimal[3, 2];
                    // The rectangle is drawn before the black brush is selected, so the body stays
                    // hollow while both triangles fill.
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 30, 5, 70, 35);
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    MoveToEx_(rotation, 42, 5, null);
                    LineTo_(rotation, 42, -20);
                    LineTo_(rotation, 58, -20);
                    LineTo_(rotation, 58, 5);
                    MoveToEx_(rotation, 37, -20, null);
                    LineTo_(rotation, 63, -20);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, (int)D.largeur___, 20);
                    array6[0, 0] = 70;
                    array6[0, 1] = 20;
                    array6[1, 0] = 60;
                    array6[1, 1] = 26;
                    array6[2, 0] = 60;
                    array6[2, 1] = 14;
                    Polygon_(rotation, array6, 3);
                    MoveToEx_(rotation, 45, 8, null);
                    LineTo_(rotation, 50, 18);
                    LineTo_(rotation, 55, 8);
                    MoveToEx_(rotation, 45, 32, null);
                    LineTo_(rotation, 50, 22);
                    LineTo_(rotation, 55, 32);
                    MoveToEx_(rotation, 40, 40, null);
                    LineTo_(rotation, 65, -10);
                    // The same array is refilled for the second triangle, (42,-20), (50,-10),
                    // (58,-20), whose tip points down into the stem.
                    array6[0, 0] = 42;
                    array6[0, 1] = -20;
                    array6[1, 0] = 50;
                    array6[1, 1] = -10;
                    array6[2, 0] = 58;
                    array6[2, 1] = -20;
                    Polygon_(rotation, array6, 3);
                    break;
                }
            // Model 19 draws a 10-pixel circle that sits at x 22 to 32 when D.etat___ is nonzero
            // and at x 68 to 78 when it is zero. The main line is split around the circle, with V
            // shapes at both ends, a stem to (50,-20) and a box from x 20 to 80. The stem end
            // matches this model's middle connection point in getconnexion___.
            case 19u:
                SelectObject(GetStockObject(NULL_BRUSH));
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, 20, 20);
                if (D.etat___ != 0)
                {
                    MoveToEx_(rotation, 32, 20, null);
                    LineTo_(rotation, 80, 20);
                    Ellipse_(rotation, 22, 15, 32, 25);
                }
                else
                {
                    MoveToEx_(rotation, 20, 20, null);
                    LineTo_(rotation, 68, 20);
                    Ellipse_(rotation, 68, 15, 78, 25);
                }

                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 70, 10);
                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 70, 30);
                MoveToEx_(rotation, 20, 20, null);
                LineTo_(rotation, 30, 10);
                MoveToEx_(rotation, 20, 20, null);
                LineTo_(rotation, 30, 30);
                MoveToEx_(rotation, 50, 20, null);
                LineTo_(rotation, 50, -20);
                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 100, 20);
                Rectangle_(rotation, 20, 5, 80, 35);
                break;
            // Models 2, 3, 4, 16 and 17 share a 20-pixel circle on the main line. It sits 4 pixels
            // further left when D.etat___ is nonzero, at x 36 to 56 instead of 40 to 60.
            case 2u:
            case 3u:
            case 4u:
            case 16u:
            case 17u:
                SelectObject(GetStockObject(NULL_BRUSH));
                switch (D.model___)
                {
                    // Model 16 draws a zigzag to the right of the circle that always ends at x 64;
                    // it starts at x 56 when D.etat___ is nonzero and at x 58 when it is zero.
                    case 16u:
                        if (D.etat___ != 0)
                        {
                            MoveToEx_(rotation, 56, 20, null);
                            LineTo_(rotation, 57, 25);
                            LineTo_(rotation, 60, 15);
                            LineTo_(rotation, 63, 25);
                            LineTo_(rotation, 64, 20);
                        }
                        else
                        {
                            MoveToEx_(rotation, 58, 20, null);
                            LineTo_(rotation, 59, 25);
                            LineTo_(rotation, 61, 15);
                            LineTo_(rotation, 63, 25);
                            LineTo_(rotation, 64, 20);
                        }

                        break;
                    // Model 17's zigzag sits left of the circle and tests the state the other way
                    // round: the span from x 28 to 36 is used when D.etat___ is zero, and the
                    // shorter span to 34 otherwise.
                    case 17u:
                        if (D.etat___ == 0)
                        {
                            MoveToEx_(rotation, 28, 20, null);
                            LineTo_(rotation, 29, 25);
                            LineTo_(rotation, 32, 15);
                            LineTo_(rotation, 35, 25);
                            LineTo_(rotation, 36, 20);
                        }
                        else
                        {
                            MoveToEx_(rotation, 28, 20, null);
                            LineTo_(rotation, 29, 25);
                            LineTo_(rotation, 31, 15);
                            LineTo_(rotation, 33, 25);
                            LineTo_(rotation, 34, 20);
                        }

                        break;
                }

                // The inlet line stops at the circle's current left edge, 36 or 40, so it follows
                // the circle when the state changes.
                MoveToEx_(rotation, 0, 20, null);
                if (D.etat___ != 0)
                {
                    LineTo_(rotation, 36, 20);
                    Ellipse_(rotation, 36, 10, 56, 30);
                }
                else
                {
                    LineTo_(rotation, 40, 20);
                    Ellipse_(rotation, 40, 10, 60, 30);
                }

                MoveToEx_(rotation, 64, 20, null);
                LineTo_(rotation, 100, 20);
                if (D.model___ == 16)
                {
                    MoveToEx_(rotation, 68, 20, null);
                    LineTo_(rotation, 53, 5);
                    MoveToEx_(rotation, 68, 20, null);
                    LineTo_(rotation, 53, 35);
                }
                else
                {
                    MoveToEx_(rotation, 64, 20, null);
                    LineTo_(rotation, 49, 5);
                    MoveToEx_(rotation, 64, 20, null);
                    LineTo_(rotation, 49, 35);
                }

                // Only models 3 and 4 get the enclosing box from x 20 to 80.
                if (D.model___ == 3u || D.model___ == 4u)
                {
                    Rectangle_(rotation, 20, 5, 80, 35);
                }

                // Model 3 adds a broken line at y 10 from x 80 out to x 100, then up toward
                // (100,0). That end matches the extra connection point at (largeur___, 0) in
                // getconnexion___.
                if (D.model___ == 3u)
                {
                    MoveToEx_(rotation, 80, 10, null);
                    LineTo_(rotation, 84, 10);
                    MoveToEx_(rotation, 88, 10, null);
                    LineTo_(rotation, 92, 10);
                    MoveToEx_(rotation, 96, 10, null);
                    LineTo_(rotation, 100, 10);
                    LineTo_(rotation, 100, 6);
                    MoveToEx_(rotation, 100, 2, null);
                    LineTo_(rotation, 100, 0);
                }

                // Model 4 mirrors model 3's broken line on the left side, ending toward (0,0),
                // where getconnexion___ places its extra point.
                if (D.model___ == 4)
                {
                    MoveToEx_(rotation, 20, 10, null);
                    LineTo_(rotation, 16, 10);
                    MoveToEx_(rotation, 12, 10, null);
                    LineTo_(rotation, 8, 10);
                    MoveToEx_(rotation, 4, 10, null);
                    LineTo_(rotation, 0, 10);
                    LineTo_(rotation, 0, 6);
                    MoveToEx_(rotation, 0, 2, null);
                    LineTo_(rotation, 0, 0);
                }

                break;
            // The remaining models share a hollow body from (30,5) to (70,35); the black brush is
            // then selected so every triangle in this branch is filled.
            case 5u:
            case 6u:
            case 7u:
            case 8u:
            case 9u:
            case 10u:
            case 11u:
            case 12u:
            case 13u:
            case 14u:
            case 15u:
            case 18u:
            case 20u:
            case 22u:
                {
                    var array = new decimal[3, 2];
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 30, 5, 70, 35);
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    // Model 18 adds a stem up to y -20 with a diagonal crossing it and a line from
                    // (62,4) ending in a corner at (36,-16). The stem top matches the type 2
                    // connection point getconnexion___ gives this model.
                    if (D.model___ == 18)
                    {
                        MoveToEx_(rotation, 42, 5, null);
                        LineTo_(rotation, 42, -20);
                        LineTo_(rotation, 58, -20);
                        LineTo_(rotation, 58, 5);
                        MoveToEx_(rotation, 42, 0, null);
                        LineTo_(rotation, 58, -10);
                        MoveToEx_(rotation, 62, 4, null);
                        LineTo_(rotation, 36, -16);
                        LineTo_(rotation, 36, -10);
                        MoveToEx_(rotation, 36, -16, null);
                        LineTo_(rotation, 42, -16);
                    }

                    // Model 20 adds a stem with a filled triangle pointing down into the body,
                    // plus a triangle tipped at x 70. That triangle sits on the main line at y 20
                    // when D.etat___ is nonzero and drops to centre y 27 when it is zero.
                    if (D.model___ == 20)
                    {
                        MoveToEx_(rotation, 42, 5, null);
                        LineTo_(rotation, 42, -20);
                        LineTo_(rotation, 58, -20);
                        LineTo_(rotation, 58, 5);
                        array[0, 0] = 42;
                        array[0, 1] = -20;
                        array[1, 0] = 50;
                        array[1, 1] = -10;
                        array[2, 0] = 58;
                        array[2, 1] = -20;
                        Polygon_(rotation, array, 3);
                        if (D.etat___ == 0)
                        {
                            array[0, 0] = 70;
                            array[0, 1] = 27;
                            array[1, 0] = 60;
                            array[1, 1] = 33;
                            array[2, 0] = 60;
                            array[2, 1] = 21;
                        }
                        else
                        {
                            array[0, 0] = 70;
                            array[0, 1] = 20;
                            array[1, 0] = 60;
                            array[1, 1] = 26;
                            array[2, 0] = 60;
                            array[2, 1] = 14;
                        }

                        Polygon_(rotation, array, 3);
                    }

                    // Models 5, 6 and 7 always take the first branch, and every other model takes
                    // it only when D.etat___ is nonzero. That branch puts the triangle tipped at
                    // (30,20) on the main line; otherwise the triangle drops to centre y 27 and
                    // the line through the body is drawn at y 27.
                    if (D.model___ == 5u || D.model___ == 6u || D.model___ == 7u || D.etat___ != 0)
                    {
                        array[0, 0] = 30;
                        array[0, 1] = 20;
                        array[1, 0] = 40;
                        array[1, 1] = 26;
                        array[2, 0] = 40;
                        array[2, 1] = 14;
                        // Models 8, 9, 10 and 22 start the through line at x 30. Models 8 to 10
                        // have no left connection point, and model 22 draws its own stub from x 0
                        // to 30 further down.
                        if (D.model___ == 5u || D.model___ == 6u || D.model___ == 7u)
                        {
                            MoveToEx_(rotation, 0, 20, null);
                            LineTo_(rotation, 100, 20);
                        }
                        else if (D.model___ == 8u || D.model___ == 9u || D.model___ == 10u || D.model___ == 22u)
                        {
                            MoveToEx_(rotation, 30, 20, null);
                            LineTo_(rotation, 100, 20);
                        }
                        else
                        {
                            MoveToEx_(rotation, 0, 20, null);
                            LineTo_(rotation, 100, 20);
                        }
                    }
                    else
                    {
                        array[0, 0] = 30;
                        array[0, 1] = 27;
                        array[1, 0] = 40;
                        array[1, 1] = 33;
                        array[2, 0] = 40;
                        array[2, 1] = 21;
                        // Models 8 to 10 again skip the left stub here, matching the missing left
                        // connection in getconnexion___.
                        if (D.model___ != 8 && D.model___ != 9 && D.model___ != 10)
                        {
                            MoveToEx_(rotation, 0, 20, null);
                            LineTo_(rotation, 30, 20);
                        }

                        MoveToEx_(rotation, 30, 27, null);
                        LineTo_(rotation, 70, 27);
                        MoveToEx_(rotation, 70, 20, null);
                        LineTo_(rotation, 100, 20);
                    }

                    // Draws whichever inlet triangle the branch above filled in.
                    Polygon_(rotation, array, 3);
                    // Model 22's second triangle tipped at x 70 uses the same rule as the first:
                    // on the main line when D.etat___ is nonzero, dropped to centre y 27 when it
                    // is zero.
                    if (D.model___ == 22)
                    {
                        if (D.etat___ != 0)
                        {
                            array[0, 0] = 70;
                            array[0, 1] = 20;
                            array[1, 0] = 60;
                            array[1, 1] = 26;
                            array[2, 0] = 60;
                            array[2, 1] = 14;
                        }
                        else
                        {
                            array[0, 0] = 70;
                            array[0, 1] = 27;
                            array[1, 0] = 60;
                            array[1, 1] = 33;
                            array[2, 0] = 60;
                            array[2, 1] = 21;
                        }

                        Polygon_(rotation, array, 3);
                    }

                    // Back to the null brush; everything after this is open lines drawn as short
                    // pieces.
                    SelectObject(GetStockObject(NULL_BRUSH));
                    // Model 22 runs a broken line from the bottom of the body left along y 40 to x
                    // 15 and up to y 35, with a short diagonal below the line. Models 5, 6, 7 and
                    // 20 run it left to x 20 and up to the main line. Models 8 to 12 and 18 run it
                    // right to x 85 and then diagonally back to (70,20). Models 13 to 15 draw none
                    // here.
                    if (D.model___ == 22)
                    {
                        MoveToEx_(rotation, 0, 20, null);
                        LineTo_(rotation, 30, 20);
                        MoveToEx_(rotation, 50, 35, null);
                        LineTo_(rotation, 50, 37);
                        MoveToEx_(rotation, 50, 40, null);
                        LineTo_(rotation, 45, 40);
                        MoveToEx_(rotation, 40, 40, null);
                        LineTo_(rotation, 35, 40);
                        MoveToEx_(rotation, 30, 40, null);
                        LineTo_(rotation, 25, 40);
                        MoveToEx_(rotation, 20, 40, null);
                        LineTo_(rotation, 15, 40);
                        LineTo_(rotation, 15, 35);
                        MoveToEx_(rotation, 20, 30, null);
                        LineTo_(rotation, 25, 25);
                    }
                    else if (D.model___ == 5u || D.model___ == 6u || D.model___ == 7u || D.model___ == 20u ||
                             D.model___ == 22u)
                    {
                        MoveToEx_(rotation, 50, 35, null);
                        LineTo_(rotation, 50, 37);
                        MoveToEx_(rotation, 50, 40, null);
                        LineTo_(rotation, 45, 40);
                        MoveToEx_(rotation, 40, 40, null);
                        LineTo_(rotation, 35, 40);
                        MoveToEx_(rotation, 30, 40, null);
                        LineTo_(rotation, 25, 40);
                        MoveToEx_(rotation, 20, 40, null);
                        LineTo_(rotation, 20, 35);
                        MoveToEx_(rotation, 20, 30, null);
                        LineTo_(rotation, 20, 26);
                        MoveToEx_(rotation, 20, 22, null);
                        LineTo_(rotation, 20, 20);
                    }
                    else if (D.model___ != 13 && D.model___ != 14 && D.model___ != 15 && D.model___ != 20u)
                    {
                        MoveToEx_(rotation, 50, 35, null);
                        LineTo_(rotation, 50, 37);
                        MoveToEx_(rotation, 50, 40, null);
                        LineTo_(rotation, 55, 40);
                        MoveToEx_(rotation, 60, 40, null);
                        LineTo_(rotation, 65, 40);
                        MoveToEx_(rotation, 70, 40, null);
                        LineTo_(rotation, 75, 40);
                        MoveToEx_(rotation, 80, 40, null);
                        LineTo_(rotation, 85, 40);
                        LineTo_(rotation, 85, 38);
                        MoveToEx_(rotation, 82, 32, null);
                        LineTo_(rotation, 85, 35);
                        LineTo_(rotation, 85, 36);
                        MoveToEx_(rotation, 79, 29, null);
                        LineTo_(rotation, 76, 26);
                        MoveToEx_(rotation, 73, 23, null);
                        LineTo_(rotation, 70, 20);
                    }

                    // Models 5, 6, 7, 11, 12 and 20 get a small bracket at the upper left, from x
                    // 5 to 25, and a broken line along y 0 running right to x 40.
                    if (D.model___ == 5u || D.model___ == 6u || D.model___ == 7u || D.model___ == 12u ||
                        D.model___ == 11u || D.model___ == 20u)
                    {
                        MoveToEx_(rotation, 5, 5, null);
                        LineTo_(rotation, 5, 10);
                        LineTo_(rotation, 25, 10);
                        LineTo_(rotation, 25, 5);
                        MoveToEx_(rotation, 15, 5, null);
                        LineTo_(rotation, 15, 0);
                        MoveToEx_(rotation, 15, 0, null);
                        LineTo_(rotation, 20, 0);
                        MoveToEx_(rotation, 25, 0, null);
                        LineTo_(rotation, 30, 0);
                        MoveToEx_(rotation, 35, 0, null);
                        LineTo_(rotation, 40, 0);
                    }

                    // Models 8 to 10 have no left pipe, so a line runs from (30,20) left to x 15
                    // and down to a bracket at y 30 to 35.
                    if (D.model___ == 8u || D.model___ == 9u || D.model___ == 10u)
                    {
                        MoveToEx_(rotation, 30, 20, null);
                        LineTo_(rotation, 15, 20);
                        LineTo_(rotation, 15, 35);
                        MoveToEx_(rotation, 5, 30, null);
                        LineTo_(rotation, 5, 35);
                        LineTo_(rotation, 25, 35);
                        LineTo_(rotation, 25, 30);
                    }

                    // Model 22 gets a pair of offset brackets above the right end of the body.
                    if (D.model___ == 22)
                    {
                        MoveToEx_(rotation, 70, 7, null);
                        LineTo_(rotation, 85, 7);
                        LineTo_(rotation, 85, 15);
                        MoveToEx_(rotation, 75, 10, null);
                        LineTo_(rotation, 75, 15);
                        LineTo_(rotation, 95, 15);
                        LineTo_(rotation, 95, 10);
                    }

                    // Models 7 and 10 draw a short broken line up from the body top at x 50,
                    // toward the connection point at (largeur___/2, 0) that getconnexion___ adds
                    // for them.
                    if (D.model___ == 7u || D.model___ == 10u)
                    {
                        MoveToEx_(rotation, 50, 5, null);
                        LineTo_(rotation, 50, 3);
                        MoveToEx_(rotation, 50, 1, null);
                        LineTo_(rotation, 50, -1);
                    }

                    // Model 15 draws the same broken line at x 60, matching its connection point
                    // at largeur___ - 40, which is 60 at the default width.
                    if (D.model___ == 15u)
                    {
                        MoveToEx_(rotation, 60, 5, null);
                        LineTo_(rotation, 60, 3);
                        MoveToEx_(rotation, 60, 1, null);
                        LineTo_(rotation, 60, -1);
                    }

                    // Models 13 to 15 draw a broken line down from the body at x 50 to y 46,
                    // toward their connection point at (largeur___/2, 50).
                    if (D.model___ == 13u || D.model___ == 14u || D.model___ == 15u)
                    {
                        MoveToEx_(rotation, 50, 36, null);
                        LineTo_(rotation, 50, 38);
                        MoveToEx_(rotation, 50, 40, null);
                        LineTo_(rotation, 50, 42);
                        MoveToEx_(rotation, 50, 44, null);
                        LineTo_(rotation, 50, 46);
                    }

                    // A zigzag above the body from (40,5) to (60,-10) for the listed models; model
                    // 15 draws it 10 pixels further left in the next block.
                    if (D.model___ == 5u || D.model___ == 6u || D.model___ == 8u || D.model___ == 9u ||
                        D.model___ == 11u || D.model___ == 12u || D.model___ == 13u || D.model___ == 14u ||
                        D.model___ == 22u)
                    {
                        MoveToEx_(rotation, 40, 5, null);
                        LineTo_(rotation, 60, 0);
                        LineTo_(rotation, 40, -5);
                        LineTo_(rotation, 60, -10);
                    }

                    if (D.model___ == 15u)
                    {
                        MoveToEx_(rotation, 30, 5, null);
                        LineTo_(rotation, 50, 0);
                        LineTo_(rotation, 30, -5);
                        LineTo_(rotation, 50, -10);
                    }

                    // A diagonal with an arrowhead at (40,-15) crosses the zigzag for models 5, 8,
                    // 11, 13 and 22. Models 6, 9, 12 and 14 keep the zigzag without it, and model
                    // 15 draws its own copy shifted 10 pixels left.
                    if (D.model___ == 22u || D.model___ == 5u || D.model___ == 8u || D.model___ == 11u ||
                        D.model___ == 13u)
                    {
                        MoveToEx_(rotation, 60, 5, null);
                        LineTo_(rotation, 40, -15);
                        MoveToEx_(rotation, 48, -11, null);
                        LineTo_(rotation, 40, -15);
                        LineTo_(rotation, 42, -9);
                    }

                    if (D.model___ == 15u)
                    {
                        MoveToEx_(rotation, 50, 5, null);
                        LineTo_(rotation, 30, -15);
                        MoveToEx_(rotation, 38, -11, null);
                        LineTo_(rotation, 30, -15);
                        LineTo_(rotation, 32, -9);
                    }

                    break;
                }
            default:
                return;
        }
    }

    /// <summary>
    /// Repaints the flow-carrying segments over the outline from draw___, choosing truepen when the
    /// matching state field is nonzero and falsepen when it is zero. init___ and dllinit___ set
    /// etat1___ and etat2___ to -1, which counts as nonzero here. Model 23 and values above 23 fall
    /// to the default and get no colouring.
    /// </summary>
    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {
        switch (D.model___)
        {
            default:
                return;
            case 19u:
                // Model 19 splits into three pens: etat1___ for the inlet stub, etat2___ for the
                // body lines, circle and stem, and etat3___ for the outlet from x 80 to 100.
                SelectObject(D.etat1___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, 20, 20);
                SelectObject(D.etat2___ != 0 ? truepen : falsepen);
                if (D.etat___ != 0)
                {
                    MoveToEx_(rotation, 32, 20, null);
                    LineTo_(rotation, 80, 20);
                    Ellipse_(rotation, 22, 15, 32, 25);
                }
                else
                {
                    MoveToEx_(rotation, 20, 20, null);
                    LineTo_(rotation, 68, 20);
                    Ellipse_(rotation, 68, 15, 78, 25);
                }

                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 70, 10);
                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 70, 30);
                MoveToEx_(rotation, 20, 20, null);
                LineTo_(rotation, 30, 10);
                MoveToEx_(rotation, 20, 20, null);
                LineTo_(rotation, 30, 30);
                MoveToEx_(rotation, 50, 20, null);
                LineTo_(rotation, 50, -20);
                SelectObject(D.etat3___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 80, 20, null);
                LineTo_(rotation, 100, 20);
                return;
            // Model 21 splits the main line at a fixed x 50, with etat1___ on the left half and
            // etat2___ on the right.
            case 21u:
                SelectObject(D.etat1___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, 50, 20);
                SelectObject(D.etat2___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 50, 20, null);
                LineTo_(rotation, 100, 20);
                return;
            // Models 0 and 1 split at largeur___/2 using unsigned division, so the default width
            // of 100 gives x 50 and an odd width such as 101 also gives 50.
            case 0u:
            case 1u:
                MoveToEx_(rotation, 0, 20, null);
                SelectObject(D.etat1___ != 0 ? truepen : falsepen);
                LineTo_(rotation, (int)(D.largeur___ / 2u), 20);
                SelectObject(D.etat2___ != 0 ? truepen : falsepen);
                LineTo_(rotation, (int)D.largeur___, 20);
                return;
            case 2u:
            case 3u:
            case 4u:
            case 16u:
            case 17u:
                // The etat1___ pen covers the zigzag, the inlet and the circle, using the same
                // D.etat___-dependent positions as draw___. The converging lines at the circle are
                // not repainted here, so they keep staticpen.
                SelectObject(D.etat1___ != 0 ? truepen : falsepen);
                switch (D.model___)
                {
                    case 16u:
                        if (D.etat___ != 0)
                        {
                            MoveToEx_(rotation, 56, 20, null);
                            LineTo_(rotation, 57, 25);
                            LineTo_(rotation, 60, 15);
                            LineTo_(rotation, 63, 25);
                            LineTo_(rotation, 64, 20);
                        }
                        else
                        {
                            MoveToEx_(rotation, 58, 20, null);
                            LineTo_(rotation, 59, 25);
                            LineTo_(rotation, 61, 15);
                            LineTo_(rotation, 63, 25);
                            LineTo_(rotation, 64, 20);
                        }

                        break;
                    case 17u:
                        if (D.etat___ == 0)
                        {
                            MoveToEx_(rotation, 28, 20, null);
                            LineTo_(rotation, 29, 25);
                            LineTo_(rotation, 32, 15);
                            LineTo_(rotation, 35, 25);
                            LineTo_(rotation, 36, 20);
                        }
                        else
                        {
                            MoveToEx_(rotation, 28, 20, null);
                            LineTo_(rotation, 29, 25);
                            LineTo_(rotation, 31, 15);
                            LineTo_(rotation, 33, 25);
                            LineTo_(rotation, 34, 20);
                        }

                        break;
                }

                MoveToEx_(rotation, 0, 20, null);
                if (D.etat___ != 0)
                {
                    LineTo_(rotation, 36, 20);
                    Ellipse_(rotation, 36, 10, 56, 30);
                }
                else
                {
                    LineTo_(rotation, 40, 20);
                    Ellipse_(rotation, 40, 10, 60, 30);
                }

                // The outlet from x 64 uses etat2___, while the broken side branch of model 3 or
                // model 4 uses etat3___.
                SelectObject(D.etat2___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 64, 20, null);
                LineTo_(rotation, 100, 20);
                if (D.model___ == 3u)
                {
                    SelectObject(D.etat3___ != 0 ? truepen : falsepen);
                    MoveToEx_(rotation, 80, 10, null);
                    LineTo_(rotation, 84, 10);
                    MoveToEx_(rotation, 88, 10, null);
                    LineTo_(rotation, 92, 10);
                    MoveToEx_(rotation, 96, 10, null);
                    LineTo_(rotation, 100, 10);
                    LineTo_(rotation, 100, 6);
                    MoveToEx_(rotation, 100, 2, null);
                    LineTo_(rotation, 100, 0);
                }

                // Only model 4 continues to its left-hand broken branch; every other model in this
                // group is finished here.
                if (D.model___ != 4)
                {
                    return;
                }

                SelectObject(D.etat3___ != 0 ? truepen : falsepen);
                MoveToEx_(rotation, 20, 10, null);
                LineTo_(rotation, 16, 10);
                MoveToEx_(rotation, 12, 10, null);
                LineTo_(rotation, 8, 10);
                MoveToEx_(rotation, 4, 10, null);
                LineTo_(rotation, 0, 10);
                LineTo_(rotation, 0, 6);
                MoveToEx_(rotation, 0, 2, null);
                LineTo_(rotation, 0, 0);
                return;
            case 5u:
            case 6u:
            case 7u:
            case 8u:
            case 9u:
            case 10u:
            case 11u:
            case 12u:
            case 13u:
            case 14u:
            case 15u:
            case 18u:
            case 20u:
            case 22u:
                // Models 8 to 10 have no left stub, so etat1___ has no effect on them.
                if (D.model___ != 8 && D.model___ != 9 && D.model___ != 10)
                {
                    SelectObject(D.etat1___ != 0 ? truepen : falsepen);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 30, 20);
                }

                SelectObject(D.etat2___ != 0 ? truepen : falsepen);
                // Here the straight path at y 20 is chosen for models 5 to 7 or when D.etat___
                // equals exactly 1; otherwise the offset path at y 27 is painted with the etat2___
                // pen.
                if (D.model___ == 5u || D.model___ == 6u || D.model___ == 7u || D.etat___ == 1)
                {
                    MoveToEx_(rotation, 30, 20, null);
                    LineTo_(rotation, 100, 20);
                    return;
                }

                MoveToEx_(rotation, 30, 27, null);
                LineTo_(rotation, 70, 27);
                MoveToEx_(rotation, 70, 20, null);
                LineTo_(rotation, 100, 20);
                return;
        }
    }

    /// <summary>
    /// Flips D.etat___ once every 100 calls: calls 1 to 99 only raise the counter, and the 100th
    /// resets it and swaps the state. A nonzero state such as 1 becomes 0, and 0 becomes 1.
    /// </summary>
    public override void animate___()
    {
        gcount___++;
        if (gcount___ >= 100)
        {
            gcount___ = 0;
            D.etat___ = D.etat___ != 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// Writes connection points into the caller's parallel arrays from index 0 and stores the count
    /// in nconnexion[0]. The arrays must hold at least four entries, since model 15 produces four:
    /// left, right, bottom at (largeur___/2, 50) and top at (largeur___ - 40, 0). Values above 23
    /// match no case and report a count of 0.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx,
        ref decimal[] connexionsy)
    {
        uint num = 0u;
        switch (D.model___)
        {
            case 23u:
                connexiontype[num] = 3;
                connexionsx[num] = 0;
                connexionsy[num] = 20;
                num++;
                connexiontype[num] = 3;
                // The right-hand point follows largeur___, whereas model 19 below uses fixed
                // positions 50 and 100.
                connexionsx[num] = (int)D.largeur___;
                connexionsy[num] = 20;
                num++;
                break;
            case 21u:
                connexiontype[num] = 3;
                connexionsx[num] = 0;
                connexionsy[num] = 20;
                num++;
                connexiontype[num] = 3;
                connexionsx[num] = (int)D.largeur___;
                connexionsy[num] = 20;
                num++;
                break;
            case 19u:
                connexiontype[num] = 3;
                connexionsx[num] = 0;
                connexionsy[num] = 20;
                num++;
                connexiontype[num] = 3;
                connexionsx[num] = 50;
                connexionsy[num] = -20;
                num++;
                connexiontype[num] = 3;
                connexionsx[num] = 100;
                connexionsy[num] = 20;
                num++;
                break;
            case 0u:
            case 1u:
            case 2u:
            case 3u:
            case 4u:
            case 16u:
            case 17u:
            case 18u:
            case 20u:
                connexiontype[num] = 3;
                connexionsx[num] = 0;
                connexionsy[num] = 20;
                num++;
                connexiontype[num] = 3;
                connexionsx[num] = (int)D.largeur___;
                connexionsy[num] = 20;
                num++;
                if (D.model___ == 3)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = (int)D.largeur___;
                    connexionsy[num] = 0;
                    num++;
                }

                if (D.model___ == 4)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = 0;
                    connexionsy[num] = 0;
                    num++;
                }

                if (D.model___ == 18)
                {
                    // Model 18's stem point is the only one given type 2; every other point here
                    // is type 3.
                    connexiontype[num] = 2;
                    connexionsx[num] = (int)(D.largeur___ / 2u);
                    connexionsy[num] = -20;
                    num++;
                }

                if (D.model___ == 20)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = (int)(D.largeur___ / 2u);
                    connexionsy[num] = -20;
                    num++;
                }

                break;
            case 5u:
            case 6u:
            case 7u:
            case 8u:
            case 9u:
            case 10u:
            case 11u:
            case 12u:
            case 13u:
            case 14u:
            case 15u:
            case 22u:
                // Models 8 to 10 skip the left point, so their right point lands at index 0 and
                // their list is shorter by one.
                if (D.model___ != 8 && D.model___ != 9 && D.model___ != 10)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = 0;
                    connexionsy[num] = 20;
                    num++;
                }

                connexiontype[num] = 3;
                connexionsx[num] = (int)D.largeur___;
                connexionsy[num] = 20;
                num++;
                if (D.model___ == 13u || D.model___ == 14u || D.model___ == 15u)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = (int)(D.largeur___ / 2u);
                    connexionsy[num] = 50;
                    num++;
                }

                if (D.model___ == 7u || D.model___ == 10u)
                {
                    connexiontype[num] = 3;
                    connexionsx[num] = (int)(D.largeur___ / 2u);
                    connexionsy[num] = 0;
                    num++;
                }

                if (D.model___ == 15u)
                {
                    connexiontype[num] = 3;
                    // largeur___ - 40u is unsigned arithmetic: the default width of 100 gives 60.
                    // A width below 40 wraps around, and the unchecked int cast then gives the
                    // negative difference, so 30 gives -10.
                    connexionsx[num] = (int)(D.largeur___ - 40u);
                    connexionsy[num] = 0;
                    num++;
                }

                break;
        }

        nconnexion[0] = (int)num;
    }

    /// <summary>
    /// Looks up a property by numeric id and boxes the value into value. It returns 1 for an id it
    /// knows and 0 otherwise, leaving value untouched on 0. The boxed types differ by id: uint,
    /// int, float, double or char[].
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case 1342177280:
                value = D.model___;
                return 1;
            case 1342177279:
                value = D.pleaseredraw___;
                return 1;
            // Starts at 0 and then takes maxflux___ for models 21 and 23 or openprc___ for the
            // listed models; the two model sets do not overlap. Either value is narrowed to float,
            // so the default openprc___ of 10.0 becomes 10f.
            case 1342177281:
            {
                float num = 0f;
                if (D.model___ == 21u || D.model___ == 23u)
                {
                    num = (float)D.maxflux___;
                }

                if (D.model___ == 10u || D.model___ == 11u || D.model___ == 12u || D.model___ == 13u ||
                    D.model___ == 14u || D.model___ == 15u || D.model___ == 3u || D.model___ == 4u ||
                    D.model___ == 16u || D.model___ == 17u || D.model___ == 20u || D.model___ == 22u)
                {
                    num = (float)D.openprc___;
                }

                value = num;
                return 1;
            }
            case 514:
                value = D.flux___;
                return 1;
            case 1:
                value = D.hauteur___;
                return 1;
            case 0:
                value = D.largeur___;
                return 1;
            case 3:
                // Always reports 0 whatever the state.
                value = 0;
                return 1;
            case 8:
                value = D.desi___;
                return 1;
            case 9:
                value = D.fourni___;
                return 1;
            case 5:
                value = D.posx___;
                return 1;
            case 6:
                value = D.posy___;
                return 1;
            case 2:
                // Boxed as uint although the field is an int, while setproperties___ for the same
                // id unboxes an int.
                value = (uint)D.selectionne___;
                return 1;
            case 4:
                value = (int)D.rotation___;
                return 1;
            case 7:
                value = D.ref___;
                return 1;
            // flag is always true, so models 21 and 23 skip both outer blocks and, like models 11
            // and 12, return r___. Models 0, 1, 5, 6, 8, 9, 10, 18, 20 and 22 return openprc___ as
            // a float, and models 2, 3 and 4 return r___. Models 7, 13 to 17 and 19 reach the
            // break and return 0.
            case 257:
            {
                var flag = true;
                if (!flag || (D.model___ != 21 && D.model___ != 23))
                {
                    if (!flag || (D.model___ != 11 && D.model___ != 12))
                    {
                        if (D.model___ == 0 || D.model___ == 1)
                        {
                            var num3 = (float)D.openprc___;
                            value = num3;
                            return 1;
                        }

                        if (D.model___ == 8 || D.model___ == 9 || D.model___ == 10 || D.model___ == 18 ||
                            D.model___ == 20 || D.model___ == 22)
                        {
                            var num4 = (float)D.openprc___;
                            value = num4;
                            return 1;
                        }

                        if (D.model___ == 11 || D.model___ == 12)
                        {
                            var num5 = (float)D.openprc___;
                            value = num5;
                            return 1;
                        }

                        if (D.model___ == 5 || D.model___ == 6)
                        {
                            var num6 = (float)D.openprc___;
                            value = num6;
                            return 1;
                        }

                        if (D.model___ != 2 && D.model___ != 3 && D.model___ != 4)
                        {
                            break;
                        }

                        var num7 = D.r___;
                        value = num7;
                        return 1;
                    }
                }

                var num2 = D.r___;
                value = num2;
                return 1;
            }
            // Each read of this id also sets valdalor___ to 1. Every model from 0 to 23 gets one
            // of four fixed uint constants, and several models share the same constant. Any other
            // model value still returns 1 but leaves value unchanged.
            case 1719109785:
                D.valdalor___ = 1;
                if (D.model___ == 0 || D.model___ == 1)
                {
                    value = 2147483651u;
                    return 1;
                }

                if (D.model___ == 2)
                {
                    value = 2147483656u;
                    return 1;
                }

                if (D.model___ == 3)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 4)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 5 || D.model___ == 6)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 7)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 8 || D.model___ == 9)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 10)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 11 || D.model___ == 12)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 13 || D.model___ == 14)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 15)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 16 || D.model___ == 17)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 18)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 19)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 20)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 21)
                {
                    value = 2147483668u;
                    return 1;
                }

                if (D.model___ == 22)
                {
                    value = 3221225478u;
                    return 1;
                }

                if (D.model___ == 23)
                {
                    value = 2147483668u;
                    return 1;
                }

                return 1;
        }

        return 0;
    }

    /// <summary>
    /// Stores a property by id and returns 1 when the id is accepted. Each case unboxes with a cast
    /// to one exact type, such as int, float or char[], so a value boxed as any other type throws
    /// InvalidCastException. Ids 0 and 1 are refused, so those two values keep the settings made in
    /// dllinit___.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            case 1342177279:
                D.pleaseredraw___ = (int)value;
                return 1;
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                D.selectionne___ = (int)value;
                return 1;
            // Accepted but ignored, matching getproperties___, which always reports 0 for this id.
            case 3:
                return 1;
            case 4:
                // The int is reinterpreted as uint, so a negative value wraps, for example -90
                // becomes 4294967206.
                D.rotation___ = (uint)(int)value;
                return 1;
            case 5:
                D.posx___ = (int)value;
                return 1;
            case 6:
                D.posy___ = (int)value;
                return 1;
            case 7:
                // Stores the caller's array itself, replacing the 512-element array from
                // dllinit___. validatedata___ marshals this field as a fixed array of 512, so the
                // array is expected to keep that length.
                D.ref___ = (char[])value;
                return 1;
            case 8:
                D.desi___ = (char[])value;
                return 1;
            case 9:
                D.fourni___ = (char[])value;
                return 1;
            case 513:
                D.unit___ = (int)value;
                return 1;
            case 514:
                D.flux___ = (float)value;
                return 1;
            case 4610:
                D.signedflux___ = (float)value;
                return 1;
            // The boxed value must be a float; it is widened to double when stored in GR___.
            case 515:
            {
                var num = 0f;
                num = (float)value;
                D.GR___ = num;
                return 1;
            }
            // The four state ids only request a redraw when the value actually changes. They set
            // bits 0 and 1 of pleaseredraw___, so sending the same value again leaves the redraw
            // flags alone.
            case 1610612736:
                if (D.etat1___ != (int)value)
                {
                    D.etat1___ = (int)value;
                    D.pleaseredraw___ |= 3;
                }

                return 1;
            case 1610612737:
                if (D.etat2___ != (int)value)
                {
                    D.etat2___ = (int)value;
                    D.pleaseredraw___ |= 3;
                }

                return 1;
            case 1610612738:
                if (D.etat___ != (int)value)
                {
                    D.etat___ = (int)value;
                    D.pleaseredraw___ |= 3;
                }

                return 1;
            case 1610612739:
                if (D.etat3___ != (int)value)
                {
                    D.etat3___ = (int)value;
                    D.pleaseredraw___ |= 3;
                }

                return 1;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Reports no clickable zones; only the count is written and the other arrays are left as
    /// passed.
    /// </summary>
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        nactionzones[0] = 0;
    }

    /// <summary>
    /// Resets the run-time values but keeps the model, geometry, openprc___, maxflux___, etat___
    /// and etat3___. r___ depends on the current model, 0 for models 21 and 23 and 1E+07 for all
    /// others, so setconf___ must run before init___ for r___ to match a newly chosen model.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.debit___ = 0.0;
        if (D.model___ == 21 || D.model___ == 23)
        {
            D.r___ = 0f;
        }
        else
        {
            D.r___ = 1E+07f;
        }

        D.flux___ = 0f;
        D.signedflux___ = 0f;
        D.lastdeltap___ = 0.0;
        D.runcount___ = 0u;
        D.phase___ = 0u;
        D.GR___ = 0.0;
        D.lastvalue___ = 0.0;
        D.valdalor___ = 0;
        D.lastelecval___ = 0.0;
    }

    /// <summary>
    /// Ignores every event, consistent with getactionzones___ reporting no zones.
    /// </summary>
    public override void mouseevent___(int _event, int zone)
    {
    }

    /// <summary>
    /// Given a connection index, writes at most one linked index into list[0] and returns how many
    /// it wrote. XOR with 1 pairs the indices: 0 gives 1, 1 gives 0, 2 gives 3. Models 8 and 9
    /// never link. Models 11 and 12 link only while D.etat___ is nonzero. Models 13 and 14 link
    /// only while it is nonzero and only for index 0 or 1. Every other model always links.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
        if (D.model___ == 8 || D.model___ == 9)
        {
            return 0;
        }

        if (D.model___ == 11 || D.model___ == 12)
        {
            if (D.etat___ == 0)
            {
                return 0;
            }

            list[0] = num ^ 1u;
            return 1;
        }

        if (D.model___ == 13 || D.model___ == 14)
        {
            if (D.etat___ != 0)
            {
                if (num == 0u)
                {
                    list[0] = 1u;
                    return 1;
                }

                if (num == 1u)
                {
                    list[0] = 0u;
                    return 1;
                }
            }

            return 0;
        }

        list[0] = num ^ 1u;
        return 1;
    }

    /// <summary>
    /// Must run before validatedata___ because it creates acodata. It sets the default geometry and
    /// parameters, sizes the unmanaged block from the marshalled layout of datas, copies D into it
    /// and returns the block's pointer to the host. The three 512-character arrays are created only
    /// after this first copy.
    /// </summary>
    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        D.hauteur___ = 40u;
        D.largeur___ = 100u;
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.openprc___ = 10.0;
        D.maxflux___ = 2.0;
        // The size comes from the declared layout of datas, so adding, removing or reordering
        // fields there changes datasize and every offset the host sees.
        datasize = (uint)Marshal.SizeOf(D);
        var num = Marshal.AllocHGlobal((int)datasize);
        // false means nothing already in the new block is released before the copy.
        Marshal.StructureToPtr(D, num, false);
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = num;
        return num;
    }

    /// <summary>
    /// Stores the number the host passes; the shown code does not read num___ anywhere.
    /// </summary>
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    /// <summary>
    /// true copies D out to the unmanaged block; false refills the existing D object in place from
    /// the block, so references returned earlier by getD still see the new values.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read)
        {
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

    /// <summary>
    /// Reports the current model and the variant count of 24, and returns an empty properties
    /// object.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        var result = new properties();
        model = D.model___;
        nmodel = NMODELS;
        return result;
    }

    /// <summary>
    /// uint.MaxValue means keep the current model. A real change sets pleaseredraw___ bits 0 to 3
    /// and returns 2, while the same model or uint.MaxValue returns 0. init___ is not called here,
    /// so r___ keeps the value chosen for the previous model until init___ runs.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
        var num = 0;
        if (model != uint.MaxValue && D.model___ != model)
        {
            D.pleaseredraw___ |= 15;
            D.model___ = model;
            num |= 2;
        }

        return num;
    }

    /// <summary>
    /// Sequential layout with 8-byte packing makes field order the unmanaged layout, so this order
    /// must match what the host expects in the block from dllinit___.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public uint rotation___;
        public uint largeur___;
        public uint hauteur___;
        public int selectionne___;

        /// <summary>
        /// Selects the variant, 0 to 23; draw___, visudraw___, getconnexion___ and the property
        /// lookups all branch on it.
        /// </summary>
        public uint model___;

        /// <summary>
        /// Chooses the pen for the first flow segment in visudraw___: zero selects falsepen, and
        /// any other value, including the -1 set by init___, selects truepen.
        /// </summary>
        public int etat1___;

        public int etat2___;

        /// <summary>
        /// Defaults to 10.0 in dllinit___ and is reported narrowed to float by getproperties___.
        /// </summary>
        public double openprc___;

        /// <summary>
        /// Drives geometry rather than pen colour: draw___ and visudraw___ move the circle,
        /// triangles and line paths by it, animate___ toggles it, and getlinkedconnexion___ gates
        /// links on it.
        /// </summary>
        public int etat___;

        public int etat3___;

        /// <summary>
        /// Each text field marshals as a fixed run of 512 elements inside the unmanaged block.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] @ref___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;

        public double debit___;

        public int unit___;

        public uint instance___;

        public uint num___;

        /// <summary>
        /// init___ sets this to 0 for models 21 and 23 and to 1E+07 for all other models.
        /// </summary>
        public float r___;

        public float flux___;

        public float signedflux___;

        public double lastdeltap___;

        public uint runcount___;

        public uint phase___;

        public double GR___;

        public double maxflux___;

        public double lastvalue___;

        public int valdalor___;

        public double lastelecval___;

        /// <summary>
        /// Bit field of redraw requests: the state setters raise bits 0 and 1, setconf___ raises
        /// bits 0 to 3, and draw___ clears bit 0.
        /// </summary>
        public int pleaseredraw___;
    }

    /// <summary>
    /// Empty placeholder returned by getconf___.
    /// </summary>
    private class properties
    {
    }
}
