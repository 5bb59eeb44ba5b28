/*
 * Simulates and draws a seven-segment display component for the lorvenor.asi host, in two models
 * chosen by D.model___. Model 0 reads a four-bit value plus a point input and decodes it into
 * segments with boolean formulas; model 1 reads one input per segment plus the point. On each step
 * run___ compares input voltages with D.tension, stores the resulting 0/1 states in D, sets redraw
 * bits in D.pleaseredraw___, and passes the voltages on scaled by 10/11. draw___ paints the body,
 * labels and filled segments and clears bit 0; visudraw___ repaints the pin stubs in state colours
 * and clears bit 1. All state lives in the marshalled datas object D, which dllinit___ copies into
 * an unmanaged block that validatedata___ keeps in sync in either direction.
 */
using lorvenor;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Each override reads or writes the one datas instance D, and the model switches in draw___,
/// visudraw___, run___ and getconnexion___ must stay in step: pin index i in getconnexion___ is
/// matrixin[i] in run___ and the stub drawn at the same coordinates.
/// </summary>
public class asi_7seg : lorvenor.asi.asiobj
{
    /// <summary>
    /// Returns the datas object itself; because datas is a class, the caller gets a reference to
    /// live state, not a snapshot.
    /// </summary>
    public override object getD()
    {
        return D;
    }

