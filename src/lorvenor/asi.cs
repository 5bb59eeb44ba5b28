/*
 * Steps a grid simulation of placed objects in 50-tick units and exchanges length-prefixed byte
 * messages with a peer through two pairs of in-memory buffers. run turns elapsed ticks into whole
 * steps, then makes ten passes. In each pass every object reads the current matrix values at its
 * rotated and shifted contact points and runs. Its outputs are written back as future values, as
 * links between points, or as averages along linked chains. updatematrix then commits the pass,
 * and two request/answer state machines advance. ygetanswer decodes replies into object properties
 * and matrix values, and updatepropvalve sends per-output valve values with writepipeclient.
 */
using SharpCircuit;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace lorvenor
{
    public partial class asi
    {
        /// <summary>
        /// Returns how many bytes of the fromvaldalor_e buffer are still unread, as its length
        /// minus its read position, or 0 when no buffer is held; callers check it before reading so
        /// that a whole record is present.
        /// </summary>
        private int leninpipeclient_e()
        {
            if (fromvaldalor_e == null)
            {
                return 0;
            }
            return (int)(fromvaldalorlen_e - fromvaldalorpos_e);
        }
        /// <summary>
        /// Same count for the fromvaldalor buffer, which ygetanswer checks before each read; e.g. a
        /// length of 40 with a position of 8 gives 32.
        /// </summary>
        private int leninpipeclient()
        {
            if (fromvaldalor == null)
            {
                return 0;
            }
            return (int)(fromvaldalorlen - fromvaldalorpos);
        }
        /// <summary>
        /// Copies the next len1 bytes of fromvaldalor_e into b and advances the read position. It
        /// returns -1 with no buffer and -2 when fewer than len1 bytes remain, reading nothing in
        /// either case, and len1 on success.
        /// </summary>
        private int readpipeclient_e(int len1, int len2, ref byte[] b)
        {
            if (fromvaldalor_e == null)
            {
                return -1;
            }
            if (len1 > fromvaldalorlen_e - fromvaldalorpos_e)
            {
                return -2;
            }
            // b is replaced only when it is missing or too short, so a caller's larger buffer is
            // reused and keeps whatever bytes lie past len1.
            if (b == null || b.Length < len1)
            {
                b = new byte[len1];
            }
            Array.Copy(fromvaldalor_e, fromvaldalorpos_e, b, 0, len1);
            fromvaldalorpos_e += len1;
            // Once every byte is consumed, the buffer is released and the position reset.
            // leninpipeclient_e then reports 0, and the next read returns -1 until a new buffer is
            // set.
            if (fromvaldalorpos_e == fromvaldalorlen_e)
            {
                fromvaldalorpos_e = 0;
                fromvaldalor_e = null;
            }
            return len1;
        }
        /// <summary>
        /// Counterpart of readpipeclient_e for fromvaldalor, with the same return codes (-1 for no
        /// buffer, -2 for too few bytes) and the same release of the buffer once it is fully read.
        /// </summary>
        private int readpipeclient(int len1, int len2, ref byte[] b)
        {
            if (fromvaldalor == null)
            {
                return -1;
            }
            if (len1 > fromvaldalorlen - fromvaldalorpos)
            {
                return -2;
            }
            if (b == null || b.Length < len1)
            {
                b = new byte[len1];
            }
            Array.Copy(fromvaldalor, fromvaldalorpos, b, 0, len1);
            fromvaldalorpos += len1;
            if (fromvaldalorpos == fromvaldalorlen)
            {
                fromvaldalorpos = 0;
                fromvaldalor = null;
            }
            return len1;
        }
        /// <summary>
        /// Advances the simulation by the whole steps due since dwLastRun. It returns false when
        /// bStop is set or less than one step is due, and true after its ten passes.
        /// </summary>
        public bool run()
        {
            int tstart1 = 0;
            int tend1 = 0;
            long tstart2 = 0;
            long tend2 = 0;
            long tstart3 = 0;
            long tend3 = 0;

            // speed rescales elapsed real time: 0 and -1 leave it as is, -10 multiplies it by ten,
            // and any other speed divides it by that speed.
            uint ellapsed = (GetTickCount() - dwLastRun);
            if (speed != -1 && speed != 0)
            {
                if (speed == -10)
                {
                    ellapsed = ellapsed * 10;
                }
                else
                {
                    ellapsed = ellapsed / (uint)speed;
                }
            }
            if (bStop)
            {
                return false;
            }
            // MSLeft counts the whole 50-unit steps due; e.g. speed 2 with 250 ticks elapsed
            // scales to 125, giving 2 steps.
            int MSLeft = (int)ellapsed / 50;
            if (MSLeft == 0)
            {
                return false;
            }
            // dwLastRun moves forward only by the real ticks those steps account for, so the
            // remainder carries over. In the example that is 2*50*2 = 200 of 250, leaving 50. At
            // -10 each step costs 50/10 = 5 real ticks, and Math.Max makes speeds 0 and -1 cost 50
            // per step.
            dwLastRun += speed == -10 ? (uint)MSLeft * 5 : (uint)(MSLeft * 50 * Math.Max(speed, 1));
            uint tour;

            // The object count is read once, so all ten passes run over the same first l objects.
            int l = asiobjs.Count;
            tstart1 = Environment.TickCount;  //yeportingtoasidriver
            // Each call makes ten passes, all with the same MSLeft; each pass runs every object,
            // commits the matrix and services both message exchanges.
            for (tour = 0; tour < 10; tour++)
            {
                int k;
                // beforerun___ is called on every object before any object runs in this pass.
                for (k = 0; k < l; k++)
                {
                    asiobjs[k].beforerun___();
                }
                tstart2 = tstart3 = tend2 = tend3 = 0;
                for (k = 0; k < l; k++)
                {

                    long lttt = Program_e.GetTick();
                    // The shared output arrays and the connection count are reset per object, so
                    // one object's outputs never reach the next object's write-back.
                    Array.Clear(matrixout, 0, MAXCONTACT * 4);
                    Array.Clear(matrixwrite, 0, MAXCONTACT * 4);
                    nconnexions[0] = 0;
                    asiobjs[k].getconnexion___(ref nconnexions, ref connexiontype, ref connexionx, ref connexiony);
                    int v = asimatrix.Count;
                    uint i;
                    int objx = 0, objy = 0, rotation = 0;
                    uint xsize = 0, ysize = 0;
                    // Position, rotation and size are looked up by the same index k used for
                    // asiobjs.
                    GetObjectPos(k, ref objx, ref objy, ref rotation);
                    GetObjectSize(k, ref xsize, ref ysize);
                    xsize /= 10;
                    ysize /= 10;
                    // Each contact point is divided by ASI_DDRIVE_BUTTON, rotated with the object
                    // and shifted by its position, and the current matrix value at that cell
                    // becomes matrixin[i]. The write-back loop below repeats this mapping exactly,
                    // so the two must stay in step.
                    for (i = 0; i < nconnexions[0]; i++)
                    {
                        int nv_xv = (int)connexionx[i] / ASI_DDRIVE_BUTTON;
                        int nv_yv = (int)connexiony[i] / ASI_DDRIVE_BUTTON;
                        rotatepoint_((uint)rotation, ref nv_xv, ref nv_yv, xsize, ysize);
                        nv_xv += objx;
                        nv_yv += objy;
                        matrixin[i] = getmatrixcurvalue(nv_xv, nv_yv);
                    }
                    var now1 = Program_e.GetTick();
                    int objtype = getintproperty(k, 0x66778899);
                    tend3 += Program_e.GetTick() - now1;
                    // The object runs only when property 0x66778899 is 0 or has bit 0x40000000
                    // set, and property 0x55667788 passes the same test; otherwise its outputs
                    // stay cleared.
                    if (objtype == 0 || (objtype & 0x40000000) != 0)
                    {
                        int yenablefromyobjlist = getintproperty(k, 0x55667788);
                        if (yenablefromyobjlist == 0 || (yenablefromyobjlist & 0x40000000) != 0)
                        {
                            // eventobject is set just before run___, so it holds the running
                            // object's index during the call.
                            eventobject = k;
                            // run___ gets the step count and fills matrixout with values and
                            // matrixwrite with an action code per contact, both indexed like
                            // matrixin.
                            asiobjs[k].run___((int)MSLeft, ref matrixin, ref matrixout, ref matrixwrite);

                        }
                    }
                    tend2 += Program_e.GetTick() - now1;
                    // Each contact's action code decides how matrixout[i] goes to the future
                    // matrix at that contact's mapped cell.
                    for (i = 0; i < nconnexions[0]; i++)
                    {
                        long lttt2 = Program_e.GetTick();
                        int nv_xv = (int)connexionx[i] / ASI_DDRIVE_BUTTON;
                        int nv_yv = (int)connexiony[i] / ASI_DDRIVE_BUTTON;
                        rotatepoint_((uint)rotation, ref nv_xv, ref nv_yv, xsize, ysize);
                        nv_xv += objx;
                        nv_yv += objy;
                        switch ((uint)matrixwrite[i])
                        {
                            case (uint)asimatrix_e.MATRIX3803PELTIER:
                                // The Peltier case uses matrixout[i] as an index into ASI3803PL,
                                // so the value must be a whole number within that table.
                                setmatrixfuturevalue(nv_xv, nv_yv, ASI3803PL[(int)matrixout[i]], connexiontype[i]);

                                break;
                            case (uint)asimatrix_e.MATRIXAC:
                                // The AC case scales the object's value by ASIAC.
                                setmatrixfuturevalue(nv_xv, nv_yv, ASIAC * matrixout[i], connexiontype[i]);
                                break;
                            case (uint)asimatrix_e.MATRIXREGULARVALUE:
                                {
                                    setmatrixfuturevalue(nv_xv, nv_yv, matrixout[i], connexiontype[i]);
                                    tstart3 += Program_e.GetTick() - lttt2;
                                }
                                break;
                            case (uint)asimatrix_e.MATRIXTERREGULARVALUE:
                                {
                                    uint u;
                                    // The same value is written ten times to the same cell;
                                    // whether the writes add up depends on setmatrixfuturevalue.
                                    for (u = 0; u < 10; u++)
                                    {
                                        setmatrixfuturevalue(nv_xv, nv_yv, matrixout[i], connexiontype[i]);
                                    }
                                }
                                break;
                            case (uint)asimatrix_e.MATRIXREQUESTCONNEXION:
                                {
                                    // Adds a link from contact i to the contact whose index is
                                    // held in matrixout[i], with both ends mapped to cells the
                                    // same way. The link takes contact i's technology, and a new
                                    // link is appended on every such request.
                                    asimatrixconnexion co = new asimatrixconnexion();
                                    co.x1 = nv_xv;
                                    co.y1 = nv_yv;
                                    int x, y;
                                    x = (int)connexionx[(uint)matrixout[i]] / ASI_DDRIVE_BUTTON;
                                    y = (int)connexiony[(uint)matrixout[i]] / ASI_DDRIVE_BUTTON;
                                    rotatepoint_((uint)rotation, ref x, ref y, xsize, ysize);
                                    x += objx;
                                    y += objy;
                                    co.x2 = x;
                                    co.y2 = y;
                                    co.technologie = connexiontype[i];
                                    co.pleasedestroy = 0;
                                    asimatrixconnexions.Add(co);
                                    break;
                                }
                            case (uint)asimatrix_e.MATRIXREQUESTVALUE:
                                {
                                    // Averages the values along the chain of links that starts at
                                    // this contact, then writes the average to each cell of the
                                    // chain. E.g. with links A-B and B-C holding 1, 3 and 5 and
                                    // the contact at A, the walk goes A, B, C, giving 9/3 = 3.
                                    // That 3 is written at C, and the second walk from C writes it
                                    // at B and A.
                                    double data = matrixin[i];
                                    double count = 1.0;
                                    uint asimatrixconnexions_count = (uint)asimatrixconnexions.Count;
                                    uint kk;
                                    uint t = 0;
                                    List<int> nv_donex = new List<int>();
                                    List<int> nv_doney = new List<int>();
                                    // Each scan takes the first link that touches the current cell
                                    // and has no visited end, moves to its far end and starts
                                    // scanning again.
                                    while (true)
                                    {
                                        int j;
                                        for (j = 0; j < asimatrixconnexions_count; j++)
                                        {
                                            // t bounds the link checks of both walks together,
                                            // since it is not reset before the second walk.
                                            if (++t > 5120)
                                            {
                                                break;
                                            }
                                            int oldx = nv_xv;
                                            int oldy = nv_yv;
                                            asimatrixconnexion co = asimatrixconnexions[j];
                                            bool visited = false;
                                            for (kk = 0; kk < nv_donex.Count; kk++)
                                            {
                                                int old_x = nv_donex[(int)kk];
                                                int old_y = nv_doney[(int)kk];
                                                // A link is skipped if either end is a cell already
                                                // left behind, which keeps the walk from going back
                                                // or circling a loop.
                                                if (co.x1 == old_x && co.y1 == old_y || co.x2 == old_x && co.y2 == old_y)
                                                {
                                                    //this connexion was visited so far
                                                    visited = true;
                                                    break;
                                                }
                                            }
                                            if (visited)
                                            {
                                                continue;
                                            }
                                            if (co.x1 == nv_xv && co.y1 == nv_yv)
                                            {
                                                // The cell being left is marked visited, and the
                                                // neighbour's current value joins the running sum.
                                                nv_donex.Add(oldx);
                                                nv_doney.Add(oldy);
                                                nv_xv = co.x2;
                                                nv_yv = co.y2;
                                                int k_ = 0;
                                                double value = getmatrixcurvalue(nv_xv, nv_yv, ref k_);
                                                data += value;
                                                count++;
                                                break;
                                            }
                                            else if (co.x2 == nv_xv && co.y2 == nv_yv)
                                            {
                                                nv_donex.Add(oldx);
                                                nv_doney.Add(oldy);
                                                nv_xv = co.x1;
                                                nv_yv = co.y1;
                                                int k_ = 0;
                                                double value = getmatrixcurvalue(nv_xv, nv_yv, ref k_);
                                                data += value;
                                                count++;
                                                break;
                                            }
                                        }
                                        if (t > 5120)
                                        {
                                            break;
                                        }
                                        // j equals the count only when a full scan found no link
                                        // to follow; a match breaks out earlier and the scan
                                        // restarts.
                                        if (j == asimatrixconnexions_count)
                                        {
                                            break;
                                        }
                                    }
                                    // count starts at 1 for the contact's own value, so the
                                    // division is defined. The write lands at nv_xv/nv_yv, which
                                    // now hold the last cell reached, not the contact itself.
                                    data /= count;
                                    setmatrixfuturevalue(nv_xv, nv_yv, data, connexiontype[i]);
                                    //rebranchement
                                    asimatrixconnexions_count = (uint)asimatrixconnexions.Count;
                                    List<int> nv_donex2 = new List<int>();
                                    List<int> nv_doney2 = new List<int>();
                                    while (true)
                                    {
                                        int j;
                                        for (j = 0; j < asimatrixconnexions_count; j++)
                                        {
                                            if (++t > 5120)
                                            {
                                                break;
                                            }
                                            int oldx = nv_xv;
                                            int oldy = nv_yv;
                                            asimatrixconnexion co = asimatrixconnexions[j];
                                            bool visited = false;
                                            for (kk = 0; kk < nv_donex2.Count; kk++)
                                            {
                                                int old_x = nv_donex2[(int)kk];
                                                int old_y = nv_doney2[(int)kk];
                                                if (co.x1 == old_x && co.y1 == old_y || co.x2 == old_x && co.y2 == old_y)
                                                {
                                                    //this connexion was visited so far
                                                    visited = true;
                                                    break;
                                                }
                                            }
                                            if (visited)
                                            {
                                                continue;
                                            }
                                            if (co.x1 == nv_xv && co.y1 == nv_yv)
                                            {
                                                nv_donex2.Add(oldx);
                                                nv_doney2.Add(oldy);
                                                nv_xv = co.x2;
                                                nv_yv = co.y2;
                                                int k_ = 0;
                                                // getmatrixcurvalue is called here for the
                                                // technology it returns through k_, so each cell
                                                // keeps its own technology when it receives data.
                                                getmatrixcurvalue(nv_xv, nv_yv, ref k_);
                                                setmatrixfuturevalue(nv_xv, nv_yv, data, k_);
                                                break;
                                            }
                                            else if (co.x2 == nv_xv && co.y2 == nv_yv)
                                            {
                                                nv_donex2.Add(oldx);
                                                nv_doney2.Add(oldy);
                                                nv_xv = co.x1;
                                                nv_yv = co.y1;
                                                int k_ = 0;
                                                getmatrixcurvalue(nv_xv, nv_yv, ref k_);
                                                setmatrixfuturevalue(nv_xv, nv_yv, data, k_);
                                                break;
                                            }
                                        }
                                        if (t > 5120)
                                        {
                                            break;
                                        }
                                        if (j == asimatrixconnexions_count)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        tstart2 += Program_e.GetTick() - lttt;
                    }
                }
                // afterrun___ runs on all objects only after every object's outputs are written as
                // future values.
                for (k = 0; k < l; k++)
                {
                    asiobjs[k].afterrun___();
                }
                tstart2 = Environment.TickCount;  //yeportingtoengine
                // updatematrix commits the pass, and its duration in ticks is kept in GTT.
                updatematrix();
                tend2 = Environment.TickCount;  //yeportingtoengine
                GTT = (int)(tend2 - tstart2);
                ygetanswer_e();

                // State machine for the _e exchange. Phase 1 stamps the time, and phase 2 sends
                // 0x1111AB11 with the speed and moves to 3. Phase 4 waits for
                // lastyeinforequesttime, then either applies a pending modification or sends the
                // next request. Phase 3 does nothing, so the exchange waits for an answer.
                switch (yphase_e)
                {
                    case 1:
                        lastyeinforequesttime = Environment.TickCount;
                        break;
                    case 4:
                        if (Environment.TickCount >= lastyeinforequesttime)
                        {
                            if (ydynmodifrequired_e != 0)
                            {
                                // initvaldalor_e gets 2 when the pending flag is 1 and 0
                                // otherwise. The flag is cleared only on a 0 result, so a failing
                                // call is retried on the next pass.
                                if (initvaldalor_e(ydynmodifrequired_e == 1 ? 2 : 0) == 0)
                                {
                                    ydynmodifrequired_e = 0;
                                }
                            }
                            else
                            {
                                sendycmd1param_e(0x1111AB11, speed);
                                // The next request is held back for at least 50 ticks.
                                lastyeinforequesttime = Environment.TickCount + 50;
                                yphase_e = 3;
                            }
                        }
                        break;
                    case 2:
                        sendycmd1param_e(0x1111AB11, speed);
                        yphase_e = 3;
                        break;
                    case 0:
                        break;
                }
                tend1 = Environment.TickCount;  //yeportingtoasidriver
                ygetanswer();
                tend1 = Environment.TickCount;  //yeportingtoengine
                // Same machine for the fromvaldalor exchange, except that phase 4 resends at once
                // and phase 1 stamps no time. A typical cycle: a 0x2222AACC reply moves 1 to 2,
                // here 0x1111AB11 is sent and the phase set to 3, a 0x2222AB11 reply sets 4, and
                // here the request is sent again.
                switch (yphase)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 4:
                        if (ydynmodifrequired != 0)
                        {
                            if (initvaldalor(ydynmodifrequired == 1 ? 2 : 0) == 0)
                            {
                                ydynmodifrequired = 0;
                            }
                        }
                        else
                        {
                            sendycmd1param(0x1111AB11, speed);
                            yphase = 3;
                        }
                        break;
                    case 2:
                        sendycmd1param(0x1111AB11, speed);
                        yphase = 3;
                        break;
                }
            }
            tend1 = Environment.TickCount;  //yeportingtoasidriver

            return true;
        }

        /// <summary>
        /// Decodes at most one reply from fromvaldalor: an 8-byte header holding the command and
        /// the total length including the header, then a payload read into gbb. A reply that fails
        /// a check is logged or dropped without changing yphase.
        /// </summary>
        private void ygetanswer()
        {
            // Strictly more than 8 buffered bytes are needed, so a header with nothing after it is
            // left unread.
            if (leninpipeclient() > 8 && readpipeclient(8, 8, ref gbb) == 8)
            {
                uint cmd = BitConverter.ToUInt32(gbb, 0);
                uint len = BitConverter.ToUInt32(gbb, 4);
                // Lengths of 8 or less, or of 0x10000000 or more, are rejected; len then becomes
                // the payload size, e.g. a total of 32 gives 24.
                if (len > 8 && len < 0x10000000)
                {
                    len -= 8;
                    if (gbb.Length < len)
                    {
                        gbb = new byte[len];
                    }
                    // The payload is read only when all of it is already buffered.
                    if (leninpipeclient() >= len && readpipeclient((int)len, (int)len, ref gbb) == len)
                    {
                        // 0x2222AACC answers phase 1 and must carry exactly 8 payload bytes; a
                        // zero uint32 at offset 4 moves yphase to 2, so run sends 0x1111AB11.
                        if (cmd == 0x2222AACC)
                        {
                            if (yphase != 1)
                            {
                                UnityEngine.Debug.LogError("ygetanswer error#3");
                                return;
                            }
                            if (len == 8)
                            {
                                int pos = 0;
                                pos += 4;
                                uint result = BitConverter.ToUInt32(gbb, pos);
                                if (result != 0)
                                {
                                    UnityEngine.Debug.LogError("ygetanswer error#4:" + ((int)result).ToString());
                                    return;
                                }
                            }
                            else
                            {
                                UnityEngine.Debug.LogError("ygetanswer error#5");
                                return;
                            }
                            yphase = 2;
                        }
                        else if (cmd == 0x2222AB11)
                        {
                            // 0x2222AB11 payload: a uint32 status at 4, a double at 8, an int at
                            // 16 and an object count at 20. Each object then has 4 skipped bytes,
                            // a uint32 index, a value count and that many doubles; e.g. one object
                            // with two values ends at 24 + 12 + 16 = 52.
                            if (len < 8)
                            {
                                UnityEngine.Debug.LogError("yhetanswer error#1");
                                return;
                            }
                            int pos = 0;
                            pos += 4;
                            uint status = BitConverter.ToUInt32(gbb, pos);
                            // Status 1 flags a modification for phase 4 to apply. Any status other
                            // than 0 or 1 drops the rest of the reply and leaves yphase unchanged.
                            if (status == 1)
                            {
                                ydynmodifrequired = 1;
                            }
                            pos += 4;
                            if (status != 0 && status != 1)
                            {
                                return;
                            }
                            gesvaldalor = BitConverter.ToDouble(gbb, pos);
                            pos += 8;
                            gmatsizevaldalor = BitConverter.ToInt32(gbb, pos);
                            pos += 4;
                            int nobjs = BitConverter.ToInt32(gbb, pos);
                            pos += 4;
                            for (int o = 0; o < nobjs; o++)
                            {
                                pos += 4;
                                uint objindex = BitConverter.ToUInt32(gbb, pos);
                                // An index above GetObjectNumber ends decoding early. Objects
                                // already applied stay applied, and yphase still becomes 4.
                                if (objindex > GetObjectNumber())
                                {
                                    yphase = 4;
                                    return;
                                }
                                pos += 4;
                                int nvalues = BitConverter.ToInt32(gbb, pos);
                                pos += 4;
                                // The object type is read once per object and decides what each
                                // value j means. For types not listed below, pos still advances 8
                                // per value and the value is ignored.
                                int objtype = getintproperty((int)objindex, 0x66778899);
                                for (int j = 0; j < nvalues; j++)
                                {
                                    double value = BitConverter.ToDouble(gbb, pos);
                                    pos += 8;
                                    uint nconnex = 0;
                                    switch ((uint)objtype)
                                    {
                                        case 0x80000002:
                                            // Connection points are used as getmatrixconnexions
                                            // returns them, without the division and rotation that
                                            // run applies. Values 1 and 2 are multiplied by 1000
                                            // before being written at the first and second points.
                                            getmatrixconnexions(objindex, ref nconnex, ref connexionx, ref connexiony, ref technology);
                                            switch (j)
                                            {
                                                case 0:
                                                    setdoubleproperty(objindex, 0x202, value);
                                                    break;
                                                case 1:
                                                    savev0 = value;
                                                    setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], value * 1000.0, technology[0]);
                                                    // The int flag becomes 1 only when the value exceeds
                                                    // 0.01.
                                                    setintproperty((int)objindex, 0x60000000, value > 0.01 ? 1 : 0);
                                                    break;
                                                case 2:
                                                    setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], value * 1000.0, technology[1]);
                                                    break;
                                            }
                                            break;
                                        case 0x80000003:
                                            getmatrixconnexions(objindex, ref nconnex, ref connexionx, ref connexiony, ref technology);
                                            switch (j)
                                            {
                                                case 0:
                                                    setdoubleproperty(objindex, 0x202, value);
                                                    break;
                                                case 1:
                                                    setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], value * 1000.0, technology[0]);
                                                    setintproperty((int)objindex, 0x60000000, value > 0.01 ? 1 : 0);
                                                    break;
                                                case 2:
                                                    setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], value * 1000.0, technology[1]);
                                                    setintproperty((int)objindex, 0x60000001, value > 0.01 ? 1 : 0);
                                                    break;
                                            }
                                            break;
                                        // These two types store values 0 and 1 as double
                                        // properties only and write no matrix cell.
                                        case 0xC0000004:
                                        case 0x80000016:
                                            getmatrixconnexions(objindex, ref nconnex, ref connexionx, ref connexiony, ref technology);
                                            switch (j)
                                            {
                                                case 0:
                                                    setdoubleproperty(objindex, 0x66000000, value);
                                                    break;
                                                case 1:
                                                    setdoubleproperty(objindex, 0x66000001, value);
                                                    break;
                                            }
                                            break;
                                        case 0xC0000006:
                                            getmatrixconnexions(objindex, ref nconnex, ref connexionx, ref connexiony, ref technology);
                                            switch (j)
                                            {
                                                case 0:
                                                    setdoubleproperty(objindex, 0x202, value);
                                                    break;
                                                case 1:
                                                    // Values here are written unscaled. The write at the
                                                    // first point is skipped when nconnex is exactly 1,
                                                    // and the write at the second when it is 2, but the
                                                    // 0x6000000x flags are set either way.
                                                    if (nconnex != 1)
                                                    {
                                                        setmatrixfuturevalue((int)connexionx[0], (int)connexiony[0], value, technology[0]);
                                                    }
                                                    setintproperty((int)objindex, 0x60000000, value > 0.01 ? 1 : 0);
                                                    break;
                                                case 2:
                                                    if (nconnex != 2)
                                                    {
                                                        setmatrixfuturevalue((int)connexionx[1], (int)connexiony[1], value, technology[0]);
                                                    }
                                                    setintproperty((int)objindex, 0x60000001, value > 0.01 ? 1 : 0);
                                                    break;
                                                case 3:
                                                    // Value 3 is truncated toward zero into an int
                                                    // property.
                                                    setintproperty((int)objindex, 0x60000002, (int)value);
                                                    break;
                                            }
                                            break;
                                    }
                                }
                            }
                            // After all objects are decoded, yphase becomes 4, and in run that
                            // leads to a pending modification or the next request.
                            yphase = 4;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the intensity on the object, then sets the violation flag when its magnitude
        /// reaches 10000000; the value is stored even then. It returns -1 on violation and 0
        /// otherwise, e.g. -2e7 gives -1 with the flag set.
        /// </summary>
        private int writeintensity(uint userparam, double value)
        {
            setdoubleproperty(userparam, (uint)objintpropertiesid_e.HEATINGCOOLINGINTENSITY, value);
            if (Math.Abs(value) >= 10000000.0)
            {
                setintproperty((int)userparam, (uint)objintpropertiesid_e.HEATINGCOOLINGVIOLATION, 1);
                return -1;
            }
            setintproperty((int)userparam, (uint)objintpropertiesid_e.HEATINGCOOLINGVIOLATION, 0);
            return 0;
        }
        private void updatepropvalve(int model, uint userparam, double value)
        {
            // Turns a valve setting into one 28-byte 0x1111AB13 message per output. Each message
            // carries the object, the output index and a value: 0.0000001 at one extreme,
            // 100000000 at the other, and proportional in between.
            switch (model)
            {
                case (int)valvetypes_e.VALVETYPEONEINPUTONEOUTPUT:
                case (int)valvetypes_e.VALVETYPEONEINPUTTWOOUTPUTSTHREEINOUT:
                case (int)valvetypes_e.VALVETYPEONEINPUTTWOOUTPUTSOR3WAY2POS:
                case (int)valvetypes_e.VALVETYPEBALLVALVE:
                    {
                        // Two-output types map value 0..10 to a fraction. PROPIC stores value/10
                        // unclamped, while valueIC is clamped to 0..1 with anything above 0.99999
                        // snapped to 1. E.g. value 3 gives 0.3, so out1 = 30 and out2 = 70.
                        setdoubleproperty(userparam, (uint)objintpropertiesid_e.PROPIC, value / 10.0);
                        double valueIC = value / 10.0;
                        if (valueIC < 0.0)
                        {
                            valueIC = 0.0;
                        }

                        if (valueIC > 0.99999)
                        {
                            valueIC = 1.0;
                        }

                        double out1, out2;

                        // At the exact ends one output gets 0.0000001 and the other 100000000; in
                        // between, both are floored at 0.0000001.
                        if (valueIC == 0.0)
                        {
                            out1 = 0.0000001;
                            out2 = 100000000;
                        }
                        else if (valueIC == 1.0)
                        {
                            out1 = 100000000;
                            out2 = 0.0000001;
                        }
                        else
                        {
                            out1 = valueIC * 100.0;
                            if (out1 < 0.0000001)
                            {
                                out1 = 0.0000001;
                            }

                            out2 = (1.0 - valueIC) * 100.0;
                            if (out2 < 0.0000001)
                            {
                                out2 = 0.0000001;
                            }
                        }
                        // Message layout: command at 0, length 28 at 4, 1 at 8, userparam at
                        // ASI_DDRIVE_ELECDIRECTPLUG, the output index at ASI_DDRIVE_MSENSOR4 and
                        // the double at 20. Only the index and the double change between sends, so
                        // the buffer is reused.
                        byte[] tmpy1 = new byte[MAXCONTACT];
                        Array.Copy(BitConverter.GetBytes(0x1111AB13u), 0, tmpy1, 0, 4);
                        Array.Copy(BitConverter.GetBytes(4 * 7), 0, tmpy1, 4, 4);
                        Array.Copy(BitConverter.GetBytes((uint)1), 0, tmpy1, 8, 4);
                        Array.Copy(BitConverter.GetBytes(userparam), 0, tmpy1, ASI_DDRIVE_ELECDIRECTPLUG, 4);

                        // positive
                        Array.Copy(BitConverter.GetBytes((uint)0), 0, tmpy1, ASI_DDRIVE_MSENSOR4, 4);
                        Array.Copy(BitConverter.GetBytes(out1), 0, tmpy1, 20, 8);
                        writepipeclient(4 * 7, tmpy1);

                        // negative
                        Array.Copy(BitConverter.GetBytes(1), 0, tmpy1, ASI_DDRIVE_MSENSOR4, 4);
                        Array.Copy(BitConverter.GetBytes(out2), 0, tmpy1, 20, 8);
                        writepipeclient(4 * 7, tmpy1);
                    }
                    break;

                case (int)valvetypes_e.VALVETYPETWOINPUTTWOOUTPUTS4WAY:
                case (int)valvetypes_e.VALVETYPETHREEINPUTTHREEOUTPUTS6WAYS:
                case (int)valvetypes_e.VALVETYPETHREEINPUTONEOUTPUT3WAY3POS:
                    {
                        // Three-output types map value 0..10 to 0..2. PROPIC stores -1 + value/5,
                        // so 0 gives -1, 5 gives 0 and 10 gives 1, while valueIC is clamped to
                        // 0..2.
                        setdoubleproperty(userparam, (uint)objintpropertiesid_e.PROPIC, -1.0 + value / 5.0);
                        double valueIC = value / 5.0;
                        if (valueIC < 0.0)
                        {
                            valueIC = 0.0;
                        }

                        if (valueIC > 1.99999)   // Vicious hack: Should be 2.0
                        {
                            valueIC = 2.0;
                        }

                        double out1, out2, out3;

                        if (valueIC == 0.0)
                        {
                            out1 = 0.0000001;
                            out2 = 100000000;
                            out3 = 100000000;
                        }
                        else if (valueIC >= 0.95 && valueIC <= 1.05)
                        {
                            out1 = 100000000;
                            out2 = 0.0000001;
                            out3 = 100000000;
                        }
                        else if (valueIC == 2.0)
                        {
                            out1 = 100000000;
                            out2 = 100000000;
                            out3 = 0.0000001;
                        }
                        else if (valueIC < 1.0)
                        {
                            out1 = valueIC * 100.0;
                            if (out1 < 0.0000001)
                            {
                                out1 = 0.0000001;
                            }

                            out2 = (1.0 - valueIC) * 100.0;
                            if (out2 < 0.0000001)
                            {
                                out2 = 0.0000001;
                            }
                            out3 = 100000000;
                        }
                        else
                        {
                            // Above 1 the remainder splits between out2 and out3, while out1 gets
                            // 10000000; e.g. value 7.5 gives 1.5, then 0.5, so out2 and out3 are
                            // both 50.
                            valueIC -= 1.0;
                            out1 = 10000000;
                            out2 = valueIC * 100.0;
                            if (out2 < 0.0000001)
                            {
                                out2 = 0.0000001;
                            }

                            out3 = (1.0 - valueIC) * 100.0;
                            if (out3 < 0.0000001)
                            {
                                out3 = 0.0000001;
                            }
                        }

                        byte[] tmpy1 = new byte[MAXCONTACT];
                        Array.Copy(BitConverter.GetBytes(0x1111AB13u), 0, tmpy1, 0, 4);
                        Array.Copy(BitConverter.GetBytes(4 * 7), 0, tmpy1, 4, 4);
                        Array.Copy(BitConverter.GetBytes((uint)1), 0, tmpy1, 8, 4);
                        Array.Copy(BitConverter.GetBytes(userparam), 0, tmpy1, ASI_DDRIVE_ELECDIRECTPLUG, 4);

                        // positive
                        Array.Copy(BitConverter.GetBytes((uint)0), 0, tmpy1, ASI_DDRIVE_MSENSOR4, 4);
                        Array.Copy(BitConverter.GetBytes(out1), 0, tmpy1, 20, 8);
                        writepipeclient(4 * 7, tmpy1);

                        Array.Copy(BitConverter.GetBytes((uint)1), 0, tmpy1, ASI_DDRIVE_MSENSOR4, 4);
                        Array.Copy(BitConverter.GetBytes(out3), 0, tmpy1, 20, 8);
                        writepipeclient(4 * 7, tmpy1);

                        Array.Copy(BitConverter.GetBytes((uint)2), 0, tmpy1, ASI_DDRIVE_MSENSOR4, 4);
                        Array.Copy(BitConverter.GetBytes(out2), 0, tmpy1, 20, 8);
                        writepipeclient(4 * 7, tmpy1);
                    }
                    break;
                case (int)valvetypes_e.VALVETYPE3WAYMANUALMANUAL2POS:
                    // The manual two-position valve only records PROPIC and sends no message;
                    // models not listed do nothing.
                    setdoubleproperty(userparam, (uint)objintpropertiesid_e.PROPIC, -1.0 + value / 5.0);
                    break;


            }
        }
    }
}
