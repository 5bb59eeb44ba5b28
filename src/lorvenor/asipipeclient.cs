/*
 * Builds the initialisation message that describes the schematic's typed objects to a separate
 * simulation engine and writes it through the pipe client, with helpers for valve resistances and
 * for walking the connection matrix. initvaldalor first makes two counting passes over the objects
 * that reserve order counts and running byte offsets. It then makes two writing passes that
 * serialise the orders into the shared buffer gbb and check each object's end offset against its
 * reserved one. Contact blocks are evaluated by running their own logic at forced levels, and
 * calcpropvalve turns their spring value into resistances. collecttimeagregamatrix recursively
 * gathers the matrix points joined by live connections into shared aggregation arrays and sums the
 * values written in the current step.
 */
using System;
using System.Text;
using System.IO.Pipes;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

#pragma warning disable 0219
#pragma warning disable 1587
#pragma warning disable 1591

namespace lorvenor
{
	public partial class asi
	{
		/// <summary>
		/// Turns a control value into the outputs pV0..pV2 for the given valve model. Outputs that
		/// the chosen model does not set keep the caller's values, which is why initvaldalor
		/// pre-fills them with 1e8. An unknown model changes nothing.
		/// </summary>
		private void calcpropvalve(int model,uint userparam,double value,ref double pV0,ref double pV1,ref double pV2)
		{
			switch (model) {
				case 0://hydrovalve
				case 2://pneuvalve
				case 3://directacting
				case 5://directacting
				{
					// Two-way models clamp the value to 0..1, and anything above 0.99999 snaps to
					// exactly 1 so the end states are reachable. Between the ends the two outputs
					// split 100 linearly: value 0.25 gives pV0=25 and pV1=75. The 1e-7 floor keeps
					// either output from being zero, and pV2 is never written here.
					double pos=value;
					if (pos<0) pos=0;
					if (pos>0.99999) pos=1;
					double cV0,cV1;
					if (pos==0) {
						cV0=1e-7;//open
						cV1=1e8;//closed
					} else if (pos==1) {
						cV0=1e8;//open
						cV1=1e-7;//closed
					} else {
						cV0=pos*100;if (cV0<1e-7) cV0=1e-7;//open
						cV1=(1-pos)*100;if (cV1<1e-7) cV1=1e-7;//closed
					}
					pV0=cV0;
					pV1=cV1;
					break;
				}
				#region "31-3-8-2/5 proportional stage3 : NEW MODEL :"
				case 4://31-3-8-2/5 proportional true is 3/5
				case 6://32-3-8-2/5 proportional
				case 7://proportional 3/5
				{
					// Three-way models take a value in -1..1 and shift it to 0..2. The exact value
					// 0, the band 0.95..1.05 and the exact value 2 each put one output at 1e-7 and
					// the other two at 1e8. The band is tested before pos<1, so values within 0.05
					// of the middle snap to the middle state.
					double pos=1+value;
					if (pos<0) pos=0;
					if (pos>1.99999) pos=2;
					double cV0,cV1,cV2;
					if (pos==0) {
						cV0=1e-7;
						cV1=1e8;
						cV2=1e8;
					} else if ((pos>=0.95)&&(pos<=1.05)) {
						cV0=1e8;
						cV1=1e-7;
						cV2=1e8;
					} else if (pos==2) {
						cV0=1e8;
						cV1=1e8;
						cV2=1e-7;
					} else if (pos<1) {
						cV0=pos*100;if (cV0<1e-7) cV0=1e-7;//open
						cV1=(1-pos)*100;if (cV1<1e-7) cV1=1e-7;//closed
						cV2=1e8;
					} else {
						// Above the middle, pos is rebased to 0..1, outputs 1 and 2 share 100, and
						// pV0 is held at 1e7: value 0.5 gives pV1=50 and pV2=50.
						pos-=1;
						cV0=1e7;
						cV1=pos*100;if (cV1<1e-7) cV1=1e-7;//open
						cV2=(1-pos)*100;if (cV2<1e-7) cV2=1e-7;//open
					}
					pV0=cV0;
					pV1=cV1;
					pV2=cV2;
					break;
				}
				#endregion
				#region "complet simulation with controler but without darama"
				case 8:
					// Model 8 leaves all outputs untouched and instead writes -1+value/5 to
					// property 0x50000020 of object userparam: value 5 gives 0 and value 10 gives
					// 1.
					setdoubleproperty(userparam,0x50000020,-1+value/5);//skip using darama but just in stand alone mode
					break;
				#endregion
			}
		}

