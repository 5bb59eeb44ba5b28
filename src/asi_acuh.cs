/*
 * Draws a rounded 20 by 80 outline with one of three inner marks, plus a vertical level bar, and
 * gives one connector at the bottom of a short stub. The level is not computed here; it arrives
 * through setproperties___ as REMPLISSAGE, is scaled to 0 to 100, and sets bit 2 of
 * pleaseredraw___, which visudraw___ clears as it redraws the bar. All state lives in D. D is
 * copied into the unmanaged block made by dllinit___ and back again by validatedata___, so
 * dllinit___ must run before any validatedata___ call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class asi_acuh : lorvenor.asi.asiobj
{
	/// <summary>
	/// Sequential layout with Pack 8 makes Marshal.SizeOf(D) and both copies follow this field
	/// order, with each char array stored inline as exactly 512 elements.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public class datas
	{
		public Int32 posx___;
		public Int32 posy___;
		public UInt32 rotation___;
		public UInt32 largeur___;
		public UInt32 hauteur___;
		public Int32 selectionne___;
		public UInt32 model___;
		public Int32 etat1___;
		public Int32 etat2___;
		public Double seuilpression___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[]desi___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[]ref___;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		public char[]fourni___;
		public Double fetat1___;
		public UInt32 color___;
		public Int32 unit___;
		public UInt32 remplissage___;
		/// <summary>
		/// Bit set: draw___ clears bit 1 and visudraw___ clears bit 2, while setconf___ raises bits
		/// 1, 2, 4 and 8 together.
		/// </summary>
		public Int32 pleaseredraw___;
	}

public datas D = new datas();

public override object getD() { return D; }
private class properties
{
}

public const int NMODELS = 3;
/// <summary>
/// Counts animate___ calls between two toggles of etat1___.
/// </summary>
private Int32 gcount___ = 0;

///////////////////////////////////////////////////////

public override void draw___(lorvenor.asi.gdiobj staticpen,lorvenor.asi.gdiobj mobilpen,lorvenor.asi.gdiobj connexionpen, int rotation)
{
// Only bit 1 is cleared, so a pending level redraw in bit 2 stays requested for visudraw___.
D.pleaseredraw___ &= ~((Int32)1);

lorvenor.asi.resetminmax();

SelectObject(staticpen);
// Every model draws the 20 by 80 outline with 15-unit corners and the stub from y 80 to 90, which
// ends at getconnexion___'s point; the models differ only in the mark below the middle line at y
// 40.
switch (D.model___) {
case 0:
SelectObject(GetStockObject(lorvenor.asi.NULL_BRUSH));
SelectObject(staticpen);

RoundRect_(rotation,0, 0, 20, 80,15,15);
MoveToEx_(rotation, 10, 80, null);LineTo_(rotation, 10,  90);
MoveToEx_(rotation, 0, 40, null);LineTo_(rotation, 20,  40);
// Closed triangle with its apex at (10,40) and its base on y 60.
MoveToEx_(rotation, 10, 40, null);LineTo_(rotation, 18,  60);LineTo_(rotation, 2,  60);LineTo_(rotation, 10,  40);
break;
case 1:
SelectObject(GetStockObject(lorvenor.asi.NULL_BRUSH));
SelectObject(staticpen);

RoundRect_(rotation,0, 0, 20, 80,15,15);
MoveToEx_(rotation, 10, 80, null);LineTo_(rotation, 10,  90);
MoveToEx_(rotation, 0, 40, null);LineTo_(rotation, 20,  40);
// Three-sided shape from (2,40) down to y 60, across, and back up to (18,40).
MoveToEx_(rotation, 2, 40, null);LineTo_(rotation, 2, 60);LineTo_(rotation, 18, 60);LineTo_(rotation, 18, 40);
break;
case 2:
SelectObject(GetStockObject(lorvenor.asi.NULL_BRUSH));
SelectObject(staticpen);

RoundRect_(rotation,0, 0, 20, 80,15,15);
MoveToEx_(rotation, 10, 80, null);LineTo_(rotation, 10,  90);
MoveToEx_(rotation, 0, 40, null);LineTo_(rotation, 20,  40);
// Zigzag from (10,40) down to (5,70), alternating between x 15 and x 5 every 5 units.
MoveToEx_(rotation, 10, 40, null);LineTo_(rotation, 15,  45);LineTo_(rotation, 5,  50);LineTo_(rotation, 15,  55);LineTo_(rotation, 5,  60);LineTo_(rotation, 15,  65);LineTo_(rotation, 5,  70);
break;
}
}

///////////////////////////////////////////////////////

public override void visudraw___(lorvenor.asi.gdiobj truepen,lorvenor.asi.gdiobj falsepen,lorvenor.asi.gdiobj unknowpen, int rotation)
{
D.pleaseredraw___ &= ~((Int32)2);

UInt32 level;

// Models outside 0 to 2 draw nothing, yet bit 2 has already been cleared.
switch (D.model___) {
case 0:
case 1:
case 2:
// remplissage___ is read as 0 to 100: 50 gives 80 - 50*80/100 = 40, so falsepen covers y 0 to 40
// and truepen covers 40 to 80, filling from the bottom.
level = (UInt32)(80 - (D.remplissage___ * 80 / 100));
MoveToEx_(rotation, 10, 0, null);
SelectObject(falsepen);
LineTo_(rotation, 10, (decimal) level);
SelectObject(truepen);
LineTo_(rotation, 10, 80);
break;
}

}

///////////////////////////////////////////////////////

public override void animate___()
{
// Pre-increment makes every 20th call toggle; init___ leaves etat1___ at -1, which is non-zero, so
// the first toggle gives 0 and the next gives 1.
if (++gcount___ >= 20) {
	D.etat1___ = (D.etat1___ != 0)? 0 : 1;
	gcount___ = 0;
	}
}

public override void getconnexion___(ref Int32 [] nconnexion,ref Int32 [] connexiontype,ref decimal [] connexionsx, ref decimal [] connexionsy)
{
UInt32 n = 0;

switch (D.model___) {
	case 0:
	case 1:
	case 2:
		// Only slot 0 is written, so each array needs at least one element; (10,90) is the lower
		// end of the stub drawn by draw___.
		connexiontype[n] = (Int32)lorvenor.asi.connexion.FLORCONNECTOR;
		connexionsx[n]=(decimal)10;
		connexionsy[n]=(decimal)(0+90);
		n++;
		break;
	}

// The count is 1 for models 0 to 2 and 0 for any other model.
nconnexion[0]=(Int32)n;
}

#region dll stuffs --------------------------
///////////////////////////////////////////////////////

public override int getproperties___(Int32 propertie, ref Object value)
{
// Returns 1 when the property is known and value was set, else 0; REF, DESIGNATION and FOURNISSEUR
// hand out references to D's own arrays.
switch (propertie) {

case (Int32)lorvenor.asi.propertie.POSX:
	value = D.posx___;
	return 1;
case (Int32)lorvenor.asi.propertie.DRAWS:
	value = D.pleaseredraw___;
	return 1;
case (Int32)lorvenor.asi.propertie.NEWDATA:
	// NEWDATA answers with the capability flags OR-ed together, not with a field of D.
	value = (UInt32)(lorvenor.asi.properties.SELECTIONNE|lorvenor.asi.properties.CONECTABLE|lorvenor.asi.properties.ROTATIONABLE|lorvenor.asi.properties.CHG_POSITION);
	return 1;
case (Int32)lorvenor.asi.propertie.LARGEUR:
	value = D.largeur___;
	return 1;
case (Int32)lorvenor.asi.propertie.HAUTEUR:
	// For a model outside 0 to 2, value keeps what the caller passed in, but 1 is still returned.
	switch (D.model___) {
	case 0:
	case 1:
	case 2:
		value = D.hauteur___;
		break;
	}
	return 1;
case (Int32)lorvenor.asi.propertie.ROTATION:
	value = D.rotation___;
	return 1;
case (Int32)lorvenor.asi.propertie.POSY:
	value = D.posy___;
	return 1;
case (Int32)lorvenor.asi.propertie.REF:
	value = D.ref___;
	return 1;
case (Int32)lorvenor.asi.propertie.DESIGNATION:
	value = D.desi___;
	return 1;
case (Int32)lorvenor.asi.propertie.FOURNISSEUR:
	value = D.fourni___;
	return 1;
case (Int32)lorvenor.asi.propertie.SELECTIONNE:
	value = D.selectionne___;
	return 1;
case (Int32)lorvenor.asi.propertie.GENRE:
	value = 0;
	return 1;
}
return 0;
}


///////////////////////////////////////////////////////

public override Int32 setproperties___(Int32 propertie, Object value)
{
// Width and height are refused with 0, so only init___ and dllinit___ set them; GENRE is accepted
// but changes nothing.
switch (propertie) {
case (Int32)lorvenor.asi.propertie.LARGEUR:
		return 0;

case (Int32)lorvenor.asi.propertie.HAUTEUR:
		return 0;

case (Int32)lorvenor.asi.propertie.SELECTIONNE:
		D.selectionne___ = (Int32)value;
		return 1;

case (Int32)lorvenor.asi.propertie.GENRE:
		return 1;

case (Int32)lorvenor.asi.propertie.ROTATION:
		// value must box an Int32 or the unboxing cast throws; a negative angle wraps into the
		// UInt32 field.
		D.rotation___ = (UInt32)(Int32)value;
		return 1;

case (Int32)lorvenor.asi.propertie.POSX:
		D.posx___ = (Int32)value;
		return 1;

case (Int32)lorvenor.asi.propertie.POSY:
		D.posy___ = (Int32)value;
		return 1;

case (Int32)lorvenor.asi.propertie.REF:
		D.ref___ = (char[])value;
		return 1;

case (Int32)lorvenor.asi.propertie.DESIGNATION:
		D.desi___ = (char[])value;
		return 1;

case (Int32)lorvenor.asi.propertie.FOURNISSEUR:
		D.fourni___ = (char[])value;
		return 1;

case (Int32)lorvenor.asi.propertie.REMPLISSAGE:
		float pression=0;
		// Example: 5000 gives 100 * 0.5 = 50, a half-full bar in visudraw___; the cast truncates,
		// so 99 gives 0.
		pression = Convert.ToSingle(value);
		UInt32 remplissage = (UInt32)(100 * (pression/10000.0f));
		// Bit 2 is raised only when the level really changes, so repeating the same value triggers
		// no redraw.
		if (D.remplissage___ != remplissage) {
			D.remplissage___ = remplissage;
			D.pleaseredraw___ |= 2;
			}
		return 1;

case (Int32)lorvenor.asi.propertie.DRAWS:
		D.pleaseredraw___ = (Int32)value;
		return 1;
case (Int32)lorvenor.asi.propertie.UNIT:
		D.unit___ = (Int32)value;
		return 1;
}
return 0;
}


///////////////////////////////////////////////////////

public override void getactionzones___(Int32 rotation,ref decimal [] nactionzones,ref Int32 [] rect, ref Int32 [] id)
{
// Reports no clickable zones, in step with the empty mouseevent___.
nactionzones[0]=(decimal)0;
}


///////////////////////////////////////////////////////

public override void init___()
{
// Requests an outline redraw. The box is 20 by 90 for every model, which is the 80-high outline
// plus the 10-unit stub.
D.pleaseredraw___ |= 1;

D.etat1___ = -1;
D.etat2___ = -1;
D.seuilpression___ = 400;

switch (D.model___) {
case 0:
case 1:
case 2:
	D.largeur___ = 20;
	D.hauteur___ = 90;
	break;
	}
}





///////////////////////////////////////////////////////
//click / dblclick

public override void mouseevent___(Int32 _event,Int32 zone)
{
}



///////////////////////////////////////////////////////
// creation

public override IntPtr dllinit___(lorvenor.asi asi, ref UInt32 datasize)
{
// These 20 by 60 values go into the first copy to unmanaged memory; init___ sets 20 by 90.
D.hauteur___ = 20;
D.largeur___ =60;

datasize = (UInt32)Marshal.SizeOf(D);
// The block is sized from the managed layout and filled once here; the states, color and 512-char
// arrays set below reach it only at the next validatedata___(true).
IntPtr dat = Marshal.AllocHGlobal((Int32)datasize);
Marshal.StructureToPtr(D, dat, false);

D.etat1___ = -1;
D.etat2___ = -1;
D.color___ = lorvenor.asi.RGB(255,255,0);
D.desi___ = new char[512];
D.ref___ = new char[512];
D.fourni___ = new char[512];
gasi = asi;
// acodata keeps the block for validatedata___, which relies on this call having run.
acodata = dat;
return dat;
}

private IntPtr acodata;

public override void validatedata___(bool read)
{
// true pushes D into the block and false pulls the block back into D; passing false as fDeleteOld
// means nothing the block held is freed before it is overwritten.
if (read) {
	Marshal.StructureToPtr(D, acodata, false);
	}
else {
	Marshal.PtrToStructure(acodata, D);
	}
}


public override Int32 setconf___(UInt32 model,Object P)
{
Int32 ret = 0;
// UInt32.MaxValue keeps the current model. A real change raises redraw bits 1, 2, 4 and 8 and
// returns 2; the same model returns 0.
if (model != UInt32.MaxValue) {
	if (D.model___ != model) {
		D.pleaseredraw___ |= 3|4|8;
		D.model___ = model;
		ret |= 2;
		}
	}



return ret;
}

public override Object getconf___(out UInt32 model, out Int32 nmodel)
{
// The returned properties object carries no data, so only model and nmodel inform the caller.
properties P = new properties();

model = D.model___;
nmodel = NMODELS;
return P;
}






public override void getmonitoringvariables___(ref List<lorvenor.asi.asiobj.monotoringvariable> mvs)
{
// The ref list is replaced, not appended to, with one entry named Filling in percent with
// coefficient 0.01.
mvs = new List<lorvenor.asi.asiobj.monotoringvariable>();
lorvenor.asi.asiobj.monotoringvariable mv;
mv = new lorvenor.asi.asiobj.monotoringvariable();
mv.name = "Filling";mv.unitname = "%";
mv.techno = (Int32)lorvenor.asi.MESURE.INT; mv.coef = 0.01f;mvs.Add(mv);
}
#endregion
}
