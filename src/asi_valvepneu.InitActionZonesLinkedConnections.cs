/*
 * Sets up an object's starting state and size from its model number, then reports its clickable
 * zones and paired connection numbers. init___ clears the shared D state, picks a starting etat___
 * from model___ and the drive codes, and sets width and height from model___. getactionzones___
 * reads model___ and etat___ to get a horizontal offset, then emits one rotated rectangle per
 * drive slot whose code qualifies. getlinkedconnexion___ pairs a connection number with its
 * neighbour for slots whose code is 12. The zone positions depend on etat___, so init___ must run
 * before zones are requested.
 */
using System;
using static lorvenor.asi;

partial class asi_valvepneu : lorvenor.asi.asiobj
{
	public override void init___()
	{
		// OR-ing in 1 sets the redraw flag without clearing any other bits already in
		// pleaseredraw___.
		D.pleaseredraw___|=1;
		for (int i=0;i<16;i++)
			D.rs___[i]=0;
		D.valdalor_e___=0;
		D.valdalor___=0;
		D.lastevent___=-1;
		D.lastetat___=0;
		D.etat___=0;
		
		D.internaletat1___=0;
		D.internaletat2___=0;
		
		
		
		/* Monostable */
		if (D.model___==1 || D.model___==4 || D.model___==6 || D.model___==8 || D.model___==7)
		{
			// Models 1, 4, 6, 7 and 8 start in state 2, which getactionzones___ maps to the middle
			// offset (50 or 60).
			D.etat___=2;
		}
		
		/* Bistable */
		if (D.model___==2 || D.model___==0 || D.model___==3 || D.model___==5)
		{
			// For models 0, 2, 3 and 5, codes 1 and 18 on a side pick the start state. The second
			// test runs last, so if both sides carry such a code etat___ ends at 0; if neither
			// does, it stays 0 from the reset above.
			if (D.drive1___==1 || D.driveb1___==1 || D.drive1___==18 || D.driveb1___==18)
			{
				D.etat___=1;
			}
			if (D.drive2___==1 || D.driveb2___==1 || D.drive2___==18 || D.driveb2___==18)
			{
				D.etat___=0;
			}
		}
		
		
		/* Sizes */
		if (D.model___==2)
		{	
			// Height is 60 for every listed model and only the width differs. A model value
			// outside 0–8 keeps its previous width and height.
			D.largeur___=180;
			D.hauteur___=60;
		}
		if (D.model___==0 || D.model___==3)
		{
			D.largeur___=200;
			D.hauteur___=60;
		}
		if (D.model___==1 || D.model___==4)
		{
			D.largeur___=250;
			D.hauteur___=60;
		}
		
		if (D.model___==5)
		{
			D.largeur___=220;
			D.hauteur___=60;
		}
		if (D.model___==6)
		{
			D.largeur___=280;
			D.hauteur___=60;
		}
		if (D.model___==8)
		{
			D.largeur___=340;
			D.hauteur___=60;
		}
		
		if (D.model___==7)
		{
			D.largeur___=280;
			D.hauteur___=60;
		}
		
		
		
		D.flux___=0;
		// All-ones and -1 differ from every etat___ value assigned above (0, 1 or 2).
		_lastetat=0xFFFFFFFF;
		_lastpetat=-1;
	}
	
	/// <summary>
	/// Writes four ints per zone into rect (two corner points, before rotation) and the drive-slot
	/// number 0–3 into id, then stores the zone count. Up to four zones can be written, so rect
	/// needs 16 entries and id needs 4.
	/// </summary>
	public override void getactionzones___(int rotation,ref decimal[] nactionzones,ref int[] rect, ref int[] id)
	{
		// m1 counts the zones written and indexes rect and id. m2 is the x offset chosen by model
		// and state.
		UInt32 m1=0;
		UInt32 m2=0;
		switch (D.model___)
		{
			case 2:
				m1=0;
				// For example, model 2 in state 1 gives m2=40, so the first-side zone spans x
				// 0..40. A state not listed for the model, such as 2 here, leaves m2 at 0.
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=40;break;
				}
			break;
			case 0:
			case 3:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=50;break;
				}
			break;
			case 1:
			case 4:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=100;break;
					
