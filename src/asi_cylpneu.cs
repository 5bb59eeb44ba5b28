/*
 * Models a linear cylinder as a component that is both drawn and simulated. It draws the body,
 * piston, rod, cushions, springs, end sensors and port stubs, and moves the piston position from
 * port pressures. All state lives in the marshallable D object: dllinit___ fills defaults and
 * copies D into an unmanaged block, init___ applies a fixed geometry and resets the dynamic
 * fields, and validatedata___ copies D to or from that block. run___ reads pressures from
 * matrixin, moves position___ by the elapsed count, writes pressure changes to matrixout with
 * flags in matrixwrite, publishes sensor values and sets bit 0 of pleaseredraw___, which draw___
 * clears. For model value 3, draw___, visudraw___, run___ and getmecconnexion___ each double
 * diametre_tige___ on entry and halve it before leaving.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;

/// <summary>
/// Overrides the asiobj hooks. Besides D, the only per-instance state is the animation direction
/// sens___ and the unmanaged block pointer acodata.
/// </summary>
public class asi_cylpneu : lorvenor.asi.asiobj
{
    /// <summary>
    /// Model numbers 0 to 2 select which ports exist and how run___ reacts to pressure. The drawing
    /// and simulation code also handles model___ equal to 3, which has no member here and is not
    /// counted by getconf___.
    /// </summary>
    public enum model
    {
        asi_cylhydr_0 = 0,
        asi_cylhydr_1 = 1,
        asi_cylhydr_2 = 2
    }
    /// <summary>
    /// Sequential layout with 8-byte packing fixes the unmanaged image that Marshal.SizeOf,
    /// StructureToPtr and PtrToStructure produce. Inserting, removing or reordering fields
    /// therefore changes the size and offsets of the block held in acodata. Each char[] marked
    /// ByValArray is stored inline as 512 elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public int modifier___;
        /// <summary>
        /// Name of the variable that receives capteurminivalue___. An empty name (first element 0)
        /// turns off both the marker in draw___ and the write in run___.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteurminisymbol___;
        /// <summary>
        /// 1 when position___ is 0 and 0 otherwise; capteurmaxivalue___ is 1 only when position___
        /// equals course___.
        /// </summary>
        public int capteurminivalue___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] capteurmaxisymbol___;
        public int capteurmaxivalue___;
        /// <summary>
        /// Stroke in drawing units. position___ runs from 0 to this value, and run___ divides by it
        /// when it scales the position ratio, so it must not be 0.
        /// </summary>
        public uint course___;
        /// <summary>
        /// Lengths placed before and after the stroke. The piston's left face sits at 1 +
        /// course_morte_verin_rentre___ + position___, and both values size the port triangles
        /// drawn at the two ends.
        /// </summary>
        public uint course_morte_verin_rentre___;
        public uint course_morte_verin_sorti___;
        public uint epaisseur_piston___;
        public uint diametre_tige___;
        /// <summary>
        /// Inner bore height, used for the piston height, the spring height and the y of the port
        /// stubs; diametre_verin___ is the outer body height.
        /// </summary>
        public uint diametre_interieur_verin___;
        public uint diametre_verin___;
        public uint longueur_verin___;
        public uint longueur_tige___;
        /// <summary>
        /// Number of zigzag segments in the spring drawn for models 0 and 1; 0 draws no spring.
        /// </summary>
        public uint spires_ressorts___;
        /// <summary>
        /// Pressure threshold compared with matrixin values to drive models 0, 1 and 3 and to set
        /// etat1___ and etat2___; dllinit___ sets it to 400.
        /// </summary>
        public double seuilpression___;
        /// <summary>
        /// visudraw___ picks the unknown pen for -1, the false pen for 0 and the true pen for any
        /// other value; run___ sets 0 or 1 from the port 0 pressure.
        /// </summary>
        public int etat1___;
        public uint selectionne___;
        /// <summary>
        /// Piston offset within the stroke; run___ keeps it within 0..course___.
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
        public uint model___;
        /// <summary>
        /// Same meaning as etat1___ but for port 1; visudraw___ uses it only for models 2 and 3.
        /// </summary>
        public int etat2___;
        public uint instance___;
        /// <summary>
        /// Identifier stored by setexternals___ and passed to ismecconnexiontrue___ when run___
        /// checks the rod-end port.
        /// </summary>
        public uint num___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] possymbol___;
        /// <summary>
        /// Cushion selection: 1 and 4 draw a left cushion, 2 and 5 a right one, and 3 and 6 both;
        /// 4, 5 and 6 also add a diagonal arrow.
        /// </summary>
        public uint amor___;
        /// <summary>
        /// Rod layout: 0 is a rod out of the right end, 1 is rods out of both ends, and 2 is no rod
        /// with a bar on top of the piston. In model 2 it also selects the force thresholds.
        /// </summary>
        public uint tige___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        /// <summary>
        /// Start position as a percentage of course___. For example, 25 with a course of 100 gives
        /// position 25 at init and whenever draw___ runs outside a simulation.
        /// </summary>
        public double initialpos___;
        /// <summary>
        /// 1 draws a wider end block with two connection points at each rod end; any other value
        /// draws a single central point.
        /// </summary>
        public int btige___;
        /// <summary>
        /// position___ at the start of the current run___ step, so that the vurodpos___ branch and
        /// property 100 can report the change made in that step.
        /// </summary>
        public uint oldposition___;
        public int sunit___;
        /// <summary>
        /// Variable receiving port 0 pressure times 100000 in models 0 and 2.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] vupressure1___;
        /// <summary>
        /// Variable receiving the pressure times 100000 of port 0 in model 1 and of port 1 in model
        /// 2.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] vupressure2___;
        /// <summary>
        /// When named, run___ takes the rod position from this variable as a percentage times
        /// 1000000 instead of deriving it from pressure.
        /// </summary>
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
        public double r___;
        public float flux___;
        public uint runcount___;
        public uint lastt___;
        public int lastmove___;
        /// <summary>
        /// Piston diameter; together with tidia___, storke___ and load___ it is shown as text by
        /// draw___, and pidia___, tidia___ and load___ also set the model 2 pressure thresholds.
        /// </summary>
        public double pidia___;
        public double storke___;
        public double load___;
        public double tidia___;
        /// <summary>
        /// Nonzero hides the dimension text in draw___.
        /// </summary>
        public int hidedetails___;
        public int phase___;
        public double speed___;
        public int run___;
        /// <summary>
        /// Nonzero makes run___ refresh only the end sensors and the position ratio, leaving
        /// position and pressures untouched.
        /// </summary>
        public int valdalor___;
        public int lastblocked___;
        /// <summary>
        /// Redraw request bits: run___ sets bit 0 when the position changes, setconf___ sets bits 0
        /// to 3 on a model change, and draw___ clears bit 0.
        /// </summary>
        public int pleaseredraw___;
        /// <summary>
        /// Position seen by the previous run___ call, used only to decide whether to request a
        /// redraw.
        /// </summary>
        public uint lastposition___;
    }
    public datas D = new datas();
    /// <summary>
    /// Direction for animate___: 0 moves toward course___ and nonzero moves toward 0.
    /// </summary>
    private int sens___;
    /// <summary>
    /// Unmanaged block allocated by dllinit___ and used by validatedata___ for both copy
    /// directions.
    /// </summary>
    private IntPtr acodata;
    /// <summary>
    /// Empty configuration object handed out by getconf___.
    /// </summary>
    private class properties
    {
    }
    public override object getD()
    {
        return D;
    }
    /// <summary>
    /// Returns an empty properties object together with the current model and the model count. The
    /// count is the last enum value plus one, which is 3.
    /// </summary>
    public override object getconf___(out uint model,out int nmodel)
    {
        properties p = new properties();
        model = D.model___;
        nmodel = (int)asi_cylpneu.model.asi_cylhydr_2 + 1;
        return p;
    }
    /// <summary>
    /// A model of uint.MaxValue means no change. A different model is stored, the low four redraw
    /// bits are set and 2 is returned; an unchanged model or MaxValue returns 0.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
        int r = 0;
        if ((uint.MaxValue != model) && (D.model___ != model))
        {
            D.pleaseredraw___ |= 15;
            D.model___ = model;
            r|=2;
        }
        return r;
    }
    /// <summary>
    /// Draws the static body with staticpen, then the moving parts at position___ with mobilpen,
    /// then the connection dots with connexionpen. Coordinates are in the component's own units,
    /// with x along the stroke and y across the body.
    /// </summary>
    public override void draw___(gdiobj staticpen, gdiobj mobilpen,gdiobj connexionpen,int modifier)
    {
        // Mask 254 clears bit 0 (the position-changed request) and any bit above 7, keeping bits 1
        // to 7.
        D.pleaseredraw___ &= 254;
        resetminmax();
        uint i;
        char HIDEZONES;
        char SHOW1;
        // Outside a simulation the piston is shown at its configured start, for example course 100
        // with initialpos___ 30 gives 30.
        if (!getisruning___())
            D.position___ = (uint)((D.course___ * D.initialpos___) / 100.0);
        // Bits 3 to 10 of modifier form HIDEZONES and bits 11 to 18 form SHOW1. For example,
        // modifier 0x0808 gives 1 for both.
        HIDEZONES = (char)(((modifier) >> 3) & 0x00FF);
        SHOW1= (char)(((modifier) >> 11) & 0xFF);
        // Dimension text appears only when details are not hidden, the low two modifier bits are
        // clear, and both extracted bytes are zero.
        if ((D.hidedetails___ == 0) && (((modifier) & 0x0003) == 0) &&
            (HIDEZONES == 0) && (SHOW1 == 0))
        {
            // Four text rows, 20 units high, stacked to the left of the body between x -90 and 0;
            // each value is truncated to an int before printing.
            Rect rect = new Rect();
            rect.left = -90;
            rect.right = 0;
            rect.top = 0;
            rect.bottom = 20;
            string s = "D " + ((int) D.pidia___).ToString() + "(mm)";
            DrawText_(modifier,s, s.Length, ref rect, 32u);
            rect.top += 20;
            rect.bottom += 20;
            s = "d " + ((int) D.tidia___).ToString() + "(mm)";
            DrawText_(modifier,s, s.Length, ref rect, 32u);
            rect.top += 20;
            rect.bottom += 20;
            s = "L " + ((int) D.storke___).ToString() + "(mm)";
            DrawText_(modifier,s, s.Length, ref rect, 32u);
            rect.top += 20;
            rect.bottom += 20;
            s = "F " + ((int) D.load___).ToString() + "(N)";
            DrawText_(modifier,s, s.Length, ref rect, 32u);
        }
        SelectObject(staticpen);
        // Min sensor marker at the left end above the body: a vertical tick from y -20 to -40, a
        // horizontal line to x 20, and a filled arrowhead pointing at x 0, with the symbol text in
        // a box above it.
        if ((D.capteurminisymbol___.Length > 0) && (D.capteurminisymbol___[0]!=0))
        {
            decimal[,] points4 = new decimal[3, 2];
            Rect rect5 = new Rect();
            MoveToEx_(modifier,0, -20, null);
            LineTo_(modifier,0, -40);
            MoveToEx_(modifier,0, -30, null);
            LineTo_(modifier, 20, -30);
            // The arrowhead is filled, then the null brush is restored so that later rectangles
            // stay hollow.
            SelectObject(GetStockObject(BLACK_BRUSH));
            points4[0, 0] = 00; points4[0,1] = -30;
            points4[1, 0] = 05; points4[1, 1] = -32;
            points4[2, 0] = 05; points4[2, 1] = -28;
            Polygon_(modifier,points4, 3);
            SelectObject(GetStockObject(NULL_BRUSH));
            rect5.right = 50;
            rect5.left = -50;
            rect5.top = -70;
            rect5.bottom = -30;
            SetBkMode(0);
            SetTextColor(asi.RGB(0, 0, 0));
            DrawText_(modifier,asiproperties.cstos(D.capteurminisymbol___), D.capteurminisymbol___.Length, ref rect5, 293u);
        }
        // Max sensor marker, mirrored at the right end of the body at x = longueur_verin___ with
        // its arrowhead pointing right.
        if ((D.capteurmaxisymbol___.Length > 0) && (D.capteurmaxisymbol___[0]!=0))
        {
            decimal[,] points6 = new decimal[3, 2];
            Rect rect7 = new Rect(0,0,0,0);
            MoveToEx_(modifier,(decimal)D.longueur_verin___, -20, null);
            LineTo_(modifier,(decimal)D.longueur_verin___, -40);
            MoveToEx_(modifier,(decimal)D.longueur_verin___, -30, null);
            LineTo_(modifier, (decimal)(D.longueur_verin___ - 20), -30);
            SelectObject(GetStockObject(BLACK_BRUSH));
            points6[0, 0] = D.longueur_verin___; points6[0, 1] = -30;
            points6[1, 0] = (decimal)D.longueur_verin___ - 5; points6[1, 1] = -30 - 2;
            points6[2, 0] = (decimal)D.longueur_verin___ - 5; points6[2, 1] = -30 + 2;
            Polygon_(modifier,points6, 3);
            SelectObject(GetStockObject(NULL_BRUSH));
            rect7.right = (int)D.longueur_verin___ + 50;
            rect7.left = (int)D.longueur_verin___ - 50;
            rect7.top = -70;
            rect7.bottom = -30;
            SetBkMode(0);
            SetTextColor(asi.RGB(0, 0, 0));
            DrawText_(modifier,asiproperties.cstos(D.capteurmaxisymbol___), D.capteurmaxisymbol___.Length, ref rect7, 293u);
        }
        // Model 3 is drawn with twice the stored rod diameter; the value is halved again at the
        // end of this method.
        if (D.model___ == 3)
            D.diametre_tige___ *= 2;
        // Rod out of the right end: the outline leaves a gap in the right wall for the rod. The
        // subtraction is unsigned, so diametre_tige___ must not exceed diametre_verin___. For
        // example, 52 and 10 give wall pieces from y 0 to 21 and from 52 to 31.
        if (D.tige___ == 0)
        {
            MoveToEx_(modifier,0, 0, null);
            LineTo_(modifier,(decimal)D.longueur_verin___, 0);
            LineTo_(modifier, (decimal)D.longueur_verin___, (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));
            MoveToEx_(modifier,0, 0, null);
            LineTo_(modifier,0, (decimal)D.diametre_verin___);
            LineTo_(modifier, (decimal)D.longueur_verin___, (decimal)D.diametre_verin___);
            LineTo_(modifier,(decimal)D.longueur_verin___, (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2));
        }
        // Rods at both ends: the same gap is left in both the left and the right wall.
        if (D.tige___ == 1)
        {
            MoveToEx_(modifier,0, 0, null);
            LineTo_(modifier,(decimal)D.longueur_verin___, 0);
            LineTo_(modifier, (decimal)D.longueur_verin___, (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));
            MoveToEx_(modifier, 0, 0, null);
            LineTo_(modifier, 0, (decimal)((D.diametre_verin___ - D.diametre_tige___) / 2));
            MoveToEx_(modifier,0, (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2), null);
            LineTo_(modifier,0, (decimal)D.diametre_verin___);
            LineTo_(modifier,(decimal)D.longueur_verin___, (decimal)D.diametre_verin___);
            LineTo_(modifier, (decimal)D.longueur_verin___, (decimal)(D.diametre_verin___ - (D.diametre_verin___ - D.diametre_tige___) / 2));
        }
        // No rod: the body is a closed rectangle.
        if (D.tige___ == 2)
        {
            MoveToEx_(modifier,0, (decimal)D.diametre_verin___, null);
            LineTo_(modifier,0, 0);
            LineTo_(modifier, (decimal)D.longueur_verin___, 0);
            LineTo_(modifier, (decimal)D.longueur_verin___, (decimal)D.diametre_verin___);
            LineTo_(modifier,0, (decimal)D.diametre_verin___);
        }

        // Left port symbol for models 0, 2 and 3: a V whose depth is half the dead length, with a
        // stub down to diametre_interieur_verin___ + 10. For example, a dead length of 20 and a
        // bore of 50 give x 5, 10 and 15, an apex at y 42, and a stub end at (10, 60), which
        // matches getconnexion___.
        if ((D.model___ == (int)model.asi_cylhydr_0) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            MoveToEx_(modifier,(decimal)(D.course_morte_verin_rentre___ / 4), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2));
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 3 / 4), (decimal)D.diametre_interieur_verin___ + 2);
            MoveToEx_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)D.diametre_interieur_verin___ + 10);
        }
        // Right port symbol for models 1, 2 and 3, placed 2 units inside the right wall and
        // measured from longueur_verin___ with the extended-side dead length.
        if ((D.model___ == (int)model.asi_cylhydr_1) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            MoveToEx_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2), (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_sorti___ / 2));
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 3 / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2);
            MoveToEx_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2), (decimal)D.diametre_interieur_verin___ + 10);
        }
        // Model 0 adds a V on the top edge just past the stroke area; with course 100, dead
        // lengths of 20 and piston 10 it spans x 135 to 145.
        if (D.model___ == (int)model.asi_cylhydr_0)
        {
            MoveToEx_(modifier,(decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ / 4), (decimal)D.diametre_verin___, null);
            LineTo_(modifier,(decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ * 2 / 4), (decimal)(D.diametre_verin___ + D.course_morte_verin_rentre___ / 2));
            LineTo_(modifier,(decimal)(D.course___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.course_morte_verin_sorti___ * 3 / 4), (decimal)D.diametre_verin___);
        }
        // Model 1 adds the same V on the top edge at the left end.
        if (D.model___ == (int)model.asi_cylhydr_1)
        {
            MoveToEx_(modifier,(decimal)(D.course_morte_verin_rentre___ / 4), (decimal)D.diametre_verin___, null);
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)(D.diametre_verin___ + D.course_morte_verin_rentre___ / 2));
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 3 / 4), (decimal)D.diametre_verin___);
        }
        SelectObject(GetStockObject(NULL_BRUSH));
        SelectObject(mobilpen);
        int x0, y0, x1, y1;
        decimal[,] points = new decimal[3, 2];
        // Piston rectangle: its left face is 1 past the left dead length plus the position, and it
        // spans the bore height. For example, position 0 gives x 21 to 31 and y 1 to 52.
        x0 = (int)(1 + D.position___ + D.course_morte_verin_rentre___);
        y0 = 1;
        x1 = (int)(1 + D.course_morte_verin_rentre___ + D.position___ + D.epaisseur_piston___);
        y1 = 2 + (int)D.diametre_interieur_verin___;
        Rectangle_(modifier,x0, y0, x1, y1);

        // For the rodless layout a bar sits above the piston, reaching 20 units past each face.
        if (D.tige___ == 2)
            Rectangle_(modifier,x0 - 20, -10, x1 + 20, 0);

        // Left cushion: a block 10 wide against the piston's left face, inset 10 from the top and
        // bottom; value 4 adds a diagonal line with a filled arrowhead across it.
        if ((D.amor___ == 1) || (D.amor___ == 3) || (D.amor___ == 4) || (D.amor___ == 6))
        {
            Rectangle_(modifier,x0 - 10, y0 + 10, x0, y1 - 10);
            if (D.amor___ == 4)
            {
                MoveToEx_(modifier,x0 - 12 - 20, y1 - 5 + 20, null);
                LineTo_(modifier,x0 + 2 + 20, y0 + 5 - 20);
                SelectObject(GetStockObject(BLACK_BRUSH));
                points[0, 0] = (decimal)x0 + 2+20; points[0,1]= (decimal)y0 + 5-20;
                points[1, 0] = (decimal)x0 + 1+20; points[1,1]= (decimal)y0 + 10-20;
                points[2, 0] = (decimal)x0 - 3+20; points[2,1]= (decimal)y0 + 10-20;
                Polygon_(modifier,points, 3);
                SelectObject(GetStockObject(NULL_BRUSH));
            }
        }
        if ((D.amor___ == 2) || (D.amor___ == 3) || (D.amor___ == 5) || (D.amor___ == 6))
        {
            // Right cushion against the piston's right face, given with left greater than right.
            Rectangle_(modifier,x1 + 10, y0 + 10, x1, y1 - 10);
            if (D.amor___ == 5)
            {
                MoveToEx_(modifier,x1 - 2 - 20, y1 - 5 + 20, null);
                LineTo_(modifier,x1 + 12 + 20, y0 + 5 - 20);
                SelectObject(GetStockObject(BLACK_BRUSH));
                points[0, 0] = (decimal)x1 + 12+20; points[0,1]= (decimal)y0 + 5-20;
                points[1, 0] = (decimal)x1 + 11+20; points[1,1]= (decimal)y0 + 10-20;
                points[2, 0] = (decimal)x1 + 7+20; points[2,1]= (decimal)y0 + 10-20;
                Polygon_(modifier,points, 3);
                SelectObject(GetStockObject(NULL_BRUSH));
            }
            // With both cushions (6), the arrow is placed halfway between where the left and right
            // arrows would be.
            if (D.amor___ == 6)
            {
                MoveToEx_(modifier,(x1 - 2 -20 + x0 - 12 -20)/2, y1 - 5 + 20, null);
                LineTo_(modifier,(x1 + 12 + 20 + x0 + 2 + 20)/2, y0 + 5 - 20);
                SelectObject(GetStockObject(BLACK_BRUSH));
                points[0, 0] = (decimal)((x1 + 12+20+ x0 + 2 + 20) /2); points[0,1]= (decimal)y0 + 5-20;
                points[1, 0] = (decimal)(( x1 + 11+20+x0 + 1+20)/2); points[1,1]= (decimal)y0 + 10-20;
                points[2, 0] = (decimal)(( x1 + 7+20+x0 - 3+20)/2); points[2,1]= (decimal)y0 + 10-20;
                Polygon_(modifier,points, 3);
                SelectObject(GetStockObject(NULL_BRUSH));
            }
        }
        SelectObject(connexionpen);
        // The piston connection dots are centred on the piston. They use the same coordinates as
        // getmecconnexion___, so the two must change together.
        x0 = x0 + (x1 - x0) / 2;
        if (D.tige___ == 2)
        {
            y0 = 5;
            Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
            y0 = (int)D.diametre_interieur_verin___ - 5;
            Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
        }
        else
        {
            // y0 is 1 here, so (1 + 5 + 9) / 10 * 10 gives 10.
            y0 = (y0 + 5 + 9) / 10 * 10;
            Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
        }

        // Left rod for the double-rod layout: it runs from the piston's left face leftwards for
        // longueur_tige___ with the same height as the right rod.
        if (D.tige___ == 1)
        {
            x0 = (int)(D.position___ + D.course_morte_verin_rentre___) + 2;
            y0 = (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            // For example, position 0, a dead length of 20 and rod length 162 give x0 22 and x1
            // -141.
            x1 = x0 - 1 - (int)D.longueur_tige___;
            y1 = 1 + (int)D.diametre_verin___ - (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            SelectObject(mobilpen);
            Rectangle_(modifier,x0, y0, x1 - 2, y1);
            // End block 22 wide with dots at the rod's top and bottom edges, 10 in from the far
            // end; otherwise one dot at mid height, 5 in from the end.
            if (D.btige___ == 1)
            {
                Rectangle_(modifier,x1 + 20, y0 - 10, x1 - 2, y1 + 10);
                SelectObject(connexionpen);
                x0 = x1 + 10;
                y0 = y0;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
                SelectObject(connexionpen);
                x0 = x1 + 10;
                y0 = y1;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
            }
            else
            {
                SelectObject(connexionpen);
                x0 = x1 + 5;
                y0 = y0 + (y1 - y0) / 2;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
            }
        }
        // Right rod from the piston's right face for longueur_tige___ plus 1. For example,
        // position 0 gives x 30 to 193 and, with diameters 52 and 10, y 21 to 32.
        x0 = (int)(D.position___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___);
        y0 = (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
        x1 = 1 + (int)D.position___ + (int)D.course_morte_verin_rentre___ + (int)D.epaisseur_piston___ + (int)D.longueur_tige___;
        y1 = 1 + (int)D.diametre_verin___ - (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
        SelectObject(mobilpen);
        if ((D.tige___ == 0) || (D.tige___ == 1))
        {
            // With a right cushion the rod starts 10 further right so that the cushion block stays
            // visible.
            if ((D.amor___ == 2) || (D.amor___ == 3) || (D.amor___ == 5) || (D.amor___ == 6))
                Rectangle_(modifier,x0 + 10, y0, x1, y1);
            else
                Rectangle_(modifier,x0, y0, x1, y1);
        }
        if ((D.tige___ == 0) || (D.tige___ == 1))
        {
            // Right rod end: the same block-or-dot choice as the left rod, mirrored to measure
            // back from x1.
            if (D.btige___ == 1)
            {
                Rectangle_(modifier,x1 - 20, y0 - 10, x1, y1 + 10);
                SelectObject(connexionpen);
                x0 = x1 - 10;
                y0 = y0;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
                SelectObject(connexionpen);
                x0 = x1 - 10;
                y0 = y1;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
            }
            else
            {
                SelectObject(connexionpen);
                x0 = x1 - 5;
                y0 = y0 + (y1 - y0) / 2;
                Ellipse_(modifier,x0 - 2, y0 - 2, x0 + 2, y0 + 2);
            }
        }
        SelectObject(mobilpen);
        // Model 0 spring fills the space from the piston's right face to the end of the extended
        // dead length. For example, position 0, course 100 and dead length 20 give a start at 31,
        // a length of 120 and 8 segments of 15, ending at 151.
        if (D.model___ == (int)model.asi_cylhydr_0)
        {
            uint slength;
            uint posy0 = 1 + D.position___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___;
            slength = D.course___ - D.position___ + D.course_morte_verin_sorti___;
            // Even segments rise from y 1 to the bore + 1 and odd ones fall back, giving a zigzag;
            // the x positions use unsigned integer division.
            for (i = 0; i < D.spires_ressorts___; i++)
            {
                if ((i & 1) != 0)
                {
                    MoveToEx_(modifier,(decimal)(posy0 + slength * i / D.spires_ressorts___), (decimal)D.diametre_interieur_verin___ + 1, null);
                    LineTo_(modifier,(decimal)(posy0 + slength * (i + 1) / D.spires_ressorts___), 1);
                    continue;
                }
                MoveToEx_(modifier,(decimal)(posy0 + slength * i / D.spires_ressorts___), 1, null);
                LineTo_(modifier,(decimal)(posy0 + slength * (i + 1) / D.spires_ressorts___), (decimal)D.diametre_interieur_verin___ + 1);
            }
        }
        // Model 1 spring fills the space from x 0 to the piston's left face. For example, position
        // 0, a dead length of 20 and 8 segments give x 0, 2, 5, 7, 10, 12, 15, 17 and 20.
        if (D.model___ == (int)model.asi_cylhydr_1)
        {
            uint posy0 = D.position___ + D.course_morte_verin_rentre___;
            for (i = 0; i < D.spires_ressorts___; i++)
            {
                if ((i & 1) != 0)
                {
                    MoveToEx_(modifier,(decimal)(posy0 * i / D.spires_ressorts___), (decimal)D.diametre_interieur_verin___ + 1, null);
                    LineTo_(modifier,(decimal)(posy0 * (i + 1) / D.spires_ressorts___), 1);
                    continue;
                }
                MoveToEx_(modifier,(decimal)(posy0 * i / D.spires_ressorts___), 1, null);
                LineTo_(modifier,(decimal)(posy0 * (i + 1) / D.spires_ressorts___), (decimal)D.diametre_interieur_verin___ + 1);
            }
        }
        // Restores the stored model 3 rod diameter; halving the doubled value returns it exactly.
        if (D.model___ == 3)
            D.diametre_tige___ /= 2;
    }
    /// <summary>
    /// Redraws the port symbols in pens that show pressure state. The left port uses etat1___; the
    /// right port uses etat2___ for models 2 and 3 and etat1___ for model 1.
    /// </summary>
    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen,int modifier)
    {
        // Length of the port stub below the bore, equal to the stub length that draw___ and
        // getconnexion___ use.
        const int EXTENTION = 10;
        if (D.model___ == 3)
            D.diametre_tige___ *= 2;
        if (D.etat1___ == -1)
            SelectObject(unknowpen);
        else
            if (D.etat1___ == 0)
                SelectObject(falsepen);
            else
                SelectObject(truepen);

        // Left port V and stub at the same coordinates as in draw___.
        if ((D.model___ == (int)model.asi_cylhydr_0) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            MoveToEx_(modifier,(decimal)(D.course_morte_verin_rentre___ / 4), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2));
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 3 / 4), (decimal)D.diametre_interieur_verin___ + 2);
            MoveToEx_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.course_morte_verin_rentre___ * 2 / 4), (decimal)D.diametre_interieur_verin___ + EXTENTION);
        }
        // For two-port models the pen changes here, so the right port reflects port 1 pressure.
        if ((D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            if (D.etat2___ == -1)
                SelectObject(unknowpen);
            else
                if (D.etat2___ == 0)
                    SelectObject(falsepen);
                else
                    SelectObject(truepen);
        }
        if ((D.model___ == (int)model.asi_cylhydr_1) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            MoveToEx_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2), (decimal)(D.diametre_interieur_verin___ + 2 - D.course_morte_verin_rentre___ / 2));
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 3 / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2);
            MoveToEx_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2), (decimal)D.diametre_interieur_verin___ + 2, null);
            LineTo_(modifier,(decimal)(D.longueur_verin___ - D.course_morte_verin_rentre___ * 2 / 4 - 2), (decimal)D.diametre_interieur_verin___ + EXTENTION);
        }
        if (D.model___ == 3)
            D.diametre_tige___ /= 2;
    }
    /// <summary>
    /// Moves the piston one unit per call, bouncing between 0 and course___. The call that reaches
    /// an end only flips sens___; for example, at course___ with sens___ 0 it sets sens___ to 1 and
    /// the next call decrements.
    /// </summary>
    public override void animate___()
    {
        if (sens___ != 0)
        {
            if (D.position___ > 0)
                D.position___--;
            else
                sens___ = 0;
        }
        else
        {
            if (D.position___ < D.course___)
                D.position___++;
            else
                sens___ = 1;
        }
    }
    /// <summary>
    /// Advances the piston for one step of iEllapsed units from the pressures in matrixin. Each
    /// move writes a compensating pressure change to matrixout and sets the matching matrixwrite
    /// flag. matrixin must hold two entries, because both etat fields read index 1 whatever the
    /// model.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout,ref int[] matrixwrite)
    {
        Rect nomPort = new Rect();
        int px, py;
        int blocked = 0;
        uint port;
        // Passive mode: the rod-end port and the end sensors are refreshed and the position ratio
        // is published, then the method returns before any movement or pressure output. This path
        // neither doubles the model 3 rod diameter nor writes the min and max sensor variables.
        if (D.valdalor___ != 0)
        {
            // 12 by 12 box around the rod-end mechanical port, 10 right of the body and 10 above
            // the rod. For example, a body length of 152 and diameters 52 and 10 centre it at
            // (162, 11).
            px = (int)(D.longueur_verin___ + 10);
            py = (int)((D.diametre_verin___ - D.diametre_tige___) / 2) - 10;
            nomPort.left = px - 6;
            nomPort.top = py - 6;
            nomPort.right = px + 6;
            nomPort.bottom = py + 6;
            port = 0;
            if (ismecconnexiontrue___(ref nomPort, D.num___, ref port) == true)
                blocked = 1;
            // Only tracked; lastblocked___ has no further effect in this method.
            if (D.lastblocked___ != blocked)
            {
                D.lastblocked___ = blocked;
            }
            if (D.position___ == 0)
                D.capteurminivalue___ = 1;
            else
                D.capteurminivalue___ = 0;

            if (D.position___ == D.course___)
                D.capteurmaxivalue___ = 1;
            else
                D.capteurmaxivalue___ = 0;
            if (D.possymbol___[0]!=0)
            {
                double ratio;

                // 100000 times position over course, computed in unsigned integers before the
                // conversion to double; for example, 25 of 100 gives 25000.
                ratio = (100000 * D.position___ / D.course___);
                quickvarwrite(D.possymbol___, (int)ratio);
            }

            return;
        }
        if (D.model___ == 3)
            D.diametre_tige___ *= 2;
        // Saved before any clamping or movement, so the delta later covers exactly this call's
        // change.
        D.oldposition___ = D.position___;
        if (D.position___ < 0)
            D.position___ = 0;
        // Clamps a position that exceeds the stroke, for example after course___ was reduced.
        if (D.position___ > D.course___)
            D.position___ = D.course___;
        // The main path uses the doubled model 3 rod diameter, so for model 3 this box is 5 units
        // higher than in passive mode (py 6 instead of 11 with the defaults).
        px = (int)(D.longueur_verin___ + 10);
        py = (int)((D.diametre_verin___ - D.diametre_tige___) / 2) - 10;
        nomPort.left = px - 6;
        nomPort.top = py - 6;
        nomPort.right = px + 6;
        nomPort.bottom = py + 6;
        port = 0;
        // A true connection at the rod end blocks pressure-driven motion below, but an externally
        // read position still applies.
        if (ismecconnexiontrue___(ref nomPort, D.num___, ref port) == true)
            blocked = 1;
        // Single port on the left: pressure above the threshold extends the rod.
        if (D.model___ == (int)model.asi_cylhydr_0)
        {
            if (D.vupressure1___[0]!=0)
            {
                // Pressures are published as integers scaled by 100000.
                double pressure = 100000.0 * matrixin[0];
                quickvarwrite(D.vupressure1___, (int)pressure);
            }
            if (D.vurodpos___[0] != 0)
            {
                int tmp = 0;
                if (quickvarread(D.vurodpos___, ref tmp)==true)
                {
                    double pos = tmp;
                    // The variable holds a percentage times 1000000, clamped to 0..100 and applied
                    // to the stroke with truncation. For example, 50000000 gives 50% and position
                    // 50 on a course of 100.
                    pos /= 1000000.0;
                    if (pos < 0.0)
                        pos = 0.0f;
                    if (pos > 100.0)
                        pos = 100.0f;
                    double X = D.course___ * pos / 100.0;
                    D.position___ = (uint)X;
                    // The unsigned difference wraps, but in the default unchecked context the cast
                    // to int yields the signed delta; 40 - 50 gives -10.
                    int deltapos = (int)(D.position___ - D.oldposition___);
                    // Extending lowers port 0 pressure by 10 per unit moved; for example, a delta
                    // of 10 subtracts 100.
                    matrixout[0] = matrixin[0] - deltapos * 10.0;
                    matrixwrite[0] = 1;

                }
            }
            else if (blocked == 0)
            {
                // When the read fails, nothing moves; pressure drives the rod only when no
                // rod-position variable is named.
                if (matrixin[0] > D.seuilpression___)
                {
                    // For example, with a threshold of 400, input 500, position 95 and a step of
                    // 10, the target 105 is not below 100, so the position clamps to 100 with no
                    // pressure output.
                    if ((D.position___ + iEllapsed) < D.course___)
                    {
                        D.position___ += (uint)iEllapsed;
                        matrixout[0] = matrixin[0] - 100;
                        matrixwrite[0] = 1;
                    }
                    else
                    {
                        D.position___ = D.course___;

                    }
                }
                else
                {
                    // Below the threshold the rod retracts and the port pressure rises by 100.
                    if (D.position___ > iEllapsed)
                    {
                        D.position___ -= (uint)iEllapsed;
                        matrixout[0] = matrixin[0] + 100;
                        matrixwrite[0] = 1;
                    }
                    else
                    {
                        // The last partial retraction still writes the +100 change, but a rod
                        // already at 0 writes nothing.
                        if (D.position___ > 0)
                        {
                            matrixout[0] = matrixin[0] + 100;
                            matrixwrite[0] = 1;
                        }
                        D.position___ = 0;
                    }
                }
            }
        }
        // Single port on the right: the logic mirrors model 0, with pressure above the threshold
        // retracting the rod.
        if (D.model___ == (int)model.asi_cylhydr_1)
        {
            if (D.vupressure2___[0] != 0)
            {
                double pressure = 100000.0 * matrixin[0];
                quickvarwrite(D.vupressure2___, (int)pressure);
            }
            if (D.vurodpos___[0] != 0)
            {
                int tmp = 0;
                if (quickvarread(D.vurodpos___, ref tmp) == true)
                {
                    double pos = tmp;
                    pos /= 1000000.0;
                    if (pos < 0.0)
                        pos = 0.0f;
                    if (pos > 100.0)
                        pos = 100.0f;
                    double X = D.course___ * pos / 100.0;
                    D.position___ = (uint)X;
                    int deltapos = (int)(D.position___ - D.oldposition___);
                    // Here extension raises the port pressure, the opposite sign to model 0.
                    matrixout[0] = matrixin[0] + deltapos * 10.0;
                    matrixwrite[0] = 1;

                }
            }
            else if (blocked == 0)
            {
                if (matrixin[0] > D.seuilpression___)
                {
                    if (D.position___ > iEllapsed)
                    {
                        D.position___ -= (uint)iEllapsed;
                        matrixout[0] = matrixin[0] - 100;
                        matrixwrite[0] = 1;
                    }
                    else
                    {
                        D.position___ = 0;
                    }
                }
                else
                {
                    if ((D.position___ + iEllapsed) < D.course___)
                    {
                        D.position___ += (uint)iEllapsed;
                        matrixout[0] = matrixin[0] + 100;
                        matrixwrite[0] = 1;
                    }
                    else
                    {
                        // Below the threshold the rod extends. The final partial step still writes
                        // +100, but a rod already at the end writes nothing.
                        if (D.position___ < D.course___)
                        {
                            matrixout[0] = matrixin[0] + 100;
                            matrixwrite[0] = 1;
                        }
                        D.position___ = D.course___;
                    }
                }
            }
        }
        // Two ports: port 0 pushes the rod out and port 1 pulls it in, and each move takes 100
        // from the driving port and gives 100 to the other.
        if (D.model___ == (int)model.asi_cylhydr_2)
        {
            if (D.vupressure1___[0] != 0)
            {
                double pressure = 100000.0 * matrixin[0];
                quickvarwrite(D.vupressure1___, (int)pressure);
            }
            if (D.vupressure2___[0] != 0)
            {
                double pressure = 100000.0 * matrixin[1];
                quickvarwrite(D.vupressure2___, (int)pressure);
            }
            if (D.vurodpos___[0] != 0)
            {
                int tmp = 0;
                if (quickvarread(D.vurodpos___, ref tmp)==true)
                {
                    double pos = tmp;
                    pos /= 1000000.0;
                    if (pos < 0.0)
                        pos = 0.0f;
                    if (pos > 100.0)
                        pos = 100.0f;
                    double X = D.course___ * pos / 100.0;
                    D.position___ = (uint)X;
                    // An external position change moves 10 per unit from port 0 to port 1 on
                    // extension, and the reverse on retraction.
                    int deltapos = (int)(D.position___ - D.oldposition___);
                    matrixout[0] = matrixin[0] - deltapos * 10.0;
                    matrixwrite[0] = 1;
                    matrixout[1] = matrixin[1] + deltapos * 10.0;
                    matrixwrite[1] = 1;

                }
            }
            else if (blocked == 0)
            {
                // Thresholds are the load turned into pressure on the full piston area (od1) and
                // on the annulus left by the rod (od2). For example, pidia 125, tidia 10 and load
                // 1000 give about 81.49 and 82.01; a load of 0 gives 0 for both.
                double od1, od2;
                double x, y;
                od1 = (3.14159265 * D.pidia___ * D.pidia___ / 4.0);
                od2 = od1 - (3.14159265 * D.tidia___ * D.tidia___ / 4.0);
                x = (D.load___ / od1) * 1000;
                y = (D.load___ / od2) * 1000;
                double x2, y2;
                // The rod layout decides which areas face each side: one rod uses the full and
                // annulus thresholds, two rods use the annulus on both, and no rod uses the full
                // area on both.
                if (D.tige___ == 0)
                {
                    x2 = x;
                    y2 = y;
                }
                else if (D.tige___ == 1)
                {
                    x2 = y;
                    y2 = y;
                }
                else
                {
                    x2 = x;
                    y2 = x;
                }
                // Extends when port 0 exceeds port 1 by more than x2 and retracts when port 1
                // exceeds port 0 by more than y2; both checks run in the same call.
                if ((matrixin[0] - matrixin[1]) > x2)
                {
                    if ((D.position___ + iEllapsed) < D.course___)
                    {
                        D.position___ += (uint)iEllapsed;
                        matrixout[0] = matrixin[0] - 100;
                        matrixwrite[0] = 1;
                        matrixout[1] = matrixin[1] + 100;
                        matrixwrite[1] = 1;
                    }
                    else
                        D.position___ = D.course___;
                }
                if ((matrixin[1] - matrixin[0]) > y2)
                {
                    if (D.position___ > iEllapsed)
                    {
                        D.position___ -= (uint)iEllapsed;
                        matrixout[1] = matrixin[1] - 100;
                        matrixwrite[1] = 1;
                        matrixout[0] = matrixin[0] + 100;
                        matrixwrite[0] = 1;
                    }
                    else
                        D.position___ = 0;
                }
            }
        }
        // Model 3 compares twice the port 0 pressure against port 1. For example, 300 and 100 give
        // 500, which exceeds a threshold of 400 and extends the rod. It has no rod-position or
        // pressure-variable handling.
        if ((D.model___ == 3) && (blocked == 0))
        {
            if ((matrixin[0] * 2 - matrixin[1]) > D.seuilpression___)
            {
                if ((D.position___ + iEllapsed) < D.course___)
                {
                    D.position___ += (uint)iEllapsed;
                    matrixout[0] = matrixin[0] - 100;
                    matrixwrite[0] = 1;
                    matrixout[1] = matrixin[1] + 100;
                    matrixwrite[1] = 1;
                }
                else
                    D.position___ = D.course___;
            }
            if ((matrixin[1] - matrixin[0] * 2) > D.seuilpression___)
            {
                if (D.position___ > iEllapsed)
                {
                    D.position___ -= (uint)iEllapsed;
                    matrixout[1] = matrixin[1] - 100;
                    matrixwrite[1] = 1;
                    matrixout[0] = matrixin[0] + 100;
                    matrixwrite[0] = 1;
                }
                else
                    D.position___ = 0;
            }
        }
        // The state flags follow the raw port pressures against the same threshold for every
        // model.
        D.etat1___ = matrixin[0] > D.seuilpression___ ? 1 : 0;
        D.etat2___ = matrixin[1] > D.seuilpression___ ? 1 : 0;
        if (D.position___ == 0)
            D.capteurminivalue___ = 1;
        else
            D.capteurminivalue___ = 0;
        if (D.capteurminisymbol___[0]!=0)
        {
            // Sensor values are published only when a sensor name is set; the values themselves
            // are always updated.
            quickvarwrite___(D.capteurminisymbol___, D.capteurminivalue___);
        }
        if (D.position___ == D.course___)
            D.capteurmaxivalue___ = 1;
        else
            D.capteurmaxivalue___ = 0;
        if (D.capteurmaxisymbol___[0]!=0)
        {
            quickvarwrite___(D.capteurmaxisymbol___, D.capteurmaxivalue___);
        }
        if (D.possymbol___[0]!=0)
        {
            double ratio;
            ratio =(100000*D.position___/D.course___);
            quickvarwrite(D.possymbol___, (int)ratio);
        }
        // Restores the stored model 3 rod diameter before the redraw check.
        if (D.model___ == 3)
            D.diametre_tige___ /= 2;
        // Sets redraw bit 0 only when the position differs from the previous call, which draw___
        // then clears.
        if (D.position___ != D.lastposition___)
        {
            D.lastposition___ = D.position___;
            D.pleaseredraw___|= 1;
        }
    }
    /// <summary>
    /// Reports the pneumatic port positions as type 1, using the same stub-end coordinates that
    /// draw___ uses. Models 2 and 3 give two entries, left then right, so the arrays need two
    /// slots; the count goes to nconnexion[0].
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion,ref int[] connexiontype,ref decimal[] connexionsx,ref decimal[] connexionsy )
    {
        uint max = 0;
        if ((D.model___ == (int)model.asi_cylhydr_0) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            connexiontype[max] = 1;
            // For example, a dead length of 20 and a bore of 50 place the left port at (10, 60).
            connexionsx[max] = (decimal)(D.course_morte_verin_rentre___ * 2 / 4);
            connexionsy[max] = (decimal)D.diametre_interieur_verin___ + 10;
            max++;
        }
        if ((D.model___ == (int)model.asi_cylhydr_1) || (D.model___ == (int)model.asi_cylhydr_2) || (D.model___ == 3))
        {
            connexiontype[max] = 1;
            // With body length 152 and dead length 20 the right port is at (140, 60).
            connexionsx[max] = (decimal)(D.longueur_verin___ - D.course_morte_verin_sorti___ * 2 / 4 - 2);
            connexionsy[max] = (decimal)D.diametre_interieur_verin___ + 10;
            max++;
        }
        nconnexion[0] = (int)max;
    }
    /// <summary>
    /// Lists 4 by 4 boxes around the mechanical connection dots that draw___ shows. The caller's
    /// array is replaced by a new one with 5 slots. The count is 2 for the rodless layout, 2 or 3
    /// for a right rod, and 3 or 5 for two rods, depending on btige___.
    /// </summary>
    public override void getmecconnexion___(ref int nconnexion,ref Rect[] rectconn)
    {
        rectconn = new Rect[5];
        int posx0, posy0, posx1, posy1;
        uint pos = 0;

        if (D.model___ == 3)
            D.diametre_tige___ *= 2;
        if (D.tige___ == 2)
        {
            posx0 = (int)D.position___ + (int)D.course_morte_verin_rentre___ + 1;
            posx1 = (int)(D.course_morte_verin_rentre___ + D.position___ + D.epaisseur_piston___) + 1;
            // In this branch posy0 holds the x centre of the piston and posy1 holds the y.
            posy0 = posx0 + (posx1 - posx0) / 2;
            posy1 = (int)5;
            rectconn[pos] = new Rect();
            rectconn[pos].left = posy0 - 2;
            rectconn[pos].top = posy1 - 2;
            rectconn[pos].right = posy0 + 2;
            rectconn[pos].bottom = posy1 + 2;
            pos++;
            posy1 = (int)D.diametre_interieur_verin___ - 5;
            rectconn[pos] = new Rect();
            rectconn[pos].left = posy0 - 2;
            rectconn[pos].top = posy1 - 2;
            rectconn[pos].right = posy0 + 2;
            rectconn[pos].bottom = posy1 + 2;
            pos++;
        }
        else
        {
            posx0 = (int)(D.position___ + D.course_morte_verin_rentre___ + 1);
            posy0 = (int)1;
            posx1 = (int)(D.course_morte_verin_rentre___ + D.position___ + D.epaisseur_piston___) + 1;
            posy1 = (int)2 + (int)D.diametre_interieur_verin___;
            posx0 = posx0 + (posx1 - posx0) / 2;
            // y is 1 here, rounded up by the same formula as in draw___ to 10.
            posy0 = (posy0 + 5 + 9) / 10 * 10;
            rectconn[pos] = new Rect();
            rectconn[pos].left = posx0 - 2;
            rectconn[pos].top = posy0 - 2;
            rectconn[pos].right = posx0 + 2;
            rectconn[pos].bottom = posy0 + 2;
            pos++;
        }

        // Right rod end dots, computed exactly as in draw___; for model 3 their y uses the doubled
        // rod diameter.
        if ((D.tige___ == 0) || (D.tige___ == 1))
        {
            posx0 = (int)(D.position___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___);
            posy0 = (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            posx1 = 1 + (int)(D.position___ + D.course_morte_verin_rentre___ + D.epaisseur_piston___ + D.longueur_tige___);
            posy1 = 1 + (int)D.diametre_verin___ - (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            if (D.btige___ == 1)
            {
                posx0 = posx1 - 10;
                posy0 = posy0;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx0 - 2;
                rectconn[pos].top = posy0 - 2;
                rectconn[pos].right = posx0 + 2;
                rectconn[pos].bottom = posy0 + 2;
                pos++;
                posx0 = posx1 - 10;
                posy0 = posy1;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx0 - 2;
                rectconn[pos].top = posy0 - 2;
                rectconn[pos].right = posx0 + 2;
                rectconn[pos].bottom = posy0 + 2;
                pos++;
            }
            else
            {
                posx0 = posx1 - 5;
                posy0 = posy0 + (posy1 - posy0) / 2;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx0 - 2;
                rectconn[pos].top = posy0 - 2;
                rectconn[pos].right = posx0 + 2;
                rectconn[pos].bottom = posy0 + 2;
                pos++;
            }
        }


        // Left rod end dots for the double-rod layout, mirroring the right rod and measured from
        // the far left end.
        if (D.tige___ == 1)
        {
            posx1 = (int)(D.position___ + D.course_morte_verin_rentre___) + 2;
            posy0 = (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            posx0 = posx1 - 1 - (int)D.longueur_tige___;
            posy1 = 1 + (int)D.diametre_verin___ - (int)((D.diametre_verin___ - D.diametre_tige___) / 2);
            if (D.btige___ == 1)
            {
                posx1 = posx0 + 10;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx1 - 2;
                rectconn[pos].top = posy0 - 2;
                rectconn[pos].right = posx1 + 2;
                rectconn[pos].bottom = posy0 + 2;
                pos++;
                posx1 = posx0 + 10;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx1 - 2;
                rectconn[pos].top = posy1 - 2;
                rectconn[pos].right = posx1 + 2;
                rectconn[pos].bottom = posy1 + 2;
                pos++;
            }
            else
            {
                posx1 = posx0 + 5;
                posy1 = posy0 + (posy1 - posy0) / 2;
                rectconn[pos] = new Rect();
                rectconn[pos].left = posx1 - 2;
                rectconn[pos].top = posy1 - 2;
                rectconn[pos].right = posx1 + 2;
                rectconn[pos].bottom = posy1 + 2;
                pos++;
            }
        }
        if (D.model___ == 3)
            D.diametre_tige___ /= 2;
        // pos counts the filled slots in order.
        nconnexion = (int)pos;
    }
    /// <summary>
    /// Returns a value by numeric code and reports 1 when the code is known, 0 otherwise. Arrays
    /// are returned as the same instances held in D.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case 1342177279:
                value = D.pleaseredraw___;
                return 1;
            case 0:
                {
                    // Overall width rounded up to a multiple of 10. For example, 162 + 100 + 20 +
                    // 20 = 302 gives 310.
                    value = (((D.longueur_tige___ + D.course___ + D.course_morte_verin_rentre___ + D.course_morte_verin_sorti___) + 10 - 1) / 10 * 10);
                    return 1;
                }
            case 1:
                // Height rounded up the same way; 52 gives 60.
                value = (((D.diametre_verin___) + 10 - 1) / 10 * 10);
                return 1;
            case 2:
                value = D.selectionne___;
                return 1;
            case 3:
                // Code 3 always reports 0.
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
            case 100:
                // Signed position change made by the last run___ call, using the same
                // wrap-and-cast as the delta in run___.
                value = (int)(D.position___ - D.oldposition___);
                return 1;
            case 1168:
                value = D.capteurminisymbol___;
                return 1;
            case 1169:
                value = D.capteurmaxisymbol___;
                return 1;
            case 1170:
                value = D.possymbol___;
                return 1;
            case 1171:
                value = D.vupressure1___;
                return 1;
            case 1172:
                value = D.vupressure2___;
                return 1;
            case 1173:
                value = D.vurodpos___;
                return 1;
        }
        return 0;
    }
    /// <summary>
    /// Stores a value by numeric code and returns 1 when it is accepted. Codes 0 and 1 (the
    /// computed size) and 100 are refused, and code 3 is accepted without effect.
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
                // The value must be a boxed int; a boxed uint would fail the unboxing cast.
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
                // The array is stored by reference rather than copied into D's existing buffer.
                D.ref___ = (char[])value;
                return 1;
            case 8:
                D.desi___ = (char[])value;
                return 1;
            case 9:
                D.fourni___ = (char[])value;
                return 1;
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
            // Settable only; there is no matching get code.
            case 512://UnitProperty;
                D.sunit___ = (int)value;
                return 1;
        }
        return 0;
    }
    /// <summary>
    /// The component reports no mouse action zones.
    /// </summary>
    public override void getactionzones___(int modifier,ref decimal[] nactionzones,ref int[] rect,ref int[] id)
    {
        nactionzones[0] = 0;

    }
    /// <summary>
    /// Applies a fixed geometry and overwrites course___ with 100. The body length 152 is the left
    /// dead length, the stroke, the piston, the right dead length and 2; the rod is 10 longer, at
    /// 162.
    /// </summary>
    private void updatecylindersize()
    {
        D.course___ = 100;
        D.course_morte_verin_rentre___ = 20;
        D.course_morte_verin_sorti___ = 20;
        D.epaisseur_piston___ = 10;
        D.diametre_tige___ = 10;
        D.diametre_interieur_verin___ = 50;
        D.diametre_verin___ = 52;
        D.longueur_verin___ = 20 + D.course___ + 10 + 20 + 2;
        D.longueur_tige___ = 20 + D.course___ + 10 + 20 + 2 + 10;
        D.spires_ressorts___ = 8;
    }

    /// <summary>
    /// Resets the simulation state. Geometry is applied first because the start position depends on
    /// course___. oldposition___ is set equal to the start position so that the first reported
    /// delta is 0.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;
        updatecylindersize();
        D.speed___ = 0;
        D.runcount___ = 0;
        D.r___ = 1.0e9;
        D.flux___ = 0;
        D.dposition___ = 0;
        D.a1___ = 0;
        D.a2___ = 0;
        D.deb1___ = 0;
        D.deb2___ = 0;
        D.p1___ = 0;
        D.p2___ = 0;
        // -1 makes visudraw___ show both ports in the unknown pen until run___ sets real states.
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.position___ = (uint)((D.course___ * D.initialpos___) / 100.0);
        D.oldposition___ = D.position___;
        D.speed___ = 0;
        D.valdalor___ = 0;
        D.lastblocked___ = 0;

    }

    public override void mouseevent___(int _event, int zone)
    { }
    /// <summary>
    /// Stores the host object, sets defaults, and allocates an unmanaged block of D's marshalled
    /// size. It copies D into the block, then gives every symbol and text field a 512-element
    /// buffer. The block pointer is kept in acodata and returned, and its size is returned through
    /// datasize.
    /// </summary>
    public override IntPtr dllinit___(asi asi,ref uint datasize)
    {
        IntPtr pt=new IntPtr();
        gasi = asi;
        D.course___ = 100;
        D.seuilpression___ = 400.0;
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.initialpos___ = 0;
        D.m___ = 10;
        D.length___ = 200;
        D.d1___ = 20.0;
        D.d2___ = 5.0;
        D.pidia___ = 125;
        D.tidia___ = 10;
        D.storke___ = 100;
        D.load___ = 0;
        D.speed___ = 0;
        // The size comes from the marshalled layout of datas, not from the managed object.
        datasize = (uint)Marshal.SizeOf(D);
        pt = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, pt, false);
        D.capteurminisymbol___   =new char[512];
        D.capteurmaxisymbol___   =new char[512];
        D.capteur1symbol___      =new char[512];
        D.capteur2symbol___      =new char[512];
        D.capteur3symbol___      =new char[512];
        D.capteur4symbol___      =new char[512];
        D.possymbol___           =new char[512];
        D.desi___                =new char[512];
        D.ref___                 =new char[512];
        D.fourni___              =new char[512];
        D.vupressure1___         =new char[512];
        D.vupressure2___         =new char[512];
        D.vurodpos___            =new char[512];
        // validatedata___ later copies to and from this same block.
        acodata = pt;
        return pt;
    }
    /// <summary>
    /// Stores the identifier that run___ passes to ismecconnexiontrue___.
    /// </summary>
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }
    /// <summary>
    /// true pushes D into the unmanaged block; false fills the existing D instance from the block,
    /// so references to D held elsewhere stay valid.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read)
            Marshal.StructureToPtr(D, acodata, false);
        else
            Marshal.PtrToStructure(acodata, D);
    }

    /// <summary>
    /// Publishes a single monitored variable, the rod position in millimetres with coefficient 1,
    /// which getmeasure reports as index 0.
    /// </summary>
    public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
    {
        mvs = new List<monotoringvariable>();
        monotoringvariable mv;
        mv = default(monotoringvariable);

        mv.name = "Rod position";
        mv.unitname = "mm";
        mv.techno = 1;
        mv.coef = 1;
        mvs.Add(mv);
    }

    /// <summary>
    /// Index 0 returns position___; any other index returns 0.
    /// </summary>
    public override Double getmeasure(Int32 index)
    {
        if (index == 0) return (double)D.position___;
        return 0;

    }
}
