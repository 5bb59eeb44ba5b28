/*
 * Describes a 20-by-30 source element drawn as a stem above a filled triangle, holding a set
 * pressure, a current pressure and a flow. dllinit___ sets defaults (flow 20, pressure 6000),
 * allocates an unmanaged block sized to D's marshaled layout, copies D there and returns the
 * pointer. validatedata___ moves D to or from that block. init___ resets the current pressure to
 * the set pressure and restores a zero flow to 20. The host reaches the fields by numeric id
 * through getproperties___ and setproperties___, and setproperties___ keeps the current pressure
 * at or below the set pressure.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using lorvenor;

class asi_alimhydr : asi.asiobj
{
    /// <summary>
    /// Address of the unmanaged copy of D, zero until dllinit___ runs; validatedata___ relies on
    /// it, so dllinit___ must come first.
    /// </summary>
    nint acodata = 0;
    /// <summary>
    /// Public so getD can return the live record itself rather than a copy.
    /// </summary>
    public datas D = new datas();
    /////////////////////////////////////////
    /// Datas for Alim
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        public uint selectionne___;
        /// <summary>
        /// Set pressure: 6000 after dllinit___, and the upper bound that setproperties___ applies
        /// to currentpression___.
        /// </summary>
        public double pression___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public double alimvalue;
        /// <summary>
        /// Written by both ids 512 and 513.
        /// </summary>
        public int unit___;
        public uint instance___;
        public uint num___;
        public double flow___;
        public double currentpression___;
        /// <summary>
        /// Bit 0 is set by init___ and cleared by draw___, bit 1 is cleared by visudraw___, and id
        /// 1342177279 reads or writes the whole value.
        /// </summary>
        public int pleaseredraw___;
    };

    class properties
    {
    }
    public override object getD()
    {
        return D;
    }

    // return the current property model
    public override Object getconf___(out uint model, out int nmodel)
    {
        // Returns an empty settings object with model uint.MaxValue and nmodel -1; setconf___
        // accepts nothing and returns 0.
        properties prop = new properties();
        model = uint.MaxValue;
        nmodel = -1;
        return prop;
    }
    public override int setconf___(uint model, Object P)
    {
        return 0;
    }

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // ANDing with 0xFE clears bit 0 and every bit above 7.
        D.pleaseredraw___ &= 0xFE;
        decimal[,] polypoints=new decimal[3,2];
        asi.resetminmax();
        SelectObject(staticpen);
        // Stem from the triangle's apex at (10,10) up to the connection point at (10,0).
        MoveToEx_(rotation, 10, 10);
        LineTo_(rotation, 10, 0);
        SelectObject(GetStockObject(BLACK_BRUSH));
        // Triangle vertices (10,10), (0,30) and (20,30) fill the lower part of the 20-by-30 box
        // with the black stock brush.
        polypoints[0,0] = 10;polypoints[0,1] = 10;
        polypoints[1,0] = 0;polypoints[1,1] = 30;
        polypoints[2,0] = 20;polypoints[2,1] = 30;
        Polygon_(rotation, polypoints, 3);
    }
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        D.pleaseredraw___ &= 0xFD;
        // Clears bit 1 and the high bits, then redraws only the stem with truepen as the live
        // overlay.
        SelectObject(truepen);
        MoveToEx_(rotation, 10, 10);
        LineTo_(rotation, 10, 0);
    }
    public override void animate___()
    {
    }
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // One connection of type 3 at (10,0), the top of the stem; only index 0 of each array is
        // written.
        nconnexion[0] = 1;
        connexiontype[0] = 3;
        connexionsx[0] = 10;
        connexionsy[0] = 0;
    }
    public override int getproperties___(int propertie, ref object value)
    {
        // A known id returns 1 with value set; an unknown id returns 0 and leaves value unchanged.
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
                // Returns the array reference, so edits by the caller land directly in D.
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
                value = 0x80000000;
                return 1;

            case 259:
                // Doubles are narrowed to float on the way out, so ids 259 and 1280 both report
                // the flow with float precision.
                value = (float)D.flow___;
                return 1;
            case 260:
                value = (float)D.currentpression___;
                return 1;
            case 768:
                value = 100;
                return 1;
            case 1024:
                value = (float)D.pression___;
                return 1;
            case 1280:
                value = (float)D.flow___;
                return 1;
        }
        return 0;
    }
    public override int setproperties___(int propertie, object value)
    {
        // Checked before the switch because this id has no case there.
        if (propertie == 1342177279)
        {
            D.pleaseredraw___ = (int)value;
            return 1;
        }
        switch (propertie)
        {
        // Width, height and id 3 reject writes by returning 0.
        case 0:
            return 0;
        case 1:
            return 0;
        case 2:
            // Needs a boxed int; a boxed uint throws InvalidCastException when unboxed.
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

        case 513:
            D.unit___ = (int)value;
            return 1;
        case 512:
            D.unit___ = (int)value;
            return 1;
        case 260:
            // Needs a boxed float, and a boxed double throws here. The result is clamped to the
            // set pressure: with pression___ at 6000, writing 7000f stores 6000 while writing
            // 4500f stores 4500.
            D.currentpression___ = (float)value;
            if (D.currentpression___ > D.pression___)
                D.currentpression___ = D.pression___;
            return 1;
        }
        return 0;
}
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        // Reports zero action zones; rect and id stay untouched.
        int i = 0;
        nactionzones[0] = i;
    }
    public override void init___()
    {
        D.pleaseredraw___ |= (1 << 0);
        // Starts each run at the full set pressure; a flow left at 0 (for example after reading
        // back an all-default block) is put back to 20.
        D.currentpression___ = D.pression___;

        if (D.flow___ == 0)
            D.flow___ = 20;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        // Defaults are written before the first copy, so the unmanaged block starts with flow 20,
        // pressure 6000 and a 20-by-30 size.
        D.flow___ = 20;
        D.largeur___ = 20;
        D.hauteur___ = 30;
        D.pression___ = 6000;
        // Marshal.SizeOf measures the marshaled layout including the three fixed buffers and
        // returns it to the host through datasize.
        datasize = (uint)Marshal.SizeOf(D);
        nint d = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, d, false);
        // Buffers get the 512 elements their SizeConst declares, and they are created only after
        // the first copy.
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