    /// <summary>
    /// Paints the static picture for the current model: outline, pin stubs, pin labels, then every
    /// segment whose state is set, filled with the black stock brush. Any model other than 0 or 1
    /// paints nothing but still clears the redraw bit.
    /// </summary>
    public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
    {
        // One 3x2 buffer of (x, y) pairs is refilled for every triangle; each Polygon_ call reads
        // it before the next assignments overwrite it.
        decimal[,] points;
        lorvenor.asi.Rect r = new lorvenor.asi.Rect();

        // Clears only bit 0 (the static-picture request); bit 1 stays for visudraw___ to clear.
        D.pleaseredraw___ &= 0xFE;

        lorvenor.asi.resetminmax();

        SelectObject(staticpen);

        switch (D.model___)
        {
            case 0:
                points = new decimal[3, 2];

                // Body outline for model 0: a rectangle from x 10 to 60 and y 0 to 80.
                MoveToEx_(rotation, 10, 0, null);
                LineTo_(rotation, 60, 0);
                LineTo_(rotation, 60, 80);
                LineTo_(rotation, 10, 80);
                LineTo_(rotation, 10, 0);

                // Five pin stubs from y 80 to 90 whose lower ends land on x 20, 30, 40, 50 and 60,
                // the same points getconnexion___ reports; the last three start a little to the
                // left, so they slant.
                MoveToEx_(rotation, 20, 80, null);
                LineTo_(rotation, 20, 90);
                MoveToEx_(rotation, 30, 80, null);
                LineTo_(rotation, 30, 90);
                MoveToEx_(rotation, 39, 80, null);
                LineTo_(rotation, 40, 90);
                MoveToEx_(rotation, 47, 80, null);
                LineTo_(rotation, 50, 90);
                MoveToEx_(rotation, 55, 80, null);
                LineTo_(rotation, 60, 90);

                SetBkMode(0);

                // Labels dp, d, c, b, a are centred in 5- to 10-unit boxes just above the stubs,
                // left to right, matching matrixin indices 0 to 4 in run___.
                r.left = 15; r.right = 25; r.top = 70; r.bottom = 80;
                DrawText_(rotation, "dp", 2, ref r, 293u);
                r.left = 28; r.right = 33; r.top = 70; r.bottom = 80;
                DrawText_(rotation, "d", 1, ref r, 293u);
                r.left = 36; r.right = 41; r.top = 70; r.bottom = 80;
                DrawText_(rotation, "c", 1, ref r, 293u);
                r.left = 44; r.right = 49; r.top = 70; r.bottom = 80;
                DrawText_(rotation, "b", 1, ref r, 293u);
                r.left = 52; r.right = 57; r.top = 70; r.bottom = 80;
                DrawText_(rotation, "a", 1, ref r, 293u);

                // dessiner bas
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Decodes the bar at y 5..9 from the four bits, with a as the lowest bit and d the
                // highest. Worked values: all zero (value 0) matches c==0 && a==0 and fills it;
                // only a set (value 1) matches no term and leaves it empty; a, b, c set (value 7)
                // matches d==0 && b!=0 and fills it.
                if (
                    (D.d == 0 && D.b != 0) ||
                    (D.c != 0 && D.b != 0) ||
                    (D.c == 0 && D.a == 0) ||
                    (D.d == 0 && D.c != 0 && D.a != 0) ||
                    (D.d != 0 && D.b == 0 && D.a == 0) ||
                    (D.d != 0 && D.c == 0 && D.b == 0))
                {
                    // Every bar is two triangles forming a trapezoid: here the wide edge runs x
                    // 17..49 at y 5 and the narrow edge x 21..45 at y 9.
                    points[0, 0] = 17; points[0, 1] = 5;
                    points[1, 0] = 49; points[1, 1] = 5;
                    points[2, 0] = 21; points[2, 1] = 9;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 21; points[0, 1] = 9;
                    points[1, 0] = 49; points[1, 1] = 5;
                    points[2, 0] = 45; points[2, 1] = 9;
                    Polygon_(rotation, points, 3);
                }
                // dessiner haut droit
                if (
                    (D.d == 0 && D.c == 0) ||
                    (D.d == 0 && D.b != 0 && D.a != 0) ||
                    (D.d != 0 && D.b == 0 && D.a != 0) ||
                    (D.d != 0 && D.c == 0 && D.a == 0) ||
                    (D.d == 0 && D.b == 0 && D.a == 0))
                {
                    // Bar at x 45..49, y 7..35. For value 1 the first term d==0 && c==0 matches,
                    // and for value 7 the term d==0 && b!=0 && a!=0 matches, so it is filled in
                    // both.
                    points[0, 0] = 49; points[0, 1] = 7;
                    points[1, 0] = 49; points[1, 1] = 35;
                    points[2, 0] = 45; points[2, 1] = 11;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 45; points[0, 1] = 11;
                    points[1, 0] = 49; points[1, 1] = 35;
                    points[2, 0] = 45; points[2, 1] = 31;
                    Polygon_(rotation, points, 3);
                }
                // dessiner bas droit
                if (
                    (D.c == 0 && D.b == 0) ||
                    (D.d == 0 && D.c != 0) ||
                    (D.d != 0 && D.c == 0) ||
                    (D.b == 0 && D.a != 0) ||
                    (D.c == 0 && D.a != 0)
                    )
                {
                    // Bar at x 45..49, y 37..65. Value 1 matches c==0 && b==0 and value 7 matches
                    // d==0 && c!=0, so with the bar above, both digits fill the two bars at x
                    // 45..49.
                    points[0, 0] = 49; points[0, 1] = 37;
                    points[1, 0] = 49; points[1, 1] = 65;
                    points[2, 0] = 45; points[2, 1] = 41;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 45; points[0, 1] = 41;
                    points[1, 0] = 49; points[1, 1] = 65;
                    points[2, 0] = 45; points[2, 1] = 61;
                    Polygon_(rotation, points, 3);
                }
                // dessiner haut
                if (
                    (D.d != 0 && D.b == 0) ||
                    (D.c == 0 && D.b != 0 && D.a != 0) ||
                    (D.c != 0 && D.b != 0 && D.a == 0) ||
                    (D.d == 0 && D.c == 0 && D.a == 0) ||
                    (D.c != 0 && D.b == 0 && D.a != 0)
                    )
                {
                    // Bar at y 63..67, spanning x 17..49. Value 0 matches d==0 && c==0 && a==0 and
                    // fills it; values 1 and 7 match no term and leave it empty.
                    points[0, 0] = 45; points[0, 1] = 63;
                    points[1, 0] = 49; points[1, 1] = 67;
                    points[2, 0] = 21; points[2, 1] = 63;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 21; points[0, 1] = 63;
                    points[1, 0] = 17; points[1, 1] = 67;
                    points[2, 0] = 49; points[2, 1] = 67;
                    Polygon_(rotation, points, 3);
                }
                // dessiner haut gauche
                if (
                    (D.c == 0 && D.a == 0) ||
                    (D.b != 0 && D.a == 0) ||
                    (D.d != 0 && D.c != 0) ||
                    (D.d != 0 && D.c == 0 && D.b != 0)
                    )
                {
                    // Bar at x 17..21, y 37..65. Value 15 (all bits set) matches d!=0 && c!=0,
                    // value 0 matches c==0 && a==0, and value 1 matches nothing.
                    points[0, 0] = 17; points[0, 1] = 37;
                    points[1, 0] = 17; points[1, 1] = 65;
                    points[2, 0] = 21; points[2, 1] = 41;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 21; points[0, 1] = 41;
                    points[1, 0] = 17; points[1, 1] = 65;
                    points[2, 0] = 21; points[2, 1] = 61;
                    Polygon_(rotation, points, 3);
                }
                // dessiner bas gauche
                if (
                    (D.b == 0 && D.a == 0) ||
                    (D.d != 0 && D.c == 0) ||
                    (D.d != 0 && D.b != 0) ||
                    (D.c != 0 && D.a == 0) ||
                    (D.d == 0 && D.c != 0 && D.b == 0)
                    )
                {
                    // Bar at x 17..21, y 7..35. Value 0 matches b==0 && a==0 and value 15 matches
                    // d!=0 && b!=0; value 7 matches none of the five terms.
                    points[0, 0] = 17; points[0, 1] = 7;
                    points[1, 0] = 17; points[1, 1] = 35;
                    points[2, 0] = 21; points[2, 1] = 11;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 21; points[0, 1] = 11;
                    points[1, 0] = 17; points[1, 1] = 35;
                    points[2, 0] = 21; points[2, 1] = 31;
                    Polygon_(rotation, points, 3);
                }
                // dessiner milieu
                if (
                    (D.c == 0 && D.b != 0) ||
                    (D.d != 0 && D.c == 0) ||
                    (D.d != 0 && D.b != 0) ||
                    (D.d == 0 && D.c != 0 && D.b == 0) ||
                    (D.c != 0 && D.b == 0 && D.a != 0) ||
                    (D.c != 0 && D.b != 0 && D.a == 0)
                    )
                {
                    // Middle bar built from four triangles: two inner triangles make the rectangle
                    // x 21..45, y 33..39, and the outer two add points at x 18 and x 48, giving a
                    // six-sided bar. Value 0 matches no term and leaves it empty; value 15 matches
                    // d!=0 && b!=0 and fills it.
                    points[0, 0] = 21; points[0, 1] = 33;
                    points[1, 0] = 18; points[1, 1] = 36;
                    points[2, 0] = 21; points[2, 1] = 39;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 21; points[0, 1] = 33;
                    points[1, 0] = 21; points[1, 1] = 39;
                    points[2, 0] = 45; points[2, 1] = 33;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 45; points[0, 1] = 33;
                    points[1, 0] = 21; points[1, 1] = 39;
                    points[2, 0] = 45; points[2, 1] = 39;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 45; points[0, 1] = 33;
                    points[1, 0] = 45; points[1, 1] = 39;
                    points[2, 0] = 48; points[2, 1] = 36;
                    Polygon_(rotation, points, 3);
                }
                // dessiner point
                if (D.dp != 0)
                {
                    // Point is a 4x4 square at x 52..56, y 63..67, drawn as two triangles; it
                    // depends only on dp, not on the decoded value.
                    points[0, 0] = 52; points[0, 1] = 63;
                    points[1, 0] = 52; points[1, 1] = 67;
                    points[2, 0] = 56; points[2, 1] = 63;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 56; points[0, 1] = 63;
                    points[1, 0] = 56; points[1, 1] = 67;
                    points[2, 0] = 52; points[2, 1] = 67;
                    Polygon_(rotation, points, 3);
                }
                // Restoring the null brush keeps shapes drawn after this pass from being filled
                // black.
                SelectObject(GetStockObject(NULL_BRUSH));
                break;
            // Model 1: every segment follows its own input, with no decoding.
            case 1:
                points = new decimal[3, 2];

                // Body outline for model 1: x 10 to 70, y 0 to 85.
                MoveToEx_(rotation, 10, 0, null);
                LineTo_(rotation, 70, 0);
                LineTo_(rotation, 70, 85);
                LineTo_(rotation, 10, 85);
                LineTo_(rotation, 10, 0);

                // Eight horizontal stubs from x 0 to 10 at y 10, 20, … 80, one per input in the
                // order a, b, c, d, e, f, g, dp, matching getconnexion___ and matrixin indices 0
                // to 7.
                MoveToEx_(rotation, 0, 10, null);
                LineTo_(rotation, 10, 10);
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, 10, 20);
                MoveToEx_(rotation, 0, 30, null);
                LineTo_(rotation, 10, 30);
                MoveToEx_(rotation, 0, 40, null);
                LineTo_(rotation, 10, 40);
                MoveToEx_(rotation, 0, 50, null);
                LineTo_(rotation, 10, 50);
                MoveToEx_(rotation, 0, 60, null);
                LineTo_(rotation, 10, 60);
                MoveToEx_(rotation, 0, 70, null);
                LineTo_(rotation, 10, 70);
                MoveToEx_(rotation, 0, 80, null);
                LineTo_(rotation, 10, 80);

                SetBkMode(0);

                // Each label sits in a box at x 13..18 centred on its stub's y; the dp box is
                // wider (x 13..20) for two characters.
                r.left = 13; r.right = 18; r.top = 7; r.bottom = 12;
                DrawText_(rotation, "a", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 17; r.bottom = 22;
                DrawText_(rotation, "b", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 27; r.bottom = 32;
                DrawText_(rotation, "c", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 37; r.bottom = 42;
                DrawText_(rotation, "d", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 47; r.bottom = 52;
                DrawText_(rotation, "e", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 57; r.bottom = 62;
                DrawText_(rotation, "f", 1, ref r, 293u);
                r.left = 13; r.right = 18; r.top = 67; r.bottom = 72;
                DrawText_(rotation, "g", 1, ref r, 293u);
                r.left = 13; r.right = 20; r.top = 77; r.bottom = 82;
                DrawText_(rotation, "dp", 2, ref r, 293u);

                SelectObject(GetStockObject(BLACK_BRUSH));

                // Model 1 bars reuse the model 0 shapes moved by +7 in x and +5 in y: the model 0
                // bar from (17,5)-(49,5) becomes (24,10)-(56,10) here.
                if (D.segm_a != 0)
                {
                    points[0, 0] = 24; points[0, 1] = 10;
                    points[1, 0] = 56; points[1, 1] = 10;
                    points[2, 0] = 28; points[2, 1] = 14;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 28; points[0, 1] = 14;
                    points[1, 0] = 56; points[1, 1] = 10;
                    points[2, 0] = 52; points[2, 1] = 14;
                    Polygon_(rotation, points, 3);
                }
                // Bar at x 52..56, y 12..40, the model 0 bar at x 45..49, y 7..35 moved by (+7,
                // +5).
                if (D.segm_b != 0)
                {
                    points[0, 0] = 56; points[0, 1] = 12;
                    points[1, 0] = 56; points[1, 1] = 40;
                    points[2, 0] = 52; points[2, 1] = 16;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 52; points[0, 1] = 16;
                    points[1, 0] = 56; points[1, 1] = 40;
                    points[2, 0] = 52; points[2, 1] = 36;
                    Polygon_(rotation, points, 3);
                }
                if (D.segm_c != 0)
                {
                    points[0, 0] = 56; points[0, 1] = 42;
                    points[1, 0] = 56; points[1, 1] = 70;
                    points[2, 0] = 52; points[2, 1] = 46;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 52; points[0, 1] = 46;
                    points[1, 0] = 56; points[1, 1] = 70;
                    points[2, 0] = 52; points[2, 1] = 66;
                    Polygon_(rotation, points, 3);
                }
                // Bar at y 68..72, the model 0 bar at y 63..67 moved by (+7, +5).
                if (D.segm_d != 0)
                {
                    points[0, 0] = 52; points[0, 1] = 68;
                    points[1, 0] = 56; points[1, 1] = 72;
                    points[2, 0] = 28; points[2, 1] = 68;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 28; points[0, 1] = 68;
                    points[1, 0] = 24; points[1, 1] = 72;
                    points[2, 0] = 56; points[2, 1] = 72;
                    Polygon_(rotation, points, 3);
                }
                if (D.segm_e != 0)
                {
                    points[0, 0] = 24; points[0, 1] = 42;
                    points[1, 0] = 24; points[1, 1] = 70;
                    points[2, 0] = 28; points[2, 1] = 46;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 28; points[0, 1] = 46;
                    points[1, 0] = 24; points[1, 1] = 70;
                    points[2, 0] = 28; points[2, 1] = 66;
                    Polygon_(rotation, points, 3);
                }
                if (D.segm_f != 0)
                {
                    points[0, 0] = 24; points[0, 1] = 12;
                    points[1, 0] = 24; points[1, 1] = 40;
                    points[2, 0] = 28; points[2, 1] = 16;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 28; points[0, 1] = 16;
                    points[1, 0] = 24; points[1, 1] = 40;
                    points[2, 0] = 28; points[2, 1] = 36;
                    Polygon_(rotation, points, 3);
                }
                // Same six-sided middle bar as model 0, moved by (+7, +5): rectangle x 28..52, y
                // 38..44, with points at x 25 and 55.
                if (D.segm_g != 0)
                {
                    points[0, 0] = 28; points[0, 1] = 38;
                    points[1, 0] = 25; points[1, 1] = 41;
                    points[2, 0] = 28; points[2, 1] = 44;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 28; points[0, 1] = 38;
                    points[1, 0] = 28; points[1, 1] = 44;
                    points[2, 0] = 52; points[2, 1] = 38;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 52; points[0, 1] = 38;
                    points[1, 0] = 28; points[1, 1] = 44;
                    points[2, 0] = 52; points[2, 1] = 44;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 52; points[0, 1] = 38;
                    points[1, 0] = 52; points[1, 1] = 44;
                    points[2, 0] = 55; points[2, 1] = 41;
                    Polygon_(rotation, points, 3);
                }
                // Point square at x 59..63, y 68..72, the model 0 square moved by (+7, +5).
                if (D.segm_dp != 0)
                {
                    points[0, 0] = 59; points[0, 1] = 68;
                    points[1, 0] = 59; points[1, 1] = 72;
                    points[2, 0] = 63; points[2, 1] = 68;
                    Polygon_(rotation, points, 3);
                    points[0, 0] = 63; points[0, 1] = 68;
                    points[1, 0] = 63; points[1, 1] = 72;
                    points[2, 0] = 59; points[2, 1] = 72;
                    Polygon_(rotation, points, 3);
                }
                SelectObject(GetStockObject(NULL_BRUSH));
                break;
        }
    }


    /// <summary>
    /// Repaints only the pin stubs, over the ones draw___ painted, choosing truepen or falsepen
    /// from the states stored by the last run___; no segment is repainted here.
    /// </summary>
    public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
    {
        // Clears only bit 1 (the state-colour request), leaving bit 0 for draw___.
        D.pleaseredraw___ &= 0xFD;

        switch (D.model___)
        {
            case 0:
                // Each stub is redrawn with exactly the coordinates used in draw___, so the
                // coloured line covers the static one; changing one set without the other leaves
                // two lines.
                if (D.dp != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 20, 80, null);
                    LineTo_(rotation, 20, 90);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 20, 80, null);
                    LineTo_(rotation, 20, 90);
                }

                if (D.d != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 30, 80, null);
                    LineTo_(rotation, 30, 90);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 30, 80, null);
                    LineTo_(rotation, 30, 90);
                }

                if (D.c != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 39, 80, null);
                    LineTo_(rotation, 40, 90);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 39, 80, null);
                    LineTo_(rotation, 40, 90);
                }

