/*
 * Implements a two-ended link element for the lorvenor.asi host. It draws a vertical segment
 * between two connection points, colours it by a ternary state, and in the dynamic view spins a
 * small arrowhead whose direction follows the sign of an intensity value. All state lives in the D
 * object, which dllinit___ copies into unmanaged memory and validatedata___ copies back and forth,
 * so the host sees and edits it as a raw block. run___ sets the state from the first input, and
 * getproperties___ and setproperties___ expose fields by property id. The draw methods clear bits
 * of a redraw flag that init___ and afterloadinit___ set, and visudrawdyn___ records the Unity
 * objects it alters so that uninitvd___ can put them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;

using lorvenor;
using static lorvenor.color;
using static UnityEngine.UI.Image;
using static lorvenor.draw;
using static lorvenor.fonctions;
using static lorvenor.list;
using static lorvenor.asi;
using System.Security.Cryptography;

class asi_linkvpneu : lorvenor.asi.asiobj
{
    /// <summary>
    /// Sequential layout with 8-byte packing fixes the order in which Marshal copies these fields
    /// to and from the unmanaged block. Adding, removing or reordering fields changes the block's
    /// size and layout, which dllinit___ reports through datasize.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
    class datas
    {
        public uint largeur___;
        public uint hauteur___;
        /// <summary>
        /// Ternary state set by run___ or the STATE property. visudraw___ compares it with
        /// TERNARYSTATES values, while visudrawdyn___ tests it against the literal 1.
        /// </summary>
        public int etat___;
        public uint selectionne___;
        public int posx___;
        public int posy___;
        public int rotation___;
        public int usecustomcolor___;
        public uint c_static___;
        public uint c_true___;
        public uint c_false___;
        public int l_style___;
        public gdiobj p_static___;
        public gdiobj p_true___;
        public gdiobj p_false___;
        /// <summary>
        /// The sign picks the spin direction in visudrawdyn___. Magnitudes below 0.001 hide the
        /// arrow.
        /// </summary>
        public float intensity___;
        public int showintensitypos___;

        /// <summary>
        /// Bit flags: bit 0 is set by init___ and afterloadinit___ and cleared by draw___. Bit 1 is
        /// cleared by visudraw___, and bit 3 makes visudrawdyn___ clear its draw2d.
        /// </summary>
        public int pleaseredraw___;
        /// <summary>
        /// Only follows etat inside setproperties___; nothing else in this class reads it.
        /// </summary>
        public int lastetat___;
        /// <summary>
        /// TickCount of the previous visudrawdyn___ call, used to turn elapsed milliseconds into a
        /// rotation step.
        /// </summary>
        public int lasttick___;

        /// <summary>
        /// Direction of the last spin: 0 after a positive intensity, 180 after a negative one. A
        /// change between them triggers the flip and shift in visudrawdyn___.
        /// </summary>
        public float lastangle___;
    }

    datas D = new datas();

    /// <summary>
    /// Per-instance clone of the renderer's shared material, so tinting one link does not recolour
    /// others that use the shared material.
    /// </summary>
    public Material visumaterial;
    /// <summary>
    /// Clone set aside by uninitvd___. It is destroyed only after visudrawdyn___ has assigned a
    /// fresh clone, so the renderers never point at a destroyed material in between.
    /// </summary>
    private Material lastvisumaterial;

    /// <summary>
    /// draw2d built and moved by visudrawdyn___; uninitvd___ restores its transform and clears it.
    /// </summary>
    private draw2d pleaseclear = null;
    /// <summary>
    /// Sibling object hidden while the dynamic view runs; uninitvd___ makes it active again.
    /// </summary>
    private GameObject pleasereactivate = null;
    /// <summary>
    /// Pose of the draw2d before its first spin, captured once while possaved is false.
    /// </summary>
    private Vector3 savedpos;
    private Quaternion savedrot;
    private bool possaved = false;

    /// <summary>
    /// Unmanaged block from dllinit___ that validatedata___ keeps in step with D.
    /// </summary>
    private IntPtr acodata;

    public override void uninitvd___()
    {
        if (pleaseclear)
        {
            // Restoring the saved pose before clearing means the next visudrawdyn___ call, which
            // captures the pose again, starts from the unrotated, unshifted transform rather than
            // from wherever the spin left it.
            if (possaved)
            {
                pleaseclear.transform.localPosition = new Vector3(savedpos.x, savedpos.y, savedpos.z);
                pleaseclear.transform.localRotation = new Quaternion(savedrot.x, savedrot.y, savedrot.z, savedrot.w);
            }
            pleaseclear.clear();
            pleaseclear = null;
        }
        possaved = false;

        // Resetting the direction flag together with the pose keeps the two consistent. With
        // lastangle at 0, the next negative intensity applies the flip and shift again from the
        // restored position.
        D.lastangle___ = 0f;

        if (pleasereactivate != null)
        {
            pleasereactivate.SetActive(true);
            pleasereactivate = null;
        }

        if (visumaterial!=null)
        {
            lastvisumaterial = visumaterial;
            visumaterial = null;
        }
    }

    /// <summary>
    /// Draws the static form: a segment from (0,0) to (0,hauteur) with the static pen, passing
    /// rotation to MoveToEx_ and LineTo_. Masking with 0xFE clears bit 0 of pleaseredraw and also
    /// every bit above the low byte.
    /// </summary>
    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
        D.pleaseredraw___ &= 0xFE;
        SelectObject(staticpen);
        MoveToEx_(rotation, 0, 0, null);
        LineTo_(rotation, 0, D.hauteur___);
    }

    /// <summary>
    /// Draws the same segment as draw___ but picks the pen from etat. UNKNOWN and FALSE get their
    /// own pens, and any other value, TRUE included, uses truepen. Masking with 0xFD clears bit 1
    /// and any bit above the low byte.
    /// </summary>
    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {
        D.pleaseredraw___ &= 0xFD;
        if (D.etat___ == (int)TERNARYSTATES.UNKNOWN)
        {
            SelectObject(unknowpen);
        }
        else if (D.etat___ == (int)TERNARYSTATES.FALSE)
        {
            SelectObject(falsepen);
        }
        else
        {
            SelectObject(truepen);
        }
        MoveToEx_(rotation, 0, 0, null);
        LineTo_(rotation, 0, D.hauteur___);
    }

    /// <summary>
    /// Builds and animates the dynamic view on d2d: a chevron is drawn once and tinted through a
    /// cloned material. On every call it is turned by an angle proportional to the time since the
    /// previous call, in the direction given by the sign of intensity.
    /// </summary>
    public override void visudrawdyn___(draw2d d2d, gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {
        
        // The pose is captured only once per run, before any rotation or shift, so uninitvd___
        // restores the original pose rather than an animated one.
        if (!possaved)
        {
            savedpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
            savedrot = new Quaternion(d2d.transform.localRotation.x, d2d.transform.localRotation.y, d2d.transform.localRotation.z, d2d.transform.localRotation.w);
            possaved = true;
        }

        // Bit 3 requests a fresh shape: it is cleared, along with any bit above the low byte, and
        // d2d is cleared before the created test below.
        if ((D.pleaseredraw___ & 0x0008) != 0)
        {
            D.pleaseredraw___ &= 0xF7;
            d2d.clear();
        }

        if (!d2d.created)
        {

            d2d.init();

            // Any etat other than 1 draws with falsepen.
            if (D.etat___ != 1)
            {
                SelectObject(falsepen);
            }
            else
            {
                SelectObject(truepen);
            }
            // The thickness is doubled only for the two strokes and restored right after, because
            // defaultthickness is a shared value on asi that other drawing reads.
            var dw = asi.defaultthickness;
            asi.defaultthickness *= 2f;
            // Two strokes meet at (largeur/2, 0) and end 5 units back at y = -5 and y = 5, forming
            // a chevron that points toward +x. With the default largeur of 10, the apex is at
            // (5,0) and the tails are at (0,-5) and (0,5).
            MoveToEx_(rotation, D.largeur___/2, 0, null);
            LineTo_(rotation, D.largeur___/2 - 5, -5);
            MoveToEx_(rotation, D.largeur___/2, 0, null);
            LineTo_(rotation, D.largeur___/2 - 5, 5);
            asi.defaultthickness = dw;
            d2d.cook((int)TYPEMORPH.PLIERM1);
            // Remembered so uninitvd___ can restore and clear this draw2d.
            pleaseclear = d2d;

        }

        // A clone is made only on the first call or after uninitvd___ has set the previous one
        // aside. It is assigned to both d2d and the parent's third child before the old clone is
        // destroyed.
        if (visumaterial==null)
        {
            visumaterial = new Material(d2d.GetComponent<Renderer>().sharedMaterial);
            d2d.GetComponent<Renderer>().material = visumaterial;
            d2d.transform.parent.GetChild(2).gameObject.GetComponent<Renderer>().material = visumaterial;
            if (lastvisumaterial != null)
            {
                Material.Destroy(lastvisumaterial);
                lastvisumaterial = null;
            }

            // The parent's first child stays hidden while the dynamic view is shown, and is
            // remembered so uninitvd___ can reactivate it.
            pleasereactivate = d2d.transform.parent.GetChild(0).gameObject;
            pleasereactivate.SetActive(false);
        }
         
        if (visumaterial!=null)
        {
            // Red when etat is 1, blue otherwise, applied on every call so state changes show
            // without rebuilding the shape.
            visumaterial.SetColor("_Color",D.etat___ != 1 ? Color.blue : Color.red);
        }


        // Integer subtraction is unchecked by default in C#, so ms stays correct when TickCount
        // wraps past int.MaxValue.
        int deltat = System.Environment.TickCount;
        int ms = deltat - D.lasttick___;
        D.lasttick___ = deltat;

        float v = D.intensity___;

        // Intensities within 0.001 of zero fall through to the last branch and hide the arrow.
        // Otherwise the sign picks one of two mirrored branches.
        if (v >= 0.001)
        {
            // Avant-gauche
            if (D.lastangle___ == 180f)
            {
                // The direction has changed from negative, so the object moves by one width
                // (largeur times screencoef) along the axis of the current quarter turn, reversed
                // when getscalex returns -64. For example, rotation 0 with scalex not -64 and
                // largeur 10 moves x by -10*screencoef.x.
                Vector3 origpos = new Vector3(0f, 0f, 0f);
                int scalex = asi.getscalex(rotation);
                switch (rotation & 3)
                {
                    case 0:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x + D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x - D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 1:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 2:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x - D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x + D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 3:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        }
                        break;
                }
                d2d.transform.localPosition = origpos;
            }

            // Step angle from elapsed time at 0.2 degrees per millisecond; for example, 50 ms
            // gives a 10 degree step.
            float da = 0.2f * ms;
            // Quarter turns 0 and 2 spin about x, while 1 and 3 spin about y. On a direction
            // change, 180 is added to both x and y, so the same Rotate call also flips the object.
            switch (rotation & 3)
            {
                case 0:
                case 2:
                    if (d2d.transform.rotation.eulerAngles.y == 180f)
                    {
                        d2d.transform.rotation = Quaternion.Euler(269f,d2d.transform.rotation.eulerAngles.y,d2d.transform.rotation.eulerAngles.z);
                    }
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 180f?180:0) + da,(D.lastangle___ == 180f?180:0), 0f));

                    break;
                case 1:
                case 3:
                    if (d2d.transform.rotation.eulerAngles.y > 90f && d2d.transform.rotation.eulerAngles.y < 270f)
                    {
                        d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x,270f,d2d.transform.rotation.eulerAngles.z);
                    }
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 180f?180:0), (D.lastangle___ == 180f?180:0) + da,0f));
                    break;
            }
            // Records the positive direction, so the next negative call performs the flip and
            // shift.
            D.lastangle___ = 0f;
            d2d.gameObject.SetActive(true);
        }
        else if (v <= -0.001)
        {
            // Avant-droit
            if (D.lastangle___ == 0f)
            {
                // Mirror of the positive branch with the shift reversed. It is entered when the
                // last spin was positive, which includes the first spin after init___ or
                // uninitvd___ because both leave lastangle at 0.
                Vector3 origpos = new Vector3(0f, 0f, 0f);
                int scalex = asi.getscalex(rotation);
                switch (rotation & 3)
                {
                    case 0:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x - D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x + D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 1:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 2:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x + D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x - D.largeur___*draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 3:
                        if (scalex == -64) {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        } else {
                            origpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.largeur___*draw2d.screencoef.y, d2d.transform.localPosition.z);
                        }
                        break;
                }
                d2d.transform.localPosition = origpos;
            }

            // Same time-based step as the positive branch.
            float da = 0.2f * ms;
            // Unlike the positive branch, quarter turns 0 and 2 normalise differently when Euler y
            // is at least 180. Case 0 keeps y and sets x to 89, while case 2 sets x to 85 and y to
            // 0.
            switch (rotation & 3)
            {
                case 0:
                    if (d2d.transform.rotation.eulerAngles.y >= 180f)
                    {
                        d2d.transform.rotation = Quaternion.Euler(89f, d2d.transform.rotation.eulerAngles.y,
                            d2d.transform.rotation.eulerAngles.z);
                    }
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0f ? 180 : 0) + da, (D.lastangle___ == 0f ? 180 : 0), 0f));
                    break;
                case 2:
                    if (d2d.transform.rotation.eulerAngles.y >= 180f)
                    {
                        d2d.transform.rotation = Quaternion.Euler(85f, 0f,
                            d2d.transform.rotation.eulerAngles.z);
                    }
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0f ? 180 : 0) + da, (D.lastangle___ == 0f ? 180 : 0), 0f));
                    break;
                case 1:
                case 3:
                    if (d2d.transform.rotation.eulerAngles.y > 90f && d2d.transform.rotation.eulerAngles.y < 270f)
                    {
                        d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 90f, d2d.transform.rotation.eulerAngles.z);
                    }
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0f ? 180 : 0) , (D.lastangle___ == 0f ? 180 : 0) + da, 0f));
                    break;
            }
            // Records the negative direction, so the next positive call performs the flip and
            // shift.
            D.lastangle___ = 180f;
            d2d.gameObject.SetActive(true);
        }
        else
        {
            // Near-zero intensity hides the arrow but keeps lastangle, so resuming in the same
            // direction continues without a flip.
            d2d.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empty; all movement happens in visudrawdyn___.
    /// </summary>
    public override void animate___()
    {
    }

    /// <summary>
    /// Thresholds the first input: values strictly above 200 give TRUE, and anything else, 200
    /// included, gives FALSE. This replaces the UNKNOWN set by dllinit___ at the first run. It
    /// writes 1 to the first output with write code 2, and iEllapsed is not used.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        if (matrixin[0] > 200)
        {
            D.etat___ = (int)TERNARYSTATES.TRUE;
        }
        else
        {
            D.etat___ = (int)TERNARYSTATES.FALSE;
        }
        matrixout[0] = 1;
        matrixwrite[0] = 2;
    }

    /// <summary>
    /// Reports two connection points of type 1, at (0,0) and (0,hauteur), which are the ends of the
    /// segment drawn by draw___. The type and coordinate arrays must hold at least two entries.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        nconnexion[0] = 2;
        connexiontype[0] = 1;
        connexionsx[0] = 0;
        connexionsy[0] = 0;

        connexiontype[1] = 1;
        connexionsx[1] = 0;
        connexionsy[1] = D.hauteur___;
    }

    /// <summary>
    /// Returns a field of D by property id with FUNCTIONOK, or ERRORFUNCTION with value untouched
    /// for an unknown id. Values are boxed as their field types, so uint fields come back as boxed
    /// uint and INTENSITY as boxed float. PLEASESAVE always reports 1, and ids 1000 and 1001 return
    /// fixed constants.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case (int)PROPERTIES.PLEASEREDRAW:
                value = D.pleaseredraw___;
                return FUNCTIONOK;
            case (int)PROPERTIES.WIDTH:
                value = D.largeur___;
                return FUNCTIONOK;
            case (int)PROPERTIES.HEIGHT:
                value = D.hauteur___;
                return FUNCTIONOK;
            case (int)PROPERTIES.ISSELECTED:
                value = D.selectionne___;
                return FUNCTIONOK;
            case (int)PROPERTIES.PLEASESAVE:
                value = 1;
                return FUNCTIONOK;
            case (int)PROPERTIES.ANGLE:
                value = D.rotation___;
                return FUNCTIONOK;
            case (int)PROPERTIES.POSX:
                value = D.posx___;
                return FUNCTIONOK;
            case (int)PROPERTIES.POSY:
                value = D.posy___;
                return FUNCTIONOK;
            case (int)PROPERTIES.USECUSTOMCOLOR:
                value = D.usecustomcolor___;
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR1:
                value = D.c_static___;
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR2:
                value = D.c_true___;
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR3:
                value = D.c_false___;
                return FUNCTIONOK;
            case (int)PROPERTIES.LINESTYLE:
                value = D.l_style___;
                return FUNCTIONOK;
            case (int)PROPERTIES.INTENSITY:
                value = D.intensity___;
                return FUNCTIONOK;
            case 1000:
                value = 1234;
                return FUNCTIONOK;
            case 1001:
                value = 1;
                return FUNCTIONOK;
            default:
                return ERRORFUNCTION;
        }
    }

    /// <summary>
    /// Writes a field by property id. Integer properties, including those stored as uint, must
    /// arrive as a boxed int, because (int)value unboxes and throws on any other boxed type.
    /// INTENSITY needs a boxed float. WIDTH and PLEASESAVE are read-only and return ERRORFUNCTION,
    /// and STATE can be set here although getproperties___ has no STATE case.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            case (int)PROPERTIES.PLEASEREDRAW:
                D.pleaseredraw___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.WIDTH:
                return ERRORFUNCTION;
            case (int)PROPERTIES.HEIGHT:
                // Height is at least 10. A negative int passes through uint and back unchanged and
                // is then raised: -3 becomes 4294967293 as uint, reads back as -3, and is stored
                // as 10. A value of 7 is likewise stored as 10.
                D.hauteur___ = ((uint)(int)value);
                if ((int)D.hauteur___ < 10) D.hauteur___ = 10;
                return FUNCTIONOK;
            case (int)PROPERTIES.ISSELECTED:
                D.selectionne___ = ((uint)(int)value);
                return FUNCTIONOK;
            case (int)PROPERTIES.PLEASESAVE:
                return ERRORFUNCTION;
            case (int)PROPERTIES.ANGLE:
                D.rotation___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.POSX:
                D.posx___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.POSY:
                D.posy___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.USECUSTOMCOLOR:
                D.usecustomcolor___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR1:
                D.c_static___ = ((uint)(int)value);
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR2:
                D.c_true___ = ((uint)(int)value);
                return FUNCTIONOK;
            case (int)PROPERTIES.CUSTOMCOLOR3:
                D.c_false___ = ((uint)(int)value);
                return FUNCTIONOK;
            case (int)PROPERTIES.LINESTYLE:
                D.l_style___ = (int)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.INTENSITY:
                D.intensity___ = (float)value;
                return FUNCTIONOK;
            case (int)PROPERTIES.STATE:
                D.etat___ = (int)value;
                // After this step, lastetat always equals etat.
                if (D.etat___ != D.lastetat___)
                {
                    D.lastetat___ = D.etat___;
                }
                return FUNCTIONOK;
            default:
                return ERRORFUNCTION;
        }
    }

    /// <summary>
    /// Reports no action zones, which matches the empty mouseevent___.
    /// </summary>
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        nactionzones[0] = 0;
    }

    /// <summary>
    /// Requests a static redraw through bit 0 and resets the tick baseline, so the first
    /// visudrawdyn___ step measures time from here. A lastangle of 0 means the first negative
    /// intensity will flip and shift.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= (0x0001);
        
        D.lasttick___ = System.Environment.TickCount;
        D.lastangle___ = 0f;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    /// <summary>
    /// Sets defaults: 10 wide, 50 high, UNKNOWN state, black static, red true and blue false
    /// colours, and no pens. It then allocates an unmanaged block of the marshalled size of datas,
    /// copies D into it and returns it. The same pointer is kept in acodata for validatedata___,
    /// and the size is passed back through datasize.
    /// </summary>
    public override IntPtr dllinit___(asi asi, ref UInt32 datasize)
    {
        gasi = asi;
        D.largeur___ = 10;
        D.hauteur___ = 50;
        D.etat___ = (int)TERNARYSTATES.UNKNOWN;
        D.selectionne___ = 0;
        D.usecustomcolor___ = 0;
        D.c_static___ = RGB(0, 0, 0);
        D.c_true___ = RGB(255, 0, 0);
        D.c_false___ = RGB(0, 0, 255);
        D.p_false___ = null;
        D.p_true___ = null;
        D.p_static___ = null;

        datasize = (uint)Marshal.SizeOf<datas>(D);

        IntPtr ioptr = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr((object)D, ioptr, false);

        acodata = ioptr;

        return ioptr;
    }

    /// <summary>
    /// After a load, requests a static redraw and leaves the three pens null, as dllinit___ does.
    /// </summary>
    public override void afterloadinit___()
    {
        D.pleaseredraw___ |= (0x0001);
        D.p_false___ = null;
        D.p_static___ = null;
        D.p_true___ = null;
    }

    /// <summary>
    /// Keeps D and the unmanaged block in step. When read is true, D is copied into the block at
    /// acodata; when false, the block is copied back into the existing D object. dllinit___ must
    /// have run first, so that acodata points at a valid block.
    /// </summary>
    public override void validatedata___(bool read)
    {

        if (read)
        {
            Marshal.StructureToPtr((object)D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }

    }
}
