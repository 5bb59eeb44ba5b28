/*
 * The create records of this tree's electric parts (the 0x800000xx codes they answer to STY) for
 * Program_e, as initvaldalor gives the hydraulic ones: supplies, links, coils, contacts (after the
 * coils they follow, found by symbol), lamps, diodes, motors, misc parts, coded parts, counters, comp4,
 * flip-flops, connectors, detectors and valve solenoids. initvaldalor_e sends them when none of its
 * STY_* parts is there; ygetanswer_e reads the replies.
 */
using System;
using System.Collections.Generic;

namespace lorvenor
{
    public partial class asi
    {
        /// <summary>
        /// One create record: the object, its engine type, parameters, and its points (count, first).
        /// </summary>
        private class elecrecord
        {
            public int obj;
            public uint type;
            public double[] p;
            public uint npts;
            public int first;
        }

        private int initvaldalorelec(int reason)
        {
            int objectnum = GetObjectNumber();
            List<elecrecord> recs = new List<elecrecord>();
            uint siz = 20;
            for (int pass = 0; pass < 2; pass++)
            {
                for (int i = 0; i < objectnum; i++)
                {
                    uint cr = (uint)getintproperty(i, STY);
                    if ((cr == 0x8000000B) != (pass == 1))
                    {
                        continue;
                    }
                    int model = getintproperty(i, 0x50000000);
                    uint ty, npts = 0;
                    double[] p;
                    getmatrixconnexions((uint)i, ref npts, ref connexionx, ref connexiony, ref technology);
                    switch (cr)
                    {
                        case 0x80000000://0 V
                        case 0x80000003://neutral
                            ty = Y_EDCV; p = new double[] { 0 }; break;
                        case 0x80000001:
                            ty = Y_EDCV; p = new double[] { 24 }; break;
                        case 0x80000002://adjustable
                            ty = Y_EDCV; p = new double[] { getdoubleproperty(i, 0x50000000) }; break;
                        case 0x80000004://L1 L2 L3
                        case 0x80000005:
                        case 0x80000006:
                            ty = Y_EACV; p = new double[] { 220.0, yacfreq, 120.0 * (cr - 0x80000004) }; break;
                        case 0x8000000A:
                            ty = Y_EWIRE; p = new double[0]; break;
                        case 0x80000008://model, delay (count for model 10), locking coil
                            ty = Y_ECOIL; p = new double[] { model, model == 10 ? getintproperty(i, 0x50000001) : getdoubleproperty(i, 0x50000001), findcoil_e(getstrproperty(i, 0x50000002)) }; break;
                        case 0x8000000B://coil, poles, model, delay, initial state
                            ty = Y_ECONTACT; p = new double[] { findcoil_e(getstrproperty(i, 0x401)), getintproperty(i, 0x50000001), model, getdoubleproperty(i, 0x50000002), getintproperty(i, 0x50000003) }; break;
                        case 0x8000000C://model, resistance (capacity, inductance)
                            ty = Y_EOUT; p = new double[] { model, getdoubleproperty(i, model == 9 ? 0x50000001u : model == 10 ? 0x50000002u : 0x80000001u) }; break;
                        case 0x8000000D:
                            ty = Y_EDIODE; p = new double[] { model }; break;
                        case 0x80000010://model, minimum and full-speed voltages; the last point is the shaft's
                            ty = Y_EMOT; p = new double[] { model, getdoubleproperty(i, 0x50000001), getdoubleproperty(i, 0x50000002) }; npts--; break;
                        case 0x8000000F://poles, model, probe ratio (v1, v2) or drive range (rmin, rmax, imin, imax)
                            ty = Y_EMISCELEC; p = new double[] { npts / 2, model, getdoubleproperty(i, 0x50000002), getdoubleproperty(i, 0x50000003) };
                            if (model == 4 || model == 5) p = new double[] { npts / 2, model, getdoubleproperty(i, 0x50000004), getdoubleproperty(i, 0x50000005), getdoubleproperty(i, 0x50000006), getdoubleproperty(i, 0x50000007) };
                            break;
                        case 0x80000011://model, value
                            ty = Y_ERCODEUSE; p = new double[] { model, getintproperty(i, 0x50000001) }; break;
                        case 0x80000013://model, preset
                            ty = Y_ECPT; p = new double[] { model, getintproperty(i, 0x50000001) }; break;
                        case 0x80000017:
                            ty = Y_ERCOMP4BITS; p = new double[] { model }; break;
                        case 0x80000018:
                            ty = Y_EFLIPFLOP; p = new double[] { model }; break;
                        case 0xC0000012://model, no attached connector (the engine builds model 5 only)
                            if (model != 5) continue;
                            ty = Y_ECON; p = new double[] { model, -1 }; break;
                        case 0xC0000011://each solenoid (drive 12) of a valve: the drive's index, on its two points
                            for (uint d = 0; d < 2; d++)
                            {
                                if (getintproperty(i, 0x50000011 + d) == 12 && getintproperty(i, 0x50000026) == 0)
                                {
                                    siz += 48; recs.Add(new elecrecord { obj = i, type = Y_EVALDRV, p = new double[] { d }, npts = 2, first = getintproperty(i, 0x50000021 + d) });
                                }
                            }
                            continue;
                        case 0xC0000019:
                            ty = Y_EDETECT; p = new double[] { model }; break;
                        default:
                            continue;
                    }
                    siz += 24 + 8 * npts + 8 * (uint)p.Length;
                    recs.Add(new elecrecord { obj = i, type = ty, p = p, npts = npts });
                }
            }
            if (recs.Count == 0)
            {
                return 0;
            }
            if (gbbe.Length < siz)
            {
                gbbe = new byte[siz];
            }
            int n = 0;
            Array.Copy(BitConverter.GetBytes(0x1212AACC), 0, gbbe, n, 4); n += 4;
            Array.Copy(BitConverter.GetBytes(siz), 0, gbbe, n, 4); n += 4;
            Array.Copy(BitConverter.GetBytes(1), 0, gbbe, n, 4); n += 4;
            Array.Copy(BitConverter.GetBytes(reason), 0, gbbe, n, 4); n += 4;
            Array.Copy(BitConverter.GetBytes(recs.Count), 0, gbbe, n, 4); n += 4;
            foreach (elecrecord r in recs)
            {
                if (r.type == Y_ECONTACT && r.p[0] >= 0)
                {
                    r.p[0] = unics_e[(int)r.p[0]];
                }
                uint all = 0; // the scratch point buffers hold the last object read: read this one's again
                getmatrixconnexions((uint)r.obj, ref all, ref connexionx, ref connexiony, ref technology);
                Array.Copy(connexionx, r.first, connexionx, 0, r.npts);
                Array.Copy(connexiony, r.first, connexiony, 0, r.npts);
                addyo_e(reason, r.obj, ref gbbe, ref n, r.type, r.obj, r.npts, connexionx, connexiony, (uint)r.p.Length);
                foreach (double v in r.p)
                {
                    Array.Copy(BitConverter.GetBytes(v), 0, gbbe, n, 8); n += 8;
                }
            }
            writepipeclient_e((uint)n, gbbe);
            yphase_e = 1;
            return 0;
        }

        /// <summary>
        /// The coil (object index) whose symbol is name, or -1.
        /// </summary>
        private int findcoil_e(string name)
        {
            for (int j = 0; !string.IsNullOrEmpty(name) && j < GetObjectNumber(); j++)
            {
                if ((uint)getintproperty(j, STY) == 0x80000008 && getstrproperty(j, 0x401) == name)
                {
                    return j;
                }
            }
            return -1;
        }
    }
}
