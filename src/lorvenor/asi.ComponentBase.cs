/*
 * Defines the base class that every simulated component derives from, together with the pen and
 * brush descriptor and the plain records for matrix items, connections, nodes and symbols. Each
 * asiobj holds a reference to its owning asi in gasi and forwards drawing primitives, rotation
 * helpers and symbol reads and writes to it, converting decimal coordinates to int on the way.
 * Components override the empty virtual ___ hooks for configuration, properties, loading, drawing,
 * run steps and mechanical connections. Mechanical contact is found by mapping a local rectangle
 * into grid coordinates and testing it against every object's connection rectangles. Fast events
 * leave as a fixed 28-byte packet through the asi pipe writer.
 */
using System;
using System.Runtime.InteropServices;
using System.IO.Pipes;
using System.Collections.Generic;
using lorvenor;
using System.Text;
using UnityEngine;

namespace lorvenor
{
    public partial class asi
    {
        /// <summary>
        /// Pen or brush descriptor passed to SelectObject and the draw hooks. Its sequential layout
        /// with 1-byte packing fixes the three instance fields in the order type, value, style; the
        /// const members take no space.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class gdiobj
        {
            public const int GDIPEN = 1;

            public const int GDIBRUSH = 2;

            public const uint PS_SOLID = 0u;

            public const uint PS_DASH = 1u;

            public const uint PS_DOT = 2u;

            public const int TRANSPARENT = 0;

            /// <summary>
            /// GDIPEN (1) or GDIBRUSH (2), stored unchanged by every constructor.
            /// </summary>
            public int type;

            /// <summary>
            /// Packed color: red in bits 16–23, green in bits 8–15 and blue in bits 0–7, with the
            /// top byte forced to all ones by the Color32 constructors.
            /// </summary>
            public uint value;

            /// <summary>
            /// Line pattern such as PS_DASH; it stays 0, which is PS_SOLID, when a constructor
            /// without a style argument is used.
            /// </summary>
            public uint style;

            public const uint DT_CENTER = 1u;

            public const uint DT_VCENTER = 4u;

            public const uint DT_SINGLELINE = 32u;

            public const uint DT_NOCLIP = 256u;

            public const uint DT_CALCRECT = 1024u;

            public const uint DT_RIGHT = 2u;

            public const uint AD_COUNTERCLOCKWISE = 1u;

            public const uint AD_CLOCKWISE = 0u;

            /// <summary>
            /// The Color32 alpha is ignored. For example, r=255, g=128, b=0 packs to 0xFFFF8000,
            /// because the top byte is always set to 0xFF here.
            /// </summary>
            public gdiobj(int t, Color32 c)
            {
                type = t;
                value = (uint)((c.r << 16) | (c.g << 8) | c.b | unchecked((int)4278190080u));
            }

            public gdiobj(int t, Color32 c, uint s)
            {
                type = t;
                value = (uint)((c.r << 16) | (c.g << 8) | c.b | unchecked((int)4278190080u));
                style = s;
            }

            /// <summary>
            /// Takes an already packed value as is; the stock NULL, WHITE and BLACK objects in
            /// asiobj are built this way.
            /// </summary>
            public gdiobj(int t, uint v)
            {
                type = t;
                value = v;
            }

            public gdiobj(int t, uint v, uint s)
            {
                type = t;
                value = v;
                style = s;
            }

            public gdiobj(int t, Color32 c, byte a)
            {
                type = t;
                value = (uint)((a << 24) | (c.r << 16) | (c.g << 8) | c.b);
            }
        }

        /// <summary>
        /// Base class of every component. Nearly every instance method dereferences gasi, so gasi
        /// must be assigned before use. The virtual ___ hooks are empty or return neutral defaults,
        /// and overriding them is how a component adds behaviour.
        /// </summary>
        public class asiobj
        {
            /// <summary>
            /// One entry reported through getmonitoringvariables___: a display name, a unit label,
            /// a technology code and a coefficient.
            /// </summary>
            public struct monotoringvariable
            {
                public string name;

                public string unitname;

                public int techno;

                public double coef;
            }

            /// <summary>
            /// Element of the list that getvconnexion___ returns, pairing an onum with a packed
            /// color.
            /// </summary>
            public struct vconnection
            {
                public int onum;

