internal partial class asi_valvepneu : lorvenor.asi.asiobj
{
  /// <summary>
  /// Sequential layout with 8-byte packing gives D a fixed unmanaged image; dllinit___ sizes the
  /// block from it and validatedata___ copies through it, so adding, removing or reordering fields
  /// changes that image.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
  public class datas {public int posx___;
public int posy___;
public int rotation___;
public uint largeur___;
public uint hauteur___;
public uint drive1___;
/// <summary>
/// ByValArray with SizeConst 512 embeds the text inline as a fixed 512-element buffer rather than a
/// pointer; dllinit___ creates arrays of that length.
/// </summary>
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] drive1elecmecsymbol___;
public int drive1elecmecvalue___;
public int drive1pneuvalue___;
public uint drive2___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] drive2elecmecsymbol___;
public int drive2elecmecvalue___;
public int drive2pneuvalue___;
public uint selectionne___;
public uint etat___;
public uint visuetat1___;
public uint valve1___;
public uint valve2___;
public uint visuetat2___;
public uint visuetat3___;
public int quickread1___;
public int quickread2___;
public uint instance___;
public uint num___;
public uint valve3___;
public uint model___;
public uint visuetat4___;
public uint visuetat5___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] desi___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] ref___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] fourni___;
public uint visuelec21___;
public uint visuelec31___;
public uint visuelec22___;
public uint visuelec32___;
public uint driveb1___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] driveb1elecmecsymbol___;
public int driveb1elecmecvalue___;
public int driveb1pneuvalue___;
public uint driveb2___;
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 512)]
public char[] driveb2elecmecsymbol___;
public int driveb2elecmecvalue___;
public int driveb2pneuvalue___;
public uint pneucmdpos1___;
public uint pneucmdpos2___;
public uint eleccmdpos1___;
public uint eleccmdpos2___;
public uint pneucmdposb1___;
public uint pneucmdposb2___;
public uint eleccmdposb1___;
public uint eleccmdposb2___;
public uint visuelecb21___;
public uint visuelecb31___;
public uint visuelecb22___;
public uint visuelecb32___;
public int quickreadb1___;
public int quickreadb2___;
public int mec2apos1x___;
public int mec2apos1y___;
public int mec2apos2x___;
public int mec2apos2y___;
public int mec2bpos1x___;
public int mec2bpos1y___;
public int mec2bpos2x___;
public int mec2bpos2y___;
public int internaletat1___;
public int internaletat2___;
public double openprc1___;
public double openprc2___;
public int unit___;
public double seuilpneu1A___;
public double seuilpneu2A___;
public double seuilpneu1B___;
public double seuilpneu2B___;
public int sunit___;
public int proportionnal___;
public float petat___;
public uint hwndslider___;
public uint visuetat6___;
/// <summary>
/// Sixteen doubles held inline; getproperties___ reads element 0 for PR_C.
/// </summary>
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,SizeConst = 16)]
public double[] rs___;
public float flux___;
public int lastevent___;
public uint valve4___;
public uint lastetat___;
public int valdalor_e___;
public int valdalor___;
public int pleaseredraw___;
};
  /// <summary>
  /// The one state record of this object, returned by getD and copied to and from acodata by
  /// validatedata___.
  /// </summary>
  public asi_valvepneu.datas D = (new asi_valvepneu.datas());

  private decimal[,] group = new decimal[8, 8];
  private uint[] lgroup = new uint[8];

  /// <summary>
  /// Empty type; getconf___ returns a fresh instance of it.
  /// </summary>
  private class properties {
  }

