/*
 * Models a one-way valve as a single resistor whose resistance is reset on each Process call. It
 * is RINF when the first lead is at higher potential than the second, and REPSILON otherwise. Its
 * saved state is only the resistor's own data.
 */
using System.Linq;
using SharpCircuit;
using SharpCircuit.src;

namespace SharpCircuit.src.hydraulic
{
internal class hcheckvalve
{
	public Resistor R;

    // MW parameters :
    public hcheckvalve(Circuit sim)
    {
        R = sim.Create<Resistor>();
    }//humm

    public int getpersistendaralength() { return R.getpersistendaralength(); }
    public double[] getpersistentdata() { return R.getpersistentdata(); }

    public void setpersistentdata(double[] P)
    {
        int offset = 0;
        int length = R.getpersistendaralength();
        // The resistor's slice is read from the start of P; any trailing values are ignored.
        R.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
    }



    public Circuit.Lead leadIn() { return R.leadIn; }//humm
    public Circuit.Lead leadOut() { return R.leadOut; }//humm

    // MW process
    public void Process()
    {
		// Equal potentials fall through to the open case.
		if (R.lead_volt[0] > R.lead_volt[1])
		{
			R.resistance = hcste.RINF;
            return;
        }
        R.resistance = hcste.REPSILON;
    }//humm
}//humm
}
