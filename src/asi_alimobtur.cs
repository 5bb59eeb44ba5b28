/*
 * Defines a fluid symbol drawn as a stem from (10,0) to (10,20) with a bar across it at y 20, and
 * one fluid input at the top of the stem. Each run___ step writes 0 to the first output slot with
 * the write code 3. D is exposed through getD and the property switches. It is mirrored in an
 * unmanaged block that dllinit___ allocates and validatedata___ copies, so dllinit___ must run
 * first. pression___ is set to 6000 and reported as the DMAX property.
 */
using System;
using lorvenor;
using System.Runtime.InteropServices;
using static lorvenor.asi;

internal class asi_alimobtur : lorvenor.asi.asiobj
{
	/* data's order NEED to match plugin order */
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public class datas
	{
		public int posx___;					/* abscisse du symbole dans la page pstricks */
		public int posy___;					/* ordonnee du symbole dans la page pstricks */
		public int rotation___;				/* rotation du symbole de 90 en 90 degre */
		public uint largeur___;				/* largeur du symbole dans la page pstricks */
		public uint hauteur___;				/* hauteur du symbole dans la page pstricks */
		public uint selectionne___;			/* symbole selectionné */
		/// <summary>
		/// dllinit___ sets this to 6000 and PROPERTIE_DMAX returns it as a float. No property
		/// setter writes it, so it changes only when validatedata___(false) reloads it from the
		/// block.
		/// </summary>
		public double pression___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;				/* designation du symbole par l'utilisateur */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;				/* reference du symbole */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;			/* fournisseur du symbole */
		/// <summary>
		/// Both PROPERTIE_UNIT_READ and PROPERTIE_UNIT_WRITE store into this one field.
		/// </summary>
		public int unit___;
		public uint instance___;
		public uint num___;
		public int pleaseredraw___;		// ### dernier champ ###
	};

	public datas D = new datas();

	IntPtr acodata;

	/// <summary>
	/// Returns the live D instance, so a caller's changes to it are seen by every method here.
	/// </summary>
	public override object getD() { return D; }

	public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
	{
		D.pleaseredraw___ &= 254;

		resetminmax();

		// Draws the stem from (10,0), the connection point, to (10,20), then the bar from (0,20)
		// to (20,20) across the full 20-unit width.
		SelectObject(staticpen);
		MoveToEx_(rotation,10, 0, null);
		LineTo_(rotation,10, 20);
		MoveToEx_(rotation,0, 20, null);
		LineTo_(rotation,20, 20);
	}

	public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
	{
		D.pleaseredraw___ &= 253;
		// Only the upper half of the stem, from (10,10) to (10,0), is redrawn with truepen.
		SelectObject(truepen);
		MoveToEx_(rotation, 10,10, null);
		LineTo_(rotation,10, 0);
	}

	public override void animate___()
	{
	}

	/*
	 asi fundamental function
	*/

	public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		// Every step sets the write slot to 3 and the output to 0, whatever matrixin holds and
		// whatever time elapsed.
		matrixwrite[0] = 3;

		matrixout[0] = 0;
	}

	/*
	* Fonctions renvoyant les informations relatives a la connexion asi 
	*/
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		// One fluid input at (10,0), the top of the stem.
		nconnexion[0] = 1;
		connexiontype[0] = CONNECTIONTYPE_FLUIDIN;
		connexionsx[0] = 10;
		connexionsy[0] = 0;
	}

	public override int getproperties___(int propertie, ref object value)
	{
		switch(propertie)
		{
			case asi.PROPERTIE_LARGEUR: value = D.largeur___; return 1;
			case asi.PROPERTIE_HAUTEUR: value = D.hauteur___; return 1;
			case asi.PROPERTIE_SELECTION: value = D.selectionne___; return 1;
			case asi.PROPERTIE_CUSTOM: value = 0; return 1;
			case asi.PROPERTIE_ROTATION: value = D.rotation___; return 1;
			case asi.PROPERTIE_POSX: value = D.posx___; return 1;
			case asi.PROPERTIE_POSY: value = D.posy___; return 1;
			case asi.PROPERTIE_REF: value = D.ref___; return 1;
			case asi.PROPERTIE_DESI: value = D.desi___; return 1;
			case asi.PROPERTIE_FOURNI: value = D.fourni___; return 1;
			case asi.PROPERTIE_PLEASEREDRAW: value = D.pleaseredraw___; return 1;
			case asi.PROPERTIE_NCONNEXION: value = 100; return 1;
			// Narrowed to float, which holds 6000 exactly.
			case asi.PROPERTIE_DMAX: value = (float)D.pression___; return 1;
		}
		return 0;
	}

	public override int setproperties___(int propertie, object value)
	{
		switch(propertie)
		{
			case asi.PROPERTIE_PLEASEREDRAW: D.pleaseredraw___ = (int)value; return 1;
			case asi.PROPERTIE_LARGEUR: return 0;
			case asi.PROPERTIE_HAUTEUR: return 0;
			// The value must be a boxed int, and -1 becomes 4294967295 after the cast to uint.
			case asi.PROPERTIE_SELECTION: D.selectionne___ = (uint)(int)value; return 1;
			case asi.PROPERTIE_CUSTOM: return 0;
			case asi.PROPERTIE_ROTATION: D.rotation___ = (int)value; return 1;
			case asi.PROPERTIE_POSX: D.posx___ = (int)value; return 1;
			case asi.PROPERTIE_POSY: D.posy___ = (int)value; return 1;
			case asi.PROPERTIE_REF: D.ref___ = (char[])value; return 1;
			case asi.PROPERTIE_DESI: D.desi___ = (char[])value; return 1;
			case asi.PROPERTIE_FOURNI: D.fourni___ = (char[])value; return 1;
			case asi.PROPERTIE_UNIT_READ: D.unit___ = (int)value; return 1;
			case asi.PROPERTIE_UNIT_WRITE: D.unit___ = (int)value; return 1;
		}
		return 0;
	}

	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		int i = 0;

		nactionzones[0] = i;
	}

	public override void init___()
	{
		D.pleaseredraw___ |= REDRAW_MOBIL;
	}
	public override void mouseevent___(int _event, int zone)
	{

	}

	/// <summary>
	/// Sizes the symbol 20 by 30, sets pression___ to 6000, then copies D into a new AllocHGlobal
	/// block of Marshal.SizeOf(D) bytes. It returns that pointer and keeps it in acodata. The text
	/// arrays are created after that copy.
	/// </summary>
	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		gasi = asi;
		D.largeur___ = 20;
		D.hauteur___ = 30;
		D.pression___ = 6000;

		datasize = (uint)Marshal.SizeOf(D);
		IntPtr Intptr = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, Intptr, false);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		acodata = Intptr;
		return Intptr;
	}

	double bartopsi(double v)
	{
		return v / 0.0689476;
	}

	double psitobar(double v)
	{
		return v * 0.0689476;
	}

	/// <summary>
	/// read true pushes D into the block at acodata, and false pulls the block back into D.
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
}
