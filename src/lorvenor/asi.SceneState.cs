/*
 * Holds the scene state of asi: the object table (one component, one struct image and its size per
 * object, and the .aso text lines that name them), the undo stack, the references that mainasi2
 * hands over, the mouse and edit state used by loop(), and the pens and colours the drawing hooks
 * receive. Selection is the component property 2; it is read and written through the properties
 * hooks, and every change of the selected set is reported through OnSelectedObjectsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace lorvenor
{
    public partial class asi
    {
        /// <summary>
        /// Every component of the scene, in object-number order. acodata and acodatasize hold, at
        /// the same index, the struct image that the component's dllinit___ allocated and its size.
        /// </summary>
        public List<asiobj> asiobjs = new List<asiobj>();

        public List<IntPtr> acodata = new List<IntPtr>();

        public List<uint> acodatasize = new List<uint>();

        /// <summary>
        /// The .aso text lines of the whole scene (txt), each tagged ___n with its object number,
        /// and the lines of the file being added (atxt).
        /// </summary>
        public List<string> txt = new List<string>();

        public List<string> atxt = new List<string>();

        public List<int> asn = new List<int>();

        public List<int> asr = new List<int>();

        /// <summary>
        /// Object numbers added by the current AddObject call, and a scratch list of the selection.
        /// </summary>
        public uint[] addedobjects = new uint[MAXASIOBJECT];

        public uint[] selectedobject = new uint[MAXASIOBJECT];

        /// <summary>
        /// Groups of object numbers; an object's group number in a file is its index here.
        /// </summary>
        public List<List<uint>> grouplist = new List<List<uint>>();

        /// <summary>
        /// The object whose properties were last read for the engines; it has no use outside of it.
        /// </summary>
        public asiobj asiobjectwithuid;

        /// <summary>
        /// Set when the scene changed since it was last loaded or saved.
        /// </summary>
        public bool modified;

        /// <summary>
        /// Saved scenes (save(-2)) to go back to, the latest last, and the number of pushes.
        /// </summary>
        public List<byte[]> undo = new List<byte[]>();

        public int nundo;

        /// <summary>
        /// References set by mainasi2 when it creates the asi.
        /// </summary>
        public mainasi2 mainasi2;

        public asiproperties AP;

        public library LIB;

        public ScrollRect srlib;

        public Material highlightmaterial;

        public Material regularmaterial;

        /// <summary>
        /// Raised with the number of selected objects whenever the set of selected objects changes.
        /// </summary>
        public event OnSelectedObjectsChangedDelegate OnSelectedObjectsChanged;

        /// <summary>
        /// Selected-object count, as refreshsnelectedobjects last found it, and the objects it found.
        /// </summary>
        public int nselectedobjects;

        private uint[] lastselectedobjects = new uint[0];

        /// <summary>
        /// Link drawing: 0 = none, 1 = drawing a link, 2 = links just created (back to 0 at the end
        /// of the loop).
        /// </summary>
        public int drawlinephase;

        /// <summary>
        /// Mouse and edit state kept by loop() from one frame to the next.
        /// </summary>
        public bool selecting;

        public bool moving;

        public bool startclickoverobject;

        public bool actionzonenotreleased;

        public bool LASTLDOWN;

        public bool LASTRDOWN;

        public int MOUSEXLDOWN;

        public int MOUSEYLDOWN;

        public double MOVEX;

        public double MOVEY;

        public int clickedobject = -1;

        public int rclickedobject = -1;

        public int clickedzone;

        public int rclickedzone;

        public int inspectedobjnum = -1;

        public object inspectedobj;

        public List<Vector2> linedraw;

        /// <summary>
        /// Scale of the mouse coordinates given to GetActionZone; they come already unzoomed.
        /// </summary>
        public double fscale = 1.0;

        /// <summary>
        /// How far from a connection point a click still hits it, the radius of the drawn point.
        /// </summary>
        public int deltatestptconnexion = 4;

        /// <summary>
        /// Simulation state: running, stop request, time division (0 = real time, -1 = paused) and the x-engine
        /// flag that components read through isxengine___.
        /// </summary>
        public bool runing;

        public bool bStop;

        public int speed;

        public bool xengine;

        /// <summary>
        /// The object the current event or property write belongs to.
        /// </summary>
        public int eventobject;

        /// <summary>
        /// Frames during which every object is fully redrawn.
        /// </summary>
        public int gpleaseredraw;

        /// <summary>
        /// Duration of the last simulation step, in ms.
        /// </summary>
        public int GTT;

        /// <summary>
        /// Grid position of the object being drawn (dx, dy) and pen position (gx, gy).
        /// </summary>
        public int dx;

        public int dy;

        private int gx;

        private int gy;

        /// <summary>
        /// Corner of an object's frame under the mouse, for iOnSizer in GetPtObject.
        /// </summary>
        public static class CursorSizer
        {
            public const int CUR_TOPLEFT = 1;

            public const int CUR_RIGHTTOP = 2;

            public const int CUR_RIGHTBOTTOM = 3;

            public const int CUR_BOTTOMLEFT = 4;
        }

        /// <summary>
        /// Drawing state: the surface being drawn and the current pen, brush and text settings.
        /// </summary>
        public draw2d curd2d;

        public uint drawpencolor;

        public uint drawbrushcolor;

        public uint drawtextcolor;

        public uint drawpenstyle;

        public float fontsize = 12;

        public static uint arcdirection;

        /// <summary>
        /// Pens handed to the draw hooks: static parts, moving parts, connections, true, false and
        /// unknown states, and the connection point of each technology.
        /// </summary>
        public gdiobj staticpen = new gdiobj(gdiobj.GDIPEN, 0xFF000000u);

        public gdiobj mobilepen = new gdiobj(gdiobj.GDIPEN, 0xFF000000u);

        public gdiobj connexionpen = new gdiobj(gdiobj.GDIPEN, 0xFF000000u);

        public gdiobj truepen = new gdiobj(gdiobj.GDIPEN, 0xFFFF0000u);

        public gdiobj falsepen = new gdiobj(gdiobj.GDIPEN, 0xFF0000FFu);

        public gdiobj unknowpen = new gdiobj(gdiobj.GDIPEN, 0xFF808080u);

        public gdiobj connexionpneupen = new gdiobj(gdiobj.GDIPEN, 0xFF0080FFu);

        public gdiobj connexionelecpen = new gdiobj(gdiobj.GDIPEN, 0xFFFF8000u);

        public gdiobj connexionhydrpen = new gdiobj(gdiobj.GDIPEN, 0xFF008000u);

        public static gdiobj NULL_BRUSH = new gdiobj(gdiobj.GDIBRUSH, 0u);

        public static gdiobj BLACK_PEN = new gdiobj(gdiobj.GDIPEN, 0xFF000000u);

        /// <summary>
        /// The object count is asiobjs.Count, which addobject grows, so there is nothing to set.
        /// </summary>
        public void SetObjectNumber(uint n)
        {
        }

        /// <summary>
        /// Writes properties 5, 6 and 4 (x, y in grid units, rotation and scale flags), the ones
        /// GetObjectPos reads. True when the object took all three.
        /// </summary>
        public bool SetObjectPos(uint o, int x, int y, int rotation)
        {
            return setintproperty((int)o, 5, x) == 0 & setintproperty((int)o, 6, y) == 0 & setintproperty((int)o, 4, rotation) == 0;
        }

        /// <summary>
        /// Writes properties 0 and 1 (width and height in 1/10 grid units), the ones GetObjectSize
        /// reads. True when the object took both.
        /// </summary>
        public bool SetObjectSize(uint o, int w, int h)
        {
            return setintproperty((int)o, 0, w) == 0 & setintproperty((int)o, 1, h) == 0;
        }

        public bool IsSelectedObject(uint o)
        {
            return getintproperty((int)o, 2) != 0;
        }

        /// <summary>
        /// Selects (sel = 1) or deselects (sel = 0) object o and shows it in the highlight or the
        /// regular material. redraw also refreshes its connection drawing, which is shown for the
        /// selected objects while running.
        /// </summary>
        public void SelectThisObject(uint o, int sel, bool redraw = true)
        {
            if (IsSelectedObject(o) == (sel != 0))
                return;
            setintproperty((int)o, 2, sel);
            if (asiobjs[(int)o].d2ddrawstatic != null)
                asiobjs[(int)o].d2ddrawstatic.GetComponent<Renderer>().material = sel != 0 ? highlightmaterial : regularmaterial;
            if (redraw)
                asiobjs[(int)o].d2dmiscneedrefresh = 1;
            refreshsnelectedobjects();
        }

        public void SelectAllObjects(int sel)
        {
            for (uint o = 0; o < asiobjs.Count; o++)
                SelectThisObject(o, sel, true);
        }

        /// <summary>
        /// Gives the selected object numbers in ascending order, in an array of their count.
        /// </summary>
        public int GetSelectedObjects(ref uint[] sel)
        {
            List<uint> l = new List<uint>();
            for (uint o = 0; o < asiobjs.Count; o++)
                if (IsSelectedObject(o))
                    l.Add(o);
            sel = l.ToArray();
            return sel.Length;
        }

        /// <summary>
        /// Counts the selected objects again and raises OnSelectedObjectsChanged when the selected
        /// set differs from the last count (nselectedobjects may have been reset by the caller).
        /// </summary>
        public void refreshsnelectedobjects()
        {
            uint[] sel = null;
            int n = GetSelectedObjects(ref sel);
            if (n == nselectedobjects && sel.SequenceEqual(lastselectedobjects))
                return;
            nselectedobjects = n;
            lastselectedobjects = sel;
            if (OnSelectedObjectsChanged != null)
                OnSelectedObjectsChanged(n);
        }

        /// <summary>
        /// Packs a colour as gdiobj and Color32fromint read it: opaque, red in bits 16-23.
        /// </summary>
        public static uint RGB(uint r, uint g, uint b)
        {
            return 0xFF000000u | (r & 0xFF) << 16 | (g & 0xFF) << 8 | (b & 0xFF);
        }

        public static void SetRect(ref Rect r, decimal left, decimal top, decimal right, decimal bottom)
        {
            r.left = (int)left;
            r.top = (int)top;
            r.right = (int)right;
            r.bottom = (int)bottom;
        }

        /// <summary>
        /// Every draw___ hook calls it first. The drawing primitives here keep no extent, so there
        /// is nothing to reset.
        /// </summary>
        public static void resetminmax()
        {
        }

        /// <summary>
        /// Value of a named symbol (a coil name, for example) shared by the components. ok tells
        /// whether it exists and index gives its place in asisymbols.
        /// </summary>
        public static int ReadASISymbol(char[] symbol, ref bool ok, ref uint index)
        {
            string s = tostr(symbol);
            int i = asisymbols.FindIndex(a => a.symbol == s);
            ok = i >= 0;
            if (!ok)
                return 0;
            index = (uint)i;
            return asisymbols[i].val;
        }

        public static void WriteASISymbol(char[] symbol, int value)
        {
            asisymbol a = new asisymbol();
            a.symbol = tostr(symbol);
            a.val = value;
            int i = asisymbols.FindIndex(x => x.symbol == a.symbol);
            if (i >= 0)
                asisymbols[i] = a;
            else
                asisymbols.Add(a);
        }

        public static string tostr(char[] ca)
        {
            return asiobj.tostr(ca);
        }
    }
}
