// 2-position 2 way
// 3/2 pneumatic solenoid valve
// 5/2 bistable solenoid valve
// 5/2 monostable solenoid valve
// 3/2 monostable solenoid valve
// 5/2 monostable solenoid valve with exhaust management
// 4/2 solenoid valve with exhaust management
// 2-position 3 way rotary valve

// 5/2 proportionnal controller
// 3/2 proportionnal controller
// 2 way pneumatic (electric) unidirectional throttle valve
// 2 way unidirectional throttle valve
// 2 position 2 way 3 ports magnetic valve

/*******************************************************************************************************/
internal partial class asi_valvepneu : lorvenor.asi.asiobj
{
   /// <summary>
   /// Draws the complete valve symbol for the current model and state: first the one or two
   /// actuator drives on each side, then the single valve body cell that matches D.etat___. The
   /// pens are handed down unchanged to the drawing helpers. Drive 1 is drawn at the position from
   /// computepos(), and drive 2 is drawn after beginpos has been moved to the far side of the body.
   /// That move is undone before the body is drawn, so every body offset below is measured from the
   /// computepos() value.
   /// </summary>
   public override void visudraw___(lorvenor.asi.gdiobj truepen, lorvenor.asi.gdiobj falsepen, lorvenor.asi.gdiobj unknowpen, int rotation)
   {
      // ANDing with 253 (binary 11111101) clears the bit of value 2 and also clears every bit
      // above the low byte, so only bits 0 and 2–7 of the redraw flags survive.
      D.pleaseredraw___ &= 253;

      // beginpos is the horizontal anchor that all drive and body offsets below are added to. It
      // is unsigned, so the shifts in the two switches are paired to cancel exactly.
      uint beginpos = computepos();

// drive1

      if (D.driveb1___ == 0)
      {
         // With no second drive on side 1, the single drive is drawn centred, with a lateral
         // offset of 0.
         visudrawdrive1(D.proportionnal___,
                        rotation,
                        beginpos,
                        (int) D.drive1___,
                        0,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.drive1elecmecvalue___,
                        D.drive1pneuvalue___,
                        D.etat___,
                        D.visuelec21___,
                        D.visuelec31___);
      }
      else
      {
         // When a second drive exists on side 1, the two drives are drawn side by side: the
         // primary one 10 units to one side, at offset -10, here.
         visudrawdrive1(D.proportionnal___,
                        rotation,
                        beginpos,
                        (int) D.drive1___,
                        -10,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.drive1elecmecvalue___,
                        D.drive1pneuvalue___,
                        D.etat___,
                        D.visuelec21___,
                        D.visuelec31___);

         // This second drive uses its own driveb1 value, electric/mechanical and pneumatic values
         // and visual flags, and is placed at offset +10, opposite the primary drive.
         visudrawdrive1(D.proportionnal___,
                        rotation,
                        beginpos,
                        (int) D.driveb1___,
                        10,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.driveb1elecmecvalue___,
                        D.driveb1pneuvalue___,
                        D.etat___,
                        D.visuelecb21___,
                        D.visuelecb31___);
      }

      // Moves beginpos to where the side-2 drive must sit for each model. Model 3 and any unlisted
      // model have no case, so they keep the side-1 position. For example, model 1 or 4 shifts by
      // +50, and model 8 shifts by +140.
      switch (D.model___)
      {
// 5/2 monostable solenoid valve

      case 0: // montable 2 electrovanne 2 pneu
      break;

// 3/2 monostable solenoid valve

      case 2: // montable 1 sur 2 electrovanne 2 pneu
         // Model 2 is the only model shifted backwards here; the matching +20 in the second switch
         // brings it back.
         beginpos -= 20;
      break;

// 5/2 bistable solenoid valve

      case 1: // bistable 2 electrovanne 1 pneu
      case 4:
         beginpos += 50;
      break;

// 5/2 monostable solenoid valve with exhaust management

      case 5:
         beginpos += 20;
      break;

// 4/2 solenoid valve with exhaust management

      case 6:
         beginpos += 80;
      break;

// 2-position 3 way rotary valve

      case 8:
         beginpos += 140;
      break;

// 2-position 2 way

      case 7:
         beginpos += 80;
      break;
      }

      // Side 2 mirrors side 1: one drive centred, or two drives at -10 and +10. Unlike drive 1,
      // the model number is also passed here.
      if (D.driveb2___ == 0)
      {
         visudrawdrive2(D.proportionnal___,
                        (int)D.model___,
                        rotation,
                        beginpos,
                        (int) D.drive2___,
                        0,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.drive2elecmecvalue___,
                        D.drive2pneuvalue___,
                        D.etat___,
                        D.visuelec22___,
                        D.visuelec32___);
      }
      else
      {
         // This is the primary side-2 drive when a second side-2 drive exists, offset -10.
         visudrawdrive2(D.proportionnal___,
                        (int)D.model___,
                        rotation,
                        beginpos,
                        (int) D.drive2___,
                        -10,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.drive2elecmecvalue___,
                        D.drive2pneuvalue___,
                        D.etat___,
                        D.visuelec22___,
                        D.visuelec32___);

         // This is the second side-2 drive, using the driveb2 values, offset +10.
         visudrawdrive2(D.proportionnal___,
                        (int)D.model___,
                        rotation,
                        beginpos,
                        (int) D.driveb2___,
                        10,
                        truepen,
                        falsepen,
                        unknowpen,
                        D.driveb2elecmecvalue___,
                        D.driveb2pneuvalue___,
                        D.etat___,
                        D.visuelecb22___,
                        D.visuelecb32___);
      }

      // Exactly reverses the first switch, case for case: for example +50 then -50 for models 1
      // and 4. The body cells below are therefore positioned from the computepos() value. Any
      // change to one switch must be repeated, negated, in the other.
      switch (D.model___)
      {
// 5/2 monostable solenoid valve

      case 0: // montable 2 electrovanne 2 pneu
      break;

// 3/2 monostable solenoid valve

      case 2: // montable 1 sur 2 electrovanne 2 pneu
         beginpos += 20;
      break;

// 5/2 bistable solenoid valve

      case 1:
      case 4:
         beginpos -= 50;
      break;

// 5/2 monostable solenoid valve with exhaust management

      case 5:
         beginpos -= 20;
      break;

// 4/2 solenoid valve with exhaust management

      case 6:
         beginpos -= 80;
      break;

// 2-position 3 way rotary valve

      case 8:
         beginpos -= 140;
      break;

// 2-position 2 way

      case 7:
         beginpos -= 80;
      break;
      }

      // Only one cell of the body is drawn, picked by the state: a non-zero etat___ draws
      // valve1___ at beginpos, and 0 draws valve2___ one 40-unit cell further on. Model 2 is the
      // only model that also passes an internal state to its cell drawing.
      if (D.model___ == 2) // montable 1 sur 2 electrovanne 2 pneu
      {
         if (D.etat___ != 0)
            visudrawvalve2con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,D.internaletat1___);
         else
            visudrawvalve2con___(beginpos+40,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,D.internaletat2___);
      }

