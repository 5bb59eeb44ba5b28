/*
 * Builds SharpCircuit networks from binary commands found in a shared in-memory buffer, and steps
 * them in time. Each loop call handles one message in processincomingcmds. A create message
 * collects element records into a Y_ELM list. postcreation then merges chains of
 * near-zero-resistance links, groups the elements into connected networks and drops the networks
 * that have no source. addelm builds the circuit objects and joins the leads that meet at the same
 * grid point. loop advances every Circuit by the measured wall-clock interval and runs each
 * element's Process, and status messages write flows, pressures and positions back into the
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ValdaLor.src;
using ValdaLor.src.hydraulic;
using ValdaLor.src.hydraulique;
using SharpCircuit;
using SharpCircuit.src;
using SharpCircuit.src.hydraulic;
using UnityEngine;

namespace SharpCircuit
{
	/// <summary>
	/// All engine state is static, so the Unity coroutine, the blocking loop and the command
	/// handlers all work on the same circuit set.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Counts messages whose body was read in full; dlgcountsendinfo counts the status replies
		/// sent.
		/// </summary>
		static int dlgcount = 0;
		static int dlgcountsendinfo = 0;
		/// <summary>
		/// Set to 1 when a simulation step throws; it goes out in the next status reply and is then
		/// cleared.
		/// </summary>
		static int globalerror = 0;
		/// <summary>
		/// Count of links merged by replacewires and of elements dropped with source-less networks;
		/// both are reset at the start of every postcreation.
		/// </summary>
		static int gnreplaced, gndeleted;
		/// <summary>
		/// Length in seconds of the last completed tick, sent in status replies.
		/// </summary>
		static double globales = 0;

		/// <summary>
		/// Speed mode taken from the status command. -1 pauses and runs only requested single
		/// steps, 10 divides each interval by ten, -10 multiplies it by ten, and any other value
		/// runs in real time.
		/// </summary>
		static int simmode = 0;
		/// <summary>
		/// Single steps still pending while simmode is -1; each step command adds one and each
		/// executed tick removes one.
		/// </summary>
		static int simdoastep = 0;
		/// <summary>
		/// Resistance values of the previous circuit, recorded before a rebuild when checkdynchange
		/// is on and checked against the new circuit in loop.
		/// </summary>
		static List<_debug_dyn_sim> _dvalues = null;

		/// <summary>
		/// Publishes a reply by storing the array reference and its length in the shared outgoing
		/// fields and resetting the read position to 0. The array is not copied, so later writes
		/// into the same array change what is published. Each call replaces any reply that has not
		/// been read yet.
		/// </summary>
		private static int writepipeserver(UInt32 len, byte[] b)
		{
			lorvenor.asi.fromvaldalorlen = len; lorvenor.asi.fromvaldalor = b; lorvenor.asi.fromvaldalorpos = 0;
			return (int)len;
		}

		/// <summary>
		/// Receive buffer shared by headers and bodies; it starts at 8 bytes and is replaced by a
		/// larger array when a body needs one.
		/// </summary>
		private static byte[] gb = new byte[8];

		/// <summary>
		/// Status reply buffer kept between calls and only ever grown, so a circuit of unchanged
		/// size reuses one array.
		/// </summary>
		private static byte[] B = new byte[0];

		/// <summary>
		/// Bytes still unread in the incoming buffer, or 0 when no buffer is present.
		/// </summary>
		private static int leninpipeserver()
		{
			if (lorvenor.asi.tovaldalor == null) return 0;
			return (int)(lorvenor.asi.tovaldalorlen - lorvenor.asi.tovaldalorpos);
		}
		/// <summary>
		/// Copies the next len1 bytes into b and advances the shared read position. It returns -1
		/// when there is no buffer and -2 when fewer than len1 bytes remain, and b is reallocated
		/// only when it is too small. When the last byte is consumed, the buffer is released and
		/// the position reset, so leninpipeserver reports 0 until the next message arrives.
		/// </summary>
		private static int readpipeserver(int len1, int len2, ref byte[] b)
		{
			if (lorvenor.asi.tovaldalor == null) return -1;
			if (len1 > lorvenor.asi.tovaldalorlen - lorvenor.asi.tovaldalorpos) return -2;
			if (b == null || b.Length < (long)len1) { b = new byte[len1]; }
			Array.Copy(lorvenor.asi.tovaldalor, lorvenor.asi.tovaldalorpos, b, 0, len1);
			lorvenor.asi.tovaldalorpos += len1;
			if (lorvenor.asi.tovaldalorpos == lorvenor.asi.tovaldalorlen) { lorvenor.asi.tovaldalorpos = 0; lorvenor.asi.tovaldalor = null; }
			return len1;
		}

		private static UInt32 hwndcaller = 0xffffffff;

		private static long AT;

		public static int ygraphpipe = 0;
		public static double ges = 0;

		static Stopwatch stopWatch = null;
		private static bool test = false;
		static long freq = 0L;

		/// <summary>
		/// Shifts the value down by half a unit in the last kept place before rounding. For
		/// example, Round(2.37, 1) rounds 2.32 and gives 2.3, so values are pushed toward the lower
		/// step. A negative number of places throws.
		/// </summary>
		public static double Round(double val, int places)
		{
			if (places < 0) throw new ArgumentException("places");
			return Math.Round(val - .5 / Math.Pow(10, places), places);
		}

		/// <summary>
		/// Multiplies by 0.001 and divides by 60; for example, 60 becomes 0.001.
		/// </summary>
		private static double lmtom3s(double lm)
		{
			return lm * 0.001 / 60.0;
		}
		/// <summary>
		/// Sends a fixed 16-byte reply made of the command code, the total length 16, a count of 1
		/// and the result code. The result is 0 for success and negative for each rejection path
		/// below. It fills its own local array, so the shared status buffer B is left untouched.
		/// </summary>
		private static void answer(UInt32 acmd, int ret)
		{
			byte[] B = new byte[16];
			int pos = 0;
			pushuint(acmd, ref pos, ref B);
			pushuint(16, ref pos, ref B);
			pushuint(1, ref pos, ref B);
			pushint(ret, ref pos, ref B);
			writepipeserver((UInt32)pos, B);
		}

		/// <summary>
		/// Connection points are the same node exactly when their grid coordinates are equal.
		/// </summary>
		private static bool samexy(in Y_CON a, in Y_CON b)
		{
			return a.x == b.x && a.y == b.y;
		}

		/// <summary>
		/// Creates the circuit objects for one element on circuit sim[yelm.res] and records each of
		/// its connection points in ycons. With onlyconnections true, no object is created: only
		/// each point's list of element indices is filled, and postcreation uses those lists to
		/// find connected groups. With false, the element is built and each lead is wired to
		/// whatever lead was stored first at the same point, so every grid point becomes one node.
		/// </summary>
		private static void addelm(ref Y_ELM yelm, int index, ref List<Y_ELM> yelms, ref Circuit[] sim, ref Dictionary<Y_CON, Y_CON2> ycons, ref List<Y_RES> yrees, bool onlyconnections)
		{
			// Elements that are already built, merged into another link, or dropped with a
			// source-less network get no object and register no connection point.
			if (yelm.elm != null) return;
			if (yelm.replacedby != -1) return;
			if (yelm.deleted == true) { return; }
			// Circuits are created on demand up to index res. Once postcreation has assigned group
			// numbers, each group gets its own Circuit here.
			if (sim.Length <= yelm.res)
			{
				int l1 = sim.Length;
				Array.Resize<Circuit>(ref sim, yelm.res + 1);
				for (int i = l1; i <= yelm.res; i++) sim[i] = new Circuit();
			}
			UInt32 elemtype = yelm.type;
			if (elemtype == 0)
			{
				hsource hs = null;
				if (onlyconnections == false)
				{
					// Each source gets a private Ground of its own, which the hsource takes as its
					// reference.
					Ground gnd = (Ground)sim[yelm.res].Create<Ground>();
					gnd.setname("ground for hsource (" + yelm.userparam + ")");
					hs = new hsource(sim[yelm.res], yelm._params[0], yelm._params[1], gnd, yelm.userparam);
					yelm.elm = hs;
				}
				// The first connection point is the inlet and every later one the outlet. A point
				// already in ycons is joined to the lead stored there. A new point stores this
				// element's lead, so later elements at the same coordinates attach to it.
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? hs.leadin() : hs.leadout(), y_con2.lead);
						}

						// Y_CON2 is a struct, so the dictionary hands back a copy; field changes
						// such as res only persist because the copy is written back. The objs list
						// itself is shared by reference.
						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.res = yelm.res;
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						// In connections-only mode there is no object, so the stored lead stays
						// null and only the index list matters.
						y_con.lead = hs == null ? null : (i2 == 0 ? hs.leadin() : hs.leadout());
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 6)
			{
				hpressurereducer hs = null;
				if (onlyconnections == false)
				{
					Ground gnd = null;
					// Only models 8 and 9 get a Ground of their own; for the other models the
					// reducer receives null.
					if (yelm.model == 8 || yelm.model == 9) { gnd = (Ground)sim[yelm.res].Create<Ground>(); gnd.setname("ground for hpressurereducer (" + yelm.userparam + ")"); }
					// _params[1] carries the model number and _params[0] the main setting; getlead
					// maps the connection index to the reducer's lead.
					hs = new hpressurereducer(sim[yelm.res], (int)yelm._params[1], yelm._params[0], gnd);
					yelm.elm = hs;
				}
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(hs.getlead(i2), y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = hs == null ? null : hs.getlead(i2);
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 3)
			{
				Resistor r = null;
				if (onlyconnections == false)
				{
					r = (Resistor)sim[yelm.res].Create<Resistor>();
					// Setting the resistance straight from _params[0] here, with the flag set,
					// lets the set-value commands change it later by writing resistance.
					r.dontgetresistancevalue = true;
					r.resistance = yelm._params[0];
					// extraref records which resistorptr value of the set-value commands may
					// change this resistor: 0, 1 or 2.
					if (yelm._params.Length > 1)
					{
						r.extraref = yelm._params[1];
					}
					r.setname("resistor asi " + yelm.userparam);
					yelm.elm = r;
				}
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? r.leadIn : r.leadOut, y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = r == null ? null : (i2 == 0 ? r.leadIn : r.leadOut);
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 4)
			{
				hcylinder hc = null;
				if (onlyconnections == false)
				{
					// The cylinder gets its own Ground and takes seven parameters; _params[4] is
					// the same value the create command stores as model, which decides whether it
					// has one or two ports.
					Ground gnd = (Ground)sim[yelm.res].Create<Ground>();
					gnd.setname("ground for hcylinder (" + yelm.userparam + ")");
					hc = new hcylinder(sim[yelm.res], gnd, yelm._params[0], yelm._params[1], yelm._params[2], yelm._params[3], (int)yelm._params[4], yelm._params[5], yelm._params[6]);
					yelm.elm = hc;
				}
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? hc.lead0() : hc.lead1(), y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = hc == null ? null : (i2 == 0 ? hc.lead0() : hc.lead1());
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 2)
			{
				ICircuitElement wr = null;
				if (onlyconnections == false)
				{
					// With wireisresistore set, a link is modelled as a resistor of REPSILON, and
					// the matching external object's valdalorref is pointed at this index so
					// readings can be found by element index. Otherwise a plain Wire is used.
					if (zsimsetup.wireisresistore == true)
					{
						wr = (Resistor)sim[yelm.res].Create<Resistor>();
						((Resistor)wr).resistance = hcste.REPSILON;
						((Resistor)wr).setname("wire asi " + yelm.userparam);
						mainasi2.myasi.asiobjs[(int)yelm.userparam].valdalorref = index;
					}
					else
					{
						wr = (Wire)sim[yelm.res].Create<Wire>();
					}
				}
				yelm.elm = wr;
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						// The lead type depends on the same wireisresistore flag that chose the
						// object, so both branches must stay in step with the creation above.
						if (zsimsetup.wireisresistore == true)
						{
							if (onlyconnections == false)
							{
								sim[yelm.res].Connect(i2 == 0 ? ((Resistor)wr).leadIn : ((Resistor)wr).leadOut, y_con2.lead);
							}
						}
						else
						{
							if (onlyconnections == false)
							{
								sim[yelm.res].Connect(i2 == 0 ? ((Wire)wr).leadIn : ((Wire)wr).leadOut, y_con2.lead);
							}
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);

						if (zsimsetup.wireisresistore == true) y_con.lead = wr == null ? null : (i2 == 0 ? ((Resistor)wr).leadIn : ((Resistor)wr).leadOut);
						else y_con.lead = wr == null ? null : (i2 == 0 ? ((Wire)wr).leadIn : ((Wire)wr).leadOut);

						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 1)
			{
				Ground gnd = null;
				if (onlyconnections == false)
				{
					// A reservoir is a single Ground, and every one of its connection points is
					// joined to the same leadIn.
					gnd = (Ground)sim[yelm.res].Create<Ground>();
					gnd.setname("reservoir asi " + yelm.userparam);
					yelm.elm = gnd;
				}
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(gnd.leadIn, y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = gnd == null ? null : gnd.leadIn;
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 7)
			{
				hcheckvalve hc = null;
				if (onlyconnections == false)
				{
					// A check valve takes no parameters; its first point is the inlet and its
					// second the outlet.
					hc = new hcheckvalve(sim[yelm.res]);
				}
				yelm.elm = hc;
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? hc.leadIn() : hc.leadOut(), y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = hc == null ? null : (i2 == 0 ? hc.leadIn() : hc.leadOut());
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 8)
			{
				hmotor hs = null;
				if (onlyconnections == false)
				{
					// A motor takes its three parameters in order; point 0 is the inlet and point
					// 1 the outlet.
					hs = new hmotor(sim[yelm.res], yelm._params[0], yelm._params[1], yelm._params[2]);
				}
				yelm.elm = hs;
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? hs.leadin() : hs.leadout(), y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);
						y_con.lead = hs == null ? null : (i2 == 0 ? hs.leadin() : hs.leadout());
						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 9)
			{
				hregul hr = null;
				if (onlyconnections == false)
				{
					hr = new hregul(sim[yelm.res], (int)(yelm._params[0]), yelm._params[1]);
				}
				yelm.elm = hr;
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							// Model 19 orders its points as outlet, inlet, second outlet. Every
							// other model uses inlet, outlet, second inlet, third inlet.
							if (yelm.model == 19)
							{
								Circuit.Lead ld = null;
								if (i2 == 0) ld = hr.leadout();
								else if (i2 == 1) ld = hr.leadin();
								else if (i2 == 2) ld = hr.leadout2();

								sim[yelm.res].Connect(ld, y_con2.lead);
							}
							else
							{
								sim[yelm.res].Connect(i2 == 0 ? hr.leadin() : (i2 == 1 ? hr.leadout() : (i2 == 2 ? hr.leadin2() : hr.leadin3())), y_con2.lead);
							}
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);

						if (yelm.model == 19)
						{
							Circuit.Lead ld = null;
							if (hr != null)
							{
								if (i2 == 0) ld = hr.leadout();
								else if (i2 == 1) ld = hr.leadin();
								else if (i2 == 2) ld = hr.leadout2();
							}
							y_con.lead = ld;
						}
						else
						{
							y_con.lead = hr == null ? null : (i2 == 0 ? hr.leadin() : (i2 == 1 ? hr.leadout() : (i2 == 2 ? hr.leadin2() : hr.leadin3())));
						}

						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
			else if (elemtype == 10)
			{
				hvanne hv = null;
				if (onlyconnections == false)
				{
					// The valve takes its state from _params[0] and is built with a count of 1;
					// only lead pair 0 is ever connected.
					hv = new hvanne(sim[yelm.res], (int)yelm._params[0], 1);
				}
				yelm.elm = hv;
				for (int i2 = 0; i2 < yelm.cons.Count; i2++)
				{
					Y_CON2 y_con2;
					if (ycons.TryGetValue(yelm.cons[i2], out y_con2))
					{
						if (onlyconnections == false)
						{
							sim[yelm.res].Connect(i2 == 0 ? hv.leadIn(0) : hv.LeadOut(0), y_con2.lead);
						}

						Y_CON2 xx = ycons[yelm.cons[i2]];
						xx.objs.Add(index);
						ycons[yelm.cons[i2]] = xx;
					}
					else
					{
						Y_CON2 y_con = default(Y_CON2);

						y_con.lead = hv == null ? null : (i2 == 0 ? hv.leadIn(0) : hv.LeadOut(0));

						y_con.objs = new List<int>();
						y_con.objs.Add(index);
						y_con.res = yelm.res;
						ycons.Add(yelm.cons[i2], y_con);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Replaces every structure with an empty engine: one Circuit, a fresh element list and
		/// group list, and an empty connection map. Slot 0 holds a default ground, so every scan
		/// that starts at index 1 skips it and real elements keep their indices from 1 upward.
		/// </summary>
		private static void resetengine(ref Circuit[] sim, ref List<Y_ELM> yelms, ref Dictionary<Y_CON, Y_CON2> ycons, ref List<Y_RES> yress)
		{
			sim = new Circuit[1];
			sim[0] = new Circuit();
			yelms = new List<Y_ELM>();
			yress = new List<Y_RES>();

			// The built-in ground has no connection points and unic uint.MaxValue, so it never
			// joins a group, never matches a transfer and is never reported.
			Y_ELM y_elm = default(Y_ELM);
			y_elm.elm = sim[0].Create<Ground>();
			((CircuitElement)y_elm.elm).setname("default valdalor ground");
			y_elm._params = new double[0];
			y_elm.type = 1;
			y_elm.cons = new List<Y_CON>();
			y_elm.userparam = uint.MaxValue;
			y_elm.needprocess = false;
			y_elm.issource = 0;
			y_elm.deleted = false;
			y_elm.replacedby = -1;
			y_elm.replacedbycon = -1;
			y_elm.replaceinverted = false;
			y_elm.unic = uint.MaxValue;
			y_elm.model = -1;
			y_elm.res = 0;
			yelms.Add(y_elm);

			ycons = new Dictionary<Y_CON, Y_CON2>();
		}

		/// <summary>
		/// Repeatedly merges a near-zero-resistance link into a neighbouring one until a full pass
		/// finds nothing to merge. A merge happens only where exactly one other element touches a
		/// link's end, so removing that junction does not change the topology. The surviving link
		/// is stretched to cover both, and the absorbed one records where its readings now come
		/// from.
		/// </summary>
		private static void replacewires(ref Circuit[] sim, ref List<Y_ELM> yelms, ref Dictionary<Y_CON, Y_CON2> ycons, ref List<Y_RES> yress, bool onlygetconnecions)
		{
			while (true)
			{
				for (int i = 1; i < yelms.Count; i++)
				{
					Y_ELM A = yelms[i];
					if (A.replacedby == -1 && A.deleted == false)
					{
						// Candidates are resistors whose resistance is exactly REPSILON, or wires
						// when wireisresistore is set; && binds tighter than ||, so the REPSILON
						// test applies only to type 3.
						if (A.type == 3 && A._params[0] == hcste.REPSILON || (A.type == 2 && zsimsetup.wireisresistore == true))
						{
							// B collects the element touching A's first end and C the one touching
							// its second end. -1 means none, and int.MaxValue means more than one,
							// which is a branch point that must stay.
							int B = -1, C = -1;
							for (int j = 1; j < yelms.Count; j++)
							{
								if (i != j)
								{
									Y_ELM C2 = yelms[j];

									if (C2.replacedby == -1)
									{
										bool T = false;
										for (int l = 0; l < C2.cons.Count; l++)
										{
											if (samexy(A.cons[0], C2.cons[l])) { T = true; break; }
										}
										if (T == true)
										{
											if (B >= 0) B = int.MaxValue;
											else B = j;
										}

										T = false;
										for (int l = 0; l < C2.cons.Count; l++)
										{
											if (samexy(A.cons[1], C2.cons[l])) { T = true; break; }
										}
										if (T == true)
										{
											if (C >= 0) C = int.MaxValue;
											else C = j;
										}
									}
								}
							}

							// Merge at A's first end. For example, if A runs from (1,0) to (0,0)
							// and W alone touches (1,0) with W.cons[0], W becomes (0,0) to (2,0)
							// and A is marked replaced by W.
							if (B >= 0 && B != int.MaxValue)
							{
								Y_ELM W = yelms[B];
								if ((W.type == 3 || (W.type == 2 && zsimsetup.wireisresistore == true)))
								{
									if (samexy(A.cons[0], W.cons[0]))
									{
										// The shared end of W moves to A's far end, so W now spans
										// both links and the junction point disappears.
										W.cons[0] = A.cons[1];
										gnreplaced++;
										mainasi2.myasi.asiobjs[(int)A.userparam].valdalorref = B;

										// replacedbycon names the lead of the survivor that A's
										// reading is taken from, and replaceinverted flips the
										// sign and lead choice in status replies.
										A.replacedby = B;
										A.replacedbycon = 1;
										A.replaceinverted = true;

										// Elements that A had already absorbed are redirected to
										// the new survivor, so no chain of replacedby hops ever
										// has to be followed.
										for (int j = 1; j < yelms.Count; j++)
										{
											Y_ELM X = yelms[j];
											if (X.replacedby == i)
											{
												X.replacedby = B;
												mainasi2.myasi.asiobjs[(int)X.userparam].valdalorref = B;
												X.replacedbycon = 1;
												X.replaceinverted = !X.replaceinverted;
												yelms[j] = X;
											}
										}
										yelms[B] = W;
										yelms[i] = A;
										// After any merge the scan restarts from the top, because
										// the merged link may now be mergeable in turn.
										goto gnxt;
									}
									if (samexy(A.cons[0], W.cons[1]))
									{
										W.cons[1] = A.cons[1];
										gnreplaced++;

										A.replacedby = B;
										mainasi2.myasi.asiobjs[(int)A.userparam].valdalorref = B;
										A.replacedbycon = 1;
										for (int j = 1; j < yelms.Count; j++)
										{
											Y_ELM X = yelms[j];

											if (X.replacedby == i)
											{
												X.replacedby = B;
												mainasi2.myasi.asiobjs[(int)X.userparam].valdalorref = B;
												X.replacedbycon = 1;
												yelms[j] = X;
											}
										}
										yelms[B] = W;
										yelms[i] = A;
										goto gnxt;
									}
								}
							}
							// Same as above for A's second end, using C; a merge here makes A take
							// its readings from lead 0 of the survivor.
							if (C >= 0 && C != int.MaxValue)
							{
								Y_ELM W = yelms[C];
								if ((W.type == 3 || (W.type == 2 && zsimsetup.wireisresistore == true)))
								{
									if (samexy(A.cons[1], W.cons[0]))
									{
										W.cons[0] = A.cons[0];
										A.replacedby = C;
										mainasi2.myasi.asiobjs[(int)A.userparam].valdalorref = C;
										A.replacedbycon = 0;
										gnreplaced++;
										for (int j = 1; j < yelms.Count; j++)
										{
											Y_ELM X = yelms[j];
											if (X.replacedby == i)
											{
												X.replacedby = C;
												mainasi2.myasi.asiobjs[(int)X.userparam].valdalorref = C;
												X.replacedbycon = 0;
												yelms[j] = X;
											}
										}
										yelms[C] = W;
										yelms[i] = A;
										goto gnxt;
									}
									if (samexy(A.cons[1], W.cons[1]))
									{
										W.cons[1] = A.cons[0];
										A.replacedby = C;
										mainasi2.myasi.asiobjs[(int)A.userparam].valdalorref = C;
										A.replacedbycon = 0;
										gnreplaced++;
										A.replaceinverted = true;
										for (int j = 1; j < yelms.Count; j++)
										{
											Y_ELM X = yelms[j];
											if (X.replacedby == i)
											{
												X.replacedby = C;
												mainasi2.myasi.asiobjs[(int)X.userparam].valdalorref = C;
												X.replacedbycon = 0;
												X.replaceinverted = !X.replaceinverted;
												yelms[j] = X;
											}
										}
										yelms[C] = W;
										yelms[i] = A;
										goto gnxt;
									}
								}
							}
						}
					}
				}
				// Reached only when a whole pass made no merge.
				break;
			gnxt: ;
			}
		}

		/// <summary>
		/// Turns the collected element list into working circuits. The steps are: optional link
		/// merging, a connections-only pass to learn which elements share points, grouping into
		/// connected networks, optional one-Circuit-per-group assignment, dropping groups without a
		/// source, the real build, and tying dangling points to ground. The order matters, because
		/// the build reads the res and deleted values set by the earlier steps.
		/// </summary>
		private static void postcreation(ref Circuit[] sim, ref List<Y_ELM> yelms, ref Dictionary<Y_CON, Y_CON2> ycons, ref List<Y_RES> yress)
		{
			gndeleted = 0;
			gnreplaced = 0;
			if (zsimsetup.preoptimizereplacewires == true)
			{
				replacewires(ref sim, ref yelms, ref ycons, ref yress, true);
			}

			// First pass without building anything; it only fills ycons with the element indices
			// found at each grid point.
			for (int i = 1; i < yelms.Count; i++)
			{
				Y_ELM yelm = yelms[i];
				addelm(ref yelm, i, ref yelms, ref sim, ref ycons, ref yress, true);
				yelms[i] = yelm;
			}

			// Merges elements into connected groups in yress, one connection point at a time. rt
			// collects the indices of existing groups that already hold any element at this point.
			List<Y_CON2> l = ycons.Values.ToList();
			int t0 = Environment.TickCount;
			for (int i = 0; i < l.Count; i++)
			{
				List<int> rt = new List<int>();
				int c = l[i].objs.Count;
				for (int j = 0; j < c; j++)
				{
					int k = 0;
					for (; k < yress.Count; k++)
					{
						if (yress[k].objs.Contains(l[i].objs[j])) break;
					}
					if (k < yress.Count)
					{
						if (rt.Contains(k) == false)
						{
							rt.Add(k);
						}
					}
				}

				// No existing group touches this point, so its elements start a new group.
				if (rt.Count == 0)
				{
					Y_RES yres = default(Y_RES);
					yres.objs = new List<int>();
					for (int j = 0; j < c; j++)
					{
						yres.objs.Add(l[i].objs[j]);
					}
					yress.Add(yres);
				}
				else if (rt.Count == 1)
				{
					// Exactly one group touches this point; the elements that are missing from it
					// are added.
					for (int j = 0; j < c; j++)
					{
						if (yress[rt[0]].objs.Contains(l[i].objs[j]) == false)
						{
							yress[rt[0]].objs.Add(l[i].objs[j]);
						}
					}
				}
				else if (rt.Count > 1)
				{
					// The point bridges several groups, so all of them are folded into the first.
					// For example, with groups [1,2] and [3] and a point holding {2,3}, rt is
					// [0,1] and group 0 becomes [1,2,3] before group 1 is removed.
					for (int j = rt.Count - 1; j > 0; j--)
					{
						{
							int h = yress[rt[j]].objs.Count;
							for (int k = 0; k < h; k++) yress[rt[0]].objs.Add(yress[rt[j]].objs[k]);
						}
					}
					for (int j2 = 0; j2 < c; j2++)
					{
						if (yress[rt[0]].objs.Contains(l[i].objs[j2]) == false)
						{
							yress[rt[0]].objs.Add(l[i].objs[j2]);
						}
					}
					// Removing a group shifts every later index down by one, so the remaining
					// entries of rt are adjusted after each removal to keep pointing at the right
					// groups.
					for (int j2 = rt.Count - 1; j2 > 0; j2--)
					{
						yress.RemoveAt(rt[j2]);
						for (int l1 = 0; l1 < rt.Count; l1++)
						{
							if (rt[l1] >= rt[j2]) rt[l1]--;
						}
					}
				}
			}

			// Each group is given its own circuit index, so addelm builds separate Circuits that
			// loop can solve in parallel.
			if (zsimsetup.matrixfractionh == true)
			{
				for (int i = 0; i < yress.Count; i++)
				{
					for (int j = 0; j < yress[i].objs.Count; j++)
					{
						Y_ELM yelm = yelms[yress[i].objs[j]];
						yelm.res = i;
						yelms[yress[i].objs[j]] = yelm;
					}
				}
			}

			// A group with no element flagged issource (a source or a cylinder) carries no flow.
			// With preoptimizedeleteunconnected, its elements are marked deleted, and so are links
			// merged into them, so addelm skips them and status replies report 0 for them.
			for (int i = yress.Count - 1; i >= 0; i--)
			{
				int k = 0;
				for (; k < yress[i].objs.Count; k++)
				{
					if (yelms[yress[i].objs[k]].issource != 0) break;
				}

				if (k == yress[i].objs.Count)
				{
					for (int k2 = 0; k2 < yress[i].objs.Count; k2++)
					{
						Y_ELM yl = yelms[yress[i].objs[k2]];

						if (zsimsetup.preoptimizedeleteunconnected == true)
						{
							gndeleted++;
							yl.deleted = true;
							for (int l1 = 1; l1 < yelms.Count; l1++)
							{
								if (yelms[l1].replacedby == yress[i].objs[k2])
								{
									Y_ELM yl2 = yelms[l1];
									yl2.deleted = true;
									yelms[l1] = yl2;
								}
							}
						}

						yelms[yress[i].objs[k2]] = yl;
					}
				}
			}

			bool RT = zsimsetup.thisisdc;
			// The connections-only pass left null leads in the map, so the map is started fresh
			// before the real build.
			ycons = new Dictionary<Y_CON, Y_CON2>();

			if (zsimsetup.preoptimizereplacewires == true)
			{
				replacewires(ref sim, ref yelms, ref ycons, ref yress, false);
			}

			// Real build: the circuit objects are created and the leads at each shared point are
			// connected.
			for (int i = 1; i < yelms.Count; i++)
			{
				Y_ELM yelm = yelms[i];
				addelm(ref yelm, i, ref yelms, ref sim, ref ycons, ref yress, false);
				yelms[i] = yelm;
			}

			// A point used by a single element would leave that node floating. It is tied to its
			// own Ground through a RINF resistor, which carries almost no flow.
			l = ycons.Values.ToList();
			for (int i = 0; i < l.Count; i++)
			{
				if (l[i].objs.Count == 1)
				{
					Resistor gn = (Resistor)sim[l[i].res].Create<Resistor>();
					gn.setname("noway toground R");
					gn.resistance = hcste.RINF;
					Ground gnd = (Ground)sim[l[i].res].Create<Ground>();
					gnd.setname("toground");
					sim[l[i].res].Connect(gn.leadIn, gnd.leadIn);
					sim[l[i].res].Connect(l[i].lead, gn.leadOut);
				}
			}

		}

		/// <summary>
		/// Handles at most one message per call. The message needs more than 8 buffered bytes: a
		/// header holding the command code and the total size including the header, then a body
		/// that is read only when all of it is present. curyelms, futureylms and curyress are the
		/// engine's live lists passed by reference; yelms and yress are local work lists.
		/// </summary>
		private static void processincomingcmds(ref Circuit[] sim, ref List<Y_ELM> curyelms, ref List<Y_ELM> futureylms, ref Dictionary<Y_CON, Y_CON2> ycons, ref List<Y_RES> curyress)
		{
			List<Y_ELM> yelms = null;
			List<Y_RES> yress = null;
			if (leninpipeserver() > 8)
			{
				if (readpipeserver(8, 8, ref gb) == 8)
				{
					UInt32 cmd = BitConverter.ToUInt32(gb, 0);
					UInt32 size = BitConverter.ToUInt32(gb, 4);
					if (size > 8)
					{
						size -= 8;
						if (gb.Length < size)
						{
							// Bodies over 1,000,000 bytes are logged and dropped before any
							// allocation.
							if (size > 1000000) { UnityEngine.Debug.LogError("size>1000000: " + size); return; }
							gb = new byte[size];
						}
						if (leninpipeserver() >= size)
						{
							if (readpipeserver((int)size, (int)size, ref gb) == size)
							{
								dlgcount++;
								// Replies reuse the request code with the high half changed from
								// 0x1111 to 0x2222.
								switch (cmd)
								{
									// Acknowledges with 0 and ends the process.
									case 0x1111bbff:
										{
											UInt32 hwc = BitConverter.ToUInt32(gb, 0);
											answer(0x2222bbff, 0);
											System.Environment.Exit(0);
										}
										return;
									// In paused mode this queues one single step for loop; in
									// other modes it is ignored.
									case 0x1111ab00:
										{
											if (simmode == -1)
											{
												simdoastep++;
											}
										}
										return;
									// Set-value commands. The body holds a 4-byte field, the key
									// at offset 4, a selector at 8 and a double value at 12.
									// 0x1111ab12 looks up elements by unic and stops at the first
									// match; 0x1111ab13 looks them up by userparam and updates
									// every match.
									case 0x1111ab12:
									case 0x1111ab13:
										{
											if (sim == null)
											{

											}
											else
											{
												UInt32 hwc = BitConverter.ToUInt32(gb, 0);
												UInt32 def_unic = BitConverter.ToUInt32(gb, 4);
												UInt32 resistorptr = BitConverter.ToUInt32(gb, 8);
												double val = BitConverter.ToDouble(gb, 12);

												for (int i = 1; i < curyelms.Count; i++)
												{
													if ((cmd == 0x1111ab12 && curyelms[i].unic == def_unic) || (cmd == 0x1111ab13 && (curyelms[i].userparam == def_unic)))
													{
														if (curyelms[i].elm != null)
														{
															if (curyelms[i].deleted == false)
															{
																// Only reducers, resistors, cylinders and valves
																// accept values, and elements that are deleted or
																// not built are skipped.
																if (curyelms[i].type == 6 || curyelms[i].type == 3 || curyelms[i].type == 4 || curyelms[i].type == 10)
																{
																	if (curyelms[i].type == 6)
																	{
																		if (resistorptr == 0)
																		{
																			((hpressurereducer)curyelms[i].elm).elecdrive = val;
																		}
																	}
																	else if (curyelms[i].type == 10)
																	{
																		if (resistorptr == 0)
																		{
																			((hvanne)curyelms[i].elm).stat = (int)val;
																		}
																	}
																	else if (curyelms[i].type == 4)
																	{
																		if (resistorptr == 0)
																		{
																			((hcylinder)curyelms[i].elm).blocked = (int)val;
																		}
																	}
																	else
																	{
																		if (resistorptr == 0)
																		{
																			// A resistor changes only when the selector equals
																			// its extraref. For example, a resistor built with a
																			// second parameter of 1 changes only when the
																			// selector is 1.
																			if (((Resistor)curyelms[i].elm).extraref == 0) ((Resistor)curyelms[i].elm).resistance = val;
																		}
																		else if (resistorptr == 1)
																		{
																			if (((Resistor)curyelms[i].elm).extraref == 1) ((Resistor)curyelms[i].elm).resistance = val;
																		}
																		else if (resistorptr == 2)
																		{
																			if (((Resistor)curyelms[i].elm).extraref == 2) ((Resistor)curyelms[i].elm).resistance = val;
																		}
																	}
																}
															}
														}
														if (cmd == 0x1111ab12) break;
													}
												}
											}
										}
										return;
									// Status command: it stores the speed mode from offset 4, then
									// reports one record per reported element. The size pass below
									// and the write pass must list the same types with the same
									// value counts, or the stated size will not match the bytes
									// written.
									case 0x1111ab11:
										{
											UInt32 hwc = BitConverter.ToUInt32(gb, 0);
											simmode = (int)BitConverter.ToInt32(gb, 4);

											yelms = curyelms;
											if (sim == null)
											{
												answer(0x2222ab11, -1);
											}
											else
											{
												// Each record is 12 bytes (flag, userparam, value
												// count) plus 8 per value. For example, a source
												// adds 12 + 2*8 = 28 bytes and a motor 12 + 4*8 =
												// 44. Reservoirs (type 1) are not reported.
												UInt32 size2 = 20, count = 0;
												for (int i = 1; i < yelms.Count; i++)
												{
													if (yelms[i].type == 0) { count++; size2 += 4 + 4 + 4 + 2 * 8; }
													else if (yelms[i].type == 2) { count++; size2 += 4 + 4 + 4 + 3 * 8; }
													else if (yelms[i].type == 3) { count++; size2 += 4 + 4 + 4 + 3 * 8; }
													else if (yelms[i].type == 7) { count++; size2 += 4 + 4 + 4 + 3 * 8; }
													else if (yelms[i].type == 8) { count++; size2 += 4 + 4 + 4 + 4 * 8; }
													else if (yelms[i].type == 9) { count++; if ((int)(yelms[i]._params[0]) == 13 || (int)(yelms[i]._params[0]) == 14) { size2 += 4 + 4 + 4 + 5 * 8; } else { size2 += 4 + 4 + 4 + 4 * 8; } }
													else if (yelms[i].type == 10) { count++; size2 += 4 + 4 + 4 + 4 * 8; }
													else if (yelms[i].type == 6) { count++; size2 += 4 + 4 + 4 + 4 * 8; }
													else if (yelms[i].type == 4) { count++; size2 += 4 + 4 + 4 + 2 * 8; }
												}

												// Together with the initial 20, this gives the
												// 32-byte header written below.
												size2 += 4 + 4 + 4;

												if (B.Length < size2) B = new byte[size2];
												int index = 0;

												pushuint(0x2222ab11, ref index, ref B);//0
												pushuint(size2, ref index, ref B);//4
												pushuint(1, ref index, ref B);//8
												pushint(globalerror, ref index, ref B);//12
												pushdouble(sim == null ? 10000 : globales, ref index, ref B);//16
												pushint(sim == null ? 0 : sim[0].circuitMatrixSize, ref index, ref B);//24
												// The error flag is cleared once it has been
												// reported, so each failure is reported once.
												globalerror = 0;

												pushuint(count, ref index, ref B);//28
												for (int i = 1; i < yelms.Count; i++)
												{
													if (yelms[i].type == 4)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(2, ref index, ref B);

														bool wap = zsimsetup.thisisdc;

														// For model 1 the position is measured from the
														// other end: maximum stroke minus piston position.
														if (yelms[i].model == 1)
															pushdouble(yelms[i].deleted == true ? 0 : (((hcylinder)yelms[i].elm).maxStrokemm - ((hcylinder)yelms[i].elm).PistonPositionmm), ref index, ref B);
														else
															pushdouble(yelms[i].deleted == true ? 0 : (((hcylinder)yelms[i].elm).PistonPositionmm), ref index, ref B);

														double sp = (yelms[i].deleted == true ? 0 : (((hcylinder)yelms[i].elm).speed));
														// Speeds below 1e-6 in magnitude are sent as 0, so
														// tiny solver noise does not show as movement.
														if (Math.Abs(sp) < 1e-6) sp = 0;

														pushdouble(sp, ref index, ref B);

													}
													else if (yelms[i].type == 3)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(3, ref index, ref B);

														// Deleted elements have no circuit object, so every
														// read is guarded and they report 0.
														int ridx = i; int r0 = 0, r1 = 1; double rsg = 1;
														if (yelms[i].replacedby != -1)
														{
															ridx = yelms[i].replacedby;
															r0 = yelms[i].replaceinverted ? 1 - yelms[i].replacedbycon : yelms[i].replacedbycon;
															r1 = r0;
															if (yelms[i].replaceinverted) rsg = -1;
														}
														pushdouble(yelms[ridx].deleted == true ? 0 : (rsg * ((Resistor)yelms[ridx].elm).currentformeasure), ref index, ref B);
														pushdouble(yelms[ridx].deleted == true ? 0 : (((Resistor)yelms[ridx].elm).lead_volt[r0]), ref index, ref B);
														pushdouble(yelms[ridx].deleted == true ? 0 : (((Resistor)yelms[ridx].elm).lead_volt[r1]), ref index, ref B);

													}
													else if (yelms[i].type == 7)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(3, ref index, ref B);

														pushdouble(yelms[i].deleted == true ? 0 : (((hcheckvalve)yelms[i].elm).R.currentformeasure), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hcheckvalve)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hcheckvalve)yelms[i].elm).R.lead_volt[1]), ref index, ref B);

													}
													else if (yelms[i].type == 8)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(4, ref index, ref B);

														pushdouble(yelms[i].deleted == true ? 0 : (((hmotor)yelms[i].elm).R.currentformeasure), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hmotor)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hmotor)yelms[i].elm).R.lead_volt[1]), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hmotor)yelms[i].elm).rspeed), ref index, ref B);

													}
													else if (yelms[i].type == 9)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														// Regulator models 13 and 14 send a fifth value, the
														// first lead voltage of R2; the size pass counts
														// this with the same test.
														if ((int)(yelms[i]._params[0]) == 13 || (int)(yelms[i]._params[0]) == 14)
														{
															pushuint(5, ref index, ref B);

															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.currentformeasure), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.lead_volt[1]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).stat != 0 ? 1 : 0), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R2.lead_volt[0]), ref index, ref B);
														}
														else
														{
															pushuint(4, ref index, ref B);

															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.currentformeasure), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).R.lead_volt[1]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hregul)yelms[i].elm).stat != 0 ? 1 : 0), ref index, ref B);
														}
													}
													else if (yelms[i].type == 10)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(4, ref index, ref B);

														pushdouble(yelms[i].deleted == true ? 0 : (((hvanne)yelms[i].elm).R[0].currentformeasure), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hvanne)yelms[i].elm).R[0].lead_volt[0]), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hvanne)yelms[i].elm).R[0].lead_volt[1]), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hvanne)yelms[i].elm).stat != 0 ? 1 : 0), ref index, ref B);

													}
													else if (yelms[i].type == 6)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(4, ref index, ref B);

														pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).R.currentformeasure), ref index, ref B);
														// Models 8 and 9 report R's lead voltages in order
														// 0, 1; every other model sends them in order 1, 0.
														if (yelms[i].model == 8 || yelms[i].model == 9)
														{
															pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).R.lead_volt[1]), ref index, ref B);
														}
														else
														{
															pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).R.lead_volt[1]), ref index, ref B);
															pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).R.lead_volt[0]), ref index, ref B);
														}
														pushdouble(yelms[i].deleted == true ? 0 : (((hpressurereducer)yelms[i].elm).stat != 0 ? 1 : 0), ref index, ref B);
													}
													else if (yelms[i].type == 2)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(3, ref index, ref B);

														// A merged link has no object of its own, so its
														// reading comes from the survivor idx, at lead yx.
														// An inverted merge flips the lead (yx = 1 - yx) and
														// negates the flow.
														int idx = i; int yx = -1; bool inv = false;
														if (yelms[i].replacedby != -1)
														{
															idx = yelms[i].replacedby;
															inv = yelms[i].replaceinverted;
															yx = yelms[i].replacedbycon;
															if (inv == true) yx = 1 - yx;
														}

														if (yelms[i].replacedby != -1)
														{
															if (inv == true)
															{
																if (zsimsetup.wireisresistore == true)
																{
																	// A merged link sits entirely on one node of the
																	// survivor, so the same lead voltage is sent for
																	// both of its ends.
																	pushdouble(yelms[idx].deleted == true ? 0 : (-((Resistor)yelms[idx].elm).currentformeasure), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																}
																else
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (-((Wire)yelms[idx].elm).getflux()), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																}
															}
															else
															{
																if (zsimsetup.wireisresistore == true)
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).currentformeasure), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																}
																else
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).getflux()), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[yx]), ref index, ref B);
																}
															}
														}
														else
														{
															// For a link that was not merged, inv stays false,
															// so only the plain branch below writes values:
															// flow, then the voltages of leads 0 and 1.
															if (inv == true)
															{
																if (zsimsetup.wireisresistore == true)
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (-((Resistor)yelms[idx].elm).currentformeasure), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[1]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[0]), ref index, ref B);
																}
																else
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (-((Wire)yelms[idx].elm).getflux()), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[1]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[0]), ref index, ref B);
																}
															}
															else
															{
																if (zsimsetup.wireisresistore == true)
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).currentformeasure), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[0]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Resistor)yelms[idx].elm).lead_volt[1]), ref index, ref B);
																}
																else
																{
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).getflux()), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[0]), ref index, ref B);
																	pushdouble(yelms[idx].deleted == true ? 0 : (((Wire)yelms[idx].elm).lead_volt[1]), ref index, ref B);
																}
															}
														}


													}
													else if (yelms[i].type == 0)
													{
														pushuint(1, ref index, ref B);
														pushuint(yelms[i].userparam, ref index, ref B);
														pushuint(2, ref index, ref B);
														// A source reports the voltages at its inlet and
														// outlet.
														pushdouble(yelms[i].deleted == true ? 0 : (((hsource)yelms[i].elm).leadin_volt()), ref index, ref B);
														pushdouble(yelms[i].deleted == true ? 0 : (((hsource)yelms[i].elm).leadout_volt()), ref index, ref B);
													}
												}

												writepipeserver((UInt32)index, B);

												dlgcountsendinfo++;
											}
										}
										return;
									// Drops the circuit and the connection map; loop stops
									// stepping because sim is null. Both pipe helpers only return
									// 0.
									case 0x1111aaee:
										{
											sim = null;
											yress = null;
											yelms = null;
											ycons = null;
											closeincomingpipe();
											createincomingpipe();
										}
										return;
									// Create command. The body holds a 4-byte field, hwc at offset
									// 4 and the element count at offset 8, followed by the element
									// records from offset 12.
									case 0x1111aacc:
										{									//create element
											if (size < 12) return;
											BitConverter.ToUInt32(gb, 0);
											UInt32 hwc = BitConverter.ToUInt32(gb, 4);
											UInt32 numelms = BitConverter.ToUInt32(gb, 8);
											int index = 12;

											// hwc 0 and 2 start from an empty engine. hwc 0
											// installs the result straight away; any other value
											// parks it in futureylms for loop to swap in.
											if (hwc == 0 || hwc == 2)
											{
												// Records the resistance of every resistor in the
												// old circuit, in element order, before it is
												// discarded.
												if (zsimsetup.checkdynchange == true && sim != null)
												{
													_dvalues = new List<_debug_dyn_sim>();
													for (int i = 0; i < sim[0].elements.Count; i++)
													{
														if (sim[0].elements[i].GetType().Name == "Resistor")
														{
															_debug_dyn_sim dv;
															dv.rvalue = ((Resistor)sim[0].elements[i]).resistance;
															_dvalues.Add(dv);
														}
													}
												}
												resetengine(ref sim, ref yelms, ref ycons, ref yress);
											}

											// Each record holds a skipped 4-byte field, type,
											// userparam, unic, a point count, x/y int pairs, a
											// parameter count and that many doubles. For example,
											// a wire with 2 points and no parameters takes 20 + 16
											// + 4 = 40 bytes.
											for (UInt32 k = 0; k < numelms; k++)
											{
												BitConverter.ToUInt32(gb, index); index += 4;
												UInt32 elemtype = BitConverter.ToUInt32(gb, index); index += 4;
												UInt32 userparam = BitConverter.ToUInt32(gb, index); index += 4;
												UInt32 unic = BitConverter.ToUInt32(gb, index); index += 4;
												UInt32 numcons = BitConverter.ToUInt32(gb, index); index += 4;
												List<Y_CON> cons = new List<Y_CON>();
												for (UInt32 j = 0; j < numcons; j++)
												{
													Y_CON con;
													con.x = BitConverter.ToInt32(gb, index); index += 4;
													con.y = BitConverter.ToInt32(gb, index); index += 4;
													cons.Add(con);
												}
												UInt32 numparams = BitConverter.ToUInt32(gb, index); index += 4;
												double[] _params = new double[numparams];
												for (UInt32 j = 0; j < numparams; j++)
												{
													_params[j] = BitConverter.ToDouble(gb, index); index += 8;
												}
												// A source needs 2 points and 2 parameters. A
												// rejection replies with a negative code and ends
												// the message before postcreation runs.
												if (elemtype == 0)//source
												{
													if (numcons == 2)
													{
														if (numparams == 2)
														{
															bool wap = zsimsetup.thisisdc;

															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replacedbycon = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															// issource marks the elements that keep their group
															// alive in postcreation; only sources and cylinders
															// set it.
															yy.issource = 1;
															yy.model = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -2);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -3);
														return;
													}
												}
												else if (elemtype == 6)//reducteur
												{
													if (numparams < 2) { answer(0x2222aacc, -4); return; }
													// Accepted reducer models depend on the point count.
													// Because && binds tighter than ||, model 8 passes
													// with any number of points, model 9 needs 1, and
													// the other listed models need 2 or 3.
													if (((int)_params[1] == 5 || (int)_params[1] == 6 || (int)_params[1] == 11 || (int)_params[1] == 12 || (int)_params[1] == 10 || (int)_params[1] == 18 || (int)_params[1] == 22) && numcons == 2 ||
														((int)_params[1] == 8) ||
														((int)_params[1] == 9) && numcons == 1
														|| ((int)_params[1] == 7 || (int)_params[1] == 18 || (int)_params[1] == 20) && numcons == 3
														)
													{
														if (numparams == 2)
														{
															bool wap = zsimsetup.thisisdc;

															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															// The model is _params[1]; addelm and the status
															// reply use it to choose grounds and the order of
															// reported voltages.
															yy.model = (int)_params[1];
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -4);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -5);
														return;
													}
												}
												else if (elemtype == 3)//resistor
												{
													if (numcons == 2)
													{
														// A resistor may carry a second parameter, which
														// becomes its extraref selector.
														if (numparams == 1 || numparams == 2)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															// needprocess false means loop never calls Process
															// on this element; only the solver updates it.
															yy.needprocess = false;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -6);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -7);
														return;
													}
												}
												else if (elemtype == 4)//hcylinder
												{
													// A cylinder's model is _params[4] when present.
													// Model 2 needs two points and every other model
													// one; exactly 7 parameters are required.
													int hhtype = (int)(numparams > 4 ? _params[4] : -1);

													if ((hhtype == 2 && numcons == 2) || (hhtype != 2 && numcons == 1))
													{
														if (numparams == 7)
														{
															bool wap = zsimsetup.thisisdc;

															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 1;
															yy.model = hhtype;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -8);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -9);
														return;
													}
												}
												else if (elemtype == 2)//wire
												{
													if (numcons == 2)
													{
														// A link takes exactly 2 points and no parameters.
														if (numparams == 0)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = false;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -10);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -11);
														return;
													}
												}
												else if (elemtype == 1)//ground
												{
													// A reservoir takes exactly one point and no
													// parameters.
													if (numcons == 1)
													{
														if (numparams == 0)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = false;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -12);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -13);
														return;
													}
												}
												else if (elemtype == 7)//checkvalve
												{
													// A check valve takes 2 points and no parameters.
													if (numcons == 2)
													{
														if (numparams == 0)
														{
															bool wap = zsimsetup.thisisdc;

															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -6);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -7);
														return;
													}
												}
												else if (elemtype == 8)//moteur hydraulique
												{
													// A motor takes 2 points and 3 parameters.
													if (numcons == 2)
													{
														if (numparams == 3)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -14);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -15);
														return;
													}
												}
												else if (elemtype == 9)//régulateur
												{
													// A regulator takes 2 to 4 points and 2 parameters,
													// and _params[0] becomes its model.
													if (numcons == 2 || numcons == 3 || numcons == 4)
													{
														if (numparams == 2)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = (int)_params[0];
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -16);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -17);
														return;
													}
												}
												else if (elemtype == 10)//vanne
												{
													// A valve takes 2 points and one parameter, its
													// starting state.
													if (numcons == 2)
													{
														if (numparams == 1)
														{
															bool wap = zsimsetup.thisisdc;
															Y_ELM yy;
															yy.elm = null;
															yy.type = elemtype;
															yy.cons = new List<Y_CON>();
															yy.cons = cons;
															yy.userparam = userparam;
															yy.unic = unic;
															yy.needprocess = true;
															yy._params = _params;
															yy.replacedby = -1;
															yy.replaceinverted = false;
															yy.deleted = false;
															yy.issource = 0;
															yy.model = -1;
															yy.replacedbycon = -1;
															yy.res = 0;
															yelms.Add(yy);
														}
														else
														{
															answer(0x2222aacc, -18);
															return;
														}
													}
													else
													{
														answer(0x2222aacc, -19);
														return;
													}
												}
											}

											// The build runs only after every record has passed
											// validation.
											postcreation(ref sim, ref yelms, ref ycons, ref yress);
											if (hwc == 0) curyelms = yelms;
											else futureylms = yelms; yelms = null;
											answer(0x2222aacc, 0);
											// Resets the tick clock, so the first step of a fresh
											// circuit does not include the time spent building it.
											if (hwc == 0) QueryPerformanceCounter(out AT);
										}
										return;
									default:
										{
											// An unknown command code is answered with -1 under
											// the create reply code.
											answer(0x2222aacc, -1);
										}
										return;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing and returns 0; the reset command calls it together with closeincomingpipe.
		/// </summary>
		private static int createincomingpipe()
		{
			return 0;
		}

		private static int closeincomingpipe()
		{
			return 0;
		}
		private static int test_createoutcomingpipe()
		{
			return 0;
		}

		/// <summary>
		/// Writes val in the machine's byte order at pos and advances pos by 4. B must already hold
		/// pos + 4 bytes, which the status builder ensures by sizing B from size2 first; pushdouble
		/// advances by 8.
		/// </summary>
		private static void pushuint(UInt32 val, ref int pos, ref byte[] B) { byte[] b = BitConverter.GetBytes(val); Array.Copy(b, 0, B, pos, 4); pos += b.Length; }

		private static void pushint(Int32 val, ref int pos, ref byte[] B) { byte[] b = BitConverter.GetBytes(val); Array.Copy(b, 0, B, pos, 4); pos += b.Length; }

		private static void pushdouble(double val, ref int pos, ref byte[] B) { byte[] b = BitConverter.GetBytes(val); Array.Copy(b, 0, B, pos, 8); pos += b.Length; }


		/// <summary>
		/// Returns the current Stopwatch timestamp in ticks; dividing a difference of two
		/// timestamps by the frequency gives seconds.
		/// </summary>
		private static void QueryPerformanceCounter(out long lpPerformanceCo)
		{
			lpPerformanceCo = Stopwatch.GetTimestamp();
		}

		/// <summary>
		/// Returns the number of Stopwatch ticks per second.
		/// </summary>
		private static void QueryPerformanceFrequency(out long lpFrequency)
		{
			stopWatch = new Stopwatch();
			stopWatch.Start();
			lpFrequency = Stopwatch.Frequency;
		}

		/// <summary>
		/// Live element list read by loop and status replies; index 0 is always the built-in
		/// ground.
		/// </summary>
		public static List<Y_ELM> yelms = null;
		private static List<Y_RES> yress = null;
		private static Dictionary<Y_CON, Y_CON2> ycons = null;
		private static Circuit[] sim = null;
		/// <summary>
		/// Pending element list from a create command with hwc other than 0; loop swaps it in on
		/// its next call.
		/// </summary>
		private static List<Y_ELM> futureyelms = null;

		/// <summary>
		/// Entry points that let the host run initialisation and single iterations on its own
		/// schedule.
		/// </summary>
		public static void fuinit()
		{
			init();
		}
		public static void fuloop()
		{
			loop();
		}
		/// <summary>
		/// Runs the engine in a blocking loop that never returns, logging once per iteration.
		/// </summary>
		public static void tdoit()
		{
			init();
			while (true)
			{
				loop();
				UnityEngine.Debug.Log("*");
			}
		}

		/// <summary>
		/// Unity coroutine: it stores the host object used for valdalorref updates, then runs one
		/// iteration per frame.
		/// </summary>
		public static System.Collections.IEnumerator doit(mainasi2 _mainasi2)
		{
			mainasi2 = _mainasi2;
			init();
			while (true)
			{
				yield return null;
				loop();
			}
		}


		/// <summary>
		/// Grid coordinates of a connection point, used as the key of ycons; equal x and y mean the
		/// same node.
		/// </summary>
		public struct Y_CON
		{
			public int x, y;
		}
		/// <summary>
		/// One node: the lead first registered at the point, the indices of every element touching
		/// it, and the circuit index it belongs to.
		/// </summary>
		public struct Y_CON2
		{
			public Circuit.Lead lead;
			public List<int> objs;
			public int res;
		}
		/// <summary>
		/// One element as received, plus its build and merge state.
		/// </summary>
		public struct Y_ELM
		{
			/// <summary>
			/// Circuit object built by addelm; it stays null for deleted elements and for links
			/// merged into another.
			/// </summary>
			public object elm;
			public UInt32 type;
			public int model;
			/// <summary>
			/// userparam is the external identifier echoed in status replies and used as the
			/// mainasi2 object index; unic is the key that carries state across rebuilds.
			/// </summary>
			public UInt32 userparam, unic;
			public List<Y_CON> cons;
			public double[] _params;
			public bool needprocess;
			/// <summary>
			/// Non-zero for sources and cylinders, whose groups survive the source-less cleanup.
			/// </summary>
			public int issource;
			/// <summary>
			/// Index of the surviving element and the lead its readings come from, or -1 when not
			/// merged.
			/// </summary>
			public int replacedby, replacedbycon;
			public bool replaceinverted;
			public bool deleted;
			/// <summary>
			/// Index of the Circuit this element is built on.
			/// </summary>
			public int res;
		}
		/// <summary>
		/// One connected group: indices of the elements that share nodes.
		/// </summary>
		public struct Y_RES
		{
			public List<int> objs;
		}

		/// <summary>
		/// One recorded resistance for the rebuild comparison.
		/// </summary>
		public struct _debug_dyn_sim
		{
			public double rvalue;
		}

		/// <summary>
		/// Host object whose asiobjs entries receive valdalorref updates during the build and link
		/// merging.
		/// </summary>
		public static mainasi2 mainasi2;

		private static int I = 0;
		private static double overprovisioningtime = 0;

		/// <summary>
		/// Clears every circuit structure and starts the clock; the first loop call measures its
		/// interval from here.
		/// </summary>
		public static void init()
		{
			test = false;
			freq = 0;

			yelms = null;
			yress = null;
			ycons = null;
			sim = null;

			futureyelms = null;

			QueryPerformanceFrequency(out freq);
			I = Environment.TickCount;
			QueryPerformanceCounter(out AT);
		}

		/// <summary>
		/// One iteration: handle a message, swap in a pending rebuild, then advance every circuit
		/// by the elapsed time and run each element's Process.
		/// </summary>
		public static void loop()
		{
			processincomingcmds(ref sim, ref yelms, ref futureyelms, ref ycons, ref yress);

			// Before a rebuild is installed, each element's persistent state is copied from the
			// old object to its counterpart in the new list, so positions and states continue
			// instead of restarting.
			if (futureyelms != null)
			{
				bool searchbyunic = false;
				for (int i = 1; yelms != null && i < yelms.Count; i++)
				{
					// Elements are paired by index while both lists agree at each index on a unic
					// with the high bit clear. From the first mismatch onward every remaining
					// element is paired by searching for its unic. For example, old [g,a,b]
					// against new [g,a,x,b] pairs a by index and then finds b by search.
					if (searchbyunic == false && ((yelms[i].unic & 0x80000000) != 0 || (i >= futureyelms.Count || yelms[i].unic != futureyelms[i].unic))) searchbyunic = true;

					if (searchbyunic == true)
					{
						// A unic with the high bit set never takes part in a transfer.
						if ((yelms[i].unic & 0x80000000) == 0)
						{
							for (int j = 1; j < futureyelms.Count; j++)
							{
								// Only the first new element with the same unic receives the
								// state, and only when both objects exist.
								if (yelms[i].unic == futureyelms[j].unic && futureyelms[j].elm != null && yelms[i].elm != null)
								{
									switch (yelms[i].type)
									{
										// Failures are ignored unless trhowexception is set;
										// links, reservoirs and regulators have no case and carry
										// nothing over.
										case 4: try { ((hcylinder)futureyelms[j].elm).setpersistentdata(((hcylinder)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#8"); } }
											break;
										case 0: try { ((hsource)futureyelms[j].elm).setpersistentdata(((hsource)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#9"); } }
											break;
										case 3: try { ((Resistor)futureyelms[j].elm).setpersistentdata(((Resistor)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#10"); } }
											break;
										case 6: try { ((hpressurereducer)futureyelms[j].elm).setpersistentdata(((hpressurereducer)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#11"); } }
											break;
										case 7: try { ((hcheckvalve)futureyelms[j].elm).setpersistentdata(((hcheckvalve)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#12"); } }
											break;
										case 8: try { ((hmotor)futureyelms[j].elm).setpersistentdata(((hmotor)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#13"); } }
											break;
										case 10: try { ((hvanne)futureyelms[j].elm).setpersistentdata(((hvanne)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#14"); } }
											break;
									}
									break;
								}
							}
						}
					}
					else
					{
						// Index pairing skips elements that are deleted, merged, or not built in
						// either list.
						if (!yelms[i].deleted && !futureyelms[i].deleted && yelms[i].replacedby == -1 && futureyelms[i].replacedby == -1 && futureyelms[i].elm != null && yelms[i].elm != null)
						{
							switch (yelms[i].type)
							{
								case 4:
									try { ((hcylinder)futureyelms[i].elm).setpersistentdata(((hcylinder)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#1"); } } break;
								case 0:
									try { ((hsource)futureyelms[i].elm).setpersistentdata(((hsource)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#2"); } } break;
								case 3:
									try { ((Resistor)futureyelms[i].elm).setpersistentdata(((Resistor)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#3"); } } break;
								case 6:
									try { ((hpressurereducer)futureyelms[i].elm).setpersistentdata(((hpressurereducer)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#4"); } } break;
								case 7:
									try { ((hcheckvalve)futureyelms[i].elm).setpersistentdata(((hcheckvalve)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#5"); } } break;
								case 8:
									try { ((hmotor)futureyelms[i].elm).setpersistentdata(((hmotor)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#6"); } } break;
								case 10:
									try { ((hvanne)futureyelms[i].elm).setpersistentdata(((hvanne)yelms[i].elm).getpersistentdata()); } catch (Exception) { if (zsimsetup.trhowexception == true) { throw new Exception("#7"); } } break;
							}
						}
					}
				}

				// From here on, status replies and stepping use the new list.
				yelms = futureyelms;
				futureyelms = null;


				// Walks the resistors of the new sim[0] in order, comparing each with the value
				// recorded at the same position, then empties the record.
				if (zsimsetup.checkdynchange == true && _dvalues != null)
				{
					int xz = 0;
					for (int j = 0; j < sim[0].elements.Count; j++)
					{
						if (sim[0].elements[j].GetType().Name == "Resistor")
						{
							if (_dvalues.Count > xz)
							{
								if (((Resistor)sim[0].elements[j]).resistance != _dvalues[xz].rvalue)
								{
									string zz = ((CircuitElement)(object)sim[0].elements[j]).name;
								}
							}
							xz++;
						}
					}
					_dvalues = new List<_debug_dyn_sim>();
				}


			}


			if (sim != null && yelms != null)
			{
				// Elapsed ticks are turned into seconds. For example, 166,667 ticks at 10,000,000
				// ticks per second gives about 0.0167 s, or 0.00167 s in mode 10. AT is moved
				// forward, so no time is lost or counted twice between calls.
				long endAT; QueryPerformanceCounter(out endAT); long B = endAT - AT; AT = endAT;
				double ges = B;
				ges = ((double)B) / ((double)freq);
				if (ges > 0)
				{
					if (simmode == -10) ges *= 10;
					if (simmode == 10) ges /= 10;

					try
					{
						// When paused, nothing is solved until a step command has been queued.
						if (simmode != -1 || (simmode == -1 && simdoastep > 0))
						{
							// Program.ges sums the simulated time, which cylinders receive as a
							// running total.
							Program.ges += ges;
							if (simmode == -1 && simdoastep > 0)
							{
								ges = 1;
							}
							// Each circuit is solved on its own in parallel, which is possible
							// because groups share no nodes after postcreation.
							Parallel.For(0, sim.Length, cs =>
							{
								sim[cs].timeStep = ges;
								// The matrix is rebuilt and one time step is solved with the step
								// length just set.
								sim[cs].analyze(true);
								sim[cs].doTicks(true, 1);

							});
						}
					}
					catch (Exception) { globalerror = 1; }

					// Element updates run after the solve, so each Process sees the pressures and
					// flows of this step.
					if (simdoastep > 0 || simmode != -1)
					{
						// A single step uses a step length of 1 and uses up one pending request.
						if (simmode == -1 && simdoastep > 0)
						{
							ges = 1;
							simdoastep--;
						}

						for (int i = 0; i < yelms.Count; i++)
						{
							// Only elements created with needprocess set are updated; each
							// receives the step length, except check valves and motors, which take
							// no argument.
							if (yelms[i].needprocess == true && yelms[i].elm != null)
							{
								if (yelms[i].type == 10)
									((hvanne)yelms[i].elm).Process(ges);
								else if (yelms[i].type == 0)
									((hsource)yelms[i].elm).Process(ges);
								else if (yelms[i].type == 6)
									((hpressurereducer)yelms[i].elm).Process(ges);
								else if (yelms[i].type == 4)
									((hcylinder)yelms[i].elm).Process(ges, Program.ges);
								else if (yelms[i].type == 7)
									((hcheckvalve)yelms[i].elm).Process();
								else if (yelms[i].type == 8)
									((hmotor)yelms[i].elm).Process();
								else if (yelms[i].type == 9)
									((hregul)yelms[i].elm).Process(ges);
							}
						}

						globales = ges;
					}
				}
			}
		}

		/// <summary>
		/// Returns one reading of an element by index: resistors and links go through
		/// Resistor.getmeasure, cylinders through their own getmeasure. Other types, and any
		/// exception such as a missing object or a failed cast, give 0.
		/// </summary>
		public static double geatmeasure(int yobjnum, int index)
		{
			try
			{
				UInt32 elemtype = yelms[yobjnum].type;
				if (elemtype == 2 || elemtype == 3)
					return ((Resistor)yelms[yobjnum].elm).getmeasure(index);
				else if (elemtype == 4)
					return ((hcylinder)yelms[yobjnum].elm).getmeasure(index);
			}
			catch (Exception) { }

			return 0;
		}
	}
}
