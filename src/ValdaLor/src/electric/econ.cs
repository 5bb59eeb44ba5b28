/*
 * Models a contact driven only by its stat field. In model 5, a single resistor is set each step
 * to hcste.REPSILON_E when stat is nonzero and to hcste.RINF_E when stat is 0. Its persistent data
 * is stat followed by the resistor's data.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Collections.Generic;
using System.Linq;

namespace ValdaLor.src.electric {
    internal class econ {
        public Resistor R;
        public int stat;
        public int attachedconnum;
        public ein attachedcon;
        public uint num;
        public econ(ref Circuit sim, uint num, int _model, int _attachedconnum) {
            this.num = num;
            attachedconnum = _attachedconnum;

            if (_model == 5) {
                R = sim.Create<Resistor>();
                R.resistance = hcste.RINF_E;
                stat = 0;
            }
        }
        public void Process(double e, ref Circuit sim, ref List<SharpCircuit.Program_e.Y_ELM> yelms) {
            if (stat == 0) R.resistance = hcste.RINF_E;
            else R.resistance = hcste.REPSILON_E;
        }
        public int getpersistendaralength() {
            return (1 + R.getpersistendaralength());
        }
        public double[] getpersistentdata() {
            double[] a = { stat };
            double[] b = R.getpersistentdata();

            return a.Concat(b).ToArray();

        }
        public void setpersistentdata(double[] P) {
            stat = (int)P[0];
            // The resistor's block starts right after stat.
            int index = 1;
            int length = R.getpersistendaralength(); R.setpersistentdata(P.Skip(index).Take(length).ToArray());

        }

        /// <summary>
        /// The element's connection point is the resistor's output lead.
        /// </summary>
        public Circuit.Lead leadIn() { return R.leadOut; }
    }
}
