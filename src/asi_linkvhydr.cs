/*
 * Implements a vertical link element for the asi framework, with length hauteur___. It draws a
 * static line and a state-colored line through the asi pen helpers, plus a dynamic arrowhead that
 * spins along the line and points one way or the other by the sign of intensity___. All
 * per-instance values live in the sequential datas object D. dllinit___ copies D into an unmanaged
 * block, and validatedata___ copies it in either direction. visudrawdyn___ saves the draw2d
 * transform, swaps in its own material and hides a sibling object, and uninitvd___ puts these
 * back.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using lorvenor;
using UnityEngine;

using static lorvenor.asi;

class asi_linkvhydr : asi.asiobj
{
	/// <summary>
	/// Sequential layout with Pack 8 fixes the field order, so Marshal.SizeOf and the
	/// StructureToPtr/PtrToStructure copies agree on where each field sits in the unmanaged block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	private class datas
	{
		/// <summary>
		/// largeur___ is set to 10 by dllinit___, and setproperties___ refuses to change it;
		/// hauteur___ is the line length and is clamped to at least 10.
		/// </summary>
		public uint largeur___;
		public uint hauteur___;
		/// <summary>
		/// etat___ of -1 selects the unknown pen in visudraw___, 0 the false pen, and any other
		/// value the true pen; visudrawdyn___ tests only for 1.
		/// </summary>
		public int etat___;
		public uint selectionne___;
		public int posx___;
		public int posy___;
		public int rotation___;
		public int usecustomcolor___;
		public uint c_static___;
		public uint c_true___;
		public uint c_false___;
		public int l_style___;
		
		//in memory
		public gdiobj p_static___;
		public gdiobj p_true___;
		public gdiobj p_false___;
		/// <summary>
		/// The sign of intensity___ picks the arrow direction in visudrawdyn___; values between
		/// -0.001 and 0.001 hide the arrow.
		/// </summary>
		public float intensity___;
		public int showintensitypos___;
		/// <summary>
		/// pleaseredraw___ is a bit mask. Bit 0 is set by init___ and afterloadinit___ and cleared
		/// by draw___. Bit 1 is cleared by visudraw___. Bit 3 makes visudrawdyn___ clear and
		/// rebuild the draw2d.
		/// </summary>
		public int pleaseredraw___;
		public int lastetat___;
		/// <summary>
		/// Holds the Environment.TickCount of the previous dynamic frame, so the elapsed
		/// milliseconds can drive the spin speed.
		/// </summary>
		public int lasttick___;
		/// <summary>
		/// lastangle___ is 180 when the arrow is set up for positive intensity (also the start
		/// value) and 0 for negative intensity; switching between the two triggers the position
		/// shift and the half turn in visudrawdyn___.
		/// </summary>
		public float lastangle___;
	}
	
	//data zone
	private datas D = new datas();
	
	/// <summary>
	/// A per-instance copy of the draw2d shared material, so tinting it leaves the shared material
	/// unchanged; lastvisumaterial keeps the previous copy until a new copy replaces it and it is
	/// destroyed.
	/// </summary>
	public Material visumaterial = null;
	private Material lastvisumaterial = null;
	
	/// <summary>
	/// The sibling object hidden by visudrawdyn___, and the draw2d it cooked; uninitvd___
	/// reactivates the first and clears the second.
	/// </summary>
	private GameObject pleasereactivate = null;
	private draw2d pleaseclear = null;
	/// <summary>
	/// The draw2d local transform captured before the first spin, so uninitvd___ can undo the
	/// shifts and rotations; possaved makes the capture happen once.
	/// </summary>
	private Vector3 savedpos;
	private Quaternion savedrot;
	private bool possaved = false;
	private IntPtr acodata;
	
	/// <summary>
	/// Undoes the changes made by visudrawdyn___: restores the transform, clears the drawing,
	/// re-shows the hidden sibling and retires the material.
	/// </summary>
	public override void uninitvd___()
	{
		if (pleaseclear != null)
		{
			if (possaved)
			{
				pleaseclear.transform.localPosition = new Vector3(savedpos.x, savedpos.y, savedpos.z);
				pleaseclear.transform.localRotation = new Quaternion(savedrot.x, savedrot.y, savedrot.z, savedrot.w);
			}
			pleaseclear.clear();
			pleaseclear = null;
		}

		possaved = false;

		// Back to 180 to match the restored transform, so the next negative intensity shifts from
		// the original position again.
		D.lastangle___ = 180;

		if (pleasereactivate != null)
		{
			pleasereactivate.SetActive(true);
			pleasereactivate = null;
		}

		if (visumaterial != null)
		{
			// The material is not destroyed here; visudrawdyn___ destroys it after it assigns the
			// next copy.
			lastvisumaterial = visumaterial;
			visumaterial = null;
		}
	}

	public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
	{
		// Clears bit 0 of the redraw mask, marking the static drawing as done.
		D.pleaseredraw___ &= 0xFE;

		SelectObject(staticpen);

		// Draws a line from (0,0) to (0,hauteur___) in element coordinates; the rotation argument
		// lets the helpers orient it.
		MoveToEx_(rotation, 0, 0, null);
		LineTo_(rotation, 0, D.hauteur___);
	}

	public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
	{
		// Clears bit 1, marking the state drawing as done.
		D.pleaseredraw___ &= 0xFD;

		if (D.etat___ == -1)
		{
			SelectObject(unknowpen);
		}
		else if (D.etat___ == 0)
		{
			SelectObject(falsepen);
		}
		else
		{
			SelectObject(truepen);
		}

		MoveToEx_(rotation, 0, 0, null);
		LineTo_(rotation, 0, D.hauteur___);
	}

	/// <summary>
	/// Builds the arrowhead mesh once, tints it by state, then each frame shifts and spins the
	/// draw2d according to the sign of intensity___ and the milliseconds elapsed since the previous
	/// call.
	/// </summary>
	public override void visudrawdyn___(draw2d d2d, gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
	{
		if (possaved == false)
		{
			savedpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
			savedrot = new Quaternion(d2d.transform.localRotation.x, d2d.transform.localRotation.y, d2d.transform.localRotation.z, d2d.transform.localRotation.w);
			possaved = true;
		}

		if ((D.pleaseredraw___ & 8) != 0)
		{
			// Clearing the draw2d makes created false, so the block below rebuilds the arrowhead.
			D.pleaseredraw___ &= 0xF7;
			d2d.clear();
		}

		if (d2d.created == false)
		{
			d2d.init();

			if (D.etat___ != 1)
			{
				SelectObject(falsepen);
			}
			else
			{
				SelectObject(truepen);
			}

			// The arrowhead is drawn at double thickness, then the thickness is restored so later
			// drawing uses the default.
			float storedthickness = defaultthickness;
			defaultthickness = defaultthickness * 2.0f;

			// A chevron of two strokes from the mid-point; with hauteur___ 50 the apex is at
			// (0,25) and the ends are at (-5,20) and (5,20).
			MoveToEx_(rotation, 0, (int)(D.hauteur___ / 2), null);
			LineTo_(rotation, -5 , (int)(D.hauteur___ / 2 - 5));
			MoveToEx_(rotation, 0, (int)(D.hauteur___ / 2), null);
			LineTo_(rotation, 5, (int)(D.hauteur___ / 2 - 5));

			defaultthickness = storedthickness;

			d2d.cook(5, -1);
			pleaseclear = d2d;
		}

		if (visumaterial == null)
		{
			visumaterial = new Material(d2d.GetComponent<Renderer>().sharedMaterial);
			d2d.GetComponent<Renderer>().material = visumaterial;
			// The same material copy goes on the draw2d and on the parent's child 2, and child 0
			// is hidden until uninitvd___.
			d2d.transform.parent.GetChild(2).gameObject.GetComponent<Renderer>().material = visumaterial;
			if (lastvisumaterial != null)
			{
				Material.Destroy(lastvisumaterial);
				lastvisumaterial = null;
			}
			pleasereactivate = d2d.transform.parent.GetChild(0).gameObject;
			pleasereactivate.SetActive(false);
		}

		if (visumaterial != null)
		{
			// Red when etat___ is 1, blue otherwise.
			visumaterial.SetColor("_Color", D.etat___ != 1 ? Color.blue : Color.red);
		}

		int tick = Environment.TickCount;
		// Int subtraction in the default unchecked context still gives the right difference when
		// TickCount wraps around.
		int deltatick = tick - D.lasttick___;
		D.lasttick___ = tick;

		float intensity = D.intensity___;
		if (intensity <= -0.001)
		{
			// On the first negative frame after positive (or after init), the draw2d is moved by
			// hauteur___ along the axis chosen by rotation & 3.
			if (D.lastangle___ == 180.0f)
			{
				Vector3 theposit = new Vector3(0.0f, 0.0f, 0.0f);

				int scaley = getscaley(rotation);
				// The shift is scaled by screencoef, and its sign flips when getscaley returns
				// -64. Each case moves opposite to the matching case in the positive branch, so a
				// round trip returns to the same spot.
				switch ((ulong)rotation & 3)
				{
					default: break;
					case 0:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						break;
					case 1:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x + D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x - D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						break;
					case 2:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						break;
					case 3:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x - D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x + D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						break;
				}

				d2d.transform.localPosition = theposit;
			}
			
			// 0.2 degrees per millisecond: a 50 ms frame adds 10 degrees.
			float compangle = 0.2f * deltatick;
			switch ((ulong)rotation & 3)
			{
				default: break;
				case 0:
				case 2:
					// If the y Euler angle has drifted between 90 and 270, it is snapped back
					// before rotating, keeping the spin in one half-range.
					if (d2d.transform.rotation.eulerAngles.y > 90.0f && d2d.transform.rotation.eulerAngles.y < 270.0f)
					{
						d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 90.0f, d2d.transform.rotation.eulerAngles.z);
					}
					// A half turn on both axes is added only on the frame that switches direction;
					// every frame adds compangle.
					d2d.transform.Rotate(new Vector3((D.lastangle___ == 180.0f ? 180 : 0), (D.lastangle___ == 180.0f ? 180 : 0) + compangle, 0.0f));
					break;
				case 1:
				case 3:
					if (d2d.transform.rotation.eulerAngles.y > 90.0f && d2d.transform.rotation.eulerAngles.y < 270.0f)
					{
						d2d.transform.rotation = Quaternion.Euler(90.0f, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate(new Vector3((D.lastangle___ == 180.0f ? 180 : 0) + compangle, (D.lastangle___ == 180.0f ? 180 : 0), 0.0f));
					break;
			}
			D.lastangle___ = 0.0f;

			d2d.gameObject.SetActive(true);
		}
		else if (intensity >= 0.001)
		{
			// Mirror of the negative branch, but it snaps to 270 and shifts the other way.
			if (D.lastangle___ == 0.0f)
			{
				Vector3 theposit = new Vector3(0.0f, 0.0f, 0.0f);

				int scaley = getscaley(rotation);
				switch ((ulong)rotation & 3)
				{
					default: break;
					case 0:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						break;
					case 1:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x - D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x + D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						break;
					case 2:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.hauteur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
						}
						break;
					case 3:
						if (scaley == -64)
						{
							theposit = new Vector3(d2d.transform.localPosition.x + D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						else
						{
							theposit = new Vector3(d2d.transform.localPosition.x - D.hauteur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
						}
						break;
				}

				d2d.transform.localPosition = theposit;
			}

			float compangle = 0.2f * deltatick;
			switch ((ulong)rotation & 3)
			{
				default: break;
				case 0:
				case 2:
					if (d2d.transform.rotation.eulerAngles.y > 90.0f && d2d.transform.rotation.eulerAngles.y < 270.0f)
					{
						d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 270.0f, d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate(new Vector3((D.lastangle___ == 0.0f ? 180 : 0), (D.lastangle___ == 0.0f ? 180 : 0) + compangle, 0.0f));
					break;
				case 1:
				case 3:
					if (d2d.transform.rotation.eulerAngles.y > 90.0f && d2d.transform.rotation.eulerAngles.y < 270.0f)
					{
						d2d.transform.rotation = Quaternion.Euler(270.0f, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate(new Vector3((D.lastangle___ == 0.0f ? 180 : 0) + compangle, (D.lastangle___ == 0.0f ? 180 : 0), 0.0f));
					break;
			}
			D.lastangle___ = 180.0f;

			d2d.gameObject.SetActive(true);
		}
		else
		{
			// Near-zero intensity only hides the arrow; lastangle___ is kept, so the next nonzero
			// frame continues from the current orientation.
			d2d.gameObject.SetActive(false);
		}
	}

	public override void animate___()
	{
	}

	/// <summary>
	/// Reports two connection points of type 3, one at each end of the line.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion , ref int[] connexiontype , ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		nconnexion[0] = 2;

		connexiontype[0] = 3;
		connexionsx[0] = 0;
		connexionsy[0] = 0;


		connexiontype[1] = 3;
		connexionsx[1] = 0;
		connexionsy[1] = D.hauteur___;
	}

	/// <summary>
	/// Returns 1 and sets value when the key is known; otherwise returns 0 and leaves value
	/// unchanged.
	/// </summary>
	public override int getproperties___(int propertie, ref object value)
	{
		switch (propertie)
		{
			case 0x4FFFFFFF: value = D.pleaseredraw___; break;
			case 1719109785: value = 0x80000002u; break;
			case 0: value = D.largeur___; break;
			case 1: value = D.hauteur___; break;
			case 2: value = D.selectionne___; break;
			// Key 3 always reads 1, and setproperties___ refuses it.
			case 3: value = 1; break;
			case 4: value = D.rotation___; break;
			case 5: value = D.posx___; break;
			case 6: value = D.posy___; break;
			case 10: value = D.usecustomcolor___; break;
			case 11: value = D.c_static___; break;
			case 12: value = D.c_true___; break;
			case 13: value = D.c_false___; break;
			case 14: value = D.l_style___; break;
			
			case 514: value = D.intensity___; break;
			
			case 1000: value = 1234; break;
			case 1001: value = 3; break;
			default: return 0;
		}
		return 1;
	}

	public override int setproperties___(int propertie, object value)
	{
		// Each case unboxes value to its exact type, so a boxed value of another type throws
		// InvalidCastException.
		switch (propertie)
		{
			case 0x4FFFFFFF: D.pleaseredraw___ = (int)value; break;
			case 0: return 0;		//NO !
			// A value of 4 becomes 10; -5 also becomes 10, because the uint is reread as int
			// before the check.
			case 1: D.hauteur___ = (uint)(int)value; if ((int)D.hauteur___ < 10) D.hauteur___ = 10; break;
			case 2: D.selectionne___ = (uint)(int)value; break;
			case 3: return 0;		//NO !
			case 4: D.rotation___ = (int)value; break;
			case 5: D.posx___ = (int)value; break;
			case 6: D.posy___ = (int)value; break;
			case 10: D.usecustomcolor___ = (int)value; break;
			case 11: D.c_static___ = (uint)(int)value; break;
			case 12: D.c_true___ = (uint)(int)value; break;
			case 13: D.c_false___ = (uint)(int)value; break;
			case 14: D.l_style___ = (int)value; break;
			
			case 514: D.intensity___ = (float)value; break;
			
			
			// lastetat___ just follows etat___ whenever the value changes.
			case 0x60000000: D.etat___ = (int)value; if (D.etat___ != D.lastetat___) { D.lastetat___ = D.etat___; } break;
			default: return 0;
		}
		return 1;
	}

	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		// The element has no mouse action zones.
		nactionzones[0] = 0;
	}

	public override void init___()
	{
		// Starts in the positive orientation and sets the tick base, so the first frame's delta is
		// small.
		D.lastangle___ = 180.0f;
		D.lasttick___ = Environment.TickCount;

		D.pleaseredraw___ |= 1;
	}

	public override void mouseevent___(int _event, int zone)
	{
	}

	/// <summary>
	/// Sets the default size, state and colors, then allocates an unmanaged block of
	/// Marshal.SizeOf(D) bytes and copies D into it; the pointer is returned and kept in acodata
	/// for validatedata___.
	/// </summary>
	public override IntPtr dllinit___(asi asi, ref uint datasize)
	{
		gasi = asi;
		D.largeur___ = 10;
		D.hauteur___ = 50;
		D.etat___ = -1;
		D.selectionne___ = 0;

		D.usecustomcolor___ = 0;
		D.c_static___ = (uint)RGB(0, 0, 0);
		D.c_true___ = (uint)RGB(255, 0, 0);
		D.c_false___ = (uint)RGB(0, 0, 255);

		D.p_false___ = null;
		D.p_true___ = null;
		D.p_static___ = null;

		datasize = (uint)Marshal.SizeOf(D);
		IntPtr ret = Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, ret, false);
		acodata = ret;

		return ret;
	}

	public override void afterloadinit___()
	{
		// Requests a static redraw and drops the pen references after loading.
		D.pleaseredraw___ |= 1;
		D.p_false___ = null;
		D.p_static___ = null;
		D.p_true___ = null;
	}

	public override void validatedata___(bool read)
	{
		// read true copies the managed D out to acodata; false reloads D from acodata.
		if (read)
		{
			Marshal.StructureToPtr(D, acodata, false);
		}
		else
		{
			Marshal.PtrToStructure(acodata, D);
		}
	}
}
