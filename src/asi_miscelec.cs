/*
 * Simulates and draws ten kinds of electrical part, chosen by D.model___: generators (0, 1), a
 * voltage sensor (2), a current sensor (3), PWM and H-bridge drivers (4, 5), a ground (6), and
 * breakers and an emergency stop (7–9). All state lives in the marshalled datas instance D, which
 * dllinit___ copies into unmanaged memory and validatedata___ keeps in step with it. The host asks
 * getconnexion___ for pin positions, run___ for each simulation step's per-pin outputs and
 * getlinkedconnexion___ for which pin pairs conduct, while draw___ and visudraw___ paint the
 * static and live looks. Properties, mouse clicks and a named symbol variable read and write
 * value___, the on/off state most models share.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;

public class asi_miscelec : asi.asiobj {
	/// <summary>
	/// Field order and the Pack=8 sequential layout set the unmanaged image that dllinit___ sizes
	/// and validatedata___ copies, so adding, removing or reordering fields changes that image; the
	/// four char arrays are marshalled inline as 512 elements each.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=8)] public class datas {
		public int posx___;
		public int posy___;
		public uint rotation___;
		public uint largeur___;
		public uint hauteur___;
		public int selectionne___;
		public uint model___;
		public int etat1___;
		public int etat2___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)] public char[] desi___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)] public char[] ref___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)] public char[] fourni___;
		public int ncontact___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)] public char[] symbol___;
		/// <summary>
		/// For model 2, v1 is the input span and v2 the output span, so the output is the measured
		/// voltage scaled by v2/v1; model 3 uses v2 as the cap on its output. dllinit___ sets them
		/// to 220 and 24.
		/// </summary>
		public double v1;
		public double v2;
		/// <summary>
		/// lastv1 is a slow running mean of the measured input: each run___ step of models 2 and 3
		/// moves it one hundredth of the way toward the new reading.
		/// </summary>
		public double lastv1;
		public double lastv2;
		/// <summary>
		/// imin___ and imax___ bound the control input of models 4 and 5, and rmin___ and rmax___
		/// give, in percent, the ratio that input maps onto; prc___ holds the resulting percentage.
		/// </summary>
		public double rmin___;
		public double rmax___;
		public double imin___;
		public double imax___;
		public double prc___;
		public uint instance___;
		public uint num___;
		public int value___;
		public int quickread___;
		public float resistance___;
		public float intensity___;
		/// <summary>
		/// delta___ and delta0___ are the integrators model 3 drives its two output pins with;
		/// init___ zeroes them.
		/// </summary>
		public double delta___;
		public double delta0___;
		/// <summary>
		/// shortcircuit___ is a countdown: setproperties___ id 259 loads 100 and run___ takes one
		/// off per call, so a short lasts 100 steps.
		/// </summary>
		public int shortcircuit___;
		public float outv2___;
		public int valdalor___;
		public int lastvalue___;
		/// <summary>
		/// pleaseredraw___ is a bit set: draw___ clears bit 0, visudraw___ clears bit 1, init___
		/// sets bit 0 and setconf___ sets bits 0 to 3.
		/// </summary>
		public int pleaseredraw___;
	}
	
	/// <summary>
	/// Counts animate___ calls so breaker states toggle once every 20 of them.
	/// </summary>
	private int gcount___ = 0;
	
	/// <summary>
	/// Address of the unmanaged copy of D made in dllinit___; validatedata___ copies between it and
	/// D.
	/// </summary>
	private IntPtr acodata;
	
	public datas D = new datas();
	
	public override object getD(){
		return D;
	}
	
	// Dessin général aspect de l'objet
	public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation){
		int fi;
		// Clearing bit 0 marks the static look as done; init___ and setconf___ set it again when
		// the part must be repainted.
		D.pleaseredraw___ &= ~(1 << 0);
		asi.resetminmax();
		SelectObject(staticpen);
		switch(D.model___){
			case 7:
			case 8:
			case 9:{
			asi.Rect xy = new asi.Rect();
			// Poles sit 20 units apart from x 50: with ncontact___ 3, rmax is 3, poles are at x
			// 50, 70 and 90 and the housing spans x 30 to 110, matching the pins getconnexion___
			// places. A count of 0 or less still draws one pole.
			uint rmax = (uint)Math.Max(1,D.ncontact___);
			SelectObject(GetStockObject(NULL_BRUSH));
			Rectangle_(rotation,30,35,70u+(rmax-1)*20,60);
			for(uint nc=0;nc<rmax;nc++){
				MoveToEx_(rotation,50u+nc*20u,60);
				LineTo_(rotation,50u+nc*20u,70);
				MoveToEx_(rotation,50u+nc*20u,35);
				LineTo_(rotation,50u+nc*20u,25);
				MoveToEx_(rotation,50u+nc*20u,0);
				LineTo_(rotation,50u+nc*20u,10);
			}
			Rectangle_(rotation,10,10,30,30);
			SetBkMode(0);
			xy.left = 30;
			// The label box widens with the pole count, e.g. right edge 80 for three contacts.
			xy.right = 20 + (int)rmax*20;
			xy.top = 35;
			xy.bottom = 60;
			if(D.model___==7){
				DrawText_(rotation,"U<",2,ref xy,0x125u);
			}
			if(D.model___==8){
				DrawText_(rotation,"Id>",3,ref xy,0x125u);
			}
			if(D.model___==9){
				DrawText_(rotation,"I>",2,ref xy,0x125u);
			}
			// Contacts are drawn closed as straight segments when value___ is 0 and as slanted,
			// open blades otherwise; animate___ and run___ change value___.
			if(D.value___==0){
				for(uint nc=0;nc<rmax;nc++){
					MoveToEx_(rotation,50u+nc*20u,10);
					LineTo_(rotation,50u+nc*20u,25);
				}
			}else{
				for(uint nc=0;nc<rmax;nc++){
					MoveToEx_(rotation,50u+nc*20u,25);
					LineTo_(rotation,45u+nc*20u,10);
				}
			}
			SetBkMode(0);
			MoveToEx_(rotation,30,45);
			LineTo_(rotation,20,45);
			LineTo_(rotation,20,30);
			MoveToEx_(rotation,10,20);
			LineTo_(rotation,0,20);
			MoveToEx_(rotation,0,15);
			LineTo_(rotation,0,25);
			MoveToEx_(rotation,30,20);
			LineTo_(rotation,20u+rmax*20,20);
			
			SelectObject(staticpen);
			}break;

			// Générateur / Masse
			case 0:
			case 1:
			case 6:{
			// Symbole
			if( D.symbol___[0]!=0 ){
				asi.Rect xy = new asi.Rect();
				SetBkMode(0);
				xy.left = xy.right = xy.top = xy.bottom = 0;
				DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x525u);
				int top = xy.right;
				int left = xy.left;
				// Quarter turns 0 and 2 place the label using left; turns 1 and 3 use top and
				// differ only in which rect edge receives -top.
				switch(rotation&3){
					case 0:
					MoveToEx_(rotation,D.model___ == 6 ? 25 : 15,-left-13);
					LineTo_(rotation,D.model___ == 6 ? 25 : 15,-left-10-13);
					xy.left = 0;
					xy.right = D.model___ == 6 ? 50 : 30;
					xy.top = -left-10;
					xy.bottom = 0;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
					case 1:
					MoveToEx_(rotation,D.model___ == 6 ? 25 : 15,-top-3);
					LineTo_(rotation,D.model___ == 6 ? 25 : 15,-top-10-3);
					xy.left = 0;
					xy.right = D.model___ == 6 ? 50 : 30;
					xy.top = 0;
					xy.bottom = -top;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x126u);
					break;
					case 2:
					MoveToEx_(rotation,D.model___ == 6 ? 25 : 15,-left-13);
					LineTo_(rotation,D.model___ == 6 ? 25 : 15,-left-10-13);
					xy.left = 0;
					xy.right = D.model___ == 6 ? 50 : 30;
					xy.top = -left-10;
					xy.bottom = 0;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
					case 3:
					MoveToEx_(rotation,D.model___ == 6 ? 25 : 15,-top-3);
					LineTo_(rotation,D.model___ == 6 ? 25 : 15,-top-10-3);
					xy.left = 0;
					xy.right = D.model___ == 6 ? 50 : 30;
					xy.top = -top;
					xy.bottom = 0;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x126u);
					break;
				}
			}
			
			// Masse standard
			if( D.model___ == 6 ){
				SelectObject(GetStockObject(NULL_BRUSH));
				MoveToEx_(rotation,0,10);
				Rectangle_(rotation,10,5,41,16);
				LineTo_(rotation,50,10);
				break;
			}
			
			// Générateur
			else{
				asi.Rect xy = new asi.Rect();
				SelectObject(staticpen);
				SetBkMode(0);
				asi.SetRect(ref xy,-10,10,0,20);
				DrawText_(rotation,"1",2,ref xy,0x105u);
				asi.SetRect(ref xy,30,10,40,20);
				DrawText_(rotation,"2",2,ref xy,0x105u);
				// Body height grows 20 per contact: with ncontact___ 2 the body spans y 0 to 50
				// and a lead runs from y 50 to 65. Here Math.Max applies to ncontact___*20, unlike
				// the loop bound below.
				MoveToEx_(rotation,15,10+System.Math.Max(1,D.ncontact___*20));
				LineTo_(rotation,15,10+System.Math.Max(1,D.ncontact___*20)+15);
				SelectObject(GetStockObject(NULL_BRUSH));
				SelectObject(staticpen);
				Rectangle_(rotation,5,0,25,10+System.Math.Max(1,D.ncontact___*20));
				// One waveform row per contact at y 10+20*fi, the same height as the pin pair
				// getconnexion___ places there; model 0 draws a square wave, model 1 an arc.
				for(fi=0;fi<System.Math.Max(1,D.ncontact___);fi++){
					if( D.model___ == 0 ){ // Alternatif
						MoveToEx_(rotation,0,10+20*fi);
						LineTo_(rotation,10,10+20*fi);
						LineTo_(rotation,10,10+20*fi+10);
						LineTo_(rotation,20,10+20*fi+10);
						LineTo_(rotation,20,10+20*fi);
						LineTo_(rotation,30,10+20*fi);
					}
					if( D.model___ == 1 ){ // Continu
						MoveToEx_(rotation,0,10+20*fi);
						LineTo_(rotation,10,10+20*fi);
						SetArcDirection_(rotation,1);
						Arc_(rotation,10,0+20*fi,20,20+20*fi,0,10+20*fi,30,10+20*fi);
						MoveToEx_(rotation,20,10+20*fi);
						LineTo_(rotation,30,10+20*fi);
					}
				}
			}
			}break;
			
			// Fonction de transfert
			case 2:
			case 3:{
			if( D.model___ == 2 ){
				// Indique la tension maxi
				asi.Rect xy = new asi.Rect();
				SetBkMode(0);
				// The labels show the configured spans v1 and v2 with one decimal, e.g. 220 gives
				// "220.0V"; each label's rect depends on rotation&3.
				string v = D.v1.ToString("0.0V");
				switch(rotation&3){
					case 0:
					xy.left = 0;
					xy.right = 60;
					xy.top = 00;
					xy.bottom = 20;
					break;
					case 1:
					xy.left = 0;
					xy.right = 60;
					xy.top = -10;
					xy.bottom = -10;
					break;
					case 2:
					xy.left = 0;
					xy.right = 40;
					xy.top = 00;
					xy.bottom = -0;
					break;
					case 3:
					xy.left = 0;
					xy.right = 60;
					xy.top = 00;
					xy.bottom = 20;
					break;
				}
				DrawText_(rotation,v,v.Length,ref xy,0x126u);
					
				v = D.v2.ToString("0.0V");
				switch(rotation&3){
					case 0:
					xy.left = 0;
					xy.right = 60;
					xy.top = 50;
					xy.bottom = 50;
					break;
					case 1:
					xy.left = 0;
					xy.right = 60;
					xy.top = 00;
					xy.bottom = 60;
					break;
					case 2:
					xy.left = 0;
					xy.right = 40;
					xy.top = 40;
					xy.bottom = 50;
					break;
					case 3:
					xy.left = 0;
					xy.right = 60;
					xy.top = 70;
					xy.bottom = 70;
					break;
				}
				DrawText_(rotation,v,v.Length,ref xy,0x126u);
			}
			// symbole
			if( D.symbol___[0]!=0 ){
				asi.Rect xy = new asi.Rect();
				SetBkMode(0);
				xy.left = xy.right = xy.top = xy.bottom = 0;
				DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x525u);
				int top = xy.right;
				int left = xy.left;
				switch(rotation&3){
					case 0:
					MoveToEx_(rotation,-top-13,30);
					LineTo_(rotation,-top-10-13,30);
					xy.left = -top-10;
					xy.right = 0;
					xy.top = 25;
					xy.bottom = 35;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
					case 1:
					MoveToEx_(rotation,-left-13,30);
					LineTo_(rotation,-left-10-13,30);
					xy.left = -left-10;
					xy.right = 0;
					xy.top = 00;
					xy.bottom = 60;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
					case 2:
					MoveToEx_(rotation,-top-13,30);
					LineTo_(rotation,-top-10-13,30);
					xy.left = -top-10;
					xy.right = 0;
					xy.top = 25;
					xy.bottom = 35;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
					case 3:
					MoveToEx_(rotation,-left-13,30);
					LineTo_(rotation,-left-10-13,30);
					xy.left = -left-10;
					xy.right = 0;
					xy.top = 00;
					xy.bottom = 60;
					DrawText_(rotation,new string(D.symbol___),D.symbol___.Length,ref xy,0x125u);
					break;
				}
			}
			
			SelectObject(GetStockObject(NULL_BRUSH));
			// Model 2 draws two overlapping circles between its top and bottom leads; model 3
			// draws a boxed diagonal with ~ marks on the input side and - and + on the output
			// side.
			if( D.model___ == 2 ){
				MoveToEx_(rotation,10,10);
				LineTo_(rotation,10,-0);
				MoveToEx_(rotation,20,10);
				LineTo_(rotation,20,-0);
				Ellipse_(rotation,-0,10,30,40);
				Ellipse_(rotation,-0,22,30,52);
				MoveToEx_(rotation,10,60);
				LineTo_(rotation,10,50);
				MoveToEx_(rotation,20,60);
				LineTo_(rotation,20,50);
			}
			if( D.model___ == 3 ){
				asi.Rect xy = new asi.Rect();
				MoveToEx_(rotation,10,15);
				LineTo_(rotation,10,0);
				MoveToEx_(rotation,20,15);
				LineTo_(rotation,20,0);
				Rectangle_(rotation,0,15,30,45);
				MoveToEx_(rotation,0,45);
				LineTo_(rotation,30,15);
				MoveToEx_(rotation,10,45);
				LineTo_(rotation,10,60);
				MoveToEx_(rotation,20,45);
				LineTo_(rotation,20,60);
				
				SetBkMode(0);
				xy.left = 0;
				xy.right = 10;
				xy.top = 15;
				xy.bottom = 25;
				DrawText_(rotation,"~",1,ref xy,0x125u);
				xy.left = 20;
				xy.right = 30;
				xy.top = 15;
				xy.bottom = 25;
				DrawText_(rotation,"~",1,ref xy,0x125u);
				
				xy.left = 0;
				xy.right = 10;
				xy.top = 35;
				xy.bottom = 45;
				DrawText_(rotation,"-",1,ref xy,0x125u);
				xy.left = 20;
				xy.right = 30;
				xy.top = 35;
				xy.bottom = 45;
				DrawText_(rotation,"+",1,ref xy,0x125u);
			}
			break;
			}
			
			case 4:
			case 5:{
			asi.Rect xy = new asi.Rect();
			SelectObject(GetStockObject(NULL_BRUSH));
			SelectObject(staticpen);
			// Models 4 and 5 share one body with a control block on the right; model 4 adds a
			// middle pin at x 40 top and bottom, matching the extra pins getconnexion___ adds for
			// it.
			Rectangle_(rotation,0,10,80,101);
			Rectangle_(rotation,80,10,120,101);
			MoveToEx_(rotation,0,100);
			LineTo_(rotation,80,10);
			MoveToEx_(rotation,20,10);
			LineTo_(rotation,20,-0);
			if( D.model___ == 4 ){
				MoveToEx_(rotation,40,10);
				LineTo_(rotation,40,-0);
			}
			MoveToEx_(rotation,60,10);
			LineTo_(rotation,60,-0);
			// Control pins leave the right side at y 20 and y 40, labelled - and + respectively.
			MoveToEx_(rotation,120,+20);
			LineTo_(rotation,130,+20);
			MoveToEx_(rotation,120,+40);
			LineTo_(rotation,130,+40);
			MoveToEx_(rotation,20,+100);
			LineTo_(rotation,20,+110);
			if( D.model___ == 4 ){
				MoveToEx_(rotation,40,+100);
				LineTo_(rotation,40,+110);
			}
			MoveToEx_(rotation,60,+100);
			LineTo_(rotation,60,+110);
			SetBkMode(0);
			xy.left = 10;
			xy.right = 20;
			xy.top = 20;
			xy.bottom = 30;
			DrawText_(rotation,(D.model___ == 4 ? "~" : "="),1,ref xy,0x125u);
			xy.left = 60;
			xy.right = 70;
			xy.top = 80;
			xy.bottom = 90;
			DrawText_(rotation,(D.model___ == 4 ? "~" : "="),1,ref xy,0x125u);
			
			xy.left = 100;
			xy.right = 110;
			xy.top = 15;
			xy.bottom = 25;
			DrawText_(rotation,"-",1,ref xy,0x125u);
			xy.left = 100;
			xy.right = 110;
			xy.top = 35;
			xy.bottom = 45;
			DrawText_(rotation,"+",1,ref xy,0x125u);
			}break;
		}
	}
	
	// Dessin visu
	public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation){
		// Clears bit 1 of pleaseredraw___ to mark the live look as drawn.
		D.pleaseredraw___ &= ~(1 << 1);
		switch( D.model___ ){
			case 2:
			case 3:
			// While a short counts down, the sensors are crossed out corner to corner with
			// unknowpen over their full width and height.
			if( D.shortcircuit___ > 0 ){
				SelectObject(unknowpen);
				MoveToEx_(rotation,0,0);
				LineTo_(rotation,D.largeur___,D.hauteur___);
				MoveToEx_(rotation,D.largeur___,0);
				LineTo_(rotation,0,D.hauteur___);
			}
			break;
			
			case 4:
			case 5:{
			asi.Rect xy = new asi.Rect();
			// Shows prc___, the ratio run___ last computed, near the lower right of the body.
			string el = D.prc___.ToString("0.0%");
			xy.left = 80;
			xy.right = 120;
			xy.top = 90;
			xy.bottom = 100;
			SetBkMode(0);
			DrawText_(rotation,el,el.Length,ref xy,0x125u);
			}break;
		}
	}
	
	public override void animate___(){
		// Every 20th call resets the counter and flips value___ between 0 and 1 for models 7 to 9
		// only, which draw___ shows as contacts opening and closing.
		if(++gcount___>=20){
			gcount___=0;
			if( D.model___ == 7 || D.model___ == 8 || D.model___ == 9 ){
				D.value___ = 1 - D.value___;
			}
		}
	}
	
	// Comportement
	public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite){
		// Each step reads pin levels from matrixin and, for the pins it drives, puts a level or
		// pin index in matrixout and a mode code in matrixwrite, all indexed in the order
		// getconnexion___ lists pins. The codes 1, 2, 4 and 6 are passed through unchanged; the
		// trailing comments name them.
		switch (D.model___) {
			// Bouton Arret Urgence
			case 9:{
			// While shorted, an emergency stop at value 0 latches to 1 and pushes that to its
			// symbol variable; nothing in this method sets it back.
			if (D.shortcircuit___ > 0){
				if (D.value___ == 0) {
					D.value___ = 1;
					if( D.symbol___[0]!=0 ){
						quickvarwrite(D.symbol___,D.value___);
					}
				}
			}}break;
		
			// Disjoncteur / Disjoncteur différentiel / Relai
			case 7:
			case 8:
			{
			// A readable symbol variable overrides value___; with no symbol, value___ is forced to
			// 0 and the breaker stays closed.
			if( D.symbol___[0]!=0 ){
				int val = 0;
				if( quickvarread(D.symbol___,ref val) ){
					D.quickread___ = 1;
					D.value___ = val;
				}
			}else{
				D.value___ = 0;
			}
			// When closed, each pole's first pin gets mode 2 and, as value, the index of its
			// partner pin: pole 1 writes 3 into slot 2. getlinkedconnexion___ pairs the same pins.
			if( D.value___ == 0 ){
				uint rmax = (uint)Math.Max(1,D.ncontact___);
				for(uint nc=0;nc<rmax;nc++){
					matrixwrite[nc*2] = 2; // Force valeur
					matrixout[nc*2] = nc*2+1; // Force disjoncté
				}
			}}break;
		
			// Contact
			case 0:
			case 1:
			{
			// A short takes priority and forces value___ to 1 before the symbol variable is
			// consulted.
			if (D.shortcircuit___ > 0) {
				D.value___ = 1;
			}
			else if( D.symbol___[0]!=0 ){
				int val = 0;
				if( quickvarread(D.symbol___,ref val) ){
					D.quickread___ = 1;
					D.value___ = val;
				}
			}else{
				D.value___ = 0;
			}
			if( D.value___ == 0 ){
				for(int nc=0;nc<Math.Max(1,D.ncontact___);nc++){
					matrixout[nc*2 ] = nc*2+1; // Force disjoncté
					matrixwrite[nc*2] = 2; // Force valeur
				}
			}}break;			
			
			// Masse standard
			case 6:
			// Slot 0 always gets mode 2 with value 1, the index of the other ground pin, shorted
			// or not.
			if( D.shortcircuit___ > 0 ){
				D.value___ = 1;
			}
			matrixout[0] = 1; // Force masse
			matrixwrite[0] = 2; // Force valeur
			break;
			
			// Capteur de tension
			case 2:{
			// Pins 0 and 1 are the measured pair and pins 2 and 3 the output pair, in
			// getconnexion___'s order.
			double v1 = Math.Abs(matrixin[0]-matrixin[1]);
			double v2 = Math.Abs(matrixin[2]-matrixin[3]);
			D.value___ = 0;
			// Output is produced only while the reading differs from its running mean by more than
			// 1, which a changing input keeps true; a steady input lets lastv1 catch up and the
			// output drops to 0. Example: spans 220 and 24 with a 110 reading give 110/220*24 = 12
			// on pin 3.
			if(Math.Abs(v1-D.lastv1)>1){
				D.value___ = 1;
				double or = (v1/D.v1*D.v2);
				matrixout[2] = 0;
				matrixwrite[2] = 1; // Force source
				matrixout[3] = or;
				D.outv2___ = (float)or;
				matrixwrite[3] = 6;
				}else{
				matrixout[2] = 0;
				matrixwrite[2] = 1; // Force source
				matrixout[3] = 0;
				matrixwrite[3] = 1; // Force source
				// Halving on each quiet step lets the level read through id 1027 decay toward 0.
				D.outv2___ /= 2;
			}
			// Moves lastv1 one hundredth toward the reading: from 0 with a steady 220 it becomes
			// 2.2, then about 4.38, and so on.
			D.lastv1 = (D.lastv1*99+v1)/100;
			D.lastv2 = v2;
			// Drives each measured pin nine tenths of the way to itself and one tenth toward the
			// other, e.g. 10 and 0 become 9 and 1.
			matrixout[0] = (matrixin[0]*9+matrixin[1])/10; // Force mesure tension
			matrixout[1] = (matrixin[1]*9+matrixin[0])/10; // Force mesure tension
			matrixwrite[0] = 1; // Force source
			matrixwrite[1] = 1; // Force source
			}break;
		
			// Capteur de courant
			case 3:{
			D.value___ = 0;
			// During a short, slot 0 is forced with value 1, the index of pin 1, in step with
			// getlinkedconnexion___ joining pins 0 and 1.
			if( D.shortcircuit___ > 0 ){
				matrixwrite[0] = 2; // Force valeur
				matrixout[0] = 1; // Force disjoncté
			}
			double v1 = Math.Abs(matrixin[0]-matrixin[1]);
			double v2 = Math.Abs(matrixin[2]-matrixin[3]);
			// Works only while the reading moves more than 0.1 from its running mean.
			if(Math.Abs(v1-D.lastv1)>0.1){
				D.value___ = 1;
				double or = D.lastv1;
				// delta0___ integrates the negative of pin 2's level in half-steps of at most 0.5,
				// held within ±24; pin 2 at 3 lowers it by 0.5 per step.
				double delta1 = -matrixin[2];
				if( delta1 < -1 ) delta1 = -1;
				if( delta1 > 1 ) delta1 = 1;
				D.delta0___ += delta1/2;
				if( D.delta0___ > 24 ) D.delta0___ = 24;
				if( D.delta0___ < -24 ) D.delta0___ = -24;
				matrixout[2] = D.delta0___;
				matrixwrite[2] = 4;
				// The target is twice the running mean, capped at v2; delta___ integrates the gap
				// between target and pin 3 the same way, bounded by ±target, and pin 3 gets target
				// plus delta___. Example: lastv1 5 gives target 10; pin 3 at 7 clamps the gap to
				// 1, delta___ rises 0.5 and pin 3 is driven at 10.5.
				or *= 2;
				if( or > D.v2 ) or = D.v2;
				delta1 = or-matrixin[3];
				if( delta1 < -1 ) delta1 = -1;
				if( delta1 > 1 ) delta1 = 1;
				D.delta___ += delta1/2;
				if( D.delta___ > or ) D.delta___ = or;
				if( D.delta___ < -or ) D.delta___ = -or;
				D.outv2___ = (float)or;
				matrixout[3] = or+D.delta___;
				matrixwrite[3] = 4;
				}else{
				matrixout[2] = 0;
				matrixwrite[2] = 1; // Force source
				matrixout[3] = 0;
				matrixwrite[3] = 1; // Force source
				D.outv2___ /= 2;
			}
			D.lastv1 = (D.lastv1*99+v1)/100;
			D.lastv2 = v2;
			}break;
		
			// Capteur PWM
			case 4:
			{
			// Control is pin 4 minus pin 3 (+ minus - on the drawn body), clamped to
			// imin___..imax___ and mapped linearly onto rmin___..rmax___ percent. Defaults 0..10
			// and 0..100 turn 5 into 0.5 and prc___ 50; with rmin___ -100 a control of 0 gives -1.
			double v1 = matrixin[4]-matrixin[3];
			if( v1 < D.imin___ ) v1 = D.imin___;
			if( v1 > D.imax___ ) v1 = D.imax___;
			v1 -= D.imin___;
			v1 /= (D.imax___-D.imin___);
			v1 *= (D.rmax___-D.rmin___)/100;
			v1 += D.rmin___/100;
			D.prc___ = v1*100;
			// A negative ratio swaps which top pin feeds which bottom pin and uses its magnitude;
			// pin 7 is always scaled by the signed ratio.
			if( v1 < 0 ){ // Inverse
				matrixout[5] = matrixin[1] * (-v1);
				matrixout[6] = matrixin[0] * (-v1);
			}else{
				matrixout[5] = matrixin[0] * (v1);
				matrixout[6] = matrixin[1] * (v1);
				}
			matrixout[7] = matrixin[2] * (v1);
			matrixwrite[5] = 1; // Force source vers masse + 0 vers source
			matrixwrite[6] = 1; // Force source vers masse + 0 vers source
			matrixwrite[7] = 1; // Force source vers masse + 0 vers source
			}break;
		
			// Pont H
			case 5:
			{
			// Same mapping as model 4, but control is pin 3 minus pin 2, since the H-bridge has no
			// middle pins and its indexes shift down.
			double v1 = matrixin[3]-matrixin[2];
			if( v1 < D.imin___ ) v1 = D.imin___;
			if( v1 > D.imax___ ) v1 = D.imax___;
			v1 -= D.imin___;
			v1 /= (D.imax___-D.imin___);
			v1 *= (D.rmax___-D.rmin___)/100;
			v1 += D.rmin___/100;
			D.prc___ = v1*100;
			if( v1 < 0 ){ // Inverse
				matrixout[4] = matrixin[1] * (-v1);
				matrixout[5] = matrixin[0] * (-v1);
				}else{
				matrixout[4] = matrixin[0] * (v1);
				matrixout[5] = matrixin[1] * (v1);
			}
			matrixwrite[4] = 1; // Force source vers masse + 0 vers source
			matrixwrite[5] = 1; // Force source vers masse + 0 vers source
			}break;
		}
		// Counting down here, after the model logic, ends a short after 100 calls.
		if(D.shortcircuit___>0) D.shortcircuit___--;
	}
	
	/// <summary>
	/// Puts in list the pins that conduct to pin num and returns how many; each link is to num^1,
	/// the other pin of its pair, e.g. 2 and 3. A return of 0 leaves num isolated in the current
	/// state.
	/// </summary>
	public override int getlinkedconnexion___(uint num, ref uint[] list){
		switch (D.model___) {
			case 7:
			case 8:
			case 9:
			if( D.value___ == 0 ) { // Personne n'a touché la valeur de ce disjoncteur - possibilité de transfert de niveau électrique
				list[0] = (num ^ 1);
				return 1;
			}
			break;
			case 3:
			// The current sensor joins its measured pins 0 and 1 only while shorted.
			if( D.shortcircuit___ > 0 ){
				if( num == 0 ){
					list[0] = 1; return 1;
				}
				if( num == 1 ){
					list[0] = 0; return 1;
				}
			}
			break;
			case 0:
			case 1:
			if( D.value___ == 0 ) { // Personne n'a touché la valeur de ce disjoncteur - possibilité de transfert de signal
				list[0] = (num ^ 1);
				return 1;
			}
			break;
			case 2:
			// Voltage sensor: pins 0 and 1 join only during a short, while any other pin, such as
			// the output pair 2 and 3, always links to its partner.
			if( num == 0 || num == 1 ){
				if( D.shortcircuit___ > 0 ){
					list[0] = (num ^ 1);
					return 1;
				}
				break;
			}
			list[0] = (num ^ 1);
			return 1;
			case 6:
			// A ground passes between its two pins while value___ is 0.
			if( D.value___ == 0 ) {
				list[0] = (num ^ 1);
				return 1;
			}
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Appends each pin's type and position to the parallel arrays, na counting them, and stores
	/// the total in nconnexion[0]; this order is what run___ indexes its matrices by and what the
	/// num^1 pairing relies on. The arrays must hold at least as many entries as pins produced.
	/// </summary>
	public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy){
		uint na=0;
		switch(D.model___){
			case 7:
			case 8:
			case 9:{
			// Each pole gives an adjacent top/bottom pair: three contacts give 6 pins, paired
			// (0,1), (2,3), (4,5) at x 50, 70 and 90.
			int rmax = Math.Max(1,D.ncontact___);
			for( int nc=0; nc<rmax; nc ++ ){
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(50+nc*20);
				connexionsy[na++] = (decimal)(0);
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(50+nc*20);
				connexionsy[na++] = (decimal)(70);
			}break;
			}
			case 0:
			case 1:
			// Rows of left/right pins at y 10, 30 and so on; ncontact___ below 1 still yields one
			// row.
			for( int nc=0; nc<Math.Max(1,D.ncontact___); nc ++ ){
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(0);
				connexionsy[na++] = (decimal)(10+nc*20);
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(30);
				connexionsy[na++] = (decimal)(10+nc*20);
			}break;
			case 2:
			case 3:
			{
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(10);
			connexionsy[na++] = (decimal)(0);
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(20);
			connexionsy[na++] = (decimal)(0);
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(10);
			connexionsy[na++] = (decimal)(60);
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(20);
			connexionsy[na++] = (decimal)(60);
			}break;
			case 4:
			case 5:{
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(20);
			connexionsy[na++] = (decimal)(0);
			// Model 4 has 8 pins (three top, two control, three bottom) and model 5 has 6, so
			// control pins are 3 and 4 for model 4 but 2 and 3 for model 5.
			if( D.model___ == 4 ){
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(40);
				connexionsy[na++] = (decimal)(0);
			}
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(60);
			connexionsy[na++] = (decimal)(0);
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(130);
			connexionsy[na++] = (decimal)20;
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(130);
			connexionsy[na++] = (decimal)40;
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(20);
			connexionsy[na++] = (decimal)(110);
			if( D.model___ == 4 ){
				connexiontype[na] = 2;
				connexionsx[na] = (decimal)(40);
				connexionsy[na++] = (decimal)(110);
			}
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(60);
			connexionsy[na++] = (decimal)(110);
			}break;
			
			// Masse
			case 6:{
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(0);
			connexionsy[na++] = (decimal)(10);
			connexiontype[na] = 2;
			connexionsx[na] = (decimal)(50);
			connexionsy[na++] = (decimal)(10);
			}break;
		}
		nconnexion[0] = (int)na;
	}
	
	/// <summary>
	/// Sets value and returns 1 for a known id, 0 otherwise; the boxed type differs by id (uint,
	/// int, float, char[]), so callers must unbox to the matching type.
	/// </summary>
	public override int getproperties___(int propertie, ref object value){
		switch(propertie){
			case 1342177280:{ value = D.model___; return 1; } // 0x50000000
			case 1342177281:{ value = D.ncontact___; return 1; } // 0x50000001
			case 1342177282:{ float v = (float)D.v1; value = v; return 1; } // 0x50000002
			case 1342177283:{ float v = (float)D.v2; value = v; return 1; } // 0x50000003
			case 1342177284:{ float v = (float)D.rmin___; value = v; return 1; } // 0x50000004
			case 1342177285:{ float v = (float)D.rmax___; value = v; return 1; } // 0x50000005
			case 1342177286:{ float v = (float)D.imin___; value = v; return 1; } // 0x50000006
			case 1342177287:{ float v = (float)D.imax___; value = v; return 1; } // 0x50000007
			
			
			case 1342177279:{ value = (int)D.pleaseredraw___; return 1; } // 0x4FFFFFFF
			// Every model 0 to 9 gets the same mask and sets valdalor___; any other model gets all
			// bits set.
			case 1432778632:{ // 0x5555A888
				switch(D.model___){
					case 0: // Alternatif
					case 1: // Continu
					case 2: // Sonde de tension
					case 3: // Sonde de courant
					value = (uint)0x8000000f;
					D.valdalor___ = 1;
					return 1;
					case 4: // Variateur alternatif
					case 5: // Pont H
					case 6: // Masse
					value = (uint)0x8000000f;
					D.valdalor___ = 1;
					return 1;
					case 7: // Disjoncteur
					case 8: // Disjoncteur différentiel
					case 9: // Arret Urgence
					value = (uint)0x8000000f;
					D.valdalor___ = 1;
					return 1;
				}
				value = (uint)0xFFFFFFFF;
				return 1;
			}
			
			case 0:{ value = D.largeur___; return 1; }
			case 1:{ value = D.hauteur___; return 1; }
			
			case 2:{ value = D.selectionne___; return 1; }
			case 3:{ value = 0; return 1; }
			case 4:{ value = D.rotation___; return 1; }
			case 5:{ value = D.posx___; return 1; }
			case 6:{ value = D.posy___; return 1; }
			case 7:{ value = D.ref___; return 1; }
			case 8:{ value = D.desi___; return 1; }
			case 9:{ value = D.fourni___; return 1; }
			
			case 256:{ value = D.resistance___; return 1; }
			// Answers only for a sensor whose value___ is non-zero; otherwise it breaks out and 0
			// is returned.
			case 770:{
				if(D.model___==3 && D.value___!=0){ value = (int)3; return 1; }
				if(D.model___==2 && D.value___!=0){ value = (int)4; return 1; }
				}break;
			
			case 1026:{ if(D.model___==3){ value = (float)0.0; } if(D.model___==2){ value = (float)0.0; } return 1; }
			// Exposes outv2___, a sensor's last output level, which run___ halves on quiet steps.
			case 1027:{ if(D.model___==2){ value = (float)D.outv2___; } if(D.model___==3){ value = (float)D.outv2___; } return 1; }
			
			case 1280:{ value = D.symbol___; return 1; }
			
			case unchecked((int)0x80000001):{ float v = (float)D.v1; value = v; return 1; } // 2147483649 // 0x80000001
			case unchecked((int)0x80000002):{ float v = (float)D.v2; value = v; return 1; } // 2147483650 // 0x80000002
		}
		return 0;
	}
	
	/// <summary>
	/// Returns 1 when the id is handled. Casts are direct, so value must already box the matching
	/// type, except ids 259 and 0x50000001, which go through Convert.
	/// </summary>
	public override int setproperties___(int propertie, object value){
		switch(propertie){
			case 1342177279:{
			D.pleaseredraw___ = (int)value;
			return 1; }
			// Width and height cannot be set this way; id 3 is accepted and ignored.
			case 0: return 0;
			case 1: return 0;
			case 2:{
			D.selectionne___ = (int)value;
			return 1; }
			case 3:{
			return 1; }
			case 4:{ // Rotation
			// Rotation arrives as a boxed int and is stored as uint.
			D.rotation___ = (uint)(int)value;
			return 1; }
			case 5:{
			D.posx___ = (int)value; // position X
			return 1; }
			case 6:{
			D.posy___ = (int)value; // position Y
			return 1; }
			case 7:{
			D.ref___ = (char[])value; // Ref
			return 1; }
			case 8:{
			D.desi___ = (char[])value; // Desi
			return 1; }
			case 9:{
			D.fourni___ = (char[])value; // Fourni
			return 1; }
			case 259:{
			// Any non-zero value starts a short lasting 100 run___ steps; 0 cancels it.
			D.shortcircuit___ = System.Convert.ToInt32(value) != 0 ? 100 : 0;
			return 1; }
			case 1280:{ // symbol
			D.symbol___ = (char[])value;
			return 1; }
			
			case 1342177281:{ // 0x50000001
			float v = System.Convert.ToSingle(value);
			D.prc___ = v;
			return 1; }
			
			case 1342177280:{
			int quickval = 0;
			// Sets value___, then reconciles it with the symbol variable: a change since
			// lastvalue___ is written out as 0 or 1, while an unchanged value adopts the
			// variable's value when they differ. E.g. lastvalue___ 0 and value 1 writes 1; setting
			// 1 again while the variable reads 0 brings value___ back to 0.
			D.value___ = (int)value;
			if( D.symbol___[0]!=0 ){
				int val = 0;
				if( quickvarread(D.symbol___,ref val) ){
					quickval = val;
				}
				if( D.lastvalue___ != D.value___ ){
					quickvarwrite(D.symbol___,System.Convert.ToInt32(value)==0?0:1);
					D.lastvalue___ = D.value___;
				}else if(quickval != D.value___){
					D.lastvalue___ = quickval;
					D.value___ = quickval;
				}
			}
			return 1; }
		}
		return 0;
	}
	/// <summary>
	/// Fills at most one clickable rect, four ints per zone, rotated by rotaterect_, and reports
	/// the count in nactionzones[0]; models other than 0, 1 and 7 to 9 have none.
	/// </summary>
	public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id){
		int nzones = 0;
		switch(D.model___){
			case 0:
			case 1:
			{
			// Generators are clickable over x 5..25, y 0..30 of their body.
			rect[0 *4+0 ] = 5;
			rect[0 *4+1 ] = 0;
			rect[0 *4+2 ] = 25;
			rect[0 *4+3 ] = 30;
			nzones = 1;rotaterect_(rotation,ref rect[0 *4+0],ref rect[0 *4+1],ref rect[0 *4+2],ref rect[0 *4+3]);
			id[0] = 1;}break;
			case 7:
			case 8:
			case 9:
			{rect[0 *4+0 ] = 0;
			rect[0 *4+1 ] = 0;
			rect[0 *4+2 ] = (int)D.largeur___;
			rect[0 *4+3 ] = (int)D.hauteur___;
			nzones = 1;rotaterect_(rotation,ref rect[0 *4+0],ref rect[0 *4+1],ref rect[0 *4+2],ref rect[0 *4+3]);
			id[0] = 1;}break;
		}
		nactionzones[0] = (decimal)nzones;
	}
	/// <summary>
	/// Resets run-time state to rest and requests a static redraw; configuration such as model,
	/// spans and ncontact___ is kept.
	/// </summary>
	public override void init___(){
		D.pleaseredraw___ |= 1;
		D.valdalor___ = 0;
		D.lastv1 = 0;
		D.lastv2 = 0;
		D.outv2___ = 0;
		D.delta___ = 0;
		D.delta0___ = 0;
		D.quickread___ = 0;
		D.value___ = 0;
		D.lastvalue___ = 0;
		D.shortcircuit___ = 0;
		D.resistance___ = 0;
	}
	public override void mouseevent___(int _event, int zone){
		// A click (event 1) acts only when a symbol is set: it flips value___, writes it to the
		// variable, then calls yfastevent___ with the opposite of the new value; a return of 1
		// puts value___ back to its pre-click value, while the variable keeps what was written.
		int tempvalue = D.value___;
		if(_event == 1 && D.symbol___[0]!=0){
			D.value___ = D.value___ == 0 ? 1 : 0;
			quickvarwrite(D.symbol___,D.value___);
			if(yfastevent___(gasi,0,D.value___ == 0 ? 1 : 0)==1){
				D.value___ = tempvalue;
			}
		}
	}
	public override void setexternals___(uint num){
		D.num___ = num;
	}
	
	// Création des datas
	public override IntPtr dllinit___(asi asi, ref uint datasize){
		// Keeps asi in gasi for the yfastevent___ call in mouseevent___, then sizes and allocates
		// the unmanaged block from D's layout.
		gasi = asi;
		D.hauteur___ = 30;
		D.largeur___ = 30;
	
		datasize = (uint)Marshal.SizeOf(D);
		IntPtr thedata = Marshal.AllocHGlobal((int)datasize);
		// The copy is taken before the defaults below are set, so the block holds only the 30 by
		// 30 size until validatedata___ copies again.
		Marshal.StructureToPtr(D,thedata,false);
		
		D.etat1___ = -1;
		D.etat2___ = -1;
		D.ncontact___ = 1;
		D.v1 = 220;
		D.v2 = 24;
		D.imin___ = 0.0;
		D.imax___ = 10.0;
		D.rmin___ = 0.0;
		D.rmax___ = 100.0;
		D.prc___ = 0;
		D.shortcircuit___ = 0;
		D.value___ = 0;
		D.desi___ = new char[512];
		D.ref___ = new char[512];
		D.fourni___ = new char[512];
		D.symbol___ = new char[512];
		
		acodata = thedata;
		return thedata;
	}
	
	// On vient de lire le modèle d'objet
	public override void validatedata___(bool read){
		// true copies D into the unmanaged block, false refreshes D from it; both rely on the
		// layout fixed by datas.
		if(read){
			Marshal.StructureToPtr(D,acodata,false);
		}else{
			Marshal.PtrToStructure(acodata,D);
		}
	}
	
	private class properties {
	}
	
	/// <summary>
	/// Returns an empty properties object plus the current model and the model count, 10.
	/// </summary>
	public override object getconf___(out uint model, out int nmodel){
		properties r = new properties();
		model = D.model___;nmodel = NMODELS;
		return r;
	}
	public const int NMODELS = 10;
	
	/// <summary>
	/// Switching to a different model, unless uint.MaxValue is passed, sets redraw bits 0 to 3 and
	/// returns 2; an unchanged model returns 0. P is not read.
	/// </summary>
	public override int setconf___(uint model, object P){
		int rep = 0;
		if( model != uint.MaxValue && D.model___ != model ){
			D.pleaseredraw___ |= 15;
			D.model___ = model;
			rep |= 2;
		}
		
		return rep;
	}
}
