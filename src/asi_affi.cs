/*
 * Draws and updates a part with two variants chosen by D.model___. Variant 0 turns input 0 into a
 * 0/1 state by comparing it with D.tension___, which is 12.0 after init___. Variant 1 keeps input
 * 0 as a float reading. run___ stores the new value in D and sets redraw bits 0 and 1, draw___
 * paints the body and text and clears bit 0, and visudraw___ repaints only the lead in a state pen
 * and clears bit 1. The host reads and writes D through numeric property codes, and D is mirrored
 * to an unmanaged block that validatedata___ copies in either direction.
 */
using System.Runtime.InteropServices;
using System;
using static lorvenor.asi;

public class asi_affi : lorvenor.asi.asiobj
{
  /// <summary>
  /// Frame counter stepped by animate___, cycling through 0 to 39.
  /// </summary>
  private int gcount___;
  /// <summary>
  /// Unmanaged mirror of D, allocated in dllinit___ and copied to or from by validatedata___.
  /// </summary>
  private IntPtr acodata = IntPtr.Zero;

  /// <summary>
  /// getD returns this same instance, so a caller holding it sees later changes.
  /// </summary>
  public datas D = new datas();

  public override System.Object getD() { return D; }

  private static int NMODELS = 2;

  /// <summary>
  /// Sequential layout with 8-byte packing fixes the field order and padding that Marshal.SizeOf
  /// and StructureToPtr use, so adding, removing or reordering fields changes the unmanaged block.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 8)]
  public class datas
  {
    public int posx___;
    public int posy___;
    public uint rotation___;
    public uint largeur___;
    public uint hauteur___;
    public int selectionne___;
    public uint model___;
    /// <summary>
    /// Reading shown by variant 1: draw___ prints ERR outside the range 0 up to but not including
    /// 100, and visudraw___ treats exactly -1.0 as unknown.
    /// </summary>
    public float etatvolt___;
    /// <summary>
    /// State of variant 0, set to 0 or 1 by run___; visudraw___ treats -1 as unknown, and draw___
    /// prints a blank for anything other than 0 or 1.
    /// </summary>
    public int etattest___;
    public int etatcount___;
    public int etatfront___;
    public int etats___;
    public int stateFF___;
    public double tension___;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public char[] desi___;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public char[] ref___;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public char[] fourni___;
    /// <summary>
    /// While this is 0, run___ writes the scaled input to output 0; reading property code
    /// 0x55667788 sets it to 1, and init___ resets it to 0.
    /// </summary>
    public int valdalor___;
    /// <summary>
    /// Bit field: draw___ clears bit 0 (value 1), visudraw___ clears bit 1 (value 2), run___ sets
    /// both on a change, and init___ and setconf___ set bits 0 to 3.
    /// </summary>
    public int pleaseredraw___;
  }


