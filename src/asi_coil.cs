/*
 * Models an electrical coil or relay symbol in one of twelve variants selected by model___: a
 * plain coil, toggle, reset, timers, pulse, count, counter, a two-coil STM, a preset counter, and
 * an "FR" circle. All of its state lives in the marshalable D record. dllinit___ copies that
 * record into an unmanaged block, and validatedata___ keeps the block and D in step. The host then
 * calls draw___ for the static outline and visudraw___ for the live colours, and reads or writes
 * values by integer key through getproperties___ and setproperties___. The pleaseredraw___ bits
 * tie these calls together: setters raise them and each draw routine clears its own.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using lorvenor;

public class asi_coil : asi.asiobj
{
	private const int SEUIL = (6);
	/// <summary>
	/// Size of the lasttension___ history; this must stay equal to the SizeConst of 100 on that
	/// field, or the array allocated in dllinit___ will not match the marshalled layout.
	/// </summary>
	private const int NLASTTENSION = (100);
	/// <summary>
	/// Returned by getconf___ as the number of variants; draw___, visudraw___ and getproperties___
	/// handle model values 0 through 11.
	/// </summary>
	private const int NMODELS = (12);

	/// <summary>
	/// Field order, Pack = 8 and every SizeConst together define the byte layout that
	/// Marshal.SizeOf measures and that validatedata___ copies to and from acodata, so adding,
	/// removing or reordering fields changes that block.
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
		public char[] symbol___;
		public uint model___;
		public uint instance___;
		/// <summary>
		/// Coil state set through key 0x50000000: -1 after init___ (unknown), otherwise 0 or 1. It
		/// selects the coil's pen in visudraw___.
		/// </summary>
		public int value___;
		public uint num___;
		/// <summary>
		/// etat1___ and etat2___ colour the left and right leads; etat3___ and etat4___ colour the
		/// second pair on models 2 and 9. Only the value 1 selects truepen.
		/// </summary>
		public int etat1___;
		public int etat2___;
		public int etat3___;
		public int etat4___;
		/// <summary>
		/// Delay shown as the denominator of the timer text; it defaults to 0.1 in dllinit___ and
		/// is read back as a float under key 0x50000001.
		/// </summary>
		public double tempo___;
		public uint valtempo___;
		public int tempolancee___;
		public int tempofinie___;
		/// <summary>
		/// Last value propagated by setproperties___; comparing against it makes quickvarwrite and
		/// the redraw request fire only on a change.
		/// </summary>
		public int lastvalue___;
		public uint valtempo2___;
		public int tempolancee2___;
		public int tempofinie2___;
		public int lastvalue2___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] lock___;
		public int lockvalue___;
		public int quickread___;
		public uint firstruntime___;
		public bool notfirstrun___;
		public float resistance___;
		public float intensity___;
		public int value2___;
		public int value3___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] symbol2___;
		public int counstat0___;
		public int counstat1___;
		public int hstat___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public double[] lasttension___;
		/// <summary>
		/// Elapsed times written by setters 0x50000005 and 0x50000006; visudraw___ shows them
		/// clamped to tempo___.
		/// </summary>
		public float offduring___;
		public float onduring___;
		public int valdalor___;
		/// <summary>
		/// counter___ is the preset shown at edit time (10 by default), while dyncounter___ is the
		/// running value; init___ copies the preset into it.
		/// </summary>
		public uint counter___;
		public uint dyncounter___;
		/// <summary>
		/// Bit field of pending redraws: draw___ clears bit 1, visudraw___ clears bit 2, and
		/// changes set 1+2+4+8 = 15.
		/// </summary>
		public int pleaseredraw___;
	};

	public datas D = new datas();
	/// <summary>
	/// Unmanaged copy of D allocated in dllinit___ and handed to the host; validatedata___ syncs
	/// with it.
	/// </summary>
	nint acodata;

	public override System.Object getD()
	{
		return D;
	}

	/// <summary>
	/// Draws the static symbol, meaning the labels, pin names, outline and leads, in local
	/// coordinates of a 70-wide cell; each *_ primitive receives rotation so the wrapper can turn
	/// the figure. Later geometry per model matches the points reported by getconnexion___.
	/// </summary>
	public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
	{
		asi.Rect rect = new asi.Rect(); ;
		int width;
		int sav;
		long rot;

		// Clears the static-redraw bit only; the dynamic bit 2 is left for visudraw___.
		D.pleaseredraw___ &= ~1;
		asi.resetminmax();
		SelectObject(staticpen);

		// An empty symbol skips the label and its tick mark entirely.
		if (D.symbol___[0] != 0)
		{
			gasi.SetTextColor(staticpen.value);
			SetBkMode(0);
			rect.left = 0;
			rect.right = 0;
			rect.top = 0;
			rect.bottom = 0;
			// This call is made on an all-zero rect, and its resulting right and left are then
			// used as width and sav to place the real label. For example, with sav = 4 in quarter
			// 0 the label spans y -14..0 and the tick runs from -17 to -27.
			DrawText_(rotation, tostr(D.symbol___), D.symbol___.Length, ref rect, 1318u);
			width = rect.right;
			sav = rect.left;
			// Only the two low bits count, so rotation 5 is treated like 1. Quarters 0 and 2 are
			// handled identically, and 1 and 3 differ only in which of top and bottom gets -width.
			rot = rotation & 0x03;
			switch (rot)
			{
				case 0:
					rect.left = 25;
					rect.right = 45;
					rect.top = -sav - 10;
					rect.bottom = 0;
					// Models 4 and 5 draw a filled block from y 0 to -12 above the coil, so their
					// label and tick move up by 15 to clear it.
					if ((D.model___ == 4) || (D.model___ == 5))
					{
						rect.top -= 15;
						rect.bottom -= 15;
						MoveToEx_(rotation, 35, -sav - 13 - 15, null);
						LineTo_(rotation, 35, -sav - 23 - 15);
					}
					else
					{
						MoveToEx_(rotation, 35, -sav - 13, null);
						LineTo_(rotation, 35, -sav - 23);
					}
					DrawText_(rotation, tostr(D.symbol___), D.symbol___.Length, ref rect, 293u);
					break;
				case 1:
					rect.left = 25;
					rect.right = 45;
					rect.top = 0;
					// In quarters 1 and 3 the text runs along the lead, so the measured width
					// rather than sav sets the label's extent.
					rect.bottom = -width;
					if ((D.model___ == 4) || (D.model___ == 5))
					{
						rect.top -= 15;
						rect.bottom -= 15;
						MoveToEx_(rotation, 35, (int)(-width - 3 - 15), null);
						LineTo_(rotation, 35, (int)(-width - 13 - 15));
					}
					else
					{
						MoveToEx_(rotation, 35, (int)(-width - 3), null);
						LineTo_(rotation, 35, (int)(-width - 13));
					}
					DrawText_(rotation, tostr(D.symbol___), D.symbol___.Length, ref rect, 294u);
					break;
				case 2:
					rect.left = 25;
					rect.right = 45;
					rect.top = -sav - 10;
					rect.bottom = 0;
					if ((D.model___ == 4) || (D.model___ == 5))
					{
						rect.top -= 15;
						rect.bottom -= 15;
						MoveToEx_(rotation, 35, -sav - 13 - 15, null);
						LineTo_(rotation, 35, -sav - 23 - 15);
					}
					else
					{
						MoveToEx_(rotation, 35, -sav - 13, null);
						LineTo_(rotation, 35, -sav - 23);
					}
					DrawText_(rotation, tostr(D.symbol___), D.symbol___.Length, ref rect, 293u);
					break;
				case 3:
					rect.left = 25;
					rect.right = 45;
					rect.top = -width;
					rect.bottom = 0;
					if ((D.model___ == 4) || (D.model___ == 5))
					{
						rect.top -= 15;
						rect.bottom -= 15;
						MoveToEx_(rotation, 35, (int)(-width - 3 - 15), null);
						LineTo_(rotation, 35, (int)(-width - 13 - 15));
					}
					else
					{
						MoveToEx_(rotation, 35, (int)(-width - 3), null);
						LineTo_(rotation, 35, (int)(-width - 13));
					}
					DrawText_(rotation, tostr(D.symbol___), D.symbol___.Length, ref rect, 294u);
					break;
			}
		}

		// Model 9 has a second coil at y 80..120, and its label is placed below it around y
		// 122..155 using the same measure-then-place steps.
		if (D.model___ == 9 && D.symbol2___[0] != 0)
		{
			gasi.SetTextColor(staticpen.value);
			SetBkMode(0);
			rect.left = 0;
			rect.right = 0;
			rect.top = 0;
			rect.bottom = 0;
			DrawText_(rotation, tostr(D.symbol2___), D.symbol2___.Length, ref rect, 1318u);
			width = rect.right;
			sav = rect.left;
			rot = rotation & 0x03;
			switch (rot)
			{
				case 0:
					MoveToEx_(rotation, 35, 155 - sav - 13, null);
					LineTo_(rotation, 35, 155 - sav - 23);
					rect.left = 25;
					rect.right = 45;
					rect.top = 130 - sav - 10;
					rect.bottom = 130;
					DrawText_(rotation, tostr(D.symbol2___), D.symbol2___.Length, ref rect, 293u);
					break;
				case 1:
					MoveToEx_(rotation, 35, (int)(135 + width - 3), null);
					LineTo_(rotation, 35, (int)(135 + width - 13));
					rect.left = 25;
					rect.right = 45;
					rect.top = 122;
					rect.bottom = 122 + width;
					DrawText_(rotation, tostr(D.symbol2___), D.symbol2___.Length, ref rect, 294u);
					break;
				case 2:
					MoveToEx_(rotation, 35, 155 - sav - 13, null);
					LineTo_(rotation, 35, 155 - sav - 23);
					rect.left = 25;
					rect.right = 45;
					rect.top = 130 - sav - 10;
					rect.bottom = 130;
					DrawText_(rotation, tostr(D.symbol2___), D.symbol2___.Length, ref rect, 293u);
					break;
				case 3:
					MoveToEx_(rotation, 35, (int)(135 + width - 3), null);
					LineTo_(rotation, 35, (int)(135 + width - 13));
					rect.left = 25;
					rect.right = 45;
					rect.top = 122 + width;
					rect.bottom = 122;
					DrawText_(rotation, tostr(D.symbol2___), D.symbol2___.Length, ref rect, 294u);
					break;
			}
		}

		asi.Rect rect2 = new asi.Rect();

		SetBkMode(0);
		// Pin names sit just above the first lead pair. Model 9 repeats them for its second coil
		// at y 100, and model 2 adds B1/B2 for the reset coil at y 60.
		asi.SetRect(ref rect2, 10, 25, 20, 35); DrawText_(rotation, "A2", 2, ref rect2, 261u);
		asi.SetRect(ref rect2, 55, 25, 65, 35); DrawText_(rotation, "A1", 2, ref rect2, 261u);
		if (D.model___ == 9)
		{
			asi.SetRect(ref rect2, 10, 100, 20, 110); DrawText_(rotation, "A2", 2, ref rect2, 261u);
			asi.SetRect(ref rect2, 55, 100, 65, 110); DrawText_(rotation, "A1", 2, ref rect2, 261u);
		}
		if (D.model___ == 2)
		{
			asi.SetRect(ref rect2, 10, 60, 20, 70); DrawText_(rotation, "B2", 2, ref rect2, 261u);
			asi.SetRect(ref rect2, 55, 60, 65, 70); DrawText_(rotation, "B1", 2, ref rect2, 261u);
		}

		// Each case draws the leads where getconnexion___ reports the pins: y 20 for most models,
		// y 40 and 60 for model 10, and y 40 for model 11.
		switch (D.model___)
		{
			case 10:
				MoveToEx_(rotation, 0, 40, null);
				LineTo_(rotation, 25, 40);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 15, 45, 70);
				Ellipse_(rotation, 27, 17, 43, 33);
				MoveToEx_(rotation, 25, 35, null);
				LineTo_(rotation, 45, 35);
				MoveToEx_(rotation, 45, 40, null);
				LineTo_(rotation, 70, 40);
				MoveToEx_(rotation, 0, 60, null);
				LineTo_(rotation, 25, 60);
				MoveToEx_(rotation, 45, 60, null);
				LineTo_(rotation, 70, 60);
				// The preset counter is printed here only at edit time; while running, visudraw___
				// prints dyncounter___ in the same rectangle instead.
				if (!getisruning___())
				{
					String str;

					str = D.counter___.ToString();
					SetBkMode(0);
					asi.Rect aux = new asi.Rect(27, 45, 45, 70);
					DrawText_(rotation, str, str.Length, ref aux, 261u);
				}
				break;
			case 11:
				MoveToEx_(rotation, 0, 40, null);
				LineTo_(rotation, 20, 40);
				SelectObject(GetStockObject(NULL_BRUSH));
				Ellipse_(rotation, 20, 25, 50, 55);
				asi.Rect aux1 = new asi.Rect(20, 25, 50, 55);
				DrawText_(rotation, "FR", 2, ref aux1, 293u);
				MoveToEx_(rotation, 50, 40, null);
				LineTo_(rotation, 70, 40);
				break;
			case 0:
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				break;
			case 1:		// toggle
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				MoveToEx_(rotation, 35, 40, null);
				LineTo_(rotation, 35, 45);
				MoveToEx_(rotation, 35, 50, null);
				LineTo_(rotation, 35, 55);
				MoveToEx_(rotation, 20, 50, null);
				LineTo_(rotation, 50, 70);
				LineTo_(rotation, 50, 50);
				LineTo_(rotation, 20, 70);
				LineTo_(rotation, 20, 50);
				MoveToEx_(rotation, 20, 60, null);
				LineTo_(rotation, 10, 60);
				MoveToEx_(rotation, 50, 60, null);
				LineTo_(rotation, 60, 60);
				break;
			case 2:		// reset
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				MoveToEx_(rotation, 0, 60, null);
				LineTo_(rotation, 25, 60);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 39, 45, 80);
				MoveToEx_(rotation, 45, 60, null);
				LineTo_(rotation, 70, 60);
				break;
			case 3:		// timer
			case 4:		// delay ON
			case 5:		// delay ON OFF
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				// Models 3 and 5 get a small crossed box under the coil. Models 4 and 5 get the
				// black block above it, which is why the labels were shifted.
				if ((D.model___ == 3) || (D.model___ == 5))
				{
					Rectangle_(rotation, 25, 39, 45, 51);
					MoveToEx_(rotation, 25, 40, null);
					LineTo_(rotation, 45, 50);
					MoveToEx_(rotation, 25, 50, null);
					LineTo_(rotation, 45, 40);
				}
				if ((D.model___ == 4) || (D.model___ == 5))
				{
					// The brush switches to solid black for this block only; the next case that
					// draws a rectangle reselects NULL_BRUSH.
					SelectObject(GetStockObject(BLACK_BRUSH));
					Rectangle_(rotation, 25, 0, 45, -12);
				}
				break;
			case 6:		// pulse
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);

				MoveToEx_(rotation, 25, 18, null);
				LineTo_(rotation, 45, 22);
				MoveToEx_(rotation, 25, 22, null);
				LineTo_(rotation, 45, 26);
				break;
			case 7:		// count
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);

				MoveToEx_(rotation, 25, 10, null);
				LineTo_(rotation, 45, 14);
				MoveToEx_(rotation, 25, 14, null);
				LineTo_(rotation, 45, 18);
				break;
			case 8:		// counter
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				MoveToEx_(rotation, 30, 20, null);
				LineTo_(rotation, 35, 20);
				LineTo_(rotation, 35, 25);
				LineTo_(rotation, 40, 25);
				break;
			// Two coils joined by a dashed link through the bow-tie shape, with lead pairs at y 20
			// and y 100.
			case 9:		// STM
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				Rectangle_(rotation, 25, 80, 45, 120);
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				MoveToEx_(rotation, 35, 40, null);
				LineTo_(rotation, 35, 45);
				MoveToEx_(rotation, 35, 50, null);
				LineTo_(rotation, 35, 55);
				MoveToEx_(rotation, 35, 65, null);
				LineTo_(rotation, 35, 70);
				MoveToEx_(rotation, 35, 75, null);
				LineTo_(rotation, 35, 80);
				MoveToEx_(rotation, 20, 50, null);
				LineTo_(rotation, 50, 70);
				LineTo_(rotation, 50, 50);
				LineTo_(rotation, 20, 70);
				LineTo_(rotation, 20, 50);
				MoveToEx_(rotation, 20, 60, null);
				LineTo_(rotation, 10, 60);
				MoveToEx_(rotation, 50, 60, null);
				LineTo_(rotation, 60, 60);
				MoveToEx_(rotation, 0, 100, null);
				LineTo_(rotation, 25, 100);
				MoveToEx_(rotation, 45, 100, null);
				LineTo_(rotation, 70, 100);
				break;
		}
	}

	/// <summary>
	/// Redraws the parts whose colour reflects live state over the static outline. The coil body
	/// follows value___, and each lead follows one etat field. Timer models also print their
	/// elapsed/limit text.
	/// </summary>
	public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		String str;
		asi.Rect rect2 = new asi.Rect();

		// Clears the dynamic-redraw bit only.
		D.pleaseredraw___ &= ~2;
		switch (D.model___)
		{
			case 10:
				if (D.value___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 15, 45, 70);
				// While running, the live dyncounter___ replaces the preset drawn by draw___.
				if (getisruning___())
				{
					str = D.dyncounter___.ToString();
					SetBkMode(0);
					asi.Rect aux = new asi.Rect(27, 45, 45, 70);
					DrawText_(rotation, str, str.Length, ref aux, 261u);
				}
				break;
			case 11:
				// Three separate tests: a value other than -1, 0 or 1 selects no pen, so the pen
				// selected before this call is used.
				if (D.value___ == -1)
				{
					SelectObject(unknowpen);
				}
				if (D.value___ == 1)
				{
					SelectObject(truepen);
				}
				if (D.value___ == 0)
				{
					SelectObject(falsepen);
				}
				SelectObject(GetStockObject(NULL_BRUSH));
				Ellipse_(rotation, 20, 25, 50, 55);
				// Leads are coloured independently of the body, so a lead can show true while the
				// coil shows unknown.
				if (D.etat1___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 40, null);
				LineTo_(rotation, 20, 40);
				if (D.etat2___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 50, 40, null);
				LineTo_(rotation, 70, 40);
				break;
			case 0:		// NC
			case 3:		// timer
			case 4:		// delay ON
			case 5:		// delay ON OFF
			case 6:		// pulse
			case 7:		// count
			case 8:		// counter
				if (D.value___ == -1)
				{
					SelectObject(unknowpen);
				}
				if (D.value___ == 1)
				{
					SelectObject(truepen);
				}
				if (D.value___ == 0)
				{
					SelectObject(falsepen);
				}
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				if (D.etat1___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				if (D.etat2___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				if (D.model___ == 3)
				{
					SetTextColor(asi.RGB(0, 0, 0));
					// Elapsed time is clamped to tempo___ so the text never exceeds the limit;
					// with onduring 0.25 and tempo 0.1 it reads "0.1/0.1". The numbers use the
					// current culture's default formatting.
					str = string.Format("{0}/{1}", Math.Min(D.onduring___, D.tempo___), D.tempo___);
					SetBkMode(0);
					asi.SetRect(ref rect2, 0, -20, 0, -20); DrawText_(rotation, str, str.Length, ref rect2, 261u);
				}
				if (D.model___ == 4)
				{
					str = string.Format("{0}/{1}", Math.Min(D.offduring___, D.tempo___), D.tempo___);
					SetTextColor(asi.RGB(0, 0, 0));
					SetBkMode(0);
					asi.SetRect(ref rect2, 0, -20, 0, -20); DrawText_(rotation, str, str.Length, ref rect2, 261u);
				}
				if (D.model___ == 5)
				{
					str = string.Format("{0}/{1}/{2}", Math.Min(D.onduring___, D.tempo___), Math.Min(D.offduring___, D.tempo___), D.tempo___);
					SetTextColor(asi.RGB(0, 0, 0));
					SetBkMode(0);
					asi.SetRect(ref rect2, 0, -20, 0, -20); DrawText_(rotation, str, str.Length, ref rect2, 261u);
				}
				break;
			case 1:		// toggle
				// Here any non-zero value, including the -1 set by init___, selects truepen,
				// unlike the three-way test used for the timer models.
				if (D.value___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 33, 40, null);
				LineTo_(rotation, 33, 60);
				MoveToEx_(rotation, 37, 40, null);
				LineTo_(rotation, 37, 60);
				MoveToEx_(rotation, 20, 50, null);
				LineTo_(rotation, 50, 70);
				LineTo_(rotation, 50, 50);
				LineTo_(rotation, 20, 70);
				LineTo_(rotation, 20, 50);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				if (D.etat1___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				if (D.etat2___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				break;
			case 9:		// STM
				if (D.value___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 20, 50, null);
				LineTo_(rotation, 50, 70);
				LineTo_(rotation, 50, 50);
				LineTo_(rotation, 20, 70);
				LineTo_(rotation, 20, 50);
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				// The second coil of model 9 follows value2___, which init___ also sets to -1.
				if (D.value2___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				Rectangle_(rotation, 25, 80, 45, 120);
				if (D.etat1___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				if (D.etat2___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				if (D.etat3___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 100, null);
				LineTo_(rotation, 25, 100);
				if (D.etat4___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 100, null);
				LineTo_(rotation, 70, 100);
				break;
			case 2:		// reset
				if (D.value___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 0, 45, 40);
				if (D.etat1___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 25, 20);
				if (D.etat2___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 20, null);
				LineTo_(rotation, 70, 20);
				// Both stacked rectangles of the reset model follow value___; value2___ is not
				// consulted here.
				if (D.value___ != 0)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				SelectObject(GetStockObject(NULL_BRUSH));
				Rectangle_(rotation, 25, 40, 45, 80);
				if (D.etat3___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 0, 60, null);
				LineTo_(rotation, 25, 60);
				if (D.etat4___ == 1)
				{
					SelectObject(truepen);
				}
				else
				{
					SelectObject(falsepen);
				}
				MoveToEx_(rotation, 45, 60, null);
				LineTo_(rotation, 70, 60);
				break;
		}
	}

	public override void animate___()
	{
	}

	/// <summary>
	/// Pins are reported in left/right pairs by getconnexion___, so flipping the low bit links each
	/// pin to its partner on the same lead. For example, 0 maps to 1 and 3 maps to 2.
	/// </summary>
	public override int getlinkedconnexion___(uint num, ref uint[] list)
	{
		list[0] = num^1;
		return 1;
	}

	/// <summary>
	/// Fills the parallel arrays with pin positions, left pin first then right pin for each lead,
	/// and stores the count in nconnexion[0]. Model 10 writes four entries, so each array needs
	/// room for at least four.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		int connexion = 0;

		if (D.model___ == 10)
		{
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 0;
			connexionsy[connexion++] = 40;
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 70;
			connexionsy[connexion++] = 40;
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 0;
			connexionsy[connexion++] = 60;
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 70;
			connexionsy[connexion++] = 60;
		}
		else if (D.model___ == 11)
		{
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 0;
			connexionsy[connexion++] = 40;
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 70;
			connexionsy[connexion++] = 40;
		}
		else
		{
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 0;
			connexionsy[connexion++] = 20;
			connexiontype[connexion] = 2;
			connexionsx[connexion] = 70;
			connexionsy[connexion++] = 20;
			// Models 9 and 2 append a second pair, numbered 2 and 3, matching the extra leads
			// drawn at y 100 and y 60.
			if (D.model___ == 9)
			{
				connexiontype[connexion] = 2;
				connexionsx[connexion] = 0;
				connexionsy[connexion++] = 100;
				connexiontype[connexion] = 2;
				connexionsx[connexion] = 70;
				connexionsy[connexion++] = 100;
			}
			if (D.model___ == 2)
			{
				connexiontype[connexion] = 2;
				connexionsx[connexion] = 0;
				connexionsy[connexion++] = 60;
				connexiontype[connexion] = 2;
				connexionsx[connexion] = 70;
				connexionsy[connexion++] = 60;
			}
		}
		nconnexion[0] = connexion;
	}

	/// <summary>
	/// Returns 1 and sets value for a known key and returns 0 otherwise. The boxed type differs per
	/// key (uint, int, float, double or char[]), so callers must unbox to the matching type.
	/// </summary>
	public override int getproperties___(int propertie, ref Object value)
	{
		switch (propertie)
		{
			case 0x4FFFFFFF:	/* pleaseredraw___ */
				value = D.pleaseredraw___;
				return 1;
			// Every model from 0 to 11 yields the same value and sets valdalor___ to 1; any other
			// model yields 0xffffffff and leaves valdalor___ untouched.
			case 0x55667788: /* xengine___ */
				switch (D.model___)
				{
					case 9:
						value = (uint)(2147483648 + 8);
						D.valdalor___ = 1;
						break;
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 10:
					case 11:
						value = (uint)(2147483648 + 8);
						D.valdalor___ = 1;
						break;
					default:
						value = (uint)0xffffffff;
						break;
				}
				return 1;
			case 0x50000000:		// model___
				value = D.model___;
				return 1;
			// The type depends on the model: model 10 returns the uint preset counter, and all
			// others return tempo___ narrowed to float.
			case 0x50000001:		// duration
				if (D.model___ == 10)
				{
					value = D.counter___;
				}
				else
				{
					float dsav;
					
					dsav = (float)D.tempo___;
					value = dsav;
				}
				return 1;
			case 0x50000002:		// lock
				value = D.lock___;
				return 1;
			// common
			case 0:        // width_
				value = D.largeur___;
				return 1;
			case 1:       // height_
				value = D.hauteur___;
				return 1;
			case 2:       // select_
				value = D.selectionne___;
				return 1;
			case 3:        // modele_
				value = 0;
				return 1;
			case 4:     // rotation_
				value = D.rotation___;
				return 1;
			case 5:         // posx_
				value = D.posx___;
				return 1;
			case 6:         // posy_
				value = D.posy___;
				return 1;
			case 7:          //ref_
				value = D.ref___;
				return 1;
			case 8:         //desi_
				value = D.desi___;
				return 1;
			case 9:       //fourni_
				value = D.fourni___;
				return 1;
			// S35000
			case 0x100:       // R
				value = D.resistance___;
				return 1;
			case 0x102:       // intensite
				value = D.intensity___;
				return 1;

			// DYNAMIC OUTPUT !!!
			case 0x400:       // status
				value = 987;
				return 1;
			case 0x401:       // symbol
				value = D.symbol___;
				return 1;
			// Returns symbol___, as key 0x401 does; symbol2___ is not exposed here.
			case 0x500:       // symbol2
				value = D.symbol___;
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns 1 when the key was applied and 0 when it is unknown or read-only (width, height,
	/// model). Each cast unboxes directly, so a boxed value of another numeric type throws
	/// InvalidCastException. Key 0x50000008 is the exception because it uses Convert.
	/// </summary>
	public override int setproperties___(int propertie, object value)
	{
		switch (propertie)
		{
			case 0x4FFFFFFF:	/* pleaseredraw___ */
				D.pleaseredraw___ = (int)value;
				return 1;
			// common
			case 0:        // width_
				return 0;
			case 1:       // height_
				return 0;
			case 2:       // select_
				// Expects a boxed int, which is then reinterpreted as uint.
				D.selectionne___ = (uint)(int)value;
				return 1;
			case 3:        // model_
				return 0;
			case 4:     // rotation_
				D.rotation___ = (int)value;
				return 1;
			case 5:         // posx_
				D.posx___ = (int)value;
				return 1;
			case 6:         // posy_
				D.posy___ = (int)value;
				return 1;
			case 7:          //ref_
				D.ref___ = (char[])value;
				return 1;
			case 8:         //desi_
				D.desi___ = (char[])value;
				return 1;
			case 9:       //fourni_
				D.fourni___ = (char[])value;
				return 1;
			// S35000
			case 0x102:
				D.intensity___ = (float)value;
				return 1;
			case 0x500:       // symbol
				D.symbol___ = (char[])value;
				return 1;
			// Under this key a write sets the coil value, whereas the same key in getproperties___
			// reads the model.
			case 0x50000000:       // value
				D.value___ = (int)value;
				if (D.lastvalue___ != D.value___)
				{
					D.pleaseredraw___ |= (1 + 2 + 4 + 8);
					// Model 6 writes only on a rising value and always writes 1, so its variable
					// is set but never cleared here. Model 7 also reacts only to a rising value,
					// but writes 0.
					if (D.model___ == 6)
					{
						if ((int)value == 1)
						{							
							quickvarwrite(D.symbol___, 1);
						}
					}
					else if (D.model___ == 7)
					{
						if ((int)value == 1)
						{
							quickvarwrite(D.symbol___, 0);
						}
					}
					else
					{
						// All other models mirror the state as 0 or 1; the unknown value -1 counts
						// as 1.
						quickvarwrite(D.symbol___, (int)value == 0 ? 0 : 1);
					}
					// Updated only inside the change branch, so repeated writes of the same value
					// do nothing.
					D.lastvalue___ = D.value___;
				}
				return 1;
			case 0x50000001:       // etat1_
				D.etat1___ = (int)value;
				return 1;
			case 0x50000002:       // etat2_
				D.etat2___ = (int)value;
				return 1;
			case 0x50000003:       // etat3_
				D.etat3___ = (int)value;
				return 1;
			case 0x50000004:       // etat4_
				D.etat4___ = (int)value;
				return 1;
			case 0x50000005:       // offduring
				D.offduring___ = (float)value;
				return 1;
			case 0x50000006:       // onduring
				D.onduring___ = (float)value;
				return 1;
			case 0x50000007:       // value2
				D.value2___ = (int)value;
				return 1;
			// Convert accepts any numeric type. An unchanged count does not request a redraw.
			case 0x50000008:       // dynamic counter
				{
					uint counter;

					counter = Convert.ToUInt32(value);
					if (D.dyncounter___ != counter)
					{
						D.pleaseredraw___ |= (1 + 2 + 4 + 8);
						D.dyncounter___ = counter;
					}
				}
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// This symbol offers no clickable zones, which matches mouseevent___ doing nothing.
	/// </summary>
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		nactionzones[0] = 0;
	}

	/// <summary>
	/// Resets the runtime state before a run. Configuration such as model, tempo and the symbols is
	/// kept.
	/// </summary>
	public override void init___()
	{
		D.pleaseredraw___ |= 1;
		// Both values start at -1, so the first 0 or 1 written through key 0x50000000 differs from
		// lastvalue___ and is propagated.
		D.lastvalue___ = -1;
		D.value___ = -1;
		D.value2___ = -1;
		D.value3___ = 0;
		D.lockvalue___ = 0;
		D.quickread___ = 0;
		D.notfirstrun___ = false;
		D.counstat0___ = 0;
		D.counstat1___ = 0;
		D.hstat___ = 0;
		D.tempofinie2___ = 1;
		D.tempolancee2___ = 1;
		D.onduring___ = 0;
		D.offduring___ = 0;
		// The live counter starts from the configured preset.
		D.dyncounter___=D.counter___;
	}

	public override void mouseevent___(int _event, int zone)
	{
	}

	/// <summary>
	/// Sets the default size, delay, resistance and preset, then allocates an unmanaged block of
	/// exactly Marshal.SizeOf(D) bytes. It reports that size through datasize, keeps the pointer in
	/// acodata and returns it. Nothing in this class frees the block.
	/// </summary>
	public override nint dllinit___(asi asi, ref uint datasize)
	{
		D.pleaseredraw___ |= 1;
		gasi = asi;
		D.largeur___ = 70;
		D.hauteur___ = 70;
		D.tempo___ = 0.1;
		D.resistance___ = (float)100;

		// The size is measured from the layout declared on datas, not from the lengths of the
		// current arrays.
		datasize = (uint)Marshal.SizeOf(D);
		nint retpointer = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, retpointer, false);

		D.symbol___ = new char[512];
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		D.lock___ = new char[512];
		D.symbol2___ = new char[512];
		D.lasttension___ = new double[NLASTTENSION];
		// The preset counter defaults to 10 and is the value that init___ later copies into
		// dyncounter___.
		D.counter___ = 10;
		acodata = retpointer;
		return retpointer;
	}

	/// <summary>
	/// When read is true, the managed D is pushed into the unmanaged block; when false, D is
	/// refreshed from it. Both directions reuse the same D instance and the pointer saved by
	/// dllinit___.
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

	class properties
	{
	};

	/// <summary>
	/// Reports the current model and the variant count. The returned properties object carries no
	/// fields.
	/// </summary>
	public override System.Object getconf___(out uint model, out int nmodel)
	{
		properties retval = new properties();

		model = D.model___;
		nmodel = NMODELS;
		return retval;
	}

	/// <summary>
	/// A model of 0xffffffff leaves the variant unchanged. A real change requests every redraw bit
	/// and sets bit 2 of the result; setting the same model again returns 0.
	/// </summary>
	public override int setconf___(uint model, System.Object P)
	{
		int retval = 0;
		if (model != 0xffffffff)
		{
			if (D.model___ != model)
			{
				D.pleaseredraw___ |= (1 + 2 + 4 + 8);
				D.model___ = model;
				retval |= 2;	// create this object
			}
		}
		return retval;
	}
}
