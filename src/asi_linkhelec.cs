/*
 * Implements a two-ended line component that draws one segment of length D.largeur___ and, in the
 * 3D view, spins a chevron whose direction and speed follow the signed D.intensity___. All
 * persistent state lives in the sequential datas object D. dllinit___ copies D into a block of
 * unmanaged memory, and validatedata___ then copies it to or from that block. The host reads and
 * writes fields by numeric id through getproperties___ and setproperties___. visudrawdyn___ saves
 * the draw2d pose and installs a per-instance material on first use, and uninitvd___ undoes both
 * so the next session starts again from the saved pose.
 */
using System;
using lorvenor;
using UnityEngine;
using System.Runtime.InteropServices;
class asi_linkhelec : asi.asiobj
{
  /// <summary>
  /// Sequential layout with Pack = 8 fixes the byte order that Marshal.SizeOf, StructureToPtr and
  /// PtrToStructure use, so adding or reordering fields changes datasize and the layout of the
  /// unmanaged block.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 8)]
  class datas
  {
    public uint largeur___ = 0;
    public uint hauteur___ = 0;
    public int etat___ = 0;
    public uint selectionne___ = 0;
    public int posx___ = 0;
    public int posy___ = 0;
    public int rotation___ = 0;
    public int usecustomcolor___ = 0;
    public uint c_static___ = 0;
    public uint c_true___ = 0;
    public uint c_false___ = 0;
    public int l_style___ = 0;
    public int shortcircuit___ = 0;
    public asi.gdiobj p_static___ = null;
    public asi.gdiobj p_true___ = null;
    public asi.gdiobj p_false___ = null;
    /// <summary>
    /// The sign of intensity___ picks the spin direction in visudrawdyn___ and its magnitude sets
    /// the speed; values strictly between -0.001 and 0.001 hide the chevron.
    /// </summary>
    public float intensity___ = 0;
    public int showintensitypos___ = 0;
    /// <summary>
    /// Holds bit flags. draw___ clears bit 1, visudraw___ clears bit 2 and visudrawdyn___ consumes
    /// bit 8, while init___ and afterloadinit___ set bit 1.
    /// </summary>
    public int pleaseredraw___ = 0;
    public int lastetat___ = 0;
    /// <summary>
    /// Holds the TickCount from the previous visudrawdyn___ call; int subtraction gives the elapsed
    /// milliseconds even when TickCount wraps.
    /// </summary>
    public int lasttick___ = 0;
    /// <summary>
    /// Holds 0 after a forward spin and 180 after a backward one; a mismatch with the current
    /// intensity sign triggers a one-time shift and flip.
    /// </summary>
    public float lastangle___ = 0f;
  }
  datas D = new datas();
  public Material visumaterial = null;
  Material lastvisumaterial = null;
  public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
  {
    // Masking with 254 clears bit 1 and also drops any bits above 128.
    D.pleaseredraw___ &= 254;
    SelectObject(staticpen);
    MoveToEx_(rotation, 0, 0, null);
    LineTo_(rotation, D.largeur___, 0);
  }
  draw2d pleaseclear = null;
  GameObject pleasereactivate = null;
  Vector3 savedpos;
  Quaternion savedrot;
  bool possaved = false;
  public override void uninitvd___()
  {
    // pleaseclear is set only once visudrawdyn___ has built the chevron geometry.
    if(pleaseclear)
    {
      if(possaved)
      {
        // Restoring the saved pose discards the accumulated spin and endpoint shifts, so the next
        // session starts from the original placement.
        pleaseclear.transform.localPosition = new Vector3(savedpos.x, savedpos.y, savedpos.z);
        pleaseclear.transform.localRotation = new Quaternion(savedrot.x, savedrot.y, savedrot.z, savedrot.w);
      }
      pleaseclear.clear();
      pleaseclear = null;
    }
    possaved = false;
    // Resetting to 0 means a later positive intensity does not shift the chevron again, while a
    // negative one does.
    D.lastangle___ = 0f;
    if(pleasereactivate != null) { pleasereactivate.SetActive(true); pleasereactivate = null; }
    // The material is not destroyed here; it is parked in lastvisumaterial and destroyed when
    // visudrawdyn___ creates its replacement.
    if(visumaterial != null) { lastvisumaterial = visumaterial; visumaterial = null; }
  }
  public override void visudrawdyn___(draw2d d2d, asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
  {
    // Captures the draw2d pose only once, until uninitvd___ clears possaved.
    if(!possaved){ savedpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); savedrot = new Quaternion(d2d.transform.localRotation.x, d2d.transform.localRotation.y, d2d.transform.localRotation.z, d2d.transform.localRotation.w); possaved = true; }

    // Bit 8 asks for the chevron geometry to be discarded; the bit is cleared before d2d.clear().
    if((D.pleaseredraw___ & 8) != 0)
    {
      D.pleaseredraw___ &= 247;
      d2d.clear();
    }

    if(!d2d.created)
    {
      d2d.init();
      // The pen is chosen from etat___ only when the geometry is built; later state changes are
      // shown by the material color instead.
      if(D.etat___ != 1) { SelectObject(falsepen); } else { SelectObject(truepen); }
      float previousthickness = asi.defaultthickness;
      // Thickness is doubled only while the chevron is drawn and then restored, so later drawing
      // keeps the shared default.
      asi.defaultthickness = asi.defaultthickness * 2f;
      // Two strokes meet at the midpoint. For largeur 50 they run from (25,0) to (20,-5) and from
      // (25,0) to (20,5); integer division turns 51 into 25.
      MoveToEx_(rotation, (int)(D.largeur___/2), 0, null);
      LineTo_(rotation, (int)(D.largeur___/2-5), -5);
      MoveToEx_(rotation, (int)(D.largeur___/2), 0, null);
      LineTo_(rotation, (int)(D.largeur___/2-5), 5);
      asi.defaultthickness = previousthickness;
      d2d.cook(3, -1);
      pleaseclear = d2d; 
    }

    if(visumaterial == null)
    {
      // Copying sharedMaterial lets this instance change color without affecting others. Child 2
      // of the parent uses the same copy, and child 0 is hidden until uninitvd___ reactivates it.
      visumaterial = new Material(d2d.GetComponent<Renderer>().sharedMaterial);
      d2d.GetComponent<Renderer>().material = visumaterial;
      d2d.transform.parent.GetChild(2).gameObject.GetComponent<Renderer>().material = visumaterial;
      if(lastvisumaterial != null) { Material.Destroy(lastvisumaterial); lastvisumaterial = null; }
      pleasereactivate = d2d.transform.parent.GetChild(0).gameObject;
      pleasereactivate.SetActive(false);
    }
    // etat___ 1 gives red; 0, -1 and every other value give blue.
    if(visumaterial != null) {  visumaterial.SetColor("_Color", (D.etat___ == 1)? Color.red: Color.blue); }

    int now = System.Environment.TickCount;
    // On the first call after init___, elapsed is measured from the tick stored by init___.
    int elapsed = now - D.lasttick___;
    D.lasttick___ = now;

    float inten = D.intensity___;

    if(inten >= 0.001)
    {
      // Switching from backward to forward shifts the draw2d by largeur times screencoef along the
      // axis chosen by rotation & 3, mirrored when getscalex returns -64. The backward branch
      // shifts the opposite way, so alternating directions cancel out.
      if(D.lastangle___ == 180f)
      {
        Vector3 newpos = new Vector3(0f,0f,0f);
        int scalex = asi.getscalex(rotation);
        switch(rotation & 3)
        {
          case 0: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x + ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x - ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } break;
          case 1: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } break;
          case 2: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x - ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x + ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } break;
          case 3: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } break;
        }
        d2d.transform.localPosition = newpos;
      }
      // Gives degrees for this frame. For example, elapsed 16 ms with intensity 0.5 gives
      // 0.1*16*0.5*1000 = 800.
      float delta = 0.1f * elapsed * (float)System.Math.Abs(inten) * 1000f;
      switch(rotation & 3)
      {
        case 0:
        case 2:
          // An Euler y of exactly 180 is reset to x 270, keeping y and z, before the incremental
          // turn.
          if(d2d.transform.rotation.eulerAngles.y == 180f)
          {
            d2d.transform.rotation = Quaternion.Euler(270f, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);
          }
          // Right after a direction change lastangle is 180, so an extra 180 degrees about x and y
          // flips the chevron once; after that only delta about x is added.
          d2d.transform.Rotate(new Vector3(((D.lastangle___ == 180f)?180:0) + delta, (D.lastangle___ == 180f)?180:0, 0f)); break;
        case 1:
        case 3:
          // Vertical rotations spin about y; a y angle strictly between 90 and 270 is first
          // snapped to 270.
          if(d2d.transform.rotation.eulerAngles.y > 90f)
          {
            if(d2d.transform.rotation.eulerAngles.y < 270f)
            {
              d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 270f, d2d.transform.rotation.eulerAngles.z);
            }
          }
          d2d.transform.Rotate(new Vector3((D.lastangle___ == 180f)?180:0, ((D.lastangle___ == 180f)?180:0) + delta, 0f)); break;
      }
      // Records a forward spin so the shift in the branch above runs only on the first forward
      // frame after a backward one.
      D.lastangle___ = 0f;
      d2d.gameObject.SetActive(true);
    }
    else if(inten <= -0.001)
    {
      // Mirrors the forward branch: the shift and flip happen only on the first backward frame
      // after a forward one or after a reset.
      if(D.lastangle___ == 0f)
      {
        Vector3 newpos = new Vector3(0f,0f,0f);
        int scalex = asi.getscalex(rotation);
        switch(rotation & 3)
        {
          case 0: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x - ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x + ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } break;
          case 1: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } break;
          case 2: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x + ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x - ((float)D.largeur___) * draw2d.screencoef.x, d2d.transform.localPosition.y, d2d.transform.localPosition.z); } break;
          case 3: if(scalex == -64) { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y - ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } else { newpos = new Vector3(d2d.transform.localPosition.x, d2d.transform.localPosition.y + ((float)D.largeur___) * draw2d.screencoef.y, d2d.transform.localPosition.z); } break;
        }
        d2d.transform.localPosition = newpos;
      }
      float delta = 0.1f * elapsed * (float)System.Math.Abs(inten) * 1000f;
      switch(rotation & 3)
      {
        case 0:
          if(d2d.transform.rotation.eulerAngles.y >= 180f)
          {
            d2d.transform.rotation = Quaternion.Euler(90f, d2d.transform.rotation.eulerAngles.y, d2d.transform.rotation.eulerAngles.z);
          }
          d2d.transform.Rotate(new Vector3(((D.lastangle___ == 0f)?180:0) + delta, (D.lastangle___ == 0f)?180:0, 0f)); break;
        case 2:
          if(d2d.transform.rotation.eulerAngles.y >= 180f)
          {
            // Unlike case 0, rotation 2 resets to (85, 0, z) when y is at or above 180.
            d2d.transform.rotation = Quaternion.Euler(85f, 0f, d2d.transform.rotation.eulerAngles.z);
          }
          d2d.transform.Rotate(new Vector3(((D.lastangle___ == 0f)?180:0) + delta, (D.lastangle___ == 0f)?180:0, 0f)); break;
        case 1:
        case 3:
          if(d2d.transform.rotation.eulerAngles.y > 90f)
          {
            if(d2d.transform.rotation.eulerAngles.y < 270f)
            {
              d2d.transform.rotation = Quaternion.Euler(d2d.transform.rotation.eulerAngles.x, 90f, d2d.transform.rotation.eulerAngles.z);
            }
          }
          d2d.transform.Rotate(new Vector3((D.lastangle___ == 0f)?180:0, ((D.lastangle___ == 0f)?180:0) + delta, 0f)); break;
      }
      // Records a backward spin for the next comparison.
      D.lastangle___ = 180f;
      d2d.gameObject.SetActive(true);
    }
    else
    {
      // Inside the dead zone lastangle___ is left unchanged, so the next direction is compared
      // with the last nonzero one.
      d2d.gameObject.SetActive(false);
    }
  }

  public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
  {
    // Masking with 253 clears bit 2 and drops bits above 128.
    D.pleaseredraw___ &= 253;
    asi.gdiobj spen = null;
    // Each call decrements the counter and draws an orange segment, so a value of N gives N orange
    // redraws before the state colors return.
    if(D.shortcircuit___ > 0)
    {
      D.shortcircuit___--;
      spen = new asi.gdiobj(1, new Color(1f, 0.5f, 0.0f));
      SelectObject(spen);
      MoveToEx_(rotation, 0, 0, null);
      LineTo_(rotation, D.largeur___, 0);
    }
    else
    {
      // etat___ -1 uses the unknown pen, 0 the false pen and any other value the true pen.
      if(D.etat___ == -1) { SelectObject(unknowpen); }
      else if(D.etat___ == 0) { SelectObject(falsepen); }
      else { SelectObject(truepen); }
      MoveToEx_(rotation, 0, 0, null);
      LineTo_(rotation, D.largeur___, 0);
    }
    if(spen != null) { SelectObject(unknowpen); }
  }

  public override void animate___()
  {
  }

  public override void getconnexion___(ref int[] nconnexion, ref int[] connexiontype, ref decimal[] connexionsx, ref decimal[] connexionsy)
  {
    // Reports two connection points of type 2, one at each end of the segment: (0,0) and
    // (largeur,0).
    nconnexion[0] = 2;
    connexiontype[0] = 2;
    connexionsx[0] = 0;
    connexionsy[0] = 0;
    connexiontype[1] = 2;
    connexionsx[1] = D.largeur___;
    connexionsy[1] = 0;
  }

  public override int getproperties___(int propertie, ref object value)
  {
    // Returns 1 with value set for a known id and 0 otherwise, leaving value untouched. Ids 3,
    // 1000, 1001 and 1432778632 return constants rather than fields.
    switch(propertie)
    {
      case 1342177279: value = (object)D.pleaseredraw___; return 1;
      case 1432778632: value = (object)0x8000000Au; return 1;
      case 0: value = (object)D.largeur___; return 1;
      case 1: value = (object)D.hauteur___; return 1;
      case 2: value = (object)D.selectionne___; return 1;
      case 3: value = (object)1; return 1;
      case 4: value = (object)D.rotation___; return 1;
      case 5: value = (object)D.posx___; return 1;
      case 6: value = (object)D.posy___; return 1;
      case 10: value = (object)D.usecustomcolor___; return 1;
      case 11: value = (object)D.c_static___; return 1;
      case 12: value = (object)D.c_true___; return 1;
      case 13: value = (object)D.c_false___; return 1;
      case 14: value = (object)D.l_style___; return 1;
      case 258: value = (object)D.intensity___; return 1;
      case 259: value = (object)D.shortcircuit___; return 1;
      case 1000: value = (object)(int)1234; return 1;
      case 1001: value = (object)(int)2; return 1;
    }
    return 0;
  }

  public override int setproperties___(int propertie, object value)
  {
    // Each cast unboxes, so value must be a boxed int, or a boxed float for id 258; any other
    // boxed type throws InvalidCastException.
    switch(propertie)
    {
      case 1342177279: D.pleaseredraw___ = (int)value; return 1;
      case 0: D.largeur___ = (uint)(int)value;
        // The check is done as int. For example, -5 becomes uint 4294967291, casts back to -5,
        // fails the check and is stored as 10.
        if(((int)D.largeur___) < 10) { D.largeur___ = 10; } return 1;
      // Ids 1 and 3 fall through to return 0, so the host sees them as not set.
      case 1: break;
      case 2: D.selectionne___ = (uint)(int)value; return 1;
      case 3: break;
      case 4: D.rotation___ = (int)value; return 1;
      case 5: D.posx___ = (int)value; return 1;
      case 6: D.posy___ = (int)value; return 1;
      case 10: D.usecustomcolor___ = (int)value; return 1;
      case 11: D.c_static___ = (uint)(int)value; return 1;
      case 12: D.c_true___ = (uint)(int)value; return 1;
      case 13: D.c_false___ = (uint)(int)value; return 1;
      case 14: D.l_style___ = (int)value; return 1;
      case 259: D.shortcircuit___ = (int)value; return 1;
      case 258: D.intensity___ = (float)value; return 1;
      // etat___ can be written here but has no matching id in getproperties___.
      case 1342177280:
        D.etat___ = (int)value;
        if(D.etat___ != D.lastetat___)
        {
          D.lastetat___ = D.etat___;
        }
        return 1;
    }
    return 0;
  }

  public override void getactionzones___(int rotation, ref decimal[] nactionzones, ref int[] rect, ref int[] id)
  {
    // Reports zero action zones, which matches the empty mouseevent___.
    nactionzones[0] = 0;
  }

  public override void init___()
  {
    // Requests a redraw and resets the short-circuit counter, the tick baseline and the spin
    // direction.
    D.pleaseredraw___ |= 1;
    D.showintensitypos___ = 0;
    D.shortcircuit___ = 0;
    D.lasttick___ = System.Environment.TickCount;
    D.lastangle___ = 0f;
  }

  public override void mouseevent___(int _event, int zone)
  {
  }

  IntPtr acodata = IntPtr.Zero;
  /// <summary>
  /// Sets the defaults (largeur 50, hauteur 10, etat -1) and then sizes and allocates an unmanaged
  /// block holding a copy of D. The pointer is kept in acodata for validatedata___.
  /// </summary>
  public override IntPtr dllinit___(asi asi, ref uint datasize)
  {
    gasi = asi;
    D.largeur___ = 50;
    D.hauteur___ = 10;
    D.shortcircuit___ = 0;
    D.etat___ = -1;
    D.selectionne___ = 0;
    D.usecustomcolor___ = 0;
    D.c_static___ = asi.RGB(0,0,0);
    D.c_true___ = asi.RGB(255,0,0);
    D.c_false___ = asi.RGB(0,0,255);
    D.l_style___ = 0;
    D.p_false___ = null;
    D.p_true___ = null;
    D.p_static___ = null;
    datasize = (uint)Marshal.SizeOf(D);
    IntPtr intPtr = Marshal.AllocHGlobal((int)datasize);
    Marshal.StructureToPtr(D, intPtr, false);
    acodata = intPtr;
    return intPtr;
  }

  public override void afterloadinit___()
  {
    // Requests a redraw and sets the three pen references to null after loading.
    D.pleaseredraw___ |= 1;
    D.p_false___ = null;
    D.p_static___ = null;
    D.p_true___ = null;
  }

  public override void validatedata___(bool read)
  {
    // A true flag pushes D into the unmanaged block; a false flag pulls the block back into D.
    // Both directions need the pointer set by dllinit___.
    if(read)
    {
      Marshal.StructureToPtr(D, acodata, false);
    }
    else
    {
      Marshal.PtrToStructure(acodata, D);
    }
  }
}
