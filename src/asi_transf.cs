/*
 * Defines a drawable pneumatic-hydraulic transformer component for the lorvenor.asi host. Its
 * state lives in a sequentially laid-out datas object that dllinit___ copies into a new unmanaged
 * block, and validatedata___ later copies between the two in either direction. The host reads and
 * writes single fields through numbered property codes and switches models through setconf___.
 * setconf___ and init___ set redraw bits in pleaseredraw___, and draw___ and visudraw___ each
 * clear their own bit. All drawing uses an 80-by-40 local frame whose two ports sit at the ends of
 * its middle line.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;

// Pneumatic-hydraulic transformer: air chamber on the left (pneumatic port), oil chamber on the right
// (hydraulic port). Models 2 and 5 carry the maximum air pressure, 3 the oil flow and maximum pressure,
// 4 and 6 the oil flow (the fields src/asiproperties.cs edits for each model).
public class asi_transf : lorvenor.asi.asiobj
{
    /// <summary>
    /// Address of the unmanaged copy of D. It is set by dllinit___ and stays 0 until then, so
    /// validatedata___ needs dllinit___ to have run first.
    /// </summary>
    nint acodata = 0;
    public datas D = new datas();
    /// <summary>
    /// Reported to the host by getconf___ as the number of models.
    /// </summary>
    private static int NMODELS = 7;

    /// <summary>
    /// Field order and the ByValArray sizes fix each field's place in the unmanaged block, so
    /// reordering or resizing a field changes both the layout and the datasize that dllinit___
    /// reports.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        public uint selectionne___;
        public uint model___;
        public double flow___;
        public double pressure___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public uint instance___;
        public uint num___;
        public int pleaseredraw___;
    };

    class properties
    {
    }
    public override object getD()
    {
        return D;
    }

    public override Object getconf___(out uint model, out int nmodel)
    {
        // The returned properties object is empty; the current model and the model count come back
        // only through the out parameters.
        properties prop = new properties();
        model = D.model___;
        nmodel = NMODELS;
        return prop;
    }
    public override int setconf___(uint model, Object P)
    {
        int result = 0;
        // 0xFFFFFFFF means leave the model as it is, and picking the current model returns 0. For
        // example, going from model 2 to model 5 sets bits 0 to 3 of pleaseredraw___ and returns
        // 2.
        if (model != 0xFFFFFFFF && D.model___ != model)
        {
            D.pleaseredraw___ |= 15;
            D.model___ = model;
            result |= 2;
        }
        return result;
    }

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // Clears only bit 0, so the bit that visudraw___ clears stays pending.
        D.pleaseredraw___ &= 0xFE;
        asi.resetminmax();
        SelectObject(staticpen);
        SelectObject(GetStockObject(NULL_BRUSH));
        // The body spans x 10 to 70, and the stubs from 0 to 10 and from 70 to 80 at y 20 end at
        // the points getconnexion___ reports.
        Rectangle_(rotation, 10, 0, 70, 40);
        MoveToEx_(rotation, 0, 20);
        LineTo_(rotation, 10, 20);
        MoveToEx_(rotation, 70, 20);
        LineTo_(rotation, 80, 20);
        // piston between the two chambers, oil side filled
        SelectObject(mobilpen);
        MoveToEx_(rotation, 40, 0);
        LineTo_(rotation, 40, 40);
        SelectObject(GetStockObject(BLACK_BRUSH));
        // This filled block to the right of the piston line at x 40 marks the oil chamber.
        Rectangle_(rotation, 44, 4, 66, 36);
        SelectObject(GetStockObject(NULL_BRUSH));
    }
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        // Clears only bit 1, the counterpart of the bit that draw___ clears.
        D.pleaseredraw___ &= 0xFD;
        SelectObject(truepen);
        MoveToEx_(rotation, 0, 20);
        LineTo_(rotation, 10, 20);
        MoveToEx_(rotation, 70, 20);
        LineTo_(rotation, 80, 20);
    }
    public override void animate___()
    {
    }
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // Element 0 of nconnexion holds the port count. Type 1 is at (0,20) and type 3 is at
        // (80,20).
        nconnexion[0] = 2;
        connexiontype[0] = 1;
        connexionsx[0] = 0;
        connexionsy[0] = 20;
        connexiontype[1] = 3;
        connexionsx[1] = 80;
        connexionsy[1] = 20;
    }
    public override int getproperties___(int propertie, ref object value)
    {
        // Code 3 always yields 0. An unknown code returns 0 and leaves value untouched.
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
            case 0x50000000:
                value = D.model___;
                return 1;
        }
        return 0;
    }
    public override int setproperties___(int propertie, object value)
    {
        // Width, height and model cannot be set here. Each cast needs the exact boxed type, so
        // code 2 must arrive as a boxed int even though the field is a uint.
        switch (propertie)
        {
            case 0x4FFFFFFF:
                D.pleaseredraw___ = (int)value;
                return 1;
            case 2:
                D.selectionne___ = (uint)(int)value;
                return 1;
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
        return 0;
    }
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        // This component has no clickable zones.
        nactionzones[0] = 0;
    }
    public override void init___()
    {
        D.pleaseredraw___ |= (1 << 0);
    }
    public override void mouseevent___(int _event, int zone)
    {
    }
    public override void setexternals___(uint num)
    {
        D.num___ = num;
    }

    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        gasi = asi;
        D.largeur___ = 80;
        D.hauteur___ = 40;
        D.flow___ = 20;
        D.pressure___ = 6000;
        // The size covers the three 512-element arrays. The defaults are set before the first
        // copy, and the text buffers are created on the managed side afterwards.
        datasize = (uint)Marshal.SizeOf(D);
        nint d = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, d, false);
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = d;
        return d;
    }
    public override void validatedata___(bool read)
    {
        // When read is true, the managed D is pushed into the block. Otherwise the block's
        // contents are loaded into the existing D instance.
        if (read)
        {
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }
}
