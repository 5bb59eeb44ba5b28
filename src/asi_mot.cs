/*
 * Models one small electric motor symbol with seven variants, chosen by D.model___, for a host
 * that drives it through the asi.asiobj overrides. dllinit___ fills the managed D, copies it into
 * an unmanaged block and keeps the pointer, and validatedata___ then copies D to or from that
 * block on request. draw___ paints the static symbol for the current model. visudraw___ paints the
 * running state: a dot on a circle at D.moteurangle___, with a pen picked from D.moteursens___ or
 * D.speed___. setproperties___ feeds speed and angle in, and the two drawing methods,
 * setproperties___, init___ and setconf___ share the bit flags in D.pleaseredraw___ to mark what
 * needs repainting.
 */
using System;
using System.Runtime.InteropServices;
using lorvenor;

/// <summary>
/// Per-instance state lives entirely in D, so the connection, property and drawing methods all
/// depend on D.model___ being one of 0 to 6; any other model draws nothing and exposes no linked or
/// mechanical connections.
/// </summary>
class asi_mot : asi.asiobj
{
    /// <summary>
    /// Managed working copy of the object's data, read and written by every method here and
    /// synchronised with the unmanaged block only through validatedata___.
    /// </summary>
    public datas D = new datas();
    /// <summary>
    /// Unmanaged block allocated in dllinit___ with room for one marshalled datas, used as source
    /// or target by validatedata___; it stays zero until dllinit___ has run.
    /// </summary>
    nint acodata;

