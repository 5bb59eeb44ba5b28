/*
 * Models a switchable element inside a SharpCircuit simulation, and the model value picks one of
 * two builds. Models 0 and 1 form a changeover from two resistors that share an input lead, and
 * Process sets their resistances from stat. Models 8 and 9 read the voltage drops across two ein
 * input resistors and drive a DC source with a value between the two, weighted by prc. leadOut
 * maps positions 0 to 2 onto simulator leads for wiring. The persistence methods flatten and
 * restore stat plus each child's data in one fixed order.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;
namespace ValdaLor.src.electric
{
    class edetect
    {
        /// <summary>
        /// Only 0, 1, 8 and 9 build any parts. Any other value leaves R, _in and dcv unset, so
        /// Process does nothing and leadOut returns null.
        /// </summary>
        public int model;
        private Resistor[] R;
        /// <summary>
        /// Selector for models 0 and 1: 1 routes the common lead to lead 1, 0 routes it to lead 2,
        /// and any other value opens both.
        /// </summary>
        public int stat;
        public double prc;
        public ein[] _in;
        private SharpCircuit.DCVoltageSource dcv;
        public edetect(ref Circuit sim, int _model)
        {
            model = _model;
            if (model == 0 || model == 1)
            {
                R = new Resistor[2];
                R[0] = sim.Create<Resistor>();
                R[0].resistance = hcste.RINF_E;
                R[1] = sim.Create<Resistor>();
                R[1].resistance = hcste.RINF_E;
                // Joining the two leadIn ends gives the common terminal exposed as position 0, and
                // each leadOut is a separate branch.
                sim.Connect(R[0].leadIn, R[1].leadIn);
                stat = 0;
            }
            if (model == 8 || model == 9)
            {
                dcv = sim.Create<SharpCircuit.DCVoltageSource>();
                // The positive lead is grounded and leadNeg becomes output position 2. It stays at
                // 0 until Process runs.
                sim.Connect(dcv.leadPos, sim.Create<Ground>().leadIn);
                dcv.maxVoltage = 0;

                _in = new ein[2];
                _in[0] = new ein(ref sim);
                // With leadOut grounded, the resistor's voltage delta follows the potential
                // applied at the exposed input lead.
                sim.Connect(_in[0].R.leadOut, sim.Create<Ground>().leadIn);
                _in[0].R.resistance = hcste.RINF_E / 1000;

                _in[1] = new ein(ref sim);
                sim.Connect(_in[1].R.leadOut, sim.Create<Ground>().leadIn);
                _in[1].R.resistance = hcste.RINF_E / 1000;
                prc = 0;
            }
        }
        public void Process(double es)
        {
            if (model == 0 || model == 1)
            {
                // stat 1 closes R[0] (REPSILON_E) and opens R[1] (RINF_E); stat 0 does the
                // reverse. Any other stat leaves both at RINF_E.
                if (stat == 1)
                {
                    R[0].resistance = hcste.REPSILON_E;
                }
                else
                {
                    R[0].resistance = hcste.RINF_E;

                }
                if (stat == 0)
                {
                    R[1].resistance = hcste.REPSILON_E;
                }
                else
                {
                    R[1].resistance = hcste.RINF_E;

                }
            }
            if (model == 8 || model == 9)
            {
                double v1 = _in[0].R.getVoltageDelta();
                double v2 = _in[1].R.getVoltageDelta();
                // Linear blend of the two readings. With v1 = 0, v2 = 24 and prc = 0.25, v = 0 +
                // 24 * 0.25 = 6. A prc of 0 gives v1 and a prc of 1 gives v2.
                double v = v1 + (v2 - v1) * prc;
                dcv.maxVoltage = v;
            }
        }
        public Circuit.Lead leadOut(int pos)
        {
            if (model == 0 || model == 1)
            {
                if (pos == 0)
                {
                    return R[0].leadIn;
                }
                if (pos == 1)
                {
                    return R[0].leadOut;
                }
                if (pos == 2)
                {
                    return R[1].leadOut;
                }
            }
            if (model == 8 || model == 9)
            {
                if (pos == 0)
                {
                    return _in[0].leadIn();
                }
                if (pos == 1)
                {
                    return _in[1].leadIn();
                }
                if (pos == 2)
                {
                    return dcv.leadNeg;
                }
            }

            // Reached for an unbuilt model or a position outside 0 to 2.
            return null;
        }
        /// <summary>
        /// Must equal the length of getpersistentdata for the same model, because parents slice
        /// their arrays with it: one slot for stat plus each child's length.
        /// </summary>
        public int getpersistendaralength()
        {
            int length = 1;
            if (model == 0 || model == 1)
            {
                length = length + R[0].getpersistendaralength();
                length = length + R[1].getpersistendaralength();
            }
            if (model == 8 || model == 9)
            {
                length = length + _in[0].getpersistendaralength();
                length = length + _in[1].getpersistendaralength();
                length = length + dcv.getpersistendaralength();
            }
            return length;
        }
        public double[] getpersistentdata()
        {
            double[] tab = { stat };
            if (model == 0 || model == 1)
            {
                double[] tr = R[0].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
                tr = R[1].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
            }
            if (model == 8 || model == 9)
            {
                double[] tr = _in[0].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
                tr = _in[1].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
                tr = dcv.getpersistentdata();
                tab = tab.Concat(tr).ToArray();
            }
            return tab;
        }
        public void setpersistentdata(double[] P)
        {
            // Reads the slices in the order getpersistentdata wrote them, advancing pepos by each
            // child's own length. P must hold at least getpersistendaralength values.
            stat = (int)P[0];
            int pepos = 1;
            int pelength;
            if (model == 0 || model == 1)
            {
                pelength = R[0].getpersistendaralength();
                R[0].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
                pelength = R[1].getpersistendaralength();
                R[1].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
            }
            if (model == 8 || model == 9)
            {
                pelength = _in[0].getpersistendaralength();
                _in[0].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
                pelength = _in[1].getpersistendaralength();
                _in[1].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
                pelength = dcv.getpersistendaralength();
                dcv.setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
            }
        }
    }

}
