internal partial class asi_valvehydr : lorvenor.asi.asiobj {
    /// <summary>
    /// Draws one of 19 symbol patterns, chosen by valve (0 to 18), inside a cell with two columns
    /// at x = beginpos+10 and x = beginpos+40. The y values are fixed between 10 and 50, so only
    /// the x position moves with beginpos. Every drawing call receives rotation as its first
    /// argument; this method never reads it. There is no default case, so any valve value outside 0
    /// to 18 draws nothing. Below, a "stub" means a 10-unit bar across a column at y=20 or y=40,
    /// with a short stem running from that bar to the nearer column end (y=10 or y=50).
    /// </summary>
    void drawvalve4con___(uint beginpos, int rotation, int valve) {
        // Scratch buffer for three-vertex polygons: one row per vertex, column 0 holds x and
        // column 1 holds y. Every block overwrites all six cells before it calls Polygon_, so
        // nothing carries over from one triangle to the next.
        decimal[,] point = new decimal[3, 2];

        // Each case issues its own sequence of move and line calls; no pen position or point data
        // is shared between cases.
        switch (valve) {
            // Four stubs, one at each end of both columns, and no connecting lines. The first pair
            // is the bar from (beginpos+5,20) to (beginpos+15,20) with a stem from y=10 down to
            // it. With beginpos=100 these become (105,20)-(115,20) and (110,10)-(110,20).
            case 0:
                // The offset is added in uint before the cast to decimal. In an unchecked context,
                // a beginpos within 45 of uint.MaxValue therefore wraps around to a small x value
                // instead of growing.
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 45), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 45), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                break;
            // There is a stub at the y=10 end of the left column and a full left-column line is
            // absent. The right column is drawn full length, from y=10 to y=50.
            case 1:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                // This is one continuous path: it runs up the left column from y=50 to y=35, then
                // across at y=35 to the right column. The second LineTo_ starts where the first
                // one ended.
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)35);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)35);
                break;
            // This mirrors case 1: the stub sits on the right column at its y=10 end, the left
            // column is full length, and the L-shaped path climbs the right column to y=35 and
            // turns left.
            case 2:
                MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 45), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)35);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)35);
                break;
            // The stub sits at the y=50 end of the left column and the right column is full
            // length. The L-shaped path joins the left column's y=10 end to the right column along
            // y=25.
            case 3:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)10);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)25);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)25);
                break;
            // This mirrors case 3: the stub sits at the y=50 end of the right column, and the path
            // drops from the right column's y=10 end to y=25 before crossing to the left column.
            case 4:
                MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 45), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)10);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)25);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)25);
                break;
            // These six values share one body made of independent ifs, so a single value can add
            // several layers. Diagonal 1 runs from (beginpos+40,10) to (beginpos+10,50). Diagonal
            // 2 runs from (beginpos+10,10) to (beginpos+40,50). Each triangle's first vertex is
            // one corner of the cell.
            case 7:
            case 8:
            case 10:
            case 11:
            case 17:
            case 18:
                // For 11 only: stubs at the y=10 end of the left column and at the y=50 end of the
                // right column.
                if (valve == 11) {
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)50, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)40);
                }
                // For 7 and 10: stubs on the opposite two corners, at the y=10 end of the right
                // column and the y=50 end of the left column.
                if (valve == 7 || valve == 10) {
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)40);
                }
                // The brush is selected before any line or triangle in this group. Nothing in this
                // method selects another brush afterwards, so the black brush is still selected
                // when the method returns.
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Diagonal 1 is drawn for 8, 11, 17 and 18. Together with the next block, values
                // 8, 17 and 18 therefore draw both diagonals, crossing at (beginpos+25,30).
                if (valve == 8         || valve == 11        || valve == 17        || valve == 18) {
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                }
                // Diagonal 2 is drawn for 7, 8, 10, 17 and 18; 11 is the only value in the group
                // without it.
                if (valve == 7        || valve == 8        || valve == 10        || valve == 17        || valve == 18) {
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                }
                // Triangle at corner (beginpos+40,50), the y=50 end of diagonal 2, drawn for 8, 10
                // and 18. With beginpos=0 its vertices are (40,50), (27,40) and (35,35).
                if (valve == 8        || valve == 10        || valve == 18) {
                    point[0, 0] = (decimal)(beginpos + 40);
                    point[0, 1] = (decimal)50;
                    point[1, 0] = (decimal)(beginpos + 27);
                    point[1, 1] = (decimal)40;
                    point[2, 0] = (decimal)(beginpos + 35);
                    point[2, 1] = (decimal)35;
                    Polygon_(rotation, point, 3);
                }
                // Triangle at corner (beginpos+40,10), the y=10 end of diagonal 1, drawn for 8, 11
                // and 18. Its other two vertices lie on the inner side, at x offsets 27 and 35.
                if (valve == 8        || valve == 11        || valve == 18) {
                    point[0, 0] = (decimal)(beginpos + 40);
                    point[0, 1] = (decimal)10;
                    point[1, 0] = (decimal)(beginpos + 27);
                    point[1, 1] = (decimal)20;
                    point[2, 0] = (decimal)(beginpos + 35);
                    point[2, 1] = (decimal)25;
                    Polygon_(rotation, point, 3);
                }
                // Triangle at corner (beginpos+10,10), the start of diagonal 2, drawn for 7, 17
                // and 18. Its inner vertices use x offsets 23 and 15, mirroring the right-side
                // triangles about x = beginpos+25.
                if (valve == 7        || valve == 17        || valve == 18) {
                    point[0, 0] = (decimal)(beginpos + 10);
                    point[0, 1] = (decimal)10;
                    point[1, 0] = (decimal)(beginpos + 23);
                    point[1, 1] = (decimal)20;
                    point[2, 0] = (decimal)(beginpos + 15);
                    point[2, 1] = (decimal)25;
                    Polygon_(rotation, point, 3);
                }
                // Triangle at corner (beginpos+10,50), the end of diagonal 1, drawn only for 17
                // and 18. As a result, 18 is the only value that draws all four corner triangles.
                if (valve == 17        || valve == 18) {
                    point[0, 0] = (decimal)(beginpos + 10);
                    point[0, 1] = (decimal)50;
                    point[1, 0] = (decimal)(beginpos + 23);
                    point[1, 1] = (decimal)40;
                    point[2, 0] = (decimal)(beginpos + 15);
                    point[2, 1] = (decimal)35;
                    Polygon_(rotation, point, 3);
                }
                break;
            // In this group, a column is either drawn full length with a triangle at one end, or,
            // for 6 and 9, replaced on one side by a pair of stubs.
            case 5:
            case 6:
            case 9:
            case 16:
                // The brush is selected once, before any triangle in this group, and remains
                // selected for the rest of the call.
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Full left column for 5, 9 and 16. Value 6 omits it and draws two left stubs
                // instead, further down.
                if (valve == 5        || valve == 9        || valve == 16) {
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)10);
                }
                // Full right column for 5, 6 and 16. Value 9 omits it and draws two right stubs
                // instead, further down.
                if (valve == 5        || valve == 6        || valve == 16) {
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)50, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)10);
                }
                // Triangle whose apex is (beginpos+10,10), the y=10 end of the left column, with
                // its base at y=20. Drawn for 5 and 9.
                if (valve == 5        || valve == 9) {
                    point[0, 0] = (decimal)(beginpos + 5);
                    point[0, 1] = (decimal)20;
                    point[1, 0] = (decimal)(beginpos + 10);
                    point[1, 1] = (decimal)10;
                    point[2, 0] = (decimal)(beginpos + 15);
                    point[2, 1] = (decimal)20;
                    Polygon_(rotation, point, 3);
                }
                // Triangle whose apex is (beginpos+10,50), the y=50 end of the left column, with
                // its base at y=40. Only 16 draws it.
                if (valve == 16) {
                    point[0, 0] = (decimal)(beginpos + 5);
                    point[0, 1] = (decimal)40;
                    point[1, 0] = (decimal)(beginpos + 10);
                    point[1, 1] = (decimal)50;
                    point[2, 0] = (decimal)(beginpos + 15);
                    point[2, 1] = (decimal)40;
                    Polygon_(rotation, point, 3);
                }
                // Triangle whose apex is the right column's y=10 end, (beginpos+40,10). This
                // second 16-only block runs separately from the one before it, so both triangles
                // are drawn for 16.
                if (valve == 16) {
                    point[0, 0] = (decimal)(beginpos + 35);
                    point[0, 1] = (decimal)20;
                    point[1, 0] = (decimal)(beginpos + 40);
                    point[1, 1] = (decimal)10;
                    point[2, 0] = (decimal)(beginpos + 45);
                    point[2, 1] = (decimal)20;
                    Polygon_(rotation, point, 3);
                }
                // Triangle whose apex is the right column's y=50 end, (beginpos+40,50). Drawn for
                // 5 and 6. Value 5 thus gets triangles at opposite ends of its two columns, while
                // 16 gets the reverse pair.
                if (valve == 5        || valve == 6) {
                    point[0, 0] = (decimal)(beginpos + 35);
                    point[0, 1] = (decimal)40;
                    point[1, 0] = (decimal)(beginpos + 40);
                    point[1, 1] = (decimal)50;
                    point[2, 0] = (decimal)(beginpos + 45);
                    point[2, 1] = (decimal)40;
                    Polygon_(rotation, point, 3);
                }
                // For 6, a stub at each end of the left column, standing in for the left line this
                // value skips.
                if (valve == 6) {
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                }
                // For 9, a stub at each end of the right column, standing in for the right line
                // this value skips.
                if (valve == 9) {
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                }
                break;
            // Value 12 draws the y=20 stubs on both columns plus a U-shaped path at the y=50 side.
            // Value 13 draws the y=40 stubs plus a U-shaped path at the y=10 side. Value 14 draws
            // both paths and no stubs.
            case 12:
            case 13:
            case 14:
                if (valve == 12) {
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)20, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)20);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)20);
                }
                if (valve == 13) {
                    MoveToEx_(rotation, (decimal)(beginpos + 35), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 45), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                    MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                }
                // This is one continuous path of three segments: up the left column from y=50 to
                // y=35, across to the right column, then back down to y=50. It is drawn for 12 and
                // 14.
                if (valve == 12 || valve == 14) {
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)35);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)35);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                }
                // This is the mirror path, tied to the y=10 side: down to y=25, across, and back
                // up to y=10. It is drawn for 13 and 14, so 14 shows both paths with a gap between
                // y=25 and y=35.
                if (valve == 13 || valve == 14) {
                    MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                    LineTo_(rotation, (decimal)(beginpos + 10), (decimal)25);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)25);
                    LineTo_(rotation, (decimal)(beginpos + 40), (decimal)10);
                }
                break;
            // Both columns are drawn full length and joined by a bar at y=30, halfway between 10
            // and 50.
            case 15:
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 40), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)30, null);
                LineTo_(rotation, (decimal)(beginpos + 40), (decimal)30);
                break;
        }
    }
    /// <summary>
    /// Draws one of 8 patterns, chosen by valve (0 to 7), in a wider cell with three columns at x =
    /// beginpos+10, +30 and +50. The x extent reaches beginpos+55, and y again stays between 10 and
    /// 50. As in drawvalve4con___, rotation is only passed through to the drawing calls. Any valve
    /// outside 0 to 7 matches no case and draws nothing. Stubs here are centred on each column,
    /// from x-5 to x+5.
    /// </summary>
    void drawvalve6con___(uint beginpos, int rotation, int valve) {
        // The same three-vertex buffer as in drawvalve4con___: row per vertex, x in column 0, y in
        // column 1. Each triangle fully overwrites it.
        decimal[,] point = new decimal[3, 2];

        switch (valve) {
            // Six stubs, one at each end of all three columns, with no through lines. The middle
            // pair spans x = beginpos+25 to beginpos+35.
            case 0:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 45), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 55), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 45), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 55), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                break;
            // Three full-length vertical lines from y=10 to y=50, with nothing else drawn.
            case 1:
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                break;
            // The middle column gets stubs at both ends and the left column is drawn full length.
            // The triangles sit at opposite ends: one at the y=10 end of the left column and one
            // at the y=50 end of the right column.
            case 2:
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                // This selection comes after the stub and left-column lines and before both
                // triangles. It stays in effect after the method returns.
                SelectObject(GetStockObject(BLACK_BRUSH));
                point[0, 0] = (decimal)(beginpos + 5);
                point[0, 1] = (decimal)20;
                point[1, 0] = (decimal)(beginpos + 10);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 15);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                // Apex at (beginpos+50,50), with the base spanning x offsets 45 to 55 at y=40. The
                // right column's line is drawn only after this triangle, so it is the last thing
                // painted where the two overlap.
                point[0, 0] = (decimal)(beginpos + 45);
                point[0, 1] = (decimal)40;
                point[1, 0] = (decimal)(beginpos + 50);
                point[1, 1] = (decimal)50;
                point[2, 0] = (decimal)(beginpos + 55);
                point[2, 1] = (decimal)40;
                Polygon_(rotation, point, 3);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                break;
            // The outer columns get stubs at both ends, while the middle column is drawn full
            // length with a triangle at its y=10 end.
            case 3:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 45), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 55), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 45), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 55), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                // The brush is selected only after all lines in this case are drawn, just before
                // the single triangle.
                SelectObject(GetStockObject(BLACK_BRUSH));
                point[0, 0] = (decimal)(beginpos + 25);
                point[0, 1] = (decimal)20;
                point[1, 0] = (decimal)(beginpos + 30);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 35);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                break;
            // The middle column gets stubs at both ends. Two diagonals cross at (beginpos+30,30):
            // the first runs from the (beginpos+10,10) corner to the (beginpos+50,50) corner.
            case 4:
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 25), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 35), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Small triangle with its sharp vertex at the (beginpos+50,10) corner. It is drawn
                // beside that corner rather than centred on a column. With beginpos=0 its vertices
                // are (40,15), (50,10) and (48,20).
                point[0, 0] = (decimal)(beginpos + 40);
                point[0, 1] = (decimal)15;
                point[1, 0] = (decimal)(beginpos + 50);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 48);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                // The matching triangle at the opposite corner, (beginpos+10,50), with vertices at
                // offsets (20,45), (10,50) and (12,40). Both triangles sit at the ends of the
                // second diagonal, not the first.
                point[0, 0] = (decimal)(beginpos + 20);
                point[0, 1] = (decimal)45;
                point[1, 0] = (decimal)(beginpos + 10);
                point[1, 1] = (decimal)50;
                point[2, 0] = (decimal)(beginpos + 12);
                point[2, 1] = (decimal)40;
                Polygon_(rotation, point, 3);
                // The second diagonal runs between the two triangle corners and is drawn after
                // them, so it passes over their pointed vertices.
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)50, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)10);
                break;
            // There are stubs at the y=10 end of the right column and the y=50 end of the left
            // column. A path links the left column's y=10 end to the right column's y=50 end, and
            // the middle column is full length with a triangle at its y=10 end.
            case 5:
                MoveToEx_(rotation, (decimal)(beginpos + 45), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 55), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                // One continuous path: down the left column to y=30, across the whole cell at y=30
                // to the right column, then on to y=50. It crosses the middle column's line at
                // (beginpos+30,30).
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)30);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)30);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                point[0, 0] = (decimal)(beginpos + 25);
                point[0, 1] = (decimal)20;
                point[1, 0] = (decimal)(beginpos + 30);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 35);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                break;
            // The left column gets stubs at both ends, while the middle and right columns are full
            // length. Only the middle column gets a triangle, at its y=10 end.
            case 6:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)20, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)20);
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                point[0, 0] = (decimal)(beginpos + 25);
                point[0, 1] = (decimal)20;
                point[1, 0] = (decimal)(beginpos + 30);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 35);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                break;
            // Like case 5, except the right column's y=10 stub is replaced by a line from y=10 to
            // y=30. That line meets the path at (beginpos+50,30), and a filled dot is drawn there.
            case 7:
                MoveToEx_(rotation, (decimal)(beginpos + 5), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 15), (decimal)40);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)40, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 10), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 10), (decimal)30);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)30);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)50);
                MoveToEx_(rotation, (decimal)(beginpos + 50), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 50), (decimal)30);
                MoveToEx_(rotation, (decimal)(beginpos + 30), (decimal)10, null);
                LineTo_(rotation, (decimal)(beginpos + 30), (decimal)50);
                SelectObject(GetStockObject(BLACK_BRUSH));
                // Bounding box from (beginpos+47,27) to (beginpos+53,33): a 6-by-6 box centred on
                // the point where the y=30 crossbar meets the right column. With beginpos=100 the
                // box is (147,27)-(153,33).
                Ellipse_(rotation, (decimal)(beginpos + (50 - 3)), (decimal)27, (decimal)(beginpos + (50 + 3)), (decimal)33);
                point[0, 0] = (decimal)(beginpos + 25);
                point[0, 1] = (decimal)20;
                point[1, 0] = (decimal)(beginpos + 30);
                point[1, 1] = (decimal)10;
                point[2, 0] = (decimal)(beginpos + 35);
                point[2, 1] = (decimal)20;
                Polygon_(rotation, point, 3);
                break;
        }
    }
}
