/*
 * Regulates pressure by adjusting the resistance of R, with behaviour chosen by model number. The
 * constructor builds R, and for some models a sensing resistor R2. R starts at 0.001 when
 * zsimsetup.usepidforh is set and at hcste.RINF otherwise. getlead maps a position number to the
 * leads each model exposes. Each step, Process either hands over to Processwpid, which feeds the
 * pressure at R into a PID controller and uses its output as the new resistance, or applies a 1%
 * step rule. stat reports whether the sensed pressure has reached maxpression.
 */
using PidController;
using SharpCircuit;
using System;
using System.Linq;
using System.Linq.Expressions;
using SharpCircuit.src;
using ValdaLor;

namespace ValdaLor.src.hydraulic
{
    class hpressurereducer
    {
        /// <summary>
        /// Pressure limit, in the same units as the lead voltages. It is the PID set point and the
        /// threshold for stat.
        /// </summary>
        double maxpression;
        public Resistor R;
        public Resistor R2;
        public int stat;
        PidController.PidController pid;
        public int model;
        /// <summary>
        /// Set from outside. Only model 18 reads it, as a factor on the set point after dividing by
        /// 10.
        /// </summary>
        public double elecdrive;
        /// <summary>
        /// Program.ges value at the last regulation step. The PID paths measure their own elapsed
        /// time from it instead of using the es argument.
        /// </summary>
        double lasttime;
        public hpressurereducer(Circuit sim , int model, double maxp , Ground reserveh)
        {
            this.model = (int)model;
            switch (model)
            {
                case 8:
                case 9:
                    // pression réduite direct
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    // R's output is tied to the reserve ground, so for models 8 and 9 getlead
                    // exposes only R.leadIn.
                    sim.Connect(R.leadOut, reserveh.leadIn);
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, maxpression * 100, 0.001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 5:
                case 6:
                case 11:  // pressurereducerpid
                case 12:
                case 18:
                case 19:
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        // Models 18 and 19 pass 0.0000001 as the last constructor argument, where
                        // the other models in this group pass 0.001. The other arguments match
                        // those of models 8 and 9.
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, maxpression * 100, (model == 18 || model==19)? 0.00000010 :0.001 );
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 20 :
                    // pression differentiee.
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        // The model test cannot be true inside case 20, so the last argument is
                        // always 0.001. The same holds in case 22.
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, maxpression * 100, (model == 18 || model == 19) ? 0.00000010 : 0.001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    // getlead exposes R2's leadIn at any position other than 0 or 1, and
                    // Processwpid scales model 20's set point by the voltage at R2.
                    R2 = sim.Create<Resistor>();
                    R2.resistance = 10000;
                    stat = 0;
                    break;

                case 22:
                    // pressure reducer with differential pression on sense line
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, maxpression * 100, (model == 18 || model == 19) ? 0.00000010 : 0.001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    stat = 0;
                    break;
                case 7:
                    //	pression diff entre 2 points et controle sur point 1	
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    R2 = sim.Create<Resistor>();
                    Ground ground = sim.Create<Ground>();
                    // Models 7 and 10 sense a second pressure through R2, a 10000 resistor running
                    // from its leadIn to a new ground.
                    sim.Connect(R2.leadOut, ground.leadIn);
                    R2.resistance = 10000;
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        // Models 7 and 10 share these constructor values, which differ from the
                        // other models only in the last two arguments.
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 10000, 0.00001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    break;
                case 10:
                    //	pression diff entre 2 points et controle sur point 1	
                    maxpression = maxp;
                    R = sim.Create<Resistor>();
                    R2 = sim.Create<Resistor>();
                     ground = sim.Create<Ground>();
                    sim.Connect(R2.leadOut, ground.leadIn);
                    R2.resistance = 10000;
                    stat = 0;
                    if (zsimsetup.usepidforh)
                    {
                        pid = new PidController.PidController(0.00000001, 0.00000010, 0.00000010, 10000, 0.00001);
                        R.resistance = 0.001;
                        lasttime = SharpCircuit.Program.ges;
                    }
                    else
                    {
                        R.resistance = hcste.RINF;
                    }
                    break;
            }
        }
        /// <summary>
        /// Maps a connection index to a lead. For the listed standard models, position 0 is
        /// R.leadOut, 1 is R.leadIn and any other value is R2.leadIn. Model 10 gives R.leadIn at 0
        /// and R2.leadIn otherwise. Models 8 and 9 ignore pos. Unlisted models get null.
        /// </summary>
        public Circuit.Lead getlead(int pos)
        {
            switch (model)
            {
                case 8:
                case 9:
                    return R.leadIn;
                case 5:
                case 6:
                case 11:  // pressurereducerpid
                case 12:
                case 18:
                case 19:
                case 20:
                case 22:
                    if (pos == 0)
                    {
                        return R.leadOut;
                    }
                    else if (pos == 1)
                    {
                        return R.leadIn;
                    }
                    else
                    {
                        return R2.leadIn;
                    }
                case 10:
                    if (pos == 0)
                    {
                        return R.leadIn;
                    }
                    else
                    {
                        return R2.leadIn;
                    }
                case 7:
                    if (pos == 0)
                    {
                        return R.leadOut;
                    }
                    else if (pos == 1)
                    {
                        return R.leadIn;
                    }
                    else
                    {
                        return R2.leadIn;
                    }

            }
            return null;
        }
        public double[] getpersistentdata()
        {
            double[] P1;
            // The layout is [R.resistance, elecdrive, R's own block]. getpersistendaralength must
            // count the same two leading slots.
            P1 = new double[] { R.resistance , elecdrive };

            var rp =  R.getpersistentdata();

            P1 = P1.Concat(rp).ToArray();
            return P1;
        }
        public int getpersistendaralength()
        {
            int rval = 2 ;
            rval += R.getpersistendaralength();
            return rval;
        }
        public void setpersistentdata(double[] P)
        {
            // Reads back in the same order. The resistor block starts at index 2 and its length
            // comes from R, so the array must come from getpersistentdata of a reducer with the
            // same structure.
            R.resistance=P[0];
            elecdrive = P[1];
            int ptrarr = 2;
            int len =  R.getpersistendaralength();
            var rp = P.Skip(ptrarr).Take(len).ToArray();
            R.setpersistentdata(rp);
           
            ptrarr += len;
           
        }

