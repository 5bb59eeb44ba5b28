/*
 * Defines a circuit symbol labelled N: a circle in a 40 by 50 box with one electrical input at
 * (20,50), at the end of its lead. Its state lives in D and is mirrored in an unmanaged block that
 * dllinit___ allocates and returns. validatedata___ copies that block either way, so dllinit___
 * has to run before any copy. draw___ and visudraw___ each clear one redraw bit. The live drawing
 * paints the lead with falsepen and, after a short-circuit is set, a cross for two calls.
 */
using System;
using lorvenor;
using System.Runtime.InteropServices;
using static lorvenor.asi;

internal class asi_alimn : lorvenor.asi.asiobj
{
	/// <summary>
	/// Field order and packing set the unmanaged layout measured by Marshal.SizeOf in dllinit___.
	/// The block handed out there changes shape if this class does.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	class datas
	{
		public int posx___;					/* abscisse du symbole dans la page pstricks */
		public int posy___;					/* ordonnee du symbole dans la page pstricks */
		public int rotation___;				/* rotation du symbole de 90 en 90 degre */
		public uint largeur___;				/* largeur du symbole dans la page pstricks */
		public uint hauteur___;				/* hauteur du symbole dans la page pstricks */
		public uint selectionne___;			/* symbole selectionné */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;				/* designation du symbole par l'utilisateur */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;				/* reference du symbole */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;			/* fournisseur du symbole */
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] scsymbol___;
		public double delta___;
		public uint instance___;
		public uint num___;
		public int shortcircuit___;
		public double intensity___;
		/// <summary>
		/// Redraw request bits: init___ and dllinit___ OR in REDRAW_MOBIL, while draw___ and
		/// visudraw___ each clear one bit.
		/// </summary>
		public int pleaseredraw___;

	};

	datas D = new datas();

	IntPtr acodata;

	const int NMODELS = 2;

	public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
	{
		D.pleaseredraw___ &= 254;
		Rect rect = new Rect();

		resetminmax();

		SetBkMode(0);

		SelectObject(staticpen);
		SelectObject(GetStockObject(NULL_BRUSH));

		// The circle fills 5..35 on both axes. The lead runs from (20,35) to (20,50), the point
		// getconnexion___ reports.
		Ellipse_(rotation, 5, 5, 35, 35);
		MoveToEx_(rotation, 20, 35, null);
		LineTo_(rotation, 20, 50);

		rect.left = 0;
		rect.right = 40;
		rect.top = 0;
		rect.bottom = 40;
		gasi.SetTextColor(staticpen.value);
		// Text length 1 matches the single letter, and the box is the 40 by 40 square above the
		// lead.
		DrawText_(rotation, "N", 1, ref rect, 293u);
	}

	public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
	{
		// Mask 253 keeps bits 0 and 2 to 7, clearing bit 1, so a flag of 3 becomes 1.
		D.pleaseredraw___ &= 253;

		if (D.shortcircuit___ > 0)
		{
			D.shortcircuit___--;
			SelectObject(unknowpen);
			MoveToEx_(rotation, 0, 0, null);
			LineTo_(rotation, 40, 40);
			MoveToEx_(rotation, 40, 0, null);
			LineTo_(rotation, 0, 40);
		}
		// The lead is drawn with falsepen whether or not the cross was drawn.
		SelectObject(falsepen);
		MoveToEx_(rotation, 20, 35, null);
		LineTo_(rotation, 20, 50);
	}

	public override void animate___()
	{
	}
	
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		nconnexion[0] = 1;
		connexiontype[0] = CONNECTIONTYPE_ELECTRICIN;
		connexionsx[0] = 20m;
		connexionsy[0] = 50m;
	}

	public override int getproperties___(int propertie, ref object value)
	{
		switch(propertie)
		{
			case asi.PROPERTIE_PLEASEREDRAW: value = D.pleaseredraw___; return 1;
			case asi.PROPERTIE_MODEL: 
				value = 2147483651u;
				return 1;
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
			case asi.PROPERTIE_SHORTCIRCUIT: value = D.shortcircuit___; return 1;
			case asi.PROPERTIE_NCONNEXION: value = NMODELS; return 1;
			case asi.PROPERTIE_DMAX: value = 24f; return 1;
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
			// The value must be a boxed int, and a negative one wraps on the cast to uint, e.g. -1
			// becomes 4294967295.
			case asi.PROPERTIE_SELECTION: D.selectionne___ = (uint)(int)value; return 1;
			case asi.PROPERTIE_CUSTOM: return 0;
			case asi.PROPERTIE_ROTATION: D.rotation___ = (int)value; return 1;
			case asi.PROPERTIE_POSX: D.posx___ = (int)value; return 1;
			case asi.PROPERTIE_POSY: D.posy___ = (int)value; return 1;
			case asi.PROPERTIE_REF: D.ref___ = (char[])value; return 1;
			case asi.PROPERTIE_DESI: D.desi___ = (char[])value; return 1;
			case asi.PROPERTIE_FOURNI: D.fourni___ = (char[])value; return 1;
			// Any nonzero value arms the cross for two visudraw___ calls, and zero cancels it at
			// once.
			case asi.PROPERTIE_SHORTCIRCUIT: D.shortcircuit___ = (int)value != 0 ? 2 : 0; return 1;
		}
		return 0;
	}

	/// <summary>
	/// Reports zero action zones, leaving rect and id unwritten.
	/// </summary>
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		int i = 0;

		nactionzones[0] = i;
	}

	/// <summary>
	/// Requests a redraw of the moving part and clears the short-circuit counter and delta___.
	/// </summary>
	public override void init___()
	{
		D.pleaseredraw___ |= REDRAW_MOBIL;
		D.shortcircuit___ = 0;
		D.delta___ = 0;
	}
	public override void mouseevent___(int _event, int zone)
	{

	}

	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		D.pleaseredraw___ |= REDRAW_MOBIL;
		gasi = asi;
		D.largeur___ = 40;
		D.hauteur___ = 50;
		D.shortcircuit___ = 0;

		datasize = (uint)Marshal.SizeOf(D);
		IntPtr Intptr = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, Intptr, false);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		D.scsymbol___ = new char[512];
		acodata = Intptr;
		return Intptr;
	}

	double bartopsi(double v)
	{
		return v / 0.0689476;
	}

	/// <summary>
	/// Multiplies by 0.0689476, so psitobar(100) is 6.89476. bartopsi divides by the same factor,
	/// so the two are inverses.
	/// </summary>
	double psitobar(double v)
	{
		return v * 0.0689476;
	}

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
