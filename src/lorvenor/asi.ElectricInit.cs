/*
 * Builds the initialisation message for the electrical simulation and sends it through
 * writepipeclient_e. First, three sizing passes over every object count how many records ("lines")
 * and bytes each object will produce, and append the running byte total after each object's group
 * to alinesbyteend. Then a five-field header and the records are written into the shared buffer
 * gbbe. Each writing step checks its cursor against the next alinesbyteend entry through the
 * counter aksp, so the sizing and writing passes must agree on both order and size. The fields
 * connexionx, connexiony and technology (and their "2" copies) are refilled by getmatrixconnexions
 * just before each use, and unic_e/unics_e carry wire and group identifiers from one call to the
 * next. When no record is counted, the work goes to initvaldalorelec instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;


namespace lorvenor

{
    public partial class asi
    {
        

        /// <summary>
        /// Returns 0 after the message is sent. Returns -1 when a record group ends at an offset
        /// other than the one precomputed for it, and -100 when the final write position differs
        /// from tbytes. Otherwise it returns whatever initvaldalorelec returns when nothing was
        /// counted. reason goes into the header and into every addyo_e call, and decides whether
        /// unic_e advances and whether a wire takes a fresh ID or the one stored in unics_e.
        /// </summary>
        private int initvaldalor_e(int reason)
        {
            // Raised before any pass runs, so the flag stays set even when the method later leaves
            // early with -1 or -100.
            graph.pleaserefreshrefs = true;

            // Cleared at the very start of every init, before sizing or writing, so it is zero
            // whatever path the method takes afterwards.
            ydynmodifrequired_e = 0;

            // linenb is the object count, and every pass walks indices 0 to linenb-1. ii is shared
            // as the loop index of all of them and is reset by each for statement.
            int linenb = GetObjectNumber(), ii;
            // tlines counts records. tbytes starts at 20 because the header written further down
            // is five 4-byte values (marker, length, version, reason, line count), so the first
            // record begins at offset 20.
            uint tlines = 0, tbytes = 20;
            // Each entry pair records the running line count and the running byte total after one
            // object's group. The byte total is the exact gbbe offset where that group must end.
            // For example, if the first counted object is a STY_ELEC_DECIMAL16, the pair is (1,
            // 60).
            List<UInt32> alinesbytestart = new List<uint>();
            List<UInt32> alinesbyteend = new List<uint>();
            for (ii = 0; ii < linenb; ii++)
            {
                // Objects whose STY is 0 are skipped in every pass below, so they never count a
                // line, never get an entry and never write bytes.
                int objtype = getintproperty(ii, STY);
                if (objtype == 0)
                {
                    continue;
                }
                // STYSIMU is read for every object, but in this pass only the STY_ZOOM case uses
                // it.
                int objtypesimu = getintproperty(ii, STYSIMU);
                // Each handled case adds its lines and bytes, appends exactly one entry pair, and
                // then uses continue to go to the next object, so cases never run into each other.
                // The types whose case holds only continue, and the default, get no entry at all.
                switch ((UInt32)objtype)
                {
                    // The four 16-bit and 7-segment display types each cost one line and 40 bytes,
                    // which gives the same entry shape for all four.
                    case STY_ELEC_DECIMAL16:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_ELEC_BINARY16:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_ELEC_DECIMAL7SEG:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_ELEC_BINARY7SEG:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    // The three digit types each cost one line and 56 bytes.
                    case STY_ELEC_DIGITBIN:
                        tlines++;
                        tbytes += 56;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_ELEC_DIGITDEC:
                        tlines++;
                        tbytes += 56;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_ELEC_DIGITOCT:
                        tlines++;
                        tbytes += 56;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    // STY_ELEC_DDRIVE produces nothing in this pass and appends no entry.
                    case STY_ELEC_DDRIVE:
                        {
                            continue;
                        }
                    // A zoom object costs 80 bytes when its STYSIMU is ASI_ZOOM_BUTTON or
                    // ASI_ZOOM_SIMUINTERFACE and 64 bytes otherwise. For example, a button
                    // following a 60-byte total moves the total to 140.
                    case STY_ZOOM:
                        tlines++;
                        if (objtypesimu == ASI_ZOOM_BUTTON || objtypesimu == ASI_ZOOM_SIMUINTERFACE)
                            tbytes += 80;
                        else tbytes += 64;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    // STY_DQUESTIONVAL and, below, STY_DM_DIG_ANA add nothing here.
                    case STY_DQUESTIONVAL:
                        {
                            continue;
                        }
                    // A clock costs one line and 40 bytes.
                    case STY_ELEC_CLOCK:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    case STY_DM_DIG_ANA:
                        {
                            continue;
                        }
                    // A ROM object costs one line and 56 bytes.
                    case STY_ELEC_ROM:
                        tlines++;
                        tbytes += 56;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        {
                            continue;
                        }
                    // The counter subtype comes from ASI_DANG. The TFF and TJK variants cost 88
                    // bytes and every other value costs 64, always for one line.
                    case STY_ELEC_COUNTER:
                        {
                            int _memtype = 0;
                            _memtype = getintproperty(ii, ASI_DANG);
                            tlines++;
                            if ((_memtype == ASI_CT_COUNTERTFF) || (_memtype == ASI_CT_COUNTERTJK))
                                tbytes += 88;
                            else tbytes += 64;
                            alinesbytestart.Add(tlines);
                            alinesbyteend.Add(tbytes);
                            continue;
                        }
                    // The seven-segment cost is 56 plus 16 when ASI_DANG is 1, or plus 8 for any
                    // other value, so 72 or 64 bytes. segtype is declared without braces, which is
                    // legal because no other switch section declares that name.
                    case STY_ELEC_SEG7:
                        int segtype = getintproperty(ii, ASI_DANG);
                        tlines++;
                        tbytes += 56;
                        if (segtype == 1)
                            tbytes += 16;
                        else tbytes += 8;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        { continue; }
                    // The word count from ASI_DANG_SZ is clamped to 1..128 before it is used.
                    // Example: subtype 0 with 16 words costs 56 + 16*8 = 184 bytes, and 500 words
                    // is clamped to 128, giving 56 + 1024 = 1080.
                    case STY_ELEC_MEMORY:
                        {
                            int memtype = 0, memwords = 1;
                            memtype = getintproperty(ii, ASI_DANG);
                            memwords = getintproperty(ii, ASI_DANG_SZ);
                            if (memwords < 1)
                                memwords = 1;
                            if (memwords > 128)
                                memwords = 128;
                            tlines++;
                            // A subtype outside 0-9 adds no bytes but still counts the line
                            // incremented above and still appends an entry pair.
                            switch (memtype)
                            {
                                case 0: // ASI_MEM_SRAM
                                case 1: // ASI_MEM_ROM
                                case 6: // ASI_MEM_SRAM_SING 
                                case 7: // ASI_MEM_DRAM_SING 
                                case 8: // ASI_MEM_4017 
                                case 9: // ASI_MEM_DISKREEL
                                    {
                                        tbytes += (UInt32)(56 + memwords * 8); break;
                                    }
                                case 2: // ASI_MEM_DFF 
                                case 3: // ASI_MEM_DRAM 
                                    tbytes += 88;
                                    break;
                                case 4: // ASI_MEM_COUNTER4 
                                    tbytes += 136;
                                    break;
                                case 5: // ASI_MEM_COUNTER10 
                                    tbytes += 120;
                                    break;
                            }
                            alinesbytestart.Add(tlines);
                            alinesbyteend.Add(tbytes);
                            continue;
                        }

                    // A register costs 72 bytes for subtypes 0 and 6, 64 for 1, 3, 4 and 5, and 96
                    // for 2. Any other ASI_DANG value adds only the line.
                    case STY_ELEC_REGISTER:
                        {
                            int t = 0;
                            t = getintproperty(ii, ASI_DANG);
                            tlines++;
                            switch (t)
                            {
                                case 0 /* ASI_REG_8BITS */:
                                case 6 /* ASI_REG_8BITSPARITY */:
                                    tbytes += 72;
                                    break;
                                case 1 /* ASI_REG_4BITS */:
                                case 3  /* ASI_REG_4BITSSHIFT */:
                                case 4 /* ASI_REG_4BITSADD */:
                                case 5 /* ASI_REG_4BITSCOUNT */:
                                    tbytes += 64;
                                    break;
                                case 2 /* ASI_REG_4BITSTEST */:
                                    tbytes += 96;
                                    break;
                            }
                            alinesbytestart.Add(tlines);
                            alinesbyteend.Add(tbytes);
                            continue;
                        }
                    // Only subtype 0 of this display adds 72 bytes. Other subtypes count a line
                    // and append an entry that repeats the previous byte total.
                    case STY_ELEC_MLCD6888:
                        {
                            int t = 0;
                            t = getintproperty(ii, ASI_DANG);
                            tlines++;
                            if (t == 0)
                            {
                                tbytes = tbytes += 72;
                            }
                            alinesbytestart.Add(tlines);
                            alinesbyteend.Add(tbytes);
                            continue;
                        }
                    // A generator costs one line and 40 bytes.
                    case STY_ANAELEC_GENERATOR:
                        tlines++;
                        tbytes += 40;
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        continue;
                    // A source counts no line of its own. Each of the four settings level, phase,
                    // dephasage and offset can add one line. When ASI_ANA_SRCDWIRE is nonzero, a
                    // setting equal to 3 adds 56 bytes. Otherwise a setting equal to 2 adds 48.
                    // Example: wire flag 0, level 2, phase 2, the rest 0 gives 2 lines and 96
                    // bytes.
                    case STY_ANAELEC_SOURCE:
                        int srcia = 0;
                        int srclevel = 0;
                        int srcphase = 0;
                        int srcdephasage = 0;
                        int srcdoffset = 0;
                        int srctypesound = 0;
                        int srcspatial = 0;
                        int srcparam3 = 0;
                        int srcparam4 = 0;
                        int srcdwire = 0;
                        srcia = getintproperty(ii, ASI_ANA_SRCTYPE);
                        srclevel = getintproperty(ii, ASI_ANA_SRCLEVEL);
                        srcphase = getintproperty(ii, ASI_ANA_SRCPHASE);
                        srcdephasage = getintproperty(ii, ASI_ANA_SRCD_PHASAGE);
                        srcdoffset = getintproperty(ii, ASI_ANA_SRCD_OFFSET);
                        srctypesound = getintproperty(ii, ASI_ANA_SRC_TYPESOUND);
                        srcspatial = getintproperty(ii, ASI_ANA_SRC_SPATIALZ);
                        srcparam4 = getintproperty(ii, ASI_ANA_SRC_PARM4);
                        srcdwire = getintproperty(ii, ASI_ANA_SRCDWIRE);
                        if (srcdwire != 0)
                        {
                            // The outer test only guards the four individual tests, so the bytes
                            // added equal 56 times the number of settings that equal 3.
                            if (srclevel == 3 || srcphase == 3 || srcdephasage == 3 || srcdoffset == 3)
                            {
                                uint nfields = 0;
                                if (srclevel == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcphase == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcdephasage == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcdoffset == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    nfields += 2;
                                }
                            }
                        }
                        else
                        {
                            // Same scheme with value 2 and 48 bytes per selected setting.
                            if (srclevel == 2 || srcphase == 2 || srcdephasage == 2 || srcdoffset == 2)
                            {
                                uint nfields = 0;
                                if (srclevel == 2)
                                {
                                    tbytes += 48;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcphase == 2)
                                {
                                    tbytes += 48;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcdephasage == 2)
                                {
                                    tbytes += 48;
                                    tlines++;
                                    nfields += 2;
                                }
                                if (srcdoffset == 2)
                                {
                                    tbytes += 48;
                                    tlines++;
                                    nfields += 2;
                                }
                            }
                        }
                        // The entry pair is appended even when no setting matched, and it then
                        // repeats the previous totals.
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        continue;
                    // A lab source always counts one line. Its bytes depend on ASI_ANALAB_VOLTAGE.
                    // srclabel is read but plays no part in the sizing.
                    case STY_ANAELEC_LAB_SOURCE:
                        int voltage = getintproperty(ii, ASI_ANALAB_VOLTAGE);
                        int srclabel = getintproperty(ii, ASI_ANA_SRCLABEL);

                        tlines++;
                        switch (voltage)
                        {
                            // No source at all costs 32 bytes.
                            case NOSOURCE4_LAB:
                                tbytes += 32;
                                break;
                            // The DC005 voltage costs 48 bytes, plus one more line and 48 more
                            // bytes when the ASI_ANALAB_USEMT name matches the ASI_PNAME of a lab
                            // multimeter. A null or empty name skips the search.
                            case DC005_LAB:
                                tbytes += 48;
                                string _refvalueok = getstrproperty(ii, ASI_ANALAB_USEMT);
                                int _refaknb = -1;
                                if (_refvalueok != null)
                                {
                                    if (_refvalueok != "")
                                    {
                                        // The search stops at the first multimeter whose name
                                        // matches. Objects of other types are ignored whatever
                                        // their names.
                                        for (int jj = 0; jj < linenb; jj++)
                                        {
                                            int tty1 = getintproperty(jj, STY);
                                            // The unchecked cast keeps the bit pattern, so a
                                            // signed STY value compares correctly with the
                                            // unsigned type constant.
                                            uint ty1 = unchecked((uint)tty1);
                                            if (ty1 == STY_ANAELEC_LAB_MULTIMETER)
                                            {
                                                string lab = "";
                                                lab = getstrproperty(jj, ASI_PNAME);
                                                if (lab != null && lab != "" && lab == _refvalueok)
                                                {
                                                    _refaknb = jj;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (_refaknb != -1)
                                {
                                    tlines++;
                                    tbytes += 48;
                                }
                                else
                                {
                                }

                                break;
                            // Any other voltage costs 40 bytes.
                            default: tbytes += 40; break;
                        }
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        // break ends the switch and reaches the end of the loop body, which has
                        // the same effect as the continue used in the other cases.
                        break;
                    // Types not listed add nothing and get no entry pair.
                    default: { continue; }
                }
            }

            // Second sizing pass. Each memory object gets a second entry, placed after every entry
            // from the first pass, so its second record must also be written after all first-pass
            // records.
            for (ii = 0; ii < linenb; ii++)
            {
                int objtype = getintproperty(ii, STY);
                if (objtype == 0)
                {
                    continue;
                }
                int objtypesimu = getintproperty(ii, STYSIMU);
                // The unsigned constant is cast unchecked to int so it can be compared with the
                // signed property value bit for bit.
                if (objtype == unchecked((int)STY_ELEC_MEMORY))
                {
                    // The word count is clamped to 1..128 again, the same way as in the first
                    // pass.
                    int memwords = 1;
                    memwords = getintproperty(ii, ASI_DANG_SZ);
                    if (memwords < 1)
                        memwords = 1;
                    if (memwords > 128) memwords = 128;

                    tlines++;
                    // The subtype here comes from STYSIMU, not from ASI_DANG as in the first pass.
                    // Disk reel, SRAM, ROM and single SRAM cost a flat 88 bytes. Others cost
                    // MAXFUTUREVALUES plus 8 per word, for example MAXFUTUREVALUES + 80 for 10
                    // words.
                    if ((objtypesimu == ASI_MEM_DISKREEL) || (objtypesimu == ASI_MEM_SRAM) || (objtypesimu == ASI_MEM_ROM) || (objtypesimu == ASI_MEM_SRAM_SING))
                        tbytes += 88;
                    else
                    {
                        tbytes += (UInt32)(MAXFUTUREVALUES + memwords * 8);
                    }
                    alinesbytestart.Add(tlines);
                    alinesbyteend.Add(tbytes);
                }
            }
            // Third sizing pass, covering only ultra-wire managers and NOT gates. The listed gate,
            // power and message types break without an entry, just as the default does with
            // continue.
            for (ii = 0; ii < linenb; ii++)
            {
                int objtype = getintproperty(ii, STY);
                if (objtype == 0)
                {
                    continue;
                }
                UInt32 ty = unchecked((UInt32)objtype);
                switch (ty)
                {
                    // ASI_UWM_TYPEBOOL picks the rule. When nonzero, each of ground, power,
                    // ground2 and power2 that equals 3 adds a line and 56 bytes. Otherwise each
                    // one equal to ASI_DLOW adds a line and 48 bytes. Example: flag 1 with ground
                    // and power2 both 3 gives 2 lines and 112 bytes.
                    case STY_ELEC_ULTRAWIREMANAGER:
                        int pil = getintproperty(ii, ASI_DGROUND);
                        int cap = getintproperty(ii, ASI_DPOWER);
                        int pin = getintproperty(ii, ASI_DGROUND2);
                        int piv = getintproperty(ii, ASI_DPOWER2);
                        int booldrv = getintproperty(ii, ASI_UWM_TYPEBOOL);
                        int rng = getintproperty(ii, ASI_UWM_TYPERANGE);
                        int rngl = getintproperty(ii, ASI_UWM_TYPERANGEL);
                        int rngm = getintproperty(ii, ASI_UWM_TYPERANGEM);
                        if (booldrv!=0)
                        {
                            if (pil == 3 || cap == 3 || pin == 3 || piv == 3)
                            {
                                uint howmany = 0;
                                if (pil == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    howmany += 2;
                                }
                                if (cap == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    howmany += 2;
                                }
                                if (pin == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    howmany += 2;
                                }
                                if (piv == 3)
                                {
                                    tbytes += 56;
                                    tlines++;
                                    howmany += 2;
                                }
                            }
                        }
                        else
                        {
                            if (pil == ASI_DLOW)
                            {
                                tbytes += 48;
                                tlines++;
                            }
                            if (cap == ASI_DLOW)
                            {
                                tbytes += 48;
                                tlines++;
                            }
                            if (pin == ASI_DLOW)
                            {
                                tbytes += 48;
                                tlines++;
                            }
                            if (piv == ASI_DLOW)
                            {
                                tbytes += 48;
                                tlines++;
                            }
                        }
                        // The entry pair is appended even when no setting matched.
                        alinesbytestart.Add(tlines);
                        alinesbyteend.Add(tbytes);
                        break;
                    case STY_REGUL:
                        break;
                    case STY_ELEC_MSG:
                        break;
                    case STY_ELEC_GROUND:
                        break;
                    case STY_ELEC_POWER:
                        break;
                    case STY_ELEC_POWER5V:
                        break;
                    case STY_ELEC_AND2:
                        break;
                    case STY_ELEC_AND3:
                        break;
                    case STY_ELEC_AND4:
                        break;
                    case STY_ELEC_OR2:
                        break;
                    case STY_ELEC_OR3:
                        break;
                    case STY_ELEC_OR4:
                        break;
                    case STY_ELEC_XOR2:
                        break;
                    case STY_ELEC_XOR3:
                        break;
                    case STY_ELEC_XOR4:
                        break;
                    // A NOT gate always counts one line. ASI_DANG 1 or 7 costs 32 bytes, 5 costs
                    // 48, and any other value costs 40.
                    case STY_ELEC_NOT:
                        {
                            int nott = getintproperty(ii, ASI_DANG);
                            tlines++;
                            switch (nott)
                            {
                                case 1:
                                case 7: tbytes += 32; break;
                                // For subtype 5, one more line and 48 bytes are added when the
                                // ASI_TEXTSIMU text equals the ASI_TEXT of a register. The first
                                // match ends the search, and a null or empty text skips it.
                                case 5: tbytes += 48;
                                    string _refvalueok = getstrproperty(ii, ASI_TEXTSIMU);
                                    int _refaknb = -1;
                                    if (_refvalueok != null)
                                    {
                                        if (_refvalueok != "")
                                        {
                                            for (int jj = 0; jj < linenb; jj++)
                                            {
                                                int tty1 = getintproperty(jj, STY);
                                                uint ty1 = unchecked((uint)tty1);
                                                if (ty1 == STY_ELEC_REGISTER)
                                                {
                                                    string lab = "";
                                                    lab = getstrproperty(jj, ASI_TEXT);
                                                    if (lab != null && lab != "" && lab == _refvalueok)
                                                    {
                                                        _refaknb = jj;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (_refaknb != -1)
                                    {
                                        tlines++;
                                        tbytes += 48;
                                    }
                                    else
                                    {
                                    }
                                    break;
                                default: tbytes += 40; break;
                            }
                            alinesbytestart.Add(tlines);
                            alinesbyteend.Add(tbytes);
                        }
                        break;
                    default:
                        continue;
                }
            }
            // The message is built only when at least one line was counted. Otherwise the method
            // hands over to initvaldalorelec.
            if (tlines > 0)
            {
                // The shared buffer only grows and is never shrunk, so it can be longer than this
                // message. That is why the exact length tbytes is passed when sending.
                if (gbbe.Length < tbytes)
                    gbbe = new byte[tbytes];

                // currptr is the write cursor into gbbe. After each copy it moves on by the size
                // of what was written: 4 for int and uint, 8 for double. BitConverter produces
                // bytes in the machine's byte order.
                int currptr = 0;
                // The header is a fixed constant, the total length, version 1, reason and the line
                // count: five 4-byte values filling exactly the 20 bytes tbytes started with.
                System.Array.Copy(BitConverter.GetBytes((uint)0x11A21A6C), 0, gbbe, currptr, 4); currptr += 4;
                System.Array.Copy(BitConverter.GetBytes(tbytes), 0, gbbe, currptr, 4); currptr += 4;
                System.Array.Copy(BitConverter.GetBytes(1), 0, gbbe, currptr, 4); currptr += 4;//Version Number
                System.Array.Copy(BitConverter.GetBytes(reason), 0, gbbe, currptr, 4); currptr += 4;//Reason
                System.Array.Copy(BitConverter.GetBytes(tlines), 0, gbbe, currptr, 4); currptr += 4;//Lines number
                // aksp walks alinesbyteend. Each writing step compares currptr with
                // alinesbyteend[aksp] and then increments aksp, so the nth checked step must end
                // where the nth sizing entry says.
                int aksp = 0;
                for (ii = 0; ii < linenb; ii++)
                {
                    int objtype = getintproperty(ii, STY);
                    if (objtype == 0)
                    {
                        continue;
                    }
                    // Objects with the ASI_QSIMULATION bit set write nothing in this pass. Only
                    // the last writing pass handles them.
                    if ((objtype & ASI_QSIMULATION) != 0)
                    {
                    }
                    else
                    {
                        UInt32 ty = unchecked((UInt32)objtype);
                        switch (ty)
                        {
                            // getmatrixconnexions refills the shared connexionx/connexiony arrays
                            // with this object's connection points and sets howmanys to their
                            // count. Only the first point is passed to addyo_e here, followed by a
                            // level of 0.0.
                            case STY_ANAELEC_GENERATOR:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, connexionx[0], connexiony[0], 1, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)0.0), 0, gbbe, currptr, 8); currptr += 8;//Level
                                    // If the cursor is not exactly at the precomputed end, the
                                    // method logs, returns -1 and sends nothing. gbbe keeps
                                    // whatever was written so far.
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#1");
                                        return -1;
                                    }
                                    break;
                                }
                            // Same layout as the generator, with the level written as 24.
                            case STY_ANAELEC_SOURCE:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, connexionx[0], connexiony[0], 1, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)24), 0, gbbe, currptr, 8); currptr += 8;//Level - 24 is non connected source type
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#2");
                                        return -1;
                                    }
                                    break;
                                }
                            // The level comes from the object's ASI_ZOOM value read as a double.
                            case SRC_SIGN:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, connexionx[0], connexiony[0], 1, false);
                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_ZOOM)), 0, gbbe, currptr, 8); currptr += 8;//Level - value
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#3");
                                        return -1;
                                    }
                                    break;
                                }
                            // Same layout, with a fixed level of 0.
                            case SRC_DIAC:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, connexionx[0], connexiony[0], 1, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//Level - value
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#4");
                                        return -1;
                                    }
                                    break;
                                }
                            // The three AC variants write a Y_EACV record followed by three
                            // doubles: 220, the shared yacfreq and a phase. The variants differ
                            // only in that phase: 0, 120 or 240.
                            case SRC_SIGNU:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EACV, ii, connexionx[0], connexiony[0], 3, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)220.0), 0, gbbe, currptr, 8); currptr += 8;//amplitude - 220v
                                    System.Array.Copy(BitConverter.GetBytes((double)yacfreq), 0, gbbe, currptr, 8); currptr += 8;//Offset ou  frequency
                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//phase
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#5");
                                        return -1;
                                    }
                                    break;
                                }
                            case SRC_SIGNU110:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EACV, ii, connexionx[0], connexiony[0], 3, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)220.0), 0, gbbe, currptr, 8); currptr += 8;//amplitude - 220v
                                    System.Array.Copy(BitConverter.GetBytes((double)yacfreq), 0, gbbe, currptr, 8); currptr += 8;//Offset ou  frequency
                                    System.Array.Copy(BitConverter.GetBytes((double)120.0), 0, gbbe, currptr, 8); currptr += 8;//phase
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#6");
                                        return -1;
                                    }
                                    break;
                                }
                            case SRC_SIGNU220:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EACV, ii, connexionx[0], connexiony[0], 3, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)220.0), 0, gbbe, currptr, 8); currptr += 8;//amplitude - 220v
                                    System.Array.Copy(BitConverter.GetBytes((double)yacfreq), 0, gbbe, currptr, 8); currptr += 8;//Offset ou  frequency
                                    System.Array.Copy(BitConverter.GetBytes((double)240.0), 0, gbbe, currptr, 8); currptr += 8;//phase
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("error#7");
                                        return -1;
                                    }
                                    break;
                                }
                            // A zoom object passes all howmanys points to addyo_e and then writes
                            // three doubles: its ASI_ZOOM state, a UID, and the index of a linked
                            // regulator.
                            case STY_ZOOM:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_ECOIL, ii, howmanys, connexionx, connexiony, 3, false);
                                    int objmop = getintproperty(ii, ASI_ZOOM);
                                    System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_ZOOM)), 0, gbbe, currptr, 8); currptr += 8;//off or on
                                    // For buttons the UID is read as an int property and widened
                                    // to double. Other subtypes read it directly as a double.
                                    if (objmop == ASI_ZOOM_BUTTON)
                                        System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_UID_ALTER_GLOBAL)), 0, gbbe, currptr, 8); // UID used by button
                                    else
                                        System.Array.Copy(BitConverter.GetBytes((double)getdoubleproperty(ii, ASI_UID_ALTER_GLOBAL)), 0, gbbe, currptr, 8);
                                    // Both branches wrote 8 bytes without moving the cursor, so it
                                    // is advanced once here.
                                    currptr += 8;
                                    string _refvalueok = getstrproperty(ii, ASI_TEXTSIMU);
                                    int _refaknb = -1;
                                    if (_refvalueok != null)
                                    {
                                        if (_refvalueok != "")
                                        {
                                            // The first STY_REGUL object whose ASI_PNAME equals
                                            // the ASI_TEXTSIMU text becomes the key. A null or
                                            // empty text leaves it at -1.
                                            for(int jj = 0;jj<linenb;jj++)
                                            {
                                                if(unchecked((uint)getintproperty(jj,STY))==STY_REGUL)
                                                {
                                                    string lab = "";
                                                    lab = getstrproperty(jj, ASI_PNAME);
                                                    if(lab!=null  && lab != "" && lab ==_refvalueok)
                                                    {
                                                        _refaknb = jj;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // When no regulator matched, the key is written as -1.0.
                                    System.Array.Copy(BitConverter.GetBytes((double)_refaknb), 0, gbbe, currptr, 8); currptr += 8;//key
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #8");
                                        return -1;
                                    }
                                    break;
                                }
                            // A wire passes all its points in a Y_EWIRE record with no payload.
                            // Its separate contact record is written in the next pass.
                            case STY_ELEC_WIRE:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EWIRE, ii, howmanys, connexionx, connexiony, 0, false);
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #10");
                                        return -1;
                                    }
                                }
                                break;
                            // Ground and plain power write a Y_EOUT record with a payload of 0.
                            // The 5V power type below writes -1 instead.
                            case STY_ELEC_GROUND:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EOUT, ii, howmanys, connexionx, connexiony, 2, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//ground type
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #10123");
                                        return -1;
                                    }
                                }
                                break;
                            case STY_ELEC_POWER:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EOUT, ii, howmanys, connexionx, connexiony, 2, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//ground type
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #441823");
                                        return -1;
                                    }
                                }
                                break;
                            case STY_ELEC_POWER5V:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EOUT, ii, howmanys, connexionx, connexiony, 2, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)-1), 0, gbbe, currptr, 8); currptr += 8;//ground type
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #101823");
                                        return -1;
                                    }
                                }
                                break;
                            // A detector writes a Y_EDETECT record with one point, followed by its
                            // ASI_DDETECTOR_TYPE value as a double.
                            case STY_ELEC_DETECTICDECIMAL:
                                {
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDETECT, ii, howmanys, connexionx, connexiony, 1, false);
                                    System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_DDETECTOR_TYPE)), 0, gbbe, currptr, 8); currptr += 8;//detector type
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #9924");
                                        return -1;
                                    }
                                }
                                break;
                            // A binary lever's record depends on ASI_DDRIVE_SWITCH. Every branch
                            // passes a count of 1, so addyo_e uses only the first connection
                            // point.
                            case STY_ELEC_BINARYLEVER:
                                {
                                    {
                                        uint howmanys = 0;
                                        getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                        int swproperty = getintproperty(ii, ASI_DDRIVE_SWITCH);
                                        switch (swproperty)
                                        {
                                            // The direct plug writes Y_EDCV with level 0. The plus
                                            // and minus variants below write +24 and -24.
                                            case ASI_DDRIVE_ELECDIRECTPLUG:
                                                {
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, (uint)1, connexionx, connexiony, 1, false);
                                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                                }
                                                break;

                                            // A button writes a Y_EIN record with no payload.
                                            case ASI_DDRIVE_BUTTON:
                                                {
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EIN, ii, (uint)1, connexionx, connexiony, 0, false);
                                                }
                                                break;
                                            case ASI_DDRIVE_ELECDIRECTPLUS:
                                                {
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, (uint)1, connexionx, connexiony, 1, false);
                                                    System.Array.Copy(BitConverter.GetBytes((double)24), 0, gbbe, currptr, 8); currptr += 8;//amplitude - +24
                                                }
                                                break;
                                            case ASI_DDRIVE_ELECDIRECTMINUS:
                                                {
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, (uint)1, connexionx, connexiony, 1, false);
                                                    System.Array.Copy(BitConverter.GetBytes((double)-24), 0, gbbe, currptr, 8); currptr += 8;//amplitude - -24
                                                }
                                                break;
                                            // The ground whose property 1177 string equals this
                                            // lever's ASI_DDRIVE_CONNECTORDESC is looked up. The
                                            // loop has no break, so the last matching ground wins.
                                            case ASI_DDRIVE_DIRECTEXTERNALPLUS:
                                                {
                                                    string wherecline = getstrproperty(ii, ASI_DDRIVE_CONNECTORDESC);
                                                    int wgoerefok = -1;
                                                    for (int uu = 0; uu < linenb; uu++)
                                                    {
                                                        if (unchecked((uint)getintproperty(uu, STY)) == STY_ELEC_GROUND)
                                                        {
                                                            string labelref = getstrproperty(uu, 1177);
                                                            if (labelref == wherecline)
                                                            {
                                                                wgoerefok = uu;
                                                            }
                                                        }
                                                    }
                                                    // A Y_ECON record is followed by the switch value
                                                    // and then the ground index. The index is copied
                                                    // without moving the cursor, and both branches below
                                                    // advance by 8, so its slot is always reserved.
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_ECON, ii, 1, connexionx, connexiony, 2, false); 
                                                    System.Array.Copy(BitConverter.GetBytes((double)swproperty), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)wgoerefok), 0, gbbe, currptr, 8);
                                                    // When a ground was found, its first point goes into
                                                    // slot 1 of this lever's connexionx/connexiony. A
                                                    // two-point Y_ER record then links the lever's first
                                                    // point to the ground, followed by the value
                                                    // 100000000. The ground's points are fetched into
                                                    // the separate "2" arrays so that only slot 1 of the
                                                    // lever's arrays changes.
                                                    if (wgoerefok != -1)
                                                    {
                                                        uint howmanygrounds = 0;
                                                        getmatrixconnexions((uint)wgoerefok, ref howmanygrounds, ref connexionx2, ref connexiony2, ref technology2);
                                                        connexionx[1] = connexionx2[0];
                                                        connexiony[1] = connexiony2[0];
                                                        currptr += 8;
                                                        addyo_e(reason, ii, ref gbbe, ref currptr, Y_ER, ii, 2, connexionx, connexiony, 1, false);
                                                        System.Array.Copy(BitConverter.GetBytes((double)100000000), 0, gbbe, currptr, 8); currptr += 8;
                                                    }
                                                    else
                                                    {
                                                        currptr += 8; // void for client because server add in any case a connexion to a diode to gnd called door to init variables
                                                    }
                                                }
                                                break;
                                            // The external minus variant writes only the Y_ECON
                                            // record and the switch value, with no ground search.
                                            case ASI_DDRIVE_DIRECTEXTERNALMINUS:
                                                {
                                                    addyo_e(reason, ii, ref gbbe, ref currptr, Y_ECON, ii, 1, connexionx, connexiony, 2, false);
                                                    System.Array.Copy(BitConverter.GetBytes((double)swproperty), 0, gbbe, currptr, 8); currptr += 8;
                                                }
                                                break;
                                            // An unknown switch value writes nothing and still
                                            // reaches the check below.
                                            default: UnityEngine.Debug.LogError("Error #989"); break;
                                        }
                                        // A single check covers whichever branch ran for this
                                        // lever.
                                        if (currptr != alinesbyteend[aksp++])
                                        {
                                            UnityEngine.Debug.LogError("Error #9");
                                            return -1;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                // Cleared here, between the object records and the hand-written contact records
                // that follow.
                asiobjectwithuid = null;
                // Writes a second, hand-built Y_ECONTACT record for each wire that is not a
                // Q-simulation object. It holds a connection count of 1, the type, the object
                // index and a 4-byte ID, then a point list and, for some shapes, a trailing uint
                // and doubles.
                for (ii = 0; ii < linenb; ii++)
                {
                    {
                        int objtype = getintproperty(ii, STY);
                        if (objtype == 0)
                        {
                            continue;
                        }
                        if ((objtype & ASI_QSIMULATION) != 0)
                        {
                        }
                        else
                        {
                            UInt32 ty = unchecked((UInt32)objtype);
                            switch (ty)
                            {
                                case STY_ELEC_WIRE:
                                    {
                                        int aczy = 0;
                                        // ASI_DANG picks the wire shape. ASI_UWM_TYPESIZE gives
                                        // the size used for the variable-length shapes.
                                        aczy = getintproperty(ii, ASI_DANG);
                                        int uuu = 1;
                                        uuu = getintproperty(ii, ASI_UWM_TYPESIZE);
                                        // The size is capped at 128 but has no lower bound, and 2
                                        // times the size is used as the number of points read from
                                        // connexionx/connexiony.
                                        if (uuu > 128) uuu = 128;
                                        uint unitti;
                                        // On reason 0 the wire takes the current unic_e as its ID
                                        // and remembers it in unics_e[ii]. On any other reason the
                                        // stored ID is reused, so a wire keeps the same ID across
                                        // re-initialisations.
                                        if (reason == 0)
                                        {
                                            unitti = unic_e;
                                            unics_e[ii] = unitti;
                                        }
                                        else
                                        {
                                            unitti = unics_e[ii];
                                        }

                                        System.Array.Copy(BitConverter.GetBytes((UInt32)1), 0, gbbe, currptr, 4); currptr += 4;// one connexion only
                                        System.Array.Copy(BitConverter.GetBytes((UInt32)Y_ECONTACT), 0, gbbe, currptr, 4); currptr += 4;//type object
                                        System.Array.Copy(BitConverter.GetBytes((UInt32)ii), 0, gbbe, currptr, 4); currptr += 4;//who
                                        // The top bit of the ID is cleared before writing. For
                                        // example, 0x80000005 is written as 5.
                                        System.Array.Copy(BitConverter.GetBytes((UInt32)(unitti & ~(UInt32)0x80000000)), 0, gbbe, currptr, 4); currptr += 4;//unique ID

                                        uint howmanyxion = 0;
                                        getmatrixconnexions((uint)ii, ref howmanyxion, ref connexionx, ref connexiony, ref technology);

                                        switch (aczy)
                                        {
                                            // For the direct-plug shape and shape 24: the point
                                            // count 2*size, the points, a uint 4, then the doubles
                                            // size, shape, 0 and 0. Example with size 3: 4 + 6*8 +
                                            // 4 + 32 = 88 bytes after the 16-byte header.
                                            case ASI_DDRIVE_ELECDIRECTPLUG:
                                            case 24:
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((UInt32)(uuu * 2)), 0, gbbe, currptr, 4); currptr += 4;//howmany location
                                                    for (int ff = 0; ff < (uuu * 2); ff++)
                                                    {
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;// x
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;// y
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((uint)4), 0, gbbe, currptr, 4); currptr += 4;
                                                    // unic_e moves on only for a fresh assignment, so
                                                    // re-initialisations do not use up identifiers.
                                                    if (reason == 0)
                                                    {
                                                        unic_e++;
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((double)uuu), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)aczy), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                                    break;
                                                }
                                            // Shape 25 writes a fixed 4 points, a uint 4, then the
                                            // doubles 0, shape, ASI_DPARM1 and ASI_DPARM2.
                                            case 25:
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((UInt32)4), 0, gbbe, currptr, 4); currptr += 4;//howmany location
                                                    for (int ff = 0; ff < 4; ff++)
                                                    {
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((uint)4), 0, gbbe, currptr, 4); currptr += 4;
                                                    if (reason == 0)
                                                    {
                                                        unic_e++;
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)aczy), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM1)), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                                    break;
                                                }
                                            // Shape 26 writes a fixed 6 points, a uint 6, then the
                                            // doubles 0, shape, and ASI_DPARM1 through ASI_DPARM4.
                                            case 26:
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((UInt32)6), 0, gbbe, currptr, 4); currptr += 4;
                                                    for (int ff = 0; ff < 6; ff++)
                                                    {
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((uint)6), 0, gbbe, currptr, 4); currptr += 4;
                                                    if (reason == 0)
                                                    {
                                                        unic_e++;
                                                    }
                                                    System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes((double)aczy), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM1)), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM3)), 0, gbbe, currptr, 8); currptr += 8;
                                                    System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM4)), 0, gbbe, currptr, 8); currptr += 8;
                                                    break;
                                                }
                                            // The unchecked cast turns the unsigned type constant
                                            // into an int case label. The PROLONGEWIRE shape
                                            // writes 3 points and nothing after them.
                                            case unchecked((int)STY_ANAELEC_PROLONGEWIRE):
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((UInt32)3), 0, gbbe, currptr, 4); currptr += 4;
                                                    for (int ff = 0; ff < 3; ff++)
                                                    {
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                    }
                                                    break;
                                                }
                                            // The PARALLELWIRE shape writes 6 points and nothing
                                            // after them.
                                            case unchecked((int)STY_ANAELEC_PARALLELWIRE):
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((UInt32)6), 0, gbbe, currptr, 4); currptr += 4;
                                                    for (int ff = 0; ff < 6; ff++)
                                                    {
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                        System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                    }
                                                    break;
                                                }
                                            // Any other shape writes 2*size points, as the plug
                                            // shape does, but without the trailing uint and
                                            // doubles.
                                            default:
                                                System.Array.Copy(BitConverter.GetBytes((UInt32)(uuu * 2)), 0, gbbe, currptr, 4); currptr += 4;
                                                for (int ff = 0; ff < uuu * 2; ff++)
                                                {
                                                    System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                    System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                }
                                                break;
                                        }
                                        // The check compares against the next entry in sequence,
                                        // just as in the previous pass.
                                        if (currptr != alinesbyteend[aksp++])
                                        {
                                            UnityEngine.Debug.LogError("Error #10");
                                            return -1;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                // Writes one Y_ECONTACT record for each group that is not a Q-simulation object.
                // Q-simulation objects are skipped with continue.
                for (ii = 0; ii < linenb; ii++)
                {
                    {
                        int objtype = getintproperty(ii, STY);
                        if (objtype == 0)
                        {
                            continue;
                        }
                        if ((objtype & ASI_QSIMULATION) != 0)
                        {
                            continue;
                        }
                        UInt32 ty = unchecked((UInt32)objtype);
                        if (ty == STY_ELEC_GROUP)
                        {
                            int aczy = getintproperty(ii, ASI_DANG);
                            string _getselfname = null;
                            // A group is linked to the first pigtail whose ASI_PNAME equals the
                            // group's ASI_DPNAME. referenceobject stays -1 when the name is null,
                            // empty or unmatched.
                            _getselfname = getstrproperty(ii, ASI_DPNAME);
                            int referenceobject = -1;
                            if (_getselfname != null)
                            {
                                if (_getselfname != "")
                                {
                                    for (int aa = 0; aa < linenb; aa++)
                                    {
                                        int self = getintproperty(aa, STY);
                                        // The signed STY value is compared with the unsigned
                                        // pigtail constant through an unchecked cast.
                                        if (self == unchecked((int)STY_ELEC_PIGTAIL))
                                        {
                                            string _tmpref = null;
                                            _tmpref = getstrproperty(aa, ASI_PNAME);
                                            if (_tmpref != null)
                                            {
                                                if (_tmpref == _getselfname)
                                                {
                                                    referenceobject = aa;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            System.Array.Copy(BitConverter.GetBytes((UInt32)1), 0, gbbe, currptr, 4); currptr += 4;// one connexion only
                            System.Array.Copy(BitConverter.GetBytes((UInt32)Y_ECONTACT), 0, gbbe, currptr, 4); currptr += 4;//type object
                            System.Array.Copy(BitConverter.GetBytes((UInt32)ii), 0, gbbe, currptr, 4); currptr += 4;//who
                            // Groups always write the current unic_e with its top bit cleared. No
                            // per-object ID is stored, and unic_e advances after the record only
                            // when reason is 0 and the shape branch increments it.
                            System.Array.Copy(BitConverter.GetBytes((UInt32)(unic_e & ~(UInt32)0x80000000)), 0, gbbe, currptr, 4); currptr += 4;//unique ID
                            uint ai = 0;
                            getmatrixconnexions((uint)ii, ref ai, ref connexionx, ref connexiony, ref technology);
                            {
                                switch (aczy)
                                {
                                    // For the direct-plug shape and shape 24: 3 points, a uint 5,
                                    // then the doubles reference index, 3, detector type,
                                    // ASI_DPARM2, and ASI_DPARM3 read as an int.
                                    case ASI_DDRIVE_ELECDIRECTPLUG:
                                    case 24:
                                        {
                                            uint sbc = 3;

                                            System.Array.Copy(BitConverter.GetBytes((UInt32)sbc), 0, gbbe, currptr, 4); currptr += 4;
                                            for (int ff = 0; ff < sbc; ff++)
                                            {
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((uint)5), 0, gbbe, currptr, 4); currptr += 4;
                                            if (reason == 0)
                                            {
                                                unic_e++;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((double)referenceobject), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)sbc), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_DDETECTOR_TYPE)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_DPARM3)), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        }
                                    // Shape 25 writes 3 points, a uint 4, then the doubles
                                    // reference index, 4, ASI_DPARM1 and ASI_DPARM2.
                                    case 25:
                                        {
                                            System.Array.Copy(BitConverter.GetBytes((UInt32)3), 0, gbbe, currptr, 4); currptr += 4;
                                            for (int ff = 0; ff < 3; ff++)
                                            {
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((UInt32)4), 0, gbbe, currptr, 4); currptr += 4;
                                            if (reason == 0)
                                            {
                                                unic_e++;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((double)referenceobject), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)4), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM1)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        }
                                    // Shape 26 writes 5 points, a uint 6, then the doubles
                                    // reference index, 5, and ASI_DPARM1 through ASI_DPARM4.
                                    case 26:
                                        {
                                            System.Array.Copy(BitConverter.GetBytes((UInt32)5), 0, gbbe, currptr, 4); currptr += 4;
                                            for (int ff = 0; ff < 5; ff++)
                                            {
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((UInt32)6), 0, gbbe, currptr, 4); currptr += 4;
                                            if (reason == 0)
                                            {
                                                unic_e++;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((double)referenceobject), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)5), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM1)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM3)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes(getdoubleproperty(ii, ASI_DPARM4)), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        }
                                    // PROLONGEWIRE writes a single point and nothing after it.
                                    case unchecked((int)STY_ANAELEC_PROLONGEWIRE):
                                        {
                                            System.Array.Copy(BitConverter.GetBytes((uint)1), 0, gbbe, currptr, 4); currptr += 4;
                                            for (int ff = 0; ff < 1; ff++)
                                            {
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                            }
                                            break;
                                        }
                                    // PARALLELWIRE writes a point count of 0 and no points.
                                    case unchecked((int)STY_ANAELEC_PARALLELWIRE):
                                        {
                                            System.Array.Copy(BitConverter.GetBytes((uint)0), 0, gbbe, currptr, 4); currptr += 4;
                                            break;
                                        }
                                    // Any other shape is written exactly like the direct-plug
                                    // branch.
                                    default:

                                        {
                                            uint sbc = 3;
                                            System.Array.Copy(BitConverter.GetBytes((UInt32)sbc), 0, gbbe, currptr, 4); currptr += 4;
                                            for (int ff = 0; ff < sbc; ff++)
                                            {
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexionx[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                                System.Array.Copy(BitConverter.GetBytes((Int32)connexiony[ff]), 0, gbbe, currptr, 4); currptr += 4;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((uint)5), 0, gbbe, currptr, 4); currptr += 4;
                                            if (reason == 0)
                                            {
                                                unic_e++;
                                            }
                                            System.Array.Copy(BitConverter.GetBytes((double)referenceobject), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)sbc), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_DDETECTOR_TYPE)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getdoubleproperty(ii, ASI_DPARM2)), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)getintproperty(ii, ASI_DPARM3)), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        }
                                }
                            }
                            // One check per group, after whichever shape branch ran.
                            if (currptr != alinesbyteend[aksp++])
                            {
                                UnityEngine.Debug.LogError("Error #9");
                                return -1;
                            }
                        }
                    }
                }
                // The last writing pass handles Q-simulation lab multimeters and, among the other
                // objects, ultra-wire managers, in object order.
                for (ii = 0; ii < linenb; ii++)
                {
                    int objtype = getintproperty(ii, STY);
                    if (objtype == 0)
                    {
                        continue;
                    }

                    if ((objtype & ASI_QSIMULATION) != 0)
                    {
                        UInt32 ty = unchecked((UInt32)objtype);
                        switch (ty)
                        {

                            case STY_ANAELEC_LAB_MULTIMETER:
                                {
                                    uint towhat = 0;
                                    getmatrixconnexions((uint)ii, ref towhat, ref connexionx, ref connexiony, ref technology);
                                    // The mode is read from property 1342177280 and picks the
                                    // record written.
                                    int mode = getintproperty(ii, 1342177280);

                                    switch (mode)
                                    {
                                        // Modes 0, 2 and 6 write Y_EDCV with level 0, mode 3
                                        // writes Y_EDCV with 220, and modes 1 and 7 write Y_EIN.
                                        // Mode 4, and any mode not listed, writes nothing.
                                        case 0:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, 1, connexionx, connexiony, 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        case 1:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EIN, ii, 1, connexionx, connexiony, 0, false);
                                            break;
                                        case 2:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, 1, connexionx, connexiony, 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        case 3:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, 1, connexionx, connexiony, 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)220.0), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        case 4:
                                            break;
                                        // Mode 5 looks for the pigtail whose ASI_PNAME equals this
                                        // meter's property 1177 string, and the last match wins.
                                        // It writes Y_ECON, the mode and the index. A two-point
                                        // Y_ER record followed by 100000000 is added only when a
                                        // pigtail was found, and nothing more is written
                                        // otherwise.
                                        case 5:
                                            string refname = getstrproperty(ii, 1177);
                                            int handsprobenb = -1;
                                            for (int ake = 0; ake < linenb; ake++)
                                            {
                                                if (unchecked((uint)getintproperty(ake, STY)) == STY_ELEC_PIGTAIL)
                                                {
                                                    if (getstrproperty(ake, ASI_PNAME) == refname)
                                                    {
                                                        handsprobenb = ake;
                                                    }
                                                }
                                            }
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_ECON, ii, 1, connexionx, connexiony, 2, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)mode), 0, gbbe, currptr, 8); currptr += 8;
                                            System.Array.Copy(BitConverter.GetBytes((double)handsprobenb), 0, gbbe, currptr, 8); currptr += 8;
                                            if (handsprobenb != -1)
                                            {
                                                uint towhatg = 0;
                                                getmatrixconnexions((uint)handsprobenb, ref towhatg, ref connexionx2, ref connexiony2, ref technology2);
                                                // The pigtail's first point replaces slot 1 of the
                                                // meter's arrays, so the Y_ER record joins the
                                                // meter's first point to the pigtail.
                                                connexionx[1] = connexionx2[0];
                                                connexiony[1] = connexiony2[0];
                                                addyo_e(reason, ii, ref gbbe, ref currptr, Y_ER, ii, 2, connexionx, connexiony, 1, false);
                                                System.Array.Copy(BitConverter.GetBytes((double)100000000), 0, gbbe, currptr, 8); currptr += 8;
                                            }
                                            else
                                            {
                                            }
                                            break;
                                        case 6:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EDCV, ii, 1, connexionx, connexiony, 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;
                                            break;
                                        case 7:
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EIN, ii, 1, connexionx, connexiony, 0, false);
                                            break;

                                    }

                                    // This check runs once per multimeter, including modes that
                                    // wrote nothing.
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #9");
                                        return -1;
                                    }
                                    break;
                                }
                        }
                    }
                    else
                    {
                        UInt32 ty = unchecked((UInt32)objtype);
                        switch (ty)
                        {
                            // Writes the records sized in the third sizing pass, one for each
                            // setting among ground, power, ground2 and power2 that was selected
                            // there.
                            case STY_ELEC_ULTRAWIREMANAGER:
                                {
                                    int pil = getintproperty(ii, ASI_DGROUND);
                                    int cap = getintproperty(ii, ASI_DPOWER);
                                    int pin = getintproperty(ii, ASI_DGROUND2);
                                    int piv = getintproperty(ii, ASI_DPOWER2);
                                    int drvbool = getintproperty(ii, ASI_UWM_TYPEBOOL);
                                    int rangetypename = getintproperty(ii, ASI_UWM_TYPERANGE);
                                    int rangel = getintproperty(ii, ASI_UWM_TYPERANGEL);
                                    int rangem = getintproperty(ii, ASI_UWM_TYPERANGEM);
                                    int typesrc = getintproperty(ii, ASI_UWM_TYPETYPESRC);
                                    int vfrequency = getintproperty(ii, ASI_UWM_TYPEFREQUENCY);
                                    int vcoup = getintproperty(ii, ASI_UWM_TYPECOUPLING);
                                    int bydressel = getintproperty(ii, ASI_UWM_TYPESIZE);
                                    uint howmanys = 0;
                                    getmatrixconnexions((uint)ii, ref howmanys, ref connexionx, ref connexiony, ref technology);
                                    // With the bool flag set, each setting equal to 3 gives a
                                    // Y_EVALDRVANA record. It uses the points at indices 3 and 4,
                                    // then a command number (0 for ground, 1 for power, 2 for
                                    // ground2, 3 for power2) and cap as doubles. Example with
                                    // ground equal to 3: the points are (connexionx[3],
                                    // connexiony[3]) and (connexionx[4], connexiony[4]), followed
                                    // by 0 and 3.
                                    if (drvbool != 0)
                                    {                                                                                                                                                                
                                            if (pil == 3)
                                            {
                                                addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[pil], connexiony[pil], connexionx[pil + 1], connexiony[pil + 1], 2, false);
                                                System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                                System.Array.Copy(BitConverter.GetBytes((double)cap), 0, gbbe, currptr, 8); currptr += 8;
                                            }
                                            if (cap == 3)
                                            {
                                                addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[cap], connexiony[cap], connexionx[cap + 1], connexiony[cap + 1], 2, false);
                                                System.Array.Copy(BitConverter.GetBytes((double)1), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                                System.Array.Copy(BitConverter.GetBytes((double)cap), 0, gbbe, currptr, 8); currptr += 8;
                                            }
                                            if (pin == 3)
                                            {
                                                addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[pin], connexiony[pin], connexionx[pin + 1], connexiony[pin + 1], 2, false);
                                                System.Array.Copy(BitConverter.GetBytes((double)2), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                                System.Array.Copy(BitConverter.GetBytes((double)cap), 0, gbbe, currptr, 8); currptr += 8;
                                            }
                                            if (piv == 3)
                                            {
                                                addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[piv], connexiony[piv], connexionx[piv + 1], connexiony[piv + 1], 2, false);
                                                System.Array.Copy(BitConverter.GetBytes((double)3), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                                System.Array.Copy(BitConverter.GetBytes((double)cap), 0, gbbe, currptr, 8); currptr += 8;
                                            }
                                    }
                                    else
                                    {                                                                                                                                         
                                        // Without the flag, each setting equal to ASI_DLOW writes
                                        // a record whose points sit at indices ASI_DLOW and
                                        // ASI_DLOW+1, followed only by the command number.
                                        if (pil == ASI_DLOW)
                                        {
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[pil], connexiony[pil], connexionx[pil + 1], connexiony[pil + 1], 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)0), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                        }
                                        if (cap == ASI_DLOW)
                                        {
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[cap], connexiony[cap], connexionx[cap + 1], connexiony[cap + 1], 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)1), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                        }
                                        if (pin == ASI_DLOW)
                                        {
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[pin], connexiony[pin], connexionx[pin + 1], connexiony[pin + 1], 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)2), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                        }
                                        if (piv == ASI_DLOW)
                                        {
                                            addyo_e(reason, ii, ref gbbe, ref currptr, Y_EVALDRVANA, ii, connexionx[piv], connexiony[piv], connexionx[piv + 1], connexiony[piv + 1], 1, false);
                                            System.Array.Copy(BitConverter.GetBytes((double)3), 0, gbbe, currptr, 8); currptr += 8;//cmdname
                                        }
                                    }
                                    // One check per manager, covering every record it wrote.
                                    if (currptr != alinesbyteend[aksp++])
                                    {
                                        UnityEngine.Debug.LogError("Error #987855");
                                        return -1;
                                    }
                                }
                                break;
                        }
                    }
                }
                // A last check that the cursor landed exactly on the precomputed total. It returns
                // -100 without sending when it did not.
                if (tbytes != currptr)
                {
                    UnityEngine.Debug.LogError("initvaldalor-e error #100");
                    return -100;
                }

                // Exactly tbytes bytes are sent, even though gbbe may be longer from an earlier,
                // larger message.
                writepipeclient_e((uint)tbytes, gbbe);
                tbytes = 0;
                // Set only on this successful path. The error returns and the initvaldalorelec
                // branch leave yphase_e as it was.
                yphase_e = 1;//have just done the init phase
                return 0;
            }
            else
            {
                // Reached when no object produced a line. No header is written and gbbe is left
                // unchanged.
                return initvaldalorelec(reason); // this tree's parts
            }
        }
        
    }
}
