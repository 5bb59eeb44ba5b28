/*
 * Draws a circular symbol labelled 24V with one lead from (20,35) to (20,50), and reports the end
 * of that lead as its only connection. visudraw___ repaints the lead in truepen. While
 * shortcircuit___ is above 0, it also draws a cross, lowering the count by one per call. Writing
 * code 0x103 arms the count, and several getproperties___ codes return constants rather than
 * fields of D. dllinit___ allocates an unmanaged mirror of D, which validatedata___ keeps in step.
 */
using System.Runtime.InteropServices;
using System;
using static lorvenor.asi;

internal class asi_alim24v : lorvenor.asi.asiobj
{
  /// <summary>
  /// State shared by every method and mirrored to acodata.
  /// </summary>
  datas D = new datas();
  IntPtr acodata = IntPtr.Zero;
  const int NMODELS = 2;

  /// <summary>
  /// Sequential layout with 8-byte packing fixes the unmanaged field order, so Marshal.SizeOf in
  /// dllinit___ changes if fields change.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 8)]
  private class datas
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
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public char[] scsymbol___;
    public double delta___;
    public uint instance___;
    public uint num___;
    /// <summary>
    /// Countdown of visudraw___ calls that still draw the cross; 0 means none.
    /// </summary>
    public int shortcircuit___;
    public double intensity___;
    /// <summary>
    /// Bit 0 is cleared by draw___ and set by init___ and dllinit___; bit 1 is cleared by
    /// visudraw___.
    /// </summary>
    public int pleaseredraw___;
  }


  public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
  {
    // Clears bit 0 only, e.g. 3 becomes 2.
    D.pleaseredraw___ = D.pleaseredraw___ & 254;

    lorvenor.asi.Rect r1 = new lorvenor.asi.Rect();

    resetminmax();

    SetBkMode(0);
    SelectObject(staticpen);

    // The null stock brush keeps the ellipse unfilled.
    SelectObject(GetStockObject(NULL_BRUSH));
    Ellipse_(rotation, ((decimal)5), ((decimal)5), ((decimal)35), ((decimal)35));
    MoveToEx_(rotation, ((decimal)20), ((decimal)35), null);
    LineTo_(rotation, ((decimal)20), ((decimal)50));
    r1.left = (int)(0);
    r1.right = (int)(40);
    r1.top = (int)(0);
    r1.bottom = (int)(40);
    {
      // The label colour comes from the static pen's value.
      gasi.SetTextColor(staticpen.value);
    }
    // The label box (0,0)-(40,40) encloses the circle at (5,5)-(35,35).
    DrawText_(rotation, "24V", 3, ref r1, 0x125u);
  }


  public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
  {
    D.pleaseredraw___ = D.pleaseredraw___ & 253;
    // Armed with 2, the cross appears on two calls (2 to 1, then 1 to 0) and is gone on the third.
    if((D.shortcircuit___>0))
    {
      D.shortcircuit___ = (int)((D.shortcircuit___-1));
      SelectObject(unknowpen);
      MoveToEx_(rotation, ((decimal)0), ((decimal)0), null);
      LineTo_(rotation, ((decimal)40), ((decimal)40));
      MoveToEx_(rotation, ((decimal)40), ((decimal)0), null);
      LineTo_(rotation, ((decimal)0), ((decimal)40));
    }
    // The lead is drawn on every call in truepen, whatever the count.
    SelectObject(truepen);
    MoveToEx_(rotation, ((decimal)20), ((decimal)35), null);
    LineTo_(rotation, ((decimal)20), ((decimal)50));
  }

  public override void animate___()
  {
  }

  public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref Decimal[] connexionsx, ref Decimal[] connexionsy)
  {
    nconnexion[0] = (int)(1);
    connexiontype[0] = (int)(2);
    connexionsx[0] = (Decimal)(((decimal)20));
    connexionsy[0] = (Decimal)(((decimal)50));
  }

  public override int getproperties___(int propertie, ref object value)
  {
    int ok;
    ok = (int)(0);

    switch(propertie)
    {
      case unchecked((int)0x4fffffff):
        value = D.pleaseredraw___;
        ok = (int)(1);
        break;
      case unchecked((int)0x55667788):
    {
      // Fixed answer for this part, not taken from D.
      value = (uint)(0x80000001);
      ok = (int)(1);
      break;
    }
      case 0:
        value = D.largeur___;
        ok = (int)(1);
        break;
      case 1:
        value = D.hauteur___;
        ok = (int)(1);
        break;
      case 2:
        value = D.selectionne___;
        ok = (int)(1);
        break;
      case 3:
        value = (int)(0);
        ok = (int)(1);
        break;
      case 4:
        value = D.rotation___;
        ok = (int)(1);
        break;
      case 5:
        value = D.posx___;
        ok = (int)(1);
        break;
      case 6:
        value = D.posy___;
        ok = (int)(1);
        break;
      case 7:
        value = D.ref___;
        ok = (int)(1);
        break;
      case 8:
        value = D.desi___;
        ok = (int)(1);
        break;
      case 9:
        value = D.fourni___;
        ok = (int)(1);
        break;
      case (int)0x103:
        value = D.shortcircuit___;
        ok = (int)(1);
        break;
      // Constants: code 0x300 gives 2, and code 0x400 gives 24.0 as a float.
      case (int)0x300:
        value = (int)(2);
        ok = (int)(1);
        break;
      case (int)0x400:
        value = (float)(24);
        ok = (int)(1);
        break;
    }

    return (ok);
  }

  /// <summary>
  /// Returns 1 only when a value was stored; codes 0, 1 and 3 and unknown codes return 0.
  /// </summary>
  public override int setproperties___(int propertie, System.Object value)
  {
    int ok;
    ok = (int)(0);

    switch(propertie)
    {
      case 0:
    {
      break;
    }
      case 1:
    {
      break;
    }
      case 2:
    {
      // value must box an int, reinterpreted as uint, e.g. -1 becomes 4294967295.
      D.selectionne___ = (uint)(int)(value);
      ok = (int)(1);
      break;
    }
      case 3:
    {
      break;
    }
      case 4:
    {
      D.rotation___ = (int)(value);
      ok = (int)(1);
      break;
    }
      case 5:
    {
      D.posx___ = (int)(value);
      ok = (int)(1);
      break;
    }
      case 6:
    {
      D.posy___ = (int)(value);
      ok = (int)(1);
      break;
    }
      case 7:
    {
      D.ref___ = (char[])(value);
      ok = (int)(1);
      break;
    }
      case 8:
    {
      D.desi___ = (char[])(value);
      ok = (int)(1);
      break;
    }
      case 9:
    {
      D.fourni___ = (char[])(value);
      ok = (int)(1);
      break;
    }
      case (int)0x103:
    {
      // Any nonzero value sets the count to 2, and 0 clears it.
      D.shortcircuit___ = (((int)(value)==0)) ? 0 : 2;
      ok = (int)(1);
      break;
    }
      case unchecked((int)0x4fffffff):
    {
      D.pleaseredraw___ = (int)(value);
      ok = (int)(1);
      break;
    }
    }

    return (ok);
  }

  public override void getactionzones___(int rotation, ref Decimal[] nactionzones, ref int[] rect, ref int[] id)
  {
    int top;
    {
      top = (int)(((decimal)0));
    }
    // Reports zero action zones; rect and id are not written.
    nactionzones[0] = (decimal)(top);
  }

  public override void init___()
  {
    D.pleaseredraw___ = (int)((D.pleaseredraw___|1));
    // Also clears any cross still pending, besides setting redraw bit 0.
    D.shortcircuit___ = (int)(0);
    D.delta___ = (double)(0.0);
  }

  public override void mouseevent___(int _event, int zone)
  {
  }

  /// <summary>
  /// Divides by 0.0689476; psitobar multiplies by it, so bartopsi(psitobar(v)) returns v up to
  /// rounding.
  /// </summary>
  double bartopsi(double v)
  {
    return (v/0.0689476);
  }

  double psitobar(double v)
  {
    return (v*0.0689476);
  }

  /// <summary>
  /// Fixes the size at 40 by 50 and clears shortcircuit___ before the unmanaged block is sized,
  /// allocated and filled from D. The arrays are created afterwards, and the pointer is stored in
  /// acodata and returned.
  /// </summary>
  public override IntPtr dllinit___(lorvenor.asi asi, ref uint datasize)
  {
    IntPtr result;
    IntPtr acodata;
    D.pleaseredraw___ = (int)((D.pleaseredraw___|1));
    gasi = asi;
    D.largeur___ = (uint)(40u);
    D.hauteur___ = (uint)(50u);
    D.shortcircuit___ = (int)(0);
    datasize = (uint)Marshal.SizeOf(D);
    acodata = Marshal.AllocHGlobal((int)(datasize));
    Marshal.StructureToPtr(D, acodata, (bool)(false));
    D.desi___ = new char[512];
    D.ref___ = new char[512];
    D.fourni___ = new char[512];
    D.scsymbol___ = new char[512];
    this.acodata = acodata;
    result = acodata;
    return result;
  }

  /// <summary>
  /// true writes D into the block, and false reads the block back into D.
  /// </summary>
  public override void validatedata___(bool read)
  {
    if(read)
    {
      Marshal.StructureToPtr(D, acodata, (bool)(false));
    }
    else
    {
      Marshal.PtrToStructure(acodata, D);
    }
  }
}
