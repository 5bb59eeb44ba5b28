/*
 * Draws the drive (actuator) symbol of a hydraulic valve picture, using positions relative to the
 * horizontal start beginpos and the vertical offset yoffset. Every point goes through the
 * rotation-aware wrappers (MoveToEx_, LineTo_, Ellipse_, Polygon_, Chord_, DrawText_), which all
 * receive the same rotation value. The method first draws an optional text label, then takes one
 * of two paths: a proportional path for three drive kinds that returns early, or a switch over the
 * other drive kinds. Pens and brushes are selected into the shared drawing state and stay selected
 * when the method returns. The only values passed back are xmec/ymec, and only one group of drive
 * kinds sets them.
 */
using static lorvenor.asi;

partial class asi_valvehydr : lorvenor.asi.asiobj
{
    /// <summary>
    /// prop is read only on the proportional path. etat selects between two poses for several
    /// symbols. model sets how far right connection lines reach. valve1 to valve4 are read only by
    /// HYDRVrnr. staticpen is selected only at the end of HYDRVrnr. xmec and ymec keep their
    /// incoming values in every case except HYDRVv32, HYDRVtt32 and HYDRVtt31.
    /// </summary>
    void drawdrive2(float prop, int proportionnal, int model, int rotation, uint beginpos, int drive, int yoffset, gdiobj mobilpen, gdiobj staticpen, gdiobj connexionopen, int driveelecmecvalue, char[] driveelecmecsymbol, uint etat, ref int xmec, ref int ymec, int valve1, int valve2, int valve3, int valve4)
    {
        // The label is drawn only when the array is non-empty and its first character is not zero.
        // The Length test runs first, so an empty array is never indexed.
        if (driveelecmecsymbol.Length != 0 && driveelecmecsymbol[0] != 0) {
            // The label x starts at 120 and model adds a fixed amount to it. Model 2 and any model
            // not listed keep 120. For example, model 1 gives 170, so the label sits at beginpos +
            // 190.
            var xpos = 120;
            var r = new Rect();

            switch (model) {
                case 0:
                case 3:
                    xpos += 10;
                    break;
                case 1:
                case 4:
                    xpos += 50;
                    break;
                case 5:
                    xpos += 40;
                    break;
                case 6:
                    xpos += 60;
                    break;
                case 8:
                    xpos += 80;
                    break;
                case 7:
                    xpos += 60;
                    break;
            }

            // Left equals right and top equals bottom, so the rectangle is a single point. Where
            // the text lands around that point depends on the format value passed to DrawText_.
            r.right = (int)beginpos + xpos + 20;
            r.left = (int)beginpos + xpos + 20;
            r.top = (int)yoffset + 10;
            r.bottom = (int)yoffset + 10;

            // The background mode and the black text colour set here stay in effect after this
            // block, including for the labels that HYDRVrnr draws later.
            SetBkMode(0);
            SetTextColor(RGB(0, 0, 0));
            DrawText_(rotation, asiproperties.cstos(driveelecmecsymbol), (int)driveelecmecsymbol.Length, ref r, 293u);
        }

        // On the proportional path only HYDRVVp, HYDRVdp and HYDRVdps draw anything. Any other
        // drive draws nothing here, and the return at the end of this block skips the
        // non-proportional switch completely.
        if (proportionnal != 0) {
            switch (drive) {
                case (int)ValveHydraulique.HYDRVp:
                    // prop is inverted first and then clamped to 0..1, so a larger input gives a
                    // narrower zigzag. Out-of-range inputs such as -0.5 or 2 become 1 or 0 after
                    // the clamp.
                    prop = 1 - prop;
                    if (prop < 0) prop = 0;
                    if (prop > 1) prop = 1;

                    // Each zigzag step is 2 to 10 units wide. For example, prop = 0.25 is inverted
                    // to 0.75, which gives 2 + (int)6 = 8, so the five segments span 40 units from
                    // beginpos + 100. prop = 1 is inverted to 0 and gives steps of 2 (10 units in
                    // total).
                    var largschema = 2 + (int)(8 * prop);
                    // The spring is a five-segment zigzag that alternates between y 40 and y 20
                    // below yoffset.
                    SelectObject(mobilpen);
                    MoveToEx_(rotation, beginpos + 100, 40 + yoffset, null);
                    LineTo_(rotation, beginpos + 100 + largschema, 20 + yoffset);
                    LineTo_(rotation, beginpos + 100 + 2 * largschema, 40 + yoffset);
                    LineTo_(rotation, beginpos + 100 + 3 * largschema, 20 + yoffset);
                    LineTo_(rotation, beginpos + 100 + 4 * largschema, 40 + yoffset);
                    LineTo_(rotation, beginpos + 100 + 5 * largschema, 20 + yoffset);
                    break;
                case (int)ValveHydraulique.HYDRVdp:

                    // The shape is two horizontal lines at y 20 and y 30, a vertical bar at x 125
                    // and a small outlined circle above it. It matches the etat == 1 pose of
                    // HYDRVpr in the non-proportional switch.
                    SelectObject(mobilpen);
                    SelectObject(GetStockObject(NULL_BRUSH));

                    MoveToEx_(rotation, beginpos + 125, 20 + yoffset, null);
                    LineTo_(rotation, beginpos + 100, 20 + yoffset);
                    MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                    LineTo_(rotation, beginpos + 100, 30 + yoffset);
                    MoveToEx_(rotation, beginpos + 125, 18 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 35 + yoffset);
                    Ellipse_(rotation, beginpos + 129, 19 + yoffset, beginpos + 122, 13 + yoffset);

                    break;
                case (int)ValveHydraulique.HYDRVdps:

                    // add holds the x shift that model gives to the right-hand link start, using
                    // the same table as the other link switches below. It is unsigned, so model 2
                    // makes it wrap. With C#'s default unchecked arithmetic, 170 + add then comes
                    // out at 150; model 1 gives 280.
                    uint add = 0;
                    SelectObject(mobilpen);

                    // This draws a box open on the left between y 22 and y 38, closed at x 125,
                    // with a diagonal inside and a slanted arrow drawn across it.
                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);
                    MoveToEx_(rotation, beginpos + 110, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 38 + yoffset);
                    MoveToEx_(rotation, beginpos + 110, 44 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 16 + yoffset);
                    LineTo_(rotation, beginpos + 121, 20 + yoffset);
                    MoveToEx_(rotation, beginpos + 120, 16 + yoffset, null);
                    LineTo_(rotation, beginpos + 117, 19 + yoffset);
                    switch (model) {
                        case 2:
                            add -= 20;
                            break;
                        case 0:
                        case 3:
                            add += 10;
                            break;
                        case 1:
                        case 4:
                            add += 110;
                            break;
                        case 5:
                            add += 40;
                            break;
                        case 6:
                            add += 160;
                            break;
                        case 8:
                            add += 220;
                            break;
                        case 7:
                            add += 160;
                            break;
                    }

                    // The link starts at an absolute x (170 + add), not one offset by beginpos,
                    // and runs left at mid-height y 30 to the box's right edge.
                    MoveToEx_(rotation, 170 + add, 30 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 30 + yoffset);
                    break;
            }

            return;
        }
        else {
            // For each non-proportional drive the symbol is drawn at its fixed layout, and etat or
            // driveelecmecvalue picks the pose where a case reads them.
            switch (drive) {
                // These three drive kinds share one symbol. It is a leftward arrow at y 50, a
                // circle whose side depends on driveelecmecvalue, and a small connection circle
                // whose centre is reported through xmec/ymec.
                case (int)ValveHydraulique.HYDRVv32:
                case (int)ValveHydraulique.HYDRVtt32:
                case (int)ValveHydraulique.HYDRVtt31: {
                    // Polygon_ takes vertices as [index, 0 = x / 1 = y]. The filled tip is at
                    // beginpos + 110, and the two back corners are 3 units above and below at x
                    // 115.
                    decimal[,] arrow = new decimal[3, 2];
                    uint add = 0;

                    SelectObject(mobilpen);
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    MoveToEx_(rotation, beginpos + 140, 50 + yoffset, null);
                    LineTo_(rotation, beginpos + 110, 50 + yoffset);

                    arrow[0, 0] = beginpos + 110;
                    arrow[0, 1] = 50 + yoffset;
                    arrow[1, 0] = beginpos + 115;
                    arrow[1, 1] = 53 + yoffset;
                    arrow[2, 0] = beginpos + 115;
                    arrow[2, 1] = 47 + yoffset;
                    Polygon_(rotation, arrow, 3);
                    // The null brush is selected so that the next circle is drawn as an outline.
                    // The brush is switched to black only for the small filled dots.
                    SelectObject(GetStockObject(NULL_BRUSH));

                    // A value of 1 places the circle at x 100..120 with a filled centre dot. Any
                    // other value moves it to x 130..150 and adds two horizontal lines, two
                    // slanted lines and a small pivot circle.
                    if (driveelecmecvalue == 1) {
                        Ellipse_(rotation, beginpos + 120, 10 + yoffset, beginpos + 100, 30 + yoffset);

                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, beginpos + 112, 18 + yoffset, beginpos + 108, 22 + yoffset);
                    }
                    else {
                        Ellipse_(rotation, beginpos + 150, 10 + yoffset, beginpos + 130, 30 + yoffset);

                        MoveToEx_(rotation, beginpos + 100, 35 + yoffset, null);
                        LineTo_(rotation, beginpos + 120, 35 + yoffset);
                        MoveToEx_(rotation, beginpos + 122, 34 + yoffset, null);
                        LineTo_(rotation, beginpos + 132, 24 + yoffset);
                        MoveToEx_(rotation, beginpos + 100, 41 + yoffset, null);
                        LineTo_(rotation, beginpos + 120, 41 + yoffset);
                        MoveToEx_(rotation, beginpos + 125, 40 + yoffset, null);
                        LineTo_(rotation, beginpos + 137, 28 + yoffset);
                        Ellipse_(rotation, beginpos + 118, 34 + yoffset, beginpos + 126, 42 + yoffset);

                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, beginpos + 142, 18 + yoffset, beginpos + 138, 22 + yoffset);
                    }

                    // The connection circle is drawn with the connexionopen pen and no fill.
                    SelectObject(connexionopen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    switch (model) {
                        case 2:
                            add -= 20;
                            break;
                        case 0:
                        case 3:
                            add += 10;
                            break;
                        case 1:
                        case 4:
                            add += 110;
                            break;
                        case 5:
                            add += 40;
                            break;
                        case 6:
                            add += 160;
                            break;
                        case 8:
                            add += 220;
                            break;
                        case 7:
                            add += 160;
                            break;
                    }

                    // The centre x is absolute: 200 plus the model shift. For example, model 0
                    // gives 210 and model 6 gives 360. For model 2 the wrapped unsigned add
                    // converts to -20 under unchecked conversion, which gives 180. The circle has
                    // a radius of 6 around (mecx, mecy), and that same point is written to
                    // xmec/ymec.
                    int mecx = 200 + (int)add;
                    int mecy = 30 + yoffset;
                    Ellipse_(rotation, mecx - 6, mecy - 6, mecx + 6, mecy + 6);
                    xmec = mecx;
                    ymec = mecy;
                    break;
                }
                // This drive draws only the circle with its filled dot plus two horizontal lines
                // at y 14 and y 26. Those lines are 2 units long when the circle is on the left
                // (driveelecmecvalue == 1) and 32 units long otherwise.
                case (int)ValveHydraulique.HYDRVv32m:

                    SelectObject(mobilpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    // Every y in this case sits 10 units lower, and the offset is taken back at
                    // the end of the case.
                    yoffset = yoffset + 10;
                    if (driveelecmecvalue == 1) {
                        Ellipse_(rotation, beginpos + 120, 10 + yoffset, beginpos + 100, 30 + yoffset);

                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, beginpos + 112, 18 + yoffset, beginpos + 108, 22 + yoffset);

                        MoveToEx_(rotation, beginpos + 102, 14 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 14 + yoffset);
                        MoveToEx_(rotation, beginpos + 102, 26 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 26 + yoffset);
                    }
                    else {
                        Ellipse_(rotation, beginpos + 150, 10 + yoffset, beginpos + 130, 30 + yoffset);

                        SelectObject(GetStockObject(BLACK_BRUSH));
                        Ellipse_(rotation, beginpos + 142, 18 + yoffset, beginpos + 138, 22 + yoffset);

                        MoveToEx_(rotation, beginpos + 132, 14 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 14 + yoffset);
                        MoveToEx_(rotation, beginpos + 132, 26 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 26 + yoffset);
                    }
                    yoffset = yoffset - 10;
                    break;
                case (int)ValveHydraulique.HYDRVv11:
                case (int)ValveHydraulique.HYDRVv11m:

                    // For HYDRVv11 and HYDRVv11m, a nonzero etat draws a tight five-segment zigzag
                    // with 5-unit steps over x 100..125. Zero draws a looser three-segment zigzag
                    // over the same span.
                    SelectObject(mobilpen);
                    if (etat != 0) {

                        MoveToEx_(rotation, beginpos + 100, 40 + yoffset, null);
                        LineTo_(rotation, beginpos + 105, 20 + yoffset);
                        LineTo_(rotation, beginpos + 110, 40 + yoffset);
                        LineTo_(rotation, beginpos + 115, 20 + yoffset);
                        LineTo_(rotation, beginpos + 120, 40 + yoffset);
                        LineTo_(rotation, beginpos + 125, 20 + yoffset);
                    }
                    else {

                        MoveToEx_(rotation, beginpos + 100, 20 + yoffset, null);
                        LineTo_(rotation, beginpos + 108, 40 + yoffset);
                        LineTo_(rotation, beginpos + 116, 20 + yoffset);
                        LineTo_(rotation, beginpos + 125, 40 + yoffset);
                    }
                    // Only the m variant adds a slanted line from y 10 down to y 50, capped at its
                    // top end with a filled triangle whose tip is at (beginpos + 110, 10).
                    if (drive == (int)ValveHydraulique.HYDRVv11m) {

                        decimal[,] pt = new decimal[3, 2];

                        MoveToEx_(rotation, beginpos + 110, 10 + yoffset, null);
                        LineTo_(rotation, beginpos + 115, 50 + yoffset);
                        SelectObject(GetStockObject(BLACK_BRUSH));

                        pt[0, 0] = beginpos + 110;
                        pt[0, 1] = 10 + yoffset;
                        pt[1, 0] = beginpos + 113;
                        pt[1, 1] = 15 + yoffset;
                        pt[2, 0] = beginpos + 108;
                        pt[2, 1] = 15 + yoffset;
                        Polygon_(rotation, pt, 3);
                    }
                    break;
                // Two horizontal lines at y 25 and y 35 meet a vertical bar at x 120, and a chord
                // then closes the shape on the right.
                case (int)ValveHydraulique.HYDRVt11:

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 35 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 35 + yoffset);

