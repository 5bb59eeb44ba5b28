// Stand-in for the SharpCircuit library: the circuit elements and their stamps.
using System;

namespace SharpCircuit
{
    public interface ICircuitElement { }

    /// <summary>
    /// Common part: leads, solved lead voltages and the current through the element (leads 0 to 1).
    /// </summary>
    public abstract class CircuitElement : ICircuitElement
    {
        public string name;
        public double[] lead_volt;
        public double current;
        internal Circuit.Lead[] leads;
        internal int[] nodes;
        internal int branch;

        protected CircuitElement(int nleads)
        {
            leads = new Circuit.Lead[nleads];
            for (int i = 0; i < nleads; i++) leads[i] = new Circuit.Lead(this, i);
            lead_volt = new double[nleads];
        }

        public void setname(string n) { name = n; }
        public double getCurrent() { return current; }
        public virtual double getVoltageDelta() { return lead_volt[0] - lead_volt[1]; }
        public virtual double[] getpersistentdata() { return new double[0]; }
        public virtual void setpersistentdata(double[] P) { }
        public int getpersistendaralength() { return getpersistentdata().Length; }

        internal virtual int branches() { return 0; }
        internal abstract void stamp(Circuit c);
        /// <summary>Switching elements take their state from the solution; true when it changed.</summary>
        internal virtual bool settle() { return false; }
        /// <summary>Reads the element's current from the final solution x once lead_volt is set.</summary>
        internal virtual void update(double[] x) { }
        /// <summary>Reports which nodes the element joins by a conducting path.</summary>
        internal virtual void link(Action<int, int> join)
        {
            for (int i = 1; i < nodes.Length; i++) join(nodes[0], nodes[i]);
        }
    }

    /// <summary>The 0 V reference: every Ground of a circuit is the same node.</summary>
    public class Ground : CircuitElement
    {
        public Ground() : base(1) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        internal override void stamp(Circuit c) { }
    }

    public class Resistor : CircuitElement
    {
        public double resistance = 100;
        /// <summary>Set: setpersistentdata leaves the resistance as the engine gave it.</summary>
        public bool dontgetresistancevalue;
        /// <summary>Selector the engine compares with its set-value commands.</summary>
        public double extraref;

        public Resistor() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        public double currentformeasure { get { return current; } }
        /// <summary>Pressure (hydraulic node voltage) at lead 0 or 1.</summary>
        public double getpression(int lead) { return lead_volt[lead]; }
        /// <summary>0: current, 1 and 2: voltage of lead 0 and lead 1.</summary>
        public double getmeasure(int index) { return index == 0 ? current : index <= 2 ? lead_volt[index - 1] : 0; }

        public override double[] getpersistentdata() { return new double[] { resistance }; }
        public override void setpersistentdata(double[] P) { if (!dontgetresistancevalue) resistance = P[0]; }
        internal override void stamp(Circuit c) { c.stampConductance(nodes[0], nodes[1], 1 / resistance); }
        internal override void update(double[] x) { current = (lead_volt[0] - lead_volt[1]) / resistance; }
    }

    /// <summary>An ideal 0 V link.</summary>
    public class Wire : CircuitElement
    {
        public Wire() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        public double getflux() { return current; }
        internal override int branches() { return 1; }
        internal override void stamp(Circuit c) { c.stampVoltage(nodes[0], nodes[1], branch, 0); }
        internal override void update(double[] x) { current = x[branch]; }
    }

    /// <summary>Position 0 is closed (1e-7 ohm, so a short gives a huge but finite current), 1 is open.</summary>
    public class SwitchSPST : CircuitElement
    {
        public int position;
        public SwitchSPST() : base(2) { }
        public Circuit.Lead lead0 { get { return leads[0]; } }
        public Circuit.Lead lead1 { get { return leads[1]; } }
        public void setPosition(int p) { position = p; }
        public override double[] getpersistentdata() { return new double[] { position }; }
        public override void setpersistentdata(double[] P) { position = (int)P[0]; }
        internal override void stamp(Circuit c) { if (position == 0) c.stampConductance(nodes[0], nodes[1], 1e7); }
        internal override void update(double[] x) { current = position == 0 ? (lead_volt[0] - lead_volt[1]) * 1e7 : 0; }
        internal override void link(Action<int, int> join) { if (position == 0) base.link(join); }
    }

    /// <summary>Pushes sourceCurrent from leadIn through itself out of leadOut.</summary>
    public class CurrentSource : CircuitElement
    {
        public double sourceCurrent;
        public CurrentSource() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        public override double[] getpersistentdata() { return new double[] { sourceCurrent }; }
        public override void setpersistentdata(double[] P) { sourceCurrent = P[0]; }
        internal override void stamp(Circuit c) { c.stampCurrent(nodes[0], nodes[1], sourceCurrent); }
        internal override void update(double[] x) { current = sourceCurrent; }
        internal override void link(Action<int, int> join) { }
    }