/// <summary>
/// Fills parallel arrays per port: connexiontype, connexionsx and connexionsy at index i, with the
/// running count in nconnexion[0]. The model switch writes the fluid ports along y 0 and y 60 and
/// sets the count; a model with no case keeps the count the caller passed in. Drive ports are then
/// appended at the current count and their indices stored in the D cmdpos fields, so the append
/// order fixes those indices. The non-proportional branch can add up to 8 ports, so model 7 can
/// reach 14 entries and the arrays must hold that many.
/// </summary>
public override void getconnexion___( /*sortieobligatoire*/ ref int[] nconnexion, /*sortieobligatoire*/ ref int[] connexiontype, /*sortieobligatoire*/ ref decimal[] connexionsx, /*sortieobligatoire*/ ref decimal[] connexionsy)
{
switch (D.model___) {
default:
break;
case 2://Symétrique 2Sor+1Alim
nconnexion[0] = 2;
connexiontype[0] = 1;
connexionsx[0] = (decimal)60;
connexionsy[0] = (decimal)0;
connexiontype[1] = 1;
connexionsx[1] = (decimal)60;
connexionsy[1] = (decimal)60;
break;
case 0://Symétrique 2Sor+1Alim+12
nconnexion[0] = 3;
connexiontype[0] = 1;
connexionsx[0] = (decimal)60;
connexionsy[0] = (decimal)0;
connexiontype[1] = 1;
connexionsx[1] = (decimal)60;
connexionsy[1] = (decimal)60;
connexiontype[2] = 1;
connexionsx[2] = (decimal)90;
connexionsy[2] = (decimal)60;
break;
case 1://Assymétrique 2Sor+1Alim+12
nconnexion[0] = 3;
connexiontype[0] = 1;
connexionsx[0] = (decimal)110;
connexionsy[0] = (decimal)0;
connexiontype[1] = 1;
connexionsx[1] = (decimal)110;
connexionsy[1] = (decimal)60;
connexiontype[2] = 1;
connexionsx[2] = (decimal)140;
connexionsy[2] = (decimal)60;
break;
case 3://Symétrique 2Sorties+2Alim
nconnexion[0] = 4;
connexiontype[0] = 1;
connexionsx[0] = (decimal)60;
connexionsy[0] = (decimal)0;
connexiontype[1] = 1;
connexionsx[1] = (decimal)90;
connexionsy[1] = (decimal)0;
connexiontype[2] = 1;
connexionsx[2] = (decimal)60;
connexionsy[2] = (decimal)60;
connexiontype[3] = 1;
connexionsx[3] = (decimal)90;
connexionsy[3] = (decimal)60;
break;
case 4://Assymétrique 2Sorties+2Alim
nconnexion[0] = 4;
connexiontype[0] = 1;
connexionsx[0] = (decimal)110;
connexionsy[0] = (decimal)0;
connexiontype[1] = 1;
connexionsx[1] = (decimal)140;
connexionsy[1] = (decimal)0;
connexiontype[2] = 1;
connexionsx[2] = (decimal)110;
connexionsy[2] = (decimal)60;
connexiontype[3] = 1;
connexionsx[3] = (decimal)140;
connexionsy[3] = (decimal)60;
break;
case 5://Symétrique 3Sor+1Alim
nconnexion[0] = 5;
connexiontype[0]=1; connexionsx[0]=70; connexionsy[0]=0;
connexiontype[1]=1; connexionsx[1]=110; connexionsy[1]=0;
connexiontype[2]=1; connexionsx[2]=70; connexionsy[2]=60;
connexiontype[3]=1; connexionsx[3]=90; connexionsy[3]=60;
connexiontype[4]=1; connexionsx[4]=110; connexionsy[4]=60;
break;
case 6://Assymétrique 3Sor+1Alim
nconnexion[0] = 5;
connexiontype[0]=1; connexionsx[0]=130; connexionsy[0]=0;
connexiontype[1]=1; connexionsx[1]=170; connexionsy[1]=0;
connexiontype[2]=1; connexionsx[2]=130; connexionsy[2]=60;
connexiontype[3]=1; connexionsx[3]=150; connexionsy[3]=60;
connexiontype[4]=1; connexionsx[4]=170; connexionsy[4]=60;
break;
case 8://Assymétrique 3Sorties 2Alim
nconnexion[0] = 5;
connexiontype[0]=1; connexionsx[0]=190; connexionsy[0]=0;
connexiontype[1]=1; connexionsx[1]=230; connexionsy[1]=0;
connexiontype[2]=1; connexionsx[2]=190; connexionsy[2]=60;
connexiontype[3]=1; connexionsx[3]=210; connexionsy[3]=60;
connexiontype[4]=1; connexionsx[4]=230; connexionsy[4]=60;
break;
case 7://Symétrique 4Sorties
nconnexion[0] = 6;
connexiontype[0]=1; connexionsx[0]=130; connexionsy[0]=0;
connexiontype[1]=1; connexionsx[1]=150; connexionsy[1]=0;
connexiontype[2]=1; connexionsx[2]=170; connexionsy[2]=0;
connexiontype[3]=1; connexionsx[3]=130; connexionsy[3]=60;
connexiontype[4]=1; connexionsx[4]=150; connexionsy[4]=60;
connexiontype[5]=1; connexionsx[5]=170; connexionsy[5]=60;
break;
}
// Proportional mode adds ports only for drives of type 3, all of connection type 2, recorded in
// the eleccmdpos fields. An a-side drive sits at y 30, or y 20 when the matching b-side drive is
// set, so both fit with the b-side port at y 40.
if(D.proportionnal___!=0) {
if(D.drive1___==3) {
connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) (D.driveb1___==0 ? 30 : 20);
connexiontype[nconnexion[0]] = 2;D.eleccmdpos1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if(D.driveb1___==3) {
connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) 40;
connexiontype[nconnexion[0]] = 2;D.eleccmdposb1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
// The offset t is a uint, so for model 2 t -= 20 wraps and 170+t comes back to 150 in the default
// unchecked context; models 0 and 3 give 180, 1 and 4 give 280, 5 gives 210, 6 and 7 give 330, 8
// gives 390, any other model 170.
if(D.drive2___==3) {
{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) (D.driveb2___==0 ? 30 : 20);
connexiontype[nconnexion[0]] = 2;D.eleccmdpos2___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if(D.driveb2___==3) {
{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) 40;
connexiontype[nconnexion[0]] = 2;D.eleccmdposb2___ = (uint) nconnexion[0];nconnexion[0]+=1;}
}else
{
// Drive types 3, 7, 8 and 9 add a type 1 port and type 6 a type 3 port, both at x -30, recorded in
// pneucmdpos1. E.g. model 0 yields ports 0 to 2, so drive1 3 with driveb1 0 adds port 3 at (-30,
// 30), pneucmdpos1 becomes 3 and the count 4.
if((D.drive1___==3) | (D.drive1___==7) | (D.drive1___==8) | (D.drive1___==9)) {
connexiontype[nconnexion[0]] = 1;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) (D.driveb1___==0 ? 30 : 20);
D.pneucmdpos1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if((D.drive1___==6)) {
connexiontype[nconnexion[0]] = 3;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) (D.driveb1___==0 ? 30 : 20);
D.pneucmdpos1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
// The right-hand drive takes its x from a per-model table (model 2: 160, 0 and 3: 180, 1 and 4:
// 280, 5: 220, 6 and 7: 340, 8: 460); its type is 1, except drive type 6 which gives 3.
if((D.drive2___==3) | (D.drive2___==7) | (D.drive2___==8) | (D.drive2___==9) | (D.drive2___==6)) {
if((D.drive2___==3) | (D.drive2___==7) | (D.drive2___==8) | (D.drive2___==9)) {connexiontype[nconnexion[0]] = 1;}else{connexiontype[nconnexion[0]] = 3;}
if((D.model___==2)) {connexionsx[nconnexion[0]] = (decimal) 160;}
if((D.model___==0) | (D.model___==3)) {connexionsx[nconnexion[0]] = (decimal) 180;}
if((D.model___==1) | (D.model___==4)) {connexionsx[nconnexion[0]] = (decimal) 280;}
if((D.model___==5)) {connexionsx[nconnexion[0]] = (decimal) 220;}
if((D.model___==6)) {connexionsx[nconnexion[0]] = (decimal) 340;}
if((D.model___==8)) {connexionsx[nconnexion[0]] = (decimal) 460;}
if((D.model___==7)) {connexionsx[nconnexion[0]] = (decimal) 340;}
connexionsy[nconnexion[0]] = (decimal) (D.driveb2___==0 ? 30 : 20);
D.pneucmdpos2___ = (uint) nconnexion[0];nconnexion[0]+=1;}
// Drive type 12 adds a pair of type 2 ports on the left, 40 units apart (y 10 and 50, or 0 and 40
// when driveb1 is set); only the first index is recorded, so the second is eleccmdpos1 + 1.
if((D.drive1___==12)) {
connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) (D.driveb1___==0 ? 10 : 0);
connexiontype[nconnexion[0]] = 2;D.eleccmdpos1___ = (uint) nconnexion[0];nconnexion[0]+=1;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) (D.driveb1___==0 ? 50 : 40);
connexiontype[nconnexion[0]] = 2;nconnexion[0]+=1;}
// The same pair on the right side, both placed with the wrapping x offset worked out as in the
// proportional branch.
if((D.drive2___==12)) {
{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) (D.driveb2___==0 ? 10 : 0);
connexiontype[nconnexion[0]] = 2;D.eleccmdpos2___ = (uint) nconnexion[0];nconnexion[0]+=1;{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) (D.driveb2___==0 ? 50 : 40);
connexiontype[nconnexion[0]] = 2;nconnexion[0]+=1;}
// The b-side drives repeat the a-side rules at fixed heights: single ports at y 40 and type 12
// pairs at y 20 and 60.
if((D.driveb1___==3) | (D.driveb1___==7) | (D.driveb1___==8) | (D.driveb1___==9)) {
connexiontype[nconnexion[0]] = 1;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) 40;
D.pneucmdposb1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if((D.driveb1___==6)) {
connexiontype[nconnexion[0]] = 3;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) 40;
D.pneucmdposb1___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if((D.driveb2___==3) | (D.driveb2___==7) | (D.driveb2___==8) | (D.driveb2___==9) | (D.driveb2___==6)) {
if((D.driveb2___==3) | (D.driveb2___==7) | (D.driveb2___==8) | (D.driveb2___==9)) {connexiontype[nconnexion[0]] = 1;}else{connexiontype[nconnexion[0]] = 3;}
if((D.model___==2)) {connexionsx[nconnexion[0]] = (decimal) 160;}
if((D.model___==0) | (D.model___==3)) {connexionsx[nconnexion[0]] = (decimal) 180;}
if((D.model___==1) | (D.model___==4)) {connexionsx[nconnexion[0]] = (decimal) 280;}
if((D.model___==5)) {connexionsx[nconnexion[0]] = (decimal) 220;}
if((D.model___==6)) {connexionsx[nconnexion[0]] = (decimal) 340;}
if((D.model___==8)) {connexionsx[nconnexion[0]] = (decimal) 460;}
if((D.model___==7)) {connexionsx[nconnexion[0]] = (decimal) 340;}
connexionsy[nconnexion[0]] = (decimal) 40;
D.pneucmdposb2___ = (uint) nconnexion[0];nconnexion[0]+=1;}
if((D.driveb1___==12)) {
connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) 20;
connexiontype[nconnexion[0]] = 2;D.eleccmdposb1___ = (uint) nconnexion[0];nconnexion[0]+=1;connexionsx[nconnexion[0]] = (decimal) - 30;connexionsy[nconnexion[0]] = (decimal) 60;
connexiontype[nconnexion[0]] = 2;nconnexion[0]+=1;}
if((D.driveb2___==12)) {
{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) 20;
connexiontype[nconnexion[0]] = 2;D.eleccmdposb2___ = (uint) nconnexion[0];nconnexion[0]+=1;{uint t = (uint)0;switch (D.model___){default: break;case 2: t -= 20;break;case 0: case 3: t += 10;break;case 1: case 4: t += 110;break;case 5: t += 40;break;case 6: t += 160;break;case 8: t += 220;break;case 7: t += 160;break;} connexionsx[nconnexion[0]] = (decimal) (170+t);}connexionsy[nconnexion[0]] = (decimal) 60;
connexiontype[nconnexion[0]] = 2;nconnexion[0]+=1;}
}
}
/// <summary>
/// Writes the requested property into value and returns 1, or returns 0 for an id it does not
/// handle. PR_rotation always reports 0, while the id one above it reports D.rotation___; char
/// arrays go out as references, so a caller editing them edits D.
/// </summary>
public override int getproperties___(int propertie,/*sortieobligatoire*/ref object value)
	{
	switch (propertie) {
	default:return 0;
	case (int)lorvenor.asi.properties.asiobjp.PR_height:
value = (object) D.hauteur___;
return 1;
case (int)lorvenor.asi.properties.asiobjp.PR_rotation:
value = (object) 0;
return 1;
case (int)lorvenor.asi.properties.asiobjp.PR_width:
value = (object) D.largeur___;
return 1;
case (int)lorvenor.asi.properties.asiobjp.PR_pleaseredraw:
value = (object) D.pleaseredraw___;
return 1;
// Only when a drive yields the extra type 2 ports (type 3 in proportional mode, type 12 otherwise)
// does this return a fixed value and set valdalor_e___ to 1; otherwise it returns 0 and leaves
// value untouched.
case (int)lorvenor.asi.properties.asiobjp.PR_models:
if(D.proportionnal___!=0)
{
if((D.drive1___==3) | (D.drive2___==3) | (D.driveb1___==3) | (D.driveb2___==3)) {
value = (object) (3221225489u);
D.valdalor_e___ = 1;
return 1;
}
}else{
if((D.drive1___==12) | (D.drive2___==12) | (D.driveb1___==12) | (D.driveb2___==12)) {
value = (object) (3221225489u);
D.valdalor_e___ = 1;
return 1;
}
}
return 0;
// These getters report the drive type fields such as drive1___, whereas setproperties___ under the
// same ids writes the drive elecmecvalue fields.
case (int) lorvenor.asi.properties.pneu.PR_drive1__m:
value = (object) D.drive1___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_drive2__m:
value = (object) D.drive2___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb1__m:
value = (object) D.driveb1___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb2__m:
value = (object) D.driveb2___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_eleccmdpos1:
value = (object) D.eleccmdpos1___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_eleccmdpos2:
value = (object) D.eleccmdpos2___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_eleccmdposb1:
value = (object) D.eleccmdposb1___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_eleccmdposb2:
value = (object) D.eleccmdposb2___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_model:
value = (object) D.model___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_proportionnal:
value = (object) D.proportionnal___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_state:
value = (object) D.etat___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_petat:
value = (object) D.petat___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_selected:
value = (object) D.selectionne___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_posx:
value = (object) D.posx___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_rotation+1:
value = (object) D.rotation___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_posy:
value = (object) D.posy___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_ref:
value = (object) D.ref___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_desi:
value = (object) D.desi___;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_fourni:
value = (object) D.fourni___;
return 1;
// Q is a constant 1000 whatever the state; C narrows rs___[0] from double to float.
case (int) lorvenor.asi.properties.asiobjp.PR_Q:
{
float Q = (float)1000;
value = (object) Q;
return 1;}
case (int) lorvenor.asi.properties.asiobjp.PR_C:
{float C = (float)(D.rs___[0]);
value = (object) C;
return 1;}
case (int) lorvenor.asi.properties.pneu.PR_drive1elecmecsymbol:
value = (object) D.drive1elecmecsymbol___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_drive2elecmecsymbol:
value = (object) D.drive2elecmecsymbol___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb1elecmecsymbol:
value = (object) D.driveb1elecmecsymbol___;
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb2elecmecsymbol:
value = (object) D.driveb2elecmecsymbol___;
return 1;
	}
}

