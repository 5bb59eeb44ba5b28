/*
 * Represents a hydraulic pump: a current source delivering its flow from the inlet to the outlet,
 * and a relief path that returns the surplus to the reservoir ground once the outlet reaches the
 * set pressure. Process opens the relief when the outlet pressure exceeds the setting and closes
 * it when the circuit takes more than the pump delivers. The persistence methods store the relief
 * state.
 */
using SharpCircuit;
using SharpCircuit.src;

namespace ValdaLor.src.hydraulic
{
    class hsource
    {
        double pressure;
        int relief;
        public CurrentSource Q;
        public DCVoltageSource V;
        public Resistor R;

        /// <summary>
        /// flow in L/min, pressure in bar; gnd is the reservoir the relief path returns to.
        /// </summary>
        public hsource(Circuit sim, double flow, double _pressure, Ground gnd, uint userparam)
        {
            pressure = _pressure;
            Q = sim.Create<CurrentSource>();
            Q.setname("pump flow (" + userparam + ")");
            Q.sourceCurrent = flow;
            V = sim.Create<DCVoltageSource>();
            V.setname("pump relief pressure (" + userparam + ")");
            V.maxVoltage = pressure;
            sim.Connect(V.leadPos, gnd.leadIn);
            R = sim.Create<Resistor>();
            R.setname("pump relief (" + userparam + ")");
            sim.Connect(R.leadIn, Q.leadOut);
            sim.Connect(R.leadOut, V.leadNeg);
            R.resistance = hcste.RINF;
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
            if (relief == 0 && leadout_volt() > pressure) relief = 1;
            else if (relief == 1 && R.getCurrent() < 0) relief = 0;
            R.resistance = relief == 1 ? hcste.REPSILON : hcste.RINF;
        }

        public double[] getpersistentdata()
        {
            return new double[] { relief };
        }

        public void setpersistentdata(double[] P)
        {
            relief = (int)P[0];
            R.resistance = relief == 1 ? hcste.REPSILON : hcste.RINF;
        }
    }
}
