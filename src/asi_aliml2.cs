/*
 * Describes a 40-by-50 element drawn as a circle labeled L2 with a stem down to a single
 * connection point, and it can flag a short circuit with a cross. dllinit___ sets the size,
 * allocates an unmanaged block sized to D's marshaled layout, copies D into it and returns the
 * pointer. validatedata___ then copies D to or from that block. A nonzero write to id 259 loads
 * the shortcircuit___ counter with 2, and each visudraw___ call draws the cross and counts down,
 * so the cross lasts two overlay redraws.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using lorvenor;

class asi_aliml2 : asi.asiobj
{
    /// <summary>
    /// Address of the unmanaged copy of D, zero until dllinit___ runs; validatedata___ uses it
    /// directly, so that call must come first.
    /// </summary>
    nint acodata = 0;
    datas D = new datas();
    ////////////////////////
    //// Alim L2
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    class datas
    {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        public uint selectionne___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        /// <summary>
        /// SizeConst fixes each of the four buffers at 512 elements, which keeps the block the size
        /// measured in dllinit___.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] scsymbol___;
        public double delta___;
        public uint instance___;
        public uint num___;
        /// <summary>
        /// Remaining overlay redraws that will show the cross: 2 after a nonzero write to id 259,
        /// and 0 after a zero write or init___.
        /// </summary>
        public int shortcircuit___;
        public double intensity___;
        /// <summary>
        /// Bit 0 is set by init___ and dllinit___ and cleared by draw___, bit 1 is cleared by
        /// visudraw___, and id 1342177279 reads or writes the whole value.
        /// </summary>
        public int pleaseredraw___;
    };
    const int NMODELS = 2;

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // ANDing with 0xFE clears bit 0 and also every bit above 7.
        D.pleaseredraw___ &= 0xFE;
        asi.Rect r = new asi.Rect();
        asi.resetminmax();
        SetBkMode(0);
        SelectObject(staticpen);
        SelectObject(GetStockObject(NULL_BRUSH));
        // Circle within the 40-by-40 upper square, then a stem from y=35 down to the connection at
        // (20,50).
        Ellipse_(rotation, 5, 5, 35, 35);
        MoveToEx_(rotation, 20, 35);
        LineTo_(rotation, 20, 50);
        // Label rectangle is the same 40-by-40 square as the circle.
        r.left = 0;
        r.right = 40;
        r.top = 0;
        r.bottom = 40;
        gasi.SetTextColor(staticpen.value);
        // Count 2 is the length of "L2".
        DrawText_(rotation, "L2", 2, ref r, 293u);

    }
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        D.pleaseredraw___ &= 0xFD;
        // Example: a write of 5 to id 259 stores 2. The next call draws the cross and leaves 1,
        // the one after draws it and leaves 0, and later calls draw only the stem.
        if (D.shortcircuit___ > 0)
        {
            D.shortcircuit___--;
            SelectObject(unknowpen);
            // Two diagonals across the full 40-by-40 square form the cross.
            MoveToEx_(rotation, 0, 0);
            LineTo_(rotation, 40, 40);
            MoveToEx_(rotation, 40, 0);
            LineTo_(rotation, 0, 40);
        }
        // Stem is always redrawn with truepen after any cross.
        SelectObject(truepen);
        MoveToEx_(rotation, 20, 35);
        LineTo_(rotation, 20, 50);
    }
    public override void animate___()
    {
    }
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // One connection of type 2 at (20,50), the bottom of the stem; only index 0 of each array
        // is written.
        nconnexion[0] = 1;
        connexiontype[0] = 2;
        connexionsx[0] = 20;
        connexionsy[0] = 50;
    }
    public override int getproperties___(int propertie, ref object value)
    {
        // A known id returns 1 with value set; an unknown id returns 0 and leaves value alone.
        switch (propertie)
        {
            case 1342177279:
                value = D.pleaseredraw___;
                return 1;
            case 1432778632:
                value = 0x80000005;
                return 1;
            case 0:
                value = D.largeur___;
                return 1;
            case 1:
                value = D.hauteur___;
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
                // Hands out the array reference itself, so edits by the caller reach D.
                value = D.ref___;
                return 1;
            case 8:
                value = D.desi___;
                return 1;
            case 9:
                value = D.fourni___;
                return 1;
            case 259:
                // Reports the live countdown, so successive reads between overlay redraws can give
                // 2, 1 and then 0.
                value = D.shortcircuit___;
                return 1;
            case 768:
                value = 2;
                return 1;

            case 1024:
                value = 24.0f;
                return 1;

        }
        return 0;
    }
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            // Width, height and id 3 reject writes by returning 0.
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                // Requires a boxed int; a boxed uint throws InvalidCastException when unboxed.
                D.selectionne___ = (uint)(int)value;
                return 1;
            case 3:
                return 0;
            case 4:
                D.rotation___ = (int)value;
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
            case 259:
                // Any nonzero boxed int arms the cross for two redraws, and zero clears it; other
                // boxed types throw.
                if ((int)value != 0)
                {
                    D.shortcircuit___ = 2;
                }
                else
                {
                    D.shortcircuit___ = 0;
                }
                return 1;
        }
        if (propertie == 1342177279)
        {
            D.pleaseredraw___ = (int)value;
            return 1;
        }
        return 0;
}
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        // Reports zero action zones and leaves rect and id as they were.
        int i = 0;
        nactionzones[0] = i;
    }
    public override void init___()
    {
        D.pleaseredraw___ |= (1 << 0);
        // Clears a pending cross and resets delta___ at the start of a run.
        D.shortcircuit___ = 0;
        D.delta___ = 0;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        D.pleaseredraw___ |= (1 << 0);
        gasi = asi;
        // Size and counter are set before the first copy, so the unmanaged block starts with them.
        D.largeur___ = 40;
        D.hauteur___ = 50;
        D.shortcircuit___ = 0;
        // Marshal.SizeOf measures the layout with its four fixed buffers and hands the result to
        // the host through datasize.
        datasize = (uint)Marshal.SizeOf(D);
        nint d = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, d, false);
        // Buffers receive the 512 elements their SizeConst declares, after the first copy has been
        // made.
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        D.scsymbol___ = new char[512];
        acodata = d;
        return d;

    }
    private double bartopsi(double v)
    {
        return v / 0.0689476;
    }
    private double psitobar(double v)
    {
        return v * 0.0689476;
    }
    public override void validatedata___(bool read)
    {
        if (read)
        {
            // A read value of true pushes D into the unmanaged block, and false refreshes D's
            // fields from it.
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

}
