/*
 * Simulates a double-acting hydraulic cylinder inside the circuit solver. For each chamber it
 * builds an intake resistor to the reservoir and a current source that pushes expelled fluid out
 * through an outlet resistor to the same port node. Process is called once per step with step
 * length es and runs a three-phase state machine (0 stopped, 1 extending, 2 retracting). That
 * machine reads chamber currents and voltage drops, moves PistonPositionmm from the intake flow,
 * and rewrites resistances and source currents; the model number picks one of three variants. The
 * whole state, including every internal element, is saved to and restored from one flat array
 * whose layout the save and restore methods must keep identical.
 */
using SharpCircuit;
using SharpCircuit.src;
using System;
using System.Linq;

namespace SharpCircuit.src.hydraulic
{
internal class hcylinder
{
    /// <summary>
    /// Travel runs from 0 to maxStrokemm; each Process variant first clamps it at the top, and the
    /// phase code clamps every step at both ends.
    /// </summary>
    public double PistonPositionmm;
    public double maxStrokemm = 5000.0;
    double PistonDiametermm = 16.0;
    double PistonRodDiametermm = 10.0;
    /// <summary>
    /// Bore area on the full-piston side; the return area subtracts the rod section. With the 16 mm
    /// and 10 mm defaults they come to 201.06 mm² and 122.52 mm².
    /// </summary>
    double surfaceforexitmm2;
    double surfaceforreturnmm2;
    double surfaceforexitm2;
    double surfaceforreturnm2;
    /// <summary>
    /// Exit area over return area, above 1 whenever the rod has a non-zero diameter: 201.06 /
    /// 122.52 ≈ 1.641 for the defaults. It scales the flow pushed out of the opposite chamber.
    /// </summary>
    double rapportsurface;
    /// <summary>
    /// Chamber 0 elements: verinsc0 injects the fluid expelled from chamber 0, verinc0ro carries it
    /// to the port, verinc0ri lets port flow into the chamber and on to the reservoir, and
    /// verinc0rs is a RINF path from the source node to the reservoir. The chamber 1 fields mirror
    /// this layout.
    /// </summary>
    CurrentSource verinsc0;
    public Resistor verinc0ri;
    Resistor verinc0ro;
    Resistor verinc0rs;
    CurrentSource verinsc1;
    Resistor verinc1ri;
    Resistor verinc1ro;
    Resistor verinc1rs;
    /// <summary>
    /// Adaptive gains for the back-pressure resistance of chamber 0 (model 2 extension) and chamber
    /// 1 (retraction); both start at 0.01 and are saved with the state.
    /// </summary>
    double coef0;
    double coef1;
    /// <summary>
    /// Speed from the last step: displacement in mm divided by 1000 times es, negative while
    /// retracting and 0 in phase 0.
    /// </summary>
    public double speed;
    double load;
    double springforce = 200;
    /// <summary>
    /// Any non-zero value makes Process return at once, freezing position, phase and every element
    /// value.
    /// </summary>
    public int blocked;
    /// <summary>
    /// Selects Process0, Process1 or Process2; any other value makes Process do nothing.
    /// </summary>
    int model;
    /// <summary>
    /// 0 stopped, 1 extending, 2 retracting.
    /// </summary>
    int phase;
    /// <summary>
    /// Previous phase, starting at -1 so that the first call in phase 0 counts as an entry and
    /// stamps lastenteringphase0time.
    /// </summary>
    int lastphase = -1;
    /// <summary>
    /// Only model 2 reads it; setpersistentdata sets it to Program.ges plus 1, and Process2 lowers
    /// it by 1 per call while it is positive.
    /// </summary>
    double settime;
    double[] v = new double[10];
    /// <summary>
    /// Program.ges at the latest phase 0 call; phases 1 and 2 measure their one-unit low-pressure
    /// grace from it.
    /// </summary>
    double lastphase0time;
    /// <summary>
    /// Program.ges when phase 0 was last entered; a move can start only more than 0.2 after it.
    /// </summary>
    double lastenteringphase0time;


