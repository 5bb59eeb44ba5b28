/*
 * Implements one component type with 22 models, selected by D.model___, through the asiobj
 * overrides that a host calls. dllinit___ sets defaults and copies D into an unmanaged block kept
 * in acodata, and validatedata___ copies between that block and D in either direction. Each step,
 * run___ reads three input values, writes outputs and write codes for the current model, and
 * updates etat___, etat1___, etat2___, etat3___ and value___, setting bit 1 of pleaseredraw___
 * whenever one of them changes. draw___ paints the fixed outline and clears bit 0. visudraw___
 * paints the state-dependent parts and clears bit 1. getconnexion___ reports connection points
 * that match the drawn line ends.
 */
using lorvenor;
using static lorvenor.asi;
using System;
using System.Runtime.InteropServices;

public class asi_regulpneu : lorvenor.asi.asiobj
{
	/// <summary>
	/// Counts animate___ calls and is reset to 0 every 100 calls; it is not part of the marshalled
	/// data.
	/// </summary>
	private int gcount___; 	// simulation
	/// <summary>
	/// Unmanaged block created in dllinit___. validatedata___ copies D to or from it, so it must be
	/// set before validatedata___ is called.
	/// </summary>
	private IntPtr acodata;

	/// <summary>
	/// Valid model numbers are 0 to 21. Every switch below handles all 22, and getconf___ reports
	/// this count.
	/// </summary>
	public const int NMODELS = 22;

	/// <summary>
	/// Holds all per-instance state. The drawing, simulation and property methods read and write
	/// it, and validatedata___ mirrors it to the unmanaged block.
	/// </summary>
	public datas D = new datas();

	public override object getD() { return D; }

	/// <summary>
	/// Divides by 0.0689476, so 1.0 becomes about 14.50. Only the psi label in visudraw___ uses it.
	/// </summary>
	double bartopsi(double v) { return v / 0.0689476; }  
	/// <summary>
	/// Inverse of bartopsi, multiplying by the same factor. Nothing in this class calls it.
	/// </summary>
	double psitobar(double v) { return v * 0.0689476; } 

	/************************************************************************/
	public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
	{
		// Clears bit 0 of pleaseredraw___. init___ sets this bit, and setconf___ sets it as part
		// of mask 15.
		D.pleaseredraw___ &= 254;

		resetminmax();
		// Every outline below uses this pen. Brushes are switched between NULL_BRUSH, so
		// rectangles and ellipses stay hollow, and BLACK_BRUSH, so triangles are filled.
		SelectObject(staticpen);

		switch (D.model___)
		{
			case 0:
			case 1:
				// For models 0 and 1 the line and the two arcs span D.largeur___, which
				// refreshconf___ sets to 100. The uint expressions such as largeur___ - 30u need
				// largeur___ of at least 30 here and at least 15 for models 16 and 17.
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, D.largeur___, 20);
				SetArcDirection_(rotation, 0);
				Arc_(rotation, 30, 0, D.largeur___ - 30u, 18, 10, 10, D.largeur___ - 10u, 10);
				SetArcDirection_(rotation, 1);
				Arc_(rotation, 30, 24, D.largeur___ - 30u, 40, D.largeur___ - 10u, 30, 10, 30);

				if (D.model___ == 1)
				{
					// Model 1 only adds a slanted line with an arrow head at (70,0).
					MoveToEx_(rotation, 30, 40, null);
					LineTo_(rotation, 70, 0);
					LineTo_(rotation, 65, 10);
					MoveToEx_(rotation, 70, 0, null);
					LineTo_(rotation, 60, 5);
				}
				break;

			case 16:
			case 17:
				// Half-scale copy of models 0 and 1 for the 50 by 20 size that refreshconf___ sets
				// for models 16 to 18.
				MoveToEx_(rotation, 0, 10, null);
				LineTo_(rotation, D.largeur___, 10);
				SetArcDirection_(rotation, 0);
				Arc_(rotation, 15, 0, D.largeur___ - 15u, 9, 5, 5, D.largeur___ - 5u, 5);
				SetArcDirection_(rotation, 1);
				Arc_(rotation, 15, 12, D.largeur___ - 15u, 20, D.largeur___ - 5u, 15, 5, 15);

				if (D.model___ == 17)
				{
					MoveToEx_(rotation, 15, 20, null);
					LineTo_(rotation, 35, 0);
					LineTo_(rotation, 32, 5);
					MoveToEx_(rotation, 35, 0, null);
					LineTo_(rotation, 30, 3);
				}
				break;

			case 18:
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation, 0, 10, null);
				// etat___ moves the ellipse. When it is nonzero, the lead stops at 18 and the
				// ellipse spans 18 to 28. When it is 0, the lead stops at 20 and the ellipse spans
				// 20 to 30.
				if (D.etat___ != 0)
				{
					LineTo_(rotation, 18, 10);
					Ellipse_(rotation, 18, 5, 28, 15);
				}
				else
				{
					LineTo_(rotation, 20, 10);
					Ellipse_(rotation, 20, 5, 30, 15);
				}
				MoveToEx_(rotation, 32, 10, null);
				LineTo_(rotation, 50, 10);
				MoveToEx_(rotation, 32, 10, null);
				LineTo_(rotation, 24, 3);
				MoveToEx_(rotation, 32, 10, null);
				LineTo_(rotation, 24, 17);
				break;

