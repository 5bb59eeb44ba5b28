/*
 * Implements a schematic component that shows one digit on a seven-segment display and lets the
 * user step it up or down. All of its state lives in the marshalable datas record D. dllinit___
 * copies D into an unmanaged block, and validatedata___ later moves data either way. draw___
 * paints the body and the segments chosen by D.nombre, and visudraw___ recolors the four input
 * stubs from D.a to D.d. The painters clear pleaseredraw___ bits, while init___, mouseevent___ and
 * setconf___ set them. The model sets the counting range in animate___ and mouseevent___: 0 to 15
 * for model 0, 0 to 9 for model 1.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable BuiltInTypeReferenceStyle

public class asi_rcod : lorvenor.asi.asiobj
{
    /// <summary>
    /// Marshaled with sequential layout and 8-byte packing, so the field order here is the layout
    /// of the unmanaged block from dllinit___. Reordering or adding fields changes that block and
    /// the datasize reported.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        /// <summary>
        /// a to d are the four inputs at the pins y=10, 20, 30, 40. visudraw___ treats any nonzero
        /// value, negatives included, as true.
        /// </summary>
        public double a;
        public double b;
        public double c;
        public double d;
        /// <summary>
        /// Digit shown by draw___: 0 to 15 under model 0 and 0 to 9 under model 1, as kept by
        /// animate___ and mouseevent___. A value outside 0 to 15 lights no segment.
        /// </summary>
        public int nombre;
        public int etat___;
        public int etat1___;
        public int etat2___;
        /// <summary>
        /// posx___, posy___, rotation___, largeur___ and hauteur___ are reached through property
        /// ids 0 to 6.
        /// </summary>
        public int posx___;
        public int posy___;
        public uint rotation___;
        public uint largeur___;
        public uint hauteur___;
        public int selectionne___;
        /// <summary>
        /// 0 or 1; chooses the counting range and is changed only through setconf___.
        /// </summary>
        public uint model___;
        public double tension;
        /// <summary>
        /// Each text buffer is marshaled inline as a fixed 512-element array. dllinit___ allocates
        /// the buffers, and properties 7 to 9 hand out or replace the array itself.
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
        /// Bit flags: draw___ clears bit 0 and visudraw___ clears bit 1. mouseevent___ sets bits 0
        /// to 2, and setconf___ sets bits 0 to 3.
        /// </summary>
        public int pleaseredraw___;
    }
    /// <summary>
    /// Counts animate___ calls and is reset each time the digit advances.
    /// </summary>
    private int gcount___;
    /// <summary>
    /// Managed copy of the state. acodata points to the unmanaged copy, and validatedata___ moves
    /// data between them.
    /// </summary>
    public asi_rcod.datas D = new asi_rcod.datas();
    private nint acodata;
    /// <summary>
    /// Number of models reported by getconf___; model___ values 0 and 1 are the ones handled.
    /// </summary>
    public const int NMODELS  = 2;

    public override object getD()
    {
        return D;
    }

    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
    {
        // Clears only bit 0, since only the body and digit are repainted here; bit 1 is left for
        // visudraw___.
        D.pleaseredraw___ &= 0xfe;
        lorvenor.asi.resetminmax();
        SelectObject(staticpen);
        // Three (x, y) rows reused for every triangle below; each Polygon_ call fills one
        // triangle.
        var P = new decimal[3,2];
        var R = new lorvenor.asi.Rect();
        MoveToEx_(rotation, 0, 0);
        LineTo_(rotation, 80, 0);
        LineTo_(rotation, 80, 75);
        LineTo_(rotation, 0, 75);
        LineTo_(rotation, 0, 0);
        // Marks off the square 0..25 at the top left and the band y=50..75 at the bottom left, the
        // same areas getactionzones___ returns as zones 0 and 1.
        MoveToEx_(rotation, 25, 0);
        LineTo_(rotation, 25, 25);
        MoveToEx_(rotation, 0, 25);
        LineTo_(rotation, 25, 25);
        MoveToEx_(rotation, 0, 50);
        LineTo_(rotation, 25, 50);
        LineTo_(rotation, 25, 75);
        // Four pin stubs from x=80 to 90. Their ends are the connection points from
        // getconnexion___, and visudraw___ redraws them in input colors.
        MoveToEx_(rotation, 80, 10);
        LineTo_(rotation, 90, 10);
        MoveToEx_(rotation, 80, 20);
        LineTo_(rotation, 90, 20);
        MoveToEx_(rotation, 80, 30);
        LineTo_(rotation, 90, 30);
        MoveToEx_(rotation, 80, 40);
        LineTo_(rotation, 90, 40);
        SelectObject(GetStockObject(BLACK_BRUSH));
        // Two triangles fill the bar x=10..15, y=5..20, and the next two fill the bar x=5..20,
        // y=10..15. Together they form a cross inside zone 0, which increments the digit.
        P[0,0] = 10;
        P[0,1] = 5;
        P[1,0] = 10;
        P[1,1] = 20;
        P[2,0] = 15;
        P[2,1] = 5;
        Polygon_(rotation, P, 3);
        P[0,0] = 10;
        P[0,1] = 20;
        P[1,0] = 15;
        P[1,1] = 5;
        P[2,0] = 15;
        P[2,1] = 20;
        Polygon_(rotation, P, 3);
        P[0,0] = 5;
        P[0,1] = 10;
        P[1,0] = 20;
        P[1,1] = 10;
        P[2,0] = 5;
        P[2,1] = 15;
        Polygon_(rotation, P, 3);
        P[0,0] = 20;
        P[0,1] = 10; 
        P[1,0] = 5;
        P[1,1] = 15;
        P[2,0] = 20;
        P[2,1] = 15;
        Polygon_(rotation, P, 3);
        // Two triangles fill the bar x=5..20, y=60..65 inside zone 1, which decrements the digit.
        P[0,0] = 5;
        P[0,1] = 60;
        P[1,0] = 20;
        P[1,1] = 60;	
        P[2,0] = 5;
        P[2,1] = 65;
        Polygon_(rotation, P, 3);
        P[0,0] = 20;
        P[0,1] = 60;
        P[1,0] = 5;
        P[1,1] = 65;
        P[2,0] = 20;
        P[2,1] = 65;
        Polygon_(rotation, P, 3);
        SelectObject(GetStockObject(NULL_BRUSH));
        SetBkMode(0);
        // Each label box is 5 wide and 7 high, just left of its stub: y=5..12, 15..22, 25..32 and
        // 35..42.
        R.left = 73;
        R.right = 78;
        R.top = 5;
        R.bottom = 12;
        DrawText_(rotation, "a", 1, ref R, 293);
        R.left = 73;
        R.right = 78;
        R.top = 15;
        R.bottom = 22;
        DrawText_(rotation, "b", 1, ref R, 293);
        R.left = 73;
        R.right = 78;
        R.top = 25;
        R.bottom = 32;
        DrawText_(rotation, "c", 1, ref R, 293);
        R.left = 73;
        R.right = 78;
        R.top = 35;
        R.bottom = 42;
        DrawText_(rotation, "d", 1, ref R, 293);
        SelectObject(GetStockObject(BLACK_BRUSH));
        // Each block below fills one segment when D.nombre is in its list: top, upper right, lower
        // right, bottom, lower left, upper left, middle. For example, 1 matches only the two right
        // lists, 7 adds the top, and 8 matches all seven.
        if(D.nombre == 0 || D.nombre == 2 || D.nombre == 3 || D.nombre == 5 || D.nombre == 6 || D.nombre == 7 ||
           D.nombre == 8 || D.nombre == 9 || D.nombre == 10 || D.nombre == 12 || D.nombre == 14 || D.nombre == 15)
        {
            P[0,0] = 32; P[0,1] = 5;
            P[1,0] = 64; P[1,1] = 5;
            P[2,0] = 36; P[2,1] = 9;
            Polygon_(rotation, P, 3);
            P[0,0] = 36; P[0,1] = 9;
            P[1,0] = 64; P[1,1] = 5;
            P[2,0] = 60; P[2,1] = 9;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 0 || D.nombre == 1 || D.nombre == 2 || D.nombre == 3 || D.nombre == 4 || D.nombre == 7 ||
           D.nombre == 8 || D.nombre == 9 || D.nombre == 10 || D.nombre == 13)
        {
            P[0,0] = 64; P[0,1] = 7;
            P[1,0] = 64; P[1,1] = 35;
            P[2,0] = 60; P[2,1] = 11;
            Polygon_(rotation, P, 3);
            P[0,0] = 60; P[0,1] = 11;
            P[1,0] = 64; P[1,1] = 35;
            P[2,0] = 60; P[2,1] = 31;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 0 || D.nombre == 1 || D.nombre == 3 || D.nombre == 4 || D.nombre == 5 || D.nombre == 6 ||
           D.nombre == 7 || D.nombre == 8 || D.nombre == 9 || D.nombre == 10 || D.nombre == 11 || D.nombre == 13)
        {
            P[0,0] = 64; P[0,1] = 37;
            P[1,0] = 64; P[1,1] = 65;
            P[2,0] = 60; P[2,1] = 41;
            Polygon_(rotation, P, 3);
            P[0,0] = 60; P[0,1] = 41;
            P[1,0] = 64; P[1,1] = 65;
            P[2,0] = 60; P[2,1] = 61;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 0 || D.nombre == 2 || D.nombre == 3 || D.nombre == 5 || D.nombre == 6 || D.nombre == 8 ||
           D.nombre == 9 || D.nombre == 11 || D.nombre == 12 || D.nombre == 13 || D.nombre == 14)
        {
            P[0,0] = 60; P[0,1] = 63;
            P[1,0] = 64; P[1,1] = 67;
            P[2,0] = 36; P[2,1] = 63;
            Polygon_(rotation, P, 3);
            P[0,0] = 36; P[0,1] = 63;
            P[1,0] = 32; P[1,1] = 67;
            P[2,0] = 64; P[2,1] = 67;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 0 || D.nombre == 2 || D.nombre == 6 || D.nombre == 8 || D.nombre == 10 || D.nombre == 11 || 
           D.nombre == 12 || D.nombre == 13 || D.nombre == 14 || D.nombre == 15)
        {
            P[0,0] = 32; P[0,1] = 37;
            P[1,0] = 32; P[1,1] = 65;
            P[2,0] = 36; P[2,1] = 41;
            Polygon_(rotation, P, 3);
            P[0,0] = 36; P[0,1] = 41;
            P[1,0] = 32; P[1,1] = 65;
            P[2,0] = 36; P[2,1] = 61;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 0 || D.nombre == 4 || D.nombre == 5 || D.nombre == 6 || D.nombre == 8 || D.nombre == 9 || 
           D.nombre == 10 || D.nombre == 11 || D.nombre == 12 || D.nombre == 14 || D.nombre == 15)
        {
            P[0,0] = 32; P[0,1] = 7;
            P[1,0] = 32; P[1,1] = 35;
            P[2,0] = 36; P[2,1] = 11;
            Polygon_(rotation, P, 3);
            P[0,0] = 36; P[0,1] = 11;
            P[1,0] = 32; P[1,1] = 35;
            P[2,0] = 36; P[2,1] = 31;
            Polygon_(rotation, P, 3);
        }
        if(D.nombre == 2 || D.nombre == 3 || D.nombre == 4 || D.nombre == 5 || D.nombre == 6 || D.nombre == 8 || 
           D.nombre == 9 || D.nombre == 10 || D.nombre == 11 || D.nombre == 13 || D.nombre == 14 || D.nombre == 15)
        {
            // 01 is plain decimal 1 in C#. Four triangles form the middle bar x=36..60, y=33..39,
            // with points at x=33 and x=63.
            P[0,0] = 36; P[0,01] = 33;
            P[1,0] = 33; P[1,01] = 36;
            P[2,0] = 36; P[2,1] = 39;
            Polygon_(rotation, P, 3);
            P[0,0] = 36; P[0,01] = 33;
            P[1,0] = 36; P[1,01] = 39;
            P[2,0] = 60; P[2,1] = 33;
            Polygon_(rotation, P, 3);
            P[0,0] = 60; P[0,01] = 33;
            P[1,0] = 36; P[1,01] = 39;
            P[2,0] = 60; P[2,1] = 39;
            Polygon_(rotation, P, 3);
            P[0,0] = 60; P[0,01] = 33;
            P[1,0] = 60; P[1,01] = 39;
            P[2,0] = 63; P[2,1] = 36;
            Polygon_(rotation, P, 3);
        }
        // Leaves the null brush selected after the filled segments.
        SelectObject(GetStockObject(NULL_BRUSH));
    }

    public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
    {
        // Clears bit 1 only; the body and digit flagged by bit 0 are left to draw___.
        D.pleaseredraw___ &= 0xfd;
        // Each stub is drawn over the static one, with truepen when its input is nonzero and
        // falsepen otherwise; a NaN input also counts as nonzero.
        if(D.a != 0)
        {
            SelectObject(truepen);
            MoveToEx_(rotation, 80, 10);
            LineTo_(rotation, 90, 10);
        }
        else
        {
            SelectObject(falsepen);
            MoveToEx_(rotation, 80, 10);
            LineTo_(rotation, 90, 10);
        }
        if (D.b != 0)
        {
            SelectObject(truepen);
            MoveToEx_(rotation, 80, 20);
            LineTo_(rotation, 90, 20);
        }
        else
        {
            SelectObject(falsepen);
            MoveToEx_(rotation, 80, 20);
            LineTo_(rotation, 90, 20);
        }
        if (D.c != 0)
        {
            SelectObject(truepen);
            MoveToEx_(rotation, 80, 30);
            LineTo_(rotation, 90, 30);
        }
        else
        {
            SelectObject(falsepen);
            MoveToEx_(rotation, 80, 30);
            LineTo_(rotation, 90, 30);
        }
        if (D.d != 0)
        {
            SelectObject(truepen);
            MoveToEx_(rotation, 80, 40);
            LineTo_(rotation, 90, 40);
        }
        else
        {
            SelectObject(falsepen);
            MoveToEx_(rotation, 80, 40);
            LineTo_(rotation, 90, 40);
        }
    }

    public override void animate___()
    {
        // The counter starts at 0 and is reset to 0, so the digit moves only on every 40th call.
        if (++gcount___ < 40) return;
        var inc = 1;
        // This chain steps 0..7 up by one and 8 to 9.
        if (D.nombre == 0)
        {
            D.nombre = 1;
        }
        else if (D.nombre == 1)
        {
            D.nombre = 2;
        }
        else if (D.nombre == 2)
        {
            D.nombre = 3;
        }
        else if (D.nombre == 3)
        {
            D.nombre = 4;
        }
        else if (D.nombre == 4)
        {
            D.nombre = 5;
        }
        else if (D.nombre == 5)
        {
            D.nombre = 6;
        }
        else if (D.nombre == 6)
        {
            D.nombre = 7;
        }
        else if (D.nombre == 7)
        {
            D.nombre = 8;
        }
        else if(D.nombre == 8)
        {
            D.nombre = 9;
            // Marks this tick as already stepped, so the model checks below cannot move the fresh
            // 9 on to 10 or 0.
            inc = 0;
        }
        // Model 0 continues 9 to 15 and wraps 15 to 0, cycling through all 16 values. A value that
        // just became 1..8 above matches nothing here.
        if (D.model___ == 0 && inc != 0)
        {
            if (D.nombre == 9)
            {
                D.nombre = 10;
            }
            else if (D.nombre == 10)
            {
                D.nombre = 11;
            }
            else if (D.nombre == 11)
            {
                D.nombre = 12;
            }
            else if (D.nombre == 12)
            {
                D.nombre = 13;
            }
            else if (D.nombre == 13)
            {
                D.nombre = 14;
            }
            else if (D.nombre == 14)
            {
                D.nombre = 15;
            }
            else if (D.nombre == 15)
            {
                D.nombre = 0;
            }
        }
        else if (D.model___ == 1 && inc != 0)
        {
            // Model 1 sends any value from 9 to 15 back to 0, so it cycles 0..9, with 9 held for
            // one full period.
            if (D.nombre == 9 || D.nombre == 10 || D.nombre == 11 || D.nombre == 12 || D.nombre == 13 || D.nombre == 14 || D.nombre == 15)
            {
                D.nombre = 0;
            }
        }
        // Values no chain matches, such as negatives, stay as they are, but the counter is still
        // reset.
        gcount___ = 0;
    }

    /// <summary>
    /// Reports no linked connections: returns 0 and leaves list untouched.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
        int n = 0;
        return n;
    }
    
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // Writes four connection points of type 2 at x=90, y=10, 20, 30, 40, the stub ends. The
        // arrays need at least four slots, and nconnexion[0] receives 4.
        uint n = 0;
        connexiontype[n] = 2;
        connexionsx[n] = 90;
        connexionsy[n] = 10;
        n++;
        connexiontype[n] = 2;
        connexionsx[n] = 90;
        connexionsy[n] = 20;
        n++;
        connexiontype[n] = 2;
        connexionsx[n] = 90;
        connexionsy[n] = 30;
        n++;
        connexiontype[n] = 2;
        connexionsx[n] = 90;
        connexionsy[n] = 40;
        n++;
        nconnexion[0] = (int)n;
    }

    public override int getproperties___(int propertie, ref object value)
    {
        switch(propertie)
        {
        // Ids from 1342177279 up cover redraw flags, a fixed constant, model and digit; ids 0..9
        // are the visible properties.
        case 1342177279:
            value = D.pleaseredraw___;
            return 1;
        case 1432778632:
            value = 0x80000011u;
            return 1;
        case 1342177280:
            value = D.model___;
            return 1;
        case 1342177281:
            value = D.nombre;
            return 1;
        case 0:
            value = D.largeur___;
            return 1;
        case 1:
            // Models 0 and 1 both give hauteur___. For any other model, value is left as passed
            // in, but 1 is still returned.
            switch(D.model___)
            {
            case 0:
                value = D.hauteur___;
                break;
            case 1:
                value = D.hauteur___;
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
            // Returns the array itself, so caller edits change D directly.
            value = D.ref___;
            return 1;
        case 8:
            value = D.desi___;
            return 1;
        case 9:
            value = D.fourni___;
            return 1;
        }
        // Unknown ids leave value unchanged and return 0.
        return 0;
    }
    
    public override int setproperties___(int propertie, object value)
    {
        switch(propertie)
        {
        case 1342177279:
            // Unboxing casts: value must be a boxed int here, or a char[] for ids 7 to 9, or the
            // cast throws InvalidCastException.
            D.pleaseredraw___ = (int)value;
            return 1;
        // Width and height are refused with 0; id 3 is accepted but stored nowhere.
        case 0:
            return 0;
        case 1:
            return 0;
        case 2:
            D.selectionne___ = (int)value;
            return 1;
        case 3:
            return 1;
        case 4:
            // A negative int wraps to a large uint here.
            D.rotation___ = (uint)(int)value;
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
        }
        return 0;
    }

    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        // Zone 0 is the 25 by 25 square at the origin. Each rect is passed to rotaterect_ with the
        // drawing rotation. rect needs eight slots and id needs two.
        rect[0] = 0;
        rect[1] = 0;
        rect[2] = 25;
        rect[3] = 25;
        rotaterect_(rotation, ref rect[0], ref rect[1], ref rect[2], ref rect[3]);
        id[0] = 0;
        // Zone 1 is the band x=0..25, y=50..75; ids 0 and 1 match the zone values mouseevent___
        // tests.
        rect[4] = 0;
        rect[5] = 50;
        rect[6] = 25;
        rect[7] = 75;
        rotaterect_(rotation, ref rect[4], ref rect[5], ref rect[6], ref rect[7]);
        id[1] = 1;
        nactionzones[0] = 2;
    }
    
    public override void init___()
    {
        // Requests a body repaint and clears the four inputs; tension starts at 1.
        D.pleaseredraw___ |= 0x1;
        D.a = 0;
        D.b = 0;
        D.c = 0;
        D.d = 0;
        D.tension = 1;
    }

    public override void mouseevent___(int _event, int zone)
    {
        // Only event 1 acts; every other event returns before anything changes.
        switch(_event)
        {
        case 1:
            break;
        default:
            return;
        }
        // Zone 0 steps up and zone 1 steps down. Any other zone leaves the digit but still runs
        // the wrap, notification and redraw below.
        if(zone == 0)
        {
            D.nombre++;
        }
        else if(zone == 1)
        {
            D.nombre--;
        }
        // Only the exact values -1 and one past the top wrap. Model 0 maps -1 to 15 and 16 to 0;
        // model 1 maps -1 to 9 and 10 to 0.
        if(D.model___ == 0)
        {
            if(D.nombre == -1)
            {
                D.nombre = 15;
            }
            if(D.nombre == 16)
            {
                D.nombre = 0;
            }
        }
        else if(D.model___ == 1)
        {
            if(D.nombre == -1)
            {
                D.nombre = 9;
            }
            if(D.nombre == 10)
            {
                D.nombre = 0;
            }
        }
        // Passes the new digit through gasi, so dllinit___ must have run first; bits 0 to 2 are
        // then flagged for repaint.
        yfastevent___(gasi, 0, D.nombre);
        D.pleaseredraw___ |= 0x01 | 0x02 | 0x04;
    }
    
    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        // Fixed size of 95 by 75; the drawing reaches x=90 with the stubs.
        D.hauteur___ = 75;
        D.largeur___ = 95;
        // Size of the marshaled datas layout, returned so the host knows the block length; D is
        // copied into the block right away.
        datasize = (uint)Marshal.SizeOf(D);
        var Pacodata = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, Pacodata, false);
        // Set after the copy, so color and the text buffers reach the unmanaged block only on the
        // next validatedata___(true).
        D.color___ = lorvenor.asi.RGB(255, 255, 0);
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        // Kept for validatedata___; the same pointer is returned to the host.
        acodata = Pacodata;
        return Pacodata;
    }

    public override void validatedata___(bool read)
    {
        // true pushes D into the unmanaged block. false refreshes the existing D object in place
        // from it.
        if(read)
        {
            Marshal.StructureToPtr(D, acodata, false);
            return;
        }
        Marshal.PtrToStructure(acodata, D);
    }

    public override object getconf___(out uint model, out int nmodel)
    {
        // Reports the current model and NMODELS; the returned properties object has no members.
        model = D.model___;
        nmodel = NMODELS;
        return new properties();
    }

    public override int setconf___(uint model, object P)
    {
        var flags = 0;
        // uint.MaxValue or the current model means no change and returns 0. Otherwise all four
        // redraw bits are set, the model is stored, and 0x02 is returned; nombre is not touched.
        if(model == uint.MaxValue || D.model___ == model)
        {
            return flags;
        }
        D.pleaseredraw___ |= 0x01 | 0x02 | 0x04 | 0x08;
        D.model___ = model;
        return flags | 0x02;
    }

    private class properties
    {
    }
}
