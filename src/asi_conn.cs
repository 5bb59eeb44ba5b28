/*
 * Models one 40×40 schematic element whose mode is picked by its model number, with all state kept
 * in a sequentially laid out record that is also mirrored into unmanaged memory. dllinit___ fills
 * defaults and allocates that memory, and validatedata___ copies the record to or from it. On each
 * tick, run___ reads a linked variable by its symbol text, stores it as the state, and for models
 * 6 and 7 scales it into a fraction and a physical value. draw___ and visudraw___ paint from that
 * state and clear their own bits in pleaseredraw___, which run___, the property setters, init___
 * and setconf___ set again. State-change events go out only after the property 1432778632 has been
 * queried, since that query is what turns valdalor___ on.
 */
using lorvenor;
using System;
using System.Runtime.InteropServices;

public class asi_conn : asi.asiobj
{
    /// <summary>
    /// Reported as the model count by getconf___; setconf___ does not check a new model against it.
    /// </summary>
    private static int NMODELS = 8;
    private class properties
    {
      public properties()
      {
      }
    }

    public override object getD()
    {
      return D;
    }

    /// <summary>
    /// Field order and the 512-element char arrays fix the unmanaged layout that dllinit___ sizes
    /// and validatedata___ copies, so adding, removing or reordering fields changes that block.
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
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] symbol___;
      public uint model___;
      public uint instance___;
      public int value___;
      public uint num___;
      /// <summary>
      /// Current state as read from or written to the linked symbol; models 0 and 5 colour from it
      /// being non-zero.
      /// </summary>
      public int etat___;
      public uint truecolor___;
      public uint falsecolor___;
      public int quickread___;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] desi___;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] ref___;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] fourni___;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] symbolin___;
      public int etat2___;
      public int quickread2___;
      public double numercialmini___;
      public double numercialmaxi___;
      public double physicalmini___;
      public double physicalmaxi___;
      /// <summary>
      /// Fraction of the numeric or physical range, between 0 and 1 when the limits are ordered,
      /// and used by models 6 and 7 to blend falsecolor___ toward truecolor___.
      /// </summary>
      public double fetat___;
      public double delta___;
      /// <summary>
      /// Countdown of redraws still showing the crossed-out mark; setproperties___ loads it with 2
      /// and visudraw___ takes one per call.
      /// </summary>
      public int shortcircuit___;
      public float fvalue___;
      /// <summary>
      /// Gate for the change events in run___; only set by the 1432778632 property query and
      /// cleared by init___.
      /// </summary>
      public int valdalor___;
      /// <summary>
      /// Last value that was signalled or written, compared against each new value so that only
      /// changes raise events or redraw flags.
      /// </summary>
      public int lastvalue___;
      /// <summary>
      /// Bit flags: bit 0 is cleared by draw___ and bit 1 by visudraw___.
      /// </summary>
      public int pleaseredraw___;

      public datas()
      {
      }
    }

    public asi_conn.datas D = new asi_conn.datas();
    /// <summary>
    /// Unmanaged copy of D returned by dllinit___ and the target or source of validatedata___.
    /// </summary>
    private IntPtr acodata;

    public override void draw___(
      asi.gdiobj staticpen,
      asi.gdiobj mobilpen,
      asi.gdiobj connexionpen,
      int rotation)
    {
      // Clearing bit 0 marks the static drawing as done, while any pending bit 1 for visudraw___
      // is kept.
      this.D.pleaseredraw___ &= 254;
      asi.resetminmax();
      this.SelectObject(staticpen);
      this.SelectObject(this.GetStockObject(NULL_BRUSH));
      this.Rectangle_(rotation, 0M, 0M, 40M, 40M);
      uint num3 = this.D.model___;
      // Unsigned arithmetic makes this a range test, so the label is drawn only for models 2 and
      // 3; for model 0, 0 − 2 wraps to 4294967294, which is greater than 1, so the method returns.
      if (num3 - 2U > 1U)
        return;
      asi.Rect Rect = new asi.Rect();
      Rect.left = 0;
      Rect.right = 40;
      Rect.top = 0;
      Rect.bottom = 20;
      this.SetBkMode(0);
      // Model 2 shows "0V" with length 2, and model 3 shows "24V" with length 3.
      this.DrawText_(rotation, this.D.model___ == 2U ? "0V" : "24V", this.D.model___ == 2U ? 2 : 3, ref Rect, 293U);
    }

    /// <summary>
    /// Returns bits 0–7 of the colour.
    /// </summary>
    private float GetRValue(uint col) => (float) ((int) col & (int) byte.MaxValue);

    private float GetGValue(uint col) => (float) ((int) col >> 8 & (int) byte.MaxValue);

    /// <summary>
    /// Returns bits 16–23, whereas RGB below puts its first argument in bits 16–23 and its third in
    /// bits 0–7, so splitting and rebuilding a colour swaps its low and high bytes.
    /// </summary>
    private float GetBValue(uint col) => (float) ((int) col >> 16 & (int) byte.MaxValue);

    private uint RGB(uint r, uint g, uint b) => b | g << 8 | r << 16;

    public override void visudraw___(
      asi.gdiobj truepen,
      asi.gdiobj falsepen,
      asi.gdiobj unknowpen,
      int rotation)
    {
      // Clearing bit 1 marks the live drawing as done.
      this.D.pleaseredraw___ &= 253;
      // After a non-zero value is set on property 259, this cross is drawn on the next two calls
      // and then stops.
      if (this.D.shortcircuit___ > 0)
      {
        --this.D.shortcircuit___;
        this.SelectObject(unknowpen);
        this.MoveToEx_(rotation, 0M, 0M, (int[]) null);
        this.LineTo_(rotation, 40M, 40M);
        this.MoveToEx_(rotation, 40M, 0M, (int[]) null);
        this.LineTo_(rotation, 0M, 40M);
      }
      switch (this.D.model___)
      {
        case 0:
        case 1:
        case 5:
          float num2;
          float num3;
          float num4;
          // Any non-zero state selects truecolor___; zero selects falsecolor___.
          if (this.D.etat___ != 0)
          {
            num2 = this.GetRValue(this.D.truecolor___);
            num3 = this.GetGValue(this.D.truecolor___);
            num4 = this.GetBValue(this.D.truecolor___);
          }
          else
          {
            num2 = this.GetRValue(this.D.falsecolor___);
            num3 = this.GetGValue(this.D.falsecolor___);
            num4 = this.GetBValue(this.D.falsecolor___);
          }
          uint col = this.RGB((uint) num2, (uint) num3, (uint) num4);
          asi.gdiobj gdiobj = new asi.gdiobj(2, col | 4278190080U);
          this.SelectObject(gdiobj);
          this.SelectObject(this.GetStockObject(BLACK_PEN));
          this.Rectangle_(rotation, 0M, 0M, 40M, 40M);
          break;
        case 6:
        case 7:
          // Each channel is blended as false + (int)(fetat × (true − false)). For example, with a
          // false channel of 128, a true channel of 255 and fetat 0.5, the result is 128 +
          // (int)63.5 = 191.
          double num5 = (double) this.GetRValue(this.D.truecolor___);
          double rvalue = (double) this.GetRValue(this.D.falsecolor___);
          double d1 = num5 - rvalue;
          double num6 = (double) this.GetGValue(this.D.truecolor___);
          double gvalue = (double) this.GetGValue(this.D.falsecolor___);
          double d2 = num6 - gvalue;
          double num7 = (double) this.GetBValue(this.D.truecolor___);
          double bvalue = (double) this.GetBValue(this.D.falsecolor___);
          double d3 = num7 - bvalue;
          double num8 = this.D.fetat___;
          double num9 = (double) rvalue + (int) (num8 * d1);
          double num10 = this.D.fetat___;
          double num11 = (double) gvalue + (int) (num10 * d2);
          double num12 = this.D.fetat___;
          double num13 = (double) bvalue + (int) (num12 * d3);
          uint col1 = this.RGB((uint) num9, (uint) num11, (uint) num13);
          asi.gdiobj gdiobj1 = new asi.gdiobj(2, col1 | 4278190080U);
          this.SelectObject(this.GetStockObject(BLACK_PEN));
          this.SelectObject(gdiobj1);
          this.Rectangle_(rotation, 0M, 0M, 40M, 40M);
          break;
      }
    }

    public override void animate___()
    {
    }

    /// <summary>
    /// Models 1, 2, 3, 4 and 7 read nothing here, so their state changes only through
    /// setproperties___.
    /// </summary>
    public override void run___(
      int iEllapsed,
      ref double[] matrixin,
      ref double[] matrixout,
      ref int[] matrixwrite)
    {
      switch (this.D.model___)
      {
        case 0:
          this.D.quickread___ = 0;
          // An empty symbol, marked by a zero first char, means no linked variable, and
          // quickread___ stays 0.
          if ((int) this.D.symbol___[0] != 0)
          {
            int num = 0;
            int etat;
            if (this.quickvarread(this.D.symbol___, ref num))
            {
              this.D.quickread___ = 1;
              this.D.etat___ = etat = num;
              // Because init___ sets lastvalue___ to −1, the first successful read of 0 or 1
              // already counts as a change.
              if ((int) this.D.valdalor___ != 0)
              {
                int lastvalue = this.D.lastvalue___;
                int num2 = etat;
                if (lastvalue != num2)
                {
                  this.D.pleaseredraw___ |= 2;
                  // Model 0 signals only two levels: 24 for any non-zero state and 0 otherwise.
                  this.yfastevent___(this.gasi, 1, num != 0 ? 24 : 0);
                  this.D.lastvalue___ = etat;
                }
              }
              break;
            }
            break;
          }
          break;
        case 5:
          this.D.quickread___ = 0;
          if ((int) this.D.symbol___[0] != 0)
          {
            int num6 = 0;
            int etat;
            if (this.quickvarread(this.D.symbol___, ref num6))
            {
              this.D.quickread___ = 1;
              this.D.etat___ = etat = num6;
              if ((int) this.D.valdalor___ != 0)
              {
                int lastvalue = this.D.lastvalue___;
                int num7 = etat;
                if (lastvalue != num7)
                {
                  // Model 5 forwards the raw value read.
                  this.yfastevent___(this.gasi, 1, num6);
                  this.D.lastvalue___ = etat;
                  this.D.pleaseredraw___ |= 2;
                }
              }
              break;
            }
            break;
          }
          break;
        case 6:
          this.D.quickread___ = 0;
          if ((int) this.D.symbol___[0] != 0)
          {
            int num8 = 0;
            int etat;
            if (this.quickvarread(this.D.symbol___, ref num8))
            {
              this.D.quickread___ = 1;
              this.D.etat___ = etat = num8;
              if ((int) this.D.valdalor___ != 0)
              {
                int lastvalue = this.D.lastvalue___;
                int num9 = etat;
                if (lastvalue != num9)
                {
                  // The value is clamped to the numeric range, turned into a fraction, and then
                  // mapped onto the physical range. With the dllinit___ defaults of 0–100000 and
                  // 0–1000, a read of 50000 gives fetat 0.5 and a physical value of 500, which is
                  // sent as a double.
                  this.D.lastvalue___ = num8;
                  double num10 = Convert.ToDouble(num8);
                  if (num10 < this.D.numercialmini___)
                    num10 = this.D.numercialmini___;
                  if (num10 > this.D.numercialmaxi___)
                    num10 = this.D.numercialmaxi___;
                  double numercialmini = this.D.numercialmini___;
                  double num11 = num10 - numercialmini;
                  double numercialmaxi = this.D.numercialmaxi___;
                  double num12 = num11 / (numercialmaxi - numercialmini);
                  this.D.fetat___ = num12;
                  double num13 = num12 * (this.D.physicalmaxi___ - this.D.physicalmini___);
                  double num14 = this.D.physicalmini___;
                  double num15 = num13 + num14;
                  this.D.fvalue___ = Convert.ToSingle(num15);
                  this.yfastevent___(this.gasi, 1, num15);
                  this.D.pleaseredraw___ |= 2;
                }
              }
              break;
            }
            break;
          }
          break;
      }
    }

    /// <summary>
    /// Reports no linked connections.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list) => 0;

    public override void getconnexion___(
      ref int[] nconnexion,
      ref int[] connexiontype,
      ref decimal[] connexionsx,
      ref decimal[] connexionsy)
    {
      // Exposes one connection, of type 2, at the centre (20, 20) of the 40×40 box.
      nconnexion[0] = 1;
      connexiontype[0] = 2;
      connexionsx[0] = 20M;
      connexionsy[0] = 20M;
    }

    /// <summary>
    /// Returns 1 when the property id is known and value was set, with the one exception that model
    /// 4 on 1432778632 returns 1 and leaves value as it is; returns 0 otherwise.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
      switch (propertie)
      {
        case 0:
          value = (object) this.D.largeur___;
          return 1;
        case 1:
          value = (object) this.D.hauteur___;
          return 1;
        case 2:
          value = (object) this.D.selectionne___;
          return 1;
        case 3:
          value = (object) 0;
          return 1;
        case 4:
          value = (object) this.D.rotation___;
          return 1;
        case 5:
          value = (object) this.D.posx___;
          return 1;
        case 6:
          value = (object) this.D.posy___;
          return 1;
        case 7:
          value = (object) this.D.ref___;
          return 1;
        case 8:
          value = (object) this.D.desi___;
          return 1;
        case 9:
          value = (object) this.D.fourni___;
          return 1;
        case 259:
          value = (object) this.D.shortcircuit___;
          return 1;
        // Models 2 and 3 give 3 and 2, models 0, 5 and 6 give 128, and every other model gives 0.
        case 768:
          if (this.D.model___ == 2U)
          {
            value = (object) 3;
            return 1;
          }
          if (this.D.model___ == 3U)
          {
            value = (object) 2;
            return 1;
          }
          value = this.D.model___ == 0U || this.D.model___ == 5U || this.D.model___ == 6U ? (object) 128 : (object) 0;
          return 1;
        // Reports the current value per model: model 0 gives 0 or 24 as a float from the state,
        // model 5 gives etat2___ divided by 100 (so 250 gives 2.5), and model 6 gives the scaled
        // fvalue___.
        case 1024:
          switch (this.D.model___)
          {
            case 0:
              value = this.D.etat___ == 0 ? (object) 0.0f : (object) 24f;
              return 1;
            case 1:
            case 4:
            case 7:
              return 0;
            case 2:
              value = (object) 0;
              return 1;
            case 3:
              value = (object) 24;
              return 1;
            case 5:
              value = (object) ((float) this.D.etat2___ / 100f);
              return 1;
            case 6:
              value = (object) this.D.fvalue___;
              return 1;
            default:
              return 0;
          }
        case 1177:
          value = (object) this.D.symbolin___;
          return 1;
        case 1280:
          value = (object) this.D.symbol___;
          return 1;
        case 1342177279:
          value = (object) this.D.pleaseredraw___;
          return 1;
        // Reads back the model, whereas setting the same id in setproperties___ writes the state.
        case 1342177280:
          value = (object) this.D.model___;
          return 1;
        // Besides returning a value, this query sets valdalor___ for models 0–3 and 5–7, which
        // enables change events in run___.
        case 1432778632:
          switch (this.D.model___)
          {
            case 0:
            case 1:
            case 2:
            case 3:
              value = (object) 3221225490U;
              this.D.valdalor___ = 1;
              return 1;
            case 4:
              return 1;
            case 5:
              value = (object) 3221225490U;
              this.D.valdalor___ = 1;
              return 1;
            case 6:
              value = (object) 3221225490U;
              this.D.valdalor___ = 1;
              return 1;
            case 7:
              value = (object) 3221225490U;
              this.D.valdalor___ = 1;
              return 1;
            default:
              value = (object) uint.MaxValue;
              return 1;
          }
        default:
          return 0;
      }
    }

    /// <summary>
    /// Returns 1 when the write was applied and 0 for read-only or unknown ids; the casts throw if
    /// value has the wrong boxed type.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
      switch (propertie)
      {
        case 0:
          return 0;
        case 1:
          return 0;
        case 2:
          this.D.selectionne___ = (uint) (int) value;
          return 1;
        case 3:
          return 0;
        case 4:
          this.D.rotation___ = (int) value;
          return 1;
        case 5:
          this.D.posx___ = (int) value;
          return 1;
        case 6:
          this.D.posy___ = (int) value;
          return 1;
        case 7:
          this.D.ref___ = (char[]) value;
          return 1;
        case 8:
          this.D.desi___ = (char[]) value;
          return 1;
        case 9:
          this.D.fourni___ = (char[]) value;
          return 1;
        case 259:
          // Any non-zero value loads a count of 2, so the short-circuit cross stays for two
          // visudraw___ calls.
          this.D.shortcircuit___ = Convert.ToInt32(value) == 0 ? 0 : 2;
          return 1;
        case 1177:
          this.D.symbolin___ = (char[]) value;
          return 1;
        case 1280:
          this.D.symbol___ = (char[]) value;
          return 1;
        case 1342177279:
          this.D.pleaseredraw___ = (int) value;
          return 1;
        case 1342177280:
          // The state is always stored, but only a value that differs from lastvalue___ raises bit
          // 1 and is written to a non-empty symbol.
          this.D.etat___ = (int) value;
          int num1 = Convert.ToInt32(value);
          int lastvalue1 = this.D.lastvalue___;
          if (num1 != lastvalue1)
          {
            this.D.pleaseredraw___ |= 2;
            if ((int) this.D.symbol___[0] != 0)
              this.quickvarwrite(this.D.symbol___, Convert.ToInt32(value));
            this.D.lastvalue___ = (int) value;
          }
          return 1;
        case 1342177281:
          // This is the inverse of model 6's scaling: physical to fraction to numeric, truncated
          // to int. With the defaults, 250 gives fetat 0.25 and a state of 25000, and values above
          // 1000 are clamped to 1000 first.
          float num2 = Convert.ToSingle(value);
          if (num2 < this.D.physicalmini___)
            num2 = Convert.ToSingle(this.D.physicalmini___);
          if (num2 > this.D.physicalmaxi___)
            num2 = Convert.ToSingle(this.D.physicalmaxi___);
          float physicalmini = Convert.ToSingle(this.D.physicalmini___);
          float num3 = num2 - physicalmini;
          float num4 = Convert.ToSingle(this.D.physicalmaxi___ - this.D.physicalmini___);
          float num5 = num3 / num4;
          this.D.fetat___ = num5;
          float num6 = num5 * Convert.ToSingle(this.D.numercialmaxi___ - this.D.numercialmini___);
          float numercialmini = Convert.ToSingle(this.D.numercialmini___);
          float num7 = num6 + numercialmini;
          this.D.etat___ = (int) num7;
          value = (object) (int) num7;
          int num8 = Convert.ToInt32(value);
          int lastvalue2 = this.D.lastvalue___;
          if (num8 != lastvalue2)
          {
            this.D.pleaseredraw___ |= 2;
            if ((int) this.D.symbol___[0] != 0)
              this.quickvarwrite(this.D.symbol___, Convert.ToInt32(value));
            this.D.lastvalue___ = (int) value;
          }
          return 1;
      }
      return 0;
    }

    /// <summary>
    /// Reports zero clickable zones, which is consistent with mouseevent___ doing nothing.
    /// </summary>
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id) => nactionzones[0] = new decimal();

    /// <summary>
    /// Sets bits 0 and 1 so that both drawings run, and sets lastvalue___ to −1 so that the next
    /// value is treated as new.
    /// </summary>
    public override void init___()
    {
      this.D.pleaseredraw___ |= 3;
      this.D.lastvalue___ = -1;
      this.D.value___ = 0;
      this.D.fvalue___ = 0.0f;
      this.D.delta___ = 0.0;
      this.D.shortcircuit___ = 0;
      this.D.valdalor___ = 0;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    public override void setexternals___(uint num) => this.D.num___ = num;

    /// <summary>
    /// Stores the host object, sets a 40×40 size, colours and scaling ranges, and then allocates an
    /// unmanaged block of the marshalled record size and copies D into it. The returned pointer is
    /// the same block that validatedata___ uses later, and the five text buffers are created only
    /// after that first copy.
    /// </summary>
    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
      this.gasi = asi;
      this.D.largeur___ = 40U;
      this.D.hauteur___ = 40U;
      this.D.falsecolor___ = asi.RGB(0U, 128U, 0U);
      this.D.truecolor___ = asi.RGB(0U, 255U, 0U);
      this.D.numercialmini___ = 0.0;
      this.D.numercialmaxi___ = 100000.0;
      this.D.physicalmini___ = 0.0;
      this.D.physicalmaxi___ = 1000.0;
      this.D.shortcircuit___ = 0;
      datasize = (uint) Marshal.SizeOf<asi_conn.datas>(this.D);
      IntPtr num = Marshal.AllocHGlobal((int) datasize);
      Marshal.StructureToPtr<asi_conn.datas>(this.D, num, false);
      this.D.symbol___ = new char[512];
      this.D.desi___ = new char[512];
      this.D.ref___ = new char[512];
      this.D.fourni___ = new char[512];
      this.D.symbolin___ = new char[512];
      this.acodata = num;
      return num;
    }

    /// <summary>
    /// When read is true, the managed record is pushed to the unmanaged block; otherwise the block
    /// is copied back into D in place.
    /// </summary>
    public override void validatedata___(bool read)
    {
      if (read)
        Marshal.StructureToPtr<asi_conn.datas>(this.D, this.acodata, false);
      else
        Marshal.PtrToStructure<asi_conn.datas>(this.acodata, this.D);
    }

    /// <summary>
    /// Returns an empty properties object together with the current model and the model count.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
      asi_conn.properties properties = new asi_conn.properties();
      model = this.D.model___;
      nmodel = asi_conn.NMODELS;
      return (object) properties;
    }

    /// <summary>
    /// uint.MaxValue means leave the model as it is. A different model sets the low four redraw
    /// bits and makes the method return 2, and the same model returns 0.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
      int num = 0;
      if (model != uint.MaxValue)
      {
        uint model1 = this.D.model___;
        if (model1 != model)
        {
          this.D.pleaseredraw___ |= 15;
          this.D.model___ = model;
          num |= 2;
        }
      }
      return num;
    }
}
