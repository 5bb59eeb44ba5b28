/*
 * Reads one framed reply at a time from the client pipe and applies it to simulated objects, and
 * builds object records for outgoing messages. ygetanswer_e reads an 8-byte header (a marker and
 * the total frame length), then the body into the shared buffer gbbe. A 0x2121AACC frame moves
 * yphase_e from 1 to 2. A 0x2222AB11 frame carries per-object value lists, which are dispatched by
 * each object's type into intensities, matrix future values and properties, and then sets yphase_e
 * to 4. The addyo_e overloads append records whose ids come from unic_e when reason is 0, or from
 * unics_e otherwise.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using RuntimeInspectorNamespace;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


namespace lorvenor
{
    public partial class asi
    {
		/// <summary>
		/// Handles at most one frame per call. It returns without effect when fewer than nine bytes
		/// are pending, or when the full body is not yet available after the header read.
		/// </summary>
		private void ygetanswer_e() {

			// XT1 and XT2 bracket the call with Environment.TickCount, so XT2 - XT1 gives its
			// elapsed milliseconds (the counter can wrap).
			XT1= Environment.TickCount;
			if (leninpipeclient_e()> 8 && readpipeclient_e(8, 8, ref gbbe) == 8) {
				// The header holds a marker that picks the frame kind, then the frame length
				// including these 8 header bytes, which is why 8 is subtracted below.
				uint start1= BitConverter.ToUInt32(gbbe, 0);
				uint size = BitConverter.ToUInt32(gbbe, 4);
				// Lengths of 8 or less, or of 0x10000000 and above, are ignored. For example, a
				// length of 32 leaves a 24-byte body.
				if (size > 8 && size < 0x10000000) {
					size -= 8;
					// gbbe only grows and is reused across calls, so it can be longer than the
					// body. All parsing below is bounded by size, not by gbbe.Length.
					if (gbbe.Length < size) {
						gbbe = new byte[size];
					}
					if (leninpipeclient_e() >= size && readpipeclient_e((int)size, (int)size, ref gbbe) == size) {
						// Any marker other than these two is read and then dropped.
						if (start1 != 0x2222AB11) {
							if (start1 == 0x2121AACC) {
								// The acknowledgement is accepted only while yphase_e is 1.
								// Otherwise the error is logged and the phase is left unchanged.
								if (yphase_e != 1) {
									Debug.LogError("yhetanswer_e error#3");
									return;
								}
								// The body must be exactly two uints: an identifier that is not
								// used here, then a status code. A nonzero code is logged and
								// keeps the phase at 1.
								if (size == 8) {
									int ob1= 0;
									uint unic= BitConverter.ToUInt32(gbbe, ob1);
									ob1+= 4;
									uint code= BitConverter.ToUInt32(gbbe, ob1);
									if (code != 0) {
										Debug.LogError("yhetanswer_e error#4:" + (int)code);
										return;
									}
								}
								else {
									Debug.LogError("yhetanswer_e error#5");
									return;
								}
								yphase_e= 2;
							}
						}
						else {
							// Result frame. Its fixed part is uint, reason, double, int and record
							// count, which is 24 bytes in all.
							if (size < 8) {
								Debug.LogError("yhetanswer_e error#1");
								return;
							}
							int ob= 0, reason, pcode;
							uint unic= BitConverter.ToUInt32(gbbe, ob);
							ob+= 4;
							reason= (int)BitConverter.ToUInt32(gbbe, ob);
							// Reason 1 sets ydynmodifrequired_e before the reason check. Any
							// reason other than 0 or 1 returns without reaching phase 4.
							if (reason == 1) ydynmodifrequired_e= 1;
							ob+= 4;
							if (reason != 0 && reason != 1) return;
							if (size < 24) {
								Debug.LogError("yhetanswer_e error#1");
								return;
							}
							// The double and the int are stored in fields for use outside this
							// method.
							gesvaldalor_e= BitConverter.ToDouble(gbbe, ob);
							ob+= 8;
							gmatsizevaldalor_e= BitConverter.ToInt32(gbbe, ob);
							ob+= 4;
							// pcode is the number of object records that follow. A zero or
							// negative count skips the loop and goes straight to phase 4.
							pcode= BitConverter.ToInt32(gbbe, ob);
							ob+= 4;
							// Each record is a 4-byte sub-id, a 4-byte object number, a 4-byte
							// value count, then that many doubles.
							for (int i2= 0; i2 < pcode; i2++) {
								// A truncated record header ends parsing with phase 4. Records
								// applied before it stay applied. For example, with size 24 and ob
								// at 24, ob + 12 = 36 > 24, so the first record already stops.
								if (ob + 12 > size) {
									yphase_e= 4;
									return;
								}
								int subunic= BitConverter.ToInt32(gbbe, ob);
								ob+= 4;
								uint asionum= BitConverter.ToUInt32(gbbe, ob);
								// Object numbers above GetObjectNumber() end parsing. A number
								// equal to it is still accepted.
								if (asionum > GetObjectNumber()) {
									yphase_e= 4;
									return;
								}
								ob+= 4;
								int nconnexions= BitConverter.ToInt32(gbbe, ob);
								ob+= 4;
								// The value count must fit in the bytes left. For example, size 60
								// with ob at 36 allows at most (60 - 36) / 8 = 3 values.
								if (nconnexions < 0 || nconnexions > (size - ob) / 8) {
									yphase_e= 4;
									return;
								}
								// The type stored in property 0x55667788 selects how each value
								// index i is interpreted. Unlisted types, and indices without a
								// case, still consume their 8 bytes but change nothing.
								int otype= getintproperty((int)asionum, 0x55667788);
								double res;
								double absres= 0;
								for (int i= 0; i < nconnexions; i++) {
									res= BitConverter.ToDouble(gbbe, ob);
									ob+= 8;
									switch ((uint)otype) {
										case 0x80000000:
										case 0x80000001:
										case 0x80000002:
											uint uc= 0;
											// The connexion coordinate and technology arrays are
											// refreshed from the object for every value before any
											// index into them.
											getmatrixconnexions(asionum, ref uc, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													// Index 0 is kept in unic2_e for the message built
													// at index 1, so it only serves a record where it
													// comes before index 1.
													unic2_e= (uint)res;
													break;
												case 1:
													// Only when writeintensity returns -1 is a 28-byte
													// message sent, and then only for types 0x80000001
													// and 0x80000002. For 0x80000000 nothing more
													// happens.
													if (writeintensity(asionum, res) != -1)
														break;
													if ((uint)otype == 0x80000001 || (uint)otype == 0x80000002) {
														// The buffer has MAXCONTACT bytes. It holds the
														// marker at 0, the length 28 at 4, the value 1 at 8,
														// unic2_e and the value 2 at the two named offsets,
														// and the double 1.0 at 0x14, which fills bytes 20
														// to 27.
														byte[] b2= new byte[MAXCONTACT];
														Array.Copy(BitConverter.GetBytes(0x1111AB12u), 0, b2, 0, 4);
														Array.Copy(BitConverter.GetBytes(28u), 0, b2, 4, 4);
														Array.Copy(BitConverter.GetBytes(1u), 0, b2, 8, 4);
														Array.Copy(BitConverter.GetBytes(unic2_e), 0, b2, ASI_DDRIVE_ELECDIRECTPLUG, 4);
														Array.Copy(BitConverter.GetBytes(2u), 0, b2, ASI_DDRIVE_MSENSOR4, 4);
														Array.Copy(BitConverter.GetBytes(1.0), 0, b2, 0x14, 8);
														writepipeclientfast_e(28u, b2);
													}
													break;
												case 2:
													// Index 2 drives the first connexion with its
													// technology.
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
											}
											break;
										case 0x80000004:
											uc= 0;
											getmatrixconnexions(asionum, ref uc, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													unic2_e= (uint)res;
													break;
												case 1:
													if (writeintensity(asionum, res) != -1)
														break;
													// For this type the message goes out whenever
													// writeintensity returns -1, with the same layout as
													// above.
													byte[] b2= new byte[MAXCONTACT];
													Array.Copy(BitConverter.GetBytes(0x1111AB12u), 0, b2, 0, 4);
													Array.Copy(BitConverter.GetBytes(28u), 0, b2, 4, 4);
													Array.Copy(BitConverter.GetBytes(1u), 0, b2, 8, 4);
													Array.Copy(BitConverter.GetBytes(unic2_e), 0, b2, ASI_DDRIVE_ELECDIRECTPLUG, 4);
													Array.Copy(BitConverter.GetBytes(2u), 0, b2, ASI_DDRIVE_MSENSOR4, 4);
													Array.Copy(BitConverter.GetBytes(1.0), 0, b2, 0x14, 8);
													writepipeclientfast_e(28u, b2);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
											}
											break;
										case 0x80000005:
											uc= 0;
											getmatrixconnexions(asionum, ref uc, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													unic2_e= (uint)res;
													break;
												case 1:
													if (writeintensity(asionum, res) != -1)
														break;
													byte[] b2= new byte[MAXCONTACT];
													Array.Copy(BitConverter.GetBytes(0x1111AB12u), 0, b2, 0, 4);
													Array.Copy(BitConverter.GetBytes(28u), 0, b2, 4, 4);
													Array.Copy(BitConverter.GetBytes(1u), 0, b2, 8, 4);
													Array.Copy(BitConverter.GetBytes(unic2_e), 0, b2, ASI_DDRIVE_ELECDIRECTPLUG, 4);
													Array.Copy(BitConverter.GetBytes(2u), 0, b2, ASI_DDRIVE_MSENSOR4, 4);
													Array.Copy(BitConverter.GetBytes(1.0), 0, b2, 0x14, 8);
													writepipeclientfast_e(28u, b2);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
											}
											break;
										case 0x80000006:
											uc= 0;
											getmatrixconnexions(asionum, ref uc, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													unic2_e= (uint)res;
													break;
												case 1:
													if (writeintensity(asionum, res) != -1)
														break;
													byte[] b2= new byte[MAXCONTACT];
													Array.Copy(BitConverter.GetBytes(0x1111AB12u), 0, b2, 0, 4);
													Array.Copy(BitConverter.GetBytes(28u), 0, b2, 4, 4);
													Array.Copy(BitConverter.GetBytes(1u), 0, b2, 8, 4);
													Array.Copy(BitConverter.GetBytes(unic2_e), 0, b2, ASI_DDRIVE_ELECDIRECTPLUG, 4);
													Array.Copy(BitConverter.GetBytes(2u), 0, b2, ASI_DDRIVE_MSENSOR4, 4);
													Array.Copy(BitConverter.GetBytes(1.0), 0, b2, 0x14, 8);
													writepipeclientfast_e(28u, b2);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
											}
											break;
										// Indices 1, 2, 7 and 8 drive connexions 0 to 3. Each sets
										// its flag to 1 only when the absolute value exceeds 4.0,
										// so -5 gives 1 and 3.9 gives 0. Index 6 is ignored.
										case 0x80000008:
											uc= 0;
											getmatrixconnexions(asionum, ref uc, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													writeintensity(asionum, res);
													break;
												case 1:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													setintproperty((int)asionum, 0x50000001, Math.Abs(res) > 4.0 ? 1 : 0);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[1]);
													setintproperty((int)asionum, 0x50000002, Math.Abs(res) > 4.0 ? 1 : 0);
													break;
												case 3:
													// Index 3 sets both flags to 1 for any nonzero
													// value.
													setintproperty((int)asionum, 0x50000000, res == 0 ? 0 : 1);
													setintproperty((int)asionum, 0x50000007, res == 0 ? 0 : 1);
													break;
												case 4:
													setdoubleproperty(asionum, 0x50000005, res);
													break;
												case 5:
													setdoubleproperty(asionum, 0x50000006, res);
													break;
												case 7:
													setmatrixfuturevalue((int)connexionx[2], (int)connexiony[2], res, technology[2]);
													setintproperty((int)asionum, 0x50000003, Math.Abs(res) > 4.0 ? 1 : 0);
													break;
												case 8:
													setmatrixfuturevalue((int)connexionx[3], (int)connexiony[3], res, technology[3]);
													setintproperty((int)asionum, 0x50000004, Math.Abs(res) > 4.0 ? 1 : 0);
													break;
												case 9:
													// Index 9 is truncated toward zero, so 2.7 becomes
													// 2.
													setintproperty((int)asionum, 0x50000008, (int)res);
													break;
											}
											break;
										case 0xC0000011:

											// These six properties hold the starting connexion
											// index for each of the six values static_drvref can
											// take. They are re-read for every value.
											int[] con= new int[6];
											int maxcon= getintproperty((int)asionum, 0x50000025);
											int xyz= getintproperty((int)asionum, 0x50000026);
											con[0]= getintproperty((int)asionum, 0x50000021);
											con[1]= getintproperty((int)asionum, 0x50000022);
											con[2]= getintproperty((int)asionum, 0x50000023);
											con[3]= getintproperty((int)asionum, 0x50000024);
											con[4]= getintproperty((int)asionum, 0x50000123);
											con[5]= getintproperty((int)asionum, 0x50000124);
											uint uc9= 0;
											getmatrixconnexions(asionum, ref uc9, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													// Index 0 chooses the slot from the low 16 bits, so
													// 65539 gives 3. Being a field, the slot persists
													// into later records and calls.
													static_drvref= (int)res & 0xffff;
													break;
												case 1:
													// The key is 0x05000061 offset by the slot, with no
													// range check here.
													setdoubleproperty(asionum, (uint)(0x05000061 + static_drvref), res);
													break;
												case 2:
													// Slots outside 0 to 5 are skipped. Index 2 drives
													// the slot's first connexion and index 3 the one
													// after it, each with a flag threshold of 0.1.
													if (static_drvref < 0 || static_drvref >= con.Length) break;
													setmatrixfuturevalue((int)connexionx[con[static_drvref]], (int)connexiony[con[static_drvref]], res, technology[con[static_drvref]]);
													setintproperty((int)asionum, (uint)(0x50000051 + static_drvref), Math.Abs(res) > 0.1f ? 1 : 0);
													break;
												case 3:
													if (static_drvref < 0 || static_drvref >= con.Length) break;
													setmatrixfuturevalue((int)connexionx[con[static_drvref] + 1], (int)connexiony[con[static_drvref] + 1], res, technology[con[static_drvref] + 1]);
													setintproperty((int)asionum, (uint)(0x50000052 + static_drvref), Math.Abs(res) > 0.1f ? 1 : 0);
													break;
												case 4:
													// A nonzero property 0x50000026 sends the value to
													// updatepropvalve with the limit from 0x50000025.
													// Otherwise a per-slot on/off flag is stored.
													if (xyz != 0) updatepropvalve(maxcon, asionum, res);
													else setintproperty((int)asionum, (uint)(0x50000011 + static_drvref), res == 0 ? 0 : 1);
													break;
											}
											break;
										case 0x8000000A:
											uc9= 0;
											getmatrixconnexions(asionum, ref uc9, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													// Indices 0 and 1 are also kept in savei and savev0
													// for use outside this method.
													savei= res;
													writeintensity(asionum, res);
													break;
												case 1:
													savev0= res;
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
												case 2:
													// The second connexion is driven with technology[0],
													// not technology[1].
													setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[0]);
													setintproperty((int)asionum, 0x50000000, Math.Abs(res) > 0.1f ? 1 : 0);
													break;
											}
											break;
										case 0x8000000B:
											uc9= 0;
											getmatrixconnexions(asionum, ref uc9, ref connexionx, ref connexiony, ref technology);
											int stat11= 0;
											// The state is re-read for every value. Because index
											// 0 writes the state, later indices of the same record
											// are dispatched by the newly written state.
											stat11= getintproperty((int)asionum, 0x50000000);
											switch (stat11) {
												case 28:
												case 29:
												case 30:
												case 31:
												case 32:
													switch (i) {
														case 0:
															// stat keeps index 0 and gates the intensity write:
															// index 1 writes only when it is 0, and index 4 in
															// the next group only when it is 1.
															stat= (int)res;
															setintproperty((int)asionum, 0x50000000, (int)res);
															break;
														case 1:
															if (stat == 0) writeintensity(asionum, Math.Abs(res));
															break;
														case 2:
															setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
															setintproperty((int)asionum, 0x50000001, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
														case 3:
															setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[0]);
															setintproperty((int)asionum, 0x50000002, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
														case 4:
															setmatrixfuturevalue((int)connexionx[2], (int)connexiony[2], res, technology[0]);
															setintproperty((int)asionum, 0x50000003, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
													}
													break;
												case 12:
												case 13:
												case 24:
												case 25:
												case 43:
													switch (i) {
														case 0:
															stat= (int)res;
															setintproperty((int)asionum, 0x50000000, (int)res);
															break;
														case 1:
															if (stat == 0) writeintensity(asionum, Math.Abs(res));
															break;
														case 2:
															setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
															setintproperty((int)asionum, 0x50000001, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
														case 3:
															setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[0]);
															setintproperty((int)asionum, 0x50000002, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
														case 4:
															if (stat == 1) writeintensity(asionum, Math.Abs(res));
															break;
														case 6:
															setmatrixfuturevalue((int)connexionx[2], (int)connexiony[2], res, technology[0]);
															setintproperty((int)asionum, 0x50000003, Math.Abs(res) > 0.1f ? 1 : 0);
															break;
													}
													break;
												default:
													// Default layout: index 0 is the contact count,
													// index 1 is the state, then triples start at index
													// 2. For example, i = 5 is intensity, i = 6 drives
													// connexion 1 with flag 0x50000004, and i = 7 drives
													// connexion 2 with flag 0x50000005.
													if (i == 0) ncontacts= (uint)res;
													else if (i == 1) {
														setintproperty((int)asionum, 0x50000000, (int)res);
													}
													else
														switch ((i - 2) % 3) {
															case 0:
																// With more than one contact, property 0x102
																// receives NaN instead of an intensity.
																if (ncontacts == 1) writeintensity(asionum, res);
																else setdoubleproperty(asionum, 0x102, Double.NaN);
																break;
															case 1:
																setmatrixfuturevalue((int)connexionx[(i - 2) / 3], (int)connexiony[(i - 2) / 3], res, technology[0]);
																setintproperty((int)asionum, (uint)(0x50000000 + i - 2), Math.Abs(res) > 0.1f ? 1 : 0);
																break;
															case 2:
																setmatrixfuturevalue((int)connexionx[(i - 2) / 3 + 1], (int)connexiony[(i - 2) / 3 + 1], res, technology[0]);
																setintproperty((int)asionum, (uint)(0x50000000 + i - 2), Math.Abs(res) > 0.1f ? 1 : 0);
																break;
														}
													break;
											}
											break;
										case 0x8000000F:
											uc9= 0;
											getmatrixconnexions(asionum, ref uc9, ref connexionx, ref connexiony, ref technology);
											int stat4= 0;
											// States other than the six listed ignore every value
											// of the record.
											stat4= getintproperty((int)asionum, 0x50000000);
											static_stat= 0;
											switch (stat4) {
												case 7:
												case 8:
													// For states 7 and 8 the triples start at index 1,
													// not 2. static_ncontacts persists across records.
													if (i == 0) static_ncontacts= (uint)res;
													else
														switch ((i - 1) % 3) {
															case 0:
																if (static_ncontacts == 1) writeintensity(asionum, res);
																else setdoubleproperty(asionum, 0x102, Double.NaN);
																break;
															case 1:
																setmatrixfuturevalue((int)connexionx[(i - 1) / 3], (int)connexiony[(i - 2) / 3], res, technology[0]);
																break;
															case 2:
																setmatrixfuturevalue((int)connexionx[(i - 1) / 3 + 1], (int)connexiony[(i - 2) / 3 + 1], res, technology[0]);
																break;
														}
													break;
												case 0:
												case 1:
												case 6:
												case 9:
													if (i == 0) static_ncontacts= (uint)res;
													else if (i == 1) {
														// The stored state is inverted: a value of 0 writes
														// 1, and any other value writes 0.
														setintproperty((int)asionum, 0x50000000, (int)res == 0 ? 1 : 0);
													}
													else
														switch ((i - 2) % 3) {
															case 0:
																if (static_ncontacts == 1) writeintensity(asionum, res);
																else setdoubleproperty(asionum, 0x102, Double.NaN);
																break;
															case 1:
																setmatrixfuturevalue((int)connexionx[(i - 2) / 3], (int)connexiony[(i - 2) / 3], res, technology[0]);
																break;
															case 2:
																setmatrixfuturevalue((int)connexionx[(i - 2) / 3 + 1], (int)connexiony[(i - 2) / 3 + 1], res, technology[0]);
																break;
														}
													break;
											}
											break;
										case 0x8000000C:
											uint uc10= 0;
											getmatrixconnexions(asionum, ref uc10, ref connexionx, ref connexiony, ref technology);
											double r;
											switch (i) {
												case 0:
													// absres is set at index 0 and reused at index 3. It
													// is reset to 0 for each record, so a record without
													// index 0 sees 0 at index 3.
													absres= Math.Abs(res);
													writeintensity(asionum, absres);
													break;
												case 1:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													setintproperty((int)asionum, 0x50000003, Math.Abs(res) > 0.1f ? 1 : 0);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[1]);
													setintproperty((int)asionum, 0x50000001, Math.Abs(res) > 0.1f ? 1 : 0);
													break;
												case 3:
													// Tiny results are clamped to 0. The state becomes 0
													// when the value is below 0.001 or absres is below
													// 1e-6, so 0.0005 gives 0.
													r= (absres < 1e-14) ? 0 : res;
													setdoubleproperty(asionum, 0x50000002, r);
													setintproperty((int)asionum, 0x50000000, res < 0.001 || absres < 1e-6 ? 0 : 1);
													break;
											}
											break;
										case 0x8000000D:
											uc10= 0;
											getmatrixconnexions(asionum, ref uc10, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													writeintensity(asionum, Math.Abs(res));
													break;
												case 1:
													setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
												case 2:
													setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], res, technology[0]);
													break;
												case 3:
													setintproperty((int)asionum, 0x50000000, (int)res);
													break;
											}
											break;
										case 0x80000010:
											uint uc11= 0;
											getmatrixconnexions(asionum, ref uc11, ref connexionx, ref connexiony, ref technology);
											switch (i) {
												case 0:
													// Index 0 is stored ten times larger, so 0.25
													// becomes 2.5.
													setdoubleproperty(asionum, 0x50000000, res * 10.0);
													break;
												case 1:
													setdoubleproperty(asionum, 0x50000001, res);
													break;
											}
											break;
										case 0xC0000012:
											uint uc12= 0;
											getmatrixconnexions(asionum, ref uc12, ref connexionx, ref connexiony, ref technology);
											int ss= getintproperty((int)asionum, 0x50000000);
											// In state 1 only index 2 changes anything (it
											// rewrites the state), and in state 7 only index 1.
											// Other states use index 0 as static_unic, index 1 as
											// intensity and index 2 as the first connexion.
											switch (ss) {
												case 1:
													if (i == 2) setintproperty((int)asionum, 0x50000000, (int)res);
													break;
												case 7:
													if (i == 1) setdoubleproperty(asionum, 0x50000001, res);
													break;

												default:
													if (i == 0) static_unic= (uint)res;
													else if (i == 1) writeintensity(asionum, res);
													else if (i == 2) setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], res, technology[0]);
													break;
											}
											break;
										case 0x80000013:
											uint uc13= 0;
											getmatrixconnexions(asionum, ref uc13, ref connexionx, ref connexiony, ref technology);
											int ss13= getintproperty((int)asionum, 0x50000000);
											// The unsigned cast makes negative states fail the
											// test, so only states 0 to 4 accept index 0 as the
											// new state.
											if ((uint)ss13 <= 4 && i == 0) setintproperty((int)asionum, 0x50000000, (int)res);
											break;
									}
								}
							}
							// Reached after every record has been parsed, and marks the result as
							// fully applied.
							yphase_e= 4;
						}
					}
				}
			}
			XT2= Environment.TickCount;
		}

		/// <summary>
		/// Appends one record at ob and advances ob by 24 + 8 * ncons bytes, so ncons 2 adds 40. b
		/// must already have room, since Array.Copy throws otherwise, and cx and cy need at least
		/// ncons entries.
		/// </summary>
		void addyo_e(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, uint ncons, decimal[] cx, decimal[] cy, uint nparams, bool temp = false) {
			uint uc;
			// Reason 0 takes a fresh id from unic_e and remembers it in unics_e[count]. Any other
			// reason reuses the id stored there by an earlier reason-0 call with the same count.
			if (reason == 0) {
				uc= unic_e;
				unics_e[count]= uc;
			}
			else uc= unics_e[count];

			// The record starts with the constant 1, then the type, the object number, the id, the
			// connexion count, the coordinate pairs and the parameter count.
			Array.Copy(BitConverter.GetBytes((UInt32)1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)otype), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)asionum), 0, b, ob, 4);
			ob+= 4;
			// The id keeps its low 31 bits, and bit 31 carries the temp flag. For example, id 5
			// with temp set is written as 0x80000005.
			Array.Copy(BitConverter.GetBytes(uc & 0x7fffffff | (temp ? 0x80000000 : 0)), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)ncons), 0, b, ob, 4);
			ob+= 4;

			for (int i= 0; i < ncons; i++) {
				// An explicit decimal-to-int cast truncates toward zero, so 3.9 becomes 3. It
				// throws OverflowException outside the Int32 range.
				Array.Copy(BitConverter.GetBytes((Int32)cx[i]), 0, b, ob, 4);
				ob+= 4;
				Array.Copy(BitConverter.GetBytes((Int32)cy[i]), 0, b, ob, 4);
				ob+= 4;
			}
			Array.Copy(BitConverter.GetBytes((UInt32)nparams), 0, b, ob, 4);
			ob+= 4;
			// The counter advances only after the record is written, so the next reason-0 record
			// gets the next id. As a uint it wraps past its maximum.
			if (reason == 0) unic_e++;
		}


		/// <summary>
		/// Writes the same layout for exactly one connexion, always 32 bytes, with the count fixed
		/// at 1.
		/// </summary>
		void addyo_e(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, decimal cx1, decimal cy1, uint nparams, bool temp = false) {
			uint uc;
			if (reason == 0) {
				uc= unic_e;
				unics_e[count]= uc;
			}
			else uc= unics_e[count];

			Array.Copy(BitConverter.GetBytes((UInt32)1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)otype), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)asionum), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes(uc & 0x7fffffff | (temp ? 0x80000000 : 0)), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)1), 0, b, ob, 4);
			ob+= 4;
			// The single coordinate pair is truncated to int in the same way as in the array
			// overload.
			Array.Copy(BitConverter.GetBytes((Int32)cx1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)cy1), 0, b, ob, 4);
			ob+= 4;

			Array.Copy(BitConverter.GetBytes((UInt32)nparams), 0, b, ob, 4);
			ob+= 4;
			// Advances the shared counter exactly as the array overload does, so ids stay unique
			// across every overload.
			if (reason == 0) unic_e++;
		}

		/// <summary>
		/// Writes the same layout for exactly two connexions, always 40 bytes, with the count fixed
		/// at 2 and the pairs in argument order.
		/// </summary>
		void addyo_e(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, decimal cx1, decimal cy1, decimal cx2, decimal cy2, uint nparams, bool temp = false) {
			uint uc;
			if (reason == 0) {
				uc= unic_e;
				unics_e[count]= uc;
			}
			else uc= unics_e[count];

			Array.Copy(BitConverter.GetBytes((UInt32)1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)otype), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)asionum), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes(uc & 0x7fffffff | (temp ? 0x80000000 : 0)), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)2), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)cx1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)cy1), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)cx2), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((Int32)cy2), 0, b, ob, 4);
			ob+= 4;
			Array.Copy(BitConverter.GetBytes((UInt32)nparams), 0, b, ob, 4);
			ob+= 4;
			// Advances the shared id counter only for reason 0, matching the other overloads.
			if (reason == 0) unic_e++;
		}
	}
}
