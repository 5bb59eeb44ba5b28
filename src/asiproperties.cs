/*
 * Builds and runs a sliding properties panel that edits one component object, the entry
 * myasi.asiobjs[objnum]. Initialize sets up the model dropdown and, for asi_cylhydr/asi_cylpneu
 * and asi_valvehydr/asi_valvepneu, extra image dropdowns; refreshfields then walks the static
 * thefields table, reads each matching member out of getD() by reflection, snapshots it into
 * valuewhenstart and instantiates one UI row per visible entry. Edits go from row callbacks
 * through onvaluechanged, onvaluechangedsld or the colour picker into getfieldvalue, which
 * converts and clamps the value, writes it back by reflection, sets pleaseredraw___ to 15 and
 * calls setmodified. Update polls every frame to fit dropdown image strips, push slider edits into
 * text and move focus on Tab. Cancel writes the snapshots back, and FixedUpdate slides the panel
 * in after OnEnable and out after hideconf.
 */
using System;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using lorvenor;

using UnityEngine.EventSystems;

/// <summary>
/// A single instance holds the current edit session in instance fields, but the row descriptors and
/// their snapshots live in the static thefields array, so two live panels would share the same
/// valuewhenstart values.
/// </summary>
public class asiproperties : MonoBehaviour
{
    /// <summary>
    /// Decides how addfield renders a row and how getfieldvalue reads it back: _separator is a
    /// heading with no value; _hidden is snapshotted for cancel but gets no row; _color is a uint
    /// packed as r | g&lt;&lt;8 | b&lt;&lt;16; _doublepressure stores 100 times the bar figure; the
    /// two regul variants store 10000 times the bar figure.
    /// </summary>
    public enum Fieldtype { _uint, _int, _bool, _double, _str, _separator, _hidden, _doublepressure, _doublepressureregulhydr, _color, _doublepressureregulpneu }

    /// <summary>
    /// One row descriptor in thefields. A descriptor applies only when aclass equals the runtime
    /// type of the edited object, and its value is found by looking up varname among the members of
    /// aclassD.
    /// </summary>
    public struct _afield {
        /// <summary>
        /// Chooses the rendering branch in addfield, the write-back branch in setfieldvalue and the
        /// unit conversion in getfieldvalue.
        /// </summary>
        public Fieldtype type;
        /// <summary>
        /// Passed to asi.getdefunit___ through getpressureunit to choose the pressure unit shown
        /// for this row; rows that never set it pass 0.
        /// </summary>
        public int techno;
        /// <summary>
        /// Compared by reference with the edited object's type; rows whose aclass differs are
        /// skipped, which is how one flat table serves every component class.
        /// </summary>
        public Type aclass;
        /// <summary>
        /// Type searched by name with RuntimeInspectorUtils.GetAllVariables, both for varname and
        /// for the member pleaseredraw___.
        /// </summary>
        public Type aclassD;
        /// <summary>
        /// enlabel goes through asilanguage.gettranslation and may hold the placeholder "[PU]",
        /// which addfield replaces with the unit string. varname must match a member name of
        /// aclassD exactly; when it does not, GetFI returns null and the row is skipped without any
        /// message.
        /// </summary>
        public string enlabel, varname;
        /// <summary>
        /// min and max are boxed values; a slider is shown only when both are set, while clamping
        /// in getfieldvalue checks each one on its own. valuewhenstart is the snapshot taken by
        /// refreshfields and written back by restorevalues.
        /// </summary>
        public object min, max, valuewhenstart;
        /// <summary>
        /// Models for which the row is hidden. With valifexluded null the row is skipped before its
        /// value is read; otherwise refreshfields writes valifexluded into the member and shows no
        /// row, e.g. asi_contact model 12 forces ncontact___ to (uint)1.
        /// </summary>
        public List<int> excludeformodels;
        /// <summary>
        /// Boxed value forced into the member for excluded models; its boxed type must match the
        /// member type for FieldInfo.SetValue to accept it.
        /// </summary>
        public object valifexluded;
        /// <summary>
        /// When set, the row exists only for the listed model numbers; null means every model. Rows
        /// sharing a varname, such as the several openprc___ rows, use disjoint lists so only one
        /// of them appears per model.
        /// </summary>
        public List<int> includeformodels;
        /// <summary>
        /// Format string for _double rows in addfield and setfieldvalue; null falls back to "0.00",
        /// so 2.5 shows as "2.50".
        /// </summary>
        public string txtformat;
    }
    /// <summary>
    /// Static so it can be read without a reference to the panel. It is raised on pointer enter,
    /// while any overddd component sits below this object, and when the colour picker opens, and
    /// lowered on pointer exit and in OnDisable.
    /// </summary>
    public static bool overproperties = false;
    /// <summary>
    /// setmodified shows validate and cancel and hides close; clearmodified does the reverse, so
    /// exactly one of the two states is visible.
    /// </summary>
    public GameObject validatebutton,cancelbutton,closebutton;


    /// <summary>
    /// Model selector whose item images are slices of modelbitmap; hidden when nmodel is 0 and for
    /// component types with no case in Initialize's switch.
    /// </summary>
    public Dropdown modeldropdown;
    public GameObject modeldropdownitem;
    /// <summary>
    /// Shows the slice of the current strip for the chosen value; uvRect x is value/nm and width
    /// 1/nm, e.g. model 3 of 12 uses x 0.25, width 0.0833.
    /// </summary>
    public RawImage selectedimg;
    /// <summary>
    /// Number of equal-width slices in modelbitmap and of options in modeldropdown.
    /// </summary>
    public int nmodel;
    /// <summary>
    /// Current model index; onmodelselected returns at once when the dropdown reports this same
    /// value.
    /// </summary>
    uint model;
    /// <summary>
    /// Strip texture picked by getmodeltexture from the edited object's type name; null for types
    /// with no case there.
    /// </summary>
    Texture2D modelbitmap;
    /// <summary>
    /// Owner of asiobjs; every read and write of member values goes through asiobjs[objnum].getD().
    /// </summary>
    private asi myasi;
    private int objnum;
    /// <summary>
    /// Passed unchanged to setconf___ and refreshconf___ on the edited object.
    /// </summary>
    private object obj;
    /// <summary>
    /// Set when modeldropdown's item images need to be fitted; updatedd clears it once the open
    /// list has been textured and raises it again when the list is closed.
    /// </summary>
    private bool pleaseupdate = false;
    /// <summary>
    /// Offset applied by updatedd to the first item of modeldropdown; computed in Initialize from
    /// the old and new dropdown heights.
    /// </summary>
    private float deltafirstimg = 0;
    /// <summary>
    /// The edited component; Update and most handlers do nothing useful until Initialize has set
    /// it, and Update compares its type name with string literals.
    /// </summary>
    private object asiobj;

    /// <summary>
    /// Each RawImage/flag pair below serves one dropdown: the RawImage shows the chosen slice and
    /// the flag tells updatedd that the open list's items still need their slices.
    /// </summary>
    public RawImage selectedimgtypepiston;
    private bool pleaseupdatetypepiston = false;
    public RawImage selectedimgtyperod;
    private bool pleaseupdatetyperod = false;
    public RawImage selectedimgtypeendrod;
    private bool pleaseupdatetypeendrod = false;
    public RawImage selectedimgtypevalvemodel;
    private bool pleaseupdatetypevalvemodel = false;
    /// <summary>
    /// Last proportionnal___ value seen, so Update rebuilds the four drive dropdowns only when that
    /// value changes; Initialize seeds it from the object.
    /// </summary>
    private int lastvalveprop = 0;
    /// <summary>
    /// Four position dropdown images; index 2 and 3 are shown or hidden by Update according to the
    /// valve model.
    /// </summary>
    public RawImage[] selectedimgtypevalve;
    private bool pleaseupdatetypevalve1 = false;
    private bool pleaseupdatetypevalve2 = false;
    private bool pleaseupdatetypevalve3 = false;
    private bool pleaseupdatetypevalve4 = false;
    /// <summary>
    /// Four drive images in the order A1, A2, B1, B2, matching typevalvedrvdd and the members
    /// drive1___, drive2___, driveb1___, driveb2___.
    /// </summary>
    public RawImage[] selectedimgtypedrvvalve;
    private bool pleaseupdatetypedrvvalvea1 = false;
    private bool pleaseupdatetypedrvvalvea2 = false;
    private bool pleaseupdatetypedrvvalveb1 = false;
    private bool pleaseupdatetypedrvvalveb2 = false;
    /// <summary>
    /// Extra sub-panels: Initialize hides both, then shows cylinderdlg for the two cylinder types
    /// or valvedlg for the two valve types.
    /// </summary>
    public GameObject cylinderdlg;
    public GameObject valvedlg;
    /// <summary>
    /// Strip textures, one per component type, returned by getmodeltexture; asi_dethydr and
    /// asi_detpneu share texturesetupdet.
    /// </summary>
    public Texture2D texturesetupcylinder;
    public Texture2D texturesetupcylinderpneu;
    public Texture2D texturesetupvalve;
    public Texture2D texturesetupvalvepneu;
    public Texture2D texturesetupcontact;
    public Texture2D texturesetupregulhydr;
    public Texture2D texturesetupregulpneu;
    public Texture2D texturesetupcoil;
    public Texture2D texturesetupmischydr;
    public Texture2D texturesetupmiscpneu;
    public Texture2D texturesetuplight;
    public Texture2D texturesetupacuh;
    public Texture2D texturesetupacup;
    public Texture2D texturesetupmot;
    public Texture2D texturesetup7seg;
    public Texture2D texturesetupaffi;
    public Texture2D texturesetuprcod;
    public Texture2D texturesetupcompt;
    public Texture2D texturesetupconn;
    public Texture2D texturesetupdet;
    public Texture2D texturesetupdiode;
    public Texture2D texturesetupflipflop;
    public Texture2D texturesetupinpu;
    public Texture2D texturesetuplogic;
    public Texture2D texturesetuplogice;
    public Texture2D texturesetupmanod;
    public Texture2D texturesetuptransf;
    public Texture2D texturesetupmiscelec;

    /// <summary>
    /// False until the first Initialize; after that each Initialize first restores the dropdown
    /// sizes saved by the previous one.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Sizes captured in Initialize before it resizes the dropdown, so the next Initialize can
    /// compute its sizes from the same base.
    /// </summary>
    public Vector2 restoremodeldropdownitem;
    public Vector2 restoremodeldropdown;




    /// <summary>
    /// Frame countdown: refreshfields sets it to 1 and Update calls clearmodified when it reaches
    /// 0.
    /// </summary>
    private int pleaseclearmodified = 0;
    /// <summary>
    /// Vertical space above the first row, in pixels; Initialize sets it per type and both addfield
    /// and refreshfields add it to their layout sums.
    /// </summary>
    public float startfieldspos = 0;

    /// <summary>
    /// Parent of every instantiated row; its height is set from the row count and its fieldoptions
    /// children are walked in hierarchy order by the value-change loops.
    /// </summary>
    public GameObject content;
    /// <summary>
    /// Shared colour picker, opened by oncoloredit with oncolorchange and oncolorchanged as
    /// callbacks.
    /// </summary>
    public RuntimeInspectorNamespace.ColorPicker cp;
    /// <summary>
    /// Table index and row index of the colour row being edited; set by oncoloredit and read by
    /// oncolorchange.
    /// </summary>
    private int curcf, curposfield;
    public Canvas refcanvas;
    /// <summary>
    /// Set after a slider edit so the next Update rewrites every row's text from the stored values
    /// through updatefields.
    /// </summary>
    private bool pleaseupdatefields = false;
    private bool modified = false;

    /// <summary>
    /// Row prefab. addfield indexes its children without checks, so it must have a fieldoptions
    /// component and at least one InputField, Slider and Toggle plus three Text children.
    /// </summary>
    public GameObject fieldmodel;
    public Texture2D typepistonbitmap;
    public Dropdown typepistondd;
    public Texture2D typerodbitmap;
    public Dropdown typeroddd;
    public Texture2D typeendrodbitmap;
    public Dropdown typeendroddd;
    public Texture2D typevalvemodelbitmap;
    public Dropdown typevalvemodeldd;
    /// <summary>
    /// One strip per valve layout; Update picks index 0 to 4 from the model and nvalvetype gives
    /// the slice count.
    /// </summary>
    public Texture2D[] typevalvebitmap;
    public Dropdown[] typevalvedd;
    /// <summary>
    /// Four drive dropdowns in the order A1, A2, B1, B2; each has 20 options, or 4 when
    /// proportionnal___ is non-zero.
    /// </summary>
    public Dropdown[] typevalvedrvdd;
    public Texture2D typedrvvalvebitmap;
    public Texture2D typedrvvalvepropbitmap;
    /// <summary>
    /// Four text inputs for the drive symbols.
    /// </summary>
    public InputField[] valvedrvsymifs;
    /// <summary>
    /// Slice count of the current typevalvebitmap strip; Update sets it from the model, and the
    /// position handlers read it, so they use the value from the most recent frame.
    /// </summary>
    private int nvalvetype = 8;
    /// <summary>
    /// Rows in creation order, so fields[posfield] is the row added with that posfield;
    /// deletefields replaces the list.
    /// </summary>
    private List<GameObject> fields = new List<GameObject>();

