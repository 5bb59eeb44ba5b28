/*
 * Implements bistable logic elements driven by simulated voltages. Each ein input decides whether
 * its line is high, and Process updates the stored bit stat1 by the rule for the model. Two DC
 * sources then drive complementary outputs of 0 or 24. Models 0 and 3 react to levels, while
 * models 1, 2, 4 and 5 react to a rising edge remembered in lastclockstat. getlead numbers inputs
 * first and outputs after. The persistence methods save stat1, lastclockstat and every child's
 * data in a fixed order so that a state can be restored.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;
namespace ValdaLor.src.electric
{
    class eflipflop
    {
        /// <summary>
        /// Chooses the input count and the update rule. Values outside 0 to 5 leave nin and nout at
        /// 0, so no parts are created.
        /// </summary>
        private int model;
        private int nin;
        private int nout;
        /// <summary>
        /// Stored bit: 1 drives _out[0] to 24 and _out[1] to 0, and 0 does the reverse.
        /// </summary>
        private int stat1;
        /// <summary>
        /// Previous clock level, compared on each Process call to detect a 0 to 1 transition. In
        /// model 3 it instead records whether both inputs were high.
        /// </summary>
        private int lastclockstat;
        public ein[] _in;
        public SharpCircuit.DCVoltageSource[] _out;
        public eflipflop(ref Circuit sim, int _model)
        {
            model = _model;
            switch (model)
            {
                case 0:
                    nin = 2;
                    nout = 2;
                    stat1 = 0;
                    break;
                case 1:
                    nin = 3;
                    nout = 2;
                    stat1 = 0;
                    lastclockstat = 0;
                    break;
                case 2:
                    nin = 2;
                    nout = 2;
                    stat1 = 0;
                    lastclockstat = 0;
                    break;
                case 3:
                    nin = 2;
                    nout = 2;
                    stat1 = 0;
                    lastclockstat = 0;
                    break;
                case 4:
                    nin = 3;
                    nout = 2;
                    stat1 = 0;
                    lastclockstat = 0;
                    break;
                case 5:
                    nin = 1;
                    nout = 2;
                    stat1 = 0;
                    lastclockstat = 0;
                    break;
            }
            _in = new ein[nin];
            for (int i = 0; i < nin; i++)
            {
                _in[i] = new ein(ref sim);
                // Each input is a 10000 resistor to ground, replacing the value set by ein's
                // constructor. ein.Process thresholds the power it dissipates.
                _in[i].R.resistance = 10000;
                sim.Connect(_in[i].R.leadOut, sim.Create<Ground>().leadIn);
            }
            _out = new SharpCircuit.DCVoltageSource[nout];
            for (int i = 0; i < nout; i++)
            {
                _out[i] = sim.Create<SharpCircuit.DCVoltageSource>();
                // Positive lead grounded; leadNeg is the output exposed by getlead and starts at
                // 0.
                sim.Connect(_out[i].leadPos, sim.Create<Ground>().leadIn);
                _out[i].maxVoltage = 0;
            }
        }
        /// <summary>
        /// Positions 0 to nin-1 are input leads and nin, nin+1 are the outputs. For example, model
        /// 1 (nin 3) maps position 4 to _out[1].
        /// </summary>
        public SharpCircuit.Circuit.Lead getlead(int pos)
        {
            if (pos < nin)
            {
                return _in[pos].R.leadIn;
            }
            else
            {
                return _out[pos - nin].leadNeg;
            }
        }
        public void Process(double es)
        {
            // Inputs are updated first so that every rule below sees this step's levels.
            for (int i = 0; i < nin; i++)
            {
                _in[i].Process(es);
            }
            switch (model)
            {
                case 0:
                    // Set/reset by level: input 0 alone sets, input 1 alone resets, and both or
                    // neither keep stat1.
                    if (_in[0].stat == 1 && _in[1].stat == 0)
                    {
                        stat1 = 1;
                    }
                    if (_in[0].stat == 0 && _in[1].stat == 1)
                    {
                        stat1 = 0;
                    }
                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }
                    break;
                case 1:
                    // Acts only on the call where input 1 goes from 0 to 1. Then input 0 alone
                    // sets and input 2 alone resets; other combinations hold.
                    if (_in[1].stat == 1 && lastclockstat == 0)
                    {
                        if (_in[0].stat == 1 && _in[2].stat == 0)
                        {
                            stat1 = 1;
                        }
                        if (_in[0].stat == 0 && _in[2].stat == 1)
                        {
                            stat1 = 0;
                        }
                    }
                    // Updated on every call, even without an edge, so a clock held high triggers
                    // only once.
                    lastclockstat = _in[1].stat;
                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }
                    break;
                case 2:
                    // A rising edge on input 1 copies input 0 into stat1.
                    if (_in[1].stat == 1 && lastclockstat == 0)
                    {
                        if (_in[0].stat == 1)
                        {
                            stat1 = 1;
                        }
                        if (_in[0].stat == 0)
                        {
                            stat1 = 0;
                        }
                    }
                    lastclockstat = _in[1].stat;
                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }
                    break;
                case 3:
                    if (_in[0].stat == 1 && _in[1].stat == 0)
                    {
                        stat1 = 1;
                    }
                    if (_in[0].stat == 0 && _in[1].stat == 1)
                    {
                        stat1 = 0;
                    }
                    // Both inputs high toggles stat1 once on entering that state. For example,
                    // with stat1 0 and both inputs going high, it becomes 1; on the next call both
                    // are still high and lastclockstat is 1, so it stays 1.
                    if (_in[0].stat == 1 && _in[1].stat == 1 && lastclockstat == 0)
                    {
                        stat1 = (1 - stat1);
                    }
                    lastclockstat = _in[0].stat == 1 && _in[1].stat == 1 ? 1 : 0;
                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }
                    break;
                case 4:
                    // On a rising edge of input 1, input 0 alone sets, input 2 alone resets, and
                    // both together toggle.
                    if (_in[1].stat == 1 && lastclockstat == 0)
                    {
                        if (_in[0].stat == 1 && _in[2].stat == 0)
                        {
                            stat1 = 1;
                        }
                        if (_in[0].stat == 0 && _in[2].stat == 1)
                        {
                            stat1 = 0;
                        }
                        if (_in[0].stat == 1 && _in[2].stat == 1)
                        {
                            stat1 = (1 - stat1);
                        }
                    }
                    lastclockstat = _in[1].stat;

                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }

                    break;

                case 5:
                    // Each rising edge on the only input toggles stat1, so the outputs change at
                    // half the input's edge rate.
                    if (_in[0].stat == 1 && lastclockstat == 0)
                    {
                        stat1 = (1 - stat1);
                    }
                    lastclockstat = _in[0].stat;
                    if (stat1 == 1)
                    {
                        _out[0].maxVoltage = 24;
                        _out[1].maxVoltage = 0;
                    }
                    else
                    {
                        _out[0].maxVoltage = 0;
                        _out[1].maxVoltage = 24;
                    }
                    break;

            }

        }
        public int getpersistendaralength()
        {
            // Two slots for stat1 and lastclockstat, then each child's length. The total must
            // match getpersistentdata's layout.
            int length = 2;
            for (int i = 0; i < nin; i++)
            {
                length = length + _in[i].getpersistendaralength();
            }
            for (int i = 0; i < nout; i++)
            {
                length = length + _out[i].getpersistendaralength();
            }
            return length;
        }
        public double[] getpersistentdata()
        {
            double[] tab = { stat1, lastclockstat };
            for (int i = 0; i < nin; i++)
            {
                double[] tr = _in[i].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
            }
            for (int i = 0; i < nout; i++)
            {
                double[] tr = _out[i].getpersistentdata();
                tab = tab.Concat(tr).ToArray();
            }
            return tab;
        }
        public void setpersistentdata(double[] P)
        {
            stat1 = (int)P[0];
            lastclockstat = (int)P[1];
            // Children start at index 2, inputs first and then outputs, matching
            // getpersistentdata. Each slice length comes from the child itself.
            int pepos = 2;
            int pelength;
            for (int i = 0; i < nin; i++)
            {
                pelength = _in[i].getpersistendaralength();
                _in[i].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
            }
            for (int i = 0; i < nout; i++)
            {
                pelength = _out[i].getpersistendaralength();
                _out[i].setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
                pepos = pepos + pelength;
            }
        }
    }

}