        /// <summary>
        /// Regulation used when zsimsetup.usepidforh is set. Each handled model measures the time
        /// since lasttime from Program.ges, overwriting es, and resets the gains. When the sensed
        /// pressure exceeds the limit, the elapsed time is multiplied by 1000 so pressure is pulled
        /// down faster than it is let up. Unlisted models return unchanged.
        /// </summary>
        public void Processwpid(double es)
        {
            
            switch (model)
            {
                default:
                    return;
                case 8:
                case 9:
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;
                    // régul pression indépendante du debit.
                    pid.SetPoint = maxpression;
                    // The sensed pressure is the voltage at R's first lead, which getlead exposes
                    // as R.leadIn for models 8 and 9.
                    pid.ProcessVariable = R.lead_volt[0];
                    pid.GainIntegral = 1;
                    pid.GainProportional = 0.00001;
                    pid.GainDerivative = 0.00000001;
                    double rval= 0;
                    if(pid.ProcessVariable > maxpression)
                    {
                        rval = pid.ControlVariable(es* 1000); // reduction plus rapide que pour l'augmentation.
                    }
                    else
                    {
                        rval = pid.ControlVariable(es); // reduction plus rapide que pour l'augmentation.
                    }
                    // The controller output is used directly as the resistance.
                    R.resistance = rval;
                    // stat becomes 1 once the pressure at R reaches the limit (for example 100 at
                    // a limit of 100), and 0 otherwise.
                    if (R.lead_volt[0] >= maxpression)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 10:
                    es = SharpCircuit.Program.ges - lasttime;
                    // Regulation runs only while the pressure sensed through R2 reaches
                    // maxpression; below that, R is set to hcste.RINF. lasttime is not updated on
                    // this path, so the first regulated step afterwards covers the whole time
                    // spent below.
                    if (R2.lead_volt[0] < maxpression)
                    {
                        R.resistance = hcste.RINF;
                        stat = 0;
                        return;
                    }
                    lasttime = SharpCircuit.Program.ges;
                    pid.SetPoint = maxpression;
                    pid.ProcessVariable = R.lead_volt[0];
                    pid.GainIntegral = 1;
                    pid.GainProportional = 0.00001;
                    pid.GainDerivative = 0.00000001;
                    rval = 0;
                    if (pid.ProcessVariable > maxpression)
                    {
                        rval = pid.ControlVariable(es * 1000); // reduction plus rapide que pour l'augmentation.
                    }
                    else
                    {
                        rval = pid.ControlVariable(es); // reduction plus rapide que pour l'augmentation.
                    }
                    R.resistance = rval;
                    if (R.lead_volt[0] >= maxpression)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 22:
                    es = SharpCircuit.Program.ges - lasttime;
                   
                    lasttime = SharpCircuit.Program.ges;
                    pid.SetPoint = maxpression;
                    // Model 22 regulates on the higher of R's two lead voltages. Example: 80 and
                    // 95 gives 95.
                    if(R.lead_volt[0] > R.lead_volt[1])
                    {
                        pid.ProcessVariable = R.lead_volt[0];
                    }
                    else
                    {
                        pid.ProcessVariable = R.lead_volt[1];
                    }
                    pid.GainIntegral = 1;
                    pid.GainProportional = 0.00001;
                    pid.GainDerivative = 0.00000001;
                    rval = 0;
                    if (pid.ProcessVariable > maxpression)
                    {
                        rval = pid.ControlVariable(es * 1000); // reduction plus rapide que pour l'augmentation.
                    }
                    else
                    {
                        rval = pid.ControlVariable(es); // reduction plus rapide que pour l'augmentation.
                    }
                    R.resistance = rval;
                    if (R.lead_volt[0] >= maxpression)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 5:
                case 6:
                case 11:  // pressurereducerpid
                case 12:
                case 18:
                case 19:
                case 20:
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;

                    pid.SetPoint = maxpression;
                    // Model 18 scales the set point by elecdrive/10. Example: a limit of 100 with
                    // elecdrive 5 gives 50, while elecdrive 10 leaves it at 100.
                    if (model == 18)
                    {
                        pid.SetPoint *= elecdrive / 10.0;
                    }
                    // Model 20 scales by the pressure at R2 divided by the limit, which makes the
                    // set point equal R2's voltage. Example: limit 100 with 60 at R2 gives 60. The
                    // nonzero test avoids a division by zero.
                    if ((model == 20) && (maxpression != 0))
                    {
                        pid.SetPoint *= R2.lead_volt[0] / maxpression;
                    }
                    pid.ProcessVariable = R.lead_volt[0] ;
                    pid.GainIntegral = 1.0;
                    pid.GainProportional = 0.00001;
                    pid.GainDerivative = 0.00000001;
                    rval = 0;
                    // The faster step is chosen by comparing with maxpression itself, not with the
                    // scaled set point of models 18 and 20.
                    if (pid.ProcessVariable > maxpression)
                    {
                        rval = pid.ControlVariable(es * 1000); // fermeture plus rapide 
                    }
                    else
                    {
                        rval = pid.ControlVariable(es); // reduction plus rapide que pour l'augmentation.
                    }
                    R.resistance = rval;
                    if (R.lead_volt[0] >= maxpression)
                    {
                        stat = 1;
                    }
                    else
                    {
                        stat = 0;
                    }
                    break;
                case 7:
                    //	pression diff entre 2 points et controle sur point 1	
                    es = SharpCircuit.Program.ges - lasttime;
                    lasttime = SharpCircuit.Program.ges;
                    // Model 7 holds the pressure at R's second lead to the lower of two pressures:
                    // the one at R's first lead and the one at R2. Example: 120 and 90 give a set
                    // point of 90.
                    pid.SetPoint = Math.Min(R.lead_volt[0],  R2.lead_volt[0]);
                    pid.ProcessVariable = R.lead_volt[1];
                    // Model 7 uses a smaller integral gain than the other models.
                    pid.GainIntegral = 0.01;
                    pid.GainProportional = 0.00001;
                    pid.GainDerivative = 0.00000001;
                    double rval1;
                    if (pid.ProcessVariable > pid.SetPoint)
                    {
                        rval1 = pid.ControlVariable(es*1000); // fermeture plus rapide 
                    }
                    else
                    {
                        rval1 = pid.ControlVariable(es); // reduction plus rapide que pour l'augmentation.
                    }
                    // The output is treated as a conductance, so 0.5 becomes a resistance of 2.
                    // stat still compares R's first lead with maxpression.
                    R.resistance = 1 / rval1;
                    if (R.lead_volt[0] >= maxpression)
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
        /// Entry point each step. With zsimsetup.usepidforh set, all work goes to Processwpid.
        /// Otherwise only models 8, 9, 5, 6, 11 and 12 are regulated, and the rest are left
        /// unchanged.
        /// </summary>
        public void Process(double es)
        {
            if (zsimsetup.usepidforh)
            {
                Processwpid(es);
                return;
            }
            switch (model)
            {
                default:
                    return;
                case 8:
                case 9:
                    // pression réduite direct
                    stat = 1;
                    // Above the limit, the resistance drops by 1% per call (for example 50 to
                    // 49.5) and stat stays 1.
                    if (R.lead_volt[0] > maxpression)
                    {
                        R.resistance = R.resistance - (R.resistance / 100);
                    }
                    else
                    {
                        stat = 0;
                        // Between 90% and 100% of the limit, the resistance rises by 1% per call.
                        // Example with a limit of 100: a reading of 95 turns 50 into 50.5. At or
                        // below 90% (a reading of 80), R goes straight to hcste.RINF.
                        if (R.lead_volt[0] > maxpression * 0.9f)
                        {
                            R.resistance = R.resistance + (R.resistance / 100);
                        }
                        else
                        {
                            R.resistance = hcste.RINF;
                        }
                    }
                    break;
                case 5:
                case 6:
                case 11:  // pressurereducerpid
                case 12:
                    stat = 1;

                    // Same 1% rule as models 8 and 9. These models differ only in how getlead
                    // exposes R's leads.
                    if (R.lead_volt[0] > maxpression)
                    {
                        R.resistance = R.resistance - (R.resistance / 100);
                    }
                    else
                    {
                        stat = 0;
                        if (R.lead_volt[0] > maxpression * 0.9f)
                        {
                            R.resistance = R.resistance + (R.resistance / 100);
                        }
                        else
                        {
                            R.resistance = hcste.RINF;
                        }
                    }
                    break;
            }
        }
    }
}
