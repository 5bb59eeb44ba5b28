/*
 * Models several electrical device kinds on a SharpCircuit simulation, one instance per device,
 * with the kind fixed by the model code given to the constructor. The constructor creates and
 * wires the simulation elements for that kind. leadIn, LeadOut and getlead hand out their
 * terminals by position so outside code can connect them. Process is then called once per step to
 * read voltages and currents back and rewrite source amplitudes, resistances or switch positions.
 * Switch kinds carry an on/off stat that Process turns into switch positions and that
 * getpersistentdata and setpersistentdata save and restore with each switch's own data, while bell
 * and buzzer kinds run a filtered on/off state machine that drives a source on their output side.
 */
using RuntimeInspectorNamespace;
using SharpCircuit;
using SharpCircuit.src;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace ValdaLor.src.electric {
    internal class emiscelec {
        
        /// <summary>
        /// Catalog command code chosen at construction; every switch in the class branches on it,
        /// and only the arrays created by its constructor branch are non-null.
        /// </summary>
        public int model;
        /// <summary>
        /// Contact count, clamped to 1..maxcontacts for the multi-switch kinds and left as given
        /// for the others.
        /// </summary>
        public uint ncontacts;
        public static uint maxcontacts=128;

        public ACVoltageSource ACV;
        public DCVoltageSource DCV;
        public Resistor[] R;
        public SwitchSPST[] S;
        public ACVoltageSource[] acv;
        public DCVoltageSource[] dcv;
        public Transformer T;
        public DiodeElm[] D;
        /// <summary>
        /// Static, so shared by every instance, and 0 here; legacy 1 builds the bell as a
        /// transformer and rlegacy 1 builds the buzzer as a four-diode bridge.
        /// </summary>
        static int legacy=0, rlegacy=0;
        public int stat;
        public int shortcutcount;
        /// <summary>
        /// Set from outside this class; scales the bell's input voltage into its output amplitude,
        /// and becomes the transformer ratio in legacy mode.
        /// </summary>
        public double transfratio;
        public double elapsed;
        /// <summary>
        /// Idle input resistance for bell and buzzer, and the ceiling Process keeps their adaptive
        /// input resistance under.
        /// </summary>
        public double minprir = 10000;
        double rmin;
        double rmax;
        double imin;
        double imax;
        /// <summary>
        /// Scale factor last derived from the control voltage by the two resistor kinds.
        /// </summary>
        double prc;
        /// <summary>
        /// Rolling window of input voltage samples: the last 100 absolute values for the buzzer,
        /// the last 20 signed values for the bell.
        /// </summary>
        public List<double> measure;
        /// <summary>
        /// On/off state of the bell or buzzer; lastelectricstat keeps the previous step's value and
        /// is not read inside this class.
        /// </summary>
        public int electricstat=0, lastelectricstat=0;
        /// <summary>
        /// Smoothed input power that electricstat switches on, with separate turn-on and turn-off
        /// thresholds.
        /// </summary>
        public double filterelec;

        /// <summary>
        /// Sources start at zero volts and sense resistors at RINF_E, so nothing is driven until
        /// Process runs.
        /// </summary>
        public emiscelec(Circuit sim, int _model,uint _ncontacts, double rmin,double rmax,double imin,double imax) {
            this.rmin = rmin;
            this.rmax = rmax;
            this.imin = imin;
            this.imax = imax;
            elapsed = 0;
            model = _model;
            ncontacts = _ncontacts;
            switch (model) {
                case src.CATALOG.RESISTOR_VARIABLE_COMMAND:
                    // R[0..2] are sense inputs grounded on their out side, each mirrored with
                    // scaling onto the matching AC source; R[3] is the 10 kOhm control input that
                    // Process reads.
                    R = new Resistor[4];
                    R[0] = sim.Create<Resistor>();
                    R[0].resistance = hcste.RINF_E;
                    sim.Connect(R[0].leadOut, sim.Create<Ground>().leadIn);
                    R[1] = sim.Create<Resistor>();
                    R[1].resistance = hcste.RINF_E;
                    sim.Connect(R[1].leadOut, sim.Create<Ground>().leadIn);
                    R[2] = sim.Create<Resistor>();
                    R[2].resistance = hcste.RINF_E;
                    sim.Connect(R[2].leadOut, sim.Create<Ground>().leadIn);
                    R[3] =sim.Create<Resistor>();
                    R[3].resistance = 10e3;
                    acv = new ACVoltageSource[3];
                    acv[0]= sim.Create<ACVoltageSource>();
                    // Each source's positive lead goes to ground, so getlead exposes only its
                    // negative lead as the output.
                    sim.Connect(acv[0].leadPos, sim.Create<Ground>().leadIn);
                    acv[0].maxVoltage = 0;
                    acv[1] = sim.Create<ACVoltageSource>();
                    sim.Connect(acv[1].leadPos, sim.Create<Ground>().leadIn);
                    acv[1].maxVoltage = 0;
                    acv[2] = sim.Create<ACVoltageSource>();
                    sim.Connect(acv[2].leadPos, sim.Create<Ground>().leadIn);
                    acv[2].maxVoltage = 0;
                    break;
                case src.CATALOG.RESISTOR_RESISTANCE_COMMAND:
                    R = new Resistor[3];
                    R[0] = sim.Create<Resistor>();
                    R[0].resistance = hcste.RINF_E;
                    sim.Connect(R[0].leadOut, sim.Create<Ground>().leadIn);
                    R[1] = sim.Create<Resistor>();
                    R[1].resistance = hcste.RINF_E;
                    sim.Connect(R[1].leadOut, sim.Create<Ground>().leadIn);
                    // Same layout as the variable kind with two channels and DC sources; here R[2]
                    // is the control input.
                    dcv=new DCVoltageSource[2];
                    dcv[0] = sim.Create<DCVoltageSource>();
                    sim.Connect(dcv[0].leadPos, sim.Create<Ground>().leadIn);
                    dcv[0].maxVoltage = 0;
                    dcv[1] = sim.Create<DCVoltageSource>();
                    sim.Connect(dcv[1].leadPos, sim.Create<Ground>().leadIn);
                    dcv[1].maxVoltage = 0;
                    R[2] = sim.Create<Resistor>();
                    R[2].resistance = 10e3;
                    break;
                case src.CATALOG.BELL_COMMAND:
                    // Legacy bell is a bare transformer whose ratio Process copies from
                    // transfratio; otherwise R[0] is the input load and ACV the output source.
                    if (legacy == 1) {
                        T = sim.Create<Transformer>();
                        T.isTrapezoidal = false;
                    } else {
                        measure = new List<double>();
                        ACV = sim.Create<ACVoltageSource>();
                        ACV.maxVoltage = 0;
                        R =new Resistor[1];
                        R[0] = sim.Create<Resistor>();
                        R[0].resistance = minprir;
                    }
                    break;
                case src.CATALOG.BUZZER_COMMAND:
                    if (rlegacy == 1) {
                        D = new DiodeElm[4];
                        for (int i = 0; i < 4; i++) {
                            D[i] = sim.Create<DiodeElm>();
                        }
                        // The wiring forms a bridge: D2.leadIn and D3.leadIn are the two input
                        // midpoints, D0.leadIn joins the anodes and D2.leadOut joins the cathodes,
                        // and these four are what leadIn and LeadOut return.
                        sim.Connect(D[0].leadIn, D[1].leadIn);
                        sim.Connect(D[0].leadOut, D[2].leadIn);
                        sim.Connect(D[1].leadOut, D[3].leadIn);
                        sim.Connect(D[2].leadOut, D[3].leadOut);
                    } else {
                        R = new Resistor[1];
                        R[0] = sim.Create<Resistor>();
                        R[0].resistance = minprir;
                        measure = new List<double>();
                        DCV = sim.Create<DCVoltageSource>();
                        // The source's positive lead is grounded, so LeadOut(0) on this kind
                        // returns a grounded lead.
                        sim.Connect(DCV.leadPos, sim.Create<Ground>().leadIn);
                        DCV.maxVoltage = 0;
                    }
                    break;
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                    // Clamping keeps the switch array non-empty, so the S[0] lookups in the
                    // persistence methods find an element.
                    if (ncontacts > maxcontacts) ncontacts = maxcontacts;
                    if (ncontacts < 1) ncontacts = 1;
                    S = new SwitchSPST[ncontacts];
                    for (int i = 0; i < (int)ncontacts; i++) {
                        S[i] = sim.Create<SwitchSPST>();
                        // Switches start at position 0 with stat 1, which matches the 1 - stat
                        // mapping Process applies.
                        S[i].setPosition(0);
                    }
                    stat = 1;
                    break;
                case src.CATALOG.ACLIGHT_COMMAND:
                    S = new SwitchSPST[1];
                    S[0] = sim.Create<SwitchSPST>();
                    S[0].setPosition(0);
                    stat = 1;
                    break;
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    if (ncontacts > maxcontacts) ncontacts = maxcontacts;
                    if (ncontacts < 1) ncontacts = 1;
                    S = new SwitchSPST[ncontacts];
                    for (int i = 0; i < (int)ncontacts; i++) {
                        S[i] = sim.Create<SwitchSPST>();
                        S[i].setPosition(0);
                    }
                    stat = 1;
                    // Counts consecutive steps with a shorted contact; Process trips the breaker
                    // on the third.
                    shortcutcount = 0;
                    break;
            }
        }

        /// <summary>
        /// Input-side terminal: lead0 of switch pos for switch kinds, the two ends of R[0] for bell
        /// and buzzer (or bridge midpoints, transformer primary), and R[pos].leadIn for the
        /// resistor kinds.
        /// </summary>
        public Circuit.Lead leadIn(int pos) {
            switch (model) {
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ACLIGHT_COMMAND:
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    return S[pos].lead0;
                case src.CATALOG.BUZZER_COMMAND:
                    if (rlegacy == 1) {
                        if (pos == 0)
                            return D[2].leadIn;
                        else
                            return D[3].leadIn;
                    } else {
                        if (pos == 0)
                            return R[0].leadIn;
                        else
                            return R[0].leadOut;
                    }
                case src.CATALOG.BELL_COMMAND:
                    if (legacy == 1) {
                        if (pos == 0)
                            return T.lead0;
                        else
                            return T.lead2;
                    } else {
                        if (pos == 0)
                            return R[0].leadIn;
                        else
                            return R[0].leadOut;
                    }
                default:
                    return R[pos].leadIn;
            }
        }

        /// <summary>
        /// Output-side terminal: lead1 of switch pos, the output source's two leads for bell and
        /// buzzer, or the bridge or transformer secondary in legacy modes.
        /// </summary>
        public Circuit.Lead LeadOut(int pos) {
            switch (model) {
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ACLIGHT_COMMAND:
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    return S[pos].lead1;
                case src.CATALOG.BUZZER_COMMAND:
                    if (rlegacy == 1) {
                        if (pos == 0)
                            return D[0].leadIn;
                        else
                            return D[2].leadOut;
                    } else {
                        if (pos == 0)
                            return DCV.leadPos;
                        else
                            return DCV.leadNeg;
                    }
                case src.CATALOG.BELL_COMMAND:
                    if (legacy == 1) {
                        if (pos == 0)
                            return T.lead1;
                        else
                            return T.lead3;
                    } else {
                        if (pos == 0)
                            return ACV.leadNeg;
                        else
                            return ACV.leadPos;
                    }
                default:
                    return R[pos].leadOut;
            }
        }

        /// <summary>
        /// Terminal map for the two resistor kinds only: low numbers are sense inputs, then the
        /// control resistor's out and in ends, then the source outputs; any other position or model
        /// gives null.
        /// </summary>
        public Circuit.Lead getlead(int pos) {
            if(model == src.CATALOG.RESISTOR_VARIABLE_COMMAND) {
                switch (pos) {
                    case 0: return R[0].leadIn;
                    case 1: return R[1].leadIn;
                    case 2: return R[2].leadIn; ;
                    case 5: return acv[0].leadNeg;
                    case 6: return acv[1].leadNeg;
                    case 7: return acv[2].leadNeg;
                    case 4: return R[3].leadIn;
                    case 3: return R[3].leadOut;
                }
            }
            if (model == src.CATALOG.RESISTOR_RESISTANCE_COMMAND) {
                switch (pos) {
                    case 0: return R[0].leadIn;
                    case 1: return R[1].leadIn;
                    case 4: return dcv[0].leadNeg;
                    case 5: return dcv[1].leadNeg;
                    case 3: return R[2].leadIn; ;
                    case 2: return R[2].leadOut;
                }
            }
            return null;
        }

        /// <summary>
        /// es is added to elapsed; the first switch updates resistor-kind outputs and the breaker
        /// trip, and the second applies stat to switches or runs the bell and buzzer logic.
        /// </summary>
        public void Process(double es) {
            double rr, rrr, ii, nv;

            elapsed += es;

            switch (model) {
                case src.CATALOG.RESISTOR_VARIABLE_COMMAND:
                    // A zero control range would divide by zero below, so Process returns at once
                    // and skips the second switch too.
                    if (imax - imin == 0) return;
                    // The control voltage is clamped to imin..imax, normalised to 0..1, then
                    // mapped onto rmin/100..rmax/100; e.g. imin 0, imax 10, rmin 0, rmax 200 and 5
                    // V give 0.5 * 2 + 0 = 1.0.
                    ii = R[3].getVoltageDelta();
                    if (ii < imin) ii = imin;
                    if (ii > imax) ii = imax;
                    ii -= imin;
                    ii /= imax - imin;
                    ii *= (rmax - rmin) / 100f;
                    ii += rmin / 100f;
                    prc = ii;
                    // A negative factor swaps the first two channels and uses its magnitude, so
                    // source 0 follows R[1] and source 1 follows R[0]; the third channel is never
                    // swapped.
                    if (prc < 0) {
                        acv[0].maxVoltage = R[1].getVoltageDelta() * -prc;
                        acv[1].maxVoltage = R[0].getVoltageDelta() * -prc;
                        acv[2].maxVoltage = R[2].getVoltageDelta() * -prc;
                    } else {
                        acv[0].maxVoltage = R[0].getVoltageDelta() * prc;
                        acv[1].maxVoltage = R[1].getVoltageDelta() * prc;
                        acv[2].maxVoltage = R[2].getVoltageDelta() * prc;
                    }
                    break;
                case src.CATALOG.RESISTOR_RESISTANCE_COMMAND:
                    if (imax - imin == 0) return;
                    ii = R[2].getVoltageDelta();
                    if (ii < imin) ii = imin;
                    if (ii > imax) ii = imax;
                    ii -= imin;
                    ii /= imax - imin;
                    ii *= (rmax - rmin) / 100f;
                    ii += rmin / 100f;
                    prc = ii;
                    // Same mapping as the variable kind, over two DC channels with the same swap
                    // on a negative factor.
                    if (prc < 0) {
                        dcv[0].maxVoltage = R[1].getVoltageDelta() * -prc;
                        dcv[1].maxVoltage = R[0].getVoltageDelta() * -prc;
                    } else {
                        dcv[0].maxVoltage = R[0].getVoltageDelta() * prc;
                        dcv[1].maxVoltage = R[1].getVoltageDelta() * prc;
                    }
                    break;

                // A contact at 1e6 A or more in magnitude counts as a short. The first two
                // consecutive shorted steps only raise shortcutcount (0 to 1, 1 to 2); on the
                // third, 2 < 2 fails, so stat becomes 0 and the count -2.
                case src.CATALOG.TCB_COMMAND:
                    int i = 0;
                    for (; i < ncontacts; i++) {
                        if(Math.Abs(S[i].current)>=1e6) {
                            if (shortcutcount++ < 2)
                                break;
                            else {
                                stat = 0;
                                shortcutcount = -2;
                                break;
                            }
                        }
                    }
                    // Reaching the end without a break means no contact was shorted this step, so
                    // the streak restarts.
                    if(i==ncontacts) shortcutcount = 0;
                    break;
                default:
                    break;
            }

            double RINF = hcste.RINF_E;
            double REPSILON = hcste.REPSILON_E;
            switch (model) {
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ACLIGHT_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    // Every switch follows stat: stat 1 gives position 0 and stat 0 gives position
                    // 1.
                    for (int i = 0; i < ncontacts; i++) {
                        S[i].setPosition(1 - stat);
                    }
                    break;
                case src.CATALOG.BUZZER_COMMAND:
                    if (legacy == 0) {
                        rr = Math.Abs(R[0].getVoltageDelta());
                        measure.Add(rr);
                        if (measure.Count > 100)
                            measure.RemoveAt(0);

                        elapsed = 0;

                        lastelectricstat = electricstat;
                        // Each step averages the previous filtered value with the present input
                        // power |I*V| and caps it at 220; e.g. 0 then 0.001 W gives 0.0005, above
                        // the 0.0002 turn-on level.
                        filterelec = (filterelec + Math.Abs(R[0].current * R[0].getVoltageDelta())) / 2;
                        if (filterelec > 220.0) filterelec = 220.0;
                        // Hysteresis: the buzzer turns on above 0.0002 and off below 0.0001, so
                        // power between the two keeps its present state.
                        if (electricstat==0) {
                            if (filterelec > 0.00020) {
                                electricstat = 1;
                                rrr = 0;
                                for (int i = 0; i < measure.Count; i++) {
                                    if (measure[i] > rrr) rrr = measure[i];
                                }
                                if (Math.Abs(R[0].current) < 0.0001) { 
                                    measure = new List<double>();
                                    rrr = 0;
                                }
                                // When on, the output is held at 24 V; turning off drops it to 0
                                // and restores the idle input resistance.
                                DCV.maxVoltage = 24;
                            }

                        } else {
                            if (filterelec < .0001) {
                                electricstat = 0;
                                DCV.maxVoltage = 0;
                                R[0].resistance = minprir;
                            }
                        }
                        
                        // Input resistance moves a third of the way toward input voltage over
                        // output current, never above minprir; e.g. 10000 Ohm, 12 V and 0.01 A
                        // target 1200 and give (20000 + 1200) / 3 ≈ 7067.
                        ii = Math.Abs(DCV.current);
                        if (ii != 0) {
                            nv = Math.Abs(R[0].getVoltageDelta());
                            R[0].resistance = (R[0].resistance*2 + Math.Min(minprir, nv / ii))/3;                            
                        }
                    }
                    break;
                case src.CATALOG.BELL_COMMAND:
                    if (legacy == 1) {
                        T.ratio = transfratio;
                    } else {
                        lastelectricstat = electricstat;
                        // Same two-sample power smoothing as the buzzer, without the 220 cap.
                        filterelec = (filterelec* 1.0 + Math.Abs(R[0].current*R[0].getVoltageDelta()))/2.0;

                        // Turning on above 0.05 sets the amplitude straight from the present input
                        // voltage times transfratio, before any window average is used.
                        if(electricstat==0) {
                            if(filterelec>0.05) {
                                ACV.maxVoltage = Math.Abs(R[0].getVoltageDelta() * transfratio);
                                electricstat = 1;
                            }
                        } else {
                            // With a full window, the amplitude follows the mean absolute input of
                            // the 20 stored samples times transfratio and 1.55; the current sample
                            // is added only afterwards.
                            if (measure.Count == 20) {
                                rr = 0;
                                for (int i = 0; i < 20; i++) {
                                    rr += Math.Abs(measure[i]);
                                }
                                ACV.maxVoltage = (rr / 20) * transfratio * 1.55;
                            }
                            // Below 0.02 the output switches off; between 0.02 and 0.05 the state
                            // is kept.
                            if (filterelec < 0.02) {
                                ACV.maxVoltage = 0;
                                electricstat = 0;
                            }
                        }
                        measure.Add(R[0].getVoltageDelta());
                        if (measure.Count > 20)
                            measure.RemoveAt(0);
                        elapsed = 0;
                        // Once 20 samples exist, off resets the input to idle and on sets the
                        // input resistance to voltage over output current times transfratio,
                        // capped at minprir; e.g. 10 V, 0.5 A and ratio 2 give 10 / 1 = 10 Ohm.
                        if (measure.Count == 20) {
                            if (electricstat == 0) {
                                ACV.maxVoltage = 0;
                                R[0].resistance = minprir;
                            } else {
                                rrr = Math.Abs(ACV.current * transfratio);
                                if (rrr != 0) {
                                    nv = Math.Abs(R[0].getVoltageDelta());
                                    R[0].resistance = Math.Min(minprir, nv / rrr) ;
                                }
                            }
                        }
                    }
                    break;
                default:
                    // Kinds with no case above, including the two resistor kinds, set
                    // R[0..ncontacts-1] to RINF_E when stat is 0 and REPSILON_E otherwise.
                    if (stat == 0) {
                        for (int i = 0; i < ncontacts; i++) {
                            R[i].resistance = RINF;
                        }
                    } else {
                        for (int i = 0; i < ncontacts; i++) {
                            R[i].resistance = REPSILON;
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Length of getpersistentdata's array: one slot for stat plus ncontacts blocks of S[0]'s
        /// length; the single-switch light and every non-switch kind give 0.
        /// </summary>
        public int getpersistendaralength() {
            switch (model) {
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    return 1+ (int)ncontacts* S[0].getpersistendaralength();
            }
            return 0;
        }
        /// <summary>
        /// Writes stat first, then each switch's data in index order; other kinds give an empty
        /// array.
        /// </summary>
        public double[] getpersistentdata() {
            double[] D, DD;
            switch (model) {
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    D = new double[] {
                    stat
                    };
                    for (int i = 0; i < ncontacts; i++) {
                        DD = S[i].getpersistentdata();
                        D = D.Concat(DD).ToArray();
                    }
                    return D;
                default:
                    break;
            }
            return new double[] { };
        }

        /// <summary>
        /// Reads the layout getpersistentdata writes: P[0] is stat, and each following block of
        /// S[0]'s length goes to the next switch in order.
        /// </summary>
        public void setpersistentdata(double[] P) {
            int l;
            int p;
            switch (model) {
                case src.CATALOG.ARC_COMMAND:
                case src.CATALOG.RESSORT_COMMAND:
                case src.CATALOG.ARCENCEND_COMMAND:
                case src.CATALOG.TELEVISION_COMMAND:
                case src.CATALOG.TCB_COMMAND:
                    stat = (int)P[0];
                    p = 1;
                    for (int i = 0; i < ncontacts; i++) {
                        l = S[0].getpersistendaralength();
                        S[i].setpersistentdata(P.Skip(p).Take(l).ToArray());
                        p += l;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
