/*
 * Runs a grid-based value simulation and the editing helpers around it. Each write to a grid cell
 * is queued with setmatrixfuturevalue and takes effect only when updatematrix runs: queued writes
 * are averaged into the cell, then every group of cells joined by the current connection list is
 * given one shared average, idle zero cells are dropped, and the connection list is emptied for
 * the next step. Object connection points and click zones are turned into grid or screen
 * coordinates from each object's position, size and quarter-turn rotation. Edits are recorded as
 * undo snapshots whose top entry is never a repeat of the last one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace lorvenor
{



    public partial class asi
    {
        #region "matrixsim"

        void updatematrix()
        {
            // Advancing lastwrite marks a new step, so every cell stamped below can be told apart
            // from cells stamped in earlier steps.
            lastwrite++;
            uint e = GetTickCount();

            uint i;
            uint n;
            uint j;
            double value;
            uint nfuturevalues;
            double[] futurevalues;


            // Phase one: a cell with queued writes takes their mean, so queued 2.0, 4.0 and 6.0
            // give curvalue 4.0, and its queue is emptied. A cell with nothing queued keeps its
            // value and is stamped only when technologie is not 2.
            foreach (ulong szPOSition in asimatrix.Keys)
            {

                nfuturevalues = asimatrix[szPOSition].nfuturevalues;
                if (nfuturevalues > 0)
                {

                    futurevalues = asimatrix[szPOSition].futurevalues;

                    value = 0;
                    j = 0;
                    while (j < nfuturevalues)
                    {
                        value += futurevalues[j];
                        j++;
                    }
                    value /= nfuturevalues;
                    asimatrix[szPOSition].curvalue = value;
                    asimatrix[szPOSition].nfuturevalues = 0;
                    asimatrix[szPOSition].lastwrite = lastwrite;
                    asimatrix[szPOSition].lastaccess = e;
                }
                else if (asimatrix[szPOSition].technologie != 2)
                    asimatrix[szPOSition].lastwrite = lastwrite;
            }


            // Phase two: each pass takes the first connection that is not yet consumed and is not
            // technology 2 or 3, gathers its connected group, writes one shared value, and starts
            // the scan again from index 0. The loop ends once a full scan finds no eligible
            // connection.
            i = 0;
            while (true)
            {
                n = (uint)asimatrixconnexions.Count;
                bool found = false;
                i = 0;
                while (i < n)
                {
                    if (asimatrixconnexions[(int)i].pleasedestroy != 0 || asimatrixconnexions[(int)i].technologie == 2 || asimatrixconnexions[(int)i].technologie == 3)
                    {
                        i++;
                        continue;
                    }

                    // The shared aggregation counters are reset before each group, and the
                    // starting connection is put in first so it is marked consumed along with the
                    // others.
                    nmatrixagrega = 0;
                    nconnexionagrega = 0;

                    connexionagrega[nconnexionagrega++] = i;

                    value = 0;
                    int nvalue = 0;

                    // Both ends of the connection, 1 and 2, add to one running sum and count, so
                    // the group average covers the whole group. For example, sum 3.0 over 2 values
                    // gives 1.5.
                    collecttimeagregamatrix((uint)lastwrite, i, 1, ref value, ref nvalue);
                    collecttimeagregamatrix((uint)lastwrite, i, 2, ref value, ref nvalue);

                    // This reuses n, but the break below leaves the scan before n is read again as
                    // the connection count.
                    n = nmatrixagrega;
                    if (nvalue == 0)
                        value = 0;
                    else
                        value /= nvalue;

                    for (j = 0; j < n; j++)
                    {
                        ulong pos = matrixagrega[j];
                        asimatrix[pos].curvalue = value;
                    }

                    n = nconnexionagrega;
                    for (j = 0; j < n; j++)
                    {
                        uint num = connexionagrega[j];
                        // Setting pleasedestroy takes every connection in this group out of later
                        // scans, which is what makes the outer loop finish.
                        asimatrixconnexions[(int)num].pleasedestroy = 1;
                    }

                    found = true;
                    break;
                }

                if (!found)
                    break;

            }

            // Phase three: a cell is dropped when its value is within EPSILON of zero and more
            // than 1000 ticks have passed since lastaccess. Keys are collected first because a
            // dictionary cannot be changed while its keys are being enumerated.
            List<ulong> todelete = new List<ulong>();
            foreach (ulong szPOSition in asimatrix.Keys)
            {
                value = asimatrix[szPOSition].curvalue;
                if (value < EPSILON && value > -EPSILON && (e - asimatrix[szPOSition].lastaccess) > 1000)
                {
                    todelete.Add(szPOSition);
                }
            }

            int i1;
            for (i1 = 0; i1 < todelete.Count; i1++)
                asimatrix.Remove(todelete[i1]);

            // Connections last only for one step. Whatever builds them must add them again before
            // the next updatematrix call.
            asimatrixconnexions = new List<asimatrixconnexion>(1024);
        }

        double getmatrixcurvalue(int x, int y)
        {
            // Key is y shifted left by MAXCONTACT bits, OR'd with x. Keys stay distinct only while
            // x fits in MAXCONTACT bits. A missing cell reads as 0.
            ulong pos = (uint)y;
            pos <<= MAXCONTACT;
            pos |= (uint)x;

            asimatrixitem v;
            if (asimatrix.TryGetValue(pos, out v))
                return v.curvalue;

            return 0;
        }


        double getmatrixcurvalue(int x, int y, ref int lastwrite, ulong pos, ref int technologie, ref double value2)
        {
            // pos is passed by value and overwritten here, so the caller never sees the computed
            // key. When the cell is missing, lastwrite is left as it was, technologie becomes -1
            // and value2 becomes 0.
            pos = (uint)y;
            pos <<= MAXCONTACT;
            pos |= (uint)x;

            asimatrixitem v;
            if (asimatrix.TryGetValue(pos, out v))
            {
                lastwrite = v.lastwrite;
                technologie = v.technologie;
                value2 = v.curvalue2;

                return v.curvalue;
            }
            technologie = -1;
            value2 = 0;

            return 0;
        }

        double getmatrixcurvalue(int x, int y, ref int technologie)
        {
            ulong pos = (uint)y;
            pos <<= MAXCONTACT;
            pos |= (uint)x;

            asimatrixitem v;
            if (asimatrix.TryGetValue(pos, out v))
            {
                technologie = v.technologie;
                return v.curvalue;
            }
            // A technologie of -1 tells the caller the cell does not exist, because a value of 0
            // alone cannot tell a missing cell from a zero one.
            technologie = -1;
            return 0;
        }

        bool setmatrixfuturevalue(int x, int y, double value, int technologie)
        {
            ulong pos = (uint)y;
            pos <<= MAXCONTACT;
            pos |= (uint)x;

            asimatrixitem v;
            if (asimatrix.TryGetValue(pos, out v))
            {
                // At most 64 writes can wait per cell between updates. A further write is dropped
                // and false is returned.
                if (v.nfuturevalues == 64)
                    return false;

                v.futurevalues[v.nfuturevalues++] = value;
                asimatrix[pos] = v;

                return true;
            }

            // A new cell reads 0 until the next updatematrix averages its first queued write.
            // lastaccess starts now, so it is not removed in the same step. The technologie
            // argument only takes effect here; for an existing cell it is ignored.
            asimatrixitem v1 = new asimatrixitem();

            v1.curvalue = 0;
            v1.curvalue2 = 0;
            v1.nfuturevalues = 0;
            v1.lastwrite = 0;
            v1.x = x;
            v1.y = y;

            v1.futurevalues[v1.nfuturevalues++] = value;
            v1.technologie = technologie;

            v1.lastaccess = GetTickCount();

            asimatrix.Add(pos, v1);

            return true;
        }

        #endregion

        /// <summary>
        /// Gives the caller the connection points of object num in world grid units, written back
        /// in place into the caller's arrays, with the count in ncon.
        /// </summary>
        void getmatrixconnexions(uint num, ref uint ncon, ref decimal[] connexionx, ref decimal[] connexiony, ref int[] technology)
        {
            uint i;
            int offset_x, offset_y;
            int rotation;

            offset_x = 0;
            offset_y = 0;
            rotation = 0;
            uint obj_x = 0, obj_y = 0;

            GetObjectPos((int)num, ref offset_x, ref offset_y, ref rotation);
            GetObjectSize((int)num, ref obj_x, ref obj_y);

            // Object size is turned into grid units so that rotatepoint_ turns each point within
            // the object's grid footprint.
            obj_x /= ASI_DDRIVE_BUTTON;
            obj_y /= ASI_DDRIVE_BUTTON;

            int[] pncon = new int[1];
            pncon[0] = 0;

            asiobjs[(int)num].getconnexion___(ref pncon, ref technology, ref connexionx, ref connexiony);

            int x, y;
            for (i = 0; i < pncon[0]; i++)
            {
                // Each point goes from object units to grid cells, is rotated inside the
                // footprint, then moved by the object's grid position. For example, (30,10) with
                // ASI_DDRIVE_BUTTON 10, no rotation and offset (5,2) becomes (8,3).
                x = (int)connexionx[i] / ASI_DDRIVE_BUTTON;
                y = (int)connexiony[i] / ASI_DDRIVE_BUTTON;
                rotatepoint_((uint)rotation, ref x, ref y, obj_x, obj_y);

                x += offset_x;
                y += offset_y;

                connexionx[i] = x;
                connexiony[i] = y;
            }


            ncon = (uint)pncon[0];
        }

        /// <summary>
        /// Technologies are compatible only when they are equal, with 1 for yes and 0 for no. The
        /// second variant below gives the same result.
        /// </summary>
        int compatibletechnology(uint tech1, uint tech2)
        {
            if (tech1 == tech2) return 1;

            return 0;
        }

        int compatibletechnology2(uint tech1, uint tech2)
        {
            if (tech1 == tech2) return 1;
            return 0;
        }

        /// <summary>
        /// Hit-tests screen point (xp,yp) against every object's action zones in object order. The
        /// first zone that contains the point sets num and zone and returns true.
        /// </summary>
        bool GetActionZone(int xp,int yp, ref uint num, ref uint zone, double zoomlevel)
        {
            int nbobj = GetObjectNumber();
            int obj;

            int startx, starty;
            startx = 0;
            starty = 0;

            for (obj = 0; obj < nbobj; obj++)
            {
                int offset_x, offset_y, rotation;
                offset_x = 0;
                offset_y = 0;
                rotation = 0;
                uint obj_x, obj_y;
                obj_x = 0;
                obj_y = 0;
                GetObjectSize(obj, ref obj_x, ref obj_y);

                GetObjectPos(obj, ref offset_x, ref offset_y, ref rotation);
                // Only the lowest two bits count as quarter turns. Turns 1 and 3 swap width and
                // height because the footprint lies on its side.
                int rot = rotation & 3;
                if (rot == 1)
                {
                    uint t = obj_x;
                    obj_x = obj_y;
                    obj_y = t;
                }
                else if (rot == 3)
                {
                    uint t = obj_x;
                    obj_x = obj_y;
                    obj_y = t;
                }

                // The grid position is turned into object units, then moved to the corner that the
                // rotated zone rectangles are measured from: right for turn 1, both ways for turn
                // 2, down for turn 3.
                offset_x *= ASI_DDRIVE_BUTTON;
                offset_y *= ASI_DDRIVE_BUTTON;

                switch (rot)
                {
                    case 1: offset_x += (int)obj_x; break;
                    case 2: offset_x += (int)obj_x; offset_y += (int)obj_y; break;
                    case 3: offset_y += (int)obj_y; break;
                }

                offset_x = (int)(offset_x * zoomlevel);
                offset_y = (int)(offset_y * zoomlevel);

                offset_x += startx;
                offset_y += starty;

                obj_x = (uint)(obj_x * zoomlevel);
                obj_y = (uint)(obj_y * zoomlevel);

                // Zones come back as four ints each (x1,y1,x2,y2) in px, with a matching id in
                // pzone, so 512 ints hold the 128 ids.
                int[] px = new int[512];
                int[] pzone = new int[128];
                decimal[] pnzone = new decimal[1];
                pnzone[0] = 0;
                asiobjs[obj].getactionzones___(rotation, ref pnzone, ref px, ref pzone);

                uint i;
                for (i = 0; i < (uint)pnzone[0]; i++)
                {

                    // Corners are sorted so x1<=x2 and y1<=y2, because rotation can reverse them
                    // and the containment test below needs min before max.
                    if (px[i * 4] > px[i * 4 + 2])
                    {
                        int t = px[i * 4];
                        px[i * 4] = px[i * 4 + 2];
                        px[i * 4 + 2] = t;
                    }
                    if (px[i * 4 + 1] > px[i * 4 + 3])
                    {
                        int t = px[i * 4 + 1];
                        px[i * 4 + 1] = px[i * 4 + 3];
                        px[i * 4 + 3] = t;
                    }

                    double v;
                    v = px[i * 4];
                    v *= zoomlevel;
                    px[i * 4] = (int)v;
                    v = px[i * 4 + 1];
                    v *= zoomlevel;
                    px[i * 4 + 1] = (int)v;
                    v = px[i * 4 + 2];
                    v *= zoomlevel;
                    px[i * 4 + 2] = (int)v;
                    v = px[i * 4 + 3];
                    v *= zoomlevel;
                    px[i * 4 + 3] = (int)v;

                    // The test includes the edges: with offset (20,0) and zone (0,0,40,30) at zoom
                    // 1, x from 20 to 60 hits.
                    if (xp >= (offset_x + px[i * 4]) && yp >= (offset_y + px[i * 4 + 1]) && xp <= (offset_x + px[i * 4 + 2]) && yp <= (offset_y + px[i * 4 + 3]))
                    {
                        num = (uint)obj;
                        zone = (uint)pzone[i];
                        return true;
                    }
                }
            }


            return false;
        }


        void mouseevent(uint o, int evt, int zone)
        {
            // The target object is stored in eventobject before the event is forwarded, so code
            // run during the handler can read which object it is.
            eventobject = (int)o;
            asiobjs[(int)o].mouseevent___(evt, zone);
        }

        public void entermove(int X, int Y)
        {
            moving = true;
            startclickoverobject = true;
            LASTLDOWN = true;

            // Move coordinates are kept at one tenth, using integer division, so X=57 is stored as
            // 5.
            MOVEX = X / 10;
            MOVEY = Y / 10;
        }

        public void askredraw()
        {
            int i;
            for (i = 0; i < asiobjs.Count; i++)
            {
                // Each object is uninitialised, given new properties, reinitialised and flagged
                // for a 2D refresh, in that order.
                asiobjs[i].uninitvd___();
                asiobjs[i].setproperties___(0x4FFFFFFF, ASI_DDRIVE_MSENSOR3);
                asiobjs[i].initvd___();
                asiobjs[i].d2dmiscneedrefresh = 1;
            }
        }

        public int setmodified(bool rebuildall = false, bool dontsetmodifiedflag = false)
        {
            Debug.Log("setmodified (asi) "+ rebuildall.ToString()+" "+ dontsetmodifiedflag.ToString());
            
            // A full rebuild sets both modification levels to 2 and redraws every object.
            // Otherwise level 1 asks for the lighter update.
            if (rebuildall)
            {
                ydynmodifrequired = 2;
                ydynmodifrequired_e = 2;

                askredraw();
            }
            else
            {
                ydynmodifrequired = 1;
                ydynmodifrequired_e = 1;
            }

            // Every call takes a snapshot with save(-2) for undo. pushundo skips it when it
            // matches the top entry, so repeated calls without changes add nothing. The return
            // value is always 0.
            pushundo(save(-2));

            refreshsnelectedobjects();
            if (!dontsetmodifiedflag)
                modified = true;

            return 0;
        }

        public void pushundo(byte[] b)
        {
            // A snapshot is skipped when it is the same array as the top entry or has the same
            // bytes. This covers null entries too.
            if (undo.Count > 0)
                if (undo[undo.Count-1] == b || (b != null && undo[undo.Count-1] != null && undo[undo.Count-1].SequenceEqual(b)))
                    return;

            // When the stack holds maxundolevel entries, the oldest is dropped, so the newest ones
            // are kept.
            if (undo.Count == maxundolevel)
                undo.RemoveAt(0);


            undo.Add(b);
            // nundo counts pushes that were stored and is not lowered by popundo.
            nundo++;
        }
        public byte[] popundo()
        {
            // An empty stack gives null. Otherwise the newest snapshot is removed and returned.
            if (undo.Count == 0)
                return null;
            var t = undo[undo.Count-1];
            undo.RemoveAt(undo.Count - 1);
            return t;
        }


    }
}