    /// <summary>
    /// Builds both chamber networks around the shared reservoir node and places the piston at a
    /// percentage of the stroke. Example: stroke 200 and _initialposprc 25 give 50 mm; with model 1
    /// the percentage is mirrored to 75, giving 150 mm.
    /// </summary>
    public hcylinder(Circuit sim, Ground reserveh, double storke, double pdiam, double tdiam, double _load, int _model, double _initialposprc, double _springforce)
    {
        model = _model;
        load = _load;
        maxStrokemm = storke;
        PistonDiametermm = pdiam;
        PistonRodDiametermm = tdiam;

        // Percentages outside 0 to 100 are clamped, so the piston always starts within the stroke.
        if (_initialposprc > 100.0) { _initialposprc = 100.0; }
        if (_initialposprc < 0.0) { _initialposprc = 0.0; }
        if (model == 1)
        {
            _initialposprc = 100.0 - _initialposprc;
        }
        springforce = _springforce;
        PistonPositionmm = (storke / 100) * _initialposprc;
        surfaceforexitmm2 = Math.PI * (PistonDiametermm / 2) * (PistonDiametermm / 2);
        surfaceforreturnmm2 = surfaceforexitmm2 - Math.PI * (PistonRodDiametermm / 2) * (PistonRodDiametermm / 2);
        // The m² areas feed the flow-to-displacement conversion, while the mm² areas multiply
        // voltage drops for the force checks against load.
        surfaceforexitm2 = surfaceforexitmm2 / 1000000;
        surfaceforreturnm2 = surfaceforreturnmm2 / 1000000;
        rapportsurface = surfaceforexitmm2 / surfaceforreturnmm2;
        verinc0ri = sim.Create<Resistor>();
        verinc0ri.setname("verinc0ri");
        // Each intake resistor ends at the reservoir, so fluid entering a chamber from its port
        // drains there and appears as that resistor's current.
        sim.Connect(verinc0ri.leadOut, reserveh.leadIn);

        verinc1ro = sim.Create<Resistor>();
        verinc1ro.setname("verinc1ro");
        verinsc1 = sim.Create<CurrentSource>();
        verinc1rs = sim.Create<Resistor>();
        verinc1rs.setname("verinc1rs");
        verinc1rs.resistance = hcste.RINF;
        // The source runs from the reservoir into the node it shares with verinc1ro and verinc1rs.
        // verinc1rs at RINF gives that node a high-resistance path back to the reservoir even when
        // verinc1ro is set to RINF.
        sim.Connect(reserveh.leadIn, verinsc1.leadIn);
        sim.Connect(verinsc1.leadOut, verinc1ro.leadIn);
        sim.Connect(verinsc1.leadOut, verinc1rs.leadIn);
        sim.Connect(verinc1rs.leadOut, reserveh.leadIn);

        verinc1ri = sim.Create<Resistor>();
        verinc1ri.setname("verinc1ri");
        sim.Connect(verinc1ri.leadOut, reserveh.leadIn);

        verinc0ro = sim.Create<Resistor>();
        verinc0ro.setname("verinc0ro");
        verinsc0 = sim.Create<CurrentSource>();

        verinc0rs = sim.Create<Resistor>();
        verinc0rs.setname("verinc0rs");
        verinc0rs.resistance = hcste.RINF;
        sim.Connect(reserveh.leadIn, verinsc0.leadIn);
        sim.Connect(verinsc0.leadOut, verinc0ro.leadIn);
        sim.Connect(verinsc0.leadOut, verinc0rs.leadIn);
        sim.Connect(verinc0rs.leadOut, reserveh.leadIn);

        // Joining each outlet's far end to its intake's near end forms one port node per chamber,
        // which lead0 and lead1 return.
        sim.Connect(verinc0ri.leadIn, verinc0ro.leadOut);
        sim.Connect(verinc1ri.leadIn, verinc1ro.leadOut);

        // Initial state: every path is nearly open and both sources sit at FEPSILON until the
        // first Process call reaches phase 0 and closes them.
        coef0 = 0.01;
        coef1 = 0.01;
        verinc0ri.resistance = hcste.REPSILON;
        verinc1ri.resistance = hcste.REPSILON;
        verinc0ro.resistance = hcste.REPSILON;
        verinc1ro.resistance = hcste.REPSILON;
        verinsc0.sourceCurrent = hcste.FEPSILON;
        verinsc1.sourceCurrent = hcste.FEPSILON;

    }


