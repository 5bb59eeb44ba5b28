	internal partial class asi_valvehydr : lorvenor.asi.asiobj
	{
		void run( int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite )
		{
			// Per-call working flags, all set to 0 below. Each ordre flag records whether the
			// mechanical-link check fired for the slot being processed. The two eleccmd flags
			// collect requests for state 1 and state 0. Inside the boolean block they are only
			// ever raised to 1 and never cleared, so a request from any slot persists to the end
			// of the call.
			int	ms4vanne1_ordre;
			int	ms4vanne1_eleccmd;
			int	ms4vanne2_eleccmd;
			int	ms4vanneb1_ordre;

			// With proportionnal___ equal to 2, all of the logic and indicator updates below are
			// skipped. Only the model switch at the end runs, using whatever etat___ already
			// holds. With proportionnal___ equal to 1, only the indicator updates run.
			if( D.proportionnal___ != 2 )
			{
			if( D.proportionnal___ != 1 )
			{
				ms4vanne1_ordre	      = 0;
				ms4vanne1_eleccmd     = 0;
				ms4vanne2_eleccmd     = 0;
				ms4vanneb1_ordre      = 0;

				// pour canal A position 1 du ms4
				// -------------------------------

				// traitement du ms4vanne par le driver en mode mise en mouvement mécanique
				// ------------------------------------------------------------------------
				//     traitement cas où colonne joystick
				// ---------------------------------------------
				if( ( D.drive1___ == 14 ) || ( D.drive1___ == 15 ) || ( D.drive1___ == 16 ) )
				{
					// Slot A1 can be driven by a mechanical link (codes 14 to 16). A box is built
					// around this slot's anchor point and tested for a connection.
					lorvenor.asi.Rect		rectmecparent = new lorvenor.asi.Rect( );	// position rectangulaire après wrap
					int			x;
					int			y;
					uint		sonhandle;
					object		value;
					bool		happyvalue;

				  
					x = D.mec2apos1x___;
					y = D.mec2apos1y___;
					// The box spans 6 units on each side of the anchor. For example, x = 100 and y
					// = 40 give left 94, top 34, right 106, bottom 46.
					rectmecparent.left	= x - 6;
					rectmecparent.top	= y - 6;
					rectmecparent.right	= x + 6;
					rectmecparent.bottom	= y + 6;

					// sonhandle starts at 0. It is only meaningful when the connection test
					// succeeds and fills it in.
					sonhandle = 0;
					if( ismecconnexiontrue___( ref rectmecparent, D.num___, ref sonhandle ) ) // modif 1.9 num
					{
						// For code 14 any detected connection is enough. Codes 15 and 16 also need
						// the sign of the linked object's parameter.
						if( D.drive1___ == 14 ) // au zero
							ms4vanne1_ordre	     = 1;
						else
						{
							value = 0;
							happyvalue = false;
							// happyvalue is tested before the cast. Because && short-circuits,
							// value is only unboxed when the read reported a usable value.
							// Unboxing to int requires that the boxed value really is an int; any
							// other boxed type throws.
							if( getsonparameter___( sonhandle, 100, ref value, ref happyvalue ) )
							{
								// A strictly positive value triggers code 15 and a strictly
								// negative one triggers code 16. A value of exactly 0 triggers
								// neither, so ordre stays 0.
								if(	( D.drive1___ == 15 ) &&
									( happyvalue ) &&
									( ((int)value > 0) ) )
									ms4vanne1_ordre	     = 1;
								else if(	( D.drive1___ == 16 ) &&
									( happyvalue ) &&
									( ((int)value < 0) ) )
									ms4vanne1_ordre	     = 1;
							}
						}
					}
				}

				//    traitement cas normal
				// --------------------------
				if( ( D.drive1___ == 10 ) &&
					(D.drive1elecmecsymbol___[0] != 0) )
				{
					// Code 10 with a symbol bypasses the two request flags entirely. The symbol's
					// value is written straight into etat___: 0 stays 0, and any nonzero value
					// becomes 1. Only slot A1 has this path.
					int		ordrecode;

					ordrecode = 0;
					if( quickvarread( D.drive1elecmecsymbol___, ref ordrecode ) )
						D.etat___ = (uint)((ordrecode == 0) ? 0 : 1);
				}

				// traitement du ms4vanne par le driver en mode électrique
				// ----------------------------------------------------------
				if( (( D.drive1___ == 12 ) && // mere
					(D.drive1elecmecsymbol___[0] != 0) )
					||
					( ( D.drive1___ == 4 ) || // 3
					( D.drive1___ == 13 ) || // 3f
					( D.drive1___ == 11 ) || // bp
					( D.drive1___ == 5 ) || // sp
					( D.drive1___ == 14 ) || // pos zero
					( D.drive1___ == 15 ) || // pos +
					( D.drive1___ == 16 ) || // pos -
					( D.drive1___ == 8 )  || // 3eg
					( D.drive1___ == 9 ) ) ) // 4er
				{
					// quickread1___ is cleared on every call. It ends up 1 only when the symbol
					// read below succeeds in this call, so it reports the freshness of
					// drive1elecmecvalue___.
					D.quickread1___ = 0;
					if( D.drive1elecmecsymbol___[0] != 0 )
					{
						int		ordrecode;

						ordrecode = 0;

						// On a failed read the previous drive1elecmecvalue___ is kept. The
						// decision below then acts on the last known value.
						if (quickvarread(D.drive1elecmecsymbol___, ref ordrecode) == true) // le plus rapide
						{
							D.quickread1___ = 1;
							if (D.drive1elecmecvalue___ != ordrecode)
							{
								// Bit 2 of pleaseredraw___ is OR-ed in only when the stored value
								// actually changes. This keeps redraw requests to real transitions
								// and leaves the other bits alone.
								D.pleaseredraw___ |= 2;
								D.drive1elecmecvalue___ = ordrecode;
							}
						}
					}

					// The mechanical trigger and the electrical value are combined. Either one
					// requests state 1. Codes 14 to 16 pass through both the mechanical block
					// above and this block, so both sources count.
					if( ( ms4vanne1_ordre != 0 ) || ( D.drive1elecmecvalue___ != 0 ) )
						ms4vanne1_eleccmd = 1;
					else
					{
						// When this side is idle and an opposite slot uses code 1 or 18, a state 0
						// request is raised instead. Models 1, 4, 6, 7 and 8 are excluded. They
						// are exactly the three-position models below, so an idle side there
						// leaves the valve free to settle in the centre.
						if(	( D.drive2___ == 1 ) || ( D.drive2___ == 18 ) || ( D.driveb2___ == 1 ) || ( D.driveb2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}

				// traitement du ms4vanne par le driver en mode pneumatique
				// -------------------------------------------------------------
				if( ( D.drive1___ == 3 ) || ( D.drive1___ == 8 ) || ( D.drive1___ == 6 ) )
				{
					// The comparison uses >=, so an input equal to the threshold counts as active.
					// For example, with threshold 3.0, an input of 3.0 requests state 1. Code 8
					// also appears in the electrical list, so it is evaluated by both blocks.
					if( matrixin[D.pneucmdpos1___] >= D.seuilpneu1A___ )
					{
						// drive1pneuvalue___ mirrors the last evaluated pneumatic state. A redraw
						// is only requested when that state flips.
						if( D.drive1pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.drive1pneuvalue___ = 1;
						}
						ms4vanne1_eleccmd = 1;
					}
					else
					{
						if( D.drive1pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.drive1pneuvalue___ = 0;
						}
						// This is the same opposite-side fallback as in the electrical block,
						// applied when the pneumatic input is below the threshold.
						if(	( D.drive2___  == 1 ) || ( D.drive2___ == 18 ) || ( D.driveb2___ == 1 ) || ( D.driveb2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 7 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}

				// traitement si colonne joystick
				// ----------------------------------
				if( D.drive1___ == 12  && D.drive1elecmecsymbol___[0] == 0) // electrique
				{
					// Code 12 with no symbol reads a pair of adjacent matrix entries. The command
					// is taken from the difference between the entry at eleccmdpos1___ and the one
					// after it.
					double		df;

					df = (matrixin[D.eleccmdpos1___] -
						matrixin[D.eleccmdpos1___+1]);

					// Each entry of the pair gets its own display flag. A flag is 1 when that
					// entry alone is at least 12, whatever the other entry holds.
					D.visuelec21___ = (uint)((matrixin[D.eleccmdpos1___] < 12) ? 0 : 1);
					D.visuelec31___ = (uint)((matrixin[D.eleccmdpos1___+1] < 12) ? 0 : 1);

					// When valdalor_e___ is 0 the pair is evaluated fresh and then relaxed.
					// Otherwise only the stored value from an earlier call is used.
					if( D.valdalor_e___ == 0 )
					{
						// Math.Abs makes the direction of the difference irrelevant. Both 20 − 5
						// and 5 − 20 give 15, which is at least 12 and requests state 1.
						if( System.Math.Abs(df) >= 12 )
						{
							if( D.drive1elecmecvalue___ != 1 )
							{
								D.pleaseredraw___ |= 2;
								D.drive1elecmecvalue___ = 1;
							}
							ms4vanne1_eleccmd = 1;
						}
						else
						{
							if( D.drive1elecmecvalue___ != 0 )
							{
								D.pleaseredraw___ |= 2;
								D.drive1elecmecvalue___ = 0;
							}
							if(	( D.drive2___ == 1 ) || ( D.drive2___ == 18 ) || ( D.driveb2___ == 1 ) || ( D.driveb2___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 7 ) )
									ms4vanne2_eleccmd = 1;
							}
						}
						// now we update the command so that the axis slows down with velocity control
						matrixout[D.eleccmdpos1___] =
							(matrixin[D.eleccmdpos1___]*9.0 +
							matrixin[D.eleccmdpos1___+1])/10.0;
						// Each output is 90% of its own input plus 10% of the other, so the pair's
						// difference shrinks by a factor of 0.8 per call. For example, inputs 24
						// and 0 produce 21.6 and 2.4, a difference of 19.2. Starting from 24, the
						// differences run 19.2, 15.36, 12.288 and then 9.83 on successive passes,
						// so the fourth pass falls below 12.
						matrixout[D.eleccmdpos1___+1] =
							(matrixin[D.eleccmdpos1___+1]*9.0 +
							matrixin[D.eleccmdpos1___])/10.0;
						// Both entries are flagged in matrixwrite. This marks the relaxed values
						// as written by this object for this call.
						matrixwrite[D.eleccmdpos1___] = 1;
						matrixwrite[D.eleccmdpos1___+1] = 1;
					}
					else
					{
						// Here the decision relies on drive1elecmecvalue___ as last stored.
						// Nothing is read from the matrix and no outputs are written.
						if( D.drive1elecmecvalue___ == 1 )
							ms4vanne1_eleccmd = 1;
						else
						{
							if(	( D.drive2___ == 1 ) || ( D.drive2___ == 18 ) || ( D.driveb2___ == 1 ) || ( D.driveb2___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 7 ) )
									ms4vanne2_eleccmd = 1;
							}
						}
					}
				}

				// traitement si vanne
				// ---------------
				if( ( D.drive1___ == 7 ) || ( D.drive1___ == 9 ) )
				{
					// Codes 7 and 9 invert the pneumatic test. An input below the threshold
					// requests state 1, and an input at or above it falls through to the
					// opposite-side fallback. Code 9 also appears in the electrical list, so both
					// blocks can raise a request.
					if( matrixin[D.pneucmdpos1___] < D.seuilpneu1A___ )
					{
						if( D.drive1pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.drive1pneuvalue___ = 1;
						}
						ms4vanne1_eleccmd = 1;
					}
					else
					{
						if( D.drive1pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.drive1pneuvalue___ = 0;
						}
						if(	( D.drive2___ == 1 ) || ( D.drive2___ == 18 ) || ( D.driveb2___ == 1 ) || ( D.driveb2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}



				// for canal A position 2 of ms4
				// --------------------------------

				// traitement du ms4vanne par le driver en mode mouvement mécanique
				// ------------------------------------------------------------------
				//     traitement cas où colonne joystick
				// ---------------------------------------------
				ms4vanne1_ordre = 0;
				// Slot A2 repeats the slot A1 logic on its own anchor and fields. The shared ordre
				// flag is cleared just above so that slot A1's mechanical result cannot leak into
				// this slot. Here every positive result raises the state 0 request.
				if( ( D.drive2___ == 14 ) || ( D.drive2___ == 15 ) || ( D.drive2___ == 16 ) )
				{
					lorvenor.asi.Rect		rectmecparent = new lorvenor.asi.Rect( );	// position rectangulaire après wrap
					int			x;
					int			y;
					uint		sonhandle;
					object		value;
					bool		happyvalue;

				  
					x = D.mec2apos2x___;
					y = D.mec2apos2y___;
					rectmecparent.left	= x - 6;
					rectmecparent.top	= y - 6;
					rectmecparent.right	= x + 6;
					rectmecparent.bottom	= y + 6;

					sonhandle = 0;
					// The same ±6 box test is used, this time around mec2apos2x___ and
					// mec2apos2y___.
					if( ismecconnexiontrue___( ref rectmecparent, D.num___, ref sonhandle ) ) // modif 1.9 num
					{
						if( D.drive2___ == 14 ) // au zero positif
							ms4vanne1_ordre	    = 1;
						else
						{
							value = 0;
							happyvalue = false;
							if( getsonparameter___( sonhandle, 100, ref value, ref happyvalue ) )
							{
								if(	( D.drive2___ == 15 ) &&
									( happyvalue ) &&
									( ((int)value > 0) ) )
									ms4vanne1_ordre	     = 1;
								else if(	( D.drive2___ == 16 ) &&
									( happyvalue ) &&
									( ((int)value < 0) ) )
									ms4vanne1_ordre	     = 1;
							}
						}
					}
				}

				//    traitement cas normal
				// --------------------------
				// traitement du ms4vanne par le driver en mode électrique
				// -------------------------------------------------------
				if( (( D.drive2___ == 12 ) && // mere
					(D.drive2elecmecsymbol___[0] != 0) )
					||
					( ( D.drive2___ == 4 ) || // 3
					( D.drive2___ == 11 ) || // bp
					( D.drive2___ == 13 ) || // 3f
					( D.drive2___ == 5 ) || // sp
					( D.drive2___ == 14 ) || // pos zero
					( D.drive2___ == 15 ) || // pos +
					( D.drive2___ == 16 ) || // pos -
					( D.drive2___ == 8 ) || // 3eg
					( D.drive2___ == 9 ) ) ) // 4er
				{
					// quickread2___ follows the same freshness rule as quickread1___: it is 0
					// unless this call's symbol read succeeded.
					D.quickread2___ = 0;
					if( D.drive2elecmecsymbol___[0] != 0 )
					{
						int		ordrecode;

						ordrecode = 0;

						if (quickvarread(D.drive2elecmecsymbol___, ref ordrecode) == true) // le plus rapide
						{
							D.quickread2___ = 1;
							if (D.drive2elecmecvalue___ != ordrecode)
							{
								D.pleaseredraw___ |= 2;
								D.drive2elecmecvalue___ = ordrecode;
							}
						}
					}

					// Slot A2 mirrors slot A1. Its own activity requests state 0, and its fallback
					// raises state 1 when slot A1 or B1 uses code 1 or 18 on a model outside the
					// three-position set.
					if( ( ms4vanne1_ordre != 0 ) || ( D.drive2elecmecvalue___ != 0 ) )
						ms4vanne2_eleccmd = 1;
					else
					{
						if(	( D.drive1___ == 1 ) || ( D.drive1___ == 18 ) || ( D.driveb1___ == 1 ) || ( D.driveb1___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// traitement du ms4vanne par le driver en mode pneumatique
				// -----------------------------------------------------------
				if( ( D.drive2___ == 3 ) || ( D.drive2___ == 6 ) ||
					( D.drive2___ == 8 ) )
				{
					// This is the pneumatic test for slot A2. It uses pneucmdpos2___ against
					// seuilpneu2A___, with >= meaning active.
					if( matrixin[D.pneucmdpos2___] >= D.seuilpneu2A___ )
					{
						if( D.drive2pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.drive2pneuvalue___ = 1;
						}
						ms4vanne2_eleccmd = 1;
					}
					else
					{
						if( D.drive2pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.drive2pneuvalue___ = 0;
						}
						if(	( D.drive1___  == 1 ) || ( D.drive1___ == 18 ) || ( D.driveb1___ == 1 ) || ( D.driveb1___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// traitement si colonne joystick
				// ----------------------------------
				if( D.drive2___ == 12  && D.drive2elecmecsymbol___[0] == 0) // electrique
				{
					// The joystick pair for slot A2 starts at eleccmdpos2___. It uses the same
					// threshold of 12 and the same 0.8 shrink of the difference when valdalor_e___
					// is 0.
					double		df;

					df = (matrixin[D.eleccmdpos2___] -
						matrixin[D.eleccmdpos2___+1]);

					D.visuelec22___ = (uint)((matrixin[D.eleccmdpos2___] < 12) ? 0 : 1);
					D.visuelec32___ = (uint)((matrixin[D.eleccmdpos2___+1] < 12) ? 0 : 1);

					if( D.valdalor_e___ == 0 )
					{
						if( System.Math.Abs(df) >= 12 )
						{
							if( D.drive2elecmecvalue___ != 1 )
							{
								D.pleaseredraw___ |= 2;
								D.drive2elecmecvalue___ = 1;
							}
							ms4vanne2_eleccmd = 1;
						}
						else
						{
							if( D.drive2elecmecvalue___ != 0 )
							{
								D.pleaseredraw___ |= 2;
								D.drive2elecmecvalue___ = 0;
							}
							if(	( D.drive1___ == 1 ) || ( D.drive1___ == 18 ) || ( D.driveb1___ == 1 ) || ( D.driveb1___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 7 ) )
									ms4vanne1_eleccmd = 1;
							}
						}
						// now we update the command so that the axis slows down with velocity control
						matrixout[D.eleccmdpos2___] =
							(matrixin[D.eleccmdpos2___]*9.0 +
							matrixin[D.eleccmdpos2___+1])/10.0;
						matrixout[D.eleccmdpos2___+1] =
							(matrixin[D.eleccmdpos2___+1]*9.0 +
							matrixin[D.eleccmdpos2___])/10.0;
						matrixwrite[D.eleccmdpos2___] = 1;
						matrixwrite[D.eleccmdpos2___+1] = 1;
					}
					else
					{
						// With valdalor_e___ nonzero, only the stored drive2elecmecvalue___
						// decides between the state 0 request and the fallback.
						if( D.drive2elecmecvalue___ == 1 )
							ms4vanne2_eleccmd = 1;
						else
						{
							if(	( D.drive1___ == 1 ) || ( D.drive1___ == 18 ) || ( D.driveb1___ == 1 ) || ( D.driveb1___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 7 ) )
									ms4vanne1_eleccmd = 1;
							}
						}
					}
				}

				// traitement si vanne
				// ----------------------
				if( ( D.drive2___ == 7 ) || ( D.drive2___ == 9 ) )
				{
					// This is the inverted valve test for slot A2: below seuilpneu2A___ means
					// active.
					if( matrixin[D.pneucmdpos2___] < D.seuilpneu2A___ )
					{
						if( D.drive2pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.drive2pneuvalue___ = 1;
						}
						ms4vanne2_eleccmd = 1;
					}
					else
					{
						if( D.drive2pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.drive2pneuvalue___ = 0;
						}
						if(	( D.drive1___ == 1 ) || ( D.drive1___ == 18 ) || ( D.driveb1___ == 1 ) || ( D.driveb1___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// pour canal B du ms4 position 1
				// --------------------------------

				// traitement du ms4vanne par le driver en mode mouvement mécanique
				// ------------------------------------------------------------------
				//     traitement cas où colonne
				// ---------------------------------------------
				ms4vanneb1_ordre = 0;
				// Slot B1 feeds the same state 1 request as slot A1. Its ordre flag, cleared just
				// above, is reused later by slot B2.
				if( ( D.driveb1___ == 14 ) || ( D.driveb1___ == 15 ) || ( D.driveb1___ == 16 ) )
				{
					lorvenor.asi.Rect		rectmecparent = new lorvenor.asi.Rect( );	// position rectangulaire après wrap
					int			x;
					int			y;
					uint		sonhandle;
					object		value;
					bool		happyvalue;

				  
					x = D.mec2bpos1x___;
					y = D.mec2bpos1y___;
					rectmecparent.left	= x - 6;
					rectmecparent.top	= y - 6;
					rectmecparent.right	= x + 6;
					rectmecparent.bottom	= y + 6;

					sonhandle = 0;
					// The connection test uses the B1 anchor point, with the same ±6 box.
					if( ismecconnexiontrue___( ref rectmecparent, D.num___, ref sonhandle ) ) // modif 1.9 num
					{
						if( D.driveb1___ == 14 ) // au zero
							ms4vanneb1_ordre    = 1;
						else
						{
							value = 0;
							happyvalue = false;
							if( getsonparameter___( sonhandle, 100, ref value, ref happyvalue ) )
							{
								if(	( D.driveb1___ == 15 ) &&
									( happyvalue ) &&
									( ((int)value > 0) ) )
									ms4vanneb1_ordre     = 1;
								else if(	( D.driveb1___ == 16 ) &&
									( happyvalue ) &&
									( ((int)value < 0) ) )
									ms4vanneb1_ordre     = 1;
							}
						}
					}
				}

				//    traitement cas normal
				// --------------------------
				// traitement du ms4vanne par le driver en mode électrique
				// ----------------------------------------------------------
				if( ( D.driveb1___ == 4 ) || // 3
					( D.driveb1___ == 13 ) || // 3f
					( D.driveb1___ == 11 ) || // bp
					( D.driveb1___ == 5 ) || // sp
					( D.driveb1___ == 14 ) || // pos zero
					( D.driveb1___ == 15 ) || // pos +
					( D.driveb1___ == 16 ) || // pos -
					( D.driveb1___ == 8 ) || // 3h
					( D.driveb1___ == 9 ) ) // 4r
				{
					// Unlike slot A1, code 12 is not in this list. Code 12 for slot B1 is handled
					// only by the joystick block further down.
					D.quickreadb1___ = 0;
					if( D.driveb1elecmecsymbol___[0] != 0 )
					{
						int		ordrecode;

						ordrecode = 0;
						if (quickvarread(D.driveb1elecmecsymbol___, ref ordrecode) == true) // le plus rapide
						{
							D.quickreadb1___ = 1;
							if (D.driveb1elecmecvalue___ != ordrecode)
							{
								D.pleaseredraw___ |= 2;
								D.driveb1elecmecvalue___ = ordrecode;
							}
						}
					}

					// Activity on slot B1 raises the state 1 request, exactly as slot A1 does.
					if( ( ms4vanneb1_ordre != 0 ) || ( D.driveb1elecmecvalue___ != 0 ) )
						ms4vanne1_eleccmd = 1;
					else
					{
						// The fallback here carries one extra condition. lastevent___ must not be
						// 2, so when it is 2 an idle slot B1 never pushes toward state 0 through
						// this path. The pneumatic and joystick fallbacks for this slot do not
						// check lastevent___.
						if(	( D.driveb2___ == 1 ) || ( D.drive2___ == 1 ) || ( D.driveb2___ == 18 ) || ( D.drive2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) &&
								( D.lastevent___ != 2 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}

				// traitement du ms4vanne par le driver en mode pneumatique
				// -------------------------------------------------------------
				if( ( D.driveb1___ == 3 ) || ( D.driveb1___ == 8 ) || ( D.driveb1___ == 6 ) )
				{
					// This is the pneumatic test for slot B1. It uses pneucmdposb1___ against
					// seuilpneu1B___, with >= meaning active.
					if( matrixin[D.pneucmdposb1___] >= D.seuilpneu1B___ )
					{
						if( D.driveb1pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb1pneuvalue___ = 1;
						}
						ms4vanne1_eleccmd = 1;
					}
					else
					{
						if( D.driveb1pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb1pneuvalue___ = 0;
						}
						if(	( D.driveb2___  == 1 ) || ( D.drive2___ == 1 ) || ( D.driveb2___ == 18 ) || ( D.drive2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 7 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}

				// traitement si colonne joystick
				// ----------------------------------
				if( D.driveb1___ == 12 ) // electrique
				{
					// Code 12 on slot B1 uses the joystick pair without checking whether a symbol
					// is set. This differs from slots A1 and A2.
					double		df;
					
					df = (matrixin[D.eleccmdposb1___] - matrixin[D.eleccmdposb1___+1]);
					
					// Display flags for the B1 pair use the same per-entry threshold of 12.
					D.visuelecb21___ = (uint)((matrixin[D.eleccmdposb1___] < 12) ? 0 : 1);

					D.visuelecb31___ = (uint)((matrixin[D.eleccmdposb1___+1] < 12) ? 0 : 1);

					if( D.valdalor_e___ == 0 )
					{
						if( System.Math.Abs(df) >= 12 )
						{
							if( D.driveb1elecmecvalue___ != 1 )
							{
								D.pleaseredraw___ |= 2;
								D.driveb1elecmecvalue___ = 1;
							}
							ms4vanne1_eleccmd = 1;
						}
						else
						{
							if( D.driveb1elecmecvalue___ != 0 )
							{
								D.pleaseredraw___ |= 2;
								D.driveb1elecmecvalue___ = 0;
							}
							if(	( D.driveb2___ == 1 ) || ( D.drive2___ == 1 ) || ( D.driveb2___ == 18 ) || ( D.drive2___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 7 ) )
									ms4vanne2_eleccmd = 1;
							}
						}
						// now we update the command so that the axis slows down with velocity control
						matrixout[D.eleccmdposb1___] =
							(matrixin[D.eleccmdposb1___]*9.0 +
							matrixin[D.eleccmdposb1___+1])/10.0;
						// The same 90/10 relaxation is applied to the B1 pair. The difference
						// again shrinks by a factor of 0.8 per pass.
						matrixout[D.eleccmdposb1___+1] =
							(matrixin[D.eleccmdposb1___+1]*9.0 +
							matrixin[D.eleccmdposb1___])/10.0;
						matrixwrite[D.eleccmdposb1___] = 1;
						matrixwrite[D.eleccmdposb1___+1] = 1;
					}
					else
					{
						if( D.driveb1elecmecvalue___ == 1 )
							ms4vanne1_eleccmd = 1;
						else
						{
							if(	( D.driveb2___ == 1 ) || ( D.drive2___ == 1 ) || ( D.driveb2___ == 18 ) || ( D.drive2___ == 18 ) )
							{
								if( 	( D.model___ != 1 ) &&
									( D.model___ != 4 ) &&
									( D.model___ != 6 ) &&
									( D.model___ != 8 ) &&
									( D.model___ != 7 ) )
									ms4vanne2_eleccmd = 1;
							}
						}
					}
				}

				// traitement si vanne
				// --------------------
				if( ( D.driveb1___ == 7 ) || ( D.driveb1___ == 9 ) )
				{
					// This is the inverted valve test for slot B1: below seuilpneu1B___ requests
					// state 1.
					if( matrixin[D.pneucmdposb1___] < D.seuilpneu1B___ )
					{
						if( D.driveb1pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb1pneuvalue___ = 1;
						}
						ms4vanne1_eleccmd = 1;
					}
					else
					{
						if( D.driveb1pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb1pneuvalue___ = 0;
						}
						if(	( D.driveb2___ == 1 ) || ( D.drive2___ == 1 ) || ( D.driveb2___ == 18 ) || ( D.drive2___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) )
								ms4vanne2_eleccmd = 1;
						}
					}
				}



				// for canal B position 2 of ms4
				// --------------------------------

				// traitement du ms4vanne par le driver en mode mouvement mécanique
				// ------------------------------------------------------------------
				//     traitement cas où colonne joystick
				// ---------------------------------------------
				ms4vanneb1_ordre = 0;
				// Slot B2 feeds the state 0 request, like slot A2. The shared ordre flag is
				// cleared just above so slot B1's result does not carry over.
				if( ( D.driveb2___ == 14 ) || ( D.driveb2___ == 15 ) || ( D.driveb2___ == 16 ) )
				{
					lorvenor.asi.Rect		rectmecparent = new lorvenor.asi.Rect( );	// position rectangulaire après wrap
					int			x;
					int			y;
					uint		sonhandle;
					object		value;
					bool		happyvalue;

				  
					x = D.mec2bpos2x___;
					y = D.mec2bpos2y___;
					rectmecparent.left	= x - 6;
					rectmecparent.top	= y - 6;
					rectmecparent.right	= x + 6;
					rectmecparent.bottom	= y + 6;

					sonhandle = 0;
					// The connection test uses the B2 anchor point, with the same ±6 box.
					if( ismecconnexiontrue___( ref rectmecparent, D.num___, ref sonhandle ) ) // modif 1.9 num
					{
						if( D.driveb2___ == 14 ) // au zero
							ms4vanneb1_ordre    = 1;
						else
						{
							value = 0;
							happyvalue = false;
							if( getsonparameter___( sonhandle, 100, ref value, ref happyvalue ) )
							{
								if(	( D.driveb2___ == 15 ) &&
									( happyvalue ) &&
									( ((int)value > 0) ) )
									ms4vanneb1_ordre     = 1;
								else if(	( D.driveb2___ == 16 ) &&
									( happyvalue ) &&
									( ((int)value < 0) ) )
									ms4vanneb1_ordre     = 1;
							}
						}
					}
				}

				//    traitement cas normal
				// --------------------------
				// traitement du ms4vanne par le driver en mode électrique
				// ----------------------------------------------------------
				if( ( D.driveb2___ == 4 ) || ( D.driveb2___ == 11 ) || // bp
					( D.driveb2___ == 13 ) || // 3f
					( D.driveb2___ == 5 ) || // sp
					( D.driveb2___ == 14 ) || // pos zero
					( D.driveb2___ == 15 ) || // pos +
					( D.driveb2___ == 16 ) || // pos -
					( D.driveb2___ == 8 ) || // 3h
					( D.driveb2___ == 9 ) ) // 4r
				{
					// As with slot B1, code 12 is absent from this list. It is handled only by the
					// joystick block for slot B2.
					D.quickreadb2___ = 0;
					if( D.driveb2elecmecsymbol___[0] != 0 )
					{
						int		ordrecode;

						ordrecode = 0;
						if (quickvarread(D.driveb2elecmecsymbol___, ref ordrecode) == true) // le plus rapide
						{
							D.quickreadb2___ = 1;
							if (D.driveb2elecmecvalue___ != ordrecode)
							{
								D.pleaseredraw___ |= 2;
								D.driveb2elecmecvalue___ = ordrecode;
							}
						}
					}
	
					// Activity on slot B2 raises the state 0 request.
					if( ( ms4vanneb1_ordre != 0 ) || ( D.driveb2elecmecvalue___ != 0 ) )
						ms4vanne2_eleccmd = 1;
					else
					{
						// This fallback also requires lastevent___ to differ from 2 before an idle
						// slot B2 raises the state 1 request.
						if(	( D.driveb1___ == 1 ) || ( D.drive1___ == 1 ) || ( D.driveb1___ == 18 ) || ( D.drive1___ == 18 ) )
						{
							if( 	( D.model___ != 1 ) &&
								( D.model___ != 4 ) &&
								( D.model___ != 6 ) &&
								( D.model___ != 8 ) &&
								( D.model___ != 7 ) &&
								( D.lastevent___ != 2 ) )
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// traitement du ms4vanne par le driver en mode pneumatique
				// -----------------------------------------------------------
				if( ( D.driveb2___ == 3 ) || ( D.driveb2___ == 6 ) ||
					( D.driveb2___ == 8 ) )
				{
					// This is the pneumatic test for slot B2. It uses pneucmdposb2___ against
					// seuilpneu2B___, with >= meaning active.
					if( matrixin[D.pneucmdposb2___] >= D.seuilpneu2B___ )
					{
						if( D.driveb2pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb2pneuvalue___ = 1;
						}
						ms4vanne2_eleccmd = 1;
					}
					else
					{
						if( D.driveb2pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb2pneuvalue___ = 0;
						}
						if(	( D.driveb1___ == 1 ) || ( D.drive1___ == 1 ) || ( D.driveb1___ == 18 ) || ( D.drive1___ == 18 ) )
						{
							if (D.model___ != 1 &&
								D.model___ != 4 &&
								D.model___ != 6 &&
								D.model___ != 8 &&
								D.model___ != 7)
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// traitement si colonne joystick
				// ----------------------------------
				if( D.driveb2___ == 12  ) // electrique
				{
					// The joystick pair for slot B2 is read without a symbol check. It uses the
					// same 12 threshold and the same 0.8 relaxation.
					double		df;
					
					df = (matrixin[D.eleccmdposb2___] - matrixin[D.eleccmdposb2___+1]);
					
					D.visuelecb22___ = (uint)((matrixin[D.eleccmdposb2___] < 12) ? 0 : 1);

					D.visuelecb32___ = (uint)((matrixin[D.eleccmdposb2___+1] < 12) ? 0 : 1);

					if( D.valdalor_e___ == 0 )
					{
						if( System.Math.Abs(df) >= 12 )
						{
							if( D.driveb2elecmecvalue___ != 1 )
							{
								D.pleaseredraw___ |= 2;
								D.driveb2elecmecvalue___ = 1;
							}
							ms4vanne2_eleccmd = 1;
						}
						else
						{
							if( D.driveb2elecmecvalue___ != 0 )
							{
								D.pleaseredraw___ |= 2;
								D.driveb2elecmecvalue___ = 0;
							}
							if(	( D.driveb1___ == 1 ) || ( D.drive1___ == 1 ) || ( D.driveb1___ == 18 ) || ( D.drive1___ == 18 ) )
							{
								if (D.model___ != 1 &&
									D.model___ != 4 &&
									D.model___ != 6 &&
									D.model___ != 8 &&
									D.model___ != 7)
									ms4vanne1_eleccmd = 1;
							}
						}
						// now we update the command so that the axis slows down with velocity control
						matrixout[D.eleccmdposb2___] =
							(matrixin[D.eleccmdposb2___]*9.0 +
							matrixin[D.eleccmdposb2___+1])/10.0;
						matrixout[D.eleccmdposb2___+1] =
							(matrixin[D.eleccmdposb2___+1]*9.0 +
							matrixin[D.eleccmdposb2___])/10.0;
						matrixwrite[D.eleccmdposb2___] = 1;
						matrixwrite[D.eleccmdposb2___+1] = 1;
					}
					else
					{
						if( D.driveb2elecmecvalue___ == 1 )
							ms4vanne2_eleccmd = 1;
						else
						{
							if(	( D.driveb1___ == 1 ) || ( D.drive1___ == 1 ) || ( D.driveb1___ == 18 ) || ( D.drive1___ == 18 ) )
							{
								if (D.model___ != 1 &&
									D.model___ != 4 &&
									D.model___ != 6 &&
									D.model___ != 8 &&
									D.model___ != 7)
									ms4vanne1_eleccmd = 1;
							}
						}
					}
				}

				// traitement si vanne
				// ----------------------
				if( ( D.driveb2___ == 7 ) || ( D.driveb2___ == 9 ) )
				{
					// This is the inverted valve test for slot B2: below seuilpneu2B___ requests
					// state 0.
					if( matrixin[D.pneucmdposb2___] < D.seuilpneu2B___ )
					{
						if( D.driveb2pneuvalue___ != 1 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb2pneuvalue___ = 1;
						}
						ms4vanne2_eleccmd = 1;
					}
					else
					{
						if( D.driveb2pneuvalue___ != 0 )
						{
							D.pleaseredraw___ |= 2;
							D.driveb2pneuvalue___ = 0;
						}
						if(	( D.driveb1___ == 1 ) || ( D.drive1___ == 1 ) || ( D.driveb1___ == 18 ) || ( D.drive1___ == 18 ) )
						{
							if ( D.model___ != 1 &&
								D.model___ != 4 &&
								D.model___ != 6 &&
								D.model___ != 8 &&
								D.model___ != 7)
								ms4vanne1_eleccmd = 1;
						}
					}
				}

				// ms4vanne virtuelle / 2 positions
				// ------------------------------
				if( (D.model___ == 2) || (D.model___ == 0) ||
					(D.model___ == 3) || (D.model___ == 5) )
				{
					// For models 0, 2, 3 and 5, a request on one side only moves etat___ to that
					// side. When both requests or neither are raised, etat___ keeps its previous
					// value.
					if( ms4vanne1_eleccmd != 0 && ms4vanne2_eleccmd == 0 ) // priority    
						D.etat___ = 1;
					if( ms4vanne2_eleccmd != 0 && ms4vanne1_eleccmd == 0 ) // priority    
						D.etat___ = 0;
				}

				// ms4vanne virtuelle / 3 positions
				// --------------------------------
				if( (D.model___ == 1) || (D.model___ == 4) || (D.model___ == 6) ||
					(D.model___ == 8) || (D.model___ == 7) )
				{

					// Three-position models resolve one-sided requests the same way as
					// two-position models.
					if( ms4vanne1_eleccmd != 0 && ms4vanne2_eleccmd == 0 ) // priority    
						D.etat___ = 1;
					if( ms4vanne2_eleccmd != 0 && ms4vanne1_eleccmd == 0 ) // priority    
						D.etat___ = 0;
					// With no request on either side, etat___ may drop from 1 or 0 to the centre
					// state 2.
					if( ( ms4vanne1_eleccmd == 0 ) && ( ms4vanne2_eleccmd == 0 ) )
					{   // stable position
						// Leaving state 1 is blocked if slot A1 or B1 uses code 19, 2, 10 or 17.
						// It is also blocked if any slot uses code 10 or 17. The two tests run in
						// sequence, but once the first sets etat___ to 2, the second no longer
						// matches.
						if(	(D.drive1___ != 19) && (D.driveb1___ != 19) &&
							(D.drive1___ != 2) && (D.driveb1___ != 2) &&
							(D.drive1___ != 10) && (D.driveb1___ != 10) &&
							(D.drive2___ != 10) && (D.driveb2___ != 10) &&
							(D.drive1___ != 17) && (D.driveb1___ != 17) &&
							(D.drive2___ != 17) && (D.driveb2___ != 17) &&
							D.etat___ == 1 ) // si pas de driver pilotant
									// la vanne est dans
							D.etat___ = 2; // position 3 (centrale)
						// This is the mirror rule for leaving state 0. Codes 19 and 2 are checked
						// on slots A2 and B2, and codes 10 and 17 are checked on every slot.
						if(	(D.drive2___ != 19) && (D.driveb2___ != 19) &&
            							(D.drive2___ != 2) && (D.driveb2___ != 2) &&
            							(D.drive2___ != 10) && (D.driveb2___ != 10) &&
            							(D.drive1___ != 10) && (D.driveb1___ != 10) &&
            							(D.drive2___ != 17) && (D.driveb2___ != 17) &&
            							(D.drive1___ != 17) && (D.driveb1___ != 17) &&
            							D.etat___ == 0 )	// si pas de driver pilotant
									// la vanne est dans
							D.etat___ = 2; // position 3 (centrale)
					} // fin if stable position
				} // fin si ms4vanne a 3 positions
			} // fin si on est en logique booléenne


			// Indicator flags track matrix entries 0 to 5 against a fixed level of 800. A redraw
			// is requested only when a flag flips. Entries 0 and 1 are tracked for every model.
			if( matrixin[0] >= 800.0 )
			{
				if( D.visuetat1___ != 1 )
				{
					D.pleaseredraw___ |= 2;
					D.visuetat1___ = 1;
				}
			}
			else
			{
				if( D.visuetat1___ != 0 )
				{
					D.pleaseredraw___ |= 2;
					D.visuetat1___ = 0;
				}
			}
			if( matrixin[1] >= 800 )
			{
				if( D.visuetat2___ != 1 )
				{
					D.pleaseredraw___ |= 2;
					D.visuetat2___ = 1;
				}
			}
			else
			{
				if( D.visuetat2___ != 0 )
				{
					D.pleaseredraw___ |= 2;
					D.visuetat2___ = 0;
				}
			}

			// Entry 2 is tracked for every model except 2.
			if( (D.model___ == 0) || (D.model___ == 1) ||
				(D.model___ == 3) || (D.model___ == 4) || (D.model___ == 5) ||
				(D.model___ == 6) || (D.model___ == 8) || (D.model___ == 7) )
			{
				if( matrixin[2] >= 800 )
				{
					if( D.visuetat3___ != 1 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat3___ = 1;
					}
				}
				else
				{
					if( D.visuetat3___ != 0 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat3___ = 0;
					}
				}
			}
			// Entry 3 is tracked only for models 3 to 8.
			if( (D.model___ == 3) || (D.model___ == 4) || (D.model___ == 5) ||
				(D.model___ == 6) || (D.model___ == 8) || (D.model___ == 7) )
			{
				if( matrixin[3] >= 800 )
				{
					if( D.visuetat4___ != 1 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat4___ = 1;
					}
				}
				else
				{
					if( D.visuetat4___ != 0 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat4___ = 0;
					}
				}
			}
			// Entry 4 is tracked only for models 5 to 8.
			if( (D.model___ == 5) || (D.model___ == 6) ||
				(D.model___ == 8) || (D.model___ == 7))
			{
				if( matrixin[4] >= 800 )
				{
					if( D.visuetat5___ != 1 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat5___ = 1;
					}
				}
				else
				{
					if( D.visuetat5___ != 0 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat5___ = 0;
					}
				}
			}
			// Entry 6's flag, read from matrixin[5], is tracked only for model 7.
			if( D.model___ == 7 )
			{
				if( matrixin[5] >= 800 )
				{
					if( D.visuetat6___ != 1 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat6___ = 1;
					}
				}
				else
				{
					if( D.visuetat6___ != 0 )
					{
						D.pleaseredraw___ |= 2;
						D.visuetat6___ = 0;
					}
				}
			}
			}
    

			// The switch runs whatever proportionnal___ holds. It hands the call to the connection
			// routine for the model, passing the valve selected by etat___. A model value outside
			// 0 to 8 runs nothing.
			switch( D.model___ )
			{
				case 2: // ms4vanne virtuelle 2 pos
					// seulement 2 valves possibles Il faut voir etat___ pour connaitre la valve active
					{
						// Two-state models only test for zero. Any nonzero etat___, including a 2
						// left over from elsewhere, selects valve1___. Only this model passes the
						// per-valve internal state and opening percentage.
						if( D.etat___ != 0 )
							runvalve2con___(	iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve1___, ref D.internaletat1___, D.openprc1___ );
						else
							runvalve2con___(	iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve2___, ref D.internaletat2___, D.openprc2___ );
					}
					break;

				case 0: // ms4vanne virtuelle 3 pos
					// seulement 2 valves possibles Il faut voir etat___ pour connaitre la valve active
					{
						if( D.etat___ != 0 )
							runvalve3con___(	iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve1___ );
						else
							runvalve3con___(	iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve2___ );
					}
					break;

				case 1: // ms4vanne 3/4voies
					// 3 valves possibles Il faut voir etat___
					// pour connaitre la valve active
					{
						// An etat___ outside 0 to 2 matches no case, so no valve routine runs on
						// this call.
						switch( D.etat___ )
						{
							case 0:
								runvalve3con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve2___ );
								break;
							case 1:
								runvalve3con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve1___ );
								break;
							case 2:
								runvalve3con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve3___ );
								break;
						}
					}
					break;

				case 3: // ms4vanne virtuelle 4veo
					// seulement 2 valves possibles Il faut voir
					// etat___ pour connaitre la valve active
					{
						if( D.etat___ != 0 )
							runvalve4con___(iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve1___ );
						else
							runvalve4con___(	iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve2___ );
					}
					break;

				case 4: // ms4vanne 4/4 voies
					// 3 valves possibles
					// Il faut voir etat___ pour connaitre la valve active
					{
						// This uses the same three-way mapping as model 1: state 0 selects
						// valve2___, state 1 selects valve1___, and state 2 selects valve3___.
						switch( D.etat___ )
						{
							case 0:
								runvalve4con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve2___ );
								break;
							case 1:
								runvalve4con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve1___ );
								break;
							case 2:
								runvalve4con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve3___ );
								break;
						}
					}
					break;

				case 5: // ms4vanne virtuelle 5veo
					// seulement 2 valves possibles Il faut voir etat___
					// pour connaitre la valve active
					{
						if( D.etat___ != 0 )
							runvalve5con___(iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve1___ );
						else
							runvalve5con___( iEllapsed,
								ref matrixin,
								ref matrixout,
								ref matrixwrite,
								(int)D.valve2___ );
					}
					break;

				case 6: // ms4vanne 5/4 voies
					// 3 valves possibles Il faut voir etat___ pour connaitre la valve active
					{
						// This uses the same three-way mapping again, this time with the
						// five-connection routine.
						switch( D.etat___ )
						{
							case 0:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve2___ );
								break;
							case 1:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve1___ );
								break;
							case 2:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve3___ );
								break;
						}
					}
					break;

				case 8: // ms4vanne 5/5 voies
					// 4 valves
					// --> voir etat___ pour connaitre la valve active
					{
						// Model 8 maps four states: 0 to valve4___, 1 to valve1___, 2 to valve2___
						// and 3 to valve3___. This method only ever sets etat___ to 0, 1 or 2, so
						// state 3 can only come from a value already held in D.
						switch( D.etat___ )
						{
							case 0:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve4___ );
								break;
							case 1:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve1___ );
								break;
							case 2:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve2___ );
								break;
							case 3:
								runvalve5con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve3___ );
								break;
						}
					}
					break;

				case 7: // ms4vanne virtuelle 6veo
					// seulement 3 valves possibles Il faut voir etat___
					// pour connaitre la valve active
					{
						// Model 7 uses the same 0, 1 and 2 mapping as the other three-position
						// models, with the six-connection routine.
						switch( D.etat___ )
						{
							case 0:
								runvalve6con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve2___ );
								break;
							case 1:
								runvalve6con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve1___ );
								break;
							case 2:
								runvalve6con___( iEllapsed,
									ref matrixin,
									ref matrixout,
									ref matrixwrite,
									(int)D.valve3___ );
								break;
						}
					}
					break;
			}
		}
	}