					case 2:m2=50;break;
				}
			break;
			
			case 5:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=60;break;
				}
			break;
			case 6:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=120;break;
					case 2:m2=60;break;
					
				}
			break;
			
			case 8:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					// Model 8 is the only model with four states, at offsets 0, 60, 120 and 180.
					case 1:m2=180;break;
					case 2:m2=60;break;
					case 3:m2=120;break;
				}
			break;
			
			case 7:
				m1=0;
				switch (D.etat___)
				{
					case 0:m2=0;break;
					case 1:m2=120;break;
					case 2:m2=60;break;
					
				}
			break;
		}
		
		
		// In proportional mode only drive code 2 produces a zone. Otherwise codes 2, 10, 17 and 19
		// all do.
		if (D.proportionnal___==1)
		{
			if (D.drive1___==2)
			{
				rect[4*m1+0]=(int)m2-40;
				// If the paired b slot on the same side is set, this zone shrinks to y 10..30 so
				// the b zone fits at 30..50. Otherwise it takes y 20..40.
				rect[4*m1+1]=D.driveb1___!=0 ? 10 : 20;
				rect[4*m1+2]=(int)m2;
				rect[4*m1+3]=D.driveb1___!=0 ? 30 : 40;
				// Rotation is applied after the unrotated coordinates are filled in, so every
				// offset above is measured in the unrotated frame.
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=0;
				m1++;
			}
			if (D.drive2___==2)
			{
				if (D.model___==2)
				{
					// The second-side x position moves outward with the model. For example, model
					// 0 in state 1 has m2=50, giving x 150..190.
					rect[4*m1+0]=(int)m2+80;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+120;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==0 || D.model___==3)
				{
					rect[4*m1+0]=(int)m2+100;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+140;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==1 || D.model___==4)
				{
					rect[4*m1+0]=(int)m2+100+50;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+140+50;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==5)
				{
					rect[4*m1+0]=(int)m2+120;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==6)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==8)
				{
					rect[4*m1+0]=(int)m2+120+60+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==7)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				// Each id is fixed per slot. If slot 0 is absent, id[0] holds 1.
				id[m1]=1;
				m1++;
			}
			if (D.driveb1___==2)
			{
				rect[4*m1+0]=(int)m2-40;
				rect[4*m1+1]=30;
				rect[4*m1+2]=(int)m2;
				rect[4*m1+3]=50;
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=2;
				m1++;
			}
			if (D.driveb2___==2)
			{
				if (D.model___==2)
				{
					rect[4*m1+0]=(int)m2+80;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+120;
					rect[4*m1+3]=50;
				}
				if (D.model___==0 || D.model___==3)
				{
					rect[4*m1+0]=(int)m2+100;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+140;
					rect[4*m1+3]=50;
				}
				if (D.model___==1 || D.model___==4)
				{
					rect[4*m1+0]=(int)m2+100+50;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+140+50;
					rect[4*m1+3]=50;
				}
				if (D.model___==5)
				{
					rect[4*m1+0]=(int)m2+120;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160;
					rect[4*m1+3]=50;
				}
				if (D.model___==6)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=50;
				}
				if (D.model___==8)
				{
					rect[4*m1+0]=(int)m2+120+60+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60+60;
					rect[4*m1+3]=50;
				}
				if (D.model___==7)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=50;
				}
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=3;
				m1++;
			}
		}
		else
		{
			switch (D.drive1___)
			{
			case 2:
			case 10:
			case 17:
			case 19:
				// The first-side zone sits just left of the offset. In state 0 that means x
				// -40..0.
				rect[4*m1+0]=(int)m2-40;
				rect[4*m1+1]=D.driveb1___!=0 ? 10 : 20;
				rect[4*m1+2]=(int)m2;
				rect[4*m1+3]=D.driveb1___!=0 ? 30 : 40;
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=0;
				m1++;
				break;
			}
			switch (D.drive2___)
			{
			case 2:
			case 10:
			case 17:
			case 19:
				if (D.model___==2)
				{
					rect[4*m1+0]=(int)m2+80;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+120;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==0 || D.model___==3)
				{
					rect[4*m1+0]=(int)m2+100;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+140;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==1 || D.model___==4)
				{
					rect[4*m1+0]=(int)m2+100+50;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+140+50;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==5)
				{
					rect[4*m1+0]=(int)m2+120;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==6)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				if (D.model___==8)
				{
					rect[4*m1+0]=(int)m2+120+60+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				
				if (D.model___==7)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=D.driveb2___!=0 ? 10 : 20;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=D.driveb2___!=0 ? 30 : 40;
				}
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=1;
				m1++;
				break;
			}
			switch (D.driveb1___)
			{
			case 2:
			case 10:
			case 17:
			case 19:
				rect[4*m1+0]=(int)m2-40;
				rect[4*m1+1]=30;
				rect[4*m1+2]=(int)m2;
				rect[4*m1+3]=50;
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=2;
				m1++;
				break;
			}
			switch (D.driveb2___)
			{
			case 2:
			case 10:
			case 17:
			case 19:
				if (D.model___==2)
				{
					rect[4*m1+0]=(int)m2+80;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+120;
					rect[4*m1+3]=50;
				}
				if (D.model___==0 || D.model___==3)
				{
					rect[4*m1+0]=(int)m2+100;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+140;
					rect[4*m1+3]=50;
				}
				if (D.model___==1 || D.model___==4)
				{
					rect[4*m1+0]=(int)m2+100+50;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+140+50;
					rect[4*m1+3]=50;
				}
				if (D.model___==5)
				{
					rect[4*m1+0]=(int)m2+120;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160;
					rect[4*m1+3]=50;
				}
				if (D.model___==6)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=50;
				}
				if (D.model___==8)
				{
					rect[4*m1+0]=(int)m2+120+60+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60+60;
					rect[4*m1+3]=50;
				}
				if (D.model___==7)
				{
					rect[4*m1+0]=(int)m2+120+60;
					rect[4*m1+1]=30;
					rect[4*m1+2]=(int)m2+160+60;
					rect[4*m1+3]=50;
				}
				rotaterect_(rotation,ref rect[4*m1+0],ref rect[4*m1+1],ref rect[4*m1+2],ref rect[4*m1+3]);
				id[m1]=3;
				m1++;
				break;
			}
		}
		
		// The count is 0 when no slot qualifies.
		nactionzones[0]=m1;
	}
	
	/// <summary>
	/// Returns how many linked connections were written to list, which is 0 or 1. For a slot with
	/// code 12, the connection at its eleccmdpos value and the one after it are paired. For
	/// example, with eleccmdpos1___=5, num 5 yields 6 and num 6 yields 5. Slots are checked in the
	/// order 1, 2, b1, b2 and the first match returns.
	/// </summary>
	public override int getlinkedconnexion___(UInt32 num,ref UInt32[] list)
	{
		// Proportional mode has no linked connections at all, whatever the drive codes.
		if (D.proportionnal___!=0)
			return 0;
			
		if (D.drive1___==12)
		{
			if (num==D.eleccmdpos1___)
			{
				list[0]=num+1;
				return 1;
			}
			if (num==D.eleccmdpos1___+1)
			{
				list[0]=num-1;
				return 1;
			}	
		}
		if (D.drive2___==12)
		{
			if (num==D.eleccmdpos2___)
			{
				list[0]=num+1;
				return 1;
			}
			if (num==D.eleccmdpos2___+1)
			{
				list[0]=num-1;
				return 1;
			}	
		}
		if (D.driveb1___==12)
		{
			if (num==D.eleccmdposb1___)
			{
				list[0]=num+1;
				return 1;
			}
			if (num==D.eleccmdposb1___+1)
			{
				list[0]=num-1;
				return 1;
			}	
		}
		if (D.driveb2___==12)
		{
			if (num==D.eleccmdposb2___)
			{
				list[0]=num+1;
				return 1;
			}
			if (num==D.eleccmdposb2___+1)
			{
				list[0]=num-1;
				return 1;
			}	
		}
		// No code-12 slot claims num, so list is left untouched.
		return 0;
	}
	
	
}