    /// <summary>
    /// Eleven scalar fields plus each element's own length, in the order used by getpersistentdata
    /// and setpersistentdata. Changing any one of the three without the others shifts every later
    /// slot.
    /// </summary>
    public int getpersistendaralength() { return 11 +
                                        verinc0ri.getpersistendaralength() +
                                        verinc1ri.getpersistendaralength() +
                                        verinc0ro.getpersistendaralength() +
                                        verinc1ro.getpersistendaralength() +
                                        verinc0rs.getpersistendaralength() +
                                        verinc1rs.getpersistendaralength() +
                                        verinsc0.getpersistendaralength() +
                                        verinsc1.getpersistendaralength() ;
    }
    public double[] getpersistentdata()
    {
        // Indices 8 and 9 repeat indices 3 and 4. phase, lastphase and blocked are stored as
        // doubles and cast back to int on restore.
        double[] local = new double[] { PistonPositionmm, coef0, coef1, lastphase0time, lastenteringphase0time, phase, lastphase, speed, lastphase0time, lastenteringphase0time, blocked };
        double[] verinc0ridata = verinc0ri.getpersistentdata();
        double[] verinc1ridata = verinc1ri.getpersistentdata();
        double[] verinc0rodata = verinc0ro.getpersistentdata();
        double[] verinc1rodata = verinc1ro.getpersistentdata();
        double[] verinc0rsdata = verinc0rs.getpersistentdata();
        double[] verinc1rsdata = verinc1rs.getpersistentdata();
        double[] verinsc0data = verinsc0.getpersistentdata();
        double[] verinsc1data = verinsc1.getpersistentdata();

        // Element blocks follow the scalars in this order: verinc0ri, verinc1ri, verinc0ro,
        // verinc1ro, verinc0rs, verinc1rs, verinsc0, verinsc1.
        return local.Concat(verinc0ridata.Concat(verinc1ridata.Concat(verinc0rodata.Concat(verinc1rodata.Concat(verinc0rsdata.Concat(verinc1rsdata.Concat(verinsc0data.Concat(verinsc1data)))))))).ToArray();
    }//humm
    public void setpersistentdata(double[] P)
    {
        PistonPositionmm = P[0];
        coef0 = P[1];
        coef1 = P[2];
        lastphase0time = P[3];
        lastenteringphase0time = P[4];
        // Restoring lastphase together with phase keeps Process from treating the next call as a
        // fresh phase entry.
        phase = (int)P[5];
        lastphase = (int)P[6];
        speed = P[7];
        lastphase0time = P[8];
        lastenteringphase0time = P[9];
        blocked = (int)P[10];

        // Each element takes the next slice of the size it reports itself, walking the same order
        // that getpersistentdata wrote.
        int offset = 11;
        int length = verinc0ri.getpersistendaralength();
        verinc0ri.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinc1ri.getpersistendaralength();
        verinc1ri.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinc0ro.getpersistendaralength();
        verinc0ro.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinc1ro.getpersistendaralength();
        verinc1ro.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinc0rs.getpersistendaralength();
        verinc0rs.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinc1rs.getpersistendaralength();
        verinc1rs.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinsc0.getpersistendaralength();
        verinsc0.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        length = verinsc1.getpersistendaralength();
        verinsc1.setpersistentdata(Enumerable.Take((Enumerable.Skip(P, offset)), length).ToArray());
        offset += length;
        // settime ends up one above the current clock; only Process2 reads it, to hold back its
        // exit checks after a restore.
        settime = Program.ges;
        settime++;

    }//humm

