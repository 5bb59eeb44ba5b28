/*
 * Represents a hydraulic motor as one resistor whose value comes from friction and displacement,
 * and derives a rotation speed from the current through it. Process reads the current solved in
 * the previous step before it replaces the resistance. The persistence methods store speed,
 * resistance and flux ahead of the resistor's data.
 */
using SharpCircuit;
using System;
using System.Linq;

namespace ValdaLor.src.hydraulic
{
    class hmotor
    {
        double disp;
        double friction;
        double load;
        public double rspeed;
        double resistance;
        double flux;
        public Resistor R;

        public hmotor(Circuit sim , double _disp , double _friction , double _load)
        {
            flux = 0;
            rspeed = 0;
            disp = _disp;
            friction = _friction;
            load = _load;
            R = sim.Create<Resistor>();
            R.resistance=SharpCircuit.src.hcste.REPSILON;
        }

        public Circuit.Lead leadin()
        {
            return R.leadIn;
        }

        public Circuit.Lead leadout()
        {
            return R.leadOut;
        }

        public void Process()
        {
            flux = R.getCurrent();
            // Depends only on friction and disp, so it gives the same value on every call.
            // Example: disp 0.01 scales to 10, 0.0015*10*10 = 0.15, and friction 3 gives a
            // resistance of 20.
            resistance = friction / (0.0015 * (disp*1000) * (disp*1000));

            R.resistance = resistance;
            rspeed = flux / disp;
            // Speeds with a magnitude below 1 are forced to zero. Example: flux 0.005 with disp
            // 0.01 gives 0.5, which is reported as 0.
            if (Math.Abs(rspeed) < 1)
            {
                rspeed = 0;
            }
        }
        public int getpersistendaralength()
        {
            int rval = 3 ;
            rval += R.getpersistendaralength();
            return rval;
        }
        public double[] getpersistentdata()
        {
            double[] P1;
            P1 = new double[] { rspeed, resistance, flux };

            var rp =  R.getpersistentdata();

            P1 = P1.Concat(rp).ToArray();
            return P1;
        }
         public void setpersistentdata(double[] P)
        {
            // Reads back in the order getpersistentdata wrote: speed, resistance, flux, then R's
            // block from index 3.
            rspeed = P[0];
            resistance=P[1];
            flux=P[2];
            int ptrarr = 3;
            int len =  R.getpersistendaralength();
            var rp = P.Skip(ptrarr).Take(len).ToArray();
            R.setpersistentdata(rp);
        }
    }


}
