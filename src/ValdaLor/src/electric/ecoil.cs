/*
 * Models one relay coil as one or two 10000-ohm SharpCircuit resistors. Each Process call smooths
 * the power dissipated in them and turns it, with hysteresis, into an energized flag. The chosen
 * model then turns that flag into the logical state stat, which attached contacts read. The first
 * call also looks up an optional locking coil in the element list; while that coil's stat is
 * nonzero, this coil cannot pick up. Persistent data carries timers, states, the pulse count and
 * both resistors, and restoring it also restarts a 0.1 hold-off on dropout.
 */
using System.Linq;

namespace ValdaLor.src.electric {
    //    0 coil with dc
    //    1 coil with dc
    //    2 for polarized relay : needs 2 different input to switch
    //    3 coil with delay switch on (pos) : release immediatly (neg)
    //    4 coil with immediate switch on (pos) and release with delay (neg)
    //    5 coil with delay switch on (pos) and release with delay (neg)
    //    6 coil with immediate dc, contacts do not follow it
    //    7 coil with immediate dc, contacts do not follow it
    //    8 coil switches after every change
    //    9 keep last position relay
    //    10 slow
    //    11 flicker
    internal class ecoil {
        /// <summary>
        /// R2 is created only for models 2, 9 and 10: it is the second winding for models 2 and 9
        /// and the count reset input for model 10.
        /// </summary>
        public SharpCircuit.Resistor R, R2;
        public int stat, laststat, logicstat, lastlogicstat, electricstat, lastelectricstat, electricstat2, lastelectricstat2;
        public int model;
        public double onduring, offduring, delay, flicktime;
        public double filterelec,filterelec2;
        /// <summary>
        /// Model 10 only: counter is the number of pulses needed and dyncounter the number still
        /// missing.
        /// </summary>
        public uint counter, dyncounter;
        private ecoil lockingcoil;
        private int lockingcoilnum;
        private uint asinum;
        public ecoil(SharpCircuit.Circuit sim, int _lockingcoilnum,int _model, double _delay, uint _asinum) {
            asinum = _asinum;
            model = _model;
            delay = _delay;
            // The delay argument doubles as the pulse count and is truncated, so 2.7 gives 2.
            if (model==10) { 
                counter = (uint)_delay;
                dyncounter = counter;
            }
            lockingcoilnum = _lockingcoilnum;
            R = sim.Create<SharpCircuit.Resistor>();
            if ( model == 2 || model == 9 || model==10) {
                R2 = sim.Create<SharpCircuit.Resistor>();
                R2.resistance = 10000;
            }
            R.resistance = 10000;
            stat = 0;
            onduring = 0;
            offduring = 0;
            flicktime = 0;
        }
        /// <summary>
        /// Any pos other than 0 selects R2, which exists only for models 2, 9 and 10; LeadOut
        /// follows the same rule.
        /// </summary>
        public SharpCircuit.Circuit.Lead leadIn(int pos) {
            if (pos == 0) return R.leadIn;
            else return R2.leadIn;
        }
        public SharpCircuit.Circuit.Lead LeadOut(int pos) {
            if (pos == 0) return R.leadOut;
            else return R2.leadOut;
        }
        public void Process(double es, ref System.Collections.Generic.List<SharpCircuit.Program_e.Y_ELM> yelms) {
            // The search starts at index 1, skips deleted entries and takes the first element
            // whose userparam matches. If none matches, lockingcoilnum becomes -1, so later steps
            // do not scan the list again.
            if (lockingcoil == null && lockingcoilnum != -1) {
                for (int i = 1; i < yelms.Count; i++) {
                    if (yelms[i].deleted == false && yelms[i].userparam == lockingcoilnum) {
                        lockingcoil = ((ecoil)(yelms[i].elm));
                        break;
                    }
                }
                if (lockingcoil == null) lockingcoilnum = -1;
            }
            lastelectricstat = electricstat;
            filterelec = ( filterelec * 1 + (System.Math.Abs(R.current * R.getVoltageDelta()))) / 2;
            if (model == 2 || model == 9 ||model==10) {
                lastelectricstat2 = electricstat2;
                filterelec2 = (filterelec2 * 1 + (System.Math.Abs(R2.current * R2.getVoltageDelta()))) / 2;
                
                // The second winding picks up above 0.05 and drops below 0.04, and drops only once
                // ges is more than 0.1 past settime.
                if (electricstat2 == 0) {
                    if (filterelec2 > 0.05) { electricstat2 = 1; }
                }
                else { if (filterelec2 < 0.04 && (SharpCircuit.Program_e.ges - settime > 0.1)) { electricstat2 = 0; } }
            }
            // Pickup needs more than 0.01 and a locking coil that is absent or at stat 0. Dropout
            // needs less than 0.001 plus the same 0.1 hold-off, and the locking coil does not
            // block it.
            if (electricstat == 0) {
                if (filterelec > 0.01 && (lockingcoil == null ||lockingcoil.stat==0)) { electricstat = 1; }
            } else {
                if (filterelec < 0.001 && (SharpCircuit.Program_e.ges - settime > 0.1)) { electricstat = 0; }
            }
            if (electricstat == 0) { offduring += es; onduring = 0; flicktime = 0; }
            else { onduring += es; flicktime += es; offduring = 0; }
            lastlogicstat = logicstat;
            switch (model) {
                // While energized, logicstat flips each time flicktime exceeds delay. With delay
                // 0.5 and es 0.25 it flips every third step, because exactly 0.5 is not enough;
                // de-energizing forces 0.
                case 11:
                    if (electricstat == 1) {
                        if (flicktime > delay) {
                            flicktime = 0;
                            logicstat=1-logicstat;
                        }
                    }
                    else { logicstat=0;  }
                    break;
                
                // Counts rising edges of the main winding, while the second winding reloads the
                // count. With counter 3, the third edge brings dyncounter to 0 and logicstat to 1,
                // which holds until R2 is energized.
                case 10:
                    if (electricstat2 == 1) dyncounter = counter;      //reset counter waehrend unterspannungszustand
                    if (electricstat == 1 && lastelectricstat == 0) { if (dyncounter > 0) dyncounter--; } // einschalt und reset
                    if (dyncounter == 0) logicstat = 1;
                    else logicstat = 0;
                    break;

                // Only the main winding alone sets 1 and only the second winding alone sets 0;
                // both or neither keep the last position.
                case 9:case 2:  //keep last position for polarized relay
                    if (electricstat == 1 && electricstat2 == 0) logicstat = 1;
                    if (electricstat2 == 1 && electricstat == 0) logicstat = 0;   
                    break;
                
                // Models 6 and 7 also follow the coil here, but econtact detaches such coils, so
                // their contacts ignore this state.
                case 7:case 6:case 1:case 0:       // standard relay
                    logicstat = electricstat;
                    
                    break;
                case 8:
                    if (electricstat != 0 && lastelectricstat == 0) logicstat= 1-logicstat;
                    break;
                // With es 0.25 and delay 0.5, logicstat becomes 1 on the second energized step;
                // any dropout clears it at once because onduring is reset.
                case 3:  //switch on delay
                    if (delay == 0) logicstat = electricstat;
                    else if (onduring >= delay) { logicstat = 1;  }
                    else { logicstat = 0; }
                    break;
                case 4: //release delay
                    if (electricstat == 0) { if (offduring >= delay) { logicstat = 0;  } }
                    else { logicstat = 1; }
                    break;
                case 5:
                    if (electricstat == 0) { if (offduring >= delay) { logicstat = 0; } }
                    else { if (onduring >= delay) { logicstat = 1; } }
                    break;
            }
            if (logicstat == 1) stat = 1; else stat = 0;
            if (laststat != stat) {

                laststat = stat;
            }


        }

