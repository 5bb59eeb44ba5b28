/*
 * Turns the voltages a circuit simulation puts across a motor's windings into a speed, a direction
 * and a running angle. The constructor builds the windings as 10 kΩ resistors in the shared
 * Circuit, chosen by model. leadIn and LeadOut hand out their terminals for wiring. Process must
 * then run once per simulation step to read the winding voltages and update speed, sens,
 * signedspeed and angle. Three-winding models follow a six-step rotor position that moves towards
 * whichever phase is highest; single-winding models take speed from voltage level alone.
 */
using SharpCircuit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdaLor.src.electric
{
    class emot
    {
        /// <summary>
        /// Winding resistors: a closed ring of three for models 0 and 6, two separate rings of
        /// three for model 2, and one resistor for models 1, 3, 4 and 5.
        /// </summary>
        public SharpCircuit.Resistor[] R;

        public int model;

        /// <summary>
        /// Voltage a winding must exceed before the motor turns at all; below it speed is 0. The
        /// constructor leaves it at 0.
        /// </summary>
        public double seuilmini;
        /// <summary>
        /// Voltage span above seuilmini that maps to full speed: with seuilmini 2 and seuil 10, a
        /// peak of 7 V gives (7-2)/10 = 0.5, and 12 V or more is clamped to 1.
        /// </summary>
        public double seuil;
        public double speed;
        /// <summary>
        /// Speed with direction applied; for models 0, 2 and 6 it is a running average, so it ramps
        /// towards ±speed over several steps instead of jumping.
        /// </summary>
        public double signedspeed;

        /// <summary>
        /// Direction: 1, -1, or 0 when idle; for ring models it comes from the way the rotor
        /// position last moved.
        /// </summary>
        public int sens;

        public double angle;

        /// <summary>
        /// Sliding windows of recent absolute phase voltages; measure2 and measure3 exist only for
        /// the ring models, and model 3 has none.
        /// </summary>
        public List<double> measure;
        public List<double> measure2;
        public List<double> measure3;

        double elapsed;

        /// <summary>
        /// Rotor position as a step from 0 to 5, and its value after the previous active step;
        /// comparing the two gives the direction.
        /// </summary>
        int posrotor;
        int lastposrotor;

        public emot(Circuit sim, int _model)
        {
            model = _model;

            if (model == 0 || model == 6)
            {
                R = new SharpCircuit.Resistor[3];
                R[0] = sim.Create<SharpCircuit.Resistor>();
                R[0].resistance = 10000;
                R[1] = sim.Create<SharpCircuit.Resistor>();
                R[1].resistance = 10000;
                R[2] = sim.Create<SharpCircuit.Resistor>();
                R[2].resistance = 10000;
                // Joins the three resistors end to end into a ring, so each leadIn is a corner
                // shared with the neighbour's leadOut, and a supply on any two corners puts
                // voltage across all three.
                sim.Connect(R[0].leadIn, R[1].leadOut);
                sim.Connect(R[1].leadIn, R[2].leadOut);
                sim.Connect(R[2].leadIn, R[0].leadOut);
                measure = new List<double>();
                measure2 = new List<double>();
                measure3 = new List<double>();
            }
            if (model == 2)
            {
                R = new SharpCircuit.Resistor[6];
                R[0] = sim.Create<SharpCircuit.Resistor>();
                R[0].resistance = 10000;
                R[1] = sim.Create<SharpCircuit.Resistor>();
                R[1].resistance = 10000;
                R[2] = sim.Create<SharpCircuit.Resistor>();
                R[2].resistance = 10000;
                sim.Connect(R[0].leadIn, R[1].leadOut);
                sim.Connect(R[1].leadIn, R[2].leadOut);
                sim.Connect(R[2].leadIn, R[0].leadOut);
                measure = new List<double>();
                measure2 = new List<double>();
                measure3 = new List<double>();

                // A second ring wired the same way; Process adds each of its voltages to the
                // matching resistor of the first ring.
                R[3] = sim.Create<SharpCircuit.Resistor>();
                R[3].resistance = 10000;
                R[4] = sim.Create<SharpCircuit.Resistor>();
                R[4].resistance = 10000;
                R[5] = sim.Create<SharpCircuit.Resistor>();
                R[5].resistance = 10000;
                sim.Connect(R[3].leadIn, R[4].leadOut);
                sim.Connect(R[4].leadIn, R[5].leadOut);
                sim.Connect(R[5].leadIn, R[3].leadOut);


            }

            // Model 3 needs no window because Process uses the instantaneous signed voltage.
            if (model == 3)
            {
                R = new SharpCircuit.Resistor[1];
                R[0] = sim.Create<SharpCircuit.Resistor>();
                R[0].resistance = 10000;
            }

            if (model == 1 || model == 4 || model==5)
            {
                R = new SharpCircuit.Resistor[1];
                R[0] = sim.Create<SharpCircuit.Resistor>();
                R[0].resistance = 10000;
                measure = new List<double>();
            }

            sens = 0;
            speed = 0;
            signedspeed = 0;
            angle = 0;

            posrotor = 0;
        }

        /// <summary>
        /// Returns the terminal at index pos: corners 0 to 2 for models 0 and 6, 0 to 5 for model 2
        /// (3 to 5 on the second ring), only 0 for single-resistor models; anything else gives
        /// null.
        /// </summary>
        public SharpCircuit.Circuit.Lead leadIn(int pos)
        {   

            if (model == 1 || model == 3 || model == 4 || model == 5)
            {
                if (pos == 0) return R[0].leadIn;
            }

            if (model == 0 || model == 6)
            {
                if (pos == 0) return R[0].leadIn;
                if (pos == 1) return R[1].leadIn;
                if (pos == 2) return R[2].leadIn;
            }

            if (model == 2)
            {
                if (pos == 0) return R[0].leadIn;
                if (pos == 1) return R[1].leadIn;
                if (pos == 2) return R[2].leadIn;
                if (pos == 3) return R[3].leadIn;
                if (pos == 4) return R[4].leadIn;
                if (pos == 5) return R[5].leadIn;
            }

            return null;
        }

        /// <summary>
        /// Only single-resistor models have a separate second terminal; for ring models every end
        /// is already reached through leadIn, so this returns null.
        /// </summary>
        public SharpCircuit.Circuit.Lead LeadOut(int pos)
        {
            if (model == 1 || model == 3 || model == 4 || model == 5)
            {
                if (pos == 0) return R[0].leadOut;
            }

            return null;
        }

        /// <summary>
        /// Advances the motor by es seconds from the last circuit solution; calling it once per
        /// circuit step gives the windows one sample per step.
        /// </summary>
        public void Process(double es)
        {
            elapsed += es;

            if (model == 0 || model == 6)
            {
                double mes = Math.Abs(R[0].getVoltageDelta());
                measure.Add(mes);

                double mes2 = Math.Abs(R[1].getVoltageDelta());
                measure2.Add(mes2);

                double mes3 = Math.Abs(R[2].getVoltageDelta());
                measure3.Add(mes3);

                // The sample is added before the trim, so a full window holds 19 values.
                if (measure.Count == 20) measure.RemoveAt(0);
                if (measure2.Count == 20) measure2.RemoveAt(0);
                if (measure3.Count == 20) measure3.RemoveAt(0);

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

                double mesmoy2 = 0;
                double mesmin2 = 0;
                double mesmax2 = 0;
                for (int i = 0; i < measure2.Count; i++)
                {
                    mesmoy2 += measure2[i];
                    if (measure2[i] < mesmin2) mesmin2 = measure2[i];
                    if (measure2[i] > mesmax2) mesmax2 = measure2[i];
                }
                mesmoy2 /= measure2.Count;

                double mesmoy3 = 0;
                double mesmin3 = 0;
                double mesmax3 = 0;
                for (int i = 0; i < measure3.Count; i++)
                {
                    mesmoy3 += measure3[i];
                    if (measure3[i] < mesmin3) mesmin3 = measure3[i];
                    if (measure3[i] > mesmax3) mesmax3 = measure3[i];
                }
                mesmoy3 /= measure3.Count;
                // Il y a de l'activité sur le moteur
                if (Math.Abs(mesmoy - mesmax) > 0.001
                    && Math.Abs(mesmoy2 - mesmax2) > 0.001
                    && Math.Abs(mesmoy3 - mesmax3) > 0.001)
                {
                    // Reached only when every phase's window peak differs from its mean by more
                    // than 0.001, so a steady voltage, including 0, counts as idle. The rotor then
                    // steps to a neighbour only if that neighbour's phase is strictly higher than
                    // both others; ties leave it in place. At position 0, for example, a largest
                    // mes3 moves it to 1 and a largest mes2 moves it to 5.
                    switch (posrotor)
                    {
                        case 0:
                            if (mes2 > mes3 && mes2 > mes) posrotor = 5;
                            if (mes3 > mes2 && mes3 > mes) posrotor = 1;
                            break;

                        case 1:
                            if (mes > mes3 && mes > mes2) posrotor = 0;
                            if (mes3 > mes && mes3 > mes2) posrotor = 2;
                            break;
                        case 2:
                            if (mes > mes2 && mes > mes3) posrotor = 1;
                            if (mes2 > mes && mes2 > mes3) posrotor = 3;
                            break;
                        case 3:
                            if (mes3 > mes2 && mes3 > mes) posrotor = 2;
                            if (mes2 > mes3 && mes2 > mes) posrotor = 4;
                            break;
                        case 4:
                            if (mes3 > mes && mes3 > mes2) posrotor = 3;
                            if (mes > mes3 && mes > mes2) posrotor = 5;
                            break;
                        case 5:
                            if (mes2 > mes && mes2 > mes3) posrotor = 4;
                            if (mes > mes2 && mes > mes3) posrotor = 0;
                            break;
                    }

                    double threshold = Math.Max(Math.Max(mesmax, mesmax2), mesmax3);
                    if (threshold > seuilmini)
                    {
                        // Speed follows the highest peak of any phase in the window. If seuil is 0
                        // the division gives infinity and the clamp makes speed 1.
                        speed = (threshold - seuilmini) / seuil;
                        if (speed > 1) speed = 1;

                        // If posrotor did not move this step, sens keeps its previous value.
                        if ((posrotor - lastposrotor + 6) % 6 == 1) sens = 1;
                        if ((posrotor - lastposrotor + 6) % 6 == 5) sens = -1;

                    }
                    else
                    {
                        speed = 0;
                        sens = 0;
                    }
                    lastposrotor = posrotor;
                }
                else
                {
                    speed = 0;
                    sens = 0;
                }

                // Exponential average with weight 1/30 on the new value: from 0 at full forward
                // speed it becomes 1/30 ≈ 0.033 after one step, and it drops straight to 0
                // whenever sens is 0.
                if (sens == 0) signedspeed = 0;
                if (sens == 1) {
                    signedspeed = (signedspeed * 29 + speed) / 30;
                    // Angle advances by the smoothed value, scaled by 10, so rotation builds up
                    // gradually over the first steps of movement.
                    angle += signedspeed * es * 10;
                }
                if (sens == -1)
                {
                    signedspeed = (signedspeed * 29 - speed) / 30;
                    angle += signedspeed * es * 10;
                }
            }
            
            // Model 2 uses the same steps, but each phase reading is the sum of the matching
            // resistors from both rings.
            if (model == 2)
            {
                double mes = Math.Abs(R[0].getVoltageDelta()) + Math.Abs(R[3].getVoltageDelta());
                measure.Add(mes);

                double mes2 = Math.Abs(R[1].getVoltageDelta()) + Math.Abs(R[4].getVoltageDelta());
                measure2.Add(mes2);

                double mes3 = Math.Abs(R[2].getVoltageDelta()) + Math.Abs(R[5].getVoltageDelta());
                measure3.Add(mes3);

                if (measure.Count == 20) measure.RemoveAt(0);
                if (measure2.Count == 20) measure2.RemoveAt(0);
                if (measure3.Count == 20) measure3.RemoveAt(0);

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

                double mesmoy2 = 0;
                double mesmin2 = 0;
                double mesmax2 = 0;
                for (int i = 0; i < measure2.Count; i++)
                {
                    mesmoy2 += measure2[i];
                    if (measure2[i] < mesmin2) mesmin2 = measure2[i];
                    if (measure2[i] > mesmax2) mesmax2 = measure2[i];
                }
                mesmoy2 /= measure2.Count;

                double mesmoy3 = 0;
                double mesmin3 = 0;
                double mesmax3 = 0;
                for (int i = 0; i < measure3.Count; i++)
                {
                    mesmoy3 += measure3[i];
                    if (measure3[i] < mesmin3) mesmin3 = measure3[i];
                    if (measure3[i] > mesmax3) mesmax3 = measure3[i];
                }
                mesmoy3 /= measure3.Count;
                // Il y a de l'activité sur le moteur
                if (Math.Abs(mesmoy - mesmax) > 0.001
                    && Math.Abs(mesmoy2 - mesmax2) > 0.001
                    && Math.Abs(mesmoy3 - mesmax3) > 0.001)
                {
                    switch (posrotor)
                    {
                        case 0:
                            if (mes2 > mes3 && mes2 > mes) posrotor = 5;
                            if (mes3 > mes2 && mes3 > mes) posrotor = 1;
                            break;

                        case 1:
                            if (mes > mes3 && mes > mes2) posrotor = 0;
                            if (mes3 > mes && mes3 > mes2) posrotor = 2;
                            break;
                        case 2:
                            if (mes > mes2 && mes > mes3) posrotor = 1;
                            if (mes2 > mes && mes2 > mes3) posrotor = 3;
                            break;
                        case 3:
                            if (mes3 > mes2 && mes3 > mes) posrotor = 2;
                            if (mes2 > mes3 && mes2 > mes) posrotor = 4;
                            break;
                        case 4:
                            if (mes3 > mes && mes3 > mes2) posrotor = 3;
                            if (mes > mes3 && mes > mes2) posrotor = 5;
                            break;
                        case 5:
                            if (mes2 > mes && mes2 > mes3) posrotor = 4;
                            if (mes > mes2 && mes > mes3) posrotor = 0;
                            break;
                    }
                    
                    double threshold = Math.Max(Math.Max(mesmax, mesmax2), mesmax3);
                    if (threshold > seuilmini)
                    {
                        speed = (threshold - seuilmini) / seuil;
                        if (speed > 1) speed = 1;

                        if ((posrotor - lastposrotor + 6) % 6 == 1) sens = 1;
                        if ((posrotor - lastposrotor + 6) % 6 == 5) sens = -1;

                    }
                    else
                    {
                        speed = 0;
                        sens = 0;
                    }
                    lastposrotor = posrotor;
                }
                else
                {
                    speed = 0;
                    sens = 0;
                }
                
                if (sens == 0) signedspeed = 0;
                if (sens == 1)
                {
                    // Faster average than models 0 and 6, with weight 1/10 on the new value.
                    signedspeed = (signedspeed * 9 + speed) / 10;
                    // Here angle follows the raw speed instead of signedspeed, so it stops in the
                    // same step that speed becomes 0.
                    angle += 2 * speed * es;
                }
                if (sens == -1)
                {
                    signedspeed = (signedspeed * 9 - speed) / 10;
                    angle -= 2 * speed * es;
                }
            }

            // Single-winding models track no position: they turn whenever the winding voltage
            // varies within the window and its peak exceeds seuilmini.
            if (model == 1 || model == 4 || model == 5)
            {
                double mes = Math.Abs(R[0].getVoltageDelta());
                measure.Add(mes);
                if (measure.Count == 20) measure.RemoveAt(0);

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

                // Il y a de l'activité sur le moteur
                if (Math.Abs(mesmoy - mesmax) > 0.001 )
                {
                    mes = mesmax;
                    if (mes > seuilmini)
                    {
                        speed = (mes - seuilmini) / seuil;
                        if (speed > 1) speed = 1;
                        signedspeed = speed;
                        sens = 1;
                        // Model 5 reports the opposite direction: negative sens and signedspeed.
                        if (model==5)
                        {
                            sens = -1;
                            signedspeed = -speed;
                        }
                    }
                    else
                    {
                        speed = 0;
                        sens = 0;
                    }
                }
                else
                {
                    speed = 0;
                    sens = 0;
                }
                if (sens == 0) signedspeed = 0;
                // Model 5 increases angle and models 1 and 4 decrease it, whatever the sign of
                // sens.
                if (model == 5)
                {
                    angle += 2 * speed * es;
                }
                else
                {
                    angle -= 2 * speed * es;
                }
            }

            // Model 3 uses the signed instantaneous voltage with no activity check, so polarity
            // sets direction and a steady voltage keeps it turning.
            if (model == 3)
            {
                double mes = R[0].getVoltageDelta();
                if (mes > seuilmini)
                {
                    speed = (mes - seuilmini) / seuil;
                    if (speed > 1) speed = 1;
                    sens = 1;
                }
                else if (mes < -seuilmini)
                {
                    // Mirror of the positive branch: with seuilmini 1 and seuil 10, a voltage of
                    // -6 gives -(6-1)/10 = -0.5, clamped at -1.
                    speed = -(-mes - seuilmini) / seuil;
                    if (speed < -1) speed = -1;
                    sens = -1;
                }
                else
                {
                    speed = 0;
                    sens = 0;
                }
                angle += 2 * speed * es;
            }
        }

        public int getpersistendaralength()
        {
            return 3 + R[0].getpersistendaralength();
        }

        /// <summary>
        /// Layout is [sens, speed, angle, R[0] data...]; setpersistentdata reads it back in this
        /// order, and getpersistendaralength gives its length.
        /// </summary>
        public double[] getpersistentdata()
        {
            double[] D1 = { sens, speed, angle };
            double[] D2 = R[0].getpersistentdata();
            return D1.Concat(D2).ToArray();
        }

        /// <summary>
        /// P must hold at least getpersistendaralength values. Only R[0] is restored, and
        /// signedspeed, the rotor positions and the windows keep their current values.
        /// </summary>
        public void setpersistentdata(double[] P)
        {
            sens = (int)P[0];
            speed = P[1];
            angle = P[2];
            int posp = 3;
            int l = R[0].getpersistendaralength(); R[0].setpersistentdata(P.Skip(posp).Take(l).ToArray()); posp += l;
        }

    }
}
