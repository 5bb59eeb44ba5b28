/*
 * Models a straight link that the host draws as a line from (0,0) to (width,0), turned by a
 * rotation code, and animates a spinning arrowhead on it whose direction follows the sign of a
 * current intensity. The host gets its settings through dllinit___, which copies the field block D
 * into unmanaged memory, and keeps the two in step through validatedata___. It reads and writes
 * single fields by binding id through getproperties___ and setproperties___. draw___ and
 * visudraw___ draw the plain line and the state-coloured line, while visudrawdyn___ builds the
 * arrowhead once, recolours it and flips or spins it on every call. uninitvd___ undoes the scene
 * changes visudrawdyn___ made, and the two share pleaseredraw___ bits, lastangle___ and the saved
 * transform.
 */
using System;

using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TMPro;


using lorvenor;

/// <summary>
/// Two-ended link element: a fixed horizontal line plus an arrowhead that spins and turns round
/// with the sign of D.intensity___.
/// </summary>
class asi_linkhhydr : asi.asiobj
{


    /// <summary>
    /// Private copy of the draw2d's shared material, made on the first visudrawdyn___ after each
    /// uninit, so recolouring it leaves other objects that use the shared material untouched.
    /// </summary>
    public Material visumaterial;

    /// <summary>
    /// Material handed over by uninitvd___; it is kept alive until visudrawdyn___ makes the next
    /// copy and destroys it there.
    /// </summary>
    Material lastvisumaterial;

    /// <summary>
    /// The draw2d that holds the built arrowhead; uninitvd___ puts its transform back and clears
    /// it.
    /// </summary>
    draw2d pleaseclear;

    /// <summary>
    /// Child 0 of the draw2d's parent, hidden while the arrowhead is shown and made active again by
    /// uninitvd___.
    /// </summary>
    GameObject pleasereactivate;



    /// <summary>
    /// Sequential layout lets Marshal copy this object to and from the unmanaged block returned by
    /// dllinit___; the field order fixes the block layout, so adding or reordering fields changes
    /// the memory the host sees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    class datas
    {

        /*
        bind=1342177279
        label=Draw on screen
        type=int
        size=4
        valscale=1
        array=0
        validator=none
        help=pleaseredraw
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public UInt32 largeur___;
        /*
        bind=0
        label=Width
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public UInt32 hauteur___;
        /*
        bind=1
        label=Height
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 etat___;
        /*
        bind=1610612736
        label=init/unknown = -1, false = 0, Vtrue = 1
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=0
        associatedto=
        branchto=
        */
        public UInt32 selectionne___;
        /*
        bind=2
        label=Selected
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=validator_italic
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 posx___;
        /*
        bind=5
        label=X
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=Unvisible, made by autorouter
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 posy___;
        /*
        bind=6
        label=Y
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=Unvisible, made by autorouter
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 rotation___;
        /*
        bind=4
        label=Rotation
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=Unvisible, set orientation
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 usecustomcolor___;
        /*
        bind=10
        label=Use personalised colors
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=0
        associatedto=11,12,13,14,15
        branchto=
        */
        public UInt32 c_static___;
        /*
        bind=11
        label=Line Color
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=validator_RGB
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public UInt32 c_true___;
        /*
        bind=12
        label=Active Color
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=validator_RGB
        help=Line color when active
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public UInt32 c_false___;
        /*
        bind=13
        label=Abnormal Color
        type=UInt32
        size=4
        valscale=1
        array=0
        validator=validator_RGB
        help=Line color when abnormal
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 l_style___;
        /*
        bind=14
        label=Line style
        type=string
        size=4
        valscale=1
        array=5
        validator=pen
        help=Solid = 0, Dash = 1, Dot = 2, DashDot = 3, DashDotDot = 4
        defaultvalignore=0
        associatedto=
        branchto=
        */
        public asi.gdiobj p_static___;
        /*
        bind=20
        label=p_static
        type=gdiobj
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public asi.gdiobj p_true___;
        /*
        bind=21
        label=p_true
        type=gdiobj
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public asi.gdiobj p_false___;
        /*
        bind=22
        label=p_false
        type=gdiobj
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public float intensity___;
        /*
        bind=514
        label=Current Intensity
        type=float
        size=4
        valscale=1
        array=5
        validator=none
        help=The current intensity in the link
        defaultvalignore=0
        associatedto=
        branchto=
        */
        public Int32 showintensitypos___;
        /*
        bind=0
        label=
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 pleaseredraw___;
        /*
        bind=0
        label=
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public Int32 lastetat___;
        /*
        bind=0
        label=
        type=Int32
        size=4
        valscale=1
        array=0
        validator=none
        help=
        defaultvalignore=1
        associatedto=
        branchto=
        */
        public int lasttick___;
        /// <summary>
        /// Direction of the last drawn arrow: 0 forward, 180 reversed. The code compares it with ==
        /// against exactly these two values.
        /// </summary>
        public float lastangle___;
    }

