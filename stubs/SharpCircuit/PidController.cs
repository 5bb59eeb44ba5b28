// Stand-in for the PidController package: a PID controller with a clamped output.
using System;

namespace PidController
{
    public class PidController
    {
        public double GainProportional, GainIntegral, GainDerivative;
        public double OutputMax, OutputMin;
        public double SetPoint, ProcessVariable;
        double integral, lastProcessVariable;
        bool started;

        public PidController(double GainProportional, double GainIntegral, double GainDerivative, double OutputMax, double OutputMin)
        {
            this.GainProportional = GainProportional;
            this.GainIntegral = GainIntegral;
            this.GainDerivative = GainDerivative;
            this.OutputMax = OutputMax;
            this.OutputMin = OutputMin;
        }

        /// <summary>
        /// Output after elapsed seconds: Kp*e + Ki*integral(e) - Kd*d(PV)/dt with e = SetPoint -
        /// ProcessVariable, clamped to [OutputMin, OutputMax]; the integral stays within that range too.
        /// </summary>
        public double ControlVariable(double elapsed)
        {
            double error = SetPoint - ProcessVariable;
            integral = clamp(integral + GainIntegral * error * elapsed);
            double derivative = started && elapsed > 0 ? (ProcessVariable - lastProcessVariable) / elapsed : 0;
            lastProcessVariable = ProcessVariable;
            started = true;
            return clamp(GainProportional * error + integral - GainDerivative * derivative);
        }

        double clamp(double v) { return Math.Max(OutputMin, Math.Min(OutputMax, v)); }
    }
}