    /// <summary>
    /// Rows appear in table order, and a separator appears only when its aclass matches, so moving
    /// an entry moves its row. Example: asi_regulhydr with model 5 passes only the "Pressure at
    /// exit ([PU])" row among the openprc___ rows, because 5 is in that row's list and in no other.
    /// </summary>
    public static _afield[] thefields = {
        new _afield() { aclass = typeof(asi_alimhydr), aclassD = typeof(asi_alimhydr.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_alimhydr), aclassD = typeof(asi_alimhydr.datas), type = Fieldtype._double, enlabel = "Flow (l/min)", varname = "flow___", min = 0.0, max = 1000.0, techno = 3 },
        new _afield() { aclass = typeof(asi_alimhydr), aclassD = typeof(asi_alimhydr.datas), type = Fieldtype._doublepressure, enlabel = "Max pressure ([PU])", varname = "pression___", min = 0.0, max = 100000.0, techno = 3 },

        new _afield() { aclass = typeof(asi_alimpneu), aclassD = typeof(asi_alimpneu.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_alimpneu), aclassD = typeof(asi_alimpneu.datas), type = Fieldtype._doublepressure, enlabel = "Pressure ([PU])", varname = "pression___", min = 0.01, max = 100000.0, techno = 1 },

        new _afield() { aclass = typeof(asi_alimv), aclassD = typeof(asi_alimv.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_alimv), aclassD = typeof(asi_alimv.datas), type = Fieldtype._double, enlabel = "Supply (V)", varname = "alimvalue", min = 0.0, max = 99.9, txtformat = "0.0" },
        new _afield() { aclass = typeof(asi_alimv), aclassD = typeof(asi_alimv.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_alimv), aclassD = typeof(asi_alimv.datas), type = Fieldtype._bool, enlabel = "Adjustable", varname = "adjustable___" },


        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._hidden, varname = "amor___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._hidden, varname = "tige___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._hidden, varname = "btige___" },

        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._uint, enlabel = "Storke (mm)", varname = "storke___", min = 1.0, max = 10000.0 },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._uint, enlabel = "Piston diameter (mm)", varname = "pidia___", min = 1.0, max = 1000.0 },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._uint, enlabel = "Rod diameter (mm)", varname = "tidia___", min = 1.0, max = 1000.0 },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._uint, enlabel = "Load (N)", varname = "load___" },

        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._double, enlabel = "Initial position (%)", varname = "initialpos___", min = 0.0, max = 100.0 },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Sensor mini symbol", varname = "capteurminisymbol___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Sensor maxi symbol", varname = "capteurmaxisymbol___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Rod position symbol", varname = "possymbol___" },

        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._bool, enlabel = "Hide infos", varname = "hidedetails___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_cylhydr), aclassD = typeof(asi_cylhydr.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._hidden, varname = "amor___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._hidden, varname = "tige___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._hidden, varname = "btige___" },

        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._uint, enlabel = "Storke (mm)", varname = "storke___", min = 1.0, max = 10000.0 },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._uint, enlabel = "Piston diameter (mm)", varname = "pidia___", min = 1.0, max = 1000.0 },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._uint, enlabel = "Rod diameter (mm)", varname = "tidia___", min = 1.0, max = 1000.0 },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._uint, enlabel = "Load (N)", varname = "load___" },

        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._double, enlabel = "Initial position (%)", varname = "initialpos___", min = 0.0, max = 100.0 },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Sensor mini symbol", varname = "capteurminisymbol___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Sensor maxi symbol", varname = "capteurmaxisymbol___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Rod position symbol", varname = "possymbol___" },

        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._bool, enlabel = "Hide infos", varname = "hidedetails___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_cylpneu), aclassD = typeof(asi_cylpneu.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },



        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "valve1___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "valve2___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "valve3___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "valve4___" },

        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "drive1___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "drive2___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "driveb1___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._hidden, varname = "driveb2___" },

        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Symbol A1", varname = "drive1elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Symbol A2", varname = "drive2elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Symbol B1", varname = "driveb1elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Symbol B2", varname = "driveb2elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._bool, enlabel = "Proportionnal", varname = "proportionnal___" },

        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_valvehydr), aclassD = typeof(asi_valvehydr.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "valve1___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "valve2___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "valve3___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "valve4___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "drive1___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "drive2___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "driveb1___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._hidden, varname = "driveb2___" },

        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Symbol A1", varname = "drive1elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Symbol A2", varname = "drive2elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Symbol B1", varname = "driveb1elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Symbol B2", varname = "driveb2elecmecsymbol___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._bool, enlabel = "Proportionnal", varname = "proportionnal___" },

        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_valvepneu), aclassD = typeof(asi_valvepneu.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._str, enlabel = "Symbol", varname = "symbol___" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._uint, enlabel = "Number of contacts", varname = "ncontact___", min = (uint)1, max = (uint)32, excludeformodels=new List<int> { 12, 43, 13, 24, 25, 28, 29, 30, 31, 32 }, valifexluded=(uint)1 },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._double, enlabel = "Delay (s)", varname = "tempo___", min = (float)0.0, includeformodels = new List<int> { 6, 7, 8, 9, 10, 11 }, txtformat="0.000" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._int, enlabel = "Initial state", varname = "initialstate___", min = (int)0, max = (int)1, includeformodels=new List<int> { 12, 14, 15, 16, 19, 20, 22, 23, 24, 25, 26, 27, 37, 38 } },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._int, enlabel = "Initial state", varname = "initialstate___", min = (int)0, max = (int)2, includeformodels = new List<int> { 13 } },

        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_contact), aclassD = typeof(asi_contact.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Symbol", varname = "symbol___" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._double, enlabel = "Delay (s)", varname = "tempo___", min = (float)0.0, includeformodels = new List<int> { 3, 4, 5, 11 } },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._uint, enlabel = "Counter", varname = "counter___", min = (uint)0, includeformodels = new List<int> { 10 } },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Symbol#2", varname = "symbol2___", includeformodels = new List<int> { 9 } },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Lock", varname = "lock___" },

        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_coil), aclassD = typeof(asi_coil.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._separator, enlabel = "Physical properties", includeformodels=new List<int> { 0, 1, 21, 23, 22, 8, 9, 10, 18, 5, 6, 7, 3, 4, 11, 12, 13, 14, 15, 16, 17, 20 } },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._double, enlabel = "Resistance (MPa/(l/min)^2)", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 0, 1}, txtformat = "0.0000", techno=3},
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._double, enlabel = "FLow (l/min)", varname = "maxflux___", min = (float)0.0, includeformodels = new List<int> { 21,23 }, txtformat = "0.00", techno=3 },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._doublepressureregulhydr, enlabel = "Maximum pressure ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 22 ,8,9,10,18 }, txtformat = "0.00", techno=3 },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._doublepressureregulhydr, enlabel = "Pressure at exit ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 5,6,7 }, txtformat = "0.00", techno=3 },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._doublepressureregulhydr, enlabel = "Pressure of adjustment ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 3,4,11,12,13,14,15,16,17,20 }, txtformat = "0.00", techno=3 },

        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_regulhydr), aclassD = typeof(asi_regulhydr.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_mischydr), aclassD = typeof(asi_mischydr.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_mischydr), aclassD = typeof(asi_mischydr.datas), type = Fieldtype._separator, enlabel = "Functional properties" , includeformodels = new List<int> { 7} },
        new _afield() { aclass = typeof(asi_mischydr), aclassD = typeof(asi_mischydr.datas), type = Fieldtype._color, enlabel = "Color", varname = "color___", includeformodels = new List<int> { 7 } },

        new _afield() { aclass = typeof(asi_miscpneu), aclassD = typeof(asi_miscpneu.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_miscpneu), aclassD = typeof(asi_miscpneu.datas), type = Fieldtype._separator, enlabel = "Functional properties", includeformodels = new List<int> { 11} },
        new _afield() { aclass = typeof(asi_miscpneu), aclassD = typeof(asi_miscpneu.datas), type = Fieldtype._color, enlabel = "Color", varname = "color___", includeformodels = new List<int> { 11 } },

        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._separator, enlabel = "Physical properties", excludeformodels=new List<int> { 2, 18, 21 } },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._double, enlabel = "Percentage of opening", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 0, 1, 16, 17 }, txtformat = "0.00", techno=1 },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._doublepressureregulpneu, enlabel = "Maximum pressure ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 9,10,11 }, txtformat = "0.00", techno = 1 },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._doublepressureregulpneu, enlabel = "Pressure at exit ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 6,7,8 }, txtformat = "0.00", techno = 1 },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._doublepressureregulpneu, enlabel = "Pressure of adjustment ([PU])", varname = "openprc___", min = (float)0.0, includeformodels = new List<int> { 3,4,5,12,13,14,15,19,20 }, txtformat = "0.00", techno = 1 },

        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_regulpneu), aclassD = typeof(asi_regulpneu.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._separator, enlabel = "Functional properties", includeformodels = new List<int> { 0} },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._color, enlabel = "Color", varname = "color___" , includeformodels = new List<int> { 0 } },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._separator, enlabel = "Physical properties", excludeformodels=new List<int> { 3, 6 } },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._double, enlabel = "Resistance (Ohm)", varname = "resistance___", min = (float)0.0, includeformodels = new List<int> { 0, 1, 2, 4, 5, 7, 8 }, txtformat = "0.00", techno=2 },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._double, enlabel = "Capacity (Farad", varname = "capacitor___", min = (float)0.0, includeformodels = new List<int> { 9 }, txtformat = "0.00", techno=2 },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._double, enlabel = "Inductance (Henry)", varname = "inductor___", min = (float)0.0, includeformodels = new List<int> { 10 }, txtformat = "0.00", techno=2 },

        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_light), aclassD = typeof(asi_light.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },



        new _afield() { aclass = typeof(asi_acuh), aclassD = typeof(asi_acuh.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_acuh), aclassD = typeof(asi_acuh.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_acuh), aclassD = typeof(asi_acuh.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_acuh), aclassD = typeof(asi_acuh.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_acuh), aclassD = typeof(asi_acuh.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._double, enlabel = "Threshold (V)", varname = "seuilmotor___", min = (float)0.0, techno=2},
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._double, enlabel = "Mini threshold (V)", varname = "seuilminimotor___", min = (float)0.0, techno=2},

        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_mot), aclassD = typeof(asi_mot.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_acup), aclassD = typeof(asi_acup.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_acup), aclassD = typeof(asi_acup.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_acup), aclassD = typeof(asi_acup.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_acup), aclassD = typeof(asi_acup.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_acup), aclassD = typeof(asi_acup.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_7seg), aclassD = typeof(asi_7seg.datas), type = Fieldtype._hidden, varname = "model___" },

        new _afield() { aclass = typeof(asi_7seg), aclassD = typeof(asi_7seg.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_7seg), aclassD = typeof(asi_7seg.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_7seg), aclassD = typeof(asi_7seg.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_7seg), aclassD = typeof(asi_7seg.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_affi), aclassD = typeof(asi_affi.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_affi), aclassD = typeof(asi_affi.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_affi), aclassD = typeof(asi_affi.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_affi), aclassD = typeof(asi_affi.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_affi), aclassD = typeof(asi_affi.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_rcod), aclassD = typeof(asi_rcod.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_rcod), aclassD = typeof(asi_rcod.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_rcod), aclassD = typeof(asi_rcod.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_rcod), aclassD = typeof(asi_rcod.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_rcod), aclassD = typeof(asi_rcod.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },

        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._separator, enlabel = "Functional properties", includeformodels = new List<int> { 3, 4 } },
        new _afield() { aclass = typeof(asi_compt), aclassD = typeof(asi_compt.datas), type = Fieldtype._uint, enlabel = "Preset", varname = "pred___", min = (uint)0, max = (uint)999, includeformodels = new List<int> { 3, 4 } },


        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._color, enlabel = "Color for True", varname = "truecolor___", includeformodels = new List<int> { 0, 1, 5, 6, 7 } },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._color, enlabel = "Color for False", varname = "falsecolor___", includeformodels = new List<int> { 0, 1, 5, 6, 7 } },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._str, enlabel = "Symbol", varname = "symbol___" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._str, enlabel = "Symbol for common", varname = "symbolin___", includeformodels = new List<int> { 5 } },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._uint, enlabel = "Numerical min", varname = "numercialmini___", min = (float)0.0, includeformodels = new List<int> { 6, 7 }, txtformat="0", techno = 2 },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._uint, enlabel = "Numerical max", varname = "numercialmaxi___", min = (float)0.0, includeformodels = new List<int> { 6, 7 }, txtformat="0", techno = 2 },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._double, enlabel = "Physical min", varname = "physicalmini___", min = (float)0.0, includeformodels = new List<int> { 6, 7 }, txtformat = "0.00", techno = 2 },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._double, enlabel = "Physical max", varname = "physicalmaxi___", min = (float)0.0, includeformodels = new List<int> { 6, 7 }, txtformat = "0.00", techno = 2 },

        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_conn), aclassD = typeof(asi_conn.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._doublepressure, enlabel = "Pressure of adjustment ([PU])", varname = "seuilpression___", min = (float)0.0, includeformodels = new List<int> { 0, 1, 2, 8, 9 }, txtformat = "0.00", techno=3 },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._uint, enlabel = "Delay (ms)", varname = "dwTempoPred___", min = (int)0, includeformodels = new List<int> { 3, 4, 6, 7 }, txtformat = "0", techno=3 },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._uint, enlabel = "Maximum value", varname = "countpred___", min = (int)0, includeformodels = new List<int> { 5 }, txtformat = "0", techno=3 },

        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_dethydr), aclassD = typeof(asi_dethydr.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._hidden, varname = "model___" },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._doublepressure, enlabel = "Pressure of adjustment ([PU])", varname = "seuilpression___", min = (float)0.0, includeformodels = new List<int> { 0, 1, 2, 8, 9 }, txtformat = "0.00", techno=1 },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._uint, enlabel = "Delay (ms)", varname = "dwTempoPred___", min = (int)0, includeformodels = new List<int> { 3, 4, 6, 7 }, txtformat = "0", techno=1 },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._uint, enlabel = "Maximum value", varname = "countpred___", min = (int)0, includeformodels = new List<int> { 5 }, txtformat = "0", techno=1 },

        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_detpneu), aclassD = typeof(asi_detpneu.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },

        new _afield() { aclass = typeof(asi_diode), aclassD = typeof(asi_diode.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_diode), aclassD = typeof(asi_diode.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_diode), aclassD = typeof(asi_diode.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_diode), aclassD = typeof(asi_diode.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_flipflop), aclassD = typeof(asi_flipflop.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_flipflop), aclassD = typeof(asi_flipflop.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_flipflop), aclassD = typeof(asi_flipflop.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_flipflop), aclassD = typeof(asi_flipflop.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi.asi_inpu), aclassD = typeof(asi.asi_inpu.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi.asi_inpu), aclassD = typeof(asi.asi_inpu.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi.asi_inpu), aclassD = typeof(asi.asi_inpu.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi.asi_inpu), aclassD = typeof(asi.asi_inpu.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },


        new _afield() { aclass = typeof(asi_logic), aclassD = typeof(asi_logic.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_logic), aclassD = typeof(asi_logic.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_logic), aclassD = typeof(asi_logic.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_logic), aclassD = typeof(asi_logic.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },



        new _afield() { aclass = typeof(asi_logice), aclassD = typeof(asi_logice.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_logice), aclassD = typeof(asi_logice.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_logice), aclassD = typeof(asi_logice.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_logice), aclassD = typeof(asi_logice.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },

        new _afield() { aclass = typeof(asi_logice), aclassD = typeof(asi_logice.datas), type = Fieldtype._uint, enlabel = "Number of inputs", varname = "ncontact___", min = (uint)1, max = (uint)16 },


        new _afield() { aclass = typeof(asi_manod), aclassD = typeof(asi_manod.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_manod), aclassD = typeof(asi_manod.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_manod), aclassD = typeof(asi_manod.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_manod), aclassD = typeof(asi_manod.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },

        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._separator, enlabel = "Physical properties" },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._double, enlabel = "Flow (l/min)", varname = "flow___", min = 0.0, max = 1000.0, includeformodels = new List<int> { 3,4,6}, techno = 3 },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._doublepressure, enlabel = "Max pressure ([PU])", varname = "pressure___", includeformodels=new List<int>{2,5}, min = 0.0, max = 100000.0, techno = 1 },
        new _afield() { aclass = typeof(asi_transf), aclassD = typeof(asi_transf.datas), type = Fieldtype._doublepressure, enlabel = "Max pressure ([PU])", varname = "pressure___", includeformodels = new List<int> { 3 }, min = 0.0, max = 1000000.0, techno = 3 },

        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._separator, enlabel = "Documentary properties" },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._str, enlabel = "Designation", varname = "desi___" },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._str, enlabel = "Reference", varname = "ref___" },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._str, enlabel = "Supplier", varname = "fourni___" },

        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec), type = Fieldtype._separator, enlabel = "Functional properties" },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._uint, enlabel = "Number of contacts", varname = "ncontact___", min = (uint)1, max = (uint)32, includeformodels = new List<int> { 0, 1, 7, 8, 9 }, valifexluded = (uint)1 },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._str, enlabel = "Symbol", varname = "symbol___" },

        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._separator, enlabel = "Physical properties", includeformodels=new List<int> { 2, 3, 4, 5 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Primary voltage (V)", varname = "v1", min = (double)0.0, max = (uint)400, includeformodels=new List<int> { 2 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Secondary voltage (V)", varname = "v2", min = (double)0.0, max = (uint)400, includeformodels = new List<int> { 2 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "DC output voltage (V)", varname = "v2", min = (double)0.0, max = (uint)400, includeformodels = new List<int> { 3 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Drive input voltage min (V)", varname = "imin___", includeformodels = new List<int> { 4,5 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Drive input voltage max (V)", varname = "imax___", includeformodels = new List<int> { 4,5 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Drive pourcentage for min drive voltage (%)", varname = "rmin___", includeformodels = new List<int> { 4, 5 } },
        new _afield() { aclass = typeof(asi_miscelec), aclassD = typeof(asi_miscelec.datas), type = Fieldtype._double, enlabel = "Drive pourcentage for max drive voltage (%)", varname = "rmax___", includeformodels = new List<int> { 4, 5 } },


    };


    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Called by the panel's pointer events; keeps overproperties true while the pointer is over
    /// the panel.
    /// </summary>
    public void onpointerenter()
    {
        overproperties = true;
    }

    /// <summary>
    /// Lowers the flag; Update raises it again on the next frame while an overddd component is
    /// present below this object.
    /// </summary>
    public void onpointerexit()
    {
        overproperties = false;
    }


    // Update is called once per frame
    void Update()
    {
        // GetComponentsInChildren returns only active components, so this holds only while an
        // active overddd exists below the panel.
        if (GetComponentsInChildren<overddd>().Length!=0) {
            overproperties = true;
        }
        // Tab moves focus from the row whose first InputField is focused to the next row that has
        // an active InputField, wrapping to row 0. Separator, toggle and colour rows hide their
        // InputField and are skipped, because GetComponentsInChildren ignores inactive children.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            foreach (GameObject tl in fields)
            {
                InputField[] ifs = tl.GetComponentsInChildren<InputField>();
                if (ifs.Length == 0) { continue; }
                if (!ifs[0].isFocused) { continue; }
                // Example: with 5 rows and focus in row 4, curpos becomes 5, wraps to 0, and the
                // while loop steps past any rows without an InputField.
                int curpos = fields.IndexOf(tl) + 1;
                if (curpos == fields.Count) { curpos = 0; }
                // The focused row has an InputField, so at worst the scan comes back to that row
                // and the loop ends.
                while (fields[curpos].GetComponentsInChildren<InputField>().Length == 0)
                {
                    curpos++;
                    if (curpos == fields.Count)
                    {
                        curpos = 0;
                    }
                }
                // ActivateInputField only takes effect later, so the rows after this one still
                // report not focused during the rest of this loop.
                fields[curpos].GetComponentsInChildren<InputField>()[0].ActivateInputField();
            }

        }

        // Deferred from getfieldvalue's slider branch, so text boxes are refreshed one frame after
        // the slider moves rather than inside the slider callback.
        if (pleaseupdatefields)
        {
            pleaseupdatefields = false;
            if (asiobj != null)
            {
                updatefields();
            }
        }
        // Per-frame sync of the dropdown image strips. Unity creates a dropdown's item list only
        // while it is open, so updatedd has to poll to catch the moment the items exist and give
        // them their slices.
        if (asiobj != null)
        {

            // Dispatch is by type name string, so renaming a component class silently drops it
            // into the "Unknow" branch.
            Type T = asiobj.GetType();
            if (T.Name == "asi_valvehydr")
            {
                // Maps the valve model to a strip index and slice count, e.g. model 4 uses
                // typevalvebitmap[2] with 19 slices and model 2 uses strip 0 with 8. A model
                // outside 0 to 8 keeps type 0 and the previous nvalvetype.
                int type = 0;
                switch (((asi_valvehydr)asiobj).D.model___)
                {
                    case 2: type = 0; nvalvetype = 8; break;
                    case 0:
                    case 1: type = 1; nvalvetype = 9; break;
                    case 3:
                    case 4: type = 2; nvalvetype = 19; break;
                    case 5:
                    case 6:
                    case 8:
                        type = 3; nvalvetype = 11; break;
                    case 7: type = 4; nvalvetype = 8; break;
                }
                // Raised by Initialize and by updatedd whenever the model dropdown's list is
                // closed, so the four position dropdowns are rebuilt with the slice count for the
                // current model on each of those frames.
                if (pleaseupdatetypevalvemodel)
                {
                    initdd(typevalvedd[0], (int)((asi_valvehydr)asiobj).D.valve1___, nvalvetype, selectedimgtypevalve[0], typevalvebitmap[type]);
                    initdd(typevalvedd[1], (int)((asi_valvehydr)asiobj).D.valve2___, nvalvetype, selectedimgtypevalve[1], typevalvebitmap[type]);
                    initdd(typevalvedd[2], (int)((asi_valvehydr)asiobj).D.valve3___, nvalvetype, selectedimgtypevalve[2], typevalvebitmap[type]);
                    initdd(typevalvedd[3], (int)((asi_valvehydr)asiobj).D.valve4___, nvalvetype, selectedimgtypevalve[3], typevalvebitmap[type]);
                    pleaseupdatetypevalve1 = true;
                    pleaseupdatetypevalve2 = true;
                    pleaseupdatetypevalve3 = true;
                    pleaseupdatetypevalve4 = true;
                }
                // The model dropdown has 9 options whose order differs from the model numbers;
                // modeltovalvepos and valvepostomodel translate between them.
                updatedd(selectedimg, ((asi_valvehydr)asiobj).D.model___, typevalvemodeldd, 9, typevalvemodelbitmap, ref pleaseupdatetypevalvemodel);
                updatedd(selectedimgtypevalve[0], ((asi_valvehydr)asiobj).D.valve1___, typevalvedd[0], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve1);
                updatedd(selectedimgtypevalve[1], ((asi_valvehydr)asiobj).D.valve2___, typevalvedd[1], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve2);
                updatedd(selectedimgtypevalve[2], ((asi_valvehydr)asiobj).D.valve3___, typevalvedd[2], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve3);
                updatedd(selectedimgtypevalve[3], ((asi_valvehydr)asiobj).D.valve4___, typevalvedd[3], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve4);

			    // Runs only when proportionnal___ changes. Switching to a non-zero value resets
			    // all four drive members to 0 and rebuilds the dropdowns with 4 options from
			    // typedrvvalvepropbitmap; switching to 0 rebuilds them with 20 options and keeps
			    // the stored drives.
			    if (lastvalveprop != ((asi_valvehydr)asiobj).D.proportionnal___)
			    {
				    lastvalveprop = ((asi_valvehydr)asiobj).D.proportionnal___;
				    // The drives are zeroed first so each initdd selects option 0, which exists in
				    // the 4-option list.
				    if (((asi_valvehydr)asiobj).D.proportionnal___ == 0)
				    {
					    initdd(typevalvedrvdd[0], (int)((asi_valvehydr)asiobj).D.drive1___, 20, selectedimgtypedrvvalve[0], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[1], (int)((asi_valvehydr)asiobj).D.drive2___, 20, selectedimgtypedrvvalve[1], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[2], (int)((asi_valvehydr)asiobj).D.driveb1___, 20, selectedimgtypedrvvalve[2], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[3], (int)((asi_valvehydr)asiobj).D.driveb2___, 20, selectedimgtypedrvvalve[3], typedrvvalvebitmap);
				    }
				    else
				    {
					    ((asi_valvehydr)asiobj).D.drive1___ = 0;
					    ((asi_valvehydr)asiobj).D.drive2___ = 0;
					    ((asi_valvehydr)asiobj).D.driveb1___ = 0;
					    ((asi_valvehydr)asiobj).D.driveb2___ = 0;
					    initdd(typevalvedrvdd[0], (int)((asi_valvehydr)asiobj).D.drive1___, 4, selectedimgtypedrvvalve[0], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[1], (int)((asi_valvehydr)asiobj).D.drive2___, 4, selectedimgtypedrvvalve[1], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[2], (int)((asi_valvehydr)asiobj).D.driveb1___, 4, selectedimgtypedrvvalve[2], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[3], (int)((asi_valvehydr)asiobj).D.driveb2___, 4, selectedimgtypedrvvalve[3], typedrvvalvepropbitmap);
				    }
			    }
			    // The per-frame fit must use the same count as the initdd above, 20 or 4, or
			    // updatedd sees a count mismatch on every frame.
			    if (((asi_valvehydr)asiobj).D.proportionnal___==0) {
					    updatedd(selectedimgtypedrvvalve[0], ((asi_valvehydr)asiobj).D.drive1___, typevalvedrvdd[0], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalvea1);
					    updatedd(selectedimgtypedrvvalve[1], ((asi_valvehydr)asiobj).D.drive2___, typevalvedrvdd[1], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalvea2);
					    updatedd(selectedimgtypedrvvalve[2], ((asi_valvehydr)asiobj).D.driveb1___, typevalvedrvdd[2], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalveb1);
					    updatedd(selectedimgtypedrvvalve[3], ((asi_valvehydr)asiobj).D.driveb2___, typevalvedrvdd[3], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalveb2);
			    }
			    else
			    {
					    updatedd(selectedimgtypedrvvalve[0], ((asi_valvehydr)asiobj).D.drive1___, typevalvedrvdd[0], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalvea1);
					    updatedd(selectedimgtypedrvvalve[1], ((asi_valvehydr)asiobj).D.drive2___, typevalvedrvdd[1], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalvea2);
					    updatedd(selectedimgtypedrvvalve[2], ((asi_valvehydr)asiobj).D.driveb1___, typevalvedrvdd[2], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalveb1);
					    updatedd(selectedimgtypedrvvalve[3], ((asi_valvehydr)asiobj).D.driveb2___, typevalvedrvdd[3], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalveb2);
			    }

			    // Shows position dropdowns 3 and 4 by model: models 0, 2, 3 and 5 show two, models
			    // 1, 4, 6 and 7 show three, model 8 shows four; any other model leaves them as
			    // they were.
			    switch (((asi_valvehydr)asiobj).D.model___)
			    {
				    case 0:
				    case 2:
				    case 3:
				    case 5:
					    typevalvedd[2].gameObject.SetActive(false);
					    typevalvedd[3].gameObject.SetActive(false);
					    break;
				    case 1:
				    case 4:
				    case 6:
				    case 7:
					    typevalvedd[2].gameObject.SetActive(true);
					    typevalvedd[3].gameObject.SetActive(false);
					    break;
				    case 8:
					    typevalvedd[2].gameObject.SetActive(true);
					    typevalvedd[3].gameObject.SetActive(true);
					    break;
			    }
            }
            else if (T.Name == "asi_valvepneu")
            {
                // Same mapping as the asi_valvehydr branch above; the two branches differ only in
                // the cast.
                int type = 0;
                switch (((asi_valvepneu)asiobj).D.model___)
                {
                    case 2: type = 0; nvalvetype = 8; break;
                    case 0:
                    case 1: type = 1; nvalvetype = 9; break;
                    case 3:
                    case 4: type = 2; nvalvetype = 19; break;
                    case 5:
                    case 6:
                    case 8:
                        type = 3; nvalvetype = 11; break;
                    case 7: type = 4; nvalvetype = 8; break;
                }


                // Same rebuild rule as the asi_valvehydr branch: the four position dropdowns get
                // nvalvetype options from the strip chosen above.
                if (pleaseupdatetypevalvemodel)
                {
                    initdd(typevalvedd[0], (int)((asi_valvepneu)asiobj).D.valve1___, nvalvetype, selectedimgtypevalve[0], typevalvebitmap[type]);
                    initdd(typevalvedd[1], (int)((asi_valvepneu)asiobj).D.valve2___, nvalvetype, selectedimgtypevalve[1], typevalvebitmap[type]);
                    initdd(typevalvedd[2], (int)((asi_valvepneu)asiobj).D.valve3___, nvalvetype, selectedimgtypevalve[2], typevalvebitmap[type]);
                    initdd(typevalvedd[3], (int)((asi_valvepneu)asiobj).D.valve4___, nvalvetype, selectedimgtypevalve[3], typevalvebitmap[type]);
                    pleaseupdatetypevalve1 = true;
                    pleaseupdatetypevalve2 = true;
                    pleaseupdatetypevalve3 = true;
                    pleaseupdatetypevalve4 = true;
                }
                updatedd(selectedimg, ((asi_valvepneu)asiobj).D.model___, typevalvemodeldd, 9, typevalvemodelbitmap, ref pleaseupdatetypevalvemodel);
                updatedd(selectedimgtypevalve[0], ((asi_valvepneu)asiobj).D.valve1___, typevalvedd[0], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve1);
                updatedd(selectedimgtypevalve[1], ((asi_valvepneu)asiobj).D.valve2___, typevalvedd[1], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve2);
                updatedd(selectedimgtypevalve[2], ((asi_valvepneu)asiobj).D.valve3___, typevalvedd[2], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve3);
                updatedd(selectedimgtypevalve[3], ((asi_valvepneu)asiobj).D.valve4___, typevalvedd[3], nvalvetype, typevalvebitmap[type], ref pleaseupdatetypevalve4);

			    // Same drive handling as the asi_valvehydr branch, zeroing all four drives when
			    // switching to a non-zero proportionnal___.
			    if (lastvalveprop != ((asi_valvepneu)asiobj).D.proportionnal___)
			    {
				    lastvalveprop = ((asi_valvepneu)asiobj).D.proportionnal___;
				    if (((asi_valvepneu)asiobj).D.proportionnal___ == 0)
				    {
					    initdd(typevalvedrvdd[0], (int)((asi_valvepneu)asiobj).D.drive1___, 20, selectedimgtypedrvvalve[0], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[1], (int)((asi_valvepneu)asiobj).D.drive2___, 20, selectedimgtypedrvvalve[1], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[2], (int)((asi_valvepneu)asiobj).D.driveb1___, 20, selectedimgtypedrvvalve[2], typedrvvalvebitmap);
					    initdd(typevalvedrvdd[3], (int)((asi_valvepneu)asiobj).D.driveb2___, 20, selectedimgtypedrvvalve[3], typedrvvalvebitmap);
				    }
				    else
				    {
					    ((asi_valvepneu)asiobj).D.drive1___ = 0;
					    ((asi_valvepneu)asiobj).D.drive2___ = 0;
					    ((asi_valvepneu)asiobj).D.driveb1___ = 0;
					    ((asi_valvepneu)asiobj).D.driveb2___ = 0;
					    initdd(typevalvedrvdd[0], (int)((asi_valvepneu)asiobj).D.drive1___, 4, selectedimgtypedrvvalve[0], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[1], (int)((asi_valvepneu)asiobj).D.drive2___, 4, selectedimgtypedrvvalve[1], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[2], (int)((asi_valvepneu)asiobj).D.driveb1___, 4, selectedimgtypedrvvalve[2], typedrvvalvepropbitmap);
					    initdd(typevalvedrvdd[3], (int)((asi_valvepneu)asiobj).D.driveb2___, 4, selectedimgtypedrvvalve[3], typedrvvalvepropbitmap);
				    }
			    }

			    if (((asi_valvepneu)asiobj).D.proportionnal___ == 0)
			    {
				    updatedd(selectedimgtypedrvvalve[0], ((asi_valvepneu)asiobj).D.drive1___, typevalvedrvdd[0], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalvea1);
				    updatedd(selectedimgtypedrvvalve[1], ((asi_valvepneu)asiobj).D.drive2___, typevalvedrvdd[1], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalvea2);
				    updatedd(selectedimgtypedrvvalve[2], ((asi_valvepneu)asiobj).D.driveb1___, typevalvedrvdd[2], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalveb1);
				    updatedd(selectedimgtypedrvvalve[3], ((asi_valvepneu)asiobj).D.driveb2___, typevalvedrvdd[3], 20, typedrvvalvebitmap, ref pleaseupdatetypedrvvalveb2);
			    }
			    else
			    {
				    updatedd(selectedimgtypedrvvalve[0], ((asi_valvepneu)asiobj).D.drive1___, typevalvedrvdd[0], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalvea1);
				    updatedd(selectedimgtypedrvvalve[1], ((asi_valvepneu)asiobj).D.drive2___, typevalvedrvdd[1], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalvea2);
				    updatedd(selectedimgtypedrvvalve[2], ((asi_valvepneu)asiobj).D.driveb1___, typevalvedrvdd[2], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalveb1);
				    updatedd(selectedimgtypedrvvalve[3], ((asi_valvepneu)asiobj).D.driveb2___, typevalvedrvdd[3], 4, typedrvvalvepropbitmap, ref pleaseupdatetypedrvvalveb2);
			    }

			    // Same visibility table as the asi_valvehydr branch.
			    switch (((asi_valvepneu)asiobj).D.model___)
			    {
				    case 0:
				    case 2:
				    case 3:
				    case 5:
					    typevalvedd[2].gameObject.SetActive(false);
					    typevalvedd[3].gameObject.SetActive(false);
					    break;
				    case 1:
				    case 4:
				    case 6:
				    case 7:
					    typevalvedd[2].gameObject.SetActive(true);
					    typevalvedd[3].gameObject.SetActive(false);
					    break;
				    case 8:
					    typevalvedd[2].gameObject.SetActive(true);
					    typevalvedd[3].gameObject.SetActive(true);
					    break;
			    }
            }
		    else if (T.Name == "asi_cylhydr")
            {
                // The two cylinder types have four image dropdowns: model, amor___ with 7 options,
                // tige___ with 3 and btige___ with 2.
                updatedd(selectedimg, ((asi_cylhydr)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
                updatedd(selectedimgtypepiston, ((asi_cylhydr)asiobj).D.amor___, typepistondd, 7, typepistonbitmap, ref pleaseupdatetypepiston);
                updatedd(selectedimgtyperod, ((asi_cylhydr)asiobj).D.tige___, typeroddd, 3, typerodbitmap, ref pleaseupdatetyperod);
                // btige___ is cast to uint here, while Initialize passes it to initdd without a
                // cast and onmodelselectedtypeendrod reaches the int overload of onddchange.
                updatedd(selectedimgtypeendrod, (uint)((asi_cylhydr)asiobj).D.btige___, typeendroddd, 2, typeendrodbitmap, ref pleaseupdatetypeendrod);
            }
            else if (T.Name == "asi_cylpneu")
            {
                updatedd(selectedimg, ((asi_cylpneu)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
                updatedd(selectedimgtypepiston, ((asi_cylpneu)asiobj).D.amor___, typepistondd, 7, typepistonbitmap, ref pleaseupdatetypepiston);
                updatedd(selectedimgtyperod, ((asi_cylpneu)asiobj).D.tige___, typeroddd, 3, typerodbitmap, ref pleaseupdatetyperod);
                updatedd(selectedimgtypeendrod, (uint)((asi_cylpneu)asiobj).D.btige___, typeendroddd, 2, typeendrodbitmap, ref pleaseupdatetypeendrod);
            }
            else if (T.Name == "asi_contact")
            {
                updatedd(selectedimg, ((asi_contact)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_light")
            {
                updatedd(selectedimg, ((asi_light)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_conn")
            {
                updatedd(selectedimg, ((asi_conn)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_diode")
            {
                updatedd(selectedimg, ((asi_diode)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_flipflop")
            {
                updatedd(selectedimg, ((asi_flipflop)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_logic")
            {
                updatedd(selectedimg, ((asi_logic)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_manod")
            {
                updatedd(selectedimg, ((asi_manod)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_miscelec")
            {
                updatedd(selectedimg, ((asi_miscelec)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_transf")
            {
                updatedd(selectedimg, ((asi_transf)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }

            else if (T.Name == "asi_logice")
            {
                // Sets d2dmiscneedrefresh on the object whose index is the num___ member, on every
                // frame while an asi_logice is being edited.
                myasi.asiobjs[(int)((asi_logice.datas)((asi_logice)asiobj).getD()).num___].d2dmiscneedrefresh = 1;
                updatedd(selectedimg, ((asi_logice)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }

            else if (T.Name == "asi_inpu")
            {
                updatedd(selectedimg, ((asi.asi_inpu)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_dethydr")
            {
                updatedd(selectedimg, ((asi_dethydr)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_detpneu")
            {
                updatedd(selectedimg, ((asi_detpneu)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_compt")
            {
                updatedd(selectedimg, ((asi_compt)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_rcod")
            {
                updatedd(selectedimg, ((asi_rcod)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_7seg")
            {
                updatedd(selectedimg, ((asi_7seg)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_affi")
            {
                updatedd(selectedimg, ((asi_affi)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_mot")
            {
                updatedd(selectedimg, ((asi_mot)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_acuh")
            {
                updatedd(selectedimg, ((asi_acuh)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_acup")
            {
                updatedd(selectedimg, ((asi_acup)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_coil")
            {
                updatedd(selectedimg, ((asi_coil)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_regulhydr")
            {
                updatedd(selectedimg, ((asi_regulhydr)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_regulpneu")
            {
                updatedd(selectedimg, ((asi_regulpneu)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_mischydr")
            {
                updatedd(selectedimg, ((asi_mischydr)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name == "asi_miscpneu")
            {
                updatedd(selectedimg, ((asi_miscpneu)asiobj).D.model___, modeldropdown, nmodel, modelbitmap, ref pleaseupdate);
            }
            else if (T.Name != "asi_alimhydr" && T.Name != "asi_alimpneu" && T.Name != "asi_alimv")
            {
                Debug.LogError("Unknow "+T.Name);
            }

        }

        // refreshfields arms this at 1, so the first Update after a rebuild hides validate and
        // cancel again, undoing any setmodified raised while the new rows received their first
        // values.
        if (pleaseclearmodified > 0)
        {
            if (--pleaseclearmodified == 0)
            {
                clearmodified();
            }
        }
    }

    //----------------------------------------------------------------------------------------------------------------------------
    private void updatedd(RawImage RI, uint value, Dropdown dd, int nm, Texture2D t2d, ref bool pleaseupdate)
    {
        // Gives the dropdown's item images their slices once the list is open. ris[0] is taken as
        // the dropdown's own image and ris[1..nm] as the items, so the work happens only when
        // exactly nm+1 RawImages exist; then the flag is cleared.
        int i;
        RI.texture = t2d;
        // The RawImage count changes as the list opens and closes, which is what this method uses
        // to detect the open state.
        RawImage[] ris = dd.GetComponentsInChildren<RawImage>();
        // While the flag is set, the items are fitted on the first frame the count matches; while
        // it is clear, a mismatch means the list was closed or rebuilt, so the flag is raised
        // again for the next opening.
        if (pleaseupdate)
        {
            // Example: nm 7 needs 8 RawImages; item i then shows x i/7 with width 1/7 and is sized
            // to t2d.width/7 by t2d.height.
            if (ris.Length == nm + 1)
            {
                for (i = 0; i < nm; i++)
                {
                    // Only the first item of the main model dropdown is moved, to deltafirstimg +
                    // 10, and only when Initialize made deltafirstimg below -10. Example: -55 puts
                    // it at y -45.
                    if (selectedimg == RI && i == 0)
                    {
                        GameObject go = ris[i + 1].gameObject.transform.gameObject;
                        if (deltafirstimg < -10)
                        {
                            go.transform.localPosition = new Vector3(go.transform.localPosition.x, deltafirstimg + 10, go.transform.localPosition.z);
                        }
                    }
                    ris[i + 1].texture = t2d;
                    // The uvRect selects one vertical band of the strip, so the strip must hold nm
                    // equal-width images side by side.
                    ris[i + 1].uvRect = new Rect(((float)i / nm), 0, 1.0f / nm, 1);
                    ris[i + 1].rectTransform.sizeDelta = new Vector2(t2d.width / nm, t2d.height);
                }
                pleaseupdate = false;
            }
        }
        else
        {
            // A closed list or a different option count means the items will need fitting again
            // the next time they appear.
            if (ris.Length != nm + 1)
            {
                pleaseupdate = true;
            }
        }
        // The loop only matches values from 0 to nm-1; an out-of-range value leaves RI showing its
        // previous slice.
        for (i = 0; i < nm; i++)
        {
            if (value == i)
            {
                RI.uvRect = new Rect(((float)value / nm), 0, 1.0f / nm, 1);
            }
        }
    }

    public void onmodelselected(int m)
    {
        // Unity fires this callback when the value is set by code too; returning when the value is
        // unchanged keeps Initialize from marking the panel modified.
        if (m == model)
        {
            return;
        }
        // model is stored before the type checks below, so a repeated call with the same index
        // returns early.
        model = (uint)m;
        Type T = asiobj.GetType();
        for (int i = 0; i < nmodel; i++)
        {
            if (m == i)
            {
                selectedimg.uvRect = new Rect(((float)m / nmodel), 0, 1.0f / nmodel, 1);
            }
        }
        // The object is told about the new index before the remap below, so for the valve types it
        // receives the dropdown position, not the model number.
        myasi.asiobjs[objnum].modelchange___(m);
        // For the two valve types the dropdown position is turned into a model number with
        // valvepostomodel, e.g. position 0 becomes model 2.
        if (T.Name == "asi_valvehydr") { m = valvepostomodel(m); }
        if (T.Name == "asi_valvepneu") { m = valvepostomodel(m); }
        // Rebuilds the rows for the new model with dontclearmodified true, which leaves
        // valuewhenstart in place for rows the new model filters out and does not arm
        // pleaseclearmodified, so validate and cancel stay visible.
        if (T.Name == "asi_contact") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_coil") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_regulhydr") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_regulpneu") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_mischydr") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_miscpneu") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_light") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_conn") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_diode"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_flipflop"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_logic"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_manod"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_miscelec"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_transf"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_logice"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_inpu"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_dethydr"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_detpneu"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_compt"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_rcod"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_7seg"){ refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_affi") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_rcod") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_mot") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_acuh") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }
        if (T.Name == "asi_acup") { refreshfields(asiobj.GetType(), (uint)m, /*dontclearmodified*/true); }

        // Called after the rows are rebuilt so the buttons show the modified state even though
        // refreshfields was told not to clear it.
        setmodified();
		// Sends the remapped index and obj to setconf___, then asks the object to refresh through
		// d2dmiscneedrefresh.
		myasi.asiobjs[objnum].setconf___((uint)m, obj);
		myasi.asiobjs[objnum].d2dmiscneedrefresh = 1;

    }

    private void onddchange(int type, int nm, RawImage RI, ref int dest, ref int pleaseredraw)
    {
        // Bridges int members, such as btige___, into the uint overload: the value is copied into
        // a uint, handled there, and copied back.
        uint utype;
        utype = (uint)dest;
        onddchange(type,nm,RI,ref utype,ref pleaseredraw);
        dest = (int)utype;
    }
    private void onddchange(int type, int nm, RawImage RI, ref uint dest,ref int pleaseredraw)
    {
        // No change means no redraw flag and no setmodified, so a dropdown set to its existing
        // value by code leaves the panel unmodified.
        if (type == dest)
        {
            return;
        }
        // Shows slice type of nm in RI; a type outside 0 to nm-1 leaves the image unchanged but is
        // still stored below.
        for (int i = 0; i < nm; i++)
        {
            if (type == i)
            {
                RI.uvRect = new Rect(((float)type / nm), 0, 1.0f / nm, 1);
            }
        }
        dest = (uint)type;
        // OR-ing 15 sets the low four bits of the object's pleaseredraw___ without clearing bits
        // already set.
        pleaseredraw |= 15;
		setmodified();
	}

    public void ondrvvalvea1selected(int type)
    {
        // The callback argument is replaced by the dropdown's own value, so the handler reads the
        // dropdown directly whatever value the event passes.
        type = typevalvedrvdd[0].value;
        // Any object that is not asi_valvepneu is cast to asi_valvehydr below, so this handler
        // must only be wired for the two valve types.
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, ((asi_valvepneu)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[0], ref ((asi_valvepneu)asiobj).D.drive1___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;

        }
        onddchange(type, ((asi_valvehydr)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[0], ref ((asi_valvehydr)asiobj).D.drive1___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ondrvvalvea2selected(int type)
    {
        type = typevalvedrvdd[1].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, ((asi_valvepneu)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[1], ref ((asi_valvepneu)asiobj).D.drive2___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, ((asi_valvehydr)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[1], ref ((asi_valvehydr)asiobj).D.drive2___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ondrvvalveb1selected(int type)
    {
        type = typevalvedrvdd[2].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, ((asi_valvepneu)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[2], ref ((asi_valvepneu)asiobj).D.driveb1___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, ((asi_valvehydr)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[2], ref ((asi_valvehydr)asiobj).D.driveb1___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ondrvvalveb2selected(int type)
    {
        type = typevalvedrvdd[3].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, ((asi_valvepneu)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[3], ref ((asi_valvepneu)asiobj).D.driveb2___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, ((asi_valvehydr)asiobj).D.proportionnal___ == 0 ? 20 : 4, selectedimgtypedrvvalve[3], ref ((asi_valvehydr)asiobj).D.driveb2___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }




    public void ontypevalve1selected(int type)
    {
        // Same pattern as the drive handlers, with nvalvetype options; nvalvetype comes from the
        // last Update, so it matches the current model once a frame has passed.
        type = typevalvedd[0].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, nvalvetype, selectedimgtypevalve[0], ref ((asi_valvepneu)asiobj).D.valve1___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, nvalvetype, selectedimgtypevalve[0], ref ((asi_valvehydr)asiobj).D.valve1___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ontypevalve2selected(int type)
    {
        type = typevalvedd[1].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, nvalvetype, selectedimgtypevalve[1], ref ((asi_valvepneu)asiobj).D.valve2___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, nvalvetype, selectedimgtypevalve[1], ref ((asi_valvehydr)asiobj).D.valve2___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ontypevalve3selected(int type)
    {
        type = typevalvedd[2].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, nvalvetype, selectedimgtypevalve[2], ref ((asi_valvepneu)asiobj).D.valve3___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, nvalvetype, selectedimgtypevalve[2], ref ((asi_valvehydr)asiobj).D.valve3___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }
    public void ontypevalve4selected(int type)
    {
        type = typevalvedd[3].value;
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            onddchange(type, nvalvetype, selectedimgtypevalve[3], ref ((asi_valvepneu)asiobj).D.valve4___, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
            return;
        }
        onddchange(type, nvalvetype, selectedimgtypevalve[3], ref ((asi_valvehydr)asiobj).D.valve4___, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
    }


    /// <summary>
    /// Uses the argument as passed, unlike the valve handlers; types other than the two cylinder
    /// classes are ignored. amor___ has 7 options.
    /// </summary>
    public void onmodelselectedtypepiston(int type)
    {
        // The type is taken from asiobjs[objnum] but the write goes to asiobj, so the two must
        // refer to the same component.
        Type T = myasi.asiobjs[objnum].GetType();
        if (T == typeof(asi_cylpneu))
        {
            onddchange(type, 7, selectedimgtypepiston, ref ((asi_cylpneu)asiobj).D.amor___, ref ((asi_cylpneu)asiobj).D.pleaseredraw___);
        }
        if (T == typeof(asi_cylhydr))
        {
            onddchange(type, 7, selectedimgtypepiston, ref ((asi_cylhydr)asiobj).D.amor___, ref ((asi_cylhydr)asiobj).D.pleaseredraw___);
        }
    }


    public void onmodelselectedtyperod(int type)
    {
        Type T = myasi.asiobjs[objnum].GetType();
        if (T == typeof(asi_cylpneu))
        {
            onddchange(type, 3, selectedimgtyperod, ref ((asi_cylpneu)asiobj).D.tige___, ref ((asi_cylpneu)asiobj).D.pleaseredraw___);
        }
        if (T == typeof(asi_cylhydr))
        {
            onddchange(type, 3, selectedimgtyperod, ref ((asi_cylhydr)asiobj).D.tige___, ref ((asi_cylhydr)asiobj).D.pleaseredraw___);
        }
    }


    public void onmodelselectedtypeendrod(int type)
    {
        Type T = myasi.asiobjs[objnum].GetType();
        if (T == typeof(asi_cylpneu))
        {
            onddchange(type, 2, selectedimgtypeendrod, ref ((asi_cylpneu)asiobj).D.btige___, ref ((asi_cylpneu)asiobj).D.pleaseredraw___);
        }
        if (T == typeof(asi_cylhydr))
        {
            onddchange(type, 2, selectedimgtypeendrod, ref ((asi_cylhydr)asiobj).D.btige___, ref ((asi_cylhydr)asiobj).D.pleaseredraw___);
        }
    }

    public void onvalvemodedelselected(int type)
    {
        // Handles the valve model dropdown. Dropdown positions map to model numbers through
        // valvepostomodel (position 0 is model 2, 1 is 0, 2 is 1, the rest are equal); after a
        // change the valve positions are reset to the defaults for the new model.
        if (myasi.asiobjs[objnum].GetType() == typeof(asi_valvepneu))
        {
            // Compares the model numbers, not the positions, so the initdd in Initialize, which
            // selects modeltovalvepos(model), does not count as a change.
            if (((asi_valvepneu)asiobj).D.model___ != valvepostomodel(typevalvemodeldd.value))
            {

                // u starts as the current position; onddchange overwrites it with the new position
                // and sets the redraw bits and the modified state.
                uint u = (uint)modeltovalvepos((int)((asi_valvepneu)asiobj).D.model___);
                // 9 is the option count of the model dropdown, matching the initdd calls in
                // Initialize.
                onddchange(typevalvemodeldd.value, 9, selectedimgtypevalvemodel, ref u, ref ((asi_valvepneu)asiobj).D.pleaseredraw___);
                ((asi_valvepneu)asiobj).D.model___ = (uint)valvepostomodel((int)u);
                // Default positions per model, e.g. model 8 sets valve1 1, valve2 0, valve3 3,
                // valve4 2; model 2 sets only valve1 and valve2. Unlike onmodelselected, this path
                // neither calls modelchange___ nor rebuilds the rows.
                switch (((asi_valvepneu)asiobj).D.model___)
                {
                    case 2:
                        ((asi_valvepneu)asiobj).D.valve1___ = 0;
                        ((asi_valvepneu)asiobj).D.valve2___ = 1;
                        break;
                    case 0:
                    case 1:
                        ((asi_valvepneu)asiobj).D.valve1___ = 0;
                        ((asi_valvepneu)asiobj).D.valve2___ = 1;
                        ((asi_valvepneu)asiobj).D.valve3___ = 2;
                        break;
                    case 3:
                    case 4:
                        ((asi_valvepneu)asiobj).D.valve1___ = 8;
                        ((asi_valvepneu)asiobj).D.valve2___ = 5;
                        ((asi_valvepneu)asiobj).D.valve3___ = 0;
                        break;
                    case 5:
                    case 6:
                        ((asi_valvepneu)asiobj).D.valve1___ = 1;
                        ((asi_valvepneu)asiobj).D.valve2___ = 2;
                        ((asi_valvepneu)asiobj).D.valve3___ = 0;
                        break;
                    case 7:
                        ((asi_valvepneu)asiobj).D.valve1___ = 1;
                        ((asi_valvepneu)asiobj).D.valve2___ = 2;
                        ((asi_valvepneu)asiobj).D.valve3___ = 0;
                        break;
                    case 8:
                        ((asi_valvepneu)asiobj).D.valve1___ = 1;
                        ((asi_valvepneu)asiobj).D.valve2___ = 0;
                        ((asi_valvepneu)asiobj).D.valve3___ = 3;
                        ((asi_valvepneu)asiobj).D.valve4___ = 2;
                        break;
                }
            }
            return;
        }
        // asi_valvehydr counterpart of the block above, with the same mapping and defaults.
        if (((asi_valvehydr)asiobj).D.model___ != valvepostomodel(typevalvemodeldd.value))
        {
            uint u = (uint)modeltovalvepos((int)((asi_valvehydr)asiobj).D.model___);
            onddchange(typevalvemodeldd.value, 9, selectedimgtypevalvemodel, ref u, ref ((asi_valvehydr)asiobj).D.pleaseredraw___);
            ((asi_valvehydr)asiobj).D.model___ = (uint)valvepostomodel((int)u);
            switch (((asi_valvehydr)asiobj).D.model___)
            {
                case 2:
                    ((asi_valvehydr)asiobj).D.valve1___ = 0;
                    ((asi_valvehydr)asiobj).D.valve2___ = 1;
                    break;
                case 0:
                case 1:
                    ((asi_valvehydr)asiobj).D.valve1___ = 0;
                    ((asi_valvehydr)asiobj).D.valve2___ = 1;
                    ((asi_valvehydr)asiobj).D.valve3___ = 2;
                    break;
                case 3:
                case 4:
                    ((asi_valvehydr)asiobj).D.valve1___ = 8;
                    ((asi_valvehydr)asiobj).D.valve2___ = 5;
                    ((asi_valvehydr)asiobj).D.valve3___ = 0;
                    break;
                case 5:
                case 6:
                    ((asi_valvehydr)asiobj).D.valve1___ = 1;
                    ((asi_valvehydr)asiobj).D.valve2___ = 2;
                    ((asi_valvehydr)asiobj).D.valve3___ = 0;
                    break;
                case 7:
                    ((asi_valvehydr)asiobj).D.valve1___ = 1;
                    ((asi_valvehydr)asiobj).D.valve2___ = 2;
                    ((asi_valvehydr)asiobj).D.valve3___ = 0;
                    break;
                case 8:
                    ((asi_valvehydr)asiobj).D.valve1___ = 1;
                    ((asi_valvehydr)asiobj).D.valve2___ = 0;
                    ((asi_valvehydr)asiobj).D.valve3___ = 3;
                    ((asi_valvehydr)asiobj).D.valve4___ = 2;
                    break;
            }
        }


    }
    /// <summary>
    /// Clears overproperties and destroys the rows, so the next Initialize starts from an empty
    /// list.
    /// </summary>
    public void OnDisable()
    {
        overproperties = false;
        deletefields();
    }

    private FieldInfo GetFI(_afield afield, Type T)
    {
        // Returns null when the descriptor belongs to another class or when no member of aclassD
        // has the name varname; callers treat null as skip this row. The member list is fetched
        // again on each call.
        if (afield.aclass == T)
        {
            // The found member is cast to FieldInfo, so varname must name a field of aclassD.
            MemberInfo[] infos = RuntimeInspectorNamespace.RuntimeInspectorUtils.GetAllVariables(afield.aclassD);
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i].Name == afield.varname)
                {
                    return (FieldInfo)(infos[i]);
                }
            }
        }
        return null;
    }

    private FieldInfo GetFIPD(_afield afield, Type T)
    {
        // Same lookup as GetFI but for the member named pleaseredraw___; getfieldvalue writes 15
        // into it on every accepted edit, and restorevalues and validatevalues use it too.
        if (afield.aclass == T)
        {
            MemberInfo[] infos = RuntimeInspectorNamespace.RuntimeInspectorUtils.GetAllVariables(afield.aclassD);
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i].Name == "pleaseredraw___")
                {
                    return (FieldInfo)(infos[i]);
                }
            }
        }
        return null;
    }

    private Texture2D getmodeltexture(object o)
    {
        // Selects the model strip by type name; asi_dethydr and asi_detpneu share one strip.
        switch (o.GetType().Name)
        {
            case "asi_contact":
                return texturesetupcontact;
            case "asi_coil":
                return texturesetupcoil;
            case "asi_light":
                return texturesetuplight;
            case "asi_compt":
                return texturesetupcompt;
            case "asi_7seg":
                return texturesetup7seg;
            case "asi_affi":
                return texturesetupaffi;
            case "asi_rcod":
                return texturesetuprcod;
            case "asi_conn":
                return texturesetupconn;
            case "asi_diode":
                return texturesetupdiode;
            case "asi_flipflop":
                return texturesetupflipflop;
            case "asi_logic":
                return texturesetuplogic;
            case "asi_manod":
                return texturesetupmanod;
            case "asi_miscelec":
                return texturesetupmiscelec;
            case "asi_transf":
                return texturesetuptransf;
            case "asi_logice":
                return texturesetuplogice;
            case "asi_inpu":
                return texturesetupinpu;
            case "asi_dethydr":
                return texturesetupdet;
            case "asi_detpneu":
                return texturesetupdet;
            case "asi_acuh":
                return texturesetupacuh;
            case "asi_acup":
                return texturesetupacup;
            case "asi_mot":
                return texturesetupmot;
            case "asi_regulhydr":
                return texturesetupregulhydr;
            case "asi_regulpneu":
                return texturesetupregulpneu;
            case "asi_cylhydr":
                return texturesetupcylinder;
            case "asi_cylpneu":
                return texturesetupcylinderpneu;
            case "asi_valvehydr":
                return texturesetupvalve;
            case "asi_valvepneu":
                return texturesetupvalvepneu;
            case "asi_mischydr":
                return texturesetupmischydr;
            case "asi_miscpneu":
                return texturesetupmiscpneu;
        }
        // Types without a case, such as the three alim types, get null, so callers must not read
        // its size for them.
        return null;
    }

    private int modeltovalvepos(int model)
    {
        // Model number to dropdown position: model 2 goes to position 0, models 0 and 1 to
        // positions 1 and 2, models 3 to 8 keep their number. Any other model yields 0.
        int pos = 0;
        switch (model)
        {
            case 2: pos = 0;break;
            case 0: pos = 1;break;
            case 1: pos = 2;break;
            case 3: pos = 3;break;
            case 4: pos = 4;break;
            case 5: pos = 5;break;
            case 6: pos = 6;break;
            case 7: pos = 7;break;
            case 8: pos = 8;break;
        }
        return pos;
    }

    private int valvepostomodel(int pos)
    {
        // Inverse of modeltovalvepos for positions 0 to 8; any other position returns -1.
        switch (pos)
        {
            case 0: return 2;
            case 1: return 0;
            case 2: return 1;
            case 3: return 3;
            case 4: return 4;
            case 5: return 5;
            case 6: return 6;
            case 7: return 7;
            case 8: return 8;
        }
        // -1 cast to uint by the callers would give a very large model number, so positions must
        // stay within 0 to 8.
        return -1;
    }

    private void initdd(Dropdown dd, int m, int nm, RawImage RI, Texture2D T2D)
    {
        // Reactivates the dropdown, since Update may have hidden dropdowns 2 and 3 for an earlier
        // model.
        dd.gameObject.SetActive(true);
        // Options carry empty text; each option is shown only through the image slices that
        // updatedd puts on the items.
        dd.options = new List<Dropdown.OptionData>();
        for (int i = 0; i < nm; i++)
        {
            Dropdown.OptionData op = new Dropdown.OptionData("");
            dd.options.Add(op);
            // m outside 0 to nm-1 leaves RI and dd.value as they were.
            if (m == i)
            {
                RI.texture = T2D;
                RI.uvRect = new Rect(((float)m / nm), 0, 1.0f / nm, 1);
                // Setting value from code raises onValueChanged; the handlers compare with the
                // stored value and return when they match, so this does not mark the panel
                // modified.
                dd.value = m;
            }
        }
    }

    public void Initialize(object _asiobj, asi _myasi, int _objnum, object _obj, uint _model, int _nmodel)
    {
        // Undoes the size changes made by the previous Initialize so sizedd below starts from the
        // same base on every call.
        if (initialized)
        {
            modeldropdownitem.GetComponent<RectTransform>().sizeDelta = new Vector2(restoremodeldropdownitem.x, restoremodeldropdownitem.y);
            modeldropdown.GetComponent<RectTransform>().sizeDelta = new Vector2(restoremodeldropdown.x, restoremodeldropdown.y);
        }
        // Both sub-panels are hidden first; the type switch below shows the one that applies.
        cylinderdlg.SetActive(false);
        valvedlg.SetActive(false);
        asiobj = _asiobj;
        myasi = _myasi;
        objnum = _objnum;
        obj = _obj;
        nmodel = _nmodel;
        // Must be set before the option loop below, which reads its width and height when nmodel
        // is above 0.
        modelbitmap = getmodeltexture(_asiobj);
        model = _model;

        Type T = _asiobj.GetType();
        modeldropdown.gameObject.SetActive(true);
        // With nmodel 0 no options are built and the dropdown is hidden; the stored model is still
        // written into value below.
        if (nmodel > 0)
        {
            modeldropdown.options = new List<Dropdown.OptionData>();
            for (int i = 0; i < nmodel; i++)
            {
                Dropdown.OptionData op = new Dropdown.OptionData("");
                modeldropdown.options.Add(op);
                if (i == model)
                {
                    selectedimg.texture = modelbitmap;
                    selectedimg.rectTransform.sizeDelta = new Vector2(modelbitmap.width / nmodel, modelbitmap.height);
                    selectedimg.uvRect = new Rect(((float)model / nmodel), 0, 1.0f / nmodel, 1);
                }
            }
            // The item images only exist once the list is opened, so Update's updatedd does the
            // fitting later.
            pleaseupdate = true;
        }
        else
        {
            modeldropdown.gameObject.SetActive(false);
        }
        // Triggers onmodelselected when the value changes, which returns early because model
        // already holds the same index.
        modeldropdown.value = (int)model;
        // A new session starts unmodified: only the close button is visible.
        validatebutton.SetActive(false);
        cancelbutton.SetActive(false);
        closebutton.SetActive(true);

        Vector2 sizedd;
        // The three cylinder dropdowns are hidden for every type and shown again by initdd in the
        // cylinder cases.
        typepistondd.gameObject.SetActive(false);
        typeroddd.gameObject.SetActive(false);
        typeendroddd.gameObject.SetActive(false);
        // Starts from the current size so types that fall to default keep it.
        sizedd = modeldropdown.gameObject.GetComponent<RectTransform>().sizeDelta;
        switch (T.Name)
        {
            // Types with no case, such as the alim types, get no model dropdown and their rows
            // start at the top.
            default:
                startfieldspos = 0;
                modeldropdown.gameObject.SetActive(false);
                break;
            case "asi_contact":
                // Width is one slice plus 50 px and height the strip height plus 30, and rows
                // start 50 px below. Example: a 1200x80 strip with 12 models gives a 150x110
                // dropdown and startfieldspos 160.
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_coil":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_light":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_compt":
            case "asi_rcod":
            case "asi_affi":
            case "asi_7seg":
            case "asi_acup":
            case "asi_acuh":
            case "asi_conn":
            case "asi_diode":
            case "asi_flipflop":
            case "asi_logic":
            case "asi_manod":
            case "asi_miscelec":
            case "asi_transf":
            case "asi_logice":
            case "asi_inpu":
            case "asi_detpneu":
            case "asi_dethydr":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_mot":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_regulhydr":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_regulpneu":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_mischydr":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_miscpneu":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = sizedd.y + 50;
                break;
            case "asi_valvehydr":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                // The valve types use a fixed 250 px offset to leave room for valvedlg.
                startfieldspos = 250;

                valvedlg.SetActive(true);
                // The model dropdown shows positions, not model numbers, so the stored model is
                // translated with modeltovalvepos.
                initdd(typevalvemodeldd, modeltovalvepos((int)((asi_valvehydr)_asiobj).D.model___), 9, selectedimgtypevalvemodel, typevalvemodelbitmap);
                pleaseupdatetypevalvemodel = true;

                // First built with 8 slices of strip 0; pleaseupdatetypevalvemodel is set above,
                // so the next Update rebuilds them with the count for the actual model.
                initdd(typevalvedd[0], (int)((asi_valvehydr)_asiobj).D.valve1___, 8, selectedimgtypevalve[0], typevalvebitmap[0]);
                initdd(typevalvedd[1], (int)((asi_valvehydr)_asiobj).D.valve2___, 8, selectedimgtypevalve[1], typevalvebitmap[0]);
                initdd(typevalvedd[2], (int)((asi_valvehydr)_asiobj).D.valve3___, 8, selectedimgtypevalve[2], typevalvebitmap[0]);
                initdd(typevalvedd[3], (int)((asi_valvehydr)_asiobj).D.valve4___, 8, selectedimgtypevalve[3], typevalvebitmap[0]);
                pleaseupdatetypevalve1 = true;
                pleaseupdatetypevalve2 = true;
                pleaseupdatetypevalve3 = true;
                pleaseupdatetypevalve4 = true;
                // Drive dropdowns get 20 options, or 4 when proportionnal___ is non-zero, the same
                // rule Update uses.
                if (((asi_valvehydr)_asiobj).D.proportionnal___==0) {
                    	initdd(typevalvedrvdd[0], (int)((asi_valvehydr)_asiobj).D.drive1___, 20, selectedimgtypedrvvalve[0], typedrvvalvebitmap);
                        initdd(typevalvedrvdd[1], (int)((asi_valvehydr)_asiobj).D.drive2___, 20, selectedimgtypedrvvalve[1], typedrvvalvebitmap);
                        initdd(typevalvedrvdd[2], (int)((asi_valvehydr)_asiobj).D.driveb1___, 20, selectedimgtypedrvvalve[2], typedrvvalvebitmap);
                        initdd(typevalvedrvdd[3], (int)((asi_valvehydr)_asiobj).D.driveb2___, 20, selectedimgtypedrvvalve[3], typedrvvalvebitmap);
                }
                else
                {
					initdd(typevalvedrvdd[0], (int)((asi_valvehydr)_asiobj).D.drive1___, 4, selectedimgtypedrvvalve[0], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[1], (int)((asi_valvehydr)_asiobj).D.drive2___, 4, selectedimgtypedrvvalve[1], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[2], (int)((asi_valvehydr)_asiobj).D.driveb1___, 4, selectedimgtypedrvvalve[2], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[3], (int)((asi_valvehydr)_asiobj).D.driveb2___, 4, selectedimgtypedrvvalve[3], typedrvvalvepropbitmap);
				}
                pleaseupdatetypedrvvalvea1 = true;
                pleaseupdatetypedrvvalvea2 = true;
                pleaseupdatetypedrvvalveb1 = true;
                pleaseupdatetypedrvvalveb2 = true;
                // Seeding lastvalveprop keeps Update from treating the first frame as a change,
                // which would zero the drives of a non-zero proportionnal___ valve.
                lastvalveprop = ((asi_valvehydr)asiobj).D.proportionnal___;
                break;
            case "asi_valvepneu":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = 250;
                valvedlg.SetActive(true);
                initdd(typevalvemodeldd, modeltovalvepos((int)((asi_valvepneu)_asiobj).D.model___), 9, selectedimgtypevalvemodel, typevalvemodelbitmap);
                pleaseupdatetypevalvemodel = true;

                initdd(typevalvedd[0], (int)((asi_valvepneu)_asiobj).D.valve1___, 8, selectedimgtypevalve[0], typevalvebitmap[0]);
                initdd(typevalvedd[1], (int)((asi_valvepneu)_asiobj).D.valve2___, 8, selectedimgtypevalve[1], typevalvebitmap[0]);
                initdd(typevalvedd[2], (int)((asi_valvepneu)_asiobj).D.valve3___, 8, selectedimgtypevalve[2], typevalvebitmap[0]);
                initdd(typevalvedd[3], (int)((asi_valvepneu)_asiobj).D.valve4___, 8, selectedimgtypevalve[3], typevalvebitmap[0]);
                pleaseupdatetypevalve1 = true;
                pleaseupdatetypevalve2 = true;
                pleaseupdatetypevalve3 = true;
                pleaseupdatetypevalve4 = true;
                if (((asi_valvepneu)_asiobj).D.proportionnal___ == 0)
                {
                    initdd(typevalvedrvdd[0], (int)((asi_valvepneu)_asiobj).D.drive1___, 20, selectedimgtypedrvvalve[0], typedrvvalvebitmap);
                    initdd(typevalvedrvdd[1], (int)((asi_valvepneu)_asiobj).D.drive2___, 20, selectedimgtypedrvvalve[1], typedrvvalvebitmap);
                    initdd(typevalvedrvdd[2], (int)((asi_valvepneu)_asiobj).D.driveb1___, 20, selectedimgtypedrvvalve[2], typedrvvalvebitmap);
                    initdd(typevalvedrvdd[3], (int)((asi_valvepneu)_asiobj).D.driveb2___, 20, selectedimgtypedrvvalve[3], typedrvvalvebitmap);
                }
                else
                {
                    initdd(typevalvedrvdd[0], (int)((asi_valvepneu)_asiobj).D.drive1___, 4, selectedimgtypedrvvalve[0], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[1], (int)((asi_valvepneu)_asiobj).D.drive2___, 4, selectedimgtypedrvvalve[1], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[2], (int)((asi_valvepneu)_asiobj).D.driveb1___, 4, selectedimgtypedrvvalve[2], typedrvvalvepropbitmap);
                    initdd(typevalvedrvdd[3], (int)((asi_valvepneu)_asiobj).D.driveb2___, 4, selectedimgtypedrvvalve[3], typedrvvalvepropbitmap);
                }
                pleaseupdatetypedrvvalvea1 = true;
                pleaseupdatetypedrvvalvea2 = true;
                pleaseupdatetypedrvvalveb1 = true;
                pleaseupdatetypedrvvalveb2 = true;
                lastvalveprop = ((asi_valvepneu)asiobj).D.proportionnal___;
                break;
            case "asi_cylhydr":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                // The cylinder types use a fixed 100 px offset for cylinderdlg.
                startfieldspos = 100;

                cylinderdlg.SetActive(true);
                initdd(typepistondd, (int)((asi_cylhydr)_asiobj).D.amor___, 7, selectedimgtypepiston, typepistonbitmap);
                pleaseupdatetypepiston = true;
                initdd(typeroddd, (int)((asi_cylhydr)_asiobj).D.tige___, 3, selectedimgtyperod, typerodbitmap);
                pleaseupdatetyperod = true;
                // btige___ is passed without a cast, so it is already an int member, unlike
                // amor___ and tige___.
                initdd(typeendroddd, ((asi_cylhydr)_asiobj).D.btige___, 2, selectedimgtypeendrod, typeendrodbitmap);
                pleaseupdatetypeendrod = true;
                break;
            case "asi_cylpneu":
                sizedd.x = 50 + getmodeltexture(_asiobj).width / nmodel;
                sizedd.y = getmodeltexture(_asiobj).height + 30;
                startfieldspos = 100;
                cylinderdlg.SetActive(true);
                initdd(typepistondd, (int)((asi_cylpneu)_asiobj).D.amor___, 7, selectedimgtypepiston, typepistonbitmap);
                pleaseupdatetypepiston = true;
                initdd(typeroddd, (int)((asi_cylpneu)_asiobj).D.tige___, 3, selectedimgtyperod, typerodbitmap);
                pleaseupdatetyperod = true;
                initdd(typeendroddd, ((asi_cylpneu)_asiobj).D.btige___, 2, selectedimgtypeendrod, typeendrodbitmap);
                pleaseupdatetypeendrod = true;
                break;
        }

        // Uses the height before the resize below. Example: 30 px now and sizedd.y 110 gives 30 -
        // 85 = -55, which updatedd uses to move the first item.
        deltafirstimg = modeldropdown.gameObject.GetComponent<RectTransform>().sizeDelta.y - (sizedd.y - 25);

        // Saved before the resize, so the next Initialize restores the base size and not the
        // enlarged one.
        restoremodeldropdownitem=new Vector2(modeldropdownitem.GetComponent<RectTransform>().sizeDelta.x, modeldropdownitem.GetComponent<RectTransform>().sizeDelta.y);
        restoremodeldropdown=new Vector2(modeldropdown.GetComponent<RectTransform>().sizeDelta.x, modeldropdown.GetComponent<RectTransform>().sizeDelta.y);
        initialized=true;

        // Each item is 25 px shorter than the dropdown itself.
        modeldropdownitem.GetComponent<RectTransform>().sizeDelta = new Vector2(modeldropdownitem.GetComponent<RectTransform>().sizeDelta.x,sizedd.y-25);
        modeldropdown.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sizedd.x, sizedd.y);
        // Rows are built last with dontclearmodified false, which resets every snapshot and arms
        // pleaseclearmodified.
        refreshfields(T, _model);
    }

    private void refreshfields(Type T, uint _model, bool dontclearmodified = false)
    {
        // Old rows are destroyed first, so fields[posfield] lines up with the posfield counter
        // below.
        deletefields();
        int posfield = 0;
        for (int cf = 0; cf < thefields.Length; cf++)
        {
            // Runs over every table row, including other classes' rows, so a full refresh resets
            // all snapshots.
            if (!dontclearmodified)
            {
                thefields[cf].valuewhenstart = null;
            }
			// The include filter runs before the class check, so a row whose list lacks the model
			// is skipped whatever its class.
			if (thefields[cf].includeformodels!=null)
			{
				if (!thefields[cf].includeformodels.Contains((int)_model))
                {
                    continue;
                }
			}
            // Excluded rows without a forced value are dropped here; rows with valifexluded go on
            // so the value can be written below.
            if (thefields[cf].excludeformodels != null)
            {
                if (thefields[cf].excludeformodels.Contains((int)_model) && thefields[cf].valifexluded == null)
                {
                    continue;
                }
            }
            // Separators need no member; they get a row only when their class matches.
            if (thefields[cf].type == Fieldtype._separator)
            {
                if (thefields[cf].aclass == T)
                {
                    addfield(cf, thefields[cf].type, posfield++, thefields[cf].enlabel, null);
                }
                continue;
            }
            // Null for other classes' rows and for names that match no member, so those rows
            // produce nothing.
            FieldInfo FI = GetFI(thefields[cf], T);
            if (FI != null)
            {
                object val = null;
                Type T1 = FI.FieldType;
                // The value is kept in its own type so restorevalues can write it back with
                // FieldInfo.SetValue; char arrays are held by reference, and getfieldvalue stores
                // a new array through stocs, so the snapshot keeps the old text.
                if (T1 == typeof(char[]))
                {
                    val = (char[])FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(string))
                {
                    val = (char[])FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(bool))
                {
                    val = (bool)FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(uint))
                {
                    val = (uint)FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(int))
                {
                    val = (int)FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(double))
                {
                    val = (double)FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                if (T1 == typeof(float))
                {
                    val = (float)FI.GetValue(myasi.asiobjs[objnum].getD());
                }
                // The snapshot is taken for every row that reaches here, hidden rows included,
                // which lets Cancel restore values edited through the dropdowns, such as model___
                // and valve1___.
                thefields[cf].valuewhenstart = val;
                // Hidden rows are snapshotted but get no UI and use no posfield slot.
                if (thefields[cf].type == Fieldtype._hidden) {
                    continue; 
                }
                // Example: asi_contact model 12 is in the ncontact___ exclude list, so the member
                // is set to (uint)1 and no row is shown.
                if (thefields[cf].excludeformodels != null)
                {
                    if (thefields[cf].excludeformodels.Contains((int)_model))
                    {
                        if (thefields[cf].valifexluded != null)
                        {
                            FI.SetValue(myasi.asiobjs[objnum].getD(), thefields[cf].valifexluded);
                        }
                        continue;
                    }
                }
                if (thefields[cf].includeformodels != null)
                {
                    if (!thefields[cf].includeformodels.Contains((int)_model))
                    {
                        continue;
                    }
                }
                addfield(cf, thefields[cf].type, posfield++, thefields[cf].enlabel, val, thefields[cf].min, thefields[cf].max);
            }
        }
        RectTransform rectTransform = content.GetComponent<RectTransform>();
        // Content height is 10 + 30 per row + startfieldspos; e.g. 8 rows with a 160 px offset
        // gives 410.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 10 + posfield * 30 + startfieldspos);
        // Only a full refresh arms the clear; a refresh after a model change leaves the buttons in
        // the modified state.
        if (!dontclearmodified)
        {
            pleaseclearmodified = 1;
        }



    }

    private void deletefields()
    {
        // Destroy takes effect at the end of the frame, while the list is replaced at once, so old
        // rows can still be found under content until then.
        for (int i = 0; i < fields.Count; i++)
        {
            Destroy(fields[i]);
        }
        fields = new List<GameObject>();
    }

    public static string cstos(char[] cs)
    {
        // Converts a NUL-terminated char buffer to a string: copying stops at the first '\0' or at
        // the end of the array. Example: {'A','B','\0','C'} gives "AB".
        string s = "";
        int i = 0;
        for (i = 0; i < cs.Length; i++)
        {
            // A buffer with no '\0' is copied whole.
            if (cs[i] == 0)
            {
                break;
            }
            s = s + cs[i];
        }
        return s;

    }

    public static char[] stocs(string s, int len)
    {
        // Writes s into a buffer of exactly len chars: longer strings are cut, shorter ones padded
        // with '\0'. Example: "ABCDE" with len 3 gives "ABC" with no terminator; "AB" with len 4
        // gives A, B, 0, 0.
        char[] cs = new char[len];
        char[] Ss = s.ToCharArray();
        // len 0 returns an empty array whatever s holds.
        for (int i = 0; i < len; i++)
        {
            if (i < Ss.Length)
            {
                cs[i] = Ss[i];
            }
            else
            {
                cs[i] = (char)0;
            }
        }
        return cs;

    }

    public static string getpressureunit(int techno)
    {
        // Maps the code returned by asi.getdefunit___ for this techno to the unit string used in
        // labels and in the conversion switches.
        switch (asi.getdefunit___(techno))
        {
            case 0: return "mPa";
            case 1: return "hPa";
            case 2: return "bar";
            case 3: return "psi";
        }
        // Any other code gives an empty string; the display and input conversions then leave the
        // number unchanged.
        return "";
    }

    private double bartopsi(double v)
    {
        // 1 psi is 0.0689476 bar, so dividing converts bar to psi; e.g. 6 bar gives about 87.02
        // psi.
        return v / 0.0689476;
    }
    private double psitobar(double v)
    {
        // Inverse of bartopsi; e.g. 87 psi gives about 5.998 bar.
        return v * 0.0689476;
    }

    public void oncolorchange(Color32 color)
    {
        // Live colour callback from the picker; curcf and curposfield must have been set by
        // oncoloredit first.
        Type T = asiobj.GetType();
        FieldInfo FI = GetFI(thefields[curcf], T);
        if (FI != null)
        {
            FieldInfo FIPD = GetFIPD(thefields[curcf], T);
            // Packs r, g and b into one uint with red in the low byte and alpha dropped. Example:
            // (255, 128, 0) gives 255 + 128<<8 = 33023.
            uint val = color.r | ((uint)color.g << 8) | ((uint)color.b << 16);
            getfieldvalue(curcf, myasi.asiobjs[objnum].getD(), FI, val, thefields[curcf].type, curposfield, FIPD);
        }
    }
    public void oncolorchanged(Color32 color)
    {
        // Applies the final colour, then hides the picker.
        oncolorchange(color);
        cp.gameObject.SetActive(false);
    }

    public void oncoloredit(int cf, int posfield)
    {
        // Remembers which table entry and row are being edited so the picker callbacks can find
        // them.
        curcf = cf;
        curposfield = posfield;
        cp.gameObject.SetActive(true);
        overproperties = true;


        uint u = 0;
        Type T = asiobj.GetType();
        // Reads the stored colour; the cast below expects the member to be a uint.
        object val = GetFI(thefields[cf], T).GetValue(myasi.asiobjs[objnum].getD());
        u = (uint)val;
        // Unpacks red from the low byte, then green and blue, with alpha forced to 255; the same
        // layout as oncolorchange.
        UnityEngine.Color32 startcolor = new Color32((byte)(u), (byte)((u) >> 8), (byte)((u) >> 16), (byte)(255));
        cp.Show(oncolorchange, oncolorchanged, startcolor, refcanvas);
    }

    private void addfield(int cf, Fieldtype type, int posfield, string label, object val, object min = null, object max = null)
    {
        // The label is translated with "en" before the pressure unit is inserted.
        label = asilanguage.gettranslation(label, "en");
        if (type == Fieldtype._doublepressure || type == Fieldtype._doublepressureregulhydr || type==Fieldtype._doublepressureregulpneu)
        {
            // Replaces the 4-character "[PU]" with the unit, e.g. "Max pressure ([PU])" becomes
            // "Max pressure (bar)".
            int i = label.IndexOf("[PU]");
            if (i >= 0)
            {
                label = label.Substring(0, i) + getpressureunit(thefields[cf].techno) + label.Substring(i+4);
            }

        }
        // Rows are placed by hand and not by a layout group. Example: posfield 3 with
        // startfieldspos 160 sits at y -100 - 90 - 160 = -350.
        GameObject go = Instantiate(fieldmodel, content.transform);
        // Rows are 30 px apart, matching the 30 px per row in refreshfields' content height.
        go.transform.localPosition = new Vector3(290, -100 - posfield * 30 - startfieldspos);
        fields.Add(go);
        go.GetComponent<fieldoptions>().max = max;
        go.GetComponent<fieldoptions>().min = min;
        go.GetComponent<fieldoptions>().type = type;
        go.GetComponent<fieldoptions>().fieldnum = cf;
        // fields[posfield] is the row just added only because refreshfields empties the list first
        // and passes posfield values 0, 1, 2 in order.
        fields[posfield].SetActive(true);
        // Child controls are gathered before any are hidden; later lookups by the value-change
        // code only see the active ones, which is how rows of each type are told apart there.
        InputField[] ifs = fields[posfield].GetComponentsInChildren<InputField>();
        Toggle[] tgs = fields[posfield].GetComponentsInChildren<Toggle>();
        Slider[] slds = fields[posfield].GetComponentsInChildren<Slider>();
        Text[] txts = fields[posfield].GetComponentsInChildren<Text>();
        fieldoptions opts = go.GetComponent<fieldoptions>();
        Image im = opts.colorimg;
        opts.pos = cf;
        opts.posfield = posfield;
        // txts[1] holds the label; txts[2] is used only as a separator heading and hidden for
        // every other type.
        txts[1].text = label;
        switch (type)
        {
            default :
                break;
            // A separator keeps only the heading text, moved to x -130; its other controls are
            // hidden, so value-change code finds no InputField or Toggle in it.
            case Fieldtype._separator:
                txts[2].text = label;
                txts[2].transform.localPosition = new Vector2(-130, txts[2].transform.localPosition.y);
                txts[1].gameObject.SetActive(false);
                ifs[0].gameObject.SetActive(false);
                slds[0].gameObject.SetActive(false);
                tgs[0].gameObject.SetActive(false);
                break;
            // Strings show the buffer up to its first '\0' in a 300 px field; no slider or toggle.
            case Fieldtype._str:
                ifs[0].contentType = InputField.ContentType.Standard;
                ifs[0].text = cstos((char[])val);
                slds[0].gameObject.SetActive(false);
                tgs[0].gameObject.SetActive(false);
                RectTransform trt = ifs[0].GetComponent<RectTransform>();
                trt.sizeDelta = new Vector2(300, trt.sizeDelta.y);
                ifs[0].transform.localPosition = new Vector2(-15, ifs[0].transform.localPosition.y);
                ifs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                txts[2].gameObject.SetActive(false);
                break;
            // Colour rows show the swatch colorimg, with alpha forced to 255; the value changes
            // only through oncoloredit and the picker.
            case Fieldtype._color:
                ifs[0].gameObject.SetActive(false);
                slds[0].gameObject.SetActive(false);
                tgs[0].gameObject.SetActive(false);
                uint u = Convert.ToUInt32(val);
                im.gameObject.SetActive(true);
                im.color = new Color32((byte)(u), (byte)((u >> 8)), (byte)((u >> 16)), (byte)(255));
                break;
            // Integer rows get a slider only when both min and max are set, e.g. pidia___ (1 to
            // 1000); load___ has neither and shows text only.
            case Fieldtype._uint:
            case Fieldtype._int:
                ifs[0].contentType = InputField.ContentType.IntegerNumber;
                ifs[0].text = val.ToString();
                ifs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                // The slider value is parsed from val's text, so a value that does not parse
                // leaves the slider at 0.
                if (min != null && max != null)
                {
                    slds[0].minValue = Convert.ToSingle(min);
                    slds[0].maxValue = Convert.ToSingle(max);
                    String sv = val.ToString();
                    float value = 0;
                    float.TryParse(sv, out value);
                    slds[0].value = value;
                    slds[0].onValueChanged.AddListener(
                        delegate
                        {
                            onvaluechangedsld();
                        }
                    );
                }
                else
                {
                    slds[0].gameObject.SetActive(false);
                }
                tgs[0].gameObject.SetActive(false);
                txts[2].gameObject.SetActive(false);
                break;
            // Decimal rows show the value with txtformat, or "0.00" when null.
            case Fieldtype._double:
                ifs[0].contentType = InputField.ContentType.DecimalNumber;
                ifs[0].text = (Convert.ToDouble(val)).ToString(thefields[cf].txtformat == null ? "0.00" : thefields[cf].txtformat);
                ifs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                slds[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechangedsld();
                    }
                );
                if (min != null && max != null)
                {
                    slds[0].minValue = Convert.ToSingle(min);
                    slds[0].maxValue = Convert.ToSingle(max);
                    String sv = val.ToString();
                    float value = 0;
                    float.TryParse(sv, out value);
                    slds[0].wholeNumbers = false;
                    slds[0].value = value;
                    slds[0].onValueChanged.AddListener(
                        delegate
                        {
                            onvaluechangedsld();
                        }
                    );
                }
                else
                {
                    slds[0].gameObject.SetActive(false);
                }
                tgs[0].gameObject.SetActive(false);
                txts[2].gameObject.SetActive(false);
                break;
            // The stored value is 100 times the bar figure: stored 600 shows "6.00" as bar,
            // "87.02" as psi, "6000.00" as hPa and "0.60" as mPa. The slider, when shown, works on
            // the stored value, not the converted one.
            case Fieldtype._doublepressure:
                ifs[0].contentType = InputField.ContentType.DecimalNumber;
                // The unit depends on this row's techno through getpressureunit.
                switch (getpressureunit(thefields[cf].techno))
                {
                    case "psi": ifs[0].text = (bartopsi((double)val / 100.0)).ToString("0.00"); break;
                    case "bar": ifs[0].text = (((double)val / 100.0)).ToString("0.00"); break;
                    case "hPa": ifs[0].text = (((double)val / 0.1f)).ToString("0.00"); break;
                    case "mPa": ifs[0].text = (((double)val / 1000.0)).ToString("0.00"); break;
                    default: ifs[0].text = (((double)val)).ToString("0.00"); break;
                }
                ifs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                slds[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechangedsld();
                    }
                );
                // min and max are unboxed as double here, so pressure rows with a slider must give
                // double min and max.
                if (min != null && max != null)
                {
                    slds[0].minValue = (float)((double)min);
                    slds[0].maxValue = (float)((double)max);
                    String sv = val.ToString();
                    float value = 0;
                    float.TryParse(sv, out value);
                    slds[0].wholeNumbers = false;
                    slds[0].value = value;
                    slds[0].onValueChanged.AddListener(
                        delegate
                        {
                            onvaluechangedsld();
                        }
                    );
                }
                else
                {
                    slds[0].gameObject.SetActive(false);
                }
                tgs[0].gameObject.SetActive(false);
                txts[2].gameObject.SetActive(false);
                break;
            // Regul rows store 10000 times the bar figure: stored 25000 shows "2.50" as bar and
            // "2500.00" as hPa.
            case Fieldtype._doublepressureregulhydr:
            case Fieldtype._doublepressureregulpneu:
                ifs[0].contentType = InputField.ContentType.DecimalNumber;
                // Same unit switch as _doublepressure with the larger factor; getfieldvalue
                // applies the inverse factors when reading input back.
                switch (getpressureunit(thefields[cf].techno))
                {
                    case "psi": ifs[0].text = (bartopsi((double)val / 10000.0)).ToString("0.00"); break;
                    case "bar": ifs[0].text = (((double)val / 10000.0)).ToString("0.00"); break;
                    case "hPa": ifs[0].text = (((double)val / 10.0)).ToString("0.00"); break;
                    case "mPa": ifs[0].text = (((double)val / 100000.0)).ToString("0.00"); break;
                    default: ifs[0].text = (((double)val)).ToString("0.00"); break;
                }
                ifs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                slds[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechangedsld();
                    }
                );
                if (min != null && max != null)
                {
                    slds[0].minValue = (float)((double)min);
                    slds[0].maxValue = (float)((double)max);
                    String sv = val.ToString();
                    float value = 0;
                    float.TryParse(sv, out value);
                    slds[0].wholeNumbers = false;
                    slds[0].value = value;
                    slds[0].onValueChanged.AddListener(
                        delegate
                        {
                            onvaluechangedsld();
                        }
                    );
                }
                else
                {
                    slds[0].gameObject.SetActive(false);
                }
                tgs[0].gameObject.SetActive(false);
                txts[2].gameObject.SetActive(false);
                break;
            // Accepts an int member (non-zero means on) or a bool member.
            case Fieldtype._bool:
                if (val.GetType() == typeof(int))
                {
                    tgs[0].isOn = (int)val == 0 ? false : true;
                }
                else
                {
                    tgs[0].isOn = (bool)val;
                }
                tgs[0].onValueChanged.AddListener(
                    delegate
                    {
                        onvaluechanged();
                    }
                    );
                ifs[0].gameObject.SetActive(false);
                slds[0].gameObject.SetActive(false);
                txts[2].gameObject.SetActive(false);
                break;
            case Fieldtype._hidden:
                break;
        }
    }

    private void setfieldvalue(int cf, object srcobj, FieldInfo FI, Fieldtype type, int posfield)
    {
        // Pushes the stored value of one member into its row's text or toggle; rows that do not
        // exist yet are ignored.
        if (fields.Count <= posfield)
        {
            return;
        }
        // The value is re-read from srcobj, so the row shows the stored value even if
        // getfieldvalue clamped or converted the input.
        object val = FI.GetValue(srcobj);
        InputField[] ifs = fields[posfield].GetComponentsInChildren<InputField>();
        Toggle[] tgs = fields[posfield].GetComponentsInChildren<Toggle>();
        Slider[] slds = fields[posfield].GetComponentsInChildren<Slider>();
        switch (type)
        {
            // Integers go through a ToString and TryParse round trip; a failed parse shows 0.
            case Fieldtype._int:
                int vi;
                int.TryParse(val.ToString(), out vi);
                if (ifs.Length != 0)
                {
                    ifs[0].text = vi.ToString();
                }
                break;
            case Fieldtype._uint:
                uint vu;
                uint.TryParse(val.ToString(), out vu);
                if (ifs.Length != 0)
                {
                    ifs[0].text = vu.ToString();
                }
                break;
            case Fieldtype._double:
                if (ifs.Length != 0)
                {
                    if (thefields[cf].txtformat != null)
                    {
                        ifs[0].text = ((double)val).ToString(thefields[cf].txtformat);
                    } else
                    {
                        ifs[0].text = ((double)val).ToString("0.00");
                    }
                }
                break;
            case Fieldtype._doublepressure:
                if (ifs.Length != 0)
                {
                    switch (getpressureunit(thefields[cf].techno))
                    {
                        case "psi": ifs[0].text = (bartopsi((double)val / 100.0)).ToString("0.00"); break;
                        case "bar": ifs[0].text = (((double)val / 100.0)).ToString("0.00"); break;
                        case "hPa": ifs[0].text = (((double)val / 0.1f)).ToString("0.00"); break;
                        case "mPa": ifs[0].text = (((double)val / 1000.0)).ToString("0.00"); break;
                        default: ifs[0].text = (((double)val)).ToString("0.00"); break;
                    }
                }
                break;
            case Fieldtype._doublepressureregulhydr:
            case Fieldtype._doublepressureregulpneu:
                if (ifs.Length != 0)
                {
                    switch (getpressureunit(thefields[cf].techno))
                    {
                        case "psi": ifs[0].text = (bartopsi((double)val / 10000.0)).ToString("0.00"); break;
                        case "bar": ifs[0].text = (((double)val / 10000.0)).ToString("0.00"); break;
                        case "hPa": ifs[0].text = (((double)val / 10.0)).ToString("0.00"); break;
                        case "mPa": ifs[0].text = (((double)val / 100000.0)).ToString("0.00"); break;
                        default: ifs[0].text = (((double)val)).ToString("0.00"); break;
                    }
                }
                break;
            case Fieldtype._bool:
                if (tgs.Length != 0)
                {
                    if (val.GetType() == typeof(int))
                    {
                        tgs[0].isOn = (int)val == 0 ? false : true;
                    }
                    else
                    {
                        tgs[0].isOn = (bool)val;
                    }
                }
                break;
            // String, separator, hidden and colour rows are not refreshed here.
            case Fieldtype._str:
            case Fieldtype._separator:
            case Fieldtype._hidden:
            case Fieldtype._color:
                break;
        }
    }



    private void setmodified()
    {
		// Called on every accepted edit; writes a log line each time.
		Debug.Log("setmodified (asiproperties)");
		validatebutton.SetActive(true);
        cancelbutton.SetActive(true);
        closebutton.SetActive(false);
        modified = true;
    }
    private void clearmodified()
    {
        // Resets the buttons to the unmodified state; called from Update through the
        // pleaseclearmodified countdown.
        validatebutton.SetActive(false);
        cancelbutton.SetActive(false);
        closebutton.SetActive(true);
        modified = false;
    }

    private void restorevalues()
    {
		// Writes every snapshot taken by refreshfields back into the object and asks it to
		// refresh.
		myasi.asiobjs[objnum].d2dmiscneedrefresh = 1;
		int cf;
        Type T = asiobj.GetType();
        for (cf = 0; cf < thefields.Length; cf++)
        {
            // Hidden rows are included, so dropdown-managed members such as model___ are restored
            // too.
            if (thefields[cf].type == Fieldtype._separator)
            {
                continue;
            }
            FieldInfo FI = GetFI(thefields[cf], T);
            if (FI != null)
            {
                // Rows whose snapshot is null, such as rows filtered out at the last full refresh,
                // are left as they are.
                if (thefields[cf].valuewhenstart != null)
                {
                    if (thefields[cf].type == Fieldtype._str)
                    {
                        char[] cs = (char[])thefields[cf].valuewhenstart;
                        FI.SetValue(myasi.asiobjs[objnum].getD(), (object)cs);
                    }
                    else
                    {
                        FI.SetValue(myasi.asiobjs[objnum].getD(), thefields[cf].valuewhenstart);
                    }
                    // Every restored member also gets 15 in pleaseredraw___.
                    FieldInfo FIPD = GetFIPD(thefields[cf], T);
                    FIPD.SetValue(myasi.asiobjs[objnum].getD(),15);
					myasi.asiobjs[objnum].d2dmiscneedrefresh = 1;
				}
			}
        }
        // After all values are back, the object reloads its configuration from obj and gets
        // modelchange___(-1).
        myasi.asiobjs[objnum].refreshconf___(obj);
        myasi.asiobjs[objnum].modelchange___(-1);
    }

    private void validatevalues()
    {
        // Called by onvalidatebutton while myasi.runing is set; it writes nothing but 15 into
        // pleaseredraw___ for each matching table row.
        int cf;
        Type T = asiobj.GetType();
        for (cf = 0; cf < thefields.Length; cf++)
        {
            if (thefields[cf].type == Fieldtype._separator)
            {
                continue;
            }
            // GetFIPD returns null for other classes' rows, so only the edited object's rows touch
            // it.
            FieldInfo FIP = GetFIPD(thefields[cf], T);
            if (FIP != null)
            {
                FIP.SetValue(myasi.asiobjs[objnum].getD(), 15);
            }
        }
    }

    private void getfieldvalue(int cf, object destobj, FieldInfo FI, object curval, Fieldtype type, int posfield, FieldInfo FIPLEASEREDRAW, bool slideraction = false)
    {
        // Reads one row's control and writes the value into destobj when it differs from curval;
        // slideraction picks the slider over the text. Each accepted write sets pleaseredraw___ to
        // 15 and calls setmodified.
        if (fields.Count <= posfield)
        {
            return;
        }
        // Strings are always written back, changed or not, and the buffer keeps its length.
        if (type == Fieldtype._str)
        {
            InputField[] ifs;
            ifs = fields[posfield].GetComponentsInChildren<InputField>();
            if (ifs.Length != 0)
            {
                setmodified();
                char[] v = (char[])FI.GetValue(destobj);
                // Example: an 8-char buffer and the text "Valve-A12" store "Valve-A1" with no
                // terminator; shorter text is padded with '\0'.
                FI.SetValue(destobj, stocs(ifs[0].text, v.Length));
                FIPLEASEREDRAW.SetValue(destobj, 15);
            }
            return;
        }

        InputField[] ifs2;
        Slider[] slds;
        ifs2 = fields[posfield].GetComponentsInChildren<InputField>();
        slds = fields[posfield].GetComponentsInChildren<Slider>();
        // Slider path: the slider value is compared with curval in curval's own type, and
        // pleaseupdatefields makes the next Update rewrite the text.
        if (slideraction)
        {
            if (slds.Length != 0)
            {
                double d;
                // uint rows drop the fraction, e.g. 12.7 becomes 12.
                if (type == Fieldtype._uint) { d = (uint)(slds[0].value); } else { d = (double)(slds[0].value); }
                // The comparison and the written value follow curval's runtime type, which is the
                // member type since callers read curval from the same member.
                if (curval.GetType() == typeof(uint))
                {
                    if ((uint)d != Convert.ToUInt32(curval))
                    {
                        setmodified();
                        pleaseupdatefields = true;
                        FIPLEASEREDRAW.SetValue(destobj, 15);
                        FI.SetValue(destobj, Convert.ToUInt32(d));
                    }
                }
                else if (curval.GetType() == typeof(int))
                {
                    if ((int)d != Convert.ToInt32(curval))
                    {
                        setmodified();
                        pleaseupdatefields = true;
                        FIPLEASEREDRAW.SetValue(destobj, 15);
                        FI.SetValue(destobj, Convert.ToInt32(d));
                    }
                }
                else if (curval.GetType() == typeof(double))
                {
                    if (d != Convert.ToDouble(curval))
                    {
                        pleaseupdatefields = true;
                        FIPLEASEREDRAW.SetValue(destobj, 15);
                        FI.SetValue(destobj, d);
                        setmodified();
                    }
                }
                else if (curval.GetType() == typeof(float))
                {
                    if (d != Convert.ToSingle(curval))
                    {
                        pleaseupdatefields = true;
                        FIPLEASEREDRAW.SetValue(destobj, 15);
                        FI.SetValue(destobj, d);
                        setmodified();
                    }
                }
            }
        }
        else
        {
            // Colour rows take their value from curval, the packed uint from the picker, not from
            // a control, and update the swatch before writing.
            if (thefields[cf].type == Fieldtype._color)
            {
                fieldoptions go = fields[posfield].GetComponent<fieldoptions>();
                uint u = Convert.ToUInt32(curval);
                Color32 c = new Color32((byte)(u), (byte)((u) >> 8), (byte)((u) >> 16), (byte)(255));
                go.colorimg.color = c;
                uint v = 0;
                // Rebuilding the uint from the Color32 keeps only the low three bytes of curval.
                v = c.r | (((uint)(c.g)) << 8) | (((uint)c.b) << 16);
                setmodified();
                FIPLEASEREDRAW.SetValue(destobj, 15);
                FI.SetValue(destobj, v);
            }
            else
            {
                // Text path; toggle and separator rows hide their InputField, so they skip this
                // part.
                if (ifs2.Length != 0)
                {
                    double v;
                    // When the text does not parse in the current culture, the first ',' becomes
                    // '.' or else the first '.' becomes ','. Example: "2,5" turns into "2.5".
                    // Changing the text raises onValueChanged again, which the inonvaluechanged
                    // guard turns back.
                    if (!double.TryParse(ifs2[0].text, out v))
                    {
                        int p = ifs2[0].text.IndexOf(',');
                        if (p >= 0)
                        {
                            ifs2[0].text = ifs2[0].text.Substring(0, p) + "." + ifs2[0].text.Substring(p + 1);
                        }
                        else
                        {
                            p = ifs2[0].text.IndexOf('.');
                            if (p >= 0)
                            {
                                ifs2[0].text = ifs2[0].text.Substring(0, p) + "," + ifs2[0].text.Substring(p + 1);
                            }
                        }
                    }
                    // Integer members are parsed as integers; text with a fraction fails TryParse
                    // and is ignored.
                    if (FI.FieldType == typeof(uint))
                    {
                        uint d;
                        if (uint.TryParse(ifs2[0].text, out d))
                        {
                            if (d != Convert.ToUInt32(curval))
                            {
                                // Clamping happens only after a change is detected, and the
                                // clamped text is written back. Example: pidia___ "1500" becomes
                                // 1000 and the box shows "1000".
                                if (fields[posfield].GetComponent<fieldoptions>().min != null)
                                {
                                    if (d < Convert.ToUInt32(fields[posfield].GetComponent<fieldoptions>().min))
                                    {
                                        d = Convert.ToUInt32(fields[posfield].GetComponent<fieldoptions>().min);
                                        ifs2[0].text = d.ToString();
                                    }
                                }
                                if (fields[posfield].GetComponent<fieldoptions>().max != null)
                                {
                                    if (d > Convert.ToUInt32(fields[posfield].GetComponent<fieldoptions>().max))
                                    {
                                        d = Convert.ToUInt32(fields[posfield].GetComponent<fieldoptions>().max);
                                        ifs2[0].text = d.ToString();
                                    }
                                }
                                setmodified();
                                FIPLEASEREDRAW.SetValue(destobj, 15);
                                FI.SetValue(destobj, d);
                                if (slds.Length != 0)
                                {
                                    if (slds[0]) { slds[0].value = (float)d; }
                                }
                            }
                        }
                    }
                    else if (FI.FieldType == typeof(int))
                    {
                        int d;
                        if (int.TryParse(ifs2[0].text, out d))
                        {
                            if (d != Convert.ToInt32(curval))
                            {
                                if (fields[posfield].GetComponent<fieldoptions>().min != null)
                                {
                                    if (d < Convert.ToInt32(fields[posfield].GetComponent<fieldoptions>().min))
                                    {
                                        d = Convert.ToInt32(fields[posfield].GetComponent<fieldoptions>().min);
                                        ifs2[0].text = d.ToString();
                                    }
                                }
                                if (fields[posfield].GetComponent<fieldoptions>().max != null)
                                {
                                    if (d > Convert.ToInt32(fields[posfield].GetComponent<fieldoptions>().max))
                                    {
                                        d = Convert.ToInt32(fields[posfield].GetComponent<fieldoptions>().max);
                                        ifs2[0].text = d.ToString();
                                    }
                                }
                                setmodified();
                                FIPLEASEREDRAW.SetValue(destobj, 15);
                                FI.SetValue(destobj, d);
                                if (slds.Length != 0)
                                {
                                    if (slds[0]) { slds[0].value = (float)d; }
                                }
                            }
                        }
                    }
                    else if (double.TryParse(ifs2[0].text, out v))
                    {
                        // Pressure rows convert the entered figure to the stored unit before
                        // comparing and clamping: 6 bar gives 600, 87 psi gives about 599.84, and
                        // min and max are compared in stored units.
                        if (fields[posfield].gameObject.GetComponent<fieldoptions>().type == Fieldtype._doublepressure)
                        {
                            switch (getpressureunit(thefields[cf].techno))
                            {
                                case "psi": v = psitobar(v) * 100.0; break;
                                case "bar": v = v * 100.0; break;
                                case "hPa": v = v * 0.1f; break;
                                case "mPa": v = v * 1000.0; break;
                            }
                        }
                        // The two regul types use the factor 10000, e.g. 2.5 bar gives 25000.
                        if (fields[posfield].gameObject.GetComponent<fieldoptions>().type == Fieldtype._doublepressureregulhydr)
                        {
                            switch (getpressureunit(thefields[cf].techno))
                            {
                                case "psi": v = psitobar(v) * 10000.0; break;
                                case "bar": v = v * 10000.0; break;
                                case "hPa": v = v * 10.0; break;
                                case "mPa": v = v * 100000.0; break;
                            }
                        }
                        if (fields[posfield].gameObject.GetComponent<fieldoptions>().type == Fieldtype._doublepressureregulpneu)
                        {
                            switch (getpressureunit(thefields[cf].techno))
                            {
                                case "psi": v = psitobar(v) * 10000.0; break;
                                case "bar": v = v * 10000.0; break;
                                case "hPa": v = v * 10.0; break;
                                case "mPa": v = v * 100000.0; break;
                            }
                        }
                        // A value equal to the stored one makes no write, so refreshing the text
                        // from data does not mark the panel modified.
                        if (v != Convert.ToDouble(curval))
                        {
                            if (fields[posfield].GetComponent<fieldoptions>().min != null)
                            {
                                if (v < Convert.ToDouble(fields[posfield].GetComponent<fieldoptions>().min))
                                {
                                    v = Convert.ToDouble(fields[posfield].GetComponent<fieldoptions>().min);
                                    ifs2[0].text = v.ToString();
                                }
                            }
                            if (fields[posfield].GetComponent<fieldoptions>().max != null)
                            {
                                if (v > Convert.ToDouble(fields[posfield].GetComponent<fieldoptions>().max))
                                {
                                    v = Convert.ToDouble(fields[posfield].GetComponent<fieldoptions>().max);
                                    ifs2[0].text = v.ToString();
                                }
                            }
                            setmodified();
                            FIPLEASEREDRAW.SetValue(destobj, 15);
                            // float members are written as float, others as double, matching the
                            // member type.
                            if (FI.FieldType == typeof(float))
                            {
                                FI.SetValue(destobj, Convert.ToSingle(v));
                            }
                            else
                            {
                                FI.SetValue(destobj, v);
                            }
                            if (slds.Length != 0)
                            {
                                if (slds[0]) { slds[0].value = (float)v; }
                            }
                        }
                    }
                }
            }
        }
        // The toggle check runs for every row but finds a Toggle only in bool rows, since other
        // types hide it.
        Toggle[] tgs;
        tgs = fields[posfield].GetComponentsInChildren<Toggle>();
        if (tgs.Length != 0)
        {
            // int members are compared as zero versus non-zero and written back as 0 or 1.
            if (curval.GetType() == typeof(int))
            {
                if ((tgs[0].isOn ? 1 : 0) != ((int)curval == 0 ? 0 : 1))
                {
                    setmodified();
                    FIPLEASEREDRAW.SetValue(destobj, 15);
                    FI.SetValue(destobj, tgs[0].isOn ? 1 : 0);
                }
            }
            if (curval.GetType() == typeof(bool))
            {
                if (tgs[0].isOn != (bool)curval)
                {
                    setmodified();
                    FIPLEASEREDRAW.SetValue(destobj, 15);
                    FI.SetValue(destobj, tgs[0].isOn);
                }
            }
        }
    }
    /// <summary>
    /// Re-entry guard: changing a text box inside getfieldvalue raises onValueChanged again, and
    /// this flag makes that nested call return.
    /// </summary>
    private bool inonvaluechanged=false;
    public void onvaluechanged()
    {
        // Every text or toggle change re-reads all rows; rows whose value is unchanged make no
        // write.
        if (inonvaluechanged) { return; }
        try {
        inonvaluechanged=true;
        Type T = asiobj.GetType();
        int posfield = 0;
		// Rows are visited in hierarchy order, which equals creation order, so the posfield
		// counter follows fields; separators advance it and data rows advance it in getfieldvalue.
		foreach (fieldoptions fo in content.GetComponentsInChildren<fieldoptions>())
		{
			int cf = fo.fieldnum;
            // The separator and hidden checks apply only to the edited class; rows of other
            // classes fall through to GetFI, which returns null for them.
            if (thefields[cf].aclass == T)
            {
                if (thefields[cf].type == Fieldtype._hidden) { continue; }
                if (thefields[cf].type == Fieldtype._separator)
                {
                    posfield++;
                    continue;
                }
            }
            FieldInfo FI = GetFI(thefields[cf], T);
            if (FI != null)
            {
                FieldInfo FIPD = GetFIPD(thefields[cf], T);
                object curval = FI.GetValue(myasi.asiobjs[objnum].getD());
                // posfield is raised after the call, so fields[posfield - 1] below is the row just
                // processed.
                getfieldvalue(cf, myasi.asiobjs[objnum].getD(), FI, curval, thefields[cf].type, posfield++, FIPD);

                // After the tidia___ row, the row before it is assumed to be pidia___, which is
                // their order in thefields.
                if (thefields[cf].varname == "tidia___")
                {
                    InputField[] ifs1 = fields[posfield - 1].GetComponentsInChildren<InputField>();
                    InputField[] ifs2 = fields[posfield - 2].GetComponentsInChildren<InputField>();
                    if (ifs1.Length != 0 && ifs2.Length != 0)
                    {
                        double v1;
                        double v2;
                        double.TryParse(ifs1[0].text, out v1);
                        double.TryParse(ifs2[0].text, out v2);
                        // A rod diameter above the piston diameter is cut to the piston value and
                        // written again. Example: piston 50 and rod 60 leave rod 50 in the box and
                        // in the member.
                        if (v1 > v2)
                        {
                            ifs1[0].text = ifs2[0].text;
                            getfieldvalue(cf, myasi.asiobjs[objnum].getD(), FI, FI.GetValue(myasi.asiobjs[objnum].getD()), thefields[cf].type, posfield - 1, FIPD);
                        }
                    }
                }
            }
        }
        // Any exception in the loop is caught with no message, and the catch clears the guard as
        // well.
        inonvaluechanged=false;
        } catch(Exception) { inonvaluechanged=false; }
    }

    /// <summary>
    /// Rewrites every row's text or toggle from the stored values; called by Update after a slider
    /// edit.
    /// </summary>
    public void updatefields()
    {
        Type T = asiobj.GetType();
        int posfield = 0;
		// Walks the rows with the same posfield counting as onvaluechanged, so indices match
		// fields.
		foreach (fieldoptions fo in content.GetComponentsInChildren<fieldoptions>())
		{
			int cf = fo.fieldnum;
            if (thefields[cf].aclass == T)
            {
                if (thefields[cf].type == Fieldtype._hidden) { continue; }
                if (thefields[cf].type == Fieldtype._separator)
                {
                    posfield++;
                    continue;
                }
            }
            FieldInfo FI = GetFI(thefields[cf], T);
            if (FI != null)
            {
                // The value read here is not used; setfieldvalue reads the member again.
                object v = FI.GetValue(myasi.asiobjs[objnum].getD());
                setfieldvalue(cf, myasi.asiobjs[objnum].getD(), FI, thefields[cf].type, posfield++);
            }
        }
    }

    /// <summary>
    /// Slider counterpart of onvaluechanged with slideraction true; it has no re-entry guard, and
    /// the text refresh it needs is deferred to Update through pleaseupdatefields.
    /// </summary>
    public void onvaluechangedsld()
    {
        Type T = asiobj.GetType();
        int posfield = 0;
		foreach (fieldoptions fo in content.GetComponentsInChildren<fieldoptions>())
		{
			int cf = fo.fieldnum;
            if (thefields[cf].aclass == T)
            {
                if (thefields[cf].type == Fieldtype._hidden) { continue; }
                if (thefields[cf].type == Fieldtype._separator)
                {
                    posfield++;
                    continue;
                }
            }
            FieldInfo FI = GetFI(thefields[cf], T);
            if (FI != null)
            {
                FieldInfo FIPD = GetFIPD(thefields[cf], T);
                object curval = FI.GetValue(myasi.asiobjs[objnum].getD());
                // Each slider move processes every row; only rows whose slider differs from the
                // stored value are written.
                getfieldvalue(cf, myasi.asiobjs[objnum].getD(), FI, curval, thefields[cf].type, posfield++, FIPD, true);
            }
        }
    }

    /// <summary>
    /// Keeps the edits already written by the field handlers and hides the panel.
    /// </summary>
    public void onvalidatebutton()
    {
		myasi.asiobjs[objnum].d2dmiscneedrefresh = 1;
		mainasi2.pleaseupdatebuttons = 2;
        // While running, every member's pleaseredraw___ gets 15 and both ydynmodif flags are set
        // on myasi.
        if (myasi.runing)
        {
            validatevalues();
            myasi.ydynmodifrequired = 1;
            myasi.ydynmodifrequired_e = 1;
        }
        // Calls myasi.setmodified(false, false) before starting the hide animation.
        myasi.setmodified(false,false);
        hideconf();
    }

    /// <summary>
    /// Writes the snapshots back through restorevalues before hiding.
    /// </summary>
    public void OnCancel()
    {
        restorevalues();
        mainasi2.pleaseupdatebuttons = 2;
        hideconf();
    }

    /// <summary>
    /// Hides without writing anything; edits already stored stay in the object.
    /// </summary>
    public void OnClose()
    {
        mainasi2.pleaseupdatebuttons = 2;
        hideconf();
    }

    /// <summary>
    /// Starts the slide-in animation, which FixedUpdate runs.
    /// </summary>
    private void OnEnable()
    {
        pleaseshow = true;
    }

    /// <summary>
    /// An inactive panel is left alone; otherwise the hide animation starts with a fresh 50-step
    /// limit.
    /// </summary>
    public void hideconf()
    {
        if (!gameObject.activeSelf) return;
        hidecount = 0;
        pleasehide = true;
    }
    /// <summary>
    /// pleasehide and pleaseshow cancel each other, so the most recent request wins.
    /// </summary>
    private bool pleasehide = false;
    private bool pleaseshow = false;
    /// <summary>
    /// The panel's left offset moves between 400 (shown) and 800 (hidden).
    /// </summary>
    public RectTransform confpanelrt;
    /// <summary>
    /// Counts hide steps so the hide ends after 50 steps even if the offset never passes 795.
    /// </summary>
    int hidecount = 0;
    int notsooften = 0;
    /// <summary>
    /// Animates the panel slide at a limited rate, independent of the physics step.
    /// </summary>
    private void FixedUpdate()
    {
        float delta;
        // (1 / fixedDeltaTime) / 100 is the number of fixed steps to skip. Example: a 0.02 s step
        // gives 0.5, truncated to 0, so every step runs; a 0.001 s step gives 10, so about 100
        // steps run per second.
        delta = 1 / Time.fixedDeltaTime;
        delta /= 100;
        // The counter is pre-incremented and reset when the step runs.
        if (++notsooften < (int)delta) { return; }
        notsooften = 0;
        // Each step moves the offset one fifth of the way toward 800. Example: 400, 480, 544 and
        // so on; past 795 or after 50 steps it snaps to 800 and the panel deactivates.
        if (pleasehide)
        {
            pleaseshow = false;
            float v;
            // The offset is shifted by 400 so the easing works on the distance from the shown
            // position.
            v = confpanelrt.offsetMin.x;
            v -= 400;
            v += (400 - v) / 5;
            v += 400;
            // Deactivating the panel stops FixedUpdate, so the offset stays at 800 until OnEnable
            // starts the slide-in.
            if ((v > (795)) || (++hidecount == 50))
            {
                v = 800;
                pleasehide = false;
                gameObject.SetActive(false);
                mainasi2.pleaseupdatebuttons = 3;
            }
            confpanelrt.offsetMin = new Vector2(v, confpanelrt.offsetMin.y);
        }

        // Each step moves the offset one fifth of the way toward 400. Example: from 800 it goes
        // 720, 656 and so on, and snaps to 400 once below 405.
        if (pleaseshow)
        {
            pleasehide = false;
            float v;
            // Starts from the current offset, so a show that interrupts a hide continues from
            // where the panel is.
            v = confpanelrt.offsetMin.x;
            v -= 400;
            v -= v / 5;
            v += 400;
            // Without this snap the easing would only get closer to 400 and the show flag would
            // stay set.
            if (v < (400 + 5))
            {
                v = 400;
                pleaseshow = false;
            }
            confpanelrt.offsetMin = new Vector2(v, confpanelrt.offsetMin.y);
        }

    }

}
