/*
 * Implements combinational gates whose inputs are ein detectors and whose outputs are DC sources
 * switched between 0 and 24. The constructor creates ncontacts inputs and, depending on model,
 * either one output for gates combining all inputs or one output per input for per-line buffers
 * and inverters. getlead numbers leads differently for these two layouts. Each Process call first
 * updates every input's level and then recomputes the outputs. The class keeps no state beyond its
 * children, whose persisted data is concatenated in order.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;
namespace ValdaLor.src.electric
{
    class elogic
    {
        private int model;
        private int nin;
        private int nout;
        public ein[] _in;
        public SharpCircuit.DCVoltageSource[] _out;
        private int ncontacts;
        public elogic(ref Circuit sim, int _model,int _ncontacts)
        {
            ncontacts = _ncontacts;
            model = _model;
            // Models 2, 3, 8 and 9, and any unlisted value, get one output per input; all other
            // models get a single output.
            switch(model)
            {
                case 0:
                    nin = ncontacts;
                    nout = 1;
                    break;
                case 1:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 2:
                    nin = ncontacts;
                    nout = ncontacts;
                    break;

                case 3:
                    nin = ncontacts;
                    nout = ncontacts;
                    break;

                case 4:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 5:
                    nin = ncontacts;
                    nout = 1;
                    break;
                case 6:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 7:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 8:
                    nin = ncontacts;
                    nout = ncontacts;
                    break;

                case 9:
                    nin = ncontacts;
                    nout = ncontacts;
                    break;
                case 10:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 11:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 12:
                    nin = ncontacts;
                    nout = 1;
                    break;

                case 13:
                    nin = ncontacts;
                    nout = 1;
                    break;

                default:
                    nin = ncontacts;
                    nout = ncontacts;
                    break;

            }
            _in = new ein[nin];
            for(int i=0;i<nin;i++)
            {
                _in[i] = new ein(ref sim);
                // A 10000 resistor to ground, overriding ein's default.
                _in[i].R.resistance = 10000;
                sim.Connect(_in[i].R.leadOut, sim.Create<Ground>().leadIn);
            }
            _out = new SharpCircuit.DCVoltageSource[nout];
            for(int i=0;i<nout;i++)
            {
                _out[i] = sim.Create<SharpCircuit.DCVoltageSource>();
                // Positive lead grounded; leadNeg is the exposed output and stays at 0 until the
                // first Process.
                sim.Connect(_out[i].leadPos, sim.Create<Ground>().leadIn);
                _out[i].maxVoltage = 0;
            }
        }
        public SharpCircuit.Circuit.Lead getlead(int pos)
        {
            switch(model)
            {
                case 0:
                case 1:
                case 4:
                case 5:
                case 6:
                case 7:
                case 10:
                case 11:
                case 12:
                case 13:
                    // Single-output layout: inputs sit at 0 to nin-1 and the output at nin. With 3
                    // contacts, position 3 is the output.
                    if(pos<nin)
                    {
                        return _in[pos].R.leadIn;
                    }
                    else
                    {
                        return _out[pos - nin].leadNeg;
                    }
                default:
                    // Paired layout: even positions are inputs and odd positions are the outputs
                    // of the same line. Position 4 is _in[2] and position 5 is _out[2].
                    if ((pos & 1) == 0)
                    {
                        return _in[pos / 2].R.leadIn;
                    }
                    else
                    {
                        return _out[pos / 2].leadNeg;
                    }
            }
        }
        public void Process(double es)
        {
            // Inputs must update before the gate rules read their stat.
            for(int i=0;i<nin;i++)
            {
                _in[i].Process(es);
            }
            // Models outside 0 to 13 match no case, so their outputs keep their last voltage.
            switch (model)
            {
                case 2://wire
                case 8://wire sequence
                    // Each output copies its own input: high gives 24, low gives 0.
                    for (int i = 0; i < nin; i++)
                    {
                        bool rstat = true;
                        if(_in[i].stat==0)
                        {
                            rstat = false;
                        }
                        _out[i].maxVoltage = rstat ? 24 : 0;
                    }
                    break;

                case 3://not wire
                case 9://not wire sequence
                    // Per-line inverter: a high input gives 0 and a low one gives 24.
                    for (int i = 0; i < nin; i++)
                    {
                        bool rstat = true;
                        if (_in[i].stat == 0)
                        {
                            rstat = false;
                        }
                        _out[i].maxVoltage = rstat ? 0 : 24;
                    }
                    break;

                case 0:
                case 6:
                    {
                        // One low input makes the result false. With no inputs it stays true and
                        // the output is 24.
                        bool rstat = true;
                        for (int i = 0; i < nin; i++)
                        {
                            if (_in[i].stat == 0)
                            {
                                rstat = false;
                            }
                        }
                        _out[0].maxVoltage = rstat ? 24 : 0;
                    }
                    break;
                case 4:
                case 10:
                    {
                        // Same all-high test as above with the output levels swapped.
                        bool rstat = true;
                        for (int i = 0; i < nin; i++)
                        {
                            if (_in[i].stat == 0)
                            {
                                rstat = false;
                            }
                        }
                        _out[0].maxVoltage = rstat ? 0 : 24;
                    }
                    break;
                case 1:
                case 7:
                    {
                        // Any high input makes the result true.
                        bool rstat = false;
                        for (int i = 0; i < nin; i++)
                        {
                            if (_in[i].stat == 1)
                            {
                                rstat = true;
                            }
                        }
                        _out[0].maxVoltage = rstat ? 24 : 0;
                    }
                    break;

                case 12:
                case 13:
                    {
                        // Flips on each high input, so the result is true for an odd count. Inputs
                        // 1, 1, 0 give false and 1, 1, 1 give true.
                        bool rstat = false;
                        for (int i = 0; i < nin; i++)
                        {
                            if (_in[i].stat == 1)
                            {
                                rstat = !rstat;
                            }
                        }
                        _out[0].maxVoltage = rstat ? 24 : 0;
                    }
                    break;

                case 5:
                case 11:
                    {
                        // Any high input drives the output to 0; all low gives 24.
                        bool rstat = false;
                        for (int i = 0; i < nin; i++)
                        {
                            if (_in[i].stat == 1)
                            {
                                rstat = true;
                            }
                        }
                        _out[0].maxVoltage = rstat ? 0 : 24;
                    }
                    break;
            }
        }
        public int getpersistendaralength()
        {
            // Starts at 0 because this class stores nothing of its own. The sum must match
            // getpersistentdata's length.
            int length = 0;
            for(int i=0;i<nin;i++)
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
            double[] tab = new double[0];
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
            // Slices P in the order inputs then outputs, using each child's own length.
            int pepos = 0;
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