    /// <summary>
    /// Clamps a resistance into the range REPSILON to RINF; for example 0 becomes 1E-07 and 5E+09
    /// becomes 1E+08.
    /// </summary>
    double normalizer(double R)
    {
        if (R < hcste.REPSILON)
        {
            R = hcste.REPSILON;
        }
        else if (R > hcste.RINF)
        {
            R = hcste.RINF;
        }
        return R;
    }
    /// <summary>
    /// Model 0 phase machine. It clamps the position, timestamps entry into phase 0, then runs the
    /// current phase, which either switches phase or updates position and element values.
    /// </summary>
    void Process0(double es, double ges)
    {
        if (PistonPositionmm > maxStrokemm) { PistonPositionmm = maxStrokemm; }
        #region etat courant + entree sortie des phases
        // Phase entry is detected by comparing with lastphase; only entry into phase 0 gets a
        // timestamp.
        if (lastphase != phase)
        {
            //calculagtrons
            lastphase = phase;//mem entered phase
            if (phase == 0)
            {
                lastenteringphase0time = Program.ges;
            }//if

        }//fi
        #endregion
        switch (phase)
        {
            #region phase0 encodeur
            // Stopped: closes every path and zeroes both sources, then picks a direction from
            // which intake reports more current.
            case 0:
                lastphase0time = Program.ges;
                verinc0ri.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinsc0.sourceCurrent = 0;
                verinsc1.sourceCurrent = 0;
                verinc0ro.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.RINF;
                speed = 0;
                // Extension needs four things: more intake current in chamber 0 than in chamber 1,
                // room left on the stroke, the drop across verinc0ri times the bore area above
                // load, and more than 0.2 since phase 0 was entered. With load 1000 and 201.06
                // mm², the drop must exceed about 4.97.
                if (verinc0ri.getCurrent() > verinc1ri.getCurrent())
                {
                    if (PistonPositionmm < maxStrokemm)
                    {
                        if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 1;
                            }//fi
                        }//fi
                    }//fi
                }
                else
                {
                    if (PistonPositionmm > 0)
                    {
                        // If the piston is not at 0, chamber 1's source gets springforce / 100 (2
                        // for the default 200) as a return push. Retraction then needs the drop
                        // across verinc1ri times the return area to exceed load.
                        verinsc1.sourceCurrent = springforce / 100;
                        if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 2;
                            }//fi
                        }//fi
                    }//fi
                }
                break;
            #endregion
            #region phase1
            // Extending stops at full stroke. It also stops when the drop times bore area is at or
            // below a tenth of load and at least 1 has passed since the last phase 0 call.
            case 1:
                if (PistonPositionmm >= maxStrokemm)
                {
                    phase = 0;
                    break;
                }
                if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) <= (load / 10))
                {
                    if (Program.ges - lastphase0time >= 1)
                    {
                        phase = 0;
                        break;
                    }//fi
                }//fi
                // While extending, chamber 0 can only take fluid in, and chamber 1 can only push
                // fluid out through its near-zero outlet.
                verinc0ro.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.REPSILON;
                double qi1 = verinc0ri.getCurrent();
                // Intake current is divided by 1000 and by 60, then by the bore area in m², then
                // scaled to mm and by es. Example: current 10, area 2.0106E-4 m², es 0.01 gives
                // 10/1000/60 = 1.667E-4, then 0.829, then 829, so 8.29 mm for this step.
                double ex1posinc = ((qi1 * 1) / 1000) / 60 / surfaceforexitm2;//m*1000
                ex1posinc = ex1posinc * 1000;//mm
                ex1posinc = ex1posinc * es;
                // Clamping the step lands the piston exactly on maxStrokemm, and the next call
                // then returns to phase 0.
                if (PistonPositionmm + ex1posinc > maxStrokemm)
                {
                    ex1posinc = maxStrokemm - PistonPositionmm;
                }
                speed = ex1posinc / (1000 * es);
                PistonPositionmm = PistonPositionmm + ex1posinc;
                // Rod-side outflow is the intake divided by the area ratio: 10 / 1.641 ≈ 6.09.
                double api = qi1 / rapportsurface;
                double pi0 = verinc0ri.getpression(0);
                double pi1 = pi0 / rapportsurface;
                // A zero step means no intake current or a zero es, so the sources and intake
                // resistance keep their values.
                if (ex1posinc == 0)
                {
                    api = 0;
                    break;//on est sur que le vérin ne va pas sortir si on ne sort pas de fluide
                }
                // The outflow is squared before it drives chamber 1's source; 6.09 gives about
                // 37.1.
                verinsc1.sourceCurrent = api * api;
                double pi1b = verinc1ro.getpression(1);
                double i1 = hcste.REPSILON;
                double i2 = hcste.REPSILON;

                // Intake resistance is REPSILON plus load / 100, so a heavier load needs a larger
                // drop for the same flow; load 1000 gives 10.0000001, and a load of 0 or less
                // gives 2E-07.
                if (load > 0) { i2 = (load / 100); }
                verinc0ri.resistance = normalizer((i1 + i2));
                break;
            #endregion
            #region phase2
            // Retracting stops at 0, reapplies the spring push, and stops on low pressure under
            // the same rule as extension, using the return area.
            case 2:

                if (PistonPositionmm <= 0)
                {
                    phase = 0;
                    break;
                }
                verinsc1.sourceCurrent = springforce / 100;
                if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) <= (load / 10))
                {
                    if (Program.ges - lastphase0time >= 1)
                    {
                        phase = 0;
                        break;
                    }//fi
                }//fi


                // Any chamber 0 intake current above 0.0001 during retraction closes every path
                // and returns to phase 0 in the same call.
                if (verinc0ri.getCurrent() > 0.0001)
                {
                    verinc0ri.resistance = hcste.RINF;
                    verinc1ri.resistance = hcste.RINF;
                    verinsc0.sourceCurrent = 0;
                    verinsc1.sourceCurrent = 0;
                    verinc0ro.resistance = hcste.RINF;
                    verinc1ro.resistance = hcste.RINF;
                    speed = 0;
                    phase = 0;
                    break;
                }//fi
                // Mirror of extension: chamber 1 takes fluid in, and chamber 0 expels it through
                // its near-zero outlet.
                verinc1ro.resistance = hcste.RINF;
                verinc0ri.resistance = hcste.RINF;
                verinc0ro.resistance = hcste.REPSILON;
                double qi1b = verinc1ri.getCurrent();
                // Same conversion as extension, but over the smaller return area, so the same
                // current moves the piston about 1.64 times as far; speed is stored negative.
                double retposb = ((qi1b * 1) / 1000) / 60 / surfaceforreturnm2;//m*1000
                retposb = retposb * 1000;//mm
                retposb = retposb * es;
                if (PistonPositionmm - retposb < 0)
                {
                    retposb = PistonPositionmm;
                }
                speed = -retposb / (1000 * es);//car mouv de vérin en mm proportionnellement a la donnee de lexemple : 
                PistonPositionmm = PistonPositionmm - retposb;
                // Bore-side outflow is the intake times the area ratio: 6.09 × 1.641 ≈ 10.
                double api1 = qi1b * rapportsurface;
                double pi0b = verinc1ri.getpression(0) / rapportsurface;
                if (retposb == 0)
                {
                    api1 = 0;
                    break;//on est sur que le verin ne va pas rentrer si on ne rentre pas de fluide
                }
                verinsc0.sourceCurrent = api1 * api1;

                // The chamber 0 outlet pressure is divided by the squared outflow. retposb is
                // non-zero here only if qi1b is, so api1 is non-zero.
                double pi1c = verinc0ro.getpression(1) / (api1 * api1);

                double i1c = hcste.REPSILON;

                if (load > 0) { i1c = (load / 100); }
                // The spring push set above is reduced by pi1c / 100 plus the load term / 30, and
                // it is never left below FEPSILON.
                verinsc1.sourceCurrent = verinsc1.sourceCurrent - (pi1c / 100 + i1c / 30);
                if (verinsc1.sourceCurrent < hcste.FEPSILON)
                {
                    verinsc1.sourceCurrent = hcste.FEPSILON;
                }
                // Back-pressure resistance on chamber 1's intake: pi1c times coef1 plus the load
                // term, clamped by normalizer.
                verinc1ri.resistance = normalizer((pi1c) * coef1 + i1c);
                #region compensation automatique correcteur Ku pour cylindre
                double pi0c = verinc0ro.getpression(1);
                // Nudges coef1 so that chamber 1's pressure over the area ratio tracks chamber 0's
                // outlet pressure. Each call moves it by at most a tenth of its value; for
                // example, coef1 0.01 with a gap of 5 takes min(0.001, 0.005) and becomes 0.011.
                if (pi0b < pi0c)
                {
                    coef1 = coef1 + Math.Min((coef1) / 10, (pi0c - pi0b) / 1000);
                }
                if (pi0b > pi0c)
                {
                    coef1 = coef1 - Math.Min((coef1) / 10, (pi0b - pi0c) / 1000);
                    // Because a step removes at most a tenth, a positive coef1 stays positive;
                    // this floor acts only on a value that was already negative.
                    if (coef1 < 0)
                    {
                        coef1 = 0.001;
                    }//fi
                }//fi
                #endregion
                break;
                #endregion
        }//switch
    }//humm----------------------------------------------------------------------------------
    /// <summary>
    /// Model 1 runs the same phase logic as Process0, statement for statement. The model differs
    /// only in the mirrored starting position the constructor sets.
    /// </summary>
    void Process1(double es, double ges)
    {
        if (PistonPositionmm > maxStrokemm) { PistonPositionmm = maxStrokemm; }
        #region etat courant + entree sortie des phases
        if (lastphase != phase)
        {
            //calculagtrons
            lastphase = phase;//mem entered phase
            if (phase == 0)
            {
                lastenteringphase0time = Program.ges;
            }//if

        }//fi
        #endregion
        switch (phase)
        {
            #region phase0 encodeur
            case 0:
                lastphase0time = Program.ges;
                verinc0ri.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinsc0.sourceCurrent = 0;
                verinsc1.sourceCurrent = 0;
                verinc0ro.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.RINF;
                speed = 0;
                // Direction is chosen from the two intake currents, and a move starts only after
                // the 0.2 settle time since phase 0 was entered.
                if (verinc0ri.getCurrent() > verinc1ri.getCurrent())
                {
                    if (PistonPositionmm < maxStrokemm)
                    {
                        if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 1;
                            }//fi
                        }//fi
                    }//fi
                }
                else
                {
                    if (PistonPositionmm > 0)
                    {
                        verinsc1.sourceCurrent = springforce / 100;
                        if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 2;
                            }//fi
                        }//fi
                    }//fi
                }
                break;
            #endregion
            #region phase1
            case 1:
                if (PistonPositionmm >= maxStrokemm)
                {
                    phase = 0;
                    break;
                }
                if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) <= (load / 10))
                {
                    if (Program.ges - lastphase0time >= 1)
                    {
                        phase = 0;
                        break;
                    }//fi
                }//fi
                verinc0ro.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.REPSILON;
                double qi1 = verinc0ri.getCurrent();
                // Same flow-to-mm conversion as model 0: the intake current over the bore area in
                // m², scaled by 1000 and es.
                double ex1posinc = ((qi1 * 1) / 1000) / 60 / surfaceforexitm2;//m*1000
                ex1posinc = ex1posinc * 1000;//mm
                ex1posinc = ex1posinc * es;
                if (PistonPositionmm + ex1posinc > maxStrokemm)
                {
                    ex1posinc = maxStrokemm - PistonPositionmm;
                }
                speed = ex1posinc / (1000 * es);
                PistonPositionmm = PistonPositionmm + ex1posinc;
                double api = qi1 / rapportsurface;
                double pi0 = verinc0ri.getpression(0);
                double pi1 = pi0 / rapportsurface;
                if (ex1posinc == 0)
                {
                    api = 0;
                    break;//on est sur que le vérin ne va pas sortir si on ne sort pas de fluide
                }
                verinsc1.sourceCurrent = api * api;
                double pi1b = verinc1ro.getpression(1);
                double i1 = hcste.REPSILON;
                double i2 = hcste.REPSILON;
                if (load > 0) { i2 = (load / 100); }
                verinc0ri.resistance = normalizer((i1 + i2));
                break;
            #endregion
            #region phase2
            case 2:

                if (PistonPositionmm <= 0)
                {
                    phase = 0;
                    break;
                }
                verinsc1.sourceCurrent = springforce / 100;
                if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) <= (load / 10))
                {
                    if (Program.ges - lastphase0time >= 1)
                    {
                        phase = 0;
                        break;
                    }//fi
                }//fi


                if (verinc0ri.getCurrent() > 0.0001)
                {
                    verinc0ri.resistance = hcste.RINF;
                    verinc1ri.resistance = hcste.RINF;
                    verinsc0.sourceCurrent = 0;
                    verinsc1.sourceCurrent = 0;
                    verinc0ro.resistance = hcste.RINF;
                    verinc1ro.resistance = hcste.RINF;
                    speed = 0;
                    phase = 0;
                    break;
                }//fi
                verinc1ro.resistance = hcste.RINF;
                verinc0ri.resistance = hcste.RINF;
                verinc0ro.resistance = hcste.REPSILON;
                double qi1b = verinc1ri.getCurrent();
                double retposb = ((qi1b * 1) / 1000) / 60 / surfaceforreturnm2;//m*1000
                retposb = retposb * 1000;//mm
                retposb = retposb * es;
                if (PistonPositionmm - retposb < 0)
                {
                    retposb = PistonPositionmm;
                }
                speed = -retposb / (1000 * es);//car mouv de vérin en mm proportionnellement a la donnee de lexemple : 
                PistonPositionmm = PistonPositionmm - retposb;
                double api1 = qi1b * rapportsurface;
                double pi0b = verinc1ri.getpression(0) / rapportsurface;
                if (retposb == 0)
                {
                    api1 = 0;
                    break;//on est sur que le verin ne va pas rentrer si on ne rentre pas de fluide
                }
                verinsc0.sourceCurrent = api1 * api1;

                double pi1c = verinc0ro.getpression(1) / (api1 * api1);

                double i1c = hcste.REPSILON;

                if (load > 0) { i1c = (load / 100); }
                // Spring push minus the pressure and load terms, floored at FEPSILON.
                verinsc1.sourceCurrent = verinsc1.sourceCurrent - (pi1c / 100 + i1c / 30);
                if (verinsc1.sourceCurrent < hcste.FEPSILON)
                {
                    verinsc1.sourceCurrent = hcste.FEPSILON;
                }
                verinc1ri.resistance = normalizer((pi1c) * coef1 + i1c);
                #region compensation automatique correcteur Ku pour cylindre
                double pi0c = verinc0ro.getpression(1);
                if (pi0b < pi0c)
                {
                    // Each call moves the gain by at most a tenth of its value.
                    coef1 = coef1 + Math.Min((coef1) / 10, (pi0c - pi0b) / 1000);
                }
                if (pi0b > pi0c)
                {
                    coef1 = coef1 - Math.Min((coef1) / 10, (pi0b - pi0c) / 1000);
                    if (coef1 < 0)
                    {
                        coef1 = 0.001;
                    }//fi
                }//fi
                #endregion
                break;
                #endregion
        }//switch
    }//humm----------------------------------------------------------------------------------------
    /// <summary>
    /// Model 2 variant of the phase machine. It applies no spring push, stops when the intake
    /// comparison reverses, adapts coef0 during extension as well as coef1 during retraction, and
    /// gates exits on settime.
    /// </summary>
    void Process2(double es, double ges)
    {
        if (PistonPositionmm > maxStrokemm) { PistonPositionmm = maxStrokemm; }
        // After a restore, settime counts down by one per call while it is positive.
        if (settime > 0)
        {
            settime = settime - 1;
        }

        #region etat courant + entree sortie des phases


        if (lastphase != phase)
        {
            //calcul
            lastphase = phase;//mem entered phase
            if (phase == 0)
            {
                lastenteringphase0time = Program.ges;
            }//if

        }//fi
        #endregion
        switch (phase)
        {
            #region phase0 encodeur
            case 0:
                lastphase0time = Program.ges;
                verinc0ri.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinsc0.sourceCurrent = 0;
                verinsc1.sourceCurrent = 0;
                verinc0ro.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.RINF;
                speed = 0;
                if (verinc0ri.getCurrent() > verinc1ri.getCurrent())
                {
                    if (PistonPositionmm < maxStrokemm)
                    {
                        if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 1;
                            }//fi
                        }//fi
                    }//fi
                }
                else
                {
                    // Unlike models 0 and 1, no spring source is applied, so retraction needs
                    // chamber 1's drop alone to beat load.
                    if (PistonPositionmm > 0)
                    {
                        if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) > load)
                        {
                            if (Program.ges - lastenteringphase0time > 0.2)
                            {
                                phase = 2;
                            }//fi
                        }//fi
                    }//fi
                }
                break;
            #endregion
            #region phase1
            case 1:
                if (PistonPositionmm >= maxStrokemm)
                {
                    phase = 0;
                    break;
                }
                // Low pressure ends extension once Program.ges exceeds settime by more than 0.2,
                // whatever time has passed since phase 0.
                if (((verinc0ri.getVoltageDelta()) * surfaceforexitmm2) <= (load / 10))
                {
                    if (Program.ges - settime > 0.2)
                    {
                        phase = 0;
                        break;
                    }//fi
                }//fi
                // A larger chamber 1 intake than chamber 0 intake means the flow has reversed, so
                // the move stops.
                if (verinc0ri.getCurrent() < verinc1ri.getCurrent())
                {
                    phase = 0;
                    break;
                }
                verinc0ro.resistance = hcste.RINF;
                verinc1ri.resistance = hcste.RINF;
                verinc1ro.resistance = hcste.REPSILON;
                double qi1 = verinc0ri.getCurrent();
                double ex1posinc = ((qi1 * 1) / 1000) / 60 / surfaceforexitm2;//m*1000
                ex1posinc = ex1posinc * 1000;//mm
                ex1posinc = ex1posinc * es;
                if (PistonPositionmm + ex1posinc > maxStrokemm)
                {
                    ex1posinc = maxStrokemm - PistonPositionmm;
                }
                speed = ex1posinc / (1000 * es);
                PistonPositionmm = PistonPositionmm + ex1posinc;
                double api = qi1 / rapportsurface;
                // Here the bore pressure is multiplied by the area ratio, to be compared below
                // with the rod-side outlet pressure.
                double pi0 = verinc0ri.getpression(0) * rapportsurface;
                if (ex1posinc == 0)
                {
                    api = 0;
                    break;//on est sur que le vérin ne va pas sortir si on ne sort pas de fluide
                }

                verinsc1.sourceCurrent = api * api;

                // api is non-zero here because a non-zero step requires a non-zero intake current.
                double pi1b = verinc1ro.getpression(1) / (api * api);
                double i1 = hcste.REPSILON;
                if (load > 0) { i1 = (load / 100); }
                // Chamber 0 intake resistance grows with the rod-side outlet pressure per squared
                // outflow, scaled by coef0, plus the load term.
                verinc0ri.resistance = normalizer((pi1b) * coef0 + i1);
                #region compensation automatique correcteur Ku pour cylindre
                double pi1 = verinc1ro.getpression(1);
                // Same bounded adaptation as coef1: at most a tenth of coef0 per call, pushing pi0
                // toward pi1.
                if (pi0 < pi1)
                {
                    coef0 = coef0 + Math.Min((coef0) / 10, (pi1 - pi0) / 1000);
                }
                if (pi0 > pi1)
                {
                    coef0 = coef0 - Math.Min((coef0) / 10, (pi0 - pi1) / 1000);
                    if (coef0 < 0)
                    {
                        coef0 = 0.001;
                    }//fi
                }//fi
                #endregion
                break;
            #endregion
            #region phase2
            case 2:

                if (PistonPositionmm <= 0)
                {
                    phase = 0;
                    break;
                }
                // All three must hold to stop on low pressure: a small drop times area, at least 1
                // since the last phase 0 call, and the clock more than 30 past settime.
                if (((verinc1ri.getVoltageDelta()) * surfaceforreturnmm2) <= (load / 10) && Program.ges - lastphase0time >= 1 && Program.ges - settime > 30)
                {
                        phase = 0;
                        break;
                }//fi

                // Reversal check, mirroring extension.
                if (verinc0ri.getCurrent() > verinc1ri.getCurrent())
                {
                    phase = 0;
                    break;
                }
                verinc1ro.resistance = hcste.RINF;
                verinc0ri.resistance = hcste.RINF;
                verinc0ro.resistance = hcste.REPSILON;
                double qi1b = verinc1ri.getCurrent();
                double retposb = ((qi1b * 1) / 1000) / 60 / surfaceforreturnm2;//m*1000
                retposb = retposb * 1000;//mm
                retposb = retposb * es;
                if (PistonPositionmm - retposb < 0)
                {
                    retposb = PistonPositionmm;
                }
                speed = -retposb / (1000 * es);//car mouv de vérin en mm proportionnellement a la donnee de lexemple : 
                PistonPositionmm = PistonPositionmm - retposb;
                double api1 = qi1b * rapportsurface;
                double pi0b = verinc1ri.getpression(0) / rapportsurface;
                if (retposb == 0)
                {
                    api1 = 0;
                    break;//on est sur que le verin ne va pas rentrer si on ne rentre pas de fluide
                }
                verinsc0.sourceCurrent = api1 * api1;
                double pi1c = verinc0ro.getpression(1) / (api1 * api1);
                double i1c = hcste.REPSILON;
                if (load > 0) { i1c = (load / 100); }
                // The back-pressure resistance is updated only once the clock is more than 1 past
                // settime; until then verinc1ri keeps the value it last had.
                if (Program.ges - settime > 1)
                {
                    verinc1ri.resistance = normalizer((pi1c) * coef1 + i1c);
                }
                #region compensation automatique correcteur Ku pour cylindre
                double pi0c = verinc0ro.getpression(1);
                if (pi0b < pi0c)
                {
                    coef1 = coef1 + Math.Min((coef1) / 10, (pi0c - pi0b) / 1000);
                }
                if (pi0b > pi0c)
                {
                    coef1 = coef1 - Math.Min((coef1) / 10, (pi0b - pi0c) / 1000);
                    if (coef1 < 0)
                    {
                        coef1 = 0.001;
                    }//fi
                }//fi
                #endregion
                break;
                #endregion
        }//switch
    }//humm
    /// <summary>
    /// Per-step entry point. es is the step length used to turn flow into displacement; ges is
    /// passed on, but the variants read Program.ges for their timing.
    /// </summary>
    public void Process(double es, double ges)
    {
        if (blocked != 0) { return; }
        switch (model)
        {
            case 0:
                Process0(es, ges);
                break;
            case 1:
                Process1(es, ges);
                break;
            case 2:
                Process2(es, ges);
                break;
        }
    }//humm
    /// <summary>
    /// Port of chamber 0: the node joining verinc0ro's outlet and verinc0ri's intake.
    /// </summary>
    public Circuit.Lead lead0()
    {
        return verinc0ro.leadOut;
    }//humm

    /// <summary>
    /// Port of chamber 1, the same kind of node reached from the intake side.
    /// </summary>
    public Circuit.Lead lead1()
    {
        return verinc1ri.leadIn;
    }//humm
    /// <summary>
    /// Index 0 returns the piston position in mm; every other index returns 0.
    /// </summary>
    public double getmeasure(int index)
    {
        switch (index)
        {
            case 0: return PistonPositionmm;
            default: break;
        }//switch
        return 0;
    }//humm
}//humm
}
