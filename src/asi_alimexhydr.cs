/*
 * Describes a 20-by-30 drawing element with one connection point that a host drives through the
 * asi.asiobj overrides. dllinit___ sets default sizes in the managed record D, allocates an
 * unmanaged block of D's marshaled size, copies D into it and returns the pointer. validatedata___
 * later copies D into or out of that block. The host reads and writes D's fields by numeric id
 * through getproperties___ and setproperties___. init___ sets bit 0 of pleaseredraw___ and draw___
 * clears it, while visudraw___ clears bit 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using lorvenor;

class asi_alimexhydr : asi.asiobj
{
    /// <summary>
    /// Address of the unmanaged copy of D, zero until dllinit___ runs; validatedata___ uses it
    /// without a check, so dllinit___ must come first.
    /// </summary>
    nint acodata = 0;
    datas D = new datas();
    /////////////////////////////////////////
    /// Datas for AlimExHydr
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    class datas
    {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        public uint selectionne___;
        /// <summary>
        /// SizeConst fixes how many elements marshaling writes for each text buffer, which keeps
        /// the block the size dllinit___ measured.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public uint instance___;
        public uint num___;
        /// <summary>
        /// Redraw flags, also readable and writable as a whole through id 1342177279.
        /// </summary>
        public int pleaseredraw___;
    };

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // ANDing with 0xFE clears bit 0 and also every bit above 7, so only bits 1 to 7 survive.
        D.pleaseredraw___ &= 0xFE;
        asi.resetminmax();
        SelectObject(staticpen);
        // Coordinates lie in the element's own 20-by-30 box, and the helpers apply rotation; this
        // stroke draws an open-topped U from y=20 down to the bottom edge.
        MoveToEx_(rotation, 0, 20);
        LineTo_(rotation, 0, 30);
        LineTo_(rotation, 20, 30);
        LineTo_(rotation, 20, 20);

        // Vertical stem from the top edge at (10,0), where getconnexion___ places the connection,
        // down to the bottom.
        MoveToEx_(rotation, 10, 0);
        LineTo_(rotation, 10, 30);
    }
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        // Clears bit 1 and every bit above 7, then redraws only the stem with falsepen over the
        // static drawing.
        D.pleaseredraw___ &= 0xFD;
        SelectObject(falsepen);
        MoveToEx_(rotation, 10, 30);
        LineTo_(rotation, 10, 0);
    }
    public override void animate___()
    {
    }
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // Writes only index 0 of each array: one connection of type 3 at the top end of the stem.
        nconnexion[0] = 1;
        connexiontype[0] = 3;
        connexionsx[0] = 10;
        connexionsy[0] = 0;
    }
    public override int getproperties___(int propertie, ref object value)
    {
        // A known id returns 1 and sets value; an unknown id returns 0 and leaves value as it was.
        switch (propertie)
        {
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
                // Hands out the array reference itself, so a caller that edits the array changes D
                // directly.
                value = D.ref___;
                return 1;
            case 8:
                value = D.desi___;
                return 1;
            case 9:
                value = D.fourni___;
                return 1;
            case 1342177279:
                value = D.pleaseredraw___;
                return 1;

            case 1719109785:
                value = 0x80000001;
                return 1;
            
            case 768:
                value = 101;
                return 1;
            case 1024:
                value = 0f;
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
            // The value must be a boxed int; a boxed uint fails this unboxing cast with
            // InvalidCastException.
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
        // Reports zero action zones and leaves rect and id untouched.
        int i = 0;
        nactionzones[0] = i;
        
    }
    public override void init___()
    {
        D.pleaseredraw___ |= (1 << 0);
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        // Defaults are set before the first copy, so the unmanaged block starts with width 20 and
        // height 30.
        D.largeur___ = 20;
        D.hauteur___ = 30;
        // Marshal.SizeOf measures D's marshaled layout, including the three fixed buffers, and the
        // result goes back to the host through datasize.
        datasize = (uint)Marshal.SizeOf(D);
        nint d = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, d, false);
        // The text arrays are created after the first copy, with the 512 elements their SizeConst
        // expects for later copies.
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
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
            // A read value of true pushes the managed D into the unmanaged block, and false
            // overwrites D's fields from the block.
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

}
