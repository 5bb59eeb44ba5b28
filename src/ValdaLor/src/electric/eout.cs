/*
 * Models one two-terminal part, chosen by model: a resistive load with a 0–255 status, a
 * voltmeter, an ammeter, a capacitor or an inductor. Callers wire it through leadin and leadout,
 * call Process after each circuit step so stat follows the latest solution, and can read raw
 * values through getmeasure.
 */
using SharpCircuit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdaLor.src.electric
{
    class eout
    {
        int model;
        public double stat;

        public SharpCircuit.Resistor R;

        /// <summary>
        /// Power in the resistor, averaged half and half with its previous value each step.
        /// </summary>
        double filterelec;

        public List<double> measure;
        double elapsed;

        public SharpCircuit.CapacitorElm cap;
        public SharpCircuit.InductorElm ind;

        /// <summary>
        /// r is the resistance for load models, the capacitance for model 9 and the inductance for
        /// model 10. A resistor is created for every model.
        /// </summary>
        public eout(Circuit sim, int _model, double r)
        {
            elapsed = 0;

            R = sim.Create<SharpCircuit.Resistor>();

            model = _model;
            switch (model)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 5:
                case 7:
                case 8:
                    R.resistance = r;
                    break;
                case 3:
                    measure = new List<double>();
                    // Model 3 uses a near-infinite resistance so it draws almost no current, and
                    // model 6 a near-zero one so it drops almost no voltage.
                    R.resistance = SharpCircuit.src.hcste.RINF_E;
                    break;
                case 6:
                    measure = new List<double>();
                    R.resistance = SharpCircuit.src.hcste.REPSILON_E;
                    break;
                case 9:
                    cap = sim.Create<SharpCircuit.CapacitorElm>();
                    cap.capacitance = r;
                    break;
                case 10:
                    ind = sim.Create<SharpCircuit.InductorElm>();
                    ind.inductance = r;
                    break;
            }
        }

        public SharpCircuit.Circuit.Lead leadin()
        {
            if (model == 9) return cap.leadIn;
            if (model == 10) return ind.leadIn;           
            return R.leadIn;
        }

        public SharpCircuit.Circuit.Lead leadout()
        {
            if (model == 9) return cap.leadOut;
            if (model == 10) return ind.leadOut;
            return R.leadOut;
        }

        /// <summary>
        /// index is compared with 3 and 6, not with model: 3 gives the signed voltage between the
        /// resistor's leads, 6 the absolute current, anything else 0.
        /// </summary>
        public double getmeasure(int index)
        {
            if (index == 3)
            {
                return (R.lead_volt[1] - R.lead_volt[0]);
            }
            if (index == 6)
            {
                return Math.Abs(R.current);
            }
            return 0;
        }

        public void Process(double es)
        {
            elapsed += es;

            // Example: 0.1 W from a filter value of 0 gives (0 + 0.1) / 2 = 0.05.
            filterelec = (filterelec * 1 + Math.Abs(R.current * R.getVoltageDelta())) /2;

            switch (model)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 5:
                case 7:
                case 8:
                    stat = filterelec;
                    // Scaled to a status value: 0.05 W gives 50, and anything from 0.255 W up is
                    // clamped to 255.
                    stat = stat*1000;
                    if (stat > 255) stat = 255;                   
                    break;
                case 3:
                    stat = Math.Abs(R.getVoltageDelta());
                    // A sample is stored only after more than 1 ms of accumulated time, up to 50
                    // samples, and stat reports the largest of them.
                    if (elapsed > 0.001)
                    {
                        measure.Add(stat);
                        if (measure.Count > 50) measure.RemoveAt(0);
                        elapsed = 0;
                    }
                    double rout = 0;
                    for (int i = 0; i < measure.Count; i++)
                    {
                        if (measure[i] > rout) rout = measure[i];
                    }
                    stat = rout;

                    break;
                case 6:
                    
                    stat = Math.Abs(R.getCurrent());
                    if (elapsed > 0.001)
                    {
                        measure.Add(stat);
                        if (measure.Count > 50) measure.RemoveAt(0);
                        elapsed = 0;
                    }

                    double mesmoy = 0;
                    double mesmin = 0;
                    double mesmax = 0;
                    for (int i = 0; i < measure.Count; i++)
                    {
                        mesmoy += measure[i];
                        if (measure[i] < mesmin) mesmin = measure[i];
                        if (measure[i] > mesmax) mesmax = measure[i];
                    }
                    mesmoy /= measure.Count;
                    // Because mesmax starts at 0, stat is the largest sampled current but never
                    // below 0.
                    stat = mesmax;

                    break;
                case 9:
                    break;
                case 10:
                    break;
            }   
        }

        public int getpersistendaralength()
        {
            return 1 + R.getpersistendaralength();
        }

        public double[] getpersistentdata()
        {
            double[] D1 = { stat };
            double[] D2 = R.getpersistentdata();
            return D1.Concat(D2).ToArray();
        }

        /// <summary>
        /// Reads back [stat, R data...] in the order getpersistentdata writes it.
        /// </summary>
        public void setpersistentdata(double[] P)
        {
            stat = P[0];
            int posp = 1;
            int l = R.getpersistendaralength(); R.setpersistentdata(P.Skip(posp).Take(l).ToArray()); posp += l;

        }

    }


}