  public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
  {
    // Clears bit 0 and keeps the rest, e.g. 3 becomes 2 and 15 becomes 14.
    D.pleaseredraw___ = D.pleaseredraw___ & 254;

    resetminmax();

    SelectObject(staticpen);
    switch(D.model___)
    {
      // Variant 0 draws a 40 by 40 double frame with the state digit in the small box
      // (17,17)-(23,23) and a lead from (20,40) to (20,50), whose end is the connection that
      // getconnexion___ reports.
      case 0:
              {
          int left;
          int right;
          int top;
          int bottom;
          lorvenor.asi.Rect rectangle__1 = new lorvenor.asi.Rect();
          String text__1;
          SetBkMode(0);
          left = (int)(17);
          right = (int)(23);
          top = (int)(17);
          bottom = (int)(23);
{
          rectangle__1.left = left;
          rectangle__1.right = right;
          rectangle__1.top = top;
          rectangle__1.bottom = bottom;
}
          // 0 prints 0, 1 prints 1, and any other value such as -1 prints a single space.
          if((D.etattest___==0))
          {
            text__1 = "0";
          }
          else
          {
            if((D.etattest___==1))
            {
              text__1 = "1";
            }
            else
            {
              text__1 = " ";
            }
          }
{
          DrawText_(rotation, text__1, 1, ref rectangle__1, 0x125u);
}
          // The null stock brush makes the Rectangle_ calls draw outlines only, so they do not
          // cover the text drawn before them.
          SelectObject(GetStockObject(NULL_BRUSH));
          Rectangle_(rotation, ((decimal)0), ((decimal)0), ((decimal)40), ((decimal)40));
          Rectangle_(rotation, ((decimal)5), ((decimal)5), ((decimal)35), ((decimal)35));
          MoveToEx_(rotation, ((decimal)20), ((decimal)40), null);
          LineTo_(rotation, ((decimal)20), ((decimal)50));
          break;
        }
      // Variant 1 draws a 40 by 50 frame with the reading inside (7,7)-(33,33), a small box
      // holding the V label, and a lead from (20,50) to (20,60).
      case 1:
              {
          int left_;
          int right_;
          int top_;
          int bottom_;
          lorvenor.asi.Rect rectangle__1_ = new lorvenor.asi.Rect();
          int fontsize;
          String text__1_;
          SetBkMode(0);
          left_ = (int)(7);
          right_ = (int)(33);
          top_ = (int)(7);
          bottom_ = (int)(33);
          fontsize = (int)(4);
{
          rectangle__1_.left = left_;
          rectangle__1_.right = right_;
          rectangle__1_.top = top_;
          rectangle__1_.bottom = bottom_;
}
          // Two decimals with the current culture's separator, e.g. 5 gives 5.00 at font size 4
          // and 12.5 gives 12.50 at size 5.
          text__1_ = D.etatvolt___.ToString("0.00");
          if((((D.etatvolt___>=10.0f))&&((D.etatvolt___<100.0f))))
          {
            fontsize = (int)(5);
          }
          // Out-of-range readings replace the number, e.g. 150 or -1 show ERR at size 3.
          if((((D.etatvolt___>=100.0f))||((D.etatvolt___<0.0f))))
          {
            text__1_ = ("ERR");
            fontsize = (int)(3);
          }
{
          DrawText_(rotation, text__1_, fontsize, ref rectangle__1_, 0x125u);
}
          left_ = (int)(18);
          right_ = (int)(23);
          top_ = (int)(38);
          bottom_ = (int)(41);
{
          rectangle__1_.left = left_;
          rectangle__1_.right = right_;
          rectangle__1_.top = top_;
          rectangle__1_.bottom = bottom_;
}
          text__1_ = ("V");
{
          DrawText_(rotation, text__1_, 1, ref rectangle__1_, 0x125u);
}
          SelectObject(GetStockObject(NULL_BRUSH));
          Rectangle_(rotation, ((decimal)0), ((decimal)0), ((decimal)40), ((decimal)50));
          Rectangle_(rotation, ((decimal)5), ((decimal)5), ((decimal)35), ((decimal)45));
          Rectangle_(rotation, ((decimal)15), ((decimal)34), ((decimal)26), ((decimal)45));
          MoveToEx_(rotation, ((decimal)20), ((decimal)50), null);
          LineTo_(rotation, ((decimal)20), ((decimal)60));
          break;
        }
    }
  }

  public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
  {
    // Clears bit 1 and keeps the rest, e.g. 3 becomes 1.
    D.pleaseredraw___ = D.pleaseredraw___ & 253;

    switch(D.model___)
    {
      case 0:
    {
      // Only the lead is redrawn: -1 uses unknowpen, 1 uses truepen, and every other value,
      // including 0, uses falsepen.
      if((D.etattest___==(-1)))
      {
        SelectObject(unknowpen);
        MoveToEx_(rotation, ((decimal)20), ((decimal)40), null);
        LineTo_(rotation, ((decimal)20), ((decimal)50));
      }
      else
      {
        if((D.etattest___==1))
        {
          SelectObject(truepen);
          MoveToEx_(rotation, ((decimal)20), ((decimal)40), null);
          LineTo_(rotation, ((decimal)20), ((decimal)50));
        }
        else
        {
          SelectObject(falsepen);
          MoveToEx_(rotation, ((decimal)20), ((decimal)40), null);
          LineTo_(rotation, ((decimal)20), ((decimal)50));
        }
      }
      break;
    }
      case 1:
    {
      // Exact float compare, so only -1.0 counts as unknown; above 12.0 uses truepen, and 12.0
      // itself or anything lower uses falsepen.
      if((D.etatvolt___==(-1.0f)))
      {
        SelectObject(unknowpen);
        MoveToEx_(rotation, ((decimal)20), ((decimal)50), null);
        LineTo_(rotation, ((decimal)20), ((decimal)60));
      }
      else
      {
        if((D.etatvolt___>12.0f))
        {
          SelectObject(truepen);
          MoveToEx_(rotation, ((decimal)20), ((decimal)50), null);
          LineTo_(rotation, ((decimal)20), ((decimal)60));
        }
        else
        {
          SelectObject(falsepen);
          MoveToEx_(rotation, ((decimal)20), ((decimal)50), null);
          LineTo_(rotation, ((decimal)20), ((decimal)60));
        }
      }
      break;
    }
    }
  }

  public override void animate___()
  {
    // Wraps at 40, so the counter goes 38, 39, 0, 1.
    gcount___++;
    if (gcount___>=40) {gcount___ = 0;}
  }

