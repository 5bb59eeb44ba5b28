/*
 * Describes a drawable schematic part, with all of its behavior supplied by overriding hooks of
 * the asiobj base. The part has eight left-hand pins labeled A0 to A3 and B0 to B3, three
 * right-hand pins labeled A<B, A=B and A>B, and one pin under the body. All of its state lives in
 * the marshalable D record: dllinit___ copies D into an unmanaged block, and validatedata___ later
 * syncs the two in either direction. Drawing, pin geometry, linked-pin queries and property access
 * all read or write D. init___ and setconf___ raise low bits of pleaseredraw___, and the two draw
 * methods clear them. dllinit___ must run before validatedata___, because dllinit___ creates the
 * block.
 */
using System;
using System.Runtime.InteropServices;

public class asi_comp4 : lorvenor.asi.asiobj
{
   /// <summary>
   /// Field order, types and Pack fix the unmanaged layout, so reordering or retyping a field
   /// changes the block that dllinit___ sizes and that validatedata___ copies.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 8)]
   public class datas 
   {
     public int posx___ ;
     public int posy___ ;
     public uint rotation___;
     public uint largeur___;
     public uint hauteur___;
     public int selectionne___;
     public int etat1___;
     public uint model___;
     public double seuiltension___;
     /// <summary>
     /// Each of the three text fields marshals inline as 512 elements, and dllinit___ allocates
     /// each one at that length.
     /// </summary>
     [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]   
     public  char[] desi___;
     [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]   
     public  char[] ref___;
     [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]   
     public  char[] fourni___;
     public uint color___;
     public uint truecolor___;
     public uint falsecolor___;
     public int etat2___;
     public int unit___;
     public uint remplissage___;
     public uint instance___;
     public uint num___;
     public int state1___;
     public int state2___;
     public int state3___;
     /// <summary>
     /// Holds bit flags: init___ sets bit 0, setconf___ sets bits 0 to 3, draw___ clears bit 0 and
     /// visudraw___ clears bit 1.
     /// </summary>
     public int pleaseredraw___;
	}
    public datas D = new datas();
	private class properties
	{
	}
    /// <summary>
    /// Reported to callers as the model count by getconf___.
    /// </summary>
    private static int NMODELS = 2;
    /// <summary>
    /// Counts animate___ calls between toggles of etat1___.
    /// </summary>
    private int gcount___ = 0;
    /// <summary>
    /// Stays IntPtr.Zero until dllinit___ stores the address of the unmanaged copy of D.
    /// </summary>
    private IntPtr acodata;

    public override object getD() { return D; }

    public override void setexternals___(uint num)
    {
		D.num___ = num;
    }

