/*
 * Models either a 4-bit binary counter (model 0) or a preset pulse counter (models 1 to 4). It is
 * built from ein inputs with grounded resistors and DC voltage sources with grounded positive
 * leads, whose maxVoltage is switched between 0 and 24. Process updates the inputs and detects
 * rising edges against the state saved on the previous call, then sets the outputs. Model 0 uses
 * r0, clk and outA to outD; the other models use pulse, reset, outtrue and, for models 3 and 4,
 * outfalse. Persistent data follows the same split.
 */
using SharpCircuit;
using System.Linq;

namespace ValdaLor.src.electric {
    //zaehlerschaltung ecpt
    //model
    //    0 4 bit binary counter with reset     inputs r0 clk, outputs D C B A
    //
    //    flipflop
    //    1 counts pulses up, output true when pred is reached, reset sets the counter to 0
    //    2 counts pulses down from pred, output true at 0, reset sets the counter to pred
    //    3 like 1 with an additional inverted output
    //    4 like 2 with an additional inverted output


    /// <summary>
    /// counter and flip flop
    /// </summary>
    internal class ecpt {

        public ein reset, pulse;
        public uint pred, count;
        public int model;
        public DCVoltageSource outtrue, outfalse;
        public ein r0, clk;
        public DCVoltageSource outA, outB, outC, outD;
        public int lastclkstat;
        uint asinum;
        public ecpt(ref Circuit sim, int _model, uint _pred, uint asinum) {
            this.asinum = asinum;            
            model = _model;
            pred = _pred;
            // Model 0 returns early, so reset, pulse, outtrue and outfalse stay null for it, and
            // the model 0 fields stay null for the other models.
            if (model == 0) {
                r0 = new ein(ref sim);
                sim.Connect(r0.R.leadOut, sim.Create<Ground>().leadIn);
                clk = new ein(ref sim);
                sim.Connect(clk.R.leadOut, sim.Create<Ground>().leadIn);
                outA = sim.Create<DCVoltageSource>();
                sim.Connect(outA.leadPos, sim.Create<Ground>().leadIn);
                outA.maxVoltage = 0;
                outB = sim.Create<DCVoltageSource>();
                sim.Connect(outB.leadPos, sim.Create<Ground>().leadIn);
                outB.maxVoltage = 0;
                outC = sim.Create<DCVoltageSource>();
                sim.Connect(outC.leadPos, sim.Create<Ground>().leadIn);
                outC.maxVoltage = 0;
                outD = sim.Create<DCVoltageSource>();
                sim.Connect(outD.leadPos, sim.Create<Ground>().leadIn);
                outD.maxVoltage = 0;
                count = 0;
                return;
            }
            reset = new ein(ref sim);
            sim.Connect(reset.R.leadOut, sim.Create<Ground>().leadIn);
            pulse = new ein(ref sim);
            sim.Connect(pulse.R.leadOut, sim.Create<Ground>().leadIn);

            outtrue = sim.Create<DCVoltageSource>();
            outtrue.maxVoltage = 0;
            sim.Connect(outtrue.leadPos, sim.Create<Ground>().leadIn);
            if (model == 3 || model == 4) {
                outfalse = sim.Create<DCVoltageSource>();
                // outfalse starts at 24 and outtrue at 0, matching the initial outstat of 0.
                outfalse.maxVoltage = 24;
                sim.Connect(outfalse.leadPos, sim.Create<Ground>().leadIn);
            }


            // Down counters (2 and 4) start loaded with pred; up counters start at 0.
            if (model == 2 | model == 4) { count = pred; } else { count = 0; }
        }

        /// <summary>
        /// Model 0 maps pos 0 to r0 and 1 to clk and returns null for any other pos; the other
        /// models map 0 to pulse and anything else to reset.
        /// </summary>
        public Circuit.Lead leadIn(int pos) {
            if (model == 0) {
                switch (pos) {
                    case 0: return r0.R.leadIn;
                    case 1: return clk.R.leadIn;
                    default: return null;
                }
            }
            else {
                if (pos == 0) return pulse.R.leadIn;
                else return reset.R.leadIn;
            }
        }
        /// <summary>
        /// Model 0 outputs run from the high bit: pos 0 is D (8) down to pos 3, which is A (1). The
        /// other models give outtrue for 0 and outfalse for anything else; outfalse exists only in
        /// models 3 and 4.
        /// </summary>
        public Circuit.Lead leadOut(int pos) {
            if (model == 0) {
                switch (pos) {
                    case 0: return outD.leadNeg;
                    case 1: return outC.leadNeg;
                    case 2: return outB.leadNeg;
                    case 3: return outA.leadNeg;
                    default: return null;
                }
            }
            else {
                if (pos == 0) return outtrue.leadNeg;
                else return outfalse.leadNeg;
            }
        }
     
        /// <summary>
        /// lastpulsestat holds pulse.stat from the previous call for edge detection; outstat is the
        /// output state, 1 meaning the target was reached.
        /// </summary>
        private int lastpulsestat;
        private int outstat;