                    MoveToEx_(rotation, beginpos + 100, 25 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 25 + yoffset);

                    MoveToEx_(rotation, beginpos + 120, 20 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 40 + yoffset);

                    SelectObject(GetStockObject(NULL_BRUSH));
                    // The low two bits of rotation choose the arc direction. Values 1 and 3 select
                    // 0, while 0 and 2 select 1, so the side the chord bulges toward follows the
                    // rotation.
                    if ((rotation & 3) == 1 || (rotation & 3) == 3) {
                        SetArcDirection_(rotation, 0);
                    }
                    else {
                        SetArcDirection_(rotation, 1);
                    }


                    // The bounding box spans x 110..130 and y 20..40. Both chord endpoints lie on
                    // x 120, the box's centre line, so the result is half of a 20-unit circle.
                    Chord_(rotation, beginpos + 130, 20 + yoffset, beginpos + 110, 40 + yoffset, beginpos + 120, 40 + yoffset, beginpos + 120, 20 + yoffset);
                    break;
                // This draws the same lines as HYDRVt11, but without the arc direction change and
                // without the chord.
                case (int)ValveHydraulique.HYDRVt11m:

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 35 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 35 + yoffset);

                    MoveToEx_(rotation, beginpos + 100, 25 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 25 + yoffset);

                    MoveToEx_(rotation, beginpos + 120, 20 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 40 + yoffset);
                    break;
                // Only etat == 1 gives the upright pose, which is the same as the proportional
                // HYDRVdp shape. Every other etat value shortens the upper line to x 120, tilts
                // the bar from (118, 18) to (127, 35) and moves the circle 8 units left.
                case (int)ValveHydraulique.HYDRVpr:

                    SelectObject(mobilpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    if (etat == 1) {

                        MoveToEx_(rotation, beginpos + 125, 20 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 20 + yoffset);

                        MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 30 + yoffset);

                        MoveToEx_(rotation, beginpos + 125, 18 + yoffset, null);
                        LineTo_(rotation, beginpos + 125, 35 + yoffset);
                        Ellipse_(rotation, beginpos + 129, 19 + yoffset, beginpos + 122, 13 + yoffset);

                    }
                    else {

                        MoveToEx_(rotation, beginpos + 120, 20 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 20 + yoffset);

                        MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                        LineTo_(rotation, beginpos + 100, 30 + yoffset);

                        MoveToEx_(rotation, beginpos + 118, 18 + yoffset, null);
                        LineTo_(rotation, beginpos + 127, 35 + yoffset);
                        Ellipse_(rotation, beginpos + 121, 19 + yoffset, beginpos + 114, 13 + yoffset);

                    }
                    break;
                case (int)ValveHydraulique.HYDRVpnr:

                    // Subtracting from largeur mirrors the shape vertically about y 25 + yoffset,
                    // because largeur - (n + yoffset) = 50 - n + yoffset. For example, with
                    // yoffset 0, a nominal y of 20 is drawn at 30 and 40 is drawn at 10.
                    int largeur = 50 + 2 * yoffset;

                    SelectObject(mobilpen);
                    // etat == 1 draws the long pose ending at x 125. Any other etat draws a
                    // shorter pose ending at x 115, with the notched line and the small vertical
                    // shifted left.
                    if (etat == 1) {
                        MoveToEx_(rotation, beginpos + 125, largeur - (20 + yoffset), null);
                        LineTo_(rotation, beginpos + 100, largeur - (20 + yoffset));

                        MoveToEx_(rotation, beginpos + 125, largeur - (30 + yoffset), null);
                        LineTo_(rotation, beginpos + 120, largeur - (30 + yoffset));
                        LineTo_(rotation, beginpos + 118, largeur - (25 + yoffset));
                        LineTo_(rotation, beginpos + 114, largeur - (30 + yoffset));
                        LineTo_(rotation, beginpos + 110, largeur - (25 + yoffset));
                        LineTo_(rotation, beginpos + 106, largeur - (30 + yoffset));
                        LineTo_(rotation, beginpos + 100, largeur - (30 + yoffset));

                        MoveToEx_(rotation, beginpos + 110, largeur - (35 + yoffset), null);
                        LineTo_(rotation, beginpos + 110, largeur - (40 + yoffset));

                    }
                    else {
                        MoveToEx_(rotation, beginpos + 115, largeur - (20 + yoffset), null);
                        LineTo_(rotation, beginpos + 100, largeur - (20 + yoffset));

                        MoveToEx_(rotation, beginpos + 115, largeur - (30 + yoffset), null);
                        LineTo_(rotation, beginpos + 110, largeur - (30 + yoffset));
                        LineTo_(rotation, beginpos + 108, largeur - (25 + yoffset));
                        LineTo_(rotation, beginpos + 104, largeur - (30 + yoffset));
                        LineTo_(rotation, beginpos + 100, largeur - (25 + yoffset));
                        LineTo_(rotation, beginpos + 100, largeur - (30 + yoffset));

                        MoveToEx_(rotation, beginpos + 108, largeur - (35 + yoffset), null);
                        LineTo_(rotation, beginpos + 108, largeur - (40 + yoffset));

                    }
                    break;
                // Both kinds draw the same open box. HYDRVnp adds a chevron with its point to the
                // left at x 113, and HYDRVnr adds one with its point to the right at x 125.
                case (int)ValveHydraulique.HYDRVnr:
                case (int)ValveHydraulique.HYDRVnp:
                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    if (drive == (int)ValveHydraulique.HYDRVnp) {

                        MoveToEx_(rotation, beginpos + 125, 22 + yoffset, null);
                        LineTo_(rotation, beginpos + 113, 30 + yoffset);
                        LineTo_(rotation, beginpos + 125, 38 + yoffset);

                    }
                    else {

                        MoveToEx_(rotation, beginpos + 113, 20 + yoffset, null);
                        LineTo_(rotation, beginpos + 125, 30 + yoffset);
                        LineTo_(rotation, beginpos + 113, 38 + yoffset);

                    }
                    // The link starts at the box's right edge, mid-height.
                    MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                    // These ifs are not chained, but model has only one value, so at most one line
                    // is drawn. The end x is absolute: 160 for model 2, 180 for models 0 and 3,
                    // 280 for models 1 and 4, 220 for model 5, and 340 for models 6, 7 and 8. Any
                    // other model leaves only a move with no line.
                    if (model == 2) {
                        LineTo_(rotation, 160, 30 + yoffset);
                    }
                    if (model == 0 || model == 3) {
                        LineTo_(rotation, 180, 30 + yoffset);
                    }
                    if (model == 1 || model == 4) {
                        LineTo_(rotation, 280, 30 + yoffset);
                    }
                    if (model == 5) {
                        LineTo_(rotation, 220, 30 + yoffset);
                    }
                    if (model == 6) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    if (model == 8) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    if (model == 7) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    // These two strokes, a diagonal and a vertical at x 112, are drawn for both
                    // kinds after the link.
                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 110, 38 + yoffset);
                    MoveToEx_(rotation, beginpos + 112, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 112, 38 + yoffset);
                    break;
                case (int)ValveHydraulique.HYDRVrnr:

                    // This case first chooses a two-character label from the valve values and
                    // model, then draws a left-pointing triangle and a link line drawn with a pen
                    // built from mobilpen.
                    int pointerholemodel = 1;
                    Rect r = new Rect();
                    // The rectangle is given a top of 20 + yoffset and a bottom of 10 + yoffset,
                    // both near beginpos + 105..115. The label is placed from this rectangle with
                    // the format value passed to DrawText_.
                    SetRect(ref r, beginpos + 105, 20 + yoffset, beginpos + 115, 10 + yoffset);

                    // For models 5, 6 and 8, the value starts from valve1 and is then only ever
                    // lowered to 0. So "12" is drawn only when none of the checked valves (2, 3 or
                    // 4 of them, by model) equals 0 or 4. For example, model 6 with valve1 = 2 and
                    // valve3 = 4 draws "10".
                    if (model == 5 || model == 6 || model == 8) {
                        switch (model) {
                            case 5:
                                if (valve1 == 0 || valve1 == 4) pointerholemodel = 0;
                                else pointerholemodel = 1;
                                if (valve2 == 0 || valve2 == 4) pointerholemodel = 0;
                                break;
                            case 6:
                                if (valve1 == 0 || valve1 == 4) pointerholemodel = 0;
                                else pointerholemodel = 1;
                                if (valve2 == 0 || valve2 == 4) pointerholemodel = 0;
                                if (valve3 == 0 || valve3 == 4) pointerholemodel = 0;
                                break;

                            case 8:
                                if (valve1 == 0 || valve1 == 4) pointerholemodel = 0;
                                else pointerholemodel = 1;
                                if (valve2 == 0 || valve2 == 4) pointerholemodel = 0;
                                if (valve3 == 0 || valve3 == 4) pointerholemodel = 0;
                                if (valve4 == 0 || valve4 == 4) pointerholemodel = 0;
                                break;

                        }
                        if (pointerholemodel != 0) DrawText_(rotation, "12", 2, ref r, 261u);
                        else DrawText_(rotation, "10", 2, ref r, 261u);
                    }
                    else {
                        // For the remaining models the flag starts at 1 and any matching valve
                        // value clears it. Model 2 tests for 1, models 0 and 1 test for 2 or 3,
                        // and models 3 and 4 test for 0, 12, 13 or 14. Model 7 and unlisted models
                        // always draw "23". For example, model 0 with valve2 = 3 draws "10".
                        pointerholemodel = 1;
                        switch (model) {
                            case 2:
                                if (valve1 == 1 || valve2 == 1) pointerholemodel = 0;

                                break;
                            case 0:
                                if (valve1 == 2 || valve1 == 3) pointerholemodel = 0;
                                if (valve2 == 2 || valve2 == 3) pointerholemodel = 0;
                                break;
                            case 1:
                                if (valve1 == 2 || valve1 == 3) pointerholemodel = 0;
                                if (valve2 == 2 || valve2 == 3) pointerholemodel = 0;
                                if (valve3 == 2 || valve3 == 3) pointerholemodel = 0;
                                break;
                            case 3:
                                if (valve1 == 0 || valve1 == 12 || valve1 == 13 || valve1 == 14) pointerholemodel = 0;
                                if (valve2 == 0 || valve2 == 12 || valve2 == 13 || valve2 == 14) pointerholemodel = 0;
                                break;
                            case 4:
                                if (valve1 == 0 || valve1 == 12 || valve1 == 13 || valve1 == 14) pointerholemodel = 0;
                                if (valve2 == 0 || valve2 == 12 || valve2 == 13 || valve2 == 14) pointerholemodel = 0;
                                if (valve3 == 0 || valve3 == 12 || valve3 == 13 || valve3 == 14) pointerholemodel = 0;
                                break;
                        }
                        if (pointerholemodel != 0) DrawText_(rotation, "23", 2, ref r, 261u);
                        else DrawText_(rotation, "10", 2, ref r, 261u);
                    }
                    // This pen is built from mobilpen.value and is selected only for the link line
                    // further down.
                    gdiobj mask = new gdiobj(1, mobilpen.value, 2u);

                    SelectObject(mobilpen);

                    // The triangle has its point at x 110 and its base at x 122, and a short stub
                    // joins x 100 to the point.
                    MoveToEx_(rotation, beginpos + 122, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 110, 30 + yoffset);
                    LineTo_(rotation, beginpos + 122, 38 + yoffset);
                    LineTo_(rotation, beginpos + 122, 22 + yoffset);
                    MoveToEx_(rotation, beginpos + 100, 30 + yoffset, null);
                    LineTo_(rotation, beginpos + 110, 30 + yoffset);


                    // The background mode is set again before the link is drawn with the mask pen.
                    // The link end table matches HYDRVnr, except that model 8 reaches x 400 here
                    // instead of 340.
                    SetBkMode(0);
                    SelectObject(mask);
                    MoveToEx_(rotation, beginpos + 122, 30 + yoffset, null);
                    if (model == 2) {
                        LineTo_(rotation, 160, 30 + yoffset);
                    }
                    if (model == 0 || model == 3) {
                        LineTo_(rotation, 180, 30 + yoffset);
                    }
                    if (model == 1 || model == 4) {
                        LineTo_(rotation, 280, 30 + yoffset);
                    }
                    if (model == 5) {
                        LineTo_(rotation, 220, 30 + yoffset);
                    }
                    if (model == 6) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    if (model == 8) {
                        LineTo_(rotation, 400, 30 + yoffset);
                    }
                    if (model == 7) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    // staticpen is selected here so that the mask pen does not stay selected after
                    // this case; no other case selects staticpen.
                    SelectObject(staticpen);
                    break;
                // This draws the open box, a chevron pointing right with its tip at x 125 and a
                // vertical at x 113. The link end table matches HYDRVnr, except that model 8
                // reaches x 460.
                case (int)ValveHydraulique.HYDRVrdps:

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 113, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 30 + yoffset);
                    LineTo_(rotation, beginpos + 113, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 113, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 113, 38 + yoffset);
                    MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                    if (model == 2) {
                        LineTo_(rotation, 160, 30 + yoffset);
                    }
                    if (model == 0 || model == 3) {
                        LineTo_(rotation, 180, 30 + yoffset);
                    }
                    if (model == 1 || model == 4) {
                        LineTo_(rotation, 280, 30 + yoffset);
                    }
                    if (model == 5) {
                        LineTo_(rotation, 220, 30 + yoffset);
                    }
                    if (model == 6) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    if (model == 8) {
                        LineTo_(rotation, 460, 30 + yoffset);
                    }
                    if (model == 7) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }

                    break;
                // This draws the open box with a filled triangle whose point is at x 113 and whose
                // base is the box's right edge. The link end table is the same as for HYDRVrdps,
                // with x 460 for model 8.
                case (int)ValveHydraulique.HYDRVrdp: {
                    decimal[,] pt = new decimal[3, 2];

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    SelectObject(GetStockObject(BLACK_BRUSH));

                    pt[0, 0] = beginpos + 125;
                    pt[0, 1] = 22 + yoffset;
                    pt[1, 0] = beginpos + 113;
                    pt[1, 1] = 30 + yoffset;
                    pt[2, 0] = beginpos + 125;
                    pt[2, 1] = 38 + yoffset;

                    Polygon_(rotation, pt, 3);
                    // The null brush is restored after the filled triangle so that later fills in
                    // the shared state are hollow.
                    SelectObject(GetStockObject(NULL_BRUSH));

                    MoveToEx_(rotation, beginpos + 125, 30 + yoffset, null);
                    if (model == 2) {
                        LineTo_(rotation, 160, 30 + yoffset);
                    }
                    if (model == 0 || model == 3) {
                        LineTo_(rotation, 180, 30 + yoffset);
                    }
                    if (model == 1 || model == 4) {
                        LineTo_(rotation, 280, 30 + yoffset);
                    }
                    if (model == 5) {
                        LineTo_(rotation, 220, 30 + yoffset);
                    }
                    if (model == 6) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    if (model == 8) {
                        LineTo_(rotation, 460, 30 + yoffset);
                    }
                    if (model == 7) {
                        LineTo_(rotation, 340, 30 + yoffset);
                    }
                    break;
                }

                // This draws the open box with a filled triangle pointing left, whose tip touches
                // x 100. It then adds verticals at x 113 and x 125 and a diagonal between them; no
                // link line is drawn.
                case (int)ValveHydraulique.HYDRVdrp:

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    decimal[,] pt1 = new decimal[3, 2];

                    SelectObject(GetStockObject(BLACK_BRUSH));

                    pt1[0, 0] = beginpos + 112;
                    pt1[0, 1] = 22 + yoffset;
                    pt1[1, 0] = beginpos + 100;
                    pt1[1, 1] = 30 + yoffset;
                    pt1[2, 0] = beginpos + 112;
                    pt1[2, 1] = 38 + yoffset;

                    Polygon_(rotation, pt1, 3);
                    SelectObject(GetStockObject(NULL_BRUSH));

                    MoveToEx_(rotation, beginpos + 113, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 113, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 125, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 114, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 124, 38 + yoffset);

                    break;
                // This is the same layout as HYDRVdrp, except that the left-pointing triangle is
                // only outlined with two lines instead of filled.
                case (int)ValveHydraulique.HYDRVdr:

                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 112, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 100, 30 + yoffset);
                    LineTo_(rotation, beginpos + 112, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 113, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 113, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 125, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 114, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 124, 38 + yoffset);

                    break;
                // Both kinds draw the open box with a diagonal inside. Only HYDRVr4 adds two
                // links, which run from the absolute x 170 + add at y 10 and y 50 and turn down or
                // up into the box's top and bottom edges.
                case (int)ValveHydraulique.HYDRVr4:
                case (int)ValveHydraulique.HYDRVd4:
                    SelectObject(mobilpen);

                    MoveToEx_(rotation, beginpos + 100, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 125, 22 + yoffset);
                    LineTo_(rotation, beginpos + 125, 38 + yoffset);
                    LineTo_(rotation, beginpos + 100, 38 + yoffset);

                    MoveToEx_(rotation, beginpos + 110, 22 + yoffset, null);
                    LineTo_(rotation, beginpos + 120, 38 + yoffset);

                    if (drive == (int)ValveHydraulique.HYDRVr4) {
                        // This uses the same unsigned model-shift table as above. Model 2 wraps,
                        // so 170 + add gives 150, and model 8 gives 390.
                        uint add = 0;
                        switch (model) {
                            case 2:
                                add -= 20;
                                break;
                            case 0:
                            case 3:
                                add += 10;
                                break;
                            case 1:
                            case 4:
                                add += 110;
                                break;
                            case 5:
                                add += 40;
                                break;
                            case 6:
                                add += 160;
                                break;
                            case 8:
                                add += 220;
                                break;
                            case 7:
                                add += 160;
                                break;
                        }

                        MoveToEx_(rotation, 170 + add, 10 + yoffset, null);
                        LineTo_(rotation, beginpos + 110, 10 + yoffset);
                        LineTo_(rotation, beginpos + 110, 22 + yoffset);

                        MoveToEx_(rotation, 170 + add, 50 + yoffset, null);
                        LineTo_(rotation, beginpos + 120, 50 + yoffset);
                        LineTo_(rotation, beginpos + 120, 38 + yoffset);

                    }

                    break;
            }
        }
    }
}
