/*
 * Represents a hydraulic pump: a current source delivering its flow (L/min) from the inlet to the
 * outlet, and a relief path that returns the surplus to the reservoir ground once the outlet
 * reaches the set pressure (bar). The relief is a one-way path to a pressure source behind a
 * valve that Process opens after a step whose outlet was above the setting and closes after one
 * below it (its state is the pump's persistent data): a closed circuit takes the pump's flow for
 * one step, as the cylinders read it to see that they are fed, before the relief opens.
 */
using SharpCircuit;
using SharpCircuit.src;

namespace ValdaLor.src.hydraulic
{
    class hsource
    {
        public CurrentSource Q;
        public DCVoltageSource V;
        public DiodeElm D;
        public Resistor R;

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
            R = sim.Create<Resistor>();
            R.setname("pump relief valve (" + userparam + ")");
            R.resistance = hcste.RINF;
            sim.Connect(R.leadIn, Q.leadOut);
            sim.Connect(D.leadIn, R.leadOut);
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

        public void Process(double ges)
        {
            R.resistance = leadout_volt() > V.maxVoltage ? hcste.REPSILON : hcste.RINF;
        }

        public double[] getpersistentdata()
        {
            return R.getpersistentdata();
        }

        public void setpersistentdata(double[] P)
        {
            R.setpersistentdata(P);
        }
    }
}
