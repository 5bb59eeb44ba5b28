/*
 * Defines a diode-like component with three drawing variants, chosen by D.model___ (0, 1 or 2). It
 * is drawn in two passes: draw___ paints the fixed outline and visudraw___ paints an overlay
 * coloured by state. run___ sets etat1___ when input 0 is greater than input 1 and then writes the
 * outputs. getlinkedconnexion___ reports pin pairs as joined only while etat1___ is nonzero. All
 * state lives in D, which dllinit___ copies into an unmanaged block, and validatedata___ later
 * moves it in either direction, so dllinit___ must run first.
 */
using lorvenor;
using System;
using System.Runtime.InteropServices;

public class asi_diode : asi.asiobj
{
	public asi_diode()
	{
	}
	public override object getD()
	{
		return D;
	}
	/// <summary>
	/// Marshalled in sequential order with Pack=8, so the order of the fields and the three
	/// 512-element arrays fix the size that dllinit___ allocates. Reordering or resizing any field
	/// changes the unmanaged layout.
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

		public uint truecolor___;

		public uint falsecolor___;

		/// <summary>
		/// Set to -1 by init___ and dllinit___. After that, run___ or animate___ set it to 0 or 1.
		/// Every test in this class treats -1 as nonzero.
		/// </summary>
		public int etat1___;

		public int etat2___;

		public double seuiltension___;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;

		public double fetat1___;

		public uint color___;

		public int unit___;

		public uint remplissage___;