  public override void run___(int iEllapsed, ref Double[] matrixin, ref Double[] matrixout, ref int[] matrixwrite)
  {
    switch(D.model___)
    {
      case 0:
              {
          int newstate;
          // Only a value strictly above the threshold gives 1, e.g. with 12.0, 12.5 gives 1 and
          // 12.0 gives 0.
          newstate = (int)((matrixin[0]>D.tension___) ? 1 : 0);
          // Redraw bits are set only on a change, so a steady input causes no repaint.
          if((D.etattest___!=newstate))
          {
            D.etattest___ = (int)(newstate);
            D.pleaseredraw___ = (int)((D.pleaseredraw___|3));
          }
          // The output is the input scaled by 99/100, e.g. 24.0 becomes 23.76. After a 0x55667788
          // query, nothing is written here until init___ runs again.
          if((D.valdalor___==0))
          {
            matrixout[0] = (Double)(((matrixin[0]*99.0)/100.0));
            matrixwrite[0] = (int)(1);
          }
          break;
        }
      case 1:
              {
          float newstate_;
          // The double input is narrowed to float, and that float is what gets compared, stored
          // and displayed.
          newstate_ = (float)(matrixin[0]);
          if((D.etatvolt___!=newstate_))
          {
            D.etatvolt___ = (float)(newstate_);
            D.pleaseredraw___ = (int)((D.pleaseredraw___|3));
          }
          if((D.valdalor___==0))
          {
            matrixout[0] = (Double)(((matrixin[0]*99.0)/100.0));
            matrixwrite[0] = (int)(1);
          }
          break;
        }
    }
  }

