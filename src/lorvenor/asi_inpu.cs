/*
 * Implements a drawn input component with two models and one output connection. Model 0 shows a
 * step value from 1 to 20 with minus and plus click zones. Model 1 shows sixteen toggleable bits
 * with their four hex digits above them. The host reads geometry and values through
 * getproperties___, connection points through getconnexion___ and click zones through
 * getactionzones___, then feeds mouse-up events to mouseevent___. mouseevent___ changes D and sets
 * redraw bits, which draw___ and visudraw___ clear again. All state lives in D, which dllinit___
 * mirrors into an unmanaged block that validatedata___ copies in either direction.
 */
using System;
using System.Runtime.InteropServices;

using static lorvenor.egtk.egtk;

namespace lorvenor
{
	public partial class asi
	{
		/// <summary>
		/// Only models 0 and 1 have a branch in the drawing, connection, zone and mouse methods,
		/// and each branch uses fixed coordinates that must stay consistent across those methods.
		/// </summary>
		public class asi_inpu : asiobj
		{
			/// <summary>
			/// Holds all persistent component state; getD hands out this same object, and
			/// validatedata___ marshals it to and from acodata.
			/// </summary>
			public datas D = new datas();
			/// <summary>
			/// Reported by getconf___ as the number of selectable models.
			/// </summary>
			private static int NMODELS = 2;
			/// <summary>
			/// Animation counter advanced by animate___; it is not part of D, so it is never
			/// marshalled.
			/// </summary>
			private int gcount___ = 0;
			/// <summary>
			/// Unmanaged block allocated in dllinit___; validatedata___ reads and writes it, so
			/// dllinit___ must run first.
			/// </summary>
			private IntPtr acodata;

			public override object getD()
			{
				return D;
			}