                public uint color;
            }

            /// <summary>
            /// Starts at -1 until it is assigned.
            /// </summary>
            public int valdalorref = -1;

            /// <summary>
            /// The drawing surfaces are nullable and start null, so code that uses them must check
            /// for null first.
            /// </summary>
            public draw2d? d2ddrawstatic;

            public draw2d? d2ddrawdynamic;

            public draw2d? d2dvisudrawstatic;

            public draw2d? d2dvisudrawdynamic;

            public draw2d? d2ddrawmisc;

            public GameObject? linkedo;

            public int d2dmiscneedrefresh;

            public const int ASI_TECHNOLOGY_PNEU = 1;

            public const int ASI_TECHNOLOGY_ELEC = 2;

            public const int ASI_TECHNOLOGY_HYDR = 3;

            public const int ASI_TECHNOLOGY_MEC = 4;

            // property ids of getproperties___/setproperties___ (asi_logice), valued as the literal ids of the other components
            public const int PROPERTIE_WIDTH = 0, PROPERTIE_HEIGHT = 1, PROPERTIE_SELECTED = 2, PROPERTIE_STATUS = 3, PROPERTIE_ROTATION = 4,
                PROPERTIE_POSX = 5, PROPERTIE_POSY = 6, PROPERTIE_DLL_REF = 7, PROPERTIE_DLL_DESI = 8, PROPERTIE_DLL_FOURNI = 9,
                PROPERTIE_REPAINT = 0x4FFFFFFF, PROPERTIE_DLL_MODEL = 0x50000000, PROPERTIE_MODEL_NCONTACT = 0x50000001,
                PROPERTIE_SELECTED_CONTACT = 0x55667788;

            // redraw flag and connection types of the supplies (asi_aliml3, asi_alimn, asi_alimpneu, asi_alimobtur)
            public const int REDRAW_MOBIL = 1, CONNECTIONTYPE_FLUIDIN = ASI_TECHNOLOGY_PNEU, CONNECTIONTYPE_ELECTRICIN = ASI_TECHNOLOGY_ELEC;

            /// <summary>
            /// Stock pens and brushes built from raw packed values: 0 for the NULL pair, all bits
            /// set for white, and only the top byte set for black. They are instance fields, so
            /// each asiobj gets its own objects.
            /// </summary>
            public gdiobj NULL_BRUSH = new gdiobj(2, 0u);

            public gdiobj WHITE_BRUSH = new gdiobj(2, uint.MaxValue);

            public gdiobj BLACK_BRUSH = new gdiobj(2, 4278190080u);

            public gdiobj NULL_PEN = new gdiobj(1, 0u);

            public gdiobj BLACK_PEN = new gdiobj(1, 4278190080u);

            public gdiobj WHITE_PEN = new gdiobj(1, uint.MaxValue);

            private int gx;

            private int gy;

            public const int TRANSPARENT = 0;

            /// <summary>
            /// Quarter-turn codes 0 to 3. ismecconnexiontrue___ reads the turn from the low two
            /// bits of a modifier (modifier &amp; 3), so higher bits do not change the turn.
            /// </summary>
            public const uint ASI_ROTATION_0 = 0u;

            public const uint ASI_ROTATION_90 = 1u;

            public const uint ASI_ROTATION_180 = 2u;

            public const uint ASI_ROTATION_270 = 3u;

            /// <summary>
            /// Format flags for DrawText_, with the same values as in gdiobj. DT_NOPREFIX and
            /// DT_LEFT are 0, so OR-ing them in changes nothing.
            /// </summary>
            public const uint DT_CENTER = 1u;

            public const uint DT_VCENTER = 4u;

            public const uint DT_SINGLELINE = 32u;

            public const uint DT_NOCLIP = 256u;

            public const uint DT_CALCRECT = 1024u;

            public const uint DT_RIGHT = 2u;

            public const uint DT_NOPREFIX = 0u;

            public const uint DT_LEFT = 0u;

            /// <summary>
            /// These are int, unlike gdiobj's uint versions, because SetArcDirection_ takes an int.
            /// </summary>
            public const int AD_COUNTERCLOCKWISE = 1;