/// <returns>Returns 1 if the value is to be 'assigned'</returns>
	public override int setproperties___(int propertie,object value)
	{
	// Height and width are refused with 0. The (int) and (double) casts unbox, so value must hold
	// exactly that boxed type or an InvalidCastException follows; only PR_setpetat goes through
	// Convert.ToSingle and accepts other numeric types.
	switch (propertie) {
		default:return 0;
case (int)lorvenor.asi.properties.asiobjp.PR_height:
return 0;
case (int)lorvenor.asi.properties.asiobjp.PR_width:
return 0;
// Replaces all redraw bits, unlike the setters below, which only OR bits in.
case (int)lorvenor.asi.properties.asiobjp.PR_pleaseredraw:
D.pleaseredraw___ = (int) value;
return 1;
// A differing drive value raises redraw bit value 2; an equal value changes nothing but still
// returns 1.
case (int) lorvenor.asi.properties.pneu.PR_drive1__m:
if(D.drive1elecmecvalue___!=(int) value) {D.pleaseredraw___ |= 2; D.drive1elecmecvalue___ = (int) value;} 
return 1;
case (int) lorvenor.asi.properties.pneu.PR_drive2__m:
if(D.drive2elecmecvalue___!=(int) value){D.pleaseredraw___ |= 2; D.drive2elecmecvalue___ = (int) value;} 
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb1__m:
if(D.driveb1elecmecvalue___!=(int) value) {D.pleaseredraw___ |= 2; D.driveb1elecmecvalue___ = (int) value;} 
return 1;
case (int) lorvenor.asi.properties.pneu.PR_driveb2__m:
if(D.driveb2elecmecvalue___!=(int) value){D.pleaseredraw___ |= 2; D.driveb2elecmecvalue___ = (int) value;} 
return 1;
// These state values raise redraw bits 1 and 2 (value 3) on change; e.g. etat 0 set to 1 stores 1
// and ORs in 3.
case (int) lorvenor.asi.properties.pneu.PR_setpetat:
if(D.petat___!=System.Convert.ToSingle(value)) {D.pleaseredraw___ |= 3;D.petat___ = System.Convert.ToSingle(value);}
return 1;
case (int) lorvenor.asi.properties.pneu.PR_setproportionnal:
if(D.proportionnal___!=(int) value) {D.pleaseredraw___ |= 3;D.proportionnal___ = (int) value;}
return 1;
case (int) lorvenor.asi.properties.pneu.PR_setstate:
if(D.etat___ != (int) value) {D.pleaseredraw___ |= 3;D.etat___ = (uint) (int) value;}
return 1;

case (int) lorvenor.asi.properties.asiobjp.PR_posx:
D.posx___ = (int) value;
return 1;

case (int) lorvenor.asi.properties.asiobjp.PR_rotation+1:
D.rotation___ = (int) value;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_posy:
D.posy___ = (int) value;
return 1;

case (int) lorvenor.asi.properties.asiobjp.PR_selected:
D.selectionne___ = (uint) (int) value;
return 1;

// The caller's array is stored as it is, not copied into the existing 512-element buffer.
case (int) lorvenor.asi.properties.asiobjp.PR_ref:
D.ref___ = (char[]) value;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_desi:
D.desi___ = (char[]) value;
return 1;
case (int) lorvenor.asi.properties.asiobjp.PR_fourni:
D.fourni___ = (char[]) value;
return 1;

case (int) lorvenor.asi.properties.asiobjp.PR_unit:
D.unit___ = (int) value;
return 1;

case (int) lorvenor.asi.properties.asiobjp.PR_flux:
D.flux___ = (float) ((double)value);return 1;

// These symbol setters store the array but break out to the final return 0, unlike the other
// accepted properties.
case (int) lorvenor.asi.properties.pneu.PR_drive1elecmecsymbol:
D.drive1elecmecsymbol___ = (char[]) value;
break;
case (int) lorvenor.asi.properties.pneu.PR_drive2elecmecsymbol:
D.drive2elecmecsymbol___ = (char[]) value;
break;
case (int) lorvenor.asi.properties.pneu.PR_driveb1elecmecsymbol:
D.driveb1elecmecsymbol___ = (char[]) value;
break;
case (int) lorvenor.asi.properties.pneu.PR_driveb2elecmecsymbol:
D.driveb2elecmecsymbol___ = (char[]) value;
break;
}
return 0;
}