    /// <summary>
    /// Single field block shared by every method here and mirrored into unmanaged memory at
    /// acodata.
    /// </summary>
    datas D = new datas();



    /// <summary>
    /// Undoes what visudrawdyn___ did to the scene, so a later session starts from the original
    /// transform, material and child visibility.
    /// </summary>
    public override void uninitvd___()
    {
        // A destroyed Unity object also tests false here, so a draw2d already gone is skipped.
        if (pleaseclear)
        {
            // The flips in visudrawdyn___ shift localPosition by the width each time; restoring
            // the transform saved on the first call removes that drift.
            if (possaved)
            {

                pleaseclear.transform.localPosition = new Vector3(savedpos.x, savedpos.y, savedpos.z);
                pleaseclear.transform.localRotation = new Quaternion(savedrot.x, savedrot.y, savedrot.z, savedrot.w);
            }
            pleaseclear.clear();
            pleaseclear = null;
        }
        // Resetting both makes the next visudrawdyn___ capture the transform again and treat the
        // restored orientation as forward.
        possaved = false;
        D.lastangle___ = 0;
        if (pleasereactivate != null)
        {
            pleasereactivate.SetActive(true);
            pleasereactivate = null;
        }
        // Not destroyed here; visudrawdyn___ destroys it once a new copy is in place.
        if (visumaterial != null)
        {
            lastvisumaterial = visumaterial;
            visumaterial = null;
        }

    }






    /// <summary>
    /// Draws the plain line with the static pen along the element's own x axis, from 0 to the
    /// width.
    /// </summary>
    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // Clears bit 0, the request set by init___ and afterloadinit___; because the mask is 0xFE,
        // every bit above 7 is cleared too.
        D.pleaseredraw___ &= 0xFE;

