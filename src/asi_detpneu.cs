/*
 * Implements one diagram component with ten selectable models, numbered 0 to 9, driven entirely
 * through the asiobj overrides below. dllinit___ and init___ set defaults and sizes, run___ turns
 * the input array into outputs and internal state on each call, and draw___ and visudraw___ paint
 * the fixed symbol and its live colouring. All state lives in the marshallable D record:
 * dllinit___ copies it into an unmanaged block and returns that pointer, and validatedata___
 * copies it in either direction. D.model___ selects the branch in most methods, so the lead
 * coordinates in draw___ and visudraw___ must stay equal to the connection points that
 * getconnexion___ reports for the same model. run___ records changes in pleaseredraw___, using bit
 * 0 for the fixed drawing and bit 1 for the live layer, and each drawing method clears its own
 * bit.
 */
using lorvenor;
using static lorvenor.asi;
using System;
using System.Runtime.InteropServices;

public partial class asi_detpneu
    : lorvenor.asi.asiobj
{
    /***********************************
    DONNEES UTILISATEUR ET CONSTANTES
    ***********************************/

    [StructLayout( LayoutKind.Sequential, Pack = 8 )]
    public class datas
    {
        /// <summary>
        /// Placement values. getproperties___ and setproperties___ read and write them, but the
        /// drawing code takes its rotation from the method parameter and never reads rotation___.
        /// </summary>
        public int posx___;
        public int posy___;
        public int rotation___;
        /// <summary>
        /// Model number, 0 to NMODELS-1, that every switch below follows. setconf___ is the only
        /// place here that changes it. A value outside 0 to 9 matches no case, so nothing is drawn
        /// or computed.
        /// </summary>
        public uint model___;
        public uint instance___;

        /// <summary>
        /// init___ sets the size to 60 by 60 for models 0, 1, 8 and 9 and to 40 by 60 for the
        /// others. setproperties___ refuses both (returns 0), so they are read-only from outside.
        /// </summary>
        public uint largeur___;
        public uint hauteur___;
        /// <summary>
        /// Stored by setproperties___ and returned by getproperties___. No other code here reads
        /// it.
        /// </summary>
        public uint selectionne___;

        /// <summary>
        /// Main state. Models 0-4 and 6-9 use it as a 0/1 switch state, and model 5 uses it as the
        /// running count. animate___ also toggles it. Every change made in run___ sets
        /// pleaseredraw___ bits 0 and 1.
        /// </summary>
        public int value___;
        /// <summary>
        /// The three text buffers are marshalled inline as 512 elements each. dllinit___ allocates
        /// them at that length. setproperties___ swaps in the caller's array as is, and the
        /// marshaller expects the length to match SizeConst when D is copied.
        /// </summary>
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 512 )]
        public char[] desi___;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 512 )]
        public char[] ref___;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 512 )]
        public char[] fourni___;

        /// <summary>
        /// Threshold that matrixin[3] is compared with in models 0, 1, 8 and 9 and that matrixin[2]
        /// is compared with in model 2. It is also the divisor of model 9's fraction. dllinit___
        /// sets it to 400, the same level the fixed 400 tests use to read digital inputs.
        /// </summary>
        public double seuilpression___;

        /// <summary>
        /// Per-call copies of matrixin[0..2], read only by visudraw___ to choose pens. Models 8 and
        /// 9 always store the raw values, and models 0 and 1 store them only when valdalor___ is 0.
        /// The other models store 0 or 1 from the 400 test.
        /// </summary>
        public double v1___;
        public double v2___;
        public double v3___;

        /// <summary>
        /// Timer state for models 3, 4, 6 and 7, in GetTickCount milliseconds. dwTempoCount___
        /// holds the time left, reloads from dwTempoPred___ while the trigger is inactive, and
        /// counts down to 0. dwLastTime___ holds the tick of the previous run___ call.
        /// </summary>
        public uint dwTempoCount___;
        public uint dwTempoPred___;
        public uint dwLastTime___;

        //model=5
        public int countpred___;
        /// <summary>
        /// Model 5 stores the 0/1 level of matrixin[3] here, and visudraw___ uses it to colour the
        /// right-hand lead at x=50.
        /// </summary>
        public double v4___;
        /// <summary>
        /// Two uses. Model 5 keeps the previous level of input 0 here to detect a rising edge.
        /// Models 0 and 1 keep the last value sent through yfastevent___ here.
        /// </summary>
        public int lastvalue___;
        /// <summary>
        /// Optional variable name. When its first element is 0, run___ skips quickvarwrite
        /// entirely.
        /// </summary>
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 512 )]
        public char[] sym___;

        /// <summary>
        /// Output mode. With 0, run___ writes results into matrixout. With 1, models 0, 1, 8 and 9
        /// report through yfastevent___ instead. init___ resets it to 0, and a
        /// PROP_VALDALORPROPERTIES query in getproperties___ switches it to 1 for those four
        /// models.
        /// </summary>
        public int valdalor___;
        /// <summary>
        /// Last fraction sent by models 8 and 9. init___ sets it to -1, which no fraction in 0..1
        /// can equal, so the first run___ afterwards always sends an event.
        /// </summary>
        public double lastprc___;

        /// <summary>
        /// Redraw request bits. run___ sets 3 when value___ changes and 2 when only live data
        /// changes. draw___ clears bit 0 and visudraw___ clears bit 1. setconf___ sets 15 when the
        /// model changes.
        /// </summary>
        public int pleaseredraw___;
    }
    /// <summary>
    /// The only state record. Its unmanaged copy at acodata matches it only after validatedata___
    /// has copied one way or the other.
    /// </summary>
    public datas D = new datas();

    /// <summary>
    /// getconf___ returns this count. It matches the model numbers 0 to 9 handled by the switches.
    /// </summary>
    private static int NMODELS = 10;

    /// <summary>
    /// Empty configuration type. getconf___ hands back a new instance, and setconf___ ignores what
    /// it receives.
    /// </summary>
    private class properties
    {
    }

    /***********************************
    FIN DONNEES UTILISATEUR ET CONSTANTES
    ***********************************/

    int gcount___ = 0;
    /// <summary>
    /// Unmanaged block allocated in dllinit___. validatedata___ depends on it, so dllinit___ must
    /// run first.
    /// </summary>
    IntPtr acodata;

    /// <summary>
    /// Returns the live D object itself, so a caller that changes fields through it changes this
    /// component's state.
    /// </summary>
    override public object getD()
    {
        return D;
    }

    /// <summary>
    /// Paints the fixed part of the symbol for the current model, in symbol coordinates that each
    /// primitive transforms by rotation.
    /// </summary>
    override public void draw___( gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation )
    {
        // Masking with 0xFE clears bit 0, marking the fixed-drawing request as handled while a
        // pending bit 1 survives for visudraw___.
        D.pleaseredraw___ = D.pleaseredraw___ & 0xFE;
        resetminmax();
        switch ( D.model___ )
        {
            // Model 9 draws the same outline as model 8 inside a 60 by 60 box and adds a "~" mark
            // at the top right.
            case 9:
                {
                    Rect R = new Rect();

                    // A transparent background keeps the text from painting a filled box over the
                    // lines around it.
                    SetBkMode( (int)Background.TRANSPARENT );
                    R.left = 35; R.top = 10; R.right = 45; R.bottom = 50;
                    DrawText_( rotation, "~", 1, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );
                    // The null brush keeps the rectangle hollow, and staticpen draws every line
                    // that follows in this case.
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    Rectangle_( rotation, 10, 10, 50, 50 );

                    // Diagonal corner to corner, followed by the small inner strokes of the
                    // symbol.
                    MoveToEx_( rotation, 10, 50, null );
                    LineTo_( rotation, 50, 10 );

                    MoveToEx_( rotation, 10, 25, null );
                    LineTo_( rotation, 15, 30 );
                    LineTo_( rotation, 10, 35 );

                    MoveToEx_( rotation, 30, 45, null );
                    LineTo_( rotation, 40, 45 );
                    LineTo_( rotation, 40, 40 );
                    LineTo_( rotation, 50, 40 );

                    // A horizontal stroke at y=15 with two short pairs of strokes at x=25 and
                    // x=30.
                    MoveToEx_( rotation, 15, 15, null );
                    LineTo_( rotation, 40, 15 );

                    MoveToEx_( rotation, 25, 15, null );
                    LineTo_( rotation, 20, 13 );

                    MoveToEx_( rotation, 25, 15, null );
                    LineTo_( rotation, 20, 17 );

                    MoveToEx_( rotation, 30, 15, null );
                    LineTo_( rotation, 35, 13 );

                    MoveToEx_( rotation, 30, 15, null );
                    LineTo_( rotation, 35, 17 );

                    // Four leads ending at (30,0), (30,60), (60,40) and (0,30). These are the four
                    // connection points getconnexion___ reports for models 8 and 9, in the same
                    // order.
                    MoveToEx_( rotation, 30, 0, null );
                    LineTo_( rotation, 30, 10 );

                    MoveToEx_( rotation, 30, 50, null );
                    LineTo_( rotation, 30, 60 );

                    MoveToEx_( rotation, 50, 40, null );
                    LineTo_( rotation, 60, 40 );

                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 10, 30 );
                    break;
                }
            // Model 8 draws the same lines as model 9, without the "~" mark.
            case 8:
                {
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    Rectangle_( rotation, 10, 10, 50, 50 );

                    MoveToEx_( rotation, 10, 50, null );
                    LineTo_( rotation, 50, 10 );

                    MoveToEx_( rotation, 10, 25, null );
                    LineTo_( rotation, 15, 30 );
                    LineTo_( rotation, 10, 35 );

                    MoveToEx_( rotation, 30, 45, null );
                    LineTo_( rotation, 40, 45 );
                    LineTo_( rotation, 40, 40 );
                    LineTo_( rotation, 50, 40 );

                    MoveToEx_( rotation, 15, 15, null );
                    LineTo_( rotation, 40, 15 );

                    MoveToEx_( rotation, 25, 15, null );
                    LineTo_( rotation, 20, 13 );

                    MoveToEx_( rotation, 25, 15, null );
                    LineTo_( rotation, 20, 17 );

                    MoveToEx_( rotation, 30, 15, null );
                    LineTo_( rotation, 35, 13 );

                    MoveToEx_( rotation, 30, 15, null );
                    LineTo_( rotation, 35, 17 );

                    MoveToEx_( rotation, 30, 0, null );
                    LineTo_( rotation, 30, 10 );

                    MoveToEx_( rotation, 30, 50, null );
                    LineTo_( rotation, 30, 60 );

                    MoveToEx_( rotation, 50, 40, null );
                    LineTo_( rotation, 60, 40 );

                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 10, 30 );
                    break;
                }
            // Model 0. Its triangle has its apex up at (30,34). The switch arm is drawn according
            // to value___ here as well. Because every change of value___ in run___ sets bit 0,
            // this fixed layer is redrawn when the arm moves.
            case 0:
                {
                    // Three points of x,y pairs for the filled triangle.
                    decimal[,] points = new decimal[3, 2];
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    Rectangle_( rotation, 10, 10, 50, 50 );

                    // Zig-zag above the box, starting from a top bar at y=0.
                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 40, 0 );
                    LineTo_( rotation, 20, 3 );
                    LineTo_( rotation, 40, 7 );
                    LineTo_( rotation, 20, 10 );

                    // Leads ending at (0,30), (60,20), (60,40) and (30,60), the four connection
                    // points of models 0 and 1.
                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 20, 30 );

                    MoveToEx_( rotation, 40, 20, null );
                    LineTo_( rotation, 60, 20 );

                    MoveToEx_( rotation, 40, 32, null );
                    LineTo_( rotation, 40, 40 );
                    LineTo_( rotation, 60, 40 );

                    MoveToEx_( rotation, 30, 40, null );
                    LineTo_( rotation, 30, 60 );

                    points[0, 0] = 30;
                    points[0, 1] = 34;
                    points[1, 0] = 35;
                    points[1, 1] = 44;
                    points[2, 0] = 25;
                    points[2, 1] = 44;
                    // The black brush fills the triangle. Later cases select NULL_BRUSH again
                    // before drawing outlines.
                    SelectObject( GetStockObject( BLACK_BRUSH ) );
                    Polygon_( rotation, points, 3 );

                    // With value___ nonzero, the arm runs from the pivot (20,30) to (40,20) on the
                    // lead to connection 1. Otherwise it runs to (45,37), next to the lead to
                    // connection 2. getlinkedconnexion___ reports the same pairings.
                    if ( D.value___ != 0 )
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 40, 20 );
                    }
                    else
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 45, 37 );
                    }
                    break;
                }

            // Model 1 is the same drawing as model 0, except that the triangle's apex points down
            // at (30,54).
            case 1:
                {
                    decimal[,] points = new decimal[3, 2];
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    Rectangle_( rotation, 10, 10, 50, 50 );

                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 40, 0 );
                    LineTo_( rotation, 20, 3 );
                    LineTo_( rotation, 40, 7 );
                    LineTo_( rotation, 20, 10 );

                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 20, 30 );

                    MoveToEx_( rotation, 40, 20, null );
                    LineTo_( rotation, 60, 20 );

                    MoveToEx_( rotation, 40, 32, null );
                    LineTo_( rotation, 40, 40 );
                    LineTo_( rotation, 60, 40 );

                    MoveToEx_( rotation, 30, 40, null );
                    LineTo_( rotation, 30, 60 );

                    points[0, 0] = 30;
                    points[0, 1] = 54;
                    points[1, 0] = 35;
                    points[1, 1] = 44;
                    points[2, 0] = 25;
                    points[2, 1] = 44;
                    SelectObject( GetStockObject( BLACK_BRUSH ) );
                    Polygon_( rotation, points, 3 );

                    if ( D.value___ != 0 )
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 40, 20 );
                    }
                    else
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 45, 37 );
                    }
                    break;
                }

            // Model 2 uses a 40-wide box labelled "&". Its leads meet connection points (20,0),
            // (10,60) and (30,60).
            case 2:
                {
                    Rect R = new Rect();

                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    // The cast picks the decimal overload for the first coordinate, which
                    // otherwise is the int literal 0.
                    Rectangle_( rotation, (decimal)0, 10, 40, 50 );

                    R.left = 5; R.top = 10; R.right = 20; R.bottom = 50;
                    SetBkMode( (int)Background.TRANSPARENT );
                    DrawText_( rotation, "&", 1, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );

                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );

                    MoveToEx_( rotation, 10, 50, null );
                    LineTo_( rotation, 10, 60 );

                    // A small circle from (27,50) to (33,56) sits on the third lead, and the lead
                    // then continues from y=56 to 60.
                    Ellipse_( rotation, 27, 50, 33, 56 );

                    MoveToEx_( rotation, 30, 56, null );
                    LineTo_( rotation, 30, 60 );

                    // Stepped line inside the box: from (23,37) to (28,37), up to (32,43), then to
                    // (37,43).
                    MoveToEx_( rotation, 23, 37, null );
                    LineTo_( rotation, 28, 37 );

                    LineTo_( rotation, 32, 43 );

                    LineTo_( rotation, 37, 43 );
                    break;
                }

            // Models 3, 4, 6 and 7 share one symbol. They differ only in the bottom lead and in
            // the order of the two text labels.
            case 3:
            case 4:
            case 6:
            case 7:
                {
                    decimal[,] points = new decimal[3, 2];
                    Rect R = new Rect();
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );
                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );
                    Rectangle_( rotation, 0, 10, 40, 50 );
                    // Models 3 and 6 get a plain bottom lead. Models 4 and 7 get a small circle at
                    // (17,50)-(23,56) before the lead.
                    if ( D.model___ == 3 || D.model___ == 6 )
                    {
                        MoveToEx_( rotation, 20, 50, null );
                        LineTo_( rotation, 20, 60 );
                    }
                    else
                    {
                        Ellipse_( rotation, 17, 50, 23, 56 );
                        MoveToEx_( rotation, 20, 56, null );
                        LineTo_( rotation, 20, 60 );
                    }
                    
                    // The left lead sits outside the box at x=-10 to 0, matching connection point
                    // 1 at (-10,30).
                    MoveToEx_( rotation, -10, 30, null );
                    LineTo_( rotation, 0, 30 );
                    // Bar from x=5 to x=35 at y=20 with end ticks. visudraw___ fills the same span
                    // to show the timer's progress.
                    MoveToEx_( rotation, 5, 20, null );
                    LineTo_( rotation, 35, 20 );
                    MoveToEx_( rotation, 5, 15, null );
                    LineTo_( rotation, 5, 25 );
                    MoveToEx_( rotation, 35, 15, null );
                    LineTo_( rotation, 35, 25 );

                    // Diagonal pointer whose filled arrowhead triangle tips at (30,15).
                    MoveToEx_( rotation, 30, 15, null );
                    LineTo_( rotation, 10, 25 );

                    points[0, 0] = 30; points[0, 1] = 15;
                    points[1, 0] = 25; points[1, 1] = 19;
                    points[2, 0] = 23; points[2, 1] = 17;
                    SelectObject( GetStockObject( BLACK_BRUSH ) );
                    Polygon_( rotation, points, 3 );

                    // Models 3 and 4 print "T" on the left and "0" on the right. Models 6 and 7
                    // swap the two labels.
                    R.left = 3; R.top = 10; R.right = 13; R.bottom = 50;
                    SetBkMode( (int)Background.TRANSPARENT );
                    DrawText_( rotation, D.model___ == 3 || D.model___ == 4 ? "T" : "0", 1, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );

                    R.left = 27; R.top = 10; R.right = 37; R.bottom = 50;
                    DrawText_( rotation, D.model___ == 3 || D.model___ == 4 ? "0" : "T", 1, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );

                    break;
                }

            // Model 5 draws a box with the current count centred, "C" at the left edge and "R" at
            // the right. Its four leads meet connection points (-10,30), (20,0), (20,60) and
            // (50,30).
            case 5:
                {
                    Rect R = new Rect();

                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    SelectObject( staticpen );

                    Rectangle_( rotation, (decimal)0, 10, 40, 50 );

                    R.left = 0; R.top = 10; R.right = 40; R.bottom = 50;
                    SetBkMode( (int)Background.TRANSPARENT );
                    // The count is printed as decimal text, for example 7 becomes "7" with a
                    // length of 1.
                    String c = D.value___.ToString();
                    DrawText_( rotation, c, c.Length, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );

                    // Only left and right change, so the C and R labels keep the box's vertical
                    // span from 10 to 50 and are aligned to the box's two sides.
                    R.left = 1; R.right = 20;
                    DrawText_( rotation, "C", 1, ref R, (uint)Align.VCENTER | (uint)Align.LEFT );
                    R.left = 20; R.right = 39;
                    DrawText_( rotation, "R", 1, ref R, (uint)Align.VCENTER | (uint)Align.RIGHT );

                    MoveToEx_( rotation, -10, 30, null );
                    LineTo_( rotation, 0, 30 );

                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );

                    MoveToEx_( rotation, 20, 50, null );
                    LineTo_( rotation, 20, 60 );

                    MoveToEx_( rotation, 40, 30, null );
                    LineTo_( rotation, 50, 30 );
                    break;
                }
        }
    }

    /// <summary>
    /// Paints the live layer. Each lead or part is redrawn with truepen or falsepen according to
    /// the values run___ stored in D.
    /// </summary>
    override public void visudraw___( gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation )
    {
        // Masking with 0xFD clears bit 1, marking the live-layer request as handled.
        D.pleaseredraw___ = D.pleaseredraw___ & 0xFD;

        switch ( D.model___ )
        {
            // Models 8 and 9 colour the three leads from v1..v3, using falsepen for a stored value
            // below 12. The fourth lead is coloured by value___.
            case 8:
            case 9:
                {
                    if ( D.v1___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 30, 00, null );
                    LineTo_( rotation, 30, 10 );

                    if ( D.v2___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 30, 50, null );
                    LineTo_( rotation, 30, 60 );

                    if ( D.v3___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 50, 40, null );
                    LineTo_( rotation, 60, 40 );

                    // The lead at (0,30) uses falsepen while value___ is nonzero. For these models
                    // that means matrixin[3] was below seuilpression___.
                    if ( D.value___ != 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 10, 30 );
                    break;
                }

            // Models 0 and 1 colour the bottom lead by value___ and the left lead by v1, then
            // redraw the arm and the two right-hand leads.
            case 0:
            case 1:
                {
                    if ( D.value___ != 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 30, 40, null );
                    LineTo_( rotation, 30, 60 );

                    if ( D.v1___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 0, 30, null );
                    LineTo_( rotation, 20, 30 );

                    // The arm is drawn with the pen still selected for v1, so it takes the colour
                    // of input 0 and shows that input carried to whichever output it points at.
                    if ( D.value___ != 0 )
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 40, 20 );
                    }
                    else
                    {
                        MoveToEx_( rotation, 20, 30, null );
                        LineTo_( rotation, 45, 37 );
                    }

                    if ( D.v2___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 40, 20, null );
                    LineTo_( rotation, 60, 20 );

                    if ( D.v3___ < 12 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 40, 32, null );
                    LineTo_( rotation, 40, 40 );
                    LineTo_( rotation, 60, 40 );
                    break;
                }

            // Model 2 stores 0/1 flags in v1..v3, so the pen test is against 0 rather than a
            // level.
            case 2:
                {
                    if ( D.v1___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );

                    if ( D.v2___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 10, 50, null );
                    LineTo_( rotation, 10, 60 );

                    if ( D.v3___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    // The circle and the lead below it both use the v3 pen, so the whole third
                    // connection changes colour together.
                    Ellipse_( rotation, 27, 50, 33, 56 );

                    MoveToEx_( rotation, 30, 56, null );
                    LineTo_( rotation, 30, 60 );

                    break;
                }

            // The timer models colour their three leads from the 0/1 flags, then fill the bar to
            // show elapsed time.
            case 3:
            case 4:
            case 6:
            case 7:
                {
                    if ( D.v1___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );

                    if ( D.v2___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, -10, 30, null );
                    LineTo_( rotation, 0, 30 );

                    if ( D.v3___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 20, 50, null );
                    LineTo_( rotation, 20, 60 );

                    // Share of the 30-unit bar already used, computed with integer division. For
                    // example, with count 7500 and pred 10000, 225000/10000 is 22, so v is 8.
                    double v = 30 - ( 30 * D.dwTempoCount___ ) / D.dwTempoPred___; 
                    MoveToEx_( rotation, 5, 20, null );
                    SelectObject( truepen );
                    // The left part of the bar, up to x = 5 + v, is drawn with truepen, and the
                    // remaining part up to x=35 with falsepen. The true part grows as
                    // dwTempoCount___ falls.
                    LineTo_( rotation, 5 + (decimal)( (int)v ), 20 );
                    SelectObject( falsepen );
                    LineTo_( rotation, 35, 20 );
                    break;
                }

            // Model 5 redraws the box outline, with falsepen while the count is below countpred___
            // and truepen once it reaches it.
            case 5:
                {
                    Rect R = new Rect();

                    // The null brush keeps the redrawn rectangle from covering the count text
                    // drawn right after it.
                    SelectObject( GetStockObject( NULL_BRUSH ) );
                    if ( D.value___ < D.countpred___ )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }

                    Rectangle_( rotation, (decimal)0, 10, 40, 50 );

                    R.left = 0; R.top = 10; R.right = 40; R.bottom = 50;
                    SetBkMode( (int)Background.TRANSPARENT );
                    // The count is redrawn on this layer too, with a transparent background so the
                    // outline stays visible.
                    String c = D.value___.ToString();
                    DrawText_( rotation, c, c.Length, ref R, (uint)Align.VCENTER | (uint)Align.CENTER );

                    if ( D.v1___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, -10, 30, null );
                    LineTo_( rotation, 0, 30 );

                    if ( D.v2___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 20, 0, null );
                    LineTo_( rotation, 20, 10 );

                    if ( D.v3___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 20, 50, null );
                    LineTo_( rotation, 20, 60 );

                    // v4 colours the right-hand lead from input 3, the one that resets the count
                    // in run___.
                    if ( D.v4___ == 0 )
                    {
                        SelectObject( falsepen );
                    }
                    else
                    {
                        SelectObject( truepen );
                    }
                    MoveToEx_( rotation, 40, 30, null );
                    LineTo_( rotation, 50, 30 );

                    break;
                }
        }
    }

    /// <summary>
    /// Each 100th call toggles value___ between 0 and 1. Starting from 0 and gcount___ 0, the 100th
    /// call sets value___ to 1. No redraw bit is set here.
    /// </summary>
    override public void animate___()
    {
        if ( ++gcount___ == 100 )
        {
            gcount___ = 0;
            D.value___ = D.value___ != 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// Computes one cycle for the current model. The matrixin, matrixout and matrixwrite indices
    /// follow the connection order from getconnexion___. matrixwrite receives code 1 or 2 next to
    /// each value written to matrixout.
    /// </summary>
    override public void run___( int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite )
    {
        switch ( D.model___ )
        {
            case 9:
                {
                    // At or above the threshold, value___ becomes 0, and below it value___ becomes
                    // 1. Redraw bits are set only when the value actually changes.
                    if ( matrixin[3] >= D.seuilpression___ )
                    {
                        if ( D.value___ != 0 )
                        {
                            D.value___ = 0;
                            D.pleaseredraw___ |= 3;
                        }
                    }
                    else
                    {
                        if ( D.value___ != 1 )
                        {
                            D.value___ = 1;
                            D.pleaseredraw___ |= 3;
                        }
                    }

                    // Writes input 3 scaled by 100 and truncated, for example 4.257 becomes 425.
                    if ( D.sym___[0] != 0 )
                    {
                        quickvarwrite( D.sym___, (int)( matrixin[3] * 100 ) );
                    }

                    // Fraction of the threshold, clamped to 0..1. For example, input 200 against
                    // 400 gives 0.5, and 900 gives 2, which is clamped to 1.
                    double prct = matrixin[3] / D.seuilpression___;
                    if ( prct > 1 )
                    {
                        prct = 1;
                    }
                    if ( prct < 0 )
                    {
                        prct = 0;
                    }

                    // Output 2 interpolates from input 0 toward input 1 by that fraction. For
                    // example, with inputs 0 and 10 and fraction 0.5, output 2 becomes 5.
                    double diff = matrixin[1] - matrixin[0];

                    if ( D.valdalor___ == 0 )
                    {
                        matrixout[2] = matrixin[0] + diff * prct;
                        matrixwrite[2] = 1;
                    }

                    // In event mode the fraction is sent only when it differs from the last one
                    // sent, which limits events to actual changes.
                    if ( D.valdalor___ == 1 && prct != D.lastprc___ )
                    {
                        D.pleaseredraw___ |= 2;
                        yfastevent___( gasi, 1, prct );
                        D.lastprc___ = prct;
                    }

                    // Raw copies of the inputs for visudraw___'s test against 12.
                    D.v1___ = matrixin[0];
                    D.v2___ = matrixin[1];
                    D.v3___ = matrixin[2];
                    break;
                }
            // Model 8 is the on/off form of model 9: the fraction is 1 at or above the threshold
            // and 0 below it.
            case 8:
                {
                    double prct = 0;
                    if ( matrixin[3] >= D.seuilpression___ )
                    {
                        if ( D.value___ != 0 )
                        {
                            D.value___ = 0;
                            D.pleaseredraw___ |= 3;
                        }
                        prct = 1;
                    }
                    else
                    {
                        if ( D.value___ != 1 )
                        {
                            D.value___ = 1;
                            D.pleaseredraw___ |= 3;
                        }
                        prct = 0;
                    }


                    // Writes 0 or 1 from value___, not the scaled pressure that model 9 writes.
                    if ( D.sym___[0] != 0 )
                    {
                        quickvarwrite( D.sym___, D.value___ == 0 ? 0 : 1 );
                    }


                    // Output 2 compares inputs 0 and 1 and inverts the result with value___. For
                    // example, with inputs 2 and 5, value___ 1 gives 0 and value___ 0 gives 1.
                    if ( D.valdalor___ == 0 )
                    {
                        if ( D.value___ != 0 )
                        {
                            if ( matrixin[0] < matrixin[1] )
                            {
                                matrixout[2] = 0;
                            }
                            else
                            {
                                matrixout[2] = 1;
                            }
                            matrixwrite[2] = 2;
                        }
                        else
                        {
                            if ( matrixin[0] < matrixin[1] )
                            {
                                matrixout[2] = 1;
                            }
                            else
                            {
                                matrixout[2] = 0;
                            }
                            matrixwrite[2] = 2;
                        }
                    }

                    // Event mode sends only when the on/off fraction changes. init___'s -1 makes
                    // the first call after init___ send either value.
                    if ( D.valdalor___ == 1 && prct != D.lastprc___ )
                    {
                        yfastevent___( gasi, 1, prct );
                        D.lastprc___ = prct;
                        D.pleaseredraw___ |= 2;
                    }

                    D.v1___ = matrixin[0];
                    D.v2___ = matrixin[1];
                    D.v3___ = matrixin[2];
                    break;
                }
            case 0:
            case 1:
                {
                    // Model 0 sets value___ to 1 at or above the threshold. Model 1, in the else
                    // branch, uses the opposite sense.
                    if ( D.model___ == 0 )
                    {
                        if ( matrixin[3] >= D.seuilpression___ )
                        {
                            if ( D.value___ != 1 )
                            {
                                D.value___ = 1;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                        else
                        {
                            if ( D.value___ != 0 )
                            {
                                D.value___ = 0;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                    }
                    else
                    {
                        if ( matrixin[3] >= D.seuilpression___ )
                        {
                            if ( D.value___ != 0 )
                            {
                                D.value___ = 0;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                        else
                        {
                            if ( D.value___ != 1 )
                            {
                                D.value___ = 1;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                    }

                    if ( D.sym___[0] != 0 )
                    {
                        quickvarwrite( D.sym___, D.value___ == 0 ? 0 : 1 );
                    }

                    // Output 0 is 1 while value___ is nonzero and 2 otherwise, always with code 2.
                    // The v1..v3 copies are refreshed only in this mode.
                    if ( D.valdalor___ == 0 )
                    {
                        if ( D.value___ != 0 )
                        {
                            matrixout[0] = 1;
                            matrixwrite[0] = 2;
                        }
                        else
                        {
                            matrixout[0] = 2;
                            matrixwrite[0] = 2;
                        }

                        D.v1___ = matrixin[0];
                        D.v2___ = matrixin[1];
                        D.v3___ = matrixin[2];
                    }
                    // In event mode, value___ is sent only when it differs from lastvalue___.
                    // init___ leaves value___ 0 and lastvalue___ 1, so the first call sends an
                    // event.
                    if ( D.valdalor___ == 1 && D.value___ != D.lastvalue___ )
                    {
                        yfastevent___( gasi, 0, D.value___ );
                        D.lastvalue___ = D.value___;
                    }
                    break;
                }

            case 2:
                {
                    // Output 0 passes input 1 through only while input 1 is at least 400 and input
                    // 2 is below the threshold. For example, inputs 500 and 100 give 500, while
                    // inputs 500 and 400 give 0.
                    if ( matrixin[1] >= 400 && matrixin[2] < D.seuilpression___ )
                    {
                        matrixout[0] = matrixin[1];
                        matrixwrite[0] = 1;

                        if ( D.value___ != 1 )
                        {
                            D.value___ = 1;
                            D.pleaseredraw___ |= 3;
                        }
                    }
                    else
                    {
                        matrixout[0] = 0;
                        matrixwrite[0] = 1;

                        if ( D.value___ != 0 )
                        {
                            D.value___ = 0;
                            D.pleaseredraw___ |= 3;
                        }
                    }

                    // These 0/1 flags feed visudraw___'s tests against 0.
                    D.v1___ = matrixin[0] >= 400 ? 1 : 0;
                    D.v2___ = matrixin[1] >= 400 ? 1 : 0;
                    D.v3___ = matrixin[2] >= 400 ? 1 : 0;
                    break;
                }
            case 3:
            case 4:
            case 6:
            case 7:
                {
                    // doit marks the active trigger. Models 3 and 4 are active while input 2 is at
                    // or above 400, and models 6 and 7 while it is below 400.
                    int doit = 0;
                    if ( D.model___ == 3 || D.model___ == 4 )
                    {
                        if ( matrixin[2] >= 400 )
                        {
                            doit = 1;
                        }
                    }
                    else
                    {
                        if ( matrixin[2] < 400 )
                        {
                            doit = 1;
                        }
                    }

                    // While the trigger is inactive, the count reloads to the full preset. The
                    // redraw bit is set only if the count was not already full.
                    if ( doit == 0 )
                    {
                        if ( D.dwTempoCount___ != D.dwTempoPred___ )
                        {
                            D.pleaseredraw___ |= 2;
                            D.dwTempoCount___ = D.dwTempoPred___;
                        }
                    }
                    else
                    {
                        // Unsigned subtraction gives the milliseconds since the previous call, and
                        // the result stays correct when GetTickCount wraps past its 32-bit limit.
                        uint time = GetTickCount();
                        uint newtime = time - D.dwLastTime___;

                        // The count drops by the elapsed time and stops at 0. The inner test is
                        // true whenever newtime is nonzero, so redraw bits are set only when time
                        // has passed. For example, count 300 with 500 ms elapsed becomes 0.
                        if ( D.dwTempoCount___ > newtime )
                        {
                            if ( D.dwTempoCount___ != D.dwTempoCount___ - newtime )
                            {
                                D.dwTempoCount___ -= newtime;
                                D.pleaseredraw___ |= 2;
                            }
                        }
                        else
                        {
                            if ( D.dwTempoCount___ != 0 )
                            {
                                D.dwTempoCount___ = 0;
                                D.pleaseredraw___ |= 2;
                            }
                        }
                    }

                    // Models 3 and 7 output 1 (code 2) once the count has run out. Models 4 and 6,
                    // in the else branch, output 1 while time remains. The low state is written as
                    // 0 with code 1.
                    if ( D.model___ == 3 || D.model___ == 7 )
                    {
                        if ( D.dwTempoCount___ == 0 )
                        {
                            matrixout[0] = 1;
                            matrixwrite[0] = 2;

                            if ( D.value___ != 1 )
                            {
                                D.value___ = 1;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                        else
                        {
                            matrixout[0] = 0;
                            matrixwrite[0] = 1;

                            if ( D.value___ != 0 )
                            {
                                D.value___ = 0;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                    }
                    else
                    {
                        if ( D.dwTempoCount___ != 0 )
                        {
                            matrixout[0] = 1;
                            matrixwrite[0] = 2;

                            if ( D.value___ != 1 )
                            {
                                D.value___ = 1;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                        else
                        {
                            matrixout[0] = 0;
                            matrixwrite[0] = 1;

                            if ( D.value___ != 0 )
                            {
                                D.value___ = 0;
                                D.pleaseredraw___ |= 3;
                            }
                        }
                    }


                    // The tick is stored on every call, active or not, so the next call subtracts
                    // only the time since this one and idle time is never counted.
                    D.dwLastTime___ = GetTickCount();
                    D.v1___ = matrixin[0] >= 400 ? 1 : 0;
                    D.v2___ = matrixin[1] >= 400 ? 1 : 0;
                    D.v3___ = matrixin[2] >= 400 ? 1 : 0;
                    break;
                }
            case 5:
                {
                    // Reset comes first. When input 3 and a rising edge on input 0 arrive in the
                    // same call, the count becomes 0 and then 1.
                    if ( matrixin[3] >= 400 )
                    {
                        if ( D.value___ != 0 )
                        {
                            D.value___ = 0;
                            D.pleaseredraw___ |= 3;
                        }
                    }

                    if ( matrixin[0] >= 400 )
                    {
                        // Counts only a rising edge of input 0, as tracked through lastvalue___,
                        // and stops at countpred___. Because init___ sets lastvalue___ to 1, an
                        // input already high at the first call is not counted.
                        if ( D.lastvalue___ == 0 && D.value___ < D.countpred___ )
                        {
                            D.value___++;
                            D.pleaseredraw___ |= 3;
                        }
                        D.lastvalue___ = 1;
                    }
                    else
                    {
                        D.lastvalue___ = 0;
                    }

                    // Output 1 is 2 with code 2 once the count equals countpred___, and 0 with
                    // code 1 before that.
                    if ( D.value___ == D.countpred___ )
                    {
                        matrixout[1] = 2;
                        matrixwrite[1] = 2;
                    }
                    else
                    {
                        matrixout[1] = 0;
                        matrixwrite[1] = 1;
                    }

                    // The tick is stored here too, although model 5's logic does not read it.
                    D.dwLastTime___ = GetTickCount();
                    D.v1___ = matrixin[0] >= 400 ? 1 : 0;
                    D.v2___ = matrixin[1] >= 400 ? 1 : 0;
                    D.v3___ = matrixin[2] >= 400 ? 1 : 0;
                    D.v4___ = matrixin[3] >= 400 ? 1 : 0;
                    break;
                }

        }
    }

    /// <summary>
    /// For connection num, writes the index of the connection internally joined to it into list[0]
    /// and returns how many entries were written, either 0 or 1.
    /// </summary>
    override public int getlinkedconnexion___( uint num, ref uint[] list )
    {
        switch ( D.model___ )
        {
            case 0:
            case 1:
                // This follows the arm drawn in draw___: with value___ nonzero, 0 joins 1;
                // otherwise 0 joins 2. Any other num returns 0.
                if ( D.value___ != 0 )
                {
                    switch ( num )
                    {
                        case 0: list[0] = 1; return ( 1 );
                        case 1: list[0] = 0; return ( 1 );
                        default: return ( 0 );
                    }
                }
                else
                {
                    switch ( num )
                    {
                        case 0: list[0] = 2; return ( 1 );
                        case 2: list[0] = 0; return ( 1 );
                        default: return ( 0 );
                    }
                }
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                // Models 2 to 7 join 0 and 1 only while value___ is nonzero. For model 5 that
                // means any count above 0. Models 8 and 9 fall to the default and report no link.
                if ( D.value___ != 0 )
                {
                    switch ( num )
                    {
                        case 0: list[0] = 1; return ( 1 );
                        case 1: list[0] = 0; return ( 1 );
                        default: return ( 0 );
                    }
                }
                return ( 0 );
            default: return 0;
        }
    }

    /// <summary>
    /// Reports the number of connections in nconnexion[0] and, for each index, a type and a point
    /// in unrotated symbol coordinates. These points must match the leads drawn for the same model.
    /// </summary>
    override public void getconnexion___( ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy )
    {
        switch ( D.model___ )
        {
            case 8:
            case 9:
                // The first three connections have type 2 and the fourth has type 1. The same
                // pattern is used for models 0 and 1 below.
                nconnexion[0] = 4;
                connexiontype[0] = 2; connexionsx[0] = 30; connexionsy[0] = 0;
                connexiontype[1] = 2; connexionsx[1] = 30; connexionsy[1] = 60;
                connexiontype[2] = 2; connexionsx[2] = 60; connexionsy[2] = 40;
                connexiontype[3] = 1; connexionsx[3] = 0; connexionsy[3] = 30;
                break;

            case 0:
            case 1:
                nconnexion[0] = 4;
                connexiontype[0] = 2; connexionsx[0] = 0; connexionsy[0] = 30;
                connexiontype[1] = 2; connexionsx[1] = 60; connexionsy[1] = 20;
                connexiontype[2] = 2; connexionsx[2] = 60; connexionsy[2] = 40;
                connexiontype[3] = 1; connexionsx[3] = 30; connexionsy[3] = 60;
                break;

            case 2:
                nconnexion[0] = 3;
                connexiontype[0] = 1; connexionsx[0] = 20; connexionsy[0] = 0;
                connexiontype[1] = 1; connexionsx[1] = 10; connexionsy[1] = 60;
                connexiontype[2] = 1; connexionsx[2] = 30; connexionsy[2] = 60;
                break;

            case 3:
            case 4:
            case 6:
            case 7:
                nconnexion[0] = 3;
                connexiontype[0] = 1; connexionsx[0] = 20; connexionsy[0] = 0;
                connexiontype[1] = 1; connexionsx[1] = -10; connexionsy[1] = 30;
                connexiontype[2] = 1; connexionsx[2] = 20; connexionsy[2] = 60;
                break;

            case 5:
                nconnexion[0] = 4;
                connexiontype[0] = 1; connexionsx[0] = -10; connexionsy[0] = 30;
                connexiontype[1] = 1; connexionsx[1] = 20; connexionsy[1] = 0;
                connexiontype[2] = 1; connexionsx[2] = 20; connexionsy[2] = 60;
                connexiontype[3] = 1; connexionsx[3] = 50; connexionsy[3] = 30;
                break;
        }
    }

    /// <summary>
    /// Boxes the requested field into value and returns 1, or returns 0 for an unhandled property.
    /// The boxed types differ, for example uint for the model and sizes and int for the position.
    /// </summary>
    override public int getproperties___( int propertie, ref object value )
    {
        switch ( propertie )
        {
            case (int)_config_.PROP_ISMODEL:
                value = D.model___;
                return ( 1 );
            case (int)_config_.PROP_PLEASEREDRAW:
                value = D.pleaseredraw___;
                return ( 1 );
            // This query also has a side effect: for models 0, 1, 8 and 9 it switches D into event
            // mode, which init___ undoes.
            case (int)_config_.PROP_VALDALORPROPERTIES:
                switch ( D.model___ )
                {
                    case 0:
                    case 1:
                    case 8:
                    case 9:
                        D.valdalor___ = 1;
                        value = (uint)( _config_.VALDALOR_OUTPUTBUTTON | _config_.YPROPERTIE_EVENT | _config_.YPROPERTIE_1EVENT );
                        return ( 1 );
                }
                // Other models leave value untouched and fall through to return 0.
                break;
            case (int)_config_.PROP_SELF:
                value = 0;
                return ( 1 );
            case (int)_config_.PROP_LARGEUR:
                value = D.largeur___;
                return ( 1 );
            case (int)_config_.PROP_HAUTEUR:
                value = D.hauteur___;
                return ( 1 );
            case (int)_config_.PROP_SELECTIONNE:
                value = D.selectionne___;
                return ( 1 );
            case (int)_config_.PROP_SELECTIONNABLE:
                value = 0;
                return ( 1 );
            case (int)_config_.PROP_ROTATION:
                value = D.rotation___;
                return ( 1 );
            case (int)_config_.PROP_POSITIONX:
                value = D.posx___;
                return ( 1 );
            case (int)_config_.PROP_POSITIONY:
                value = D.posy___;
                return ( 1 );
            // The buffer array itself is returned, not a copy, so a caller that edits it changes
            // D.
            case (int)_config_.PROP_REFERENCE:
                value = D.ref___;
                return ( 1 );
            case (int)_config_.PROP_DESIGNATION:
                value = D.desi___;
                return ( 1 );
            case (int)_config_.PROP_FOURNISSEUR:
                value = D.fourni___;
                return ( 1 );
        }
        return ( 0 );
    }


    /// <summary>
    /// Applies a writable property and returns 1. It returns 0 for read-only or unknown properties.
    /// value must hold the exact boxed type each cast expects.
    /// </summary>
    override public int setproperties___( int propertie, object value )
    {
        switch ( propertie )
        {
            case (int)_config_.PROP_ISMODEL: return ( 0 );
            case (int)_config_.PROP_PLEASEREDRAW:
                D.pleaseredraw___ = (int)value;
                return ( 1 );
            case (int)_config_.PROP_LARGEUR: return ( 0 );
            case (int)_config_.PROP_HAUTEUR: return ( 0 );
            case (int)_config_.PROP_SELECTIONNE:
                // A boxed int has to be unboxed as int before it can be converted to uint, because
                // unboxing it straight to uint throws InvalidCastException.
                D.selectionne___ = (uint)(int)value;
                return ( 1 );
            case (int)_config_.PROP_SELECTIONNABLE: return ( 0 );
            case (int)_config_.PROP_ROTATION:
                D.rotation___ = (int)value;
                return ( 1 );
            case (int)_config_.PROP_POSITIONX:
                D.posx___ = (int)value;
                return ( 1 );
            case (int)_config_.PROP_POSITIONY:
                D.posy___ = (int)value;
                return ( 1 );
            case (int)_config_.PROP_REFERENCE:
                // Stores the caller's array reference without copying it.
                D.ref___ = (char[])value;
                return ( 1 );
            case (int)_config_.PROP_DESIGNATION:
                D.desi___ = (char[])value;
                return ( 1 );
            case (int)_config_.PROP_FOURNISSEUR:
                D.fourni___ = (char[])value;
                return ( 1 );
        }
        return ( 0 );
    }

    /// <summary>
    /// Reports zero clickable zones and leaves rect and id unwritten.
    /// </summary>
    override public void getactionzones___( int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id )
    {
        uint nzones = 0;

        nactionzones[0] = nzones;
    }

    /// <summary>
    /// Resets run-time state and sets the size for the current model. It leaves the timer,
    /// countpred___ and seuilpression___ as they are.
    /// </summary>
    override public void init___()
    {
        D.pleaseredraw___ |= 3;

        D.value___ = 0;
        // The lastvalue___ of 1 and lastprc___ of -1 make the first event-mode run___ send an
        // event, and lastvalue___ 1 also keeps a high input from counting at the first call of
        // model 5.
        D.lastvalue___ = 1;
        D.lastprc___ = -1;

        switch ( D.model___ )
        {
            case 0:
            case 1:
            case 8:
            case 9:
                D.largeur___ = 60;
                D.hauteur___ = 60;
                break;
            default:
                D.largeur___ = 40;
                D.hauteur___ = 60;
                break;
        }
        D.valdalor___ = 0;
    }

    /// <summary>
    /// Recognises the three mouse events but takes no action for any of them.
    /// </summary>
    override public void mouseevent___( int _event, int zone )
    {
        switch ( _event )
        {
            case _config_.MOUSE_LCLICKDOWN: break;
            case _config_.MOUSE_LCLICKUP: break;
            case _config_.MOUSE_LDBLCLK: break;
        }
    }

    /// <summary>
    /// Stores the asi object, sets the defaults, allocates an unmanaged block sized to D's
    /// marshalled layout, copies D into it and returns it. datasize tells the caller how many bytes
    /// it holds.
    /// </summary>
    override public IntPtr dllinit___( asi asi, ref uint datasize )
    {
        IntPtr acodata;

        /* on memorise ASI */
        gasi = asi;

        // Defaults: count target 10, threshold 400, and a timer preset and count of 10*1000, which
        // is 10 seconds in GetTickCount milliseconds.
        D.countpred___ = 10;
        D.seuilpression___ = 400;
        D.dwTempoPred___ = 10 * 1000;
        D.dwTempoCount___ = 10 * 1000;
        D.dwLastTime___ = GetTickCount();

        // The size comes from the sequential layout, including the four inline 512-element arrays.
        datasize = (uint)Marshal.SizeOf( D );

        /* on alloue la memoire necessaire par DLL n'utilisant pas la memoire partage de ASI */
        acodata = Marshal.AllocHGlobal( (int)datasize );

        /* on transform les données du composant pour etre compatible OS */
        Marshal.StructureToPtr( D, acodata, false );

        // The buffers are allocated at the marshalled length of 512 after the first copy, so the
        // next copy through validatedata___ finds arrays of matching size.
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        D.sym___ = new char[512];

        // The local pointer is saved in the field so validatedata___ can use it.
        this.acodata = acodata;
        return ( acodata );
    }

    /// <summary>
    /// With read true, D's current values are copied into the unmanaged block. With read false, the
    /// block is copied back into the existing D object.
    /// </summary>
    override public void validatedata___( bool read )
    {
        if ( read )
        {
            /* si ecriture on converti les donees sous le bon format */
            Marshal.StructureToPtr( D, acodata, false );
        }
        else
        {
            /* si lecture on converti les donees sous le bon format */
            Marshal.PtrToStructure( acodata, D );
        }
    }

    /// <summary>
    /// Returns the current model, the model count and an empty properties object.
    /// </summary>
    override public object getconf___( out uint model, out int nmodel )
    {
        properties P = new properties();

        model = D.model___;
        nmodel = NMODELS;

        return P;
    }

    /// <summary>
    /// Changes the model unless the argument is the 0xffffffff marker, which keeps the current one.
    /// A change sets redraw bits 0 to 3 and returns the model-change and changed flags; otherwise
    /// it returns 0.
    /// </summary>
    override public int setconf___( uint model, object P )
    {
        int state = 0;
        /* si la config est different du model en cours, on le change */
        if ( model != 0xffffffff && D.model___ != model )
        {
            D.pleaseredraw___ |= 15;
            D.model___ = model;
            state |= ( _config_.SP___MODELCHANGE | _config_.SP___CHANGED );
        }
        return ( state );
    }
}
