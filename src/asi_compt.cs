/*
 * Simulates and draws a schematic part with five models, which are picked by model___: model 0 has
 * inputs labelled RO and CLK and outputs labelled D, C, B and A. Models 1 to 4 show a three-digit
 * preset (max___) and a three-digit current value, with clickable minus and plus zones for each
 * digit. All state lives in the sequential-layout object D, and dllinit___ also copies it into an
 * unmanaged block that validatedata___ later syncs in either direction. draw___ paints the static
 * outline and digits, and visudraw___ recolours the pins from the etat fields. getconnexion___ and
 * getactionzones___ report pin and click geometry that must match the drawing, and the property
 * methods exchange values by numeric ids.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Component object for all five models; model-specific behaviour is chosen by switching on
/// D.model___ in almost every method, so adding a model means extending each switch.
/// </summary>
public class asi_compt : lorvenor.asi.asiobj
{
    /// <summary>
    /// Sequential layout with 8-byte packing, so Marshal.SizeOf and the unmanaged image depend on
    /// field order; reordering, adding or retyping fields changes the block layout that dllinit___
    /// allocates and validatedata___ copies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;

        public int posy___;

        public uint rotation___;

        /// <summary>
        /// Width in drawing units, set by init___: 70 for model 0 and 60 otherwise, which matches
        /// the rightmost pin x used in getconnexion___.
        /// </summary>
        public uint largeur___;

        /// <summary>
        /// Half the drawn height: getproperties___ id 1 reports twice this value, so 25 for model 0
        /// gives 50, the bottom of its box, and 30 for models 1 to 4 gives 60.
        /// </summary>
        public uint hauteur___;

        public int selectionne___;

        public uint model___;

        public uint truecolor___;

        public uint falsecolor___;

        /// <summary>
        /// Current count for models 1 to 4; -1 means no value has been set, and draw___ then keeps
        /// showing the digits already stored in value0..value2.
        /// </summary>
        public int value;

        /// <summary>
        /// Units digit of value, derived in draw___ from value.
        /// </summary>
        public int value0;

        /// <summary>
        /// Tens digit of value.
        /// </summary>
        public int value1;

        /// <summary>
        /// Hundreds digit of value.
        /// </summary>
        public int value2;

        /// <summary>
        /// Units digit of max___; draw___ derives it from max___ and mouseevent___ edits it and
        /// rebuilds max___ from the three digits.
        /// </summary>
        public int max0;

        public int max1;

        public int max2;

        /// <summary>
        /// Three-digit preset shown in the middle row of models 1 to 4; it starts at 100 in
        /// dllinit___ and stays within 0..999 when set through mouseevent___.
        /// </summary>
        public int max___;

        /// <summary>
        /// Pin states use -1 for unknown, 0 for low and other values for high; model 0 colours all
        /// three cases, and models 1 to 4 treat only 1 as high.
        /// </summary>
        public int etatRO___;

        public int etatCLK___;

        public int etatQD___;

        public int etatQC___;

        public int etatQB___;

        public int etatQA___;

        public int etatcount___;

        public int etatfront___;

        public int etatin___;

        public int etatch___;

        /// <summary>
        /// Main output state of models 1 to 4; getproperties___ id 1026 also reads it for every
        /// model except 0.
        /// </summary>
        public int etatout___;

        public int etats___;

        /// <summary>
        /// Set to -2 by init___; not read by the shown methods.
        /// </summary>
        public int stateFF___;

        public double tension___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;

        public uint instance___;

        public uint num___;

        /// <summary>
        /// Source for max___ on models 3 and 4 when init___ runs; dllinit___ sets it to 0.
        /// </summary>
        public uint pred___;

        /// <summary>
        /// Redraw flags: bit 0 (value 1) is cleared by draw___ and bit 1 (value 2) by visudraw___,
        /// so setting 3 asks for both passes and setconf___ sets 15 to flag the low four bits.
        /// </summary>
        public int pleaseredraw___;
    }

    /// <summary>
    /// Empty configuration object returned by getconf___; this component exposes no extra settings.
    /// </summary>
    private class properties
    {
    }

    /// <summary>
    /// Number of models, 0 through 4, reported by getconf___.
    /// </summary>
    private static readonly int NMODELS = 5;

    /// <summary>
    /// Public and returned by getD so the host can read the same instance; validatedata___ copies
    /// to and from it in place, so it must not be replaced with a new object.
    /// </summary>
    public datas D = new datas();

    /// <summary>
    /// Animation tick counter cycled by animate___.
    /// </summary>
    private int gcount___;

    /// <summary>
    /// Unmanaged copy of D allocated in dllinit___; it stays zero until then, so validatedata___
    /// must not run before dllinit___.
    /// </summary>
    private nint acodata;

    public override object getD()
    {
        return D;
    }

    /// <summary>
    /// Stores the index the host assigns to this instance.
    /// </summary>
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    /// <summary>
    /// Paints the static part outline, labels and digits with staticpen; the pin segments drawn
    /// here are repainted in state colours by visudraw___.
    /// </summary>
    public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen,
        int rotation)
    {
        // Clearing bit 0 marks the static drawing as done; bit 1 is left for visudraw___.
        D.pleaseredraw___ &= 254;
        lorvenor.asi.resetminmax();
        SelectObject(staticpen);
        // An unknown model draws nothing beyond the min/max reset and pen selection.
        switch (D.model___)
        {
            default:
                break;
            case 0u:
            {
                // Model 0: labels at x 16..28 on the input side and x 50..56 on the output side,
                // rows 10 units apart to line up with the pins drawn below.
                lorvenor.asi.Rect rect = new lorvenor.asi.Rect();
                SetBkMode(0);
                rect.left = 16;
                rect.right = 28;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "RO", 2, ref rect, 293u);
                rect.left = 16;
                rect.right = 28;
                rect.top = 27;
                rect.bottom = 32;
                DrawText_(rotation, "CLK", 3, ref rect, 293u);
                rect.left = 50;
                rect.right = 56;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "D", 1, ref rect, 293u);
                rect.left = 50;
                rect.right = 56;
                rect.top = 17;
                rect.bottom = 22;
                DrawText_(rotation, "C", 1, ref rect, 293u);
                rect.left = 50;
                rect.right = 56;
                rect.top = 27;
                rect.bottom = 32;
                DrawText_(rotation, "B", 1, ref rect, 293u);
                rect.left = 50;
                rect.right = 56;
                rect.top = 37;
                rect.bottom = 42;
                DrawText_(rotation, "A", 1, ref rect, 293u);
                // A hollow stock brush keeps the box outline from covering the labels just drawn.
                SelectObject(GetStockObject(NULL_BRUSH));
                // Box from (10,0) to (60,50); pins extend 10 units outward: two inputs at x 0..10
                // and four outputs at x 60..70, rows 10, 20, 30 and 40.
                Rectangle_(rotation, 10m, 0m, 60m, 50m);
                MoveToEx_(rotation, 0m, 10m);
                LineTo_(rotation, 10m, 10m);
                MoveToEx_(rotation, 0m, 30m);
                LineTo_(rotation, 10m, 30m);
                MoveToEx_(rotation, 60m, 10m);
                LineTo_(rotation, 70m, 10m);
                MoveToEx_(rotation, 60m, 20m);
                LineTo_(rotation, 70m, 20m);
                MoveToEx_(rotation, 60m, 30m);
                LineTo_(rotation, 70m, 30m);
                MoveToEx_(rotation, 60m, 40m);
                LineTo_(rotation, 70m, 40m);
                break;
            }
            case 1u:
            case 3u:
            {
                // Models 1 and 3: three digit columns at x 19..25, 27..33 and 35..41 for hundreds,
                // tens and units, with rows for header, minus sign, preset digit, plus sign and
                // current value.
                lorvenor.asi.Rect rect = new lorvenor.asi.Rect();
                SetBkMode(0);
                rect.left = 19;
                rect.right = 25;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "C", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "T", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "U", 1, ref rect, 293u);
                rect.left = 19;
                rect.right = 25;
                rect.top = 19;
                rect.bottom = 25;
                // The minus and plus glyphs sit inside the click rectangles that getactionzones___
                // returns for zones 0, 2 and 4 (minus) and 1, 3 and 5 (plus).
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 19;
                rect.right = 25;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 19;
                rect.bottom = 25;
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 19;
                rect.bottom = 25;
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                // Splits max___ into decimal digits every repaint, for example 357 gives max2 3,
                // max1 5 and max0 7; mouseevent___ edits these digits, so this keeps them in step
                // with any max___ set by init___.
                D.max2 = D.max___ / 100;
                D.max1 = (D.max___ - D.max2 * 100) / 10;
                D.max0 = D.max___ - D.max2 * 100 - D.max1 * 10;
                rect.left = 19;
                rect.right = 25;
                rect.top = 27;
                rect.bottom = 32;
                string pszString = D.max2.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 27;
                rect.bottom = 32;
                pszString = D.max1.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 27;
                rect.bottom = 32;
                pszString = D.max0.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                // With value -1 the digits are left as they were, so the bottom row keeps showing
                // the last split or the dllinit___ defaults; otherwise, for example, value 42
                // gives 0, 4 and 2.
                if (D.value != -1)
                {
                    D.value2 = D.value / 100;
                    D.value1 = (D.value - D.value2 * 100) / 10;
                    D.value0 = D.value - D.value2 * 100 - D.value1 * 10;
                }

                rect.left = 19;
                rect.right = 25;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value2.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value1.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value0.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                SelectObject(GetStockObject(NULL_BRUSH));
                // Box (10,0)-(50,60), with inputs at y 10 and 50 on the left and the main output
                // at y 10 on the right.
                Rectangle_(rotation, 10m, 0m, 50m, 60m);
                MoveToEx_(rotation, 0m, 10m);
                LineTo_(rotation, 10m, 10m);
                MoveToEx_(rotation, 0m, 50m);
                LineTo_(rotation, 10m, 50m);
                MoveToEx_(rotation, 50m, 10m);
                LineTo_(rotation, 60m, 10m);
                // Only model 3 has a second output pin at y 20.
                if (D.model___ == 3)
                {
                    MoveToEx_(rotation, 50m, 20m);
                    LineTo_(rotation, 60m, 20m);
                }

                break;
            }
            case 2u:
            case 4u:
            {
                // Models 2 and 4 draw the same layout as 1 and 3; only the third header letter
                // differs.
                lorvenor.asi.Rect rect = new lorvenor.asi.Rect();
                SetBkMode(0);
                rect.left = 19;
                rect.right = 25;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "C", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "T", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 7;
                rect.bottom = 12;
                DrawText_(rotation, "D", 1, ref rect, 293u);
                rect.left = 19;
                rect.right = 25;
                rect.top = 19;
                rect.bottom = 25;
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 19;
                rect.right = 25;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 19;
                rect.bottom = 25;
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 19;
                rect.bottom = 25;
                DrawText_(rotation, "-", 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 34;
                rect.bottom = 40;
                DrawText_(rotation, "+", 1, ref rect, 293u);
                // Same digit split as for models 1 and 3.
                D.max2 = D.max___ / 100;
                D.max1 = (D.max___ - D.max2 * 100) / 10;
                D.max0 = D.max___ - D.max2 * 100 - D.max1 * 10;
                rect.left = 19;
                rect.right = 25;
                rect.top = 27;
                rect.bottom = 32;
                string pszString = D.max2.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 27;
                rect.bottom = 32;
                pszString = D.max1.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 27;
                rect.bottom = 32;
                pszString = D.max0.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                // Same -1 rule as for models 1 and 3: the last split digits stay on screen.
                if (D.value != -1)
                {
                    D.value2 = D.value / 100;
                    D.value1 = (D.value - D.value2 * 100) / 10;
                    D.value0 = D.value - D.value2 * 100 - D.value1 * 10;
                }

                rect.left = 19;
                rect.right = 25;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value2.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 27;
                rect.right = 33;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value1.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                rect.left = 35;
                rect.right = 41;
                rect.top = 47;
                rect.bottom = 52;
                pszString = D.value0.ToString();
                DrawText_(rotation, pszString, 1, ref rect, 293u);
                SelectObject(GetStockObject(NULL_BRUSH));
                Rectangle_(rotation, 10m, 0m, 50m, 60m);
                MoveToEx_(rotation, 0m, 10m);
                LineTo_(rotation, 10m, 10m);
                MoveToEx_(rotation, 0m, 50m);
                LineTo_(rotation, 10m, 50m);
                MoveToEx_(rotation, 50m, 10m);
                LineTo_(rotation, 60m, 10m);
                // Only model 4 has the second output pin at y 20.
                if (D.model___ == 4)
                {
                    MoveToEx_(rotation, 50m, 20m);
                    LineTo_(rotation, 60m, 20m);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Redraws only the pin segments in truepen, falsepen or unknowpen according to the current
    /// states, over the same coordinates draw___ used.
    /// </summary>
    public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen,
        int rotation)
    {
        // Clearing bit 1 marks the dynamic pass as done.
        D.pleaseredraw___ &= 253;
        switch (D.model___)
        {
            default:
                break;
            case 0u:
                // Model 0 tests RO for 1 but the other pins for 0, so any value other than -1, 0
                // or 1 draws RO as low and the other pins as high.
                if (D.etatRO___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }
                else if (D.etatRO___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }

                if (D.etatCLK___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 0m, 30m);
                    LineTo_(rotation, 10m, 30m);
                }
                else if (D.etatCLK___ == 0)
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 30m);
                    LineTo_(rotation, 10m, 30m);
                }
                else
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 30m);
                    LineTo_(rotation, 10m, 30m);
                }

                if (D.etatQD___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 60m, 10m);
                    LineTo_(rotation, 70m, 10m);
                }
                else if (D.etatQD___ == 0)
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 60m, 10m);
                    LineTo_(rotation, 70m, 10m);
                }
                else
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 60m, 10m);
                    LineTo_(rotation, 70m, 10m);
                }

                if (D.etatQC___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 60m, 20m);
                    LineTo_(rotation, 70m, 20m);
                }
                else if (D.etatQC___ == 0)
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 60m, 20m);
                    LineTo_(rotation, 70m, 20m);
                }
                else
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 60m, 20m);
                    LineTo_(rotation, 70m, 20m);
                }

                if (D.etatQB___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 60m, 30m);
                    LineTo_(rotation, 70m, 30m);
                }
                else if (D.etatQB___ == 0)
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 60m, 30m);
                    LineTo_(rotation, 70m, 30m);
                }
                else
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 60m, 30m);
                    LineTo_(rotation, 70m, 30m);
                }

                if (D.etatQA___ == -1)
                {
                    SelectObject(unknowpen);
                    MoveToEx_(rotation, 60m, 40m);
                    LineTo_(rotation, 70m, 40m);
                }
                else if (D.etatQA___ == 0)
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 60m, 40m);
                    LineTo_(rotation, 70m, 40m);
                }
                else
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 60m, 40m);
                    LineTo_(rotation, 70m, 40m);
                }

                break;
            // Models 1 and 3 have no unknown colour: -1 is drawn with falsepen like 0.
            case 1u:
            case 3u:
                // The clock state is drawn on the upper left pin (y 10) and RO on the lower one (y
                // 50), matching the order getconnexion___ reports in reverse.
                if (D.etatCLK___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }

                if (D.etatRO___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 50m);
                    LineTo_(rotation, 10m, 50m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 50m);
                    LineTo_(rotation, 10m, 50m);
                }

                if (D.etatout___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 50m, 10m);
                    LineTo_(rotation, 60m, 10m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 50m, 10m);
                    LineTo_(rotation, 60m, 10m);
                }

                // Model 3's second output is the complement of etatout___: drawn high when
                // etatout___ is 0 and low for any other value, including 1 and -1.
                if (D.model___ == 3)
                {
                    if (D.etatout___ == 0)
                    {
                        SelectObject(truepen);
                        MoveToEx_(rotation, 50m, 20m);
                        LineTo_(rotation, 60m, 20m);
                    }
                    else
                    {
                        SelectObject(falsepen);
                        MoveToEx_(rotation, 50m, 20m);
                        LineTo_(rotation, 60m, 20m);
                    }
                }

                break;
            case 2u:
            case 4u:
                // Models 2 and 4 colour their pins exactly as models 1 and 3.
                if (D.etatCLK___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 10m);
                    LineTo_(rotation, 10m, 10m);
                }

                if (D.etatRO___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 0m, 50m);
                    LineTo_(rotation, 10m, 50m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 0m, 50m);
                    LineTo_(rotation, 10m, 50m);
                }

                if (D.etatout___ == 1)
                {
                    SelectObject(truepen);
                    MoveToEx_(rotation, 50m, 10m);
                    LineTo_(rotation, 60m, 10m);
                }
                else
                {
                    SelectObject(falsepen);
                    MoveToEx_(rotation, 50m, 10m);
                    LineTo_(rotation, 60m, 10m);
                }

                // Model 4's second output is the complement of etatout___, as for model 3.
                if (D.model___ == 4)
                {
                    if (D.etatout___ == 0)
                    {
                        SelectObject(truepen);
                        MoveToEx_(rotation, 50m, 20m);
                        LineTo_(rotation, 60m, 20m);
                    }
                    else
                    {
                        SelectObject(falsepen);
                        MoveToEx_(rotation, 50m, 20m);
                        LineTo_(rotation, 60m, 20m);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Counts ticks and wraps to 0 on reaching 40, so gcount___ stays in 0..39.
    /// </summary>
    public override void animate___()
    {
        gcount___++;
        if (gcount___ >= 40)
        {
            gcount___ = 0;
        }
    }

    /// <summary>
    /// Fills the parallel arrays with each pin's type and position and stores the pin count in
    /// nconnexion[0]; the caller must supply arrays with at least six slots, and pin order defines
    /// the pin indices.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx,
        ref decimal[] connexionsy)
    {
        uint num = 0u;
        switch (D.model___)
        {
            // Model 0: indices 0 and 1 are the left pins at y 10 and 30, and 2 to 5 are the right
            // pins at y 10 to 40.
            case 0u:
                connexiontype[num] = 2;
                connexionsx[num] = 0m;
                connexionsy[num] = 10m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 0m;
                connexionsy[num] = 30m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 70m;
                connexionsy[num] = 10m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 70m;
                connexionsy[num] = 20m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 70m;
                connexionsy[num] = 30m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 70m;
                connexionsy[num] = 40m;
                num++;
                break;
            case 1u:
            case 2u:
            case 3u:
            case 4u:
                // Models 1 to 4 list the lower left pin (y 50) first, then the upper left pin (y
                // 10), then the right output at y 10.
                connexiontype[num] = 2;
                connexionsx[num] = 0m;
                connexionsy[num] = 50m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 0m;
                connexionsy[num] = 10m;
                num++;
                connexiontype[num] = 2;
                connexionsx[num] = 60m;
                connexionsy[num] = 10m;
                num++;
                // Models 3 and 4 add a fourth pin at (60,20), giving a count of 4 instead of 3.
                if (D.model___ == 3 || D.model___ == 4)
                {
                    connexiontype[num] = 2;
                    connexionsx[num] = 60m;
                    connexionsy[num] = 20m;
                    num++;
                }

                break;
        }

        // An unknown model leaves the arrays alone and reports 0 pins.
        nconnexion[0] = (int)num;
    }

    /// <summary>
    /// Reads the property with id propertie into value, returning 1 when the id is known and 0
    /// otherwise; for a known id the return is 1 even if value was not assigned.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            default:
                return 0;
            case 1342177281:
                value = D.max___;
                break;
            case 1342177280:
                value = D.model___;
                break;
            case 1342177279:
                value = D.pleaseredraw___;
                break;
            case 1432778632:
                // Models 0 to 4 share one constant, and any other model reports uint.MaxValue.
                value = D.model___ switch
                {
                    0 or 1 or 2 or 3 or 4 => 2147483667u,
                    _ => uint.MaxValue,
                };
                break;
            case 0:
                value = D.largeur___;
                break;
            // Reports twice hauteur___, the full drawn height; for models above 4 value is left as
            // passed in but 1 is still returned.
            case 1:
            {
                uint model___ = D.model___;
                if (model___ <= 4)
                {
                    value = D.hauteur___ * 2;
                }

                break;
            }
            case 2:
                value = D.selectionne___;
                break;
            // Always reports 0 for this id, and setproperties___ accepts it without storing
            // anything.
            case 3:
                value = 0;
                break;
            case 4:
                value = D.rotation___;
                break;
            case 5:
                value = D.posx___;
                break;
            case 6:
                value = D.posy___;
                break;
            case 7:
                // Returns the array object held in D, not a copy, so changes the caller makes to
                // it go straight into D.
                value = D.ref___;
                break;
            case 8:
                value = D.desi___;
                break;
            case 9:
                value = D.fourni___;
                break;
            // Output level as a float, 0 for a low state and 24 for any other, including -1; model
            // 0 uses QD and the others use etatout___.
            case 1026:
                value = ((D.model___ == 0) ? ((float)((D.etatQD___ == 0) ? 0 : 24)) : ((float)((D.etatout___ == 0) ? 0 : 24)));
                break;
            case 1027:
                // Ids 1027 to 1029 read QC, QB and QA whatever the model; for models 1 to 4 these
                // keep the 0 set by dllinit___.
                value = (float)((D.etatQC___ == 0) ? 0 : 24);
                break;
            case 1028:
                value = (float)((D.etatQB___ == 0) ? 0 : 24);
                break;
            case 1029:
                value = (float)((D.etatQA___ == 0) ? 0 : 24);
                break;
        }

        return 1;
    }

    /// <summary>
    /// Writes the property with id propertie from value, returning 1 when handled and 0 for unknown
    /// or read-only ids; value must be boxed with the exact type each cast expects (int or char[]),
    /// or the unboxing throws.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            default:
                return 0;
            case 1342177279:
                D.pleaseredraw___ = (int)value;
                break;
            // Writing this id stores the count into D.value and flags both redraw passes, so the
            // next draw___ splits it into digits.
            case 1342177280:
                D.value = (int)value;
                D.pleaseredraw___ |= 3;
                break;
            // Width and height are read-only here because init___ derives them from the model.
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                D.selectionne___ = (int)value;
                break;
            case 3:
                return 1;
            case 4:
                // Unboxes as int first and then converts, so a negative int becomes a large uint.
                D.rotation___ = (uint)(int)value;
                break;
            case 5:
                D.posx___ = (int)value;
                break;
            case 6:
                D.posy___ = (int)value;
                break;
            case 7:
                D.ref___ = (char[])value;
                break;
            case 8:
                D.desi___ = (char[])value;
                break;
            case 9:
                D.fourni___ = (char[])value;
                break;
        }

        return 1;
    }

    /// <summary>
    /// Returns six click rectangles for models 1 to 4, four ints per zone in rect (left, top,
    /// right, bottom before rotation), with zone ids 0..5 in id and the count in nactionzones[0];
    /// model 0 and unknown models write nothing.
    /// </summary>
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        switch (D.model___)
        {
            case 1u:
            case 2u:
            case 3u:
            case 4u:
                // Zones 0 and 1 cover the minus and plus of the hundreds column (x 17..25, y
                // 17..27 and 32..42), zones 2 and 3 the tens column at x 26..34, and zones 4 and 5
                // the units column at x 35..43.
                rect[0] = 17;
                rect[1] = 17;
                rect[2] = 25;
                rect[3] = 27;
                // Each rectangle is rotated in place to match the part's rotation, so the zones
                // follow the drawn glyphs.
                rotaterect_(rotation, ref rect[0], ref rect[1], ref rect[2], ref rect[3]);
                id[0] = 0;
                rect[4] = 17;
                rect[5] = 32;
                rect[6] = 25;
                rect[7] = 42;
                rotaterect_(rotation, ref rect[4], ref rect[5], ref rect[6], ref rect[7]);
                id[1] = 1;
                rect[8] = 26;
                rect[9] = 17;
                rect[10] = 34;
                rect[11] = 27;
                rotaterect_(rotation, ref rect[8], ref rect[9], ref rect[10], ref rect[11]);
                id[2] = 2;
                rect[12] = 26;
                rect[13] = 32;
                rect[14] = 34;
                rect[15] = 42;
                rotaterect_(rotation, ref rect[12], ref rect[13], ref rect[14], ref rect[15]);
                id[3] = 3;
                rect[16] = 35;
                rect[17] = 17;
                rect[18] = 43;
                rect[19] = 27;
                rotaterect_(rotation, ref rect[16], ref rect[17], ref rect[18], ref rect[19]);
                id[4] = 4;
                rect[20] = 35;
                rect[21] = 32;
                rect[22] = 43;
                rect[23] = 42;
                rotaterect_(rotation, ref rect[20], ref rect[21], ref rect[22], ref rect[23]);
                id[5] = 5;
                nactionzones[0] = 6m;
                break;
        }
    }

    /// <summary>
    /// Prepares a placed part: flags the static redraw, resets several states to unknown, sets the
    /// 12.0 tension and sizes the part by model.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;
        D.etatcount___ = -1;
        D.etatfront___ = -1;
        D.stateFF___ = -2;
        D.etats___ = -1;
        D.tension___ = 12.0;
        // Unknown models fall back to height 45 and width 60.
        switch (D.model___)
        {
            case 0u:
                D.hauteur___ = 25u;
                D.largeur___ = 70u;
                break;
            case 1u:
            case 2u:
            case 3u:
            case 4u:
                D.hauteur___ = 30u;
                D.largeur___ = 60u;
                break;
            default:
                D.hauteur___ = 45u;
                D.largeur___ = 60u;
                break;
        }

        // Models 3 and 4 take max___ from pred___, replacing any preset edited with the mouse;
        // draw___ then recomputes the digits from it.
        if (D.model___ == 3 || D.model___ == 4)
        {
            D.max___ = (int)D.pred___;
        }
    }

    /// <summary>
    /// Handles clicks on the action zones: only event 1 changes anything, and only for models 1 to
    /// 4, where each zone steps one digit of the preset.
    /// </summary>
    public override void mouseevent___(int _event, int zone)
    {
        switch (_event)
        {
            case 0:
            case 2:
                break;
            case 1:
                switch (D.model___)
                {
                    case 1u:
                    case 2u:
                    case 3u:
                    case 4u:
                        // Zone 0 lowers and zone 1 raises the hundreds digit, which wraps within
                        // 0..9, so 0 minus 1 gives 9 and 9 plus 1 gives 0.
                        if (zone == 0)
                        {
                            D.max2--;
                        }
                        else if (zone == 1)
                        {
                            D.max2++;
                        }

                        // The wrap checks run for every zone, which is harmless because digits
                        // stay within 0..9 unless draw___ split a max___ outside 0..999.
                        if (D.max2 >= 10)
                        {
                            D.max2 = 0;
                        }

                        if (D.max2 < 0)
                        {
                            D.max2 = 9;
                        }

                        if (zone == 2)
                        {
                            D.max1--;
                        }
                        else if (zone == 3)
                        {
                            D.max1++;
                        }

                        if (D.max1 >= 10)
                        {
                            D.max1 = 0;
                        }

                        if (D.max1 < 0)
                        {
                            D.max1 = 9;
                        }

                        if (zone == 4)
                        {
                            D.max0--;
                        }
                        else if (zone == 5)
                        {
                            D.max0++;
                        }

                        if (D.max0 >= 10)
                        {
                            D.max0 = 0;
                        }

                        if (D.max0 < 0)
                        {
                            D.max0 = 9;
                        }

                        // Rebuilds the preset from the edited digits, for example hundreds 0
                        // decremented to 9 with tens 0 and units 0 gives 900; this relies on the
                        // digits last set by draw___ or dllinit___, not on max___ itself.
                        D.max___ = 100 * D.max2 + 10 * D.max1 + D.max0;
                        // Both redraw bits are set so the new digits appear on the next repaint.
                        D.pleaseredraw___ |= 3;
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Records the host, allocates an unmanaged block sized to the marshalled D, returns its
    /// pointer through datasize and the return value, and sets the starting states.
    /// </summary>
    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        datasize = (uint)Marshal.SizeOf(D);
        nint intPtr = Marshal.AllocHGlobal((int)datasize);
        // The block is filled before the defaults below are assigned, so it holds them only after
        // validatedata___(true) copies D again.
        Marshal.StructureToPtr(D, intPtr, fDeleteOld: false);
        D.etatCLK___ = -1;
        D.etatRO___ = -1;
        D.etatQA___ = 0;
        D.etatQB___ = 0;
        D.etatQC___ = 0;
        D.etatQD___ = 0;
        // Preset 100 split into digits 1, 0, 0 so mouseevent___ starts from a consistent state.
        D.max___ = 100;
        D.max2 = 1;
        D.max1 = 0;
        D.max0 = 0;
        // Both branches mark value as unset (-1); models 1 to 4 show 1, 0, 0 in the value row and
        // model 0 shows 0, 0, 0.
        if (D.model___ == 0)
        {
            D.value = -1;
            D.value0 = 0;
            D.value1 = 0;
            D.value2 = 0;
        }
        else
        {
            D.value = -1;
            D.value0 = 0;
            D.value1 = 0;
            D.value2 = 1;
        }

        D.etatout___ = 0;
        D.pred___ = 0u;
        // Fresh 512-character arrays match SizeConst, so the next StructureToPtr writes them at
        // full length.
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = intPtr;
        return intPtr;
    }

    /// <summary>
    /// read true copies D into the unmanaged block and false refreshes D in place from it; both use
    /// acodata, so dllinit___ must have run first.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read)
        {
            Marshal.StructureToPtr(D, acodata, fDeleteOld: false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

    /// <summary>
    /// Reports the current model and the model count, and returns the empty properties object.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        properties properties = new properties();
        model = D.model___;
        nmodel = NMODELS;
        return properties;
    }

    /// <summary>
    /// Switches to a new model: uint.MaxValue means no change and returns 0, the same model returns
    /// 0, and a different model sets redraw bits 0 to 3 and returns 2.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
        if (model != uint.MaxValue)
        {
            int result = 0;
            // Only the model number changes here; sizes, pins and presets for the new model take
            // effect once the host calls init___ and redraws.
            if (D.model___ != model)
            {
                D.pleaseredraw___ |= 15;
                D.model___ = model;
                result = 2;
            }

            return result;
        }

        return 0;
    }
}
