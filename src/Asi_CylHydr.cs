/*
 * Models a piston-and-rod device whose state lives in a marshalable `datas` block `D`. That block
 * is mirrored into unmanaged memory allocated by `dllinit___`, and `validatedata___` copies it in
 * either direction. `draw___` and `visudraw___` paint the static and state-colored parts, and
 * `visudrawdyn___` prints the speed. `animate___`, `run___` and `setproperties___` move
 * `position___` and publish the sensor values. `getconnexion___`, `getmecconnexion___` and
 * `getproperties___` report geometry to the host. `draw___`, `visudraw___` and
 * `getmecconnexion___` temporarily double `diametre_tige___` for model 3 and halve it before
 * returning, so each must run to its end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static lorvenor.asi;

/// <summary>
/// Host-facing component; every override reads and writes the single shared `D` block, so
/// `dllinit___` must run before any other member touches it.
/// </summary>
class asi_cylhydr : lorvenor.asi.asiobj
{
    /// <summary>
    /// Sequential layout with Pack 8 is marshaled as-is to and from the unmanaged buffer, so
    /// reordering, adding or retyping fields shifts every later offset in that buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        /// <summary>
        /// Read and written through property ids 5 and 6 together with `posy___`; this class never
        /// uses them for drawing.
        /// </summary>
        public int posx___;
        public int posy___;
        /// <summary>
        /// Exposed as property id 4; it is separate from the `modifier` argument that the drawing
        /// methods receive.
        /// </summary>
        public int modifier___;
        /// <summary>
        /// When the first char is '\0' the minimum sensor counts as unset: `draw___` skips its mark
        /// and `run___` skips writing its value.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteurminisymbol___;
        public int capteurminivalue___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteurmaxisymbol___;

        public int capteurmaxivalue___;
        public uint course___;
        public uint course_morte_verin_rentre___;
        public uint course_morte_verin_sorti___;
        public uint epaisseur_piston___;
        public uint diametre_tige___;
        public uint diametre_interieur_verin___;
        public uint diametre_verin___;
        public uint longueur_verin___;
        public uint longueur_tige___;
        public uint spires_ressorts___;
        /// <summary>
        /// Returned as a float under ids 0x66000007 and 260, and set to 400 in `dllinit___`.
        /// </summary>
        public double seuilpression___;
        /// <summary>
        /// Picks the pen in `visudraw___`: -1 selects unknowpen, 0 selects falsepen, and any other
        /// value selects truepen. It is reset to -1 by `dllinit___` and `init___`.
        /// </summary>
        public int etat1___;
        public uint selectionne___;

        /// <summary>
        /// Piston offset along x in drawing units, between 0 and `course___`. `animate___` keeps it
        /// inside that range, and `draw___` clamps it with Math.Min before use.
        /// </summary>
        public uint position___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteur1symbol___;
        public uint capteur1value___;
        public int capteur1pos___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteur2symbol___;
        public int capteur2value___;
        public uint capteur2pos___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteur3symbol___;
        public int capteur3value___;
        public uint capteur3pos___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteur4symbol___;
        public int capteur4value___;
        public uint capteur4pos___;
        /// <summary>
        /// Values 0 to 2 match the `model` enum; 3 is also handled everywhere and behaves like 2,
        /// except that the rod is drawn twice as wide.
        /// </summary>
        public uint model___;
        public int etat2___;
        public uint instance___;
        public uint num___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] possymbol___;
        /// <summary>
        /// Values 1, 3, 4 and 6 add a block left of the piston, and 2, 3, 5 and 6 add one to its
        /// right. Values 4, 5 and 6 also draw a diagonal arrow.
        /// </summary>
        public uint amor___;
        /// <summary>
        /// Rod layout: 0 is a front rod only, 1 adds a rear rod, and 2 draws a closed body with a
        /// bar above it and no rod.
        /// </summary>
        public uint tige___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        /// <summary>
        /// Start position as a percentage of `course___`. With a course of 100 and a value of 25,
        /// `init___` and a non-running `draw___` both set `position___` to 25.
        /// </summary>
        public double initialpos___;
        /// <summary>
        /// When 1, rod ends get a 20-unit end block with two connection dots instead of one
        /// centered dot.
        /// </summary>
        public int btige___;
        /// <summary>
        /// Baseline that property 100 subtracts from `position___`; `init___` syncs it to the start
        /// position.
        /// </summary>
        public uint oldposition___;
        public int sunit___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] vupressure1___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] vupressure2___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] vurodpos___;
        public double length___;
        public double d1___;
        public double d2___;
        public uint pmatrix2___;
        public double deb1___;
        public double deb2___;
        public double p1___;
        public double p2___;
        public int a1___;
        public int a2___;
        public uint pmatrixout2___;
        public uint pmatrixwrite2___;
        public double m___;
        public double dposition___;
        public double pouta1___;
        public double pouta2___;
        /// <summary>
        /// Set to 1e9 by `init___`. Property 515 overwrites it only in model 0 during phase 2, and
        /// never with less than 100.
        /// </summary>
        public double r___;
        /// <summary>
        /// Running average fed by property 514, where each new sample weighs 1/50.
        /// </summary>
        public float flux___;
        public uint runcount___;
        public uint lastt___;
        public int lastmove___;
        public double pidia___;
        public double storke___;
        public double load___;
        public double tidia___;
        public int hidedetails___;
        /// <summary>
        /// Read by properties 515 and 768; this class never assigns it.
        /// </summary>
        public int phase___;
        /// <summary>
        /// Written through property 0x66000001 and shown by `visudrawdyn___`.
        /// </summary>
        public double speed___;
        public int run___;
        /// <summary>
        /// Stays 0 until property 0x66778899 is read. While it is 0, `run___` does nothing.
        /// </summary>
        public int valdalor___;
        /// <summary>
        /// Holds 1 when the last `ismecconnexiontrue___` probe in `run___` succeeded, and 0
        /// otherwise.
        /// </summary>
        public int lastblocked___;
        /// <summary>
        /// Redraw request bits. `setconf___` and a position change set 0b1111, while `draw___`,
        /// `visudraw___` and `visudrawdyn___` each clear their own bit.
        /// </summary>
        public int pleaseredraw___;
        /// <summary>
        /// Last position set through property 0x66000000, so that repeating the same value does not
        /// request a redraw.
        /// </summary>
        public uint lastposition___;
    }

    /// <summary>
    /// Numbering of the three selectable variants; `getconf___` reports three, although the code
    /// also accepts model 3.
    /// </summary>
    public enum model { asi_cylhydr_0, asi_cylhydr_1, asi_cylhydr_2 }

    /// <summary>
    /// Empty holder returned by `getconf___`; no per-model settings are exchanged through it.
    /// </summary>
    private class properties
    {
    }

    /// <summary>
    /// Reports the current model and a model count of 3.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        var P = new properties();

        model = D.model___;
        nmodel = 3;

        return P;
    }

    /// <summary>
    /// A model of 0xFFFFFFFF leaves everything unchanged. A different model is stored, all four
    /// redraw bits are set, and bit 1 of the result flags the change. An equal model returns 0.
    /// </summary>
    public override int setconf___(
        uint model,
        object P
    )
    {
        int retfct = 0;

        // attention viser le bon bit
        if (model != 0xFFFFFFFF && D.model___ != model)
        {
            D.pleaseredraw___ |= 0b1111;
            D.model___ = model;
            retfct |= 0b0010;
        }

        return retfct;
    }

    /// <summary>
    /// Paints the static drawing: caption text, sensor marks, body outline, port triangles, model
    /// marks, and the moving piston, rod and zigzag at the clamped position.
    /// </summary>
    public override void draw___(
        gdiobj staticpen,
        gdiobj mobilpen,
        gdiobj connexionpen,
        int modifier
        )
    {
        uint i;
        char scalex, scaley;

        // Keeps only bits 1 to 7, so the request that `draw___` answers (bit 0) is cleared before
        // painting.
        D.pleaseredraw___ &= 0b11111110;

        resetminmax();

        // While not running, the piston is redrawn at its configured start position, so edits to
        // `initialpos___` show up at once.
        if (!getisruning___())
        {
            D.position___ = (uint)((double)D.course___ * D.initialpos___ / 100.0);
        }

        // Bits 3 to 10 and 11 to 18 of the modifier carry the x and y scale. For example, modifier
        // 0x808 gives a scalex of 1 and a scaley of 1.
        scalex = (char)(((uint)modifier >> 3) & 0xFF);
        scaley = (char)(((uint)modifier >> 11) & 0xFF);

        // The caption appears only without rotation bits and at zero scale, so scaled or rotated
        // copies carry no text.
        if (D.hidedetails___ == 0 && (modifier & 0b11) == 0 && scalex == 0 && scaley == 0)
        {
            var textarea2 = new Rect();

            textarea2.left = -90;
            textarea2.right = 0;
            textarea2.top = 0;
            textarea2.bottom = 20;

            // Cast to int truncates the value, so a `pidia___` of 125.9 prints "D 125(mm)".
            var data2 = "D " + (int)(D.pidia___) + "(mm)";
            DrawText_(
                the_modifier: modifier,
                lpchText: data2,
                cchText: data2.Length,
                lprc: ref textarea2,
                format: 32u);

            // Each caption line moves down 20 units; the four lines fill y 0 to 80, and
            // `visudrawdyn___` continues at 80.
            textarea2.top += 20;
            textarea2.bottom += 20;
            data2 = "d " + (int)(D.tidia___) + "(mm)";
            DrawText_(
                the_modifier: modifier,
                lpchText: data2,
                cchText: data2.Length,
                lprc: ref textarea2,
                format: 32u);

            textarea2.top += 20;
            textarea2.bottom += 20;
            data2 = "L " + (int)(D.storke___) + "(mm)";
            DrawText_(
                the_modifier: modifier,
                lpchText: data2,
                cchText: data2.Length,
                lprc: ref textarea2,
                format: 32u);

            textarea2.top += 20;
            textarea2.bottom += 20;
            data2 = "F " + (int)(D.load___) + "(N)";
            DrawText_(
                the_modifier: modifier,
                lpchText: data2,
                cchText: data2.Length,
                lprc: ref textarea2,
                format: 32u);
        }

        SelectObject(staticpen);

        // Min sensor mark at x 0: a tick from y -20 to -40, a stub to x 20 at y -30, and a filled
        // arrowhead pointing at x 0.
        if (D.capteurminisymbol___.Length != 0 && D.capteurminisymbol___[0] != 0)
        {
            var sensorZone = new decimal[3, 2];
            var textarea2 = new Rect();

            MoveToEx_(
                the_modifier: modifier,
                x: new decimal(0),
                y: new decimal(-20),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: new decimal(0),
                y: new decimal(-40));

            MoveToEx_(
                the_modifier: modifier,
                x: new decimal(0),
                y: new decimal(-30),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: new decimal(20),
                y: new decimal(-30));

            // The black brush fills only the arrowhead; NULL_BRUSH is restored right after, so
            // later shapes use it.
            SelectObject(GetStockObject(BLACK_BRUSH));

            sensorZone[0, 0] = new decimal(0);
            sensorZone[0, 1] = new decimal(-30);
            sensorZone[1, 0] = new decimal(5);
            sensorZone[1, 1] = new decimal(-32);
            sensorZone[2, 0] = new decimal(5);
            sensorZone[2, 1] = new decimal(-28);

            Polygon_(
                the_modifier: modifier,
                lppt: sensorZone,
                cPoints: 3);

            SelectObject(GetStockObject(NULL_BRUSH));

            // Label box is 100 wide and centered on x 0, above the tick at y -70 to -30.
            textarea2.right = 50;
            textarea2.left = -50;
            textarea2.top = -70;
            textarea2.bottom = -30;

            SetBkMode(0);

            SetTextColor(RGB(0, 0, 0));

            DrawText_(
                the_modifier: modifier,
                lpchText: asiproperties.cstos(D.capteurminisymbol___),
                cchText: D.capteurminisymbol___.Length,
                lprc: ref textarea2,
                format: 293u);
        }

        // Mirror of the min mark at x `longueur_verin___`: with the default 152, the arrowhead
        // spans x 147 to 152 and the label spans 102 to 202.
        if (D.capteurmaxisymbol___.Length != 0 && D.capteurmaxisymbol___[0] != 0)
        {
            var sensorZone = new decimal[3, 2];
            var textarea2 = new Rect();

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___),
                y: new decimal(-20),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___),
                y: new decimal(-40));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___),
                y: new decimal(-30),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - 20),
                y: new decimal(-30));

            SelectObject(GetStockObject(BLACK_BRUSH));

            sensorZone[0, 0] = (decimal)(D.longueur_verin___);
            sensorZone[0, 1] = new decimal(-30);
            sensorZone[1, 0] = (decimal)(D.longueur_verin___ - 5);
            sensorZone[1, 1] = new decimal(-32);
            sensorZone[2, 0] = (decimal)(D.longueur_verin___ - 5);
            sensorZone[2, 1] = new decimal(-28);

            Polygon_(
                the_modifier: modifier,
                lppt: sensorZone,
                cPoints: 3);

            SelectObject(GetStockObject(NULL_BRUSH));

            textarea2.right = (int)D.longueur_verin___ + 50;
            textarea2.left = (int)D.longueur_verin___ - 50;
            textarea2.top = -70;
            textarea2.bottom = -30;

            SetBkMode(0);

            SetTextColor(RGB(0, 0, 0));

            DrawText_(
                the_modifier: modifier,
                lpchText: asiproperties.cstos(D.capteurmaxisymbol___),
                cchText: D.capteurmaxisymbol___.Length,
                lprc: ref textarea2,
                format: 293u);
        }

        // Model 3 doubles the rod diameter for the rest of this method; the last block halves it
        // again.
        if (D.model___ == 3) D.diametre_tige___ = D.diametre_tige___ * 2;

        // Outline leaves a gap at the right end for the rod. With the defaults, the right edge
        // runs y 0 to 21 and 31 to 52, since (52-10)/2 is 21.
        if (D.tige___ == 0)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: 0,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: D.longueur_verin___,
                y: 0);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));

            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: 0,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: 0,
                y: D.diametre_verin___);

            LineTo_(
                the_modifier: modifier,
                x: D.longueur_verin___,
                y: D.diametre_verin___);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2));

        }

        // Same as layout 0, but the left edge also has the 21 to 31 gap for the rear rod.
        if (D.tige___ == 1)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: 0,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: D.longueur_verin___,
                y: 0);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));

            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: 0,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: 0,
                y: (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));

            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: 0,
                y: (decimal)(D.diametre_verin___));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)(D.diametre_verin___));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2));
        }

        // Closed rectangle from (0,0) to (`longueur_verin___`, `diametre_verin___`) with no rod
        // gap.
        if (D.tige___ == 2)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: 0,
                y: (decimal)(D.diametre_verin___),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: 0,
                y: 0);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: 0);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)D.longueur_verin___,
                y: (decimal)(D.diametre_verin___));

            LineTo_(
                the_modifier: modifier,
                x: 0,
                y: (decimal)(D.diametre_verin___));
        }

        // Filled triangle and stub for the port near x 0. Model 1 lacks it, and models 0, 2 and 3
        // draw it.
        if (D.model___ == (uint)model.asi_cylhydr_0 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            var hole = new decimal[3, 2];
            SelectObject(GetStockObject(BLACK_BRUSH));

            // With `course_morte_verin_rentre___` at 20 and `diametre_interieur_verin___` at 50,
            // the triangle is (5,52), (10,42), (15,52).
            hole[0, 0] = (decimal)(D.course_morte_verin_rentre___ / 4);
            hole[0, 1] = (decimal)(D.diametre_interieur_verin___ + 2);

            hole[1, 0] = (decimal)(D.course_morte_verin_rentre___ * 2 / 4);
            hole[1, 1] = (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2);

            hole[2, 0] = (decimal)(D.course_morte_verin_rentre___ * 3 / 4);
            hole[2, 1] = (decimal)(D.diametre_interieur_verin___ + 2);

            Polygon_(
                the_modifier: modifier,
                lppt: hole,
                cPoints: 3);

            SelectObject(GetStockObject(NULL_BRUSH));

            // Stub from (10,52) to (10,60); its lower end matches the point that `getconnexion___`
            // reports for this port.
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 2 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 2 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 10));
        }

        // Same port at the far end. With the defaults, the x values are 152-5-2 = 145, 140 and
        // 135, and the stub sits at x 140.
        if (D.model___ == (uint)model.asi_cylhydr_1 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            var hole = new decimal[3, 2];

            SelectObject(GetStockObject(BLACK_BRUSH));

            hole[0, 0] = (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ / 4 - 2);
            hole[0, 1] = (decimal)(D.diametre_interieur_verin___ + 2);

            hole[1, 0] = (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2);
            hole[1, 1] = (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_sorti___ / 2);

            hole[2, 0] = (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 3 / 4 - 2);
            hole[2, 1] = (decimal)(D.diametre_interieur_verin___ + 2);

            Polygon_(
                the_modifier: modifier,
                lppt: hole,
                cPoints: 3);

            SelectObject(GetStockObject(NULL_BRUSH));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 10));
        }

        // Model 0 mark beyond the sorti port. With the defaults x is 100+20+10+5+10 = 145: three
        // dashes from y 52 to 67, then a 20-wide bracket from x 135 to 155.
        if (D.model___ == (uint)model.asi_cylhydr_0)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)D.diametre_verin___,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 3));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 6),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 9));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 12),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 15));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4),
                y: (decimal)(D.diametre_verin___ + 9),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4),
                y: (decimal)(D.diametre_verin___ + 15));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 20),
                y: (decimal)(D.diametre_verin___ + 15));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4 + 20),
                y: (decimal)(D.diametre_verin___ + 9));
        }

        // Model 1 draws the same mark at x `course_morte_verin_rentre___`/4, which is 5 with the
        // defaults.
        if (D.model___ == (uint)model.asi_cylhydr_1)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)D.diametre_verin___,
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_verin___ + 3));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_verin___ + 6),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_verin___ + 9));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_verin___ + 12),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_verin___ + 15));

            // The int cast keeps 20/4-10 at -5; in uint arithmetic it would wrap to a huge value.
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)((int)D.course_morte_verin_rentre___ / 4 - 10),
                y: (decimal)(D.diametre_verin___ + 9),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)((int)D.course_morte_verin_rentre___ / 4 - 10),
                y: (decimal)(D.diametre_verin___ + 15));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 15));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4 + 10),
                y: (decimal)(D.diametre_verin___ + 9));
        }

        SelectObject(GetStockObject(NULL_BRUSH));

        // Everything from here on moves with the piston and uses `mobilpen` unless another pen is
        // selected.
        SelectObject(mobilpen);

        {
            var rodarrow = new decimal[3, 2];
            int j, k, l, m, n, o;

            // Clamping to `course___` keeps the piston inside the body even if `position___` was
            // set past the stroke.
            i = Math.Min(D.position___, D.course___);

            // With i = 40 and the defaults, the piston spans x 61 to 71 (j to l) and y 1 to 52 (k
            // to m).
            j = 1 + (int)i + (int)D.course_morte_verin_rentre___;
            k = 1;
            l = 1 + (int)D.course_morte_verin_rentre___ + (int)i + (int)D.epaisseur_piston___;
            m = 2 + (int)D.diametre_interieur_verin___;

            Rectangle_(
                the_modifier: modifier,
                left: (decimal)j,
                top: (decimal)k,
                right: (decimal)l,
                bottom: (decimal)m);

            // Layout 2 bar extends 20 past each side of the piston: x 41 to 91 and y -10 to 0 in
            // the example.
            if (D.tige___ == 2)
            {
                Rectangle_(
                    the_modifier: modifier,
                    left: (decimal)(j - 20),
                    top: (decimal)-10,
                    right: (decimal)(l + 20),
                    bottom: 0);
            }

            // Left block sits just before the piston: x 51 to 61 and y 11 to 42 in the example.
            if (D.amor___ == 1 || D.amor___ == 3 || D.amor___ == 4 || D.amor___ == 6)
            {
                Rectangle_(
                    the_modifier: modifier,
                    left: (decimal)(j - 10),
                    top: (decimal)(k + 10),
                    right: (decimal)j,
                    bottom: (decimal)(m - 10));

                // The diagonal runs from (j-32, m+15) to (j+22, k+5-20), where 10/2 is evaluated
                // first as 5. In the example that is (29,67) to (83,-14), ending in a filled
                // arrowhead.
                if (D.amor___ == 4)
                {
                    MoveToEx_(
                        the_modifier: modifier,
                        x: (decimal)(j - 12 - 20),
                        y: (decimal)(m - 5 + 20),
                        point: null);

                    LineTo_(
                        the_modifier: modifier,
                        x: (decimal)(j + 2 + 20),
                        y: (decimal)(k + 10 / 2 - 20));

                    SelectObject(GetStockObject(BLACK_BRUSH));

                    rodarrow[0, 0] = (decimal)(j + 2 + 20);
                    rodarrow[0, 1] = (decimal)(k + 5 - 20);
                    rodarrow[1, 0] = (decimal)(j + 1 + 20);
                    rodarrow[1, 1] = (decimal)(k + 10 - 20);
                    rodarrow[2, 0] = (decimal)(j - 3 + 20);
                    rodarrow[2, 1] = (decimal)(k + 10 - 20);

                    Polygon_(
                        the_modifier: modifier,
                        lppt: rodarrow,
                        cPoints: 3);

                    SelectObject(GetStockObject(NULL_BRUSH));
                }
            }

            // Right block spans l to l+10 (71 to 81); the same amor values make the front rod
            // start 10 later.
            if (D.amor___ == 2 || D.amor___ == 3 || D.amor___ == 5 || D.amor___ == 6)
            {
                Rectangle_(
                    the_modifier: modifier,
                    left: (decimal)(l + 10),
                    top: (decimal)(k + 10),
                    right: (decimal)l,
                    bottom: (decimal)(m - 10));

                if (D.amor___ == 5)
                {
                    MoveToEx_(
                        the_modifier: modifier,
                        x: (decimal)(l - 2 - 20),
                        y: (decimal)(m - 5 + 20),
                        point: null);

                    LineTo_(
                        the_modifier: modifier,
                        x: (decimal)(l + 12 + 20),
                        y: (decimal)(k + 10 / 2 - 20));

                    SelectObject(GetStockObject(BLACK_BRUSH));

                    rodarrow[0, 0] = (decimal)(l + 12 + 20);
                    rodarrow[0, 1] = (decimal)(k + 5 - 20);
                    rodarrow[1, 0] = (decimal)(l + 11 + 20);
                    rodarrow[1, 1] = (decimal)(k + 10 - 20);
                    rodarrow[2, 0] = (decimal)(l + 7 + 20);
                    rodarrow[2, 1] = (decimal)(k + 10 - 20);

                    Polygon_(
                        the_modifier: modifier,
                        lppt: rodarrow,
                        cPoints: 3);

                    SelectObject(GetStockObject(NULL_BRUSH));
                }

                // The amor 6 arrow averages the amor 4 and amor 5 coordinates, so it sits midway
                // between the two blocks.
                if (D.amor___ == 6)
                {
                    MoveToEx_(
                        the_modifier: modifier,
                        x: (decimal)(((l - 2 - 20) + (j - 12 - 20)) / 2),
                        y: (decimal)(m - 5 + 20),
                        point: null);

                    LineTo_(
                        the_modifier: modifier,
                        x: (decimal)(((l + 12 + 20) + (j + 2 + 20)) / 2),
                        y: (decimal)(k + 10 / 2 - 20));

                    SelectObject(GetStockObject(BLACK_BRUSH));

                    rodarrow[0, 0] = (decimal)(((l + 12 + 20) + (j + 2 + 20)) / 2);
                    rodarrow[0, 1] = (decimal)(k + 5 - 20);
                    rodarrow[1, 0] = (decimal)(((l + 11 + 20) + (j + 1 + 20)) / 2);
                    rodarrow[1, 1] = (decimal)(k + 10 - 20);
                    rodarrow[2, 0] = (decimal)(((l + 7 + 20) + (j - 3 + 20)) / 2);
                    rodarrow[2, 1] = (decimal)(k + 10 - 20);

                    Polygon_(
                        the_modifier: modifier,
                        lppt: rodarrow,
                        cPoints: 3);

                    SelectObject(GetStockObject(NULL_BRUSH));
                }
            }

            SelectObject(connexionpen);

            // Piston center x; with j = 61 and l = 71 this is 66.
            n = j + (l - j) / 2;

            // Layout 2 has two connection dots on the piston, at y 5 and at
            // `diametre_interieur_verin___`-5 (45 with the defaults).
            if (D.tige___ == 2)
            {
                o = 5;

                Ellipse_(
                    the_modifier: modifier,
                    left: (decimal)(n - 2),
                    top: (decimal)(o - 2),
                    right: (decimal)(n + 2),
                    bottom: (decimal)(o + 2));

                o = (int)D.diametre_interieur_verin___ - 5;

                Ellipse_(
                    the_modifier: modifier,
                    left: (decimal)(n - 2),
                    top: (decimal)(o - 2),
                    right: (decimal)(n + 2),
                    bottom: (decimal)(o + 2));
            }
            else
            {
                // Rounds k+5 up to the next multiple of 10; with k = 1, (1+5+9)/10*10 = 10.
                o = (k + 5 + 9) / 10 * 10;

                Ellipse_(
                    the_modifier: modifier,
                    left: (decimal)(n - 2),
                    top: (decimal)(o - 2),
                    right: (decimal)(n + 2),
                    bottom: (decimal)(o + 2));
            }

            int p, q, r, s, t, u;
            // Rear rod runs left from the piston. With i = 40: p = 62, q = 21, r = 62-1-162 = -101
            // and s = 32, drawn from x 62 to -103.
            if (D.tige___ == 1)
            {
                p = (int)(i + D.course_morte_verin_rentre___) + 2;
                q = (int)(D.diametre_verin___ - D.diametre_tige___) / 2;
                r = (int)(p - 1 - D.longueur_tige___);
                s = 1 + (int)D.diametre_verin___ - (int)(D.diametre_verin___ - D.diametre_tige___) / 2;

                SelectObject(mobilpen);

                Rectangle_(
                    the_modifier: modifier,
                    left: (decimal)p,
                    top: (decimal)q,
                    right: (decimal)(r - 2),
                    bottom: (decimal)s);

                // End block at the rear rod end spans x r-2 to r+20, with dots on its top and
                // bottom edges at r+10.
                if (D.btige___ == 1)
                {
                    Rectangle_(
                        the_modifier: modifier,
                        left: (decimal)(r + 20),
                        top: (decimal)(q - 10),
                        right: (decimal)(r - 2),
                        bottom: (decimal)(s + 10));

                    SelectObject(connexionpen);

                    t = r + 10;
                    u = q;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));

                    SelectObject(connexionpen);

                    t = r + 10;
                    u = s;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));
                }
                else
                {
                    SelectObject(connexionpen);

                    t = r + 5;
                    u = q + (s - q) / 2;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));
                }
            }

            // Front rod geometry, with i = 40: p = 70, q = 21, r = 1+40+20+10+162 = 233 and s =
            // 32.
            p = (int)(i + D.course_morte_verin_rentre___ + D.epaisseur_piston___);
            q = (int)(D.diametre_verin___ - D.diametre_tige___) / 2;
            r = 1 + (int)i + (int)D.course_morte_verin_rentre___ + (int)D.epaisseur_piston___ + (int)D.longueur_tige___;
            s = 1 + (int)D.diametre_verin___ - (int)(D.diametre_verin___ - D.diametre_tige___) / 2;

            SelectObject(mobilpen);

            if (D.tige___ == 0 || D.tige___ == 1)
            {
                // Starting 10 units later stops the rod from being drawn across the right block.
                if (D.amor___ == 2 || D.amor___ == 3 || D.amor___ == 5 || D.amor___ == 6)
                {
                    Rectangle_(
                        the_modifier: modifier,
                        left: (decimal)(p + 10),
                        top: (decimal)q,
                        right: (decimal)r,
                        bottom: (decimal)s);
                }
                else
                {
                    Rectangle_(
                        the_modifier: modifier,
                        left: (decimal)p,
                        top: (decimal)q,
                        right: (decimal)r,
                        bottom: (decimal)s);
                }
            }

            if (D.tige___ == 0 || D.tige___ == 1)
            {
                // The btige end block spans x r-20 to r. Without it, a single dot sits at (r-5,
                // middle): (228,26) in the example.
                if (D.btige___ == 1)
                {
                    Rectangle_(
                        the_modifier: modifier,
                        left: (decimal)(r - 20),
                        top: (decimal)(q - 10),
                        right: (decimal)r,
                        bottom: (decimal)(s + 10));

                    SelectObject(connexionpen);

                    t = r - 10;
                    u = q;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));

                    SelectObject(connexionpen);

                    t = r - 10;
                    u = s;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));
                }
                else
                {
                    SelectObject(connexionpen);

                    t = r - 5;
                    u = q + (s - q) / 2;

                    Ellipse_(
                        the_modifier: modifier,
                        left: (decimal)(t - 2),
                        top: (decimal)(u - 2),
                        right: (decimal)(t + 2),
                        bottom: (decimal)(u + 2));
                }
            }

            SelectObject(mobilpen);

            // Model 0 zigzag fills the space right of the piston. With i = 40, v = 100-40+20 = 80
            // and w = 71, so 8 turns give 10-unit steps from x 71 to 151.
            if (D.model___ == 0)
            {
                var v = D.course___ - i + D.course_morte_verin_sorti___;
                var w = 1 + i + D.course_morte_verin_rentre___ + D.epaisseur_piston___;

                // The loop reuses i, so the clamped position is lost after this block. The model 1
                // block below never runs in the same call as this one, so it is not affected.
                for (i = 0; i < D.spires_ressorts___; i++)
                {
                    if (((i) & 1) != 0)
                    {
                        MoveToEx_(
                            the_modifier: modifier,
                            x: (decimal)(w + (v * i) / D.spires_ressorts___),
                            y: (decimal)(D.diametre_interieur_verin___ + 1),
                            point: null);

                        LineTo_(
                            the_modifier: modifier,
                            x: (decimal)(w + (v * (i + 1)) / D.spires_ressorts___),
                            y: (decimal)1);
                    }
                    else
                    {
                        MoveToEx_(
                            the_modifier: modifier,
                            x: (decimal)(w + (v * (i)) / D.spires_ressorts___),
                            y: (decimal)1,
                            point: null);

                        LineTo_(
                            the_modifier: modifier,
                            x: (decimal)(w + (v * (i + 1)) / D.spires_ressorts___),
                            y: (decimal)(D.diametre_interieur_verin___ + 1));
                    }
                }
            }

            // Model 1 zigzag fills the space from x 0 to the piston's left side.
            if (D.model___ == 1)
            {
                // With i = 40, x = 60, and the integer division gives steps at 0, 7, 15, 22, 30
                // and so on.
                var x = i + D.course_morte_verin_rentre___;

                for (i = 0; i < D.spires_ressorts___; i++)
                {
                    if (((i) & 1) != 0)
                    {
                        MoveToEx_(
                            the_modifier: modifier,
                            x: (decimal)((x * (i)) / D.spires_ressorts___),
                            y: (decimal)(D.diametre_interieur_verin___ + 1),
                            point: null);

                        LineTo_(
                            the_modifier: modifier,
                            x: (decimal)((x * (i + 1)) / D.spires_ressorts___),
                            y: (decimal)1);
                    }
                    else
                    {
                        MoveToEx_(
                            the_modifier: modifier,
                            x: (decimal)((x * (i)) / D.spires_ressorts___),
                            y: (decimal)1,
                            point: null);

                        LineTo_(
                            the_modifier: modifier,
                            x: (decimal)(x * (i + 1) / D.spires_ressorts___),
                            y: (decimal)(D.diametre_interieur_verin___ + 1));
                    }
                }
            }
        }

        // Restores the rod diameter doubled at the start; without this, each call would double it
        // again.
        if (D.model___ == 3)
        {
            D.diametre_tige___ = D.diametre_tige___ / 2;
        }
    }

    /// <summary>
    /// Default geometry applied by `updatecylindersize`; changing these moves every drawn shape and
    /// connection point.
    /// </summary>
    private static uint DIAMETRE_INTERIEUR_VERIN___ = 50;
    private static uint COURSE_MORTE_VERIN_RENTRE___ = 20;
    private static uint COURSE_MORTE_VERIN_SORTI___ = 20;
    private static uint COURSE___ = 100;
    private static uint EPAISSEUR_PISTON___ = 10;
    private static uint DIAMETRE_TIGE___ = 10;
    private static uint NSPIRES___ = 8;

    /// <summary>
    /// Prints the speed in its own box below the four caption lines, under the same rotation and
    /// scale conditions as the caption in `draw___`.
    /// </summary>
    public override void visudrawdyn___(
        draw2d d2d,
        gdiobj truepen,
        gdiobj falsepen,
        gdiobj unknowpen,
        int rotation)
    {
        // Bit 3 asks for the dynamic surface to be wiped; the bit is cleared before `d2d.clear()`
        // so that one request causes one wipe.
        if ((D.pleaseredraw___ & 0x08) != 0)
        {
            D.pleaseredraw___ &= 0xF7;
            d2d.clear();
        }

        if (!d2d.created) d2d.init();

        var textarea = new Rect();

        // Box spans x -90 to 0 and y 80 to 100, just under the caption lines that `draw___` stacks
        // at y 0 to 80.
        textarea.left = -90;
        textarea.right = 0;
        textarea.top = 80;
        textarea.bottom = 100;

        string data = null;

        if (D.hidedetails___ == 0 && (rotation & 0b11) == 0
        && getscalex(rotation) == 0 && getscaley(rotation) == 0)
        {
            // A speed of exactly 0 leaves data null, so nothing is drawn.
            if (D.speed___ > 0.0 || D.speed___ < 0.0)
            {
                // Magnitudes under 0.01 would round to 0.000 with N3, so only the sign is shown.
                if (D.speed___ > 0.0 && D.speed___ < 0.01)
                {
                    data = "SP >0";
                }
                else
                    if (D.speed___ < 0.0 && D.speed___ > -0.01)
                {
                    data = "SP <0";
                }
                else
                {
                    // N3 gives three decimals in the current culture, so 0.125 prints "SP
                    // 0.125m/s".
                    data = "SP " + D.speed___.ToString("N3") + "m/s";
                }
            }

            if (data != null)
            {
                DrawText_(
                    the_modifier: rotation,
                    lpchText: data,
                    cchText: data.Length,
                    lprc: ref textarea,
                    format: 32u);
            }
        }
    }

    /// <summary>
    /// Draws the port triangles as outlines in pens that reflect `etat1___` and `etat2___`, over
    /// the filled ones from `draw___`.
    /// </summary>
    public override void visudraw___(
        gdiobj truepen,
        gdiobj falsepen,
        gdiobj unknowpen,
        int modifier)
    {
        // Clears bit 1, the request this method answers, and keeps bits 0 and 2 to 7.
        D.pleaseredraw___ &= 0xFD;

        if (D.model___ == 3)
        {
            D.diametre_tige___ = D.diametre_tige___ * 2;
        }

        // This pen serves the near port and, in model 1, also the far port, since the switch below
        // is limited to models 2 and 3.
        if (D.etat1___ == -1)
            SelectObject(unknowpen);
        else
        if (D.etat1___ == 0)
            SelectObject(falsepen);
        else
            SelectObject(truepen);

        // Same triangle and stub coordinates as the filled port in `draw___`.
        if (D.model___ == (uint)model.asi_cylhydr_0 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 2 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 3 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 2));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 2 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.course_morte_verin_rentre___ * 2 / 4),
                y: (decimal)(D.diametre_interieur_verin___ + 10));
        }

        // Only two-port models switch to a pen chosen from `etat2___` for the second port.
        if (D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            if (D.etat2___ == -1)
                SelectObject(unknowpen);
            else
            if (D.etat2___ == 0)
                SelectObject(falsepen);
            else
                SelectObject(truepen);
        }

        // Far-port outline, at x 145, 140 and 135 with the defaults.
        if (D.model___ == (uint)model.asi_cylhydr_1 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2));

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 3 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 2));

            MoveToEx_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 2),
                point: null);

            LineTo_(
                the_modifier: modifier,
                x: (decimal)(D.longueur_verin___ - D.course_morte_verin_rentre___ * 2 / 4 - 2),
                y: (decimal)(D.diametre_interieur_verin___ + 10));
        }

        if (D.model___ == 3)
        {
            D.diametre_tige___ = D.diametre_tige___ / 2;
        }
    }

    /// <summary>
    /// Demo motion: each call moves `position___` one unit, bouncing between 0 and `course___`.
    /// Each reversal uses up one call without moving.
    /// </summary>
    public override void animate___()
    {
        // A nonzero `sens___` means moving toward 0; on reaching 0, direction flips back to
        // increasing.
        if (sens___ != 0)
        {
            if (D.position___ > 0)
            {
                D.position___--;
                return;
            }
            sens___ = 0;
            return;
        }

        if (D.position___ < D.course___)
        {
            D.position___++;
            return;
        }

        // At `course___`, this call only reverses direction, so 100 stays for two calls with a
        // course of 100.
        sens___ = 1;
    }

    /// <summary>
    /// Direction flag for `animate___`: 0 counts up and any other value counts down.
    /// </summary>
    int sens___;

    /// <summary>
    /// Once armed by `valdalor___`, probes the mechanical link at the rod end and publishes the
    /// end-sensor and position values through `quickvarwrite___`.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        if (D.valdalor___ != 0)
        {
            var mecconn = new Rect();
            int x, y;
            var newballsta = 0;

            // Probe point beyond the body end; with the defaults this is (162, 11), inside a
            // 12-unit square.
            x = (int)D.longueur_verin___ + 10;
            y = -10 + (int)(D.diametre_verin___ - D.diametre_tige___) / 2;

            mecconn.left = x - 6;
            mecconn.top = y - 6;
            mecconn.right = x + 6;
            mecconn.bottom = y + 6;

            {
                uint jumpto = 0;

                // `D.num___`, stored by `setexternals___`, identifies this object in the probe.
                if (ismecconnexiontrue___(ref mecconn, D.num___, ref jumpto)) newballsta = 1;
            }

            if (D.lastblocked___ != newballsta)
            {
                D.lastblocked___ = newballsta;
            }

            // capteurminivalue

            if (D.position___ == 0)
            {
                D.capteurminivalue___ = 1;
            }
            else
            {
                D.capteurminivalue___ = 0;
            }

            // Each sensor value is pushed only when its symbol's first char is nonzero.
            if (D.capteurminisymbol___[0] != 0)
                quickvarwrite___(D.capteurminisymbol___, D.capteurminivalue___);

            // capteurmaxivalue

            if (D.position___ == D.course___)
            {
                D.capteurmaxivalue___ = 1;
            }
            else
            {
                D.capteurmaxivalue___ = 0;
            }

            if (D.capteurmaxisymbol___[0] != 0)
                quickvarwrite___(D.capteurmaxisymbol___, D.capteurmaxivalue___);

            if (D.possymbol___[0] != 0)
            {
                // Integer math runs before the double conversion: a position of 40 with a course
                // of 100 gives 40000. A zero `course___` throws DivideByZeroException.
                double pos = 100000 * D.position___ / D.course___;

                quickvarwrite___(D.possymbol___, (int)pos);
            }
        }
    }

    /// <summary>
    /// Lists the hydraulic ports with type 3, in the same order `draw___` paints them: near port
    /// first, then far port. The arrays need room for two entries.
    /// </summary>
    public override void getconnexion___(
        ref int[] nconnexion,
        ref int[] connexiontype,
        ref decimal[] connexionsx,
        ref decimal[] connexionsy)
    {
        uint i = 0;

        if (D.model___ == (uint)model.asi_cylhydr_0 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            // With the defaults this point is (10,60), the lower end of the port stub.
            connexiontype[i] = 3;
            connexionsx[i] = (decimal)(D.course_morte_verin_rentre___ * 2 / 4);
            connexionsy[i] = (decimal)(D.diametre_interieur_verin___ + 10);

            i++;
        }

        if (D.model___ == (uint)model.asi_cylhydr_1 ||
            D.model___ == (uint)model.asi_cylhydr_2 || D.model___ == 3)
        {
            connexiontype[i] = 3;
            connexionsx[i] = (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2);
            connexionsy[i] = (decimal)(D.diametre_interieur_verin___ + 10);

            i++;
        }

        // Count is 1 for models 0 and 1, and 2 for models 2 and 3.
        nconnexion[0] = (int)i;
    }

    /// <summary>
    /// In two-port models, each port is linked to the other.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
        if (D.model___ == (uint)model.asi_cylhydr_2 ||
            D.model___ == 3)
        {
            // XOR with 1 pairs port 0 with 1 and port 1 with 0.
            list[0] = num ^ 1;

            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Rebuilds the mechanical connection squares at the same spots where `draw___` paints its
    /// dots, each 4 units wide around the dot center.
    /// </summary>
    public override void getmecconnexion___(
        ref int nconnexion,
        ref Rect[] rectconn)
    {
        // Five entries cover the largest case, layout 1 with `btige___` at 1: one piston dot, two
        // front-rod dots and two rear-rod dots.
        rectconn = new Rect[5];

        int posx, posy, posx2, posy2, posdx, posdy;
        uint i = 0;

        // Same temporary doubling for model 3 as in `draw___`, halved again before the count is
        // stored.
        if (D.model___ == 3) D.diametre_tige___ *= 2;

        // Layout 2 gives two piston points; with position 40 they sit at (66,5) and (66,45).
        if (D.tige___ == 2)
        {
            posx = (int)(1 + (int)D.position___ + (int)D.course_morte_verin_rentre___);
            posx2 = (int)(1 + (int)D.course_morte_verin_rentre___ + (int)D.position___ + (int)D.epaisseur_piston___);

            posdx = (int)(posx + (posx2 - posx) / 2);
            posdy = 5;

            rectconn[i] = new Rect();
            rectconn[i].left = posdx - 2;
            rectconn[i].top = posdy - 2;
            rectconn[i].right = posdx + 2;
            rectconn[i].bottom = posdy + 2;

            i++;

            posdy = (int)D.diametre_interieur_verin___ - 5;

            rectconn[i] = new Rect();
            rectconn[i].left = posdx - 2;
            rectconn[i].top = posdy - 2;
            rectconn[i].right = posdx + 2;
            rectconn[i].bottom = posdy + 2;

            i++;
        }
        else
        {
            // Other layouts give one piston point; (1+5+9)/10*10 puts it at y 10.
            posx = 1 + (int)D.position___ + (int)D.course_morte_verin_rentre___;
            posy = 1;
            posx2 = 1 + (int)D.course_morte_verin_rentre___ + (int)D.position___ + (int)D.epaisseur_piston___;
            posy2 = 2 + (int)D.diametre_interieur_verin___;

            posdx = (int)(posx + (posx2 - posx) / 2);
            posdy = (int)((posy + 5 + 9) / 10) * 10;

            rectconn[i] = new Rect();
            rectconn[i].left = posdx - 2;
            rectconn[i].top = posdy - 2;
            rectconn[i].right = posdx + 2;
            rectconn[i].bottom = posdy + 2;

            i++;
        }

        // Front rod end: with position 40, the btige points are (223,21) and (223,32), otherwise
        // (228,26).
        if (D.tige___ == 0 || D.tige___ == 1)
        {
            posx = (int)(D.position___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___);
            posy = (int)(D.diametre_verin___ - D.diametre_tige___) / 2;
            posx2 = 1 + (int)D.position___ + (int)D.course_morte_verin_rentre___ + (int)D.epaisseur_piston___ + (int)D.longueur_tige___;
            posy2 = 1 + (int)D.diametre_verin___ - (int)(D.diametre_verin___ - D.diametre_tige___) / 2;

            if (D.btige___ == 1)
            {
                posdx = posx2 - 10;
                posdy = posy;

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;

                posdx = posx2 - 10;
                posdy = posy2;

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;
            }
            else
            {
                posdx = posx2 - 5;
                posdy = (int)(posy + (posy2 - posy) / 2);

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;
            }
        }

        // Rear rod end, mirrored at posx+10 or posx+5 from the rod's far left edge.
        if (D.tige___ == 1)
        {
            posx2 = (int)(D.position___ + D.course_morte_verin_rentre___) + 2;
            posy = (int)(D.diametre_verin___ - D.diametre_tige___) / 2;
            posx = (int)(posx2 - 1 - D.longueur_tige___);
            posy2 = 1 + (int)D.diametre_verin___ - (int)(D.diametre_verin___ - D.diametre_tige___) / 2;

            if (D.btige___ == 1)
            {
                posdx = posx + 10;
                posdy = posy;

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;

                posdx = posx + 10;
                posdy = posy2;

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;
            }
            else
            {
                posdx = posx + 5;
                posdy = (int)(posy + (posy2 - posy) / 2);

                rectconn[i] = new Rect();
                rectconn[i].left = posdx - 2;
                rectconn[i].top = posdy - 2;
                rectconn[i].right = posdx + 2;
                rectconn[i].bottom = posdy + 2;

                i++;
            }
        }

        if (D.model___ == 3)
        {
            D.diametre_tige___ = D.diametre_tige___ / 2;
        }

        // Number of squares actually filled, from 1 to 5.
        nconnexion = (int)i;
    }

    /// <summary>
    /// Answers numbered property queries by boxing a value. It returns 1 when the id is known and 0
    /// otherwise, and the boxed type differs by id (float, uint, int or char[]).
    /// </summary>
    public override int getproperties___(
        int propertie,
        ref object value)
    {
        switch (propertie)
        {
            // Converting to float means callers unboxing the value must use float, not double.
            case 0x66000001:
                value = (float)D.storke___;
                return 1;

            case 0x66000002:
                value = (float)D.pidia___;
                return 1;

            case 0x66000003:
                value = (float)D.tidia___;
                return 1;

            case 0x66000004:
                value = (float)D.load___;
                return 1;

            // Model 3 is reported as 2, so hosts see only the three listed models.
            case 0x66000005:
                value = D.model___;
                if (D.model___ == 3)
                {
                    value = 2;
                }
                return 1;

            case 0x66000006:
                value = (float)D.initialpos___;
                return 1;

            case 0x66000007:
                value = (float)D.seuilpression___;
                return 1;

            case 0x4FFFFFFF:
                value = D.pleaseredraw___;
                return 1;

            // Reading this id arms `valdalor___`, which enables `run___`.
            case 0x66778899:
                value = 0xC0000004u;
                D.valdalor___ = 1;
                return 1;

            // Width rounded up to a multiple of 10: with the defaults, 162+100+20+20 = 302 gives
            // (302+9)/10*10 = 310.
            case 0:
                value = (D.longueur_tige___ + D.course___ + D.course_morte_verin_rentre___ + D.course_morte_verin_sorti___ + 9) / 10 * 10;
                return 1;

            // Height rounded up: (52+9)/10*10 = 60.
            case 1:
                value = (D.diametre_verin___ + 9) / 10 * 10;
                return 1;

            case 2:
                value = D.selectionne___;
                return 1;

            case 3:
                value = 0;
                return 1;

            case 4:
                value = D.modifier___;
                return 1;

            case 5:
                value = D.posx___;
                return 1;

            case 6:
                value = D.posy___;
                return 1;

            case 7:
                value = D.ref___;
                return 1;

            case 8:
                value = D.desi___;
                return 1;

            case 9:
                value = D.fourni___;
                return 1;

            // The uint difference wraps, but the int cast turns it back into a signed delta: 38-40
            // gives -2.
            case 100:
                value = (int)(D.position___ - D.oldposition___);
                return 1;

            // Both ids return 2f only for model 0 with the piston within the stroke; otherwise the
            // query is reported as not handled.
            case 259:
            case 1280:
                if (D.model___ == 0 && D.position___ <= D.course___)
                {
                    value = 2f;
                    return 1;
                }
                return 0;

            case 260:
                value = (float)D.seuilpression___;
                return 1;

            case 257:
                value = (float)D.r___;
                return 1;

            // Model 0 only: phase 2 yields 105, and any other phase yields 102.
            case 768:
                if (D.model___ != 0)
                {
                    return 0;
                }
                if (D.phase___ == 1)
                {
                    value = 102;
                    return 1;
                }
                if (D.phase___ == 2)
                {
                    value = 105;
                    return 1;
                }
                value = 102;
                return 1;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Applies numbered property writes. Each cast unboxes `value`, so the boxed type must match
    /// exactly, or InvalidCastException is thrown.
    /// </summary>
    public override int setproperties___(
        int propertie,
        object value)
    {
        switch (propertie)
        {
            case 0x4FFFFFFF:
                D.pleaseredraw___ = (int)value;
                return 1;

            // Scales a rod position in `storke___` units to drawing units: 50 with a `storke___`
            // of 100 and a `course___` of 100 gives a `position___` of 50. The fraction is
            // truncated by the uint cast.
            case 0x66000000:
                {
                    float rodpos = (float)value;
                    rodpos /= (float)D.storke___;
                    rodpos *= (float)D.course___;
                    D.position___ = (uint)rodpos;
                    // Redraw is requested only when the truncated position changes.
                    if (D.lastposition___ != D.position___)
                    {
                        D.lastposition___ = D.position___;
                        D.pleaseredraw___ |= 0b1111;
                    }
                    return 1;
                }

            case 0x66000001:
                D.speed___ = (float)value;
                return 1;

            case 0:
                return 0;

            case 1:
                return 0;

            // Double cast: the box must hold an int, which is then reinterpreted as uint.
            case 2:
                D.selectionne___ = (uint)(int)value;
                return 1;

            case 3:
                return 1;

            case 4:
                D.modifier___ = (int)value;
                return 1;

            case 5:
                D.posx___ = (int)value;
                return 1;

            case 6:
                D.posy___ = (int)value;
                return 1;

            case 7:
                D.ref___ = (char[])value;
                return 1;

            case 8:
                D.desi___ = (char[])value;
                return 1;

            case 9:
                D.fourni___ = (char[])value;
                return 1;

            // A flux of 0 followed by a sample of 50 gives (0*49+50)/50 = 1.
            case 514:
                {
                    float flux = (float)value;
                    D.flux___ = (D.flux___ * 49f + flux) / 50f;
                    return 1;
                }

            // Accepted only in model 0 during phase 2. Values below 100 are raised to 100, so 40
            // is stored as 100.
            case 515:
                if (D.model___ == 0 && D.phase___ == 2)
                {
                    float resistance = (float)value;
                    if (resistance < 100f)
                    {
                        resistance = 100f;
                    }
                    D.r___ = resistance;
                    return 1;
                }
                // Falls out of the switch to the final return 0 when the model or phase condition
                // fails.
                break;

            // These ids replace whole symbol arrays by reference with the caller's char[].
            case 1168:
                D.capteurminisymbol___ = (char[])value;
                return 1;

            case 1169:
                D.capteurmaxisymbol___ = (char[])value;
                return 1;

            case 1170:
                D.possymbol___ = (char[])value;
                return 1;

            case 1171:
                D.vupressure1___ = (char[])value;
                return 1;

            case 1172:
                D.vupressure2___ = (char[])value;
                return 1;

            case 1173:
                D.vurodpos___ = (char[])value;
                return 1;

            case 513:
                D.sunit___ = (int)value;
                return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reports no action zones.
    /// </summary>
    public override void getactionzones___(
        int modifier,
        ref decimal[] nactionzones,
        ref int[] rect,
        ref int[] id
    )
    {
        nactionzones[0] = new decimal(0);

        return;
    }

    /// <summary>
    /// Resets all geometry to the static defaults, so any earlier `course___` value is overwritten.
    /// </summary>
    private void updatecylindersize()
    {
        D.course___ = COURSE___;
        D.course_morte_verin_rentre___ = COURSE_MORTE_VERIN_RENTRE___;
        D.course_morte_verin_sorti___ = COURSE_MORTE_VERIN_SORTI___;
        D.epaisseur_piston___ = EPAISSEUR_PISTON___;
        D.diametre_tige___ = DIAMETRE_TIGE___;
        D.diametre_interieur_verin___ = DIAMETRE_INTERIEUR_VERIN___;
        D.diametre_verin___ = DIAMETRE_INTERIEUR_VERIN___ + 2;
        // With the defaults: 20+100+10+20+2 = 152. The rod length below is 162, 10 longer than the
        // body.
        D.longueur_verin___ = COURSE_MORTE_VERIN_RENTRE___ + D.course___ + EPAISSEUR_PISTON___ + COURSE_MORTE_VERIN_SORTI___ + 2;
        D.longueur_tige___ = COURSE_MORTE_VERIN_RENTRE___ + D.course___ + EPAISSEUR_PISTON___ + COURSE_MORTE_VERIN_SORTI___ + 2 + 10;
        D.spires_ressorts___ = NSPIRES___;
    }

    /// <summary>
    /// Restarts the simulation: geometry, dynamic values and sensor states return to their
    /// defaults, and the piston goes to its start position.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 0b01;
        updatecylindersize();
        D.speed___ = 0.0;
        D.runcount___ = 0;
        // Starts at 1e9, and 515 writes never store less than 100.
        D.r___ = 1e9;
        D.flux___ = 0;
        D.dposition___ = 0.0;
        D.a1___ = 0;
        D.a2___ = 0;
        D.deb1___ = 0.0;
        D.deb2___ = 0.0;
        D.p1___ = 0.0;
        D.p2___ = 0.0;

        D.etat1___ = -1;
        D.etat2___ = -1;

        // Uses the `course___` just set by `updatecylindersize`, so 25 percent gives 25.
        D.position___ = (uint)(D.course___ * D.initialpos___ / 100.0);

        // Syncing both baselines makes property 100 report 0 and keeps the first identical rod
        // write from requesting a redraw.
        D.oldposition___ = D.position___;
        D.lastposition___ = D.position___;
        D.speed___ = 0.0;
        // Disarms `run___` until property 0x66778899 is read again.
        D.valdalor___ = 0;
        D.lastblocked___ = 0;
    }

    /// <summary>
    /// Mouse input is ignored.
    /// </summary>
    public override void mouseevent___(
            int _event,
            int zone)
    {
    }

    /// <summary>
    /// Single shared state block; every method reads and writes this instance.
    /// </summary>
    public datas D = new datas();
    /// <summary>
    /// Unmanaged buffer from `dllinit___`; `validatedata___` copies between it and `D`.
    /// </summary>
    nint acodata;

    /// <summary>
    /// Sets defaults, sizes and allocates the unmanaged mirror of `D`, and returns its pointer
    /// while reporting its byte size through `datasize`.
    /// </summary>
    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;

        D.course___ = COURSE___;
        D.seuilpression___ = 400;

        D.etat1___ = -1;
        D.etat2___ = -1;

        D.initialpos___ = 0.0;

        D.m___ = 10; //kg
        D.length___ = 200; //m;
        D.d1___ = 20; //mm
        D.d2___ = 5; //mm

        D.pidia___ = 125; //mm
        D.tidia___ = 10; //mm
        D.storke___ = 100; //mm
        D.load___ = 0; //N

        D.speed___ = 0.0;

        // Size follows the layout of `datas`, so any field change alters the buffer size that the
        // host receives.
        datasize = (uint)Marshal.SizeOf(D);
        var ptr = Marshal.AllocHGlobal((int)datasize);

        // Initial copy of `D` into the fresh buffer, with false since there is no earlier content
        // to release.
        Marshal.StructureToPtr(D, ptr, false);

        // Each array is 512 long to match the SizeConst declared for these fields.
        D.capteurminisymbol___ = new char[512];
        D.capteurmaxisymbol___ = new char[512];
        D.capteur1symbol___ = new char[512];
        D.capteur2symbol___ = new char[512];
        D.capteur3symbol___ = new char[512];
        D.capteur4symbol___ = new char[512];
        D.possymbol___ = new char[512];
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        D.vupressure1___ = new char[512];
        D.vupressure2___ = new char[512];
        D.vurodpos___ = new char[512];

        acodata = ptr;

        {
            Marshal.OffsetOf(typeof(datas), "model___");
        }

        return ptr;
    }

    /// <summary>
    /// Stores this object's number, which `run___` passes to `ismecconnexiontrue___`.
    /// </summary>
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    /// <summary>
    /// True copies `D` into the unmanaged buffer, and false refills `D` from it; both need
    /// `dllinit___` to have set `acodata`.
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
    /// Returns the live `D` instance, so changes made through it affect this object directly.
    /// </summary>
    public override object getD()
    {
        return D;
    }

    /// <summary>
    /// Publishes a single monitored value, the rod position in mm, with a scale of 1.0.
    /// </summary>
    public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
    {
        mvs = new List<monotoringvariable>();

        monotoringvariable mv = new monotoringvariable();

        mv.name = "Rod position";
        mv.unitname = "mm";
        mv.techno = 3; // linear speed
        mv.coef = 1.0;

        mvs.Add(mv);
    }
}
