/*
 * Flow and control regulators built from one to three resistors, with behaviour chosen by model
 * number. The constructor creates R and, for some models, R2 or R3 running to a new ground as
 * sensing branches; the lead accessors expose them for wiring. Each step, Process does one of
 * three things: it switches R between hcste.REPSILON and hcste.RINF (or RINF squared) by comparing
 * lead voltages with setupval/100000, it steps R by 0.01 to hold a current, or it hands over to
 * processwpid. stat shows whether the regulator is passing flow. Persistence saves setupval and
 * R's data.
 */
using PidController;
using SharpCircuit;
using System.Linq;
using SharpCircuit.src;
using ValdaLor;

namespace ValdaLor.src.hydraulic
{
    class hregul
    {
        int model;
        public Resistor R;
        public Resistor R2;
        public Resistor R3;
        /// <summary>
        /// Threshold setting. Voltage comparisons use setupval/100000 (for example 500000 gives 5),
        /// while models 21 and 23 compare the current through R with setupval directly.
        /// </summary>
        double setupval;
        public int stat;
        PidController.PidController pid;
        /// <summary>
        /// Program.ges time when model 3's closing condition last held. It drives that model's 0.1
        /// hold.
        /// </summary>
        double lastr2time;
        /// <summary>
        /// Program.ges time of the last PID step. processwpid waits at least 0.010 after it before
        /// regulating again.
        /// </summary>
        double lasttime;

