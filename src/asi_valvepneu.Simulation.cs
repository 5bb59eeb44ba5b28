/*
 * Advances this component by one simulation step. When D.proportionnal___ is not 1, it calls run
 * once. Otherwise it turns electrical command inputs into a position D.petat___ between -1 and 1.
 * It then calls run with D.etat___ set in turn to the two discrete states around that position,
 * and composepropmat blends the two results. composepropmat reads write code 2 as a link to the
 * index held in the output slot and code 3 as a pass-through of matrixin, which are the codes
 * runvalve6con___ and runvalve5con___ write. Linked ports are collected by addgroup into the
 * shared fields group, lgroup and ngroup.
 */
using System;

internal partial class asi_valvepneu : lorvenor.asi.asiobj {
    /// <summary>
    /// Writes the codes for the case chosen by valve: 2 links the port to the index stored in
    /// matrixout at the same slot, and 3 makes the port take its own matrixin value. A valve
    /// outside 0 to 7 leaves every array untouched. Example: case 1 links port 0 to 3, port 1 to 4
    /// and port 2 to 5.
    /// </summary>
    private void runvalve6con___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite, int valve) {
        switch (valve) {
            case 0:
                matrixwrite[0] = 3;
                matrixwrite[1] = 3;
                matrixwrite[2] = 3;
                matrixwrite[4] = 3;
                matrixwrite[5] = 3;
                matrixwrite[6] = 3;
                return;
            case 1:
                matrixout[0] = 3;
                matrixwrite[0] = 2;
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                matrixout[2] = 5;
                matrixwrite[2] = 2;
                return;
            case 2:
                matrixout[0] = 3;
                matrixwrite[0] = 2;
                matrixwrite[1] = 3;
                matrixwrite[4] = 3;
                matrixout[2] = 5;
                matrixwrite[2] = 2;
                return;
            case 3:
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                matrixwrite[0] = 3;
                matrixwrite[2] = 3;
                matrixwrite[4] = 3;
                matrixwrite[6] = 3;
                return;
            case 4:
                matrixout[0] = 5;
                matrixwrite[0] = 2;
                matrixout[2] = 3;
                matrixwrite[2] = 2;
                matrixwrite[1] = 3;
                matrixwrite[4] = 3;
                return;
            case 5:
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                matrixout[0] = 5;
                matrixwrite[0] = 2;
                matrixwrite[2] = 3;
                matrixwrite[3] = 3;
                return;
            case 6:
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                matrixout[2] = 5;
                matrixwrite[2] = 2;
                matrixwrite[0] = 3;
                matrixwrite[3] = 3;
                return;
            case 7:
                matrixout[0] = 5;
                matrixwrite[0] = 2;
                matrixout[2] = 5;
                matrixwrite[2] = 2;
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                matrixwrite[3] = 3;
                return;
        }
    }

    /// <summary>
    /// Same coding as runvalve6con___. Several values share one body: 1 and 7 act alike, as do 2
    /// and 8, and 3, 9 and 10. Values outside 0 to 10 write nothing. Case 5 links ports 0 to 4 to
    /// indices 1 to 5 in order.
    /// </summary>
    private void runvalve5con___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite, int valve) {
        switch (valve) {
            case 0:
                matrixwrite[0] = 3;
                matrixwrite[1] = 3;
                matrixwrite[2] = 3;
                matrixwrite[4] = 3;
                matrixwrite[5] = 3;
                return;
            case 1:
            case 7:
                matrixwrite[2] = 3;
                matrixout[0] = 3;
                matrixwrite[0] = 2;
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                return;
            case 2:
            case 8:
                matrixwrite[4] = 3;
                matrixout[0] = 2;
                matrixwrite[0] = 2;
                matrixout[1] = 3;
                matrixwrite[1] = 2;
                return;
            case 3:
            case 9:
            case 10:
                matrixwrite[3] = 3;
                matrixout[0] = 2;
                matrixwrite[0] = 2;
                matrixout[1] = 4;
                matrixwrite[1] = 2;
                return;
            case 4:
                matrixout[0] = 1;
                matrixwrite[0] = 2;
                matrixout[2] = 3;
                matrixwrite[2] = 2;
                matrixout[3] = 4;
                matrixwrite[3] = 2;
                return;
            case 5:
                matrixout[0] = 1;
                matrixwrite[0] = 2;
                matrixout[1] = 2;
                matrixwrite[1] = 2;
                matrixout[2] = 3;
                matrixwrite[2] = 2;
                matrixout[3] = 4;
                matrixwrite[3] = 2;
                matrixout[4] = 5;
                matrixwrite[4] = 2;
                return;
            case 6:
                matrixwrite[2] = 3;
                matrixwrite[4] = 3;
                matrixout[0] = 1;
                matrixwrite[0] = 2;
                matrixout[1] = 3;
                matrixwrite[1] = 2;
                return;
        }
    }

    /// <summary>
    /// Records that indices m1 and m2 belong together. The first group, in index order, that holds
    /// either one gets the missing one appended, and one that holds both is left as is. When no
    /// group holds either, a new two-item group opens at slot ngroup. Example from empty: (0,3)
    /// makes group 0 = {0,3}, (1,4) makes group 1 = {1,4}, and (3,5) then extends group 0 to
    /// {0,3,5}.
    /// </summary>
    private void addgroup(int m1, int m2) {
        uint groupIndex = 0u;
        while (groupIndex < ngroup) {
            uint itemIndex = 0u;
            int found1 = 0;
            int found2 = 0;
            int pos1 = -1;
            int pos2 = -1;
            while (itemIndex < lgroup[(int)groupIndex]) {
                if (group[(int)groupIndex, (int)itemIndex] == (decimal)(uint)m1) {
                    found1 = 1;
                    pos1 = (int)groupIndex;
                }
                if (group[(int)groupIndex, (int)itemIndex] == (decimal)(uint)m2) {
                    found2 = 1;
                    pos2 = (int)groupIndex;
                }
                itemIndex += 1u;
            }
            if (found1 != 0 || found2 != 0) {
                if (found1 != 0 && found2 != 0) {
                    if (pos1 == pos2) {
                        break;
                    }
                    for (uint k = 0u; k < lgroup[pos2]; k += 1u) {
                        group[pos1, (int)(lgroup[pos1]++)] = group[pos2, (int)k];
                    }
                    lgroup[pos2] = 0u;
                    break;
                } else {
                    if (found1 == 0) {
                        group[pos2, (int)(lgroup[pos2]++)] = (decimal)m1;
                    }
                    if (found2 == 0) {
                        group[pos1, (int)(lgroup[pos1]++)] = (decimal)m2;
                        break;
                    }
                    break;
                }
            } else {
                groupIndex += 1u;
            }
        }
        // Reached without a break only when no existing group held m1 or m2.
        if (groupIndex >= ngroup) {
            lgroup[(int)ngroup] = 2u;
            group[(int)ngroup, 0] = (decimal)m1;
            group[(int)ngroup, 1] = (decimal)m2;
            ngroup += 1u;
        }
    }

    /// <summary>
    /// Position count for D.model___: models 0, 2, 3 and 5 give 2; models 1, 4, 6 and 7 give 3;
    /// model 8 gives 4; any other model gives 0. run___ compares the result with 2 when turning
    /// commands into D.petat___ and with 3 when choosing how to blend.
    /// </summary>
    private uint npos() {
        uint count = 0u;
        switch (D.model___) {
            case 0u:
                count = 2u;
                break;
            case 1u:
                count = 3u;
                break;
            case 2u:
                count = 2u;
                break;
            case 3u:
                count = 2u;
                break;
            case 4u:
                count = 3u;
                break;
            case 5u:
                count = 2u;
                break;
            case 6u:
                count = 3u;
                break;
            case 7u:
                count = 3u;
                break;
            case 8u:
                count = 4u;
                break;
        }
        return count;
    }

    /// <summary>
    /// Blends two runs into matrixout over ports 0 to count-1, where count depends on D.model___.
    /// An unknown model gives count 0, so nothing is written. For each input, linked ports are
    /// grouped, and every member of a group receives the mean of matrixin over that group.
    /// Pass-through ports then copy matrixin, and the last loop mixes the two inputs by prop.
    /// </summary>
    private void composepropmat(float prop, ref double[] matrixin, ref double[] matrixout1, ref int[] matrixwrite1, ref double[] matrixout2, ref int[] matrixwrite2, ref double[] matrixout, ref int[] matrixwrite) {
        uint count = 0u;
        switch (D.model___) {
            case 0u:
                count = 3u;
                break;
            case 1u:
                count = 3u;
                break;
            case 2u:
                count = 2u;
                break;
            case 3u:
                count = 4u;
                break;
            case 4u:
                count = 4u;
                break;
            case 5u:
                count = 5u;
                break;
            case 6u:
                count = 5u;
                break;
            case 7u:
                count = 6u;
                break;
            case 8u:
                count = 5u;
                break;
        }
        // ngroup is shared with addgroup, so it is cleared before each pass to keep groups from
        // one input out of the other.
        ngroup = 0u;
        for (uint i = 0u; i < count; i += 1u) {
            // Setting the code to 1 marks the port as handled. The link target is the double in
            // matrixout1, truncated to an index.
            if (matrixwrite1[(int)i] == 2) {
                matrixwrite1[(int)i] = 1;
                int target = (int)(uint)matrixout1[(int)i];
                addgroup((int)i, target);
            }
        }
        // Example: group {0,3} with matrixin[0] = 6 and matrixin[3] = 2 averages to 4, which is
        // written to both slot 0 and slot 3. A target at or above count is averaged and written
        // too, although the blend reads only slots below count.
        for (uint groupIndex = 0u; groupIndex < ngroup; groupIndex += 1u) {
            double average = 0.0;
            for (uint itemIndex = 0u; itemIndex < lgroup[(int)groupIndex]; itemIndex += 1u) {
                average += matrixin[(int)group[(int)groupIndex, (int)itemIndex]];
            }
            average /= lgroup[(int)groupIndex];
            for (uint itemIndex = 0u; itemIndex < lgroup[(int)groupIndex]; itemIndex += 1u) {
                matrixout1[(int)group[(int)groupIndex, (int)itemIndex]] = average;
            }
        }
        ngroup = 0u;
        for (uint i = 0u; i < count; i += 1u) {
            if (matrixwrite2[(int)i] == 2) {
                matrixwrite2[(int)i] = 1;
                int target = (int)(uint)matrixout2[(int)i];
                addgroup((int)i, target);
            }
        }
        for (uint groupIndex = 0u; groupIndex < ngroup; groupIndex += 1u) {
            double average = 0.0;
            for (uint itemIndex = 0u; itemIndex < lgroup[(int)groupIndex]; itemIndex += 1u) {
                average += matrixin[(int)group[(int)groupIndex, (int)itemIndex]];
            }
            average /= lgroup[(int)groupIndex];
            for (uint itemIndex = 0u; itemIndex < lgroup[(int)groupIndex]; itemIndex += 1u) {
                matrixout2[(int)group[(int)groupIndex, (int)itemIndex]] = average;
            }
        }
        // Pass-through runs after grouping, so a port coded 3 ends with its own input even when a
        // group average wrote to its slot.
        for (uint i = 0u; i < count; i += 1u) {
            if (matrixwrite1[(int)i] == 3) {
                matrixwrite1[(int)i] = 1;
                matrixout1[(int)i] = matrixin[(int)i];
            }
        }
        for (uint i = 0u; i < count; i += 1u) {
            if (matrixwrite2[(int)i] == 3) {
                matrixwrite2[(int)i] = 1;
                matrixout2[(int)i] = matrixin[(int)i];
            }
        }
        // Ports coded neither 2 nor 3 keep whatever the run left. Example: prop 0.25, with 8 in
        // the first input and 4 in the second, gives 8·0.75 + 4·0.25 = 7, and the write code is
        // set to 1.
        for (uint i = 0u; i < count; i += 1u) {
            double value = matrixout1[(int)i] * (1f - prop) + matrixout2[(int)i] * prop;
            matrixout[(int)i] = value;
            matrixwrite[(int)i] = 1;
        }
    }

    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite) {
        if (D.proportionnal___ == 1u) {
            // Scratch buffers for the two blended runs: 32 zeroed slots each, allocated on every
            // call and read only on blending paths.
            double[] outA = new double[32];
            int[] writeA = new int[32];
            double[] outB = new double[32];
            int[] writeB = new int[32];
            int cmd1 = 0;
            int cmdb1 = 0;
            int cmd2 = 0;
            int cmdb2 = 0;
            double pos1;
            double posb1;
            double pos2;
            double posb2;
            // The clamp keeps D.petat___ within -1 to 1 even after the 0.01 steps at the end of
            // the previous call pushed it past a bound.
            if (D.petat___ < -1f) {
                D.petat___ = -1f;
            }
            if (D.petat___ > 1f) {
                D.petat___ = 1f;
            }
            // A drive value of 3 reads a commanded position from matrixin at the configured index
            // and marks that input as commanding. Any other drive value leaves the position at 0.
            if (D.drive1___ == 3u) {
                cmd1 = 1;
                pos1 = matrixin[(int)D.eleccmdpos1___];
            } else {
                pos1 = 0.0;
            }
            if (D.drive2___ == 3u) {
                cmd2 = 1;
                pos2 = matrixin[(int)D.eleccmdpos2___];
            } else {
                pos2 = 0.0;
            }
            if (D.driveb1___ == 3u) {
                cmdb1 = 1;
                posb1 = matrixin[(int)D.eleccmdposb1___];
            } else {
                posb1 = 0.0;
            }
            if (D.driveb2___ == 3u) {
                cmdb2 = 1;
                posb2 = matrixin[(int)D.eleccmdposb2___];
            } else {
                posb2 = 0.0;
            }
            // Side 1 is drive1/driveb1 and side 2 is drive2/driveb2. If neither side commands,
            // D.petat___ keeps its previous value.
            if (cmd1 == 0 && cmdb1 == 0) {
                if (cmd2 != 0 || cmdb2 != 0) {
                    double level = 0.0;
                    uint positions = npos();
                    // With two positions, the larger command, clamped to 0..10, is inverted.
                    // Example: pos2 = 4 and posb2 = 0 give level 4 and D.petat___ = 0.6.
                    if (positions == 2u) {
                        level = Math.Max(pos2, posb2);
                        if (level < 0.0) {
                            level = 0.0;
                        }
                        if (level > 10.0) {
                            level = 10.0;
                        }
                        double state = 1.0 - level / 10.0;
                        D.petat___ = (float)state;
                    } else {
                        // Both commands must share a sign to count, and mixed signs leave level 0.
                        // Example: pos2 = 5 and posb2 = 0 give level 5 and D.petat___ = -0.5.
                        if (pos2 >= 0.0 && posb2 >= 0.0) {
                            level = Math.Max(pos2, posb2);
                        }
                        if (pos2 <= 0.0 && posb2 <= 0.0) {
                            level = Math.Min(pos2, posb2);
                        }
                        if (level < -10.0) {
                            level = -10.0;
                        }
                        if (level > 10.0) {
                            level = 10.0;
                        }
                        double state = -(level / 10.0);
                        D.petat___ = (float)state;
                    }
                }
            } else if (cmd2 == 0 && cmdb2 == 0) {
                if (cmd1 != 0 || cmdb1 != 0) {
                    double level = 0.0;
                    uint positions = npos();
                    // Side 1 alone maps directly: a level of 7 gives D.petat___ = 0.7.
                    if (positions == 2u) {
                        level = Math.Max(pos1, posb1);
                        if (level < 0.0) {
                            level = 0.0;
                        }
                        if (level > 10.0) {
                            level = 10.0;
                        }
                        double state = level / 10.0;
                        D.petat___ = (float)state;
                    } else {
                        // Uses the same sign rule as side 2 but without negation. Example: pos1 =
                        // -4 and posb1 = -1 give level -4 and D.petat___ = -0.4.
                        if (pos1 >= 0.0 && posb1 >= 0.0) {
                            level = Math.Max(pos1, posb1);
                        }
                        if (pos1 <= 0.0 && posb1 <= 0.0) {
                            level = Math.Min(pos1, posb1);
                        }
                        if (level < -10.0) {
                            level = -10.0;
                        }
                        if (level > 10.0) {
                            level = 10.0;
                        }
                        double state = level / 10.0;
                        D.petat___ = (float)state;
                    }
                }
            } else {
                // When both sides command, each side's larger command is clamped to 0..10 and
                // their difference sets the position. Example: open1 = 7 and open2 = 3 give 0.4,
                // and open1 = 0 with open2 = 5 gives -0.5.
                double open1 = Math.Max(pos1, posb1);
                double open2 = Math.Max(pos2, posb2);
                if (open1 < 0.0) {
                    open1 = 0.0;
                }
                if (open1 > 10.0) {
                    open1 = 10.0;
                }
                if (open2 < 0.0) {
                    open2 = 0.0;
                }
                if (open2 > 10.0) {
                    open2 = 10.0;
                }
                if (open1 == 0.0) {
                    double state = -(open2 / 10.0);
                    D.petat___ = (float)state;
                } else if (open2 == 0.0) {
                    double state = open1 / 10.0;
                    D.petat___ = (float)state;
                } else {
                    double diff = open1 - open2;
                    double state = diff / 10.0;
                    D.petat___ = (float)state;
                }
                // A two-position model cannot go below 0, so a negative result is raised to 0.
                if (npos() == 2u && D.petat___ < 0f) {
                    D.petat___ = 0f;
                }
            }
            // In the three-position case, D.petat___ runs from -1 (etat 0) through 0 (etat 2) to 1
            // (etat 1). Any value strictly between -0.05 and 0.05 snaps to 0.
            if (npos() == 3u) {
                if (D.petat___ > 0f && D.petat___ < 0.05) {
                    D.petat___ = 0f;
                }
                if (D.petat___ < 0f && D.petat___ > -0.05) {
                    D.petat___ = 0f;
                }
                if (D.petat___ < 0f) {
                    D.etat___ = 0u;
                    if (D.petat___ == -1f) {
                        run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                    } else {
                        // Between -1 and 0, prop is 1 + petat, with A run at etat 0 and B at etat
                        // 2. Example: petat = -0.3 gives prop 0.7, so out = 0.3·A + 0.7·B.
                        this.run(iEllapsed, ref matrixin, ref outA, ref writeA);
                        D.etat___ = 2u;
                        this.run(iEllapsed, ref matrixin, ref outB, ref writeB);
                        this.composepropmat(1 + D.petat___, ref matrixin, ref outA, ref writeA, ref outB, ref writeB, ref matrixout, ref matrixwrite);
                    }
                } else {
                    D.etat___ = 2u;
                    if (D.petat___ == 0f) {
                        run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                    } else {
                        // Between 0 and 1, A runs at etat 2 and B at etat 1 with prop = petat.
                        // Example: petat = 0.25 gives 0.75·A + 0.25·B.
                        this.run(iEllapsed, ref matrixin, ref outA, ref writeA);
                        D.etat___ = 1u;
                        this.run(iEllapsed, ref matrixin, ref outB, ref writeB);
                        this.composepropmat(D.petat___, ref matrixin, ref outA, ref writeA, ref outB, ref writeB, ref matrixout, ref matrixwrite);
                    }
                }
                // A drive value of 1 moves the position 0.01 toward 0 per call: side 1 acts only
                // when the position is negative, and side 2 only when it is positive. The change
                // affects the next step, not this one.
                if ((D.drive1___ == 1u || D.driveb1___ == 1u) && D.petat___ < 0f) {
                    D.petat___ += 0.01f;
                }
                if ((D.drive2___ == 1u || D.driveb2___ == 1u) && D.petat___ > 0f) {
                    D.petat___ -= 0.01f;
                }
            } else {
                // Here a D.petat___ of 0 runs etat 0 alone and exactly 1 runs etat 1 alone.
                // Anything between is blended with prop = petat, except models 2 and 3, which run
                // etat 0 alone.
                D.etat___ = 0u;
                if (D.petat___ == 0f) {
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                } else if (D.petat___ == 1f) {
                    D.etat___ = 1u;
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                } else if (D.model___ == 2u || D.model___ == 3u) {
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                } else {
                    run(iEllapsed, ref matrixin, ref outA, ref writeA);
                    D.etat___ = 1u;
                    run(iEllapsed, ref matrixin, ref outB, ref writeB);
                    composepropmat(D.petat___, ref matrixin, ref outA, ref writeA, ref outB, ref writeB, ref matrixout, ref matrixwrite);
                }
                // A drive value of 1 on side 1 raises the position by 0.01 per call up to 1, and
                // on side 2 lowers it to 0; both can apply in one call. A step such as 0.995 +
                // 0.01 = 1.005 stays until the clamp at the start of the next call.
                if (D.drive1___ == 1u || D.driveb1___ == 1u) {
                    if (D.petat___ < 1f) {
                        D.petat___ += 0.01f;
                    } else {
                        D.petat___ = 1f;
                    }
                }
                if (D.drive2___ == 1u || D.driveb2___ == 1u) {
                    if (D.petat___ > 0f) {
                        D.petat___ -= 0.01f;
                    } else {
                        D.petat___ = 0f;
                    }
                }
            }
        } else {
            // Non-proportional mode makes a single run with the D.etat___ already set and leaves
            // D.petat___ unchanged.
            run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
        }
        // D.etat___ here is the last state set before a run, so after a blend it is the B state,
        // for example 2 for petat = -0.3. A change calls setydynmodified, which raises the gasi
        // dynamic-modification flags.
        if (D.etat___ != D.lastetat___) {
            D.lastetat___ = D.etat___;
            setydynmodified();
        }
        // A change of state or position sets bits 0 to 3 of D.pleaseredraw___. _lastetat and
        // _lastpetat are tracked apart from D.lastetat___, so a position change alone redraws
        // without marking dynamic data modified.
        if (_lastetat != D.etat___ || _lastpetat != D.petat___) {
            D.pleaseredraw___ |= 15;
            _lastetat = D.etat___;
            _lastpetat = D.petat___;
        }
    }
}
