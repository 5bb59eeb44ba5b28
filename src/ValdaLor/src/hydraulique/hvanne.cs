/*
 * Models a two-way valve as one SharpCircuit resistor set to either hcste.RINF or hcste.REPSILON,
 * depending on the integer stat. The constructor creates the resistor and sets stat from the
 * initial state. Callers wire the valve through leadIn and LeadOut, change stat, then call Process
 * each step so the resistance follows stat. The persistence methods save and restore stat followed
 * by the resistor's own data, in one flat double array.
 */
using System.Linq;
using SharpCircuit;
using SharpCircuit.src;

namespace ValdaLor.src.hydraulique
{
    class hvanne
    {
        public Resistor[] R;
        public int stat;
        public int initialstat;

        public int model;

        public int laststat;

        public hvanne(Circuit sim,int _model,int _initialstat)
        {
           model=_model;
            // Only model 0 creates a resistor here. R[0] starts at hcste.RINF whatever the initial
            // state, and the first Process call brings it in line with stat.
            if (model == 0)
            {
                R = new Resistor[1];
                R[0] = sim.Create<Resistor>();
                R[0].resistance =hcste.RINF;
            }
            initialstat = _initialstat;
            switch (model)
            {
                case 0:
                    stat = _initialstat;
                    break;
                default:
                    stat = _initialstat;
                    break;
            }
            laststat = stat;
        }
        public static uint maxcontacts = 128;

        public Circuit.Lead leadIn(int pos)
        {
            return R[pos].leadIn;
        }

        public Circuit.Lead LeadOut(int pos)
        {
            return R[pos].leadOut;
        }

        public void Process(double es)
        {
            double rinf = hcste.RINF;
            double reps = hcste.REPSILON;
            switch (model)
            {
                default:
                    // vanne 2 voies	
                    if (stat == 0)
                    {
                        for (int j = 0; j < 1; j++)
                        {
                            R[j].resistance = rinf;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 1; j++)
                        {
                            R[j].resistance = reps;
                        }
                    }
                    break;
            }
            if (laststat != stat)
            {
                laststat = stat;
            }
        }

        
        /// <summary>
        /// Must match what getpersistentdata writes: one slot for stat, then the resistor's own
        /// block.
        /// </summary>
        public int getpersistendaralength()
        {
            int rval = 1 ;
            rval += R[0].getpersistendaralength();
            return rval;
        }
        public double[] getpersistentdata()
        {
            double[] P;
            P = new double[] { stat };
             for (int j = 0; j < 1; j++)
            {
                var rp = R[j].getpersistentdata();

                P = P.Concat(rp).ToArray();
            }
            return P;
        }
         public void setpersistentdata(double[] P)
        {
            // The layout is [stat, R[0] data...]. stat is truncated back to int, and the resistor
            // block is taken from index 1 with the length that R reports.
            stat = (int)P[0];

            int ptrarr = 1;
            for (int j = 0; j < 1; j++)
            {
                int len = R[0].getpersistendaralength();
              
                var rp = P.Skip(ptrarr).Take(len).ToArray();
                R[j].setpersistentdata(rp);
                ptrarr = ptrarr+len;
             
            }

        }
    }
}