    /// <summary>
    /// Ideal source holding V(leadNeg) - V(leadPos) at its voltage. Once shortcircuit is set it is
    /// switched off (open) for the rest of the run.
    /// </summary>
    public abstract class VoltageElm : CircuitElement
    {
        public double maxVoltage;
        public int shortcircuit;
        protected VoltageElm() : base(2) { }
        public Circuit.Lead leadPos { get { return leads[0]; } }
        public Circuit.Lead leadNeg { get { return leads[1]; } }
        public override double getVoltageDelta() { return lead_volt[1] - lead_volt[0]; }
        /// <summary>Per-step hook of the engine; the source reads its value from the circuit clock.</summary>
        public void Process(double es) { }
        protected abstract double voltage(Circuit c);
        internal override int branches() { return shortcircuit == 0 ? 1 : 0; }
        internal override void stamp(Circuit c) { if (shortcircuit == 0) c.stampVoltage(nodes[0], nodes[1], branch, voltage(c)); }
        internal override void update(double[] x) { current = shortcircuit == 0 ? x[branch] : 0; }
        internal override void link(Action<int, int> join) { if (shortcircuit == 0) base.link(join); }
    }

    public class DCVoltageSource : VoltageElm
    {
        public override double[] getpersistentdata() { return new double[] { maxVoltage }; }
        public override void setpersistentdata(double[] P) { maxVoltage = P[0]; }
        protected override double voltage(Circuit c) { return maxVoltage; }
    }

    /// <summary>maxVoltage is the amplitude, frequency in Hz, phaseShift in degrees.</summary>
    public class ACVoltageSource : VoltageElm
    {
        public double frequency = 50;
        public double phaseShift;
        protected override double voltage(Circuit c) { return maxVoltage * Math.Sin(2 * Math.PI * frequency * c.time + phaseShift * Math.PI / 180); }
    }

    /// <summary>Backward Euler: a conductance C/dt beside the charge of the last step.</summary>
    public class CapacitorElm : CircuitElement
    {
        public double capacitance = 1e-6;
        double lastvolt, geq;
        public CapacitorElm() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        internal override void stamp(Circuit c)
        {
            double g = capacitance / c.timeStep;
            c.stampConductance(nodes[0], nodes[1], g);
            c.stampCurrent(nodes[0], nodes[1], -g * lastvolt);
            geq = g;
        }
        internal override void update(double[] x)
        {
            double v = lead_volt[0] - lead_volt[1];
            current = geq * (v - lastvolt);
            lastvolt = v;
        }
    }

    /// <summary>Backward Euler: a conductance dt/L beside the current of the last step.</summary>
    public class InductorElm : CircuitElement
    {
        public double inductance = 1;
        double geq;
        public InductorElm() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        internal override void stamp(Circuit c)
        {
            geq = c.timeStep / inductance;
            c.stampConductance(nodes[0], nodes[1], geq);
            c.stampCurrent(nodes[0], nodes[1], current);
        }
        internal override void update(double[] x) { current += geq * (lead_volt[0] - lead_volt[1]); }
    }

    /// <summary>Ideal switching diode: 1e-7 ohm from leadIn to leadOut while forward biased, 1e8 ohm otherwise.</summary>
    public class DiodeElm : CircuitElement
    {
        bool on;
        public DiodeElm() : base(2) { }
        public Circuit.Lead leadIn { get { return leads[0]; } }
        public Circuit.Lead leadOut { get { return leads[1]; } }
        internal override void stamp(Circuit c) { c.stampConductance(nodes[0], nodes[1], on ? 1e7 : 1e-8); }
        internal override bool settle()
        {
            bool forward = lead_volt[0] > lead_volt[1];
            if (forward == on) return false;
            on = forward;
            return true;
        }
        internal override void update(double[] x) { current = (lead_volt[0] - lead_volt[1]) * (on ? 1e7 : 1e-8); }
    }

    /// <summary>Ideal transformer: primary lead0/lead2, secondary lead1/lead3, V(1)-V(3) = ratio * (V(0)-V(2)).</summary>
    public class Transformer : CircuitElement
    {
        public double ratio = 1;
        public bool isTrapezoidal;
        public Transformer() : base(4) { }
        public Circuit.Lead lead0 { get { return leads[0]; } }
        public Circuit.Lead lead1 { get { return leads[1]; } }
        public Circuit.Lead lead2 { get { return leads[2]; } }
        public Circuit.Lead lead3 { get { return leads[3]; } }
        internal override int branches() { return 1; }
        internal override void stamp(Circuit c) { c.stampVoltage(nodes[3], nodes[1], branch, 0, nodes[2], nodes[0], ratio); }
        internal override void update(double[] x) { current = x[branch]; }
        internal override void link(Action<int, int> join) { join(nodes[0], nodes[2]); join(nodes[1], nodes[3]); }
    }
}
