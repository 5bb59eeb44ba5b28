internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
	/// <summary>
	/// Puts the valve back in its start state. It clears the runtime values, picks a starting
	/// position from the model and the drive codes, and sets the drawing size for the model. A
	/// model not listed below keeps its earlier largeur___ and hauteur___. Every listed model gets
	/// a height of 60.
	/// </summary>
	public override void init___()
	{
		// OR-ing in bit 1 asks for a redraw and keeps any other redraw bits already set.
		D.pleaseredraw___ |= 1;
		// Clears all 16 entries of rs___ so nothing from an earlier run remains.
		for (int i = 0; i < 16; i++)
		{
			D.rs___[i] = 0.0;
		}
		D.valdalor_e___ = 0;
		D.valdalor___ = 0;
		D.lastevent___ = -1;
		D.lastetat___ = 0u;
		D.etat___ = 0u;
		D.internaletat1___ = 0;
		D.internaletat2___ = 0;
		// These models have a middle position. They start in state 2, and the drive codes below do
		// not change that.
		if (D.model___ == 1 || D.model___ == 4 || D.model___ == 6 || D.model___ == 8 || D.model___ == 7)
		{
			D.etat___ = 2u;
		}
		// For these models the start state follows the drive codes: 1 if either side-1 drive is
		// code 1 or 18, and 0 if either side-2 drive is.
		if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5)
		{
			if (D.drive1___ == 1 || D.driveb1___ == 1 || D.drive1___ == 18 || D.driveb1___ == 18)
			{
				D.etat___ = 1u;
			}
			// This test runs after the side-1 test. If both sides carry code 1 or 18, the valve
			// ends in state 0. With neither, it stays at the 0 set above.
			if (D.drive2___ == 1 || D.driveb2___ == 1 || D.drive2___ == 18 || D.driveb2___ == 18)
			{
				D.etat___ = 0u;
			}
		}
		// Width depends on the model. Models 0 and 3 are 200 wide, and their zones below reach
		// num2+140 with num2 up to 50, which makes 190.
		if (D.model___ == 2)
		{
			D.largeur___ = 180u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 0 || D.model___ == 3)
		{
			D.largeur___ = 200u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 1 || D.model___ == 4)
		{
			D.largeur___ = 250u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 5)
		{
			D.largeur___ = 220u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 6)
		{
			D.largeur___ = 280u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 8)
		{
			D.largeur___ = 340u;
			D.hauteur___ = 60u;
		}
		if (D.model___ == 7)
		{
			D.largeur___ = 280u;
			D.hauteur___ = 60u;
		}
		// uint.MaxValue and -1 match no state this method assigns. Any later comparison with the
		// current state will therefore see a change.
		D.flux___ = 0f;
		_lastetat = uint.MaxValue;
		_lastpetat = -1f;
	}

	/// <summary>
	/// Builds one clickable rectangle per actuator that can be operated by hand. Each rectangle
	/// takes four ints in rect at index num*4 and is rotated in place by rotaterect_. Its actuator
	/// id goes in id[num]: 0 and 1 for drive1 and drive2, 2 and 3 for driveb1 and driveb2. The zone
	/// count goes in nactionzones[0]. The caller's arrays must hold at least four zones.
	/// </summary>
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		uint num = 0u;
		// num2 is the horizontal shift of the valve body for its current state, so the zones
		// follow the drawn actuators.
		uint num2 = 0u;
		if (D.model___ == 2)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 40u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		if (D.model___ == 0 || D.model___ == 3)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 50u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		// In the three-position models, state 1 shifts by two cells and state 2 by one. For model
		// 1, state 2 gives num2 = 50. Any state not listed here gives 0.
		if (D.model___ == 1 || D.model___ == 4)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 100u;
				break;
			case 2u:
				num2 = 50u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		if (D.model___ == 5)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 60u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		if (D.model___ == 6)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 120u;
				break;
			case 2u:
				num2 = 60u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		// Model 8 has four states: 0 shifts by 0, 2 by 60, 3 by 120 and 1 by 180.
		if (D.model___ == 8)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 180u;
				break;
			case 2u:
				num2 = 60u;
				break;
			case 3u:
				num2 = 120u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		if (D.model___ == 7)
		{
			switch (D.etat___)
			{
			case 0u:
				num2 = 0u;
				break;
			case 1u:
				num2 = 120u;
				break;
			case 2u:
				num2 = 60u;
				break;
			default:
				num2 = 0u;
				break;
			}
		}
		// A proportional valve gets a zone only for drive code 2. Other valves also get one for
		// codes 10, 17 and 19.
		if (D.proportionnal___ == 1)
		{
			if (D.drive1___ == 2)
			{
				// The side-1 zone is 40 wide and ends at num2. For model 0 in state 1 it spans x
				// 10 to 50.
				rect[(int)num * 4] = (int)num2 - 40;
				// With no second actuator on that side (driveb1___ is 0), the zone spans y 20 to
				// 40. With one, it moves up to y 10 to 30 so it sits above the driveb zone at y 30
				// to 50.
				rect[(int)(num * 4 + 1)] = (int)((D.driveb1___ != 0) ? 10u : 20u);
				rect[(int)num * 4 + 2] = (int)num2;
				rect[(int)(num * 4 + 3)] = (int)((D.driveb1___ != 0) ? 30u : 40u);
				// Rotation is applied to the four stored values in place, after the unrotated box
				// is complete.
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 0;
				// num only advances when a zone is written, so zones stay packed with no gaps.
				num++;
			}
			if (D.drive2___ == 2)
			{
				// The side-2 zone starts past the body, and how far depends on the model. For
				// model 0 in state 1 it spans x 150 to 190. A model not matched here leaves these
				// four rect entries as they were before rotaterect_ is called.
				if (D.model___ == 2)
				{
					rect[(int)num * 4] = (int)num2 + 80;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 120;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 0 || D.model___ == 3)
				{
					rect[(int)num * 4] = (int)num2 + 100;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 140;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 1 || D.model___ == 4)
				{
					rect[(int)num * 4] = (int)num2 + 100 + 50;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 140 + 50;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 5)
				{
					rect[(int)num * 4] = (int)num2 + 120;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 6)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 8)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 7)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 1;
				num++;
			}
			// The driveb zones use the same x spans as their side but sit lower, at y 30 to 50.
			if (D.driveb1___ == 2)
			{
				rect[(int)num * 4] = (int)num2 - 40;
				rect[(int)num * 4 + 1] = 30;
				rect[(int)num * 4 + 2] = (int)num2;
				rect[(int)num * 4 + 3] = 50;
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 2;
				num++;
			}
			if (D.driveb2___ == 2)
			{
				if (D.model___ == 2)
				{
					rect[(int)num * 4] = (int)num2 + 80;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 120;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 0 || D.model___ == 3)
				{
					rect[(int)num * 4] = (int)num2 + 100;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 140;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 1 || D.model___ == 4)
				{
					rect[(int)num * 4] = (int)num2 + 100 + 50;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 140 + 50;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 5)
				{
					rect[(int)num * 4] = (int)num2 + 120;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 6)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 8)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 7)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 3;
				num++;
			}
		}
		else
		{
			// Non-proportional valves use the same geometry and ids as above, with a wider set of
			// drive codes. A code outside the cases adds no zone and leaves num unchanged.
			switch (D.drive1___)
			{
			case 2u:
			case 10u:
			case 17u:
			case 19u:
				rect[(int)num * 4] = (int)num2 - 40;
				rect[(int)(num * 4 + 1)] = (int)((D.driveb1___ != 0) ? 10u : 20u);
				rect[(int)num * 4 + 2] = (int)num2;
				rect[(int)(num * 4 + 3)] = (int)((D.driveb1___ != 0) ? 30u : 40u);
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 0;
				num++;
				break;
			}
			switch (D.drive2___)
			{
			case 2u:
			case 10u:
			case 17u:
			case 19u:
				if (D.model___ == 2)
				{
					rect[(int)num * 4] = (int)num2 + 80;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 120;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 0 || D.model___ == 3)
				{
					rect[(int)num * 4] = (int)num2 + 100;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 140;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 1 || D.model___ == 4)
				{
					rect[(int)num * 4] = (int)num2 + 100 + 50;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 140 + 50;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 5)
				{
					rect[(int)num * 4] = (int)num2 + 120;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 6)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 8)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				if (D.model___ == 7)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)(num * 4 + 1)] = (int)((D.driveb2___ != 0) ? 10u : 20u);
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)(num * 4 + 3)] = (int)((D.driveb2___ != 0) ? 30u : 40u);
				}
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 1;
				num++;
				break;
			}
			switch (D.driveb1___)
			{
			case 2u:
			case 10u:
			case 17u:
			case 19u:
				rect[(int)num * 4] = (int)num2 - 40;
				rect[(int)num * 4 + 1] = 30;
				rect[(int)num * 4 + 2] = (int)num2;
				rect[(int)num * 4 + 3] = 50;
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 2;
				num++;
				break;
			}
			switch (D.driveb2___)
			{
			case 2u:
			case 10u:
			case 17u:
			case 19u:
				if (D.model___ == 2)
				{
					rect[(int)num * 4] = (int)num2 + 80;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 120;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 0 || D.model___ == 3)
				{
					rect[(int)num * 4] = (int)num2 + 100;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 140;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 1 || D.model___ == 4)
				{
					rect[(int)num * 4] = (int)num2 + 100 + 50;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 140 + 50;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 5)
				{
					rect[(int)num * 4] = (int)num2 + 120;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 6)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 8)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				if (D.model___ == 7)
				{
					rect[(int)num * 4] = (int)num2 + 120 + 60;
					rect[(int)num * 4 + 1] = 30;
					rect[(int)num * 4 + 2] = (int)num2 + 160 + 60;
					rect[(int)num * 4 + 3] = 50;
				}
				rotaterect_(rotation, ref rect[(int)num * 4], ref rect[(int)num * 4 + 1], ref rect[(int)num * 4 + 2], ref rect[(int)num * 4 + 3]);
				id[(int)num] = 3;
				num++;
				break;
			}
		}
		// The zone count goes back through the decimal array; it can be 0 to 4.
		nactionzones[0] = num;
	}

	/// <summary>
	/// Finds the partner of connection num when a drive uses code 12, which needs a pair of
	/// electrical connections starting at eleccmdpos. If eleccmdpos1___ is 4, then num 4 gives 5
	/// and num 5 gives 4, with the partner in list[0] and a return value of 1. It returns 0 when no
	/// pair contains num. The drives are checked in the order drive1, drive2, driveb1, driveb2, and
	/// the first match wins.
	/// </summary>
	public override int getlinkedconnexion___(uint num, ref uint[] list)
	{
		// Proportional valves never report linked connections, whatever their drive codes.
		if (D.proportionnal___ != 0)
		{
			return 0;
		}
		if (D.drive1___ == 12)
		{
			if (num == D.eleccmdpos1___)
			{
				list[0] = num + 1;
				return 1;
			}
			if (num == D.eleccmdpos1___ + 1)
			{
				list[0] = num - 1;
				return 1;
			}
		}
		if (D.drive2___ == 12)
		{
			if (num == D.eleccmdpos2___)
			{
				list[0] = num + 1;
				return 1;
			}
			if (num == D.eleccmdpos2___ + 1)
			{
				list[0] = num - 1;
				return 1;
			}
		}
		if (D.driveb1___ == 12)
		{
			if (num == D.eleccmdposb1___)
			{
				list[0] = num + 1;
				return 1;
			}
			if (num == D.eleccmdposb1___ + 1)
			{
				list[0] = num - 1;
				return 1;
			}
		}
		if (D.driveb2___ == 12)
		{
			if (num == D.eleccmdposb2___)
			{
				list[0] = num + 1;
				return 1;
			}
			if (num == D.eleccmdposb2___ + 1)
			{
				list[0] = num - 1;
				return 1;
			}
		}
		// No pair matched, so list is left untouched.
		return 0;
	}
}