    /// <summary>
    /// Pins 8, 9 and 10 each pair with pin 11 when state1___, state2___ or state3___ respectively
    /// is non-zero, and a query on pin 11 lists every such pin. For example, with state1___ and
    /// state3___ set, pin 11 yields list [8, 10] and returns 2. Any other pin returns 0, and list
    /// needs room for three entries.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
	  uint ncon = 0;
	  switch (num)
	  {
				case 8:
				  if (D.state1___ != 0 )
					{  list[ncon] = 11; ++ncon; }
			   	 return (int)ncon;
				case 9:
				  if (D.state2___ != 0 )
					{  list[ncon] = 11; ++ncon; }
			   	 return (int)ncon;
				case 10:
				  if (D.state3___ != 0 )
					{  list[ncon] = 11; ++ncon; }
			   	 return (int)ncon;
				case 11:
				  if (D.state1___ != 0 )
					{  list[ncon] = 8; ++ncon; }
				  if (D.state2___ != 0 )
					{  list[ncon] = 9; ++ncon; }
				  if (D.state3___ != 0 )
					{  list[ncon] = 10; ++ncon; }
			   	 return (int)ncon;

      }
	return 0;
    }
    
	
	public override void draw___(lorvenor.asi.gdiobj staticpen, lorvenor.asi.gdiobj mobilpen, lorvenor.asi.gdiobj connexionpen, int rotation)
	{
      lorvenor.asi.Rect rect = new lorvenor.asi.Rect();
	  // Masking with 254 clears bit 0 and every bit above 7, so a value of 3 becomes 2.
	  D.pleaseredraw___ = D.pleaseredraw___ & 254;
	  SelectObject(staticpen);
	  if (true)
	  {	
        // The body outline spans x 10 to 60 and y 0 to 100 in the same local units that
        // getconnexion___ reports.
        MoveToEx_(rotation, 10, 0, null);
		LineTo_(rotation, 10, 100);
		LineTo_(rotation, 60, 100);
		LineTo_(rotation, 60, 0);
		LineTo_(rotation, 10, 0);

        // Each stub runs from the body edge to a connection point listed by getconnexion___, for
        // example from (0,90) to (10,90) for index 7.
        MoveToEx_(rotation, 0, 90, null);
        LineTo_(rotation, 10, 90);
        MoveToEx_(rotation, 0, 80, null);
        LineTo_(rotation, 10, 80);
        MoveToEx_(rotation,0,70, null);
        LineTo_(rotation,10,70);
        MoveToEx_(rotation, 0, 60, null);
        LineTo_(rotation, 10, 60);
        MoveToEx_(rotation, 0, 40, null);
        LineTo_(rotation, 10, 40);
        MoveToEx_(rotation, 0, 30, null);
        LineTo_(rotation, 10, 30);
        MoveToEx_(rotation, 0, 20, null);
        LineTo_(rotation, 10, 20);
        MoveToEx_(rotation, 0, 10, null);
        LineTo_(rotation, 10, 10);
        MoveToEx_(rotation, 60, 70, null);
        LineTo_(rotation, 70, 70);
        MoveToEx_(rotation, 60, 50, null);
        LineTo_(rotation, 70, 50);
        MoveToEx_(rotation, 60, 30, null);
        LineTo_(rotation, 70, 30);
        MoveToEx_(rotation, 30, 0, null);
        LineTo_(rotation, 30, -10);
		
		SetBkMode(0);
        {
          // Each input label box is 10 units tall and centered on its pin, so the B0 box from 85
          // to 95 sits on the pin at y 90.
          rect.top = 95;
          rect.bottom = 85;
          rect.left = 15;
          rect.right = 30;
          // The count argument matches the label length, which is 2 here and 3 for the output
          // labels.
          DrawText_(rotation, "B0", (int)2, ref rect, 37);
        }
        {
          rect.top = 85;
          rect.bottom = 75;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B1", (int)2, ref rect, 37);
        }
        {
          rect.top = 75;
          rect.bottom = 65;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B2", (int)2, ref rect, 37);
        }
        {
          rect.top = 65;
          rect.bottom = 55;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B3", (int)2, ref rect, 37);
        }
        {
          rect.top = 45;
          rect.bottom = 35;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A0", (int)2, ref rect, 37);
        }
        {
          rect.top = 35;
          rect.bottom = 25;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A1", (int)2, ref rect, 37);
        }
        {
          rect.top = 25;
          rect.bottom = 15;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A2", (int)2, ref rect, 37);
        }
        {
          rect.top = 15;
          rect.bottom = 5;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A3", (int)2, ref rect, 37);
        }

        {
          // The output label boxes center on y 70, 50 and 30, which are the right-hand pins 8, 9
          // and 10.
          rect.top = 75;
          rect.bottom = 65;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A<B", (int)3, ref rect, 37);
        }
        {
          rect.top = 55;
          rect.bottom = 45;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A=B", (int)3, ref rect, 37);
        }
        {
          rect.top = 35;
          rect.bottom = 25;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A>B", (int)3, ref rect, 37);
        }
	  }
	}


    public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
	{
      lorvenor.asi.Rect rect = new lorvenor.asi.Rect();
	  // Masking with 253 clears bit 1 and every bit above 7, so a value of 3 becomes 1.
	  D.pleaseredraw___ = D.pleaseredraw___ & 253;
	  
	  if (true)
	  {	
        // Repeats the geometry and labels of draw___ exactly, so any change to the shape must be
        // made in both methods.
        MoveToEx_(rotation, 10, 0, null);
		LineTo_(rotation, 10, 100);
		LineTo_(rotation, 60, 100);
		LineTo_(rotation, 60, 0);
		LineTo_(rotation, 10, 0);

        MoveToEx_(rotation, 0, 90, null);
        LineTo_(rotation, 10, 90);
        MoveToEx_(rotation, 0, 80, null);
        LineTo_(rotation, 10, 80);
        MoveToEx_(rotation,0,70, null);
        LineTo_(rotation,10,70);
        MoveToEx_(rotation, 0, 60, null);
        LineTo_(rotation, 10, 60);
        MoveToEx_(rotation, 0, 40, null);
        LineTo_(rotation, 10, 40);
        MoveToEx_(rotation, 0, 30, null);
        LineTo_(rotation, 10, 30);
        MoveToEx_(rotation, 0, 20, null);
        LineTo_(rotation, 10, 20);
        MoveToEx_(rotation, 0, 10, null);
        LineTo_(rotation, 10, 10);
        MoveToEx_(rotation, 60, 70, null);
        LineTo_(rotation, 70, 70);
        MoveToEx_(rotation, 60, 50, null);
        LineTo_(rotation, 70, 50);
        MoveToEx_(rotation, 60, 30, null);
        LineTo_(rotation, 70, 30);
        MoveToEx_(rotation, 30, 0, null);
        LineTo_(rotation, 30, -10);

		SetBkMode(0);
		
        {
          rect.top = 95;
          rect.bottom = 85;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B0", (int)2, ref rect, 37);
        }
        {
          rect.top = 85;
          rect.bottom = 75;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B1", (int)2, ref rect, 37);
        }
        {
          rect.top = 75;
          rect.bottom = 65;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B2", (int)2, ref rect, 37);
        }
        {
          rect.top = 65;
          rect.bottom = 55;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "B3", (int)2, ref rect, 37);
        }
        {
          rect.top = 45;
          rect.bottom = 35;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A0", (int)2, ref rect, 37);
        }
        {
          rect.top = 35;
          rect.bottom = 25;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A1", (int)2, ref rect, 37);
        }
        {
          rect.top = 25;
          rect.bottom = 15;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A2", (int)2, ref rect, 37);
        }
        {
          rect.top = 15;
          rect.bottom = 5;
          rect.left = 15;
          rect.right = 30;
          DrawText_(rotation, "A3", (int)2, ref rect, 37);
        }

        {
          rect.top = 75;
          rect.bottom = 65;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A<B", (int)3, ref rect, 37);
        }
        {
          rect.top = 55;
          rect.bottom = 45;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A=B", (int)3, ref rect, 37);
        }
        {
          rect.top = 35;
          rect.bottom = 25;
          rect.left = 30;
          rect.right = 60;
          DrawText_(rotation, "A>B", (int)3, ref rect, 37);
        }
  
	  }
	}

    public override void animate___()
	{
      // etat1___ flips on every 20th call. Starting from the -1 that init___ sets, it goes to 0,
      // then 1, then 0, because any non-zero value flips to 0.
      if ((++gcount___) >= 20)
		{D.etat1___ = (D.etat1___ == 0)?1:0;
		 gcount___ = 0;
		}
	}

	public override void getconnexion___(ref int[] nconnexion,ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
     // Writes twelve entries, so all three output arrays need at least 12 slots, and nconnexion[0]
     // ends at 12.
     uint npt = 0;
     // Indices 0 to 7 are the left pins from y 10 up to y 90, skipping y 50.
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)10;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)20;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)30;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)40;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)60;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)70;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)80;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)0;
     connexionsy[npt] = (decimal)90;
     npt++;
     connexiontype[npt] = 2;
     // Indices 8, 9 and 10 are the right pins that getlinkedconnexion___ pairs with index 11.
     connexionsx[npt] =(decimal)70;
     connexionsy[npt] = (decimal)70;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)70;
     connexionsy[npt] = (decimal)50;
     npt++;
     connexiontype[npt] = 2;
     connexionsx[npt] = (decimal)70;
     connexionsy[npt] = (decimal)30;
     npt++;
     connexiontype[npt] = 2;
     // Index 11 is the pin below the body, and its y of -10 makes the vertical extent -10 to 100,
     // matching the height of 110 set in dllinit___.
     connexionsx[npt] = (decimal)30;
     connexionsy[npt] = (decimal)-10;
     npt++;
     nconnexion[0] = (int)npt;
    }

	 public override int getproperties___(int propertie, ref object value)
	 {
     // Returns 1 and fills value for a known id, and returns 0 and leaves value untouched for any
     // other id.
     switch(propertie)
	 {
     case 1342177279:
       value = D.pleaseredraw___;
       return 1;
     case 1432778632:
     {
       // This literal exceeds int range and so is typed uint, which means callers unboxing it must
       // use uint, not int.
       value = 0x80000017 ; return 1;
     }
     case 1342177280:
       value = D.model___;
       return 1;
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
       // Id 3 always reads as 0.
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

     public override int setproperties___(int propertie, object value)
     {
       // Returns 1 when the id is accepted and 0 when it is rejected or unknown. Each cast
       // requires value to box the exact type, otherwise an InvalidCastException is thrown.
       switch(propertie)
       {
		case 1342177279:
          D.pleaseredraw___ = (int)value;    
          return 1;
         // Width and height are refused here, so they keep the values dllinit___ gave them.
         case 0:
           return 0;
         case 1:
           return 0;
         case 2:
           D.selectionne___ = (int)value;
           return 1;
         case 3:
           // Id 3 is accepted but stores nothing.
           return 1;
         case 4:
           // Unboxes as int before converting, so in the default unchecked context a rotation of
           // -1 is stored as 4294967295.
           D.rotation___ = (uint)(int)value;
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

	public override void  getactionzones___(int rotation, ref decimal[] nactionzones,ref int[] rect, ref int[] id)
    {
	 // Reports zero clickable zones, so mouseevent___ receives no zone this part defines.
	 nactionzones[0] = (decimal)0;
    }

   public override void init___()
    {
     // Sets bit 0 without clearing other pending redraw bits.
     D.pleaseredraw___ = D.pleaseredraw___ | 1;
     D.etat1___ = -1;
     D.seuiltension___ = 24;
	 D.state1___ = 0;
	 D.state2___ = 0;
	 D.state3___ = 0;

   }


	public override void  mouseevent___(int _event, int zone)
    {


	}

 //gestion des datas partages

    public override IntPtr dllinit___(lorvenor.asi asi, ref uint datasize)
		{
        // Sets the fixed size before measuring, so the copied block already holds width 80 and
        // height 110.
        gasi = asi;
	    D.hauteur___ = 110 ;
	    D.largeur___ = 80 ;
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr p = Marshal.AllocHGlobal((int)datasize);
        // Copies D as it stands at this point; the assignments below reach the block only once
        // validatedata___(true) runs.
        Marshal.StructureToPtr(D, p, false);
		D.etat1___ = -1;
		 
        D.color___ = lorvenor.asi.RGB(255, 255, 0);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
        acodata = p;
        return p;
		}

    /// <summary>
    /// With read true, the managed D is written into the block; otherwise D is overwritten in place
    /// from the block, so the D reference held by callers stays valid.
    /// </summary>
    public override void validatedata___(bool read)
     {

                    
                    if (read)
                    {
                        Marshal.StructureToPtr(D, acodata, false);
                    }
                    else
                    {
                        Marshal.PtrToStructure(acodata, D);
                    }

     }

	public override object getconf___(out uint model, out int nmodel)
		{
		// The properties object carries no members, so only the model and count outputs carry
		// information.
		properties P = new properties();
		model = D.model___;
		nmodel = NMODELS;
      return P;
     }

	/// <summary>
	/// Returns 2 when the model changes and 0 when it is unchanged or when the 0xffffffff value is
	/// passed, which leaves the model alone.
	/// </summary>
	public override int setconf___(uint model, object P)
     {
	 int ret=0;
     if( model != 0xffffffff )
	 {
      if(D.model___ !=  model)
         {
           // Raises bits 0 to 3, for example turning a value of 0 into 15, so every drawing pass
           // treats the part as stale after a model change.
           D.pleaseredraw___ = D.pleaseredraw___ | 1 | 2 | 4 | 8;
           D.model___ =  model;
           ret = ret | 2;
         } 
	 }
      return ret;
     }

	
 //fin classs imposes
}
