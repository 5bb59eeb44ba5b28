/*
 * Implements a two-ended link component that draws a straight line of length largeur___ and
 * colours it by a true/false state that run___ derives from input 0. In the dynamic view it builds
 * a spinning arrow whose spin direction follows the sign of intensity___. All persistent settings
 * live in D, which dllinit___ copies into an unmanaged block and validatedata___ keeps in step
 * with that block. Drawing passes clear bits of pleaseredraw___ as they run. visudrawdyn___ saves
 * the draw2d transform, creates a private material and hides a sibling; uninitvd___ restores the
 * transform, re-shows the sibling and hands the material back for destruction.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using lorvenor;

class asi_linkhpneu : asi.asiobj 
{
	/// <summary>
	/// Laid out sequentially with 8-byte packing so Marshal.SizeOf, StructureToPtr and
	/// PtrToStructure copy it as one block. Field order is the memory layout, so reordering or
	/// inserting fields changes the block returned by dllinit___.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
	class datas
	{
		public uint largeur___;
		public uint hauteur___;
		/// <summary>
		/// Starts at -1 from dllinit___. run___ only writes 0 or 1, while property 0x60000000 can
		/// store any int. visudraw___ reads -1 as unknown, 0 as false and anything else as true.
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
		public asi.gdiobj p_static___;
		public asi.gdiobj p_true___;
		public asi.gdiobj p_false___;
		/// <summary>
		/// Set through property 514. Its sign picks the spin direction in visudrawdyn___, and
		/// values within 0.001 of zero hide the arrow.
		/// </summary>
		public float intensity___;
		public int showintensitypos___;
		/// <summary>
		/// Bit flags: draw___ clears bit 0, visudraw___ clears bit 1, and bit 3 (value 8) makes
		/// visudrawdyn___ discard and rebuild its mesh. init___ and afterloadinit___ set bit 0.
		/// </summary>
		public int pleaseredraw___;
		public int lastetat___;
		/// <summary>
		/// TickCount of the previous visudrawdyn___ call, seeded by init___, used to turn elapsed
		/// milliseconds into spin.
		/// </summary>
		public int lasttick___;
		/// <summary>
		/// Holds 0 or 180 to record which way the arrow was last turned. When the sign of intensity
		/// changes, this triggers exactly one origin shift and one half turn.
		/// </summary>
		public float lastangle___;
	}

	private datas D = new datas ();

	public Material visumaterial;
	/// <summary>
	/// Material parked by uninitvd___. It is destroyed only when visudrawdyn___ creates its
	/// replacement.
	/// </summary>
	Material lastvisumaterial;
	
	/// <summary>
	/// The draw2d whose arrow mesh this object built; uninitvd___ restores its transform and clears
	/// it.
	/// </summary>
	draw2d pleaseclear;
	/// <summary>
	/// Parent's child 0, hidden while the dynamic arrow is in use and re-shown in uninitvd___.
	/// </summary>
	GameObject pleasereactivate;
	/// <summary>
	/// Transform of the draw2d captured on the first visudrawdyn___ call, before any spin or shift.
	/// Meaningful only while possaved is true.
	/// </summary>
	Vector3 savedpos;
	Quaternion savedrot;
	bool possaved;
	/// <summary>
	/// Unmanaged copy of D allocated by dllinit___ and synchronised by validatedata___.
	/// </summary>
	IntPtr acodata;

	/// <summary>
	/// Undoes the scene changes made by visudrawdyn___ and clears the arrow mesh. Resetting
	/// possaved and lastangle___ makes the next dynamic pass recapture the transform and start
	/// unflipped.
	/// </summary>
	override public void uninitvd___ ()
	{
		if (pleaseclear) {
			if (possaved) {
				pleaseclear.transform.localPosition = new Vector3 (savedpos.x, savedpos.y, savedpos.z);
				pleaseclear.transform.localRotation = new Quaternion (savedrot.x, savedrot.y, savedrot.z, savedrot.w);
			}
			pleaseclear.clear ();
			pleaseclear = null;
		}
		possaved = false;
		D.lastangle___ = 0f;
		
		if (pleasereactivate != null) {
			pleasereactivate.SetActive (true);
			pleasereactivate = null;
		}
		// The material is parked instead of destroyed here. visudrawdyn___ destroys it after
		// assigning a new one to both renderers.
		if (visumaterial != null) {
			lastvisumaterial = visumaterial;
			visumaterial = null;
		}
	}
	/// <summary>
	/// Draws the static link as one line from the origin to (largeur___, 0), the same two points
	/// getconnexion___ reports as connection points.
	/// </summary>
	override public void draw___ (asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
	{
		// Masking with 254 clears bit 0 and also every bit above bit 7.
		D.pleaseredraw___ &= 254;
		SelectObject (staticpen);
		MoveToEx_ (rotation, 0M, 0M, null);
		LineTo_ (rotation, D.largeur___, 0M);
	}

	override public void visudraw___ (asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		D.pleaseredraw___ &= 253;
		// The pen follows etat___: -1 selects the unknown pen, 0 the false pen and any other value
		// the true pen.
		if (D.etat___ == -1) {
			SelectObject (unknowpen);
		} else if (D.etat___ == 0) {
			SelectObject (falsepen);
		} else {
			SelectObject (truepen);
		}

		MoveToEx_ (rotation, 0M, 0M, null);
		LineTo_ (rotation, D.largeur___, 0M);
	}
	
	/// <summary>
	/// Called per frame for the dynamic view. It rebuilds the arrow mesh only when needed, colours
	/// it through a private material, then spins it by elapsed time in a direction set by the sign
	/// of intensity___.
	/// </summary>
	override public void visudrawdyn___ (draw2d d2d,asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
	{
		if (possaved == false) {
			savedpos = new Vector3 (d2d.transform.localPosition.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
			savedrot = new Quaternion (d2d.transform.localRotation.x, d2d.transform.localRotation.y, d2d.transform.localRotation.z, d2d.transform.localRotation.w);
			possaved = true;
		}
		// Bit 3 throws away the cached mesh so the created check below rebuilds it, then the bit
		// is cleared.
		if ((D.pleaseredraw___ & 8) != 0) {
			D.pleaseredraw___ &= 247;
			d2d.clear ();
		}

		// The mesh is built once per draw2d, so the pen chosen here is fixed until a clear. Here
		// state -1 takes the false pen, unlike in visudraw___.
		if (!d2d.created) {
			d2d.init ();
			if (D.etat___ != 1) {
				SelectObject (falsepen);
			} else {
				SelectObject (truepen);
			}

			// Thickness is doubled only for the two arrow strokes and restored afterwards, so
			// later drawing uses the previous value.
			float oldthick = asi.defaultthickness;
			asi.defaultthickness *= 2;
			// The arrow tip sits at the midpoint and points toward +x. With largeur___ 50 the tip
			// is at (25, 0) and the arms end at (20, -5) and (20, 5). The setter's minimum of 10
			// keeps largeur___ / 2 - 5 from going below zero.
			MoveToEx_ (rotation, D.largeur___ / 2, 0M, null);
			LineTo_ (rotation, D.largeur___ / 2 - 5, -5);
			MoveToEx_ (rotation, D.largeur___ / 2, 0M, null);
			LineTo_ (rotation, D.largeur___ / 2 - 5, 5);
			asi.defaultthickness = oldthick;

			d2d.cook (4, -1); // mode flat shading axe => -1 = standard component material, 4 = tube section
			// Remembered so uninitvd___ can restore and clear this draw2d.
			this.pleaseclear = d2d;

		}

		// Copies the shared material so that colouring this arrow leaves the shared one untouched.
		// The copy is applied both to the draw2d and to the parent's child 2.
		if (visumaterial == null) {
			visumaterial = new Material (d2d.GetComponent<Renderer> ().sharedMaterial);
			d2d.GetComponent<Renderer> ().material = visumaterial;
			d2d.transform.parent.GetChild (2).gameObject.GetComponent<Renderer> ().material = visumaterial; // twin
			if (lastvisumaterial != null) {
				Material.Destroy (lastvisumaterial);
				lastvisumaterial = null;
			}
			pleasereactivate = d2d.transform.parent.GetChild (0).gameObject;
			pleasereactivate.SetActive (false);
		}
		
		if (visumaterial != null) {
			// Red when the state is 1, blue otherwise, including -1.
			visumaterial.SetColor ("_Color", D.etat___ != 1 ? Color.blue : Color.red);
		}

		// Milliseconds since the previous call. degpersec below is 0.2 degrees per millisecond, so
		// a 16 ms frame turns the arrow 3.2 degrees.
		int tick = Environment.TickCount;
		int diff = tick - D.lasttick___;
		D.lasttick___ = tick;
		float intens = D.intensity___;
		
		// Positive intensity: if the arrow was last flipped (lastangle 180), the origin moves back
		// by largeur___ times screencoef. The axis comes from rotation & 3 and the direction from
		// whether getscalex returns -64; the Rotate below then adds the half turn.
		if (intens >= 0.001) {
			if (D.lastangle___ == 180) {
				Vector3 np=new Vector3();
				int scx=asi.getscalex(rotation);
				switch (rotation & 3) {
					case 0:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x+D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x-D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 1:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y-D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y+D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 2:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x-D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x+D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 3:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y+D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y-D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						}
						break;
				}
				d2d.transform.localPosition = np;
			}
			float degpersec = 0.2f * diff;
			// Orientations 0 and 2 spin about X and orientations 1 and 3 spin about Y. The extra
			// 180 on pitch and yaw is added only on the frame the direction changes.
			switch (rotation & 3) {
				case 0:
					if (d2d.transform.rotation.eulerAngles.y == 180) {
						d2d.transform.rotation = Quaternion.Euler(269,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 180 ? 180 : 0)+ degpersec,(D.lastangle___ == 180 ? 180 : 0), 0)); // X=pitch,Y=yaw,Z=roll
					break;
					
				case 1:
					// tourner toujours dans le même sens
					if (d2d.transform.rotation.eulerAngles.y > 90f) {
						// Yaw strictly between 90 and 270 is snapped to 270 before turning.
						if (d2d.transform.rotation.eulerAngles.y < 270f) {
							d2d.transform.rotation = Quaternion.Euler (d2d.transform.rotation.eulerAngles.x, 270f, d2d.transform.rotation.eulerAngles.z);
						}
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 180 ? 180 : 0),(D.lastangle___ == 180 ? 180 : 0)+ degpersec, 0)); // X=pitch,Y=yaw,Z=roll
					
					break;
					
				case 2:
					if (d2d.transform.rotation.eulerAngles.y == 180) {
						d2d.transform.rotation = Quaternion.Euler(269,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 180 ? 180 : 0)+ degpersec,(D.lastangle___ == 180 ? 180 : 0), 0)); // X=pitch,Y=yaw,Z=roll
					break;
					
				case 3:
					// tourner toujours dans le même sens
					if (d2d.transform.rotation.eulerAngles.y > 90f) {
						if (d2d.transform.rotation.eulerAngles.y < 270f) {
							d2d.transform.rotation = Quaternion.Euler (d2d.transform.rotation.eulerAngles.x, 270f, d2d.transform.rotation.eulerAngles.z);
						}
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 180 ? 180 : 0),(D.lastangle___ == 180 ? 180 : 0)+ degpersec, 0)); // X=pitch,Y=yaw,Z=roll
					break;
			}
			D.lastangle___ = 0;
			d2d.gameObject.SetActive (true);
		} else if (intens <= -0.001) {
			if (D.lastangle___ == 0) {
				Vector3 np=new Vector3();
				int scx=asi.getscalex(rotation);
				switch (rotation & 3) {
					case 0:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x-D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x+D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 1:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y+D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y-D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 2:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x+D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x-D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y,d2d.transform.localPosition.z);
						}
						break;
						
					case 3:
						if (scx == -64) {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y-D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						} else {
							np=new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y+D.largeur___ * draw2d.screencoef.y,d2d.transform.localPosition.z);
						}
						break;
				}
				d2d.transform.localPosition = np;
			}
			float degpersec = 0.2f * diff;
			switch (rotation & 3) {
				
				case 0:
					if (d2d.transform.rotation.eulerAngles.y >= 180) {
						d2d.transform.rotation = Quaternion.Euler(89,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 0 ? 180 : 0)+ degpersec,(D.lastangle___ == 0 ? 180 : 0), 0)); // X=pitch,Y=yaw,Z=roll
					break;
				
				case 1:
					// tourner toujours dans le même sens
					if (d2d.transform.rotation.eulerAngles.y > 90f) {
						if (d2d.transform.rotation.eulerAngles.y < 270f) {
							// In this branch the snap target is 90 instead of 270.
							d2d.transform.rotation = Quaternion.Euler (d2d.transform.rotation.eulerAngles.x, 90f, d2d.transform.rotation.eulerAngles.z);
						}
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 0 ? 180 : 0),(D.lastangle___ == 0 ? 180 : 0)+ degpersec, 0)); // X=pitch,Y=yaw,Z=roll
					break;
					
				case 2:
					if (d2d.transform.rotation.eulerAngles.y >= 180) {
						// Unlike case 0, this resets yaw to 0 and pitch to 85.
						d2d.transform.rotation = Quaternion.Euler(85,0,d2d.transform.rotation.eulerAngles.z);
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 0 ? 180 : 0)+ degpersec,(D.lastangle___ == 0 ? 180 : 0), 0)); // X=pitch,Y=yaw,Z=roll
					break;
				
				case 3:
					// tourner toujours dans le même sens
					if (d2d.transform.rotation.eulerAngles.y > 90f) {
						if (d2d.transform.rotation.eulerAngles.y < 270f) {
							d2d.transform.rotation = Quaternion.Euler (d2d.transform.rotation.eulerAngles.x, 90f, d2d.transform.rotation.eulerAngles.z);
						}
					}
					d2d.transform.Rotate (new Vector3((D.lastangle___ == 0 ? 180 : 0),(D.lastangle___ == 0 ? 180 : 0)+ degpersec, 0)); // X=pitch,Y=yaw,Z=roll
					break;
			}
			D.lastangle___ = 180f;
			d2d.gameObject.SetActive (true);
		} else {
			// Between -0.001 and 0.001 the arrow is hidden. lasttick has already advanced, so
			// resuming does not cause a large jump.
			d2d.gameObject.SetActive (false);
		}

	}
	
	override public void animate___ ()
	{
	}
	
	/// <summary>
	/// Input 0 above 200 gives state 1, otherwise 0, so exactly 200 is false. Output 0 is always
	/// set to 1 with matrixwrite entry 2.
	/// </summary>
	override public void run___ (int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
	{
		if (matrixin [0] > 200) {
			D.etat___ = 1;
		} else {
			D.etat___ = 0;
		}

		matrixout [0] = 1;
		matrixwrite [0] = 2;

	}
	
	override public void getconnexion___ (ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
	{
		// Two connection points of type 1, at both ends of the drawn line.
		nconnexion [0] = 2; // number of connexions
		connexiontype [0] = 1;
		connexionsx [0] = 0; // X coord
		connexionsy [0] = 0; // Y coord
		connexiontype [1] = 1;
		connexionsx [1] = D.largeur___; // X coord
		connexionsy [1] = 0; // Y coord
	}

	/// <summary>
	/// Returns 1 when the id is handled and value is filled; otherwise it returns 0 and leaves
	/// value untouched. Ids 3, 1000 and 1001 return constants instead of stored fields.
	/// </summary>
	override public int getproperties___ (int propertie, ref System.Object value)
	{
		switch (propertie) {
		case 0x4FFFFFFF: 
			value = D.pleaseredraw___;
			return 1;

		case 0:
			value = D.largeur___;
			return 1;
			
		case 1:
			value = D.hauteur___;
			return 1;
			
		case 2:
			value = D.selectionne___;
			return 1;
			
		case 3:
			value = 1;
			return 1;
			
		case 4:
			value = D.rotation___;
			return 1;
			
		case 5:
			value = D.posx___;
			return 1;
			
		case 6:
			value = D.posy___;
			return 1;
			
		case 10:
			value = D.usecustomcolor___;
			return 1;
			
		case 11:
			value = D.c_static___;
			return 1;
			
		case 12:
			value = D.c_true___;
			return 1;
			
		case 13:
			value = D.c_false___;
			return 1;
			
		case 14:
			value = D.l_style___;
			return 1;
			
		case 514:
			value = D.intensity___;
			return 1;
			
		case 1000:
			value = 1234;
			return 1;
			
		case 1001:
			value = 1;
			return 1;
			
		}
		return 0;
	}
	
	/// <summary>
	/// Returns 1 when stored, and 0 for unknown ids and for ids 1 and 3. value must box exactly the
	/// type unboxed below (int, or float for 514), otherwise the cast throws InvalidCastException.
	/// </summary>
	override public int setproperties___ (int propertie, System.Object value)
	{
		switch (propertie) {
		case 0x4FFFFFFF: 
			D.pleaseredraw___ = (int)value;
			return 1;

		case 0:
			D.largeur___ = (uint)(int)value;
			// Widths below 10 are raised to 10: 3 gives 10, and -5 becomes 4294967291, which reads
			// back as -5 and also gives 10.
			if ((int)D.largeur___ < 10) {
				D.largeur___ = 10;
			}
			
			return 1;
			
		case 1:
			return 0;
			
		case 2:
			D.selectionne___ = (uint)(int)value;
			
			return 1;
			
		case 3:
			return 0;
			
		case 4:
			D.rotation___ = (int)value;
			
			return 1;
			
		case 5:
			D.posx___ = (int)value;
			
			return 1;
			
		case 6:
			D.posy___ = (int)value;
			
			return 1;
			
		case 10:
			D.usecustomcolor___ = (int)value;
			
			return 1;
			
		case 11:
			D.c_static___ = (uint)(int)value;
	
			return 1;
			
		case 12:
			D.c_true___ = (uint)(int)value;
	
			return 1;
			
		case 13:
			D.c_false___ = (uint)(int)value;
	
			return 1;
			
		case 14:
			D.l_style___ = (int)value;
	
			return 1;
			
		case 514:
			D.intensity___ = (float)value;
			
			return 1;
			
		case 0x60000000:
			// Sets the state directly, outside run___; lastetat___ ends equal to etat___ on both
			// paths.
			D.etat___ = (int)value;
			if ((D.etat___ != D.lastetat___)) {
				D.lastetat___ = D.etat___;
			}
			return 1;
		}
		return 0;
	}
	
	override public void getactionzones___ (int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
	{
		// Reports no clickable zones.
		nactionzones [0] = 0M;
	}
	
	/// <summary>
	/// Requests a static redraw and seeds the tick, so the first visudrawdyn___ measures elapsed
	/// time from here.
	/// </summary>
	override public void init___ ()
	{
		D.pleaseredraw___ |= 1;//pleaseredraw
		D.lasttick___ = System.Environment.TickCount;
		D.lastangle___ = 0f;
	}
	
	override public void mouseevent___ (int _event, int zone)
	{
	}

	/// <summary>
	/// Fills defaults: width 50, height 10, unknown state, and black, red and blue colours. It then
	/// allocates Marshal.SizeOf(D) bytes, copies D into them, reports that size through datasize
	/// and returns the block, keeping it in acodata.
	/// </summary>
	override public System.IntPtr dllinit___ (asi asi, ref uint datasize)
	{
		gasi = asi;
		D.largeur___ = 50;
		D.hauteur___ = 10;
		D.etat___ = -1;
		D.selectionne___ = 0;
		D.usecustomcolor___ = 0;
		D.c_static___ = asi.RGB (0, 0, 0);
		D.c_true___ = asi.RGB (255, 0, 0);
		D.c_false___ = asi.RGB (0, 0, 255);
		D.p_false___ = null;
		D.p_true___ = null;
		D.p_static___ = null;
		datasize = (uint)Marshal.SizeOf (D);
		IntPtr pModelData = Marshal.AllocHGlobal ((int)datasize);
		Marshal.StructureToPtr (D, pModelData, false);
		acodata = pModelData;
		return pModelData;
	}

	override public void afterloadinit___ ()
	{
		// Requests a redraw and nulls the three pen fields after loading.
		D.pleaseredraw___ |= 1; // pleaseredraw
		D.p_false___ = null;
		D.p_static___ = null;
		D.p_true___ = null;
	}

	/// <summary>
	/// read true copies D into the unmanaged block; false loads the block back into D. acodata must
	/// already be set by dllinit___.
	/// </summary>
	override public void validatedata___ (bool read)
	{
		if (read) {
			Marshal.StructureToPtr (D, acodata, false);
		} else {
			Marshal.PtrToStructure (acodata, D);
		}
	}

}