        public hregul(Circuit sim, int _model , double _setupval)
        {
            model = (int)_model;
            setupval = _setupval;
            switch (model)
            {
                
                case 19 :
                    //"donneur de controle = 2 points hauts du contour + ecart mini )" :
                    R = sim.Create<Resistor>();
                    R.resistance = hcste.RINF;
                    R2 = sim.Create<Resistor>();
                    R2.resistance = hcste.RINF;
                    // Model 19 joins both resistors at their leadIn so they share an inlet, and
                    // Process routes flow through one or the other.
                    sim.Connect(R.leadIn, R2.leadIn);
                    break;
                case 11:
                case 12:
                case 21: // "regul espace rint1 aval rint2 amont" : regulateur de debit no branching
                case 23 : // regulateur No 2 no branching
                    // regulpid
                    R = sim.Create<Resistor>();
                    if (zsimsetup.usepidforh)
                    {
                        // All PID models in this class use the same constructor values.
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 1000000000, 0.000001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = 1;
                    }
                    break;
                case 13:
                    // "donneur de debit = 1 point bas + ecart mini" :
                case 14 :
                    // "donneur de debit = 2 points hauts + ecart mini" :
                    R = sim.Create<Resistor>();
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 1000000000, 0.000001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = 1;
                    }
                    R2 = sim.Create<Resistor>();
                    R2.resistance = hcste.RINF;
                    SharpCircuit.Ground ground = sim.Create<SharpCircuit.Ground>();
                    sim.Connect(R2.leadOut, ground.leadIn);
                    break;
                case 3:
                    // "donneur de debit = 1point bas" :
                case 4:
                    // "donneur de debit = 1point haut" :
                    R = sim.Create<Resistor>();
                    R.resistance = hcste.RINF;
                    R2 = sim.Create<Resistor>();
                    // Models 3 and 4 sense a pressure through R2 (100000 to ground), start with R
                    // at hcste.RINF, and have no PID.
                    R2.resistance = 100000;
                    ground = sim.Create<SharpCircuit.Ground>();
                    sim.Connect(R2.leadOut, ground.leadIn);
                    break;
                case 16:
                    // "donneur de debit = ecart" :
                case 17 :
                    // "donneur de debit = 2 points bas + ecart mini" :
                    R = sim.Create<Resistor>();
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 1000000000, 0.000001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = 1;
                    }
                    break;
                case 15:
                    // "donneur de debit = inverse de pression 2", :
                    R = sim.Create<Resistor>();
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 1000000000, 0.000001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = 1;
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 1000000000, 0.000001);
                    }
                    R2 = sim.Create<Resistor>();
                    R2.resistance = hcste.RINF;
                    ground = sim.Create<SharpCircuit.Ground>();
                    sim.Connect(R2.leadOut, ground.leadIn);
                    // Model 15 has two sensing branches, R2 at hcste.RINF and R3 at 10000, each to
                    // its own new ground. processwpid gates regulation on R3 and picks the set
                    // point from R2.
                    R3 = sim.Create<Resistor>();
                    R3.resistance = 10000;
                    ground = sim.Create<SharpCircuit.Ground>();
                    sim.Connect(R3.leadOut, ground.leadIn);
                    break;
            }
            stat = 0;
        }

        public Circuit.Lead leadin()
        {
            return R.leadIn;

        }
        /// <summary>
        /// R2 exists only for models 19, 13, 14, 3, 4 and 15, and R3 only for model 15.
        /// </summary>
        public Circuit.Lead leadin2()
        {
            return R2.leadIn;
        }
        public Circuit.Lead leadin3()
        {
            return R3.leadIn;
        }
        public Circuit.Lead leadout()
        {
            return R.leadOut;

        }
        public Circuit.Lead leadout2()
        {
            return R2.leadOut;
        }

        /// <summary>
        /// PID path. Each handled model first returns if less than 0.010 of Program.ges time has
        /// passed since lasttime. It then uses that elapsed time as es, overwriting the argument.
        /// </summary>
        void processwpid(double es)
        {
            switch (model)
            {
                default:
                     return;
                case 11:
                case 12:
                     // "regul espace rint1 aval rint2 amont"
                     if((SharpCircuit.Program.ges - lasttime)<0.010)
                    {
                        return; // attente au moins 10 ms avant de réguler
                    }
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;
                    // When the second lead is at or above the threshold, the set point equals the
                    // measured value, so the error is zero. Below the threshold, the set point
                    // jumps to 1000000.
                    pid.SetPoint = R.lead_volt[1] >= setupval / 100000 ? R.lead_volt[1] : 1000000;
                    pid.ProcessVariable = R.lead_volt[1];
                    pid.GainIntegral = 0.1;
                    pid.GainProportional = 0.0001;
                    double rval = pid.ControlVariable(es);
                    // The output is clamped into three bands: above 1000000 gives hcste.RINF
                    // squared, below 0.0001 gives hcste.REPSILON, and anything between is used as
                    // the resistance.
                    if(rval > 1000000)
                    {
                        R.resistance = hcste.RINF * hcste.RINF;
                    }
                    else if(rval < 0.0001)
                    {
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        R.resistance = rval;
                    }

                    if (R.lead_volt[1] >= setupval / 100000)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 13:
                    // "donneur de debit = 1 point bas + ecart mini" :
                case 14:
                    // "donneur de debit = 2 points hauts + ecart mini" :
                    if ((SharpCircuit.Program.ges - lasttime) < 0.010)
                    {
                        return; // attente au moins 10 ms avant de réguler
                    }
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;
                    // The set point is 0.000001 when the pressure at R2 reaches the threshold, and
                    // 1000000 otherwise. The controller output is then used only as a switch.
                    pid.SetPoint = R2.lead_volt[0] >= setupval / 100000 ? 0.000001 : 1000000;
                    pid.ProcessVariable = R.lead_volt[1];
                    pid.GainIntegral = 0.1;
                    pid.GainProportional = 1;

                    rval = pid.ControlVariable(es);
                    // Any output up to 1000000 closes R to hcste.REPSILON; only a larger output
                    // opens it to hcste.RINF squared. stat follows the R2 threshold, not the
                    // resistance.
                    if(rval > 1000000)
                    {
                        R.resistance = hcste.RINF * hcste.RINF;
                    }
                    else
                    {
                        R.resistance = hcste.REPSILON;
                    }
                    if (R2.lead_volt[0] >= setupval / 100000)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 15:
                    // "donneur de debit = inverse de pression 2", :
                    if ((SharpCircuit.Program.ges - lasttime) < 0.010)
                    {
                        return; // attente au moins 10 ms avant de réguler
                    }
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;
                    // Below the threshold at R3, R opens and the step ends. lasttime has already
                    // moved on, so the next step measures from this call.
                    if (R3.lead_volt[0] < setupval / 100000)
                    {
                        R.resistance = hcste.RINF;
                        stat = 0;
                        return;
                    }
                    pid.SetPoint = R2.lead_volt[0] >= setupval / 100000 ? 0.000001: 1000000;
                    pid.ProcessVariable = R.lead_volt[1];
                    pid.GainIntegral = 0.1;
                    pid.GainProportional = 1;

                    rval = pid.ControlVariable(es);
                    if (rval > 1000000)
                    {
                        R.resistance = hcste.RINF * hcste.RINF;
                    }
                    else
                    {
                        R.resistance = hcste.REPSILON;
                    }
                    if (R2.lead_volt[0] >= setupval / 100000)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
            }
        }
        /// <summary>
        /// Per-step entry point. Non-PID models switch R directly on each call. Models 13, 14, 11
        /// and 12 defer to processwpid when zsimsetup.usepidforh is set, and model 15 always does.
        /// </summary>
        public void Process(double es)
        {
            switch (model)
            {
                default:
                    return;
                case 19:
                    // "donneur de controle = 2 points hauts du contour + ecart mini )" :
                    if (R.lead_volt[1] > R2.lead_volt[1])
                    {
                        stat = 0;
                        R.resistance = hcste.REPSILON;
                        R2.resistance = hcste.RINF * hcste.RINF;
                    }
                    else
                    {
                        stat = 1;
                        R2.resistance = hcste.REPSILON;
                        R.resistance = hcste.RINF * hcste.RINF;
                    }

                    break;
                case 16:
                    // "donneur de debit = ecart" :
                    if (R.lead_volt[0] <= R.lead_volt[1])
                    {
                        stat = 1;
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        if (R.lead_volt[0] >= setupval / 100000)
                        {
                            stat = 0;
                            R.resistance = hcste.RINF;
                        }
                        else
                        {
                            stat = 1;
                            R.resistance = hcste.REPSILON;
                        }
                    }
                    break;
                case 17:
                    // mini ecart;
                    if (R.lead_volt[0] <= R.lead_volt[1])
                    {
                        stat = 0;
                        R.resistance = hcste.RINF;
                    }
                    else
                    {
                        if (R.lead_volt[0] >= setupval / 100000)
                        {
                            stat = 0;
                            R.resistance = hcste.RINF;
                        }
                        else
                        {
                            stat = 1;
                            R.resistance = hcste.REPSILON;
                        }
                    }
                    break;
                case 3:
                    // Model 3 closes R while the first lead is lower than the second or R2 reaches
                    // the threshold, recording lastr2time each time. Once neither holds, it opens
                    // only after more than 0.1 of Program.ges time. Example: last held at 2.00,
                    // still closed at 2.05, open at 2.11.
                    if ((R.lead_volt[0] < R.lead_volt[1]) || (R2.lead_volt[0] >= setupval / 100000))
                    {
                        lastr2time = SharpCircuit.Program.ges;
                        stat = 1;
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        if (SharpCircuit.Program.ges - lastr2time > 0.1)
                        {
                            stat = 0;
                            R.resistance = hcste.RINF;
                        }
                    }
                    break;
                case 4:
                    // "donneur de debit = 1point haut" :
                    if ((R.lead_volt[0] <= R.lead_volt[1]) && (R2.lead_volt[0] < setupval / 100000))
                    {
                        stat = 1;
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        stat = 0;
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 13:
                case 14:
                    // "donneur de debit = 1pointbas" :
                    if (zsimsetup.usepidforh)
                    {
                        processwpid(es);
                        return;
                    }
                    // Without PID, models 13 and 14 close R exactly while R2's pressure reaches
                    // the threshold.
                    if (R2.lead_volt[0] >= setupval / 100000)
                    {
                        stat = 1;
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        stat = 0;
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 15:
                    processwpid(es);
                    break;
                case 11:
                case 12:
                    if (zsimsetup.usepidforh)
                    {
                        processwpid(es);
                        return;
                    }
                    // "regul espace rint1 aval rint2 amont"
                    if (R.lead_volt[1] >= setupval / 100000)
                    {
                        stat = 1;
                        R.resistance = hcste.REPSILON;
                    }
                    else
                    {
                        stat = 0;
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 21:
                case 23:
                    // "regul espace rint1 aval rint2 amont" : regulateur de debit no branching
                    // "regul espace rint1 aval rint2 amont" : regulateur 2 de debit no branching
                    stat = 0;

                    // A setting of zero keeps R open at hcste.RINF, with stat 0.
                    if (setupval == 0)
                    {
                        R.resistance = hcste.RINF;
                        return;
                    }
                    // Reverse pressure (second lead higher than the first) also opens R.
                    if (R.lead_volt[1] > R.lead_volt[0])
                    {
                        R.resistance = hcste.RINF;
                        stat = 0;
                        return;
                    }
                    // Coming back from the open state, R restarts at 1 so the 0.01 steps act on a
                    // finite value.
                    if (R.resistance == hcste.RINF)
                    {
                        R.resistance = 1;
                    }
                    // At or above the target current, R rises by 0.01 per call and stat is 1;
                    // below it, R falls by 0.01. Example with target 2 and R at 1: current 2.5
                    // gives 1.01, and current 1.5 gives 0.99.
                    if (R.current >= setupval)
                    {
                        stat = 1;
                        R.resistance = R.resistance + (0.01);
                        return;
                    }
                    
                    // The decrease stops once R is at or below 0.01, so these steps never take it
                    // below zero. Example: 0.015 becomes 0.005 and then stays there.
                    if (R.resistance  > 0.01)
                    {
                        R.resistance = R.resistance - (0.01); 
                    }
                    break;
            }
        }


        /// <summary>
        /// Counts the leading setupval slot plus R's block, matching getpersistentdata.
        /// </summary>
        public int getpersistendaralength()
        {
            int rval = 1 ;
            rval += R.getpersistendaralength();
            return rval;
        }
        public  double[] getpersistentdata()
        {
            double[] P;
            P = new double[] { setupval };
            var rp = R.getpersistentdata(); 

            P = P.Concat(rp).ToArray();
            return P;
        }

        public void setpersistentdata(double[] P)
        {


            // R's block is read from index 1, after the setupval slot that getpersistentdata
            // writes.
            int ptrarr = 1;
            int len = R.getpersistendaralength();
            var rp = P.Skip(ptrarr).Take(len).ToArray();
            R.setpersistentdata(rp);
            ptrarr += len;
           
           
        }
    }
}
