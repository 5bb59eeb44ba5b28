/*
 * Stands in for a diode with resistors whose resistance Process switches from lead voltages.
 * Process compares R's two lead voltages and sets R to REPSILON_E when lead 0 is higher and to
 * RINF_E otherwise. Model 1 adds R2, a second path that opens and closes together with R. leadin
 * and leadout expose position 0 as the main element and any other position as R2.
 */
using SharpCircuit;
using SharpCircuit.src;

namespace ValdaLor.src.electric
{
    class ediode
    {
        public DiodeElm D;
        public Resistor R;
        public Resistor R2;
        public int model;
        /// <summary>
        /// The constructor reads this before any assignment, so it is 0 there and the Resistor
        /// branch is taken.
        /// </summary>
        private int legacy;
        public ediode(Circuit sim, int model)
        {
            this.model = model;
            switch (model)
            {
                case 0:
                    if (legacy == 1)
                    {
                        D = sim.Create<DiodeElm>();
                    }
                    else
                    {
                        R = sim.Create<Resistor>();
                    }
                    break;

                case 1:
                    if (legacy == 1)
                    {
                        D = sim.Create<DiodeElm>();
                    }
                    else
                    {
                        R = sim.Create<Resistor>();
                    }
                    // Only model 1 creates R2, the path reached through non-zero positions of
                    // leadin and leadout.
                    R2 = sim.Create<Resistor>();
                    break;

                case 2:
                    if (legacy == 1)
                    {
                        D = sim.Create<DiodeElm>();
                    }
                    else
                    {
                        R = sim.Create<Resistor>();
                    }
                    break;
            }
        }
        public Circuit.Lead leadin(int pos)
        {
            if (pos == 0)
            {
                if (legacy == 1)
                {
                    return D.leadIn;
                }
                else
                {
                    return R.leadIn;
                }
            }
            else
            {
                return R2.leadIn;
            }
        }
        public Circuit.Lead leadout(int pos)
        {
            if (pos == 0)
            {
                if (legacy == 1)
                {
                    return D.leadOut;
                }
                else
                {
                    return R.leadOut;
                }
            }
            else
            {
                return R2.leadOut;
            }
        }
        public void Process(double es)
        {
            switch (model)
            {
                case 0:
                case 2:
                    // R conducts only while lead_volt[0] exceeds lead_volt[1]. Equal voltages
                    // leave it at RINF_E.
                    if (R.lead_volt[0] > R.lead_volt[1])
                    {
                        R.resistance = hcste.REPSILON_E;
                    }
                    else
                    {
                        R.resistance = hcste.RINF_E;
                    }
                    break;
                case 1:
                    // R2 follows R's direction test rather than its own leads, so both paths
                    // switch together.
                    if (R.lead_volt[0] > R.lead_volt[1])
                    {
                        R.resistance = hcste.REPSILON_E;
                        R2.resistance = hcste.REPSILON_E;
                    }
                    else
                    {
                        R.resistance = hcste.RINF_E;
                        R2.resistance = hcste.RINF_E;

                    }
                    break;
            }
        }
    }
}
