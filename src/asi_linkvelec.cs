/*
 * Renders a vertical link of height hauteur___ with a connection point at each end, in three ways:
 * a static line, a line coloured by the logic state etat___, and an animated arrowhead on a
 * separate draw2d object that spins and flips to follow the sign of intensity___. The host reads
 * and writes settings through numeric property ids in getproperties___ and setproperties___. All
 * state lives in D, which dllinit___ copies into an unmanaged block and validatedata___ copies in
 * either direction. uninitvd___ undoes what visudrawdyn___ did to the scene.
 */
using lorvenor;
using System.Runtime.InteropServices;

class asi_linkvelec:asi.asiobj
{
	/// <summary>
	/// Per-instance copy of the draw2d renderer's shared material, made on the first visudrawdyn___
	/// call and recoloured on every call.
	/// </summary>
	public UnityEngine.Material visumaterial;
	/// <summary>
	/// Material set aside by uninitvd___; it is destroyed only when visudrawdyn___ next creates a
	/// replacement.
	/// </summary>
	UnityEngine.Material lastvisumaterial;
	/// <summary>
	/// Sibling object hidden by visudrawdyn___ and shown again by uninitvd___.
	/// </summary>
	UnityEngine.GameObject pleasereactivate;
	/// <summary>
	/// draw2d holding the cooked arrowhead, remembered so uninitvd___ can restore and clear it.
	/// </summary>
	draw2d pleaseclear;
	/// <summary>
	/// Local transform of the draw2d captured on the first dynamic draw; the animation moves and
	/// rotates the object, and uninitvd___ puts these values back when possaved is set.
	/// </summary>
	UnityEngine.Vector3 savedpos;
	UnityEngine.Quaternion savedrot;
	bool possaved;

	/// <summary>
	/// Field order and packing fix the layout of the unmanaged copy made in dllinit___, so adding,
	/// removing or reordering fields changes datasize and the block's contents.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,Pack=8)]
	class datas
	{
		public uint largeur___;
		public uint hauteur___;
		/// <summary>
		/// In visudraw___, -1 selects the unknown pen, 0 the false pen and any other value the true
		/// pen.
		/// </summary>
		public int etat___;
		public uint selectionne___;
		public int posx___;
		public int posy___;
		public int rotation___;
		/// <summary>
		/// Nonzero lets c_true___ and c_false___ replace the host pens, but a colour value of 0
		/// still falls back to the host pen.
		/// </summary>
		public int usecustomcolor___;
		public uint c_static___;
		public uint c_true___;
		public uint c_false___;
		public int l_style___;
		/// <summary>
		/// Number of remaining visudraw___ calls that draw the orange line; each of those calls
		/// decrements it by one.
		/// </summary>
		public int shortcircuit___;
		// internal variables
		public asi.gdiobj p_static___;
		public asi.gdiobj p_true___;
		public asi.gdiobj p_false___;
		/// <summary>
		/// Its sign chooses the arrow direction and its magnitude the spin speed; values within
		/// 0.001 of zero hide the arrow.
		/// </summary>
		public float intensity___;
		public int showintensitypos___;
		/// <summary>
		/// Bit flags: draw___ clears bit 1, visudraw___ clears bit 2, visudrawdyn___ clears the
		/// draw2d when bit 8 is set, and init___ and afterloadinit___ set bit 1.
		/// </summary>
		public int pleaseredraw___;
		public int lastetat___;
		/// <summary>
		/// TickCount at the previous dynamic draw, so the spin step scales with elapsed
		/// milliseconds.
		/// </summary>
		public int lasttick___;
		/// <summary>
		/// Used as a direction flag: 180 after a positive-intensity draw and after init, 0 after a
		/// negative one; a change triggers the position flip.
		/// </summary>
		public float lastangle___;
	};
	datas D=new datas();
	/// <summary>
	/// Address of the unmanaged block allocated in dllinit___ and synchronised with D by
	/// validatedata___.
	/// </summary>
	nint acodata;

