/*
 * Runs an electrical circuit simulation driven by binary messages found in shared lorvenor.asi
 * buffers, with replies written back into another shared buffer. A creation message is parsed into
 * a list of Y_ELM records. postcreation then groups the records by shared points, prunes groups
 * with no source, merges wires and builds the simulator objects through addelm in two passes. The
 * doit coroutine runs once per frame: it handles incoming messages, swaps in rebuilt lists while
 * carrying persistent state across, advances every Circuit in parallel and calls Process on the
 * elements. Live updates and state queries act only once a creation has built sim.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using SharpCircuit.src;
using UnityEngine;
using ValdaLor.src.electric;

namespace SharpCircuit
{
	/// <summary>
	/// Keeps all of its state in static fields, so only one simulation exists per process. yelms is
	/// public and is passed by ref into the coil and connector Process calls.
	/// </summary>
	internal class Program_e
	{
		/// <summary>
		/// Subtracts half a unit of the last kept place, then rounds with Math.Round's default
		/// mode, which sends midpoints to the even digit. With places 1, 2.37 becomes 2.32 and then
		/// 2.3, and 2.35 becomes 2.30 and stays 2.3. A negative places throws ArgumentException.
		/// </summary>
		public static double Round(double val, int places)
		{
			if (places < 0)
			{
				throw new ArgumentException("places");
			}
			return Math.Round(val - 0.5 / Math.Pow(10.0, (double)places), places);
		}

		/// <summary>
		/// Multiplies by 0.001 and divides by 60, so 60 gives 0.001 and 6 gives 0.0001.
		/// </summary>
		private static double lmtom3s(double lm)
		{
			return lm * 0.001 / 60.0;
		}

		/// <summary>
		/// Posts a reply by storing the array reference, not a copy, in the shared outgoing fields,
		/// with read position 0 and the given length. Only one reply is held at a time, so a second
		/// call replaces the first. Because the state reply passes the reused B buffer, later
		/// writes into B also change what is pending. The return value is always len.
		/// </summary>
		private static int writepipeserver(uint len, byte[] b)
		{
			lorvenor.asi.fromvaldalor_e = b;
			lorvenor.asi.fromvaldalorpos_e = 0;
			lorvenor.asi.fromvaldalorlen_e = len;
			return (int)len;
		}

		/// <summary>
		/// Reports the unread bytes of the slow incoming buffer as length minus read position, or 0
		/// when no buffer is posted.
		/// </summary>
		private static int leninpipeserver()
		{
			if (lorvenor.asi.tovaldalor_e == null)
			{
				return 0;
			}
			return (int)lorvenor.asi.tovaldalorlen_e - lorvenor.asi.tovaldalorpos_e;
		}

		/// <summary>
		/// Gives the same count for the fast incoming buffer, which carries the single-value live
		/// updates handled first in processincomingcmds.
		/// </summary>
		private static int leninpipeserverfast()
		{
			if (lorvenor.asi.tovaldalorfast_e == null)
			{
				return 0;
			}
			return (int)lorvenor.asi.tovaldalorfastlen_e - lorvenor.asi.tovaldalorfastpos_e;
		}

		/// <summary>
		/// Copies exactly len1 bytes from the slow incoming buffer into b, replacing b when it is
		/// null or too short. Returns -1 when nothing is posted and -2 when fewer than len1 bytes
		/// remain. In both failure cases the read position is left alone, so a partial message
		/// stays in place for a later call.
		/// </summary>
		private static int readpipeserver(int len1, int len2, ref byte[] b)
		{
			if (lorvenor.asi.tovaldalor_e == null)
			{
				return -1;
			}
			// The casts compute the remaining count in 64 bits, so a uint length above
			// int.MaxValue cannot wrap. Example: with length 20 and position 8, 12 bytes remain,
			// so a request for 16 returns -2.
			if (len1 > (long)((ulong)lorvenor.asi.tovaldalorlen_e) - (long)lorvenor.asi.tovaldalorpos_e)
			{
				return -2;
			}
			if (b == null || b.Length < len1)
			{
				b = new byte[len1];
			}
			Array.Copy(lorvenor.asi.tovaldalor_e, lorvenor.asi.tovaldalorpos_e, b, 0, len1);
			lorvenor.asi.tovaldalorpos_e += len1;
			// The check above stops a read from passing the length, so this equality releases the
			// buffer exactly when its last byte is read. After that leninpipeserver reports 0
			// until a new buffer is posted.
			if (lorvenor.asi.tovaldalorpos_e == (long)((ulong)lorvenor.asi.tovaldalorlen_e))
			{
				lorvenor.asi.tovaldalorpos_e = 0;
				lorvenor.asi.tovaldalor_e = null;
			}
			return len1;
		}

		/// <summary>
		/// Mirrors readpipeserver for the fast buffer, with the same -1 and -2 results and the same
		/// release once the last byte is read.
		/// </summary>
		private static int readpipeserverfast(int len1, int len2, ref byte[] b)
		{
			if (lorvenor.asi.tovaldalorfast_e == null)
			{
				return -1;
			}
			if (len1 > (long)((ulong)lorvenor.asi.tovaldalorfastlen_e) - (long)lorvenor.asi.tovaldalorfastpos_e)
			{
				return -2;
			}
			if (b == null || b.Length < len1)
			{
				b = new byte[len1];
			}
			Array.Copy(lorvenor.asi.tovaldalorfast_e, lorvenor.asi.tovaldalorfastpos_e, b, 0, len1);
			lorvenor.asi.tovaldalorfastpos_e += len1;
			if (lorvenor.asi.tovaldalorfastpos_e == (long)((ulong)lorvenor.asi.tovaldalorfastlen_e))
			{
				lorvenor.asi.tovaldalorfastpos_e = 0;
				lorvenor.asi.tovaldalorfast_e = null;
			}
			return len1;
		}

		/// <summary>
		/// Sends a fixed 16-byte reply: the reply code, the total size 16, a count of 1, then the
		/// signed result. The create and state handlers use it for success (0) and for their
		/// negative error codes.
		/// </summary>
		private static void answer(uint acmd, int ret)
		{
			byte[] frame = new byte[16];
			int pos = 0;
			Program_e.pushuint(acmd, ref pos, ref frame);
			Program_e.pushuint(16U, ref pos, ref frame);
			Program_e.pushuint(1U, ref pos, ref frame);
			Program_e.pushint(ret, ref pos, ref frame);
			Program_e.writepipeserver((uint)pos, frame);
		}

		/// <summary>
		/// Compares two points by coordinates only. This gives the same result as the default key
		/// equality on Y_CON, and it is used where points are matched by scanning rather than by
		/// dictionary lookup.
		/// </summary>
		private static bool samexy(Program_e.Y_CON a, Program_e.Y_CON b)
		{
			return a.x == b.x && a.y == b.y;
		}

		/// <summary>
		/// Attaches one lead of element index to the node at point ycon. For a point already known,
		/// the lead is wired to the node's stored lead and the index is added to the node's member
		/// list. For a new point, a node is created whose stored lead is this lead, so the first
		/// element to reach a point supplies the lead that later ones connect to. With
		/// onlyconnections the lead is null and nothing is wired; only membership is recorded.
		/// </summary>
		private static void connectelm(ref Circuit[] sim, int res, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, Program_e.Y_CON ycon, int index, Circuit.Lead LEAD, bool onlyconnections)
		{
			if (ycons.ContainsKey(ycon))
			{
				if (!onlyconnections)
				{
					sim[res].Connect(LEAD, ycons[ycon].lead);
				}
				// Y_CON2 is a struct, so the entry is read out, changed and stored back. Its objs
				// list is shared by reference with the stored entry.
				Program_e.Y_CON2 entry = ycons[ycon];
				entry.objs.Add(index);
				ycons[ycon] = entry;
				return;
			}
			Program_e.Y_CON2 created = default(Program_e.Y_CON2);
			// res records the circuit index of the element that created the node. Later
			// connections at this point are made in the circuit of the element being added, which
			// matches once grouping has put all members of a node in one group.
			created.lead = ((LEAD == null) ? null : LEAD);
			created.objs = new List<int>();
			created.objs.Add(index);
			created.res = res;
			ycons.Add(ycon, created);
		}

		/// <summary>
		/// Builds the simulator object for one element and registers each of its connection points
		/// in ycons. With onlyconnections true it builds nothing and only fills in node membership.
		/// With false it creates the object in sim[yelm.res], stores it in yelm.elm and wires its
		/// leads through shared points. Callers go through the list in ascending index order and
		/// store yelm back afterwards, because Y_ELM is a struct.
		/// </summary>
		private static void addelm(ref Program_e.Y_ELM yelm, int index, ref List<Program_e.Y_ELM> yelms, ref Circuit[] sim, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, ref List<Program_e.Y_RES> yrees, bool onlyconnections)
		{
			// Elements that are already built, merged into another element by replacewires, or
			// deleted as unpowered are skipped before anything is created.
			if (yelm.elm != null)
			{
				return;
			}
			if (yelm.replacedby != -1)
			{
				return;
			}
			if (yelm.deleted)
			{
				return;
			}
			// Grows sim so that yelm.res is a valid index, filling each new slot with an empty
			// Circuit. Example: with one circuit and res 3, sim becomes four long and slots 1 to 3
			// are new.
			if (sim.Length <= yelm.res)
			{
				int oldlength = sim.Length;
				Array.Resize<Circuit>(ref sim, yelm.res + 1);
				for (int i = oldlength; i <= yelm.res; i++)
				{
					sim[i] = new Circuit();
				}
			}
			uint type = yelm.type;
			switch (type)
			{
			// A DC source: its negative lead goes to a new Ground and its positive lead to its
			// single point. maxVoltage is the negated first parameter, so a parameter of 12 gives
			// -12; the live update and the state reply apply the same negation.
			case 0U:
			{
				DCVoltageSource dcvoltageSource = null;
				if (!onlyconnections)
				{
					dcvoltageSource = sim[yelm.res].Create<DCVoltageSource>(Array.Empty<object>());
					dcvoltageSource.setname("DCV asi " + yelm.userparam.ToString() + " " + yelm._params[0].ToString() + " v");
					dcvoltageSource.maxVoltage = -yelm._params[0];
					yelm.elm = dcvoltageSource;
					sim[yelm.res].Connect(dcvoltageSource.leadNeg, sim[yelm.res].Create<Ground>(Array.Empty<object>()).leadIn);
				}
				// In the onlyconnections pass the source is null, so only membership changes here.
				// The positive lead is wired only when a real object exists.
				Program_e.Y_CON2 found;
				if (ycons.TryGetValue(yelm.cons[0], out found))
				{
					if (!onlyconnections)
					{
						sim[yelm.res].Connect(dcvoltageSource.leadPos, found.lead);
					}
					Program_e.Y_CON2 entry = ycons[yelm.cons[0]];
					entry.objs.Add(index);
					ycons[yelm.cons[0]] = entry;
					return;
				}
				Program_e.Y_CON2 created = default(Program_e.Y_CON2);
				created.lead = ((dcvoltageSource == null) ? null : dcvoltageSource.leadPos);
				created.objs = new List<int>();
				created.objs.Add(index);
				created.res = yelm.res;
				ycons.Add(yelm.cons[0], created);
				return;
			}
			// An AC source that takes peak voltage, frequency and phase shift from its three
			// parameters. Like the DC case, its negative lead is grounded and its positive lead
			// goes to its single point.
			case 1U:
			{
				ACVoltageSource acvoltageSource = null;
				if (!onlyconnections)
				{
					acvoltageSource = sim[yelm.res].Create<ACVoltageSource>(Array.Empty<object>());
					acvoltageSource.maxVoltage = yelm._params[0];
					acvoltageSource.frequency = yelm._params[1];
					acvoltageSource.phaseShift = yelm._params[2];
					yelm.elm = acvoltageSource;
					sim[yelm.res].Connect(acvoltageSource.leadNeg, sim[yelm.res].Create<Ground>(Array.Empty<object>()).leadIn);
				}
				Program_e.Y_CON2 found;
				if (ycons.TryGetValue(yelm.cons[0], out found))
				{
					if (!onlyconnections)
					{
						sim[yelm.res].Connect(acvoltageSource.leadPos, found.lead);
					}
					Program_e.Y_CON2 entry = ycons[yelm.cons[0]];
					entry.objs.Add(index);
					ycons[yelm.cons[0]] = entry;
					return;
				}
				Program_e.Y_CON2 created = default(Program_e.Y_CON2);
				created.lead = ((acvoltageSource == null) ? null : acvoltageSource.leadPos);
				created.objs = new List<int>();
				created.objs.Add(index);
				created.res = yelm.res;
				ycons.Add(yelm.cons[0], created);
				return;
			}
			// A resistor between two points: point 0 maps to leadIn and every later point to
			// leadOut. The optional second parameter goes to extraref, since creation accepts one
			// or two parameters.
			case 2U:
			{
				Resistor resistor = null;
				if (!onlyconnections)
				{
					resistor = sim[yelm.res].Create<Resistor>(Array.Empty<object>());
					resistor.setname("R asi " + yelm.userparam.ToString());
					resistor.resistance = yelm._params[0];
					if (yelm._params.Length > 1)
					{
						resistor.extraref = yelm._params[1];
					}
					yelm.elm = resistor;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect((c == 0) ? resistor.leadIn : resistor.leadOut, found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((resistor == null) ? null : ((c == 0) ? resistor.leadIn : resistor.leadOut));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// An input element. Its resistor is set to RINF_E/1000, its input lead joins its
			// single point, and the resistor's output is tied to a new Ground. In the
			// onlyconnections pass it registers the point and leaves the switch through break,
			// which ends the method.
			case 10U:
			{
				ValdaLor.src.electric.ein ein = null;
				if (!onlyconnections)
				{
					ein = new ValdaLor.src.electric.ein(ref sim[yelm.res]);
					ein.R.setname("IN asi " + yelm.userparam.ToString());
					ein.R.resistance = SharpCircuit.src.hcste.RINF_E / 1000.0;
					yelm.elm = ein;
				}
				Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (ein == null) ? null : ein.leadIn(), onlyconnections);
				if (!onlyconnections)
				{
					sim[yelm.res].Connect(ein.R.leadOut, sim[yelm.res].Create<Ground>(Array.Empty<object>()).leadIn);
					return;
				}
				break;
			}
			// A wire is built as a resistor of REPSILON between its two points and is connected
			// the same way as the resistor case.
			case 3U:
			{
				Resistor resistor2 = null;
				if (!onlyconnections)
				{
					resistor2 = sim[yelm.res].Create<Resistor>(Array.Empty<object>());
					resistor2.setname("WIRE asi objnum=" + yelm.userparam.ToString());
					resistor2.resistance = SharpCircuit.src.hcste.REPSILON;
					yelm.elm = resistor2;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect((c == 0) ? resistor2.leadIn : resistor2.leadOut, found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((resistor2 == null) ? null : ((c == 0) ? resistor2.leadIn : resistor2.leadOut));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// A coil whose points come in in/out pairs: an even index c maps to leadIn(c >> 1) and
			// an odd one to LeadOut(c >> 1). Four points give leadIn(0), LeadOut(0), leadIn(1),
			// LeadOut(1). The constructor takes parameters 2, 0 and 1 in that order.
			case 4U:
			{
				ValdaLor.src.electric.ecoil ecoil = null;
				if (!onlyconnections)
				{
					ecoil = new ValdaLor.src.electric.ecoil(sim[yelm.res], (int)yelm._params[2], (int)yelm._params[0], yelm._params[1], yelm.userparam);
					yelm.elm = ecoil;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(((c & 1) == 0) ? ecoil.leadIn(c >> 1) : ecoil.LeadOut(c >> 1), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ecoil == null) ? null : (((c & 1) == 0) ? ecoil.leadIn(c >> 1) : ecoil.LeadOut(c >> 1)));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// A coil built with the fixed constructor values -1, 0 and 0.0. Point 0 maps to
			// leadIn(0) and every other point to LeadOut(0).
			case 9U:
			{
				ValdaLor.src.electric.ecoil ecoil2 = null;
				if (!onlyconnections)
				{
					ecoil2 = new ValdaLor.src.electric.ecoil(sim[yelm.res], -1, 0, 0.0, yelm.userparam);
					yelm.elm = ecoil2;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect((c == 0) ? ecoil2.leadIn(0) : ecoil2.LeadOut(0), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ecoil2 == null) ? null : ((c == 0) ? ecoil2.leadIn(0) : ecoil2.LeadOut(0)));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// An input with a single point on its leadIn. Unlike the case 10 element, no Ground is
			// added to it here.
			case 12U:
			{
				ValdaLor.src.electric.ein ein2 = null;
				if (!onlyconnections)
				{
					ein2 = new ValdaLor.src.electric.ein(ref sim[yelm.res]);
					yelm.elm = ein2;
				}
				Program_e.Y_CON2 found;
				if (ycons.TryGetValue(yelm.cons[0], out found))
				{
					if (!onlyconnections)
					{
						sim[yelm.res].Connect(ein2.leadIn(), found.lead);
					}
					Program_e.Y_CON2 entry = ycons[yelm.cons[0]];
					entry.objs.Add(index);
					ycons[yelm.cons[0]] = entry;
					return;
				}
				Program_e.Y_CON2 created = default(Program_e.Y_CON2);
				created.lead = ((ein2 == null) ? null : ein2.leadIn());
				created.objs = new List<int>();
				created.objs.Add(index);
				created.res = yelm.res;
				ycons.Add(yelm.cons[0], created);
				return;
			}
			// Only model 5 is built. Any other model leaves the switch with no object and no
			// registered points.
			case 16U:
				if (yelm.model == 5)
				{
					// The second parameter is passed to the constructor as connum.
					int connum = (int)yelm._params[1];
					ValdaLor.src.electric.econ econ = null;
					if (!onlyconnections)
					{
						econ = new ValdaLor.src.electric.econ(ref sim[yelm.res], yelm.userparam, yelm.model, connum);
						yelm.elm = econ;
					}
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[0], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(econ.leadIn(), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[0]];
						entry.objs.Add(index);
						ycons[yelm.cons[0]] = entry;
						return;
					}
					Program_e.Y_CON2 created = default(Program_e.Y_CON2);
					created.lead = ((econ == null) ? null : econ.leadIn());
					created.objs = new List<int>();
					created.objs.Add(index);
					created.res = yelm.res;
					ycons.Add(yelm.cons[0], created);
					return;
				}
				break;
			// A contact linked to a coil through the coil's unic, given in the first parameter,
			// where -1 means no coil. The search scans from index 1 and takes the first
			// non-deleted element with that unic. Elements are built in index order and the
			// onlyconnections pass builds nothing, so the coil found is null unless it sits at a
			// lower index and has already been built in this pass.
			case 5U:
			{
				ValdaLor.src.electric.ecoil coil = null;
				int coilunic = (int)yelm._params[0];
				if (coilunic != -1)
				{
					for (int k = 1; k < yelms.Count; k++)
					{
						if (!yelms[k].deleted && (long)((ulong)yelms[k].unic) == (long)coilunic)
						{
							coil = (ValdaLor.src.electric.ecoil)yelms[k].elm;
							break;
						}
					}
				}
				// Parameters 1 to 4 give the pole count, the contact model and two model settings.
				// The contact model also decides below which points map to which leads.
				int poles = (int)yelm._params[1];
				int contactmodel = (int)yelm._params[2];
				double param3 = yelm._params[3];
				int param4 = (int)yelm._params[4];
				ValdaLor.src.electric.econtact econtact = null;
				if (!onlyconnections)
				{
					econtact = new ValdaLor.src.electric.econtact(sim[yelm.res], coil, (uint)poles, contactmodel, param3, param4, yelm.userparam);
					yelm.elm = econtact;
				}
				switch (contactmodel)
				{
				// The three-point models put one input lead against two output leads. Creation
				// checks that these models have exactly three points.
				case 12:
				case 13:
				case 24:
				case 25:
				case 43:
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (econtact == null) ? null : econtact.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (econtact == null) ? null : econtact.LeadOut(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (econtact == null) ? null : econtact.LeadOut(1), onlyconnections);
					break;
				// These models also receive three points, but point 0 is not registered. A point
				// missing from ycons joins no node and does not get the RINF ground tie added in
				// postcreation.
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (econtact == null) ? null : econtact.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (econtact == null) ? null : econtact.LeadOut(0), onlyconnections);
					break;
				// Other models take two points per pole, in then out, so the point used is side +
				// pole * 2. Example: pole 1, side 1 is point 3, which maps to LeadOut(1). Creation
				// requires exactly 2 × poles points.
				default:
					for (int pole = 0; pole < poles; pole++)
					{
						for (int side = 0; side < 2; side++)
						{
							Program_e.Y_CON2 found;
							if (ycons.TryGetValue(yelm.cons[side + pole * 2], out found))
							{
								if (!onlyconnections)
								{
									sim[yelm.res].Connect((side == 0) ? econtact.leadIn(pole) : econtact.LeadOut(pole), found.lead);
								}
								Program_e.Y_CON2 entry = ycons[yelm.cons[side + pole * 2]];
								entry.objs.Add(index);
								ycons[yelm.cons[side + pole * 2]] = entry;
							}
							else
							{
								Program_e.Y_CON2 created = default(Program_e.Y_CON2);
								created.lead = ((econtact == null) ? null : ((side == 0) ? econtact.leadIn(pole) : econtact.LeadOut(pole)));
								created.objs = new List<int>();
								created.objs.Add(index);
								created.res = yelm.res;
								ycons.Add(yelm.cons[side + pole * 2], created);
							}
						}
					}
					break;
				}
				return;
			}
			// A sensor is built for any model, but only model 2 wires its three points. Other
			// models end up with an object and no registered points.
			case 21U:
			{
				int sensormodel = (int)yelm._params[0];
				ValdaLor.src.electric.esensor esensor = null;
				if (!onlyconnections)
				{
					esensor = new ValdaLor.src.electric.esensor(sim[yelm.res], sensormodel);
					yelm.elm = esensor;
				}
				if (sensormodel == 2)
				{
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (esensor == null) ? null : esensor.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (esensor == null) ? null : esensor.LeadOut(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (esensor == null) ? null : esensor.LeadOut(1), onlyconnections);
					return;
				}
				break;
			}
			// A general element whose first two parameters are a count and a model. Models 4 and 5
			// pass parameters 2 to 5 to the constructor and other models pass zeros. Creation
			// requires exactly six parameters for models 4 and 5.
			case 7U:
			{
				int count = (int)yelm._params[0];
				int miscmodel = (int)yelm._params[1];
				ValdaLor.src.electric.emiscelec emiscelec = null;
				if (!onlyconnections)
				{
					if (miscmodel == 4 || miscmodel == 5)
					{
						emiscelec = new ValdaLor.src.electric.emiscelec(sim[yelm.res], miscmodel, (uint)count, yelm._params[2], yelm._params[3], yelm._params[4], yelm._params[5]);
					}
					else
					{
						emiscelec = new ValdaLor.src.electric.emiscelec(sim[yelm.res], miscmodel, (uint)count, 0.0, 0.0, 0.0, 0.0);
					}
					yelm.elm = emiscelec;
				}
				switch (miscmodel)
				{
				// The transfratio is parameter 3 over parameter 2, or 1 when parameter 2 is 0 so
				// there is no division by zero. Example: 230 and 24 give about 0.104. Points 0 and
				// 1 map to the two inputs and points 2 and 3 to the two outputs.
				case 2:
				case 3:
					if (emiscelec != null)
					{
						if (yelm._params[2] == 0.0)
						{
							emiscelec.transfratio = 1.0;
						}
						else
						{
							emiscelec.transfratio = yelm._params[3] / yelm._params[2];
						}
					}
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (emiscelec == null) ? null : emiscelec.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (emiscelec == null) ? null : emiscelec.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (emiscelec == null) ? null : emiscelec.LeadOut(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[3], index, (emiscelec == null) ? null : emiscelec.LeadOut(1), onlyconnections);
					return;
				// Models 4 and 5 map every point c straight to getlead(c).
				case 4:
				case 5:
					for (int c = 0; c < yelm.cons.Count; c++)
					{
						Program_e.Y_CON2 found;
						if (ycons.TryGetValue(yelm.cons[c], out found))
						{
							if (!onlyconnections)
							{
								sim[yelm.res].Connect(emiscelec.getlead(c), found.lead);
							}
							Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
							entry.objs.Add(index);
							ycons[yelm.cons[c]] = entry;
						}
						else
						{
							Program_e.Y_CON2 created = default(Program_e.Y_CON2);
							created.lead = ((emiscelec == null) ? null : emiscelec.getlead(c));
							created.objs = new List<int>();
							created.objs.Add(index);
							created.res = yelm.res;
							ycons.Add(yelm.cons[c], created);
						}
					}
					return;
				// These models use count poles, each with one in point and one out point, laid out
				// as in the contact default case.
				case 0:
				case 1:
				case 6:
				case 7:
				case 8:
				case 9:
					for (int pole = 0; pole < count; pole++)
					{
						for (int side = 0; side < 2; side++)
						{
							Program_e.Y_CON2 found;
							if (ycons.TryGetValue(yelm.cons[side + pole * 2], out found))
							{
								if (!onlyconnections)
								{
									sim[yelm.res].Connect((side == 0) ? emiscelec.leadIn(pole) : emiscelec.LeadOut(pole), found.lead);
								}
								Program_e.Y_CON2 entry = ycons[yelm.cons[side + pole * 2]];
								entry.objs.Add(index);
								ycons[yelm.cons[side + pole * 2]] = entry;
							}
							else
							{
								Program_e.Y_CON2 created = default(Program_e.Y_CON2);
								created.lead = ((emiscelec == null) ? null : ((side == 0) ? emiscelec.leadIn(pole) : emiscelec.LeadOut(pole)));
								created.objs = new List<int>();
								created.objs.Add(index);
								created.res = yelm.res;
								ycons.Add(yelm.cons[side + pole * 2], created);
							}
						}
					}
					return;
				}
				// Any other misc model keeps its object but registers no points.
				return;
			}
			// A motor whose model is the first parameter. For the wired models, parameters 1 and 2
			// set seuilmini and seuil. Models 0 and 6 use three input leads, model 2 uses six, and
			// models 1, 3, 4 and 5 use one input and one output. Any other model gets an object
			// with no points.
			case 8U:
			{
				int motmodel = (int)yelm._params[0];
				ValdaLor.src.electric.emot emot = null;
				if (!onlyconnections)
				{
					emot = new ValdaLor.src.electric.emot(sim[yelm.res], motmodel);
					yelm.elm = emot;
				}
				switch (motmodel)
				{
				case 0:
				case 6:
					if (emot != null)
					{
						emot.seuilmini = yelm._params[1];
						emot.seuil = yelm._params[2];
					}
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (emot == null) ? null : emot.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (emot == null) ? null : emot.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (emot == null) ? null : emot.leadIn(2), onlyconnections);
					return;
				case 2:
					if (emot != null)
					{
						emot.seuilmini = yelm._params[1];
						emot.seuil = yelm._params[2];
					}
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (emot == null) ? null : emot.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (emot == null) ? null : emot.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (emot == null) ? null : emot.leadIn(2), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[3], index, (emot == null) ? null : emot.leadIn(3), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[4], index, (emot == null) ? null : emot.leadIn(4), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[5], index, (emot == null) ? null : emot.leadIn(5), onlyconnections);
					return;
				case 1:
				case 3:
				case 4:
				case 5:
					if (emot != null)
					{
						emot.seuilmini = yelm._params[1];
						emot.seuil = yelm._params[2];
					}
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (emot == null) ? null : emot.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (emot == null) ? null : emot.LeadOut(0), onlyconnections);
					return;
				default:
					return;
				}
			}
			// Model 0 maps two inputs and four outputs. Models 1 and 2 map point 0 to leadIn(1)
			// and point 1 to leadIn(0), the reverse of model 0, then one output. Models 3 and 4 do
			// the same with two outputs. Parameter 1 is passed as the count.
			case 11U:
			{
				int cptmodel = (int)yelm._params[0];
				uint count = (uint)yelm._params[1];
				ValdaLor.src.electric.ecpt ecpt = null;
				if (!onlyconnections)
				{
					ecpt = new ValdaLor.src.electric.ecpt(ref sim[yelm.res], cptmodel, count, yelm.userparam);
					yelm.elm = ecpt;
				}
				switch (cptmodel)
				{
				case 0:
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (ecpt == null) ? null : ecpt.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (ecpt == null) ? null : ecpt.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (ecpt == null) ? null : ecpt.leadOut(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[3], index, (ecpt == null) ? null : ecpt.leadOut(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[4], index, (ecpt == null) ? null : ecpt.leadOut(2), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[5], index, (ecpt == null) ? null : ecpt.leadOut(3), onlyconnections);
					return;
				case 1:
				case 2:
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (ecpt == null) ? null : ecpt.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (ecpt == null) ? null : ecpt.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (ecpt == null) ? null : ecpt.leadOut(0), onlyconnections);
					return;
				case 3:
				case 4:
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[0], index, (ecpt == null) ? null : ecpt.leadIn(1), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[1], index, (ecpt == null) ? null : ecpt.leadIn(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[2], index, (ecpt == null) ? null : ecpt.leadOut(0), onlyconnections);
					Program_e.connectelm(ref sim, yelm.res, ref ycons, yelm.cons[3], index, (ecpt == null) ? null : ecpt.leadOut(1), onlyconnections);
					return;
				default:
					return;
				}
			}
			// Points map to getlead(c) in order. The number of points is fixed per model at
			// creation, for example four for model 0 and three for model 5.
			case 18U:
			{
				int ffmodel = (int)yelm._params[0];
				ValdaLor.src.electric.eflipflop eflipflop = null;
				if (!onlyconnections)
				{
					eflipflop = new ValdaLor.src.electric.eflipflop(ref sim[yelm.res], ffmodel);
					yelm.elm = eflipflop;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(eflipflop.getlead(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((eflipflop == null) ? null : eflipflop.getlead(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Parameter 1, an input count n, is passed to the constructor. Creation requires 1 + n
			// points for some models and 2n for the rest.
			case 20U:
			{
				int logicmodel = (int)yelm._params[0];
				ValdaLor.src.electric.elogic elogic = null;
				if (!onlyconnections)
				{
					elogic = new ValdaLor.src.electric.elogic(ref sim[yelm.res], logicmodel, (int)yelm._params[1]);
					yelm.elm = elogic;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(elogic.getlead(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((elogic == null) ? null : elogic.getlead(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Parameter 1 is passed twice, once as a double and once converted to uint, so a value
			// of 2.5 arrives as 2.5 and as 2.
			case 19U:
			{
				int clockmodel = (int)yelm._params[0];
				ValdaLor.src.electric.ehorloge ehorloge = null;
				if (!onlyconnections)
				{
					ehorloge = new ValdaLor.src.electric.ehorloge(ref sim[yelm.res], clockmodel, yelm._params[1], (uint)yelm._params[1]);
					yelm.elm = ehorloge;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(ehorloge.getlead(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ehorloge == null) ? null : ehorloge.getlead(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Point 0 maps to leadin and point 1 to leadout. Parameters 0 and 1 go to the
			// constructor, and parameter 0 is also the stored model that geatmeasure passes to
			// getmeasure.
			case 6U:
			{
				ValdaLor.src.electric.eout eout = null;
				if (!onlyconnections)
				{
					eout = new ValdaLor.src.electric.eout(sim[yelm.res], (int)yelm._params[0], yelm._params[1]);
					yelm.elm = eout;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect((c == 0) ? eout.leadin() : eout.leadout(), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((eout == null) ? null : ((c == 0) ? eout.leadin() : eout.leadout()));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Points pair up as in the coil case: even to leadin(c >> 1), odd to leadout(c >> 1).
			// Model 1 has four points and so two pairs; other models have one pair.
			case 13U:
			{
				ValdaLor.src.electric.ediode ediode = null;
				if (!onlyconnections)
				{
					ediode = new ValdaLor.src.electric.ediode(sim[yelm.res], (int)yelm._params[0]);
					yelm.elm = ediode;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(((c & 1) == 0) ? ediode.leadin(c >> 1) : ediode.leadout(c >> 1), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ediode == null) ? null : (((c & 1) == 0) ? ediode.leadin(c >> 1) : ediode.leadout(c >> 1)));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Every point maps to the output lead with the same index. This type is marked as a
			// source at creation, so its group survives pruning.
			case 14U:
			{
				ValdaLor.src.electric.ercodcs ercodcs = null;
				if (!onlyconnections)
				{
					ercodcs = new ValdaLor.src.electric.ercodcs(ref sim[yelm.res], (int)yelm._params[0], (uint)yelm._params[1]);
					yelm.elm = ercodcs;
				}
				for (int c = 0; c < yelm.cons.Count; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(ercodcs.leadOut(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ercodcs == null) ? null : ercodcs.leadOut(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Creation always requires four points, but models 0, 1, 8 and 9 register only the
			// first three, so their point 3 stays out of ycons.
			case 17U:
			{
				ValdaLor.src.electric.edetect edetect = null;
				if (!onlyconnections)
				{
					edetect = new ValdaLor.src.electric.edetect(ref sim[yelm.res], (int)yelm._params[0]);
					yelm.elm = edetect;
				}
				int leadcount = yelm.cons.Count;
				int model = yelm.model;
				if (model == 0 || model == 1 || model == 8 || model == 9)
				{
					leadcount = 3;
				}
				for (int c = 0; c < leadcount; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(edetect.leadOut(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((edetect == null) ? null : edetect.leadOut(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				return;
			}
			// Twelve points in three ranges: points 0 to 7 are inputs, points 8 to 10 are outputs
			// 0 to 2, and point 11 goes to leadIn(11) rather than leadIn(8).
			case 15U:
			{
				ValdaLor.src.electric.ecomp4bits ecomp4bits = null;
				if (!onlyconnections)
				{
					ecomp4bits = new ValdaLor.src.electric.ecomp4bits(ref sim[yelm.res], (int)yelm._params[0]);
					yelm.elm = ecomp4bits;
				}
				for (int c = 0; c < 8; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(ecomp4bits.leadIn(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ecomp4bits == null) ? null : ecomp4bits.leadIn(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				for (int c = 8; c < 11; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(ecomp4bits.leadOut(c - 8), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ecomp4bits == null) ? null : ecomp4bits.leadOut(c - 8));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				for (int c = 11; c < 12; c++)
				{
					Program_e.Y_CON2 found;
					if (ycons.TryGetValue(yelm.cons[c], out found))
					{
						if (!onlyconnections)
						{
							sim[yelm.res].Connect(ecomp4bits.leadIn(c), found.lead);
						}
						Program_e.Y_CON2 entry = ycons[yelm.cons[c]];
						entry.objs.Add(index);
						ycons[yelm.cons[c]] = entry;
					}
					else
					{
						Program_e.Y_CON2 created = default(Program_e.Y_CON2);
						created.lead = ((ecomp4bits == null) ? null : ecomp4bits.leadIn(c));
						created.objs = new List<int>();
						created.objs.Add(index);
						created.res = yelm.res;
						ycons.Add(yelm.cons[c], created);
					}
				}
				break;
			}
			}
		}

		/// <summary>
		/// Discards everything and starts over with one empty Circuit and empty element, group and
		/// node collections. Slot 0 of the element list holds a Ground with needprocess false and
		/// with userparam and unic set to uint.MaxValue. Element scans start at index 1, and the
		/// process loop in doit skips this slot through needprocess, so elements from a create
		/// message start at index 1.
		/// </summary>
		private static void resetengine(ref Circuit[] sim, ref List<Program_e.Y_ELM> yelms, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, ref List<Program_e.Y_RES> yress)
		{
			sim = new Circuit[]
			{
				new Circuit()
			};
			yelms = new List<Program_e.Y_ELM>();
			yress = new List<Program_e.Y_RES>();
			Program_e.Y_ELM item = new Program_e.Y_ELM
			{
				elm = sim[0].Create<Ground>(Array.Empty<object>()),
				_params = new double[0],
				type = 1U,
				cons = new List<Program_e.Y_CON>(),
				userparam = uint.MaxValue,
				needprocess = false,
				issource = 0,
				deleted = false,
				replacedby = -1,
				replaceinverted = false,
				unic = uint.MaxValue,
				model = -1,
				res = 0
			};
			yelms.Add(item);
			ycons = new Dictionary<Program_e.Y_CON, Program_e.Y_CON2>();
		}

		/// <summary>
		/// Folds wire-like elements into a neighbouring resistor or wire so that fewer parts enter
		/// the matrix. A candidate is a type 2 element whose first parameter equals REPSILON
		/// exactly, or a type 3 wire when wireisresistore is set. After each merge the scan
		/// restarts from the beginning, and the method returns only after a full pass with no
		/// merge.
		/// </summary>
		private static void replacewires(ref Circuit[] sim, ref List<Program_e.Y_ELM> yelms, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, ref List<Program_e.Y_RES> yress, bool onlygetconnecions)
		{
			bool changed;
			do
			{
				changed = false;
				for (int i = 1; i < yelms.Count; i++)
				{
					Program_e.Y_ELM wire = yelms[i];
					if (wire.replacedby == -1 && !wire.deleted && ((wire.type == 2U && wire._params[0] == SharpCircuit.src.hcste.REPSILON) || (wire.type == 3U && SharpCircuit.src.zsimsetup.wireisresistore)))
					{
						// first and second track the element touching end 0 and end 1. Each holds
						// -1 for none, the element's index for exactly one, and int.MaxValue for
						// two or more. A merge happens only through an end touched by exactly one
						// other element, so a junction of three is never collapsed.
						int first = -1;
						int second = -1;
						for (int e = 1; e < yelms.Count; e++)
						{
							if (i != e)
							{
								Program_e.Y_ELM other = yelms[e];
								// Elements already merged are ignored here, but deleted elements
								// still count as neighbours.
								if (other.replacedby == -1)
								{
									int k = 0;
									bool touches = false;
									while (k < other.cons.Count)
									{
										if (Program_e.samexy(wire.cons[0], other.cons[k]))
										{
											touches = true;
											break;
										}
										k++;
									}
									if (touches)
									{
										if (first >= 0)
										{
											first = int.MaxValue;
										}
										else
										{
											first = e;
										}
									}
									k = 0;
									touches = false;
									while (k < other.cons.Count)
									{
										if (Program_e.samexy(wire.cons[1], other.cons[k]))
										{
											touches = true;
											break;
										}
										k++;
									}
									if (touches)
									{
										if (second >= 0)
										{
											second = int.MaxValue;
										}
										else
										{
											second = e;
										}
									}
								}
							}
						}
						if (first >= 0 && first != int.MaxValue)
						{
							Program_e.Y_ELM target = yelms[first];
							if (target.type == 2U || (target.type == 3U && SharpCircuit.src.zsimsetup.wireisresistore))
							{
								// The neighbour's matching end moves to the wire's far end, so the
								// neighbour now spans what both covered. When the neighbour's
								// start matched, its direction runs against the wire's, and
								// replaceinverted records that. Example: wire P→Q and resistor P→S
								// become resistor Q→S, with the wire marked inverted.
								if (Program_e.samexy(wire.cons[0], target.cons[0]))
								{
									target.cons[0] = wire.cons[1];
									Program_e.gnreplaced++;
									wire.replacedby = first;
									wire.replaceinverted = true;
									// Elements merged into this wire earlier are redirected to the
									// new survivor. Their inverted flag flips when this merge is
									// inverted, so each flag stays relative to the survivor's
									// direction.
									for (int l = 1; l < yelms.Count; l++)
									{
										Program_e.Y_ELM replaced = yelms[l];
										if (replaced.replacedby == i)
										{
											replaced.replacedby = first;
											replaced.replaceinverted = !replaced.replaceinverted;
											yelms[l] = replaced;
										}
									}
									// Both struct copies are written back. The break leaves the
									// element scan so that the do-while starts a fresh pass over
									// the changed list.
									yelms[first] = target;
									yelms[i] = wire;
									changed = true;
									break;
								}
								// When the neighbour's end 1 matched, the two directions agree and
								// replaceinverted stays false.
								if (Program_e.samexy(wire.cons[0], target.cons[1]))
								{
									target.cons[1] = wire.cons[1];
									Program_e.gnreplaced++;
									wire.replacedby = first;
									for (int l = 1; l < yelms.Count; l++)
									{
										Program_e.Y_ELM replaced = yelms[l];
										if (replaced.replacedby == i)
										{
											replaced.replacedby = first;
											yelms[l] = replaced;
										}
									}
									yelms[first] = target;
									yelms[i] = wire;
									changed = true;
									break;
								}
							}
						}
						// Reached only when end 0 did not merge. The same rules apply at end 1,
						// with inversion now set when both ends 1 coincide.
						if (second >= 0 && second != int.MaxValue)
						{
							Program_e.Y_ELM target = yelms[second];
							if (target.type == 2U || (target.type == 3U && SharpCircuit.src.zsimsetup.wireisresistore))
							{
								if (Program_e.samexy(wire.cons[1], target.cons[0]))
								{
									target.cons[0] = wire.cons[0];
									wire.replacedby = second;
									Program_e.gnreplaced++;
									for (int l = 1; l < yelms.Count; l++)
									{
										Program_e.Y_ELM replaced = yelms[l];
										if (replaced.replacedby == i)
										{
											replaced.replacedby = second;
											yelms[l] = replaced;
										}
									}
									yelms[second] = target;
									yelms[i] = wire;
									changed = true;
									break;
								}
								if (Program_e.samexy(wire.cons[1], target.cons[1]))
								{
									target.cons[1] = wire.cons[0];
									wire.replacedby = second;
									Program_e.gnreplaced++;
									wire.replaceinverted = true;
									for (int l = 1; l < yelms.Count; l++)
									{
										Program_e.Y_ELM replaced = yelms[l];
										if (replaced.replacedby == i)
										{
											replaced.replacedby = second;
											replaced.replaceinverted = !replaced.replaceinverted;
											yelms[l] = replaced;
										}
									}
									yelms[second] = target;
									yelms[i] = wire;
									changed = true;
									break;
								}
							}
						}
					}
				}
			}
			while (changed);
		}

		/// <summary>
		/// Turns the parsed element list into built circuits in two passes. The first pass records
		/// which elements share each point, joins them into connected groups in yress, optionally
		/// gives each group its own Circuit, and deletes groups that have no source. The node map
		/// is then rebuilt, and the second pass creates and wires the real objects. Finally, every
		/// point reached by only one element is tied to ground through RINF.
		/// </summary>
		private static void postcreation(ref Circuit[] sim, ref List<Program_e.Y_ELM> yelms, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, ref List<Program_e.Y_RES> yress)
		{
			Program_e.gndeleted = 0;
			Program_e.gnreplaced = 0;
			if (SharpCircuit.src.zsimsetup.preoptimizereplacewires)
			{
				// Merging before the first pass means that grouping sees the merged endpoints.
				Program_e.replacewires(ref sim, ref yelms, ref ycons, ref yress, true);
			}
			int i = 1;
			while (i < yelms.Count)
			{
				Program_e.Y_ELM elm = yelms[i];
				// With onlyconnections true, ycons gains membership lists but no objects are built
				// or wired.
				Program_e.addelm(ref elm, i, ref yelms, ref sim, ref ycons, ref yress, true);
				yelms[i] = elm;
				i++;
			}
			// Each node's member list links elements into groups. A node touching no group starts
			// a new one, a node touching one group adds its missing members to it, and a node
			// touching several groups merges them into the first one found.
			List<Program_e.Y_CON2> nodes = ycons.Values.ToList<Program_e.Y_CON2>();
			int j = 0;
			while (j < nodes.Count)
			{
				List<int> groups = new List<int>();
				int k = 0;
				int count = nodes[j].objs.Count;
				while (k < count)
				{
					int l;
					// Finds the first group holding this member. A member found in no group leaves
					// l equal to yress.Count and adds no entry to groups.
					for (l = 0; l < yress.Count; l++)
					{
						if (yress[l].objs.Contains(nodes[j].objs[k]))
						{
							break;
						}
					}
					if (l < yress.Count && !groups.Contains(l))
					{
						groups.Add(l);
					}
					k++;
				}
				if (groups.Count == 0)
				{
					Program_e.Y_RES item = default(Program_e.Y_RES);
					item.objs = new List<int>();
					for (int m = 0; m < count; m++)
					{
						item.objs.Add(nodes[j].objs[m]);
					}
					yress.Add(item);
				}
				else if (groups.Count == 1)
				{
					for (int n = 0; n < count; n++)
					{
						if (!yress[groups[0]].objs.Contains(nodes[j].objs[n]))
						{
							yress[groups[0]].objs.Add(nodes[j].objs[n]);
						}
					}
				}
				else if (groups.Count > 1)
				{
					// Members of the other groups are copied into groups[0] as they are, without a
					// duplicate check.
					for (int g = groups.Count - 1; g > 0; g--)
					{
						int objcount = yress[groups[g]].objs.Count;
						for (int o = 0; o < objcount; o++)
						{
							yress[groups[0]].objs.Add(yress[groups[g]].objs[o]);
						}
					}
					for (int p = 0; p < count; p++)
					{
						if (!yress[groups[0]].objs.Contains(nodes[j].objs[p]))
						{
							yress[groups[0]].objs.Add(nodes[j].objs[p]);
						}
					}
					// Groups are removed starting from the end of the groups list. After each
					// removal, every recorded index at or above the removed one moves down by one.
					// Example: groups [2, 0, 4] merge into yress[2]; removing 4 gives [2, 0, 3],
					// removing 0 gives [1, -1, 2], and groups[0] = 1 still names the merged group.
					for (int g = groups.Count - 1; g > 0; g--)
					{
						yress.RemoveAt(groups[g]);
						for (int t = 0; t < groups.Count; t++)
						{
							if (groups[t] >= groups[g])
							{
								groups[t]--;
							}
						}
					}
				}
				// With matrixfractione set, each element's res becomes its group index, so every
				// connected group is simulated in its own Circuit. The assignment reruns after
				// every node, and the values left after the last node are the ones used.
				if (SharpCircuit.src.zsimsetup.matrixfractione)
				{
					for (int r = 0; r < yress.Count; r++)
					{
						for (int o = 0; o < yress[r].objs.Count; o++)
						{
							Program_e.Y_ELM member = yelms[yress[r].objs[o]];
							member.res = r;
							yelms[yress[r].objs[o]] = member;
						}
					}
				}
				j++;
			}
			// Walks the groups from last to first. A group in which no member has a nonzero
			// issource is treated as unpowered. Creation sets issource only for types 0, 1, 10, 14
			// and 16.
			int res = yress.Count - 1;
			while (res >= 0)
			{
				int o = 0;
				while (o < yress[res].objs.Count && yelms[yress[res].objs[o]].issource == 0)
				{
					o++;
				}
				if (o == yress[res].objs.Count)
				{
					for (int q = 0; q < yress[res].objs.Count; q++)
					{
						Program_e.Y_ELM member = yelms[yress[res].objs[q]];
						// Deletion happens only when preoptimizedeleteunconnected is set. Elements
						// already merged into a deleted member are deleted too, so the state reply
						// sends zeros for them.
						if (SharpCircuit.src.zsimsetup.preoptimizedeleteunconnected)
						{
							Program_e.gndeleted++;
							member.deleted = true;
							for (int e = 1; e < yelms.Count; e++)
							{
								if (yelms[e].replacedby == yress[res].objs[q])
								{
									Program_e.Y_ELM replaced = yelms[e];
									replaced.deleted = true;
									yelms[e] = replaced;
								}
							}
							yelms[yress[res].objs[q]] = member;
						}
					}
				}
				res--;
			}
			// The node map is rebuilt from scratch because the first pass stored only null leads.
			ycons = new Dictionary<Program_e.Y_CON, Program_e.Y_CON2>();
			if (SharpCircuit.src.zsimsetup.preoptimizereplacewires)
			{
				Program_e.replacewires(ref sim, ref yelms, ref ycons, ref yress, false);
			}
			i = 1;
			while (i < yelms.Count)
			{
				Program_e.Y_ELM elm = yelms[i];
				// This is the building pass. Objects are created in their res circuits and leads
				// are connected through shared points; addelm skips deleted and merged elements.
				Program_e.addelm(ref elm, i, ref yelms, ref sim, ref ycons, ref yress, false);
				yelms[i] = elm;
				i++;
			}
			nodes = ycons.Values.ToList<Program_e.Y_CON2>();
			for (int c = 0; c < nodes.Count; c++)
			{
				// A point reached by only one element would leave that lead with no other
				// connection. A RINF resistor to a new Ground in the same circuit gives the node a
				// path to ground.
				if (nodes[c].objs.Count == 1)
				{
					Resistor resistor = sim[nodes[c].res].Create<Resistor>(Array.Empty<object>());
					resistor.setname("noway toground R");
					resistor.resistance = SharpCircuit.src.hcste.RINF;
					Ground ground = sim[nodes[c].res].Create<Ground>(Array.Empty<object>());
					ground.setname("toground");
					sim[nodes[c].res].Connect(resistor.leadIn, ground.leadIn);
					sim[nodes[c].res].Connect(nodes[c].lead, resistor.leadOut);
				}
			}
		}

		/// <summary>
		/// Handles incoming messages for one frame. First, every complete message in the fast
		/// buffer is handled, each changing one value on a built element. Then at most one message
		/// from the slow buffer is handled: exit, single step, reset, state query or creation.
		/// Every message starts with an 8-byte header holding the command code and the total size
		/// including the header. sim and the lists are passed by ref because creation and reset
		/// replace them.
		/// </summary>
		private static void processincomingcmds(ref Circuit[] sim, ref List<Program_e.Y_ELM> curyelms, ref List<Program_e.Y_ELM> futureylms, ref Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons, ref List<Program_e.Y_RES> curyress)
		{
			List<Program_e.Y_ELM> elms = null;
			List<Program_e.Y_RES> ress = null;
			// The loop needs more than 8 bytes, so a frame that is only a header is not read here.
			while (Program_e.leninpipeserverfast() > 8)
			{
				if (Program_e.readpipeserverfast(8, 8, ref Program_e.gb) == 8)
				{
					uint cmd = BitConverter.ToUInt32(Program_e.gb, 0);
					uint size = BitConverter.ToUInt32(Program_e.gb, 4);
					// A size over MAXYFRAMESIZE discards the whole fast buffer, including any
					// frames after this one.
					if ((long)((ulong)size) > (long)Program_e.MAXYFRAMESIZE)
					{
						lorvenor.asi.tovaldalorfastpos_e = 0;
						lorvenor.asi.tovaldalorfast_e = null;
						return;
					}
					if (size > 8U)
					{
						size -= 8U;
						if (Program_e.gb.Length < (long)((ulong)size))
						{
							// gb grows only up to 1,000,000 bytes. A larger body is logged and the
							// fast loop is abandoned, with the header already consumed.
							if (size > 1000000U)
							{
								UnityEngine.Debug.LogError("size(e)>1000000: " + size.ToString());
								return;
							}
							Program_e.gb = new byte[size];
						}
						if (Program_e.leninpipeserverfast() >= (long)((ulong)size) && Program_e.readpipeserverfast((int)size, (int)size, ref Program_e.gb) == (int)size)
						{
							Program_e.dlgcount++;
							// The unsigned subtraction is at most 1 only for 286370578 and
							// 286370579, because smaller codes wrap to huge values. Both messages
							// carry an id at body bytes 4 to 7, a field number at 8 to 11 and a
							// double value at 12 to 19. The first code matches elements by unic,
							// the second by userparam. Nothing is applied before a simulation
							// exists.
							if (cmd - 286370578U <= 1U && sim != null)
							{
								uint id = BitConverter.ToUInt32(Program_e.gb, 4);
								uint field = BitConverter.ToUInt32(Program_e.gb, 8);
								double value = BitConverter.ToDouble(Program_e.gb, 12);
								for (int i = 1; i < curyelms.Count; i++)
								{
									if ((cmd == 286370578U && curyelms[i].unic == id) || (cmd == 286370579U && curyelms[i].userparam == id))
									{
										// Only the first matching element is considered. If it is
										// unbuilt or deleted, the search ends without trying later
										// matches.
										if (curyelms[i].elm == null || curyelms[i].deleted)
										{
											break;
										}
										switch (curyelms[i].type)
										{
										// Field 1 sets the level with the same sign flip as at
										// creation. Field 2 sets shortcircuit to 1 only while it
										// is 0; no field handled here sets it back.
										case 0U:
											if (field == 1U)
											{
												((DCVoltageSource)curyelms[i].elm).maxVoltage = -value;
											}
											else if (field == 2U && ((DCVoltageSource)curyelms[i].elm).shortcircuit == 0)
											{
												((DCVoltageSource)curyelms[i].elm).shortcircuit = 1;
											}
											break;
										case 1U:
											if (field == 1U)
											{
												((ACVoltageSource)curyelms[i].elm).maxVoltage = value;
											}
											else if (field == 2U && ((ACVoltageSource)curyelms[i].elm).shortcircuit == 0)
											{
												((ACVoltageSource)curyelms[i].elm).shortcircuit = 1;
											}
											break;
										// On a resistor, any field acts as a switch: a value of 0
										// gives RINF_E and any other value gives REPSILON_E.
										case 2U:
											((Resistor)curyelms[i].elm).resistance = ((value == 0.0) ? SharpCircuit.src.hcste.RINF_E : SharpCircuit.src.hcste.REPSILON_E);
											break;
										case 5U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.econtact)curyelms[i].elm).stat = (int)value;
											}
											break;
										case 7U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.emiscelec)curyelms[i].elm).stat = (int)value;
											}
											break;
										case 14U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.ercodcs)curyelms[i].elm).val = (uint)value;
											}
											break;
										// For an attached connector, the value switches the
										// element stored right after it in the list, provided that
										// element is type 2. This depends on the create message
										// placing that resistor next. Otherwise the value becomes
										// the connector's stat.
										case 16U:
											if (field == 1U)
											{
												if (((ValdaLor.src.electric.econ)curyelms[i].elm).attachedconnum != -1)
												{
													if (i + 1 < curyelms.Count && curyelms[i + 1].type == 2U)
													{
														((Resistor)curyelms[i + 1].elm).resistance = ((value == 0.0) ? SharpCircuit.src.hcste.RINF_E : SharpCircuit.src.hcste.REPSILON_E);
													}
												}
												else
												{
													((ValdaLor.src.electric.econ)curyelms[i].elm).stat = (int)value;
												}
											}
											break;
										case 17U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.edetect)curyelms[i].elm).stat = (int)value;
											}
											else if (field == 1U)
											{
												((ValdaLor.src.electric.edetect)curyelms[i].elm).prc = value;
											}
											break;
										case 19U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.ehorloge)curyelms[i].elm).freq = value;
											}
											else if (field == 1U)
											{
												((ValdaLor.src.electric.ehorloge)curyelms[i].elm).motif = (uint)value;
											}
											break;
										case 21U:
											if (field == 0U)
											{
												((ValdaLor.src.electric.esensor)curyelms[i].elm).stat = (int)value;
											}
											break;
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			// The slow buffer yields one message per call. With 8 bytes or fewer available, they
			// are left unread.
			if (Program_e.leninpipeserver() <= 8 || Program_e.readpipeserver(8, 8, ref Program_e.gb) != 8)
			{
				return;
			}
			uint command = BitConverter.ToUInt32(Program_e.gb, 0);
			uint length = BitConverter.ToUInt32(Program_e.gb, 4);
			// A message that is only a header is consumed and ignored.
			if (length <= 8U)
			{
				return;
			}
			length -= 8U;
			// Here the limit applies to the body length, after the 8 header bytes are removed,
			// while the fast path tests the total size.
			if ((long)((ulong)length) > (long)Program_e.MAXYFRAMESIZE)
			{
				lorvenor.asi.tovaldalorpos_e = 0;
				lorvenor.asi.tovaldalor_e = null;
				return;
			}
			if (Program_e.gb.Length < (long)((ulong)length))
			{
				if (length > 1000000U)
				{
					UnityEngine.Debug.LogError("size(e2)>1000000: " + length.ToString());
					return;
				}
				Program_e.gb = new byte[length];
			}
			if (Program_e.leninpipeserver() < (long)((ulong)length) || Program_e.readpipeserver((int)length, (int)length, ref Program_e.gb) != (int)length)
			{
				return;
			}
			Program_e.dlgcount++;
			switch (command)
			{
			// Answers with 0, then ends the whole process through Environment.Exit.
			case 286374911U:
				Program_e.answer(572701695U, 0);
				Environment.Exit(0);
				return;
			// Adds one pending step, but only while simmode is -1. doit uses up one step per frame
			// until the count reaches 0.
			case 286370560U:
				if (Program_e.simmode == -1)
				{
					Program_e.simdoastep++;
				}
				return;
			// Drops the simulation and the node map through the ref parameters, so doit stops
			// stepping; the current element list stays in place. The pipe helpers called here only
			// return 0.
			case 286370542U:
				sim = null;
				ress = null;
				elms = null;
				ycons = null;
				Program_e.closeincomingpipe();
				Program_e.createincomingpipe();
				return;
			// State query: body bytes 4 to 7 set simmode, then every element's readings are
			// written into B. The first loop computes the exact size and the second writes the
			// data. Each record is three uints plus eight bytes per double, so three doubles make
			// 12 + 24 = 36 bytes. The two loops must agree case by case, because B is sized from
			// the first loop and pos must end equal to replysize.
			case 286370577U:
			{
				Program_e.simmode = BitConverter.ToInt32(Program_e.gb, 4);
				elms = curyelms;
				if (sim == null)
				{
					Program_e.answer(572697361U, -1);
					return;
				}
				// replysize starts at 20 and gains 12 after the loop, giving a 32-byte header:
				// reply code, size, the value 2 and globalerror at 4 bytes each, globales as a
				// double, then the matrix size and the item count.
				uint replysize = 20U;
				uint itemcount = 0U;
				for (int j = 1; j < elms.Count; j++)
				{
					switch (elms[j].type)
					{
					case 0U:
						itemcount += 1U;
						replysize += 36U;
						break;
					case 1U:
						itemcount += 1U;
						replysize += 36U;
						break;
					case 2U:
						itemcount += 1U;
						replysize += 36U;
						break;
					case 3U:
						itemcount += 1U;
						replysize += 36U;
						break;
					case 4U:
						itemcount += 1U;
						// Coil models 2, 9 and 10 report ten doubles, 12 + 80 = 92 bytes; other
						// models report six, 12 + 48 = 60 bytes.
						if (elms[j].model == 2 || elms[j].model == 9 || elms[j].model == 10)
						{
							replysize += 92U;
						}
						else
						{
							replysize += 60U;
						}
						break;
					case 5U:
						itemcount += 1U;
						switch (elms[j].model)
						{
						case 12:
						case 13:
						case 24:
						case 25:
						case 43:
							replysize += 68U;
							break;
						case 28:
						case 29:
						case 30:
						case 31:
						case 32:
							replysize += 52U;
							break;
						// Multi-pole contacts send the pole count, the stat and three doubles per
						// pole: 12 + 16 + 24 × poles, so two poles take 76 bytes.
						default:
							replysize += 28U + (uint)((int)elms[j]._params[1] * 24);
							break;
						}
						break;
					case 6U:
						itemcount += 1U;
						replysize += 44U;
						break;
					case 7U:
						// Only misc models 0, 1, 6, 9, 7 and 8 are counted and written; models 2
						// to 5 send no record. Example: models 7 and 8 with a count of 2 take 20 +
						// 48 = 68 bytes, made of three uints, the count double and 24 bytes per
						// channel.
						switch (elms[j].model)
						{
						case 0:
						case 1:
						case 6:
						case 9:
							itemcount += 1U;
							replysize += (uint)(28 + (int)elms[j]._params[0] * 24);
							break;
						case 7:
						case 8:
							itemcount += 1U;
							replysize += (uint)(20 + (int)elms[j]._params[0] * 24);
							break;
						}
						break;
					case 8U:
						itemcount += 1U;
						replysize += 28U;
						break;
					case 9U:
						itemcount += 1U;
						replysize += 52U;
						break;
					case 10U:
						itemcount += 1U;
						replysize += 36U;
						break;
					case 11U:
						itemcount += 1U;
						replysize += 20U;
						break;
					case 12U:
						itemcount += 1U;
						replysize += 52U;
						break;
					case 13U:
						itemcount += 1U;
						replysize += 44U;
						break;
					case 16U:
						itemcount += 1U;
						replysize += 36U;
						break;
					}
				}
				replysize += 12U;
				// B only grows and is reused between queries, and writepipeserver later stores
				// this same array.
				if (Program_e.B.Length < (long)((ulong)replysize))
				{
					Program_e.B = new byte[replysize];
				}
				int pos = 0;
				Program_e.pushuint(572697361U, ref pos, ref Program_e.B);
				Program_e.pushuint(replysize, ref pos, ref Program_e.B);
				Program_e.pushuint(2U, ref pos, ref Program_e.B);
				Program_e.pushint(Program_e.globalerror, ref pos, ref Program_e.B);
				// sim is non-null here because of the earlier return, so globales, the time step
				// of the last frame, is always the value sent.
				Program_e.pushdouble((sim == null) ? 10000.0 : Program_e.globales, ref pos, ref Program_e.B);
				Program_e.pushint((sim == null) ? 0 : sim[0].circuitMatrixSize, ref pos, ref Program_e.B);
				// globalerror is cleared once it has been reported.
				Program_e.globalerror = 0;
				Program_e.pushuint(itemcount, ref pos, ref Program_e.B);
				// Each record is a 1, the element's userparam and the number of doubles that
				// follow. Deleted elements send zeros in place of readings, so every record keeps
				// its counted size.
				for (int j = 1; j < elms.Count; j++)
				{
					switch (elms[j].type)
					{
					case 0U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)elms[j].unic), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((DCVoltageSource)elms[j].elm).current, ref pos, ref Program_e.B);
						// The voltage delta is negated, as maxVoltage was at creation.
						Program_e.pushdouble(elms[j].deleted ? 0.0 : (-((DCVoltageSource)elms[j].elm).getVoltageDelta()), ref pos, ref Program_e.B);
						break;
					case 16U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)elms[j].unic), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econ)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econ)elms[j].elm).R.getVoltageDelta(), ref pos, ref Program_e.B);
						break;
					case 1U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)elms[j].unic), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ACVoltageSource)elms[j].elm).current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ACVoltageSource)elms[j].elm).lead_volt[1], ref pos, ref Program_e.B);
						break;
					case 2U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((Resistor)elms[j].elm).current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((Resistor)elms[j].elm).lead_volt[0], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((Resistor)elms[j].elm).lead_volt[1], ref pos, ref Program_e.B);
						break;
					case 10U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.getVoltageDelta(), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).stat, ref pos, ref Program_e.B);
						break;
					case 3U:
					{
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(3U, ref pos, ref Program_e.B);
						// A merged wire reports the element that absorbed it. When inverted, the
						// current is negated and the two lead voltages are swapped, so the figures
						// read in the wire's own direction.
						int target = j;
						bool inverted = false;
						if (elms[j].replacedby != -1)
						{
							target = elms[j].replacedby;
							inverted = elms[j].replaceinverted;
						}
						if (inverted)
						{
							// wireisresistor_e decides whether the surviving object is read as a
							// Resistor or as a Wire.
							if (SharpCircuit.src.zsimsetup.wireisresistor_e)
							{
								Program_e.pushdouble(elms[target].deleted ? 0.0 : (-((Resistor)elms[target].elm).current), ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Resistor)elms[target].elm).lead_volt[1], ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Resistor)elms[target].elm).lead_volt[0], ref pos, ref Program_e.B);
							}
							else
							{
								Program_e.pushdouble(elms[target].deleted ? 0.0 : (-((Wire)elms[target].elm).current), ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Wire)elms[target].elm).lead_volt[1], ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Wire)elms[target].elm).lead_volt[0], ref pos, ref Program_e.B);
							}
						}
						else if (SharpCircuit.src.zsimsetup.wireisresistor_e)
						{
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Resistor)elms[target].elm).current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Resistor)elms[target].elm).lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Resistor)elms[target].elm).lead_volt[1], ref pos, ref Program_e.B);
						}
						else
						{
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Wire)elms[target].elm).current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Wire)elms[target].elm).lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[target].deleted ? 0.0 : ((Wire)elms[target].elm).lead_volt[1], ref pos, ref Program_e.B);
						}
						break;
					}
					case 4U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						if (elms[j].model == 2 || elms[j].model == 9 || elms[j].model == 10)
						{
							Program_e.pushuint(10U, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).stat, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).offduring, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).onduring, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R2.current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R2.lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R2.lead_volt[1], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).dyncounter, ref pos, ref Program_e.B);
						}
						else
						{
							Program_e.pushuint(6U, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).stat, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).offduring, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).onduring, ref pos, ref Program_e.B);
						}
						break;
					case 5U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						switch (elms[j].model)
						{
						case 12:
						case 13:
						case 24:
						case 25:
						case 43:
							Program_e.pushuint(7U, ref pos, ref Program_e.B);
							// A deleted contact reports stat -1 instead of 0.
							Program_e.pushdouble(elms[j].deleted ? -1.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).stat, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].lead_volt[1], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[1].current, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[1].lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[1].lead_volt[1], ref pos, ref Program_e.B);
							break;
						case 28:
						case 29:
						case 30:
						case 31:
						case 32:
							Program_e.pushuint(5U, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? -1.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).stat, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].current, ref pos, ref Program_e.B);
							// A constant 0.0 fills the third slot so that these models send five
							// doubles, 12 + 40 = 52 bytes, as counted.
							Program_e.pushdouble(0.0, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].lead_volt[0], ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[0].lead_volt[1], ref pos, ref Program_e.B);
							break;
						default:
						{
							int poles = (int)elms[j]._params[1];
							// The double count is 2 + 3 × poles: the pole count, the stat, then
							// the current and two lead voltages for each pole.
							Program_e.pushuint((uint)(2 + poles * 3), ref pos, ref Program_e.B);
							Program_e.pushdouble((double)poles, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? -1.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).stat, ref pos, ref Program_e.B);
							for (int pole = 0; pole < poles; pole++)
							{
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[pole].current, ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[pole].lead_volt[0], ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.econtact)elms[j].elm).S[pole].lead_volt[1], ref pos, ref Program_e.B);
							}
							break;
						}
						}
						break;
					case 7U:
						switch (elms[j].model)
						{
						case 7:
						case 8:
						{
							Program_e.pushuint(1U, ref pos, ref Program_e.B);
							Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
							int count = (int)elms[j]._params[0];
							Program_e.pushuint((uint)(1 + count * 3), ref pos, ref Program_e.B);
							Program_e.pushdouble((double)count, ref pos, ref Program_e.B);
							for (int k = 0; k < count; k++)
							{
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].current, ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].lead_volt[0], ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].lead_volt[1], ref pos, ref Program_e.B);
							}
							break;
						}
						case 0:
						case 1:
						case 6:
						case 9:
						{
							Program_e.pushuint(1U, ref pos, ref Program_e.B);
							Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
							int count = (int)elms[j]._params[0];
							Program_e.pushuint((uint)(2 + count * 3), ref pos, ref Program_e.B);
							Program_e.pushdouble((double)count, ref pos, ref Program_e.B);
							Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).stat, ref pos, ref Program_e.B);
							for (int k = 0; k < count; k++)
							{
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].current, ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].lead_volt[0], ref pos, ref Program_e.B);
								Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emiscelec)elms[j].elm).S[k].lead_volt[1], ref pos, ref Program_e.B);
							}
							break;
						}
						}
						break;
					case 6U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(4U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.eout)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.eout)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.eout)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.eout)elms[j].elm).stat, ref pos, ref Program_e.B);
						break;
					case 8U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(2U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emot)elms[j].elm).signedspeed, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.emot)elms[j].elm).angle, ref pos, ref Program_e.B);
						break;
					case 9U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(5U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)elms[j].model), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ecoil)elms[j].elm).stat, ref pos, ref Program_e.B);
						break;
					case 11U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)((ValdaLor.src.electric.ecpt)elms[j].elm).count), ref pos, ref Program_e.B);
						break;
					case 12U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(5U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((double)elms[j].model), ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ein)elms[j].elm).R.getVoltageDelta(), ref pos, ref Program_e.B);
						break;
					case 13U:
						Program_e.pushuint(1U, ref pos, ref Program_e.B);
						Program_e.pushuint(elms[j].userparam, ref pos, ref Program_e.B);
						Program_e.pushuint(4U, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ediode)elms[j].elm).R.current, ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ediode)elms[j].elm).R.lead_volt[0], ref pos, ref Program_e.B);
						Program_e.pushdouble(elms[j].deleted ? 0.0 : ((ValdaLor.src.electric.ediode)elms[j].elm).R.lead_volt[1], ref pos, ref Program_e.B);
						// The last double is 1 when lead 0's voltage is at least lead 1's, and 0
						// otherwise or when the element is deleted.
						Program_e.pushdouble((!elms[j].deleted && ((ValdaLor.src.electric.ediode)elms[j].elm).R.lead_volt[0] >= ((ValdaLor.src.electric.ediode)elms[j].elm).R.lead_volt[1]) ? 1.0 : 0.0, ref pos, ref Program_e.B);
						break;
					}
				}
				// pos equals replysize when the two loops agree.
				Program_e.writepipeserver((uint)pos, Program_e.B);
				Program_e.dlgcountsendinfo++;
				return;
			}
			// Create message: body bytes 4 to 7 give a mode and bytes 8 to 11 a record count.
			// Modes 0 and 2 start from a fresh engine through resetengine, which also replaces
			// sim. Records follow from byte 12. A record that fails its checks answers with a
			// negative code and returns before postcreation.
			case 303213260U:
			{
				UnityEngine.Debug.Log("Creating valdalor_e simulation...");
				if (length < 12U)
				{
					return;
				}
				uint mode = BitConverter.ToUInt32(Program_e.gb, 4);
				uint count = BitConverter.ToUInt32(Program_e.gb, 8);
				if (mode == 0U || mode == 2U)
				{
					Program_e.resetengine(ref sim, ref elms, ref ycons, ref ress);
				}
				int pos = 12;
				for (uint k = 0U; k < count; k++)
				{
					// Each record has 4 skipped bytes, then type, userparam, unic and point count,
					// then the points as int pairs, then a parameter count followed by that many
					// doubles. Example: a resistor with two points and one parameter takes 20 + 16
					// + 4 + 8 = 48 bytes.
					pos += 4;
					uint type = BitConverter.ToUInt32(Program_e.gb, pos);
					pos += 4;
					uint userparam = BitConverter.ToUInt32(Program_e.gb, pos);
					pos += 4;
					uint unic = BitConverter.ToUInt32(Program_e.gb, pos);
					pos += 4;
					uint concount = BitConverter.ToUInt32(Program_e.gb, pos);
					pos += 4;
					List<Program_e.Y_CON> cons = new List<Program_e.Y_CON>();
					for (uint c = 0U; c < concount; c++)
					{
						Program_e.Y_CON con;
						con.x = BitConverter.ToInt32(Program_e.gb, pos);
						pos += 4;
						con.y = BitConverter.ToInt32(Program_e.gb, pos);
						pos += 4;
						cons.Add(con);
					}
					uint paramcount = BitConverter.ToUInt32(Program_e.gb, pos);
					pos += 4;
					double[] prms = new double[paramcount];
					for (uint p = 0U; p < paramcount; p++)
					{
						prms[(int)p] = BitConverter.ToDouble(Program_e.gb, pos);
						pos += 8;
					}
					// Each type checks its point and parameter counts and stores the record
					// unbuilt. issource is 1 only for types 0, 1, 10, 14 and 16, which decides
					// which groups postcreation keeps. Types with no case here are skipped without
					// a reply.
					switch (type)
					{
					case 0U:
						if (concount != 1U)
						{
							Program_e.answer(555854540U, -3);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -2);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							needprocess = true,
							issource = 1,
							deleted = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = -1,
							res = 0
						});
						break;
					case 1U:
						if (concount != 1U)
						{
							Program_e.answer(555854540U, -5);
							return;
						}
						if (paramcount != 3U)
						{
							Program_e.answer(555854540U, -4);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							needprocess = true,
							issource = 1,
							deleted = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = -1,
							res = 0
						});
						break;
					case 2U:
						if (concount != 2U)
						{
							Program_e.answer(555854540U, -7);
							return;
						}
						if (paramcount != 1U && paramcount != 2U)
						{
							Program_e.answer(555854540U, -6);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							needprocess = false,
							issource = 0,
							deleted = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = -1,
							res = 0
						});
						break;
					case 3U:
						if (concount != 2U)
						{
							Program_e.answer(555854540U, -9);
							return;
						}
						if (paramcount != 0U)
						{
							Program_e.answer(555854540U, -8);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = -1,
							res = 0
						});
						break;
					case 4U:
					{
						if (paramcount != 3U)
						{
							Program_e.answer(555854540U, -10);
							return;
						}
						int coilmodel = (int)prms[0];
						// Coil models other than 2 and 9 take two points, and models 2, 9 and 10
						// take four, so model 10 accepts either count.
						if (!((coilmodel != 2 && coilmodel != 9 && concount == 2U) || ((coilmodel == 2 || coilmodel == 9 || coilmodel == 10) && concount == 4U)))
						{
							Program_e.answer(555854540U, -11);
							return;
						}
						if (paramcount != 3U)
						{
							Program_e.answer(555854540U, -10);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = coilmodel,
							res = 0
						});
						break;
					}
					case 5U:
					{
						if (paramcount != 5U)
						{
							Program_e.answer(555854540U, -14);
							return;
						}
						bool consok = true;
						// The contact model is parameter 2 and the pole count is parameter 1. The
						// three-point models need exactly three points; the rest need two per
						// pole, for example six for three poles.
						switch ((uint)prms[2])
						{
						case 12U:
						case 13U:
						case 24U:
						case 25U:
						case 28U:
						case 29U:
						case 30U:
						case 31U:
						case 32U:
						case 43U:
							if (concount != 3U)
							{
								consok = false;
							}
							break;
						default:
							if (concount != 2U * (uint)prms[1])
							{
								consok = false;
							}
							break;
						}
						if (!consok)
						{
							Program_e.answer(555854540U, -15);
							return;
						}
						if (paramcount != 5U)
						{
							Program_e.answer(555854540U, -14);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[2],
							res = 0
						});
						break;
					}
					case 6U:
						if (concount != 2U)
						{
							Program_e.answer(555854540U, -13);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -12);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 7U:
					{
						if (paramcount != 4U && paramcount != 6U)
						{
							Program_e.answer(555854540U, -16);
							return;
						}
						bool consok = true;
						// The misc model is parameter 1 and the count is parameter 0. Models with
						// no case here pass the point check. Models 4 and 5 need six parameters
						// and all others four.
						switch ((uint)prms[1])
						{
						case 2U:
							if (concount != 4U)
							{
								consok = false;
							}
							break;
						case 3U:
							if (concount != 4U)
							{
								consok = false;
							}
							break;
						case 4U:
							if (concount != 8U)
							{
								consok = false;
							}
							break;
						case 5U:
							if (concount != 6U)
							{
								consok = false;
							}
							break;
						case 0U:
						case 1U:
						case 6U:
						case 7U:
						case 8U:
						case 9U:
							if (concount != 2U * (uint)prms[0])
							{
								consok = false;
							}
							break;
						}
						if (!consok)
						{
							Program_e.answer(555854540U, -17);
							return;
						}
						bool wide = (uint)prms[1] == 4U || (uint)prms[1] == 5U;
						if (!((wide && paramcount == 6U) || (!wide && paramcount == 4U)))
						{
							Program_e.answer(555854540U, -16);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[1],
							res = 0
						});
						break;
					}
					case 8U:
					{
						// Motor records with no parameters or with an unknown model are skipped by
						// continue, without an error reply.
						int motmodel = (paramcount > 0U) ? (int)prms[0] : -1;
						switch (motmodel)
						{
						case 0:
						case 6:
							if (concount != 3U)
							{
								Program_e.answer(555854540U, -21);
								return;
							}
							if (paramcount != 3U)
							{
								Program_e.answer(555854540U, -20);
								return;
							}
							break;
						case 2:
							if (concount != 6U)
							{
								Program_e.answer(555854540U, -33);
								return;
							}
							if (paramcount != 3U)
							{
								Program_e.answer(555854540U, -32);
								return;
							}
							break;
						case 1:
						case 3:
						case 4:
						case 5:
							if (concount != 2U)
							{
								Program_e.answer(555854540U, -19);
								return;
							}
							if (paramcount != 3U)
							{
								Program_e.answer(555854540U, -18);
								return;
							}
							break;
						default:
							continue;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = motmodel,
							res = 0
						});
						break;
					}
					case 9U:
						if (concount != 2U)
						{
							Program_e.answer(555854540U, -23);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -22);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 10U:
						if (concount != 1U)
						{
							Program_e.answer(555854540U, -25);
							return;
						}
						if (paramcount != 0U)
						{
							Program_e.answer(555854540U, -24);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							needprocess = true,
							issource = 1,
							deleted = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = -1,
							res = 0
						});
						break;
					case 11U:
					{
						// Counter records whose model is outside 0 to 4 are skipped the same way.
						int cptmodel = (paramcount > 0U) ? (int)prms[0] : -1;
						if (cptmodel >= 0 && cptmodel <= 2)
						{
							if (!((cptmodel == 0 && concount == 6U) || (cptmodel != 0 && concount == 3U)))
							{
								Program_e.answer(555854540U, -27);
								return;
							}
							if (paramcount != 2U)
							{
								Program_e.answer(555854540U, -26);
								return;
							}
						}
						else if (cptmodel == 3 || cptmodel == 4)
						{
							if (concount != 4U)
							{
								Program_e.answer(555854540U, -29);
								return;
							}
							if (paramcount != 2U)
							{
								Program_e.answer(555854540U, -28);
								return;
							}
						}
						else
						{
							continue;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = cptmodel,
							res = 0
						});
						break;
					}
					case 12U:
						if (concount != 2U)
						{
							Program_e.answer(555854540U, -31);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -30);
							return;
						}
						// model packs parameter 0 into the low 16 bits and parameter 1 above them,
						// so parameters 3 and 2 give 3 | (2 << 16) = 131075.
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = ((int)prms[0] | (int)prms[1] << 16),
							res = 0
						});
						break;
					case 13U:
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -34);
							return;
						}
						// Diode model 1 takes four points and every other model two.
						if (!((concount == 2U && (int)prms[0] != 1) || (concount == 4U && (int)prms[0] == 1)))
						{
							Program_e.answer(555854540U, -35);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -34);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 14U:
						if (concount != 4U)
						{
							Program_e.answer(555854540U, -37);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -36);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 1,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 15U:
						if (concount != 12U)
						{
							Program_e.answer(555854540U, -39);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -38);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 16U:
						if (concount != 1U)
						{
							Program_e.answer(555854540U, -41);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -40);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							needprocess = true,
							issource = 1,
							deleted = false,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 17U:
						if (concount != 4U)
						{
							Program_e.answer(555854540U, -43);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -42);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 18U:
					{
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -44);
							return;
						}
						// Flip-flop models 0, 2 and 3 need four points, models 1 and 4 need five,
						// and model 5 needs three. Any other model leaves wanted at 0.
						int wanted = 0;
						switch ((int)prms[0])
						{
						case 0:
						case 2:
						case 3:
							wanted = 4;
							break;
						case 1:
						case 4:
							wanted = 5;
							break;
						case 5:
							wanted = 3;
							break;
						}
						if ((long)concount != (long)wanted)
						{
							Program_e.answer(555854540U, -45);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -44);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					}
					case 19U:
						if (concount != 1U)
						{
							Program_e.answer(555854540U, -45);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -44);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					case 20U:
					{
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -46);
							return;
						}
						int wanted;
						// The logic models listed take one point per input plus one, and the rest
						// take two per input, so 3 inputs need 4 or 6 points.
						switch ((int)prms[0])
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
							wanted = 1 + (int)prms[1];
							break;
						default:
							wanted = 2 * (int)prms[1];
							break;
						}
						if ((long)concount != (long)wanted)
						{
							Program_e.answer(555854540U, -47);
							return;
						}
						if (paramcount != 2U)
						{
							Program_e.answer(555854540U, -46);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					}
					case 21U:
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -48);
							return;
						}
						// Only sensor model 2 has a point-count check, requiring three points.
						if ((uint)prms[0] == 2U && concount != 3U)
						{
							Program_e.answer(555854540U, -49);
							return;
						}
						if (paramcount != 1U)
						{
							Program_e.answer(555854540U, -48);
							return;
						}
						elms.Add(new Program_e.Y_ELM
						{
							elm = null,
							type = type,
							cons = cons,
							userparam = userparam,
							unic = unic,
							issource = 0,
							deleted = false,
							needprocess = true,
							_params = prms,
							replacedby = -1,
							replaceinverted = false,
							model = (int)prms[0],
							res = 0
						});
						break;
					}
				}
				Program_e.postcreation(ref sim, ref elms, ref ycons, ref ress);
				// Mode 0 installs the list at once. Other modes hand it to doit as futureylms, and
				// doit copies persistent data from matching old elements before swapping it in.
				if (mode == 0U)
				{
					curyelms = elms;
					curyress = ress;
				}
				else
				{
					futureylms = elms;
				}
				elms = null;
				UnityEngine.Debug.Log("Create valdalor_e simulation done");
				Program_e.answer(555854540U, 0);
				// Resetting AT keeps the time spent building out of the next frame's step.
				if (mode == 0U)
				{
					Program_e.QueryPerformanceCounter(out Program_e.AT);
				}
				return;
			}
			// Unknown codes are logged and answered with -1 under the same reply code as creation.
			default:
				UnityEngine.Debug.LogError("bad cmd un program_e " + command.ToString("X"));
				Program_e.answer(555854540U, -1);
				return;
			}
		}

		/// <summary>
		/// Returns 0 and does nothing else; the two helpers below behave the same way.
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
		/// Writes the four bytes of val, in the byte order BitConverter gives on this platform, at
		/// pos and advances pos by 4. B must already be long enough, since nothing here grows it
		/// and Array.Copy throws when it is too short.
		/// </summary>
		private static void pushuint(uint val, ref int pos, ref byte[] B)
		{
			byte[] bytes = BitConverter.GetBytes(val);
			Array.Copy(bytes, 0, B, pos, 4);
			pos += bytes.Length;
		}

		/// <summary>
		/// Writes a signed value the same way, advancing pos by 4.
		/// </summary>
		private static void pushint(int val, ref int pos, ref byte[] B)
		{
			byte[] bytes = BitConverter.GetBytes(val);
			Array.Copy(bytes, 0, B, pos, 4);
			pos += bytes.Length;
		}

		/// <summary>
		/// Writes a double the same way, advancing pos by 8.
		/// </summary>
		private static void pushdouble(double val, ref int pos, ref byte[] B)
		{
			byte[] bytes = BitConverter.GetBytes(val);
			Array.Copy(bytes, 0, B, pos, 8);
			pos += bytes.Length;
		}

		private static int test_sendcmd()
		{
			return 0;
		}

		/// <summary>
		/// Returns the raw Stopwatch timestamp; a difference between two timestamps divided by
		/// Stopwatch.Frequency gives seconds.
		/// </summary>
		public static long GetTick()
		{
			return Stopwatch.GetTimestamp();
		}

		private static void QueryPerformanceCounter(out long lpPerformanceCo)
		{
			lpPerformanceCo = Stopwatch.GetTimestamp();
		}

		/// <summary>
		/// Creates and starts stopWatch as well. The returned frequency is what doit uses to turn
		/// timestamp differences into seconds.
		/// </summary>
		private static void QueryPerformanceFrequency(out long lpFrequency)
		{
			Program_e.stopWatch = new Stopwatch();
			Program_e.stopWatch.Start();
			lpFrequency = Stopwatch.Frequency;
		}

		/// <summary>
		/// Returns the measure of an output element, selected by its stored model. Any other type,
		/// a bad index, a null list or a failed cast gives 0.
		/// </summary>
		public static double geatmeasure(int yobjnum, int index)
		{
			try
			{
				if (Program_e.yelms[yobjnum].type == 6U)
				{
					return ((ValdaLor.src.electric.eout)Program_e.yelms[yobjnum].elm).getmeasure(Program_e.yelms[yobjnum].model);
				}
			}
			catch (Exception)
			{
			}
			return 0.0;
		}

		/// <summary>
		/// Carries persistent state from an old element's object to its counterpart in a new list.
		/// Types 1, 3, 13 and 15 have no case, so nothing is carried for them. Any exception, such
		/// as a null object or mismatched types, is swallowed and the copy is skipped.
		/// </summary>
		private static void copypersistentdata(uint type, object from, object to)
		{
			try
			{
				switch (type)
				{
				case 0U:
					((DCVoltageSource)to).setpersistentdata(((DCVoltageSource)from).getpersistentdata());
					break;
				case 2U:
				case 10U:
					((Resistor)to).setpersistentdata(((Resistor)from).getpersistentdata());
					break;
				case 4U:
				case 9U:
					((ValdaLor.src.electric.ecoil)to).setpersistentdata(((ValdaLor.src.electric.ecoil)from).getpersistentdata());
					break;
				case 5U:
					((ValdaLor.src.electric.econtact)to).setpersistentdata(((ValdaLor.src.electric.econtact)from).getpersistentdata());
					break;
				case 6U:
					((ValdaLor.src.electric.eout)to).setpersistentdata(((ValdaLor.src.electric.eout)from).getpersistentdata());
					break;
				case 7U:
					((ValdaLor.src.electric.emiscelec)to).setpersistentdata(((ValdaLor.src.electric.emiscelec)from).getpersistentdata());
					break;
				case 8U:
					((ValdaLor.src.electric.emot)to).setpersistentdata(((ValdaLor.src.electric.emot)from).getpersistentdata());
					break;
				case 11U:
					((ValdaLor.src.electric.ecpt)to).setpersistentdata(((ValdaLor.src.electric.ecpt)from).getpersistentdata());
					break;
				case 12U:
					((ValdaLor.src.electric.ein)to).setpersistentdata(((ValdaLor.src.electric.ein)from).getpersistentdata());
					break;
				case 14U:
					((ValdaLor.src.electric.ercodcs)to).setpersistentdata(((ValdaLor.src.electric.ercodcs)from).getpersistentdata());
					break;
				case 16U:
					((ValdaLor.src.electric.econ)to).setpersistentdata(((ValdaLor.src.electric.econ)from).getpersistentdata());
					break;
				case 17U:
					((ValdaLor.src.electric.edetect)to).setpersistentdata(((ValdaLor.src.electric.edetect)from).getpersistentdata());
					break;
				case 18U:
					((ValdaLor.src.electric.eflipflop)to).setpersistentdata(((ValdaLor.src.electric.eflipflop)from).getpersistentdata());
					break;
				case 19U:
					((ValdaLor.src.electric.ehorloge)to).setpersistentdata(((ValdaLor.src.electric.ehorloge)from).getpersistentdata());
					break;
				case 20U:
					((ValdaLor.src.electric.elogic)to).setpersistentdata(((ValdaLor.src.electric.elogic)from).getpersistentdata());
					break;
				case 21U:
					((ValdaLor.src.electric.esensor)to).setpersistentdata(((ValdaLor.src.electric.esensor)from).getpersistentdata());
					break;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Coroutine that runs the simulation and yields once per frame. Each frame it handles
		/// incoming messages, swaps in a rebuilt element list when one is waiting, advances every
		/// Circuit by the real time since the last frame scaled by simmode, then calls Process on
		/// each element marked needprocess.
		/// </summary>
		public static System.Collections.IEnumerator doit(mainasi2 _mainasi2)
		{
			Program_e.mainasi2 = _mainasi2;
			long freq = 0L;
			Program_e.QueryPerformanceFrequency(out freq);
			List<Program_e.Y_RES> yress = null;
			Dictionary<Program_e.Y_CON, Program_e.Y_CON2> ycons = null;
			Circuit[] sim = null;
			Program_e.QueryPerformanceCounter(out Program_e.AT);
			List<Program_e.Y_ELM> futureyelms = null;
			int freezeprocess = 0;
			for (;;)
			{
				// Yielding first means messages and stepping happen once per frame.
				yield return null;
				Program_e.processincomingcmds(ref sim, ref Program_e.yelms, ref futureyelms, ref ycons, ref yress);
				// State carries over in two phases. While indices line up with equal unic values,
				// elements pair up by index. From the first mismatch on, each old element is
				// matched by unic against the whole new list. Example: old unic 5, 7, 9 and new 5,
				// 8, 9 pair 5 by index, stop at 7, then find 9 by search. Data is copied only when
				// neither side is deleted or merged.
				if (futureyelms != null)
				{
					int i = 1;
					for (; Program_e.yelms != null && i < Program_e.yelms.Count; i++)
					{
						// 2147483648 is bit 31. An element with that bit set ends the index phase
						// and is never searched for.
						if ((Program_e.yelms[i].unic & 2147483648U) != 0U || i >= futureyelms.Count || Program_e.yelms[i].unic != futureyelms[i].unic)
						{
							break;
						}
						if (!Program_e.yelms[i].deleted && !futureyelms[i].deleted && Program_e.yelms[i].replacedby == -1 && futureyelms[i].replacedby == -1)
						{
							Program_e.copypersistentdata(Program_e.yelms[i].type, Program_e.yelms[i].elm, futureyelms[i].elm);
						}
					}
					for (; Program_e.yelms != null && i < Program_e.yelms.Count; i++)
					{
						if ((Program_e.yelms[i].unic & 2147483648U) == 0U)
						{
							for (int c = 1; c < futureyelms.Count; c++)
							{
								if (Program_e.yelms[i].unic == futureyelms[c].unic && !Program_e.yelms[i].deleted && !futureyelms[c].deleted && Program_e.yelms[i].replacedby == -1 && futureyelms[c].replacedby == -1)
								{
									Program_e.copypersistentdata(Program_e.yelms[i].type, Program_e.yelms[i].elm, futureyelms[c].elm);
								}
							}
						}
					}
					// The new list replaces the old one only after the copying is done.
					Program_e.yelms = futureyelms;
					futureyelms = null;
				}
				if (sim != null && Program_e.yelms != null)
				{
					long ticks;
					Program_e.QueryPerformanceCounter(out ticks);
					long delta = ticks - Program_e.AT;
					Program_e.AT = ticks;
					// Seconds since the last frame: the tick difference divided by the Stopwatch
					// frequency.
					double elapsed = (double)delta / (double)freq;
					if (elapsed > 0.0)
					{
						// simmode -10 multiplies the step by 10 and simmode 10 divides it by 10,
						// so a 16 ms frame becomes a 160 ms or a 1.6 ms step.
						if (Program_e.simmode == -10)
						{
							elapsed *= 10.0;
						}
						if (Program_e.simmode == 10)
						{
							elapsed /= 10.0;
						}
						// simmode -1 stops stepping unless a step is pending. A pending step
						// always uses a time step of 1.0 whatever the frame time, and ges has
						// already added the frame time before that override.
						if (Program_e.simmode != -1 || Program_e.simdoastep > 0)
						{
							Program_e.ges += elapsed;
							if (Program_e.simmode == -1 && Program_e.simdoastep > 0)
							{
								elapsed = 1.0;
							}
							// Each Circuit is analysed and ticked independently, possibly on
							// different threads. postcreation only connects leads within one
							// circuit, and with matrixfractione each connected group has a Circuit
							// of its own.
							Parallel.For(0, sim.Length, delegate(int cs)
							{
								sim[cs].timeStep = elapsed;
								sim[cs].analyze(false);
								sim[cs].doTicks(false, 1);
							});
						}
						if (Program_e.simdoastep > 0 || Program_e.simmode != -1)
						{
							if (Program_e.simmode == -1 && Program_e.simdoastep > 0)
							{
								elapsed = 1.0;
								Program_e.simdoastep--;
							}
							// A positive freezeprocess skips element processing for that many
							// frames.
							if (freezeprocess > 0)
							{
								freezeprocess--;
							}
							else
							{
								// The loop starts at 0, but the ground in slot 0 has needprocess
								// false. Coil and connector elements also receive the element list
								// by ref, and the connector also receives its own Circuit.
								for (int g = 0; g < Program_e.yelms.Count; g++)
								{
									if (Program_e.yelms[g].needprocess && Program_e.yelms[g].elm != null)
									{
										switch (Program_e.yelms[g].type)
										{
										case 0U:
											((DCVoltageSource)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 1U:
											((ACVoltageSource)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 4U:
										case 9U:
											((ValdaLor.src.electric.ecoil)Program_e.yelms[g].elm).Process(elapsed, ref Program_e.yelms);
											break;
										case 5U:
											((ValdaLor.src.electric.econtact)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 6U:
											((ValdaLor.src.electric.eout)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 7U:
											((ValdaLor.src.electric.emiscelec)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 8U:
											((ValdaLor.src.electric.emot)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 10U:
										case 12U:
											((ValdaLor.src.electric.ein)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 11U:
											((ValdaLor.src.electric.ecpt)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 13U:
											((ValdaLor.src.electric.ediode)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 14U:
											((ValdaLor.src.electric.ercodcs)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 15U:
											((ValdaLor.src.electric.ecomp4bits)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 16U:
											((ValdaLor.src.electric.econ)Program_e.yelms[g].elm).Process(elapsed, ref sim[Program_e.yelms[g].res], ref Program_e.yelms);
											break;
										case 17U:
											((ValdaLor.src.electric.edetect)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 18U:
											((ValdaLor.src.electric.eflipflop)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 19U:
											((ValdaLor.src.electric.ehorloge)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 20U:
											((ValdaLor.src.electric.elogic)Program_e.yelms[g].elm).Process(elapsed);
											break;
										case 21U:
											((ValdaLor.src.electric.esensor)Program_e.yelms[g].elm).Process(elapsed);
											break;
										}
									}
								}
							}
						}
						// globales holds the time step actually used in this frame, which the
						// state reply sends.
						Program_e.globales = elapsed;
						GameObject.FindGameObjectWithTag("debugtext");
					}
				}
			}
		}

		/// <summary>
		/// The largest frame accepted, in bytes. A larger header discards the whole pending buffer
		/// on its channel.
		/// </summary>
		private static int MAXYFRAMESIZE = 1048576;

		/// <summary>
		/// Counts the messages whose body was read, on both channels.
		/// </summary>
		private static int dlgcount = 0;

		/// <summary>
		/// Counts the state replies sent.
		/// </summary>
		private static int dlgcountsendinfo = 0;

		private static Stopwatch stopWatch;

		/// <summary>
		/// Reported in the next state reply and cleared there.
		/// </summary>
		private static int globalerror = 0;

		/// <summary>
		/// Number of wire merges made during the latest postcreation.
		/// </summary>
		private static int gnreplaced;

		/// <summary>
		/// Number of elements deleted as unpowered during the latest postcreation.
		/// </summary>
		private static int gndeleted;

		/// <summary>
		/// Reply buffer for state queries. It grows as needed, is never shrunk, and is the array
		/// handed to writepipeserver.
		/// </summary>
		private static byte[] B = new byte[0];

		private static double globales;

		/// <summary>
		/// Set by each state query: -1 steps only on request, -10 and 10 scale the time step by 10
		/// and by 1/10, and any other value runs at frame time.
		/// </summary>
		private static int simmode;

		/// <summary>
		/// Number of pending single steps while simmode is -1.
		/// </summary>
		private static int simdoastep;

		/// <summary>
		/// Timestamp of the previous frame, also reset after a mode 0 build.
		/// </summary>
		private static long AT;

		/// <summary>
		/// Sum of the scaled frame times of every stepped frame; in single-step mode it adds the
		/// frame time, not the fixed 1.0 step.
		/// </summary>
		public static double ges = 0.0;

		/// <summary>
		/// Shared read buffer for both channels, grown to fit the largest body up to 1,000,000
		/// bytes.
		/// </summary>
		private static byte[] gb = new byte[8];

		private static uint hwndcaller = uint.MaxValue;

		public static int ygraphpipe = 0;

		/// <summary>
		/// The current element list. Index 0 is the ground placeholder, and indices here are the
		/// ones stored in yress and in replacedby.
		/// </summary>
		public static List<Program_e.Y_ELM> yelms = null;

		private static mainasi2 mainasi2;

		/// <summary>
		/// A grid point used as the ycons key; the default struct equality compares x and y.
		/// </summary>
		public struct Y_CON
		{
			public int x;

			public int y;
		}

		/// <summary>
		/// A node: the lead of the first element that reached the point, the index of every element
		/// attached there, and that first element's circuit index.
		/// </summary>
		public struct Y_CON2
		{
			public Circuit.Lead lead;

			public List<int> objs;

			public int res;
		}

		/// <summary>
		/// One parsed element from a create record; elm stays null until the building pass in
		/// postcreation.
		/// </summary>
		public struct Y_ELM
		{
			public object elm;

			public uint type;

			/// <summary>
			/// Taken from a parameter at creation, or -1 where the type has none; its meaning
			/// depends on the type.
			/// </summary>
			public int model;

			/// <summary>
			/// userparam and unic identify the element to live updates; unic also pairs elements
			/// across a rebuild in doit.
			/// </summary>
			public uint userparam;

			public uint unic;

			public List<Program_e.Y_CON> cons;

			/// <summary>
			/// Raw parameter doubles from the create record, in record order.
			/// </summary>
			public double[] _params;

			/// <summary>
			/// Whether doit calls Process on the element each frame.
			/// </summary>
			public bool needprocess;

			/// <summary>
			/// Nonzero marks a source; a group without one is deleted when
			/// preoptimizedeleteunconnected is set.
			/// </summary>
			public int issource;

			/// <summary>
			/// -1 unless replacewires merged this element, in which case it holds the index of the
			/// element that absorbed it.
			/// </summary>
			public int replacedby;

			/// <summary>
			/// True when the absorbing element runs opposite to this wire; the state reply then
			/// negates the current and swaps the voltages.
			/// </summary>
			public bool replaceinverted;

			public bool deleted;

			/// <summary>
			/// Index into sim of the Circuit that holds this element.
			/// </summary>
			public int res;
		}

		/// <summary>
		/// A connected group: the indices of elements joined through shared points, built in
		/// postcreation.
		/// </summary>
		public struct Y_RES
		{
			public List<int> objs;
		}
	}
}
