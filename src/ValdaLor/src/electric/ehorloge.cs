/*
 * Drives one DC-source output with a signal timed from Program_e.ges. Model 0 toggles a square
 * wave, and model 1 plays the low 16 bits of motif one bit per step. Process compares the value
 * elapsed since lastgtime with the step length and resets lastgtime at each change.
 */
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;
namespace ValdaLor.src.electric
{
    class ehorloge
    {
        private int model;
        public SharpCircuit.DCVoltageSource _out;
        public double lastgtime;
        public double freq;
        public int stat;
        public uint motif;
        public int mpos;
        public ehorloge(ref Circuit sim, int _model, double _freq,uint _motif)
        {
            model = _model;
            freq = _freq;
            motif = _motif;
            _out = sim.Create<SharpCircuit.DCVoltageSource>();
            sim.Connect(_out.leadPos, sim.Create<Ground>().leadIn);
            _out.maxVoltage = 0;
            lastgtime = Program_e.ges;
            // Counts from 16 down to 1, so model 1 reads bits 15 down to 0 before wrapping.
            mpos = 16;
            stat = 0;
        }
        public void Process(double es)
        {
            switch (model)
            {
                case 0:
                    // Toggles every freq/2, so one full cycle spans freq. With freq 2 the level
                    // flips each time 1 has passed.
                    if ((Program_e.ges - lastgtime) >= freq / 2)
                    {
                        stat = 1 - stat;
                        lastgtime = Program_e.ges;
                    }

                    _out.maxVoltage = stat == 1 ? 24 : 0;
                    break;

                case 1:
                    if ((Program_e.ges - lastgtime) >= 1.5)
                    {
                        // Every 1.5 reads bit mpos-1. With motif 0x8000, the first step gives 1
                        // and the next 15 give 0, and then mpos wraps to 16.
                        stat = (motif & (1 << (mpos - 1))) == 0 ? 0 : 1;
                        mpos--;
                        if (mpos == 0)
                        {
                            mpos = 16;
                        }
                        lastgtime = Program_e.ges;
                    }
                    _out.maxVoltage = stat == 1 ? 24 : 0;
                    break;
            }
        }
        /// <summary>
        /// There is a single output, so pos is ignored.
        /// </summary>
        public SharpCircuit.Circuit.Lead getlead(int pos)
        {
            return _out.leadNeg;
        }
        public int getpersistendaralength()
        {
            int length = 2;
            length = length + _out.getpersistendaralength();
            return length;
        }
        public double[] getpersistentdata()
        {
            double[] tab = { mpos, lastgtime };
            double[] tr = _out.getpersistentdata();
            tab = tab.Concat(tr).ToArray();
            return tab;
        }
        public void setpersistentdata(double[] P)
        {
            int pepos = 2;
            mpos = (int)P[0];
            lastgtime = P[1];
            int pelength = _out.getpersistendaralength();
            _out.setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
            pepos = pepos + pelength;
        }


    }

}