                if (D.b != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 47, 80, null);
                    LineTo_(rotation, 50, 90);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 47, 80, null);
                    LineTo_(rotation, 50, 90);
                }

                if (D.a != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 55, 80, null);
                    LineTo_(rotation, 60, 90);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 55, 80, null);
                    LineTo_(rotation, 60, 90);
                }

                break;
            case 1:
                // Model 1 stubs follow segm_a to segm_dp at y 10 to 80, the same order as the
                // labels and as getconnexion___.
                if (D.segm_a != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 10, 10);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 10, 10);
                }

                if (D.segm_b != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 10, 20);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 10, 20);
                }

                if (D.segm_c != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                }

                if (D.segm_d != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 40, null);
                    LineTo_(rotation, 10, 40);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 40, null);
                    LineTo_(rotation, 10, 40);
                }

                if (D.segm_e != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 50, null);
                    LineTo_(rotation, 10, 50);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 50, null);
                    LineTo_(rotation, 10, 50);
                }

                if (D.segm_f != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 60, null);
                    LineTo_(rotation, 10, 60);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 60, null);
                    LineTo_(rotation, 10, 60);
                }

                if (D.segm_g != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 70, null);
                    LineTo_(rotation, 10, 70);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 70, null);
                    LineTo_(rotation, 10, 70);
                }

                if (D.segm_dp != 0)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0, 80, null);
                    LineTo_(rotation, 10, 80);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 80, null);
                    LineTo_(rotation, 10, 80);
                }

                break;
        }
    }

    /// <summary>
    /// Stores the number the host assigns to this instance; nothing else here reads it.
    /// </summary>
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    /// <summary>
    /// Converts input voltages to 0/1 states, records changes for redraw, and, while D.valdalor___
    /// is 0, writes scaled pass-through values and flags to matrixout and matrixwrite. The pin
    /// count per model (5 or 8) must match getconnexion___, or the indices run past the host's
    /// arrays.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        int busnonconnecte = 0;

        switch (D.model___)
        {
            case 0:
                // A pin counts as 1 only when strictly above D.tension: with the default 12, an
                // input of 12.0 gives 0 and 12.1 gives 1. Index 4 is a and index 0 is dp, matching
                // the left-to-right labels dp, d, c, b, a.
                int a = (matrixin[4] > D.tension ? 1 : 0);
                int b = (matrixin[3] > D.tension ? 1 : 0);
                int c = (matrixin[2] > D.tension ? 1 : 0);
                int d = (matrixin[1] > D.tension ? 1 : 0);
                int dp = (matrixin[0] > D.tension ? 1 : 0);
                // Only a state that actually changed sets bits 1 and 2 (value 3), so a steady
                // input causes no repaint; either pass clears its own bit when it runs.
                if (D.dp != dp)
                {
                    D.dp = dp; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.d != d)
                {
                    D.d = d; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.c != c)
                {
                    D.c = c; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.b != b)
                {
                    D.b = b; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.a != a)
                {
                    D.a = a; D.pleaseredraw___ |= 1 | 2;
                }
                // Once the host has queried PROPERTIE_CONF___, valdalor___ is 1 and this block is
                // skipped, so matrixout and matrixwrite are left as the host had them.
                if (D.valdalor___ == 0) {
                    if (busnonconnecte != 0)
                    {
                        matrixwrite[0] = 7; matrixwrite[1] = 7; matrixwrite[2] = 7; matrixwrite[3] = 7; matrixwrite[4] = 7;
                    }
                    else
                    {
                        // Each output is the input times 10/11: 11 V gives 10 V, and 12 V gives
                        // about 10.91 V.
                        matrixout[0] = matrixin[0] * 10.0 / 11.0;
                        matrixout[1] = matrixin[1] * 10.0 / 11.0;
                        matrixout[2] = matrixin[2] * 10.0 / 11.0;
                        matrixout[3] = matrixin[3] * 10.0 / 11.0;
                        matrixout[4] = matrixin[4] * 10.0 / 11.0;
                        // A value of 1 in matrixwrite is set for every pin whose matrixout value
                        // was written just above.
                        matrixwrite[0] = 1; matrixwrite[1] = 1; matrixwrite[2] = 1; matrixwrite[3] = 1; matrixwrite[4] = 1;
                    }
                }
                break;
            case 1:
                // Model 1 maps indices straight to segments: 0 is a through 6 is g, and 7 is the
                // point.
                int ssega = (matrixin[0] > D.tension ? 1 : 0);
                int ssegb = (matrixin[1] > D.tension ? 1 : 0);
                int ssegc = (matrixin[2] > D.tension ? 1 : 0);
                int ssegd = (matrixin[3] > D.tension ? 1 : 0);
                int sseg_e = (matrixin[4] > D.tension ? 1 : 0);
                int ssegf = (matrixin[5] > D.tension ? 1 : 0);
                int ssegg = (matrixin[6] > D.tension ? 1 : 0);
                int ssegdp = (matrixin[7] > D.tension ? 1 : 0);
                if (D.segm_a != ssega)
                {
                    D.segm_a = ssega; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_b != ssegb)
                {
                    D.segm_b = ssegb; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_c != ssegc)
                {
                    D.segm_c = ssegc; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_d != ssegd)
                {
                    D.segm_d = ssegd; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_e != sseg_e)
                {
                    D.segm_e = sseg_e; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_f != ssegf)
                {
                    D.segm_f = ssegf; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_g != ssegg)
                {
                    D.segm_g = ssegg; D.pleaseredraw___ |= 1 | 2;
                }
                if (D.segm_dp != ssegdp)
                {
                    D.segm_dp = ssegdp; D.pleaseredraw___ |= 1 | 2;
                }
                // Same gate as model 0: outputs are written only while valdalor___ is 0.
                if (D.valdalor___ == 0) {
                    // Scaled by 10/11 for all eight pins, as in model 0.
                    matrixout[0] = matrixin[0] * 10.0 / 11.0;
                    matrixout[1] = matrixin[1] * 10.0 / 11.0;
                    matrixout[2] = matrixin[2] * 10.0 / 11.0;
                    matrixout[3] = matrixin[3] * 10.0 / 11.0;
                    matrixout[4] = matrixin[4] * 10.0 / 11.0;
                    matrixout[5] = matrixin[5] * 10.0 / 11.0;
                    matrixout[6] = matrixin[6] * 10.0 / 11.0;
                    matrixout[7] = matrixin[7] * 10.0 / 11.0;
                    if (busnonconnecte != 0)
                    {
                        matrixwrite[0] = 7; matrixwrite[1] = 7; matrixwrite[2] = 7; matrixwrite[3] = 7; matrixwrite[4] = 7; matrixwrite[5] = 7; matrixwrite[6] = 7; matrixwrite[7] = 7;
                    }
                    else
                    {
                        matrixwrite[0] = 1; matrixwrite[1] = 1; matrixwrite[2] = 1; matrixwrite[3] = 1; matrixwrite[4] = 1; matrixwrite[5] = 1; matrixwrite[6] = 1; matrixwrite[7] = 1;
                    }
                }
                break;
        }


    }

    /// <summary>
    /// Reports no connections linked to pin num and leaves list as it was.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
        return 0;
    }

    /// <summary>
    /// Fills the pin tables from index 0 and stores the count in nconnexion[0]; the caller's arrays
    /// must hold at least 8 entries for model 1.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // Running index and final count; each pin line writes type, x and y at nrac and then
        // advances it.
        uint nrac = 0;

        switch (D.model___)
        {
            case 0:
                // Model 0 pins sit at y 90 on x 20, 30, 40, 50, 60, so index 0 (dp) is leftmost
                // and index 4 (a) rightmost, as run___ reads them.
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 20; connexionsy[nrac] = 90; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 30; connexionsy[nrac] = 90; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 40; connexionsy[nrac] = 90; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 50; connexionsy[nrac] = 90; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 60; connexionsy[nrac] = 90; nrac++;
                break;
            case 1:
                // Model 1 pins sit on the left edge, x 0, at y 10 to 80 in steps of 10, index 0
                // being segment a.
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 10; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 20; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 30; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 40; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 50; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 60; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 70; nrac++;
                connexiontype[nrac] = (int)CNX.INPUT; connexionsx[nrac] = 0; connexionsy[nrac] = 80; nrac++;
                break;
        }
        // For a model other than 0 or 1, no entry is written and the count is 0.
        nconnexion[0] = (int)nrac;

    }



    /// <summary>
    /// Property code that getproperties___ answers by setting valdalor___; as an int it stays
    /// positive, so the case label cast is exact.
    /// </summary>
    const uint PROPERTIE_CONF___ = 0x55667788;

    /// <summary>
    /// Pin type code written into connexiontype; every pin of both models is INPUT.
    /// </summary>
    enum CNX
    {
        INPUT = 0x02
    }

    /// <summary>
    /// Number of models, returned by getconf___; draw___, visudraw___, run___ and getconnexion___
    /// each handle models 0 and 1.
    /// </summary>
    static int NMODELS = 2;

    /// <summary>
    /// Sequential layout with 8-byte packing fixes the field order and offsets of the unmanaged
    /// copy made in dllinit___; adding, removing or reordering fields changes that block's layout
    /// and size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        /// <summary>
        /// Model 0 states, each 0 or 1: the point and the four bits, with a the lowest bit and d
        /// the highest.
        /// </summary>
        public int dp;
        public int d;
        public int c;
        public int b;
        public int a;

        /// <summary>
        /// Model 1 states, each 0 or 1, one per segment plus the point.
        /// </summary>
        public int segm_a;
        public int segm_b;
        public int segm_c;
        public int segm_d;
        public int segm_e;
        public int segm_f;
        public int segm_g;
        public int segm_dp;

        public int etat___;
        public int etat1___;
        public int etat2___;

        public int posx___;
        public int posy___;
        public uint rotation___;
        public uint largeur___;
        public uint hauteur___;
        public int selectionne___;
        public uint model___;
        /// <summary>
        /// Voltage threshold used by run___; an input must exceed it to count as 1. init___ sets it
        /// to 12.
        /// </summary>
        public double tension;

        /// <summary>
        /// Text fields marshalled inline as fixed blocks of 512 elements each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;

        public uint color___;
        public uint instance___;
        public uint num___;
        /// <summary>
        /// 0 until PROPERTIE_CONF___ is queried; while nonzero, run___ writes no outputs.
        /// </summary>
        public int valdalor___;
        /// <summary>
        /// Redraw request bits: 1 for draw___, 2 for visudraw___, 4 and 8 set only by a model
        /// change in setconf___; the host reads and writes the whole value through property
        /// 0x4FFFFFFF.
        /// </summary>
        public int pleaseredraw___;

    }

    /// <summary>
    /// The component's whole state; getD returns it and validatedata___ copies it to or from the
    /// unmanaged block.
    /// </summary>
    public datas D = new datas();

    /// <summary>
    /// Resets the simulated state and asks for a static repaint via bit 0; it does not change
    /// model, size, position or the unmanaged copy.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;
        // Model 0 starts with every input off; model 1 starts with segments a to f on and g and
        // the point off.
        D.dp = 0; D.a = 0; D.b = 0; D.c = 0; D.d = 0; D.segm_a = 1; D.segm_b = 1; D.segm_c = 1; D.segm_d = 1; D.segm_e = 1; D.segm_f = 1; D.segm_g = 0; D.segm_dp = 0;
        // Sets the threshold to 12 and reopens output writing in run___ by clearing valdalor___.
        D.tension = 12; D.valdalor___ = 0;
    }

    int gcount___;

    /// <summary>
    /// Unmanaged block allocated in dllinit___; validatedata___ copies through it.
    /// </summary>
    IntPtr acodata;

    /// <summary>
    /// Sets the fixed 70x95 size, allocates an unmanaged block the size of datas, copies D into it,
    /// and returns the pointer to the host, keeping it for validatedata___.
    /// </summary>
    public override IntPtr dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        this.gasi = asi;
        D.hauteur___ = 95;
        D.largeur___ = 70;
        // Size comes from the marshalled layout, so it includes the three 512-element blocks.
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr p = Marshal.AllocHGlobal((int)datasize);
        // This copy holds D as it is at this point; the colour and the three arrays set just below
        // reach the block only on a later validatedata___(true).
        Marshal.StructureToPtr(D, p, false);
        D.color___ = lorvenor.asi.RGB(255, 255, 0);
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = p;
        return p;
    }

    /// <summary>
    /// When read is true, D is copied out into the unmanaged block; when false, the block is copied
    /// back into D. Both rely on dllinit___ having set acodata.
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
    /// Answers a property query by code, returning 1 when the code is handled and 0 otherwise.
    /// value is boxed with the field's own type, such as uint for width and rotation or int for
    /// position.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            default:
                return 0;
            // Host-side access to the redraw bits, the same code that setproperties___ accepts.
            case 0x4FFFFFFF:
                value = D.pleaseredraw___;
                return 1;
            // Besides answering 0, this query stops run___ from writing outputs until init___ runs
            // again.
            case (int)PROPERTIE_CONF___:
                {
                    D.valdalor___ = 1;
                    value = 0;
                    return 1;
                }
            case 0:
                value = D.largeur___;
                return 1;
            case 1:
                // Both models report the same height; for any other model value is left unchanged,
                // yet 1 is still returned.
                switch (D.model___)
                {
                    case 0: value = D.hauteur___; break;
                    case 1: value = D.hauteur___; break;
                }
                return 1;
            case 2:
                value = D.selectionne___;
                return 1;
            case 3:
                value = 0;
                return 1;
            case 4:
                value = D.rotation___;
                return 1;
            case 5:
                value = D.posx___;
                return 1;
            case 6:
                value = D.posy___;
                return 1;
            case 7:
                // Returns the stored array itself, not a copy, so changes made by the caller show
                // in D.
                value = D.ref___;
                return 1;
            case 8:
                value = D.desi___;
                return 1;
            case 9:
                value = D.fourni___;
                return 1;

            // Codes 0x400 to 0x407 all answer 0.
            case 0x400:
                value = 0;
                return 1;
            case 0x401:
                value = 0;
                return 1;
            case 0x402:
                value = 0;
                return 1;
            case 0x403:
                value = 0;
                return 1;
            case 0x404:
                value = 0;
                return 1;
            case 0x405:
                value = 0;
                return 1;
            case 0x406:
                value = 0;
                return 1;
            case 0x407:
                value = 0;
                return 1;
        }
    }

    /// <summary>
    /// Sets a property by code, returning 1 when accepted and 0 when refused or unknown. The casts
    /// unbox value, so it must be a boxed int or a char[] as each case expects, or the cast throws.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            default:
                // The redraw bits are set through the default branch; any other unknown code falls
                // through to return 0.
                if (propertie == 0x4FFFFFFF)
                {
                    D.pleaseredraw___ = (int)value;
                    return 1;
                }
                break;
            // Width and height are fixed by dllinit___ and cannot be changed here.
            case 0: return 0;
            case 1: return 0;
            case 2: D.selectionne___ = (int)value; return 1;
            // Code 3 is accepted without storing anything.
            case 3: return 1;
            case 4:
                // Unboxes as int first, so a boxed uint would throw here; a negative int becomes a
                // large uint.
                D.rotation___ = (uint)(int)value;
                return 1;
            case 5:
                D.posx___ = (int)value;
                return 1;
            case 6:
                D.posy___ = (int)value;
                return 1;
            // Stores the caller's array by reference, so its length is not checked against the 512
            // elements the marshalled layout expects.
            case 7: D.ref___ = (char[])value;
                return 1;
            case 8: D.desi___ = (char[])value;
                return 1;
            case 9: D.fourni___ = (char[])value;
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Hands back the current model, the model count and a fresh empty properties object.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        properties P = new properties();

        model = D.model___;
        nmodel = NMODELS;
        return P;
    }

    /// <summary>
    /// Changes the model and returns 2 when a different model is given; otherwise it returns 0 and
    /// changes nothing.
    /// </summary>
    public override int setconf___(uint model, object P)
    {

        int retour = 0;
        
        // uint.MaxValue means "keep the current model", and choosing the model already in use is
        // not a change.
        if ((model != uint.MaxValue) && (D.model___ != model))
        {
            // All four redraw bits are set, since the outline, pins and size of the picture differ
            // between models.
            D.pleaseredraw___ |= 1 | 2 | 4 | 8;
            D.model___ = model;
            retour |= 2;
        }
        return retour;
    }

    /// <summary>
    /// Empty configuration object returned by getconf___.
    /// </summary>
    class properties
    {
    }

}