            public const int AD_CLOCKWISE = 0;

            /// <summary>
            /// Owning asi instance; drawing, symbol access and object lookups all go through it.
            /// </summary>
            public asi gasi;

            /// <summary>
            /// Copies characters up to the first '\0'. A leading '\0' yields an empty string, and
            /// an array with no terminator runs past its end and throws IndexOutOfRangeException.
            /// </summary>
            public static string tostr(char[] ca)
            {
                string text = "";
                int num = 0;
                while (ca[num] != 0)
                {
                    text += ca[num++].ToString();
                }

                return text;
            }

            /// <summary>
            /// Returns gasi.xengine as 1 or 0 for callers that expect an int flag.
            /// </summary>
            public int isxengine___()
            {
                return gasi.xengine ? 1 : 0;
            }

            /// <summary>
            /// Reads property paramnum of another object by index. It returns false only when num
            /// is not below GetObjectNumber(). Otherwise it returns true and sets bValid to whether
            /// that object's getproperties___ returned exactly 1; with the base getproperties___,
            /// bValid ends up false.
            /// </summary>
            public bool getsonparameter(uint num, int paramnum, ref object? pvalue, ref bool bValid)
            {
                int objectNumber = gasi.GetObjectNumber();
                if (num >= (uint)objectNumber)
                {
                    return false;
                }

                bValid = gasi.asiobjs[(int)num].getproperties___(paramnum, ref pvalue) == 1;

                return true;
            }

            /// <summary>
            /// Builds a 28-byte packet in the machine's byte order and hands it to
            /// gasi.writepipeclientfast_e. Offset 0 holds a fixed header constant, offset 4 the
            /// length 28, offset 8 the constant 1, offset 12 a unics_e entry, offset 16 the
            /// property id and offset 20 val as an 8-byte double. Always returns 1, and the gasi
            /// parameter shadows the field of the same name.
            /// </summary>
            public int yfastevent___(asi gasi, int property, double val)
            {
                byte[] array = new byte[28];
                Array.Copy(BitConverter.GetBytes(286370578u), 0, array, 0, 4);
                Array.Copy(BitConverter.GetBytes(28u), 0, array, 4, 4);
                Array.Copy(BitConverter.GetBytes(1u), 0, array, 8, 4);
                // When bit 31 of property is set, bits 16–30 select the unics_e index; otherwise
                // gasi.eventobject does. Example: 0x80030005 targets unics_e[3] with id 5, while
                // plain 5 targets unics_e[eventobject] with id 5.
                if ((property & 0x80000000u) != 0)
                {
                    Array.Copy(
                        BitConverter.GetBytes(gasi.unics_e[(property & 0x7FFF0000) >> 16]),
                        0,
                        array,
                        12,
                        4
                    );
                }
                else
                {
                    Array.Copy(BitConverter.GetBytes(gasi.unics_e[gasi.eventobject]), 0, array, 12, 4);
                }

                // Only bits 0–14 are sent as the id, so bit 15 and the index bits never reach the
                // packet.
                Array.Copy(BitConverter.GetBytes((uint)(property & 0x7FFF)), 0, array, 16, 4);
                Array.Copy(BitConverter.GetBytes(val), 0, array, 20, 8);
                gasi.writepipeclientfast_e(28u, array);
                return 1;
            }

