/*
 * Shows a cloud-hosted library as a tree, fetching the directory once on first enable, and lets
 * the user preview, add or drag out one item. Tree rows come from the flat list cloud.dis, linked
 * by parent id. Selecting a leaf loads its bytes through cloud.load and parses them into a preview
 * object that Update draws into d2dpreview. Adding or dragging a leaf sends the same load to
 * mainasi2's handlers instead. Showing and hiding slide the panel's left offset between 400 and
 * 800 in FixedUpdate, and the tree stays hidden until the slide in ends.
 */
using Battlehub.UIControls;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class library : MonoBehaviour
{
    public TreeView treeview;
    public mainasi2 mainasi2;
    public cloud cloud;
    /// <summary>
    /// Static so mainasi can read it: while true, scroll-wheel zoom of the main view is ignored.
    /// </summary>
    static public bool over = false;
    public ScrollRect srlib;
    public GameObject addbutton;
    public draw2d d2dpreview;
    public GameObject camerapreview;
    public GameObject previewimage;
    private lorvenor.asi asipreview;
    public dlgbox dlgbox;

    /// <summary>
    /// Flat list of every directory entry; an entry's children are found by scanning for matching
    /// parent ids.
    /// </summary>
    public List<cloud.diritem> lib;
    /// <summary>
    /// Once true, OnEnable no longer asks the cloud for the directory again.
    /// </summary>
    bool libraryloaded = false;
    public GameObject waitpanel;

    public void onclose()
    {
        // FixedUpdate sets this to 1 when the slide out ends.
        mainasi2.pleaseupdatebuttons = 2;
        hidelib();
    }
    public void onadd()
    {
        if (treeview.SelectedItem != null)
        {
            cloud.diritem di = (cloud.diritem)treeview.SelectedItem;
            // Handlers are attached before the load. A negative return is treated as no request,
            // so no callback will remove them, and they are removed here.
            cloud.OnLoadingError += mainasi2.OnAddError;
            cloud.OnLoadingSuccess += mainasi2.OnAddSuccess;
            if (cloud.load(0, di.id) < 0)
            {
                cloud.OnLoadingError -= mainasi2.OnAddError;
                cloud.OnLoadingSuccess -= mainasi2.OnAddSuccess;
            }
        }
    }
    public void onpointerenter()
    {
        over = true;
    }
    public void OnDisable()
    {
        // Resets the tree and preview when the panel goes away, so a later enable starts from a
        // hidden tree and over is not left true.
        treeview.gameObject.SetActive(false);
        over = false;
        if (previewimage)
        {
            previewimage.SetActive(false);
        }
        if(previewobj)
        {
            previewobj.SetActive(false);
        }
        if(camerapreview)
        {
            camerapreview.SetActive(false);
        }
        if (asipreview != null)
        {
            if (d2dpreview != null)
            {
                d2dpreview.clear();
            }
            asipreview = null;
        }
        over = false;
    }
    public void onpointerexit()
    {
        over = false;
    }
    private void OnItemDataBinding(object sender, TreeViewItemDataBindingArgs e)
    {
        cloud.diritem dr = (cloud.diritem)e.Item;
        Text tex = e.ItemPresenter.GetComponentInChildren<Text>(true);
        string shortname = dr.shortname;
        // Bit 0 of stat marks a folder. Folders keep their full name and can expand. Files lose
        // the text after the last dot, e.g. "gear.asi" shows "gear" and "a.b.c" shows "a.b".
        if ((dr.stat & 1) == 0)
        {
            int lastdot = shortname.LastIndexOf('.');
            if (lastdot >= 0)
            {
                shortname = shortname.Substring(0, lastdot);
            }
        }
        tex.text = shortname;
        e.HasChildren = (dr.stat & 1) != 0;
    }

    private void OnItemBeginDrag(object sender, ItemArgs e)
    {
        // Only a single dragged leaf starts a load, and only when cloud.loading is not 1. The
        // library's scroll view parent is hidden meanwhile and shown again if the load does not
        // start.
        if (e.Items.Length == 1)
        {
            cloud.diritem diritem = (cloud.diritem)e.Items[0];
            if ((diritem.stat & 1) == 0)
            {
                if (cloud.loading != 1)
                {
                    cloud.OnLoadingError += mainasi2.OnAddAndMoveError;
                    cloud.OnLoadingSuccess += mainasi2.OnAddAndMoveSuccess;
                    this.srlib.gameObject.transform.parent.gameObject.SetActive(false);
                    if (cloud.load(0, diritem.id) < 0)
                    {
                        this.srlib.gameObject.transform.parent.gameObject.SetActive(true);
                        cloud.OnLoadingError -= mainasi2.OnAddAndMoveError;
                        cloud.OnLoadingSuccess -= mainasi2.OnAddAndMoveSuccess;
                    }
                }
            }
        }
    }
    private void OnSelectionChanged(object sender, SelectionChangedArgs e)
    {
        // Drops the previous preview so Update cannot redraw stale content while the new item
        // loads.
        if (asipreview != null)
        {
            asipreview = null;
        }
        // With no selection or a multi-selection, the preview and the add button are hidden.
        if (e.NewItem == null || e.NewItems.Length > 1)
        {
            camerapreview.SetActive(false);
            previewobj.SetActive(false);
            addbutton.SetActive(false);
            d2dpreview.clear();
            return;
        }
        cloud.diritem di = (cloud.diritem)e.NewItem;
        // Folders get no preview; only leaves are loaded.
        if ((di.stat & 1) != 0)
        {
            previewimage.SetActive(false);
            camerapreview.SetActive(false);
            d2dpreview.clear();
            previewobj.SetActive(false);
            addbutton.SetActive(false);
        }
        else
        {
            previewimage.SetActive(true);
            camerapreview.SetActive(true);
            previewobj.SetActive(true);
            addbutton.SetActive((di.stat & 1) == 0);
            // A successful load builds asipreview in onloadpreviewsuccess, and either callback
            // detaches both handlers.
            cloud.OnLoadingError += this.onloadpreviewerror;
            cloud.OnLoadingSuccess += this.onloadpreviewsuccess;
            if (cloud.load(0, di.id) < 0)
            {
                cloud.OnLoadingError -= this.onloadpreviewerror;
                cloud.OnLoadingSuccess -= this.onloadpreviewsuccess;
            }
        }
    }
    private void onloadpreviewerror(int err)
    {
        cloud.OnLoadingError -= this.onloadpreviewerror;
        cloud.OnLoadingSuccess -= this.onloadpreviewsuccess;
    }
    private void onloadpreviewsuccess(byte[] datas)
    {
        cloud.OnLoadingError -= this.onloadpreviewerror;
        cloud.OnLoadingSuccess -= this.onloadpreviewsuccess;
        // A fresh asi is built for each loaded item. changedobjs and freshid only satisfy the ref
        // parameters of AddObject.
        asipreview = new lorvenor.asi();
        List<uint> changedobjs = new List<uint>();
        uint freshid = 0;
        byte[] uncomp = null;
        // The payload may be compressed or raw. If decompression throws or yields null, the bytes
        // are parsed as they came.
        try
        {
            uncomp = CompressString.StringCompressor.Decompress(datas);
        }
        catch (System.Exception)
        {

        }
        if (uncomp == null)
        {
            uncomp = datas;
        }
        if (uncomp != null)
        {
            // Only a successful parse flags the preview for redraw on the next Update.
            if (asipreview.AddObject(null, ref uncomp, ref changedobjs, ref freshid, true, false, false, false) == true)
            {
                refreshpreview = true;
            }
        }
    }
    private void OnDestroy()
    {
        // Removes exactly the four handlers Start attached.
        treeview.ItemDataBinding -= OnItemDataBinding;
        treeview.ItemExpanding -= OnItemExpanding;
        treeview.ItemBeginDrag -= OnItemBeginDrag;
        treeview.SelectionChanged -= OnSelectionChanged;
    }
    void Start()
    {
        treeview.ItemDataBinding += OnItemDataBinding;
        treeview.ItemExpanding += OnItemExpanding;
        treeview.ItemBeginDrag += OnItemBeginDrag;
        treeview.SelectionChanged += OnSelectionChanged;
    }
    private void ondirectoryerrordlgboxresult(int r)
    {
        // Closing the error box closes the whole library. Deactivating the object runs OnDisable.
        this.dlgbox.OnDlgResult -= this.ondirectoryerrordlgboxresult;
        oncancel();
    }
    public void oncancel()
    {
        this.gameObject.SetActive(false);
    }
    private void OnGetDirectoryError(int err)
    {
        // Shows a translated error box, drops both directory handlers and hides the wait panel.
        this.dlgbox.OnDlgResult += ondirectoryerrordlgboxresult;
        this.dlgbox.errbox(asilanguage.gettranslation("Can't get library content", "en"));
        cloud.OnGetDirectoryError -= OnGetDirectoryError;
        cloud.OnGetDirectorySuccess -= OnGetDirectorySuccess;
        waitpanel.SetActive(false);
    }
    private void OnGetDirectorySuccess()
    {
        lib = cloud.dis;
        libraryloaded = true;
        cloud.OnGetDirectoryError -= OnGetDirectoryError;
        cloud.OnGetDirectorySuccess -= OnGetDirectorySuccess;
        waitpanel.SetActive(false);
        List<cloud.diritem> dis = new List<cloud.diritem>();
        // The root is the entry named "LIB" plus the upper-cased language code, e.g. "LIBFR", then
        // "LIBEN". Only its children are shown. If neither name exists, the top-level entries with
        // parent -1 are used.
        int libentryid = cloud.getidfromname("LIB" + asilanguage.newlang.ToUpper());
        if (libentryid == -1)
        {
            libentryid = cloud.getidfromname("LIBEN");
        }
        if (libentryid != -1)
        {
            for (int i = 0; i < lib.Count; i++)
            {
                if (lib[i].parent == libentryid)
                {
                    dis.Add(lib[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < lib.Count; i++)
            {
                if (lib[i].parent == -1)
                {
                    dis.Add(lib[i]);
                }
            }
        }
        treeview.Items = dis;
    }

    private void OnItemExpanding(object sender, ItemExpandingArgs e)
    {
        cloud.diritem di = (cloud.diritem)e.Item;
        // Two passes over lib: first count the children, then fill an exactly sized array, keeping
        // lib order. A folder with no children leaves e.Children unset.
        int nchildren = 0;
        for (int i = 0; i < lib.Count; i++)
        {
            if (lib[i].parent == di.id)
            {
                nchildren++;
            }
        }
        if (nchildren > 0)
        {
            cloud.diritem[] children = new cloud.diritem[nchildren];
            int j = 0;
            for (int i = 0; i < lib.Count; i++)
            {
                if (lib[i].parent == di.id)
                {
                    children[j++] = lib[i];
                }
            }
            e.Children = children;
        }
    }
    private void OnEnable()
    {
        // Starts the slide in. The tree is shown only when FixedUpdate finishes it.
        pleaseshow = true;
        this.treeview.gameObject.SetActive(false);
        if (libraryloaded == false)
        {
            cloud.OnGetDirectoryError += OnGetDirectoryError;
            cloud.OnGetDirectorySuccess += OnGetDirectorySuccess;
            waitpanel.SetActive(true);
            cloud.getdirectory(0, 1, false);
        }
    }
    public RectTransform panelrt;
    public RectTransform treeviewrt;
    public RectTransform previewpanelrt;
    public GameObject previewobj;
    private bool refreshpreview = false;
    private byte[] previewdatas;
    public GameObject content;
    void Update()
    {
        // A dpi of 0 means the value is unknown, so sizes are left alone. Size is dpi/8 clamped to
        // 12..24: 160 dpi gives 20, 96 gives 12, 326 gives 24.
        if (Screen.dpi != 0)
        {
            Text[] texs = content.GetComponentsInChildren<Text>();
            for (int i = 0; i < texs.Length; i++)
            {
                float newsize = Screen.dpi / 8;
                if (newsize < 12)
                    newsize = 12;
                if (newsize > 24)
                    newsize = 24;
                texs[i].fontSize = (int)newsize;
            }
        }
        // The tree's bottom edge sits a third of the panel height up. The preview fills the lower
        // third with 20-unit margins, e.g. a 900-high panel puts the tree bottom at 300 and the
        // preview top offset at -580.
        treeviewrt.offsetMin = new Vector2(treeviewrt.offsetMin.x, panelrt.sizeDelta.y / 3);
        previewpanelrt.offsetMin = new Vector2(previewpanelrt.offsetMin.x, 20);
        previewpanelrt.offsetMax = new Vector2(previewpanelrt.offsetMax.x, -(panelrt.sizeDelta.y * 2 / 3) + 20);
        if (d2dpreview.needrefresh())
        {
            refreshpreview = true;
        }
        // A redraw attaches d2dpreview to the preview, reinitialises it, draws every object with
        // the preview's pens and cooks the result.
        if (refreshpreview)
        {
            refreshpreview = false;
            if (asipreview != null)
            {
                asipreview.curd2d = d2dpreview;
                d2dpreview.init();
                for (int i = 0; i < asipreview.asiobjs.Count; i++)
                {
                    asipreview.asiobjs[i].draw___(asipreview.staticpen, asipreview.mobilepen, asipreview.connexionpen, 0);
                }
                d2dpreview.cook(-1, -1);
            }
        }
    }
    public void hidelib()
    {
        // Only starts the slide out. The object is deactivated when FixedUpdate finishes it.
        if(gameObject.activeSelf)
        {
            pleasehide = true;
            treeview.gameObject.SetActive(false);
        }
    }
    bool pleasehide = false;
    bool pleaseshow = false;
    public RectTransform libpanelrt;
    bool lastpleasehide = false;
    int notsooften = 0;
    private void FixedUpdate()
    {
        // Throttles the slide to about 100 steps per second. At fixedDeltaTime 0.02 the divisor is
        // int(0.5) = 0, so every step runs. At 0.005 it is 2, so every second step runs.
        float framespersecond = (1 / Time.fixedDeltaTime) / 100f;
        if (++notsooften < (int)framespersecond)
        {
            return;
        }
        notsooften = 0;
        lastpleasehide = pleasehide;
        if (pleasehide == true)
        {
            // Moves a fifth of the remaining distance toward 800 per step: 400, 480, 544 and so
            // on. Above 795 it snaps to 800, deactivates the library and sets pleaseupdatebuttons
            // to 1.
            float curve = libpanelrt.offsetMin.x;
            curve -= 400;
            float vars = (400 - curve)/5;
            curve += vars;
            curve += 400;
            if(curve > 800-5)
            {
                curve = 800;
                pleasehide = false;
                gameObject.SetActive(false);
                mainasi2.pleaseupdatebuttons = 1;
            }
            libpanelrt.offsetMin = new Vector2(curve, libpanelrt.offsetMin.y);
        }
        if (pleaseshow == true)
        {
            // Moves a fifth of the remaining distance toward 400: 800, 720, 656 and so on. Below
            // 405 it snaps to 400 and shows the tree.
            float curve = libpanelrt.offsetMin.x;
            curve -= 400;
            float vars = (curve)/5;
            curve -= vars;
            curve += 400;
            if (curve < 400 + 5)
            {
                curve = 400;
                treeview.gameObject.SetActive(true);
                pleaseshow = false;
            }
            libpanelrt.offsetMin = new Vector2(curve, libpanelrt.offsetMin.y);
        }
    }
}