        //persistent data
        public int getpersistendaralength() {
            return (7 + R.getpersistendaralength() + (R2 == null ? 0 : R2.getpersistendaralength()));
        }

        public double[] getpersistentdata() {
            double[] a = { stat, onduring, offduring, electricstat, logicstat, lastlogicstat, counter - dyncounter }; // [6]: the pulses counted so far
            double[] b = R.getpersistentdata();

            return a.Concat(b).Concat(R2 == null ? new double[0] : R2.getpersistentdata()).ToArray();

        }
        /// <summary>
        /// Holds the value of ges at the last restore; dropout of either winding waits until ges is
        /// more than 0.1 past it.
        /// </summary>
        private double settime;
        public void setpersistentdata(double[] P) {
            // dyncounter is rebuilt from the saved pulse count, clamped to counter: counter 5 with
            // 2 saved gives 3, and with 7 saved gives 0.
            stat = (int)P[0]; onduring = P[1]; offduring = P[2]; electricstat = (int)P[3]; logicstat = (int)P[4]; lastlogicstat = (int)P[5]; dyncounter = counter - (uint)System.Math.Min(counter, P[6]);
            int index = 7;
            int length = R.getpersistendaralength(); R.setpersistentdata(P.Skip(index).Take(length).ToArray());
            if (R2 != null && P.Length > index + length) R2.setpersistentdata(P.Skip(index + length).Take(R2.getpersistendaralength()).ToArray());
   //fuer kontaktdebounce
            settime = SharpCircuit.Program_e.ges;

        }





    }
}
