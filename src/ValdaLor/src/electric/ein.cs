/*
 * Turns a simulated resistor into a digital input: Process averages the absolute power in R and
 * converts it to stat with hysteresis. Owners wire R's leadOut to ground and may change its
 * resistance after construction.
 */
using System;
using SharpCircuit;
using SharpCircuit.src;
using System.Linq;
namespace ValdaLor.src.electric
{
    class ein
    {
        public Resistor R;
        public int stat;
        public double filterelec;
        public int lastelectricstat;
        public int electricstat;
        public ein(ref Circuit sim)
        {
            R = sim.Create<Resistor>();
            R.resistance = hcste.RINF_E / 1000;
        }
        public void Process(double es)
        {
            lastelectricstat = electricstat;
            // Halves the gap to each new power reading. Readings of 0.008 starting from 0 give
            // 0.004, then 0.006.
            filterelec = (filterelec * 1 + System.Math.Abs(R.current * R.getVoltageDelta())) / 2;
            // Turns on above 0.005 and off below 0.004, so values in between keep the last state.
            // The example above turns on at the second call.
            if (electricstat == 0)
            {
                if (filterelec > 0.005)
                {
                    electricstat = 1;
                }
            }
            else
            {
                if (filterelec < 0.004)
                {
                    electricstat = 0;
                }
            }
            stat = electricstat;
        }
        public SharpCircuit.Circuit.Lead leadIn()
        {
            return R.leadIn;
        }
        public SharpCircuit.Circuit.Lead leadOut()
        {
            return R.leadOut;
        }
        public int getpersistendaralength()
        {
            int length = 4;
            length = length + R.getpersistendaralength();
            return length;
        }
        public double[] getpersistentdata()
        {
            double[] tab = { stat, electricstat,lastelectricstat,filterelec };
            double[] tr = R.getpersistentdata();
            tab = tab.Concat(tr).ToArray();
            return tab;
        }
        public void setpersistentdata(double[] P)
        {
            stat = (int)P[0];
            electricstat = (int)P[1];
            lastelectricstat = (int)P[2];
            filterelec = P[3];
            int pepos = 4;
            int pelength = R.getpersistendaralength();
            R.setpersistentdata(P.Skip(pepos).Take(pelength).ToArray());
            pepos = pepos + pelength;
        }


    }

}
