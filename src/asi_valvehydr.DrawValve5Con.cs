/*
 * Draws one of several hydraulic filter or valve symbols, chosen by the valve code, inside a cell
 * spanning x from beginpos+5 to beginpos+55 and y from 10 to 50. Every stroke goes through
 * MoveToEx_ and LineTo_, and every triangle through Polygon_. Each of these calls receives the
 * rotation, so the same fixed coordinates are turned as one group. Cases that draw triangles first
 * select the stock black brush so Polygon_ fills them solid, and this method does not restore the
 * previous brush. The triangles reuse one three-point buffer, pos.
 */
using System;
internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
/// <summary>
/// beginpos only shifts x; the y values are fixed. For example, beginpos 100 puts case 5's left
/// vertical at x 110 and its right vertical at x 150.
/// </summary>
void drawvalve5con___(UInt32 beginpos, int rotation, int valve)
        {
          // Row i holds point i as (x, y). Every triangle overwrites all three rows before its
          // Polygon_ call, so no vertex from an earlier triangle carries over.
          decimal[,] pos = new decimal[3,2];

          // A valve code with no matching case falls through the switch and draws nothing.
          switch (valve)
          {
            // Draws only lines, with no brush change and no triangles: two top marks at y 20 whose
            // stems rise to y 10, and three bottom marks at y 40 whose stems drop to y 50.
            case 0: //过滤器直通
              MoveToEx_(rotation, beginpos + 5, 20, null);
              LineTo_(rotation, beginpos + 15, 20);
              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 20);

              MoveToEx_(rotation, beginpos + 45, 20, null);
              LineTo_(rotation, beginpos + 55, 20);
              MoveToEx_(rotation, beginpos + 50, 10, null);
              LineTo_(rotation, beginpos + 50, 20);

              MoveToEx_(rotation, beginpos + 5, 40, null);
              LineTo_(rotation, beginpos + 15, 40);
              MoveToEx_(rotation, beginpos + 10, 40, null);
              LineTo_(rotation, beginpos + 10, 50);

              MoveToEx_(rotation, beginpos + 25, 40, null);
              LineTo_(rotation, beginpos + 35, 40);
              MoveToEx_(rotation, beginpos + 30, 40, null);
              LineTo_(rotation, beginpos + 30, 50);

              MoveToEx_(rotation, beginpos + 45, 40, null);
              LineTo_(rotation, beginpos + 55, 40);
              MoveToEx_(rotation, beginpos + 50, 40, null);
              LineTo_(rotation, beginpos + 50, 50);
              break;

            // Codes 1 and 7 share the base drawing. Code 7 then adds a triangle at the top of the
            // right line and a second head on the diagonal.
            case 1: //常规过滤器-->右
            case 7: //脏堵过滤器-->右
              MoveToEx_(rotation, beginpos + 5, 40, null);
              LineTo_(rotation, beginpos + 15, 40);
              MoveToEx_(rotation, beginpos + 10, 40, null);
              LineTo_(rotation, beginpos + 10, 50);

              // This must come before the Polygon_ calls below, so their triangles are filled
              // rather than outlined.
              SelectObject(GetStockObject(BLACK_BRUSH));

              //三角形
              MoveToEx_(rotation, beginpos + 50, 10, null);
              LineTo_(rotation, beginpos + 50, 50);

              // Points down, with its tip at (50, 50) where the right vertical ends.
              pos[0, 0] = beginpos + 45; pos[0, 1] = 40;
              pos[1, 0] = beginpos + 50; pos[1, 1] = 50;
              pos[2, 0] = beginpos + 55; pos[2, 1] = 40;

              // Drawing this diagonal does not touch pos, so the Polygon_ call after it still
              // draws the downward triangle set just above.
              MoveToEx_(rotation, beginpos + 30, 50, null);
              LineTo_(rotation, beginpos + 10, 10);
              Polygon_(rotation, pos,3);
          
              // Arrowhead whose tip sits at (10, 10), the top end of the diagonal. Its other two
              // corners, at (20, 22) and (14, 26), lie on either side of the line.
              pos[0, 0] = beginpos + 10; pos[0, 1] = 10;
              pos[1, 0] = beginpos + 20; pos[1, 1] = 22;
              pos[2, 0] = beginpos + 14; pos[2, 1] = 26;

              Polygon_(rotation, pos,3);

              // Adds a triangle pointing up at (50, 10) and a matching head at the diagonal's
              // lower end, (30, 50), so the diagonal gets a head at both ends.
              if(valve==7) //脏堵
              {
                pos[0, 0] = beginpos + 45; pos[0, 1] = 20;
                pos[1, 0] = beginpos + 50; pos[1, 1] = 10;
                pos[2, 0] = beginpos + 55; pos[2, 1] = 20;

                Polygon_(rotation, pos, 3);
                 
                pos[0, 0] = beginpos + 30; pos[0, 1] = 50;
                pos[1, 0] = beginpos + 20; pos[1, 1] = 38;
                pos[2, 0] = beginpos + 26; pos[2, 1] = 34;

                Polygon_(rotation, pos, 3);
              }
            break;

            // Exact mirror of codes 1 and 7 about x = beginpos + 30: each x becomes 60 minus its
            // value. For example, the arrowhead corners 10, 20 and 14 become 50, 40 and 46.
            case 2://常规过滤器<--左
            case 8://脏堵过滤器<--左
              MoveToEx_(rotation, beginpos + 45, 40, null);
              LineTo_(rotation, beginpos + 55, 40);
              MoveToEx_(rotation, beginpos + 50, 40, null);
              LineTo_(rotation, beginpos + 50, 50);

              SelectObject(GetStockObject(BLACK_BRUSH));

              //三角形
              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 50);

              pos[0, 0] = beginpos + 5; pos[0, 1] = 40;
              pos[1, 0] = beginpos + 10; pos[1, 1] = 50;
              pos[2, 0] = beginpos + 15; pos[2, 1] = 40;

              Polygon_(rotation, pos, 3);

              MoveToEx_(rotation, beginpos + 30, 50, null);
              LineTo_(rotation, beginpos + 50, 10);

              pos[0, 0] = beginpos + 50; pos[0, 1] = 10;
              pos[1, 0] = beginpos + 40; pos[1, 1] = 22;
              pos[2, 0] = beginpos + 46; pos[2, 1] = 26;

              Polygon_(rotation, pos, 3);

              if (valve == 8) //脏堵
              {
                pos[0, 0] = beginpos + 5; pos[0, 1] = 20;
                pos[1, 0] = beginpos + 10; pos[1, 1] = 10;
                pos[2, 0] = beginpos + 15; pos[2, 1] = 20;
                Polygon_(rotation, pos, 3);

                pos[0, 0] = beginpos + 30; pos[0, 1] = 50;
                pos[1, 0] = beginpos + 40; pos[1, 1] = 38;
                pos[2, 0] = beginpos + 34; pos[2, 1] = 34;
                Polygon_(rotation, pos, 3);
              }
              break;

            // Draws two full verticals and a bottom center mark. The bottom triangles are drawn
            // for codes 3 and 10, the top triangles for codes 9 and 10. So code 3 gets only the
            // bottom pair, code 9 only the top pair, and code 10 all four.
            case 3://三通过滤器
            case 9://带左堵三通过滤器
            case 10://带两堵三通过滤器
              MoveToEx_(rotation, beginpos + 25, 40, null);
              LineTo_(rotation, beginpos + 35, 40);
              MoveToEx_(rotation, beginpos + 30, 40, null);
              LineTo_(rotation, beginpos + 30, 50);

              SelectObject(GetStockObject(BLACK_BRUSH));

              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 50);

              MoveToEx_(rotation, beginpos + 50, 10, null);
              LineTo_(rotation, beginpos + 50, 50);

              if(valve==3||valve==10)
              {
                pos[0, 0] = beginpos + 5; pos[0, 1] = 40;
                pos[1, 0] = beginpos + 10; pos[1, 1] = 50;
                pos[2, 0] = beginpos + 15; pos[2, 1] = 40;

                Polygon_(rotation, pos, 3);
                 
                pos[0, 0] = beginpos + 45; pos[0, 1] = 40;
                pos[1, 0] = beginpos + 50; pos[1, 1] = 50;
                pos[2, 0] = beginpos + 55; pos[2, 1] = 40;
                Polygon_(rotation, pos, 3);
              }

              if (valve == 9|| valve == 10) //堵头 
              {
                pos[0, 0] = beginpos + 5; pos[0, 1] = 20;
                pos[1, 0] = beginpos + 10; pos[1, 1] = 10;
                pos[2, 0] = beginpos + 15; pos[2, 1] = 20;
                Polygon_(rotation, pos, 3);

                pos[0, 0] = beginpos + 45; pos[0, 1] = 20;
                pos[1, 0] = beginpos + 50; pos[1, 1] = 10;
                pos[2, 0] = beginpos + 55; pos[2, 1] = 20;
                Polygon_(rotation, pos, 3);
              }
              break;

            // Draws only lines, with no brush change or triangles. The upper path runs down from
            // (10, 10) to y 25, across, and back up to (50, 10). The lower path mirrors it at y
            // 35, and a stem joins (30, 35) down to (30, 50).
            case 4: //二通减压阀-->右              
              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 25);
              LineTo_(rotation, beginpos + 50, 25);
              LineTo_(rotation, beginpos + 50, 10);

              MoveToEx_(rotation, beginpos + 10, 50, null);
              LineTo_(rotation, beginpos + 10, 35);
              LineTo_(rotation, beginpos + 50, 35);
              LineTo_(rotation, beginpos + 50, 50);

              MoveToEx_(rotation, beginpos + 30, 50, null);
              LineTo_(rotation, beginpos + 30, 35);
              break;

            // Draws only lines: two full verticals, a crossbar at y 30, and a stem from its
            // midpoint down to y 50.
            case 5://节流阀
              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 50);
              MoveToEx_(rotation, beginpos + 50, 10, null);
              LineTo_(rotation, beginpos + 50, 50);
              MoveToEx_(rotation, beginpos + 10, 30, null);
              LineTo_(rotation, beginpos + 50, 30);
              MoveToEx_(rotation, beginpos + 30, 30, null);
              LineTo_(rotation, beginpos + 30, 50);             

              break;

            // Combines the two bottom marks of case 0 with the upper path of case 4. A stem runs
            // down from the upper path's floor, and two triangles point up at the tops of the side
            // lines.
            case 6: //减压阀-->右 
              MoveToEx_(rotation, beginpos + 5, 40, null);
              LineTo_(rotation, beginpos + 15, 40);
              MoveToEx_(rotation, beginpos + 10, 40, null);
              LineTo_(rotation, beginpos + 10, 50);

              MoveToEx_(rotation, beginpos + 45, 40, null);
              LineTo_(rotation, beginpos + 55, 40);
              MoveToEx_(rotation, beginpos + 50, 40, null);
              LineTo_(rotation, beginpos + 50, 50);
              
              // Selected here, after the bottom marks are drawn, so the two triangles below are
              // filled.
              SelectObject(GetStockObject(BLACK_BRUSH));

              MoveToEx_(rotation, beginpos + 10, 10, null);
              LineTo_(rotation, beginpos + 10, 25);
              LineTo_(rotation, beginpos + 50, 25);
              LineTo_(rotation, beginpos + 50, 10);


              //三角形
              MoveToEx_(rotation, beginpos + 30, 25, null);
              LineTo_(rotation, beginpos + 30, 50);

              // Left triangle pointing up, with its tip at (10, 10) where the upper path starts.
              pos[0, 0] = beginpos + 5; pos[0, 1] = 20;
              pos[1, 0] = beginpos + 10; pos[1, 1] = 10;
              pos[2, 0] = beginpos + 15; pos[2, 1] = 20;
              Polygon_(rotation, pos, 3);

              pos[0, 0] = beginpos + 45; pos[0, 1] = 20;
              pos[1, 0] = beginpos + 50; pos[1, 1] = 10;
              pos[2, 0] = beginpos + 55; pos[2, 1] = 20;

              Polygon_(rotation, pos, 3);
              break;
       
          }
        }                
}	