		/// <summary>
		/// Holds redraw request bits. init___ sets bit 0, setconf___ sets bits 0–3 (value 15),
		/// draw___ clears bit 0 and visudraw___ clears bit 1.
		/// </summary>
		public int pleaseredraw___;
	}

	private class properties
	{
	}

	/// <summary>
	/// Number of model variants returned by getconf___, matching switch cases 0, 1 and 2.
	/// </summary>
	private static int NMODELS = 3;

	public datas D = new datas();

	/// <summary>
	/// Call counter for animate___, reset every 20 calls.
	/// </summary>
	private int gcount___;

	/// <summary>
	/// Unmanaged block allocated by dllinit___; IntPtr.Zero until then.
	/// </summary>
	private IntPtr acodata;

	public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
	{
		// Masking with 254 clears bit 0 and also every bit above bit 7, keeping only bits 1–7.
		D.pleaseredraw___ &= 254;
		asi.resetminmax();
		switch (D.model___)
		{
		// Draws a wire from (0,10) to (30,10), a bar at x=20, and a black filled triangle
		// (10,0)-(10,20)-(20,10) whose point touches the bar. Every point goes through rotation.
		case 0u:
			SelectObject(staticpen);
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, 0m, 10m);
			LineTo_(rotation, 30m, 10m);
			MoveToEx_(rotation, 20m, 0m);
			LineTo_(rotation, 20m, 20m);
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					10m,
					0m
				},
				{
					10m,
					20m
				},
				{
					20m,
					10m
				}
			}, 3);
			break;
		// Same symbol as model 0, plus two short arrows heading up and right. Negative y puts them
		// above the body.
		case 2u:
			SelectObject(staticpen);
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, 0m, 10m);
			LineTo_(rotation, 30m, 10m);
			MoveToEx_(rotation, 20m, 0m);
			LineTo_(rotation, 20m, 20m);
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					10m,
					0m
				},
				{
					10m,
					20m
				},
				{
					20m,
					10m
				}
			}, 3);
			MoveToEx_(rotation, 18m, 0m);
			LineTo_(rotation, 30m, -12m);
			LineTo_(rotation, 25m, -12m);
			MoveToEx_(rotation, 30m, -12m);
			LineTo_(rotation, 30m, -7m);
			MoveToEx_(rotation, 28m, -2m);
			LineTo_(rotation, 40m, -14m);
			LineTo_(rotation, 35m, -14m);
			MoveToEx_(rotation, 40m, -14m);
			LineTo_(rotation, 40m, -9m);
			break;
		// The 60x40 box uses NULL_BRUSH so its inside stays unfilled. The brush switches to black
		// only for the triangles that follow.
		case 1u:
			SelectObject(staticpen);
			SelectObject(GetStockObject(NULL_BRUSH));
			Rectangle_(rotation, 0m, 0m, 60m, 40m);
			MoveToEx_(rotation, 0m, 10m);
			LineTo_(rotation, 10m, 10m);
			LineTo_(rotation, 10m, 30m);
			LineTo_(rotation, 0m, 30m);
			MoveToEx_(rotation, 5m, 22m);
			LineTo_(rotation, 15m, 22m);
			SelectObject(GetStockObject(BLACK_BRUSH));
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					10m,
					22m
				},
				{
					5m,
					17m
				},
				{
					15m,
					17m
				}
			}, 3);
			MoveToEx_(rotation, 20m, 20m);
			LineTo_(rotation, 30m, 20m);
			SelectObject(GetStockObject(BLACK_BRUSH));
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					30m,
					20m
				},
				{
					25m,
					17m
				},
				{
					25m,
					23m
				}
			}, 3);
			MoveToEx_(rotation, 35m, 15m);
			LineTo_(rotation, 35m, 25m);
			MoveToEx_(rotation, 35m, 20m);
			LineTo_(rotation, 50m, 10m);
			LineTo_(rotation, 60m, 10m);
			MoveToEx_(rotation, 35m, 20m);
			LineTo_(rotation, 50m, 30m);
			LineTo_(rotation, 60m, 30m);
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					50m,
					30m
				},
				{
					46m,
					25m
				},
				{
					43m,
					28m
				}
			}, 3);
			break;
		}
	}

	public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		D.pleaseredraw___ &= 253;
		switch (D.model___)
		{
		case 0u:
			SelectObject(GetStockObject(BLACK_BRUSH));
			// Any nonzero etat1___, including the initial -1, picks truepen.
			SelectObject((D.etat1___ != 0) ? truepen : falsepen);
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					10m,
					0m
				},
				{
					10m,
					20m
				},
				{
					20m,
					10m
				}
			}, 3);
			if (D.etat1___ == 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			// The stock black pen replaces the pen just chosen, so the connecting line and bar are
			// always drawn black.
			SelectObject(GetStockObject(BLACK_PEN));
			MoveToEx_(rotation, 10m, 10m);
			LineTo_(rotation, 20m, 10m);
			MoveToEx_(rotation, 20m, 0m);
			LineTo_(rotation, 20m, 20m);
			break;
		case 2u:
			SelectObject(GetStockObject(BLACK_BRUSH));
			SelectObject((D.etat1___ != 0) ? truepen : falsepen);
			Polygon_(rotation, new decimal[3, 2]
			{
				{
					10m,
					0m
				},
				{
					10m,
					20m
				},
				{
					20m,
					10m
				}
			}, 3);
			if (D.etat1___ == 0)
			{
				SelectObject(truepen);
			}
			else
			{
				SelectObject(falsepen);
			}
			SelectObject(GetStockObject(BLACK_PEN));
			MoveToEx_(rotation, 10m, 10m);
			LineTo_(rotation, 20m, 10m);
			MoveToEx_(rotation, 20m, 0m);
			LineTo_(rotation, 20m, 20m);
			break;
		// In model 1 only the box outline shows the state colour.
		case 1u:
			SelectObject((D.etat1___ != 0) ? truepen : falsepen);
			SelectObject(GetStockObject(NULL_BRUSH));
			Rectangle_(rotation, 0m, 0m, 60m, 40m);
			break;
		}
	}

	public override void animate___()
	{
		// Flips etat1___ once every 20 calls. For example, -1 counts as nonzero, so the 20th call
		// turns it into 0.
		gcount___++;
		if (gcount___ >= 20)
		{
			D.etat1___ = ((D.etat1___ == 0) ? 1 : 0);
			gcount___ = 0;
		}
	}

	public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		switch (D.model___)
		{
		case 0u:
			// A strict comparison. With inputs 5.0 and 0.7, etat1___ becomes 1; with equal inputs
			// it becomes 0. While the state is 0, nothing is written to matrixout or matrixwrite.
			D.etat1___ = ((matrixin[0] > matrixin[1]) ? 1 : 0);
			if (D.etat1___ != 0)
			{
				matrixwrite[0] = 2;
				matrixout[0] = 1.0;
			}
			break;
		case 2u:
			D.etat1___ = ((matrixin[0] > matrixin[1]) ? 1 : 0);
			if (D.etat1___ != 0)
			{
				matrixwrite[0] = 2;
				matrixout[0] = 1.0;
			}
			break;
		case 1u:
			D.etat1___ = ((matrixin[0] > matrixin[1]) ? 1 : 0);
			if (D.etat1___ != 0)
			{
				matrixwrite[0] = 2;
				matrixout[0] = 1.0;
				// Model 1 also drives output slot 2, with 3.0.
				matrixwrite[2] = 2;
				matrixout[2] = 3.0;
			}
			break;
		}
	}

	public override int getlinkedconnexion___(uint num, ref uint[] list)
	{
		if (D.etat1___ != 0)
		{
			// XOR with 1 pairs pins 0↔1 and 2↔3. For example, num 2 gives 3. In model 1 that joins
			// the two left pins and the two right pins, following the order set in
			// getconnexion___.
			list[0] = (num ^ 1u);
			return 1;
		}
		return 0;
	}

	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		// Pin coordinates match the drawn wire ends. Any other model value leaves the count at 0.
		uint num = 0u;
		switch (D.model___)
		{
		case 0u:
			connexiontype[num] = 2;
			connexionsx[num] = 0m;
			connexionsy[num] = 10m;
			num++;
			connexiontype[num] = 2;
			connexionsx[num] = 30m;
			connexionsy[num] = 10m;
			num++;
			break;
		case 2u:
			connexiontype[num] = 2;
			connexionsx[num] = 0m;
			connexionsy[num] = 10m;
			num++;
			connexiontype[num] = 2;
			connexionsx[num] = 30m;
			connexionsy[num] = 10m;
			num++;
			break;
		case 1u:
			connexiontype[num] = 2;
			connexionsx[num] = 0m;
			connexionsy[num] = 10m;
			num++;
			connexiontype[num] = 2;
			connexionsx[num] = 0m;
			connexionsy[num] = 30m;
			num++;
			connexiontype[num] = 2;
			connexionsx[num] = 60m;
			connexionsy[num] = 10m;
			num++;
			connexiontype[num] = 2;
			connexionsx[num] = 60m;
			connexionsy[num] = 30m;
			num++;
			break;
		}
		nconnexion[0] = (int)num;
	}

	public override int getproperties___(int propertie, ref object value)
	{
		switch (propertie)
		{
		case 1342177279:
			value = D.pleaseredraw___;
			return 1;
		case 1432778632:
			value = 2147483661u;
			return 1;
		case 1342177280:
			value = D.model___;
			return 1;
		case 0:
			switch (D.model___)
			{
			case 0u:
				// Models 0 and 2 report half of largeur___, so 60/2 = 30, which matches their
				// 30-unit drawing. For any other model, value is left untouched but 1 is still
				// returned.
				value = D.largeur___ / 2;
				break;
			case 1u:
				value = D.largeur___;
				break;
			case 2u:
				value = D.largeur___ / 2;
				break;
			}
			return 1;
		case 1:
			value = D.hauteur___;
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
			// Returns the array object itself, so a caller that changes it changes D.
			value = D.ref___;
			return 1;
		case 8:
			value = D.desi___;
			return 1;
		case 9:
			value = D.fourni___;
			return 1;
		case 256:
			value = 1E-05f;
			return 1;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Returns 1 when the code is handled and 0 otherwise. Codes 0 and 1 are refused, so width and
	/// height stay at the values set in dllinit___. Each value must be a boxed int, because
	/// unboxing any other type throws InvalidCastException.
	/// </summary>
	public override int setproperties___(int propertie, object value)
	{
		switch (propertie)
		{
		case 1342177279:
			D.pleaseredraw___ = (int)value;
			return 1;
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
			// Unboxes to int and then converts to uint, so -1 becomes 4294967295.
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
		case 1342177280:
			D.etat1___ = (int)value;
			return 1;
		default:
			return 0;
		}
	}

	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		// The component has no clickable zones.
		nactionzones[0] = 0m;
	}

	public override void init___()
	{
		D.pleaseredraw___ |= 1;
		D.etat1___ = -1;
		D.etat2___ = -1;
		// seuiltension___ is set here but not read anywhere else in this class.
		D.seuiltension___ = 24.0;
	}

	public override void mouseevent___(int _event, int zone)
	{
	}

	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		gasi = asi;
		// Height and width are set before the size is measured and D is copied, so the unmanaged
		// block starts with 20 and 60. The values assigned after StructureToPtr exist only in D
		// until validatedata___(true) runs.
		D.hauteur___ = 20u;
		D.largeur___ = 60u;
		datasize = (uint)Marshal.SizeOf((object)D);
		IntPtr intPtr = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr((object)D, intPtr, fDeleteOld: false);
		D.etat1___ = -1;
		D.etat2___ = -1;
		D.color___ = lorvenor.asi.RGB(255u, 255u, 0u);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		acodata = intPtr;
		return intPtr;
	}

	public override void validatedata___(bool read)
	{
		// true copies D into the block; false reloads D from the block.
		if (read)
		{
			Marshal.StructureToPtr((object)D, acodata, fDeleteOld: false);
		}
		else
		{
			Marshal.PtrToStructure(acodata, (object)D);
		}
	}

	public override object getconf___(out uint model, out int nmodel)
	{
		properties result = new properties();
		model = D.model___;
		nmodel = NMODELS;
		return result;
	}

	public override int setconf___(uint model, object P)
	{
		int result = 0;
		// uint.MaxValue means leave the model unchanged. Any other new value is accepted without a
		// range check: model 5 draws nothing and reports 0 pins. A change returns 2; otherwise the
		// result is 0.
		if (model != uint.MaxValue && D.model___ != model)
		{
			D.pleaseredraw___ |= 15;
			D.model___ = model;
			result = 2;
		}
		return result;
	}
}