/// <summary>
/// Turns mouse events into a new etat. The event is stored in lastevent___ before the proportional
/// check, so proportional valves record events but never change state here. a to d hold the four
/// drive types; zones 0 to 3 are checked against a to d in that order, and zone -1 is handled only
/// on button down.
/// </summary>
public override void mouseevent___(int _event,int zone)
	{
var a = (int) D.drive1___;
var b = (int) D.drive2___;
var c = (int) D.driveb1___;
var d = (int) D.driveb2___;
D.lastevent___ = _event;
if(D.proportionnal___!=0)return;
switch (_event) {
default:break;
case (int) lorvenor.asi.events.mouse.LBUTTONDOWN:
switch (zone)
{
// A press on zone -1 steps the state: models 0, 2, 3 and 5 toggle 0/1, models 1, 4, 6 and 7 cycle
// 0, 1, 2, 0, and model 8 cycles 0 to 3; e.g. model 4 at state 2 goes to 0.
case -1:
if((D.model___==2) | (D.model___==0) | (D.model___==3) |(D.model___==5)) 
D.etat___ = (uint) (D.etat___!=0 ? 0 : 1);
if((D.model___==1) | (D.model___==4) | (D.model___==6) |(D.model___==7)) 
D.etat___ = (uint) (D.etat___==0 ? 1 : (D.etat___==1 ? 2 : 0));
if((D.model___==8))D.etat___ = (uint)(D.etat___ == 0 ? 1 : (D.etat___ == 1 ? 2 : (D.etat___ == 2 ? 3 : 0)));
break;	
default : break;
}	
break;
case (int) lorvenor.asi.events.mouse.LBUTTONUP:
// On release, models 1, 4, 6, 7 and 8 return to state 2 unless drive1 is type 10 or 17, which
// keeps the state.
if((D.model___==1) | (D.model___==4) | (D.model___==6) |(D.model___==8) | (D.model___==7)) {
switch (a) {case 10: break;case 17: break; default: D.etat___ = 2;break;}}
// For the two-state models, types 2 or 19 on the zone's drive drop the state to 0 only if drive2
// or driveb2 is type 1 or 18; otherwise drive1 or driveb1 of type 1 or 18 sets state 1.
if((D.model___==2) | (D.model___==0) | (D.model___==3) |(D.model___==5)) {
switch (zone)
{
case 0:
{
if((a==2) | (a==19))
{if((b==1) | (d==1) | (b==18) | (d==18))
{D.etat___ = 0;return;}}
else
if((a==1) | (c==1) | (a==18) | (c==18))
{D.etat___ = 1;return;}
}break;
case 1:
{
if((b==10) | (b==17)) {D.etat___ = (uint) (D.etat___!=0 ? 0 : 1);return;}
if((a==1) | (c==1) | (a==18) | (c==18))
{D.etat___ = 1;return;}
}break;
case 2:
{
// Zone 2 toggles without returning, so the checks below can still override it; e.g. driveb1 type
// 10 with drive1 type 1 toggles and then sets state 1.
if((c==10) | (c==17))D.etat___ = (uint) (D.etat___!=0 ? 0 : 1);
if((c==2) | (c==19))
{if((d==1) | (b==1) | (d==18) | (b==18))
{D.etat___ = 0;return;}}
else
if((c==1) | (a==1) | (c==18) | (a==18))
{D.etat___ = 1;return;}
}break;
case 3:
{
if((d==10) | (d==17))D.etat___ = (uint) (D.etat___!=0 ? 0 : 1);
if((c==1) | (a==1) | (c==18) | (a==18))
{D.etat___ = 1;return;}
}break;
default:break;		
	}
}
break;
	case (int) lorvenor.asi.events.mouse.LBUTTONDBLCLK:
// Double click: drive type 2 or 19 on zone 0 or 2 forces state 1; types 10 and 17 on zone 0 cycle
// the state as a body press does, other types set 0; zones 1 and 3 set 0 unless their drive is
// type 10 or 17.
switch (zone)
{
case 0:
if((a==2) | (a==19)) {D.etat___ = 1;return;}
if((a==10) | (a==17)) {
if((D.model___==2) | (D.model___==0) | (D.model___==3) | (D.model___==5))
{D.etat___ = (uint) (D.etat___!=0 ? 0 : 1);
// Only drive1 type 10 on a two-state model with a non-empty symbol pushes the new state out
// through quickvarwrite.
if(a==10)
if(D.drive1elecmecsymbol___[0]!=0) quickvarwrite(D.drive1elecmecsymbol___, (int) D.etat___);
return;}
if((D.model___==8))
{
D.etat___ = (uint)(D.etat___ == 0 ? 1 : (D.etat___ == 1 ? 2 : (D.etat___ == 2 ? 3 : 0)));
return;
}
D.etat___ = (uint) (D.etat___==0 ? 1 : (D.etat___==1 ? 2 : 0));
return;
}
switch (a) {case 10: break;case 17: break; default: D.etat___ = 0;return;}
break;
case 1:
switch (b) {case 10: break;case 17: break; default: D.etat___ = 0;return;}
break;
case 2:
if((c==2) | (c==19)) {D.etat___ = 1;return;}
switch (c) {case 10: break;case 17: break; default: D.etat___ = 0;return;}
break;
case 3:
switch (d) {case 10: break;case 17: break; default: D.etat___ = 0;return;}
break;
}
break;
}
}

