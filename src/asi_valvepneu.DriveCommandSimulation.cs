/*
 * Advances the valve by one tick by folding the states of up to four drives into two request flags
 * and setting D.etat___ from them. drive1 and driveb1 raise cmdpos, and drive2 and driveb2 raise
 * cmdnb. Depending on its code, each drive reads a named variable, a mechanical link, a pilot
 * pressure compared with a threshold, or a pair of electric slots, and any change of a stored
 * drive value sets bit 0x00000002 of D.pleaseredraw___. Display flags are then taken from matrixin
 * slots 0 to 5, and finally the model and etat choose which runvalve…con___ routine runs with
 * which valve code. The decision runs only when D.proportionnal___ is neither 1 nor 2, the display
 * flags whenever it is not 2, and the dispatch on every call.
 */
using System;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using static lorvenor.asi;

#pragma warning disable 0642, 0168, 0219, 0219, 0618, 0612, 0114

partial class asi_valvepneu : lorvenor.asi.asiobj
{
	/// <summary>
	/// iEllapsed is only passed on to the dispatched routine. matrixin is read at the pneumatic and
	/// electric command positions and at slots 0 to 5. matrixout and matrixwrite are written here
	/// only for code-12 electric pairs, and otherwise by the dispatched routine.
	/// </summary>
	private void run(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		// cmdpos and cmdnb only ever go from 0 to 1 during a call, so the four drive blocks
		// combine as a logical OR. confpos is reset before each block, so one drive's mechanical
		// link cannot count for another.
		int cmdpos = 0 ;
		int cmdnb = 0 ;
		int confpos = 0 ;
		int readvalue = 0;
		if ((D.proportionnal___ != 2))
		{
			if ((D.proportionnal___ != 1))
			{
				cmdpos = 0;
				cmdnb = 0;
				confpos = 0;
				// For codes 14 to 16, a 12-by-12 box centred on the stored position is tested, and
				// ismecconnexiontrue___ also fills engineb_11. Code 14 needs only the link. Code
				// 15 needs parameter 100 of the linked object read successfully and above 0; code
				// 16 needs it below 0. Example: a value of -3 confirms code 16 but not 15, and 0
				// confirms neither.
				if (((D.drive1___ == 14) || (D.drive1___ == 15) || (D.drive1___ == 16)))
				{
					var talture_11 = new lorvenor.asi.Rect();
					int x_11 = D.mec2apos1x___;
					int y_12 = D.mec2apos1y___;
					talture_11.left = (x_11 - 6);
					talture_11.top = (y_12 - 6);
					talture_11.right = (x_11 + 6);
					talture_11.bottom = (y_12 + 6);
					uint engineb_11 = 0;
					if ((ismecconnexiontrue___(ref talture_11, D.num___, ref engineb_11)))
					{
						if ((D.drive1___ == 14))
						{
							confpos = 1;
						}
						else
						{
							object _1_16 = 0;
							bool _2_16 = false;
							if ((getsonparameter___(engineb_11, 100, ref _1_16, ref _2_16)))
							{
								if ((D.drive1___ == 15))
								{
									if (((_2_16 == true) && ((int) (_1_16) > (int) (0))))
									{
										confpos = 1;
									}
								}
								else if (((_2_16 == true) && ((int) (_1_16) < (int) (0))))
								{
									confpos = 1;
								}
							}
						}
					}
				}
				// For code 10, the read variable drives etat directly, with any non-zero value
				// giving 1. A failed read leaves etat as it was, and the decision at the end of
				// this block can still override it.
				if (((D.drive1___ == 10) && (D.drive1elecmecsymbol___[0] != 0)))
				{
					readvalue = 0;
					if ((quickvarread(D.drive1elecmecsymbol___, ref readvalue )))
					{
						D.etat___ = (uint) ((readvalue == 0) ? 0 : 1);
					}
				}
				// These are the codes whose state comes from the named variable, code 12 only when
				// a name is given. quickread1___ ends at 1 only if the read succeeded this tick.
				// When there is no name or the read fails, the stored drive1elecmecvalue___ from
				// an earlier tick still decides cmdpos.
				if ((((D.drive1___ == 12) && (D.drive1elecmecsymbol___[0] != 0)) || (D.drive1___ == 4) || (D.drive1___ == 13) || (D.drive1___ == 11) || (D.drive1___ == 5) || (D.drive1___ == 14)) || ((((D.drive1___ == 15) || (D.drive1___ == 16)) || (D.drive1___ == 8)) || (D.drive1___ == 9)))
				{
					D.quickread1___ = 0;
					if ((D.drive1elecmecsymbol___[0] != 0))
					{
						readvalue = 0;
						if ((quickvarread(D.drive1elecmecsymbol___, ref readvalue )))
						{
							D.quickread1___ = 1;
							if ((D.drive1elecmecvalue___ != readvalue ))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive1elecmecvalue___ = readvalue ;
							}
						}
					}
					if (((confpos != 0) || (D.drive1elecmecvalue___ != 0)))
					{
						cmdpos = 1;
					}
					else if (((((D.drive2___ == 1) || (D.driveb2___ == 1)) || (D.drive2___ == 18)) || (D.driveb2___ == 18)))
					{
						// Nothing requests this side. If drive2 or driveb2 has code 1 or 18, the
						// opposite request cmdnb is set, but only for models other than 1, 4, 6, 7
						// and 8; for those models an idle valve is handled by etat 2 further down.
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
						{
							cmdnb = 1;
						}
					}
				}
				// For pneumatic codes, pressure at or above seuilpneu1A___ requests cmdpos. Code 8
				// appears both here and in the variable list above, so such a drive can request
				// through either path.
				if ((((D.drive1___ == 3) || (D.drive1___ == 8)) || (D.drive1___ == 6)))
				{
					if ((matrixin[D.pneucmdpos1___] >= D.seuilpneu1A___))
					{
						// drive1pneuvalue___ is written only on change, and each change raises bit
						// 0x00000002 in pleaseredraw___, the same bit every block uses for a
						// changed drive value.
						if ((D.drive1pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive1pneuvalue___ = 1;
						}
						cmdpos = 1;
					}
					else
					{
						if ((D.drive1pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive1pneuvalue___ = 0;
						}
						if (((((D.drive2___ == 1) || (D.driveb2___ == 1)) || (D.drive2___ == 18)) || (D.driveb2___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 8)) && (D.model___ != 6)) && (D.model___ != 7))
							{
								cmdnb = 1;
							}
						}
					}
				}
				// Code 12 without a name reads a pair of adjacent matrixin slots. The drive counts
				// as on when the two differ by 12 or more in either direction, while each visuelec
				// flag shows only whether its own slot is at least 12. Example: 24 and 0 give on,
				// while 24 and 24 give off even though both visuelec flags are 1.
				if (((D.drive1___ == 12) && (D.drive1elecmecsymbol___[0] == 0)))
				{
					double cmddiff_11 = (matrixin[D.eleccmdpos1___] - matrixin[(D.eleccmdpos1___ + 1)]);
					D.visuelec21___ = (uint) ((matrixin[D.eleccmdpos1___] >= 12) ? 1 : 0);
					D.visuelec31___ = (uint) ((matrixin[(D.eleccmdpos1___ + 1)] >= 12) ? 1 : 0);
					// With valdalor_e___ non-zero, the inputs are not evaluated and no outputs are
					// written; the stored drive1elecmecvalue___ alone decides.
					if ((D.valdalor_e___ == 0))
					{
						if ((Math.Abs(cmddiff_11) >= 12))
						{
							if ((D.drive1elecmecvalue___ != 1))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive1elecmecvalue___ = 1;
							}
							cmdpos = 1;
						}
						else
						{
							if ((D.drive1elecmecvalue___ != 0))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive1elecmecvalue___ = 0;
							}
							if (((((D.drive2___ == 1) || (D.driveb2___ == 1)) || (D.drive2___ == 18)) || (D.driveb2___ == 18)))
							{
								if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 8)) && (D.model___ != 6)) && (D.model___ != 7))
								{
									cmdnb = 1;
								}
							}
						}
						// Each output slot gets nine tenths of its own input plus one tenth of the
						// other, pulling the pair together. Example: inputs 24 and 0 give 21.6 and
						// 2.4, and both slots are flagged in matrixwrite.
						matrixout[D.eleccmdpos1___] = ((((matrixin[D.eleccmdpos1___] * 9) + matrixin[(D.eleccmdpos1___ + 1)])) / 10);
						matrixout[(D.eleccmdpos1___ + 1)] = ((((matrixin[(D.eleccmdpos1___ + 1)] * 9) + matrixin[D.eleccmdpos1___])) / (double)(10));
						matrixwrite[D.eleccmdpos1___] = 1;
						matrixwrite[(D.eleccmdpos1___ + 1)] = 1;
					}
					else if ((D.drive1elecmecvalue___ == 1))
					{
						cmdpos = 1;
					}
					else if (((((D.drive2___ == 1) || (D.driveb2___ == 1)) || (D.drive2___ == 18)) || (D.driveb2___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 8)) && (D.model___ != 6)) && (D.model___ != 7))
						{
							cmdnb = 1;
						}
					}
				}
				// Codes 7 and 9 are inverted: pressure below seuilpneu1A___ counts as active.
				// Example: with threshold 3, pressure 1 requests cmdpos and pressure 3 does not.
				// Code 9 is also in the variable list above.
				if (((D.drive1___ == 7) || (D.drive1___ == 9)))
				{
					if ((matrixin[D.pneucmdpos1___] < D.seuilpneu1A___))
					{
						if ((D.drive1pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive1pneuvalue___ = 1;
						}
						cmdpos = 1;
					}
					else
					{
						if ((D.drive1pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive1pneuvalue___ = 0;
						}
						if (((((D.drive2___ == 1) || (D.driveb2___ == 1)) || (D.drive2___ == 18)) || (D.driveb2___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdnb = 1;
							}
						}
					}
				}
				// Reset so that drive1's mechanical link does not count for drive2.
				confpos = 0;
				if (((D.drive2___ == 14) || (D.drive2___ == 15) || (D.drive2___ == 16)))
				{
					var talture_22 = new lorvenor.asi.Rect();
					int x_22 = D.mec2apos2x___;
					int y_23 = D.mec2apos2y___;
					talture_22.left = (x_22 - 6);
					talture_22.top = (y_23 - 6);
					talture_22.right = (x_22 + 6);
					talture_22.bottom = (y_23 + 6);
					uint engineb_22 = 0;
					if ((ismecconnexiontrue___(ref talture_22, D.num___, ref engineb_22)))
					{
						if ((D.drive2___ == 14))
						{
							confpos = 1;
						}
						else
						{
							object _1_27 = 0;
							bool _2_27 = false;
							if ((getsonparameter___(engineb_22, 100, ref _1_27, ref _2_27)))
							{
								if ((D.drive2___ == 15))
								{
									if (((_2_27 == true) && ((int) (_1_27) > (int) (0))))
									{
										confpos = 1;
									}
								}
								else if (((_2_27 == true) && ((int) (_1_27) < (int) (0))))
								{
									confpos = 1;
								}
							}
						}
					}
				}
				// drive2 repeats drive1's checks with the roles swapped. Its own activity sets
				// cmdnb, and when it is idle with a code 1 or 18 drive on drive1 or driveb1, it
				// sets cmdpos.
				if ((((D.drive2___ == 12) && (D.drive2elecmecsymbol___[0] != 0)) || (D.drive2___ == 4) || (D.drive2___ == 11) || (D.drive2___ == 13) || (D.drive2___ == 5) || (D.drive2___ == 14)) || ((((D.drive2___ == 15) || (D.drive2___ == 16)) || (D.drive2___ == 8)) || (D.drive2___ == 9)))
				{
					D.quickread2___ = 0;
					if ((D.drive2elecmecsymbol___[0] != 0))
					{
						readvalue = 0;
						if ((quickvarread(D.drive2elecmecsymbol___, ref readvalue )))
						{
							D.quickread2___ = 1;
							if ((D.drive2elecmecvalue___ != readvalue ))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive2elecmecvalue___ = readvalue ;
							}
						}
					}
					if (((confpos != 0) || (D.drive2elecmecvalue___ != 0)))
					{
						cmdnb = 1;
					}
					else if (((((D.drive1___ == 1) || (D.driveb1___ == 1)) || (D.drive1___ == 18)) || (D.driveb1___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
						{
							cmdpos = 1;
						}
					}
				}
				if ((((D.drive2___ == 3) || (D.drive2___ == 6)) || (D.drive2___ == 8)))
				{
					if ((matrixin[D.pneucmdpos2___] >= D.seuilpneu2A___))
					{
						if ((D.drive2pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive2pneuvalue___ = 1;
						}
						cmdnb = 1;
					}
					else
					{
						if ((D.drive2pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive2pneuvalue___ = 0;
						}
						if (((((D.drive1___ == 1) || (D.driveb1___ == 1)) || (D.drive1___ == 18)) || (D.driveb1___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdpos = 1;
							}
						}
					}
				}
				// Same pair test and smoothing as for drive1, at eleccmdpos2___, with the result
				// feeding cmdnb.
				if (((D.drive2___ == 12) && (D.drive2elecmecsymbol___[0] == 0)))
				{
					double cmddiff_22 = (matrixin[D.eleccmdpos2___] - matrixin[(D.eleccmdpos2___ + 1)]);
					D.visuelec22___ = (uint) ((matrixin[D.eleccmdpos2___] >= 12) ? 1 : 0);
					D.visuelec32___ = (uint) ((matrixin[(D.eleccmdpos2___ + 1)] >= 12) ? 1 : 0);
					if ((D.valdalor_e___ == 0))
					{
						if ((Math.Abs(cmddiff_22) >= 12))
						{
							if ((D.drive2elecmecvalue___ != 1))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive2elecmecvalue___ = 1;
							}
							cmdnb = 1;
						}
						else
						{
							if ((D.drive2elecmecvalue___ != 0))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.drive2elecmecvalue___ = 0;
							}
							if (((((D.drive1___ == 1) || (D.driveb1___ == 1)) || (D.drive1___ == 18)) || (D.driveb1___ == 18)))
							{
								if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 8)) && (D.model___ != 6)) && (D.model___ != 7))
								{
									cmdpos = 1;
								}
							}
						}
						matrixout[D.eleccmdpos2___] = ((((matrixin[D.eleccmdpos2___] * 9) + matrixin[(D.eleccmdpos2___ + 1)])) / 10);
						matrixout[(D.eleccmdpos2___ + 1)] = ((((matrixin[(D.eleccmdpos2___ + 1)] * 9) + matrixin[D.eleccmdpos2___])) / (double)(10));
						matrixwrite[D.eleccmdpos2___] = 1;
						matrixwrite[(D.eleccmdpos2___ + 1)] = 1;
					}
					else if ((D.drive2elecmecvalue___ == 1))
					{
						cmdnb = 1;
					}
					else if (((((D.drive1___ == 1) || (D.driveb1___ == 1)) || (D.drive1___ == 18)) || (D.driveb1___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
						{
							cmdpos = 1;
						}
					}
				}
				// Inverted pneumatic test against seuilpneu2A___, feeding cmdnb.
				if (((D.drive2___ == 7) || (D.drive2___ == 9)))
				{
					if ((matrixin[D.pneucmdpos2___] < D.seuilpneu2A___))
					{
						if ((D.drive2pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive2pneuvalue___ = 1;
						}
						cmdnb = 1;
					}
					else
					{
						if ((D.drive2pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.drive2pneuvalue___ = 0;
						}
						if (((((D.drive1___ == 1) || (D.driveb1___ == 1)) || (D.drive1___ == 18)) || (D.driveb1___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdpos = 1;
							}
						}
					}
				}
				confpos = 0;
				if (((D.driveb1___ == 14) || (D.driveb1___ == 15) || (D.driveb1___ == 16)))
				{
					var talture_33 = new lorvenor.asi.Rect();
					int x_33 = D.mec2bpos1x___;
					int y_34 = D.mec2bpos1y___;
					talture_33.left = (x_33 - 6);
					talture_33.top = (y_34 - 6);
					talture_33.right = (x_33 + 6);
					talture_33.bottom = (y_34 + 6);
					uint engineb_33 = 0;
					if ((ismecconnexiontrue___(ref talture_33, D.num___, ref engineb_33)))
					{
						if ((D.driveb1___ == 14))
						{
							confpos = 1;
						}
						else
						{
							object _1_38 = 0;
							bool _2_38 = false;
							if ((getsonparameter___(engineb_33, 100, ref _1_38, ref _2_38)))
							{
								if ((D.driveb1___ == 15))
								{
									if (((_2_38 == true) && ((int) (_1_38) > (int) (0))))
									{
										confpos = 1;
									}
								}
								else if (((_2_38 == true) && ((int) (_1_38) < (int) (0))))
								{
									confpos = 1;
								}
							}
						}
					}
				}
				// Unlike drive1, code 12 is not in this list: driveb1 with code 12 uses the
				// slot-pair path below whether or not a name is set. The fallback to cmdnb here
				// also requires lastevent___ other than 2.
				if (((((((D.driveb1___ == 4) || (D.driveb1___ == 13)) || (D.driveb1___ == 11)) || (D.driveb1___ == 5)) || (D.driveb1___ == 14)) || (D.driveb1___ == 15)) || ((((D.driveb1___ == 16) || (D.driveb1___ == 8)) || (D.driveb1___ == 9))))
				{
					D.quickreadb1___ = 0;
					if ((D.driveb1elecmecsymbol___[0] != 0))
					{
						readvalue = 0;
						if ((quickvarread(D.driveb1elecmecsymbol___, ref readvalue )))
						{
							D.quickreadb1___ = 1;
							if ((D.driveb1elecmecvalue___ != readvalue ))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb1elecmecvalue___ = readvalue ;
							}
						}
					}
					if (((confpos != 0) || (D.driveb1elecmecvalue___ != 0)))
					{
						cmdpos = 1;
					}
					else if (((((D.driveb2___ == 1) || (D.drive2___ == 1)) || (D.driveb2___ == 18)) || (D.drive2___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7) && (D.lastevent___ != 2))
						{
							cmdnb = 1;
						}
					}
				}
				// Pneumatic test for driveb1, using slot pneucmdposb1___ and its own threshold
				// seuilpneu1B___.
				if ((((D.driveb1___ == 3) || (D.driveb1___ == 8)) || (D.driveb1___ == 6)))
				{
					if ((matrixin[D.pneucmdposb1___] >= D.seuilpneu1B___))
					{
						if ((D.driveb1pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb1pneuvalue___ = 1;
						}
						cmdpos = 1;
					}
					else
					{
						if ((D.driveb1pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb1pneuvalue___ = 0;
						}
						if (((((D.driveb2___ == 1) || (D.drive2___ == 1)) || (D.driveb2___ == 18)) || (D.drive2___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdnb = 1;
							}
						}
					}
				}
				// Reads eleccmdposb1___ and the slot after it. valdalor_e___ is shared by all four
				// code-12 tests.
				if ((D.driveb1___ == 12))
				{
					double cmddiff_33 = (matrixin[D.eleccmdposb1___] - matrixin[(D.eleccmdposb1___ + 1)]);
					D.visuelecb21___ = (uint) ((matrixin[D.eleccmdposb1___] >= 12) ? 1 : 0);
					D.visuelecb31___ = (uint) ((matrixin[(D.eleccmdposb1___ + 1)] >= 12) ? 1 : 0);
					if ((D.valdalor_e___ == 0))
					{
						if ((Math.Abs(cmddiff_33) >= 12))
						{
							if ((D.driveb1elecmecvalue___ != 1))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb1elecmecvalue___ = 1;
							}
							cmdpos = 1;
						}
						else
						{
							if ((D.driveb1elecmecvalue___ != 0))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb1elecmecvalue___ = 0;
							}
							if (((((D.driveb2___ == 1) || (D.drive2___ == 1)) || (D.driveb2___ == 18)) || (D.drive2___ == 18)))
							{
								if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
								{
									cmdnb = 1;
								}
							}
						}
						matrixout[D.eleccmdposb1___] = ((((matrixin[D.eleccmdposb1___] * 9) + matrixin[(D.eleccmdposb1___ + 1)])) / 10);
						matrixout[(D.eleccmdposb1___ + 1)] = ((((matrixin[(D.eleccmdposb1___ + 1)] * 9) + matrixin[D.eleccmdposb1___])) / (double)(10));
						matrixwrite[D.eleccmdposb1___] = 1;
						matrixwrite[(D.eleccmdposb1___ + 1)] = 1;
					}
					else if ((D.driveb1elecmecvalue___ == 1))
					{
						cmdpos = 1;
					}
					else if (((((D.driveb2___ == 1) || (D.drive2___ == 1)) || (D.driveb2___ == 18)) || (D.drive2___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
						{
							cmdnb = 1;
						}
					}
				}
				if (((D.driveb1___ == 7) || (D.driveb1___ == 9)))
				{
					if ((matrixin[D.pneucmdposb1___] < D.seuilpneu1B___))
					{
						if ((D.driveb1pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb1pneuvalue___ = 1;
						}
						cmdpos = 1;
					}
					else
					{
						if ((D.driveb1pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb1pneuvalue___ = 0;
						}
						if (((((D.driveb2___ == 1) || (D.drive2___ == 1)) || (D.driveb2___ == 18)) || (D.drive2___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdnb = 1;
							}
						}
					}
				}
				confpos = 0;
				if (((D.driveb2___ == 14) || (D.driveb2___ == 15) || (D.driveb2___ == 16)))
				{
					var talture_44 = new lorvenor.asi.Rect();
					int x_44 = D.mec2bpos2x___;
					int y_45 = D.mec2bpos2y___;
					talture_44.left = (x_44 - 6);
					talture_44.top = (y_45 - 6);
					talture_44.right = (x_44 + 6);
					talture_44.bottom = (y_45 + 6);
					uint engineb_44 = 0;
					if ((ismecconnexiontrue___(ref talture_44, D.num___, ref engineb_44)))
					{
						if ((D.driveb2___ == 14))
						{
							confpos = 1;
						}
						else
						{
							object _1_49 = 0;
							bool _2_49 = false;
							if ((getsonparameter___(engineb_44, 100, ref _1_49, ref _2_49)))
							{
								if ((D.driveb2___ == 15))
								{
									if (((_2_49 == true) && ((int) (_1_49) > (int) (0))))
									{
										confpos = 1;
									}
								}
								else if (((_2_49 == true) && ((int) (_1_49) < (int) (0))))
								{
									confpos = 1;
								}
							}
						}
					}
				}
				// driveb2 mirrors driveb1 toward cmdnb, with the same lastevent___ condition on
				// its fallback to cmdpos.
				if (((((((D.driveb2___ == 4) || (D.driveb2___ == 11)) || (D.driveb2___ == 13)) || (D.driveb2___ == 5)) || (D.driveb2___ == 14)) || (D.driveb2___ == 15)) || ((((D.driveb2___ == 16) || (D.driveb2___ == 8)) || (D.driveb2___ == 9))))
				{
					D.quickreadb2___ = 0;
					if ((D.driveb2elecmecsymbol___[0] != 0))
					{
						readvalue = 0;
						if ((quickvarread(D.driveb2elecmecsymbol___, ref readvalue )))
						{
							D.quickreadb2___ = 1;
							if ((D.driveb2elecmecvalue___ != readvalue ))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb2elecmecvalue___ = readvalue ;
							}
						}
					}
					if (((confpos != 0) || (D.driveb2elecmecvalue___ != 0)))
					{
						cmdnb = 1;
					}
					else if (((((D.driveb1___ == 1) || (D.drive1___ == 1)) || (D.driveb1___ == 18)) || (D.drive1___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7) && (D.lastevent___ != 2))
						{
							cmdpos = 1;
						}
					}
				}
				if ((((D.driveb2___ == 3) || (D.driveb2___ == 6)) || (D.driveb2___ == 8)))
				{
					if ((matrixin[D.pneucmdposb2___] >= D.seuilpneu2B___))
					{
						if ((D.driveb2pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb2pneuvalue___ = 1;
						}
						cmdnb = 1;
					}
					else
					{
						if ((D.driveb2pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb2pneuvalue___ = 0;
						}
						if (((((D.driveb1___ == 1) || (D.drive1___ == 1)) || (D.driveb1___ == 18)) || (D.drive1___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdpos = 1;
							}
						}
					}
				}
				// As for driveb1, code 12 here ignores any name and reads the slot pair at
				// eleccmdposb2___.
				if ((D.driveb2___ == 12))
				{
					double cmddiff_44 = (matrixin[D.eleccmdposb2___] - matrixin[(D.eleccmdposb2___ + 1)]);
					D.visuelecb22___ = (uint) ((matrixin[D.eleccmdposb2___] >= 12) ? 1 : 0);
					D.visuelecb32___ = (uint) ((matrixin[(D.eleccmdposb2___ + 1)] >= 12) ? 1 : 0);
					if ((D.valdalor_e___ == 0))
					{
						if ((Math.Abs(cmddiff_44) >= 12))
						{
							if ((D.driveb2elecmecvalue___ != 1))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb2elecmecvalue___ = 1;
							}
							cmdnb = 1;
						}
						else
						{
							if ((D.driveb2elecmecvalue___ != 0))
							{
								D.pleaseredraw___ |= 0x00000002;
								D.driveb2elecmecvalue___ = 0;
							}
							if (((((D.driveb1___ == 1) || (D.drive1___ == 1)) || (D.driveb1___ == 18)) || (D.drive1___ == 18)))
							{
								if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
								{
									cmdpos = 1;
								}
							}
						}
						matrixout[D.eleccmdposb2___] = ((((matrixin[D.eleccmdposb2___] * 9) + matrixin[(D.eleccmdposb2___ + 1)])) / 10);
						matrixout[(D.eleccmdposb2___ + 1)] = ((((matrixin[(D.eleccmdposb2___ + 1)] * 9) + matrixin[D.eleccmdposb2___])) / (double)(10));
						matrixwrite[D.eleccmdposb2___] = 1;
						matrixwrite[(D.eleccmdposb2___ + 1)] = 1;
					}
					else if ((D.driveb2elecmecvalue___ == 1))
					{
						cmdnb = 1;
					}
					else if (((((D.driveb1___ == 1) || (D.drive1___ == 1)) || (D.driveb1___ == 18)) || (D.drive1___ == 18)))
					{
						if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
						{
							cmdpos = 1;
						}
					}
				}
				if (((D.driveb2___ == 7) || (D.driveb2___ == 9)))
				{
					if ((matrixin[D.pneucmdposb2___] < D.seuilpneu2B___))
					{
						if ((D.driveb2pneuvalue___ != 1))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb2pneuvalue___ = 1;
						}
						cmdnb = 1;
					}
					else
					{
						if ((D.driveb2pneuvalue___ != 0))
						{
							D.pleaseredraw___ |= 0x00000002;
							D.driveb2pneuvalue___ = 0;
						}
						if (((((D.driveb1___ == 1) || (D.drive1___ == 1)) || (D.driveb1___ == 18)) || (D.drive1___ == 18)))
						{
							if (((((D.model___ != 1) && (D.model___ != 4)) && (D.model___ != 6)) && (D.model___ != 8)) && (D.model___ != 7))
							{
								cmdpos = 1;
							}
						}
					}
				}
				// For these models, a request on exactly one side sets etat: cmdpos gives 1 and
				// cmdnb gives 0. Requests on both sides, or on neither, leave etat as it was, so
				// the last position is held.
				if ((((D.model___ == 2) || (D.model___ == 0)) || ((D.model___ == 3) || (D.model___ == 5))))
				{
					if (((cmdpos != 0) && (cmdnb == 0)))
					{
						D.etat___ = 1;
					}
					if (((cmdnb != 0) && (cmdpos == 0)))
					{
						D.etat___ = 0;
					}
				}
				if (((((D.model___ == 1) || (D.model___ == 4)) || (D.model___ == 6)) || (D.model___ == 8)) || (D.model___ == 7))
				{
					if (((cmdpos != 0) && (cmdnb == 0)))
					{
						D.etat___ = 1;
					}
					if (((cmdnb != 0) && (cmdpos == 0)))
					{
						D.etat___ = 0;
					}
					// With no request, models 1, 4, 6, 7 and 8 move from 1 or 0 to 2. The move
					// does not happen if a drive of code 19 or 2 sits on the side of the current
					// position, or if any drive has code 10 or 17. The second check needs etat 0,
					// so it cannot undo the first. Example: model 1 in etat 1, with every drive of
					// code 3 and no pilot pressure, goes to 2.
					if (((cmdpos == 0) && (cmdnb == 0)))
					{
						if ((D.drive1___ != 19) && (D.driveb1___ != 19) && (D.drive1___ != 2) && (D.driveb1___ != 2) && (D.drive1___ != 10) && (D.driveb1___ != 10) && (D.drive2___ != 10) && (D.driveb2___ != 10) && (D.drive1___ != 17) && (D.driveb1___ != 17) && (D.drive2___ != 17) && (D.driveb2___ != 17) && (D.etat___ == 1))
						{
							D.etat___ = 2;
						}
						if ((D.drive2___ != 19) && (D.driveb2___ != 19) && (D.drive2___ != 2) && (D.driveb2___ != 2) && (D.drive2___ != 10) && (D.driveb2___ != 10) && (D.drive1___ != 10) && (D.driveb1___ != 10) && (D.drive2___ != 17) && (D.driveb2___ != 17) && (D.drive1___ != 17) && (D.driveb1___ != 17) && (D.etat___ == 0))
						{
							D.etat___ = 2;
						}
					}
				}
			}
			// A slot counts as high at 800 or more. Slots 0 and 1 are checked for every model,
			// slot 2 for all but model 2, slot 3 for models 3 to 8, slot 4 for 5 to 8, and slot 5
			// only for model 7. Flags of slots not checked keep their old values.
			if ((matrixin[0] >= 800))
			{
				D.visuetat1___ = 1;
			}
			else
			{
				D.visuetat1___ = 0;
			}
			if ((matrixin[1] >= 800))
			{
				D.visuetat2___ = 1;
			}
			else
			{
				D.visuetat2___ = 0;
			}
			if (((((D.model___ == 0) || (D.model___ == 1)) || (D.model___ == 3)) || ((D.model___ == 4) || (D.model___ == 5)) || (D.model___ == 6)) || ((D.model___ == 8) || (D.model___ == 7)))
			{
				if ((matrixin[2] >= 800))
				{
					D.visuetat3___ = 1;
				}
				else
				{
					D.visuetat3___ = 0;
				}
			}
			if (((((D.model___ == 3) || (D.model___ == 4)) || (D.model___ == 5)) || ((D.model___ == 6) || (D.model___ == 8)) || (D.model___ == 7)))
			{
				if ((matrixin[3] >= 800))
				{
					D.visuetat4___ = 1;
				}
				else
				{
					D.visuetat4___ = 0;
				}
			}
			if ((((D.model___ == 5) || (D.model___ == 6)) || (D.model___ == 8) || (D.model___ == 7)))
			{
				if ((matrixin[4] >= 800))
				{
					D.visuetat5___ = 1;
				}
				else
				{
					D.visuetat5___ = 0;
				}
			}
			if ((D.model___ == 7))
			{
				if ((matrixin[5] >= 800))
				{
					D.visuetat6___ = 1;
				}
				else
				{
					D.visuetat6___ = 0;
				}
			}
		}
		// Dispatch runs on every call, even when proportionnal___ is 2. runvalve2con___ serves
		// model 2, runvalve3con___ models 0 and 1, runvalve4con___ models 3 and 4, runvalve5con___
		// models 5, 6 and 8, and runvalve6con___ model 7. etat then picks the valve code. Unknown
		// models, and etat values without a case, call nothing this tick.
		switch (D.model___)
		{
			// Models 2, 0, 3 and 5 test etat only for non-zero, so any non-zero etat, 2 included,
			// selects valve1.
			case 2:
				if ((D.etat___ != 0))
				{
					// Model 2 also passes the matching internaletat field by reference, together
					// with that position's openprc value. Each position therefore keeps its own
					// internal state between ticks.
					runvalve2con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___), ref D.internaletat1___, D.openprc1___);
				}
				else
				{
					runvalve2con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___), ref D.internaletat2___, D.openprc2___);
				}
				break;
			case 0:
				if ((D.etat___ != 0))
				{
					runvalve3con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
				}
				else
				{
					runvalve3con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
				}
				break;
			case 1:
				// For models 1, 4 and 6, etat 0, 1 and 2 select valve2, valve1 and valve3; model 7
				// uses the same mapping with runvalve6con___.
				switch (D.etat___)
				{
					case 0:
						runvalve3con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
						break;
					case 1:
						runvalve3con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
						break;
					case 2:
						runvalve3con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve3___));
						break;
				}
				break;
			case 3:
				if ((D.etat___ != 0))
				{
					runvalve4con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
				}
				else
				{
					runvalve4con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
				}
				break;
			case 4:
				switch (D.etat___)
				{
					case 0:
						runvalve4con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
						break;
					case 1:
						runvalve4con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
						break;
					case 2:
						runvalve4con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve3___));
						break;
				}
				break;
			case 5:
				if ((D.etat___ != 0))
				{
					runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
				}
				else
				{
					runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
				}
				break;
			case 6:
				switch (D.etat___)
				{
					case 0:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
						break;
					case 1:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
						break;
					case 2:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve3___));
						break;
				}
				break;
			// Model 8 maps etat 0 to valve4 and shifts the others: 1 selects valve1, 2 selects
			// valve2 and 3 selects valve3.
			case 8:
				switch (D.etat___)
				{
					case 0:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve4___));
						break;
					case 1:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
						break;
					case 2:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
						break;
					case 3:
						runvalve5con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve3___));
						break;
				}
				break;
			case 7:
				switch (D.etat___)
				{
					case 0:
						runvalve6con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve2___));
						break;
					case 1:
						runvalve6con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve1___));
						break;
					case 2:
						runvalve6con___(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite, (int)(D.valve3___));
						break;
				}
				break;
		}
	}
}
