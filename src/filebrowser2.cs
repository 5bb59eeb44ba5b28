/*
 * Drives a cloud file browser screen that is used both to open files and to save them. When the
 * screen is enabled it counts down frames in Update while no import is running, then requests the
 * directory, and Update rebuilds the tree view from cloud.dis once entries exist. The OK button
 * acts according to the tree view's mode: mode 0 saves tobesaved under the chosen folder (asking
 * before overwriting) or loads the selected file, mode 1 renames an entry in cloud.dis, and mode 2
 * deletes one. Cloud and dialog handlers are subscribed just before each request and removed in
 * the handlers, or when a save call returns a negative value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class filebrowser2 : MonoBehaviour
{
    public TreeViewControl m_myTreeView;
    public mainasi2 mainasi2;
    public GameObject maincanvas;
    public GameObject filebrowsercanvas;
    public cloud cloud;
    /// <summary>
    /// False makes the next Update rebuild the tree from cloud.dis, once cloud.dis has entries.
    /// </summary>
    bool poupulated = false;
    public Button m_cancel;
    public Button m_ok;
    public Button m_import;
    public InputField saveif;
    public bool thisissave = false;
    public byte[] tobesaved;
    public GameObject waitpanel;
    public dlgbox dlgbox;
    public import import;

    /// <summary>
    /// Number of Updates with no import running that must pass before the directory is requested; 0
    /// means no request is pending.
    /// </summary>
    int pleaserefresh = 0;
    public RectTransform placeholder;

    public void OnEnable()
    {
        pleaserefresh = 1;

        // The file name field is shown only when saving.
        saveif.gameObject.SetActive(thisissave);
    }
    public void OnDisable()
    {
        pleaserefresh = 0;
    }

    /// <summary>
    /// The checks run in the order 0, 1, 2. A mode that a later block resets to 0 is therefore not
    /// also handled by the close branch. Modes 1 and 2 only return to mode 0 and clear the
    /// selection.
    /// </summary>
    public void oncancel()
    {
        if(m_myTreeView.mode == 0)
        {
            mainasi2.pleaseupdatebuttons = 2;
            maincanvas.SetActive(true);
            filebrowsercanvas.SetActive(false);
            tobesaved = null;
        }

        if (m_myTreeView.mode == 1)
        {
            m_myTreeView.mode = 0;
            m_ok.interactable = false;
            m_import.interactable = false;
            m_myTreeView.SelectedItem = null;

        }

        if (m_myTreeView.mode == 2)
        {
            m_myTreeView.mode = 0;
            m_ok.interactable = false;
            m_import.interactable = false;
            m_myTreeView.SelectedItem = null;
        }
    }

    /// <summary>
    /// Receives the answer from the overwrite dialog. It unsubscribes first so that it runs once
    /// per dialog. A non-zero result leaves the browser open.
    /// </summary>
    public void onnewmodifiedresult(int r)
    {
        dlgbox.OnDlgResult -= onnewmodifiedresult;

        if (r != 0)
            return;

        // The target is the name cloud gives for the tree view's Id, a slash, then the typed text.
        // For example, folder "docs" and text "a" gives "docs/a".
        string targetfilename = cloud.getnamefromid(m_myTreeView.Id) + "/" + m_myTreeView.fb2.saveif.text;

        mainasi2.lastsaveasname = targetfilename;

        cloud.OnSavingSuccess += mainasi2.OnSaveAsSuccess;
        cloud.OnSavingError += mainasi2.OnSaveAsError;

        // A negative return removes the handlers again, so they are not left attached to cloud.
        if (cloud.save(mainasi.userid, targetfilename, CompressString.StringCompressor.Compress(tobesaved), 0) < 0)
        {
            cloud.OnSavingSuccess -= mainasi2.OnSaveAsSuccess;
            cloud.OnSavingError -= mainasi2.OnSaveAsError;
        }
        mainasi2.pleaseupdatebuttons = 2;
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);
    }

    public void onimport()
    {
        import.importdlg(m_myTreeView.SelectedItem.Id);
        // Waits two import-free Updates before fetching the directory again, so the list reflects
        // the import.
        pleaserefresh = 2;
    }

    public void onok()
    {
        if (m_myTreeView.mode == 0)
        {
            if (thisissave == true)
            {
                if (m_myTreeView.SelectedItem == null)
                {
                }
                else
                {
                    // The folder comes from m_myTreeView.Id, not from the selected item. The
                    // selection only has to be non-null for the save to happen. With no selection,
                    // nothing is saved but the browser still closes.
                    string targetfilename = cloud.getnamefromid(m_myTreeView.Id) + "/" + m_myTreeView.fb2.saveif.text;
                    if (cloud.getidfromname(targetfilename) != -1)
                    {
                        dlgbox.OnDlgResult += onnewmodifiedresult;
                        dlgbox.okcancelbox(asilanguage.gettranslation("File", "en") + " " + targetfilename + " " + asilanguage.gettranslation("already exists. Overwrite?", "en"));
                        // Returns with the browser still open; onnewmodifiedresult finishes or
                        // abandons the save.
                        return;
                    }
                    mainasi2.lastsaveasname = targetfilename;

                    cloud.OnSavingSuccess += mainasi2.OnSaveAsSuccess;
                    cloud.OnSavingError += mainasi2.OnSaveAsError;

                    if (cloud.save(mainasi.userid, targetfilename, CompressString.StringCompressor.Compress(tobesaved), 0) < 0)
                    {
                        cloud.OnSavingSuccess -= mainasi2.OnSaveAsSuccess;
                        cloud.OnSavingError -= mainasi2.OnSaveAsError;
                    }
                }
                mainasi2.pleaseupdatebuttons = 2;
                maincanvas.SetActive(true);
                filebrowsercanvas.SetActive(false);
            }
            else
            {

                if (m_myTreeView.SelectedItem == null)
                {
                }
                else
                {
                    // Records the full name of the selected entry as the current open file before
                    // the load is requested.
                    for(int i=0;i< cloud.dis.Count; i++)
                    {
                        if(cloud.dis[i].id == m_myTreeView.SelectedItem.Id)
                        {
                            mainasi2.fullcurrentopenfile = cloud.dis[i].fullname;
                            break;
                        }
                    }

                    cloud.OnLoadingError += mainasi2.OnLoadError;
                    cloud.OnLoadingSuccess += mainasi2.OnLoadSuccess;
                    cloud.load(mainasi.userid, m_myTreeView.SelectedItem.Id);
                }
                mainasi2.pleaseupdatebuttons = 2;
                maincanvas.SetActive(true);
                filebrowsercanvas.SetActive(false);
                tobesaved = null;
            }
        }

        if (m_myTreeView.mode == 1)
        {
            for (int i = 0; i < cloud.dis.Count; i++)
            {
                if (cloud.dis[i].id == m_myTreeView.SelectedItem.Id)
                {
                    cloud.diritem a = cloud.dis[i];
                    // Swaps the trailing short name in fullname for the new name. For example,
                    // fullname "docs/a.txt" with shortname "a.txt" and filename "b.txt" becomes
                    // "docs/b.txt". Only the local list is changed here.
                    a.fullname = a.fullname.Substring(0, a.fullname.Length - a.shortname.Length) + m_myTreeView.filename;
                    a.shortname = m_myTreeView.filename;
                    // The entry is modified as a local copy, so it has to be written back into the
                    // list by index.
                    cloud.dis[i] = a;
                    break;
                }
            }

            // Rebuilds the tree on the next Update so it shows the new name.
            poupulated = false;
            m_ok.interactable = false;
            m_import.interactable = false;
            m_myTreeView.mode = 0;
            m_myTreeView.SelectedItem = null;
        }

        if (m_myTreeView.mode == 2)
        {
            // Requests the deletion from cloud, then drops the entry locally so the rebuilt tree
            // no longer shows it.
            cloud.delete(mainasi.userid, m_myTreeView.SelectedItem.Id);

            for (int i = 0; i < cloud.dis.Count; i++)
            {
                if (cloud.dis[i].id == m_myTreeView.SelectedItem.Id)
                {
                    cloud.dis.RemoveAt(i);
                    break;
                }
            }
            poupulated = false;
            m_myTreeView.mode = 0;

            m_ok.interactable = false;
            m_import.interactable = false;

            m_myTreeView.SelectedItem = null;
        }
    }

    void Start()
    {
        // The tree view must be on the same GameObject. Its size is set from the screen first, and
        // updatesize then narrows it to the safe area.
        m_myTreeView = GetComponent<TreeViewControl>();
        m_myTreeView.saveif = saveif;
        m_myTreeView.Width = Screen.width;
        m_myTreeView.Height = Screen.height;
        if (null == m_myTreeView)
        {
            Debug.LogError("Use the tree view menu to add the control");
            return;
        }

        updatesize();
    }

    // A function that is fired when an event is triggered
    public static void Handler(System.Object sender, EventArgs args)
    {

    }

    // This function creates an EventHandler
    static void AddHandlerEvent(out System.EventHandler handler)
    {
        handler = new System.EventHandler(Handler);
    }

    // Adds events to a tree item.
    static void AddEvents(TreeViewItem item)
    {
        AddHandlerEvent(out item.Click);
        AddHandlerEvent(out item.Selected);
        AddHandlerEvent(out item.Unselected);
    }

    /// <summary>
    /// Last camera pixel size seen by Update. Both start at 0, so the first Update always calls
    /// updatesize.
    /// </summary>
    int lasth;
    int lastw;

    public void updatesize()
    {
        // Fits the placeholder and the tree view to the screen's safe area. Tree view coordinates
        // are in its own units, obtained by dividing pixels by scaleX or scaleY.
        Rect safeArea = Screen.safeArea;

        placeholder.offsetMin = new Vector2(safeArea.x, safeArea.y);


        // With no left or bottom inset, the placeholder keeps its right and top edges.
        if (safeArea.x == 0 && safeArea.y == 0)
        {
            placeholder.offsetMax = new Vector2(0, 0);
        }
        else
        {
            // Each value equals minus the right or top inset. For example, pixelWidth 1080, safe
            // width 1000 and x 40 gives -(80) + 40 = -40.
            placeholder.offsetMax = new Vector2(-(Camera.main.pixelWidth - safeArea.width) + (float)safeArea.x, -(Camera.main.pixelHeight - safeArea.height) + (float)safeArea.y);
        }

        // Leaves a margin of 20 units in width and 300 units in height. For example, a safe width
        // of 1080 with both scales at 1 gives a width of 1060.
        m_myTreeView.Width = (int)((float)safeArea.width / TreeViewControl.scaleX) - (int)(20f / TreeViewControl.scaleY);

        m_myTreeView.X = (int)((float)safeArea.x / TreeViewControl.scaleX);

        m_myTreeView.Height = (int)((float)safeArea.height / TreeViewControl.scaleY) - (int)(300f / TreeViewControl.scaleY);

        // Y is measured from the top and equals the top inset. For example, pixelHeight 2400, safe
        // height 2300 and y 50 gives 50.
        m_myTreeView.Y = (int)((Camera.main.pixelHeight - safeArea.height - safeArea.y) / TreeViewControl.scaleY);
    }

    static string filelentostr(double len)
    {
        string[] sizes = { "b", "kb", "mb", "gb", "tb" };
        int order = 0;
        // Divides by 1024 until the value is below 1024 or the unit reaches "tb", then prints up
        // to two decimals. For example, 1536 gives "1.5 kb" and 5 gives "5 b".
        while (len >= 1024 && order < sizes.Length - 1)
        {
            order++;
            len = len / 1024;
        }
        string result = String.Format("{0:0.##} {1}", len, sizes[order]);
        return result;
    }

    // Add data to the tree view.
    public void PopulateData(TreeViewControl item)
    {
        // Clears the items, then makes two passes over cloud.dis.
        item.Items = new List<TreeViewItem>();
        item.Header = "/";

        AddEvents(item.RootItem);

        for (int i = 0; i < cloud.dis.Count; i++)
        {
            // The first pass takes entries with bit 1 of stat set. Each created item is stored in
            // the entry's tvi so that later entries can attach beneath it. A parent's tvi is read
            // as it stands at that moment, so an entry whose parent comes later in the list, or
            // has no item, is left out.
            if ((cloud.dis[i].stat & 1) != 0)
            {
                if (cloud.dis[i].parent == -1)
                {
                    cloud.diritem ccc = cloud.dis[i];
                    ccc.tvi = item.RootItem.AddItem(cloud.dis[i].id, cloud.dis[i].shortname, "", "");
                    cloud.dis[i] = ccc;

                    AddEvents(ccc.tvi);
                }
                else
                {
                    TreeViewItem tvi = null;
                    for (int j = 0; j < cloud.dis.Count; j++)
                    {
                        if (cloud.dis[j].id == cloud.dis[i].parent)
                        {
                            tvi = cloud.dis[j].tvi;
                            break;
                        }
                    }
                    if (tvi != null)
                    {
                        cloud.diritem ccc = cloud.dis[i];
                        ccc.tvi = tvi.AddItem(cloud.dis[i].id, cloud.dis[i].shortname, "", "");
                        cloud.dis[i] = ccc;
                    }
                }
            }
        }
        // The second pass adds entries with bit 1 clear, with date and size columns. Each goes
        // under its parent's item, or under the root if no entry has the parent's id.
        for (int i = 0; i < cloud.dis.Count; i++)
        {
            if ((cloud.dis[i].stat & 1) == 0)
            {
                TreeViewItem tvi = item.RootItem;
                for (int j = 0; j < cloud.dis.Count; j++)
                {
                    if (cloud.dis[j].id == cloud.dis[i].parent)
                    {
                        tvi = cloud.dis[j].tvi;
                        break;
                    }
                }
                AddEvents(tvi.AddItem(cloud.dis[i].id, cloud.dis[i].shortname, cloud.dis[i].creationdate, filelentostr(cloud.dis[i].len)));

            }
        }
    }

    /// <summary>
    /// Marks the tree for a rebuild and removes both directory handlers.
    /// </summary>
    private void OnGetDirectorySuccess()
    {
        waitpanel.SetActive(false);
        poupulated = false;
        cloud.OnGetDirectoryError -= OnGetDirectoryError;
        cloud.OnGetDirectorySuccess -= OnGetDirectorySuccess;
    }

    void ondirectoryerrordlgboxresult(int r)
    {
        dlgbox.OnDlgResult -= ondirectoryerrordlgboxresult;

        // Closing the error box cancels. In mode 0 that closes the browser.
        oncancel();
    }

    private void OnGetDirectoryError(int err)
    {
        waitpanel.SetActive(false);
        cloud.OnGetDirectoryError -= OnGetDirectoryError;
        cloud.OnGetDirectorySuccess -= OnGetDirectorySuccess;


        dlgbox.OnDlgResult += ondirectoryerrordlgboxresult;
        // Closing this box runs ondirectoryerrordlgboxresult, which cancels the browser.
        dlgbox.errbox(asilanguage.gettranslation("Can't get directory content", "en"));
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown only advances while no import is running. The request is sent on the
        // Update that brings it to zero, and OK and Import stay disabled until something is
        // selected again.
        if(pleaserefresh > 0 && import.importing == 0)
        {
            if(--pleaserefresh == 0)
            {
                waitpanel.SetActive(true);
                cloud.OnGetDirectoryError += OnGetDirectoryError;
                cloud.OnGetDirectorySuccess += OnGetDirectorySuccess;


                cloud.getdirectory(mainasi.userid, 1, false);
                poupulated = false;

                m_ok.interactable = false;
                m_import.interactable = false;
            }
        }

        // Rebuilds at most once per reset of poupulated. An empty cloud.dis keeps retrying on each
        // frame.
        if (!poupulated && cloud != null && cloud.dis.Count > 0)
        {
            PopulateData(m_myTreeView);

            poupulated = true;
        }

        // Recomputes the layout whenever the camera's pixel size changes, for example when the
        // device is rotated.
        if (lasth != Camera.main.pixelHeight || lastw != Camera.main.pixelWidth)
        {
            lasth = Camera.main.pixelHeight;
            lastw = Camera.main.pixelWidth;
            updatesize();
        }
    }
}
