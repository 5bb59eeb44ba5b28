/*
 * Simulates one of ten switching components, chosen by `model___`. The components are pressure
 * switches (0, 1, 8, 9), a pass gate (2), timers (3, 4, 6, 7) and a counter (5). The host drives
 * the component through the overridden `asiobj` methods, and all state lives in `D`. `run___`
 * reads `matrixin`, writes `matrixout` and `matrixwrite` or raises `yfastevent___`, and updates
 * `value___` and the cached levels `v1`–`v4`. `draw___` paints the fixed symbol and `visudraw___`
 * overlays the live state, each clearing its own bit of `pleaseredraw___`, which `run___` and
 * `setconf___` set again. `dllinit___` must run first: it stores `gasi`, sets defaults and
 * allocates `acodata`, which `validatedata___` later syncs with `D`.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;

public class asi_dethydr : lorvenor.asi.asiobj {
    /// <summary>
    /// These are used only as case labels in `mouseevent___`, and every branch there is empty.
    /// </summary>
    const int mMOVE = 0, mUP = 1, mDOWN = 2; // mouseevent___ codes (asi.loop sends 1 for up, 2 for down)

    [ StructLayout ( LayoutKind.Sequential , Pack=8 ) ]
    public class datas {
        public int posx___ ;
        public int posy___ ;
        /// <summary>
        /// Stored and returned through properties 4 only; the draw methods use the rotation passed
        /// in as their argument, not this field.
        /// </summary>
        public int rotation___ ;
        /// <summary>
        /// Selects the branch in every switch of this class; values above 9 match no case, so
        /// nothing is drawn, run or connected.
        /// </summary>
        public uint model___ ;
        public uint instance___ ;
        /// <summary>
        /// Set by `init___` to 60 or 40 wide and 60 high. `setproperties___` refuses ids 0 and 1,
        /// so these can only be read from outside.
        /// </summary>
        public uint largeur___ ;
        public uint hauteur___ ;
        public uint selectionne___ ;
        /// <summary>
        /// Main output state. For switches it is the contact position, for the gate and timers 1
        /// means active, and for model 5 it is the current count.
        /// </summary>
        public int value___ ;
        [ MarshalAs ( UnmanagedType.ByValArray , SizeConst = 512 ) ] 
        public char [ ] desi___ ;
        [ MarshalAs ( UnmanagedType.ByValArray , SizeConst = 512 ) ] 
        public char [ ] ref___ ;
        [ MarshalAs ( UnmanagedType.ByValArray , SizeConst = 512 ) ] 
        public char [ ] fourni___ ;
        /// <summary>
        /// Threshold compared against `matrixin[3]` by models 0, 1, 8 and 9, and against
        /// `matrixin[2]` by model 2. `dllinit___` sets it to 400, the same value as the 0x190 level
        /// used elsewhere.
        /// </summary>
        public double seuilpression___ ;
        /// <summary>
        /// Snapshot of the inputs written by `run___` for `visudraw___`. Models 0, 1, 8 and 9 store
        /// raw levels that are compared with 12; the other models store 0/1 flags from a test of at
        /// least 0x190.
        /// </summary>
        public double v1___ ;
        public double v2___ ;
        public double v3___ ;
        /// <summary>
        /// Remaining delay in ticks for the timer models. It is reset to `dwTempoPred___` while the
        /// trigger is inactive and counts down to 0 while it is active.
        /// </summary>
        public uint dwTempoCount___ ;
        public uint dwTempoPred___ ;
        /// <summary>
        /// Tick value of the previous `run___` call, so each run subtracts only the interval since
        /// the last one.
        /// </summary>
        public uint dwLastTime___ ;
        /// <summary>
        /// Target count for model 5, set to 10 by `dllinit___`.
        /// </summary>
        public int countpred___ ;
        public double v4___ ;
        /// <summary>
        /// For model 5 this is the previous input-0 state used for edge detection; for models 0 and
        /// 1 in event mode it is the last value reported.
        /// </summary>
        public int lastvalue___ ;
        [ MarshalAs ( UnmanagedType.ByValArray , SizeConst = 512 ) ] 
        public char [ ] sym___ ;
        /// <summary>
        /// Output mode. At 0, `run___` writes `matrixout`; at 1, models 0, 1, 8 and 9 report
        /// through `yfastevent___` instead. Only property 1432778632 sets it to 1, and `init___`
        /// resets it to 0.
        /// </summary>
        public int valdalor___ ;
        /// <summary>
        /// Last ratio or status sent by `yfastevent___` for models 8 and 9; `init___` sets it to -1
        /// so the first comparison always differs.
        /// </summary>
        public double lastprc___ ;
        /// <summary>
        /// Bit flags: bit 0 is cleared by `draw___` and bit 1 by `visudraw___`. `run___` sets both
        /// bits (0x3) when `value___` changes, and `setconf___` sets the four low bits.
        /// </summary>
        public int pleaseredraw___ ;
        
    }
    /// <summary>
    /// `getD` hands out this same instance, and `validatedata___` fills it in place, so outside
    /// references to it stay current.
    /// </summary>
    public datas D = new datas();
    /// <summary>
    /// Empty placeholder; an instance is returned by `getconf___`.
    /// </summary>
    private class properties{}

    /// <summary>
    /// Call counter for `animate___`; it wraps to 0 at 100.
    /// </summary>
    private int gcount___ ;
    /// <summary>
    /// Unmanaged copy of `D`, sized by `Marshal.SizeOf` and allocated once in `dllinit___`.
    /// </summary>
    private IntPtr acodata ;
    
    public override object getD()
    {
        return( D );
    }

    /// <summary>
    /// Reported by `getconf___`; the switches here handle models 0 through 9.
    /// </summary>
    private static int NMODELS = 10 ;

    /// <summary>
    /// Paints the static symbol of the current model on a grid of about 60 units. Each terminal
    /// stub ends on a point that `getconnexion___` reports for the same model. Narrow models draw
    /// stubs to x = -10, left of their 40-wide box.
    /// </summary>
    public override void draw___(lorvenor.asi.gdiobj staticpen , lorvenor.asi.gdiobj mobilpen , lorvenor.asi.gdiobj connexionpen , int rotation )
    {
        // Clears only bit 0, leaving bit 1 for `visudraw___` to clear.
        D.pleaseredraw___&=0xfe ; 
        lorvenor.asi.resetminmax() ;
        switch (D.model___)
        {
         // Same body as model 8 plus a "~" mark. The stubs end at (30,0), (30,60), (60,40) and
         // (0,30), the four connection points of models 8 and 9.
         case 9 :
         { 
           lorvenor.asi.Rect texte = new lorvenor.asi.Rect();
           SetBkMode(0);
           texte.left = 35; texte.top = 10; texte.right = 45; texte.bottom = 50;
           DrawText_(rotation,"~",1,ref texte,37u );

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0xa,0xa,0x32, 0x32);
           MoveToEx_( rotation,0xa,0x32, null);
           LineTo_( rotation,0x32,0xa);

           MoveToEx_( rotation,10,25, null);
           LineTo_( rotation,15,30);
           LineTo_( rotation,0xa,35);

           MoveToEx_( rotation,30,45, null);
           LineTo_( rotation,40,45);
           LineTo_( rotation,40,40);
           LineTo_( rotation,50,40);

           MoveToEx_( rotation,15,15, null);
           LineTo_( rotation,40,15);
           MoveToEx_( rotation,25,15, null);
           LineTo_( rotation,20,13);
           MoveToEx_( rotation,25,15, null);
           LineTo_( rotation,20,17);


           MoveToEx_( rotation,30,15, null);
           LineTo_( rotation,35,13);
           MoveToEx_( rotation,30,15, null);
           LineTo_( rotation,35,17);



           MoveToEx_( rotation,30,0, null);
           LineTo_( rotation,30,10);
           MoveToEx_( rotation,30,50, null);
           LineTo_( rotation,30,60);

           MoveToEx_( rotation,50,40, null);
           LineTo_( rotation,60,40);

           MoveToEx_( rotation,0,30, null);
           LineTo_( rotation,10,30);
         }
         break;
         // Identical geometry to model 9 without the text mark.
         case 8 :
         { 
           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0xa,0xa,0x32, 0x32);
           MoveToEx_( rotation,0xa,0x32, null);
           LineTo_( rotation,0x32,0xa);

           MoveToEx_( rotation,10,25, null);
           LineTo_( rotation,15,30);
           LineTo_( rotation,0xa,35);

           MoveToEx_( rotation,30,45, null);
           LineTo_( rotation,40,45);
           LineTo_( rotation,40,40);
           LineTo_( rotation,50,40);

           MoveToEx_( rotation,15,15, null);
           LineTo_( rotation,40,15);
           MoveToEx_( rotation,25,15, null);
           LineTo_( rotation,20,13);
           MoveToEx_( rotation,25,15, null);
           LineTo_( rotation,20,17);


           MoveToEx_( rotation,30,15, null);
           LineTo_( rotation,35,13);
           MoveToEx_( rotation,30,15, null);
           LineTo_( rotation,35,17);



           MoveToEx_( rotation,30,0, null);
           LineTo_( rotation,30,10);
           MoveToEx_( rotation,30,50, null);
           LineTo_( rotation,30,60);

           MoveToEx_( rotation,50,40, null);
           LineTo_( rotation,60,40);

           MoveToEx_( rotation,0,30, null);
           LineTo_( rotation,10,30);
         }
         break;
         // Stubs end at (0,30), (60,20), (60,40) and (30,60), the connection points of models 0
         // and 1.
         case 0 :
         { 
           decimal [,] polygon = new decimal[3,2];

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0xa,0xa,0x32, 0x32);
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x28,0);
           LineTo_( rotation,0x14,0x3);
           LineTo_( rotation,0x28,0x7);
           LineTo_( rotation,0x14,0xa);
           MoveToEx_( rotation,0,0x1e, null);
           LineTo_( rotation,0x14,0x1e);
           MoveToEx_( rotation,0x28,0x14, null);
           LineTo_( rotation,0x3c,0x14);
           MoveToEx_( rotation,0x28,0x20, null);
           LineTo_( rotation,0x28,0x28);
           LineTo_( rotation,0x3c,0x28);
           MoveToEx_( rotation,0x1e,0x28, null);
           LineTo_( rotation,0x1e,0x3c);
           // Triangle with its apex at y = 34 above a base at y = 44, so it points up; model 1
           // moves the apex to y = 54.
           polygon[0,0] = 30;polygon[0,1] = 34;
           polygon[1,0] = 35;polygon[1,1] = 44;
           polygon[2,0] = 25;polygon[2,1] = 44;
           SelectObject( GetStockObject( BLACK_BRUSH ) );
           Polygon_( rotation,polygon,3 );
           // The lever runs to (40,20) toward output 1 when `value___` is nonzero, or to (45,37)
           // toward output 2 otherwise. This matches the 0↔1 and 0↔2 links in
           // `getlinkedconnexion___`.
           if (D.value___ != 0)
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,40,20);
           }
           else
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,45,37);
           }
         }
         break;
         // Differs from model 0 only in the triangle, whose apex at y = 54 lies below its base.
         case 1 :
         { 
           decimal [,] polygon = new decimal[3,2];

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0xa,0xa,0x32, 0x32);
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x28,0);
           LineTo_( rotation,0x14,0x3);
           LineTo_( rotation,0x28,0x7);
           LineTo_( rotation,0x14,0xa);
           MoveToEx_( rotation,0,0x1e, null);
           LineTo_( rotation,0x14,0x1e);
           MoveToEx_( rotation,0x28,0x14, null);
           LineTo_( rotation,0x3c,0x14);
           MoveToEx_( rotation,0x28,0x20, null);
           LineTo_( rotation,0x28,0x28);
           LineTo_( rotation,0x3c,0x28);
           MoveToEx_( rotation,0x1e,0x28, null);
           LineTo_( rotation,0x1e,0x3c);
           polygon[0,0] = 30;polygon[0,1] = 54;
           polygon[1,0] = 35;polygon[1,1] = 44;
           polygon[2,0] = 25;polygon[2,1] = 44;
           SelectObject( GetStockObject( BLACK_BRUSH ) );
           Polygon_( rotation,polygon,3 );
           if (D.value___ != 0)
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,40,20);
           }
           else
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,45,37);
           }
         }
         break;
         // Box of 40 by 40 with stubs at (20,0), (10,60) and (30,60); the third terminal gets a
         // small ellipse.
         case 2 :
         { 
           lorvenor.asi.Rect texte = new lorvenor.asi.Rect();

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0,0xa,0x28, 0x32);
           texte.left = 5; texte.top = 10; texte.right = 20; texte.bottom = 50;
           SetBkMode(0);
           DrawText_(rotation,"&",1,ref texte,37u );
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x14,0xa);
           MoveToEx_( rotation,0xa,0x32, null);
           LineTo_( rotation,0xa,0x3c);
           Ellipse_( rotation,0x1b,0x32, 0x21, 0x38);
           MoveToEx_( rotation,0x1e,0x38, null);
           LineTo_( rotation,0x1e,0x3c);
           MoveToEx_( rotation,0x17,0x25, null);
           LineTo_( rotation,0x1c,0x25);
           LineTo_( rotation,0x20,0x2b);
           LineTo_( rotation,0x25,0x2b);
         }
         break;
         // Body shared by the four timer models. Models 4 and 7 add an ellipse on the bottom stub,
         // while models 3 and 6 draw a plain stub.
         case 3 :
         case 4 :
         case 6 :
         case 7 :
         { 
           decimal [,] polygon = new decimal[3,2];
           lorvenor.asi.Rect texte = new lorvenor.asi.Rect();

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           MoveToEx_( rotation,20,0, null);
           LineTo_( rotation,20,10);
           Rectangle_( rotation,0,0xa,0x28, 0x32);
           if (((D.model___ == 3) || (D.model___ == 6)))
           { 
             MoveToEx_( rotation,20,50, null);
             LineTo_( rotation,20,60);
           }
           else
           { 
             Ellipse_( rotation,0x11,0x32, 0x17, 0x38);
             MoveToEx_( rotation,20,56, null);
             LineTo_( rotation,20,60);
           }
           MoveToEx_( rotation,-10,0x1e, null);
           LineTo_( rotation,0,0x1e);
           MoveToEx_( rotation,5,20, null);
           // This bar from x = 5 to x = 35 at y = 20 is the segment `visudraw___` splits into the
           // progress display.
           LineTo_( rotation,35,20);
           MoveToEx_( rotation,5,15, null);
           LineTo_( rotation,5,25);
           MoveToEx_( rotation,35,15, null);
           LineTo_( rotation,35,25);
           MoveToEx_( rotation,30,15, null);
           LineTo_( rotation,10,25);
           polygon[0,0] = 30;polygon[0,1] = 15;
           polygon[1,0] = 25;polygon[1,1] = 19;
           polygon[2,0] = 23;polygon[2,1] = 17;
           SelectObject( GetStockObject( BLACK_BRUSH ) );
           Polygon_( rotation,polygon,3 );
           texte.left = 3; texte.top = 10; texte.right = 13; texte.bottom = 50;
           SetBkMode(0);
           // Models 3 and 4 print "T" on the left and "0" on the right; models 6 and 7 swap the
           // two.
           DrawText_(rotation,(((D.model___ == 3) || (D.model___ == 4)) ? "T" : "0"),1,ref texte,37u );
           texte.left = 27; texte.top = 10; texte.right = 37; texte.bottom = 50;
           DrawText_(rotation,(((D.model___ == 3) || (D.model___ == 4)) ? "0" : "T"),1,ref texte,37u );
         }
         break;
         // Draws the box, the current count, the "C" and "R" labels and four stubs to (-10,30),
         // (20,0), (20,60) and (50,30).
         case 5 :
         { 
           lorvenor.asi.Rect texte = new lorvenor.asi.Rect();

           SelectObject(GetStockObject(NULL_BRUSH));
           SelectObject( staticpen);
           Rectangle_( rotation,0,0xa,0x28, 0x32);
           texte.left = 0; texte.top = 10; texte.right = 40; texte.bottom = 50;
           SetBkMode(0);
           string ok13 ;
           // The count drawn here is only refreshed because `run___` sets both redraw bits
           // whenever the count changes.
           ok13 = D.value___.ToString();
           DrawText_(rotation,ok13,ok13.Length,ref texte,37u );
           texte.left = 1; texte.right = 20;
           DrawText_(rotation,"C",1,ref texte,36u );
           texte.left = 20; texte.right = 39;
           DrawText_(rotation,"R",1,ref texte,38u );
           MoveToEx_( rotation,-10,0x1e, null);
           LineTo_( rotation,0,0x1e);
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x14,0xa);
           MoveToEx_( rotation,0x14,0x32, null);
           LineTo_( rotation,0x14,0x3c);
           MoveToEx_( rotation,0x28,0x1e, null);
           LineTo_( rotation,50,0x1e);
         }
         break;
        }
    }
    /// <summary>
    /// Redraws the live parts of the symbol over the static one. For each terminal it selects
    /// `truepen` or `falsepen` from `v1`–`v4`, `value___` or the timer state, then traces the same
    /// segment `draw___` drew.
    /// </summary>
    public override void visudraw___(lorvenor.asi.gdiobj truepen , lorvenor.asi.gdiobj falsepen , lorvenor.asi.gdiobj unknowpen , int rotation )
    {
        // Clears only bit 1, the counterpart of the bit cleared in `draw___`.
        D.pleaseredraw___&=0xfd ; 
        switch (D.model___)
        {
         case 8 :
         case 9 :
         { 
           // Raw levels below 12 count as false. Example: a `v1` of 11.9 draws with `falsepen` and
           // 12 draws with `truepen`.
           if (D.v1___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x1e,0, null);
           LineTo_( rotation,0x1e,0xa);

           if (D.v2___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x1e,0x32, null);
           LineTo_( rotation,0x1e,0x3c);

           if (D.v3___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x32,0x28, null);
           LineTo_( rotation,0x3c,0x28);

           // The reverse polarity of the other terminals: a nonzero `value___`, which `run___`
           // sets when `matrixin[3]` is under the threshold, draws the (0,30) stub false.
           if (D.value___ != 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0,0x1e, null);
           LineTo_( rotation,0xa,0x1e);
         }
         break;
         case 0 :
         case 1 :
         { 
           // The bottom terminal at (30,60) is drawn false while the contact is in position 1.
           if (D.value___ != 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x1e,0x28, null);
           LineTo_( rotation,0x1e,0x3c);

           // The pen chosen from `v1` also draws the lever below, so the lever takes input 0's
           // colour.
           if (D.v1___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0,0x1e, null);
           LineTo_( rotation,0x14,0x1e);
           if (D.value___ != 0)
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,40,20);
           }
           else
           { 
             MoveToEx_( rotation,20,30, null);
             LineTo_( rotation,45,37);
           }

           if (D.v2___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x28,0x14, null);
           LineTo_( rotation,0x3c,0x14);

           if (D.v3___ < 12)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x28,0x20, null);
           LineTo_( rotation,0x28,0x28);
           LineTo_( rotation,0x3c,0x28);
         }
         break;
         // Uses the 0/1 flags `run___` stores for model 2, not raw levels.
         case 2 :
         { 
           if (D.v1___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x14,0xa);

           if (D.v2___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0xa,0x32, null);
           LineTo_( rotation,0xa,0x3c);

           if (D.v3___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           Ellipse_( rotation,0x1b,0x32, 0x21, 0x38);
           MoveToEx_( rotation,0x1e,0x38, null);
           LineTo_( rotation,0x1e,0x3c);
         }
         break;
         case 3 :
         case 4 :
         case 6 :
         case 7 :
         { 
           double x = 0;

           if (D.v1___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x14,0xa);

           if (D.v2___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,-10,0x1e, null);
           LineTo_( rotation,0,0x1e);

           if (D.v3___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,20,50, null);
           LineTo_( rotation,20,60);
           // Operands are integers, so the division truncates. Example: preset 10000 and count
           // 2500 give 30*2500/10000 = 7 and x = 23, so `truepen` runs from 5 to 28 and `falsepen`
           // from 28 to 35. A full count draws the whole bar false, and a count of 0 draws it all
           // true.
           x = (30 - (((30) * (D.dwTempoCount___)) / (D.dwTempoPred___)));
           MoveToEx_( rotation,5,20, null);
           SelectObject( truepen);
           LineTo_( rotation,5+(int)(x),20);
           SelectObject( falsepen);
           LineTo_( rotation,35,20);
         }
         break;
         case 5 :
         { 
           lorvenor.asi.Rect texte = new lorvenor.asi.Rect();

           SelectObject(GetStockObject(NULL_BRUSH));
           // The box stays false until the count reaches `countpred___`.
           if (D.value___ < D.countpred___)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           Rectangle_( rotation,0,0xa,0x28, 0x32);
           texte.left = 0; texte.top = 10; texte.right = 40; texte.bottom = 50;
           SetBkMode(0);
           string ok13 ;
           ok13 = D.value___.ToString();
           DrawText_(rotation,ok13,ok13.Length,ref texte,37u );
           if (D.v1___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,-10,0x1e, null);
           LineTo_( rotation,0,0x1e);

           if (D.v2___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x14,0, null);
           LineTo_( rotation,0x14,0xa);

           if (D.v3___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x14,0x32, null);
           LineTo_( rotation,0x14,0x3c);

           // `v4` holds the flag for input 3, the reset terminal at (50,30).
           if (D.v4___ == 0)
           { 
             SelectObject( falsepen);
           }
           else
           { 
             SelectObject( truepen);
           }
           MoveToEx_( rotation,0x28,0x1e, null);
           LineTo_( rotation,50,0x1e);

         }
         break;
        }
    }
    /// <summary>
    /// Flips `value___` between 0 and 1 on every 100th call. It does not touch `pleaseredraw___`.
    /// </summary>
    public override void animate___()
    {
        gcount___ = (gcount___ + 1);
        if (gcount___ == 100)
        { 
           gcount___ = 0;
           D.value___ = (((D.value___ != 0)) ? (0) : (1));

        }

    }
    /// <summary>
    /// Computes one simulation step for the current model. It reads `matrixin` by connection index,
    /// writes the result into `matrixout` at the same index with a mode flag in `matrixwrite`, and
    /// sets redraw bits 0x3 whenever `value___` changes.
    /// </summary>
    public override void run___(int iEllapsed , ref double [ ] matrixin , ref double [ ] matrixout , ref int [ ] matrixwrite )
    {
        switch (D.model___)
        {
         // Model 9: `value___` is 0 when `matrixin[3]` is at or above `seuilpression___`, and 1
         // otherwise.
         case 9 :
         { 
           if (matrixin[3] >= D.seuilpression___)
           { 
             if (((D.value___ != 0)))
             { 
                 D.value___ = 0;
                 D.pleaseredraw___|=0x3;
             }
           }
           else
           { 
             if (((1 != D.value___)))
             { 
                 D.value___ = 1;
                 D.pleaseredraw___|=0x3;
             }
           }
           // Publishes the pressure scaled by 100 and truncated; for example 4.567 is written as
           // 456.
           if (((D.sym___[0]) != 0))
           { 
              quickvarwrite(D.sym___,((int)((matrixin[3] * 100))));
           }

           // The pressure ratio is clamped to 0..1 and used to interpolate output 2 between inputs
           // 0 and 1. Example: with threshold 400 and `matrixin[3]` of 200, x is 0.5; inputs 100
           // and 300 then give output 200.
           var x = matrixin[3] / D.seuilpression___;
           if (x > 1 )
           { 
             x = 1 ;
           }
           if (x < 0 )
           { 
             x = 0 ;
           }
           var y = matrixin[1] - matrixin[0];
           if (((D.valdalor___ == 0)))
           { 
              matrixout[2] = matrixin[0] + (y * x);
              matrixwrite[2] = 1;
           }

           // In event mode the ratio is sent only when it changes; because `init___` sets
           // `lastprc___` to -1, the first run always sends.
           if (((D.valdalor___ == 1) && (x != D.lastprc___)))
           { 
              yfastevent___(gasi,1,x);
              D.lastprc___ = x;
              D.pleaseredraw___ |= 2;
           }
           // Raw levels are kept for the below-12 test in `visudraw___`.
           D.v1___ = matrixin[0];
           D.v2___ = matrixin[1];
           D.v3___ = matrixin[2];
         }
         break;
         // Model 8 switches like model 9, but output 2 becomes the comparison of input 0 with
         // input 1. Example: with `value___` 1 and inputs 5 and 7, output is 0; with `value___` 0
         // it is 1.
         case 8 :
         { 
           // `status` is the inverse of `value___`: 1 at or above the threshold. It is what event
           // mode reports.
           double status = (0);



           if (matrixin[3] >= D.seuilpression___)
           { 
             if (((D.value___ != 0)))
             { 
                 D.value___ = 0;
                 D.pleaseredraw___|=0x3;
             }
             status = (1);
           }
           else
           { 
             if (((1 != D.value___)))
             { 
                 D.value___ = 1;
                 D.pleaseredraw___|=0x3;
             }
             status = (0);
           }
           if (((D.sym___[0]) != 0))
           { 
              quickvarwrite(D.sym___,((D.value___ == 0)) ? (0) : (1));
           }

           if (((D.valdalor___ == 0)))
           { 
              if (((D.value___ != 0)))
              { 
                 if (matrixin[0] < matrixin[1])
                 { 
                    matrixout[2] = (0);
                 }
                 else
                 { 
                    matrixout[2] = (1);
                 }
                 matrixwrite[2] = 2;
              }
              else
              { 
                 if (matrixin[0] < matrixin[1])
                 { 
                    matrixout[2] = (1);
                 }
                 else
                 { 
                    matrixout[2] = (0);
                 }
                 matrixwrite[2] = 2;
              }
           }

           // Reports `status` only on change, tracked in `lastprc___`.
           if (((D.valdalor___ == 1) && (status != D.lastprc___)))
           { 
              yfastevent___(gasi,1,status);
              D.pleaseredraw___ |= 2;
              D.lastprc___ = status;
           }
           D.v1___ = matrixin[0];
           D.v2___ = matrixin[1];
           D.v3___ = matrixin[2];
         }
         break;
         case 0 : 
         case 1 :
         { 
           // Model 0 sets `value___` to 1 at or above the threshold, and model 1 uses the opposite
           // sense.
           if (((0 == D.model___)))
           { 
             if (matrixin[3] >= D.seuilpression___)
             { 
               if (((1 != D.value___)))
               { 
                   D.value___ = 1;
                   D.pleaseredraw___|=0x3;
               }
             }
             else
             { 
               if (((D.value___ != 0)))
               { 
                   D.value___ = 0;
                   D.pleaseredraw___|=0x3;
               }
             }
           }
           else
           { 
             if (matrixin[3] >= D.seuilpression___)
             { 
               if (((D.value___ != 0)))
               { 
                   D.value___ = 0;
                   D.pleaseredraw___|=0x3;
               }
             }
             else
             { 
               if (((1 != D.value___)))
               { 
                   D.value___ = 1;
                   D.pleaseredraw___|=0x3;
               }
             }
           }
           if (((D.sym___[0]) != 0))
           { 
              quickvarwrite(D.sym___,((D.value___ == 0)) ? (0) : (1));
           }

           // Drives output 0 to 1 or 2 from the contact position. `v1`–`v3` are refreshed only in
           // this mode, so `visudraw___` keeps earlier levels while `valdalor___` is 1.
           if (((D.valdalor___ == 0)))
           { 
              if (((D.value___ != 0)))
              { 
                 matrixout[0] = (1);
                 matrixwrite[0] = 2;
              }
              else
              { 
                 matrixout[0] = (2);
                 matrixwrite[0] = 2;
              }
              D.v1___ = matrixin[0];
              D.v2___ = matrixin[1];
              D.v3___ = matrixin[2];
           }

           // `init___` leaves `value___` at 0 and `lastvalue___` at 1, so the first event-mode run
           // always reports.
           if (((D.valdalor___ == 1) && (D.value___ != D.lastvalue___)))
           { 
              yfastevent___(gasi,0,D.value___);
              D.lastvalue___ = D.value___;
           }
         }
         break;
         case 2 :
         { 
           // 0x190 is 400. Input 1 passes to output 0 only while input 1 is at least 400 and input
           // 2 is below the threshold. Example: input 1 of 500 and input 2 of 100 with threshold
           // 400 give output 500 and `value___` 1; otherwise output is 0.
           if ((matrixin[1] >= 0x190) && !(matrixin[2] >= D.seuilpression___))
           { 
              matrixout[0] = matrixin[1];
              matrixwrite[0] = 1;
              if (((1 != D.value___)))
              { 
                  D.value___ = 1;
                  D.pleaseredraw___|=0x3;
              }
           }
           else
           { 
              matrixout[0] = (0);
              matrixwrite[0] = 1;
              if (((D.value___ != 0)))
              { 
                  D.value___ = 0;
                  D.pleaseredraw___|=0x3;
              }
           }
           D.v1___ = (((matrixin[0] >= 0x190)) ? (1) : (0));
           D.v2___ = (((matrixin[1] >= 0x190)) ? (1) : (0));
           D.v3___ = (((matrixin[2] >= 0x190)) ? (1) : (0));

         }
         break;
         case 3 :
         case 4 :
         case 6 :
         case 7 :
         { 
           var valeur = 0;

           // The trigger `valeur` is active when input 2 is high for models 3 and 4, and when it
           // is low for models 6 and 7.
           if ((D.model___ == 3) || (D.model___ == 4))
           { 
             if (matrixin[2] >= 0x190)
             { 
               valeur = (1);
             }
           }
           else
           { 
             if (matrixin[2] < 0x190)
             { 
               valeur = (1);
             }
           }
           // An inactive trigger reloads the full delay, so the countdown restarts from
           // `dwTempoPred___` at every activation.
           if (((valeur == 0)))
           { 
              D.dwTempoCount___ = (D.dwTempoPred___);
           }
           else
           { 
              // Subtracts the ticks since the previous run. Example: count 10000 and 300 elapsed
              // leaves 9700.
              var y = (lorvenor.asi.GetTickCount() - D.dwLastTime___);
              // The count is unsigned, so it is set to 0 rather than subtracted when the elapsed
              // time is larger.
              if (D.dwTempoCount___ > y)
              { 
                 D.dwTempoCount___ -= y;
              }
              else
              { 
                 D.dwTempoCount___ = (0);
              }
           }
           // Models 3 and 7 turn on only after the delay has expired. Models 4 and 6 stay on while
           // the count is nonzero, which includes the reloaded idle state, and turn off once it
           // reaches 0.
           if (((((D.model___ == 3)) || ((D.model___ == 7)))))
           { 
              if (((D.dwTempoCount___ == 0)))
              { 
                 matrixout[0] = (1);
                 matrixwrite[0] = 2;
                 if (((1 != D.value___)))
                 { 
                     D.value___ = 1;
                     D.pleaseredraw___|=0x3;
                 }
              }
              else
              { 
                 matrixout[0] = (0);
                 matrixwrite[0] = 1;
                 if (((D.value___ != 0)))
                 { 
                     D.value___ = 0;
                     D.pleaseredraw___|=0x3;
                 }
              }
           }
           else
           { 
              if (D.dwTempoCount___ != 0)
              { 
                 matrixout[0] = (1);
                 matrixwrite[0] = 2;
                 if (((1 != D.value___)))
                 { 
                     D.value___ = 1;
                     D.pleaseredraw___|=0x3;
                 }
              }
              else
              { 
                 matrixout[0] = (0);
                 matrixwrite[0] = 1;
                 if (((D.value___ != 0)))
                 { 
                     D.value___ = 0;
                     D.pleaseredraw___|=0x3;
                 }
              }
           }
           // Updated on every run, whatever the branch, so each countdown step measures one run
           // interval.
           D.dwLastTime___ = lorvenor.asi.GetTickCount();
           D.v1___ = (((matrixin[0] >= 0x190)) ? (1) : (0));
           D.v2___ = (((matrixin[1] >= 0x190)) ? (1) : (0));
           D.v3___ = (((matrixin[2] >= 0x190)) ? (1) : (0));

         }
         break;
         // Model 5 is a counter: input 3 at or above 400 resets it, and a rising edge on input 0
         // adds one, up to `countpred___`.
         case 5 :
         { 
           // The reset is tested before the increment, so a reset and an edge in the same run
           // leave the count at 1.
           if (((((matrixin[3] >= 0x190)) && (D.value___ != 0))))
           { 
               D.value___ = 0;
               D.pleaseredraw___|=0x3;
           }

           // Comparing against `lastvalue___` counts edges, not levels, so holding input 0 high
           // adds one only once. Because `init___` sets `lastvalue___` to 1, an input already high
           // on the first run is not counted.
           if ((((matrixin[0] >= 0x190)) && ((D.lastvalue___ == 0 && D.value___ < D.countpred___))))
           { 
               D.value___ = (1 + D.value___);
               D.pleaseredraw___|=0x3;
           }
           D.lastvalue___ = (((matrixin[0] >= 0x190)) ? (1) : (0));
           // Example: with `countpred___` 10 and a count of 9, one more edge gives 10, and output
           // 1 is driven to 2.
           if (((D.value___ == D.countpred___)))
           { 
              matrixout[1] = (2);
              matrixwrite[1] = 2;
           }
           else
           { 
              matrixout[1] = (0);
              matrixwrite[1] = 1;
           }
           D.dwLastTime___ = lorvenor.asi.GetTickCount();
           D.v1___ = (((matrixin[0] >= 0x190)) ? (1) : (0));
           D.v2___ = (((matrixin[1] >= 0x190)) ? (1) : (0));
           D.v3___ = (((matrixin[2] >= 0x190)) ? (1) : (0));
           D.v4___ = (((matrixin[3] >= 0x190)) ? (1) : (0));

         }
         break;
        }
    }
    /// <summary>
    /// For connection `num`, writes the connection it is currently joined to into `list[0]` and
    /// returns the count 1, or returns 0 when there is no link. Numbers not matched by an inner
    /// switch fall through to the final return 0.
    /// </summary>
    public override int getlinkedconnexion___(uint num,ref uint [ ] list )
    {
        switch (D.model___)
        {
         case 0 :
         case 1 :
         { 
           // Position 1 joins terminal 0 to terminal 1, and position 0 joins terminal 0 to
           // terminal 2, matching the lever drawn by `draw___`. Terminal 3 is never linked.
           if (((D.value___ != 0)))
           { 
             switch (num)
             { 
              case 0 :
              { 
                list[0] = 1;
                return( 1);
              }

              case 1 :
              { 
                list[0] = 0;
                return( 1);
              }
             }
           }
           else
           { 
             switch (num)
             { 
              case 0 :
              { 
                list[0] = 2;
                return( 1);
              }

              case 2 :
              { 
                list[0] = 0;
                return( 1);
              }
             }
           }
         }
         break;
         case 2 :
         case 3 :
         case 4 :
         case 6 :
         case 7 :
         case 5 :
         { 
           // These models join terminals 0 and 1 only while `value___` is nonzero.
           if (((D.value___ != 0)))
           { 
             switch (num)
             { 
              case 0 :
              { 
                list[0] = 1;
                return( 1);
              }

              case 1 :
              { 
                list[0] = 0;
                return( 1);
              }
             }
           }
         }
         break;
        }
        return( 0);

    }
    /// <summary>
    /// Fills in the connection count at `nconnexion[0]` and the type and coordinates of each
    /// connection. The coordinates match the stub ends drawn by `draw___`. For a model above 9 the
    /// arrays are left as they are.
    /// </summary>
    public override void getconnexion___(ref int [ ] nconnexion , ref int [ ] connexiontype , ref decimal [ ] connexionsx , ref decimal [ ] connexionsy )
    {
        switch (D.model___)
        {
         case 8 :
         case 9 :
         { 
           nconnexion[0] = 4;
           connexiontype[0] = 2;
           connexionsx[0] = 30;
           connexionsy[0] = 0;

           connexiontype[1] = 2;
           connexionsx[1] = 30;
           connexionsy[1] = 60;

           connexiontype[2] = 2;
           connexionsx[2] = 60;
           connexionsy[2] = 40;
           connexiontype[3] = 3;
           connexionsx[3] = 0;
           connexionsy[3] = 30;
         }
         break;
         case 0 :
         case 1 :
         { 
           nconnexion[0] = 4;
           connexiontype[0] = 2;
           connexionsx[0] = 0;
           connexionsy[0] = 30;

           connexiontype[1] = 2;
           connexionsx[1] = 60;
           connexionsy[1] = 20;

           connexiontype[2] = 2;
           connexionsx[2] = 60;
           connexionsy[2] = 40;
           connexiontype[3] = 3;
           connexionsx[3] = 30;
           connexionsy[3] = 60;
         }
         break;
         case 2 :
         { 
           nconnexion[0] = 3;
           connexiontype[0] = 1;
           connexionsx[0] = 20;
           connexionsy[0] = 0;

           connexiontype[1] = 1;
           connexionsx[1] = 10;
           connexionsy[1] = 60;

           connexiontype[2] = 1;
           connexionsx[2] = 30;
           connexionsy[2] = 60;
         }
         break;
         case 3 :
         case 4 :
         case 6 :
         case 7 :
         { 
           nconnexion[0] = 3;
           connexiontype[0] = 1;
           connexionsx[0] = 20;
           connexionsy[0] = 0;

           connexiontype[1] = 1;
           connexionsx[1] = -10;
           connexionsy[1] = 30;

           connexiontype[2] = 1;
           connexionsx[2] = 20;
           connexionsy[2] = 60;
         }
         break;
         case 5 :
         { 
           nconnexion[0] = 4;
           connexiontype[0] = 1;
           connexionsx[0] = -10;
           connexionsy[0] = 30;

           connexiontype[1] = 1;
           connexionsx[1] = 20;
           connexionsy[1] = 0;

           connexiontype[2] = 1;
           connexionsx[2] = 20;
           connexionsy[2] = 60;

           connexiontype[3] = 1;
           connexionsx[3] = 50;
           connexionsy[3] = 30;
         }
         break;
        }
    }
    /// <summary>
    /// Answers property id `propertie` through `value`, returning 1 when the id is known and 0
    /// otherwise.
    /// </summary>
    public override int getproperties___(int propertie , ref object value )
    {
        switch (propertie)
        {
         case 1342177280 : 
         { 
           value = D.model___;
           return( 1);
         }

         case 1342177279 : 
         { 
           value = D.pleaseredraw___;
           return( 1);
         }

         case 1432778632 : 
         { 
           // This condition is true exactly when `model___` is not 0, 1, 8 or 9, so those are the
           // only models that accept this id.
           if (
               (D.model___ >= 2 && D.model___ <= 7)
               ||
               (D.model___ != 0 && 
                D.model___ != 1 &&
                D.model___ != 8 &&
                D.model___ != 9)
               )
           {
             return( 0);
           }
           // Reading this property changes behaviour: from then on `run___` reports through
           // `yfastevent___` instead of writing `matrixout`. A later `init___` sets the mode back
           // to 0.
           D.valdalor___ = 1;
           value = 0xc0000019;
           return( 1);
         }

         case 0x0 : 
         { 
           value = D.largeur___;
           return( 1);
         }

         case 0x1 : 
         { 
           value = D.hauteur___;
           return( 1);
         }

         case 0x2 : 
         { 
           value = D.selectionne___;
           return( 1);
         }

         // Property 3 always reads as 0 and cannot be written.
         case 0x3 : 
         { 
           value = 0 ;
           return( 1);
         }

         case 0x4 : 
         { 
           value = D.rotation___;
           return( 1);
         }

         case 0x5 : 
         { 
           value = D.posx___;
           return( 1);
         }

         case 0x6 : 
         { 
           value = D.posy___;
           return( 1);
         }

         // Hands out the array itself, so changes the caller makes to it land in `D`.
         case 0x7 : 
         { 
           value = D.ref___;
           return( 1);
         }

         case 0x8 : 
         { 
           value = D.desi___;
           return( 1);
         }

         case 0x9 : 
         { 
           value = D.fourni___;
           return( 1);
         }
        }
 return( 0);

    }
    /// <summary>
    /// Writes property `propertie` from the boxed `value`, returning 1 on success. Ids 0, 1 and 3
    /// are refused with 0.
    /// </summary>
    public override int setproperties___(int propertie , object value )
    {
        switch (propertie)
        {
         case 0x0 : 
         { 
           return( 0);
         }

         case 0x1 : 
         { 
           return( 0);
         }

         case 0x2 : 
         { 
           // The object must be a boxed int; unboxing any other type, even a boxed uint, throws
           // `InvalidCastException`.
           D.selectionne___ = (uint)(int)(value);
           return( 1);
         }

         case 0x3 : 
         { 
           return( 0);
         }

         case 0x4 : 
         { 
           D.rotation___ = (int)value;
           return( 1);
         }

         case 0x5 : 
         { 
           D.posx___ = (int)value;
           return( 1);
         }

         case 0x6 : 
         { 
           D.posy___ = (int)value;
           return( 1);
         }

         case 0x7 : 
         { 
           // Stores the caller's array reference rather than copying its contents.
           D.ref___ = (char[])value;
           return( 1);
         }

         case 0x8 : 
         { 
           D.desi___ = (char[])value;
           return( 1);
         }

         case 0x9 : 
         { 
           D.fourni___ = (char[])value;
           return( 1);
         }

         // Lets the host set or clear the redraw flags directly, for example after it has painted.
         case 1342177279 : 
         { 
           D.pleaseredraw___ = (int)(value);
           return( 1);
         }
        }
        return( 0);
    }
    /// <summary>
    /// Reports zero action zones, so the component exposes no clickable areas; `rect` and `id` are
    /// left untouched.
    /// </summary>
    public override void getactionzones___ ( int rotation , ref decimal [ ] nactionzones , ref int [ ] rect , ref int [ ] id )
    {
        var nzones = (uint)0 ;
        nactionzones[0] = (decimal)nzones;
        return ;
    }
/// <summary>
/// Resets the runtime state and sets the size from the current model: 60 by 60 for models 0, 1, 8
/// and 9, and 40 by 60 for the rest. `setconf___` does not recompute this size after a model
/// change.
/// </summary>
public override void init___()
    {
        D.pleaseredraw___|=0x1;
        D.value___ = 0;
        // These sentinels differ from any first reported value, so the first event-mode run always
        // reports.
        D.lastvalue___ = 1;
        D.lastprc___ = -1;
        if (((D.model___ == 0) || (D.model___ == 1) || (D.model___ == 8) || (D.model___ == 9)))
        { 
            D.largeur___ = 60;
            D.hauteur___ = 60;
        }
        else
        { 
            D.largeur___ = 40;
            D.hauteur___ = 60;
        }
        D.valdalor___ = 0;
    }
    /// <summary>
    /// Ignores all events, consistent with the zero action zones from `getactionzones___`.
    /// </summary>
    public override void mouseevent___ ( int _event , int zone )
    { 
      switch ( _event )
      { 
       case mMOVE:
       {
       }

       break;

       case mUP:
       {
       }

       break;

       case mDOWN:
       {
       }

       break;
      }
    }
    /// <summary>
    /// Stores the host object in `gasi` for the `yfastevent___` calls and sets the counter,
    /// threshold and timer defaults. It then allocates `acodata` to the marshalled size of `D`,
    /// copies `D` into it and returns the pointer. `datasize` tells the host how many bytes that
    /// block holds.
    /// </summary>
    public override IntPtr dllinit___(asi asi , ref uint datasize )
    { 
      gasi = asi ;
      D.countpred___ = 10;
      D.seuilpression___ = 400;
      D.dwTempoPred___ = 10000;
      D.dwTempoCount___ = 10000;
      // Seeds the tick reference so the first timer run measures time from setup.
      D.dwLastTime___ = lorvenor.asi.GetTickCount();
      datasize = (uint)Marshal.SizeOf(D);
      acodata = Marshal.AllocHGlobal((int)datasize);
      Marshal.StructureToPtr(D,acodata,false);
      // These arrays are created after the first copy into `acodata`, and they exist for every
      // later sync.
      D.desi___ = new char[512];
      D.ref___ = new char[512];
      D.fourni___ = new char[512];
      D.sym___ = new char[512];
      return( acodata );
    }
    /// <summary>
    /// With `read` true, copies `D` into `acodata`; with it false, copies `acodata` back into the
    /// existing `D` instance, which keeps `getD` references valid. `acodata` must already exist, so
    /// `dllinit___` has to run first.
    /// </summary>
    public override void validatedata___ (bool read )
    { 
      if ( read )
      { 
        Marshal.StructureToPtr(D,acodata,false);
        return ;
       }
      Marshal.PtrToStructure(acodata,D);
      return ;
      }
/// <summary>
/// Returns the current model and the model count, plus an empty properties object.
/// </summary>
public override object getconf___ ( out uint model , out int nmodel )
    { 
      var properties = new properties();
      model = D.model___ ;
      nmodel = NMODELS;
      return( properties );
    }
    /// <summary>
    /// `uint.MaxValue` means no change. A new model sets the four low redraw bits and returns 3;
    /// the same model returns 0.
    /// </summary>
    public override int setconf___ ( uint model , object P )
    { 
      int status = 0 ;
      if ((model != uint.MaxValue) && (D.model___ != model))
       { 
        D.pleaseredraw___|=0xf ;
        D.model___ = model ;
        status |= 3;
       }
 return( status );
    }
}
