internal partial class asi_valvepneu : lorvenor.asi.asiobj
{
	/// <summary>
	/// Draws one cell of a valve symbol whose x coordinates are offsets from beginpos and whose y
	/// coordinates are fixed values between 10 and 50. With beginpos 100, for example, every point
	/// falls between x 105 and 155. rotation is passed unchanged to every drawing call. valve picks
	/// the pattern, and any value outside 0 to 10 draws nothing because the switch has no default.
	/// </summary>
	private void drawvalve5con___(uint beginpos, int rotation, int valve)
	{
		// Shared shapes: a "T" is a 10-wide bar with a 10-long stem, and an arrowhead is a
		// three-point Polygon_ whose middle vertex is the tip.
		switch (valve)
		{
		case 0:
			// Two bars at y 20 with stems rising to y 10, at x+10 and x+50.
			MoveToEx_(rotation, beginpos + 5u, 20m);
			LineTo_(rotation, beginpos + 15u, 20m);
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 20m);
			MoveToEx_(rotation, beginpos + 45u, 20m);
			LineTo_(rotation, beginpos + 55u, 20m);
			MoveToEx_(rotation, beginpos + 50u, 10m);
			LineTo_(rotation, beginpos + 50u, 20m);
			// Three bars at y 40 with stems down to y 50, at x+10, x+30 and x+50.
			MoveToEx_(rotation, beginpos + 5u, 40m);
			LineTo_(rotation, beginpos + 15u, 40m);
			MoveToEx_(rotation, beginpos + 10u, 40m);
			LineTo_(rotation, beginpos + 10u, 50m);
			MoveToEx_(rotation, beginpos + 25u, 40m);
			LineTo_(rotation, beginpos + 35u, 40m);
			MoveToEx_(rotation, beginpos + 30u, 40m);
			LineTo_(rotation, beginpos + 30u, 50m);
			MoveToEx_(rotation, beginpos + 45u, 40m);
			LineTo_(rotation, beginpos + 55u, 40m);
			MoveToEx_(rotation, beginpos + 50u, 40m);
			LineTo_(rotation, beginpos + 50u, 50m);
			break;
		case 1:
		// Case 7 draws everything case 1 draws and then adds two more arrowheads in the if block
		// below.
		case 7:
		{
			MoveToEx_(rotation, beginpos + 5u, 40m);
			LineTo_(rotation, beginpos + 15u, 40m);
			MoveToEx_(rotation, beginpos + 10u, 40m);
			LineTo_(rotation, beginpos + 10u, 50m);
			// The brush matters only for the Polygon_ calls that follow, which are filled with it.
			// The lines before and after it are unaffected.
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, beginpos + 50u, 10m);
			LineTo_(rotation, beginpos + 50u, 50m);
			// The array holds one triangle: each row is a vertex, column 0 is x and column 1 is y.
			// It is reused by overwriting all six entries before each Polygon_ call, and 3 is the
			// vertex count.
			decimal[,] array3 = new decimal[3, 2];
			array3[0, 0] = beginpos + 45u;
			array3[0, 1] = 40m;
			array3[1, 0] = beginpos + 50u;
			array3[1, 1] = 50m;
			array3[2, 0] = beginpos + 55u;
			array3[2, 1] = 40m;
			// Diagonal from (x+30, 50) to (x+10, 10). The second triangle puts its tip on the
			// (x+10, 10) end.
			MoveToEx_(rotation, beginpos + 30u, 50m);
			LineTo_(rotation, beginpos + 10u, 10m);
			Polygon_(rotation, array3, 3);
			array3[0, 0] = beginpos + 10u;
			array3[0, 1] = 10m;
			array3[1, 0] = beginpos + 20u;
			array3[1, 1] = 22m;
			array3[2, 0] = beginpos + 14u;
			array3[2, 1] = 26m;
			Polygon_(rotation, array3, 3);
			// Tips at (x+50, 10) and (x+30, 50) head the opposite ends of the vertical and the
			// diagonal, so both lines end up with arrowheads at both ends.
			if (valve == 7)
			{
				array3[0, 0] = beginpos + 45u;
				array3[0, 1] = 20m;
				array3[1, 0] = beginpos + 50u;
				array3[1, 1] = 10m;
				array3[2, 0] = beginpos + 55u;
				array3[2, 1] = 20m;
				Polygon_(rotation, array3, 3);
				array3[0, 0] = beginpos + 30u;
				array3[0, 1] = 50m;
				array3[1, 0] = beginpos + 20u;
				array3[1, 1] = 38m;
				array3[2, 0] = beginpos + 26u;
				array3[2, 1] = 34m;
				Polygon_(rotation, array3, 3);
			}
			break;
		}
		// Mirror image of cases 1 and 7. The bar sits at x+50, the vertical at x+10, and the
		// diagonal runs from (x+30, 50) to (x+50, 10).
		case 2:
		case 8:
		{
			MoveToEx_(rotation, beginpos + 45u, 40m);
			LineTo_(rotation, beginpos + 55u, 40m);
			MoveToEx_(rotation, beginpos + 50u, 40m);
			LineTo_(rotation, beginpos + 50u, 50m);
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 50m);
			decimal[,] array = new decimal[3, 2];
			array[0, 0] = beginpos + 5u;
			array[0, 1] = 40m;
			array[1, 0] = beginpos + 10u;
			array[1, 1] = 50m;
			array[2, 0] = beginpos + 15u;
			array[2, 1] = 40m;
			Polygon_(rotation, array, 3);
			MoveToEx_(rotation, beginpos + 30u, 50m);
			LineTo_(rotation, beginpos + 50u, 10m);
			array[0, 0] = beginpos + 50u;
			array[0, 1] = 10m;
			array[1, 0] = beginpos + 40u;
			array[1, 1] = 22m;
			array[2, 0] = beginpos + 46u;
			array[2, 1] = 26m;
			Polygon_(rotation, array, 3);
			if (valve == 8)
			{
				array[0, 0] = beginpos + 5u;
				array[0, 1] = 20m;
				array[1, 0] = beginpos + 10u;
				array[1, 1] = 10m;
				array[2, 0] = beginpos + 15u;
				array[2, 1] = 20m;
				Polygon_(rotation, array, 3);
				array[0, 0] = beginpos + 30u;
				array[0, 1] = 50m;
				array[1, 0] = beginpos + 40u;
				array[1, 1] = 38m;
				array[2, 0] = beginpos + 34u;
				array[2, 1] = 34m;
				Polygon_(rotation, array, 3);
			}
			break;
		}
		// Both verticals are always drawn, and the two if blocks add arrowheads independently.
		// Case 3 gets bottom tips only, case 9 gets top tips only, and case 10 meets both
		// conditions, so it gets all four.
		case 3:
		case 9:
		case 10:
		{
			MoveToEx_(rotation, beginpos + 25u, 40m);
			LineTo_(rotation, beginpos + 35u, 40m);
			MoveToEx_(rotation, beginpos + 30u, 40m);
			LineTo_(rotation, beginpos + 30u, 50m);
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 50m);
			MoveToEx_(rotation, beginpos + 50u, 10m);
			LineTo_(rotation, beginpos + 50u, 50m);
			if (valve == 3 || valve == 10)
			{
				decimal[,] array2 = new decimal[3, 2];
				array2[0, 0] = beginpos + 5u;
				array2[0, 1] = 40m;
				array2[1, 0] = beginpos + 10u;
				array2[1, 1] = 50m;
				array2[2, 0] = beginpos + 15u;
				array2[2, 1] = 40m;
				Polygon_(rotation, array2, 3);
				array2[0, 0] = beginpos + 45u;
				array2[0, 1] = 40m;
				array2[1, 0] = beginpos + 50u;
				array2[1, 1] = 50m;
				array2[2, 0] = beginpos + 55u;
				array2[2, 1] = 40m;
				Polygon_(rotation, array2, 3);
			}
			if (valve == 9 || valve == 10)
			{
				decimal[,] array = new decimal[3, 2];
				array[0, 0] = beginpos + 5u;
				array[0, 1] = 20m;
				array[1, 0] = beginpos + 10u;
				array[1, 1] = 10m;
				array[2, 0] = beginpos + 15u;
				array[2, 1] = 20m;
				Polygon_(rotation, array, 3);
				array[0, 0] = beginpos + 45u;
				array[0, 1] = 20m;
				array[1, 0] = beginpos + 50u;
				array[1, 1] = 10m;
				array[2, 0] = beginpos + 55u;
				array[2, 1] = 20m;
				Polygon_(rotation, array, 3);
			}
			break;
		}
		// Two open U paths, each chained by consecutive LineTo_ calls from the current point. One
		// turns at y 25 and the other at y 35, with a stub from (x+30, 50) up to the lower path.
		case 4:
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 25m);
			LineTo_(rotation, beginpos + 50u, 25m);
			LineTo_(rotation, beginpos + 50u, 10m);
			MoveToEx_(rotation, beginpos + 10u, 50m);
			LineTo_(rotation, beginpos + 10u, 35m);
			LineTo_(rotation, beginpos + 50u, 35m);
			LineTo_(rotation, beginpos + 50u, 50m);
			MoveToEx_(rotation, beginpos + 30u, 50m);
			LineTo_(rotation, beginpos + 30u, 35m);
			break;
		// Two full verticals joined by a crossbar at y 30, with a stem from the crossbar's middle
		// down to y 50.
		case 5:
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 50m);
			MoveToEx_(rotation, beginpos + 50u, 10m);
			LineTo_(rotation, beginpos + 50u, 50m);
			MoveToEx_(rotation, beginpos + 10u, 30m);
			LineTo_(rotation, beginpos + 50u, 30m);
			MoveToEx_(rotation, beginpos + 30u, 30m);
			LineTo_(rotation, beginpos + 30u, 50m);
			break;
		// Combines the case 4 upper path, with its stem extended to y 50, the two outer bottom
		// bars of case 0, and arrowhead tips at (x+10, 10) and (x+50, 10).
		case 6:
		{
			MoveToEx_(rotation, beginpos + 5u, 40m);
			LineTo_(rotation, beginpos + 15u, 40m);
			MoveToEx_(rotation, beginpos + 10u, 40m);
			LineTo_(rotation, beginpos + 10u, 50m);
			MoveToEx_(rotation, beginpos + 45u, 40m);
			LineTo_(rotation, beginpos + 55u, 40m);
			MoveToEx_(rotation, beginpos + 50u, 40m);
			LineTo_(rotation, beginpos + 50u, 50m);
			SelectObject(GetStockObject(BLACK_BRUSH));
			MoveToEx_(rotation, beginpos + 10u, 10m);
			LineTo_(rotation, beginpos + 10u, 25m);
			LineTo_(rotation, beginpos + 50u, 25m);
			LineTo_(rotation, beginpos + 50u, 10m);
			MoveToEx_(rotation, beginpos + 30u, 25m);
			LineTo_(rotation, beginpos + 30u, 50m);
			decimal[,] array4 = new decimal[3, 2];
			array4[0, 0] = beginpos + 5u;
			array4[0, 1] = 20m;
			array4[1, 0] = beginpos + 10u;
			array4[1, 1] = 10m;
			array4[2, 0] = beginpos + 15u;
			array4[2, 1] = 20m;
			Polygon_(rotation, array4, 3);
			array4[0, 0] = beginpos + 45u;
			array4[0, 1] = 20m;
			array4[1, 0] = beginpos + 50u;
			array4[1, 1] = 10m;
			array4[2, 0] = beginpos + 55u;
			array4[2, 1] = 20m;
			Polygon_(rotation, array4, 3);
			break;
		}
		}
	}
}
