/*
 * Models a component drawn as a circle with one lead and a voltage label, whose voltage can be
 * scaled by an on-screen slider. All state lives in D, which dllinit___ copies into an unmanaged
 * buffer and validatedata___ later syncs in either direction, so dllinit___ must run before
 * validatedata___. Numeric property ids map onto D fields in getproperties___ and
 * setproperties___. Bits of pleaseredraw___ are raised by init, configuration and slider changes,
 * then cleared by draw___ (bit 0) and visudraw___ (bit 1). A click opens the slider, and
 * beforerun___ turns its position into adjustablevalue___ and reports each change through
 * yfastevent___.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using lorvenor;
using UnityEngine;
using UnityEngine.UI;

internal class asi_alimv : asi.asiobj
{
	/// <summary>
	/// Sequential layout fixes the field order so Marshal.SizeOf and StructureToPtr produce one
	/// block, with each char array marshalled inline as 512 elements.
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
		public char[] desi___;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;

		public double alimvalue;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] scsymbol___;

		public double delta___;

		public uint instance___;

		public uint num___;

		public int shortcircuit___;

		public int adjustable___;

		public double adjustablevalue___;

		public double intensity___;

		public int pleaseredraw___;
	}

	private class properties
	{
		public properties()
		{
		}
	}

	public GameObject sliderobj;

	private datas D = new datas();

	private nint acodata;

	private const int NMODELS = 1;

	public override object getD()
	{
		return D;
	}

	public override void setexternals___(uint num)
	{
		D.num___ = num;
	}

	public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
	{
		// 254 keeps every bit except bit 0, so only the request this pass serves is cleared.
		D.pleaseredraw___ &= 254;
		asi.Rect rectin = new asi.Rect();
		asi.resetminmax();
		SetBkMode(0);
		SelectObject(staticpen);
		SelectObject(GetStockObject(NULL_BRUSH));
		Ellipse_(rotation, 5m, 5m, 35m, 35m);
		MoveToEx_(rotation, 20m, 35m, null);
		LineTo_(rotation, 20m, 50m);
		rectin.left = 3;
		rectin.right = 37;
		rectin.top = 0;
		rectin.bottom = 40;
		// An adjustable part shows its current value instead of the nominal one, with one decimal
		// under the invariant culture, e.g. 12.345 becomes "12.3V".
		string text = ((D.adjustable___ != 0) ? D.adjustablevalue___ : D.alimvalue).ToString("0.0", CultureInfo.InvariantCulture) + "V";
		DrawText_(rotation, text, text.Length, ref rectin, 293u);
		// A diagonal arrow across the circle marks the adjustable variant.
		if (D.adjustable___ != 0)
		{
			MoveToEx_(rotation, -5m, 45m, null);
			LineTo_(rotation, 45m, -5m);
			LineTo_(rotation, 40m, -5m);
			MoveToEx_(rotation, 45m, -5m, null);
			LineTo_(rotation, 45m, 0m);
		}
		gasi.SetTextColor(staticpen.value);
	}

	public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		// 253 clears only bit 1, leaving bit 0 for draw___.
		D.pleaseredraw___ &= 253;
	}

	public override void animate___()
	{
	}

	public override void beforerun___()
	{
		if (sliderobj != null)
		{
			// The slider holds a fraction of the nominal voltage, e.g. 0.5 with alimvalue 24 gives
			// 12.
			double num = sliderobj.GetComponent<Slider>().value * D.alimvalue;
			if (D.adjustablevalue___ != num)
			{
				// Setting bits 0 and 1 asks for both draw___ and visudraw___ to run again.
				D.pleaseredraw___ |= 3;
				D.adjustablevalue___ = num;
				// The event id ORs a fixed constant with num___, which setexternals___ supplies,
				// shifted into bits 16 and up.
				yfastevent___(gasi, -2147483647 | ((int)D.num___ << 16), D.adjustablevalue___);
			}
		}
	}

	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		// The single connection sits at (20,50), the end of the lead drawn by draw___.
		nconnexion[0] = 1;
		connexiontype[0] = 2;
		connexionsx[0] = 20m;
		connexionsy[0] = 50m;
	}

	public override int getproperties___(int propertie, ref object value)
	{
		// Listed ids return 1 even when they report a constant, as ids 3 and 1432778632 do;
		// unknown ids return 0 and leave value untouched.
		switch (propertie)
		{
		default:
			return 0;
		case 1342177279:
			value = D.pleaseredraw___;
			break;
		case 1432778632:
			value = 2147483650u;
			break;
		case 0:
			value = D.largeur___;
			break;
		case 1:
			value = D.hauteur___;
			break;
		case 2:
			value = D.selectionne___;
			break;
		case 3:
			value = 0;
			break;
		case 4:
			value = D.rotation___;
			break;
		case 5:
			value = D.posx___;
			break;
		case 6:
			value = D.posy___;
			break;
		case 7:
			value = D.ref___;
			break;
		case 8:
			value = D.desi___;
			break;
		case 9:
			value = D.fourni___;
			break;
		case 259:
			value = D.shortcircuit___;
			break;
		case 1024:
			value = (float)D.alimvalue;
			break;
		case 1342177280:
			value = (float)D.adjustablevalue___;
			break;
		}
		return 1;
	}

	public override int setproperties___(int propertie, object value)
	{
		// Id 1342177279 skips the switch and overwrites pleaseredraw___; ids 0, 1 and 3 are
		// refused.
		if (propertie != 1342177279)
		{
			switch (propertie)
			{
			default:
				return 0;
			case 2:
				D.selectionne___ = (uint)(int)value;
				return 1;
			case 3:
			case 0:
			case 1:
				return 0;
			case 4:
				D.rotation___ = (int)value;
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
			case 259:
				// Any nonzero input is stored as 2.
				D.shortcircuit___ = (((int)value != 0) ? 2 : 0);
				return 1;
			}
		}
		D.pleaseredraw___ = (int)value;
		return 1;
	}

	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		int num = 0;
		// Only an adjustable part gets a clickable 40 by 40 zone, rotated like the drawing;
		// otherwise the count is 0.
		if (D.adjustable___ != 0)
		{
			rect[num * 4] = 0;
			rect[num * 4 + 1] = 0;
			rect[num * 4 + 2] = 40;
			rect[num * 4 + 3] = 40;
			rotaterect_(rotation, ref rect[num * 4], ref rect[num * 4 + 1], ref rect[num * 4 + 2], ref rect[num * 4 + 3]);
			id[num] = 0;
			num++;
		}
		nactionzones[0] = num;
	}

	public override void init___()
	{
		D.pleaseredraw___ |= 1;
		D.shortcircuit___ = 0;
		// Starting equal to the nominal voltage puts a newly opened slider at 1.0.
		D.adjustablevalue___ = D.alimvalue;
	}

	private void closeslider()
	{
		if (sliderobj != null)
		{
			Object.Destroy(sliderobj);
			sliderobj = null;
		}
	}

	public override void uninitvd___()
	{
		closeslider();
	}

	public override void mouseevent___(int _event, int zone)
	{
		// Event 1 toggles: a second click closes an open slider.
		if (_event != 1)
		{
			return;
		}
		if (sliderobj != null)
		{
			closeslider();
			return;
		}
		// Closing the slider of every object of this type keeps at most one open at a time.
		for (int i = 0; i < gasi.asiobjs.Count; i++)
		{
			if (gasi.asiobjs[i].GetType().Name == "asi_alimv")
			{
				gasi.asiobjs[i].uninitvd___();
			}
		}
		sliderobj = Object.Instantiate(GameObject.FindGameObjectWithTag("sliderforasiobj"), GameObject.FindGameObjectWithTag("sliderforasiobj").transform.parent);
		sliderobj.transform.localPosition = new Vector3(sliderobj.transform.localPosition.x, -100f, sliderobj.transform.localPosition.z);
		// Zero nominal voltage would divide by zero, so the slider starts at 0 instead.
		sliderobj.GetComponent<Slider>().value = (float)((D.alimvalue == 0.0) ? 0.0 : (D.adjustablevalue___ / D.alimvalue));
	}

	public override nint dllinit___(asi asi, ref uint datasize)
	{
		D.pleaseredraw___ |= 1;
		gasi = asi;
		D.largeur___ = 40u;
		D.hauteur___ = 50u;
		// Defaults to 24 and not adjustable.
		D.alimvalue = 24.0;
		D.adjustable___ = 0;
		D.shortcircuit___ = 0;
		// The buffer is sized from D's marshalled layout and kept in acodata for validatedata___.
		datasize = (uint)Marshal.SizeOf(D);
		nint num = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, num, fDeleteOld: false);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		D.scsymbol___ = new char[512];
		acodata = num;
		return num;
	}

	private double bartopsi(double v)
	{
		return v / 0.0689476;
	}

	private double psitobar(double v)
	{
		return v * 0.0689476;
	}

	public override void validatedata___(bool read)
	{
		if (read)
		{
			// True pushes D into the buffer; false reloads D from it.
			Marshal.StructureToPtr(D, acodata, fDeleteOld: false);
		}
		else
		{
			Marshal.PtrToStructure(acodata, D);
		}
	}

	public override object getconf___(out uint model, out int nmodel)
	{
		properties result = new properties();
		model = 1u;
		nmodel = 1;
		return result;
	}

	public override int setconf___(uint model, object P)
	{
		int num = 0;
		// uint.MaxValue changes nothing and returns 0; any other model requests bits 0 to 3 of
		// redraw and returns 2.
		if (model != uint.MaxValue)
		{
			D.pleaseredraw___ |= 15;
			num |= 2;
		}
		return num;
	}
}
