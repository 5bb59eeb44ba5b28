/*
 * Implements the hydraulic valve's component interface on one state object, D. getconnexion___
 * lays out port and command pins from the model and drive codes, and getproperties___ and
 * setproperties___ read and write D by numeric property id. mouseevent___ turns clicks and hover
 * on drive zones into a new position in D.etat___. dllinit___ must run first: it sets defaults,
 * copies D into a newly allocated unmanaged block and keeps that pointer in acodata.
 * validatedata___ then copies D to or from that block, so the field order of the nested datas
 * class is the stored format.
 */
using System;
using System.Runtime.InteropServices;


internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
    /// <summary>
    /// Every value that getconnexion___, the property methods and mouseevent___ keep lives in this
    /// object; validatedata___ copies it whole to and from acodata, so a value kept only in a plain
    /// field of the outer class would not travel with it.
    /// </summary>
    public asi_valvehydr.datas D = new asi_valvehydr.datas();
    private decimal[,] group = new decimal[8, 8];
    private uint[] lgroup = new uint[8];

    /// <summary>
    /// Fills the parallel output arrays with one entry per pin. nconnexion[0] is both the count and
    /// the next free index: each command pin is written at nconnexion[0], then the post-increment
    /// moves it on, and the index is kept in an eleccmdpos or pneucmdpos field of D. The caller's
    /// arrays must hold the largest layout, which is six ports for model 7 plus up to eight command
    /// pins when all four drives use code 12.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        // Ports come first, all of type 3, on the body's top edge (y = 0) and bottom edge (y =
        // 60). The model code selects their count and x positions; model 2 (TYPE.lv12), for
        // example, gives two ports at x = 60.
        switch (D.model___)
        {
            case 2:
                nconnexion[0] = 2;
                connexiontype[0] = 3;
                connexionsx[0] = 60m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 60m;
                connexionsy[1] = 60m;
                break;
            // Models 0 and 1 share one layout shifted right by 50: one top port and two bottom
            // ports 30 apart.
            case 0:
                nconnexion[0] = 3;
                connexiontype[0] = 3;
                connexionsx[0] = 60m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 60m;
                connexionsy[1] = 60m;
                connexiontype[2] = 3;
                connexionsx[2] = 90m;
                connexionsy[2] = 60m;
                break;
            case 1:
                nconnexion[0] = 3;
                connexiontype[0] = 3;
                connexionsx[0] = 110m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 110m;
                connexionsy[1] = 60m;
                connexiontype[2] = 3;
                connexionsx[2] = 140m;
                connexionsy[2] = 60m;
                break;
            // Models 3 and 4 also differ only by a 50 shift: two top and two bottom ports, each
            // pair 30 apart.
            case 3:
                nconnexion[0] = 4;
                connexiontype[0] = 3;
                connexionsx[0] = 60m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 90m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 60m;
                connexionsy[2] = 60m;
                connexiontype[3] = 3;
                connexionsx[3] = 90m;
                connexionsy[3] = 60m;
                break;
            case 4:
                nconnexion[0] = 4;
                connexiontype[0] = 3;
                connexionsx[0] = 110m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 140m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 110m;
                connexionsy[2] = 60m;
                connexiontype[3] = 3;
                connexionsx[3] = 140m;
                connexionsy[3] = 60m;
                break;
            // Models 5, 6 and 8 place two top ports 40 apart and three bottom ports 20 apart,
            // starting at x = 70, 130 and 190 respectively.
            case 5:
                nconnexion[0] = 5;
                connexiontype[0] = 3;
                connexionsx[0] = 70m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 110m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 70m;
                connexionsy[2] = 60m;
                connexiontype[3] = 3;
                connexionsx[3] = 90m;
                connexionsy[3] = 60m;
                connexiontype[4] = 3;
                connexionsx[4] = 110m;
                connexionsy[4] = 60m;
                break;
            case 6:
                nconnexion[0] = 5;
                connexiontype[0] = 3;
                connexionsx[0] = 130m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 170m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 130m;
                connexionsy[2] = 60m;
                connexiontype[3] = 3;
                connexionsx[3] = 150m;
                connexionsy[3] = 60m;
                connexiontype[4] = 3;
                connexionsx[4] = 170m;
                connexionsy[4] = 60m;
                break;
            case 8:
                nconnexion[0] = 5;
                connexiontype[0] = 3;
                connexionsx[0] = 190m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 230m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 190m;
                connexionsy[2] = 60m;
                connexiontype[3] = 3;
                connexionsx[3] = 210m;
                connexionsy[3] = 60m;
                connexiontype[4] = 3;
                connexionsx[4] = 230m;
                connexionsy[4] = 60m;
                break;
            // Model 7 is the six-port layout, with three ports on each edge at x = 130, 150 and
            // 170.
            case 7:
                nconnexion[0] = 6;
                connexiontype[0] = 3;
                connexionsx[0] = 130m;
                connexionsy[0] = 0m;
                connexiontype[1] = 3;
                connexionsx[1] = 150m;
                connexionsy[1] = 0m;
                connexiontype[2] = 3;
                connexionsx[2] = 170m;
                connexionsy[2] = 0m;
                connexiontype[3] = 3;
                connexionsx[3] = 130m;
                connexionsy[3] = 60m;
                connexiontype[4] = 3;
                connexionsx[4] = 150m;
                connexionsy[4] = 60m;
                connexiontype[5] = 3;
                connexionsx[5] = 170m;
                connexionsy[5] = 60m;
                break;
        }
        // Command pins are appended after the ports. On a proportional valve only drive code 3
        // adds a pin, of type 2. Otherwise codes 3, 7, 8 and 9 add a type 1 pin, code 6 adds a
        // type 3 pin and code 12 adds two type 2 pins. Left drives (drive1, driveb1) sit at x =
        // -30 and right drives (drive2, driveb2) past the body.
        if (D.proportionnal___ != 0)
        {
            if (D.drive1___ == 3) // elect cmd
            {
                connexionsx[nconnexion[0]] = -30m;
                // With no driveb1 the single left pin is centred at y = 30; when driveb1 is set,
                // the two share the left edge at y = 20 and 40.
                connexionsy[nconnexion[0]] = (D.driveb1___ == 0) ? 30 : 20;
                connexiontype[nconnexion[0]] = 2;
                // Stores this pin's index, then advances the count; model 0 with three ports gives
                // index 3 and a count of 4.
                D.eleccmdpos1___ = (uint)nconnexion[0]++;
            }
            if (D.driveb1___ == 3) // elect cmd
            {
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = 40m;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdposb1___ = (uint)nconnexion[0]++;
            }
            if (D.drive2___ == 3) // elect cmd
            {
                // Y is an unsigned offset that moves the right-hand pin with the body width. For
                // model 2, Y -= 20 wraps around, and the unsigned sum 170 + Y wraps back in the
                // default unchecked context, so the pin lands at x = 150. Model 0 gives 180, model
                // 7 gives 330 and model 8 gives 390.
                uint Y = 0;
                switch (D.model___)
                {
                    case 2:
                        Y -= 20;
                        break;
                    case 0:
                    case 3:
                        Y += 10;
                        break;
                    case 1:
                    case 4:
                        Y += 110;
                        break;
                    case 5:
                        Y += 40;
                        break;
                    case 6:
                        Y += 160;
                        break;
                    case 8:
                        Y += 220;
                        break;
                    case 7:
                        Y += 160;
                        break;
                }
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = (D.driveb2___ == 0) ? 30 : 20;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdpos2___ = (uint)nconnexion[0]++;
            }
            // Uses the same x as drive2's pin but always y = 40, which is below drive2's pin at 20
            // when both exist.
            if (D.driveb2___ == 3) // elect cmd
            {
                uint Y = 0;
                switch (D.model___)
                {
                    case 2:
                        Y -= 20;
                        break;
                    case 0:
                    case 3:
                        Y += 10;
                        break;
                    case 1:
                    case 4:
                        Y += 110;
                        break;
                    case 5:
                        Y += 40;
                        break;
                    case 6:
                        Y += 160;
                        break;
                    case 8:
                        Y += 220;
                        break;
                    case 7:
                        Y += 160;
                        break;
                }
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = 40m;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdposb2___ = (uint)nconnexion[0]++;
            }
        }
        else
        {
            // Pneumatic drive codes give a type 1 pin whose index goes to pneucmdpos1___.
            if (D.drive1___ == 3 || D.drive1___ == 7 || D.drive1___ == 8 || D.drive1___ == 9) // pneu cmd
            {
                connexiontype[nconnexion[0]] = 1;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = (D.driveb1___ == 0) ? 30 : 20;
                D.pneucmdpos1___ = (uint)nconnexion[0]++;
            }
            // Code 6 uses the same position and index field as the pneumatic codes, but type 3,
            // the type the ports use.
            if (D.drive1___ == 6)
            {
                connexiontype[nconnexion[0]] = 3;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = (D.driveb1___ == 0) ? 30 : 20;
                D.pneucmdpos1___ = (uint)nconnexion[0]++;
            }
            if (D.drive2___ == 3 || D.drive2___ == 7 || D.drive2___ == 8 || D.drive2___ == 9 || D.drive2___ == 6) // pneu cmd
            {
                if (D.drive2___ == 3 || D.drive2___ == 7 || D.drive2___ == 8 || D.drive2___ == 9) connexiontype[nconnexion[0]] = 1;
                else connexiontype[nconnexion[0]] = 3;
                // Right-hand pneumatic and code-6 pins use their own x table instead of the Y
                // offset: 160 for model 2 against 150 for an electrical pin, and 340 for models 6
                // and 7 against 330.
                if (D.model___ == 2) connexionsx[nconnexion[0]] = 160m;
                if (D.model___ == 0 || D.model___ == 3) connexionsx[nconnexion[0]] = 180m;
                if (D.model___ == 1 || D.model___ == 4) connexionsx[nconnexion[0]] = 280m;
                if (D.model___ == 5) connexionsx[nconnexion[0]] = 220m;
                if (D.model___ == 6) connexionsx[nconnexion[0]] = 340m;
                if (D.model___ == 8) connexionsx[nconnexion[0]] = 460m;
                if (D.model___ == 7) connexionsx[nconnexion[0]] = 340m;
                connexionsy[nconnexion[0]] = (D.driveb2___ == 0) ? 30 : 20;
                D.pneucmdpos2___ = (uint)nconnexion[0]++;
            }
            // Code 12 adds two electrical pins on the same side, 40 apart (10 and 50, or 0 and 40
            // when driveb1 is set). Only the first index is stored, so the second is at
            // eleccmdpos1___ + 1.
            if (D.drive1___ == 12) // elect cmd
            {
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = (D.driveb1___ == 0) ? 10 : 0;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdpos1___ = (uint)nconnexion[0]++;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = (D.driveb1___ == 0) ? 50 : 40;
                connexiontype[nconnexion[0]] = 2;
                nconnexion[0]++;
            }
            // The drive2 code-12 pair takes its x from the same Y table; for model 0 with no
            // driveb2, both pins are at x = 180, at y = 10 and 50.
            if (D.drive2___ == 12) // elect cmd
            {
                uint Y = 0;
                switch (D.model___)
                {
                    case 2:
                        Y -= 20;
                        break;
                    case 0:
                    case 3:
                        Y += 10;
                        break;
                    case 1:
                    case 4:
                        Y += 110;
                        break;
                    case 5:
                        Y += 40;
                        break;
                    case 6:
                        Y += 160;
                        break;
                    case 8:
                        Y += 220;
                        break;
                    case 7:
                        Y += 160;
                        break;
                }
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = (D.driveb2___ == 0) ? 10 : 0;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdpos2___ = (uint)nconnexion[0]++;
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = (D.driveb2___ == 0) ? 50 : 40;
                connexiontype[nconnexion[0]] = 2;
                nconnexion[0]++;
            }

            // The b drives are appended after all drive1 and drive2 pins, so their indices depend
            // on which of those were added. The pneucmdposb and eleccmdposb fields are where they
            // can be found. Their pneumatic pin sits at y = 40.
            if (D.driveb1___ == 3 || D.driveb1___ == 7 || D.driveb1___ == 8 || D.driveb1___ == 9) // pneu cmd
            {
                connexiontype[nconnexion[0]] = 1;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = 40m;
                D.pneucmdposb1___ = (uint)nconnexion[0]++;
            }
            if (D.driveb1___ == 6)
            {
                connexiontype[nconnexion[0]] = 3;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = 40m;
                D.pneucmdposb1___ = (uint)nconnexion[0]++;
            }
            if (D.driveb2___ == 3 || D.driveb2___ == 7 || D.driveb2___ == 8 || D.driveb2___ == 9 || D.driveb2___ == 6) // pneu cmd
            {
                if (D.driveb2___ == 3 || D.driveb2___ == 7 || D.driveb2___ == 8 || D.driveb2___ == 9) connexiontype[nconnexion[0]] = 1;
                else connexiontype[nconnexion[0]] = 3;
                if (D.model___ == 2) connexionsx[nconnexion[0]] = 160m;
                if (D.model___ == 0 || D.model___ == 3) connexionsx[nconnexion[0]] = 180m;
                if (D.model___ == 1 || D.model___ == 4) connexionsx[nconnexion[0]] = 280m;
                if (D.model___ == 5) connexionsx[nconnexion[0]] = 220m;
                if (D.model___ == 6) connexionsx[nconnexion[0]] = 340m;
                if (D.model___ == 8) connexionsx[nconnexion[0]] = 460m;
                if (D.model___ == 7) connexionsx[nconnexion[0]] = 340m;
                connexionsy[nconnexion[0]] = 40m;
                D.pneucmdposb2___ = (uint)nconnexion[0]++;
            }
            // driveb1 code 12 puts its pair at y = 20 and 60, below drive1's code-12 pair at 0 and
            // 40 when both are present.
            if (D.driveb1___ == 12) // elect cmd
            {
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = 20m;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdposb1___ = (uint)nconnexion[0]++;
                connexionsx[nconnexion[0]] = -30m;
                connexionsy[nconnexion[0]] = 60m;
                connexiontype[nconnexion[0]] = 2;
                nconnexion[0]++;
            }
            // Same pair layout on the right side: x from the Y table, y = 20 and 60, with only the
            // first index stored.
            if (D.driveb2___ == 12) // elect cmd
            {
                uint Y = 0;
                switch (D.model___)
                {
                    case 2:
                        Y -= 20;
                        break;
                    case 0:
                    case 3:
                        Y += 10;
                        break;
                    case 1:
                    case 4:
                        Y += 110;
                        break;
                    case 5:
                        Y += 40;
                        break;
                    case 6:
                        Y += 160;
                        break;
                    case 8:
                        Y += 220;
                        break;
                    case 7:
                        Y += 160;
                        break;
                }
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = 20m;
                connexiontype[nconnexion[0]] = 2;
                D.eleccmdposb2___ = (uint)nconnexion[0]++;
                connexionsx[nconnexion[0]] = 170 + Y;
                connexionsy[nconnexion[0]] = 60m;
                connexiontype[nconnexion[0]] = 2;
                nconnexion[0]++;
            }
        }
    }

    /// <summary>
    /// Answers a read by numeric id, returning 1 when value was set and 0 for an unknown id, in
    /// which case value is left as passed. The special ids are matched first on the unsigned value,
    /// then the generic ids in the second switch.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        uint temp;
        temp = (uint)propertie;
        switch (temp)
        {
            case 0x4FFFFFFF: // redraw style
                value = D.pleaseredraw___;
                return 1;
            // Gives the marker 0xc0000011 and sets valdalor_e___ only under the same drive
            // conditions under which getconnexion___ adds type 2 pins: code 3 on a proportional
            // valve, code 12 otherwise. When neither holds it breaks out, matches nothing in the
            // second switch and returns 0.
            case 0x55667788:
                    if(D.proportionnal___ != 0)
                    {
                        if(D.drive1___ == 3 || D.drive2___ == 3 || D.driveb1___ == 3 || D.driveb2___ == 3)
                        {
                            // The marker literal exceeds the int range, so it is boxed as a uint,
                            // and a caller must unbox it as uint.
                            value = 0xc0000011;
                            D.valdalor_e___ = 1;
                            return 1;
                        }
                    }
                    else
                    {
                        if(D.drive1___ == 12 || D.drive2___ == 12 || D.driveb1___ == 12 || D.driveb2___ == 12)
                        {
                            value = 0xc0000011;
                            D.valdalor_e___ = 1;
                            return 1;
                        }
                    }
                    break;
            // Ids 0x50000011 to 0x50000014 return the drive codes here. setproperties___ uses the
            // same ids to store the drive*elecmecvalue___ fields, so a read of one of these ids
            // does not return what a write to it stored.
            case 0x50000011: // controlled di
                value = D.drive1___;
                return 1;
            case 0x50000012: // controlled di
                value = D.drive2___;
                return 1;
            case 0x50000013: // controlled di
                value = D.driveb1___;
                return 1;
            case 0x50000014: // controlled di
                value = D.driveb2___;
                return 1;
            // Ids 0x50000021 to 0x50000024 return the pin indices recorded by getconnexion___, so
            // they match the current model and drives only after it has run. setproperties___
            // gives 0x50000021 and 0x50000022 other meanings.
            case 0x50000021: // eleccmdpos1
                value = D.eleccmdpos1___;
                return 1;
            case 0x50000022: // eleccmdpos2
                value = D.eleccmdpos2___;
                return 1;
            case 0x50000023: // eleccmdposb1
                value = D.eleccmdposb1___;
                return 1;
            case 0x50000024: // eleccmdposb2
                value = D.eleccmdposb2___;
                return 1;
            case 0x50000025: // model number / type
                value = D.model___;
                return 1;
            case 0x50000026: // elec or servovalve
                value = D.proportionnal___;
                return 1;
            // etat___ is the position that mouseevent___ changes; petat___ is the float lift
            // written through id 0x50000020.
            case 0x50000027: // powered
                value = D.etat___;
                return 1;
            case 0x50000028: // valve lift
                value = D.petat___;
                return 1;
            // Unlike 0x55667788, this id always answers: it returns 0xc0000007, boxed as uint, and
            // sets valdalor___.
            case 0x66778899:
                value = 0xc0000007;
                D.valdalor___ = 1;
                return 1;
            default: break;
        }
        switch (propertie)
        {
            case 0:
                value = D.largeur___;
                return 1;
            case 1:
                value = D.hauteur___;
                return 1;
            case 2:
                value = D.selectionne___;
                return 1;
            // Id 3 always reads as 0, and setproperties___ refuses it.
            case 3:
                value = 0;
                return 1;
            case 4:
                value = D.rotation___;
                return 1;
            case 5:
                value = D.posx___;
                return 1;
            case 6:
                value = D.posy___;
                return 1;
            case 7:
                value = D.ref___;
                return 1;
            case 8:
                value = D.desi___;
                return 1;
            case 9:
                value = D.fourni___;
                return 1;
            // Id 0x100 is a fixed 1000, boxed as a float.
            case 0x100: // Q
                value = 1000f;
                return 1;
            // Returns the first of the 16 doubles in rs___, narrowed to float. rs___ is created in
            // dllinit___, so this read needs that call first.
            case 0x101:
                value = (float)D.rs___[0];
                return 1;
            case 0x490: // symboles electriques
                value = D.drive1elecmecsymbol___;
                return 1;
            case 0x491:
                value = D.drive2elecmecsymbol___;
                return 1;
            case 0x492:
                value = D.driveb1elecmecsymbol___;
                return 1;
            case 0x493:
                value = D.driveb2elecmecsymbol___;
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Writes by numeric id and returns 1 when accepted, 0 for refused or unknown ids. The casts
    /// unbox, so value must be boxed as exactly int for (int), char[] for the text fields and
    /// double for flux; any other boxed type throws InvalidCastException. Only id 0x50000020 goes
    /// through Convert.ToSingle, which accepts any convertible number.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            // Replaces the whole redraw word, so any bits raised by the cases below are
            // overwritten.
            case 0x4FFFFFFF: // redraw style
                D.pleaseredraw___ = (int)value;
                return 1;
            case 0x50000011: // controlled di
                // Bit 1 is raised only when the stored value changes, so writing the same value
                // twice asks for one redraw.
                if (D.drive1elecmecvalue___ != (int)value) { D.pleaseredraw___ |= 1 << 1; D.drive1elecmecvalue___ = (int)value; }
                return 1;
            case 0x50000012: // controlled di
                if (D.drive2elecmecvalue___ != (int)value) { D.pleaseredraw___ |= 1 << 1; D.drive2elecmecvalue___ = (int)value; }
                return 1;
            case 0x50000013: // controlled di
                if (D.driveb1elecmecvalue___ != (int)value) { D.pleaseredraw___ |= 1 << 1; D.driveb1elecmecvalue___ = (int)value; }
                return 1;
            case 0x50000014: // controlled di
                if (D.driveb2elecmecvalue___ != (int)value) { D.pleaseredraw___ |= 1 << 1; D.driveb2elecmecvalue___ = (int)value; }
                return 1;
            // Changes to lift, mode and position raise bits 0 and 1 (value 3). petat___ is
            // compared exactly as a float.
            case 0x50000020: // valve lift
                if (D.petat___ != Convert.ToSingle(value))
                {
                    D.pleaseredraw___ |= (1 << 1) | (1 << 0);
                    D.petat___ = Convert.ToSingle(value);
                }
                return 1;
            case 0x50000021: // servovalve
                if (D.proportionnal___ != (int)value)
                {
                    D.pleaseredraw___ |= (1 << 1) | (1 << 0);
                    D.proportionnal___ = (int)value;
                }
                return 1;
            case 0x50000022: // powered
                // Compares and stores through int, so a write of -1 is kept as uint.MaxValue.
                if ((int)D.etat___ != (int)value)
                {
                    D.pleaseredraw___ |= (1 << 1) | (1 << 0);
                    D.etat___ = (uint)(int)value;
                }
                return 1;

            // Width and height (ids 0 and 1) are set by dllinit___ and refused here.
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                D.selectionne___ = (uint)(int)value;
                return 1;
            case 3:
                return 0;
            case 4:
                D.rotation___ = (int)value;
                return 1;
            case 5:
                D.posx___ = (int)value;
                return 1;
            case 6:
                D.posy___ = (int)value;
                return 1;
            case 7:
                // Stores the caller's array itself, not a copy; to marshal into the layout, it
                // should keep the 512-element length that datas declares for the field.
                D.ref___ = (char[])value;
                return 1;
            case 8:
                D.desi___ = (char[])value;
                return 1;
            case 9:
                D.fourni___ = (char[])value;
                return 1;
            case 0x201: // choix unite
                D.unit___ = (int)value;
                return 1;
            case 0x202: // flux
                // Flux must arrive as a boxed double; it is narrowed to float.
                D.flux___ = (float)(double)value;
                return 1;
            case 0x490: // symboles electriques
                D.drive1elecmecsymbol___ = (char[])value;
                return 1;
            case 0x491:
                D.drive2elecmecsymbol___ = (char[])value;
                return 1;
            case 0x492:
                D.driveb1elecmecsymbol___ = (char[])value;
                return 1;
            case 0x493:
                D.driveb2elecmecsymbol___ = (char[])value;
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Updates etat___ from an event and a zone. Events are 0 click, 1 mouse over and 2 mouse out;
    /// zones 0 to 3 are drive1, drive2, driveb1 and driveb2. The drive codes are copied into int
    /// locals and compared with the ValveHydraulique on/off values, with 10 and 17 (HYDRVpnr,
    /// HYDRVpr) changing the position when the pointer leaves a zone.
    /// </summary>
    public override void mouseevent___(int _event, int zone)
    {
        int drive1 = (int)D.drive1___;
        int drive2 = (int)D.drive2___;
        int driveb1 = (int)D.driveb1___;
        int driveb2 = (int)D.driveb2___;

        // The event is recorded before the proportional check, so lastevent___ is updated even
        // when the mouse changes nothing.
        D.lastevent___ = _event;

        // Proportional valves stop here, so their etat___ changes only through setproperties___.
        if (D.proportionnal___ != 0) return;
        switch (_event)
        {
            case 0:	// click
                // A click with zone -1 cycles etat___ by model: 0, 1, 0 for models 0, 2, 3 and 5;
                // 0, 1, 2, 0 for models 1, 4, 6 and 7; and 0 to 3 and back for model 8. An
                // out-of-range value falls back to 0, so 2 on model 0 becomes 0.
                if (zone == -1)
                {
                    if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5) D.etat___ = D.etat___ == 0 ? (uint)1 : 0;
                    if (D.model___ == 1 || D.model___ == 4 || D.model___ == 6 || D.model___ == 7) D.etat___ = D.etat___ == 0 ? (uint)1 : D.etat___ == 1 ? ((uint)2) : 0;
                    if (D.model___ == 8) D.etat___ = D.etat___ == 0 ? (uint)1 : D.etat___ == 1 ? ((uint)2) : D.etat___ == 2 ? ((uint)3) : 0;
                }
                break;
            case 1:	// mouse over
                // Hover on models 1, 4, 6, 7 and 8 sets position 2 whatever the zone, unless
                // drive1 is 10 or 17.
                if (D.model___ == 1 || D.model___ == 4 || D.model___ == 6 || D.model___ == 8 || D.model___ == 7)
                {
                    if (drive1 != 10 && drive1 != 17) D.etat___ = 2;
                }
                if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5)
                {
                    switch (zone)
                    {
                        // Hover on drive1's zone: when drive1 is 2 or 19, a code 1 or 18 on drive2
                        // or driveb2 sets 0; otherwise a code 1 or 18 on drive1 or driveb1 sets 1.
                        // With neither, etat___ is unchanged.
                        case 0:
                            if (drive1 == 2 || drive1 == 19)
                            {
                                if (drive2 == 1 || driveb2 == 1 || drive2 == 18 || driveb2 == 18)
                                {
                                    D.etat___ = 0;
                                    return;
                                }
                            }
                            else
                            {
                                if (drive1 == 1 || driveb1 == 1 || drive1 == 18 || driveb1 == 18)
                                {
                                    D.etat___ = 1;
                                    return;
                                }
                            }
                            break;
                        case 1:
                            // Hover on drive2 toggles the position for code 10 or 17; otherwise a
                            // code 1 or 18 on drive1 or driveb1 sets position 1.
                            if (drive2 == 10 || drive2 == 17)
                            {
                                D.etat___ = D.etat___ == 0 ? (uint)1 : 0;
                                return;
                            }
                            if (drive1 == 1 || driveb1 == 1 || drive1 == 18 || driveb1 == 18)
                            {
                                D.etat___ = 1;
                                return;
                            }
                            break;
                        case 2:
                            // This toggle has no return, so the checks below still run. With
                            // driveb1 = 10 and drive1 = 1, the toggle is followed by etat___ = 1.
                            if (driveb1 == 10 || driveb1 == 17)
                            {
                                D.etat___ = D.etat___ == 0 ? (uint)1 : 0;
                            }
                            if (driveb1 == 2 || driveb1 == 19)
                            {
                                if (driveb2 == 1 || drive2 == 1 || driveb2 == 18 || drive2 == 18)
                                {
                                    D.etat___ = 0;
                                    return;
                                }
                            }
                            else
                            {
                                if (driveb1 == 1 || drive1 == 1 || driveb1 == 18 || drive1 == 18)
                                {
                                    D.etat___ = 1;
                                    return;
                                }
                            }
                            break;
                        case 3:
                            // Same pattern for driveb2: a toggle for 10 or 17, after which a code
                            // 1 or 18 on drive1 or driveb1 still sets position 1.
                            if (driveb2 == 10 || driveb2 == 17)
                            {
                                D.etat___ = D.etat___ == 0 ? (uint)1 : 0;
                            }
                            if (driveb1 == 1 || drive1 == 1 || driveb1 == 18 || drive1 == 18)
                            {
                                D.etat___ = 1;
                                return;
                            }
                            break;
                    }
                }
                break;
            case 2:	// mouse out
                // Mouse out is handled for every non-proportional model, unlike the zone cases of
                // hover.
                switch (zone)
                {
                    case 0:	// drive1
                        // Leaving drive1 with code 2 or 19 sets position 1.
                        if (drive1 == 2 || drive1 == 19)
                        {
                            D.etat___ = 1;
                            return;
                        }
                        // Codes 10 and 17 step the position on leaving, with the same per-model
                        // cycles as a click.
                        if (drive1 == 10 || drive1 == 17)
                        {
                            if (D.model___ == 2 || D.model___ == 0 || D.model___ == 3 || D.model___ == 5)
                            {
                                D.etat___ = D.etat___ != 0 ? (uint)0 : (uint)1;
                                // Only code 10 on a two-position model, and only when drive1's
                                // symbol is not empty (first char not NUL), passes the new
                                // position to quickvarwrite under that symbol.
                                if (drive1 == 10 && D.drive1elecmecsymbol___[0] != '\0') quickvarwrite(D.drive1elecmecsymbol___, (int)D.etat___);
                                return;
                            }
                            if (D.model___ == 8)
                            {
                                D.etat___ = D.etat___ == 0 ? (uint)1 : D.etat___ == 1 ? ((uint)2) : D.etat___ == 2 ? ((uint)3) : 0;
                                return;
                            }
                            D.etat___ = D.etat___ == 0 ? (uint)1 : D.etat___ == 1 ? ((uint)2) : 0;
                            return;
                        }
                        if (drive1 != 10 && drive1 != 17) // lorsqu'on appuie sur le bouton (10) et que l'on sort (17)
                        {
                            D.etat___ = 0;
                            return;
                        }
                        break;
                    case 1:	// drive2
                        // Leaving drive2 or driveb2 resets to 0, except for codes 10 and 17, which
                        // leave etat___ as it is.
                        if (drive2 != 10 && drive2 != 17)
                        {
                            D.etat___ = 0;
                            return;
                        }
                        break;
                    case 2:	// driveb1
                        // Leaving driveb1 with code 2 or 19 sets 1; codes 10 and 17 leave the
                        // position; any other code resets it to 0.
                        if (driveb1 == 2 || driveb1 == 19)
                        {
                            D.etat___ = 1;
                            return;
                        }
                        if (driveb1 != 10 && driveb1 != 17)
                        {
                            D.etat___ = 0;
                            return;
                        }
                        break;
                    case 3:	// driveb2
                        if (driveb2 != 10 && driveb2 != 17)
                        {
                            D.etat___ = 0;
                            return;
                        }
                        break;
                }
                break;
            default:
                break;
        }
    }

    public override void setexternals___(uint num)
    {
        // Keeps num in D.num___, where validatedata___ carries it with the rest of the state.
        D.num___ = num;
    }

    /// <summary>
    /// Sets the defaults: a 150 by 60 body, model 0, drives 0, visual states at uint.MaxValue,
    /// thresholds 800 and opening 10. It then allocates an unmanaged block sized to the datas
    /// layout, copies D into it and returns the pointer, which is also kept in acodata for
    /// validatedata___. datasize reports the block size to the caller.
    /// </summary>
    public override nint dllinit___(lorvenor.asi asi, ref uint datasize)
    {
        this.gasi = asi;
        D.largeur___ = 150;
        D.hauteur___ = 60;
        D.drive1___ = 0;
        D.drive2___ = 0;
        D.selectionne___ = 0;
        D.etat___ = 0;
        D.petat___ = 0;
        D.visuetat1___ = uint.MaxValue;
        D.visuetat2___ = uint.MaxValue;
        D.visuetat3___ = uint.MaxValue;
        D.visuetat4___ = uint.MaxValue;
        D.visuetat5___ = uint.MaxValue;
        D.visuetat6___ = uint.MaxValue;
        D.valve1___ = (byte)0;
        D.valve2___ = (byte)1;
        D.valve3___ = (byte)2;
        D.valve4___ = (byte)3;
        D.model___ = (byte)0;
        D.openprc1___ = 10;
        D.openprc2___ = 10;
        D.seuilpneu1A___ = 800;
        D.seuilpneu2A___ = 800;
        D.seuilpneu1B___ = 800;
        D.seuilpneu2B___ = 800;
        D.hwndslider___ = 0;

        // The copy to unmanaged memory is made before the text arrays and rs___ are created. The
        // block holds the state of that moment; the arrays exist only on the managed D until the
        // next validatedata___(true).
        datasize = (uint)Marshal.SizeOf(D);
        nint ptrresult = Marshal.AllocHGlobal((int)(datasize));
        Marshal.StructureToPtr<asi_valvehydr.datas>(D, ptrresult, fDeleteOld: false);

        // Each text field gets 512 chars, the SizeConst of its layout entry, and a leading NUL
        // marks drive1's symbol as empty for the check in mouseevent___.
        D.drive1elecmecsymbol___ = new char[512];
        D.drive1elecmecsymbol___[0] = '\0';
        D.drive2elecmecsymbol___ = new char[512];
        D.drive2elecmecsymbol___[0] = '\0';
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        D.driveb1elecmecsymbol___ = new char[512];
        D.driveb2elecmecsymbol___ = new char[512];
        D.rs___ = new double[16];
        acodata = ptrresult;

        return ptrresult;
    }

    /// <summary>
    /// With read == true, copies the managed D into the block at acodata; with false, copies the
    /// block back into the existing D object, overwriting every field. Both directions need the
    /// pointer that dllinit___ sets.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read == true) // update des structure avant sauvegarde
        {
            Marshal.StructureToPtr<asi_valvehydr.datas>(D, acodata, fDeleteOld: false);
        }
        else // update des structures apres lecture
        {
            Marshal.PtrToStructure<asi_valvehydr.datas>(acodata, D);
        }
    }

    /// <summary>
    /// Sequential layout with Pack = 8: the field order, types and SizeConst values define the
    /// unmanaged block and Marshal.SizeOf. Inserting, removing or reordering a field changes the
    /// size dllinit___ reports and shifts every later field relative to a block written under the
    /// old layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        /// <summary>
        /// Drive code for drive1. getconnexion___ and mouseevent___ read it against
        /// proportionnal___: code 3 is the electrical command when that is set, and the on/off
        /// codes apply otherwise.
        /// </summary>
        public uint drive1___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] drive1elecmecsymbol___;
        public int drive1elecmecvalue___;
        public int drive1pneuvalue___;
        public uint drive2___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] drive2elecmecsymbol___;
        public int drive2elecmecvalue___;
        public int drive2pneuvalue___;
        public uint selectionne___;
        /// <summary>
        /// Current position, from 0 up to 3 depending on the model; changed by mouseevent___ and by
        /// setproperties___ id 0x50000022.
        /// </summary>
        public uint etat___;
        public uint visuetat1___;
        public uint valve1___;
        public uint valve2___;
        public uint visuetat2___;
        public uint visuetat3___;
        public int quickread1___;
        public int quickread2___;
        public uint instance___;
        public uint num___;
        public uint valve3___;
        /// <summary>
        /// Model code 0 to 8, the values of TYPE, which selects the port layout and the click
        /// cycle.
        /// </summary>
        public uint model___;
        public uint visuetat4___;
        public uint visuetat5___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public uint visuelec21___;
        public uint visuelec31___;
        public uint visuelec22___;
        public uint visuelec32___;
        public uint driveb1___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] driveb1elecmecsymbol___;
        public int driveb1elecmecvalue___;
        public int driveb1pneuvalue___;
        public uint driveb2___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] driveb2elecmecsymbol___;
        public int driveb2elecmecvalue___;
        public int driveb2pneuvalue___;
        /// <summary>
        /// Pin indices written by getconnexion___; for a code-12 pair only the first pin's index is
        /// kept.
        /// </summary>
        public uint pneucmdpos1___;
        public uint pneucmdpos2___;
        public uint eleccmdpos1___;
        public uint eleccmdpos2___;
        public uint pneucmdposb1___;
        public uint pneucmdposb2___;
        public uint eleccmdposb1___;
        public uint eleccmdposb2___;
        public uint visuelecb21___;
        public uint visuelecb31___;
        public uint visuelecb22___;
        public uint visuelecb32___;
        public int quickreadb1___;
        public int quickreadb2___;
        public int mec2apos1x___;
        public int mec2apos1y___;
        public int mec2apos2x___;
        public int mec2apos2y___;
        public int mec2bpos1x___;
        public int mec2bpos1y___;
        public int mec2bpos2x___;
        public int mec2bpos2y___;
        public int internaletat1___;
        public int internaletat2___;
        public double openprc1___;
        public double openprc2___;
        public int unit___;
        public double seuilpneu1A___;
        public double seuilpneu2A___;
        public double seuilpneu1B___;
        public double seuilpneu2B___;
        public int sunit___;
        /// <summary>
        /// Non-zero makes the valve proportional: drive code 3 then adds an electrical pin, and
        /// mouseevent___ returns early.
        /// </summary>
        public int proportionnal___;
        /// <summary>
        /// Lift as a float, written through id 0x50000020 and read through 0x50000028.
        /// </summary>
        public float petat___;
        public uint hwndslider___;
        public uint visuetat6___;
        /// <summary>
        /// Sixteen doubles created by dllinit___; getproperties___ reads the first one through id
        /// 0x101.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public double[] rs___;
        public float flux___;
        public int lastevent___;
        public uint valve4___;
        public uint lastetat___;
        /// <summary>
        /// Set to 1 when ids 0x55667788 (electrical case only) and 0x66778899 are read.
        /// </summary>
        public int valdalor_e___;
        public int valdalor___;
        /// <summary>
        /// Redraw request bits: setproperties___ raises bits 0 and 1, and id 0x4FFFFFFF reads or
        /// replaces the whole word.
        /// </summary>
        public int pleaseredraw___;
    }

    class properties
    {
    }

}