	// called when uninit (rare, so no optimisation)
	public override void uninitvd___()
	{
		if(pleaseclear!=null)
		{
			// The transform is restored only if visudrawdyn___ captured it, so the object returns
			// to its unmoved position before the drawing is cleared.
			if(possaved)
			{
				pleaseclear.transform.localPosition=new UnityEngine.Vector3(savedpos.x,savedpos.y,savedpos.z);
				pleaseclear.transform.localRotation=new UnityEngine.Quaternion(savedrot.x,savedrot.y,savedrot.z,savedrot.w);
			}
			pleaseclear.clear();
			pleaseclear=null;
		}
		// Resetting these makes the next dynamic draw recapture the transform and treat the arrow
		// as pointing in the positive direction.
		possaved=false;
		D.lastangle___=180;
		if(pleasereactivate!=null)
		{
			pleasereactivate.SetActive(true);
			pleasereactivate=null;
		}
                // The material is not destroyed here but kept in lastvisumaterial until
                // visudrawdyn___ makes a new one.
                if(visumaterial!=null)
                {
                        lastvisumaterial=visumaterial;
                        visumaterial=null;
                }
	}

	//  0   called to render AS
	public override void draw___(asi.gdiobj staticpen,asi.gdiobj mobilpen,asi.gdiobj connexionpen,int rotation)
	{
		// Clearing bit 1 records that the static rendering is done until init___ or
		// afterloadinit___ sets it again.
		D.pleaseredraw___&=~(int)1;
		SelectObject(staticpen);
		// One segment from (0,0) to (0,hauteur___), matching the two connection points given by
		// getconnexion___.
		MoveToEx_(rotation,0,0,null);
		LineTo_(rotation,0,(decimal)D.hauteur___);
	}

	//  1   called when visu=1 to render AS
	public override void visudraw___(asi.gdiobj truepen,asi.gdiobj falsepen,asi.gdiobj unknowpen,int rotation)
	{
		D.pleaseredraw___&=~(int)2;
		asi.gdiobj blink=null;
		// While shortcircuit___ is positive each call draws orange instead of the state colour and
		// counts down; starting from 3, the next three calls are orange and the fourth shows the
		// state.
		if(D.shortcircuit___>0)
		{
			D.shortcircuit___--;
			blink=new asi.gdiobj(1,new UnityEngine.Color(1,0.5f,0));
			SelectObject(blink);
			MoveToEx_(rotation,0,0,null);
			LineTo_(rotation,0,(decimal)D.hauteur___);
		}
		else
		{
			if(D.etat___==-1)
			{
				SelectObject(unknowpen);
			}
			else if(D.etat___==0)
			{
				// A custom colour builds a new pen on every call and stores it in D.
				if((D.usecustomcolor___!=0)&&(D.c_false___!=0))
				{
					SetBkMode(0);
					D.p_false___=new asi.gdiobj(1,D.c_false___);
					SelectObject(D.p_false___);
				}
				else
				{
					SelectObject(falsepen);
				}
			}
			else
			{
				if((D.usecustomcolor___!=0)&&(D.c_true___!=0))
				{
					SetBkMode(0);
					D.p_true___=new asi.gdiobj(1,D.c_true___);
					SelectObject(D.p_true___);
				}
				else
				{
					SelectObject(truepen);
				}
			}
			MoveToEx_(rotation,0,0,null);
			LineTo_(rotation,0,(decimal)D.hauteur___);
		}
		// After an orange draw the unknown pen is left selected instead of the temporary orange
		// pen.
		if(blink!=null)
		{
			SelectObject(unknowpen);
		}
	}
	
