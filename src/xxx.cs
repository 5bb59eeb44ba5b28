/*
 * Implements a schematic component with six numbered models, each drawn as a 60 by 40 box with
 * labelled pin stubs. All state lives in D. dllinit___ mirrors D into a block of unmanaged memory,
 * and validatedata___ copies it in either direction, so dllinit___ has to run before
 * validatedata___. draw___ paints the static outline and labels, visudraw___ recolours the pin
 * stubs from the stored logic states, and getconnexion___ reports the same stub end points.
 * init___ and setconf___ set bits in pleaseredraw___, and each draw method clears its own bit.
 */
using System;
using lorvenor;
using static lorvenor.asi;
using System.Runtime.InteropServices;

public class asi_flipflop  : lorvenor.asi.asiobj
{
   /// <summary>
   /// Holds every per-instance field. Its layout is what dllinit___ sizes and what validatedata___
   /// copies to and from acodata.
   /// </summary>
   public datas D = new datas();
   /// <summary>
   /// Reported by getconf___. It matches the model numbers 0 to 5 that the switches below handle.
   /// </summary>
   private static int NMODELS = 6;

   private const uint DT_TEXTFLAGS = 0x125;
   /// <summary>
   /// Property ids for getproperties___ and setproperties___. Any id outside these and the few hex
   /// keys makes both methods return 0.
   /// </summary>
   private const int WIDTH = 0, HEIGHT = 1, SELECTED = 2, BOARD = 3, ROTATION = 4, POSX2 = 5, POSY2 = 6, REFERENCE = 7, DESIGNATION = 8, FOURNITURE = 9;

   private int gcount___;
   /// <summary>
   /// Unmanaged block allocated in dllinit___. It stays zero until that call, and validatedata___
   /// depends on it.
   /// </summary>
   private IntPtr acodata;

   public override object getD() { return D; }

