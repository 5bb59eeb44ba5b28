/*
 * Represents a hydraulic pump: a current source delivering its flow (L/min) from the inlet to the
 * outlet, and a relief path that returns the surplus to the reservoir ground once the outlet
 * reaches the set pressure (bar). The relief is a one-way path to a pressure source, so the solver
 * settles it within each step and the pump keeps no state of its own between steps.
 */
using SharpCircuit;

namespace ValdaLor.src.hydraulic
{
    class hsource
    {
        public CurrentSource Q;
        public DCVoltageSource V;
        public DiodeElm D;

        /// <summary>
        /// gnd is the reservoir the relief path returns to.
        /// </summary>
        public hsource(Circuit sim, double flow, double pressure, Ground gnd, uint userparam)
        {
            Q = sim.Create<CurrentSource>();
            Q.setname("pump flow (" + userparam + ")");
            Q.sourceCurrent = flow;
            V = sim.Create<DCVoltageSource>();
            V.setname("pump relief pressure (" + userparam + ")");
            V.maxVoltage = pressure;
            sim.Connect(V.leadPos, gnd.leadIn);
            D = sim.Create<DiodeElm>();
            D.setname("pump relief (" + userparam + ")");
            sim.Connect(D.leadIn, Q.leadOut);
            sim.Connect(D.leadOut, V.leadNeg);
        }

        public Circuit.Lead leadin()
        {
            return Q.leadIn;
        }

        public Circuit.Lead leadout()
        {
            return Q.leadOut;
        }

        public double leadin_volt()
        {
            return Q.lead_volt[0];
        }

        public double leadout_volt()
        {
            return Q.lead_volt[1];
        }

        /// <summary>
        /// Nothing is left to do after a step: the relief has settled inside the solve.
        /// </summary>
        public void Process(double ges)
        {
        }

        public double[] getpersistentdata()
        {
            return new double[0];
        }

        public void setpersistentdata(double[] P)
        {
        }
    }
}