            /// <summary>
            /// Maps testrect from object num's local frame into grid coordinates. It then returns
            /// true and sets _object to the first object index, in ascending order, whose
            /// mechanical connection rectangles overlap it, with touching edges counting as
            /// overlap. testrect is changed in place and keeps the mapped coordinates afterwards;
            /// _object is left untouched when the method returns false.
            /// </summary>
            public bool ismecconnexiontrue___(ref Rect testrect, uint num, ref uint _object)
            {
                uint objectCount = (uint)gasi.GetObjectNumber();
                uint current = num;
                int x = 0;
                int y = 0;
                int modifier = 0;
                uint w = 0u;
                uint h = 0u;
                gasi.GetObjectPos((int)current, ref x, ref y, ref modifier);
                gasi.GetObjectSize((int)current, ref w, ref h);
                // Rotates the rectangle, then shifts it by the object's size according to the
                // quarter turn. For a 4-wide, 2-high object: turn 1 adds 2 to left and right, turn
                // 2 adds 4 to left and right and 2 to top and bottom, turn 3 adds 4 to top and
                // bottom, and turn 0 adds nothing.
                rotaterect_(modifier, ref testrect.left, ref testrect.top, ref testrect.right, ref testrect.bottom);
                switch (modifier & 3)
                {
                    case 1:
                        testrect.left += (int)h;
                        testrect.right += (int)h;
                        break;
                    case 2:
                        testrect.left += (int)w;
                        testrect.right += (int)w;
                        testrect.top += (int)h;
                        testrect.bottom += (int)h;
                        break;
                    case 3:
                        testrect.top += (int)w;
                        testrect.bottom += (int)w;
                        break;
                }

                // The stored position is scaled by ASI_DDRIVE_BUTTON before it is added. A
                // position of (3,1) therefore offsets the rectangle by 3 and 1 times that factor.
                x *= ASI_DDRIVE_BUTTON;
                y *= ASI_DDRIVE_BUTTON;
                testrect.left += x;
                testrect.right += x;
                testrect.top += y;
                testrect.bottom += y;
                // Rotation can leave left greater than right or top greater than bottom. Swapping
                // restores the normal order, which IntersectRect needs for a meaningful result.
                if (testrect.left > testrect.right)
                {
                    int left = testrect.left;
                    testrect.left = testrect.right;
                    testrect.right = left;
                }

                if (testrect.top > testrect.bottom)
                {
                    int top = testrect.top;
                    testrect.top = testrect.bottom;
                    testrect.bottom = top;
                }

                // Every object is scanned from index 0 upward, and the first overlap found ends
                // the search.
                for (uint other = 0u; other < objectCount; other++)
                {
                    // A fresh buffer of 128 slots is allocated for each object; see
                    // getmecconnexion___ for the limit this sets.
                    Rect[] rectconnn = new Rect[128];
                    int nconnexion = 0;
                    gasi.asiobjs[(int)other].getmecconnexion___(ref nconnexion, ref rectconnn);
                    // x, y, modifier, w and h are reused for the candidate object, overwriting the
                    // values read for num.
                    gasi.GetObjectPos((int)other, ref x, ref y, ref modifier);
                    x *= ASI_DDRIVE_BUTTON;
                    y *= ASI_DDRIVE_BUTTON;
                    gasi.GetObjectSize((int)other, ref w, ref h);
                    for (uint connexion = 0u; connexion < nconnexion; connexion++)
                    {
                        Rect lprcDst = new Rect();
                        rotaterect_(modifier, ref rectconnn[connexion].left, ref rectconnn[connexion].top, ref rectconnn[connexion].right, ref rectconnn[connexion].bottom);
                        switch (modifier & 3)
                        {
                            case 1:
                                rectconnn[connexion].left += (int)h;
                                rectconnn[connexion].right += (int)h;
                                break;
                            case 2:
                                rectconnn[connexion].left += (int)w;
                                rectconnn[connexion].right += (int)w;
                                rectconnn[connexion].top += (int)h;
                                rectconnn[connexion].bottom += (int)h;
                                break;
                            case 3:
                                rectconnn[connexion].top += (int)w;
                                rectconnn[connexion].bottom += (int)w;
                                break;
                        }

                        rectconnn[connexion].left += x;
                        rectconnn[connexion].right += x;
                        rectconnn[connexion].bottom += y;
                        rectconnn[connexion].top += y;
                        if (rectconnn[connexion].left > rectconnn[connexion].right)
                        {
                            int left2 = rectconnn[connexion].left;
                            rectconnn[connexion].left = rectconnn[connexion].right;
                            rectconnn[connexion].right = left2;
                        }

                        if (rectconnn[connexion].top > rectconnn[connexion].bottom)
                        {
                            int top2 = rectconnn[connexion].top;
                            rectconnn[connexion].top = rectconnn[connexion].bottom;
                            rectconnn[connexion].bottom = top2;
                        }

                        if (IntersectRect(ref lprcDst, ref testrect, ref rectconnn[connexion]))
                        {
                            _object = other;
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Closed-interval overlap test: true when the rectangles share any point, including a
            /// shared edge or corner. Example: r1 (0,0)-(10,10) and r2 (10,5)-(20,15) touch at x =
            /// 10 and give true; with r2 starting at x = 11 the result is false. Both rectangles
            /// must be normalized, with left ≤ right and top ≤ bottom.
            /// </summary>
            public static bool IntersectRect(ref Rect lprcDst, ref Rect r1, ref Rect r2)
            {
                return r2.left <= r1.right && r2.right >= r1.left && r2.top <= r1.bottom && !(r2.bottom < r1.top);
            }

            /// <summary>
            /// Sets ydynmodifrequired and its _e counterpart to 1 together; nothing here clears
            /// them.
            /// </summary>
            public void setydynmodified()
            {
                gasi.ydynmodifrequired = 1;
                gasi.ydynmodifrequired_e = 1;
            }

            /// <summary>
            /// An empty symbol, meaning its first char is '\0', returns false and writes nothing. A
            /// null array throws NullReferenceException.
            /// </summary>
            public bool quickvarwrite(char[] symbol, int value)
            {
                if (symbol[0] == '\0')
                {
                    return false;
                }

                asi.WriteASISymbol(symbol, value);
                return true;
            }

            /// <summary>
            /// Never returns false. When ReadASISymbol reports failure, the symbol is written as 0
            /// and value is set to 0, so callers always receive a usable number.
            /// </summary>
            public bool quickvarread(char[] symbol, ref int value)
            {
                bool ok = false;
                uint index = 0u;
                value = asi.ReadASISymbol(symbol, ref ok, ref index);
                if (ok)
                {
                    return true;
                }

                asi.WriteASISymbol(symbol, 0);
                value = 0;
                return true;
            }

            /// <summary>
            /// The ___ forms forward unchanged to the plain methods of the same name.
            /// </summary>
            public bool quickvarread___(char[] symbol, ref int value)
            {
                return quickvarread(symbol, ref value);
            }

            public bool quickvarwrite___(char[] symbol, int value)
            {
                return quickvarwrite(symbol, value);
            }

            public bool getsonparameter___(uint num, int paramnum, ref object? pvalue, ref bool bValid)
            {
                return getsonparameter(num, paramnum, ref pvalue, ref bValid);
            }

            public bool getisruning___()
            {
                return gasi.runing;
            }

            public void SetArcDirection_(int modifier, int a)
            {
                gasi.SetArcDirection_(modifier, a);
            }

            public void rotaterect_(int modifier, ref int x1, ref int y1, ref int x2, ref int y2)
            {
                gasi.rotaterect_(modifier, ref x1, ref y1, ref x2, ref y2);
            }

            public void SetBkMode(int o)
            {
                gasi.SetBkMode(o);
            }

            public void SetTextColor(uint c)
            {
                gasi.SetTextColor(c);
            }

            public void Polygon_(int the_modifier, decimal[,] lppt, int cPoints)
            {
                gasi.Polygon_(the_modifier, lppt, cPoints);
            }

            public void Polylines_(int modifier, decimal[,] point, int len)
            {
                gasi.Polylines_(modifier, point, len);
            }

            public void SelectObject(gdiobj? o)
            {
                gasi.SelectObject(o);
            }

            public gdiobj? GetStockObject(gdiobj? o)
            {
                return gasi.GetStockObject(o);
            }

            public int DrawText_(int the_modifier, string lpchText, int cchText, ref Rect lprc, uint format)
            {
                return gasi.DrawText_(the_modifier, lpchText, cchText, ref lprc, format);
            }

            public int DrawRText_(int modifier, string lp, int nCount, ref Rect lpRect, uint format)
            {
                return gasi.DrawRText_(modifier, lp, nCount, lpRect, format);
            }

            /// <summary>
            /// Decimal coordinates here and in the other forwards are truncated toward zero by the
            /// (int) cast, so 2.9 becomes 2 and -2.9 becomes -2. A value outside the int range
            /// throws OverflowException.
            /// </summary>
            public void Chord_(
                int modifier,
                decimal x1,
                decimal y1,
                decimal x2,
                decimal y2,
                decimal x3,
                decimal y3,
                decimal x4,
                decimal y4)
            {
                gasi.Chord_(modifier, (int)x1, (int)y1, (int)x2, (int)y2, (int)x3, (int)y3, (int)x4, (int)y4);
            }

            public void Ellipse_(int the_modifier, decimal left, decimal top, decimal right, decimal bottom)
            {
                gasi.Ellipse_(the_modifier, (int)left, (int)top, (int)right, (int)bottom);
            }

            public void Rectangle_(int the_modifier, decimal left, decimal top, decimal right, decimal bottom)
            {
                gasi.Rectangle_(the_modifier, (int)left, (int)top, (int)right, (int)bottom);
            }

            public void RoundRect_(
                int modifier,
                decimal x1,
                decimal y1,
                decimal x2,
                decimal y2,
                decimal dx,
                decimal dy)
            {
                gasi.Rectangle_(modifier, (int)x1, (int)y1, (int)x2, (int)y2);
            }

            public void Arc_(
                int modifier,
                decimal x1,
                decimal y1,
                decimal x2,
                decimal y2,
                decimal x3,
                decimal y3,
                decimal x4,
                decimal y4)
            {
                gasi.Arc_(modifier, (int)x1, (int)y1, (int)x2, (int)y2, (int)x3, (int)y3, (int)x4, (int)y4);
            }

            /// <summary>
            /// point is ignored; only x and y, truncated to int, reach gasi.
            /// </summary>
            public void MoveToEx_(int the_modifier, decimal x, decimal y, object? point = null)
            {
                gasi.MoveToEx_(the_modifier, (int)x, (int)y);
            }

            /// <summary>
            /// Any exception from the line call, including an overflowing coordinate cast inside
            /// the try, is caught and dropped, so the caller's drawing sequence carries on.
            /// </summary>
            public void LineTo_(int the_modifier, decimal x, decimal y)
            {
                try
                {
                    gasi.LineTo_(the_modifier, (int)x, (int)y);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Empty in the base class, so a component without its own step leaves all three arrays
            /// untouched.
            /// </summary>
            public virtual void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
            {
            }

            /// <summary>
            /// beforerun___ and afterrun___ do nothing in the base class, so overriding them is
            /// optional.
            /// </summary>
            public virtual void beforerun___()
            {
            }

            public virtual void afterrun___()
            {
            }

            /// <summary>
            /// The base leaves every array as passed, so a component that does not override it
            /// declares no connections here.
            /// </summary>
            public virtual void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
            {
            }

            /// <summary>
            /// The base returns null for every nco, so callers must handle a missing list.
            /// </summary>
            public virtual List<vconnection>? getvconnexion___(uint nco)
            {
                return null;
            }

            /// <summary>
            /// Base defaults: no configuration object, model 0 and nmodel -1.
            /// </summary>
            public virtual object? getconf___(out uint model, out int nmodel)
            {
                model = 0u;
                nmodel = -1;
                return null;
            }

            public virtual int setconf___(uint model, object P)
            {
                return 0;
            }

            public virtual void modelchange___(int model)
            {
            }

            public virtual void refreshconf___(object P)
            {
            }

            /// <summary>
            /// A return of exactly 1 is what getsonparameter treats as valid. The base returns 0
            /// and leaves value unchanged.
            /// </summary>
            public virtual int getproperties___(int propertie, ref object? value)
            {
                return 0;
            }

            /// <summary>
            /// The base allocates nothing, leaves datasize unchanged and returns IntPtr.Zero.
            /// </summary>
            public virtual IntPtr dllinit___(asi asi, ref uint datasize)
            {
                return IntPtr.Zero;
            }

            /// <summary>
            /// Frees with Marshal.FreeHGlobal. A non-zero pointer from an overridden dllinit___
            /// must therefore come from Marshal.AllocHGlobal and be released only once.
            /// </summary>
            public virtual void dlluninit___(IntPtr pdatas)
            {
                Marshal.FreeHGlobal(pdatas);
            }

            /// <summary>
            /// The base consumes nothing from dat: pos stays where it is and 0 is returned.
            /// </summary>
            public virtual int load___(byte[] dat, ref int pos)
            {
                return 0;
            }

            public virtual void afterloadinit___()
            {
            }

            public virtual int setproperties___(int propertie, object value)
            {
                return 0;
            }

            public virtual void init___()
            {
            }

            public virtual void draw___(gdiobj? staticpen, gdiobj? mobilpen, gdiobj? connexionpen, int modifier)
            {
            }

            public virtual void visudraw___(gdiobj? truepen, gdiobj? falsepen, gdiobj? unknowpen, int rotation)
            {
            }

            public virtual void drawdyn___(draw2d d2d, gdiobj? staticpen, gdiobj? mobilpen, gdiobj? connexionpen, int modifier)
            {
            }

            public virtual void visudrawdyn___(draw2d d2d, gdiobj? truepen, gdiobj? falsepen, gdiobj? unknowpen, int rotation)
            {
            }

            public virtual void validatedata___(bool read)
            {
            }

            public virtual void getactionzones___(int modifier, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
            {
            }

            public virtual void mouseevent___(int evt, int zone)
            {
            }

            public virtual void animate___()
            {
            }

            public virtual int getlinkedconnexion___(uint num, ref uint[] list)
            {
                return 0;
            }

            /// <summary>
            /// The base reports no rectangles, so ismecconnexiontrue___ finds nothing for this
            /// object. An override may fill at most 128 entries, the size of the buffer that method
            /// passes in.
            /// </summary>
            public virtual void getmecconnexion___(ref int nconnexion, ref Rect[] rectconnn)
            {
                nconnexion = 0;
            }

            public virtual void initvd___()
            {
            }

            public virtual void uninitvd___()
            {
            }

            /// <summary>
            /// The base returns null, so callers must handle a missing object.
            /// </summary>
            public virtual object getD()
            {
                return null;
            }

            /// <summary>
            /// The base returns 0.0 for every index.
            /// </summary>
            public virtual double getmeasure(int index)
            {
                return 0.0;
            }

            public virtual void setexternals___(uint num)
            {
            }

            /// <summary>
            /// The base leaves mvs unchanged.
            /// </summary>
            public virtual void getmonitoringvariables___(ref List<monotoringvariable> mvs)
            {
            }
        }

        /// <summary>
        /// Two end points, x1,y1 and x2,y2, with a technologie code and an int pleasedestroy flag;
        /// all fields are zero by default.
        /// </summary>
        public class asimatrixconnexion
        {
            public int technologie;

            public int x1;

            public int y1;

            public int x2;

            public int y2;

            public int pleasedestroy;
        }

        /// <summary>
        /// Point record with curvalue, curvalue2 and a fixed 64-slot futurevalues buffer.
        /// nfuturevalues counts the slots in use and must stay at or below 64.
        /// </summary>
        public class asimatrixitem
        {
            public int technologie;

            public int x;

            public int y;

            public double curvalue;

            public double[] futurevalues = new double[64];

            public uint nfuturevalues;

            public int lastwrite;

            public double curvalue2;

            public uint lastaccess;
        }

        /// <summary>
        /// Adds nothing, so it behaves exactly like asiobj with every hook empty.
        /// </summary>
        private class asi_static : asiobj
        {
        }

        public delegate void OnSelectedObjectsChangedDelegate(int nsel);

        /// <summary>
        /// Pairs a text name with a component Type.
        /// </summary>
        private class libasiobj
        {
            public string txtname;

            public Type classtype;

            public libasiobj(string s, Type c)
            {
                txtname = s;
                classtype = c;
            }
        }

        public struct asisymbol
        {
            public string symbol;

            public int val;
        }

        public struct sco
        {
            public uint o1;

            public uint c1;

            public uint o2;

            public uint c2;
        }

        public struct xnode
        {
            public int x;

            public int y;

            public uint[] segs;

            public uint nsegs;

            public double v;

            public int knownv;

            public int powerpos;

            public int group;

            public double i;
        }

        public struct xseg
        {
            public uint n0;

            public uint n1;

            public uint[] objs;

            public uint[] xco;

            public uint[] yco;

            public float[] rs;

            private uint nobjs;

            private bool broken;

            private double r;

            private double i;
        }
    }
}