        public void Process(double es) {

            if (model == 0) {
                r0.Process(es);
                clk.Process(es);

                // Reset is checked before the clock edge, so a rising clk during reset leaves
                // count at 1; count wraps from 15 to 0.
                if (r0.stat == 1) { count = 0; }
                if (clk.stat == 1 && lastclkstat == 0) {
                    count++; if (count == 16) count = 0;
                }
                // Each output mirrors one bit of count: count 13 (1101) puts 24 on D, C and A and
                // 0 on B.
                outA.maxVoltage = (count & 1) == 0 ? 0 : 24;
                outB.maxVoltage = (count & 2) == 0 ? 0 : 24;
                outC.maxVoltage = (count & 4) == 0 ? 0 : 24;
                outD.maxVoltage = (count & 8) == 0 ? 0 : 24;
                lastclkstat = clk.stat;
                return;
            }
            pulse.Process(es);
            reset.Process(es);

            if (model == 1 || model == 3) {
                // Counts rising edges of pulse and clamps at pred. With pred 3 the third edge sets
                // outstat to 1, and pred 0 makes the output 1 from the first call.
                if (pulse.stat == 1 && lastpulsestat == 0) { count++; }
                if (count >= pred) { count = pred; outstat = 1; }   // Schaltung Counter is there
                if (count < pred) { outstat = 0; }
                // Reset leaves count at 0 after these two assignments, but outstat was decided
                // above, so the outputs follow the reset only on the next call.
                if (reset.stat == 1) { count = pred; }
                if (reset.stat == 1) { count = 0; }
                if (outstat == 1) {
                    outtrue.maxVoltage = 24;
                    if (model == 3) outfalse.maxVoltage = 0;
                }
                else {
                    outtrue.maxVoltage = 0;
                    if (model == 3) outfalse.maxVoltage = 24;
                }
            }
            if (model == 2 || model == 4) {
                // The count > 0 guard stops the unsigned count from wrapping to its maximum value.
                if (pulse.stat == 1 && lastpulsestat == 0 && count > 0) { count--; }
                // counter decrements, if count=0 pulse will remain counter 0
                if (count == 0) outstat = 1; // counter is 0
                if (count > 0) outstat = 0;
                // Reset reloads pred after outstat was set, so with pred above 0 the output
                // returns to 0 on the next call.
                if (reset.stat == 1) { count = pred; }
                if (outstat == 1) {
                    outtrue.maxVoltage = 24;
                    if (model == 4) outfalse.maxVoltage = 0;
                }
                else {
                    outtrue.maxVoltage = 0;
                    if (model == 4) outfalse.maxVoltage = 24;
                }
            }
            // Saved after both branches, so the next call reacts only to a 0-to-1 change of pulse.
            lastpulsestat = pulse.stat;
        }

        //persistent data

        public int getpersistendaralength() {
            if (model == 0) {
                // Counts two scalars (count, lastclkstat) plus the six parts. The other models
                // count three scalars plus pulse, reset, outtrue and, in models 3 and 4, outfalse.
                return (2 + r0.getpersistendaralength() + clk.getpersistendaralength() + outA.getpersistendaralength() + outB.getpersistendaralength() + outC.getpersistendaralength() + outD.getpersistendaralength());
            }
            else {
                int i = (3 + pulse.getpersistendaralength() + reset.getpersistendaralength() + outtrue.getpersistendaralength());
                if (model == 3 || model == 4) { i += outfalse.getpersistendaralength(); }
                return i;
            }
        }

        public double[] getpersistentdata() {
            if (model == 0) {
                double[] a = { count, lastclkstat };
                double[] b = r0.getpersistentdata();
                double[] c = clk.getpersistentdata();
                double[] d = outA.getpersistentdata();
                double[] e = outB.getpersistentdata();
                double[] f = outC.getpersistentdata();
                double[] g = outD.getpersistentdata();
                return a.Concat(b).ToArray().Concat(c).ToArray().Concat(d).ToArray().Concat(e).ToArray().Concat(f).ToArray().Concat(g).ToArray();
            }
            else {
                double[] a = new double[3];
                // The scalars are count, lastpulsestat and pulse.stat. The parts follow in the
                // order reset, pulse, outtrue, outfalse, which setpersistentdata reads back in the
                // same order.
                a[0] = count; a[1] = lastpulsestat; a[2] = pulse.stat;
                double[] b = reset.getpersistentdata();
                double[] c = pulse.getpersistentdata();
                double[] d = outtrue.getpersistentdata();

                a = a.Concat(b).ToArray();
                a = a.Concat(c).ToArray();
                a = a.Concat(d).ToArray();

                if (model == 3 || model == 4) { a = a.Concat(outfalse.getpersistentdata()).ToArray(); }
                return a;
            }

        }
        public void setpersistentdata(double[] P) {
            if (model == 0) {
                count = (uint)P[0];
                lastclkstat = (int)P[1];
                int index = 2;int length;
                length = r0.getpersistendaralength(); r0.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length; length = clk.getpersistendaralength(); clk.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length; length = outA.getpersistendaralength(); outA.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length; length = outB.getpersistendaralength(); outB.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length; length = outC.getpersistendaralength(); outC.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length; length = outD.getpersistendaralength(); outD.setpersistentdata(P.Skip(index).Take(length).ToArray());
                index += length;

            }
            else {
               
                count = (uint)P[0];
                lastpulsestat = (int)P[1];
                // pulse.stat is restored here, before pulse's own data is applied further down.
                pulse.stat = (int)P[2];
                int rindex = 3; int rlength;
                rlength = reset.getpersistendaralength(); reset.setpersistentdata(P.Skip(rindex).Take(rlength).ToArray());
                rindex += rlength;

                rlength = pulse.getpersistendaralength(); pulse.setpersistentdata(P.Skip(rindex).Take(rlength).ToArray()); rindex += rlength;
                rlength = outtrue.getpersistendaralength(); outtrue.setpersistentdata(P.Skip(rindex).Take(rlength).ToArray()); rindex += rlength;


                if (model == 3 || model == 4) {
                    rlength = outfalse.getpersistendaralength(); outfalse.setpersistentdata(P.Skip(rindex).Take(rlength).ToArray());
                }

            }
        }
    }
}
