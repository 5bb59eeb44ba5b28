/*
 * Simulates a two-way contact as a pair of resistors: for model 2, Process sets one branch near
 * zero and the other near infinite resistance according to stat. Callers set stat, then call
 * Process before the next circuit step. The persistence methods save stat and both resistors.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;

namespace ValdaLor.src.electric
{
    class esensor
    {
        int model;

        public int stat;

        /// <summary>
        /// Created only for model 2; for other models it stays null.
        /// </summary>
        public SharpCircuit.Resistor[] R;

        public esensor(Circuit sim, int _model)
        {
            model = _model;

            if (model == 2)
            {
                R = new SharpCircuit.Resistor[2];
                R[0] = sim.Create<SharpCircuit.Resistor>();
                R[0].resistance = SharpCircuit.src.hcste.RINF_E;
                R[1] = sim.Create<SharpCircuit.Resistor>();
                R[1].resistance = SharpCircuit.src.hcste.RINF_E;
                // Both leadIn ends are joined as the common terminal, so the two leadOut ends are
                // the alternative outputs.
                sim.Connect(R[0].leadIn, R[1].leadIn);
                stat = 0;
            }
        }

        public SharpCircuit.Circuit.Lead leadIn(int pos)
        {
            return R[pos].leadIn;
        }

        public SharpCircuit.Circuit.Lead LeadOut(int pos)
        {
            return R[pos].leadOut;
        }

        public void Process(double es)
        {
            if (model == 2)
            { 
                // stat 0 connects the common terminal to R[1]'s output, and any other value
                // connects it to R[0]'s output. Until the first call both branches stay at
                // near-infinite resistance.
                if (stat == 0)
                {
                    R[0].resistance = SharpCircuit.src.hcste.RINF_E;
                    R[1].resistance = SharpCircuit.src.hcste.REPSILON_E;

                }
                else
                {
                    R[1].resistance = SharpCircuit.src.hcste.RINF_E;
                    R[0].resistance = SharpCircuit.src.hcste.REPSILON_E;
                }
            }
        }

        public int getpersistendaralength()
        {
            return 1 + R[0].getpersistendaralength() + R[1].getpersistendaralength();
        }

        /// <summary>
        /// Layout is [stat, R[0] data..., R[1] data...], matched by setpersistentdata and
        /// getpersistendaralength.
        /// </summary>
        public double[] getpersistentdata()
        {
            double[] D0 = { stat };
            double[] D1 = R[0].getpersistentdata();
            double[] D2 = D0.Concat(D1).ToArray();
            double[] D3 = R[1].getpersistentdata();
            return D2.Concat(D3).ToArray();
        }

        public void setpersistentdata(double[] P)
        {
            stat = (int)P[0];
            int posp = 1;
            int l = R[0].getpersistendaralength(); R[0].setpersistentdata(P.Skip(posp).Take(l).ToArray()); posp += l;
            l = R[1].getpersistendaralength(); R[1].setpersistentdata(P.Skip(posp).Take(l).ToArray()); posp += l;
        }
    }
}
