/*
 * Drives four DC voltage outputs from the low four bits of val, each either 0 or 24 V, and saves
 * val as its only state.
 */
using SharpCircuit;

namespace ValdaLor.src.electric
{
    class ercodcs
    {
        public DCVoltageSource[] _out;

        public int model ;

        public uint val;

        public ercodcs(ref Circuit sim, int _model, uint _val)
        {
            val = _val;
            model = _model;           

            _out = new DCVoltageSource[4];
            for (int i = 0; i < 4; i++)
            {
                _out[i] = sim.Create<SharpCircuit.DCVoltageSource>();
                // Each source's positive lead goes to its own ground, so the negative lead
                // returned by leadOut is the output.
                sim.Connect(_out[i].leadPos, sim.Create<SharpCircuit.Ground>().leadIn);
                _out[i].maxVoltage = 0;
            }
        }

        public void Process(double es)
        {
            // Example: val 5 (binary 0101) sets outputs 0 and 2 to 24 and outputs 1 and 3 to 0;
            // higher bits are ignored. Outputs stay at 0 until the first call.
            _out[0].maxVoltage = ((val & 0x01) == 0)? 0 : 24;
            _out[1].maxVoltage = ((val & 0x02) == 0)? 0 : 24;
            _out[2].maxVoltage = ((val & 0x04) == 0) ? 0 : 24;
            _out[3].maxVoltage = ((val & 0x08) == 0) ? 0 : 24;
        }


        public SharpCircuit.Circuit.Lead leadOut(int pos)
        {
            return _out[pos].leadNeg;
        }



        public int getpersistendaralength()
        {
            return 1;
        }

        public double[] getpersistentdata()
        {
            double[] D = { val };
            return D;
        }

        public void setpersistentdata(double[] P)
        {
            val = (uint)P[0];
        }
    }
}
