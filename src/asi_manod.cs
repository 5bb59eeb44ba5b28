/*
 * Implements a schematic component with two models: model 0 is a two-port element whose ends
 * switch state when their input pressure passes a threshold, and model 1 is a differential
 * pressure gauge whose needle and text follow the absolute difference of its two inputs. The host
 * calls dllinit___ first, which allocates an unmanaged copy of the data block D, and
 * validatedata___ then copies D to or from that buffer. run___ updates the state fields of D from
 * the input matrix and raises bits in pleaseredraw___. draw___ and visudraw___ clear their own bit
 * when they repaint.
 */
using lorvenor;
using KeyCode = UnityEngine.KeyCode;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using static lorvenor.asi;


  public class asi_manod : lorvenor.asi.asiobj
  {
    /// <summary>
    /// Call counter for animate___, reset to 0 each time it reaches 20.
    /// </summary>
    private int gcount___ = 0;

    /// <summary>
    /// Returns the D instance itself, because datas is a class.
    /// </summary>
    public override object getD()
    {
      return D;
    }

    /// <summary>
    /// Unmanaged buffer returned by dllinit___, and the target or source for every validatedata___
    /// copy.
    /// </summary>
    private nint acodata = 0;

    /// <summary>
    /// Marshalled field by field in declaration order to fill the unmanaged buffer, so reordering
    /// or retyping fields changes the buffer layout.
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
      public int etat1___;
      public int etat2___;
      /// <summary>
      /// Model 0 threshold, compared with a strict "greater than". init___ sets it to 400.
      /// </summary>
      public double seuilpression___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] desi___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] ref___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] fourni___;

      /// <summary>
      /// Model 1 differential pressure. The unit conversions treat it as kPa: 100 shows as 1.00
      /// bar, 0.10 Mpa or 1000.00 hPa.
      /// </summary>
      public double fetat1___;
      public uint color___;
      public int unit___;
      public uint remplissage___ = 0;
      /// <summary>
      /// Bit 0 is cleared by draw___ and bit 1 by visudraw___; run___ sets both.
      /// </summary>
      public int pleaseredraw___ = 0;
    }

    public datas D = new datas();

    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
      // The mask 0xFE clears bit 0 and also every bit above 7.
      D.pleaseredraw___ &= 0xFE;
      resetminmax();
      SelectObject(staticpen);

      switch (D.model___)
      {
        case 0:
          MoveToEx_(rotation,  0.0M, 20.0M);
          LineTo_(rotation, 10.0M, 20.0M);
          LineTo_(rotation, 30.0M, 40.0M);
          LineTo_(rotation, 50.0M, 20.0M);
          LineTo_(rotation, 30.0M, 0.0M);
          LineTo_(rotation, 10.0M, 20.0M);
          MoveToEx_(rotation,  50.0M, 20.0M);
          LineTo_(rotation,  60.0M, 20.0M);
          MoveToEx_(rotation,  30.0M, 40.0M);
          LineTo_(rotation,  30.0M, 30.0M);
          break;

        case 1:
          double pi   = 3.1415926535;
          int    dab  = 0;
          int    dab2 = 0;
          decimal[,]tab = new decimal[3, 2];
          SelectObject(staticpen);
          // The null brush leaves the ellipse body unfilled; only the arrowhead polygon below gets
          // the black brush.
          SelectObject(GetStockObject(NULL_BRUSH));
          MoveToEx_(rotation,  0.0M, 10.0M);
          LineTo_(rotation, 25.0M, 10.0M);
          MoveToEx_(rotation,  0.0M, 30.0M);
          LineTo_(rotation, 25.0M, 30.0M);
          Ellipse_(rotation, 20.0M, 5.0M, 50.0M, 35.0M);
          // The needle angle is (fetat1 * 13 / 1000 + 1) * pi / 8, around the dial centre (35,20).
          // At fetat1 = 0 the angle is pi/8, giving dab = 13 and dab2 = 5, so the needle runs from
          // (48,25) to (22,15).
          dab  = (int)(14.15 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 1.0) * pi / 8.0));
          dab2 = (int)(14.15 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 1.0) * pi / 8.0));
          MoveToEx_(rotation,  (decimal)(35 + dab), (decimal)(20 + dab2));
          LineTo_(rotation, (decimal)(35 - dab), (decimal)(20 - dab2));
          SelectObject(GetStockObject(BLACK_BRUSH));
          tab[0, 0]         = (decimal)(35 - dab);
          tab[0, 1]         = (decimal)(20 - dab2);
          // The two back corners of the arrowhead sit at radius 11 and at angle offsets +0.25 and
          // -0.25 from the needle. At fetat1 = 0 they are (26,15) and (25,17), with the tip at
          // (22,15).
          tab[1, 0]         = (decimal)(35 - (int)(11.0 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 1.25) * pi / 8.0)));
          tab[1, 1]         = (decimal)(20 - (int)(11.0 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 1.25) * pi / 8.0)));
          tab[2, 0]         = (decimal)(35 - (int)(11.0 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 0.75) * pi / 8.0)));
          tab[2, 1]         = (decimal)(20 - (int)(11.0 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 0.75) * pi / 8.0)));
          Polygon_(rotation, tab, 3);
          SelectObject(GetStockObject(NULL_BRUSH));
          break;
      }
    }

    /// <summary>
    /// Divides bar by 0.0689476, so 1 bar becomes about 14.50 psi.
    /// </summary>
    private double bartopsi(double v)
    {
      return v / 0.0689476;
    }

    private double psitobar(double v)
    {
      return v * 0.0689476;
    }



    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {
      // The mask 0xFD clears bit 1 and keeps bits 0 and 2 to 7.
      D.pleaseredraw___ &= 0xFD;

      switch (D.model___)
      {
        case 0:
          
          // A state of -1, set by init___ and dllinit___ before any run___, selects the unknown
          // pen. 0 selects the false pen, and any other value selects the true pen.
          if (D.etat1___ == -1)
          {
            SelectObject(unknowpen);
          }
          else if (D.etat1___ == 0)
          {
            SelectObject(falsepen);
          }
          else
          {
            SelectObject(truepen);
          }

          MoveToEx_(rotation,  0.0M, 20.0M);
          LineTo_(rotation, 10.0M, 20.0M);

          if (D.etat2___ == -1)
          {
            SelectObject(unknowpen);
          }
          else if (D.etat2___ == 0)
          {
            SelectObject(falsepen);
          }
          else
          {
            SelectObject(truepen);
          }

          MoveToEx_(rotation,  50.0M, 20.0M);
          LineTo_(rotation,  60.0M, 20.0M);
          break;

        case 1:
          double pi   = 3.1415926535;
          int    dab  = 0;
          int    dab2 = 0;
          decimal[,]tab  = new decimal[3, 2];
          
          asi.Rect rect = new asi.Rect();
          
          rect.left   = 0;
          rect.right  = 120;
          rect.top    = 0;
          rect.bottom = 120;
          var s = "";

          // These conversions match getmeasure. A unit outside 0 to 3 leaves s empty, so no text
          // is drawn.
          switch (D.unit___)
          {
            case 1:
              s = (D.fetat1___ * 10.0).ToString("0.00") + "hPa";
              break;

            case 0:
              s = (D.fetat1___ / 1000.0).ToString("0.00") + "Mpa";
              break;

            case 2:
              s = (D.fetat1___ / 100.0).ToString("0.00") + "bar";
              break;

            case 3:
              s = bartopsi((double)D.fetat1___ / 100.0).ToString("0.00") + "psi";
              break;
          }

          SetBkMode(0);
          // The text is drawn first and the dial is drawn over it, inside a 120 by 120 box.
          DrawText_(rotation,s, s.Length, ref rect, 293u);
          SelectObject(GetStockObject(BLACK_PEN));
          Ellipse_(rotation, 20.0M, 5.0M, 50.0M, 35.0M);
          dab  = (int)(14.15 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 1.0) * pi / 8.0));
          dab2 = (int)(14.15 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 1.0) * pi / 8.0));
          MoveToEx_(rotation,  (decimal)(35 + dab), (decimal)(20 + dab2));
          LineTo_(rotation, (decimal)(35 - dab), (decimal)(20 - dab2));
          SelectObject(GetStockObject(BLACK_BRUSH));
          tab[0, 0]         = (decimal)(35 - dab);
          tab[0, 1]         = (decimal)(20 - dab2);
          tab[1, 0]         = (decimal)(35 - (int)(11.0 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 1.25) * pi / 8.0)));
          tab[1, 1]         = (decimal)(20 - (int)(11.0 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 1.25) * pi / 8.0)));
          tab[2, 0]         = (decimal)(35 - (int)(11.0 * Math.Cos((((double)D.fetat1___ * 13.0 / 1000.0) + 0.75) * pi / 8.0)));
          tab[2, 1]         = (decimal)(20 - (int)(11.0 * Math.Sin((((double)D.fetat1___ * 13.0 / 1000.0) + 0.75) * pi / 8.0)));
          Polygon_(rotation, tab, 3);
          SelectObject(GetStockObject(NULL_BRUSH));
          break;
      }
    }

    public override void animate___()
    {
      // With a value of -1 or any non-zero value, etat1___ flips to 0, so the first toggle from
      // the unknown state always gives 0.
      if (++gcount___ >= 20)
      {
        D.etat1___ = ((D.etat1___ != 0)? 0 : 1);
        gcount___ = 0;
      }
    }

    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
      switch (D.model___)
      {
        case 0:
          // Model 0 writes these two output slots on every run, whatever the input values.
          matrixwrite[0] = 2;
          matrixout[0]   = 1.0;

          // Each port's state is 1 only when its input is strictly above the threshold. A change
          // sets both redraw bits, so draw___ and visudraw___ both repaint.
          var prev = ((matrixin[0] > D.seuilpression___) ? 1 : 0);

          if (D.etat1___ != prev)
          {
            D.pleaseredraw___ |= 3;
            D.etat1___         = prev;
          }

          prev = ((matrixin[1] > D.seuilpression___) ? 1 : 0);

          if (D.etat2___ != prev)
          {
            D.pleaseredraw___ |= 3;
            D.etat2___         = prev;
          }

          break;

        case 1:
          // The order of the inputs does not matter, because only the magnitude of the difference
          // is kept.
          double p = Math.Abs(matrixin[0] - matrixin[1]);

          // Redraw is requested only on an exact change, so a steady input causes no repaint.
          if (p != D.fetat1___)
          {
            D.fetat1___        = p;
            D.pleaseredraw___ |= 3;
          }

          break;
      }
    }

    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {

      // The count of points written is reported in nconnexion[0]: 2 for models 0 and 1, and 0 for
      // any other model.
      uint index = 0;

      switch (D.model___)
      {
        case 0:
          connexiontype[index] = 3;
          connexionsx[index] = 0.0M;
          connexionsy[index] = 20.0M;
          index++;
          connexiontype[index] = 3;
          connexionsx[index] = 60.0M;
          connexionsy[index] = 20.0M;
          index++;
          break;

        case 1:
          // Both model 1 points are on the left edge, at the two lead lines drawn by draw___.
          connexiontype[index] = 3;
          connexionsx[index] = 0.0M;
          connexionsy[index] = 10.0M;
          index++;
          connexiontype[index] = 3;
          connexionsx[index] = 0.0M;
          connexionsy[index] = 30.0M;
          index++;
          break;
      }

      nconnexion[0] = (int)index;
    }

    public override int getproperties___(int propertie, ref object value)
    {
      switch (propertie)
      {
        case 1342177279:
          value = D.pleaseredraw___;
          return 1;
        
        case 1719109785:
          switch (D.model___)
          {
            case 0:
              // Model 1 returns 1 from this branch without assigning value.
              value = 2147483650u;
              return 1;

            case 1:
              return 1;

            default:
              value = 0xFFFFFFFF;
              return 1;
          }

        case 0:
          value = D.largeur___;
          return 1;

        case 1:
          // For models 0 and 1 the reported height is twice hauteur___, so 20 from dllinit___
          // gives 40. For other models value is left as the caller passed it.
          switch(D.model___)
          {
            case 0:
            case 1:
              value = D.hauteur___*2;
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
          value = D.ref___;
          return 1;

        case 8:
          value = D.desi___;
          return 1;

        case 9:
          value = D.fourni___;
          return 1;
      }

      return 0;
    }

    /// <summary>
    /// Returns 1 when the property is accepted. It returns 0 for width and height, which are
    /// read-only here, and for unknown ids.
    /// </summary>
    public override Int32 setproperties___(Int32 propertie, object value)
    {
      switch (propertie)
      {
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
          // The boxed value must first be unboxed as int, since unboxing needs the exact type, and
          // only then converted to uint.
          D.rotation___ = (uint)(int)value;
          return 1;

        case 5:
          D.posx___     = (Int32)value;
          return 1;

        case 6:
          D.posy___     = (Int32)value;
          return 1;

        case 7:
          D.ref___      = (char[])value;
          return 1;

        case 8:
          D.desi___     = (char[])value;
          return 1;

        case 9:
          D.fourni___   = (char[])value;
          return 1;

        case 513:
          // Property 513 can be set but is not readable through getproperties___. It selects the
          // display unit 0 to 3.
          D.unit___     = (int)value;
          return 1;

        case 1342177279:
          D.pleaseredraw___ = (int)value;
          return 1;
      }

      return 0;
    }

    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
      // Reports zero action zones, so mouseevent___ has no zone to receive.
      nactionzones[0] = 0.0M;
    }

    public override void init___()
    {
      D.pleaseredraw___ |= 1;
      D.etat1___         = -1;
      D.etat2___         = -1;
      // Both states start as unknown until the first run___ compares them with this 400 threshold.
      D.seuilpression___ = 400.0;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    public override nint dllinit___(asi asi, ref uint datasize)
    {
      gasi = asi;
      D.hauteur___ = 20;
      D.largeur___ = 60;
      // The buffer is sized from the marshalled layout of datas, not from the managed object.
      datasize = (uint)Marshal.SizeOf(D);
      var p = Marshal.AllocHGlobal((int)datasize);
      // D is marshalled into the buffer before the later assignments, so the buffer does not hold
      // the states, colour or arrays set below until validatedata___(true) runs.
      Marshal.StructureToPtr(D, p, false);
      D.etat1___ = -1;
      D.etat2___ = -1;
      D.color___ = RGB(255, 255, 0);
      D.desi___  = new char[512];
      D.ref___   = new char[512];
      D.fourni___ = new char[512];
      acodata    = p;
      return p;
    }

    public override void validatedata___(bool read)
    {
      if (read)
      {
        // When read is true, the managed fields are copied into the unmanaged buffer. When it is
        // false, D is refilled from the buffer.
        Marshal.StructureToPtr(D, acodata, false);
      }
      else
      {
        Marshal.PtrToStructure(acodata, D);
      }
    }

    /// <summary>
    /// Number of models this component offers, matching cases 0 and 1.
    /// </summary>
    private static int NMODELS = 2;

    public override object getconf___(out uint model, out int nmodel)
    {
      // Returns an empty properties object together with the current model and the model count.
      var p = new properties();
      model  = D.model___;
      nmodel = NMODELS;
      return p;
    }

    public override int setconf___(uint model, object P)
    {
      int result = 0;

      // A model of 0xFFFFFFFF, or the model already in use, changes nothing and returns 0. A real
      // change sets redraw bits 0 to 3 and bit 1 of the result. P is not read.
      if (model != 0xFFFFFFFF && D.model___ != model)
      {
        D.pleaseredraw___ = D.pleaseredraw___ | 15;
        D.model___    = model;
        result       |= 2;
      }

      return result;
    }

    public override double getmeasure(int index)
    {
      // Only index 0 on model 1 gives a measure, using the same unit conversions as the display
      // text. Every other case gives 0.
      if (index == 0 && D.model___ == 1)
      {
        double d =0;
        
        switch(D.unit___)
        {
          case 1:
            d = D.fetat1___*10.0;
            break;
          
          case 0:
            d = D.fetat1___/1000.0;
            break;
          
          case 2:
            d = D.fetat1___/100.0;
            break;

          case 3:
            d = bartopsi(D.fetat1___/100.0);
            break;
        }

        return d;
      }

      return 0;
    }

    public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
    {
      // Always replaces the caller's list, so model 0 returns an empty list.
      mvs = new List<monotoringvariable>();

      if (D.model___ == 1)
      {
        monotoringvariable mv = new monotoringvariable();
        mv.name = "Pressure";
        mv.unitname  = "[PU]";
        // Sets bits 30, 1 and 0, giving 0x40000003.
        mv.techno    = 1 << 30 | 1 << 1 | 1 << 0;
        mv.coef      = 1;
        mvs.Add(mv);
      }
    }

    private class properties
    {
      public properties()
      {
      }
    }
  }