	//  1   called when visu=1 to render AS
	public override void visudrawdyn___(draw2d d2d,asi.gdiobj truepen,asi.gdiobj falsepen,asi.gdiobj unknowpen,int rotation)
	{
		if(!possaved)
		{
			savedpos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
			savedrot=new UnityEngine.Quaternion(d2d.transform.localRotation.x,d2d.transform.localRotation.y,d2d.transform.localRotation.z,d2d.transform.localRotation.w);
			possaved=true;
		}
		// Bit 8 forces a clear, so the block below rebuilds and recooks the drawing.
		if((D.pleaseredraw___&8)!=0)
		{
			D.pleaseredraw___&=~(int)8;
			d2d.clear();
		}
		// The arrowhead is drawn and cooked once per created draw2d, and later calls only move and
		// rotate it. Two strokes from (0,hauteur___/2) back 5 units to each side form a chevron;
		// hauteur___/2 is integer division, so 51 gives 25.
		if(!d2d.created)
		{
			d2d.init();
			if(D.etat___!=1)
			{
				SelectObject(falsepen);
			}
			else
			{
				SelectObject(truepen);
			}
			// Thickness is doubled only for these two strokes and restored before cooking.
			float thickness=asi.defaultthickness;
			asi.defaultthickness=asi.defaultthickness*2;
			MoveToEx_(rotation,0,(decimal)(D.hauteur___/2),null);
			LineTo_(rotation,-5,(decimal)(D.hauteur___/2-5));
			MoveToEx_(rotation,0,(decimal)(D.hauteur___/2),null);
			LineTo_(rotation,5,(decimal)(D.hauteur___/2-5));
			asi.defaultthickness=thickness;
			d2d.cook(111,-1);
			pleaseclear=d2d;
		}
		// Runs until a material exists: it copies the shared material, applies it to this renderer
		// and to the parent's child 2, destroys any material left by uninitvd___, and hides the
		// parent's child 0.
		if(visumaterial==null)
		{
			visumaterial=new UnityEngine.Material(d2d.GetComponent<UnityEngine.Renderer>().sharedMaterial);
			d2d.GetComponent<UnityEngine.Renderer>().material=visumaterial;
			d2d.transform.parent.GetChild(2).gameObject.GetComponent<UnityEngine.Renderer>().material=visumaterial;
			if(lastvisumaterial!=null)
			{
				UnityEngine.Object.Destroy(lastvisumaterial);
				lastvisumaterial=null;
			}
			pleasereactivate=d2d.transform.parent.GetChild(0).gameObject;
			pleasereactivate.SetActive(false);
		}
                if(visumaterial!=null)
                {
                        // Colour follows the state on every call, red when etat___ is 1 and blue
                        // otherwise, regardless of the custom colours.
                        visumaterial.SetColor("_Color",D.etat___==1?UnityEngine.Color.red:UnityEngine.Color.blue);
                }

		// j is the number of milliseconds since the previous call, or since init___ for the first
		// one.
		int i=System.Environment.TickCount;
		int j=i-D.lasttick___;
		D.lasttick___=i;

		float k=D.intensity___;
		if(k<=-0.001)
		{
			// On the first negative frame after a positive one (or right after init) the draw2d is
			// shifted by hauteur___ scaled by draw2d.screencoef along the link's axis; rotation&3
			// picks the axis and sign, and the sign is inverted when getscaley returns -64.
			if(D.lastangle___==180)
			{
				UnityEngine.Vector3 pos=new UnityEngine.Vector3(0,0,0);
				int facteur=asi.getscaley(rotation);
				switch(rotation&3)
				{
				case 0:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y+(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y-(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					break;
				case 1:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x+(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x-(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					break;
				case 2:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y-(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y+(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					break;
				case 3:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x-(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x+(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					break;
				}
				d2d.transform.localPosition=pos;
			}
			// Spin step in degrees: for j=16 ms and intensity -0.5 it is 0.1*16*0.5*1000 = 800.
			float angle=0.1f*j*System.Math.Abs(k)*1000;
			switch(rotation&3)
			{
			case 0:
			case 2:
				// A y Euler angle strictly between 90 and 270 is snapped, to y=90 for rotations 0
				// and 2 or x=90 for 1 and 3, then the step is applied, with an extra 180 on both
				// axes on the flip frame.
				if(d2d.transform.rotation.eulerAngles.y>90)
				{
					if(d2d.transform.rotation.eulerAngles.y<270)
					{
						d2d.transform.rotation=UnityEngine.Quaternion.Euler(d2d.transform.rotation.eulerAngles.x,90,d2d.transform.rotation.eulerAngles.z);
					}
				}
				d2d.transform.Rotate(new UnityEngine.Vector3(D.lastangle___==180?180:0,(D.lastangle___==180?180:0)+angle,0));
				break;
			case 1:
			case 3:
				if(d2d.transform.rotation.eulerAngles.y>90)
				{
					if(d2d.transform.rotation.eulerAngles.y<270)
					{
						d2d.transform.rotation=UnityEngine.Quaternion.Euler(90,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
					}
				}
				d2d.transform.Rotate(new UnityEngine.Vector3((D.lastangle___==180?180:0)+angle,(D.lastangle___==180?180:0),0));
				break;
			}
			// Marks the negative direction so later negative frames skip the shift and the extra
			// 180.
			D.lastangle___=0;
                        d2d.gameObject.SetActive(true);
		}
		else if(k>=0.001)
		{
			// Mirrors the negative branch with opposite shift signs and snap angle 270, so a
			// negative flip followed by a positive one returns the draw2d to its starting offset.
			if(D.lastangle___==0)
			{
				UnityEngine.Vector3 pos=new UnityEngine.Vector3(0,0,0);
				int facteur=asi.getscaley(rotation);
				switch(rotation&3)
				{
				case 0:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y-(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y+(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					break;
				case 1:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x-(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x+(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					break;
				case 2:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y+(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x,d2d.transform.localPosition.y-(D.hauteur___)*draw2d.screencoef.y,d2d.transform.localPosition.z);
					}
					break;
				case 3:
					if(facteur==-64) // mini-debile
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x+(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					else
					{
						pos=new UnityEngine.Vector3(d2d.transform.localPosition.x-(D.hauteur___)*draw2d.screencoef.x,d2d.transform.localPosition.y,d2d.transform.localPosition.z);
					}
					break;
				}
				d2d.transform.localPosition=pos;
			}
			float angle=0.1f*j*System.Math.Abs(k)*1000;
			switch(rotation&3)
			{
			case 0:
			case 2:
				if(d2d.transform.rotation.eulerAngles.y>90)
				{
					if(d2d.transform.rotation.eulerAngles.y<270)
					{
						d2d.transform.rotation=UnityEngine.Quaternion.Euler(d2d.transform.rotation.eulerAngles.x,270,d2d.transform.rotation.eulerAngles.z);
					}
				}
				d2d.transform.Rotate(new UnityEngine.Vector3(D.lastangle___==0?180:0,(D.lastangle___==0?180:0)+angle,0));
				break;
			case 1:
			case 3:
				if(d2d.transform.rotation.eulerAngles.y>90)
				{
					if(d2d.transform.rotation.eulerAngles.y<270)
					{
						d2d.transform.rotation=UnityEngine.Quaternion.Euler(270,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
					}
				}
				d2d.transform.Rotate(new UnityEngine.Vector3((D.lastangle___==0?180:0)+angle,(D.lastangle___==0?180:0),0));
				break;
			}
			D.lastangle___=180;
                        d2d.gameObject.SetActive(true);
		}
		else
		{
			// Near-zero intensity hides the arrow without changing lastangle___, so the next
			// nonzero value flips only if its sign differs from the last one drawn.
			d2d.gameObject.SetActive(false);
		}
	}

	//  2   called when runtime simulated
	public override void animate___()
	{
	}

	//  3   get bloc connexion's settings
	public override void getconnexion___(ref int[] nconnexion,ref int[] connexiontype,ref decimal[] connexionsx,ref decimal[] connexionsy)
	{
		// Two connection points, both of type 2: top at (0,0) and bottom at (0,hauteur___).
		nconnexion[0]=2;
		connexiontype[0]=2;
		connexionsx[0]=0;
		connexionsy[0]=0;
		connexiontype[1]=2;
		connexionsx[1]=0;
		connexionsy[1]=D.hauteur___;
	}

	//  4   get variables
	public override int getproperties___(int propertie,ref object value)
	{
		// Returns 1 with value set for a known id and 0 for any other; ids 258 and 259 expose
		// runtime values.
		switch(propertie)
		{
		case 0x4fffffff:// 1342177279
			value=D.pleaseredraw___;
			return 1;
		case 0x55667788:// 1432778632
			// Fixed constant returned to the host for this id.
			value=(uint)(2147483658);
			return 1;

		case 0: // largeur___
			value=D.largeur___;
			return 1;
		case 1: // hauteur___
			value=D.hauteur___;
			return 1;
		case 2: // selectionne___
			value=D.selectionne___;
			return 1;
		case 3: // asi->nconnexions
			value=2;
			return 1;
		case 4: // rotation___
			value=D.rotation___;
			return 1;
		case 5: // posx___
			value=D.posx___;
			return 1;
		case 6: // posy___
			value=D.posy___;
			return 1;

		case 10: // usecustomcolor___
			value=D.usecustomcolor___;
			return 1;
		case 11: // c_static___
			value=D.c_static___;
			return 1;
		case 12: // c_true___
			value=D.c_true___;
			return 1;
		case 13: // c_false___
			value=D.c_false___;
			return 1;
		case 14: // l_style___
			value=D.l_style___;
			return 1;

		case 258: // intensity___
			value=D.intensity___;
			return 1;
		case 259: // shortcircuit___
			value=D.shortcircuit___;
			return 1;
		
		case 1000: // KEY
			value=1234; // RESERVED / DONT TOUCH
			return 1;
		case 1001: // VAR TYPE
			value=2; // RESERVED / DONT TOUCH
			return 1;
		}
		return 0;
	}

	//  5   set variables
	public override int setproperties___(int propertie,object value)
	{
		// Values are unboxed directly, so ids taking int need a boxed int and id 258 a boxed
		// float, or the cast throws InvalidCastException.
		switch(propertie)
		{
		case 0x50000000:// 1342177280
			D.etat___=(int)value;
			if(D.etat___!=D.lastetat___)
			{
				D.lastetat___=D.etat___;
			}
			return 1;
		case 0x4fffffff:// 1342177279
			D.pleaseredraw___=(int)value;
			return 1;

		case 0: // largeur___
			// Read-only ids return 0 and leave D unchanged.
			return 0; // readonly
		case 1: // hauteur___
			// The int is reinterpreted as uint and compared back as int, so any value below 10,
			// negatives included, becomes 10: -5 becomes 4294967291, reads back as -5 and is
			// clamped.
			D.hauteur___=(uint)((int)value);
			if((int)D.hauteur___<10)
			{
				D.hauteur___=10;
			}
			return 1;
		case 2: // selectionne___
			D.selectionne___=(uint)((int)value);
			return 1;
		case 3: // asi->nconnexions
			return 0; // readonly
		case 4: // rotation___
			D.rotation___=(int)value;
			return 1;
		case 5: // posx___
			D.posx___=(int)value;
			return 1;
		case 6: // posy___
			D.posy___=(int)value;
			return 1;

		case 10: // usecustomcolor___
			D.usecustomcolor___=(int)value;
			return 1;
		case 11: // c_static___
			D.c_static___=(uint)((int)value);
			return 1;
		case 12: // c_true___
			D.c_true___=(uint)((int)value);
			return 1;
		case 13: // c_false___
			D.c_false___=(uint)((int)value);
			return 1;
		case 14: // l_style___
			D.l_style___=(int)value;
			return 1;
		case 259: // shortcircuit___
			D.shortcircuit___=(int)value;
			return 1;

		case 258: // intensity___
			D.intensity___=(float)value;
			return 1;
		}
		return 0;
	}

	//  6   nombre/position des zones cliquables et leur nom
	public override void getactionzones___(int rotation,ref decimal[] nactionzones,ref int[] rect,ref int[] id)
	{
		// The link has no clickable zones.
		nactionzones[0]=0;
	}

	//  7   init simulation
	public override void init___()
	{
		// Requests a static redraw, stops any short-circuit blink and resets the direction flag to
		// positive.
		D.pleaseredraw___|=1;
		D.showintensitypos___=0;
		D.shortcircuit___=0;
		D.lastangle___=180;


		// Baseline for the first elapsed-time step in visudrawdyn___.
		D.lasttick___=System.Environment.TickCount; // for intensity



	}

	//  8   on mouse event
	public override void mouseevent___(int _event,int zone)
	{
	}
	
	//  9   called on startup
	public override nint dllinit___(asi asi,ref uint datasize)
	{
		// Sets defaults (10 wide, 50 high, state unknown, red for true, blue for false), then
		// sizes and allocates an unmanaged block and copies D into it; the pointer is returned and
		// also kept in acodata.
		gasi=asi;
		// initialise tous les parametres
		D.largeur___=10;
		D.hauteur___=50;
		D.shortcircuit___=0;
		D.etat___=-1;
		D.selectionne___=0;
		D.usecustomcolor___=0;
		D.c_static___=asi.RGB(0,0,0);
		D.c_true___=asi.RGB(255,0,0);
		D.c_false___=asi.RGB(0,0,255);
		D.l_style___=0;
		D.p_false___=null;
		D.p_true___=null;
		D.p_static___=null;
		datasize=(uint)Marshal.SizeOf<datas>(D);
		nint val=Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr<datas>(D,val,false);
		acodata=val;
		return val;
	}

	//  10   after dllinit, after ogllinit
	public override void afterloadinit___()
	{
		// Pens created earlier are dropped so visudraw___ builds them again, and a static redraw
		// is requested.
		D.pleaseredraw___|=1;
		D.p_false___=null;
		D.p_static___=null;
		D.p_true___=null;
	}
	
	//  99   private function
	// read: if true readfrommem, if false then write
	public override void validatedata___(bool read)
	{
		// When read is true D is copied into the unmanaged block; when false the block is copied
		// back into D.
		if(read)
		{
			Marshal.StructureToPtr<datas>(D,acodata,false);
		}
		else
		{
			Marshal.PtrToStructure<datas>(acodata,D);
		}
	}



}
