/*
 * Models a logic component for a host that drives it through overridden asiobj methods. dllinit___
 * stores the host, sets ncontact___ to 2 and copies D into a newly allocated unmanaged block whose
 * pointer it returns and keeps in acodata. init___ clamps ncontact___, resets the etat fields and
 * sets hauteur___ and largeur___ from the contact count and the model. getconnexion___ lays out
 * connection points from the same two values, and getproperties___/setproperties___ read and write
 * single fields by property id. validatedata___ copies data between D and the block in either
 * direction, so dllinit___ has to run before it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.Rendering;

using lorvenor;

public partial class asi_logice : lorvenor.asi.asiobj
{
	/// <summary>
	/// Advanced by animate___ and wrapped back to 0 on reaching 100, so between calls it stays in
	/// 0..99.
	/// </summary>
	int gcount = 0;
	/// <summary>
	/// Set only by dllinit___ to the block it allocates. validatedata___ copies through this
	/// pointer, so it is IntPtr.Zero until dllinit___ has run.
	/// </summary>
	IntPtr acodata;

	// LOGIC
	public override int getlinkedconnexion___(uint num, ref uint[] list)
	{
		// Reports no linked connections: returns 0 and leaves list as passed in.
		return 0;
	}
	/// <summary>
	/// Resets the component's state and derives hauteur___ and largeur___ from ncontact___ and
	/// model___. It reads etatouinon, so that array must already exist (dllinit___ creates it).
	/// </summary>
	public override void init___()
	{
		// Values below 1 become 2, not 1, and values above 16 become 16. For example, 0 becomes 2
		// and 20 becomes 16, so the switch below only ever sees 1 to 16.
		if (D.ncontact___ < 1)
			D.ncontact___ = 2;
		if (D.ncontact___ > 16)
			D.ncontact___ = 16;
		
		// Sets bit 0 of the redraw flags and keeps any other bits already set.
		D.pleaseredraw___ |= 1;
		// Each of the sixteen numbered etat fields, and etats___ after them, starts at -1 on every
		// init.
		D.etat1___ = -1;
		D.etat2___ = -1;
		D.etat3___ = -1;
		D.etat4___ = -1;
		D.etat5___ = -1;
		D.etat6___ = -1;
		D.etat7___ = -1;
		D.etat8___ = -1;
		D.etat9___ = -1;
		D.etat10___ = -1;
		D.etat11___ = -1;
		D.etat12___ = -1;
		D.etat13___ = -1;
		D.etat14___ = -1;
		D.etat15___ = -1;
		D.etat16___ = -1;
		// Touches only indices 0 to 15, so etatouinon must hold at least 16 entries. dllinit___
		// allocates 64, and entries 16 to 63 keep whatever they held.
		for (uint i = 0; i < 16; i++)
			D.etatouinon[i] = -1;
		D.etats___ = -1;
		// tension___ is reset to 4 on every init, whatever the model.
		D.tension___ = 4;
		// For models 2, 3, 8 and 9, hauteur___ grows by 25 per contact: 45 + 25*(n-2), giving 45
		// for 2, 70 for 3 and 395 for 16. Other models grow by 10 per pair of contacts, from 30 at
		// 4 or 5 up to 90 at 16, with 20 for 1 to 3.
		switch (D.ncontact___)
		{
			// Contact counts 4 and 5 share one model test, then the exact count picks between the
			// two tall values. The cases below repeat this for each later pair.
			case 4:  
			case 5:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 4)
						D.hauteur___ = 95;
					else
						D.hauteur___ = 120;
				}
				else
					D.hauteur___ = 30;
				break;
			case 6:  
			case 7:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 6)
						D.hauteur___ = 145;
					else
						D.hauteur___ = 170;
				}
				else
					D.hauteur___ = 40;
				break;
			case 8:  
			case 9:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 8)
						D.hauteur___ = 195;
					else
						D.hauteur___ = 220;
				}
				else
					D.hauteur___ = 50;
					
				break;
			case 10:  
			case 11:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					
					if (D.ncontact___ == 10)
						D.hauteur___ = 245;
					else
						D.hauteur___ = 270;
				}
				else
					D.hauteur___ = 60;
				break;
			case 12:  
			case 13:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 12)
						D.hauteur___ = 295;
					else
						D.hauteur___ = 320;
				}
				else
					D.hauteur___ = 70;
				break;
			case 14:  
			case 15:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 14)
						D.hauteur___ = 345;
					else
						D.hauteur___ = 370;
				}
				else
					D.hauteur___ = 80;
				break;
			// With the clamp above, 16 is the largest count that reaches the switch, so it has no
			// partner value.
			case 16:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					D.hauteur___ = 395;
				}
				else
					D.hauteur___ = 90;
				break;
			// After the clamp, only counts 1, 2 and 3 arrive here. For models 2, 3, 8 and 9, 1
			// falls to the inner else and gets 20, the same as every other model.
			default:
				if ((this.D.model___ == 2) 
				 || (this.D.model___ == 3) 
				 || (this.D.model___ == 8) 
				 || (this.D.model___ == 9))
				{
					if (D.ncontact___ == 2)
						D.hauteur___ = 45;
					else
					if (D.ncontact___ == 3)
						D.hauteur___ = 70;
					else
						D.hauteur___ = 20;
				}
				else
					D.hauteur___ = 20;
				break;
		}
		// Width is 60 for every model and count, matching the x = 60 used for the right-hand
		// points in getconnexion___.
		D.largeur___ = 60;
	}
	public override void animate___()
	{
		// The counter wraps at 100. Nothing else in this method depends on it.
		gcount++;
		if (gcount >= 100)
		{
			gcount = 0;
        }
	}
	/// <summary>
	/// Mouse events are accepted and ignored, whatever the event or zone.
	/// </summary>
	public override void mouseevent___(int _event, int zone)
	{
	}
	/// <summary>
	/// Fills connexiontype, connexionsx and connexionsy in parallel at index cur, always with type
	/// 2, then writes the number of points filled into nconnexion[0]. The arrays must have room for
	/// up to 17 entries for the first model group and 32 for the second, or an index past their end
	/// throws. ncontact___ is not clamped here, unlike in init___.
	/// </summary>
	public override void getconnexion___(
		ref int[] nconnexion, 
		ref int[] connexiontype, 
		ref decimal[] connexionsx, 
		ref decimal[] connexionsy
	)
	{
		uint cur = 0;
		
		// A model not listed in either group (for example 14) adds no points, and nconnexion[0] is
		// 0.
		switch (D.model___)
		{
			case 0:
			case 1:
			case 4:
			case 5:
			case 6:
			case 7:
			case 10:
			case 11:
			case 12:
			case 13:
				// Puts n points at x = 0, spaced 10 apart from y = 10, and one point at x = 60 at
				// y = 10*(n/2+1) using integer division. For even n the left column skips that y
				// so the right point lines up with the gap: n = 4 gives left 10, 20, 40, 50 and
				// right 30, while n = 5 gives left 10 to 50 and right 30.
				switch (D.ncontact___)
				{
					// A single contact gives one left and one right point, both at y = 20 rather
					// than at the y the general rule would give.
					case 1:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)20;
						cur++;
						break;
					case 3:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)20;
						cur++;
						break;
					case 4:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)30;
						cur++;
						break;
					case 5:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)30;
						cur++;
						break;
					case 6:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)40;
						cur++;
						break;
					case 7:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)40;
						cur++;
						break;
					case 8:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)50;
						cur++;
						break;
					case 9:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)50;
						cur++;
						break;
					case 10:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)60;
						cur++;
						break;
					case 11:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)60;
						cur++;
						break;
					case 12:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)120;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)130;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)70;
						cur++;
						break;
					case 13:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)120;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)130;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)70;
						cur++;
						break;
					case 14:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)120;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)130;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)140;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)150;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)80;
						cur++;
						break;
					case 15:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)90;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)120;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)130;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)140;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)150;
						cur++;

						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)80;
						cur++;
						break;
					case 16:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)20;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)40;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)50;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)60;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)70;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)80;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)100;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)110;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)120;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)130;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)140;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)150;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)160;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)170;
						cur++;

						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)90;
						cur++;
						break;
					// Handles 2 contacts and any value outside 1 to 16: left points at y = 10 and
					// 30, right point at y = 20, three entries in all.
					default:
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)10;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)0;
						connexionsy[cur] = (decimal)30;
						cur++;
						connexiontype[cur] = 2;
						connexionsx[cur] = (decimal)60;
						connexionsy[cur] = (decimal)20;
						cur++;
						break;
				}
				break;
			case 2:
			case 3:
			case 8:
			case 9:
				// Vertical offset of the current pair, advanced by 50 per pass, so pairs sit at y
				// = 20, 70, 120 and so on.
				uint position = 0;
				// For any count of 1 or more the bound equals min(n, 16). For zero or below no
				// pass runs and the count is 0. The condition is re-read before every pass.
				for (uint i = 0; i < Math.Min(Math.Max(1, D.ncontact___), Math.Min(16, D.ncontact___)); i++)
				{
					// A count of 17 or more is reset to 1 on the first pass. That makes the bound
					// 1, so the loop ends after one pair, and ncontact___ keeps the value 1
					// afterwards.
					if (D.ncontact___ >= 17)
						D.ncontact___ = 1;
					// Each pass adds two points at the same y, one at x = 0 and one at x = 60. n =
					// 2 gives 4 entries at y 20, 20, 70, 70; n = 16 gives 32 entries with the last
					// pair at y = 770.
					connexiontype[cur] = 2;
					connexionsx[cur] = (decimal)0;
					connexionsy[cur] = (decimal)20 + position;
					cur++;
					connexiontype[cur] = 2;
					connexionsx[cur] = (decimal)60;
					connexionsy[cur] = (decimal)20 + position;
					cur++;
					position += 50;
				}
				break;
		}
		// cur has been advanced once per written point, so it is the number of valid entries in
		// each array.
		nconnexion[0] = (int)cur;
	}
	public override void getactionzones___(int rotation,
										  ref decimal[] nactionzones, 
										  ref int[] rect, 
										  ref int[] id)
	{
		// Reports zero action zones and leaves rect and id untouched.
		nactionzones[0] = 0;
	}

	/// <summary>
	/// Returns 1 with value set for each property id listed, and 0 with value unchanged for any
	/// other id. Values are boxed into the object parameter.
	/// </summary>
	public override int getproperties___(int propertie, ref object value)
	{
		switch (propertie)
		{
			case asi.asiobj.PROPERTIE_REPAINT:
				value = D.pleaseredraw___;
				return 1;
			case asi.asiobj.PROPERTIE_SELECTED_CONTACT:
				// A fixed mask with bit 31 and bits 0, 1, 3 and 4 set, which is 0x8000001B. It
				// does not depend on any field.
				value = (uint)(0x80000000 | 
				                      (1 << 0) |
				                      (1 << 1) |
				                      (1 << 3) |
				                      (1 << 4));
				return 1;
			case asi.asiobj.PROPERTIE_DLL_MODEL:
				value = this.D.model___;
				return 1;
			case asi.asiobj.PROPERTIE_MODEL_NCONTACT:
				value = this.D.ncontact___;
				return 1;
			case asi.asiobj.PROPERTIE_WIDTH:
				value = this.D.largeur___;  
				return 1;
			case asi.asiobj.PROPERTIE_HEIGHT:
				if (this.D.model___ <= 13)
				{
					// The value is twice hauteur___. For model 0 with four contacts, 30 becomes
					// 60, ten units below the lowest left point at y = 50. For model 2 with two
					// contacts, 45 becomes 90, twenty units below the second pair at y = 70.
					value = this.D.hauteur___ * 2;
				}
				return 1;
			case asi.asiobj.PROPERTIE_SELECTED:
				value = (int)this.D.selectionne___; 
				return 1;
			case asi.asiobj.PROPERTIE_STATUS:
				// Status is always reported as 0. setproperties___ accepts a status but stores
				// nothing.
				value = (int)0; 
				return 1;
			case asi.asiobj.PROPERTIE_ROTATION:
				value = this.D.rotation___; 
				return 1;
			case asi.asiobj.PROPERTIE_POSX:
				value = (int)this.D.posx___; 
				return 1;
			case asi.asiobj.PROPERTIE_POSY:
				value = (int)this.D.posy___; 
				return 1;
			case asi.asiobj.PROPERTIE_DLL_REF:
				// Hands back the char[] field. The three text properties can be replaced through
				// setproperties___.
				value = (char[])this.D.ref___;
				return 1;
			case asi.asiobj.PROPERTIE_DLL_DESI:
				value = (char[])this.D.desi___;
				return 1;
			case asi.asiobj.PROPERTIE_DLL_FOURNI:
				value = (char[])this.D.fourni___;
				return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 1 when the value was accepted, and 0 for read-only ids and any id not listed.
	/// </summary>
	public override int setproperties___(int propertie, object value)
	{
		switch (propertie)
		{
			case asi.asiobj.PROPERTIE_REPAINT:
				// (int)value is an unboxing cast, so the boxed object must be exactly an int or an
				// InvalidCastException is thrown. The same holds for selection and position below.
				this.D.pleaseredraw___ = (int)value;
				return 1;
			case asi.asiobj.PROPERTIE_SELECTED_CONTACT:
				// The selected-contact, model, contact-count, width and height ids are read-only
				// here: they return 0 and change nothing.
				return 0;
			case asi.asiobj.PROPERTIE_DLL_MODEL:
				return 0;
			case asi.asiobj.PROPERTIE_MODEL_NCONTACT:
				return 0;
			case asi.asiobj.PROPERTIE_WIDTH:
				return 0;
			case asi.asiobj.PROPERTIE_HEIGHT:
				return 0;
			case asi.asiobj.PROPERTIE_SELECTED:
				this.D.selectionne___ = (int)value;
				return 1;
			case asi.asiobj.PROPERTIE_STATUS:
				// Accepted with 1, but the value is discarded.
				return 1;
			case asi.asiobj.PROPERTIE_ROTATION:
				// Unboxes an int, then converts it to uint. In the default unchecked context a
				// negative angle wraps, so -90 is stored as 4294967206.
				this.D.rotation___ = (uint)(int)value;
				return 1;
			case asi.asiobj.PROPERTIE_POSX:
				this.D.posx___ = (int)value;
				return 1;
			case asi.asiobj.PROPERTIE_POSY:
				this.D.posy___ = (int)value;
				return 1;
			case asi.asiobj.PROPERTIE_DLL_REF:
				// Stores whatever array is passed, replacing the 512-element buffer from
				// dllinit___; its length is not checked.
				this.D.ref___ = (char[])value;
				return 1;
			case asi.asiobj.PROPERTIE_DLL_DESI:
				this.D.desi___ = (char[])value;
				return 1;
			case asi.asiobj.PROPERTIE_DLL_FOURNI:
				this.D.fourni___ = (char[])value;
				return 1;
		}
		return 0;
	}
	public override object getconf___(out uint model, out int nmodel)
	{
		// A new properties instance is built on every call. model returns the current model___,
		// and nmodel returns the class's NMODELS value.
		asi_logice.properties properties = new asi_logice.properties();
		model = this.D.model___;
		nmodel = asi_logice.NMODELS;
		return properties;
	}
	/// <summary>
	/// Sets up the component for the host: it sizes and fills an unmanaged copy of D, then prepares
	/// the managed arrays. It returns the block's pointer and reports the block's size through
	/// datasize.
	/// </summary>
	public override IntPtr dllinit___(asi asi, 
									  ref uint datasize)
	{
		// Keeps the host passed in, in gasi.
		this.gasi = asi;
		// Set before the size and copy below, so the unmanaged block starts with two contacts.
		this.D.ncontact___ = 2; // DEFAULT VALUE
		// The marshaled size of D, reported to the caller through the ref parameter and used for
		// the allocation below.
		datasize = (uint)Marshal.SizeOf(this.D);
		IntPtr ptr = Marshal.AllocHGlobal((Int32)datasize);
		// fDeleteOld is false because the freshly allocated block holds no earlier structure.
		// Passing true would try to release whatever the uninitialised bytes appear to point to.
		Marshal.StructureToPtr(this.D, ptr, false);
		// DEFAULT VALUE
		D.etat1___ = -1;
		// These assignments happen after the copy, so they change only the managed D. The block
		// keeps the values copied above until validatedata___(true) copies again.
		D.etat2___ = -1;
		// 64 entries, of which init___ resets the first 16.
		D.etatouinon = new int[64];

        // STRING DATA ARRAY MUST BE CREATED
		this.D.desi___ = new char[512];
		// Like desi___ on the line above, ref___ and fourni___ each get a 512-char buffer, which
		// getproperties___ hands out for the text properties.
		this.D.ref___ = new char[512];
		this.D.fourni___ = new char[512];

        // COPY PTR FOR READ AND VALIDATEDATA
		this.acodata = ptr;
		// The returned pointer and acodata refer to the same allocation, so data the caller reads
		// or writes through it is what validatedata___ copies.
		return ptr;
	}
    // READ AND VALIDATE
    public override void validatedata___(bool read)
    {
    	// With read true, the managed D is written into the block. With false, the block's
    	// contents overwrite the fields of D. Both directions use acodata, so dllinit___ must have
    	// run first.
    	if (read)
    	    Marshal.StructureToPtr(this.D, this.acodata, false);
         else
                Marshal.PtrToStructure(this.acodata, this.D);
    }
}
