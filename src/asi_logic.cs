/*
 * Simulates and draws nine two-state logic blocks chosen by D.model___: AND, OR, buffer, NOT,
 * NAND, NOR, exclusive or, exclusive or with an inverted first input, and a block that is 1 only
 * when the first input is 0 and the second is 1. run___ turns analog inputs into 0/1 states by
 * comparing them with D.seuilpression___. It stores those states in D and sets bit 1 of
 * D.pleaseredraw___ whenever one changes. draw___ paints the fixed symbol and visudraw___ recolors
 * its leads by state, and each clears its own redraw bit. dllinit___ allocates the unmanaged copy
 * of D that validatedata___ later syncs in either direction.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;


public class asi_logic : lorvenor.asi.asiobj
{

    /// <summary>
    /// Number of models reported by getconf___; the switches in this class handle model values 0
    /// through 8, so this count has to match any new case.
    /// </summary>
    private static int NMODELS = 0x9;

    /// <summary>
    /// The sequential layout with Pack = 8 fixes each field's offset in the unmanaged block that
    /// dllinit___ allocates and validatedata___ copies, so reordering, adding or retyping fields
    /// changes the layout seen by anything reading that block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public uint rotation___;
        public uint largeur___;
        public uint hauteur___;
        public int selectionne___;
        public uint model___;
        public uint truecolor___;
        public uint falsecolor___;
        /// <summary>
        /// etat1___, etat2___ and etats___ hold -1 before the first evaluation, then 0 or 1;
        /// visudraw___ picks the unknown, false or true pen from them.
        /// </summary>
        public int etat1___;
        public int etat2___;
        public int etats___;
        /// <summary>
        /// Inputs count as 1 only when strictly greater than this; init___ sets it to 400, so an
        /// input of exactly 400 reads as 0.
        /// </summary>
        public double seuilpression___;         
        /// <summary>
        /// Each text array is laid out as exactly 512 elements in the unmanaged copy.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        /// <summary>
        /// Bit flags: bit 0 asks for the static symbol (set by init___, cleared by draw___), bit 1
        /// for the state colors (set by run___, cleared by visudraw___); setconf___ sets bits 0 to
        /// 3 on a model change.
        /// </summary>
        public int pleaseredraw___;
    };
    /// <summary>
    /// getD returns this same instance, and validatedata___ copies into it in place rather than
    /// replacing it, so references obtained from getD stay current.
    /// </summary>
    public datas D = new datas();

    /// <summary>
    /// Counter stepped by animate___, cycling through 0 to 99.
    /// </summary>
    int gcount___;

    /// <summary>
    /// Address of the unmanaged block returned by dllinit___; zero until then.
    /// </summary>
    nint acodata;

    public override object getD()
    {
        return D;
    }


    /// <summary>
    /// Paints the fixed part of the symbol in a 60 by 40 frame: a body rectangle from x 10 to 50,
    /// input leads on the left at y 10 and 30 (y 20 for the one-input models 2 and 3), the output
    /// lead at y 20 on the right, and small circles on inverted pins. Every coordinate goes through
    /// a wrapper that takes the rotation argument. Models above 8 draw nothing but still clear bit
    /// 0.
    /// </summary>
    public override void draw___(gdiobj staticpen, gdiobj mobilpen,
                gdiobj connexionpen, int rotation)
    {
        // Masking with 0xFE clears bit 0 together with any bit above 7, keeping bits 1 to 7.
        D.pleaseredraw___ &= 0xFE;
        resetminmax();
        SelectObject(staticpen);
        switch (D.model___)
        {
            // Models 6, 7 and 8 share the two-input layout of model 0; they differ only in the
            // label and in the circle on the upper input for 7 and 8.
            case 6:
            case 7:
            case 8:
            case 0:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    if (D.model___ == 6 || D.model___ == 7)
                        buf = "1";
                    else
                        buf = "&";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, buf.Length, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    // With the null brush the rectangle is drawn as an outline only, so it does
                    // not paint over the label drawn just before it.
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    if ((D.model___ == 7) || (D.model___ == 8))
                    {
                        // The upper lead stops at x 4 and a circle centered at (7, 10) fills the
                        // gap to the body edge at x 10. It marks the first input that run___
                        // inverts, in the stored state for model 7 and in the output logic for
                        // model 8.
                        MoveToEx_(rotation, 0, 10, null);
                        LineTo_(rotation, 4, 10);
                        Ellipse_(rotation, 4, 7, 10, 13);
                    }
                    else
                    {
                        MoveToEx_(rotation, 0, 10, null);
                        LineTo_(rotation, 10, 10);
                    }
                    // The lower input and the output lead end at the points getconnexion___
                    // reports, (0, 30) and (60, 20).
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                    MoveToEx_(rotation, 50, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
	    case 1:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    buf=">=1";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, 3, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 10, 10);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                    MoveToEx_(rotation, 50, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
            // Single-input buffer: one lead at y 20, matching the single input getconnexion___
            // places at (0, 20).
            case 2:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    buf = "1";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, buf.Length, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 10, 20);
                    MoveToEx_(rotation, 50, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
            // Same as model 2 plus an output circle from x 50 to 56; the output lead then starts
            // at x 56 so it does not cross the circle.
            case 3:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    buf = "1";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, buf.Length, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 10, 20);
                    Ellipse_(rotation, 50, 17, 56, 23);
                    MoveToEx_(rotation, 56, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
            // AND body with the output circle, matching the inverted result run___ computes for
            // model 4.
            case 4:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    buf = "&";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, 2, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 10, 10);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                    Ellipse_(rotation, 50, 17, 56, 23);
                    MoveToEx_(rotation, 56, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
            // OR body with the output circle, for the inverted result of model 5.
            case 5:
                {
                    Rect emplacement = new Rect();
                    string buf;
                    emplacement.left = 0;
                    emplacement.right = 60;
                    emplacement.top = 0;
                    emplacement.bottom = 38;
                    buf=">=1";
                    SetBkMode(0 );
                    DrawText_(rotation, buf, 3, ref emplacement /*RECT*/, 0x00000001
                    +0x00000004
                    +0x00000100
                    +0x00000020);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    Rectangle_(rotation, 10, 0, 50, 40);
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 10, 10);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
                    Ellipse_(rotation, 50, 17, 56, 23);
                    MoveToEx_(rotation, 56, 20, null);
                    LineTo_(rotation, 60, 20);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Redraws only the leads over the symbol from draw___, each with the pen for the state on that
    /// pin: etat1___ for the upper or single input, etat2___ for the lower input and etats___ for
    /// the output. The lead geometry repeats draw___, so the two methods must change together.
    /// Models above 8 draw nothing.
    /// </summary>
    public override void visudraw___(gdiobj truepen, gdiobj falsepen,
                gdiobj unknowpen, int rotation)
    {
        // Clears bit 1 and every bit above 7, leaving bit 0 for draw___.
        D.pleaseredraw___ &= 0xFD;
        switch (D.model___)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
	    case 7:
	    case 8:
                {
		        // -1 is the unknown state set before run___ has evaluated the pin; any nonzero
		        // value other than -1 is drawn as true.
		        if (D.etat1___ == -1)
		            SelectObject(unknowpen);
		        else if (D.etat1___ == 0)
		            SelectObject(falsepen);
		        else
		            SelectObject(truepen);
                    MoveToEx_(rotation, 0, 10, null);
                    // The inverted-input circle of models 7 and 8 is drawn with the same pen as
                    // the upper input lead.
                    if ((D.model___ == 7) || (D.model___ == 8))
                    {
                        LineTo_(rotation, 4, 10);
                        Ellipse_(rotation, 4, 7, 10, 13);
                    }
                    else
                    {
                        LineTo_(rotation, 10, 10);
                    }
		        if (D.etat2___ == -1)
		            SelectObject(unknowpen);
		        else if (D.etat2___ == 0)
		            SelectObject(falsepen);
		        else
		            SelectObject(truepen);
                    MoveToEx_(rotation, 0, 30, null);
                    LineTo_(rotation, 10, 30);
		        if (D.etats___ == -1)
		            SelectObject(unknowpen);
		        else if (D.etats___ == 0)
		            SelectObject(falsepen);
		        else
		            SelectObject(truepen);
                    // Only models 4 and 5 carry the output circle here, matching draw___.
                    if ((D.model___ == 4) || (D.model___ == 5))
                    {
                        Ellipse_(rotation, 50, 17, 56, 23);
                        MoveToEx_(rotation, 56, 20, null);
                        LineTo_(rotation, 60, 20);
                    }
                    else
                    {
                        MoveToEx_(rotation, 50, 20, null);
                        LineTo_(rotation, 60, 20);
                    }
                }
                break;
            // One-input models have no second pin, so etat2___ is not consulted.
            case 2:
            case 3:
                {
		        if (D.etat1___ == -1)
		            SelectObject(unknowpen);
		        else if (D.etat1___ == 0)
		            SelectObject(falsepen);
		        else
		            SelectObject(truepen);
                    MoveToEx_(rotation, 0, 20, null);
                    LineTo_(rotation, 10, 20);
		        if (D.etats___ == -1)
		            SelectObject(unknowpen);
		        else if (D.etats___ == 0)
		            SelectObject(falsepen);
		        else
		            SelectObject(truepen);
                    if (D.model___ == 3)
                    {
                        Ellipse_(rotation, 50, 17, 56, 23);
                        MoveToEx_(rotation, 56, 20, null);
                        LineTo_(rotation, 60, 20);
                    }
                    else
                    {
                        MoveToEx_(rotation, 50, 20, null);
                        LineTo_(rotation, 60, 20);
                    }
                break;
                }
        }
    }

    /// <summary>
    /// Steps gcount___ once per call; after 99 the pre-increment reaches 100 and the counter
    /// restarts at 0, so a full cycle takes 100 calls.
    /// </summary>
    public override void animate___()
    {
        if (++gcount___ >= 100)
            gcount___ = 0;
    }

    /// <summary>
    /// Evaluates one step. It reads pin values from matrixin by connection index (0 and 1 as inputs
    /// and 2 as the output for two-input models; 0 in and 1 out for models 2 and 3). It converts
    /// them to 0/1 against seuilpression___, then writes the result to matrixout with a marker in
    /// matrixwrite at the same index. Each stored state is rewritten only when it changes, and each
    /// change sets bit 1 of pleaseredraw___ so visudraw___ repaints.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout,
                    ref int[] matrixwrite)
    {
        switch (D.model___)
        {
        case 0:
            // Example with the default threshold 400: inputs 500 and 300 give etat1___ = 1 and
            // etat2___ = 0, so etats___ becomes 0.
            if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
            {
                D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                D.pleaseredraw___ |= 0x2;
            }
            if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
            {
                D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                D.pleaseredraw___ |= 0x2;
            }
            var value = (D.etat2___ == 1 && D.etat1___ == 1 ? 1 : 0);
            if (D.etats___ != value)
            {
                D.etats___ = value;
                D.pleaseredraw___ |= 0x2;
            }
            // AND and OR pass an analog value through instead of a fixed level: the output is the
            // smaller input here (500 and 300 give 300) and the larger one for model 1.
            matrixwrite[2] = 1;
            matrixout[2] = Math.Min(matrixin[0], matrixin[1]);
            break;
        case 1:
            if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
            {
                D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                D.pleaseredraw___ |= 0x2;
            }
            if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
            {
                D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                D.pleaseredraw___ |= 0x2;
            }
            var value1 = (D.etat2___ == 1 || D.etat1___ == 1 ? 1 : 0);
            if (D.etats___ != value1)
            {
                D.etats___ = value1;
                D.pleaseredraw___ |= 0x2;
            }
            matrixwrite[2] = 1;
            matrixout[2] = Math.Max(matrixin[0], matrixin[1]);
            break;
        case 6:
        case 7:
            {
                // Model 7 inverts the first input as it reads it: an input of 300 with threshold
                // 400 gives etat1___ = 1.
                if (D.model___ == 7)
                {
                    if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 0 : 1))
                    {
                        D.etat1___ = (matrixin[0] > D.seuilpression___) ? 0 : 1;
                        D.pleaseredraw___ |= 0x2;
                    }
                }
                else
                {
                    if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                    {
                        D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                        D.pleaseredraw___ |= 0x2;
                    }
                }
                if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // Exclusive or of the two states: 1 only when exactly one of etat1___ and etat2___
                // is 1.
                var offOn = D.etat1___ != 0 ? D.etat2___ == 0 ? 1 : 0 : D.etat2___ != 0 ? 1 : 0;
                if (D.etats___ != offOn)
                {
                    D.etats___ = offOn;
                    D.pleaseredraw___ |= 0x2;
                }
                // When true, marker 2 is written with the second input's state as the value; when
                // false, marker 1 with value 0. Example: etat1___ = 0 and etat2___ = 1 give
                // etats___ = 1, so matrixout[2] = 1 with marker 2.
                if (D.etats___ != 0)
                {
                    matrixwrite[2] = 2;
                    matrixout[2] = D.etat2___ != 0 ? 1 : 0;
                }
                else
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 0;
                }
                break;
            }
        case 8:
            {
                if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // 1 only when the first input is 0 and the second is 1; etat2___ is already 0 or 1
                // at this point, so it serves as the result directly.
                var offOn = D.etat1___ != 0 ? 0 : D.etat2___;
                if (D.etats___ != offOn)
                {
                    D.etats___ = offOn;
                    D.pleaseredraw___ |= 0x2;
                }
                // The written output follows the first input only, not etats___: first input 0
                // gives marker 2 with value 1, otherwise marker 1 with value 0.
                if (D.etat1___ == 0)
                {
                    matrixwrite[2] = 2;
                    matrixout[2] = 1;
                }
                else
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 0;
                }
                break;
            }
        case 2:
            {
                if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // Buffer: the output state copies the input state.
                if (D.etats___ != (D.etat1___ == 1 ? 1 : 0))
                {
                    D.etats___ = (D.etat1___ == 1 ? 1 : 0);
                    D.pleaseredraw___ |= 0x2;
                }
                // Models 2 to 5 drive a fixed level: 1000 when true, 0 when false. Because 1000
                // exceeds the default threshold 400, another block of this class with that
                // threshold reads it as 1.
                if (D.etats___ == 1)
                {
                    matrixwrite[1] = 1;
                    matrixout[1] = 1000;
                }
                else
                {
                    matrixwrite[1] = 1;
                    matrixout[1] = 0;
                }
                break;
            }
        case 3:
            {
                if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // Inverter: etats___ is 1 when the input is at or below the threshold.
                if (D.etats___ != (D.etat1___ == 0 ? 1 : 0))
                {
                    D.etats___ = (D.etat1___ == 0 ? 1 : 0);
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etats___ == 1)
                {
                    matrixwrite[1] = 1;
                    matrixout[1] = 1000;
                }
                else
                {
                    matrixwrite[1] = 1;
                    matrixout[1] = 0;
                }
                break;
            }
        case 4:
            {
                if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // NAND: 0 only when both inputs are 1; for example 500 and 500 with threshold 400
                // give 0, written as value 0.
                var value2 = (D.etat2___ == 1 && D.etat1___ == 1 ? 0 : 1);
                if (D.etats___ != value2)
                {
                    D.etats___ = value2;
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etats___ == 1)
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 1000;
                }
                else
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 0;
                }
                break;
            }
        case 5:
            {
                if (D.etat1___ != ((matrixin[0] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat1___ = (matrixin[0] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etat2___ != ((matrixin[1] > D.seuilpression___) ? 1 : 0))
                {
                    D.etat2___ = (matrixin[1] > D.seuilpression___) ? 1 : 0;
                    D.pleaseredraw___ |= 0x2;
                }
                // NOR: 1 only when both inputs are 0.
                var value3 = (D.etat2___ == 1 || D.etat1___ == 1 ? 0 : 1);
                if (D.etats___ != value3)
                {
                    D.etats___ = value3;
                    D.pleaseredraw___ |= 0x2;
                }
                if (D.etats___ == 1)
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 1000;
                }
                else
                {
                    matrixwrite[2] = 1;
                    matrixout[2] = 0;
                }
                break;
            }
        // Unknown models leave states and outputs untouched.
        default:
            return;
        }
    }

    /// <summary>
    /// Fills the pin list in the same order run___ uses for matrix indexes, with coordinates in the
    /// unrotated 60 by 40 frame of draw___; the arrays must hold at least three entries.
    /// nconnexion[0] receives the count: 3 for two-input models, 2 for models 2 and 3, and 0 for
    /// any other model.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype,
                    ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        uint index = 0;
        switch (D.model___)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
	        case 7:
            case 8:
                connexiontype[index] = 1;           // Entree analogique
                connexionsx[index] = 0;
                connexionsy[index] = 10;
                index ++;
                connexiontype[index] = 1;           // Entree analogique
                connexionsx[index] = 0;
                connexionsy[index] = 30;
                index ++;
                // Every pin, input or output, is reported with type 1.
                connexiontype[index] = 1;           // Sortie analogique
                connexionsx[index] = 60;
                connexionsy[index] = 20;
                index ++;
                break;
            case 2:
            case 3:
                connexiontype[index] = 1;           // Entree analogique
                connexionsx[index] = 0;
                connexionsy[index] = 20;
                index ++;
                connexiontype[index] = 1;           // Sortie analogique
                connexionsx[index] = 60;
                connexionsy[index] = 20;
                index ++;
                break;
        }
        nconnexion[0] = (int)index;
    }

    /// <summary>
    /// Returns a property by number through value, with 1 when the number is known and 0 otherwise.
    /// Values are boxed in the field's own type (uint for width, height and rotation, int for
    /// position and selection, char[] for texts), so callers must unbox with that type.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
        case 0:
            value = D.largeur___;
            return 1;
        case 1:
            switch (D.model___)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
		        case 6:
		        case 7:
		        case 8:
                   // The reported height is twice hauteur___: the 20 set by dllinit___ gives 40,
                   // the height of the drawn body. For a model outside 0 to 8, value is left as
                   // passed in, yet 1 is still returned.
                   value = D.hauteur___ * 2;
                    break;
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
            // Hands out the array D holds, not a copy, so changes made by the caller show up in D.
            value = D.ref___;
            return 1;
        case 8:
            value = D.desi___;
            return 1;
        case 9:
            value = D.fourni___;
            return 1;
        case 0x4FFFFFFF:
            value = D.pleaseredraw___;
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Writable counterpart of getproperties___: width (0) and height (1) break out to return 0
    /// unchanged, while property 3 is accepted with no effect. Each cast throws if value is not
    /// boxed as the expected type.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
        case 0:
            break;
        case 1:
            break;
        case 2:
            D.selectionne___ = (int)value;
            return 1;
        case 3:
            return 1;
        case 4:
            // A boxed int cannot be unboxed straight to uint, so it is unboxed as int and then
            // converted; a negative value wraps to a large uint in the default unchecked context.
            D.rotation___ = (uint) (int) value;
            return 1;
        case 5:
            D.posx___ = (int)value;
            return 1;
        case 6:
            D.posy___ = (int)value;
            return 1;
        case 7:
            // The array replaces D's own; validatedata___ marshals it into a 512-element slot.
            D.ref___ = (char[]) value;
            return 1;
        case 8:
            D.desi___ = (char[]) value;
            return 1;
        case 9:
            D.fourni___ = (char[]) value;
            return 1;
        case 0x4FFFFFFF:
            D.pleaseredraw___ = (int) value;
            return 1;
        }
        return 0;
    }

    public override void getactionzones___(int rotation, ref decimal[] nactionzones,
                    ref int[] rect, ref int[] id)
    {
        // Reports zero action zones; rect and id are left untouched.
        nactionzones[0] = 0;
    }

    /// <summary>
    /// Resets all three pins to the unknown state -1, so visudraw___ uses the unknown pen until
    /// run___ first evaluates them. It also sets the threshold to 400 and sets bit 0 so draw___
    /// repaints. The unmanaged copy is not updated here.
    /// </summary>
    public override void init___ ()
    {
        D.pleaseredraw___ |= 0x1;
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.etats___ = -1;
        D.seuilpression___ = 400;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    /// <summary>
    /// Keeps the host reference in gasi, sets the default 60 by 20 size, and allocates an unmanaged
    /// block of Marshal.SizeOf(D) bytes holding a copy of D. The size goes out through datasize,
    /// and the address is both returned and kept in acodata for validatedata___.
    /// </summary>
    public override nint dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;
        D.hauteur___ = 20;
        D.largeur___ = 60;
        datasize = (uint) Marshal.SizeOf(this.D);
        nint pt = Marshal.AllocHGlobal((int) datasize);
        Marshal.StructureToPtr(this.D,pt,false);
        // These assignments come after the copy, so the unmanaged block holds the earlier values
        // until validatedata___(true) copies D again.
        D.etat1___ = -1;
        D.etat2___ = -1;
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = pt;
        return pt;
    }

    /// <summary>
    /// With read true, D is copied out to the unmanaged block; with read false, the block is copied
    /// back into the existing D object, so changes made through the pointer reach the managed
    /// fields.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if(read)
            Marshal.StructureToPtr(this.D, acodata, false);
        else
            Marshal.PtrToStructure(acodata, this.D);
    }

    /// <summary>
    /// Configuration object handed out by getconf___; it carries no settings.
    /// </summary>
    class properties
    {

    }

    /// <summary>
    /// Reports the current model and the model count NMODELS (9); every call returns a new empty
    /// properties instance.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        properties P = new properties();
        model = D.model___;
        nmodel = NMODELS;
        return P;
    }

    /// <summary>
    /// uint.MaxValue means keep the current model. A different model sets redraw bits 0 to 3 and
    /// returns 0x2; the same model, or uint.MaxValue, returns 0 with nothing changed. Example: from
    /// model 0, setconf___(4) returns 2 and a second setconf___(4) returns 0. States and threshold
    /// are not reset.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
        int modif = 0;
        if(model != uint.MaxValue && D.model___ != model)
        {
            D.pleaseredraw___ |= 0xF;
            D.model___ = model;
            modif |= 0x2;
        }
        return modif;
    }

}