      // Model 0 uses three-connection cells 50 units wide: a non-zero state draws the first cell
      // and 0 draws the second cell at +50.
      if (D.model___ == 0) // montable 2 electrovanne 2 pneu
      {
         if (D.etat___ != 0)
            visudrawvalve3con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___);
         else
            visudrawvalve3con___(beginpos+50,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___);
      }

      // This is a three-position variant. State 1 draws valve1___ at 0 and state 0 draws valve2___
      // at +100. Every other state value draws the centre cell valve3___ at +50; for example,
      // etat___ = 2 gives beginpos+50.
      if (D.model___ == 1) // bistable 2 electrovanne 1 pneu
      {
         if (D.etat___ == 1)
            visudrawvalve3con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___);
         else if (D.etat___ == 0)
            visudrawvalve3con___(beginpos+100,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___);
         else
            visudrawvalve3con___(beginpos+50,rotation,(int)D.valve3___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___);
      }

      // Model 3 has no drive shift in either switch and draws four-connection cells 50 units
      // apart, choosing the cell by zero versus non-zero state.
      if (D.model___ == 3) // montable 2 electrovanne 2 pneu
      {
         if (D.etat___ != 0)
            visudrawvalve4con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve4con___(beginpos+50,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }

      // This is the same three-position layout as model 1, but with four-connection cells: state 1
      // at 0, state 0 at +100, any other state at the centre +50.
      if (D.model___ == 4) // bistable 2 electrovanne 1 pneu
      {
         if (D.etat___ == 1)
            visudrawvalve4con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else if (D.etat___ == 0)
            visudrawvalve4con___(beginpos+100,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve4con___(beginpos+50,rotation,(int)D.valve3___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }

      // Five-connection cells are 60 units wide, so state 0 draws the second cell at +60.
      if (D.model___ == 5) // monostable 2 electrovanne 1 pneu et un ressort mecanique
      {
         if (D.etat___ != 0)
            visudrawvalve5con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve5con___(beginpos+60,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }

      // This is the three-position layout with 60-unit cells: state 1 at 0, state 0 at +120, any
      // other state at the centre +60 with valve3___.
      if (D.model___ == 6) // bistable 2 electrovanne 1 pneu
      {
         if (D.etat___ == 1)
            visudrawvalve5con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else if (D.etat___ == 0)
            visudrawvalve5con___(beginpos+120,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve5con___(beginpos+60,rotation,(int)D.valve3___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }

      // This is a four-position layout. State 1 is at 0 and state 3 is at +60 with valve3___. Any
      // state other than 0, 1 or 3 is at +120 with valve2___, and state 0 is at +180 with
      // valve4___. The cell order is therefore not the numeric state order.
      if (D.model___ == 8)
      {
         if (D.etat___ == 1)
            visudrawvalve5con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else if (D.etat___ == 0)
            visudrawvalve5con___(beginpos+180,rotation,(int)D.valve4___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else if (D.etat___ == 3)
            visudrawvalve5con___(beginpos+60,rotation,(int)D.valve3___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve5con___(beginpos+120,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }

      // This uses six-connection cells with the same 0/+120/+60 spacing as model 6: state 1, state
      // 0, and any other state.
      if (D.model___ == 7)
      {
         if (D.etat___ == 1)
            visudrawvalve6con___(beginpos,rotation,(int)D.valve1___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else if (D.etat___ == 0)
            visudrawvalve6con___(beginpos+120,rotation,(int)D.valve2___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
         else
            visudrawvalve6con___(beginpos+60,rotation,(int)D.valve3___,unknowpen,truepen,falsepen,(int)D.visuetat1___,(int)D.visuetat2___,(int)D.visuetat3___,(int)D.visuetat4___);
      }
   }

   /// <summary>
   /// Turns a rotation code a quarter step further. The low two bits hold the step (0–3) and wrap
   /// from 3 back to 0. Bits 2–14 are kept unchanged, and any bits above bit 14 are dropped. For
   /// example, 5 (binary 101) gives 6, and 3 gives 0.
   /// </summary>
   private int rotate90(int r)
   {
      // 32764 is 0x7FFC, so aux holds bits 2 through 14 of r.
      int aux = r & 32764;

      r = r & 3;

      r++;

      if (r == 4)
         r = 0;

      return(r | aux);
   }

   /// <summary>
   /// Draws the contents of a two-connection cell whose ports lie on x = beginpos+20 between y = 10
   /// and y = 50, with the shape chosen by valve. Codes 0, 2 and 3 draw a through path with
   /// arrowheads, and 1 draws two blocked stubs. Code 5 draws a through path crossed by two arcs
   /// and a slanted arrow. Codes 6 and 7 draw a seat with a ball, and code 7 adds a zigzag. Any
   /// other code draws nothing.
   /// </summary>
   private void drawvalve2con___(uint beginpos, int rotation, int valve, int etat)
   {
      // These are three vertices for a triangular arrowhead, reused for each arrowhead the method
      // draws.
      decimal[,] tab = new decimal[3,2];

      switch (valve)
      {
      default:
      return;

      case 0:
      case 3:
      case 2:
         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+20),new decimal(10));

         // The black brush is selected so that the Polygon_ calls below fill the arrowheads solid.
         SelectObject(GetStockObject(BLACK_BRUSH));

         // Code 0 puts an arrowhead tipped at y = 10. Code 2 puts one tipped at y = 50. Code 3
         // satisfies both tests and gets both arrowheads.
         if (valve == 0 || valve == 3)
         {
            tab[0,0] = (decimal)(beginpos+15);
            tab[0,1] = new decimal(20);
            tab[1,0] = (decimal)(beginpos+20);
            tab[1,1] = new decimal(10);
            tab[2,0] = (decimal)(beginpos+25);
            tab[2,1] = new decimal(20);

            Polygon_(rotation,tab,3);
         }

         if (valve == 2 || valve == 3)
         {
            tab[0,0] = (decimal)(beginpos+15);
            tab[0,1] = new decimal(40);
            tab[1,0] = (decimal)(beginpos+20);
            tab[1,1] = new decimal(50);
            tab[2,0] = (decimal)(beginpos+25);
            tab[2,1] = new decimal(40);

            Polygon_(rotation,tab,3);
         }
      break;

      case 1:
         // Code 1 draws each port as a short stub ending in a 10-unit crossbar, at y = 40 and y =
         // 20, so no path joins them.
         MoveToEx_(rotation, (decimal)(beginpos+15),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+25),new decimal(40));

         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+20),new decimal(50));

         MoveToEx_(rotation, (decimal)(beginpos+15),new decimal(20),null);
         LineTo_(rotation, (decimal)(beginpos+25),new decimal(20));

         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(20),null);
         LineTo_(rotation, (decimal)(beginpos+20),new decimal(10));
      break;

      case 5:
         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+20),new decimal(10));

         SelectObject(GetStockObject(BLACK_BRUSH));

         tab[0,0] = (decimal)(beginpos+15);
         tab[0,1] = new decimal(20);
         tab[1,0] = (decimal)(beginpos+20);
         tab[1,1] = new decimal(10);
         tab[2,0] = (decimal)(beginpos+25);
         tab[2,1] = new decimal(20);

         Polygon_(rotation,tab,3);

         // arc
         const int H = 80;

         // The arcs are drawn with the rotation turned one extra quarter step. Their points are
         // therefore passed with the axes swapped and the horizontal position negated, as (y,
         // -beginpos-x).
         int r = rotate90(rotation);

         // The two arcs are drawn in opposite directions, so that they bow toward each other on
         // either side of the flow line.
         SetArcDirection_(rotation,0);

         // These are default offsets for the arcs in the swapped frame. The two checks below
         // correct them for mirrored scales.
         int ax2 = -40;
         int ay2 = -5;

         // With a negative x scale, ax2 moves from -40 to 0.
         if (lorvenor.asi.getscalex(rotation) < 0)
            ax2 += 40;

         // When exactly one of the two scales is negative, ay2 moves from -5 to -75. When both or
         // neither are negative, it is left at -5.
         if (((lorvenor.asi.getscaley(rotation) < 0) ^ (lorvenor.asi.getscalex(rotation) < 0)) == true)
            ay2 -= 70;

         // With the default offsets, this first arc's bounding box spans 25–45 on the swapped axis
         // and -beginpos-40 to -beginpos-22 on the other.
         Arc_(r,
              (decimal)(30+ay2),(decimal)(-(long)beginpos+ax2),
              (decimal)(H-30+ay2),(decimal)(-(long)beginpos+18+ax2),
              (decimal)(10+ay2),(decimal)(-(long)beginpos+10+ax2),
              (decimal)(H-10+ay2),(decimal)(-(long)beginpos+10+ax2)
             );

         SetArcDirection_(rotation,1);

         Arc_(r,
              (decimal)(30+ay2),(decimal)(-(long)beginpos+24+ax2),
              (decimal)(H-30+ay2),(decimal)(-(long)beginpos+40+ax2),
              (decimal)(H-10+ay2),(decimal)(-(long)beginpos+30+ax2),
              (decimal)(10+ay2),(decimal)(-(long)beginpos+30+ax2)
             );
         // fin arc

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(40),null);
         // A slanted line runs from (10,40) to (30,30) relative to beginpos. The two short strokes
         // that follow form its arrowhead at (30,30).
         LineTo_(rotation, (decimal)(beginpos+30),new decimal(30));

         LineTo_(rotation, (decimal)(beginpos+25),new decimal(30));

         MoveToEx_(rotation, (decimal)(beginpos+30),new decimal(30),null);
         LineTo_(rotation, (decimal)(beginpos+26),new decimal(35));
      break;

      case 7:
      case 6:
         // This draws a V-shaped seat: the lower port rises to y = 40, then splits to (10,32) and
         // (30,32).
         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+20),new decimal(40));
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(32));

         MoveToEx_(rotation, (decimal)(beginpos+20),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+30),new decimal(32));

         // The null brush is selected so that the ball drawn by Ellipse_ stays hollow.
         SelectObject(GetStockObject(NULL_BRUSH));

         // State 0 draws the ball resting at y 30–40 with the upper line reaching it at 30. Any
         // other state lifts the ball to 25–35 and shortens the line to 25.
         if (etat == 0)
         {
           MoveToEx_(rotation,(decimal)(beginpos+20),new decimal(10),null);
           LineTo_(rotation,(decimal)(beginpos+20),new decimal(30));
           Ellipse_(rotation,(decimal)(beginpos+15),new decimal(40),(decimal)(beginpos+25),new decimal(30));

           // With code 7, a zigzag fills y 10–30, five strokes of 5 units each.
           if (valve == 7)
           {
              MoveToEx_(rotation,(decimal)(beginpos+15),new decimal(30),null);
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(30));
              LineTo_(rotation,(decimal)(beginpos+15),new decimal(25));
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(20));
              LineTo_(rotation,(decimal)(beginpos+15),new decimal(15));
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(10));
           }
         }
         else
         {
           MoveToEx_(rotation,(decimal)(beginpos+20),new decimal(10),null);
           LineTo_(rotation,(decimal)(beginpos+20),new decimal(25));
           Ellipse_(rotation,(decimal)(beginpos+15),new decimal(35),(decimal)(beginpos+25),new decimal(25));

           // In the lifted state, the zigzag is squeezed into y 10–25, five strokes of 3 units
           // each, so it stays between the ball and the port.
           if (valve == 7)
           {
              MoveToEx_(rotation,(decimal)(beginpos+15),new decimal(25),null);
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(22));
              LineTo_(rotation,(decimal)(beginpos+15),new decimal(19));
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(16));
              LineTo_(rotation,(decimal)(beginpos+15),new decimal(13));
              LineTo_(rotation,(decimal)(beginpos+25),new decimal(10));
           }
         }
      break;
      }
   }

   /// <summary>
   /// Draws the contents of a three-connection cell with two port columns, at x = beginpos+10 and x
   /// = beginpos+40, spanning y = 10 to 50. The valve code chooses which ports are joined, blocked
   /// or marked with flow arrowheads. An unrecognised code draws nothing.
   /// </summary>
   private void drawvalve3con___(uint beginpos, int rotation, int valve)
   {
      // These are reused vertices for each triangular arrowhead.
      decimal[,] tab = new decimal[3,2];

      switch (valve)
      {
      default:
      return;

      case 0:
      case 5:
      case 6:
         // For codes 0, 5 and 6, the right column is blocked by a crossbar at y = 40, while the
         // left column is a straight path from 50 up to 10.
         MoveToEx_(rotation, (decimal)(beginpos+35),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+45),new decimal(40));

         MoveToEx_(rotation, (decimal)(beginpos+40),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(50));

         // The black brush is selected here so that the following Polygon_ calls fill their
         // arrowheads.
         SelectObject(GetStockObject(BLACK_BRUSH));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(10));

         // In this branch, code 0 or 6 adds an arrowhead tipped at y = 10.
         if (valve == 0 || valve == 6 || valve == 9)
         {
            tab[0,0] = (decimal)(beginpos+5);
            tab[0,1] = new decimal(20);
            tab[1,0] = (decimal)(beginpos+10);
            tab[1,1] = new decimal(10);
            tab[2,0] = (decimal)(beginpos+15);
            tab[2,1] = new decimal(20);

            Polygon_(rotation,tab,3);
         }

         // Code 5 or 6 adds an arrowhead tipped at y = 50. Code 6 therefore shows both directions.
         if (valve == 5 || valve == 6)
         {
            tab[0,0] = (decimal)(beginpos+5);
            tab[0,1] = new decimal(40);
            tab[1,0] = (decimal)(beginpos+10);
            tab[1,1] = new decimal(50);
            tab[2,0] = (decimal)(beginpos+15);
            tab[2,1] = new decimal(40);

            Polygon_(rotation,tab,3);
         }
      break;

      case 1:
      case 7:
      case 8:
         // For codes 1, 7 and 8, the lower-left port is blocked, and a diagonal joins the
         // upper-left port (10,10) to the lower-right port (40,50).
         MoveToEx_(rotation, (decimal)(beginpos+5),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+15),new decimal(40));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(50));

         SelectObject(GetStockObject(BLACK_BRUSH));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(10),null);
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(50));

         // In this branch, code 1 or 8 gets an arrowhead at the (40,50) end of the diagonal.
         if (valve == 1 || valve == 8 || valve == 10)
         {
            tab[0,0] = (decimal)(beginpos+40);
            tab[0,1] = new decimal(50);
            tab[1,0] = (decimal)(beginpos+27);
            tab[1,1] = new decimal(40);
            tab[2,0] = (decimal)(beginpos+35);
            tab[2,1] = new decimal(35);

            Polygon_(rotation,tab,3);
         }

         // Code 7 or 8 gets an arrowhead at the (10,10) end. Code 8 therefore gets both
         // arrowheads.
         if (valve == 7 || valve == 8)
         {
            tab[0,0] = (decimal)(beginpos+10);
            tab[0,1] = new decimal(10);
            tab[1,0] = (decimal)(beginpos+23);
            tab[1,1] = new decimal(20);
            tab[2,0] = (decimal)(beginpos+15);
            tab[2,1] = new decimal(25);

            Polygon_(rotation,tab,3);
         }
      break;

      case 2:
         // Code 2 blocks all three ports: the top-left stub ends with a crossbar at y = 20, and
         // both lower stubs end with crossbars at y = 40.
         MoveToEx_(rotation, (decimal)(beginpos+5),new decimal(20),null);
         LineTo_(rotation, (decimal)(beginpos+15),new decimal(20));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(10),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(20));

         MoveToEx_(rotation, (decimal)(beginpos+35),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+45),new decimal(40));

         MoveToEx_(rotation, (decimal)(beginpos+40),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(50));

         MoveToEx_(rotation, (decimal)(beginpos+5),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+15),new decimal(40));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(50));
      break;

      case 3:
         // Code 3 blocks only the top-left port. The two lower ports are joined by a U-shaped path
         // along y = 40.
         MoveToEx_(rotation, (decimal)(beginpos+5),new decimal(20),null);
         LineTo_(rotation, (decimal)(beginpos+15),new decimal(20));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(10),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(20));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(40));
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(40));
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(50));
      break;

      case 4:
         // Code 4 runs the left column through from y = 50 to 0, with a branch at y = 40 over to
         // the right column, so all three ports are joined.
         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(50),null);
         LineTo_(rotation, (decimal)(beginpos+10),new decimal(0));

         MoveToEx_(rotation, (decimal)(beginpos+10),new decimal(40),null);
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(40));
         LineTo_(rotation, (decimal)(beginpos+40),new decimal(50));
      break;
      }
   }
}