    /// <summary>
    /// Sequential layout with Pack = 8 and the 512-entry inline char arrays fix the unmanaged image
    /// that Marshal.SizeOf measures and StructureToPtr writes, so reordering, adding or resizing
    /// fields changes that image.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public class datas
    {
        public int posx___; // décalage en x par rapport à l'origine de la feuille
        public int posy___; // décalage en y
        public int rotation___; // 0 = rotation par défaut
        public uint largeur___;  // largeur de l'objet dans son état par défaut
        public uint hauteur___;  // hauteur de l'objet dans son état par défaut
        public uint selectionne___;  // est-ce l'élément sélectionné ?
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] symbol___;  // symbole dans l'équation
        public uint model___;  // modèle de l'objet
        public uint instance___;  // attribut amené à évoluer avec les évolutions d'eSim
        public uint num___;  // identifiants de l'objet
        public int etat___;// < 0 --> modif D.
        public int moteurpos___;// position courante
        public int lastmoteurpos___;// derniere position courante
        /// <summary>
        /// Holds either a countdown, stepped toward zero by visudraw___ and driving both pen choice
        /// and angle advance, or the marker 0x12345678 written by setproperties___ when speed or
        /// angle is set directly.
        /// </summary>
        public int moteursens___;
        /// <summary>
        /// Angle in radians of the dot drawn by visudraw___ and of the mechanical connection in
        /// getmecconnexion___; visudraw___ keeps it between -6.28318 and 6.28318 by wrapping.
        /// </summary>
        public double moteurangle___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public double seuilmotor___; //  valeur seuil pour qu'il se mette en mouvement
        public double seuilminimotor___;//  seuil mini pour avoir l'animation proportiennelle.
        public double speed___;
        public float resistance___;
        public float intensity___;
        /// <summary>
        /// Bit flags: bit 0 is cleared by draw___ and set by init___, bit 1 is cleared by
        /// visudraw___ and set when speed or angle changes, and setconf___ sets bits 0 to 3
        /// together.
        /// </summary>
        public int pleaseredraw___;
        /// <summary>
        /// Last angle and speed seen by setproperties___, compared so that bit 1 of pleaseredraw___
        /// is raised only on a real change; init___ resets them to -1 and 0.
        /// </summary>
        public double lastmoteurangle___;
        public double lastspeed___;

    }

    /// <summary>
    /// Number of models reported by getconf___; models are numbered 0 to NMODELS - 1, matching the
    /// cases handled in the switches below.
    /// </summary>
    public const int NMODELS = 7;

    public override object getD()
    {
        return D;
    }

    /// <summary>
    /// Draws the static symbol in a 40 by 80 box: a circle from (0,20) to (40,60), leads bent
    /// toward it from the connection points, a text label, and extra strokes for some models; every
    /// coordinate is passed through the given rotation.
    /// </summary>
    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        asi.Rect rect = new asi.Rect();
        // The mask 0xff - 1 is 254, so this clears bit 0 (the static redraw request) and, being an
        // int AND, also clears every bit above bit 7.
        D.pleaseredraw___ &= (0xff - 1);
        asi.resetminmax();
        SetTextColor(0);
        SelectObject(staticpen);
        // Models 0 to 6 share the circle and the right lead from (40,0); the left lead, the centre
        // lead and the extra strokes depend on the model, so 5 starts its left lead at y 10 and 4
        // starts its centre lead at y 10.
        switch (D.model___)
        {
            case 0: // moteur + axe + aimant
            case 1: // moteur + axe
            case 2: // moteur + axe + aimant deux points
            case 3: // moteur pas à pas
            case 4: // moteur + axe + aimant + capteur optique  (analogique)
            case 5: // moteur + axe + capteur optique  (analogique)
            case 6: // moteur + axe + aimant + capteur optique
                SelectObject(GetStockObject(NULL_BRUSH));
                SelectObject(GetStockObject(NULL_BRUSH));
                // The circle spans (0,20) to (40,60), centred on (20,40) with radius 20, the same
                // centre visudraw___ and getmecconnexion___ use for the rotating dot.
                Ellipse_(rotation, 0, 20, 40, 60);
                if      (D.model___ == 0 || D.model___ == 1 || D.model___ == 2|| D.model___ == 3  || D.model___ == 4 || D.model___ == 6)
                {
                    MoveToEx_(rotation, 0, 0, null);
                    LineTo_(rotation, 0, 15);
                    LineTo_(rotation, 9, 24);
                }
                if     (D.model___ == 5 || D.model___ == 6)
                {
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 0, 15);
                    LineTo_(rotation, 9, 24);
                }
                MoveToEx_(rotation, 40, 0, null);
                LineTo_(rotation, 40, 15);
                LineTo_(rotation, 31, 24);
                if (D.model___ == 0 || D.model___ == 2 || D.model___ == 5 || D.model___ == 6)
                {
                    MoveToEx_(rotation, 20, 0, null);
                    LineTo_(rotation, 20, 20);
                }
                if (D.model___ == 4 || D.model___ == 6)
                {
                    MoveToEx_(rotation, 20, 10, null);
                    LineTo_(rotation, 20, 20);
                }
                // For models 4, 5 and 6, a short wire at y 10 from x 0 to 8, two vertical bars
                // from y 5 to 15 at x 8 and x 12, and a wire on to x 20; model 6 repeats the same
                // pattern between x 20 and x 40.
                if (D.model___ == 4 || D.model___ == 5 || D.model___ == 6)
                {
                    MoveToEx_(rotation, 0, 10, null);
                    LineTo_(rotation, 8, 10);
                    MoveToEx_(rotation, 8, 5, null);
                    LineTo_(rotation, 8, 15);
                    MoveToEx_(rotation, 12, 5, null);
                    LineTo_(rotation, 12, 15);
                    MoveToEx_(rotation, 12, 10, null);
                    LineTo_(rotation, 20, 10);
                }
                if (D.model___ == 6)
                {
                    MoveToEx_(rotation, 20, 10, null);
                    LineTo_(rotation, 28, 10);
                    MoveToEx_(rotation, 28, 5, null);
                    LineTo_(rotation, 28, 15);
                    MoveToEx_(rotation, 32, 5, null);
                    LineTo_(rotation, 32, 15);
                    MoveToEx_(rotation, 32, 10, null);
                    LineTo_(rotation, 40, 10);
                }
                // Model 2 mirrors the top leads at the bottom edge: from y 80 up to y 65 and bent
                // to the circle at x 0 and x 40, plus a straight centre lead from y 80 to y 59.
                if (D.model___ == 2)
                {
                    MoveToEx_(rotation, 0, 80, null);
                    LineTo_(rotation, 0, 65);
                    LineTo_(rotation, 9, 56);

                    MoveToEx_(rotation, 40, 80, null);
                    LineTo_(rotation, 40, 65);
                    LineTo_(rotation, 31, 56);


                    MoveToEx_(rotation, 20, 80, null);
                    LineTo_(rotation, 20, 59);
                }

                // The text rectangle equals the circle's bounds, so a label centred horizontally
                // and vertically on one line sits in the middle of the circle.
                rect.left = 0;
                rect.right = (int)40;
                rect.top = (int)20;
                rect.bottom = (int)60;
                SetBkMode(0);
                if (D.model___ == 0 || D.model___ == 2)
                {
                    DrawText_(rotation, "M3~", 3, ref rect, (asi.DT.DT_CENTER | asi.DT.DT_VCENTER | asi.DT.DT_SINGLELINE | asi.DT.DT_NOCLIP));
                }
                if (D.model___ == 1 || D.model___ == 4  || D.model___ == 5|| D.model___ == 6)
                {
                    DrawText_(rotation, "M1~", 3, ref rect, (asi.DT.DT_CENTER | asi.DT.DT_VCENTER | asi.DT.DT_SINGLELINE | asi.DT.DT_NOCLIP));
                }
                // Model 3 gets a three-character label and, to the right of the centre, a solid
                // segment from x 26 to 38 at y 38 above three 2-unit dashes at y 42.
                if (D.model___ == 3) // moteur pas à pas
                {
                    DrawText_(rotation, "M  ", 3, ref rect, (asi.DT.DT_CENTER | asi.DT.DT_VCENTER | asi.DT.DT_SINGLELINE | asi.DT.DT_NOCLIP));
                    MoveToEx_(rotation, 26, 38, null);
                    LineTo_(rotation, 38, 38);
                    MoveToEx_(rotation, 26, 42, null);
                    LineTo_(rotation, 28, 42);
                    MoveToEx_(rotation, 30, 42, null);
                    LineTo_(rotation, 32, 42);
                    MoveToEx_(rotation, 34, 42, null);
                    LineTo_(rotation, 36, 42);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Draws the animated overlay: the circle again with a pen showing whether the motor runs, plus
    /// a 6 by 6 dot 15 units from the centre at moteurangle___, then advances the angle and steps
    /// the countdown in moteursens___, so each call is one animation frame.
    /// </summary>
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        int x, y;
        // The mask 0xff - 2 is 253, clearing bit 1 (the animation redraw request) and every bit
        // above bit 7.
        D.pleaseredraw___ &= (0xff - 2);
        switch (D.model___)
        {
            case 0:   // moteur à courant continu ou électrostatique
            case 4:   // moteur module analogique à courant continu
            case 5:
            case 6:
                // With the marker present the pen follows speed___ alone; otherwise it follows the
                // countdown, and the pen is picked before the countdown steps, so a value of 10 on
                // entry still draws with truepen.
                if ((uint)D.moteursens___ != 0x12345678)  // il y a des phases de dynamisation ou de fin de mouvement
                {
                    if ((D.moteursens___ <= 9) && (D.moteursens___ >= -9))
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                else
                {
                    if (D.speed___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                SelectObject(GetStockObject(NULL_BRUSH));
                Ellipse_(rotation, 0, 20, 40, 60);
                // Dot centre on a radius-15 circle around (20,40); for example, angle 0 gives
                // (35,40), and an angle of about 1.5708 gives (20,55) after truncation to int.
                x = 20 + (int)(15d * Math.Cos(D.moteurangle___));
                y = 40 + (int)(15d * Math.Sin(D.moteurangle___));
                Ellipse_(rotation, x - 3, y - 3, x + 3, y + 3);


                // In this group the countdown and angle advance run only when the marker is
                // absent, so a speed or angle set through setproperties___ freezes the countdown
                // here.
                if ((uint)D.moteursens___ != 0x12345678)  // il y a des phases de dynamisation ou de fin de mouvement
                {
                    if (D.moteursens___ > 0)
                    {
                        D.moteursens___--;
                    }
                    // Each frame with the count above 8 after stepping adds pi * speed / 20
                    // radians; with speed 1 that is about 0.157, roughly 40 frames per turn, and a
                    // count of 20 on entry yields 11 advancing frames (20 down to 10).
                    if (D.moteursens___ > 8)
                    {
                        D.moteurangle___ = D.moteurangle___ + (3.14159 * D.speed___ / 20d);
                        if (D.moteurangle___ > 6.28318)
                        {
                            D.moteurangle___ = D.moteurangle___ - 6.28318;
                        }
                    }
                    if (D.moteursens___ < 0)
                    {
                        D.moteursens___++;
                    }
                    if (D.moteursens___ < -8)
                    {
                        D.moteurangle___ = D.moteurangle___ - (3.14159 * D.speed___ / 20d);
                        if (D.moteurangle___ < -6.28318)
                        {
                            D.moteurangle___ = D.moteurangle___ + 6.28318;
                        }
                    }
                }
                break;

            // Single-direction variant: the pen is falsepen only when the count is exactly zero,
            // and the count here only moves down from positive values.
            case 1:   // moteur asynchrone monsens
                if ((uint)D.moteursens___ != 0x12345678)  // il y a des phases de dynamisation ou de fin de mouvement
                {
                    if (D.moteursens___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                else
                {
                    if (D.speed___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                SelectObject(GetStockObject(NULL_BRUSH));
                Ellipse_(rotation, 0, 20, 40, 60);
                x = 20 + (int)(15d * Math.Cos(D.moteurangle___));
                y = 40 + (int)(15d * Math.Sin(D.moteurangle___));
                Ellipse_(rotation, x - 3, y - 3, x + 3, y + 3);

                // Here the count steps and the angle advances without checking for the marker,
                // with the same step and wrap rule as models 0, 4, 5 and 6.
                if (D.moteursens___ > 0)
                {
                    D.moteursens___--;
                }
                if (D.moteursens___ > 8)
                {
                    D.moteurangle___ = D.moteurangle___ + (3.14159 * D.speed___ / 20d);
                    if (D.moteurangle___ > 6.28318)
                    {
                        D.moteurangle___ = D.moteurangle___ - 6.28318;
                    }
                }
                break;

            case 2:   // moteur asynchrone bisens
                if ((uint)D.moteursens___ != 0x12345678)  // il y a des phases de dynamisation ou de fin de mouvement
                {
                    // Model 2 uses 7 instead of the 9 and 8 bounds of the other models, both for
                    // choosing truepen and for advancing the angle in either direction.
                    if ((D.moteursens___ > 7) || (D.moteursens___ < -7))
                    {
                        SelectObject(truepen);
                    }
                    else
                    {
                        SelectObject(falsepen);
                    }
                }
                else
                {
                    if (D.speed___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                SelectObject(GetStockObject(NULL_BRUSH));
                Ellipse_(rotation, 0, 20, 40, 60);
                x = 20 + (int)(15d * Math.Cos(D.moteurangle___));
                y = 40 + (int)(15d * Math.Sin(D.moteurangle___));
                Ellipse_(rotation, x - 3, y - 3, x + 3, y + 3);


                // Positive counts turn the dot forward and negative counts turn it backward, each
                // stepping one unit toward zero per frame, so the motion stops once the count is
                // within -7 to 7.
                if (D.moteursens___ > 0)
                {
                    D.moteursens___--;
                }
                if (D.moteursens___ > 7)
                {
                    D.moteurangle___ = D.moteurangle___ + (3.14159 * D.speed___ / 20d);
                    if (D.moteurangle___ > 6.28318)
                    {
                        D.moteurangle___ = D.moteurangle___ - 6.28318;
                    }
                }
                if (D.moteursens___ < 0)
                {
                    D.moteursens___++;
                }
                if (D.moteursens___ < -7)
                {
                    D.moteurangle___ = D.moteurangle___ - (3.14159 * D.speed___ / 20d);
                    if (D.moteurangle___ < -6.28318)
                    {
                        D.moteurangle___ = D.moteurangle___ + 6.28318;
                    }
                }
                break;
            case 3:   // moteur pas à pas monsens
                if ((uint)D.moteursens___ != 0x12345678)  // il y a des phases de dynamisation ou de fin de mouvement
                {
                    if (D.moteursens___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                else
                {
                    if (D.speed___ == 0)
                    {
                        SelectObject(falsepen);
                    }
                    else
                    {
                        SelectObject(truepen);
                    }
                }
                SelectObject(GetStockObject(NULL_BRUSH));
                Ellipse_(rotation, 0, 20, 40, 60);
                x = 20 + (int)(15d * Math.Cos(D.moteurangle___));
                y = 40 + (int)(15d * Math.Sin(D.moteurangle___));
                Ellipse_(rotation, x - 3, y - 3, x + 3, y + 3);

                if (D.moteursens___ > 0)
                {
                    D.moteursens___--;
                }
                if (D.moteursens___ > 8)
                {
                    D.moteurangle___ = D.moteurangle___ + (3.14159 * D.speed___ / 20d);
                    if (D.moteurangle___ > 6.28318)
                    {
                        D.moteurangle___ = D.moteurangle___ - 6.28318;
                    }
                }
                if (D.moteursens___ < 0)
                {
                    D.moteursens___++;
                }
                if (D.moteursens___ < -8)
                {
                    D.moteurangle___ = D.moteurangle___ - (3.14159 * D.speed___ / 20d);
                    if (D.moteurangle___ < -6.28318)
                    {
                        D.moteurangle___ = D.moteurangle___ + 6.28318;
                    }
                }
                break;
            default:
                break;
        }

    }

    public override void animate___()
    {

    }
    /// <summary>
    /// For a connection index num, writes the indices joined to it into list and returns how many
    /// were written; models 1 and 3 pair indices, the others join each of 0, 1 and 2 to the other
    /// two, and any other num or model returns 0 and leaves list as it is.
    /// </summary>
    public override int getlinkedconnexion___(uint num, ref uint[] list)
    {
        switch (D.model___)
        {
            case 0:    // Moteur à courant continu ou électrostatique
                switch (num)
                {
                    case 0:
                        list[0] = 1;
                        list[1] = 2;
                        return (2);
                    case 1:
                        list[0] = 0;
                        list[1] = 2;
                        return (2);
                    case 2:
                        list[0] = 0;
                        list[1] = 1;
                        return (2);
                }
                break;
            case 1:    // Moteur asynchrone monosens
                // num ^ 1 flips the lowest bit, pairing 0 with 1 and 2 with 3; this path needs
                // list to hold one entry, the three-terminal paths two.
                list[0] = num ^ 1;
                return (1);
            case 2:    // Moteur asynchrone bisens
                switch (num)
                {
                    case 0:
                        list[0] = 1;
                        list[1] = 2;
                        return (2);
                    case 1:
                        list[0] = 0;
                        list[1] = 2;
                        return (2);
                    case 2:
                        list[0] = 0;
                        list[1] = 1;
                        return (2);
                }
                break;
            case 3:   // moteur pas à pas monsens
                list[0] = num ^ 1;
                return (1);
            case 4:    // Moteur à courant continu ou électrostatique + module analogique
            case 5:    // Moteur à courant continu ou électrostatique + module analogique
            case 6:    // Moteur à courant continu ou électrostatique + module analogique
                switch (num)
                {
                    case 0:
                        list[0] = 1;
                        list[1] = 2;
                        return (2);
                    case 1:
                        list[0] = 0;
                        list[1] = 2;
                        return (2);
                    case 2:
                        list[0] = 0;
                        list[1] = 1;
                        return (2);
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Lists the electrical connection points in a fixed order, all of type 2, and stores their
    /// count in nconnexion[0]; the arrays must have room for up to seven entries, the count reached
    /// by model 2.
    /// </summary>
    public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
    {
        int n = 0;

        if (
            D.model___ == 0 ||
            D.model___ == 1 ||
            D.model___ == 2 ||
            D.model___ == 3 ||
            D.model___ == 4 ||
            D.model___ == 6
            )  // alim 0V ou GND
        {
            connexiontype[n] = 2;
            connexionsx[n] = 0;
            connexionsy[n++] = 0;
        }
        if (
            D.model___ == 0 ||
            D.model___ == 2 ||
            D.model___ == 5 ||
            D.model___ == 6
            )  // capteur 1
        {
            connexiontype[n] = 2;
            connexionsx[n] = 20;
            connexionsy[n++] = 0;
        }
        // The point (40,0) is added for every model, as is (0,40) below; for example, model 0
        // yields (0,0), (20,0), (40,0), (0,40), a count of 4, and model 5 yields (20,0), (40,0),
        // (0,40), a count of 3.
        connexiontype[n] = 2;
        connexionsx[n] = 40;
        connexionsy[n++] = 0;

        if (D.model___ == 2) // moteur asynchrone bisens
        {
            connexiontype[n] = 2;
            connexionsx[n] = 0;
            connexionsy[n++] = 80;

            connexiontype[n] = 2;
            connexionsx[n] = 20;
            connexionsy[n++] = 80;

            connexiontype[n] = 2;
            connexionsx[n] = 40;
            connexionsy[n++] = 80;
        }
        // Added last for every model, including unknown ones, so its index is always n - 1.
        connexiontype[n] = 2;
        connexionsx[n] = 0;
        connexionsy[n++] = 40;

        nconnexion[0] = n;
    }

    /// <summary>
    /// Reads property propertie into value and returns 1 when the id is handled, 0 otherwise, in
    /// which case value is left unchanged; ids 0 to 9 cover size, selection, rotation, position and
    /// the text arrays, and the larger ids reach motor-specific data.
    /// </summary>
    public override int getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case 0:
                value = D.largeur___;
                break;
            case 1:
                value = D.hauteur___;
                break;
            case 2:
                value = D.selectionne___;
                break;
            case 3:
                value = 0;
                break;
            case 4:
                value = D.rotation___;
                break;
            case 5:
                value = D.posx___;
                break;
            case 6:
                value = D.posy___;
                break;
            case 7:
                value = D.ref___;
                break;
            case 8:
                value = D.desi___;
                break;
            case 9:
                value = D.fourni___;
                break;
            // The char arrays returned for ids 7, 8, 9 and 0x500 are the same array objects D
            // holds, so a caller that writes into them changes D directly.
            case 0x4FFFFFFF:
                value = D.pleaseredraw___;
                break;
            case 0x55667788:
                switch (D.model___)
                {
                    case 0:       // moteur courant continu et électrostatique
                    case 1:       // moteur asynchrone monosens
                    case 2:       // moteur asynchrone bisens
                    case 3:       // moteur pas à pas monosens
                    case 4:       // moteur courant continu avec capteur analogique
                    case 5:       // moteur (10%-90%)
                    case 6:       // moteur courant continu et électrostatique
                        value = (uint)(0x80000010);    // moteurs mécaniques 
                        break;

                    default:
                        value = (uint)(0xFFFFFFFF);
                        break;
                }
                break;
            case 0x50000000:
                value = D.model___;
                break;
            case 0x50000001:
                {
                    // Thresholds are doubles in D but are handed out as boxed floats, so a caller
                    // must unbox them as float.
                    float v = (float)D.seuilminimotor___;
                    value = v;
                }
                break;
            case 0x50000002:
                {
                    float v = (float)D.seuilmotor___;
                    value = v;
                }
                break;
            case 256:   // RESISTANCE ENTRE PHASES 0 et 1
                value = D.resistance___;
                break;
            case 0x500:
                value = D.symbol___;
                break;
            default:
                return (0);
        }
        return (1);
    }

    /// <summary>
    /// Writes property propertie from value and returns 1 when it is accepted, 0 otherwise; each
    /// unboxing cast needs the matching boxed type (float for speed and angle, int for ids 2 and 4
    /// to 6, double for 258, char[] for the texts), or it throws InvalidCastException.
    /// </summary>
    public override int setproperties___(int propertie, object value)
    {
        float v;

        switch (propertie)
        {
            case 0x4FFFFFFF:
                D.pleaseredraw___ = (int)value;
                return (1);
            case 0x50000000:
                // Stores a new speed, requests an animation repaint only when it differs from the
                // last one, then sets the marker so visudraw___ chooses its pen from speed___.
                v = (float)value;
                D.speed___ = v;
                if (D.speed___ != D.lastspeed___)
                {
                    D.pleaseredraw___ |= 2;
                    D.lastspeed___ = D.speed___;
                }
                D.moteursens___ = 0x12345678;
                if (D.symbol___[0] != 0)
                {
                    // When a symbol name is set, its first char being non-zero, the speed is also
                    // published under that name as an int scaled by 10000; for example, 0.25
                    // becomes 2500, with any fraction below that truncated.
                    quickvarwrite(D.symbol___, (int)(D.speed___ * 10000));
                }
                return (1);

            case 0x50000001:
                v = (float)value;
                D.moteurangle___ = v;
                if (D.moteurangle___ != D.lastmoteurangle___)
                {
                    D.pleaseredraw___ |= 2;
                    D.lastmoteurangle___ = D.moteurangle___;
                }
                D.moteursens___ = 0x12345678;
                return (1);

            // Ids 0, 1 and 3 are read-only here: they return 0 and leave D untouched.
            case 0:
                return (0);
            case 1:
                return (0);
            case 2:
                // The value must be a boxed int; casting it to uint reinterprets its bits, so -1
                // becomes 4294967295.
                D.selectionne___ = (uint)(int)value;
                break;
            case 3:
                return (0);
            case 4:
                D.rotation___ = (int)value;
                break;
            case 5:
                D.posx___ = (int)value;
                break;
            case 6:
                D.posy___ = (int)value;
                break;
            case 7:
                D.ref___ = (char[])value;
                break;
            case 8:
                D.desi___ = (char[])value;
                break;
            case 9:

                D.fourni___ = (char[])value;
                break;



            case 258:
                D.intensity___ = (float)(double)value;
                break;

            case 0x500:
                D.symbol___ = (char[])value;
                return (0);

            default:
                return (0);
        }
        return (1);
    }

    public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
    {
        // This object exposes no clickable action zones.
        nactionzones[0] = 0;
    }

    /// <summary>
    /// Prepares an instance for a run: requests a static redraw, fills default thresholds only when
    /// seuilminimotor___ is still 0 so that non-zero stored values are kept, and resets the
    /// change-detection fields.
    /// </summary>
    public override void init___()
    {
        D.pleaseredraw___ |= 1;
        // The per-model threshold table here must stay equal to the one in modelchange___; a model
        // outside 0 to 6 leaves both thresholds at 0.
        if (D.seuilminimotor___ == 0)
        {
            switch (D.model___)
            {
                case 0:       // minimum 3 volts  R = resistance entre les phases
                    D.seuilminimotor___ = (float)50;
                    D.seuilmotor___ = (float)230;
                    break;
                case 1:       //  minimum 3 volts  R = resistance entre les phases
                    D.seuilminimotor___ = (float)40;
                    D.seuilmotor___ = (float)200;
                    break;
                case 2:       //BISENS  minimum 3 volts
                    D.seuilminimotor___ = (float)50;
                    D.seuilmotor___ = (float)230;
                    break;
                case 3:
                    D.seuilminimotor___ = (float)6;
                    D.seuilmotor___ = (float)12;
                    break;
                case 4:       // moteur courant continu avec capteur analogique
                case 5:       // moteur courant continu avec 2 capteurs numériques
                case 6: // moteur courant continu avec capteur analogique AIMANT + CAPTEUR
                    D.seuilminimotor___ = (float)50;  // 3 VOLT
                    D.seuilmotor___ = (float)230;
                    break;
            }
        }
        // Starting from -1 ensures the first angle set through setproperties___, unless it is -1
        // itself, counts as a change and raises bit 1.
        D.lastmoteurangle___ = -1;
        D.lastspeed___ = 0;
    }

    public override void mouseevent___(int _event, int zone)
    {
    }

    /// <summary>
    /// Keeps the host object, sets a 40 by 80 size and zeroed motion state, sizes and allocates the
    /// unmanaged block, copies D into it, creates the four 512-char text arrays, and returns the
    /// block after saving it in acodata.
    /// </summary>
    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;
        D.largeur___ = 40;
        D.hauteur___ = 80;
        D.moteurpos___ = 0;
        D.moteurangle___ = 0;
        D.moteursens___ = 0;
        D.seuilminimotor___ = 0;
        D.seuilmotor___ = 0;
        D.speed___ = 0;
        D.resistance___ = (float)100;          // valeur résistance ente les phases
        // Marshal.SizeOf on the instance gives the byte size of the unmanaged layout, and datasize
        // reports it back to the caller through ref.
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr pdata = Marshal.AllocHGlobal(Convert.ToInt32(datasize));
        Marshal.StructureToPtr<datas>(D, pdata, false);
        // The text arrays are created after the copy above, so the managed D holds them from here
        // on, ready for getproperties___ and setproperties___.
        D.symbol___ = new char[512];
        D.desi___ = new char[512];
        D.ref___ = new char[512];
        D.fourni___ = new char[512];
        acodata = pdata;
        return (pdata);
    }

    /// <summary>
    /// Reports one mechanical connection, a 4 by 4 square centred on the dot position used by
    /// visudraw___, so it tracks moteurangle___; rectconn is always replaced by a one-element
    /// array.
    /// </summary>
    public override void getmecconnexion___(ref int nconnexion, ref asi.Rect[] rectconn)
    {
        rectconn = new asi.Rect[1];
        rectconn[0] = new asi.Rect();

        switch (D.model___)
        {
            case 0:    // Moteur à courant continu ou électrostatique
            case 1:    // Moteur asynchrone monosens
            case 2:    // Moteur asynchrone bisens
            case 3:    // moteur pas à pas monsens
            case 4:    // Moteur à courant continu ou électrostatique + module analogique
            case 5:    // Moteur à courant continu ou électrostatique + module analogique
            case 6:    // Moteur à courant continu ou électrostatique + module analogique
                int x;
                int y;
                uint i = 0;
                x = 20 + (int)(15d * Math.Cos(D.moteurangle___));
                y = 40 + (int)(15d * Math.Sin(D.moteurangle___));
                rectconn[i].left = x - 2;
                rectconn[i].top = y - 2;
                rectconn[i].right = x + 2;
                rectconn[i].bottom = y + 2;
                i++;
                nconnexion = (int)i;
                return;
            default:
                // For an unknown model the count is 0, but rectconn still holds the single zeroed
                // rectangle created above.
                nconnexion = 0;
                return;
        }
    }




    /// <summary>
    /// When read is true, D is copied into the unmanaged block; otherwise the block is copied into
    /// the existing D object, overwriting every marshalled field; either way acodata must already
    /// have been set by dllinit___.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read == true)  // read =1  == modifié par le système la copie D --> aco devenait obsolete.
        {
            Marshal.StructureToPtr<datas>(D, acodata, false);
        }
        else  // on sauvegarde
        {
            Marshal.PtrToStructure<datas>(acodata, D);
        }
    }

    private class properties
    {

    }

    /// <summary>
    /// Reports the current model and the model count through out parameters and returns an empty
    /// properties object.
    /// </summary>
    public override object getconf___(out uint model, out int nmodel)
    {
        model = D.model___;
        nmodel = NMODELS;
        properties p = new properties();
        return (p);
    }

    /// <summary>
    /// Resets both thresholds to the defaults of model m, or of the current model when m is -1,
    /// whatever their current values; an m outside 0 to 6 changes nothing.
    /// </summary>
    public override void modelchange___(int m)
    {
        if (m == -1)
        {
            m = (int)D.model___;
        }
        switch (m)
        {
            case 0:       // moteur courant continu
                D.seuilminimotor___ = (float)50;
                D.seuilmotor___ = (float)230;
                break;
            case 1:       // moteur asynchrone
                D.seuilminimotor___ = (float)40;
                D.seuilmotor___ = (float)200;
                break;
            case 2:       // BISENS,    moteur asynchrone
                D.seuilminimotor___ = (float)50;
                D.seuilmotor___ = (float)230;
                break;
            case 3:
                D.seuilminimotor___ = (float)6;
                D.seuilmotor___ = (float)12;
                break;
            case 4:       // moteur courant continu avec capteur analogique
            case 5:       // moteur courant continu avec 2 capteurs numériques
            case 6: // moteur courant continu avec capteur analogique AIMANT + CAPTEUR
                D.seuilminimotor___ = (float)50;  // 3 VOLT
                D.seuilmotor___ = (float)230;
                break;
        }
    }


    /// <summary>
    /// Switching to a different model raises redraw bits 0 to 3, stores the model and returns 2 to
    /// request reinitialisation; passing the current model returns 0 with no change.
    /// </summary>
    public override int setconf___(uint model, object P)
    {
        int retour = 0;
        // 0xFFFFFFFF is handled as a recognition probe: it returns 0 before any state is touched.
        if (model == 0xFFFFFFFF)
            return (retour); // reconnaissance
        if (D.model___ != model)
        {
            {
                D.pleaseredraw___ |= (1 | 2 | 4 | 8);
                D.model___ = model;
                retour |= 2; // reinit
            }
        }

        return (retour);
    }
}