   /// <summary>
   /// Draws labels, then the body and stubs, passing rotation to every helper. The body spans x 10
   /// to 50 and y 0 to 40. Stubs run from x 0 to 10 and from x 50 to 60 at y 10, 20 or 30, matching
   /// getconnexion___. A model outside 0 to 5 draws nothing, but its bit is still cleared.
   /// </summary>
   public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
   {
    // Clears bit 0 only. For example, 0x0F becomes 0x0E, leaving the bit that visudraw___ clears.
    D.pleaseredraw___ &= 0xfe;
    resetminmax();

    SelectObject(staticpen);
   switch (D.model___)
   {
    case 0:
    case 1:
    {
        Rect RECT = new Rect(); 
        SetBkMode(0);
        // Label boxes are 5 units square. The left column is x 14 to 19 and the right column x 41
        // to 46. Rows at y 7, 17 and 27 sit beside the stubs at 10, 20 and 30.
        RECT.left   = 14;RECT.right = 19;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"S",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 14;RECT.right = 19;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"R",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"Q",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"/Q",2,ref RECT,DT_TEXTFLAGS);
        if (D.model___ == 1)
        {
            RECT.left   = 14;RECT.right = 19;RECT.top=17;RECT.bottom=22;DrawText_(rotation,"T",1,ref RECT,DT_TEXTFLAGS);
            // Model 1 shows ERR only when stateFF___ is -1 and etat3___ is 1.
            if ((D.stateFF___ == -1)&&(D.etat3___== 1 ))
            {
             RECT.left   = 25;RECT.right = 35;RECT.top=15;RECT.bottom=25;DrawText_(rotation,"ERR",3,ref RECT,DT_TEXTFLAGS);
            }
        }
        else if (D.stateFF___ == -1)
        {
            // Model 0 shows ERR whenever stateFF___ is -1, without checking etat3___.
            RECT.left   = 25;RECT.right = 35;RECT.top=15;RECT.bottom=25;DrawText_(rotation,"ERR",3,ref RECT,DT_TEXTFLAGS);
        }
        // With the null brush the rectangle interior is not filled, so the labels drawn before it
        // stay visible.
        SelectObject(GetStockObject (NULL_BRUSH));
        Rectangle_(rotation,10,0,50,40);
        MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
        MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);

        MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
        MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
        // The middle stub at y 20 exists only for model 1, matching its extra connection point.
        if (D.model___ == 1)
        {
            MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
        }
        break;       
    }
    // Model 2 has the D and T labels, two left stubs and no middle stub.
    case 2:
    {
        Rect RECT = new Rect(); 
        SetBkMode(0);
        RECT.left   = 14;RECT.right = 19;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"D",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 14;RECT.right = 19;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"T",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"Q",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"/Q",2,ref RECT,DT_TEXTFLAGS);
        SelectObject(GetStockObject (NULL_BRUSH));
        Rectangle_(rotation,10,0,50,40);
        MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
        MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);

        MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
        MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
        break;    
    }
    case 3:
    case 4:
    {
        Rect RECT = new Rect(); 
        SetBkMode(0);
        RECT.left   = 14;RECT.right = 19;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"J",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 14;RECT.right = 19;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"K",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"Q",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"/Q",2,ref RECT,DT_TEXTFLAGS);
        // Model 4 adds the T label and, below, the y 20 stub. Model 3 has neither.
        if (D.model___ == 4)
        {
            RECT.left   = 14;RECT.right = 19;RECT.top=17;RECT.bottom=22;DrawText_(rotation,"T",1,ref RECT,DT_TEXTFLAGS);
        }
        SelectObject(GetStockObject (NULL_BRUSH));
        Rectangle_(rotation,10,0,50,40);
        MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
        MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);

        MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
        MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
        if (D.model___ == 4)
        {
            MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
        }
        break;    
    }
    // Model 5 has a single left stub at y 20 and no y 10 or y 30 inputs.
    case 5:
    {
        Rect RECT = new Rect(); 
        SetBkMode(0);
        RECT.left   = 14;RECT.right = 19;RECT.top=17;RECT.bottom=22;DrawText_(rotation,"T",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=7;RECT.bottom=12;DrawText_(rotation,"Q",1,ref RECT,DT_TEXTFLAGS);
        RECT.left   = 41;RECT.right = 46;RECT.top=27;RECT.bottom=32;DrawText_(rotation,"/Q",2,ref RECT,DT_TEXTFLAGS);
        SelectObject(GetStockObject (NULL_BRUSH));
        Rectangle_(rotation,10,0,50,40);
        MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
        MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
        MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
        break;    
    }
    }

   }

   /// <summary>
   /// Overdraws each stub with the pen chosen from the matching state field, selecting a pen before
   /// each segment. It uses the same coordinates as draw___, so the coloured segments land exactly
   /// on the static stubs.
   /// </summary>
   public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
   {
    // Clears bit 1 only. For example, 0x0E becomes 0x0C.
    D.pleaseredraw___ &= 0xfd;
    switch (D.model___)
    {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
            {
                // A stateFF___ of 0 draws the y 30 output with the true pen and the y 10 output
                // with the false pen. A value of 1 swaps them.
                if (D.stateFF___== 0)
                {
                    SelectObject(truepen);MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
                    SelectObject(falsepen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
                }
                else if (D.stateFF___== 1)
                {
                    SelectObject(truepen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
                    SelectObject(falsepen);MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
                }
                else
                {
                    // Any other value, such as the -2 set in dllinit___, draws both outputs with
                    // the unknown pen.
                    SelectObject(unknowpen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
                }
                // Input mapping: -1 gives the unknown pen and 0 gives the false pen. Any other
                // value, for example 1 or 5, gives the true pen.
                if (D.etat1___== -1)
                {
                    SelectObject(unknowpen);MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
                }
                else if (D.etat1___== 0)
                {
                    SelectObject(falsepen);MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
                }
                else
                {
                    SelectObject(truepen);MoveToEx_(rotation,0,10,null);LineTo_(rotation,10,10);
                }

                if (D.etat2___== -1)
                {
                    SelectObject(unknowpen);MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);
                }
                else if (D.etat2___== 0)
                {
                    SelectObject(falsepen);MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);
                }
                else
                {
                    SelectObject(truepen);MoveToEx_(rotation,0,30,null);LineTo_(rotation,10,30);
                }
        
                // Only models 1 and 4 have the middle input, so etat3___ is ignored for 0, 2 and
                // 3.
                if ((D.model___ == 1) || (D.model___ == 4))
                {
                    if (D.etat3___== -1)
                    {
                        SelectObject(unknowpen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
                    }
                    else if (D.etat3___== 0)
                    {
                        SelectObject(falsepen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
                    }
                    else
                    {
                        SelectObject(truepen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
                    }

                }
            }
        break;

        // Model 5 colours only its outputs and the y 20 input from etat3___.
        case 5:
        {
            if (D.stateFF___== 0)
            {
                SelectObject(truepen);MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
                SelectObject(falsepen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
            }
            else if (D.stateFF___== 1)
            {
                SelectObject(truepen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
                SelectObject(falsepen);MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
            }
            else
            {
                SelectObject(unknowpen);MoveToEx_(rotation,50,10,null);LineTo_(rotation,60,10);
                MoveToEx_(rotation,50,30,null);LineTo_(rotation,60,30);
            }
        
            if (D.etat3___== -1)
            {
                SelectObject(unknowpen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
            }
            else if (D.etat3___== 0)
            {
                SelectObject(falsepen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
            }
            else
            {
                SelectObject(truepen);MoveToEx_(rotation,0,20,null);LineTo_(rotation,10,20);
            }
        }
        break;

    }
    }



   /// <summary>
   /// Cycles gcount___ through 0 to 99. At 99 the increment reaches 100, which resets it to 0.
   /// </summary>
   public override void animate___() { if ( ++gcount___ >= 100 ) gcount___ = 0; }
   public override	int getlinkedconnexion___(uint num,ref uint [] list)                  { return 0; }
   /// <summary>
   /// Fills the parallel arrays from index 0, left pins top to bottom and then right pins, all with
   /// type 2. It writes the count into nconnexion[0]. Models 0, 2 and 3 give 4 points, models 1 and
   /// 4 give 5, and model 5 gives 3. Any other model gives 0. Callers need arrays of at least 5
   /// entries.
   /// </summary>
   public override void getconnexion___(ref int [] nconnexion, ref int [] connexiontype, ref decimal [] connexionsx, ref decimal [] connexionsy)
   {
    uint n=0;;
    switch (D.model___)
    {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        {
            {connexiontype[n]=2;connexionsx[n]=0;connexionsy[n]=10;n++;}
            if ((D.model___==1)||(D.model___==4))
            { connexiontype[n]=2;connexionsx[n]=0;connexionsy[n]=20;n++;}
            {connexiontype[n]=2;connexionsx[n]=0;connexionsy[n]=30;n++;}
                
            {connexiontype[n]=2;connexionsx[n]=60;connexionsy[n]=10;n++;}
            {connexiontype[n]=2;connexionsx[n]=60;connexionsy[n]=30;n++;}
        }
        break;
        case 5:
        {
            {connexiontype[n]=2;connexionsx[n]=0;connexionsy[n]=20;n++;}
                
            {connexiontype[n]=2;connexionsx[n]=60;connexionsy[n]=10;n++;}
            {connexiontype[n]=2;connexionsx[n]=60;connexionsy[n]=30;n++;}
        }
        break;

    }
    nconnexion[0]=(int)n;
   }
   
   /// <summary>
   /// Known ids set value and return 1. Unknown ids return 0 and leave value as passed.
   /// </summary>
   public override int getproperties___(int propertie, ref object value)
   {
    switch (propertie)
    {
        case 0x50000000              : value = (object) D.model___; return 1;
        case 0x4FFFFFFF              : value = (object) D.pleaseredraw___; return 1;
        case 0x55667788              : value = (object) (uint) 0x80000018; return 1;

        case WIDTH                   : value = (object) D.largeur___; return 1;
        // For models 0 to 5 this is hauteur___ times 2, so 20 becomes 40, the body height. For any
        // other model value is left unchanged, yet the method still returns 1.
        case HEIGHT                  : switch (D.model___) {case 0:case 1:case 2:case 3:case 4:case 5: value = D.hauteur___*2; break;} return 1;
        case SELECTED                : value = D.selectionne___; return 1;
        case BOARD                   : value = 0; return 1; // board number
        case ROTATION                : value = D.rotation___; return 1;
        case POSX2                   : value = D.posx___; return 1;
        case POSY2                   : value = D.posy___; return 1;
        case REFERENCE               : value = D.ref___;return 1;
        case DESIGNATION             : value = D.desi___;return 1;
        case FOURNITURE              : value = D.fourni___;return 1;
    }
    return 0;
   }
   /// <summary>
   /// The casts unbox, so value must be a boxed int, or a char[] for the text ids. A boxed value of
   /// another type throws InvalidCastException. WIDTH and HEIGHT are refused with 0, and BOARD
   /// returns 1 without storing anything.
   /// </summary>
   public override int setproperties___(int propertie, object value)
   {

    switch (propertie)
    {
        case WIDTH                   : return 0;
        case HEIGHT                  : return 0;
        case SELECTED                : D.selectionne___=(int)value;return 1;
        case BOARD                   : return 1;// board number
        // The value is unboxed as int first and then converted. Passing a boxed uint would throw
        // at the unbox.
        case ROTATION                : D.rotation___=(uint)(int)value;return 1;
        case POSX2                   : D.posx___=(int)value;return 1;
        case POSY2                   : D.posy___=(int)value;return 1;
        case REFERENCE               : D.ref___=(char[])value;return 1;
        case DESIGNATION             : D.desi___=(char[])value;return 1;
        case FOURNITURE              : D.fourni___=(char[])value;return 1;

        // Lets a caller overwrite the whole redraw mask, including bits set by setconf___.
        case 0x4FFFFFFF              : D.pleaseredraw___=(int)value;return 1;
    }
    return 0;
   }
   public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int [] rect, ref int [] id)
   {
    // A count of 0 reports no action zones; rect and id are not written.
    nactionzones[0]=0;
   }
   /// <summary>
   /// Sets bit 0 so the next draw___ repaints. It resets the three inputs and etats___ to -1, which
   /// visudraw___ shows with the unknown pen. stateFF___ is not touched here.
   /// </summary>
   public override void init___() 
   { 
    D.pleaseredraw___|= 1;
    D.etat1___=-1;D.etat2___=-1;D.etat3___=-1;D.etatJK___=1;
    D.etats___=-1;D.tension___=6;D.lastclockstate___ = 0;
   }
   public override void mouseevent___(int _event, int zone)
   {
    switch(_event)
    {
    }
   }
   /// <summary>
   /// Stores asi in gasi, sets the size fields, then allocates an unmanaged block of the marshalled
   /// size of D and copies D into it. It returns the block, also kept in acodata.
   /// </summary>
   public override IntPtr dllinit___(asi asi, ref uint datasize)
   {
    gasi = asi;
    D.hauteur___ = 20;
    D.largeur___      = 60;
    // SizeOf counts each ByValArray at its fixed 512 elements, whatever the managed arrays hold.
    datasize = (uint) Marshal.SizeOf(D);
    IntPtr _acodata = Marshal.AllocHGlobal((int) datasize);
    // Values assigned after this copy, meaning stateFF___, etat1___, etat2___ and the three text
    // arrays, exist only in the managed D until validatedata___(true) writes them out.
    Marshal.StructureToPtr(D, _acodata,false);
    D.stateFF___=-2;D.etat1___=-1;D.etat2___=-1;
    D.desi___ = new char[512]; D.ref___= new char[512];D.fourni___= new char[512];
    acodata = _acodata;
    return  _acodata;
   }
   /// <summary>
   /// When read is true, D is written into acodata. When it is false, D's fields are overwritten
   /// from acodata.
   /// </summary>
   public override void validatedata___(bool read)
   {
    if (read) Marshal.StructureToPtr(D, acodata,false);
    else Marshal.PtrToStructure(acodata, D);
   }
   /// <summary>
   /// Returns the current model, the model count of 6 and a new empty properties object.
   /// </summary>
   public override object getconf___(out uint model, out int nmodel)
   {
    model = D.model___;
    nmodel = NMODELS;
    var P = new properties();
    return P;
   }
   /// <summary>
   /// A model of 0xffffffff leaves the model as it is. A different model sets bits 1, 2, 4 and 8
   /// (0x0F) of pleaseredraw___ and returns 2. For example, a change from 0 to 4 returns 2, while
   /// passing the current model returns 0.
   /// </summary>
   public override int setconf___(uint model,object P)
   {
    int modifCommit = 0;
    if (model != 0xffffffff)
    {
     if (D.model___ != model )
     {
        D.pleaseredraw___ |= 1 | 4 | 2 | 8;
        D.model___ = model;
        modifCommit |= 2;
     }
    }
    return modifCommit;
   }
   
private class properties
{
}

/// <summary>
/// Sequential layout with Pack=8. Field order and types define the unmanaged block in acodata, so
/// any reordering changes its size and contents.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=8)]
public class datas
{
   public int      posx___;
   public int      posy___;

   public uint     rotation___;
   public uint     largeur___;
   public uint     hauteur___;
   public int      selectionne___;
   public uint     model___;
   public uint     truecolor___;
   public uint     falsecolor___;
   public int      etat1___;
   public int      etat2___;
   public int      etat3___;
   public int      etats___;
   public int      etatJK___;
   public int      stateFF___;
   public double   tension___;
   /// <summary>
   /// Marshalled as exactly 512 elements, as are ref___ and fourni___. dllinit___ allocates managed
   /// arrays of the same length.
   /// </summary>
   [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=512)]
   public char[]     desi___;
   [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=512)]
   public char[]     ref___;
   [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=512)]
   public char[]     fourni___;
   public int     lastclockstate___;
   public uint    instance___;
   public uint    num___;
   /// <summary>
   /// Bit 0 is cleared by draw___, bit 1 by visudraw___; init___ sets bit 0, setconf___ sets 0x0F.
   /// </summary>
   public int     pleaseredraw___;

}


}
