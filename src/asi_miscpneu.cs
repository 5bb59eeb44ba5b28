/*
 * Implements one drawable, simulated diagram component whose model___ index (0 to 16) selects its
 * symbol, and a switch on that index drives drawing, simulation, connection points and property
 * answers. dllinit___ allocates an unmanaged copy of the datas block, validatedata___ copies
 * between it and D in either direction, and init___ then sets run-time defaults. On each step
 * run___ turns the input values into port states by comparing them with seuilpression___, or for
 * models 12 and 14 stores them as a pressure in fetat1___, and sets bits in pleaseredraw___.
 * draw___ repaints the static outline and clears bit 0; visudraw___ repaints the state-dependent
 * parts and clears bit 1.
 */
using System.Runtime.InteropServices;
using lorvenor;
using static lorvenor.asi;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unqualified calls such as SelectObject, MoveToEx_, GetStockObject and RGB resolve through the
/// asiobj base class or the static import of lorvenor.asi.
/// </summary>
public class asi_miscpneu : lorvenor.asi.asiobj         
        {
                 /// <summary>
                 /// Sequential layout with Pack = 8 fixes the field order and alignment that
                 /// Marshal.SizeOf, StructureToPtr and PtrToStructure use for the unmanaged copy,
                 /// so adding, removing or reordering fields changes that block's layout and size.
                 /// </summary>
                 [StructLayout(LayoutKind.Sequential, Pack = 8)]
                 public class datas
                {
                /// <summary>
                /// Position fields, read and written as properties 5 and 6.
                /// </summary>
                public int posx___;
                public int posy___;
                /// <summary>
                /// Rotation is returned boxed as int by property 4 and stored from a boxed int by
                /// setproperties___.
                /// </summary>
                public UInt32 rotation___;
                /// <summary>
                /// dllinit___ sets width 60 and height 20; getproperties___ reports the height
                /// doubled for every model except 0, giving a 60 by 40 frame.
                /// </summary>
                public UInt32 largeur___;
                public UInt32 hauteur___;
                public int selectionne___;
                /// <summary>
                /// Symbol index 0 to 16, changed only through setconf___.
                /// </summary>
                public UInt32 model___;
                public UInt32 truecolor___;                 
                public UInt32 falsecolor___;                
                /// <summary>
                /// Port states: -1 means unknown (set by dllinit___ and init___); run___ stores 0
                /// or 1, and animate___ toggles etat1___ between 0 and 1.
                /// </summary>
                public int etat1___;
                public int etat2___;
                /// <summary>
                /// An input at or above this threshold counts as 1; init___ sets it to 400.
                /// </summary>
                public double seuilpression___;
                /// <summary>
                /// The layout reserves 512 elements for each text array; properties 8, 7 and 9
                /// return the arrays themselves, and setproperties___ stores the caller's array as
                /// given.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                public char[] desi___;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                public char[] ref___; //nom
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                public char[] fourni___;
                /// <summary>
                /// Gauge value for models 12 and 14: input 0, or for model 14 the absolute
                /// difference of inputs 0 and 1; it sets the needle angle and the displayed text.
                /// </summary>
                public double fetat1___;
                /// <summary>
                /// Fill color for models 11 and 13; visudraw___ reads the low byte as red, the next
                /// as green and the third as blue.
                /// </summary>
                public UInt32 color___;
                /// <summary>
                /// Display unit selector 0 to 3; any other value, such as the -1 that dllinit___
                /// sets, gives empty text in visudraw___ and 0 from getmeasure.
                /// </summary>
                public int unit___;
                public UInt32 remplissage___;
                public float debit___;
                /// <summary>
                /// init___ zeroes all 100 entries, so its loop bound must stay equal to this
                /// SizeConst.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
                public double[] lastvalues___;
                /// <summary>
                /// Bit flags: bit 0 asks for draw___ and bit 1 for visudraw___; each method clears
                /// its own bit.
                /// </summary>
                public int pleaseredraw___;
                 };

                 /// <summary>
                 /// Empty configuration object that getconf___ returns.
                 /// </summary>
                 private class properties
                {
                 }

                /// <summary>
                /// Managed copy of the state; every method works on it, and validatedata___ syncs
                /// it with the block at acodata.
                /// </summary>
                public  datas D = new datas();      
                /// <summary>
                /// Call counter for animate___, reset each time it reaches 20.
                /// </summary>
                int gcount___=0;
    /// <summary>
    /// Unmanaged block allocated by dllinit___; validatedata___ needs it set first.
    /// </summary>
    private IntPtr acodata;

    /// <summary>
    /// Reported by getconf___; matches the model cases 0 to 16 handled below.
    /// </summary>
    public const int NMODELS = 17;

    /// <summary>
    /// Returns the D instance itself, so changes the caller makes to it reach this component.
    /// </summary>
    public override System.Object getD()
    {
        return (System.Object)D;
    }

    /// <summary>
    /// Paints the outline that does not depend on state, using staticpen, with every coordinate
    /// passed through the rotation argument of the drawing helpers. Shapes are filled with whatever
    /// brush is selected, so cases that fill select a stock brush first and reselect NULL_BRUSH
    /// afterwards.
    /// </summary>
    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
        gdiobj ptr;
        // Clearing bit 0 marks the static layer as drawn; init___, run___ and setconf___ set it
        // again.
        D.pleaseredraw___ &= 254;
        resetminmax();
        SelectObject(staticpen);
        switch (D.model___)
        {
            // Model 0: unfilled rectangle with a lead at y 10, matching its single connection
            // point (0,10).
            case 0:
               MoveToEx_(rotation, 0, 10, null);
               LineTo_(rotation, 10, 10);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               Rectangle_(rotation, 10, 0, 51, 21);
               MoveToEx_(rotation, 50, 0, null);
               LineTo_(rotation, 60, 10); 
               LineTo_(rotation, 50, 20);           
               MoveToEx_(rotation, 20, 0, null);
               LineTo_(rotation, 20, 10); 
               MoveToEx_(rotation, 30, 20, null);
               LineTo_(rotation, 30, 10);  
               MoveToEx_(rotation, 40, 0, null);
               LineTo_(rotation, 40, 10); 
               break;
            // Models 1 to 10 share a diamond with corners (10,20), (30,40), (50,20) and (30,0) and
            // leads to x 0 and x 60 at y 20, the two points getconnexion___ reports; the cases
            // differ only in the marks added inside or around it.
            case 1:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 25, 35, null);
               LineTo_(rotation, 35, 35);
               MoveToEx_(rotation, 25, 5, null);
               LineTo_(rotation, 35, 5);
               break;
            // Model 2 adds a dashed vertical line on x 30 in four 5-unit dashes.
            case 2:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 30, 40, null);
               LineTo_(rotation, 30, 35);
               MoveToEx_(rotation, 30, 30, null);
               LineTo_(rotation, 30, 25);
               MoveToEx_(rotation, 30, 20, null);
               LineTo_(rotation, 30, 15);
               MoveToEx_(rotation, 30, 10, null);
               LineTo_(rotation, 30, 5);
            break;
            case 3:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 30, 40, null);
               LineTo_(rotation, 30, 35);
               MoveToEx_(rotation, 30, 30, null);
               LineTo_(rotation, 30, 25);
               MoveToEx_(rotation, 30, 20, null);
               LineTo_(rotation, 30, 15);
               // These dashes continue up to y -8, above the 0 to 40 frame that getproperties___
               // reports.
               MoveToEx_(rotation, 30, 00, null);
               LineTo_(rotation, 30, -3);
               MoveToEx_(rotation, 30, -5, null);
               LineTo_(rotation, 30, -8);
               MoveToEx_(rotation, 20, 10, null);
               LineTo_(rotation, 40, 10);
               MoveToEx_(rotation, 24, 10, null);
               LineTo_(rotation, 30,4);
               LineTo_(rotation, 36, 10);
            break;
            case 4:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 30, 40, null);
               LineTo_(rotation, 30, 30);
            break;
            case 5:
               // Each row of pt holds one vertex as x, y for Polygon_.
               decimal[,] pt = new decimal[3, 2];
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               // Unlike the other diamond models, the lead continues straight through the diamond
               // from (10,20) to (60,20).
               LineTo_(rotation, 60, 20);
               // The black brush fills two triangles pointing at the top and bottom corners;
               // NULL_BRUSH is reselected before the outline shapes that follow so they stay
               // unfilled.
               ptr = GetStockObject(BLACK_BRUSH);
               SelectObject(ptr);
               pt[0,0] = 30;
               pt[0,1] = 0;
               pt[1,0] = 32;
               pt[1,1] = 10;
               pt[2,0] = 28;
               pt[2,1] = 10;
               Polygon_(rotation, pt, 3);
               pt[0,0] = 30;
               pt[0,1] = 40;
               pt[1,0] = 32;
               pt[1,1] = 30;
               pt[2,0] = 28;
               pt[2,1] = 30;
               Polygon_(rotation, pt, 3);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 30, 0, null);
               LineTo_(rotation, 30, 30);
               MoveToEx_(rotation, 15, 15, null);
               LineTo_(rotation, 15, 0);
               LineTo_(rotation, 10, -5);
               LineTo_(rotation, 20, -5);
               LineTo_(rotation, 15, 0);
               MoveToEx_(rotation, 45, 15, null);
               LineTo_(rotation, 45, 0);
               LineTo_(rotation, 40, 0);
               LineTo_(rotation, 45, -5);
               LineTo_(rotation, 50, 0);
               LineTo_(rotation, 45, 0);
               break;               
            case 6:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 30, 40, null);
               LineTo_(rotation, 30, 35);
               MoveToEx_(rotation, 30, 30, null);
               LineTo_(rotation, 30, 25);
               MoveToEx_(rotation, 30, 20, null);
               LineTo_(rotation, 30, 16);
               MoveToEx_(rotation, 14, 16, null);
               LineTo_(rotation, 46, 16);
               MoveToEx_(rotation, 30, 00, null);
               LineTo_(rotation, 30, -10);
            break;
            case 7:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               ptr = GetStockObject(BLACK_BRUSH);
               SelectObject(ptr);
               // Filled dot of diameter 4 at the diamond centre (30,20).
               Ellipse_(rotation, 28, 18, 32, 22);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 14, 16, null);
               LineTo_(rotation, 46, 16);
               MoveToEx_(rotation, 30, 00, null);
               LineTo_(rotation, 30, -10);
            break;
            case 8:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               ptr = GetStockObject(BLACK_BRUSH);
               SelectObject(ptr);
               Ellipse_(rotation, 28, 18, 32, 22);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 14, 16, null);
               LineTo_(rotation, 46, 16);
               MoveToEx_(rotation, 18, 16, null);
               LineTo_(rotation, 30, 4);
               LineTo_(rotation, 42, 16);
               MoveToEx_(rotation, 30, 00, null);
               LineTo_(rotation, 30, -10);
            break;
            case 9:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               ptr = GetStockObject(BLACK_BRUSH);
               SelectObject(ptr);
               Ellipse_(rotation, 28, 18, 32, 22);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 30, 0, null);
               LineTo_(rotation, 30, -10);
            break;
            case 10:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               LineTo_(rotation, 30, 40);
               LineTo_(rotation, 50, 20); 
               LineTo_(rotation, 30, 00);
               LineTo_(rotation, 10, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               MoveToEx_(rotation, 14, 16, null);
               LineTo_(rotation, 46, 16);
               MoveToEx_(rotation, 20, 30, null);
               LineTo_(rotation, 20, 27);
               MoveToEx_(rotation, 20, 24, null);
               LineTo_(rotation, 20, 21);
               MoveToEx_(rotation, 20, 18, null);
               LineTo_(rotation, 20, 15); 
               MoveToEx_(rotation, 40, 30, null);
               LineTo_(rotation, 40, 27);
               MoveToEx_(rotation, 40, 24, null);
               LineTo_(rotation, 40, 21);
               MoveToEx_(rotation, 40, 18, null);
               LineTo_(rotation, 40, 15);
               MoveToEx_(rotation, 30, 00, null);
               LineTo_(rotation, 30, -10);
            break;
            case 11:
            // Models 11 and 13 draw a circle of radius 15 centred at (35,20) with one lead from x
            // 0 to its left edge; model 11 adds a cross, model 13 three bands of three horizontal
            // lines.
            case 13:
               SelectObject(staticpen);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 20, 20);
               Ellipse_(rotation, 20, 5, 50, 35);
               if (D.model___==11)
                  {
                   MoveToEx_(rotation, 25, 10, null);
                   LineTo_(rotation, 45, 30);
                   MoveToEx_(rotation, 25, 30, null);
                   LineTo_(rotation, 45, 10);
                   }
               else
                   {
                   MoveToEx_(rotation, 20, 20, null);
                   LineTo_(rotation, 50, 20);
                   MoveToEx_(rotation, 20, 19, null);
                   LineTo_(rotation, 50, 19);
                   MoveToEx_(rotation, 20, 21, null);
                   LineTo_(rotation, 50, 21);
                   MoveToEx_(rotation, 23, 11, null);
                   LineTo_(rotation, 47, 11);
                   MoveToEx_(rotation, 22, 12, null);
                   LineTo_(rotation, 48, 12);
                   MoveToEx_(rotation, 22, 13, null);
                   LineTo_(rotation, 48, 13);
                   MoveToEx_(rotation, 23, 29, null);
                   LineTo_(rotation, 47, 29);
                   MoveToEx_(rotation, 22, 28, null);
                   LineTo_(rotation, 48, 28);
                   MoveToEx_(rotation, 22, 27, null);
                   LineTo_(rotation, 48, 27);
                   }
                 break;
             case 12:
                // Model 12 draws a dial with a needle; this needle code is repeated for model 14
                // and in visudraw___, so a change must be made in all three places.
                decimal[,] pt1 = new decimal[3, 2];
                double hlp = 3.1415926535;
                Int32 u = 0, v = 0;
                SelectObject(staticpen);
                ptr = GetStockObject(NULL_BRUSH);
                SelectObject(ptr);
                MoveToEx_(rotation, 0, 20, null);
                LineTo_(rotation, 20, 20);
                Ellipse_(rotation, 20, 5, 50, 35);
                // Needle angle in radians is ((fetat1___ * 13) / 1000 + 1) * pi / 8: with
                // fetat1___ = 0 it is pi/8, so u = (Int32)13.07 = 13 and v = (Int32)5.41 = 5, and
                // the needle runs from (48,25) to (22,15). Every 1000 units turn it by 13 * pi /
                // 8.
                u = (Int32)(14.15 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1) * hlp / 8.0 ));
                v = (Int32)(14.15 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1) * hlp / 8.0 ));
                MoveToEx_(rotation, 35 + u, 20+ v, null);
                LineTo_(rotation, 35 - u, 20 - v);
                ptr = GetStockObject(BLACK_BRUSH);
                SelectObject(ptr);
                // Arrowhead at the (35 - u, 20 - v) end; its other two corners lie on radius 11 at
                // pi/32 either side of the needle, and each Int32 cast truncates toward zero.
                pt1[0,0] = 35 - u;  pt1[0,1] = 20 - v;
                pt1[1,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1.25) * hlp / 8.0 ));
                pt1[1,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1.25) * hlp / 8.0 ));
                pt1[2,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 0.75) * hlp / 8.0 ));
                pt1[2,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 0.75) * hlp / 8.0 ));
               Polygon_(rotation, pt1, 3);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               break;
            case 14:
               // Model 14 uses the same dial but two leads at y 10 and y 30, matching its
               // connection points (0,10) and (0,30).
               decimal[,] pt2 = new decimal[3, 2];
               double hlp1 = 3.1415926535;
               Int32 u1 = 0, v1 = 0;
               SelectObject(staticpen);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               MoveToEx_(rotation, 0, 10, null);
               LineTo_(rotation, 25, 10);
               MoveToEx_(rotation, 0, 30, null);
               LineTo_(rotation, 25, 30);
               Ellipse_(rotation, 20, 5, 50, 35);
               u1 = (Int32)(14.15 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1) * hlp1 / 8.0 ));
               v1 = (Int32)(14.15 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1) * hlp1 / 8.0 ));
               MoveToEx_(rotation, 35 + u1, 20+ v1, null);
               LineTo_(rotation, 35 - u1, 20 - v1);
               ptr = GetStockObject(BLACK_BRUSH);
               SelectObject(ptr);
               pt2[0,0] = 35 - u1;  pt2[0,1] = 20 - v1;
               pt2[1,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1.25) * hlp1 / 8.0 ));
               pt2[1,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1.25) * hlp1 / 8.0 ));
               pt2[2,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 0.75) * hlp1 / 8.0 ));
               pt2[2,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 0.75) * hlp1 / 8.0 ));
               Polygon_(rotation, pt2, 3);
               ptr = GetStockObject(NULL_BRUSH);
               SelectObject(ptr);
               break;
            // Model 15: half of the ellipse bounded by (10,0) and (50,40) between the two leads,
            // the half chosen by SetArcDirection_ with 1.
            case 15:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               SetArcDirection_(rotation, 1);
               Arc_(rotation, 10, 0, 50, 40, 10, 20, 50, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
               break;
            // Model 16: circle of radius 20 at (30,20) plus two arcs between (7,20) and (53,20),
            // drawn with direction 1 and then 0.
            case 16:
               MoveToEx_(rotation, 0, 20, null);
               LineTo_(rotation, 10, 20);
               Ellipse_(rotation, 10, 0, 50, 40);
               SetArcDirection_(rotation, 1);
               Arc_(rotation, 07, -28, 53, 10, 07, 20, 53, 20);
               SetArcDirection_(rotation, 0);
               Arc_(rotation, 07, 68, 53, 30, 07, 20, 53, 20);
               MoveToEx_(rotation, 50, 20, null);
               LineTo_(rotation, 60, 20);
            break; 
            }
        return;
    }

    /// <summary>
    /// Divides by 0.0689476; for example 1 gives about 14.50 and 4 gives about 58.02.
    /// </summary>
    double bartopsi(double v)
    {
        return v / 0.0689476;
    }


        /// <summary>
        /// A color whose three bytes are all zero is replaced by the fixed default, so such a color
        /// is never kept after loading.
        /// </summary>
        public override void afterloadinit___()
        {
                if (D.color___ == 0) D.color___ = 16776960;
        }
        /// <summary>
        /// Paints the state-dependent parts over draw___'s outline: lead colors from the port
        /// states, the fill of models 11 and 13, and the dial text and needle of models 12 and 14.
        /// </summary>
        public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
        {
            gdiobj ptr;
            // Clearing bit 1 marks the state layer as drawn; run___ sets it again when a state
            // changes.
            D.pleaseredraw___ &= 253;
            switch (D.model___)
            {
              // Model 0 always draws its lead with falsepen, whatever the state.
              case 0:
               SelectObject(falsepen);
               MoveToEx_(rotation, 0, 10, null);
               LineTo_(rotation, 10, 10);
               break;
              case 1:
              case 2:
              case 3:
              case 4:
              case 5:
              case 6:
              case 7:
              case 8:
              case 9:
              case 10:
              case 16:
                   // A state of -1 selects unknowpen, 0 falsepen and any other value truepen; the
                   // left lead follows etat1___, the right lead etat2___.
                   if (D.etat1___ == -1) SelectObject(unknowpen);
                      else if (D.etat1___ == 0) SelectObject(falsepen);
                      else SelectObject(truepen);
                   MoveToEx_(rotation, 0, 20, null);
                   LineTo_(rotation, 10, 20);
                   if (D.etat2___ == -1) SelectObject(unknowpen);
                      else if (D.etat2___ == 0) SelectObject(falsepen);
                      else SelectObject(truepen);
                   MoveToEx_(rotation, 50, 20, null);
                   LineTo_(rotation, 60, 20);
                  break;
              case 11:
              case 13:
                         // Only a positive state fills the circle; otherwise the ellipse below is
                         // filled with whatever brush is already selected.
                         if (D.etat1___ > 0)
                         {
                          uint r = (uint) ((D.color___)        & 0xff);
                          uint gg =(uint) ((D.color___ >>  8) & 0xff); 
                          uint b = (uint) ((D.color___ >> 16) & 0xff);                         
                          // Each component is scaled by the state and clamped to 1: with etat1___
                          // = 1 and a red byte of 128, fr = 128 / 255 ≈ 0.50; the clamp only acts
                          // when etat1___ is above 1.
                          float fr = (float)r * D.etat1___ / 255;
                          if (fr > 1) fr = 1;
                          float fg = (float)gg * D.etat1___ / 255;
                          if (fg > 1) fg = 1;
                          float fb = (float)b * D.etat1___ / 255;
                          if (fb > 1) fb = 1;
                          Color C = new Color(fr, fg, fb, 1);
                          gdiobj hBrush = new gdiobj(2, C);
                          SelectObject(hBrush);
                        }
                      // The fill is drawn with NULL_PEN first, then the outline is redrawn with
                      // BLACK_PEN so the fill does not cover it.
                      SelectObject(GetStockObject(NULL_PEN));
                      Ellipse_(rotation, 20, 5, 50, 35);
                      if (D.etat1___ > 0) SelectObject(truepen);
                         else SelectObject(falsepen);
                      MoveToEx_(rotation, 0, 20, null);
                      LineTo_(rotation, 20, 20);
                      SelectObject(GetStockObject(BLACK_PEN));
                      Ellipse_(rotation, 20, 5, 50, 35);
                       if (D.model___==11)
                          {
                           MoveToEx_(rotation, 25, 10, null);
                           LineTo_(rotation, 45, 30);
                           MoveToEx_(rotation, 25, 30, null);
                           LineTo_(rotation, 45, 10);
                           }
                       else
                           {
                           MoveToEx_(rotation, 20, 20, null);
                           LineTo_(rotation, 50, 20);
                           MoveToEx_(rotation, 20, 19, null);
                           LineTo_(rotation, 50, 19);
                           MoveToEx_(rotation, 20, 21, null);
                           LineTo_(rotation, 50, 21);
                           MoveToEx_(rotation, 23, 11, null);
                           LineTo_(rotation, 47, 11);
                           MoveToEx_(rotation, 22, 12, null);
                           LineTo_(rotation, 48, 12);
                           MoveToEx_(rotation, 22, 13, null);
                           LineTo_(rotation, 48, 13);
                           MoveToEx_(rotation, 23, 29, null);
                           LineTo_(rotation, 47, 29);
                           MoveToEx_(rotation, 22, 28, null);
                           LineTo_(rotation, 48, 28);
                           MoveToEx_(rotation, 22, 27, null);
                           LineTo_(rotation, 48, 27);
                           }
                     break;
                  case 12:
                  case 14: 
                         // The value text is drawn inside a 120 by 120 rectangle at the origin
                         // with the flags passed as is.
                         string txt = "";
                         asi.Rect rc = new asi.Rect();
                         rc.left = 0;
                         rc.right = 120;
                         rc.top = 0;
                         rc.bottom = 120;
                         SetBkMode(0);                        

                         // With fetat1___ = 400 the text is 4000.00hPa, 0.40Mpa, 4.00bar or
                         // 58.02psi; ToString uses the current culture's decimal separator.
                         switch (D.unit___)
                           {
                           case 1: txt = (D.fetat1___*10).ToString("0.00") + "hPa";break;
                           case 0: txt = (D.fetat1___/1000).ToString("0.00") + "Mpa";break;
                           case 2: txt = (D.fetat1___/100).ToString("0.00") + "bar";break;
                           case 3: txt = (bartopsi(D.fetat1___/100)).ToString("0.00") + "psi";break;
                           }
                        SetTextColor((UInt32)RGB(0,0,0));
                        DrawText_(rotation, txt, txt.Length, ref rc, 293); 
                        SelectObject(GetStockObject(BLACK_PEN));
                        // Same needle as draw___, drawn again so it follows the current fetat1___.
                        decimal[,] pt1 = new decimal[3, 2];
                        double hlp = 3.1415926535;
                        Int32 u = 0, v = 0;
                        Ellipse_(rotation, 20, 5, 50, 35);
                        u = (Int32)(14.15 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1) * hlp / 8.0 ));
                        v = (Int32)(14.15 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1) * hlp / 8.0 ));
                        MoveToEx_(rotation, 35 + u, 20+ v, null);
                        LineTo_(rotation, 35 - u, 20 - v);
                        ptr = GetStockObject(BLACK_BRUSH);
                        SelectObject(ptr);
                        pt1[0,0] = 35 - u;  pt1[0,1] = 20 - v;
                        pt1[1,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 1.25) * hlp / 8.0 ));
                        pt1[1,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 1.25) * hlp / 8.0 ));
                        pt1[2,0] = 35 - (Int32)(11.0 * Math.Cos(((D.fetat1___ * 13) / 1000 + 0.75) * hlp / 8.0 ));
                        pt1[2,1] = 20 - (Int32)(11.0 * Math.Sin(((D.fetat1___ * 13) / 1000 + 0.75) * hlp / 8.0 ));
                       Polygon_(rotation, pt1, 3);

                       ptr = GetStockObject(NULL_BRUSH);
                       SelectObject(ptr);
                   break;
                 case 15:
                   // Model 15 uses truepen only when etat1___ is exactly 1, so -1 and 0 both give
                   // falsepen, and it ignores etat2___.
                   if (D.etat1___ == 1)  SelectObject(truepen);else SelectObject(falsepen);
                   MoveToEx_(rotation, 0, 20, null);
                   LineTo_(rotation, 10, 20);
                   SetArcDirection_(rotation, 1);
                   Arc_(rotation, 10, 0, 50, 40, 10, 20, 50, 20);
                   MoveToEx_(rotation, 50, 20, null);
                   LineTo_(rotation, 60, 20);
                break;
            }
            return;
        }

        /// <summary>
        /// The counter is incremented before the test, so every 20th call flips etat1___: 0 becomes
        /// 1, and 1 or -1 become 0. No redraw bit is set here.
        /// </summary>
        public override void animate___()
        {
            if (++gcount___ >= 20)
           {
            D.etat1___ = D.etat1___ == 0 ? 1 : 0;
            gcount___ = 0;
           }
        }

        /// <summary>
        /// Reads inputs from matrixin and writes matrixout and matrixwrite at index 0, so the
        /// caller's arrays must hold at least as many entries as the model uses.
        /// </summary>
        public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
        {
          switch (D.model___)
            {
              // Model 0 reads no input and leaves its state unchanged.
              case 0:
               matrixwrite[0] = 1;
               matrixout[0] = 0;
               break;
              case 1:
              case 2:
              case 3:
              case 4:
              case 5:
              case 6:
              case 7:
              case 8:
              case 9:
              case 10:
              case 16:
              case 15:
                    // Two-port models test input 0 for etat1___ and input 1 for etat2___.
                    matrixwrite[0] = 2;
                    matrixout[0] = 1;
                    {
                      // With the default threshold 400, an input of 399.9 gives 0 and 400 gives 1.
                      int e1p = matrixin[0] >= D.seuilpression___ ? 1 : 0;
                      int e2p = matrixin[1] >= D.seuilpression___ ? 1 : 0;
                      // Only a change sets the redraw bits, so a steady input causes no repaint;
                      // the initial -1 makes the first run always count as a change.
                      if (e1p != D.etat1___)
                            {
                            D.etat1___ = e1p;
                            D.pleaseredraw___ |= 3;
                            }
                      if (e2p != D.etat2___)
                            {
                            D.etat2___ = e2p;
                            D.pleaseredraw___ |= 3;
                            }
                    }
                break;
              // Models 11 and 13 test only input 0.
              case 11:
              case 13:
                     {
                      int e1p = matrixin[0] >= D.seuilpression___ ? 1 : 0;
                      if (D.etat1___ != e1p)
                            {
                            D.etat1___ = e1p;
                            D.pleaseredraw___ |= 3;
                            }
                    }
                     break;
             // Redraw is requested only when the value moves by more than 0.009, so smaller drifts
             // keep the old picture while fetat1___ still tracks the input.
             case 12:
                {
                 double ep = D.fetat1___;
                 D.fetat1___ = matrixin[0];
                 if (Math.Abs(D.fetat1___ - ep) > 0.009)
                    {
                     D.pleaseredraw___ |= 3;
                    }
                 }
               break;
             case 14:
                {
                 double ep = D.fetat1___;
                 // The absolute difference makes the reading independent of which input is higher:
                 // 500 and 300 give 200, and so do 300 and 500.
                 D.fetat1___ = Math.Abs(matrixin[0] - matrixin[1]);
                 if (Math.Abs(D.fetat1___ - ep) > 0.009)
                    {
                     D.pleaseredraw___ |= 3;
                    }
                 }
               break;
             }
            return;
        }

        /// <summary>
        /// Fills the connection points from index 0 and stores their count in nconnexion[0]; the
        /// caller's arrays need room for two points. A model outside 0 to 16 reports zero points.
        /// </summary>
        public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
        {
            uint i = 0;
    
        switch (D.model___)
            {
              case 0:
                connexiontype[i] = 1;
                connexionsx[i] = 0;
                connexionsy[i] = 10;
                i++;
                break;
              case 1:
              case 2:
              case 3:
              case 4:
              case 5:
              case 6:
              case 7:
              case 8:
              case 9:
              case 10:
              case 15:
              case 16:
                connexiontype[i] = 1;
                connexionsx[i] = 0;
                connexionsy[i] = 20;
                i++;
                connexiontype[i] = 1;
                connexionsx[i] = 60;
                connexionsy[i] = 20;
                i++;
                break;
              case 12:
              case 11:
              case 13:
                connexiontype[i] = 1;
                connexionsx[i] = 0;
                connexionsy[i] = 20;
                i++;
                break;
               case 14:
                connexiontype[i] = 1;
                connexionsx[i] = 0;
                connexionsy[i] = 10;
                i++;
                connexiontype[i] = 1;
                connexionsx[i] = 0;
                connexionsy[i] = 30;
                i++;
                break;
              }
            nconnexion[0] = (int)i;
        }
        /// <summary>
        /// Returns 1 when the property was answered, 0 for an unknown id, and -1 for 1719109785.
        /// </summary>
        public override int getproperties___(int propertie, ref System.Object value)
        {
          switch (propertie)
          {
              case 1342177279:
                  value = D.pleaseredraw___;
                  return 1;
              case 1719109785:
                 return -1;
              case 0:
                  value = D.largeur___;
                  return 1;
              case 1:
                  // With the default height 20 this reports 20 for model 0 and 40 for the rest;
                  // for a model outside 0 to 16, value is left as passed in but 1 is still
                  // returned.
                  switch (D.model___)
                  {
                      case 0:
                          {
                              value = D.hauteur___;
                              break;
                          }
                      case 1:
                      case 2:
                      case 3:
                      case 4:
                      case 5:
                      case 6:
                      case 7:
                      case 8:
                      case 9:
                      case 10:
                      case 11:
                      case 12:
                      case 13:
                      case 14:
                      case 15:
                      case 16:
                          {
                              value = D.hauteur___ * 2;
                              break;
                          }
                  }
                  return 1;
              case 2:
                  // Returned boxed as uint, while setproperties___ expects a boxed int for the
                  // same property.
                  value = (uint)D.selectionne___;
                  return 1;
              case 3:
                  value = 0;
                  return 1;
              case 4:
                  value = (int)D.rotation___;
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
        /// Returns 1 when the value was applied and 0 for properties 0 and 1 and for unknown ids.
        /// Each value must be boxed as the exact type it is cast to, or unboxing throws
        /// InvalidCastException.
        /// </summary>
        public override int setproperties___(int propertie, System.Object value)
        {
            switch (propertie)
            {
                case 0:
                    break;
                case 1: // hauteur
                    break;
                case 2:
                    D.selectionne___ = (int) value;
                    return 1;
                case 3:
                    return 1;
                case 4:
                    D.rotation___ = (UInt32)(int) value;
                    return 1;
                case 5:
                    D.posx___ = (int) value;
                    return 1;
                case 6:
                    D.posy___ = (int) value;
                    return 1;
                // The unit can be set here, but getproperties___ has no matching case to read it
                // back.
                case 512:
                    D.unit___ = (int)value;
                    return 1;
                case 7:
                    D.ref___ = (System.Char[]) value;
                    return 1;
                case 8:
                    D.desi___ = (System.Char[]) value;
                    return 1;
                case 9:
                    D.fourni___ = (System.Char[]) value;
                    return 1;
                // The caller can overwrite all redraw bits at once through this id, the same one
                // getproperties___ reads them from.
                case 1342177279:
                    D.pleaseredraw___ = (int) value;
                    return 1;
                default:
                    break;
            }
            return 0;
        }


        /// <summary>
        /// No clickable zones are reported, and mouseevent___ below ignores every event.
        /// </summary>
        public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)

        {
            nactionzones[0] = 0;
        }

        /// <summary>
        /// Relies on dllinit___ having allocated lastvalues___, since it writes into that array
        /// without creating it.
        /// </summary>
        public override void init___()
        {
          D.pleaseredraw___ |= 1;
          for(int i=0;i<100;i++) D.lastvalues___[i] = 0;
          D.etat1___ = -1;
          D.etat2___ = -1;
          D.seuilpression___ = 400;
          // The display unit is whatever getdefunit___ returns for 1, overriding the -1 from
          // dllinit___.
          D.unit___ = getdefunit___(1);
        }

        public override void mouseevent___(int _event, int zone)
        {
            return;
        }


        /// <summary>
        /// Sets the default size, measures the marshalled layout, allocates an unmanaged block of
        /// that size and copies D into it, returning the block and its size through datasize.
        /// </summary>
        public override System.IntPtr dllinit___(asi asi, ref UInt32 datasize)

        {
            IntPtr ptr;
            gasi = asi;
            D.hauteur___ = 20;
            D.largeur___ = 60;
            // Marshal.SizeOf gives the size of the marshalled layout, not of the managed object.
            datasize = (UInt32)Marshal.SizeOf(D);
            ptr = Marshal.AllocHGlobal((int)datasize);
            // The copy is made before the fields below are assigned, so those values reach the
            // block only on a later validatedata___(true).
            Marshal.StructureToPtr(D, ptr, false);
            D.etat1___ = -1;
            D.etat2___ = -1;
            D.color___ = RGB(255, 255, 0);
            D.unit___ = -1;
            D.desi___ = new char[512];
            D.ref___ = new char[512];
            D.fourni___ = new char[512];
            D.lastvalues___ = new double[100];
            // Kept so validatedata___ can copy to and from the same block.
            acodata = ptr;
            return ptr;
        }


        /// <summary>
        /// With read true, D is written into the unmanaged block; with false, the block's contents
        /// are copied into the existing D object.
        /// </summary>
        public override void validatedata___(Boolean read)
        {
            IntPtr ptr;
            ptr = acodata;
            if (read)
            {
                Marshal.StructureToPtr(D, ptr, false);
            }
            else
            {
                Marshal.PtrToStructure(ptr, D);
            }
            return;
        }

 /// <summary>
 /// The caller's list is replaced by a new one, which holds one pressure entry for models 12 and 14
 /// and is empty for every other model.
 /// </summary>
 public override void getmonitoringvariables___(ref List<monotoringvariable> mvs)
 {
     mvs = new List<monotoringvariable>();
     monotoringvariable mv = default(monotoringvariable);

     if ((D.model___ == 12)||(D.model___ == 14))
       {
        mv.name = "Pressure";
        mv.unitname = "[PU]";
        mv.techno = 1;
        mv.coef = 1;

        mvs.Add(mv);
       }
 }


   /// <summary>
   /// Only index 0 of models 12 and 14 returns a value, converted with the same unit rules as
   /// visudraw___'s text: 400 in unit 2 gives 4.0. Any other case, including a unit outside 0 to 3,
   /// returns 0.
   /// </summary>
   public override double getmeasure(int index)
   {
    if (index == 0)
      {
       if ((D.model___ == 12)||(D.model___ == 14))
        {
         double v = 0;
         switch (D.unit___)
           {
           case 1: v = D.fetat1___*10;break;
           case 0: v = D.fetat1___/1000;break;
           case 2: v = D.fetat1___/100;break;
           case 3: v = bartopsi(D.fetat1___/100);break;
           }
           return v;
         }
      }

    return 0;
   }

 /// <summary>
 /// Reports the current model and the model count; the returned object carries no settings.
 /// </summary>
 public override object getconf___(out uint model, out int nmodel)
        {
            properties P = new properties();
            model = D.model___; nmodel = NMODELS;
            return P;
        }
 /// <summary>
 /// Returns 2 when the model changed and 0 otherwise; the P argument is not read.
 /// </summary>
 public override int setconf___(uint model, object P)
        {
            int rc = 0;
            // UInt32.MaxValue leaves the model unchanged; any other value is stored as given, and
            // one outside 0 to 16 then matches no drawing, simulation or connection case.
            if ((model != UInt32.MaxValue) && (D.model___ != model))
            {
                // Setting bits 0 to 3 requests both the static and the state redraw, since the
                // symbol has changed.
                D.pleaseredraw___ |= 15;
                D.model___ = model;
                rc |= 2;
            }
            return rc;
        }          
        }
