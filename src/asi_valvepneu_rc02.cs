internal partial class asi_valvepneu : lorvenor.asi.asiobj
{
    /// <summary>
    /// Draws one fixed line-work figure chosen by valve. Every x is beginpos plus an offset, every
    /// y is an absolute value from 10 to 50, and rotation is passed unchanged to each drawing call.
    /// The two columns sit at x offsets 10 and 40, and lines that reach y 10 or y 50 end on the
    /// figure's top or bottom edge. Any valve value with no case, such as 19 or -1, draws nothing.
    /// </summary>
    private void drawvalve4con___(uint beginpos, int rotation, int valve)
    {
        // Scratch triangle: each row is a vertex, column 0 is x and column 1 is y. All three rows
        // are overwritten before each Polygon_ call, so reusing it across calls is fine.
        decimal[,] tri = new decimal[3, 2];

        // A recurring element below is a T stub: a 10-unit horizontal bar centred on a column at y
        // 20 or y 40, with a vertical stub joining it to the nearer edge (y 10 or y 50). For
        // example, at column 10 the top stub is the bar 5..15 at y 20 plus the segment 10,10 to
        // 10,20.
        switch (valve)
        {
            // Four T stubs, one at the top and one at the bottom of each column, with no line
            // running through the figure.
            case 0:
                MoveToEx_(rotation, beginpos + 5, 20, null);  LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 35, 20, null); LineTo_(rotation, beginpos + 45, 20);
                MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 20);
                MoveToEx_(rotation, beginpos + 35, 40, null); LineTo_(rotation, beginpos + 45, 40);
                MoveToEx_(rotation, beginpos + 40, 40, null); LineTo_(rotation, beginpos + 40, 50);
                MoveToEx_(rotation, beginpos + 5, 40, null);  LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                return;

            // Top stub on the left column, a full-height line at column 40, and an L from the
            // bottom of column 10 up to y 35 and across to column 40, meeting that line.
            case 1:
                MoveToEx_(rotation, beginpos + 5, 20, null);  LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 50);
                MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 35);
                LineTo_(rotation, beginpos + 40, 35);
                return;

            // Mirror of case 1: the stub sits top right, the full line is at column 10, and the L
            // runs from the bottom of column 40 up to y 35 and left to column 10.
            case 2:
                MoveToEx_(rotation, beginpos + 35, 20, null); LineTo_(rotation, beginpos + 45, 20);
                MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 40, 50, null); LineTo_(rotation, beginpos + 40, 35);
                LineTo_(rotation, beginpos + 10, 35);
                return;

            // Vertical flip of case 1: the stub sits bottom left, the full line is at column 40,
            // and the L runs from the top of column 10 down to y 25 and right to column 40.
            case 3:
                MoveToEx_(rotation, beginpos + 5, 40, null);  LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 40);
                MoveToEx_(rotation, beginpos + 40, 50, null); LineTo_(rotation, beginpos + 40, 10);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 25);
                LineTo_(rotation, beginpos + 40, 25);
                return;

            // Mirror of case 3: the stub sits bottom right, the full line is at column 10, and the
            // L runs from the top of column 40 down to y 25 and left.
            case 4:
                MoveToEx_(rotation, beginpos + 35, 40, null); LineTo_(rotation, beginpos + 45, 40);
                MoveToEx_(rotation, beginpos + 40, 50, null); LineTo_(rotation, beginpos + 40, 40);
                MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 10);
                MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 25);
                LineTo_(rotation, beginpos + 10, 25);
                return;

            // Crossed-diagonal figures. Diagonal A runs 10,10 to 40,50 and diagonal B runs 40,10
            // to 10,50. Each valve draws its stubs, its diagonals and then triangles, whose first
            // vertex is a diagonal's end point. Resulting sets: 7 = A with a triangle at 10,10; 8
            // = A and B with triangles at 40,50 and 40,10; 10 = A with a triangle at 40,50; 11 = B
            // with a triangle at 40,10; 17 = both diagonals with triangles at 10,10 and 10,50; 18
            // = both diagonals with triangles at all four ends.
            case 7:
            case 8:
            case 10:
            case 11:
            case 17:
            case 18:
                // Valve 11 draws a top-left and a bottom-right stub, the two corners its single
                // diagonal B does not reach.
                if (valve == 11)
                {
                    MoveToEx_(rotation, beginpos + 5, 20, null);  LineTo_(rotation, beginpos + 15, 20);
                    MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                    MoveToEx_(rotation, beginpos + 35, 40, null); LineTo_(rotation, beginpos + 45, 40);
                    MoveToEx_(rotation, beginpos + 40, 50, null); LineTo_(rotation, beginpos + 40, 40);
                }

                // Valves 7 and 10 draw a top-right and a bottom-left stub, the corners diagonal A
                // does not reach.
                if (valve == 7 || valve == 10)
                {
                    MoveToEx_(rotation, beginpos + 35, 20, null); LineTo_(rotation, beginpos + 45, 20);
                    MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 20);
                    MoveToEx_(rotation, beginpos + 5, 40, null);  LineTo_(rotation, beginpos + 15, 40);
                    MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 40);
                }

                // The black stock brush is selected before any Polygon_ call in this branch. This
                // happens for every valve in the group, even 7 and 11, which then draw their
                // triangles with it.
                SelectObject(GetStockObject(BLACK_BRUSH));

                // Diagonal B, from the top of column 40 to the bottom of column 10.
                if (valve == 8 || valve == 11 || valve == 17 || valve == 18)
                {
                    MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 10, 50);
                }
                // Diagonal A, from the top of column 10 to the bottom of column 40.
                if (valve == 7 || valve == 8 || valve == 10 || valve == 17 || valve == 18)
                {
                    MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 40, 50);
                }

                // Triangle at 40,50 with its other vertices at 27,40 and 35,35, so it lies along
                // diagonal A just inside that corner.
                if (valve == 8 || valve == 10 || valve == 18)
                {
                    tri[0, 0] = beginpos + 40; tri[0, 1] = 50;
                    tri[1, 0] = beginpos + 27; tri[1, 1] = 40;
                    tri[2, 0] = beginpos + 35; tri[2, 1] = 35;
                    Polygon_(rotation, tri, 3);
                }
                // Triangle at 40,10, lying along diagonal B; its y values mirror the previous
                // triangle's about y 30.
                if (valve == 8 || valve == 11 || valve == 18)
                {
                    tri[0, 0] = beginpos + 40; tri[0, 1] = 10;
                    tri[1, 0] = beginpos + 27; tri[1, 1] = 20;
                    tri[2, 0] = beginpos + 35; tri[2, 1] = 25;
                    Polygon_(rotation, tri, 3);
                }
                // Triangle at 10,10, lying along diagonal A; its x values mirror the 40,10
                // triangle's about x 25.
                if (valve == 7 || valve == 17 || valve == 18)
                {
                    tri[0, 0] = beginpos + 10; tri[0, 1] = 10;
                    tri[1, 0] = beginpos + 23; tri[1, 1] = 20;
                    tri[2, 0] = beginpos + 15; tri[2, 1] = 25;
                    Polygon_(rotation, tri, 3);
                }
                // Triangle at 10,50, lying along diagonal B; only 17 and 18 reach this corner.
                if (valve == 17 || valve == 18)
                {
                    tri[0, 0] = beginpos + 10; tri[0, 1] = 50;
                    tri[1, 0] = beginpos + 23; tri[1, 1] = 40;
                    tri[2, 0] = beginpos + 15; tri[2, 1] = 35;
                    Polygon_(rotation, tri, 3);
                }
                return;

            // Straight-through figures with filled triangles. The triangle's base is at y 20 or y
            // 40 and its apex sits on the edge at y 10 or y 50. Resulting sets: 5 = both columns,
            // apexes at 10,10 and 40,50; 6 = column 40 with its apex at 40,50 plus stubs on the
            // left column; 9 = column 10 with its apex at 10,10 plus stubs on the right column; 16
            // = both columns, apexes at 10,50 and 40,10.
            case 5:
            case 6:
            case 9:
            case 16:
                SelectObject(GetStockObject(BLACK_BRUSH));

                // Full-height line on column 10 for the valves that route flow there.
                if (valve == 5 || valve == 9 || valve == 16)
                {
                    MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 10);
                }
                // Full-height line on column 40.
                if (valve == 5 || valve == 6 || valve == 16)
                {
                    MoveToEx_(rotation, beginpos + 40, 50, null); LineTo_(rotation, beginpos + 40, 10);
                }

                // Upward triangle with its apex at the top of column 10, base 5..15 at y 20.
                if (valve == 5 || valve == 9)
                {
                    tri[0, 0] = beginpos + 5; tri[0, 1] = 20;
                    tri[1, 0] = beginpos + 10; tri[1, 1] = 10;
                    tri[2, 0] = beginpos + 15; tri[2, 1] = 20;
                    Polygon_(rotation, tri, 3);
                }
                // Downward triangle with its apex at the bottom of column 10. Valve 16 pairs it
                // with an upward one on column 40, the reverse of valve 5's pair.
                if (valve == 16)
                {
                    tri[0, 0] = beginpos + 5; tri[0, 1] = 40;
                    tri[1, 0] = beginpos + 10; tri[1, 1] = 50;
                    tri[2, 0] = beginpos + 15; tri[2, 1] = 40;
                    Polygon_(rotation, tri, 3);
                }
                if (valve == 16)
                {
                    tri[0, 0] = beginpos + 35; tri[0, 1] = 20;
                    tri[1, 0] = beginpos + 40; tri[1, 1] = 10;
                    tri[2, 0] = beginpos + 45; tri[2, 1] = 20;
                    Polygon_(rotation, tri, 3);
                }
                // Downward triangle with its apex at the bottom of column 40, base 35..45 at y 40.
                if (valve == 5 || valve == 6)
                {
                    tri[0, 0] = beginpos + 35; tri[0, 1] = 40;
                    tri[1, 0] = beginpos + 40; tri[1, 1] = 50;
                    tri[2, 0] = beginpos + 45; tri[2, 1] = 40;
                    Polygon_(rotation, tri, 3);
                }

                // Valve 6 has no line on column 10, so both ends of that column get T stubs
                // instead.
                if (valve == 6)
                {
                    MoveToEx_(rotation, beginpos + 5, 20, null);  LineTo_(rotation, beginpos + 15, 20);
                    MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                    MoveToEx_(rotation, beginpos + 5, 40, null);  LineTo_(rotation, beginpos + 15, 40);
                    MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                }
                // Valve 9 has no line on column 40, so both of its ends get T stubs.
                if (valve == 9)
                {
                    MoveToEx_(rotation, beginpos + 35, 20, null); LineTo_(rotation, beginpos + 45, 20);
                    MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 20);
                    MoveToEx_(rotation, beginpos + 35, 40, null); LineTo_(rotation, beginpos + 45, 40);
                    MoveToEx_(rotation, beginpos + 40, 40, null); LineTo_(rotation, beginpos + 40, 50);
                }
                return;

            // U-shaped figures. Valve 12 draws top stubs and a U opening downward across y 35.
            // Valve 13 draws bottom stubs and a U opening upward across y 25. Valve 14 draws both
            // U shapes and no stubs.
            case 12:
            case 13:
            case 14:
                if (valve == 12)
                {
                    MoveToEx_(rotation, beginpos + 5, 20, null);  LineTo_(rotation, beginpos + 15, 20);
                    MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                    MoveToEx_(rotation, beginpos + 35, 20, null); LineTo_(rotation, beginpos + 45, 20);
                    MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 20);
                }
                if (valve == 13)
                {
                    MoveToEx_(rotation, beginpos + 35, 40, null); LineTo_(rotation, beginpos + 45, 40);
                    MoveToEx_(rotation, beginpos + 40, 40, null); LineTo_(rotation, beginpos + 40, 50);
                    MoveToEx_(rotation, beginpos + 5, 40, null);  LineTo_(rotation, beginpos + 15, 40);
                    MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                }
                // Path from the bottom of column 10 up to y 35, across to column 40 and back down
                // to the bottom edge.
                if (valve == 12 || valve == 14)
                {
                    MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 10, 35);
                    LineTo_(rotation, beginpos + 40, 35);    LineTo_(rotation, beginpos + 40, 50);
                }
                // Path from the top of column 10 down to y 25, across to column 40 and back up to
                // the top edge.
                if (valve == 13 || valve == 14)
                {
                    MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 25);
                    LineTo_(rotation, beginpos + 40, 25);    LineTo_(rotation, beginpos + 40, 10);
                }
                // Break here has the same effect as the return used by the other cases, because
                // nothing follows the switch.
                break;

            // Two full-height columns joined by a horizontal line at mid-height y 30, forming an
            // H.
            case 15:
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 40, 10, null); LineTo_(rotation, beginpos + 40, 50);
                MoveToEx_(rotation, beginpos + 10, 30, null); LineTo_(rotation, beginpos + 40, 30);
                break;
        }
    }

    /// <summary>
    /// Three-column form of drawvalve4con___, with the same y range, rotation handling and drawing
    /// calls. The columns sit at x offsets 10, 30 and 50, and the bars span offsets 5 to 55. Only
    /// valve values 0 to 7 draw anything; every other value draws nothing.
    /// </summary>
    private void drawvalve6con___(uint beginpos, int rotation, int valve)
    {
        // Same vertex layout as in drawvalve4con___: row is vertex, column 0 is x, column 1 is y.
        decimal[,] tri = new decimal[3, 2];

        switch (valve)
        {
            // Six T stubs, top and bottom on each of the three columns; no line runs through the
            // figure.
            case 0:
                MoveToEx_(rotation, beginpos + 5, 20, null); LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 25, 20, null); LineTo_(rotation, beginpos + 35, 20);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 20);
                MoveToEx_(rotation, beginpos + 45, 20, null); LineTo_(rotation, beginpos + 55, 20);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 20);

                MoveToEx_(rotation, beginpos + 5, 40, null); LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 25, 40, null); LineTo_(rotation, beginpos + 35, 40);
                MoveToEx_(rotation, beginpos + 30, 40, null); LineTo_(rotation, beginpos + 30, 50);
                MoveToEx_(rotation, beginpos + 45, 40, null); LineTo_(rotation, beginpos + 55, 40);
                MoveToEx_(rotation, beginpos + 50, 40, null); LineTo_(rotation, beginpos + 50, 50);
                return;

            // Three plain full-height lines with no triangles, so no brush is selected.
            case 1:
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 50);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 50);
                return;

            // Stubs at both ends of the middle column, a full line on column 10, an upward
            // triangle at 10,10 and a downward one at 50,50. The column-50 line is drawn after
            // both triangles.
            case 2:
                MoveToEx_(rotation, beginpos + 25, 20, null); LineTo_(rotation, beginpos + 35, 20);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 20);
                MoveToEx_(rotation, beginpos + 25, 40, null); LineTo_(rotation, beginpos + 35, 40);
                MoveToEx_(rotation, beginpos + 30, 40, null); LineTo_(rotation, beginpos + 30, 50);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                tri[0, 0] = beginpos + 5; tri[0, 1] = 20;
                tri[1, 0] = beginpos + 10; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 15; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);

                tri[0, 0] = beginpos + 45; tri[0, 1] = 40;
                tri[1, 0] = beginpos + 50; tri[1, 1] = 50;
                tri[2, 0] = beginpos + 55; tri[2, 1] = 40;
                Polygon_(rotation, tri, 3);

                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 50);
                return;

            // Stubs at both ends of the outer columns, and a full line on column 30 with an upward
            // triangle whose apex is at 30,10.
            case 3:
                MoveToEx_(rotation, beginpos + 5, 20, null); LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 45, 20, null); LineTo_(rotation, beginpos + 55, 20);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 20);
                MoveToEx_(rotation, beginpos + 5, 40, null); LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 45, 40, null); LineTo_(rotation, beginpos + 55, 40);
                MoveToEx_(rotation, beginpos + 50, 40, null); LineTo_(rotation, beginpos + 50, 50);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                tri[0, 0] = beginpos + 25; tri[0, 1] = 20;
                tri[1, 0] = beginpos + 30; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 35; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);
                return;

            // Stubs on the middle column and an X of two diagonals across the whole figure.
            // Triangles are drawn at 50,10 and 10,50, the two ends of the diagonal from 10,50 to
            // 50,10.
            case 4:
                MoveToEx_(rotation, beginpos + 25, 20, null); LineTo_(rotation, beginpos + 35, 20);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 20);
                MoveToEx_(rotation, beginpos + 25, 40, null); LineTo_(rotation, beginpos + 35, 40);
                MoveToEx_(rotation, beginpos + 30, 40, null); LineTo_(rotation, beginpos + 30, 50);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 50, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                // The first vertex of each triangle is the corner point, and the other two lie
                // about 10 units back along the diagonal. For example, 40,15 and 48,20 sit beside
                // the line that ends at 50,10.
                tri[0, 0] = beginpos + 40; tri[0, 1] = 15;
                tri[1, 0] = beginpos + 50; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 48; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);
                tri[0, 0] = beginpos + 20; tri[0, 1] = 45;
                tri[1, 0] = beginpos + 10; tri[1, 1] = 50;
                tri[2, 0] = beginpos + 12; tri[2, 1] = 40;
                Polygon_(rotation, tri, 3);

                // This diagonal is drawn after the triangles, while the other one was drawn before
                // them.
                MoveToEx_(rotation, beginpos + 10, 50, null); LineTo_(rotation, beginpos + 50, 10);
                return;

            // Top-right and bottom-left stubs, a stepped path (top of column 10, down to y 30,
            // across to column 50, down to the bottom), and column 30 with its apex at 30,10.
            case 5:
                MoveToEx_(rotation, beginpos + 45, 20, null); LineTo_(rotation, beginpos + 55, 20);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 20);
                MoveToEx_(rotation, beginpos + 5, 40, null); LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 30);
                LineTo_(rotation, beginpos + 50, 30); LineTo_(rotation, beginpos + 50, 50);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                tri[0, 0] = beginpos + 25; tri[0, 1] = 20;
                tri[1, 0] = beginpos + 30; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 35; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);
                return;

            // Stubs at both ends of column 10, full lines on columns 30 and 50, and an upward
            // triangle on column 30 only.
            case 6:
                MoveToEx_(rotation, beginpos + 5, 20, null); LineTo_(rotation, beginpos + 15, 20);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 20);
                MoveToEx_(rotation, beginpos + 5, 40, null); LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 50);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                tri[0, 0] = beginpos + 25; tri[0, 1] = 20;
                tri[1, 0] = beginpos + 30; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 35; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);
                return;

            // Like case 5, but the top of column 50 is also joined down to the stepped path at
            // 50,30 instead of carrying a stub. Only the bottom-left stub remains.
            case 7:
                MoveToEx_(rotation, beginpos + 5, 40, null); LineTo_(rotation, beginpos + 15, 40);
                MoveToEx_(rotation, beginpos + 10, 40, null); LineTo_(rotation, beginpos + 10, 50);
                MoveToEx_(rotation, beginpos + 10, 10, null); LineTo_(rotation, beginpos + 10, 30);
                LineTo_(rotation, beginpos + 50, 30); LineTo_(rotation, beginpos + 50, 50);
                MoveToEx_(rotation, beginpos + 50, 10, null); LineTo_(rotation, beginpos + 50, 30);
                MoveToEx_(rotation, beginpos + 30, 10, null); LineTo_(rotation, beginpos + 30, 50);

                SelectObject(GetStockObject(BLACK_BRUSH));
                // Filled dot marking the junction at 50,30. Its bounding box runs from offset 47
                // to 53 and from y 27 to 33, a 6-by-6 square centred on the point where three
                // lines meet.
                Ellipse_(rotation, beginpos + 50 - 3, 27, beginpos + 50 + 3, 33);
                tri[0, 0] = beginpos + 25; tri[0, 1] = 20;
                tri[1, 0] = beginpos + 30; tri[1, 1] = 10;
                tri[2, 0] = beginpos + 35; tri[2, 1] = 20;
                Polygon_(rotation, tri, 3);
                return;
        }
    }
}