			// Models 2, 3 and 4 share the ellipse and arrow head. Model 3 adds a dashed lead to
			// the top right (100,0), and model 4 adds one to the top left (0,0). These points
			// match the third connection that getconnexion___ gives those models.
			case 2:
			case 3:
			case 4:
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation, 0, 20, null);
				// Same shift as model 18 at double size. A nonzero etat___ moves the ellipse 4
				// units to the left, to 36..56 instead of 40..60.
				if (D.etat___ != 0)
				{
					LineTo_(rotation, 36, 20);
					Ellipse_(rotation, 36, 10, 56, 30);
				}
				else
				{
					LineTo_(rotation, 40, 20);
					Ellipse_(rotation, 40, 10, 60, 30);
				}
				MoveToEx_(rotation, 64, 20, null);
				LineTo_(rotation, 100, 20);
				MoveToEx_(rotation, 64, 20, null);
				LineTo_(rotation, 49, 5);
				MoveToEx_(rotation, 64, 20, null);
				LineTo_(rotation, 49, 35);

				if ((D.model___ == 3) || (D.model___ == 4))
				{
					Rectangle_(rotation, 20, 5, 80, 35);
				}

				if (D.model___ == 3)
				{
					// Dashes are drawn as separate short segments: 4 units drawn, then 4 units
					// skipped.
					MoveToEx_(rotation, 80, 10, null);
					LineTo_(rotation, 84, 10);
					MoveToEx_(rotation, 88, 10, null);
					LineTo_(rotation, 92, 10);
					MoveToEx_(rotation, 96, 10, null);
					LineTo_(rotation, 100, 10);
					LineTo_(rotation, 100, 6);
					MoveToEx_(rotation, 100, 2, null);
					LineTo_(rotation, 100, 0);
				}
				if (D.model___ == 4)
				{
					MoveToEx_(rotation, 20, 10, null);
					LineTo_(rotation, 16, 10);
					MoveToEx_(rotation, 12, 10, null);
					LineTo_(rotation, 8, 10);
					MoveToEx_(rotation, 4, 10, null);
					LineTo_(rotation, 0, 10);
					LineTo_(rotation, 0, 6);
					MoveToEx_(rotation, 0, 2, null);
					LineTo_(rotation, 0, 0);
				}
				break;

			case 19:
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 20, 20);
				// When etat___ is nonzero, the ball sits at the left (22..32) and the line runs 32
				// to 80. When it is 0, the ball sits at the right (68..78) and the line runs 20 to
				// 68. visudraw___ repeats this so the coloured overlay lands on the same pixels.
				if (D.etat___ != 0)
				{
					MoveToEx_(rotation, 32, 20, null);
					LineTo_(rotation, 80, 20);
					Ellipse_(rotation, 22, 15, 32, 25);
				}
				else
				{
					MoveToEx_(rotation, 20, 20, null);
					LineTo_(rotation, 68, 20);
					Ellipse_(rotation, 68, 15, 78, 25);
				}
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 10);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 30);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 10);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 30);
				// Vertical lead up to (50,-20), which getconnexion___ reports as the second
				// connection point.
				MoveToEx_(rotation, 50, 20, null);
				LineTo_(rotation, 50, -20);
				MoveToEx_(rotation, 80, 15, null);
				LineTo_(rotation, 88, 20);
				MoveToEx_(rotation, 80, 25, null);
				LineTo_(rotation, 88, 20);

				// The dashed path that follows runs from the right edge up to y = -10 and back
				// left to x = 50, joining the top lead.
				Rectangle_(rotation, 20, 5, 80, 35);

				MoveToEx_(rotation, 80, 10, null);
				LineTo_(rotation, 84, 10);
				MoveToEx_(rotation, 88, 10, null);
				LineTo_(rotation, 92, 10);
				MoveToEx_(rotation, 96, 10, null);
				LineTo_(rotation, 100, 10);
				LineTo_(rotation, 100, 6);
				MoveToEx_(rotation, 100, 2, null);
				LineTo_(rotation, 100, -2);
				MoveToEx_(rotation, 100, -6, null);
				LineTo_(rotation, 100, -10);
				LineTo_(rotation, 96, -10);
				MoveToEx_(rotation, 92, -10, null);
				LineTo_(rotation, 88, -10);
				MoveToEx_(rotation, 84, -10, null);
				LineTo_(rotation, 80, -10);
				MoveToEx_(rotation, 76, -10, null);
				LineTo_(rotation, 72, -10);
				MoveToEx_(rotation, 68, -10, null);
				LineTo_(rotation, 64, -10);
				MoveToEx_(rotation, 60, -10, null);
				LineTo_(rotation, 56, -10);
				MoveToEx_(rotation, 52, -10, null);
				LineTo_(rotation, 50, -10);
				break;

			// Same body as model 19, but with a plain right lead to (100,20) instead of an arrow
			// head and dashed path. That lead is the third connection point.
			case 20:
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 20, 20);
				if (D.etat___ != 0)
				{
					MoveToEx_(rotation, 32, 20, null);
					LineTo_(rotation, 80, 20);
					Ellipse_(rotation, 22, 15, 32, 25);
				}
				else
				{
					MoveToEx_(rotation, 20, 20, null);
					LineTo_(rotation, 68, 20);
					Ellipse_(rotation, 68, 15, 78, 25);
				}
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 10);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 30);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 10);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 30);
				MoveToEx_(rotation, 50, 20, null);
				LineTo_(rotation, 50, -20);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 100, 20);

				Rectangle_(rotation, 20, 5, 80, 35);
				break;

			case 21:
				{
					// center sets the x position of the three-line spool shape. etat___ 1 moves it
					// to 54, etat___ 2 moves it to 45, and any other value leaves it at 50. For
					// center 54, the vertical bars fall at 34 and 74.
					uint center = 50;
					SelectObject(GetStockObject(NULL_BRUSH));
					MoveToEx_(rotation, 0, 20, null);
					LineTo_(rotation, 20, 20);
					switch (D.etat___)
					{
						case 1:
							center = 54;
							break;
						case 2:
							center = 45;
							break;
					}
					MoveToEx_(rotation, center - 20u, 5, null);
					LineTo_(rotation, center - 20u, 35);
					MoveToEx_(rotation, center + 20u, 5, null);
					LineTo_(rotation, center + 20u, 35);
					MoveToEx_(rotation, center - 20u, 20, null);
					LineTo_(rotation, center + 20u, 20);
					MoveToEx_(rotation, 50, 5, null);
					LineTo_(rotation, 50, -20);
					MoveToEx_(rotation, 80, 20, null);
					LineTo_(rotation, 100, 20);
					MoveToEx_(rotation, 0, 20, null);
					LineTo_(rotation, 20, 20);

					Rectangle_(rotation, 20, 5, 80, 35);

					// These fixed stubs at x = 35 and 65 do not move with center, so the spool is
					// seen to shift against them.
					MoveToEx_(rotation, 35, 5, null);
					LineTo_(rotation, 35, 19);
					MoveToEx_(rotation, 65, 5, null);
					LineTo_(rotation, 65, 19);
					MoveToEx_(rotation, 35, 22, null);
					LineTo_(rotation, 35, 35);
					MoveToEx_(rotation, 65, 22, null);
					LineTo_(rotation, 65, 35);
				}
				break;

			case 5:
			case 14:
				{
					// Three-point buffer reused for each filled triangle. Polygon_ gets the point
					// count 3 along with it.
					decimal[,] poly = new decimal[3, 2];
					SelectObject(GetStockObject(NULL_BRUSH));
					// Models 5 and 14 use the 160 by 80 box that refreshconf___ sets. The side
					// leads at y = 30 end at x = 0 and x = 160, which are the two connection
					// points.
					Rectangle_(rotation, 10, 0, 150, 60);
					MoveToEx_(rotation, 0, 30, null);
					LineTo_(rotation, 10, 30);
					MoveToEx_(rotation, 150, 30, null);
					LineTo_(rotation, 160, 30);
					// Dashed vertical line at x = 20 from top to bottom, ending in the filled
					// triangle drawn at the bottom of this block.
					MoveToEx_(rotation, 20, 0, null);
					LineTo_(rotation, 20, 5);
					MoveToEx_(rotation, 20, 10, null);
					LineTo_(rotation, 20, 15);
					MoveToEx_(rotation, 20, 20, null);
					LineTo_(rotation, 20, 25);
					MoveToEx_(rotation, 20, 30, null);
					LineTo_(rotation, 20, 35);
					MoveToEx_(rotation, 20, 40, null);
					LineTo_(rotation, 20, 45);
					MoveToEx_(rotation, 20, 50, null);
					LineTo_(rotation, 20, 55);
					MoveToEx_(rotation, 20, 60, null);
					LineTo_(rotation, 20, 70);

					// Model 5 draws its gauge circle at 100..140. Model 14 draws it at 60..100 and
					// adds a line from (130,0). The needle and its filled tip are offset the same
					// way.
					if (D.model___ == 5)
					{
						Ellipse_(rotation, 100, 10, 140, 50);
						SelectObject(GetStockObject(BLACK_BRUSH));
						MoveToEx_(rotation, 106, 16, null);
						LineTo_(rotation, 134, 44);
						poly[0, 0] = 116;
						poly[0, 1] = 22;
						poly[1, 0] = 106;
						poly[1, 1] = 16;
						poly[2, 0] = 111;
						poly[2, 1] = 25;
					}
					else
					{
						MoveToEx_(rotation, 130, 0, null);
						LineTo_(rotation, 130, 20);
						Ellipse_(rotation, 60, 10, 100, 50);
						SelectObject(GetStockObject(BLACK_BRUSH));
						MoveToEx_(rotation, 66, 16, null);
						LineTo_(rotation, 94, 44);
						poly[0, 0] = 76;
						poly[0, 1] = 22;
						poly[1, 0] = 66;
						poly[1, 1] = 16;
						poly[2, 0] = 71;
						poly[2, 1] = 25;
					}
					Polygon_(rotation, poly, 3);

					// Bottom triangle pointing down at (20,80), drawn the same way for both
					// models.
					poly[0, 0] = 15;
					poly[0, 1] = 70;
					poly[1, 0] = 20;
					poly[1, 1] = 80;
					poly[2, 0] = 25;
					poly[2, 1] = 70;
					Polygon_(rotation, poly, 3);
				}
				break;

			case 15:
				{
					decimal[,] poly = new decimal[3, 2];
					SelectObject(GetStockObject(NULL_BRUSH));
					// Model 15 has a hollow body from 30 to 70 with filled triangles at x 30..40
					// and 50..60. A dashed path runs from (50,35) around to (80,20), and a zig-zag
					// with an arrow sits above.
					Rectangle_(rotation, 30, 5, 70, 35);
					SelectObject(GetStockObject(BLACK_BRUSH));
					poly[0, 0] = 30;
					poly[0, 1] = 20;
					poly[1, 0] = 40;
					poly[1, 1] = 26;
					poly[2, 0] = 40;
					poly[2, 1] = 14;
					Polygon_(rotation, poly, 3);
					MoveToEx_(rotation, 0, 20, null);
					LineTo_(rotation, 50, 20);
					poly[0, 0] = 60;
					poly[0, 1] = 20;
					poly[1, 0] = 50;
					poly[1, 1] = 26;
					poly[2, 0] = 50;
					poly[2, 1] = 14;
					Polygon_(rotation, poly, 3);
					MoveToEx_(rotation, 60, 15, null);
					LineTo_(rotation, 60, 35);
					MoveToEx_(rotation, 70, 20, null);
					LineTo_(rotation, 100, 20);
					MoveToEx_(rotation, 50, 35, null);
					LineTo_(rotation, 50, 37);
					MoveToEx_(rotation, 50, 40, null);
					LineTo_(rotation, 55, 40);
					MoveToEx_(rotation, 60, 40, null);
					LineTo_(rotation, 65, 40);
					MoveToEx_(rotation, 70, 40, null);
					LineTo_(rotation, 75, 40);
					MoveToEx_(rotation, 80, 40, null);
					LineTo_(rotation, 80, 35);
					MoveToEx_(rotation, 80, 30, null);
					LineTo_(rotation, 80, 26);
					MoveToEx_(rotation, 80, 22, null);
					LineTo_(rotation, 80, 20);
					MoveToEx_(rotation, 30, 5, null);
					LineTo_(rotation, 20, 10);
					LineTo_(rotation, 31, 15);
					MoveToEx_(rotation, 40, 5, null);
					LineTo_(rotation, 60, 0);
					LineTo_(rotation, 40, -5);
					LineTo_(rotation, 60, -10);
					MoveToEx_(rotation, 60, 5, null);
					LineTo_(rotation, 40, -15);
					MoveToEx_(rotation, 48, -11, null);
					LineTo_(rotation, 40, -15);
					LineTo_(rotation, 42, -9);
				}
				break;

			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
				{
					decimal[,] poly = new decimal[3, 2];
					SelectObject(GetStockObject(NULL_BRUSH));
					Rectangle_(rotation, 30, 5, 70, 35);
					SelectObject(GetStockObject(BLACK_BRUSH));

					// For models 6 to 8, or whenever etat___ is nonzero, the triangle stays on the
					// centre line at y 14..26. Otherwise it drops to y 21..33 and the line through
					// the body is offset to y = 27.
					if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 8) || (D.etat___ != 0))
					{
						poly[0, 0] = 30;
						poly[0, 1] = 20;
						poly[1, 0] = 40;
						poly[1, 1] = 26;
						poly[2, 0] = 40;
						poly[2, 1] = 14;
						if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 8))
						{
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 100, 20);
						}
						else if ((D.model___ == 9) || (D.model___ == 10) || (D.model___ == 11))
						{
							// Models 9 to 11 have no left lead. Their line starts at the body edge
							// x = 30, matching the missing left connection in getconnexion___.
							MoveToEx_(rotation, 30, 20, null);
							LineTo_(rotation, 100, 20);
						}
						else
						{
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 100, 20);
						}
					}
					else
					{
						poly[0, 0] = 30;
						poly[0, 1] = 27;
						poly[1, 0] = 40;
						poly[1, 1] = 33;
						poly[2, 0] = 40;
						poly[2, 1] = 21;
						if ((D.model___ != 9) && (D.model___ != 10) && (D.model___ != 11))
						{
							MoveToEx_(rotation, 0, 20, null);
							LineTo_(rotation, 30, 20);
						}
						MoveToEx_(rotation, 30, 27, null);
						LineTo_(rotation, 70, 27);
						MoveToEx_(rotation, 70, 20, null);
						LineTo_(rotation, 100, 20);
					}
					Polygon_(rotation, poly, 3);
					SelectObject(GetStockObject(NULL_BRUSH));

					// Models 6 to 8 route the dashed line left to x = 20. The other models route
					// it right to the body edge at (70,20).
					if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 8))
					{
						MoveToEx_(rotation, 50, 35, null);
						LineTo_(rotation, 50, 37);
						MoveToEx_(rotation, 50, 40, null);
						LineTo_(rotation, 45, 40);
						MoveToEx_(rotation, 40, 40, null);
						LineTo_(rotation, 35, 40);
						MoveToEx_(rotation, 30, 40, null);
						LineTo_(rotation, 25, 40);
						MoveToEx_(rotation, 20, 40, null);
						LineTo_(rotation, 20, 35);
						MoveToEx_(rotation, 20, 30, null);
						LineTo_(rotation, 20, 26);
						MoveToEx_(rotation, 20, 22, null);
						LineTo_(rotation, 20, 20);
					}
					else
					{
						MoveToEx_(rotation, 50, 35, null);
						LineTo_(rotation, 50, 37);
						MoveToEx_(rotation, 50, 40, null);
						LineTo_(rotation, 55, 40);
						MoveToEx_(rotation, 60, 40, null);
						LineTo_(rotation, 65, 40);
						MoveToEx_(rotation, 70, 40, null);
						LineTo_(rotation, 75, 40);
						MoveToEx_(rotation, 80, 40, null);
						LineTo_(rotation, 85, 40);
						LineTo_(rotation, 85, 38);
						MoveToEx_(rotation, 82, 32, null);
						LineTo_(rotation, 85, 35);
						LineTo_(rotation, 85, 36);
						MoveToEx_(rotation, 79, 29, null);
						LineTo_(rotation, 76, 26);
						MoveToEx_(rotation, 73, 23, null);
						LineTo_(rotation, 70, 20);
					}

					if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 8))
					{
						MoveToEx_(rotation, 70, 7, null);
						LineTo_(rotation, 80, 12);
						LineTo_(rotation, 69, 17);
					}
					if ((D.model___ == 9) || (D.model___ == 10) || (D.model___ == 11))
					{
						MoveToEx_(rotation, 30, 15, null);
						LineTo_(rotation, 20, 20);
						LineTo_(rotation, 31, 25);
					}
					// Models 8 and 11 add a short dashed lead to (50,-1), near the top connection
					// point that getconnexion___ gives them at (largeur/2, 0).
					if ((D.model___ == 8) || (D.model___ == 11))
					{
						MoveToEx_(rotation, 50, 5, null);
						LineTo_(rotation, 50, 3);
						MoveToEx_(rotation, 50, 1, null);
						LineTo_(rotation, 50, -1);
					}
					// The zig-zag is drawn for every model in this group except 8 and 11. The
					// arrow through it is added only for models 6, 9 and 12.
					if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 9) || (D.model___ == 10) || (D.model___ == 12) || (D.model___ == 13))
					{
						MoveToEx_(rotation, 40, 5, null);
						LineTo_(rotation, 60, 0);
						LineTo_(rotation, 40, -5);
						LineTo_(rotation, 60, -10);
					}
					if ((D.model___ == 6) || (D.model___ == 9) || (D.model___ == 12))
					{
						MoveToEx_(rotation, 60, 5, null);
						LineTo_(rotation, 40, -15);
						MoveToEx_(rotation, 48, -11, null);
						LineTo_(rotation, 40, -15);
						LineTo_(rotation, 42, -9);
					}
				}
				break;

		}


	}

	/************************************************************************/
	public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
	{
		// Clears bit 1 of pleaseredraw___, the bit that run___ sets when a displayed state
		// changes.
		D.pleaseredraw___ &= 253;

		switch (D.model___)
		{

			case 0:
			case 1:
				MoveToEx_(rotation, 0, 20, null);
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				// Left half of the line uses the first input's flag and the right half uses the
				// second's. Example: largeur___ 100 splits at x = 50.
				LineTo_(rotation, D.largeur___ / 2, 20);
				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				LineTo_(rotation, D.largeur___, 20);
				break;

			case 16:
			case 17:
				MoveToEx_(rotation, 0, 10, null);
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				LineTo_(rotation, D.largeur___ / 2, 10);
				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				LineTo_(rotation, D.largeur___, 10);
				break;

			case 18:
				// The ellipse is drawn with the left-side pen and must follow the same etat___
				// shift as in draw___ so it covers the outline.
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 10, null);
				if (D.etat___ != 0)
				{
					LineTo_(rotation, 18, 10);
					Ellipse_(rotation, 18, 5, 28, 15);
				}
				else
				{
					LineTo_(rotation, 20, 10);
					Ellipse_(rotation, 20, 5, 30, 15);
				}

				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 32, 10, null);
				LineTo_(rotation, 50, 10);
				break;

			case 19:
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 20, 20);

				// Everything after the left lead is drawn in the second flag's pen, including the
				// whole dashed path, so that route is coloured as a unit.
				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				if (D.etat___ != 0)
				{
					MoveToEx_(rotation, 32, 20, null);
					LineTo_(rotation, 80, 20);
					Ellipse_(rotation, 22, 15, 32, 25);
				}
				else
				{
					MoveToEx_(rotation, 20, 20, null);
					LineTo_(rotation, 68, 20);
					Ellipse_(rotation, 68, 15, 78, 25);
				}
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 10);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 30);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 10);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 30);
				MoveToEx_(rotation, 50, 20, null);
				LineTo_(rotation, 50, -20);
				MoveToEx_(rotation, 80, 15, null);
				LineTo_(rotation, 88, 20);
				MoveToEx_(rotation, 80, 25, null);
				LineTo_(rotation, 88, 20);
				MoveToEx_(rotation, 80, 10, null);
				LineTo_(rotation, 84, 10);
				MoveToEx_(rotation, 88, 10, null);
				LineTo_(rotation, 92, 10);
				MoveToEx_(rotation, 96, 10, null);
				LineTo_(rotation, 100, 10);
				LineTo_(rotation, 100, 6);
				MoveToEx_(rotation, 100, 2, null);
				LineTo_(rotation, 100, -2);
				MoveToEx_(rotation, 100, -6, null);
				LineTo_(rotation, 100, -10);
				LineTo_(rotation, 96, -10);
				MoveToEx_(rotation, 92, -10, null);
				LineTo_(rotation, 88, -10);
				MoveToEx_(rotation, 84, -10, null);
				LineTo_(rotation, 80, -10);
				MoveToEx_(rotation, 76, -10, null);
				LineTo_(rotation, 72, -10);
				MoveToEx_(rotation, 68, -10, null);
				LineTo_(rotation, 64, -10);
				MoveToEx_(rotation, 60, -10, null);
				LineTo_(rotation, 56, -10);
				MoveToEx_(rotation, 52, -10, null);
				LineTo_(rotation, 50, -10);
				break;

			case 21:
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 20, 20);

				// Model 21 colours each of its three leads by its own input flag: left by
				// etat1___, right by etat3___ and the top lead by etat2___.
				SelectObject(D.etat3___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 100, 20);

				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 50, 5, null);
				LineTo_(rotation, 50, -20);
				break;

			case 20:
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 20, 20);

				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				if (D.etat___ != 0)
				{
					MoveToEx_(rotation, 32, 20, null);
					LineTo_(rotation, 80, 20);
					Ellipse_(rotation, 22, 15, 32, 25);
				}
				else
				{
					MoveToEx_(rotation, 20, 20, null);
					LineTo_(rotation, 68, 20);
					Ellipse_(rotation, 68, 15, 78, 25);
				}
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 10);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 70, 30);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 10);
				MoveToEx_(rotation, 20, 20, null);
				LineTo_(rotation, 30, 30);
				MoveToEx_(rotation, 50, 20, null);
				LineTo_(rotation, 50, -20);

				SelectObject(D.etat3___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 80, 20, null);
				LineTo_(rotation, 100, 20);
				break;

			case 2:
			case 3:
			case 4:
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 20, null);
				if (D.etat___ != 0)
				{
					LineTo_(rotation, 36, 20);
					Ellipse_(rotation, 36, 10, 56, 30);
				}
				else
				{
					LineTo_(rotation, 40, 20);
					Ellipse_(rotation, 40, 10, 60, 30);
				}

				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 64, 20, null);
				LineTo_(rotation, 100, 20);

				// The extra dashed lead of model 3 or 4 takes the third input's flag.
				if (D.model___ == 3)
				{
					SelectObject(D.etat3___ != 0 ? truepen : falsepen);
					MoveToEx_(rotation, 80, 10, null);
					LineTo_(rotation, 84, 10);
					MoveToEx_(rotation, 88, 10, null);
					LineTo_(rotation, 92, 10);
					MoveToEx_(rotation, 96, 10, null);
					LineTo_(rotation, 100, 10);
					LineTo_(rotation, 100, 6);
					MoveToEx_(rotation, 100, 2, null);
					LineTo_(rotation, 100, 0);
				}
				if (D.model___ == 4)
				{
					SelectObject(D.etat3___ != 0 ? truepen : falsepen);
					MoveToEx_(rotation, 20, 10, null);
					LineTo_(rotation, 16, 10);
					MoveToEx_(rotation, 12, 10, null);
					LineTo_(rotation, 8, 10);
					MoveToEx_(rotation, 4, 10, null);
					LineTo_(rotation, 0, 10);
					LineTo_(rotation, 0, 6);
					MoveToEx_(rotation, 0, 2, null);
					LineTo_(rotation, 0, 0);
				}
				break;

			case 5:
			case 14:
				// Draws value___, the last second input recorded by run___, as text in the unit
				// chosen by D.unit___. Example: value___ 600 gives "6000.00hPa" for unit 1,
				// "0.60Mpa" for unit 0, "6.00bar" for unit 2 and "87.02psi" for unit 3. Any other
				// unit leaves s empty.
				string s = "";
				Rect rect = new Rect();

				rect.left = 0;
				rect.right = 120;
				rect.top = 50;
				rect.bottom = 60;

				SetBkMode(0);

				switch (D.unit___)
				{
					case 1:
						s = (D.value___ * 10).ToString("0.00") + "hPa";
						break;
					case 0:
						s = (D.value___ / 1000).ToString("0.00") + "Mpa";
						break;
					case 2:
						s = (D.value___ / 100).ToString("0.00") + "bar";
						break;
					case 3:
						s = bartopsi(D.value___ / 100).ToString("0.00") + "psi";
						break;

				}
				SetTextColor(RGB(0, 0, 0));

				// Text goes into the rectangle x 0..120, y 50..60, below the gauge circle.
				DrawText_(rotation, s, s.Length, ref rect, 293u);


				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 30, null);
				LineTo_(rotation, 10, 30);
				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 150, 30, null);
				LineTo_(rotation, 160, 30);
				break;


			case 15:
				SelectObject(D.etat1___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 0, 20, null);
				LineTo_(rotation, 30, 20);
				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				MoveToEx_(rotation, 70, 20, null);
				LineTo_(rotation, 100, 20);
				break;



			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
				// The left lead is skipped for models 9 to 11, which have none.
				if ((D.model___ != 9) && (D.model___ != 10) && (D.model___ != 11))
				{
					SelectObject(D.etat1___ != 0 ? truepen : falsepen);
					MoveToEx_(rotation, 0, 20, null);
					LineTo_(rotation, 30, 20);
				}

				SelectObject(D.etat2___ != 0 ? truepen : falsepen);
				// A straight line is drawn for models 6 to 8 or when etat___ is exactly 1.
				// Otherwise the stepped path at y = 27 is drawn, matching the lowered triangle in
				// draw___.
				if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 8) || (D.etat___ == 1))
				{
					MoveToEx_(rotation, 30, 20, null);
					LineTo_(rotation, 100, 20);
				}
				else
				{
					MoveToEx_(rotation, 30, 27, null);
					LineTo_(rotation, 70, 27);
					MoveToEx_(rotation, 70, 20, null);
					LineTo_(rotation, 100, 20);
				}
				break;

		}

	}

	/************************************************************************/
	public override void animate___()
	{

		if (++gcount___ >= 100)
		{
			gcount___ = 0;
			D.etat___ = (D.etat___ == 0 ? 1 : 0);
		}

	}


	/************************************************************************/
	public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		// Reads matrixin[0] to [2] for every model, so all three entries must exist. Entries of
		// matrixwrite and matrixout that a branch does not assign keep whatever the caller put in
		// them.
		double delta;

		// Difference between the first two inputs. Only models 0 to 4 and 16 to 18 use it.
		delta = matrixin[0] - matrixin[1];

		switch (D.model___)
		{
			case 0:
			case 1:
			case 16:
			case 17:

				// Moves openprc___/1000 of the difference from the first side to the second.
				// Example: inputs 600 and 200 with the default openprc___ 10 give a delta of 400
				// and a transfer of 4, so the outputs are 596 and 204.
				matrixout[0] = matrixin[0] - (delta * D.openprc___ / 1000);
				matrixout[1] = matrixin[1] + (delta * D.openprc___ / 1000);
				matrixwrite[0] = 1;
				matrixwrite[1] = 1;
				break;

			case 2:
			case 18:
				// A negative delta, where the second input is higher, sets etat___ to 1 and writes
				// 1 with code 2 on output 0. Otherwise etat___ goes to 0 and both ports get code 3
				// with no value assigned.
				if (delta < 0)
				{
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
					matrixwrite[0] = 2;
					matrixout[0] = 1;

				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
				}
				break;


			case 3:
				// Model 3 also takes the etat___ 1 branch when the third input reaches
				// openprc___/100, which is 0.1 by default, even if delta is not negative.
				if ((delta < 0) || (matrixin[2] >= (D.openprc___ / 100)))
				{
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
					matrixwrite[0] = 2;
					matrixout[0] = 1;
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
				}
				break;

			case 4:
				// Model 4 takes the etat___ 1 branch only when delta is negative and the third
				// input is below openprc___/100.
				if ((delta < 0) && !(matrixin[2] >= (D.openprc___ / 100)))
				{
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
					matrixwrite[0] = 2;
					matrixout[0] = 1;
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
				}
				break;

			case 5:
			case 14:
			case 15:
				// value___ records the second input for the text in visudraw___. A redraw is
				// requested only when it differs.
				if (D.value___ != matrixin[1])
				{
					D.pleaseredraw___ |= 2;
					D.value___ = matrixin[1];
				}
				// The second output is set to openprc___/100 with code 1 only when the first input
				// is at least the second and above that limit. Otherwise it gets 0.0 with code 2.
				// Example: inputs 5 and 3 with limit 0.1 give output 0.1.
				if (matrixin[0] >= matrixin[1])
				{
					if (matrixin[0] > (D.openprc___ / 100))
					{
						matrixwrite[1] = 1;
						matrixout[1] = D.openprc___ / 100;
					}
					else
					{
						matrixwrite[1] = 2;
						matrixout[1] = 0.0;
					}
				}
				else
				{
					matrixwrite[1] = 2;
					matrixout[1] = 0.0;
				}
				break;

			case 6:
			case 7:
				// Mirror of models 5, 14 and 15 onto output 0, with the roles of the inputs
				// swapped. If the first input exceeds the second, only code 3 is written.
				if (matrixin[1] >= matrixin[0])
				{
					if (matrixin[1] > (D.openprc___ / 100))
					{
						matrixwrite[0] = 1;
						matrixout[0] = D.openprc___ / 100;
					}
					else
					{
						matrixwrite[0] = 2;
						matrixout[0] = 1.0;
					}
				}
				else
				{
					matrixwrite[0] = 3;
				}
				break;

			case 8:
				if (matrixin[1] >= matrixin[0])
				{
					// Same as models 6 and 7, but the limit is the third input instead of
					// openprc___/100.
					if (matrixin[1] > matrixin[2])
					{
						matrixwrite[0] = 1;
						matrixout[0] = matrixin[2];
					}
					else
					{
						matrixwrite[0] = 2;
						matrixout[0] = 1.0;
					}
				}
				else
				{
					matrixwrite[0] = 3;
				}
				break;

			case 9:
			case 10:
				// Above the limit, output 0 gets 0 with code 1 and etat___ goes to 1. At or below
				// it, only etat___ is reset to 0 and nothing is written to the ports.
				if (matrixin[0] > (D.openprc___ / 100))
				{
					matrixwrite[0] = 1;
					matrixout[0] = 0;
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
				}
				break;

			case 11:
				// Model 11 applies the model 9 and 10 rule to the second input.
				if (matrixin[1] > (D.openprc___ / 100))
				{
					matrixwrite[0] = 1;
					matrixout[0] = 0;
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
				}
				break;

			case 12:
			case 13:
				// At or above the limit, output 0 gets 1 with code 2. The comparison here is >=,
				// whereas models 9 to 11 use >.
				if (matrixin[1] >= (D.openprc___ / 100))
				{
					matrixwrite[0] = 2;
					matrixout[0] = 1;
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
				}
				break;

			case 19:
				// The first input at least the second gives etat___ 1 and 1 on output 0. Otherwise
				// etat___ goes to 0, port 0 gets code 3, and port 1 gets 0 with code 1.
				if (matrixin[0] >= matrixin[1])
				{
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
					matrixwrite[0] = 2;
					matrixout[0] = 1;
				}
				else
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[0] = 3;
					matrixwrite[1] = 1;
					matrixout[1] = 0;
				}
				break;

			case 20:
				// Equal first and third inputs write code 3 on all three ports. A higher first
				// input gives etat___ 0 and 1 on port 0. A higher third input gives etat___ 1 and
				// 1 on port 2, with code 3 on the other side.
				if (matrixin[0] == matrixin[2])
				{
					matrixwrite[0] = 3;
					matrixwrite[1] = 3;
					matrixwrite[2] = 3;
				}
				else if (matrixin[0] > matrixin[2])
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[0] = 2;
					matrixout[0] = 1;
					matrixwrite[2] = 3;
				}
				else
				{
					if (D.etat___ != 1)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 1;
					}
					matrixwrite[2] = 2;
					matrixout[2] = 1;
					matrixwrite[0] = 3;
				}
				break;

			case 21:
				// Absolute difference between the first and third inputs. Under 100 is treated as
				// balanced and gives etat___ 0.
				double delta2 = matrixin[0] - matrixin[2];
				if (delta2 < 0) delta2 = -delta2;

				if (delta2 < 100)
				{
					if (D.etat___ != 0)
					{
						D.pleaseredraw___ |= 2;
						D.etat___ = 0;
					}
					matrixwrite[1] = 1;
					// When balanced, the middle output gets the lower of the two inputs only if
					// both exceed 400.0, and 0.0 otherwise. Example: 600 and 650 give 600, while
					// 350 and 420 give 0.
					matrixout[1] = (matrixin[0] > 400.0 && matrixin[2] > 400.0) ? Math.Min(matrixin[0], matrixin[2]) : 0.0;
				}
				else
				{
					// When unbalanced, etat___ becomes 1 if the first input is higher and 2 if the
					// third is higher, and the middle output is 0. Example: 800 and 300 give
					// etat___ 1. draw___ then shifts the spool to x = 54.
					if (matrixin[0] > matrixin[2])
					{
						if (D.etat___ != 1)
						{
							D.pleaseredraw___ |= 2;
							D.etat___ = 1;
						}
						matrixwrite[1] = 1;
						matrixout[1] = 0;
					}
					else
					{
						if (D.etat___ != 2)
						{
							D.pleaseredraw___ |= 2;
							D.etat___ = 2;
						}
						matrixwrite[1] = 1;
						matrixout[1] = 0;
					}
				}
				break;
		}

		// Each of the three inputs sets its own flag to 1 above 400.0 and to 0 at or below it.
		// visudraw___ uses these flags to pick the pen, and any change requests a redraw through
		// bit 1.
		if (matrixin[0] > 400.0)
		{
			if (D.etat1___ != 1)
			{
				D.pleaseredraw___ |= 2;
				D.etat1___ = 1;
			}
		}
		else
		{
			if (D.etat1___ != 0)
			{
				D.pleaseredraw___ |= 2;
				D.etat1___ = 0;
			}
		}

		if (matrixin[1] > 400.0)
		{
			if (D.etat2___ != 1)
			{
				D.pleaseredraw___ |= 2;
				D.etat2___ = 1;
			}
		}
		else
		{
			if (D.etat2___ != 0)
			{
				D.pleaseredraw___ |= 2;
				D.etat2___ = 0;
			}
		}


		if (matrixin[2] > 400.0)
		{
			if (D.etat3___ != 1)
			{
				D.pleaseredraw___ |= 2;
				D.etat3___ = 1;
			}
		}
		else
		{
			if (D.etat3___ != 0)
			{
				D.pleaseredraw___ |= 2;
				D.etat3___ = 0;
			}
		}
	}

	/************************************************************************/
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		uint i;

		i = 0;
		switch (D.model___)
		{
			case 16:
			case 17:
			case 18:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 10;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = D.largeur___;
				connexionsy[i] = 10;
				i++;
				break;

			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = D.largeur___;
				connexionsy[i] = 20;
				i++;

				if (D.model___ == 3)
				{
					connexiontype[i] = 1;
					connexionsx[i] = D.largeur___;
					connexionsy[i] = 0;
					i++;

				}
				if (D.model___ == 4)
				{
					connexiontype[i] = 1;
					connexionsx[i] = 0;
					connexionsy[i] = 0;
					i++;

				}
				break;

			case 19:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = 50;
				connexionsy[i] = -20;
				i++;
				break;

			case 20:
			case 21:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = 50;
				connexionsy[i] = -20;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = 100;
				connexionsy[i] = 20;
				i++;
				break;

			case 5:
			case 14:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 30;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = 160;
				connexionsy[i] = 30;
				i++;
				break;

			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
				// Models 9 to 11 get no left point, so model 9 or 10 reports only (largeur,20) and
				// model 11 reports two points.
				if ((D.model___ != 9) && (D.model___ != 10) && (D.model___ != 11))
				{
					connexiontype[i] = 1;
					connexionsx[i] = 0;
					connexionsy[i] = 20;
					i++;
				}
				connexiontype[i] = 1;
				connexionsx[i] = D.largeur___;
				connexionsy[i] = 20;
				i++;

				if ((D.model___ == 8) || (D.model___ == 11))
				{
					connexiontype[i] = 1;
					connexionsx[i] = D.largeur___ / 2;
					connexionsy[i] = 0;
					i++;
				}
				break;

			case 15:
				connexiontype[i] = 1;
				connexionsx[i] = 0;
				connexionsy[i] = 20;
				i++;
				connexiontype[i] = 1;
				connexionsx[i] = D.largeur___;
				connexionsy[i] = 20;
				i++;
				break;
		}
		nconnexion[0] = (int)i;
	}

	/************************************************************************/

	public override int getproperties___(int propertie, ref object value)
	{

		switch (propertie)
		{
			case 1342177279:
				value = D.pleaseredraw___;
				return 1;

			case 1719109785:
				// This id always reports 0.
				value = (int)0;
				return 1;

			case 0:
				value = D.largeur___;
				return 1;

			case 1:
				value = D.hauteur___;
				return 1;

			case 2:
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


	/************************************************************************/

	public override int setproperties___(int propertie, object value)
	{

		switch (propertie)
		{
			case 1342177279:
				D.pleaseredraw___ = (int)value;
				return 1;

			// Width and height are refused because refreshconf___ derives them from the model.
			case 0: // largeur
				return 0;

			case 1: // hauteur
				return 0;

			case 2:
				D.selectionne___ = (int)value;
				return 1;

			case 3:
				// Accepted but ignored, matching the constant 0 that getproperties___ returns for
				// this id.
				return 1;

			case 4: // rotation
				// Expects a boxed int, then reinterprets it as uint, so -1 becomes 4294967295.
				D.rotation___ = (uint)(int)value;
				return 1;

			case 5: // position en x
				D.posx___ = (int)value;
				return 1;

			case 6: // position en y
				D.posy___ = (int)value;
				return 1;

			case 7: // reference
				D.ref___ = (char[])value;
				return 1;

			case 8: // designation
				D.desi___ = (char[])value;
				return 1;

			case 9: // fournisseur
				D.fourni___ = (char[])value;
				return 1;

			// Selects the unit text in visudraw___: 0, 1, 2 and 3 are handled, and other values
			// draw no text.
			case 512:
				D.unit___ = (int)value;
				return 1;
		}

		return 0;
	}

	/************************************************************************/
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		// No clickable zones, so mouseevent___ gets nothing to react to.
		nactionzones[0] = 0;
	}

	/************************************************************************/
	public override void init___()
	{
		D.unit___ = getdefunit___(1);
		// Requests a full static redraw and starts in etat___ 0.
		D.pleaseredraw___ |= 1;
		D.etat___ = 0;
		// -1 differs from both 0 and 1, so the first run___ always updates these flags and
		// requests a redraw.
		D.etat1___ = D.etat2___ = -1;
	}

	/************************************************************************/
	public override void mouseevent___(int _event, int zone)
	{
	}

	/************************************************************************/
	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		// Stores the host object in the inherited gasi before any other setup.
		gasi = asi;

		D.hauteur___ = 40;
		D.largeur___ = 100;

		D.etat1___ = D.etat2___ = -1;

		// Default limit: 10.0 makes openprc___/100 equal 0.1 for the threshold models, and
		// openprc___/1000 equal 0.01 for the flow models.
		D.openprc___ = 10.0;
		// Size comes from the sequential layout of datas, and the host receives it through
		// datasize.
		datasize = (uint)Marshal.SizeOf(D);

		IntPtr ptr = Marshal.AllocHGlobal((int)datasize);
		// D is copied into the block before the three char arrays are created here.
		Marshal.StructureToPtr(D, ptr, false);
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];

		acodata = ptr;
		return ptr;
	}

	/************************************************************************/
	public override void validatedata___(bool read)
	{
		// true copies D out to the unmanaged block and false loads the block back into D. The
		// block layout must match datas field for field.
		if (read == true)
			Marshal.StructureToPtr(D, acodata, false);
		else
			Marshal.PtrToStructure(acodata, D);
	}

	/************************************************************************/
	public override object getconf___(out uint model, out int nmodel)
	{
		// Returns an empty properties object along with the current model and NMODELS.
		properties P = new properties();
		model = D.model___;
		nmodel = NMODELS;

		return P;
	}

	/************************************************************************/
	public override void refreshconf___(object P)
	{
		// Sets the box size to match the coordinates each model's drawing uses: 160 by 80 for
		// models 5 and 14, 50 by 20 for models 16 to 18, and 100 by 40 for the rest.
		switch (D.model___)
		{
			case 5:
			case 14:
				D.hauteur___ = 80;
				D.largeur___ = 160;
				break;

			case 16:
			case 17:
			case 18:
				D.hauteur___ = 20;
				D.largeur___ = 50;
				break;

			default:
				D.hauteur___ = 40;
				D.largeur___ = 100;
				break;

		}
	}

	/************************************************************************/
	public override int setconf___(uint model, object P)
	{
		int r = 0;


		// 0xffffffff means keep the current model, and so does passing the same model. In either
		// case nothing is changed and 0 is returned.
		if ((model != 0xffffffff) && (D.model___ != model))
		{
			// Sets redraw bits 0 to 3, switches the model and resizes it. The return value has bit
			// 1 set to report the change.
			D.pleaseredraw___ |= 15;
			D.model___ = model;
			refreshconf___(P);
			r |= 2;
		}

		return r;
	}

	/************************************************************************/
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
		public int etat1___;
		public int etat2___;
		/// <summary>
		/// Model limit or rate. run___ divides it by 100 as a threshold, or by 1000 as a transfer
		/// fraction.
		/// </summary>
		public double openprc___;
		/// <summary>
		/// Model state read by draw___ and visudraw___. Model 21 uses 0, 1 and 2, and the other
		/// models use 0 and 1.
		/// </summary>
		public int etat___;
		public int etat3___;
		/// <summary>
		/// Each text field is a fixed 512-element array inside the block.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[] fourni___;
		public int unit___;
		/// <summary>
		/// Last second input recorded by run___ for models 5, 14 and 15.
		/// </summary>
		public double value___;
		/// <summary>
		/// Redraw request bits. Bit 0 is cleared by draw___, bit 1 is set by run___ and cleared by
		/// visudraw___, and setconf___ sets bits 0 to 3.
		/// </summary>
		public int pleaseredraw___;
	}

	/// <summary>
	/// Empty configuration object that getconf___ hands out and refreshconf___ receives but does
	/// not read.
	/// </summary>
	private class properties
	{
	}

}
