/*
 * Maps element geometry through a per-object modifier and the screen scale before handing it to
 * the 2D drawer curd2d, and hit-tests, selects or measures the placed objects. The modifier's two
 * low bits pick a quarter turn (0, 90, 180 or 270 degrees), and getscalex/getscaley give per-axis
 * scale factors; a negative factor mirrors that axis. Drawing always goes scale, then rotate, then
 * multiply by draw2d.screencoef. Object queries read each object's position, modifier and size,
 * multiply the position by ASI_DDRIVE_BUTTON and often by a zoom level, shift the origin by the
 * size on a mirrored axis, and swap width and height for quarter turns. The text colour set
 * through SetTextColor and the pen colour drawpencolor are shared state read at draw time, and
 * default units persist in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Xml.Serialization; 
using System.Xml.Schema;
using System.Linq;
namespace lorvenor
{ 
    public partial class asi
    { 
        /// <summary>
        /// Static, so one symbol list is shared by every asi instance.
        /// </summary>
        public static List<asi.asisymbol> asisymbols = new List<asisymbol>();
        static uint unic2_e = 0;

        public static float yacfreq = 5;


        public static int MAXVLINKEDOBJECTS = 8;

        /// <summary>
        /// Sequential codes 0 to 21. They are declared as static fields rather than const, so they
        /// can be reassigned at run time and cannot be used as switch case labels.
        /// </summary>
        public static uint Y_EDCV = 0;
        public static uint Y_EACV = 1;
        public static uint Y_ER = 2;
        public static uint Y_EWIRE = 3;
        public static uint Y_ECOIL = 4;
        public static uint Y_ECONTACT = 5;
        public static uint Y_EOUT = 6;
        public static uint Y_EMISCELEC = 7;
        public static uint Y_EMOT = 8;
        public static uint Y_EVALDRV = 9;
        public static uint Y_EIN = 10;
        public static uint Y_ECPT = 11;
        public static uint Y_EVALDRVANA = 12;
        public static uint Y_EDIODE = 13;
        public static uint Y_ERCODEUSE = 14;
        public static uint Y_ERCOMP4BITS = 15;
        public static uint Y_ECON = 16;
        public static uint Y_EDETECT = 17;
        public static uint Y_EFLIPFLOP = 18;
        public static uint Y_EHORLOGE = 19;
        public static uint Y_ELOGIC = 20;
        public static uint Y_ESENSOR = 21;
        

        /// <summary>
        /// Each code is the previous one plus one, giving 0 to 10. C# runs static initializers in
        /// textual order, so moving a line above the field it refers to would make that field read
        /// 0 and break the sequence.
        /// </summary>
        static uint Y_HSOURCE = 0;
        static uint Y_HRESERVOIR = Y_HSOURCE + 1;
        static uint Y_HWIRE = Y_HRESERVOIR + 1;
        static uint Y_HRESISTOR = Y_HWIRE + 1;
        static uint Y_HDACYLINDER = Y_HRESISTOR + 1;
        static uint Y_HSOURCE2 = Y_HDACYLINDER + 1;
        static uint Y_HPRESSUREREDUCER = Y_HSOURCE2 + 1;
        static uint Y_CHECKVALVE = Y_HPRESSUREREDUCER + 1;
        static uint Y_MOTOR = Y_CHECKVALVE + 1;
        static uint Y_HREGUL = Y_MOTOR + 1;
        static uint Y_HVANNE = Y_HREGUL + 1;

        private static int maxundolevel = 10;
        /// <summary>
        /// Line thickness passed to curd2d.addArc for every arc drawn by Arc.
        /// </summary>
        public static float defaultthickness = 0.005f;

        /// <summary>
        /// Transforms the first len points in place and draws them: scale by the modifier's
        /// factors, apply the quarter-turn rotation, multiply by draw2d.screencoef, then call
        /// Polygon. The caller's array is modified, so it no longer holds the untransformed points
        /// afterwards.
        /// </summary>
        void Polygon_(int modifier, decimal[,] point, int len)
        {
            int i;
            int sx = getscalex(modifier);
            int sy = getscaley(modifier);   
           
            
            // Once either factor is nonzero, both coordinates of every point pass through scale.
            // Rows beyond len are left alone.
            if (sx != 0 || sy != 0) {
                for (i = 0; i < len; i++) {
                    point[i, 0] = scale((int)point[i, 0], sx);
                    point[i, 1] = scale((int)point[i, 1], sy);
                }
            }

            for (i = 0; i < len; i++) {
                int px;
              
                // Rotation by the low two bits: 1 maps (x, y) to (-y, x), 2 maps it to (-x, -y),
                // and 3 maps it to (y, -x). For example, (3, 5) becomes (-5, 3), (-3, -5) and (5,
                // -3) respectively. px is an int, so in cases 1 and 3 a fractional x loses its
                // fraction.
                switch (modifier & 3)
                {
                case 0:
                    break;
                case 1:
                    px = (int)point[i, 0];
                    point[i, 0] = -point[i, 1];
                    point[i, 1] = px;
                    break;
                case 2:
                    point[i, 0] = -point[i, 0];
                    point[i, 1] = -point[i, 1];
                    break;
                case 3:
                    px = (int)point[i, 0];
                    point[i, 0] = point[i, 1];
                    point[i, 1] = -px;
                    break;
                }
            }
            // Screen scaling goes through float, so each coordinate carries only float precision
            // when it is converted back to decimal.
            for (int j = 0; j < len; j++)
            {
                point[j, 0] = (decimal)((float)point[j, 0] * draw2d.screencoef.x);
                point[j, 1] = (decimal)((float)point[j, 1] * draw2d.screencoef.y);
            }
            Polygon(point, len);
        }

        /// <summary>
        /// Same pipeline as Polygon_ (scale, quarter turn, screen coefficient, all in place on the
        /// caller's array), but the points are handed to Polylines.
        /// </summary>
        void Polylines_(int modifier, decimal[,] point, int len)
        {
            int i;
            int sx = getscalex(modifier);
            int sy = getscaley(modifier);
            if (sx != 0 || sy != 0) {
                for (i = 0; i < len; i++) {
                    point[i, 0] = scale((int)point[i, 0], sx);
                    point[i, 1] = scale((int)point[i, 1], sy);
                }
            }

            // Same rotation table as Polygon_: 1 gives (-y, x), 2 gives (-x, -y), and 3 gives (y,
            // -x).
            for (i = 0; i < len; i++) {
                int px;
                switch (modifier & 3)
                {
                case 0:
                    break;
                case 1:
                    px = (int)point[i, 0];
                    point[i, 0] = -point[i, 1];
                    point[i, 1] = px;
                    break;
                case 2:
                    point[i, 0] = -point[i, 0];
                    point[i, 1] = -point[i, 1];
                    break;
                case 3:
                    px = (int)point[i, 0];
                    point[i, 0] = point[i, 1];
                    point[i, 1] = -px;
                    break;
                }
            }

            for (int j = 0; j < len; j++) {
                point[j, 0] = (decimal)((float)point[j, 0] * draw2d.screencoef.x);
                point[j, 1] = (decimal)((float)point[j, 1] * draw2d.screencoef.y);
            }

            Polylines(point, len);
        }
        /// <summary>
        /// Positions a text box under the modifier. It scales each edge, rotates both corners,
        /// rebuilds an ordered Rect and draws with DrawText, whose angle is fixed at 0, so the box
        /// moves but the glyphs stay upright. lpRect is replaced through ref, so the caller
        /// receives the transformed box.
        /// </summary>
        public int DrawText_(int modifier, string lp, int nCount, ref Rect lpRect, uint format) {
            // An empty string returns 0 without drawing and leaves lpRect unchanged.
            if (lp.Length == 0) return 0;

            int sx = getscalex(modifier);
            int sy = getscaley(modifier);

            int a, b, c, d;
            a = lpRect.left;
            b = lpRect.right;
            c = lpRect.top;
            d = lpRect.bottom;

            // Unlike Polygon_, each edge is scaled only when its own axis factor is nonzero.
            if (sx != 0) {
                a = scale(a, sx);
            }
            if (sy != 0) {
                c = scale(c, sy);
            }
            if (sx != 0) {
                b = scale(b, sx);
            }
            if (sy != 0) {
                d = scale(d, sy);
            }
            // The corners (a, c) and (b, d) go through the same quarter-turn table as points. With
            // lpRect (0, 0, 10, 4) and case 1, this gives a=0, c=0, b=-4, d=10.
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                int t = a;
                a = -c;
                c = t;

                t = b;
                b = -d;
                d = t;
                break;
            case 2:
                a = -a;
                c = -c;
                b = -b;
                d = -d;
                break;
            case 3:
                t = a;
                a = c;
                c = -t;

                t = b;
                b = d;
                d = -t;
                break;
            }
            // Rotation and negation can leave right smaller than left or bottom smaller than top,
            // so the corners are reordered. The case-1 example becomes left -4, top 0, right 0,
            // bottom 10.
            lpRect = new Rect(Math.Min(a,b), Math.Min(c,d), Math.Max(a,b), Math.Max(c,d));
            return DrawText(lp, nCount, ref lpRect, format);
        }
        /// <summary>
        /// Draws or measures text rotated by the modifier. Case 1 sets a baseline angle of 90 and
        /// case 3 sets 270, while cases 0 and 2 keep 0, so a half turn leaves the text upright. The
        /// rectangle is used as given; DrawRText_ is what scales and rotates it first.
        /// </summary>
        public int DrawRText(int modifier, string lp, int nCount, ref Rect lpRect, uint format) {
            float baseline = 0;
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                baseline += 90;
                break;
            case 3:
                baseline += 360 - 90;
                break;
            }

            // Only these local copies are multiplied by draw2d.screencoef; lpRect itself stays in
            // unscaled units.
            float l = (float)lpRect.left * draw2d.screencoef.x;
            float t = (float)lpRect.top * draw2d.screencoef.y;
            float r = (float)lpRect.right * draw2d.screencoef.x;
            float b = (float)lpRect.bottom * draw2d.screencoef.y;

            
            // With bit 0x400 of format clear, the text is queued on curd2d in the colour set by
            // SetTextColor. With it set, nothing is drawn and measureText is called instead.
            if ((format & 0x400) == 0)
                curd2d.addText(lp, l, t, r, b, Color32fromint(drawtextcolor), fontsize, format, baseline);
            else
            {
                // measureText gets the unscaled lpRect rather than l, t, r and b. Because it is
                // passed by ref, any rectangle it writes reaches the caller.
                curd2d.measureText(lp, ref lpRect, fontsize, format, baseline);
            }
            // Returns 0 whether the text was drawn or measured.
            return 0;
        }

        /// <summary>
        /// Unrotated counterpart of DrawRText: the same screen scaling and the same 0x400
        /// draw-or-measure choice, with the angle fixed at 0. DrawText_ calls it after transforming
        /// the box.
        /// </summary>
        public int DrawText(string lp, int nCount, ref Rect lpRect, uint format) {
            float l = (float)lpRect.left * draw2d.screencoef.x;
            float t = (float)lpRect.top * draw2d.screencoef.y;
            float r = (float)lpRect.right * draw2d.screencoef.x;
            float b = (float)lpRect.bottom * draw2d.screencoef.y;
            if ((format & 0x400) == 0)
                curd2d.addText(lp, l, t, r, b, Color32fromint(drawtextcolor), fontsize, format, 0);
            else
                curd2d.measureText(lp, ref lpRect, fontsize, format, 0);
            return 0;
        }
        private void RoundRect(int x1, int y1, int x2, int y2, int dx, int dy) {

        }

        public void SetBkMode(int o) {

        }

        /// <summary>
        /// Stores the colour that DrawText and DrawRText convert with Color32fromint at draw time,
        /// so it applies to text drawn after this call.
        /// </summary>
        public void SetTextColor(uint c) {
            drawtextcolor = c;
        }
        /// <summary>
        /// Edge rectangle with int fields. It is a class, so a method that changes the fields of a
        /// Rect it receives, as SelectObjects does, changes the caller's object.
        /// </summary>
        public class Rect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
            /// <summary>
            /// Arguments are in the order left, top, right, bottom; no ordering of the edges is
            /// enforced.
            /// </summary>
            public Rect(int v1, int v2, int v3, int v4)
            {
                left = v1;
                top = v2;
                right = v3;
                bottom = v4;
            }

            public Rect()
            {
                left = 0;
                right = 0;
                top = 0;
                bottom = 0;
            }
        }

        /// <summary>
        /// Rotated-text entry point. It scales and rotates the box like DrawText_, orders its
        /// edges, then calls DrawRText with the same modifier so the text angle follows the
        /// rotation. lpRect is taken by value, so the new Rect built below, and anything DrawRText
        /// writes into it, is not visible to the caller.
        /// </summary>
        public int DrawRText_(int modifier, string lp, int nCount, Rect lpRect, uint format) {
            int left, right, top, bottom;
            int sx = getscalex(modifier);
            int sy = getscaley(modifier);

            left = lpRect.left;
            right = lpRect.right;
            top = lpRect.top;
            bottom = lpRect.bottom;
            if (sx != 0) {
                left = scale(left, sx);
            }
            if (sy != 0) {
                top = scale(top, sy);
            }
            if (sx != 0) {
                right = scale(right, sx);
            }
            if (sy != 0) {
                bottom = scale(bottom, sy);
            }
            // Same quarter-turn table on both corners: case 1 maps (left, top) to (-top, left),
            // and case 3 maps it to (top, -left).
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                int temp = left;
                left = -top;
                top = temp;
                temp = right;
                right = -bottom;
                bottom = temp;
                break;
            case 2:
                left = -left;
                top = -top;
                right = -right;
                bottom = -bottom;
                break;
            case 3:
                temp = left;
                left = top;
                top = -temp;
                temp = right;
                right = bottom;
                bottom = -temp;
                break;
            }
            // Reordering is needed because rotation can swap which edge is smaller. For example,
            // left 0 and right 10 become 0 and -10 after case 2, giving l = -10 and r = 0.
            int l = Math.Min(left, right);
            int t = Math.Min(top, bottom);
            int r = Math.Max(left, right);
            int b = Math.Max(top, bottom);

            lpRect = new Rect(l, t, r, b);
            return DrawRText( modifier, lp, nCount, ref lpRect, format);
        }
        /// <summary>
        /// Sets the arc direction for a modified shape. The sign test reads getscalex into sy and
        /// getscaley into sx. Only the combination of signs matters, so the swap does not change
        /// the outcome.
        /// </summary>
        private void SetArcDirection_(int modifier, int b)
        {
            int sy = getscalex(modifier);
            int sx = getscaley(modifier);

            // True when exactly one factor is negative, meaning the shape is mirrored on a single
            // axis; mirroring on one axis reverses an arc's winding. A zero factor counts as
            // non-negative.
            if ((sx < 0 && sy >= 0) || (sx >= 0 && sy < 0))
            {
                if (arcdirection == 1)
                {
                    arcdirection = 0;
                }
                else
                {
                    arcdirection = 1;
                }
            }
            setarcdirection(b);
        }
        /// <summary>
        /// Stores b, cast to uint, as arcdirection.
        /// </summary>
        private void setarcdirection(int b)
        {
            arcdirection = (uint)b;
        }

        /// <summary>
        /// Prepares an arc for curd2d.addArc. It scales the four defining points, derives six
        /// helper points from the box corners, rotates all of them with the same quarter-turn
        /// table, and passes everything on together with the modifier.
        /// </summary>
        void Arc_(int modifier, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            int sx = getscalex(modifier);
            int sy = getscaley(modifier);

            // Each coordinate is scaled only when its axis factor is nonzero, as in DrawText_.
            if (sx != 0)
            {
                x1 = scale(x1, sx);
            }
            if (sy != 0)
            {
                y1 = scale(y1, sy);
            }
            if (sx != 0)
            {
                x2 = scale(x2, sx);
            }
            if (sy != 0)
            {
                y2 = scale(y2, sy);
            }
            if (sx != 0)
            {
                x3 = scale(x3, sx);
            }
            if (sy != 0)
            {
                y3 = scale(y3, sy);
            }
            if (sx != 0)
            {
                x4 = scale(x4, sx);
            }
            if (sy != 0)
            {
                y4 = scale(y4, sy);
            }

            // Helper points are built from the scaled but unrotated values: A=(x1,y3), B=(x2,y3),
            // C=(x1,y2), D=(x2,y2), E=(x1,y1), F=(x2,y1). They must be taken here, before the next
            // switch overwrites x1 to y4 with rotated values.
            int xA = x1;
            int yA = y3;
            int xB = x2;
            int yB = y3;
            int xC = x1;
            int yC = y2;
            int xD = x2;
            int yD = y2;
            int xE = x1;
            int yE = y1;
            int xF = x2;
            int yF = y1;

            // Rotates the four defining points: case 1 maps (x, y) to (-y, x), case 2 to (-x, -y),
            // and case 3 to (y, -x).
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                int px1 = x1;

                x1 = -y1;
                y1 = px1;

                int px2 = x2;

                x2 = -y2;
                y2 = px2;

                int px3 = x3;

                x3 = -y3;
                y3 = px3;

                int px4 = x4;

                x4 = -y4;
                y4 = px4;
                break;
            case 2:
                x1 = -x1;
                y1 = -y1;

                x2 = -x2;
                y2 = -y2;

                x3 = -x3;
                y3 = -y3;

                x4 = -x4;
                y4 = -y4;
                break;
            case 3:
                int tx1 = x1;

                x1 = y1;
                y1 = -tx1;

                int tx2 = x2;

                x2 = y2;
                y2 = -tx2;

                int tx3 = x3;

                x3 = y3;
                y3 = -tx3;

                int tx4 = x4;

                x4 = y4;
                y4 = -tx4;
                break;
            }
            // Applies the same mapping to A through D; for example, A=(2, 7) becomes (-7, 2) in
            // case 1.
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                int pxA = xA;
                xA = -yA;
                yA = pxA;
                int pxB = xB;
                xB = -yB;
                yB = pxB;
                int pxC = xC;
                xC = -yC;
                yC = pxC;
                int pxD = xD;
                xD = -yD;
                yD = pxD;
                break;
            case 2:
                xA = -xA;
                yA = -yA;
                xB = -xB;
                yB = -yB;
                xC = -xC;
                yC = -yC;
                xD = -xD;
                yD = -yD;
                break;
            case 3:
                int txA = xA;
                xA = yA;
                yA = -txA;
                int txB = xB;
                xB = yB;
                yB = -txB;
                int txC = xC;
                xC = yC;
                yC = -txC;
                int txD = xD;
                xD = yD;
                yD = -txD;
                break;
            }
            // Same mapping for E and F. All three switches must use one table, or the helper
            // points would no longer line up with the rotated defining points.
            switch (modifier & 3)
            {
            case 0:
                break;
            case 1:
                {
                    int px = xE;
                    xE = -yE;
                    yE = px;
                    int pxF = xF;
                    xF = -yF;
                    yF = pxF;
                }
                break;
            case 2:
                xE = -xE;
                yE = -yE;
                xF = -xF;
                yF = -yF;
                break;
            case 3:
                {
                    {
                        int txE = xE;
                        xE = yE;
                        yE = -txE;
                        int txF = xF;
                        xF = yF;
                        yF = -txF;
                    }
                }
                break;
            }
            // modifier is forwarded to addArc alongside the already rotated points.
            Arc(x1, y1, x2, y2, x3, y3, x4, y4, xA, yA, xB, yB, xC, yC, xD, yD, xE, yE, xF, yF, modifier);

        }

        /// <summary>
        /// Converts every coordinate to screen units with draw2d.screencoef and queues the arc on
        /// curd2d, using the current pen colour and defaultthickness.
        /// </summary>
        void Arc(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int xA, int yA, int xB, int yB, int xC, int yC, int xD, int yD, int xE, int yE, int xF, int yF, int modifier) {
            curd2d.addArc(x1 * draw2d.screencoef.x, y1 * draw2d.screencoef.y, x2 * draw2d.screencoef.x, y2 * draw2d.screencoef.y
                , x3 * draw2d.screencoef.x, y3 * draw2d.screencoef.y, x4 * draw2d.screencoef.x, y4 * draw2d.screencoef.y,
                xA * draw2d.screencoef.x, yA * draw2d.screencoef.y, xB * draw2d.screencoef.x, yB * draw2d.screencoef.y, xC * draw2d.screencoef.x, yC * draw2d.screencoef.y,
                xD * draw2d.screencoef.x, yD * draw2d.screencoef.y, xE * draw2d.screencoef.x, yE * draw2d.screencoef.y, xF * draw2d.screencoef.x, yF * draw2d.screencoef.y, Color32fromint(drawpencolor), defaultthickness,modifier);

        }

        /// <summary>
        /// Scales and rotates two corners in place through ref. Unlike DrawText_, it does not
        /// reorder them: (0,0)-(10,4) in case 2 comes back as (0,0)-(-10,-4), with x1 greater than
        /// x2.
        /// </summary>
        void rotaterect_(int modifier, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            int sx = getscalex(modifier);
            int sy = getscaley(modifier);

            if (sx != 0)
            {
                x1 = scale(x1, sx);
            }
            if (sy != 0)
            {
                y1 = scale(y1, sy);
            }
            if (sx != 0)
            {
                x2 = scale(x2, sx);
            }
            if (sy != 0)
            {
                y2 = scale(y2, sy);
            }

            // Each case returns directly; case 0 leaves only the scaling applied.
            switch (modifier & 3)
            {
            case 0:
                return;
            case 1:
                int temp = x1;
                x1 = -y1;
                y1 = temp;
                int temp2 = x2;
                x2 = -y2;
                y2 = temp2;
                return;
            case 2:
                x1 = -x1;
                y1 = -y1;
                x2 = -x2;
                y2 = -y2;
                return;
            case 3:
                int temp3 = x1;
                x1 = y1;
                y1 = -temp3;
                int temp4 = x2;
                x2 = y2;
                y2 = -temp4;
                return;
            }
        }



        /// <summary>
        /// Finds the connection point under (xp, yp) in zoomed units. Objects are scanned from
        /// index 0 upward, and the first connection within deltatestptconnexion on both axes wins.
        /// On a hit, num and connexion receive the object and connection indices, xc and yc the
        /// connection's position in unzoomed units, and technology its connexiontype entry.
        /// </summary>
        public bool GetPtConnexion(int xp, int yp, ref uint num, ref uint connexion, double zoomlevel, ref int xc,ref int yc, ref int technology) {
            int objnum = GetObjectNumber();

            for (int i = 0; i < objnum; i++) {
                int x = 0;
                int y = 0;
                int modifier = 0;
                uint xsz = 0;
                uint ysz = 0;
                uint scaled_xsz = 0;
                uint scaled_ysz = 0;
                int bx = 0;
                int by = 0;

                // Position comes in grid units and is multiplied by ASI_DDRIVE_BUTTON below; size
                // is already in those multiplied units and is only zoomed.
                GetObjectSize(i, ref scaled_xsz, ref scaled_ysz);
                GetObjectPos(i, ref x, ref y, ref modifier);
                int xmodif = getscalex(modifier);
                int ymodif = getscaley(modifier);
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                // bx and by keep the unzoomed origin used to build the xc, yc result.
                bx = x;
                by = y;
                x = (int)(x * zoomlevel);
                y = (int)(y * zoomlevel);
                int[] nconnexion = new int[1];
                nconnexion[0] = 0;
                // Fills nconnexion[0] with the connection count and the shared fields
                // connexiontype, connexionx and connexiony with per-connection data, which the
                // loop below reads.
                asiobjs[i].getconnexion___(ref nconnexion, ref connexiontype, ref connexionx, ref connexiony); // forcément !
                xsz = (uint)(scaled_xsz * zoomlevel);
                ysz = (uint)(scaled_ysz * zoomlevel);
                // Integer division here, followed by multiplying by ASI_DDRIVE_BUTTON below,
                // rounds the size down to a multiple of it. So xc and yc use the rounded size,
                // while the zoomed hit point uses the exact xsz and ysz.
                scaled_xsz /= ASI_DDRIVE_BUTTON;
                scaled_ysz /= ASI_DDRIVE_BUTTON;

                // Each connection offset is relative to the unrotated object's origin; an object
                // with zero connections is skipped.
                for (int j = 0; j < nconnexion[0]; j++) {
                    
                    xc = (int)connexionx[j];
                    yc = (int)connexiony[j];
                    technology = connexiontype[j];
                    int dx = (int)((double)connexionx[j] * zoomlevel);
                    int dy = (int)((double)connexiony[j] * zoomlevel);
                    // A negative scale factor mirrors the offset on that axis before rotation,
                    // both for the unzoomed result and for the zoomed hit point.
                    if (xmodif < 0)
                    {
                        xc = -xc;
                        dx = -dx;
                    }
                    if (ymodif < 0)
                    {
                        yc = -yc;
                        dy = -dy;
                    }

                    int x1 =0, y1=0;
                    // Rotation keeps the connection inside the box whose top-left is the object
                    // position. Case 1 uses (height - dy, dx), case 2 (width - dx, height - dy)
                    // and case 3 (dy, width - dx). For example, zoomed width 40, height 20 and
                    // offset (10, 5) put the case-2 hit point at (x + 30, y + 15).
                    switch(modifier & 3)
                    {
                        case 0:
                            x1 = x + dx;
                            y1 = y + dy;
                            xc = bx + xc;
                            yc = by + yc;
                            break;
                        case 1:
                            x1 = x + (int)ysz - dy;
                            y1 = y + dx;

                            int temp = xc;
                            xc = bx + ((int)scaled_ysz * ASI_DDRIVE_BUTTON) - yc;
                            yc = by + temp;
                            break;
                        case 2:
                            x1 = x + (int)xsz - dx;
                            y1 = y + (int)ysz - dy;
                            xc = bx + ((int)scaled_xsz * ASI_DDRIVE_BUTTON) - xc;
                            yc = by + ((int)scaled_ysz * ASI_DDRIVE_BUTTON) - yc;
                            break;
                        case 3:
                            x1 = x + dy;
                            y1 = y + (int)xsz - dx;

                            int temp2 = xc;
                            xc = bx + yc;
                            yc = by + ((int)scaled_xsz * ASI_DDRIVE_BUTTON) - temp2;
                            break;
                    }
                    // Inclusive square test with half-width deltatestptconnexion around the
                    // transformed point.
                    if ( xp >=  x1 - deltatestptconnexion && yp >= y1 - deltatestptconnexion &&
                         xp <= x1 + deltatestptconnexion && yp <= y1 + deltatestptconnexion) {
                        num = (uint)i;
                        connexion = (uint)j;
                        return true;
                    }
                }

            }
            // On a miss, xc and yc echo the queried point, while technology keeps whatever the
            // last examined connection set.
            xc = xp;
            yc = yp;
            return false;
        }
        /// <summary>
        /// Finds the object whose zoomed box, widened by 2 on each side, contains (xp, yp),
        /// scanning from the highest index down. If num is -1, the first hit is returned. Otherwise
        /// hits are ignored until object num itself is hit, and the next hit below it is returned,
        /// so repeated calls step through stacked objects. When iOnSizer is nonzero on entry, it is
        /// also set to the corner cursor under the point, or to -1.
        /// </summary>
        private bool GetPtObject(int xp, int yp, ref int num, double zoomlevel, ref int iOnSizer)
        {
            // black stays true while the search is still looking for the current object num.
            bool black = true;

            if (num == -1)
            {
                black = false;
            }
            int objnum = GetObjectNumber();
            Vector2 translation = new Vector2(0, 0);
            for (int i = objnum - 1; i >= 0; i--)
            {
                int x = 0;
                int y = 0;
                int modifier = 0;
                uint xsz = 0;
                uint ysz = 0;

                GetObjectSize(i, ref xsz, ref ysz);
                GetObjectPos(i, ref x, ref y, ref modifier);
                
               
                // A zero size is replaced by 20 and the origin is moved back one grid unit, before
                // the position is multiplied by ASI_DDRIVE_BUTTON, so zero-size objects still have
                // an area to hit.
                if (xsz == 0)
                {
                    //si taille horiz = 0
                    //horiz centrer l'élément 
                    x--;
                    xsz = 2 * 10;
                }
                if (ysz == 0)
                {
                    //si taille vert = 0
                    //vert centrer l'élément
                    y--;
                    ysz = 2 * 10;
                }
                int xmodif = getscalex(modifier);
                int ymodif = getscaley(modifier);
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                // On a mirrored axis, the stored position is the far edge, so the origin is moved
                // by the size along the direction that axis takes after rotation. Width shifts x
                // for cases 0 and 2, and y for cases 1 and 3.
                if (xmodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            x -= (int)xsz;
                            break;
                        case 1:
                            y -= (int)xsz;
                            break;
                        case 2:
                            x += (int)xsz;
                            break;
                        case 3:
                            y += (int)xsz;
                            break;
                    }
                }
                if (ymodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            y -= (int)ysz;
                            break;
                        case 1:
                            x += (int)ysz;
                            break;
                        case 2:
                            y += (int)ysz;
                            break;
                        case 3:
                            x -= (int)ysz;
                            break;
                    }
                }
                // Quarter turns of 90 or 270 degrees swap the box's width and height.
                switch (modifier & 3)
                {
                case 1:
                case 3:
                    uint t = xsz;
                    xsz = ysz;
                    ysz = t;
                    break;
                }
                x = (int)(x * zoomlevel);
                y = (int)(y * zoomlevel);
                x += (int)translation.x;
                y += (int)translation.y;
                xsz = (uint)(xsz * zoomlevel);
                ysz = (uint)(ysz * zoomlevel);
                int l = x;
                int r = x + (int)xsz;
                int t2 = y;
                int b = y + (int)ysz;
                bool rightitothesmall = false;
                // The edges are ordered and each swap is recorded, because the corner cursor
                // chosen later must be mirrored to match.
                if (l > r)
                {
                    int temp = l;
                    l = r;
                    r = temp;
                    rightitothesmall = true;
                }
                bool bottomithesmall = false;
                if (t2 > b)
                {
                    int temp = t2;
                    t2 = b;
                    b = temp;
                    bottomithesmall = true;
                }
                
                // A margin of 2 on every side lets points just outside the box count as hits.
                l -= 2;
                r += 2;
                t2 -= 2;
                b += 2;
                if (xp >= l && yp >= t2 && xp <= r && yp <= b)
                {
                    // With num given, hits above it are skipped, and hitting num itself switches
                    // to accepting the next hit. Once black is false, the first hit is taken.
                    if (black && num == i)
                    {
                        black = false;
                    }
                    else if (!black)
                    {
                        if (num != 0)
                            num = i;

                        // Corner detection runs only if the caller passed a nonzero iOnSizer; a
                        // zero stays zero.
                        if (iOnSizer != 0)
                        {
                            // Shrinking by 8 after the 2-unit margin leaves corner squares that
                            // reach 6 units inside the box and 2 outside it.
                            l += 8;
                            r -= 8;
                            t2 += 8;
                            b -= 8;
                            // A point inside the horizontal or vertical band between the corners
                            // is not on a corner and yields -1.
                            if ((xp >= l && xp < r) || (yp > t2 && yp < b))
                            {
                                iOnSizer = -1;
                            }
                            else
                            {
                                // The quadrant picks the corner. With widened edges l=100, r=200,
                                // t=50, b=120, the inner edges are 108, 192, 58 and 112, so (105,
                                // 55) gives TOPLEFT and (195, 115) gives RIGHTBOTTOM.
                                if (xp <= l)
                                {
                                    if (yp <= t2)
                                    {
                                        iOnSizer = CursorSizer.CUR_TOPLEFT;
                                    }
                                    else
                                    {
                                        iOnSizer = CursorSizer.CUR_BOTTOMLEFT;
                                    }
                                }
                                else
                                {
                                    if (yp <= t2)
                                    {
                                        iOnSizer = CursorSizer.CUR_RIGHTTOP;
                                    }
                                    else
                                    {
                                        iOnSizer = CursorSizer.CUR_RIGHTBOTTOM;
                                    }
                                }

                                // If edges were swapped, the corner is mirrored to match. Both
                                // swapped gives the opposite corner; only left and right swapped
                                // exchanges left and right; only top and bottom swapped exchanges
                                // top and bottom.
                                if (rightitothesmall)
                                {
                                    if (bottomithesmall)
                                    {
                                        switch (iOnSizer)
                                        {
                                            case CursorSizer.CUR_TOPLEFT:
                                                iOnSizer = CursorSizer.CUR_RIGHTBOTTOM;
                                                break;
                                            case CursorSizer.CUR_RIGHTTOP:
                                                iOnSizer = CursorSizer.CUR_BOTTOMLEFT;
                                                break;
                                            case CursorSizer.CUR_RIGHTBOTTOM:
                                                iOnSizer = CursorSizer.CUR_TOPLEFT;
                                                break;
                                            case CursorSizer.CUR_BOTTOMLEFT:
                                                iOnSizer = CursorSizer.CUR_RIGHTTOP;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (iOnSizer)
                                        {
                                            case CursorSizer.CUR_TOPLEFT:
                                                iOnSizer = CursorSizer.CUR_RIGHTTOP;
                                                break;
                                            case CursorSizer.CUR_RIGHTTOP:
                                                iOnSizer = CursorSizer.CUR_TOPLEFT;
                                                break;
                                            case CursorSizer.CUR_RIGHTBOTTOM:
                                                iOnSizer = CursorSizer.CUR_BOTTOMLEFT;
                                                break;
                                            case CursorSizer.CUR_BOTTOMLEFT:
                                                iOnSizer = CursorSizer.CUR_RIGHTBOTTOM;
                                                break;
                                        }
                                    }
                                }
                                else if (bottomithesmall)
                                {
                                    switch (iOnSizer)
                                    {
                                        case CursorSizer.CUR_TOPLEFT:
                                            iOnSizer = CursorSizer.CUR_BOTTOMLEFT;
                                            break;
                                        case CursorSizer.CUR_RIGHTTOP:
                                            iOnSizer = CursorSizer.CUR_RIGHTBOTTOM;
                                            break;
                                        case CursorSizer.CUR_RIGHTBOTTOM:
                                            iOnSizer = CursorSizer.CUR_RIGHTTOP;
                                            break;
                                        case CursorSizer.CUR_BOTTOMLEFT:
                                            iOnSizer = CursorSizer.CUR_TOPLEFT;
                                            break;
                                    }
                                }
                            }
                    
                        }

                        // Returns at the first accepted hit, with num and iOnSizer holding the
                        // result.
                        return true;
                    }
                }

            }
            // No object was accepted: num and iOnSizer are left as passed in.
            return false;
        }

        /// <summary>
        /// Calls SelectThisObject, passing selectgroup through, for every object whose zoomed box
        /// intersects rect. Each box is computed as in GetPtObject, but without the zero-size
        /// substitution or the 2-unit margin. Always returns true.
        /// </summary>
        private bool SelectObjects(Rect rect, double zoomlevel, bool selectgroup)
        {
            int objnum = GetObjectNumber();

            for (int i = 0; i < objnum; i++)
            {
                int x = 0;
                int y = 0;
                int modifier = 0;
                uint xsz = 0;
                uint ysz = 0;

                GetObjectSize(i, ref xsz, ref ysz);
                GetObjectPos(i, ref x, ref y, ref modifier);
                int xmodif = getscalex(modifier);
                int ymodif = getscaley(modifier);
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                if (xmodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            x -= (int)xsz;
                            break;
                        case 1:
                            y -= (int)xsz;
                            break;
                        case 2:
                            x += (int)xsz;
                            break;
                        case 3:
                            y += (int)xsz;
                            break;
                    }
                }
                if (ymodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            y -= (int)ysz;
                            break;
                        case 1:
                            x += (int)ysz;
                            break;
                        case 2:
                            y += (int)ysz;
                            break;
                        case 3:
                            x -= (int)ysz;
                            break;
                    }
                }
                switch (modifier & 3)
                {
                case 1:
                case 3:
                    uint t = xsz;
                    xsz = ysz;
                    ysz = t;
                    break;
                }
                x = (int)(x * zoomlevel);
                y = (int)(y * zoomlevel);
                xsz = (uint)(xsz * zoomlevel);
                // Sizes are clamped to at least 1 after zooming, so zero-size objects still
                // produce a non-empty box.
                xsz = System.Math.Max(1, xsz);
                ysz = (uint)(ysz * zoomlevel);
                ysz = System.Math.Max(1, ysz);

                // rect is a class, so ordering its edges here changes the caller's Rect. After the
                // first iteration, these swaps no longer fire.
                if (rect.right < rect.left)
                {
                    int temp = rect.right;
                    rect.right = rect.left;
                    rect.left = temp;
                }
                if (rect.bottom < rect.top)
                {
                    int temp = rect.bottom;
                    rect.bottom = rect.top;
                    rect.top = temp;
                }

                Rect r1 = new Rect(x, y, x + (int)xsz, y + (int)ysz);
                Rect r2 = new Rect(0, 0,0,0);

                if (r1.right < r1.left)
                {
                    int temp = r1.right;
                    r1.right = r1.left;
                    r1.left = temp;
                }

                if (r1.bottom < r1.top)
                {
                    int temp = r1.bottom;
                    r1.bottom = r1.top;
                    r1.top = temp;
                }

                // Selection depends only on IntersectRect's boolean result for the ordered rect
                // and r1.
                if (asiobj.IntersectRect(ref r2, ref rect, ref r1))
                {
                    SelectThisObject((uint)i, 1, selectgroup);
                }
                
            }
            return true;
        }

        /// <summary>
        /// Persists a default unit in PlayerPrefs: u 1 writes one key, u 3 writes another, and any
        /// other u is ignored.
        /// </summary>
        public static void setdefunit___(int u, int unit)
        {
            if (u == 1)
            {
                PlayerPrefs.SetInt("defaultpneumaticunity", unit);
            }

            if (u == 3)
            {
                PlayerPrefs.SetInt("defaulthydraulicunity", unit);
            }

        }

        /// <summary>
        /// u 1 reads its key with default 1. Every other u, not only 3, reads the other key with
        /// default 0.
        /// </summary>
        public static int getdefunit___(int u)
        {
            if (u == 1)
            {
                return PlayerPrefs.GetInt("defaultpneumaticunity", 1);
            }

            return PlayerPrefs.GetInt("defaulthydraulicunity", 0);
        }

        /// <summary>
        /// Computes the right and bottom extent of all objects in unzoomed units (position times
        /// ASI_DDRIVE_BUTTON, plus size), using the same mirror shift and width/height swap as the
        /// hit tests. dxs and dys start at 0, so the result is never negative and is 0, 0 when
        /// there are no objects.
        /// </summary>
        public void getmaxsize(ref int dxs, ref int dys)
        {
            int objnum = GetObjectNumber();
            dxs = 0;
            dys = 0;

            for (int i = 0; i < objnum; i++)
            {
                int x = 0;
                int y = 0;
                int modifier = 0;

                GetObjectPos(i, ref x, ref y, ref modifier);
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                uint xsz = 0;
                uint ysz = 0;

                GetObjectSize(i, ref xsz, ref ysz);

                int xmodif = getscalex(modifier);
                int ymodif = getscaley(modifier);

                if (xmodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            x -= (int)xsz;
                            break;
                        case 1:
                            y -= (int)xsz;
                            break;
                        case 2:
                            x += (int)xsz;
                            break;
                        case 3:
                            y += (int)xsz;
                            break;
                    }
                }
                if (ymodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            y -= (int)ysz;
                            break;
                        case 1:
                            x += (int)ysz;
                            break;
                        case 2:
                            y += (int)ysz;
                            break;
                        case 3:
                            x -= (int)ysz;
                            break;
                    }
                }
                switch (modifier & 3)
                {
                case 1:
                case 3:
                    uint t = xsz;
                    xsz = ysz;
                    ysz = t;
                    break;
                }
                // For example, an object at origin (100, 40) with width 30 and height 10, rotated
                // by case 1, contributes right 110 and bottom 70.
                dxs = System.Math.Max(dxs, (int)(x + xsz));
                dys = System.Math.Max(dys, (int)(y + ysz));

            }

        }

        /// <summary>
        /// Computes the smallest object origin in unzoomed units. dxs and dys are not reset, so the
        /// caller's values are the starting bound: passing 0, 0 yields at most 0.
        /// </summary>
        public void getminsize(ref int dxs, ref int dys)
        {
            int objnum = GetObjectNumber();
            for (int i = 0; i < objnum; i++)
            {
                int x = 0;
                int y = 0;
                int modifier = 0;

                GetObjectPos(i, ref x, ref y, ref modifier);
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                uint xsz = 0;
                uint ysz = 0;

                GetObjectSize(i, ref xsz, ref ysz);
                int xmodif = getscalex(modifier);
                int ymodif = getscaley(modifier);
                if (xmodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            x -= (int)xsz;
                            break;
                        case 1:
                            y -= (int)xsz;
                            break;
                        case 2:
                            x += (int)xsz;
                            break;
                        case 3:
                            y += (int)xsz;
                            break;
                    }
                }
                if (ymodif < 0)
                {
                    switch (modifier & 3)
                    {
                        case 0:
                            y -= (int)ysz;
                            break;
                        case 1:
                            x += (int)ysz;
                            break;
                        case 2:
                            y += (int)ysz;
                            break;
                        case 3:
                            x -= (int)ysz;
                            break;
                    }
                }
                // Only the origin is compared, so width and height need no swap here, though the
                // mirror shift above can still move the origin.
                dxs = System.Math.Min(dxs, x);
                dys = System.Math.Min(dys, y);
            }

        }

        public bool runx()
        {
            List<asi.xnode> liste_noeuds = new List<asi.xnode>();
            List<asi.xseg> liste_segments = new List<asi.xseg>();
            List<int> enlistepin = new List<int>();
            List<int> enlistemotor = new List<int>();
            return true;
        }




    }
}
