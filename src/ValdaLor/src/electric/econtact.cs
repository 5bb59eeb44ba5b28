/*
 * Models a group of relay contacts as SharpCircuit single-pole switches. They follow an attached
 * coil's stat, optionally with pickup or release delay, or keep a stat set from outside when no
 * coil is attached. Process first derives stat from the coil and its timers, then maps stat to
 * switch positions. Persistent data holds stat and both timers, followed by each switch's data.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;

namespace ValdaLor.src.electric {
    // general contact, no logic
    //    models 1, 3, 5, 7, 9, 11, 15, 18, 23, 34, 36, 38, 40, 42 are normally closed, all others normally open
    //    6 no2   delay on pickup
    //    7 nc2   delay on pickup
    //    8 no2   delay on release
    //    9 nc2   delay on release
    //    10 no2  delay on pickup and on release
    //    11 nc2  delay on pickup and on release
    //    12, 24, 43 swap pair: one contact closed on pickup, the other on release
    //    13, 25 swap pair with a middle position (stat 0) where both are closed
    //    28 - 32 single contact
    internal class econtact {

        public SharpCircuit.SwitchSPST[] S;
        public ecoil attachedcoil;
        public uint ncontacts;
        public static uint maxcontacts = 128;
        public int stat, initialstat, model, laststat;
        private static double HIGHRES = hcste.RINF_E * hcste.RINF_E * hcste.RINF_E * hcste.RINF_E;
        private double delay, onduring, offduring;
        private uint asinum;
        public econtact(SharpCircuit.Circuit sim, ecoil coil, uint _ncontacts, int _model, double _delay, int _initialstat, uint _asinum) {
            asinum = _asinum;
            delay = _delay;
            model = _model;
            ncontacts = _ncontacts;
            // Only the default layout uses ncontacts. It is clamped to 1..128 first, so 0 gives
            // one switch and 200 gives 128.
            if (ncontacts > maxcontacts) ncontacts = maxcontacts;
            if (ncontacts < 1) ncontacts = 1;
            attachedcoil = coil;
            switch (model) {

                case 28:case 29:case 30: case 31: case 32:
                    S = new SharpCircuit.SwitchSPST[1];
                    S[0] = sim.Create<SharpCircuit.SwitchSPST>();
                    S[0].setPosition(1);
                    break;
                case 43:
                // Swap pairs use two switches with their lead0 joined, so leadIn(0) and leadIn(1)
                // reach the same common node.
                case 12:case 13:case 24:case 25:
                    S = new SharpCircuit.SwitchSPST[2];
                    S[0] = sim.Create<SharpCircuit.SwitchSPST>();
                    S[0].setPosition(1);
                    S[1] = sim.Create<SharpCircuit.SwitchSPST>();
                    S[1].setPosition(1);
                    sim.Connect(S[0].lead0, S[1].lead0);
                    break;

                default:
                    S = new SharpCircuit.SwitchSPST[ncontacts];
                    for (int i = 0; i < ncontacts; i++) {
                        S[i] = sim.Create<SharpCircuit.SwitchSPST>();
                        S[i].setPosition(1);
                    }
                    break;
            }

            // Once the coil reference is dropped, Process skips all coil handling, so stat keeps
            // its initial value or whatever outside code writes.
            if (attachedcoil != null) { //no attacheddcoil means manual  level switched contact
                if (attachedcoil.model == 6 || attachedcoil.model == 7) { attachedcoil = null; } //stat here  as parameter only (if) for contact without coil
            } 

            initialstat = _initialstat;
            // Only the listed models start from the given initial state; the rest start at 0.
            switch (model) {
                        case 12: case 13:case 14:case 15:case 16: 
                        case 19: case 20:case 24:case 25:
                        case 22:case 23: case 26:case 27:  case 37:
                        case 38:
                    stat = initialstat; break;
                default:
                    stat = 0;  break;
            }
            laststat = stat;
        }
        public SharpCircuit.Circuit.Lead leadIn(int pos) { return S[pos].lead0; }
        public SharpCircuit.Circuit.Lead LeadOut(int pos) { return S[pos].lead1; }
        public void Process(double es) {
            if (attachedcoil != null) {
                // Both timers include the current step, so with es 0.25 a delay of 0.5 is reached
                // on the second step after the coil changes.
                if (attachedcoil.stat != 0) { offduring = 0; onduring += es; } else { onduring = 0; offduring += es; }
                switch (model) {
                    default:
                        stat = attachedcoil.stat; break;
                    // stat becomes 1 once onduring reaches delay and falls to 0 the moment the
                    // coil drops, because onduring is reset then. A delay of 0 or less follows the
                    // coil directly.
                    case 6:case 7:
                        if (delay > 0) { if (onduring >= delay) stat = 1; else stat = 0; }
                        else stat = attachedcoil.stat; break;
                    // stat goes to 1 immediately and stays 1 until offduring reaches delay.
                    case 8:case 9:
                        if (attachedcoil.stat == 0) {if (offduring >= delay)  stat = 0; }
                        else { stat = 1; }; break;
                    // Both edges are delayed; while the running timer has not reached delay, stat
                    // keeps its previous value.
                    case 10: case 11:
                        if (attachedcoil.stat == 0) { if (offduring >= delay) stat = 0; }
                        else { if (onduring >= delay) stat = 1; } break;

                }
            }

            // stat1 is the position every switch takes at stat 0 and stat2 its position otherwise;
            // the models listed above as normally closed swap these to 0 and 1.
            int stat1 = 1;int stat2 = 0;
            switch (model) {
                case 1:case 3:case 5:case 7:case 9:case 11: case 15:case 18:case 23:
                case 34:
                case 36: case 38:case 40: case 42: stat2 = 1;stat1 = 0;
                    break;
            }
                      
            switch (model) {
                // The two switches always take opposite positions: stat 0 puts S[0] at stat2 and
                // S[1] at stat1, and any other stat does the reverse.
                case 24: case 12: case 43:
                    if (stat == 0) { S[0].setPosition(stat2); S[1].setPosition(stat1); }
                    else { S[0].setPosition(stat1); S[1].setPosition(stat2); }
                    break;
                // stat 2 and 1 give opposite positions and stat 0 puts both at stat1; any other
                // value leaves the switches where they were.
                case 25: case 13:
                    switch (stat) {
                        case 2:
                            S[0].setPosition(stat2); S[1].setPosition(stat1);
                            break;
                        case 1:
                            S[0].setPosition(stat1); S[1].setPosition(stat2);
                            break;
                        case 0:
                            S[0].setPosition(stat1); S[1].setPosition(stat1);
                            break;
                    }
                    break;
                default:
                    if (stat == 0) { for (int i = 0; i < S.Length; i++)S[i].setPosition(stat1); }
                    else { for (int i = 0; i < S.Length; i++) S[i].setPosition(stat2); }
                    break;
            }

            if (laststat != stat) {
                laststat = stat;
            }
        }

        //persistent data
        public int getpersistendaralength() {
            // Counts S[0]'s length once per switch, matching the fixed stride that
            // setpersistentdata uses.
            return (3 + S.Length * S[0].getpersistendaralength());
        }

        public double[] getpersistentdata() {
            double[] a = new double[3]; a[0] = stat; a[1] = onduring;a[2] = offduring;

            for (int i = 0; i < S.Length; i++) {
                double[] b = S[i].getpersistentdata();
                a = a.Concat(b).ToArray();
              }

            return a;

        }
        public void setpersistentdata(double[] P) {
            stat = (int)P[0];  onduring = P[1]; offduring = P[2];            
            int index = 3;
            for (int i = 0; i < S.Length; i++) {
                int length = S[0].getpersistendaralength ();
                S[i].setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length;
            }


        }




    }
}