			public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
			{
				// Clearing bit 0 marks the static drawing as done; the mask 254 also clears every
				// bit above 7, so a value of 15 left by setconf___ becomes 14.
				D.pleaseredraw___ &= (255 - 1);
				resetminmax();
				SelectObject(staticpen);

				switch (D.model___)
				{
					case 0:
						{
							asi.Rect r = new asi.Rect();

							// nb is the character count passed to DrawText_: 1 for values 1 to 9
							// and 2 for 10 to 20, so both digits of, say, "15" are drawn.
							int nb = 1;

							SetBkMode(0);

							r.left = 7;
							r.right = 13;
							r.top = 27;
							r.bottom = 32;
							// The "-" label sits inside action zone 0 (x 5 to 15, y 25 to 35)
							// defined in getactionzones___.
							DrawText_(rotation, "-", 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 36;
							r.right = 43;
							r.top = 27;
							r.bottom = 32;
							// The "+" label sits inside action zone 1 (x 35 to 45).
							DrawText_(rotation, "+", 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							if (D.time___ >= 10)
							{
								nb++;
							}

							r.left = 22;
							r.right = 28;
							r.top = 27;
							r.bottom = 32;
							string str = D.time___.ToString();
							DrawText_(rotation, str, nb, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							// The null brush makes Rectangle_ draw only an outline, so the text
							// drawn before it stays visible.
							SelectObject(GetStockObject(NULL_BRUSH));

							Rectangle_(rotation, 0, 0, 50, 40);

							// A square wave from x 0 to 50 on a baseline at y 20, with two high
							// pulses at y 5 spanning x 10 to 20 and 30 to 40.
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 10, 20);
							LineTo_(rotation, 10, 5);
							LineTo_(rotation, 20, 5);
							LineTo_(rotation, 20, 20);
							LineTo_(rotation, 30, 20);
							LineTo_(rotation, 30, 5);
							LineTo_(rotation, 40, 5);
							LineTo_(rotation, 40, 20);
							LineTo_(rotation, 50, 20);

							// The output stub from 50 to 60 ends at the connection point (60,20)
							// reported by getconnexion___; visudraw___ redraws this same segment
							// in the state pen.
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
						}
						break;

					case 1:
						{
							asi.Rect r = new asi.Rect();

							SetBkMode(0);

							// The sixteen bits are drawn left to right from etat[15] down to
							// etat[0]; cell k (k = 15 - index) starts at x = 10k + 2, so etat[0]
							// lands at 152 to 158, inside action zone 15.
							string str;
							r.left = 2;
							r.right = 8;
							r.top = 27;
							r.bottom = 32;
							str = D.etat[15].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 12;
							r.right = 18;
							r.top = 27;
							r.bottom = 32;
							str = D.etat[14].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 22;
							r.right = 28;
							r.top = 27;
							r.bottom = 32;
							str = D.etat[13].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 32;
							r.right = 38;
							r.top = 27;
							r.bottom = 32;
							str = D.etat[12].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);


							r.left = 42;
							r.right = 48;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[11].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 52;
							r.right = 58;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[10].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 62;
							r.right = 68;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[9].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 72;
							r.right = 78;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[8].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 82;
							r.right = 88;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[7].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 92;
							r.right = 98;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[6].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 102;
							r.right = 108;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[5].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 112;
							r.right = 118;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[4].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 122;
							r.right = 128;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[3].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 132;
							r.right = 138;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[2].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 142;
							r.right = 148;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[1].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 152;
							r.right = 158;
							r.top = 27;
							r.bottom = 32;

							str = D.etat[0].ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							// Each group of four etat entries becomes one hex character, with the
							// highest index as the most significant bit, and any nonzero entry
							// counts as 1. For example, etat[15..12] = 1,0,1,0 is binary 1010 =
							// 10, so etatA3___ becomes 'A'. The chain covers all 16 combinations,
							// so exactly one branch assigns.
							if(D.etat[15] != 0 & D.etat[14] != 0 & D.etat[13] != 0 & D.etat[12] != 0)
							{
								D.etatA3___ = 'F';
							}else if (D.etat[15] != 0 & D.etat[14] != 0 & D.etat[13] != 0 & D.etat[12] == 0)
							{
								D.etatA3___ = 'E';
							}
							else if (D.etat[15] != 0 & D.etat[14] != 0 & D.etat[13] == 0 & D.etat[12] != 0)
							{
								D.etatA3___ = 'D';
							}
							else if (D.etat[15] != 0 & D.etat[14] != 0 & D.etat[13] == 0 & D.etat[12] == 0)
							{
								D.etatA3___ = 'C';
							}
							else if (D.etat[15] != 0 & D.etat[14] == 0 & D.etat[13] != 0 & D.etat[12] != 0)
							{
								D.etatA3___ = 'B';
							}
							else if (D.etat[15] != 0 & D.etat[14] == 0 & D.etat[13] != 0 & D.etat[12] == 0)
							{
								D.etatA3___ = 'A';
							}
							else if (D.etat[15] != 0 & D.etat[14] == 0 & D.etat[13] == 0 & D.etat[12] != 0)
							{
								D.etatA3___ = '9';
							}
							else if (D.etat[15] != 0 & D.etat[14] == 0 & D.etat[13] == 0 & D.etat[12] == 0)
							{
								D.etatA3___ = '8';
							}
							else if (D.etat[15] == 0 & D.etat[14] != 0 & D.etat[13] != 0 & D.etat[12] != 0)
							{
								D.etatA3___ = '7';
							}
							else if (D.etat[15] == 0 & D.etat[14] != 0 & D.etat[13] != 0 & D.etat[12] == 0)
							{
								D.etatA3___ = '6';
							}
							else if (D.etat[15] == 0 & D.etat[14] != 0 & D.etat[13] == 0 & D.etat[12] != 0)
							{
								D.etatA3___ = '5';
							}
							else if (D.etat[15] == 0 & D.etat[14] != 0 & D.etat[13] == 0 & D.etat[12] == 0)
							{
								D.etatA3___ = '4';
							}
							else if (D.etat[15] == 0 & D.etat[14] == 0 & D.etat[13] != 0 & D.etat[12] != 0)
							{
								D.etatA3___ = '3';
							}
							else if (D.etat[15] == 0 & D.etat[14] == 0 & D.etat[13] != 0 & D.etat[12] == 0)
							{
								D.etatA3___ = '2';
							}
							else if (D.etat[15] == 0 & D.etat[14] == 0 & D.etat[13] == 0 & D.etat[12] != 0)
							{
								D.etatA3___ = '1';
							}
							else if (D.etat[15] == 0 & D.etat[14] == 0 & D.etat[13] == 0 & D.etat[12] == 0)
							{
								D.etatA3___ = '0';
							}


							// Same table for etat[11..8], giving the second hex character.
							if (D.etat[11] != 0 & D.etat[10] != 0 & D.etat[9] != 0 & D.etat[8] != 0)
							{
								D.etatA2___ = 'F';
							}
							else if (D.etat[11] != 0 & D.etat[10] != 0 & D.etat[9] != 0 & D.etat[8] == 0)
							{
								D.etatA2___ = 'E';
							}
							else if (D.etat[11] != 0 & D.etat[10] != 0 & D.etat[9] == 0 & D.etat[8] != 0)
							{
								D.etatA2___ = 'D';
							}
							else if (D.etat[11] != 0 & D.etat[10] != 0 & D.etat[9] == 0 & D.etat[8] == 0)
							{
								D.etatA2___ = 'C';
							}
							else if (D.etat[11] != 0 & D.etat[10] == 0 & D.etat[9] != 0 & D.etat[8] != 0)
							{
								D.etatA2___ = 'B';
							}
							else if (D.etat[11] != 0 & D.etat[10] == 0 & D.etat[9] != 0 & D.etat[8] == 0)
							{
								D.etatA2___ = 'A';
							}
							else if (D.etat[11] != 0 & D.etat[10] == 0 & D.etat[9] == 0 & D.etat[8] != 0)
							{
								D.etatA2___ = '9';
							}
							else if (D.etat[11] != 0 & D.etat[10] == 0 & D.etat[9] == 0 & D.etat[8] == 0)
							{
								D.etatA2___ = '8';
							}
							else if (D.etat[11] == 0 & D.etat[10] != 0 & D.etat[9] != 0 & D.etat[8] != 0)
							{
								D.etatA2___ = '7';
							}
							else if (D.etat[11] == 0 & D.etat[10] != 0 & D.etat[9] != 0 & D.etat[8] == 0)
							{
								D.etatA2___ = '6';
							}
							else if (D.etat[11] == 0 & D.etat[10] != 0 & D.etat[9] == 0 & D.etat[8] != 0)
							{
								D.etatA2___ = '5';
							}
							else if (D.etat[11] == 0 & D.etat[10] != 0 & D.etat[9] == 0 & D.etat[8] == 0)
							{
								D.etatA2___ = '4';
							}
							else if (D.etat[11] == 0 & D.etat[10] == 0 & D.etat[9] != 0 & D.etat[8] != 0)
							{
								D.etatA2___ = '3';
							}
							else if (D.etat[11] == 0 & D.etat[10] == 0 & D.etat[9] != 0 & D.etat[8] == 0)
							{
								D.etatA2___ = '2';
							}
							else if (D.etat[11] == 0 & D.etat[10] == 0 & D.etat[9] == 0 & D.etat[8] != 0)
							{
								D.etatA2___ = '1';
							}
							else if (D.etat[11] == 0 & D.etat[10] == 0 & D.etat[9] == 0 & D.etat[8] == 0)
							{
								D.etatA2___ = '0';
							}

							// Same table for etat[7..4]; for example, 0,1,1,0 is 0110, which gives
							// '6'.
							if (D.etat[7] != 0 & D.etat[6] != 0 & D.etat[5] != 0 & D.etat[4] != 0)
							{
								D.etatA1___ = 'F';
							}
							else if (D.etat[7] != 0 & D.etat[6] != 0 & D.etat[5] != 0 & D.etat[4] == 0)
							{
								D.etatA1___ = 'E';
							}
							else if (D.etat[7] != 0 & D.etat[6] != 0 & D.etat[5] == 0 & D.etat[4] != 0)
							{
								D.etatA1___ = 'D';
							}
							else if (D.etat[7] != 0 & D.etat[6] != 0 & D.etat[5] == 0 & D.etat[4] == 0)
							{
								D.etatA1___ = 'C';
							}
							else if (D.etat[7] != 0 & D.etat[6] == 0 & D.etat[5] != 0 & D.etat[4] != 0)
							{
								D.etatA1___ = 'B';
							}
							else if (D.etat[7] != 0 & D.etat[6] == 0 & D.etat[5] != 0 & D.etat[4] == 0)
							{
								D.etatA1___ = 'A';
							}
							else if (D.etat[7] != 0 & D.etat[6] == 0 & D.etat[5] == 0 & D.etat[4] != 0)
							{
								D.etatA1___ = '9';
							}
							else if (D.etat[7] != 0 & D.etat[6] == 0 & D.etat[5] == 0 & D.etat[4] == 0)
							{
								D.etatA1___ = '8';
							}
							else if (D.etat[7] == 0 & D.etat[6] != 0 & D.etat[5] != 0 & D.etat[4] != 0)
							{
								D.etatA1___ = '7';
							}
							else if (D.etat[7] == 0 & D.etat[6] != 0 & D.etat[5] != 0 & D.etat[4] == 0)
							{
								D.etatA1___ = '6';
							}
							else if (D.etat[7] == 0 & D.etat[6] != 0 & D.etat[5] == 0 & D.etat[4] != 0)
							{
								D.etatA1___ = '5';
							}
							else if (D.etat[7] == 0 & D.etat[6] != 0 & D.etat[5] == 0 & D.etat[4] == 0)
							{
								D.etatA1___ = '4';
							}
							else if (D.etat[7] == 0 & D.etat[6] == 0 & D.etat[5] != 0 & D.etat[4] != 0)
							{
								D.etatA1___ = '3';
							}
							else if (D.etat[7] == 0 & D.etat[6] == 0 & D.etat[5] != 0 & D.etat[4] == 0)
							{
								D.etatA1___ = '2';
							}
							else if (D.etat[7] == 0 & D.etat[6] == 0 & D.etat[5] == 0 & D.etat[4] != 0)
							{
								D.etatA1___ = '1';
							}
							else if (D.etat[7] == 0 & D.etat[6] == 0 & D.etat[5] == 0 & D.etat[4] == 0)
							{
								D.etatA1___ = '0';
							}

							// Same table for etat[3..0], giving the least significant character;
							// for example, 0,0,0,1 gives '1'.
							if (D.etat[3] != 0 & D.etat[2] != 0 & D.etat[1] != 0 & D.etat[0] != 0)
							{
								D.etatA0___ = 'F';
							}
							else if (D.etat[3] != 0 & D.etat[2] != 0 & D.etat[1] != 0 & D.etat[0] == 0)
							{
								D.etatA0___ = 'E';
							}
							else if (D.etat[3] != 0 & D.etat[2] != 0 & D.etat[1] == 0 & D.etat[0] != 0)
							{
								D.etatA0___ = 'D';
							}
							else if (D.etat[3] != 0 & D.etat[2] != 0 & D.etat[1] == 0 & D.etat[0] == 0)
							{
								D.etatA0___ = 'C';
							}
							else if (D.etat[3] != 0 & D.etat[2] == 0 & D.etat[1] != 0 & D.etat[0] != 0)
							{
								D.etatA0___ = 'B';
							}
							else if (D.etat[3] != 0 & D.etat[2] == 0 & D.etat[1] != 0 & D.etat[0] == 0)
							{
								D.etatA0___ = 'A';
							}
							else if (D.etat[3] != 0 & D.etat[2] == 0 & D.etat[1] == 0 & D.etat[0] != 0)
							{
								D.etatA0___ = '9';
							}
							else if (D.etat[3] != 0 & D.etat[2] == 0 & D.etat[1] == 0 & D.etat[0] == 0)
							{
								D.etatA0___ = '8';
							}
							else if (D.etat[3] == 0 & D.etat[2] != 0 & D.etat[1] != 0 & D.etat[0] != 0)
							{
								D.etatA0___ = '7';
							}
							else if (D.etat[3] == 0 & D.etat[2] != 0 & D.etat[1] != 0 & D.etat[0] == 0)
							{
								D.etatA0___ = '6';
							}
							else if (D.etat[3] == 0 & D.etat[2] != 0 & D.etat[1] == 0 & D.etat[0] != 0)
							{
								D.etatA0___ = '5';
							}
							else if (D.etat[3] == 0 & D.etat[2] != 0 & D.etat[1] == 0 & D.etat[0] == 0)
							{
								D.etatA0___ = '4';
							}
							else if (D.etat[3] == 0 & D.etat[2] == 0 & D.etat[1] != 0 & D.etat[0] != 0)
							{
								D.etatA0___ = '3';
							}
							else if (D.etat[3] == 0 & D.etat[2] == 0 & D.etat[1] != 0 & D.etat[0] == 0)
							{
								D.etatA0___ = '2';
							}
							else if (D.etat[3] == 0 & D.etat[2] == 0 & D.etat[1] == 0 & D.etat[0] != 0)
							{
								D.etatA0___ = '1';
							}
							else if (D.etat[3] == 0 & D.etat[2] == 0 & D.etat[1] == 0 & D.etat[0] == 0)
							{
								D.etatA0___ = '0';
							}

							// The hex characters go on the upper row (y 12 to 17) from x 22, most
							// significant first, so they read as the same 16-bit value that
							// getproperties___ packs for CONF_TIME___.
							r.left = 22;
							r.right = 28;
							r.top = 12;
							r.bottom = 17;

							str = D.etatA3___.ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 32;
							r.right = 38;
							r.top = 12;
							r.bottom = 17;

							str = D.etatA2___.ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 42;
							r.right = 48;
							r.top = 12;
							r.bottom = 17;

							str = D.etatA1___.ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							r.left = 52;
							r.right = 58;
							r.top = 12;
							r.bottom = 17;

							str = D.etatA0___.ToString();
							DrawText_(rotation, str, 1, ref r, ALIGN_LEFT + ALIGN_MIDDLE);

							SelectObject(GetStockObject(NULL_BRUSH));

							// The frame is 160 wide; the stub from 160 to 170 ends at the
							// connection point (170,20), matching the width 170 set by init___.
							Rectangle_(rotation, 0, 0, 160, 40);

							MoveToEx_(rotation, 160, 20, null);
							LineTo_(rotation, 170, 20);

							// A decorative square wave from x 70 to 140 with three high pulses at
							// y 5.
							MoveToEx_(rotation, 70, 20, null);
							LineTo_(rotation, 80, 20);
							LineTo_(rotation, 80, 5);
							LineTo_(rotation, 90, 5);
							LineTo_(rotation, 90, 20);
							LineTo_(rotation, 100, 20);
							LineTo_(rotation, 100, 5);
							LineTo_(rotation, 110, 5);
							LineTo_(rotation, 110, 20);
							LineTo_(rotation, 120, 20);
							LineTo_(rotation, 120, 5);
							LineTo_(rotation, 130, 5);
							LineTo_(rotation, 130, 20);
							LineTo_(rotation, 140, 20);
						}
						break;
				}
			}

			public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
			{
				// Clearing bit 1 marks the state drawing as done; the mask 253 also clears bits
				// above 7, as in draw___.
				D.pleaseredraw___ &= (255 - 2);
				switch (D.model___)
				{
					case 0:
						// Both paths draw the same stub segment; only the pen differs, truepen
						// when etatout___ is nonzero.
						if (D.etatout___ != 0)
						{
							SelectObject(truepen);
							MoveToEx_(rotation, 50, 20, null);
							LineTo_(rotation, 60, 20);
							break;
						}
						SelectObject(falsepen);

						MoveToEx_(rotation, 50, 20, null);
						LineTo_(rotation, 60, 20);
						break;

					case 1:
						if (D.etatout___ != 0)
						{
							SelectObject(truepen);
							MoveToEx_(rotation, 160, 20, null);
							LineTo_(rotation, 170, 20);
							break;
						}
						SelectObject(falsepen);

						MoveToEx_(rotation, 160, 20, null);
						LineTo_(rotation, 170, 20);
						break;
				}
			}

			public override void animate___()
			{
				// Cycles through 0 to 39: the fortieth call returns it to 0.
				gcount___++;
				if (gcount___ >= 40)
				{
					gcount___ = 0;
				}
			}

			public override int getlinkedconnexion___(uint num, ref uint[] list)
			{
				// Reports no linked connections and leaves list untouched.
				return 0;
			}

			public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
			{
				// nc indexes the caller's arrays; models 0 and 1 each add one CONFS_ALIAS entry,
				// so the arrays need at least one slot. nconnexion[0] receives the count, which is
				// 0 for any other model.
				uint nc = 0;
				switch (D.model___)
				{
					case 0:
						connexiontype[nc] = CONFS_ALIAS;
						// These coordinates match the end of the output stub drawn by draw___ and
						// visudraw___.
						connexionsx[nc] = 60;
						connexionsy[nc] = 20;
						nc++;
						break;
					case 1:
						connexiontype[nc] = CONFS_ALIAS;
						connexionsx[nc] = 170;
						connexionsy[nc] = 20;
						nc++;
						break;
				}
				nconnexion[0] = (int)nc;
			}

			public override void setexternals___(uint num)
			{
				// Stores the number the host assigns to this instance.
				D.num___ = num;
			}

			/// <summary>
			/// Returns 1 when the property is known and value was handled, and 0 for unknown
			/// properties.
			/// </summary>
			public override int getproperties___(int propertie, ref object value)
			{
				switch (propertie)
				{
					case CONF_MODEL___:
						value = D.model___;
						return 1;

					case CONF_TIME___:
						if (D.model___ == 0)
						{
							value = (int)(D.time___);
						}

						// Model 1 packs etat[i] into bit i; for example, only etat[15] and etat[0]
						// set gives 0x8001 = 32769. Because value is a boxed object,
						// Convert.ToInt32 reads it back before each OR. For other models value is
						// left as passed, yet 1 is still returned.
						if(D.model___ == 1)
						{
							value = 0;
							for (int i = 0; i < 16; i++)
							{
								if (D.etat[i] != 0)
								{
									int a = Convert.ToInt32(value);
									a |= 1 << i;
									value = a;
								}
							}
						}
						return 1;

					case CONF_PLEASEREDRAW___:
						value = D.pleaseredraw___;
						return 1;

					case CONF_MASK___:
						// A fixed mask constant returned for both models.
						value = 0x8000001Au;
						return 1;

					case CONF_LARGEUR___:
						value = D.largeur___;
						return 1;

					case CONF_HAUTEUR___:
						switch (D.model___)
						{
							case 0:
							case 1:
								// hauteur___ is 20 after init___, so this reports 40, the frame
								// height; for any other model value is left unchanged.
								value = D.hauteur___ * 2;
								break;
						}
						return 1;

					case CONF_SELECTIONNE___:
						value = D.selectionne___;
						return 1;

					case CONF_COLOR1___:
						// Colour 1 is always reported as 0.
						value = 0;
						return 1;

					case CONF_ROTATION___:
						value = D.rotation___;
						return 1;

					case CONF_POSX___:
						value = D.posx___;
						return 1;

					case CONF_POSY___:
						value = D.posy___;
						return 1;

					case CONF_REF___:
						value = D.ref___;
						return 1;

					case CONF_DESI___:
						value = D.desi___;
						return 1;

					case CONF_FOURNI___:
						value = D.fourni___;
						return 1;

					case CONF_RETURN_VALUE:
						// Returns a float: 24 when the output state is nonzero and 0 otherwise.
						value = ((D.etatout___ != 0) ? (float)24 : (float)0);
						return 1;

					default:
						return 0;
				}
			}

			/// <summary>
			/// Returns 1 when the value is accepted. Model, time, width and height are refused
			/// here; the model changes through setconf___, and time and bits change through
			/// mouseevent___.
			/// </summary>
			public override int setproperties___(int propertie, object value)
			{
				switch (propertie)
				{
					case CONF_PLEASEREDRAW___:
						D.pleaseredraw___ = (int)value;
						return 1;

					case CONF_MODEL___:
						return 0;

					case CONF_TIME___:
						return 0;

					case CONF_LARGEUR___:
						return 0;

					case CONF_HAUTEUR___:
						return 0;

					case CONF_SELECTIONNE___:
						D.selectionne___ = (int)value;
						return 1;

					case CONF_COLOR1___:
						// Accepted but not stored.
						return 1;

					case CONF_ROTATION___:
						// Unboxing needs the exact boxed type, so a boxed int is first unboxed as
						// int and then converted; a direct (uint) cast of a boxed int throws
						// InvalidCastException.
						D.rotation___ = (uint)(int)value;
						return 1;

					case CONF_POSX___:
						D.posx___ = (int)value;
						return 1;

					case CONF_POSY___:
						D.posy___ = (int)value;
						return 1;

					case CONF_REF___:
						// Stores the caller's array reference; it is marshalled as a fixed
						// 512-element block.
						D.ref___ = (char[])value;
						return 1;

					case CONF_DESI___:
						D.desi___ = (char[])value;
						return 1;

					case CONF_FOURNI___:
						D.fourni___ = (char[])value;
						return 1;

					default:
						return 0;
				}
			}

			/// <summary>
			/// Writes four coordinates per zone (x1, y1, x2, y2 before rotaterect_ maps them to the
			/// given rotation) and one id per zone, then puts the zone count in nactionzones[0].
			/// Model 1 needs rect to hold 64 entries and id 16.
			/// </summary>
			public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
			{
				switch (D.model___)
				{
					case 0:
						// Two 10x10 squares around the "-" and "+" labels; ids 0 and 1 are the
						// zone values mouseevent___ uses to decrement and increment.
						rect[0] = 5; rect[1] = 25;
						rect[2] = 15; rect[3] = 35;
						rotaterect_(rotation, ref rect[0], ref rect[1], ref rect[2], ref rect[3]);
						id[0] = 0;
						rect[4] = 35; rect[5] = 25;
						rect[6] = 45; rect[7] = 35;
						rotaterect_(rotation, ref rect[4], ref rect[5], ref rect[6], ref rect[7]);
						id[1] = 1;
						nactionzones[0] = 2;
						break;

					case 1:
						// Sixteen cells, each 10 wide, spanning x 0 to 160 and y 20 to 40. Zone k
						// covers x 10k to 10k+10 and toggles etat[15-k], which draw___ shows at x
						// 10k+2.
						rect[0] = 0; rect[1] = 20;
						rect[2] = 10; rect[3] = 40;
						rotaterect_(rotation, ref rect[0], ref rect[1], ref rect[2], ref rect[3]);
						id[0] = 0;

						rect[4] = 10; rect[5] = 20;
						rect[6] = 20; rect[7] = 40;
						rotaterect_(rotation, ref rect[4], ref rect[5], ref rect[6], ref rect[7]);
						id[1] = 1;

						rect[8] = 20; rect[9] = 20;
						rect[10] = 30; rect[11] = 40;
						rotaterect_(rotation, ref rect[8], ref rect[9], ref rect[10], ref rect[11]);
						id[2] = 2;

						rect[12] = 30; rect[13] = 20;
						rect[14] = 40; rect[15] = 40;
						rotaterect_(rotation, ref rect[12], ref rect[13], ref rect[14], ref rect[15]);
						id[3] = 3;

						rect[16] = 40; rect[17] = 20;
						rect[18] = 50; rect[19] = 40;
						rotaterect_(rotation, ref rect[16], ref rect[17], ref rect[18], ref rect[19]);
						id[4] = 4;

						rect[20] = 50; rect[21] = 20;
						rect[22] = 60; rect[23] = 40;
						rotaterect_(rotation, ref rect[20], ref rect[21], ref rect[22], ref rect[23]);
						id[5] = 5;

						rect[24] = 60; rect[25] = 20;
						rect[26] = 70; rect[27] = 40;
						rotaterect_(rotation, ref rect[24], ref rect[25], ref rect[26], ref rect[27]);
						id[6] = 6;

						rect[28] = 70; rect[29] = 20;
						rect[30] = 80; rect[31] = 40;
						rotaterect_(rotation, ref rect[28], ref rect[29], ref rect[30], ref rect[31]);
						id[7] = 7;

						rect[32] = 80; rect[33] = 20;
						rect[34] = 90; rect[35] = 40;
						rotaterect_(rotation, ref rect[32], ref rect[33], ref rect[34], ref rect[35]);
						id[8] = 8;

						rect[36] = 90; rect[37] = 20;
						rect[38] = 100; rect[39] = 40;
						rotaterect_(rotation, ref rect[36], ref rect[37], ref rect[38], ref rect[39]);
						id[9] = 9;

						rect[40] = 100; rect[41] = 20;
						rect[42] = 110; rect[43] = 40;
						rotaterect_(rotation, ref rect[40], ref rect[41], ref rect[42], ref rect[43]);
						id[10] = 10;

						rect[44] = 110; rect[45] = 20;
						rect[46] = 120; rect[47] = 40;
						rotaterect_(rotation, ref rect[44], ref rect[45], ref rect[46], ref rect[47]);
						id[11] = 11;

						rect[48] = 120; rect[49] = 20;
						rect[50] = 130; rect[51] = 40;
						rotaterect_(rotation, ref rect[48], ref rect[49], ref rect[50], ref rect[51]);
						id[12] = 12;

						rect[52] = 130; rect[53] = 20;
						rect[54] = 140; rect[55] = 40;
						rotaterect_(rotation, ref rect[52], ref rect[53], ref rect[54], ref rect[55]);
						id[13] = 13;

						rect[56] = 140; rect[57] = 20;
						rect[58] = 150; rect[59] = 40;
						rotaterect_(rotation, ref rect[56], ref rect[57], ref rect[58], ref rect[59]);
						id[14] = 14;

						rect[60] = 150; rect[61] = 20;
						rect[62] = 160; rect[63] = 40;
						rotaterect_(rotation, ref rect[60], ref rect[61], ref rect[62], ref rect[63]);
						id[15] = 15;

						nactionzones[0] = 16;
						break;
				}
			}

			public override void init___()
			{
				// Requests a static redraw and sets the size. The height of 20 is reported doubled
				// as 40, and the width reaches the tip of the output stub: 60 for model 0 and 170
				// for any other model.
				D.pleaseredraw___ |= 1;
				D.tension___ = 12;
				if (D.model___ == 0)
				{
					D.hauteur___ = 20;
					D.largeur___ = 60;
				}
				else
				{
					D.hauteur___ = 20;
					D.largeur___ = 170;
				}
			}

			public override void mouseevent___(int _event, int zone)
			{
				// Only mouse-up acts; every other event returns with no change.
				switch (_event)
				{
					case EVT_MOUSEUP:
						break;

					default:
						return;
				}
				switch (D.model___)
				{
					case 0:
						// Bits 0 and 1 request both the static and the state redraw.
						D.pleaseredraw___ |= 3;
						if (zone == 0)
						{
							D.time___--;
						}
						else if (zone == 1)
						{
							D.time___++;
						}
						// Wrapping keeps time in 1 to 20: decrementing 1 gives 0, which becomes
						// 20, and incrementing 20 gives 21, which becomes 1.
						if (D.time___ == 0)
						{
							D.time___ = 20;
						}
						if (D.time___ == 21)
						{
							D.time___ = 1;
						}
						break;

					case 1:
						// Zone k flips etat[15-k] between 0 and 1 through 1 - x, so zone 0 (the
						// leftmost) is the most significant bit. A zone outside 0 to 15 changes
						// nothing, but a redraw is still requested.
						D.pleaseredraw___ |= 3;
						if (zone == 0)
						{
							D.etat[15] = 1 - D.etat[15];
						}
						else if (zone == 1)
						{
							D.etat[14] = 1 - D.etat[14];
						}
						else if (zone == 2)
						{
							D.etat[13] = 1 - D.etat[13];
						}
						else if (zone == 3)
						{
							D.etat[12] = 1 - D.etat[12];
						}
						else if (zone == 4)
						{
							D.etat[11] = 1 - D.etat[11];
						}
						else if (zone == 5)
						{
							D.etat[10] = 1 - D.etat[10];
						}
						else if (zone == 6)
						{
							D.etat[9] = 1 - D.etat[9];
						}
						else if (zone == 7)
						{
							D.etat[8] = 1 - D.etat[8];
						}
						else if (zone == 8)
						{
							D.etat[7] = 1 - D.etat[7];
						}
						else if (zone == 9)
						{
							D.etat[6] = 1 - D.etat[6];
						}
						else if (zone == 10)
						{
							D.etat[5] = 1 - D.etat[5];
						}
						else if (zone == 11)
						{
							D.etat[4] = 1 - D.etat[4];
						}
						else if (zone == 12)
						{
							D.etat[3] = 1 - D.etat[3];
						}
						else if (zone == 13)
						{
							D.etat[2] = 1 - D.etat[2];
						}
						else if (zone == 14)
						{
							D.etat[1] = 1 - D.etat[1];
						}
						else if (zone == 15)
						{
							D.etat[0] = 1 - D.etat[0];
						}
						break;

					default:
						break;
				}
			}

			public override IntPtr dllinit___(asi asi, ref uint datasize)
			{
				gasi = asi;
				// The size comes from the marshalled layout of datas, not its managed size.
				datasize = (uint)Marshal.SizeOf(D);
				IntPtr p = Marshal.AllocHGlobal((int)datasize);
				// D is copied into the new block before the initial values below are set, so the
				// block keeps these earlier contents until validatedata___(true) runs.
				Marshal.StructureToPtr(D, p, false);

				D.gcount = 0;
				// Starts the model 0 value at 1, the lower end of the range kept by mouseevent___.
				D.time___ = 1;
				D.count = 15;
				D.etat = new int[16];
				D.etat[15] = 1;
				D.etat[14] = 0;
				D.etat[13] = 1;
				D.etat[12] = 0;
				D.etat[11] = 1;
				D.etat[10] = 0;
				D.etat[9] = 1;
				D.etat[8] = 0;
				D.etat[7] = 1;
				D.etat[6] = 0;
				D.etat[5] = 1;
				D.etat[4] = 0;
				D.etat[3] = 1;
				D.etat[2] = 0;
				D.etat[1] = 1;
				D.etat[0] = 0;

				// Initial hex characters; for model 1, draw___ recomputes them from etat on every
				// draw.
				D.etatA3___ = 'A';
				D.etatA2___ = 'A';
				D.etatA1___ = 'A';
				D.etatA0___ = 'A';

				// The arrays are given the lengths declared by their SizeConst, which the
				// marshalling in validatedata___ expects.
				D.etat = new int[64];
				D.desi___ = new char[512];
				D.ref___ = new char[512];
				D.fourni___ = new char[512];
				// The same pointer is kept for validatedata___ and returned to the host together
				// with datasize.
				acodata = p;
				return p;
			}

			public override void validatedata___(bool read)
			{
				// read true copies D into the unmanaged block; false reloads D from it. Both need
				// acodata from dllinit___.
				if (read)
				{
					Marshal.StructureToPtr(D, acodata, false);
				}
				else
				{
					Marshal.PtrToStructure(acodata, D);
				}
			}

			/// <summary>
			/// Empty property container handed out by getconf___.
			/// </summary>
			private class properties
			{
			}

			/// <summary>
			/// Reports the current model and the number of models (2) alongside an empty property
			/// object.
			/// </summary>
			public override object getconf___(out uint model, out int nmodel)
			{
				properties P = new properties();
				model = D.model___;
				nmodel = NMODELS;
				return P;
			}

			public override int setconf___(uint model, object P)
			{
				int ret = 0;
				// 0xffffffff means keep the current model. Switching to a new model sets redraw
				// bits 0 to 3 (3 + 4 + 8 = 15) and returns 2; otherwise the method returns 0.
				if (model != 0xffffffff)
				{
					if (D.model___ != model)
					{
						D.pleaseredraw___ |= (3 + 4 + 8);
						D.model___ = model;
						ret |= 2;
					}
				}
				return ret;
			}

			/// <summary>
			/// Sequential layout with Pack 8 makes Marshal.SizeOf, StructureToPtr and
			/// PtrToStructure lay the fields out in declaration order, so any change in field order
			/// or type changes datasize and the block layout.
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
				/// 64 ints are stored inline; the shown code only uses indices 0 to 15.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
				public int[] etat;
				/// <summary>
				/// Nonzero means true; visudraw___ and CONF_RETURN_VALUE read it.
				/// </summary>
				public int etatout___;
				public int count;
				public int time___;
				public int gcount;
				/// <summary>
				/// The four hex characters derived by draw___ for model 1, most significant first.
				/// </summary>
				public char etatA3___;
				public char etatA2___;
				public char etatA1___;
				public char etatA0___;
				public double tension___;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
				public char[] desi___;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
				public char[] ref___;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
				public char[] fourni___;
				public uint instance___;
				public uint num___;
				/// <summary>
				/// Bit 0 requests the static drawing and bit 1 the state drawing. init___,
				/// mouseevent___, setconf___ and setproperties___ set these bits, and draw___ and
				/// visudraw___ clear them.
				/// </summary>
				public int pleaseredraw___;
			}
		}
	}
}