  /// <summary>
  /// Reports one connection of type 2 at the end of the drawn lead: (20,50) for variant 0 and
  /// (20,60) for variant 1. Any other model reports a count of 0.
  /// </summary>
  public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref Decimal[] connexionsx, ref Decimal[] connexionsy)
  {
    uint nc;
    nc = (uint)(0);
    switch(D.model___)
    {
      case 0:
    {
      connexiontype[nc] = (int)(2);
      connexionsx[nc] = (Decimal)(((decimal)20));
      connexionsy[nc] = (Decimal)(((decimal)50));
      nc = (uint)((nc+1));
      break;
    }
      case 1:
    {
      connexiontype[nc] = (int)(2);
      connexionsx[nc] = (Decimal)(((decimal)20));
      connexionsy[nc] = (Decimal)(((decimal)60));
      nc = (uint)((nc+1));
      break;
    }
    }
    nconnexion[0] = (int)(nc);
  }

  /// <summary>
  /// Returns 1 for a handled code and 0 otherwise; an unhandled code leaves value as it was passed
  /// in.
  /// </summary>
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
      // Reading this code has a side effect: it sets valdalor___ to 1, which stops run___ from
      // writing output 0, and it yields 0.
      case unchecked((int)0x55667788):
    {
      D.valdalor___ = (int)(1);
      switch(D.model___)
      {
        case (uint)0:
        default:
        {
          value = (int)(0);
          break;
        }
      }
      ok = (int)(1);
      break;
    }
      case 0:
        value = D.largeur___;
        ok = (int)(1);
        break;
      case 1:
    {
      // The reported height is twice hauteur___, e.g. 25 gives 50; for any other model, value is
      // left unchanged but 1 is still returned.
      switch(D.model___)
      {
        case (uint)0:
        case (uint)1:
        {
          value = (uint)((D.hauteur___*2));
          break;
        }
      }
      ok = (int)(1);
      break;
    }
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
        // Hands out the array reference itself, so changes the caller makes reach D.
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
    }

    return (ok);
  }

  /// <summary>
  /// Returns 1 when the code is accepted; codes 0 and 1 are refused, and code 3 is accepted without
  /// storing anything.
  /// </summary>
  public override int setproperties___(int propertie, System.Object value)
  {
    int ok;
    ok = (int)(0);

    switch(propertie)
    {
      case unchecked((int)0x4fffffff):
    {
      D.pleaseredraw___ = (int)(value);
      ok = (int)(1);
      break;
    }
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
      D.selectionne___ = (int)(value);
      ok = (int)(1);
      break;
    }
      case 3:
    {
      ok = (int)(1);
      break;
    }
      case 4:
    {
      // value must box an int, because unboxing a boxed uint such as the one getproperties___
      // returns for code 4 throws InvalidCastException.
      D.rotation___ = (uint)(int)(value);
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
      // Replaces the reference, so D then shares the caller's array.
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
    }

    return (ok);
  }

  public override void getactionzones___(int rotation, ref Decimal[] nactionzones, ref int[] rect, ref int[] id)
  {
    // Reports zero action zones and leaves rect and id untouched.
    nactionzones[0] = (decimal)(((decimal)0));
  }

  public override void init___()
  {
    // Sets bits 0 to 3, which draw___ and visudraw___ later clear one at a time; higher bits keep
    // their value.
    D.pleaseredraw___ = (int)((D.pleaseredraw___|15));
    D.etats___ = (int)(-1);
    D.tension___ = (double)(12.0);
    // Variants 0 and 1 both get largeur___ 40 and hauteur___ 25; any other model gets 60 and 45.
    switch(D.model___)
    {
      case (uint)0:
      {
        D.hauteur___ = (uint)(25u);
        D.largeur___ = (uint)(40u);
        break;
      }
      case (uint)1:
      {
        D.hauteur___ = (uint)(25u);
        D.largeur___ = (uint)(40u);
        break;
      }
      default:
      {
        D.hauteur___ = (uint)(((decimal)45));
        D.largeur___ = (uint)(((decimal)60));
        break;
      }
    }
    // Lets run___ write output 0 again after a 0x55667788 query.
    D.valdalor___ = (int)(0);
  }

  public override void mouseevent___(int _event, int zone)
  {
  }

  /// <summary>
  /// Sets gasi, sizes an unmanaged block from the marshaled layout of D, allocates it and copies D
  /// in, then creates the three 512-element arrays. The pointer is kept in acodata and returned
  /// together with datasize.
  /// </summary>
  public override IntPtr dllinit___(lorvenor.asi asi, ref uint datasize)
  {
    IntPtr result;
    IntPtr acodata;
    gasi = asi;
    datasize = (uint)Marshal.SizeOf(D);
    acodata = Marshal.AllocHGlobal((int)(datasize));
    Marshal.StructureToPtr(D, acodata, (bool)(false));
    D.desi___ = new char[512];
    D.ref___ = new char[512];
    D.fourni___ = new char[512];
    this.acodata = acodata;
    result = acodata;
    return result;
  }

  /// <summary>
  /// true copies D out to the block and false copies the block back into D; both depend on
  /// dllinit___ having set acodata.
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

  private class properties
  {
  }

  /// <summary>
  /// Reports the current model and a model count of 2; the returned settings object has no members.
  /// </summary>
  public override object getconf___(out uint model, out int nmodel)
  {
    model = D.model___;
    nmodel = (int)(NMODELS);
    return  new properties();
  }

  public override int setconf___(uint model, System.Object P)
  {
    int returns;
    returns = (int)(0);
    // 0xFFFFFFFF or the current model leaves everything unchanged and returns 0; a different model
    // sets redraw bits 0 to 3 and returns 2.
    if(((model!=0xFFFFFFFF)&&((D.model___!=model))))
    {
      D.pleaseredraw___ = (int)((D.pleaseredraw___|15));
      D.model___ = (uint)(model);
      returns = (int)((returns|2));
    }
    return (returns);
  }

  /// <summary>
  /// Only index 0 has a measure: variant 1 returns the reading, and variant 0 returns 0 when
  /// etattest___ is 0 and 1 otherwise, so -1 also gives 1. Every other index or model gives 0.
  /// </summary>
  public override double getmeasure(int index)
  {
    double result;
    if((index==0))
    {
      if((D.model___==1))
      {
        return D.etatvolt___;
      }
      else
      {
        if((D.model___==0))
        {
          result = (((D.etattest___==0)) ? 0 : 1);
          return result;
        }
      }
    }
    return ((double)(0));
  }

  /// <summary>
  /// Replaces mvs with a new one-entry list with coefficient 1.0 for variant 0 or 1; for any other
  /// model, the caller's list is kept as is.
  /// </summary>
  public override void getmonitoringvariables___(ref System.Collections.Generic.List<lorvenor.asi.asiobj.monotoringvariable> mvs)
  {
    lorvenor.asi.asiobj.monotoringvariable mvi;
    if((D.model___==0))
    {
      mvs = new System.Collections.Generic.List<lorvenor.asi.asiobj.monotoringvariable>();
      mvi = new lorvenor.asi.asiobj.monotoringvariable();
      mvi.name = ("Etat logique");
      mvi.unitname = ("0,1");
      mvi.techno = (int)(0x40000002);
      mvi.coef = (double)(1.0);
      mvs.Add(mvi);
    }
    if((D.model___==1))
    {
      mvs = new System.Collections.Generic.List<lorvenor.asi.asiobj.monotoringvariable>();
      mvi = new lorvenor.asi.asiobj.monotoringvariable();
      mvi.name = ("Voltage");
      mvi.unitname = ("V");
      mvi.techno = (int)(0x40000002);
      mvi.coef = (double)(1.0);
      mvs.Add(mvi);
    }
  }
}