		/// <summary>
		/// Returns 0 after sending, and also 0 when no orders were counted (nothing is sent).
		/// Returns -1 when an object's bytes miss its reserved offset, -101 on an order-count
		/// mismatch and -100 on a total-size mismatch. reason goes into the header and into each
		/// addyo call.
		/// </summary>
		private int initvaldalor(int reason)
		{
			graph.pleaserefreshrefs=true;
			int objectnum=GetObjectNumber();
			
			/* hydraulic drive model */
			int i;
			// unic counts orders and siz counts bytes; siz starts at 20 for the five 4-byte header
			// fields. After each recorded object, sizs receives the running siz, so sizs[k] is the
			// expected end offset of the k-th entry.
			uint unic=0;
			uint siz=20;
			int cr;
			List<uint> addys=new List<uint>();
			List<uint> sizs=new List<uint>();
			
			/* on propriete 1 calcul les poids */
			for (i=0;i<objectnum;i++) {
				// Pass 1 sizes codes whose bit 0x40000000 is clear; codes with that bit set are
				// skipped here and handled in pass 2.
				cr=getintproperty(i,0x66778899);
				if (cr!=0) {
					switch((uint)cr) {
						// This code reserves two orders in a single sizs entry, matching the two
						// addyo calls the writer makes for it.
						case 0x80000000:
							unic+=2;
							siz+=88;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						case 0x80000001:
							unic+=1;
							siz+=32;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						case 0x80000002:
							unic+=1;
							siz+=40;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						case 0x80000003:
							unic+=1;
							siz+=48;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						case 0x80000005:
							unic+=1;
							siz+=56;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						case 0x80000016:
							unic+=1;
							siz+=88;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						default:
							if ((cr&0x40000000)!=0) continue;
							UnityEngine.Debug.LogError("unknow ty4:"+cr.ToString("X"));
							continue;
					}
				}
			}

			/* on propriete 2 les composants */
			for (i=0;i<objectnum;i++) {
				// Pass 2 sizes component codes, appending entries in the same object order that
				// the writing pass checks with rs.
				int cr5=getintproperty(i,0x66778899);
				if ((cr5&0x40000000)!=0) {
					uint ucr=(uint)cr5;
					switch(ucr) {
						case 0xC0000004://cylindre
							unic+=1;
							// Two-chamber cylinders reserve 8 more bytes. The writer appends seven
							// doubles in both cases and differs only in the connection count it
							// passes to addyo.
							if (getintproperty(i,0x66000005)==2)
							     siz+=96;
							else siz+=88;
							addys.Add(unic);
							sizs.Add(siz);
							continue;

						case 0xC0000006://reducteur de pression
						{
							// The reserved size is chosen from the drive type. A drive type
							// matching none of the tests still counts an order but adds no bytes.
							int drive=getintproperty(i,0x50000000);//drive type
							unic+=1;
							if ((drive==8)||(drive==9)) siz+=48;
							if ((drive==5)||(drive==6)||(drive==11)||(drive==ASI_DDRIVE_ELECDIRECTPLUG)) siz+=56;
							if (drive==7) siz+=64;
							if ((drive==ASI_DDRIVE_BUTTON)||(drive==ASI_DDRIVE_SPRINGADJ)) siz+=56;
							if (drive==ASI_DDRIVE_PUSHBUTTON2) siz+=64;
							if (drive==20) siz+=64;
							if (drive==22) siz+=56;
							addys.Add(unic);
							sizs.Add(siz);
							continue;
						}

						case 0xC0000007://portecontact qu'on sautera pas et marquera comme appartenant a un groupe spring attention si jamais declenche automatiquement
						{
							int bidon=getintproperty(i,0x50000026);//conect spring ?
							int integ=getintproperty(i,0x50000025);//integration type
							// Fills the shared connection fields with this object's contacts.
							// run___ then fills the shared matrix arrays, and the contacts whose
							// matrixwrite entry equals 2 are the ones that reserve orders.
							asiobjs[i].getconnexion___(ref nconnexions,ref connexiontype,ref connexionx,ref connexiony);
							if (bidon!=0) {
								// With a spring connected, 0x50000021 is raised to 2 and the
								// object is run at forced levels 0 and 1. Each qualifying contact
								// reserves 56 bytes, and 0x50000021 is set back to 1 afterwards.
								setintproperty(i,0x50000021,2);//set level calcul HIGH
								
								setintproperty(i,0x50000022,0);//low
								asiobjs[i].run___(0,ref matrixin,ref matrixout,ref matrixwrite);
								//for ad sur z connexion
								for (int ii=0;ii<nconnexions[0];ii++) {
									if ((matrixwrite[ii]==2)&&(integ>=0)&&(integ<=7)&&(integ!=1)) {
										siz+=56;
										unic++;addys.Add(unic);sizs.Add(siz);
									}
								}
								
								setintproperty(i,0x50000022,1);//high
								asiobjs[i].run___(0,ref matrixin,ref matrixout,ref matrixwrite);
								//for ad sur z connexion
								for (int ii=0;ii<nconnexions[0];ii++) {
									if ((matrixwrite[ii]==2)&&(integ>=0)&&(integ<=7)&&(integ!=1)) {
										siz+=56;
										unic++;addys.Add(unic);sizs.Add(siz);
									}
								}
								
								// A third forced level 2 is counted only for integration types 4,
								// 6 and 7, which receive three resistances in the writer.
								if ((integ==4)||((integ>=6)&&(integ<=7))) {
									setintproperty(i,0x50000022,2);//
									asiobjs[i].run___(0,ref matrixin,ref matrixout,ref matrixwrite);
									//for ad sur z connexion
									for (int ii=0;ii<nconnexions[0];ii++) {
										if (matrixwrite[ii]==2) {
											siz+=56;
											unic++;addys.Add(unic);sizs.Add(siz);
										}
									}
								}
								setintproperty(i,0x50000021,1);//set level calcul back
							} else {
								// Without a spring, only type-3 contacts marked 2 reserve a
								// 40-byte wire order.
								asiobjs[i].run___(0,ref matrixin,ref matrixout,ref matrixwrite);
								for (int ii=0;ii<nconnexions[0];ii++) {
									if ((connexiontype[ii]==3)&&(matrixwrite[ii]==2)) {
										unic++;
										siz+=40;//petite connextion elec
										addys.Add(unic);sizs.Add(siz);
									}
								}
							}
							continue;
						}
						
						default:
							UnityEngine.Debug.LogError("unknow ty5:"+cr5.ToString("X"));
							continue;
					}
				}
			}

			/* on envoi tout cela a l'engine */
			if (unic>0) {
				// gbb is reallocated only when it is too small, so it may be longer than the
				// message; n tracks the real end.
				if (gbb.Length<siz) gbb=new byte[siz];
				int n=0;
				// BitConverter writes in machine byte order. After these five fields, n equals 20,
				// the header size already counted in siz.
				System.Array.Copy(BitConverter.GetBytes(0x1111AACC),0,gbb,n,4);n+=4;//code operation : send orders
				System.Array.Copy(BitConverter.GetBytes(siz),0,gbb,n,4);n+=4;//size
				System.Array.Copy(BitConverter.GetBytes(1),0,gbb,n,4);n+=4;//count
				System.Array.Copy(BitConverter.GetBytes(reason),0,gbb,n,4);n+=4;//reason for init data send back
				System.Array.Copy(BitConverter.GetBytes(unic),0,gbb,n,4);n+=4;//order count

				// rs walks sizs in step with the counting passes, and nadd counts emitted orders.
				// Both rely on getintproperty returning the same codes and the same object order
				// as during counting.
				int rs=0;
				uint nadd=0;
				for (i=0;i<objectnum;i++) {
					cr=getintproperty(i,0x66778899);
					if ((cr!=0)&&((cr&0x40000000)==0)) {
						uint ucr=(uint)cr;
						switch(ucr) {
							case 0x80000000://source de pression constante
								uint pnum0=0;
								getmatrixconnexions((uint)i,ref pnum0,ref connexionx,ref connexiony,ref technology);
								// The pressure source is emitted as a reservoir one row above its
								// contact plus a source from that point to the contact. The
								// pressure and the temperature property divided by 1000 follow.
								addyo(reason,i,ref gbb,ref n,Y_HRESERVOIR,i,connexionx[0],connexiony[0]-1,0,false);
								nadd++;
								// With reason 0 this decrements the instance field unic, not the
								// local counter used by the checks.
								if (reason==0) this.unic--;//a cause du doublons
								addyo(reason,i,ref gbb,ref n,Y_HSOURCE,i,connexionx[0],connexiony[0]-1,connexionx[0],connexiony[0],2,false);
								nadd++;
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x500)),0,gbb,n,8);n+=8;//set pressure value
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x400)/1000),0,gbb,n,8);n+=8;//set temperature value
								// Each object must end exactly at its reserved offset; otherwise
								// the message is abandoned with -1 before anything is sent.
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#1");
									return -1;
								}
								continue;

							case 0x80000001://reservoir
								uint pnum1=0;
								getmatrixconnexions((uint)i,ref pnum1,ref connexionx,ref connexiony,ref technology);
								addyo(reason,i,ref gbb,ref n,Y_HRESERVOIR,i,connexionx[0],connexiony[0],0,false);
								nadd++;
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#2");
									return -1;
								}
								continue;

							case 0x80000002://fil electrique
								uint pnum2=0;
								getmatrixconnexions((uint)i,ref pnum2,ref connexionx,ref connexiony,ref technology);
								addyo(reason,i,ref gbb,ref n,Y_HWIRE,i,2,connexionx,connexiony,0,false);
								nadd++;
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#3");
									return -1;
								}
								continue;

							case 0x80000003://resistance
								uint pnum3=0;
								getmatrixconnexions((uint)i,ref pnum3,ref connexionx,ref connexiony,ref technology);
								addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,2,connexionx,connexiony,1,false);
								nadd++;
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x101)),0,gbb,n,8);n+=8;//value
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#4");
									return -1;
								}
								continue;
								
							case 0x80000005://source de tension constante
								uint pnum4=0;
								getmatrixconnexions((uint)i,ref pnum4,ref connexionx,ref connexiony,ref technology);
								addyo(reason,i,ref gbb,ref n,Y_HSOURCE,i,pnum4,connexionx,connexiony,2,false);
								nadd++;
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x500)),0,gbb,n,8);n+=8;//set voltage value
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x400)/10000),0,gbb,n,8);n+=8;//set CURRENTTOVOLTRATION value (voltage increase fo each amp dema)
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#307853");
									return -1;
								}
								continue;

							case 0x80000016:
								uint pnum7=0;
								getmatrixconnexions((uint)i,ref pnum7,ref connexionx,ref connexiony,ref technology);
								// The value read here is discarded. This type is always sent as a
								// one-chamber cylinder with the fixed parameters written below.
								getintproperty(i,0x66000005);
								addyo(reason,i,ref gbb,ref n,Y_HDACYLINDER,i,1,connexionx,connexiony,7,false);
								nadd++;
								System.Array.Copy(BitConverter.GetBytes(10000.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(32.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(16.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(0.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(0.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(0.0),0,gbb,n,8);n+=8;
								System.Array.Copy(BitConverter.GetBytes(100000.0),0,gbb,n,8);n+=8;
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#30333");
									return -1;
								}
								continue;

							default:
								UnityEngine.Debug.LogError("unknow ty6:"+cr.ToString("X"));
								continue;
						}
					}
				}

				/* type 7 */
				for (i=0;i<objectnum;i++) {
					int cr5=getintproperty(i,0x66778899);
					if ((cr5&0x40000000)!=0) {
						uint ucr=(uint)cr5;
						switch(ucr) {
							case 0xC0000006://reducteur de pression
								uint pnum5=0;
								getmatrixconnexions((uint)i,ref pnum5,ref connexionx,ref connexiony,ref technology);
								int acsonic=getintproperty(i,0x50000000);//drive type
								// For the spring-adjust drive, the connection count passed to
								// addyo is forced to 2 whatever getmatrixconnexions returned.
								if (acsonic==ASI_DDRIVE_SPRINGADJ) pnum5=2;
								addyo(reason,i,ref gbb,ref n,Y_HPRESSUREREDUCER,i,pnum5,connexionx,connexiony,2,false);
								nadd++;
								// Property 0x101 is divided by 100000 before sending.
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x101)/100000.0),0,gbb,n,8);n+=8;//theoric tarage pressure
								System.Array.Copy(BitConverter.GetBytes((double)acsonic),0,gbb,n,8);n+=8;//drive type
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#54530");
									return -1;
								}
								continue;

							case 0xC0000004://cylindre
								uint pnum6=0;
								getmatrixconnexions((uint)i,ref pnum6,ref connexionx,ref connexiony,ref technology);
								int okinak=getintproperty(i,0x66000005);
								if (okinak==2) addyo(reason,i,ref gbb,ref n,Y_HDACYLINDER,i,2,connexionx,connexiony,7,false);//2 chamber
								else addyo(reason,i,ref gbb,ref n,Y_HDACYLINDER,i,1,connexionx,connexiony,7,false);//one chamber
								nadd++;
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000001)),0,gbb,n,8);n+=8;//diameter
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000002)),0,gbb,n,8);n+=8;//rod
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000003)),0,gbb,n,8);n+=8;//pos
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000004)),0,gbb,n,8);n+=8;//variation
								System.Array.Copy(BitConverter.GetBytes((double)okinak),0,gbb,n,8);n+=8;//chamber type
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000006)),0,gbb,n,8);n+=8;//speedlimit
								System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(i,0x66000007)),0,gbb,n,8);n+=8;//forcelimit
								if (n!=sizs[rs++]) {
									UnityEngine.Debug.LogError("error#30");
									return -1;
								}
								continue;

							case 0xC0000007://portecontact
							{
								// Separate arrays per forced level keep the three run___ results
								// side by side, because the resistor loops read all of them for
								// each contact.
								double[] matrixin0=new double[128];
								double[] matrixout0=new double[128];
								int[] matrixwrite0=new int[128];
								double[] matrixin4=new double[128];
								double[] matrixout4=new double[128];
								int[] matrixwrite4=new int[128];
								double[] matrixin1=new double[128];
								double[] matrixout1=new double[128];
								int[] matrixwrite1=new int[128];
								int bidon=getintproperty(i,0x50000026);//conect spring ?
								int integ=getintproperty(i,0x50000025);//integration type
								{
									int xx=0,yy=0,yyy=0;
									GetObjectPos(i,ref xx,ref yy,ref yyy);
									uint tx=0,ty=0;
									GetObjectSize(i,ref tx,ref ty);
									// Size and contact coordinates are divided by 10, each contact
									// is rotated by the object's rotation yyy and offset by its
									// position. The results overwrite connexionx/connexiony for
									// the loops below.
									tx/=10;ty/=10;
									int[] nconnexions2=new int[1];
									asiobjs[i].getconnexion___(ref nconnexions2,ref connexiontype,ref connexionx,ref connexiony);
									for (int ii=0;ii<nconnexions2[0];ii++) {
										int izi=(int)(connexionx[ii]/10);
										int izi2=(int)(connexiony[ii]/10);
										rotatepoint_((uint)yyy,ref izi,ref izi2,tx,ty);
										izi+=xx;
										izi2+=yy;
										connexionx[ii]=izi;
										connexiony[ii]=izi2;
									}
									
									if (bidon!=0) {
										// szeled is the control value passed to calcpropvalve, and
										// integ is passed as its model.
										double szeled=getdoubleproperty(i,0x50000028);//spring hold power

										setintproperty(i,0x50000021,2);//set level calcul HIGH
										setintproperty(i,0x50000022,0);//low
										asiobjs[i].run___(0,ref matrixin0,ref matrixout0,ref matrixwrite0);
										setintproperty(i,0x50000022,1);//high
										asiobjs[i].run___(0,ref matrixin4,ref matrixout4,ref matrixwrite4);
										if ((integ==4)||((integ>=6)&&(integ<=7))) {
											setintproperty(i,0x50000022,2);//
											asiobjs[i].run___(0,ref matrixin1,ref matrixout1,ref matrixwrite1);
										}
										setintproperty(i,0x50000021,1);//set level calcul back

										// Integration types 0, 2, 3 and 5 get two resistances, and
										// types 4, 6 and 7 get three. Types 1 and 8 emit nothing.
										switch (integ) {
											case 0://ASI_COC__MAINCHANNELTYPE_ZERO
											case 2://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE
											case 3://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE03
											case 5://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE3535
												double ress1=1e+8;//r1 = spr close
												double ress2=1e+8;//r2 = spr open
												double pos3=0;
												calcpropvalve(integ,(uint)i,szeled,ref ress1,ref ress2,ref pos3);
												//for sur ad-sim en z
												for (int ii=0;ii<nconnexions2[0];ii++) {
													if (connexiontype[ii]==3) {
														if (matrixwrite0[ii]==2) {
															// matrixout0[ii] holds, as a double, the index of
															// the contact that contact ii links to at level 0.
															// The resistor order joins the two, followed by its
															// resistance and the level tag 0.
															addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout0[ii]],connexiony[(int)matrixout0[ii]],2,true);
															nadd++;
															System.Array.Copy(BitConverter.GetBytes(ress1),0,gbb,n,8);n+=8;//resistance
															System.Array.Copy(BitConverter.GetBytes(0.0),0,gbb,n,8);n+=8;//0 R to close
															if (n!=sizs[rs++]) {
																UnityEngine.Debug.LogError("error#4564215");
																return -1;
															}
														}
														if (matrixwrite4[ii]==2) {
															// Same for level 1, using matrixout4 and tag 1.
															addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout4[ii]],connexiony[(int)matrixout4[ii]],2,true);
															nadd++;
															System.Array.Copy(BitConverter.GetBytes(ress2),0,gbb,n,8);n+=8;//resistance
															System.Array.Copy(BitConverter.GetBytes(1.0),0,gbb,n,8);n+=8;//1 R to open
															if (n!=sizs[rs++]) {
																UnityEngine.Debug.LogError("error#148128");
																return -1;
															}
														}
													}
												}
												break;
											case 1://ASI_COC__MAINCHANNELTYPE_NORMALOPEN
												break;
											case 4://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE01
											case 6://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE02
											case 7://ASI_COC__MAINCHANNELTYPE_NORMALCLOSE3565
												double ress4=1e+8;//r1 = spr close
												double ress5=1e+8;//r2 = spr open
												double ress6=1e+8;//r3 = inter
												calcpropvalve(integ,(uint)i,szeled,ref ress4,ref ress5,ref ress6);
												//for sur ad-sim en z
												for (int ii=0;ii<nconnexions2[0];ii++) {
													if (connexiontype[ii]==3) {
														if (matrixwrite0[ii]==2) {
															addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout0[ii]],connexiony[(int)matrixout0[ii]],2,true);
															nadd++;
															System.Array.Copy(BitConverter.GetBytes(ress4),0,gbb,n,8);n+=8;//resistance
															System.Array.Copy(BitConverter.GetBytes(0.0),0,gbb,n,8);n+=8;//0 R to close
															if (n!=sizs[rs++]) {
																UnityEngine.Debug.LogError("error#882473");
																return -1;
															}
														}
														if (matrixwrite4[ii]==2) {
															addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout4[ii]],connexiony[(int)matrixout4[ii]],2,true);
															nadd++;
															System.Array.Copy(BitConverter.GetBytes(ress5),0,gbb,n,8);n+=8;//resistance
															System.Array.Copy(BitConverter.GetBytes(1.0),0,gbb,n,8);n+=8;//1 R to open
															if (n!=sizs[rs++]) {
																UnityEngine.Debug.LogError("error#149128");
																return -1;
															}
														}
														if (matrixwrite1[ii]==2) {
															// Same for level 2, using matrixout1 and tag 2; only
															// integration types 4, 6 and 7 ran this level.
															addyo(reason,i,ref gbb,ref n,Y_HRESISTOR,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout1[ii]],connexiony[(int)matrixout1[ii]],2,true);
															nadd++;
															System.Array.Copy(BitConverter.GetBytes(ress6),0,gbb,n,8);n+=8;//resistance
															System.Array.Copy(BitConverter.GetBytes(2.0),0,gbb,n,8);n+=8;//2 R to interm if any !
															if (n!=sizs[rs++]) {
																UnityEngine.Debug.LogError("error#148428");
																return -1;
															}
														}
													}
												}
												break;
											case 8://ASI_COC__MAINCHANNELTYPE_SELECTOR
												break;
											default:
												break;
										}
									} else {
										// Without a spring, each type-3 contact marked 2 becomes a
										// plain wire order to the contact it links to.
										asiobjs[i].run___(0,ref matrixin0,ref matrixout0,ref matrixwrite0);
										int bidon2=getintproperty(i,0x50000026);//conect spring ?
										for (int ii=0;ii<nconnexions2[0];ii++) {
											if ((connexiontype[ii]==3)&&(matrixwrite0[ii]==2)) {
												addyo(reason,i,ref gbb,ref n,Y_HWIRE,i,connexionx[ii],connexiony[ii],connexionx[(int)matrixout0[ii]],connexiony[(int)matrixout0[ii]],0,true);
												nadd++;
												if (n!=sizs[rs++]) {
													UnityEngine.Debug.LogError("error#895473");
													return -1;
												}
											}
										}
									}
								}
								continue;
							}
							
							default:
								UnityEngine.Debug.LogError("unknow ty7:"+cr5.ToString("X"));
								continue;
						}
					}
				}

				// The emitted orders must equal the counted total, and the end offset must equal
				// the reserved size, before anything is written.
				if (nadd!=unic) {
					UnityEngine.Debug.LogError("initvaldalor error #101");
					return -101;
				}
				if (siz!=n) {
					UnityEngine.Debug.LogError("initvaldalor error #100");
					return -100;
				}
				
				/* on envoi et on prepare la reception */
				writepipeclient((uint)n,gbb);
				n=0;
				yphase=1;
			}
			return 0;
		}

		private long getmatrixnum(int x,int y)
		{
			// The key is y shifted left by MAXCONTACT bits, ORed with x; for example x=3 and y=2
			// give (2<<MAXCONTACT)|3. Returns the key when asimatrix holds an item there, else -1.
			ulong xx=(uint)y;
			xx<<=MAXCONTACT;
			xx|=(uint)x;
			asimatrixitem v;
			if (asimatrix.TryGetValue(xx,out v)) return (long)xx;
			return -1;
		}

		/* collect all connexion liked to same matrix item on direction start 1:from 2:to */
		private void collecttimeagregamatrix(uint lastwrite,uint linknum,int start,ref double cumul,ref int nvalue)
		{
			// Picks the point at one end of link linknum: start 1 selects the first end, any other
			// value the second. Reachable live links are then followed recursively through shared
			// points.
			int x,y;
			if (start==1) {
				x=asimatrixconnexions[(int)linknum].x1;
				y=asimatrixconnexions[(int)linknum].y1;
			} else {
				x=asimatrixconnexions[(int)linknum].x2;
				y=asimatrixconnexions[(int)linknum].y2;
			}
			long n=getmatrixnum(x,y);
			if (n>=0) {/* already exist */
				// A point adds to cumul and nvalue only if its lastwrite equals the given step:
				// two written points holding 3 and 5 give cumul+8 and nvalue+2.
				if (asimatrix[(ulong)n].lastwrite==lastwrite) {/* in write check */
					cumul+=asimatrix[(ulong)n].curvalue;
					nvalue++;
				}
			} else {/* not created */
				asimatrixitem mi=new asimatrixitem();
				mi.curvalue=0;
				mi.curvalue2=0;
				mi.nfuturevalues=0;
				mi.technologie=asimatrixconnexions[(int)linknum].technologie;
				mi.x=x;
				mi.y=y;
				// A missing point is created with lastwrite one below the step, so it is
				// registered but not counted as written in this step.
				mi.lastwrite=(int)lastwrite-1;
				mi.lastaccess=GetTickCount();
				n=(uint)y;
				n<<=MAXCONTACT;
				n|=(uint)x;
				asimatrix.Add((ulong)n,mi);
			}
			// The point's key is appended on each visit. nmatrixagrega and nconnexionagrega keep
			// growing across the whole recursion and are not reset here.
			matrixagrega[nmatrixagrega++]=(ulong)n;
			int len=asimatrixconnexions.Count;
			for (int i=0;i<len;i++) {
				// Links already recorded in connexionagrega are skipped, which stops the recursion
				// from cycling. A link touching the point at its first end is followed to its
				// second end, and one touching it at its second end is followed to its first.
				if ((i!=linknum)&&(asimatrixconnexions[i].pleasedestroy==0)) {
					bool alreadycounted=false;
					uint i2,nconnexions2=nconnexionagrega;
					for (i2=0;i2<nconnexions2;i2++) if (i==connexionagrega[i2]) {alreadycounted=true;break;}
					if (alreadycounted) continue;
					if ((asimatrixconnexions[i].x1==x)&&(asimatrixconnexions[i].y1==y)) {
						connexionagrega[nconnexionagrega++]=(uint)i;
						collecttimeagregamatrix(lastwrite,(uint)i,2,ref cumul,ref nvalue);
					}
					if ((asimatrixconnexions[i].x2==x)&&(asimatrixconnexions[i].y2==y)) {
						connexionagrega[nconnexionagrega++]=(uint)i;
						collecttimeagregamatrix(lastwrite,(uint)i,1,ref cumul,ref nvalue);
					}
				}
			}
		}
	}
}