public override void	setexternals___(uint num)
	{
	D.num___	= num;
	}

/// <summary>
/// Sets the defaults, allocates an unmanaged block the size of D's marshaled image, reports that
/// size through datasize and returns the block's address, which validatedata___ uses later. The
/// visuetat fields start at uint.MaxValue and the valve fields at 0 to 3.
/// </summary>
public override nint dllinit___(lorvenor.asi asi,ref uint datasize)
	{
	gasi	= asi;
	D.largeur___ = 150;
	D.hauteur___ = 60;
	D.drive1___ = 0;D.drive2___ = 0;D.selectionne___ = 0;D.etat___ = 0;
	D.petat___ = 0f;
	D.visuetat1___ = uint.MaxValue;
	D.visuetat2___ = uint.MaxValue;D.visuetat3___ = uint.MaxValue;
	D.visuetat4___ = uint.MaxValue;D.visuetat5___ = uint.MaxValue;
	D.visuetat6___ = uint.MaxValue;
	D.valve1___ = 0;D.valve2___ = 1;D.valve3___ = 2;D.valve4___ = 3;
	D.model___ = 0;
	D.openprc1___ = 10;D.openprc2___ = 10;
	D.seuilpneu1A___ = 800;D.seuilpneu2A___ = 800;D.seuilpneu1B___ = 800;D.seuilpneu2B___ = 800;
	D.hwndslider___ = (uint)0;
	// SizeOf follows the StructLayout and MarshalAs attributes, so each 512-element array and the
	// 16 doubles count at their fixed sizes.
	datasize = (uint) System.Runtime.InteropServices.Marshal.SizeOf(D);
    acodata = (nint)System.Runtime.InteropServices.Marshal.AllocHGlobal((int) datasize);
    System.Runtime.InteropServices.Marshal.StructureToPtr(D, acodata, false);
		
	D.drive1elecmecsymbol___ = new char[512];
	D.drive1elecmecsymbol___[0] = (char)0;
	D.drive2elecmecsymbol___ = new char[512];
	D.drive2elecmecsymbol___[0] = (char)0;
	D.desi___ = new char[512];
	D.ref___ = new char[512];
	D.fourni___=new char[512];
	D.driveb1elecmecsymbol___ = new char[512];
	D.driveb2elecmecsymbol___ = new char[512];
	
	D.rs___ = new double[16];
	
	return acodata;
	}

/// <summary>
/// read true writes D into the unmanaged block; false refills D's fields from it. dllinit___ must
/// run first so that acodata points at a block of the right size.
/// </summary>
public override void validatedata___(bool read)
	{
	if (read==true) System.Runtime.InteropServices.Marshal.StructureToPtr(D, acodata, false);
	else System.Runtime.InteropServices.Marshal.PtrToStructure(acodata, D);
	}
}