        SelectObject(staticpen);
        MoveToEx_(rotation, 0, 0, null);
        LineTo_(rotation, (decimal)D.largeur___, 0);
    }


    /// <summary>
    /// Draws the same line as draw___ with a pen chosen from the three-valued state.
    /// </summary>
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        // Clears bit 1; as in draw___, the 8-bit mask also drops every bit above 7.
        D.pleaseredraw___ &= 0xFD;

        // etat___ -1 takes the unknown pen, 0 the false pen, and any other value the true pen.
        if (D.etat___ == -1)
        {
            SelectObject(unknowpen);
        }
        else if (D.etat___ == 0)
        {
            SelectObject(falsepen);
        }
        else
        {
            SelectObject(truepen);
        }
        MoveToEx_(rotation, 0, 0, null);
        LineTo_(rotation, (decimal)D.largeur___, 0);

    }

    /// <summary>
    /// Local transform of the draw2d captured on the first visudrawdyn___ call, valid while
    /// possaved is true.
    /// </summary>
    Vector3 savedpos;

    Quaternion savedrot;
    bool possaved = false;

    /// <summary>
    /// Called repeatedly with elapsed time. It builds the arrowhead mesh once, keeps its material
    /// colour in step with the state, and each call either hides it or spins it, turning it round
    /// and shifting it when the sign of the intensity changes.
    /// </summary>
    public override void visudrawdyn___(draw2d d2d, asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {

        // Captured once per session so uninitvd___ can undo the position shifts and rotations made
        // below.
        if (possaved == false)
        {
            savedpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
            savedrot = new Quaternion(d2d.transform.localRotation.x, d2d.transform.localRotation.y, d2d.transform.localRotation.z, d2d.transform.localRotation.w);

            possaved = true;
        }

        // Bit 3 forces a rebuild: clearing the draw2d makes created false, so the block below
        // draws the arrowhead again.
        if (((D.pleaseredraw___ & 8)) != 0)
        {
            D.pleaseredraw___ &= 0xF7;
            d2d.clear();
        }

        if (!d2d.created)
        {
            d2d.init();

            // Unlike visudraw___, the unknown state -1 falls to the false pen here.
            if (D.etat___ == 1)
            {
                SelectObject(truepen);
            }
            else
            {
                SelectObject(falsepen);
            }
            // The arrowhead strokes are drawn twice the default thickness; the global value is put
            // back straight after so other drawing is not affected.
            float oldwidth = asi.defaultthickness;

            asi.defaultthickness *= 2;

            // A chevron pointing along +x at the line's middle. For width 50, integer halving
            // gives 25, and strokes run from (25,0) to (20,-5) and (20,5). setproperties___ keeps
            // the width at 10 or more, so the unsigned width/2-5 is at least 0.
            MoveToEx_(rotation, (decimal)(D.largeur___ / 2), 0, null);
            LineTo_(rotation, (decimal)((D.largeur___ / 2) - 5), -5);
            MoveToEx_(rotation, (decimal)(D.largeur___ / 2), 0, null);
            LineTo_(rotation, (decimal)((D.largeur___ / 2) - 5), 5);

            asi.defaultthickness = oldwidth;
            d2d.cook(4);
            // Remembered so uninitvd___ can restore and clear this draw2d.
            pleaseclear = d2d;


        }
        // Runs once per session, since uninitvd___ is the only place that nulls visumaterial.
        if (this.visumaterial == null)
        {
            this.visumaterial = new Material(d2d.GetComponent<Renderer>().sharedMaterial);
            d2d.GetComponent<Renderer>().material = this.visumaterial;
            // Child 2 of the same parent shares the copied material, so both are recoloured by the
            // SetColor below.
            d2d.transform.parent.GetChild(2).gameObject.GetComponent<Renderer>().material = this.visumaterial;
            if (lastvisumaterial != null)
            {
                // The copy from the previous session is destroyed only now, after the renderers
                // have been moved onto the new one.
                Material.Destroy(lastvisumaterial);
                lastvisumaterial = null;
            }

            pleasereactivate = d2d.transform.parent.GetChild(0).gameObject;
            pleasereactivate.SetActive(false);
        }

        if (this.visumaterial != null)
        {
            // Red for state 1 and blue for every other state, including -1.
            this.visumaterial.SetColor("_Color", (D.etat___ == 1) ? Color.red : Color.blue);
        }

        


        // Milliseconds since the last call, or since init___. In C#'s default unchecked
        // arithmetic, int subtraction gives the right difference even when TickCount wraps past
        // int.MaxValue.
        int current = System.Environment.TickCount;
        int elapsed = current - D.lasttick___;
        D.lasttick___ = current;


        float intensity = D.intensity___;


        // Values within ±0.001 of zero count as no current, so the arrow is hidden rather than
        // spun.
        if (intensity >= 0.001)
        {
            // The arrow was last reversed, so it is turned round here. The shift by the width
            // along the axis chosen by rotation&3 is the exact opposite of the one in the negative
            // branch, so a round trip returns to the start position.
            if (D.lastangle___ == 180)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                // The sign of the shift in each case depends on whether getscalex returns -64 for
                // this rotation.
                int ox = asi.getscalex(rotation);
                switch ((int)(rotation & 3))
                {
                    case 0:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x + D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x - D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 1:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        break;
                    case 2:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x - D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x + D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 3:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        break;
                }
                d2d.transform.localPosition = pos;

            }






            // 0.2 degrees per millisecond, so 50 ms between calls turns the arrow 10 degrees.
            float speed = 0.2f * elapsed;
            switch ((int)(rotation & 3))
            {
                case 0:
                case 2:
                    // When the world yaw reads exactly 180, pitch is snapped to 269 before
                    // spinning, keeping the x spin from running past that reading.
                    if (d2d.transform.rotation.eulerAngles.y == 180)
                    {
                        d2d.transform.rotation = Quaternion.Euler(269, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);

                    }


                    // On a reversal an extra 180 degrees on both x and y turns the arrow round;
                    // otherwise only the x spin is applied.
                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 180 ? 180 : 0) + speed, (D.lastangle___ == 180 ? 180 : 0), 0));
                    break;
                case 1:
                case 3:
                    // A yaw strictly between 90 and 270 is snapped to 270 before the y-axis spin
                    // for rotations 1 and 3.
                    if (d2d.transform.rotation.eulerAngles.y > 90)
                    {
                        if (d2d.transform.rotation.eulerAngles.y < 270)
                        {
                            d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 270, d2d.transform.rotation.eulerAngles.z);
                        }
                    }

                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 180 ? 180 : 0), (D.lastangle___ == 180 ? 180 : 0) + speed, 0));
                    break;
            }
            // Records forward so the next positive call spins without shifting or flipping again.
            D.lastangle___ = 0;
            d2d.gameObject.SetActive(true);

        }
        else if (intensity <= -0.001)
        {

            // lastangle___ starts at 0, so the first negative intensity always shifts and flips
            // the arrow.
            if (D.lastangle___ == 0)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                int ox = asi.getscalex(rotation);
                switch ((int)(rotation & 3))
                {
                    case 0:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x - D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x + D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 1:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + D.largeur___ * draw2d.screencoef.y, d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        break;
                    case 2:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x + D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x - D.largeur___ * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z);
                        }
                        break;
                    case 3:
                        if (ox == -64)
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        else
                        {
                            pos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + (D.largeur___ * draw2d.screencoef.y), d2d.transform.localPosition.z);
                        }
                        break;
                }
                d2d.transform.localPosition = pos;

            }


            // Same rate as the forward branch, 0.2 degrees per elapsed millisecond.
            float speed = 0.2f * elapsed;
            switch ((int)(rotation & 3))
            {
                case 0:
                    // Cases 0 and 2 snap differently once the yaw reaches 180: case 0 sets pitch
                    // 89 and keeps the yaw, case 2 sets pitch 85 and yaw 0.
                    if (d2d.transform.rotation.eulerAngles.y >= 180)
                    {
                        d2d.transform.rotation = Quaternion.Euler(89, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);

                    }


                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0 ? 180 : 0) + speed, (D.lastangle___ == 0 ? 180 : 0), 0));
                    break;

                case 2:
                    if (d2d.transform.rotation.eulerAngles.y >= 180)
                    {
                        d2d.transform.rotation = Quaternion.Euler(85, 0, d2d.transform.rotation.eulerAngles.z);

                    }

                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0 ? 180 : 0) + speed, (D.lastangle___ == 0 ? 180 : 0), 0));
                    break;
                case 1:
                case 3:
                    if (d2d.transform.rotation.eulerAngles.y > 90)
                    {
                        if (d2d.transform.rotation.eulerAngles.y < 270)
                        {
                            d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 90, d2d.transform.rotation.eulerAngles.z);
                        }
                    }

                    d2d.transform.Rotate(new Vector3((D.lastangle___ == 0 ? 180 : 0), (D.lastangle___ == 0 ? 180 : 0) + speed, 0));
                    break;
            }
            // Records reversed so later negative calls only spin.
            D.lastangle___ = 180;




            d2d.gameObject.SetActive(true);
        }
        else
        {
            // lastangle___ is left as it was, so when the current returns with the same sign the
            // arrow reappears without flipping.
            d2d.gameObject.SetActive(false);
        }

    }


    public override void animate___()
    {

    }


    /// <summary>
    /// Declares two connection points of type 3 at the two line ends, (0,0) and (width,0), in the
    /// element's own coordinates.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        nconnexion[0] = 2;
        connexiontype[0] = 3;
        connexionsx[0] = 0;
        connexionsy[0] = 0;
        connexiontype[1] = 3;
        connexionsx[1] = D.largeur___;
        connexionsy[1] = 0;
    }

    /// <summary>
    /// Returns 1 and fills value for a known id, and 0 for any other. etat___ has no case here, so
    /// reading it returns 0.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case (int)asi.bindto.pleaseredraw___:
                value = D.pleaseredraw___;
                break;
            // Constant values answered for these ids; they do not depend on D.
            case (int)asi.bindto.ishhydr___:
                value = (uint)0x80000002;
                break;
            case (int)asi.bindto.largeur___:
                value = D.largeur___;
                break;
            case (int)asi.bindto.hauteur___:
                value = D.hauteur___;
                break;
            case (int)asi.bindto.selectionne___:
                value = D.selectionne___;
                break;
            case (int)asi.bindto.dessinable___:
                value = 1;
                break;
            case (int)asi.bindto.rotation___:
                value = D.rotation___;
                break;
            case (int)asi.bindto.posx___:
                value = D.posx___;
                break;
            case (int)asi.bindto.posy___:
                value = D.posy___;
                break;
            case (int)asi.bindto.usecustomcolor___:
                value = D.usecustomcolor___;
                break;
            case (int)asi.bindto.c_static___:
                value = D.c_static___;
                break;
            case (int)asi.bindto.c_true___:
                value = D.c_true___;
                break;
            case (int)asi.bindto.c_false___:
                value = D.c_false___;
                break;
            case (int)asi.bindto.l_style___:
                value = D.l_style___;
                break;
            case (int)asi.bindto.intensity___:
                value = D.intensity___;
                break;
            case 1000:
                value = 1234;
                break;
            case 1001:
                value = 3;
                break;

            default:
                return 0;
        }
        return 1;
    }


    /// <summary>
    /// Unboxes value to the field's type. A boxed value of another type, such as a long for an int
    /// field, throws InvalidCastException. Returns 1 when the id was accepted.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {

        switch (propertie)
        {
            case (int)asi.bindto.pleaseredraw___:
                D.pleaseredraw___ = (int)value;
                break;


            case (int)asi.bindto.largeur___:
                D.largeur___ = (UInt32)(int)value;

                // Checked as a signed int, so huge unsigned values clamp as well: a boxed -5
                // becomes 4294967291, reads back as -5, and is set to 10. This floor keeps the
                // arrowhead maths in visudrawdyn___ non-negative.
                if ((int)D.largeur___ < 10) D.largeur___ = 10; 
                break;


            case (int)asi.bindto.hauteur___:
                // Height cannot be changed; it stays at the 10 set in dllinit___.
                return 0;

            case (int)asi.bindto.selectionne___:
                D.selectionne___ = (UInt32)(int)value;
                break;

            case (int)asi.bindto.posx___:
                D.posx___ = (Int32)value;
                break;

            case (int)asi.bindto.posy___:
                D.posy___ = (Int32)value;
                break;



            case (int)asi.bindto.rotation___:
                D.rotation___ = (Int32)value;
                break;
            case (int)asi.bindto.usecustomcolor___:
                D.usecustomcolor___ = (Int32)value;
                break;
            case (int)asi.bindto.c_static___:
                D.c_static___ = (System.UInt32)(Int32)value;
                break;
            case (int)asi.bindto.c_true___:
                D.c_true___ = (System.UInt32)(Int32)value;
                break;
            case (int)asi.bindto.c_false___:
                D.c_false___ = (System.UInt32)(Int32)value;
                break;
            case (int)asi.bindto.l_style___:
                D.l_style___ = (Int32)value;
                break;
            case (int)asi.bindto.intensity___:
                // The value must be a boxed float; a boxed double or int throws.
                D.intensity___ = (float)value;
                break;


            // State is accepted only under its binding id OR'd with 0x40000000; the plain id falls
            // to default and returns 0.
            case (int)asi.bindto.etat___|0x40000000:


                D.etat___ = (Int32)value;

                // Only lastetat___ is updated when the state changes; the arrow colour picks up
                // the new state on the next visudrawdyn___ call.
                if (D.etat___ != D.lastetat___)
                {



                    D.lastetat___ = D.etat___;
                }

                break;


            default:
                return 0;
        }

        return 1;
    }

    /// <summary>
    /// Reports no clickable zones, so mouseevent___ has nothing to react to.
    /// </summary>
    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        nactionzones[0] = 0;

    }


    /// <summary>
    /// Requests a static redraw through bit 0 and restarts the tick baseline, so the first spin
    /// after init uses a small elapsed time.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;

        D.lasttick___ = System.Environment.TickCount;
        D.lastangle___ = 0;
    }


    public override void mouseevent___(int _event, int zone)
    {

    }


    IntPtr acodata;
    /// <summary>
    /// Stores the host, sets defaults (width 50, height 10, state -1, black/red/blue colours, no
    /// pens) and returns an unmanaged copy of D sized by Marshal.SizeOf. The same pointer is kept
    /// in acodata for validatedata___.
    /// </summary>
    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;
        D.largeur___ = 50;
        D.hauteur___ = 10;
        D.etat___ = -1;
        D.selectionne___ = 0;

        D.usecustomcolor___ = 0;
        D.c_static___ = asi.RGB(0, 0, 0);
        D.c_true___ = asi.RGB(255, 0, 0);
        D.c_false___ = asi.RGB(0, 0, 255);
        D.p_false___ = null;
        D.p_true___ = null;
        D.p_static___ = null;

        datasize = (UInt32)Marshal.SizeOf(D);

        IntPtr ptr = Marshal.AllocHGlobal((Int32)datasize);

        // fDeleteOld is false: the freshly allocated block has no earlier contents to free.
        Marshal.StructureToPtr(D, ptr, false);


        acodata = ptr;
        return ptr;
    }


    /// <summary>
    /// After loading, requests a redraw and drops the pen references, as dllinit___ does.
    /// </summary>
    public override void afterloadinit___()
    {
        D.pleaseredraw___ |= 1;
        D.p_false___ = null;
        D.p_static___ = null;
        D.p_true___ = null;





    }


    /// <summary>
    /// read true copies D into the unmanaged block; false reloads D from the block in place, so
    /// host-side edits become visible to every method here.
    /// </summary>
    public override void validatedata___(bool read)
    {

        if (read)
        {
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }




}
