/*
 * Runs the circuit editor screen. It holds the current lorvenor.asi document in myasi, gives each
 * of its parts an instantiated asiobjmodel GameObject, and turns toolbar actions into edits, file
 * operations and run/stop. Most handlers only set countdown fields such as pleaseupdatebuttons,
 * pleasebestfit or the pending redraw lists, and Update or FixedUpdate act on them a few frames
 * later. Save, load and add go through cloud events; each handler removes its subscription in both
 * its success and error callbacks. When the project is modified, the save prompt can chain a save
 * before load, new or logout through three flags that only a save success acts on.
 */
using SharpCircuit;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class mainasi2 : MonoBehaviour
{
    public Texture2D targetcursor;
    public Texture2D drawlinkcursor;
    public asiproperties AP;
    public library LIB;
    public Texture2D texturesetupcylinder;

    public lorvenor.asi myasi;

    /// <summary>
    /// Name of the document being edited; null means it has never been saved, so every "save first"
    /// path goes through onsaveas instead of onsave. It is static, so it keeps its value across
    /// scene loads, which is why ondologout clears it before reloading the scene.
    /// </summary>
    public static string fullcurrentopenfile = null;
    public UnityEngine.UI.Text fullcurrentopenfiletext;
    public GameObject parentasiobjs;
    public GameObject asiobjmodel;

    public GameObject maincanvas;
    public GameObject filebrowsercanvas;

    public UnityEngine.UI.Image playimage;

    /// <summary>
    /// Frame countdown for refreshing the toolbar. Update decrements it and calls updatebuttons
    /// when it reaches zero, so 1 means the next frame and 2 means the frame after. Handlers use 2
    /// when the canvases or the document change in the same click, so the refresh sees the settled
    /// state. Update also raises it from 0 to 1 once a second.
    /// </summary>
    public static int pleaseupdatebuttons = 0;

    /// <summary>
    /// Serialized copy made by oncopybutton. onpastebutton sets it back to null after use, so each
    /// copy can be pasted once, and the paste button is shown only while this is not null.
    /// </summary>
    byte[] clipboard = null;

    public dlgbox dlgbox;

    /// <summary>
    /// These three flags record which action waits on a save. Only OnSaveSuccess or OnSaveAsSuccess
    /// act on them and reset them. Both save error handlers clear all three, so a failed save
    /// cancels the pending load, new or logout.
    /// </summary>
    public bool doloadaftersaveok;
    public bool donewaftersaveok;
    public bool dologoutaftersaveok;

    public GameObject thelibrary;

    public GameObject openornewbubblehelp;
    public GameObject libbuttonbubblehelp;
    public GameObject runbuttonbubblehelp;

    public cloud cloud;
    public GameObject loadbutton;
    public GameObject savebutton;
    public GameObject saveasbutton;
    public GameObject newbutton;
    public GameObject rotatebutton;
    public GameObject mirrorhbutton;
    public GameObject mirrorvbutton;
    public GameObject copybutton;
    public GameObject pastebutton;
    public GameObject undobutton;
    public GameObject deletebutton;
    public GameObject addbutton;
    public GameObject editlinksbutton;
    public GameObject libbutton;
    public GameObject graphicbutton;
    public GameObject bestfitbutton;
    public GameObject logoutbutton;
    public GameObject monitoringbutton;
    public GameObject setupbutton;

    /// <summary>
    /// Index in myasi.asiobjs of the single selected part that has monitoring variables and is not
    /// already monitored, or -1. SelectedObjectsChanged sets it, the monitor button is shown only
    /// when it is 0 or more, and onmonitor uses it and resets it.
    /// </summary>
    private int canbemonitoredobject = -1;

    /// <summary>
    /// Red level of the pulsing highlight colour. FixedUpdate moves it in steps of 2 between 128
    /// and 254; starting from an even value makes the equality tests against those limits hit
    /// exactly.
    /// </summary>
    byte gr = 128;

    /// <summary>
    /// Pulse direction for gr: 0 while rising, 1 while falling.
    /// </summary>
    byte sgr = 0;

    /// <summary>
    /// Part indices queued by onpastebutton. The next throttled FixedUpdate selects and redraws
    /// them, then sets the list back to null.
    /// </summary>
    List<int> pleaseselectandredraw = null;
    /// <summary>
    /// Part indices queued by onundo. They are redrawn in FixedUpdate the same way, without being
    /// selected.
    /// </summary>
    List<int> pleaseredraw = null;

    /// <summary>
    /// Indices into myasi.asiobjs that the graph shows. ondeletebutton shifts them so they stay
    /// aligned after parts are removed, and stopping a run replaces the list with an empty one.
    /// </summary>
    public static System.Collections.Generic.List<int> monitoredobjects = new System.Collections.Generic.List<int>();
    public Material highlightmaterial;
    public Material regularmaterial;

    /// <summary>
    /// Recomputes the visibility of each toolbar item from the current state. Most editing items
    /// need a document, drawlinephase 0, and both the file browser and the property panel closed.
    /// Items registered in Start go through mainmenu.setitemactive; the library, graphic, logout
    /// and setup buttons are switched with SetActive.
    /// </summary>
    public void updatebuttons()
    {
        // The selection is refreshed first because the conditions below read nselectedobjects.
        if (myasi != null)
            myasi.refreshsnelectedobjects();

        mainmenu.setitemactive(loadbutton, !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        mainmenu.setitemactive(savebutton, (fullcurrentopenfile != null) && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        mainmenu.setitemactive(saveasbutton, (myasi != null) && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        mainmenu.setitemactive(newbutton, !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        // The edit-links item is offered only while drawlinephase is 1. oneditlinks puts the phase
        // back to 0, which hides it again and brings back the items below.
        mainmenu.setitemactive(editlinksbutton, myasi != null && myasi.drawlinephase == 1);
        mainmenu.setitemactive(deletebutton, (myasi != null && myasi.drawlinephase == 0) && myasi.nselectedobjects > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(undobutton, (myasi != null && myasi.drawlinephase == 0) && myasi.undo.Count > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(copybutton, (myasi != null && myasi.drawlinephase == 0) && myasi.nselectedobjects > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(pastebutton, (myasi != null && myasi.drawlinephase == 0) && clipboard != null && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(rotatebutton, (myasi != null && myasi.drawlinephase == 0) && myasi.nselectedobjects > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(mirrorhbutton, (myasi != null && myasi.drawlinephase == 0) && myasi.nselectedobjects > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(mirrorvbutton, (myasi != null && myasi.drawlinephase == 0) && myasi.nselectedobjects > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf);
        mainmenu.setitemactive(playbutton, (myasi != null && myasi.drawlinephase == 0) && myasi.asiobjs.Count > 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        // Monitoring is offered only while running, with exactly one part selected and
        // canbemonitoredobject set, and with no panel open.
        mainmenu.setitemactive(monitoringbutton, (myasi != null && (myasi.nselectedobjects == 1 && canbemonitoredobject >= 0) && !thelibrary.activeSelf) && myasi != null && myasi.drawlinephase == 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf && myasi.runing == true);
        mainmenu.setitemactive(bestfitbutton, myasi != null && myasi.asiobjs.Count > 0);

        // The library button also needs an empty selection and the graph hidden.
        libbutton.SetActive(!graph.activeSelf && !thelibrary.activeSelf && myasi != null && myasi.drawlinephase == 0 && myasi.nselectedobjects == 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf);
        logoutbutton.SetActive(!AP.gameObject.activeSelf && !filebrowsercanvas.activeSelf);
        graphicbutton.SetActive(!graph.activeSelf && !thelibrary.activeSelf && myasi != null && myasi.drawlinephase == 0 && !filebrowsercanvas.activeSelf && !AP.gameObject.activeSelf && !thelibrary.activeSelf && myasi.runing == true);
        setupbutton.SetActive(true);
    }



    /// <summary>
    /// Restores the last undo snapshot. It rebuilds a fresh document that keeps the same undo list,
    /// adds the snapshot's parts back into it, and recreates one GameObject per part; the redraw
    /// happens later in FixedUpdate.
    /// </summary>
    public void onundo()
    {
        if (myasi != null && myasi.undo.Count > 0)
        {
            // The snapshot is popped before initializeasi(true) because that call hands the same
            // undo list object to the new document, so the pop stays in effect.
            byte[] d = myasi.popundo();
            // This also stops any run and destroys every GameObject linked to the old parts, so
            // the snapshot is rebuilt from nothing.
            initializeasi(true);
            pleaseupdatebuttons = 2;
            uint newasionumber = 000;
            List<uint> nasi = new List<uint>();
            int xx;
            // Everything already present is deselected, so that only the restored parts take part
            // in the following steps.
            int oldnumber = myasi.GetObjectNumber();
            for (xx = 0; xx < oldnumber; xx++)
                myasi.SelectThisObject((uint)xx, 0);
            pleaseredraw = new List<int>();
            // Returns false when the data can't be added. In that case pleaseredraw stays an empty
            // list and no GameObjects are made. On success, nasi receives the index of each added
            // part in the order they were added.
            if (myasi.AddObject(null, ref d, ref nasi, ref newasionumber, true, false, true))
            {
                int newnumber = myasi.GetObjectNumber();
                for (xx = oldnumber; xx < newnumber; xx++)
                {
                    // yy maps the count of objects back to a position in nasi. For example, with 2
                    // objects before and 5 after, nasi[0..2] hold the three new parts.
                    int yy = xx - oldnumber;
                    pleaseredraw.Add((int)nasi[(int)yy]);
                    GameObject o = Instantiate(asiobjmodel, parentasiobjs.transform);
                    if (o)
                    {
                        asiobj asi = o.GetComponent<asiobj>();
                        if (asi)
                        {
                            // Two-way link: the part draws through the component's draw2d targets,
                            // and linkedo lets initializeasi destroy the GameObject later.
                            asi.refasiobj = myasi.asiobjs[(int)nasi[(int)yy]];
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawstatic = asi.d2ddrawstatic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawdynamic = asi.d2ddrawdynamic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2dvisudrawstatic = asi.d2dvisudrawstatic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2dvisudrawdynamic = asi.d2dvisudrawdynamic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawmisc = asi.d2ddrawmisc;
                            myasi.asiobjs[(int)nasi[(int)yy]].linkedo = o;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2dmiscneedrefresh = 1;
                            object s = 0;
                            // The same getproperties___ call with this id runs on every part
                            // created here, in addaso and in onpastebutton. The value returned in
                            // s is not used.
                            asi.refasiobj.getproperties___(1432778632, ref s);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Result of the "save first?" dialog before a load: 0 saves and loads after the save succeeds,
    /// 1 loads without saving, 2 does nothing.
    /// </summary>
    public void onloadmodifiedresult(int r)
    {
        // The handler is removed first, so the next dialog, which may be for new or logout, does
        // not call it too.
        dlgbox.OnDlgResult -= onloadmodifiedresult;
        switch (r)
        {
            case 0:
                // Without a file name the save goes through the file browser. The load then waits
                // for OnSaveAsSuccess to see doloadaftersaveok.
                if (fullcurrentopenfile == null)
                {
                    doloadaftersaveok = true;
                    onsaveas();
                    return;
                }
                doloadaftersaveok = true;
                onsave();
                break;

            case 1:
                doload();
                break;

            case 2:
                break;
        }
    }

    /// <summary>
    /// Loading is not done here. This hides help bubbles, switches the shared file browser to open
    /// mode, and swaps the main canvas for the browser. The document is not touched until data
    /// comes back.
    /// </summary>
    public void doload()
    {
        openornewbubblehelp.SetActive(false);
        libbuttonbubblehelp.SetActive(false);
        runbuttonbubblehelp.GetComponent<onlyonetimebubble>().showbubble();
        filebrowsercanvas.GetComponent<filebrowser3>().thisissave = false;
        pleaseupdatebuttons = 2;
        maincanvas.SetActive(false);
        filebrowsercanvas.SetActive(true);
    }


    /// <summary>
    /// Asks about saving when the document has unsaved changes; otherwise it opens the browser
    /// directly.
    /// </summary>
    public void onload()
    {
        if (myasi != null && myasi.modified == true)
        {
            // The handler is subscribed before the box is shown, so the result always reaches it.
            dlgbox.OnDlgResult += new dlgbox.OnDlgResultDelegate(onloadmodifiedresult);
            dlgbox.yesnocancelbox(asilanguage.gettranslation("Current project has been modified. Do you want to save it?", "en"));
        }
        else
            doload();
    }

    /// <summary>
    /// Same three-way choice as onloadmodifiedresult, but it leads to ondonew.
    /// </summary>
    public void onnewmodifiedresult(int r)
    {
        dlgbox.OnDlgResult -= onnewmodifiedresult;
        switch (r)
        {
            case 0:
                if (fullcurrentopenfile == null)
                {
                    donewaftersaveok = true;
                    onsaveas();
                    return;
                }
                donewaftersaveok = true;
                onsave();
                break;

            case 1:
                ondonew();
                break;

            case 2:
                break;
        }
    }

    /// <summary>
    /// Starts an empty unnamed document. initializeasi is called without preserving undo, so the
    /// old history is dropped.
    /// </summary>
    private void ondonew()
    {
        fullcurrentopenfile = null;
        fullcurrentopenfiletext.text = asilanguage.gettranslation("New", "en");
        initializeasi();
        pleaseupdatebuttons = 2;
    }

    public void onlibrary()
    {
        thelibrary.SetActive(true);
        pleaseupdatebuttons = 1;
    }

    public void onnew()
    {
        openornewbubblehelp.SetActive(false);
        if (myasi != null && myasi.modified == true)
        {
            dlgbox.OnDlgResult += new dlgbox.OnDlgResultDelegate(onnewmodifiedresult);
            dlgbox.yesnocancelbox(asilanguage.gettranslation("Current project has been modified. Do you want to save it?", "en"));
        }
        else
        {
            ondonew();
        }
    }

    /// <summary>
    /// Overwrites the named file through the cloud. It does nothing when there is no name, so
    /// callers check fullcurrentopenfile first.
    /// </summary>
    public void onsave()
    {
        if (fullcurrentopenfile != null)
        {
            // Subscribing before the call lets a callback fired during save still reach the
            // handlers.
            cloud.OnSavingSuccess += OnSaveSuccess;
            cloud.OnSavingError += OnSaveError;
            // The document is serialized with -2, as in onsaveas; oncopybutton uses -1. The data
            // is compressed, and the load handlers try to decompress and fall back to the raw
            // bytes.
            if (cloud.save(mainasi.userid, fullcurrentopenfile, CompressString.StringCompressor.Compress(myasi.save(-2))) < 0)
            {
                // A negative return from save is treated as an immediate failure, so the handlers
                // are removed here rather than by a callback.
                cloud.OnSavingSuccess -= OnSaveSuccess;
                cloud.OnSavingError -= OnSaveError;
            }
        }
    }

    /// <summary>
    /// Hands the serialized document to the file browser in save mode and shows it. The upload and
    /// the switch to the new name happen later, in OnSaveAsSuccess.
    /// </summary>
    public void onsaveas()
    {
        filebrowsercanvas.GetComponent<filebrowser3>().thisissave = true;
        filebrowsercanvas.GetComponent<filebrowser3>().tobesaved = myasi.save(-2);

        // If serialization gave nothing, the browser is not opened and the main canvas stays up.
        if (filebrowsercanvas.GetComponent<filebrowser3>().tobesaved == null)
            return;

        maincanvas.SetActive(false);
        filebrowsercanvas.SetActive(true);
    }

    /// <summary>
    /// Adds the parts stored in filebuff to myasi and creates a GameObject for each. It returns 0,
    /// or -1 when AddObject fails. getnum receives the new part indices only on success, so a
    /// caller's list stays null on failure, which OnAddSuccess and OnAddAndMoveSuccess test.
    /// </summary>
    public int addaso(string f, byte[] filebuff, ref List<uint> getnum, bool dontchangepos = true, bool pleasepushundo = false)
    {
        uint newasionumber = 000;
        List<uint> nasi = new List<uint>();
        int prev = myasi.GetObjectNumber();
        if (!myasi.AddObject(f, ref filebuff, ref nasi, ref newasionumber, true, false, dontchangepos, pleasepushundo))
        {
            // The selection count is reset on both paths.
            myasi.nselectedobjects = 0;
            return -1;
        }
        getnum = nasi;
        myasi.nselectedobjects = 0;
        // prev is reused as the number of parts added. For example, 5 before and 8 after gives 3
        // GameObjects, for nasi[0], nasi[1] and nasi[2].
        prev = myasi.GetObjectNumber() - prev;
        for (var r = 0; r < prev; r++)
        {
            GameObject o = Instantiate(asiobjmodel, parentasiobjs.transform);
            if (o)
            {
                asiobj asi = o.GetComponent<asiobj>();
                if (asi)
                {
                    asi.refasiobj = myasi.asiobjs[(int)nasi[r]];
                    myasi.asiobjs[(int)nasi[r]].d2ddrawstatic = asi.d2ddrawstatic;
                    myasi.asiobjs[(int)nasi[r]].d2ddrawdynamic = asi.d2ddrawdynamic;
                    myasi.asiobjs[(int)nasi[r]].d2dvisudrawstatic = asi.d2dvisudrawstatic;
                    myasi.asiobjs[(int)nasi[r]].d2dvisudrawdynamic = asi.d2dvisudrawdynamic;
                    myasi.asiobjs[(int)nasi[r]].d2ddrawmisc = asi.d2ddrawmisc;
                    myasi.asiobjs[(int)nasi[r]].linkedo = o;
                    object prop = 0;
                    asi.refasiobj.getproperties___(1432778632, ref prop);

                }
            }
        }


        return 0;
    }

    /// <summary>
    /// Leaves link drawing. It clears the helper points and sets drawlinephase to 0, which
    /// updatebuttons uses to swap the edit-links item for the editing items.
    /// </summary>
    public void oneditlinks()
    {
        displayhelper2.clearallpoints();
        if (myasi != null)
        {
            myasi.drawlinephase = 0;
        }
    }

    // The position a mirrored part would have unmirrored, as onrotatebutton's first loop takes it for the group's box.
    static void unmirroredpos(int pflags, uint sizex, uint sizey, ref int px, ref int py)
    {
        // mx and my are the part's size on each axis where its scale on that axis is negative, and
        // 0 otherwise.
        int mx = lorvenor.asi.getscalex(pflags) < 0 ? (int)sizex : 0;
        int my = lorvenor.asi.getscaley(pflags) < 0 ? (int)sizey : 0;
        // The low two bits are the quarter-turn count that onrotatebutton advances by one. They
        // decide which screen axis each offset moves along, and in which direction. Example:
        // rotation 0, negative x scale and sizex 4 move px from 10 to 6. Rotation 1 moves py by
        // -mx and px by +my instead.
        switch (pflags & 3)
        {
            case 0: px -= mx; py -= my; break;
            case 1: py -= mx; px += my; break;
            case 2: px += mx; py += my; break;
            case 3: py += mx; px -= my; break;
        }
    }

    /// <summary>
    /// Reflects the selected parts top to bottom across the middle line of their combined box. A
    /// part with rotation 0 or 2 has its y-scale toggled, and one with rotation 1 or 3 has its
    /// x-scale toggled. Its y position is then reflected, with separate formulas for a group and
    /// for a single part. A first pass builds the box, a second counts the selection, and a third
    /// rewrites each part.
    /// </summary>
    public void onfliph()
    {
        if (myasi == null)
            return;
        // The document is marked as modified before any position changes.
        myasi.setmodified(true, false);
        lorvenor.asi.Rect rectobj = new lorvenor.asi.Rect();
        bool pfirst = true;
        int px = 0;
        int py = 0;
        int pflags = 0;
        uint[] sel = null;
        // sel is used only for its length. With more than one part selected, the box uses
        // unmirrored positions, so mirrored parts line up with the rest of the group.
        myasi.GetSelectedObjects(ref sel);
        int nobj = myasi.GetObjectNumber();
        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                uint sizex = 0, sizey = 0, no;
                myasi.GetObjectPos(i, ref px, ref py, ref pflags);
                myasi.GetObjectSize((int)i, ref sizex, ref sizey);
                // Sizes are divided by 10 to match positions, as in every pass of the three
                // transform methods.
                sizex /= 10;
                sizey /= 10;
                if (sel.Length > 1)
                    unmirroredpos(pflags, sizex, sizey, ref px, ref py);
                // A quarter-turned part takes its height across x and its width down y, so a 4×2
                // part adds a 2×4 area to the box.
                if ((pflags & 3) == 1 || (pflags & 3) == 3)
                {
                    no = sizex;
                    sizex = sizey;
                    sizey = no;
                }
                if (pfirst)
                {
                    pfirst = false;
                    rectobj.left = px;
                    rectobj.top = py;
                    rectobj.right = px + (int)sizex;
                    rectobj.bottom = py + (int)sizey;
                }
                else
                {
                    rectobj.left = Math.Min(rectobj.left, px);
                    rectobj.top = Math.Min(rectobj.top, py);
                    rectobj.right = Math.Max(rectobj.right, px + (int)sizex);
                    rectobj.bottom = Math.Max(rectobj.bottom, py + (int)sizey);
                }
            }
        }

        // The box is moved to the origin. minx and miny are kept so that absolute positions can be
        // restored at the end.
        int minx = rectobj.left;
        int miny = rectobj.top;
        rectobj.left = 0;
        rectobj.right -= minx;
        rectobj.top = 0;
        rectobj.bottom -= miny;

        // Odd sizes are rounded up so the halves are exact. A height of 7 becomes 8 and gives yoff
        // 4.
        if ((rectobj.right & 1) != 0)
            rectobj.right++;

        if ((rectobj.bottom & 1) != 0)
            rectobj.bottom++;

        int xoff = rectobj.right / 2;
        int yoff = rectobj.bottom / 2;

        // np chooses between the group formulas and the single-part formulas below.
        int np = 0;

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                np++;
            }
        }

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                int p = i;
                uint chunkx = 0, chunky = 0;
                myasi.GetObjectPos(p, ref px, ref py, ref pflags);
                myasi.GetObjectSize(p, ref chunkx, ref chunky);
                int xs = lorvenor.asi.getscalex(pflags);
                int ys = lorvenor.asi.getscaley(pflags);
                chunkx /= 10;
                chunky /= 10;
                if ((pflags & 3) == 1 || (pflags & 3) == 3)
                {
                    uint no = chunkx;
                    chunkx = chunky;
                    chunky = no;
                }
                // Positions are relative to the box from here on.
                px -= minx;
                py -= miny;
                if ((pflags & 3) == 0 || (pflags & 3) == 2)
                {
                    // Toggles between -64 and 0; any other value becomes -64.
                    if (ys == -64)
                        ys = 0;
                    else
                        ys = -64;
                    // The flags are rebuilt from the 524288 bit, the rotation, xs shifted by 3 and
                    // ys shifted by 11. The byte casts store -64 as 192. Any other bits of the old
                    // pflags are dropped.
                    pflags = (int)((pflags & 524288) | (pflags & 3) | ((byte)xs << 3) | ((byte)ys << 11));
                    if (np > 1)
                    {
                        switch (pflags & 3)
                        {
                            case 2:
                                // Group case: reflect about the middle line, then subtract twice
                                // the part's height for rotation 2. Example: yoff 5, chunky 2, py
                                // 1 gives -1+10-4 = 5.
                                py = -py + yoff * 2 - (int)(2 * chunky);
                                break;

                            case 0:
                                // Example: a box 10 high gives yoff 5, so a part at relative py 2
                                // moves to 8.
                                py = -py + yoff * 2;
                                break;
                        }
                    }
                    else
                    {
                        // A single part's box starts at its own stored py, so relative py is 0,
                        // and the result depends on which way the scale now points.
                        switch (pflags & 3)
                        {
                            case 2:
                                // Example with chunky 4 and yoff 2: becoming mirrored moves py to
                                // 0+4-8 = -4, and flipping back gives 0-4+8 = 4.
                                if (ys == -64)
                                    py = py + yoff * 2 - (int)(2 * chunky);
                                else
                                    if (ys == 0)
                                    py = -py - yoff * 2 + (int)(2 * chunky);
                                break;

                            case 0:
                                // Example: a part at py 100 and 4 high gives relative 0 and yoff
                                // 2. Becoming mirrored gives 4, so 104. Flipping again boxes it
                                // from 104, and ys 0 gives -4, so 100 again.
                                if (ys == -64)
                                {
                                    py = -py + yoff * 2;
                                }
                                else
                                    if (ys == 0)
                                    py = -py - yoff * 2;
                                break;
                        }
                    }
                }
                else
                {
                    if (xs == -64)
                        xs = 0;
                    else
                        xs = -64;
                    pflags = (int)((pflags & 524288) | (pflags & 3) | ((byte)xs << 3) | ((byte)ys << 11));
                    if (np > 1)
                    {
                        switch (pflags & 3)
                        {
                            case 3:
                                py = -py + yoff * 2 - (int)(2 * chunky);
                                break;

                            case 1:
                                py = -py + yoff * 2;
                                break;
                        }
                    }
                    else
                    {
                        switch (pflags & 3)
                        {
                            case 3:
                                if (xs == -64)
                                    py = -py + yoff * 2 - (int)(2 * chunky);
                                else
                                    if (xs == 0)
                                    py = -py - yoff * 2 + (int)(2 * chunky);
                                break;

                            case 1:
                                if (xs == -64)
                                {
                                    py = -py + yoff * 2;
                                }
                                else
                                    if (xs == 0)
                                    py = -py - yoff * 2;
                                break;
                        }
                    }
                }
                // Back to absolute coordinates. The write is followed by the same property set to
                // 15 and the refresh flag that every redraw path in this class uses.
                px += minx;
                py += miny;
                myasi.SetObjectPos((uint)p, px, py, pflags);
                myasi.setintproperty(p, 1342177279, 15);
                myasi.asiobjs[p].d2dmiscneedrefresh = 1;
            }
        }
    }

    /// <summary>
    /// Reflects the selected parts left to right across the middle of their combined box, the
    /// x-axis counterpart of onfliph. Rotation 0 or 2 toggles the x-scale and rotation 1 or 3
    /// toggles the y-scale, and px is reflected. It counts the selection before building the box,
    /// and otherwise follows the same passes and rounding.
    /// </summary>
    public void onflipv()
    {
        if (myasi == null)
            return;
        myasi.setmodified(true, false);
        lorvenor.asi.Rect rectobj = new lorvenor.asi.Rect();
        bool pfirst = true;
        int px = 0;
        int py = 0;
        int pflags = 0;
        uint[] sel = null;
        myasi.GetSelectedObjects(ref sel);

        int nobj = myasi.GetObjectNumber();

        int np = 0;
        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                np++;
            }
        }

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                uint sizex = 0, sizey = 0, no;
                myasi.GetObjectPos(i, ref px, ref py, ref pflags);
                myasi.GetObjectSize((int)i, ref sizex, ref sizey);
                sizex /= 10;
                sizey /= 10;
                // As in onfliph, a group is boxed by unmirrored positions and a single part by its
                // stored one.
                if (sel.Length > 1)
                    unmirroredpos(pflags, sizex, sizey, ref px, ref py);
                if ((pflags & 3) == 1 || (pflags & 3) == 3)
                {
                    no = sizex;
                    sizex = sizey;
                    sizey = no;
                }
                if (pfirst)
                {
                    pfirst = false;
                    rectobj.left = px;
                    rectobj.top = py;
                    rectobj.right = px + (int)sizex;
                    rectobj.bottom = py + (int)sizey;
                }
                else
                {
                    rectobj.left = Math.Min(rectobj.left, px);
                    rectobj.top = Math.Min(rectobj.top, py);
                    rectobj.right = Math.Max(rectobj.right, px + (int)sizex);
                    rectobj.bottom = Math.Max(rectobj.bottom, py + (int)sizey);
                }
            }
        }

        int minx = rectobj.left;
        int miny = rectobj.top;
        rectobj.left = 0;
        rectobj.right -= minx;
        rectobj.top = 0;
        rectobj.bottom -= miny;

        if ((rectobj.right & 1) != 0)
            rectobj.right++;

        if ((rectobj.bottom & 1) != 0)
            rectobj.bottom++;

        int xoff = rectobj.right / 2;
        int yoff = rectobj.bottom / 2;

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                int p = i;
                uint chunkx = 0, chunky = 0;
                myasi.GetObjectPos(p, ref px, ref py, ref pflags);
                myasi.GetObjectSize(p, ref chunkx, ref chunky);
                int xs = lorvenor.asi.getscalex(pflags);
                int ys = lorvenor.asi.getscaley(pflags);
                chunkx /= 10;
                chunky /= 10;
                if ((pflags & 3) == 1 || (pflags & 3) == 3)
                {
                    uint no = chunkx;
                    chunkx = chunky;
                    chunky = no;
                }
                px -= minx;
                py -= miny;
                if ((pflags & 3) == 0 || (pflags & 3) == 2)
                {
                    if (xs == -64)
                        xs = 0;
                    else
                        xs = -64;
                    pflags = (int)((pflags & 524288) | (pflags & 3) | ((byte)xs << 3) | ((byte)ys << 11));
                    if (np > 1)
                    {
                        switch (pflags & 3)
                        {
                            case 0:
                                // Group case: reflect about the middle. Example: xoff 6 takes
                                // relative px 2 to 10.
                                px = -px + xoff * 2;
                                break;

                            case 2:
                                // Rotation 2 also subtracts twice the part's width. Example: xoff
                                // 6, chunkx 3, px 2 gives -2+12-6 = 4.
                                px = -px + xoff * 2 - (int)(2 * chunkx);
                                break;
                        }
                    }
                    else
                    {
                        switch (pflags & 3)
                        {
                            // Single part, where relative px is 0: becoming mirrored gives twice
                            // xoff, and un-mirroring gives minus twice xoff. Each result is added
                            // back to minx below.
                            case 0:
                                if (xs == -64)
                                {
                                    px = -px + xoff * 2;
                                }
                                else
                                    if (xs == 0)
                                    px = -px - xoff * 2;
                                break;

                            case 2:
                                if (xs == -64)
                                {
                                    px = -px + xoff * 2 - (int)(2 * chunkx);
                                }
                                else
                                    if (xs == 0)
                                    px = -px - xoff * 2 + (int)(2 * chunkx);
                                break;
                        }
                    }
                }
                else
                {
                    if (ys == -64)
                        ys = 0;
                    else
                        ys = -64;
                    pflags = (int)((pflags & 524288) | (pflags & 3) | ((byte)xs << 3) | ((byte)ys << 11));
                    if (np > 1)
                    {
                        switch (pflags & 3)
                        {
                            case 1:
                                // Rotation 1 in a group subtracts twice chunkx here, while
                                // rotation 3 does not. This is the reverse of the rotation-0/2
                                // pairing above.
                                px = -px + xoff * 2 - (int)(2 * chunkx);
                                break;

                            case 3:
                                px = -px + xoff * 2;
                                break;
                        }
                    }
                    else
                    {
                        switch (pflags & 3)
                        {
                            case 1:
                                if (ys == -64)
                                {
                                    // Example with chunkx 4 and xoff 2: becoming mirrored gives
                                    // 0+4-8 = -4, and the reverse branch gives 0-4+8 = 4.
                                    px = (int)(-px + xoff * 2 - (2 * chunkx));
                                }
                                else
                                    if (ys == 0)
                                    px = (int)(-px - xoff * 2 + (2 * chunkx));
                                break;

                            case 3:
                                if (ys == -64)
                                {
                                    px = -px + xoff * 2;
                                }
                                else
                                    if (ys == 0)
                                    px = -px - xoff * 2;
                                break;
                        }
                    }
                }
                px += minx;
                py += miny;
                myasi.SetObjectPos((uint)p, px, py, pflags);
                myasi.setintproperty(p, 1342177279, 15);
                myasi.asiobjs[p].d2dmiscneedrefresh = 1;
            }
        }
    }

    /// <summary>
    /// Turns the selected parts a quarter turn about the centre of their combined box. The first
    /// pass boxes them by their unmirrored positions. The second pass advances each part's rotation
    /// bits and maps its position around the centre. It then shifts the part by its extent along x
    /// for the new rotation, keeping the scale bits.
    /// </summary>
    public void onrotatebutton()
    {
        if (myasi == null)
            return;
        myasi.setmodified(true, false);
        lorvenor.asi.Rect rectobj = new lorvenor.asi.Rect();
        bool pfirst = true;
        int px = 0;
        int py = 0;
        int pflags = 0;
        uint[] sel = null;
        myasi.GetSelectedObjects(ref sel);

        int nobj = myasi.GetObjectNumber();

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                uint sizex = 0, sizey = 0;
                myasi.GetObjectPos(i, ref px, ref py, ref pflags);
                myasi.GetObjectSize((int)i, ref sizex, ref sizey);
                sizex /= 10;
                sizey /= 10;
                int xs = lorvenor.asi.getscalex(pflags);
                int ys = lorvenor.asi.getscaley(pflags);

                // These are the same shifts unmirroredpos makes, but they apply here whatever the
                // selection size, so a single mirrored part is also boxed by its unmirrored
                // corner.
                if (xs < 0)
                {
                    switch (pflags & 3)
                    {
                        case 0:
                            px -= (int)sizex;
                            break;

                        case 1:
                            py -= (int)sizex;
                            break;

                        case 2:
                            px += (int)sizex;
                            break;

                        case 3:
                            py += (int)sizex;
                            break;
                    }
                }
                if (ys < 0)
                {
                    switch (pflags & 3)
                    {
                        case 0:
                            py -= (int)sizey;
                            break;

                        case 1:
                            px += (int)sizey;
                            break;

                        case 2:
                            py += (int)sizey;
                            break;

                        case 3:
                            px -= (int)sizey;
                            break;
                    }
                }

                if ((pflags & 3) == 1 || (pflags & 3) == 3)
                {
                    uint no = sizex;
                    sizex = sizey;
                    sizey = no;
                }

                if (pfirst)
                {
                    pfirst = false;
                    rectobj.left = px;
                    rectobj.top = py;
                    rectobj.right = px + (int)(sizex);
                    rectobj.bottom = py + (int)(sizey);
                }
                else
                {
                    rectobj.left = Math.Min(rectobj.left, px);
                    rectobj.top = Math.Min(rectobj.top, py);
                    rectobj.right = Math.Max(rectobj.right, px + (int)(sizex));
                    rectobj.bottom = Math.Max(rectobj.bottom, py + (int)(sizey));
                }
            }
        }

        int minx = rectobj.left;
        int miny = rectobj.top;
        rectobj.left = 0;
        rectobj.right -= minx;
        rectobj.top = 0;
        rectobj.bottom -= miny;

        if ((rectobj.right & 1) != 0)
            rectobj.right++;

        if ((rectobj.bottom & 1) != 0)
            rectobj.bottom++;

        int xoff = rectobj.right / 2;
        int yoff = rectobj.bottom / 2;

        for (var i = 0; i < nobj; i++)
        {
            if (myasi.IsSelectedObject((uint)i))
            {
                int p = i;
                uint chunkx = 0, chunky = 0;
                myasi.GetObjectPos(p, ref px, ref py, ref pflags);
                // opflags keeps the original bits, because pflags is reduced to the rotation alone
                // just below.
                int opflags = pflags;
                myasi.GetObjectSize(p, ref chunkx, ref chunky);
                int xs = lorvenor.asi.getscalex(pflags);
                int ys = lorvenor.asi.getscaley(pflags);
                chunkx /= 10;
                chunky /= 10;
                px -= minx;
                py -= miny;
                // The rotation wraps after a full turn: 3 becomes 4 and then 0.
                pflags++;
                pflags &= 3;

                // Each of the four quadrant branches applies the same mapping. Example: a 10×6 box
                // gives xoff 5 and yoff 3, so (1,1) maps to (5+2, 3-4) = (7,-1), which is the
                // offset (-4,-2) from the centre turned into (2,-4).
                if (px < xoff)
                {
                    if (py < yoff)
                    {
                        int x = px;
                        int y = py;
                        px = (int)xoff + (yoff - y);
                        py = (int)yoff - (xoff - x);
                    }
                    else
                    {
                        int x = px;
                        int y = py;
                        px = (int)xoff + (yoff - y);
                        py = (int)yoff - (xoff - x);
                    }
                }
                else
                {
                    if (py < yoff)
                    {
                        int x = px;
                        int y = py;
                        px = (int)xoff + (yoff - y);
                        py = (int)yoff - (xoff - x);
                    }
                    else
                    {
                        int x = px;
                        int y = py;
                        px = (int)xoff + (yoff - y);
                        py = (int)yoff - (xoff - x);
                    }
                }


                px += minx;
                py += miny;
                // The shift is the part's width along x once turned: chunky for rotation 1 or 3,
                // chunkx otherwise.
                switch (pflags & 3)
                {
                    case 1:
                        px -= (int)chunky;
                        break;

                    case 2:
                        px -= (int)chunkx;
                        break;

                    case 3:
                        px -= (int)chunky;
                        break;

                    case 0:
                        px -= (int)chunkx;
                        break;
                }
                // Rotation 0 gives 0 in the low bits, so a part turned from rotation 3 keeps only
                // the mask bit and its scale bits.
                pflags = (int)((opflags & 524288) | (pflags & 3) | ((byte)xs << 3) | ((byte)ys << 11));
                myasi.SetObjectPos((uint)p, px, py, pflags);
                myasi.setintproperty(p, 1342177279, 15);
                myasi.asiobjs[p].d2dmiscneedrefresh = 1;
            }
        }
    }

    /// <summary>
    /// Keeps a serialized snapshot from save(-1) as the clipboard. The toolbar is refreshed next
    /// frame so the paste item can appear.
    /// </summary>
    public void oncopybutton()
    {
        if (myasi != null)
        {
            clipboard = myasi.save(-1);
            pleaseupdatebuttons = 1;
        }
    }


    /// <summary>
    /// Adds the clipboard's parts as new parts. It clears the current selection first and queues
    /// the new indices, so FixedUpdate later selects and redraws exactly the pasted parts.
    /// </summary>
    public void onpastebutton()
    {
        if (myasi != null && clipboard != null)
        {
            myasi.setmodified(true, false);
            uint newasionumber = 000;
            List<uint> nasi = new List<uint>();
            int xx;
            int oldnumber = myasi.GetObjectNumber();
            for (xx = 0; xx < oldnumber; xx++)
                myasi.SelectThisObject((uint)xx, 0);
            pleaseselectandredraw = new List<int>();
            // The two flags passed here differ from the ones onundo and addaso use.
            if (myasi.AddObject(null, ref clipboard, ref nasi, ref newasionumber, true, true))
            {
                int newnumber = myasi.GetObjectNumber();
                for (xx = oldnumber; xx < newnumber; xx++)
                {
                    int yy = xx - oldnumber;
                    pleaseselectandredraw.Add((int)nasi[(int)yy]);
                    GameObject o = Instantiate(asiobjmodel, parentasiobjs.transform);
                    if (o)
                    {
                        asiobj asi = o.GetComponent<asiobj>();
                        if (asi)
                        {
                            asi.refasiobj = myasi.asiobjs[(int)nasi[(int)yy]];
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawstatic = asi.d2ddrawstatic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawdynamic = asi.d2ddrawdynamic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2dvisudrawstatic = asi.d2dvisudrawstatic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2dvisudrawdynamic = asi.d2dvisudrawdynamic;
                            myasi.asiobjs[(int)nasi[(int)yy]].d2ddrawmisc = asi.d2ddrawmisc;
                            myasi.asiobjs[(int)nasi[(int)yy]].linkedo = o;
                            object s = 0;
                            asi.refasiobj.getproperties___(1432778632, ref s);
                        }
                    }
                }
            }
            clipboard = null;
            pleaseupdatebuttons = 1;
        }
    }

    /// <summary>
    /// Deletes every selected part, from the last selection slot to the first. After each removal,
    /// later indices in monitoredobjects and in the remaining selection entries move down by one.
    /// Example: selection {2,5} and monitored {5,7}: deleting 5 leaves monitored {6}, and deleting
    /// 2 then leaves {5}.
    /// </summary>
    public void ondeletebutton()
    {
        if (myasi == null)
            return;
        myasi.setmodified(true, false);
        uint[] sel = null;
        myasi.GetSelectedObjects(ref sel);
        for (int yy = sel.Length - 1; yy >= 0; yy--)
        {
            // The first failed delete logs and returns. Parts already deleted stay deleted, and
            // the graph is not refreshed.
            if (!myasi.deleteobject(sel[yy]))
            {
                Debug.LogError("erreur on deleteobject myasi.deleteobject " + sel[yy]);
                return;
            }
            int xx = monitoredobjects.Count - 1;
            for (; xx >= 0; xx--)
            {
                // A monitored entry equal to the deleted index is removed, and larger ones shift
                // down.
                if (monitoredobjects[xx] == sel[yy])
                    monitoredobjects.RemoveAt(xx);
                else
                    if (monitoredobjects[xx] > sel[yy])
                    monitoredobjects[xx]--;
            }

            // Any selection entry still waiting that is larger than the deleted index also shifts,
            // so it keeps naming the same part.
            for (xx = sel.Length - 1; xx >= 0; xx--)
            {
                if (sel[xx] > sel[yy])
                    sel[xx]--;
            }
        }

        // The graph refreshes once, after all deletions.
        graph.GetComponent<graph>().refreshconfig();

    }

    /// <summary>
    /// Handler for myasi.OnSelectedObjectsChanged, subscribed in initializeasi. With exactly one
    /// part selected, it scans all parts and picks the selected one if it has monitoring variables
    /// and is not already in monitoredobjects. In every case the toolbar refreshes on the next
    /// frame.
    /// </summary>
    public void SelectedObjectsChanged(int nsel)
    {
        canbemonitoredobject = -1;
        if(nsel == 1)
        {
            for (var i = 0; i < myasi.asiobjs.Count; i++)
                if (myasi.IsSelectedObject((uint)i))
                {
                    List<lorvenor.asi.asiobj.monotoringvariable> vars = new List<lorvenor.asi.asiobj.monotoringvariable>();
                    myasi.asiobjs[i].getmonitoringvariables___(ref vars);
                    if (vars.Count > 0 && !mainasi2.monitoredobjects.Contains(i))
                        canbemonitoredobject = i;
                }
        }
        pleaseupdatebuttons = 1;
    }

    /// <summary>
    /// Replaces myasi with a new empty document. It stops any run, destroys the GameObjects of the
    /// old parts, and wires the new document back to this object, its panels, its materials and the
    /// selection event.
    /// </summary>
    public void initializeasi(bool preserveundo = false)
    {
        // The run is stopped before the old document is discarded, because stop works on myasi.
        stop();
        if (myasi != null)
        {
            myasi.nselectedobjects = 0;
            for(var i=0; i < myasi.asiobjs.Count; i++)
            {
                Destroy(myasi.asiobjs[i].linkedo);
            }
        }
        List<byte[]> temp=null;
        if(preserveundo) {
            // The undo list object itself is moved to the new document, so onundo keeps the
            // remaining history.
            temp=myasi.undo;
        }
        myasi = new lorvenor.asi();
        if(preserveundo) {
            myasi.undo=temp;
        }
        myasi.mainasi2=this;
        myasi.AP = AP;
        myasi.LIB = LIB;
        myasi.srlib = srlib;
        myasi.OnSelectedObjectsChanged += SelectedObjectsChanged;
        myasi.regularmaterial = regularmaterial;
        myasi.highlightmaterial = highlightmaterial;
    }

    /// <summary>
    /// Does nothing unless myasi is running. It then puts the document in stop mode and ends
    /// whichever stepping path onrunstopbutton started. The coroutine ye is always stopped. Finally
    /// it clears the dynamic and static visualisation drawers.
    /// </summary>
    public void stop()
    {
        if (myasi != null && myasi.runing == true)
        {

            myasi.gotostopmode();
            if (usethreadforvaldalor == 1)
            {
                ty.Abort();
                ty = null;
            }
            else
                if (usefixedupdateforvaldalor != 1)
                StopCoroutine(y);
            StopCoroutine(ye);
            for (var i = 0; i < myasi.asiobjs.Count; i++)
            {
                if (myasi.asiobjs[i].d2dvisudrawdynamic != null)
                    myasi.asiobjs[i].d2dvisudrawdynamic.clear();

                if (myasi.asiobjs[i].d2dvisudrawstatic != null)
                    myasi.asiobjs[i].d2dvisudrawstatic.clear();
            }

        }
    }

    /// <summary>
    /// Toggles between run and edit. Stopping hides the graph and empties monitoredobjects before
    /// calling stop. Starting prepares every part, switches the document to run mode, starts the
    /// Program_e coroutine, and then starts one stepping path chosen by the two static switches.
    /// </summary>
    public void onrunstopbutton()
    {
        pleaseupdatebuttons = 1;
        runbuttonbubblehelp.SetActive(false);
        if (myasi == null)
            return;
        if (myasi.runing == true)
        {

            graph.SetActive(false);
            monitoredobjects = new List<int>();
            stop();
        }
        else
        {
            for (var i = 0; i < myasi.asiobjs.Count; i++)
            {
                // Each part gets the same property set to 2 and is marked for a misc redraw before
                // run mode starts.
                myasi.asiobjs[i].setproperties___(1342177279, 2);
                myasi.asiobjs[i].d2dmiscneedrefresh = 1;
            }
            myasi.gotorunmode();
            ye=StartCoroutine(SharpCircuit.Program_e.doit(this));
            if (usethreadforvaldalor == 1)
            {
                SharpCircuit.Program.mainasi2 = this;
                ty = new Thread(SharpCircuit.Program.tdoit);
                ty.Start();
            }
            else
            {
                if (usefixedupdateforvaldalor == 1)
                {
                    SharpCircuit.Program.mainasi2 = this;
                    SharpCircuit.Program.fuinit();
                }
                else
                    y = StartCoroutine(SharpCircuit.Program.doit(this));
            }
        }
    }

    /// <summary>
    /// Steps the simulation every physics tick in fixed-update mode. The rest is throttled to about
    /// 100 passes a second. With the default 0.02 s step, toto is 0.5, which casts to 0, so every
    /// tick passes. At 0.005 s it is 2, so every second tick passes.
    /// </summary>
    void FixedUpdate()
    {
        if (usefixedupdateforvaldalor == 1 && myasi != null && myasi.runing == true)
            SharpCircuit.Program.fuloop();

        float toto = (1f / UnityEngine.Time.fixedDeltaTime) / 100f;
        notsooften++;
        if(notsooften < (int)toto)
            return;

        notsooften = 0;

        // The highlight pulse takes 63 steps from 128 up to 254 and 63 steps back.
        if (sgr==0)
        {
            gr += 2;
            if (gr == 254)
                sgr = 1;
        }
        else
        {
            gr -= 2;
            if (gr == 128)
                sgr = 0;
        }

        highlightmaterial.color = new Color32(gr,0,(byte)(128-gr),255);

        mainmenu.update();

        // Second stage of best fit. Ten passes after the zoom is applied, onbestfit runs again to
        // recentre. Setting pleasesetzoom to 0 cancels the zoom that this second onbestfit queued,
        // which ends the cycle.
        if (pleasebestfit2 > 0)
        {
            pleasebestfit2--;
            if (pleasebestfit2 == 0)
            {
                onbestfit();

                pleasesetzoom = 0;
            }
        }


        if (pleasesetzoom > 0)
        {
            pleasesetzoom--;
            if (pleasesetzoom == 0)
            {
                // The zoom queued by onbestfit is applied here, halved, and a recentring is
                // scheduled ten passes later.
                mainasi.setzoom(setzoom / 2);
                pleasebestfit2 = 10;
            }
        }

        // Queued work from onpastebutton and onundo runs on throttled passes only, after the parts
        // have existed for at least one tick.
        if (pleaseselectandredraw != null)
        {
            for (int z = 0; z < pleaseselectandredraw.Count; z++)
            {
                myasi.SelectThisObject((uint)pleaseselectandredraw[z], 1, true);
                myasi.asiobjs[pleaseselectandredraw[z]].setproperties___(1342177279, 15);
                myasi.asiobjs[pleaseselectandredraw[z]].d2dmiscneedrefresh = 1;
            }
            pleaseselectandredraw = null;
        }
        if (pleaseredraw != null)
        {
            for (int z = 0; z < pleaseredraw.Count; z++)
            {
                myasi.asiobjs[pleaseredraw[z]].setproperties___(1342177279, 15);
                myasi.asiobjs[pleaseredraw[z]].d2dmiscneedrefresh = 1;
            }
            pleaseredraw = null;
        }

        if (myasi != null && myasi.runing == true)
        {
            // playimgcount runs from 0 to 199, so the green level |count-100|/100 falls from 1 to
            // 0 and back up, making the play icon pulse while running.
            playimgcount++;
            if (playimgcount >= 200)
                playimgcount = 0;
            playimage.color = new Color(0, Mathf.Abs(playimgcount - 100) / 100.0f, 0);
            // The document's run is called on every tenth throttled pass.
            runcount++;
            if (runcount == 10)
            {
                runcount = 0;
                myasi.run();
            }
        }
        else
            playimage.color = new Color(0, 0, 0);
    }

    /// <summary>
    /// Pointer handlers feed lb, which Update passes to myasi.loop. lb is set only when the pointer
    /// goes down with the left button held.
    /// </summary>
    public void pointerdown()
    {
        if(Input.GetMouseButton(0))
            lb = true;
    }
    public void pointerup()
    {
        lb = false;
    }
    /// <summary>
    /// Shows the code, cancels any action that was waiting on the save, and removes both
    /// subscriptions made by onsave.
    /// </summary>
    public void OnSaveError(int err)
    {
        dlgbox.errbox("Error while saving in OnSaveError. Code " + err.ToString());
        doloadaftersaveok = donewaftersaveok = dologoutaftersaveok = false;
        cloud.OnSavingSuccess -= OnSaveSuccess;
        cloud.OnSavingError -= OnSaveError;
    }
    /// <summary>
    /// Marks the document as saved and removes the handlers before running a waiting action. The
    /// checks run in the order load, new, logout.
    /// </summary>
    public void OnSaveSuccess()
    {
        myasi.modified=false;
        cloud.OnSavingSuccess -= OnSaveSuccess;
        cloud.OnSavingError -= OnSaveError;
        if (doloadaftersaveok)
        {
            doloadaftersaveok = false;
            doload();
        }
        if (donewaftersaveok)
        {
            donewaftersaveok = false;
            ondonew();
        }
        if (dologoutaftersaveok)
        {
            dologoutaftersaveok = false;
            ondologout();
        }
    }

    /// <summary>
    /// Counterpart of OnSaveError for the save-as handler pair.
    /// </summary>
    public void OnSaveAsError(int err)
    {
        dlgbox.errbox("Error while saving in OnSaveAsError. Code " + err.ToString());
        doloadaftersaveok = donewaftersaveok = dologoutaftersaveok = false;
        cloud.OnSavingSuccess -= OnSaveAsSuccess;
        cloud.OnSavingError -= OnSaveAsError;
    }
    /// <summary>
    /// Like OnSaveSuccess, and it also adopts lastsaveasname as the current file and label before
    /// any waiting action runs.
    /// </summary>
    public void OnSaveAsSuccess()
    {
        myasi.modified = false;
        cloud.OnSavingSuccess -= OnSaveAsSuccess;
        cloud.OnSavingError -= OnSaveAsError;
        fullcurrentopenfile = lastsaveasname;
        fullcurrentopenfiletext.text= lastsaveasname;
        if (doloadaftersaveok)
        {
            doloadaftersaveok = false;
            doload();
        }
        if (donewaftersaveok)
        {
            donewaftersaveok = false;
            ondonew();
        }
        if (dologoutaftersaveok)
        {
            dologoutaftersaveok = false;
            ondologout();
        }
        pleaseupdatebuttons = 2;
    }

    /// <summary>
    /// Registers the toolbar items with flexmenu, each with two numbers and an initial state. The
    /// library, graphic and logout buttons stay outside the menu and are switched directly, as
    /// updatebuttons does. It asks for a menu resize on the next Update and makes the first Update
    /// refresh the buttons.
    /// </summary>
    void Start()
    {
        lastupdatebuttontime = System.Environment.TickCount;
        mainmenu = new flexmenu();
        mainmenu.additem(loadbutton, 0, 0, true);
        mainmenu.additem(savebutton, 0, 1, false);
        mainmenu.additem(saveasbutton, 0, 2, false);
        mainmenu.additem(newbutton, 0, 3, true);
        mainmenu.additem(playbutton, 2, 10, false);
        mainmenu.additem(monitoringbutton, 2, 11, false);
        mainmenu.additem(bestfitbutton, 1, 0, false);
        libbutton.SetActive(false);
        graphicbutton.SetActive(false);
        logoutbutton.SetActive(true);
        mainmenu.additem(editlinksbutton, 1, 1, false);
        mainmenu.additem(deletebutton, 1, 2, false);
        mainmenu.additem(undobutton, 1, 3, false);
        mainmenu.additem(copybutton, 1, 4, false);
        mainmenu.additem(pastebutton, 1, 5, false);
        mainmenu.additem(rotatebutton, 1, 6, false);
        mainmenu.additem(mirrorhbutton, 1, 7, false);
        mainmenu.additem(mirrorvbutton, 1, 8, false);

        mainmenu.setendoflinesmask(leftmask, rightmask);
        pleaseupdatesize = 1;
        d2d = GetComponent<draw2d>();
    }
    public GameObject playbutton;
    draw2d d2d;
    flexmenu mainmenu;

    public GameObject menusurface;
    public GameObject[] leftmask;
    public GameObject[] rightmask;
    int pleaseupdatesize;

    public string lastsaveasname=null;

    /// <summary>
    /// Only removes the subscriptions; no message is shown.
    /// </summary>
    public void OnAddError(int err)
    {
        cloud.OnLoadingError -= OnAddError;
        cloud.OnLoadingSuccess -= OnAddSuccess;
    }

    /// <summary>
    /// Adds a downloaded part set to the current document and offsets it by the current view. The
    /// data is decompressed if possible. Any exception leaves unc null, and the raw bytes are used
    /// instead.
    /// </summary>
    public void OnAddSuccess(byte[] datas)
    {
        List<uint> nasi = null;
        pleaseupdatebuttons = 2;
        cloud.OnLoadingError -= OnAddError;
        cloud.OnLoadingSuccess -= OnAddSuccess;
        byte[] unc = null;
        try
        {
            unc = CompressString.StringCompressor.Decompress(datas);
        }
        catch (Exception)
        {
        }

        if (unc == null)
        {
            if (datas != null)
            {
                myasi.setmodified(true, false);
                // false lets AddObject change positions; the loads use the default true.
                addaso(null, datas, ref nasi, false);
                myasi.askredraw();
            }
        }
        else
        {
            myasi.setmodified(true, false);
            addaso(null, unc, ref nasi, false);
            myasi.askredraw();
        }
        // The view offset in document units uses a quarter screen width to the left. It is divided
        // by 10 and added to the values read as x and y. Example: px 125 adds 12.
        int px = (int)((-draw2d.screensizeinpixel.x / 4f - mainasi.orgpos.x/ draw2d.screencoef.x) / mainasi.zoom);
        int py = (int)((mainasi.orgpos.y / draw2d.screencoef.y) / mainasi.zoom);
        if (nasi != null)
        {
            for (int i = 0; i < nasi.Count; i++)
            {
                double x = myasi.getintproperty((int)nasi[i], 5);
                double y = myasi.getintproperty((int)nasi[i], 6);
                myasi.setintproperty((int)nasi[i], 5, (int)(x + px / 10));
                myasi.setintproperty((int)nasi[i], 6, (int)(y + py / 10));
            }
        }
    }

    /// <summary>
    /// The library panel is shown again, because the add was abandoned.
    /// </summary>
    public void OnAddAndMoveError(int err)
    {
        srlib.gameObject.transform.parent.gameObject.SetActive(true);
        cloud.OnLoadingError -= OnAddAndMoveError;
        cloud.OnLoadingSuccess -= OnAddAndMoveSuccess;
    }

    /// <summary>
    /// Adds a downloaded part set at the view origin and starts dragging it straight away. It
    /// deselects everything, selects only the new parts, and enters move mode with lb forced on.
    /// </summary>
    public void OnAddAndMoveSuccess(byte[] datas)
    {
        library.over = false;
        List<uint> nasi = null;
        pleaseupdatebuttons = 2;
        cloud.OnLoadingError -= OnAddAndMoveError;
        cloud.OnLoadingSuccess -= OnAddAndMoveSuccess;
        byte[] unc = null;
        try
        {
            unc = CompressString.StringCompressor.Decompress(datas);
        }
        catch (Exception)
        {
        }

        if (unc == null)
        {
            if (datas != null)
            {
                myasi.setmodified(true, false);
                addaso(null, datas, ref nasi, false);
                myasi.askredraw();
            }
        }
        else
        {
            myasi.setmodified(true, false);
            addaso(null, unc, ref nasi, false);
            myasi.askredraw();
        }
        int px = (int)(-mainasi.orgpos.x / draw2d.screencoef.x / mainasi.zoom);
        int py = (int)(mainasi.orgpos.y / draw2d.screencoef.y / mainasi.zoom);
        if (nasi != null)
            {
            int xxx;
            int oldnumberxxx = myasi.GetObjectNumber();
            for (xxx = 0; xxx < oldnumberxxx; xxx++)
                myasi.SelectThisObject((uint)xxx, 0, true);

            for (int i = 0; i < nasi.Count; i++)
            {
                double x = myasi.getintproperty((int)nasi[i], 5);
                double y = myasi.getintproperty((int)nasi[i], 6);
                myasi.setintproperty((int)nasi[i], 5, (int)(x + px / 10));
                myasi.setintproperty((int)nasi[i], 6, (int)(y + py / 10));
                myasi.SelectThisObject(nasi[i], 1, true);
            }
            // With pleasechecklbup set, Update keeps lb on until the mouse is released and no
            // touch remains, so the drag continues past this callback.
            pleasechecklbup = true;
            lb = true;
            myasi.entermove(px, py);
        }
        else
        {
            // Nothing was added, so the library panel comes back.
            srlib.gameObject.transform.parent.gameObject.SetActive(true);
        }
    }

    public void OnLoadError(int err)
    {
        dlgbox.errbox("Error in OnLoadError " + err.ToString());
        cloud.OnLoadingError -= OnLoadError;
        cloud.OnLoadingSuccess -= OnLoadSuccess;
    }

    /// <summary>
    /// Replaces the document with the downloaded one. The decompress-or-raw rule is the same as in
    /// OnAddSuccess.
    /// </summary>
    public void OnLoadSuccess(byte[] datas)
    {
        cloud.OnLoadingError -= OnLoadError;
        cloud.OnLoadingSuccess -= OnLoadSuccess;
        byte[] unc=null;
        try {
            unc=CompressString.StringCompressor.Decompress(datas);
        }
        catch (Exception)
        {
        }

        initializeasi();
        if(unc == null) {
            if (datas != null)
            {
                List<uint> nasi = null;
                addaso(null, datas, ref nasi);
                // setmodified runs first, and then the flag is cleared, so a freshly loaded
                // document counts as unchanged.
                myasi.setmodified(true, false);
                myasi.modified = false;
            }
        }
        else
        {
            List<uint> nasi = null;
            addaso(null, unc, ref nasi);
            myasi.setmodified(true, false);
            myasi.modified = false;
        }
        // Update runs onbestfit ten frames from now, after the new GameObjects exist.
        pleasebestfit = 10;
        fullcurrentopenfiletext.text= fullcurrentopenfile;
        pleaseupdatebuttons = 2;
    }
    int TT=0;
    /// <summary>
    /// Coroutine for SharpCircuit.Program_e, started on every run.
    /// </summary>
    Coroutine ye;
    /// <summary>
    /// Coroutine stepping path; it is used only when neither the thread nor the fixed-update mode
    /// is selected.
    /// </summary>
    Coroutine y;
    /// <summary>
    /// Thread stepping path, used only when usethreadforvaldalor is 1.
    /// </summary>
    Thread ty;
    int playimgcount = 0;
    int runcount = 0;
    /// <summary>
    /// Frame countdown to onbestfit, run in Update.
    /// </summary>
    int pleasebestfit;
    /// <summary>
    /// FixedUpdate countdown before setzoom is applied.
    /// </summary>
    int pleasesetzoom;
    /// <summary>
    /// FixedUpdate countdown before the recentring onbestfit.
    /// </summary>
    int pleasebestfit2;
    float setzoom;
    int notsooften=0;
    public UnityEngine.UI.Text TESTCOROUTCOUNT;
    int xm;
    int ym;
    bool rb;
    bool lb;
    long heap;
    int G;
    bool pleasechecklbup;
    /// <summary>
    /// TickCount value at which Update next forces a button refresh.
    /// </summary>
    int lastupdatebuttontime;
    public UnityEngine.UI.Text debugtxt;

    /// <summary>
    /// Per-frame driver. It runs queued best fits, handles the Delete key, refreshes the menu and
    /// toolbar, and ends drags. It also converts the mouse into document coordinates and passes
    /// them with both button states to myasi.loop.
    /// </summary>
    void Update()
    {
        if (pleasebestfit > 0)
        {
            pleasebestfit--;
            if(pleasebestfit==0)
        onbestfit();
        }

        // The Delete key works only while the delete button is visible, so it follows the same
        // conditions as the button.
        if (deletebutton.activeSelf && Input.GetKeyDown(KeyCode.Delete))
        {
            ondeletebutton();
        }

        // Once a second the button countdown is raised if idle, so the toolbar is refreshed at
        // least that often.
        if (System.Environment.TickCount >= lastupdatebuttontime)
        {
            lastupdatebuttontime = System.Environment.TickCount + 1000;
            if (pleaseupdatebuttons == 0)
                pleaseupdatebuttons++;
        }

        if (pleasechecklbup && (Input.GetMouseButton(0) == false && Input.touchCount == 0))
        {
            pleasechecklbup = false;
            lb = false;
        }

        mainmenu.checkmenuitems();
        if(pleaseupdatesize>0) {
            pleaseupdatesize--;
            if(pleaseupdatesize==0)
            mainmenu.updatesize(menusurface);
        }
        if (pleaseupdatebuttons > 0)
            if ((--pleaseupdatebuttons) == 0)
                updatebuttons();
        G++;
        if (myasi != null)
        {
            // Right button input counts only while the main canvas is shown. Otherwise both
            // buttons read as up, so the file browser does not edit the document.
            if (maincanvas.activeSelf)
                rb = Input.GetMouseButton(1);
            else
            {
                rb = false;
                lb = false;
            }
            // A multi-touch gesture cancels both buttons.
            if (Input.touchCount > 1)
            {
                rb = false;
                lb = false;
            }
            // Screen to document coordinates: measured from the screen centre, minus the view
            // origin in pixels, divided by zoom, with y inverted. Example: screen 1000 wide, mouse
            // x 600, origin 0, zoom 2 gives 50.
            xm = (int)((Input.mousePosition.x - draw2d.screensizeinpixel.x / 2.0f - mainasi.orgpos.x / draw2d.screencoef.x) / mainasi.zoom);
            ym = (int)((-Input.mousePosition.y + draw2d.screensizeinpixel.y / 2.0f + mainasi.orgpos.y / draw2d.screencoef.y) / mainasi.zoom);
            myasi.loop(xm,ym,lb,rb);
            // When draw2d asks for a refresh, the menu is resized and every part is redrawn.
            if (d2d != null && d2d.needrefresh())
            {
                pleaseupdatesize = 1;
                for (int z = 0; z < myasi.asiobjs.Count; z++)
                {
                    myasi.asiobjs[z].setproperties___(1342177279, 15);
                    myasi.asiobjs[z].d2dmiscneedrefresh = 1;
                }
            }
        }
    }
    public void scrollleft(int row)
    {
        mainmenu.scrollleft(row);
    }

    public void scrollright(int row)
    {
        mainmenu.scrollright(row);
    }

    /// <summary>
    /// Centres the view on the combined renderer bounds of all part GameObjects. It takes the
    /// smaller ratio of screen bounds to half extents and stores 90% of the zoom it implies.
    /// FixedUpdate applies that zoom, halved, ten passes later. Example: ratios 2.5 and 1 with zoom
    /// 2 store 1.8, and 0.9 is applied.
    /// </summary>
    public void onbestfit()
    {
        if (myasi == null)
            return;
        Renderer[] rs = parentasiobjs.GetComponentsInChildren<Renderer>();
        if (rs.Length == 0)
            return;
        Bounds d = rs[0].bounds;
        for(int x=1;x<rs.Length;x++)
            d.Encapsulate(rs[x].bounds);
        float x1 = (float)(d2d.screenBounds.x / (d.extents.x));
        float y1 = (float)(d2d.screenBounds.y / (d.extents.y));
        mainasi.setorgpos(new Vector2(mainasi.orgpos.x - d.center.x, mainasi.orgpos.y - d.center.y));

        float coef = Math.Min(x1, y1);

        setzoom= mainasi.zoom* (coef*0.9f);
        pleasesetzoom = 10;
    }

    /// <summary>
    /// The static file name is cleared first, because statics keep their values when scene 0 is
    /// loaded.
    /// </summary>
    void ondologout()
    {
        fullcurrentopenfile = null;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Same three-way choice as onloadmodifiedresult, but it leads to logout.
    /// </summary>
    public void onlogoutmodifiedresult(int r)
    {
        dlgbox.OnDlgResult -= onlogoutmodifiedresult;
        switch (r)
        {
            case 0:
                if (fullcurrentopenfile == null)
                {
                    dologoutaftersaveok = true;
                    onsaveas();
                    return;
                }
                dologoutaftersaveok = true;
                onsave();
                break;

            case 1:
                ondologout();
                break;

            case 2:
                break;
        }
    }

    public void onlogout()
    {
        if (myasi != null && myasi.modified == true)
        {
            dlgbox.OnDlgResult += new dlgbox.OnDlgResultDelegate(onlogoutmodifiedresult);
            dlgbox.yesnocancelbox(asilanguage.gettranslation("Current project has been modified. Do you want to save it?", "en"));
        }
        else
        {
            ondologout();
        }
    }

    /// <summary>
    /// Shows the graph. The toolbar refresh two frames later hides the graphic button while the
    /// graph is open.
    /// </summary>
    public void ongraphic()
    {
        graph.SetActive(true);
        pleaseupdatebuttons = 2;
    }

    /// <summary>
    /// Adds the candidate chosen by SelectedObjectsChanged to monitoredobjects and clears it, so it
    /// cannot be added twice. It then shows the graph, or has it reload its configuration if it is
    /// already open.
    /// </summary>
    public void onmonitor()
    {
        if (myasi != null && canbemonitoredobject>=0 && canbemonitoredobject<=myasi.asiobjs.Count) {
            monitoredobjects.Add(canbemonitoredobject);
            canbemonitoredobject = -1;
            if (!graph.activeSelf)
                graph.SetActive(true);
            else
                graph.GetComponent<graph>().refreshconfig();
            pleaseupdatebuttons = 2;
        }
    }

    public void onsetup()
    {
        setup.SetActive(true);
    }

    public UnityEngine.UI.ScrollRect srlib;
    public GameObject graph;
    /// <summary>
    /// These switches choose how a run is stepped: 1 in the first uses a thread, otherwise 1 in the
    /// second uses FixedUpdate, and otherwise the y coroutine is used. As declared, FixedUpdate is
    /// used.
    /// </summary>
    private static int usethreadforvaldalor = 0;
    private static int usefixedupdateforvaldalor = 1;
    public GameObject setup;
}
