/*
 * Holds the logic-gate object's record D, laid out in declaration order with 8-byte packing and
 * fixed-length inline arrays so its marshalled size is fixed, and lets setconf___ change its
 * model. A model change flags a redraw in D, and draw___ then reads D.model___ and clears bit 0 of
 * that flag.
 */
using lorvenor;
using KeyCode = UnityEngine.KeyCode;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using static lorvenor.asi;


  public partial class asi_logice : lorvenor.asi.asiobj
  {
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
      public uint truecolor___;
      public uint falsecolor___;
      public int etat1___;
      public int etat2___;
      public int etat3___;
      public int etat4___;
      public int etat5___;
      public int etat6___;
      public int etat7___;
      public int etat8___;
      public int etat9___;
      public int etat10___;
      public int etat11___;
      public int etat12___;
      public int etat13___;
      public int etat14___;
      public int etat15___;
      public int etat16___;

      /// <summary>
      /// Marshalled inline as exactly 64 ints.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
      public int[] etatouinon;
      public int etats___;
      public double tension___;
      /// <summary>
      /// draw___ picks its pin layout from this count and rewrites any value above 16 to 1.
      /// </summary>
      public uint ncontact___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] desi___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] ref___;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
      public char[] fourni___;

      public uint instance___;
      public uint num___;
      public int pleaseredraw___ = 0;
    }

    public datas D = new datas();

    private class properties
    {
      public properties()
      {
      }
    }

    private static int NMODELS = 14;
    // the 14 models, numbered as the literal cases of getconnexion___ and visudraw___ group them
    enum gatemodel { and__ = 0, and__inv_inp = 1, buffer = 2, not = 3, and__inv = 4, and__inv_out = 5, or = 6, or_inv_inp = 7,
      buffer_out = 8, not_out = 9, or_inv = 10, or_inv_out = 11, x_or = 12, xnor2 = 13 }

    public override int setconf___(uint model, object P)
    {
      int result = 0;

      // 0xFFFFFFFF leaves the model as it is, and so does the current value; both return 0.
      // Example: model 3 over model 0 sets redraw bits 0 to 3 and returns 2.
      if (model != 0xFFFFFFFF && D.model___ != model)
      {
        D.pleaseredraw___ = D.pleaseredraw___ | 15;
        D.model___    = model;
        result       |= 2;
      }

      return result;
    }
  }
