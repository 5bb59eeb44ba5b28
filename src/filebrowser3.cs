/*
 * Runs a cloud file browser that shows directories as an indented tree and, beside it, the files
 * of the selected directory, in either an open mode or a save mode chosen by thisissave. Every row
 * is built from the shared cloud.dis list: stat bit 0 marks a directory, stat bit 30 marks a
 * read-only entry, and the gvi field keeps the row object made for the entry. Most cloud requests
 * subscribe a success/error handler pair that removes itself when called, and those handlers
 * mostly just set request flags that Update acts on in later frames. A refresh first reads the
 * examples listing and trims it to the examples subtree, then reads the user's listing, then
 * rebuilds the tree, the file list and the pending selection.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RuntimeInspectorNamespace;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class filebrowser3 : MonoBehaviour
{
    public GameObject directoriescontent;
    public GameObject directoriesmodel;
    public GameObject filescontent;
    public GameObject filesmodel;
    public cloud cloud;
    /// <summary>
    /// Row pitch in pixels for both lists; row n is centred at y = -15 - n*30, and content height
    /// is rows*30.
    /// </summary>
    float itemheight=30;
    /// <summary>
    /// Selected directory id; -1 means none and -2 means the "/" root row, which has no entry in
    /// cloud.dis.
    /// </summary>
    int curdirectory=-1;
    int curfile=-1;
    /// <summary>
    /// Id of the file being dragged, or -1 when no drag is active; Update checks it each frame to
    /// decide whether to hit-test directory rows.
    /// </summary>
    int dragedfileid=-1;
    int renameid;
    string renametxt;
    /// <summary>
    /// Set before a refresh to keep the current expanded/collapsed state instead of expanding
    /// everything when the listing arrives.
    /// </summary>
    bool pleasesoftrefresh;
    public Color selecteditemcolor;
    public Color normalitemcolor;
    /// <summary>
    /// Ids to reselect once both lists are rebuilt and the entry has a row again; Update clears
    /// each one when it applies it.
    /// </summary>
    int pleaseselectdirid=-1;
    int pleaseselectfileid=-1;
    int dragedfilepos;
    int dropdir=-1;
    GameObject root;
    bool dirpopulated;
    bool filespopulated;
    public GameObject waitpanel;
    public dlgbox dlgbox;
    public mainasi2 mainasi2;
    public GameObject maincanvas;
    public GameObject filebrowsercanvas;
    public bool thisissave;
    public byte [] tobesaved;
    /// <summary>
    /// Rebuild requests read by Update: pleasepopulate and pleasesoftpoupulate rebuild both lists,
    /// and pleasepopulatefiles rebuilds only the file list.
    /// </summary>
    bool pleasepopulate;
    bool pleasesoftpoupulate;
    bool pleasepopulatefiles;
    public GameObject openbutton;
    public GameObject renamebutton;
    public GameObject deletebutton;
    public GameObject importbutton;
    public GameObject savebutton;
    public GameObject renamedirbutton;
    public GameObject deletedirbutton;
    public GameObject createdirbutton;
    public GameObject openfiletitle;
    public GameObject savefiletitle;
    public GameObject dragged;
    /// <summary>
    /// 1 while a drag-and-drop move request is waiting for its reply, which stops Update from
    /// tracking the drag again.
    /// </summary>
    int droping = 0;
    public GameObject filescrollbarvert;
    public GameObject dirscrollbarvert;
    public GameObject filescrolliconvert;
    public GameObject dirscrolliconvert;
    bool insetname;
    /// <summary>
    /// Frame countdown before calling getdirectory; Update decrements it only on frames where
    /// cloud.saving is not 1.
    /// </summary>
    int pleasegetdirectory;
    public import import;
    public InputField saveif;
    /// <summary>
    /// Instantiates one tree row at display row childpos, indented 20 px per level; oparent null
    /// marks the root row, which gets id -2 and is never looked up in cloud.dis.
    /// </summary>
    private GameObject adddirectory(int pos,GameObject oparent,string name,int status,int level,int childpos)
    {
        // A leading character with code 0xFF is removed from the displayed name only; the stored
        // entry keeps it.
        if((byte)name[0]==0xff)
            name = name.Substring(1);
        GameObject directory = UnityEngine.Object.Instantiate(directoriesmodel, directoriescontent.transform);
        directory.SetActive(true);
        // Example: level 2, childpos 3 places the row 40 px right of the model and at y = -15 -
        // 3*30 = -105.
        directory.transform.localPosition = new Vector3(directory.transform.localPosition.x+level*20, -15-childpos*itemheight, directory.transform.localPosition.z);
        dirmodelref dirmodelref=directory.GetComponent<dirmodelref>();
        dirmodelref.treeicon.text="-";
        dirmodelref.name.text=name;
        if((status & (1<<30))!=0)
            dirmodelref.name.text=dirmodelref.name.text+ " "+asilanguage.gettranslation("(read only)");
        dirmodelref.pos=pos;
        // The root row gets id -2 so that onclikdir, when handed that id, highlights root rather
        // than an entry from cloud.dis.
        dirmodelref.id=oparent==null?-2:cloud.dis[pos].id;
        if(oparent!=null)
        {
            // The icon shows "-" for an expanded directory and "+" for a collapsed one;
            // populatesubdirectories later hides it when the directory has no subdirectories.
            dirmodelref.treeicon.text=(cloud.dis[pos].expanded)?"-":"+";
        }
        return(directory);
    }
    /// <summary>
    /// Divides by 1024 until the value drops below 1024 or the unit reaches "tb", then prints at
    /// most two decimals. Example: 1536 becomes 1.5 after one division, giving "1.5 kb"; 500 stays
    /// as "500 b".
    /// </summary>
    static string filelentostr(double len)
    {
        string[] sizes = { "b", "kb", "mb", "gb", "tb" };
        int order = 0;
        while (len >= 1024 && order < sizes.Length - 1) 
        {
            order++;
            len = (double)len / 1024;
        }
        return string.Format("{0:0.##} {1}", len, sizes[order]);
    }
    /// <summary>
    /// Instantiates one file row at display row childpos and fills in name, date and formatted
    /// size; softmode is accepted but the body does not use it.
    /// </summary>
    private GameObject addfile(int pos,string name,string dt,uint size,int status,int childpos,bool softmode=false)
    {
        GameObject file = UnityEngine.Object.Instantiate(filesmodel, filescontent.transform);
        file.SetActive(true);
        file.transform.localPosition = new Vector3(file.transform.localPosition.x, -15-childpos*itemheight, file.transform.localPosition.z);
        filemodelref filemodelref=file.GetComponent<filemodelref>();
        filemodelref.pos=pos;
        filemodelref.id=cloud.dis[pos].id;
        filemodelref.name.text=name;
        if((status & (1<<30))!=0)
            filemodelref.name.text=filemodelref.name.text+ " "+asilanguage.gettranslation("(read only)");
        filemodelref.dt.text=dt;
        filemodelref.size.text=filelentostr((double)size);
        return(file);
    }
    /// <summary>
    /// Rename failure: hides the wait panel, leaves inline-edit mode so the buttons come back,
    /// unsubscribes both rename handlers and reports the error code.
    /// </summary>
    private void renerr(int err)
    {
        waitpanel.SetActive(false);
        insetname=false;
        cloud.OnRenamingError-=renerr;
        cloud.OnRenamingSuccess-=renok;
        dlgbox.errbox("Can't rename, renerr error "+err.ToString());

    }
    /// <summary>
    /// Rename success: asks for a soft refresh that keeps tree expansion and reselects the current
    /// directory and file once the rows are rebuilt.
    /// </summary>
    private void renok()
    {
        waitpanel.SetActive(false);
        insetname=false;
        cloud.OnRenamingError-=renerr;
        cloud.OnRenamingSuccess-=renok;
        pleasesoftrefresh=true;
        pleaseselectdirid=curdirectory;
        pleaseselectfileid=curfile;
        getdirectory();

    }
    /// <summary>
    /// Renames a file after a local duplicate check; pos is unused and id is used only to find the
    /// entry in cloud.dis.
    /// </summary>
    public void onRename(int pos,int id,string newname)
    {
        int pos2=cloud.getposfromid(id);

        if(pos2<0)
            return;

        for(int i=0;i<cloud.dis.Count;i++)
        {
            // A clash needs the same kind (file or directory, stat bit 0), the same parent, and a
            // case-insensitive name match with some other entry, so renaming "a.txt" to "A.TXT" on
            // the same entry is allowed.
            if((cloud.dis[pos2].stat&1)==(cloud.dis[i].stat&1) && cloud.dis[pos2].parent==cloud.dis[i].parent && string.Compare(newname,cloud.dis[i].shortname,true)==0 && i!=pos2)
            {
                dlgbox.errbox("This filename is already used");
                insetname=false;
                return;
            }
        }

        cloud.OnRenamingError+=renerr;
    	cloud.OnRenamingSuccess+=renok;

        renametxt=newname;
        waitpanel.SetActive(true);

    	// A negative return means the request was never started, so no handler will run; the
    	// handlers are unsubscribed here and the wait panel is closed.
    	if(cloud.rename(mainasi.userid,curfile,newname,cloud.dis[pos2].parent,cloud.dis[pos2].stat)<0)
    	{
            waitpanel.SetActive(false);
            insetname=false;
    	    cloud.OnRenamingError-=renerr;
    	    cloud.OnRenamingSuccess-=renok;
            dlgbox.errbox("Can't rename, cloud.rename error");
	    }
    }
    /// <summary>
    /// Directory version of onRename; it checks against the names of sibling directories and does
    /// not show the wait panel.
    /// </summary>
    public void onDirRename(int pos,int id,string newname)
    {
        int pos2=cloud.getposfromid(id);

        if(pos2<0)
            return;

        for(int i=0;i<cloud.dis.Count;i++)
        {
            if((cloud.dis[pos2].stat&1)==(cloud.dis[i].stat&1) && cloud.dis[pos2].parent==cloud.dis[i].parent && string.Compare(newname,cloud.dis[i].shortname,true)==0 && i!=pos2)
            {
                dlgbox.errbox("This directory name is already used");
                insetname=false;
                return;
            }
        }

        cloud.OnRenamingError+=renerr;
    	cloud.OnRenamingSuccess+=renok;

        renametxt=newname;

    	if(cloud.rename(mainasi.userid,curdirectory,newname,cloud.dis[pos2].parent,cloud.dis[pos2].stat)<0)
    	{
            insetname=false;
    	    cloud.OnRenamingError-=renerr;
    	    cloud.OnRenamingSuccess-=renok;
            dlgbox.errbox("Can't rename, cloud.rename error");
	    }
    }
    /// <summary>
    /// Toggles the expanded flag of the entry at pos and asks Update for a soft rebuild, which lays
    /// the tree out again with the new flag.
    /// </summary>
    public void oniconclik(int pos,int id)
    {
        int pos2=cloud.getposfromid(id);
        if(pos2<0)
            return;
        cloud.diritem di=cloud.dis[pos];
        di.expanded=!di.expanded;
        cloud.dis[pos]=di;
        pleasesoftpoupulate=true;
        if(di.gvi!=null)
            di.gvi.GetComponent<dirmodelref>().treeicon.text=(di.expanded)?"-":"+";

    }
    /// <summary>
    /// Moves the highlight from the old directory row to the new one and schedules a file list
    /// rebuild; the root row (-2) is coloured through the stored root object.
    /// </summary>
    public void onclikdir(int pos,int id)
    {
        if(curdirectory!=-1)
        {
            int pos2=cloud.getposfromid(curdirectory);
            // -2 is tested first because getposfromid cannot resolve the root id.
            if(curdirectory==-2)
            {
                ((Image)root.GetComponentInChildren<Image>()).color=normalitemcolor;
            }
            else
            if(pos2>=0)
            {
                if(cloud.dis[pos2].gvi!=null)
                {
                    ((Image)cloud.dis[pos2].gvi.GetComponentInChildren<Image>()).color=normalitemcolor;
                }
            }
        }

        curdirectory=id;
        
        if(curdirectory!=-1)
        {
            if(curdirectory==-2)
            {
                ((Image)root.GetComponentInChildren<Image>()).color=selecteditemcolor;
            }
            else
            {
                int pos2=cloud.getposfromid(curdirectory);
                if(pos2>=0 && cloud.dis[pos2].gvi!=null)
                {
                    ((Image)cloud.dis[pos2].gvi.GetComponentInChildren<Image>()).color=selecteditemcolor;
                }
                else
                    curdirectory=-1;
            }
        }
        pleasepopulatefiles=true;
    }
    /// <summary>
    /// Starts a drag only when id resolves to an entry; dragedfilepos keeps its index so Update can
    /// read the name and stat while the drag is active.
    /// </summary>
    public void ondragfile(int pos,int id)
    {
         dragedfilepos =cloud.getposfromid(id);
         if(dragedfilepos>=0)
         {
            dragedfileid=id;
         }

    }
    /// <summary>
    /// Double-click makes the file current and then runs the same action as the save or open
    /// button, depending on mode.
    /// </summary>
    public void ondblclikfile(int pos,int id)
    {
        curfile=id;
        if(thisissave)
            onsave();
        else
            onopen();

    }
    /// <summary>
    /// Moves the file highlight and copies the selected name into the save field; the field is
    /// cleared first so it stays empty when the file has no row.
    /// </summary>
    public void onclikfile(int pos,int id)
    {
        saveif.text="";
        if(curfile!=-1)
        {
            int pos2=cloud.getposfromid(curfile);
            if(pos2>=0)
            {
                if(cloud.dis[pos2].gvi)
                {
                     ((Image)cloud.dis[pos2].gvi.GetComponentInChildren<Image>()).color=normalitemcolor;
                }
            }
        }
        curfile=id;
        if(curfile!=-1)
        {
            int pos2=cloud.getposfromid(curfile);
            if(pos2>=0)
            {
                if(cloud.dis[pos2].gvi!=null)
                {
                     ((Image)cloud.dis[pos2].gvi.GetComponentInChildren<Image>()).color=selecteditemcolor;
                     saveif.text=cloud.dis[pos2].shortname;
                }
            }
            
        }
    }
    /// <summary>
    /// Depth-first: adds a row for each directory whose parent is the entry at pos, recursing into
    /// expanded ones, while childpos keeps counting rows across the whole tree. Returns only the
    /// number of direct child directories.
    /// </summary>
    private int populatesubdirectories(int pos,int level,ref int childpos)
    {
        int idofcurdir=cloud.dis[pos].id;
        int retval=0;
        for(int i=0;i<cloud.dis.Count;i++)
        {
            if((cloud.dis[i].stat&1)!=0 && cloud.dis[i].parent==idofcurdir)
            {
                cloud.diritem di=cloud.dis[i];
                // childpos++ hands out the next row number, so rows follow visit order: a child's
                // subtree is numbered before its next sibling.
                GameObject gvi=adddirectory(i,cloud.dis[pos].gvi,cloud.dis[i].shortname,cloud.dis[i].stat,level+1,childpos++);
                di.expanded=cloud.dis[i].expanded;
                di.gvi=gvi;
                cloud.dis[i]=di;
                if(di.expanded)
                {
                    populatesubdirectories(i,level+1,ref childpos);
                }
                retval++;
            }
        }
        // A directory with no subdirectories gets no expand/collapse icon.
        if(cloud.dis[pos].gvi!=null)
            cloud.dis[pos].gvi.GetComponent<dirmodelref>().treeicon.gameObject.SetActive(retval>0);

        return(retval);
    }
    /// <summary>
    /// Rebuilds the whole tree from cloud.dis, with the root at row 0 and top-level entries (parent
    /// -1) at level 1. softmode is not read here; whether state survives depends only on the
    /// expanded flags already stored.
    /// </summary>
    private void populatedirectories(bool softmode=false)
    {
        cleardirectories();
        int childpos=0;
        int nonemptypos=0;
        // cleardirectories has just set curdirectory to -1, so the first top-level directory in
        // list order is selected below; Update reselects the wanted directory later through
        // pleaseselectdirid.
        root=adddirectory(0,null,"/",0,0,childpos++);

        for(int i=0;i<cloud.dis.Count;i++)
        {
            if((cloud.dis[i].stat&1)!=0 && cloud.dis[i].parent==-1)
            {
                cloud.diritem di=cloud.dis[i];
                di.gvi=adddirectory(i,root,cloud.dis[i].shortname,cloud.dis[i].stat,1,childpos++);
                di.expanded=cloud.dis[i].expanded;
                cloud.dis[i]=di;
                // pleasepopulatefiles is cleared because every caller of this method rebuilds the
                // file list right after it.
                if(curdirectory==-1)
                {
                    onclikdir(i,cloud.dis[i].id);
                    pleasepopulatefiles=false;
                }
                if(di.expanded)
                {
                    nonemptypos+=populatesubdirectories(i,1,ref childpos);
                }
            }
        }
        dirpopulated=true;
        
        // Content height covers every row laid out. Example: root plus four directories gives
        // childpos 5 and a height of 150.
        directoriescontent.GetComponent<RectTransform>().sizeDelta=new Vector2(directoriescontent.GetComponent<RectTransform>().sizeDelta.x, (int)childpos*itemheight);
        root.GetComponent<dirmodelref>().treeicon.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removes the file rows from the last one down to index 1; the child at index 0 is left in
    /// place. Also drops the file selection.
    /// </summary>
    private void clearfileslist()
    {
        curfile=-1;
        for(int i=filescontent.transform.childCount-1;i>0;i--)
        {
            UnityEngine.Object.Destroy(filescontent.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Same as clearfileslist for the tree; it resets curdirectory, which populatedirectories
    /// relies on.
    /// </summary>
    private void cleardirectories()
    {
        curdirectory=-1;
        for(int i=directoriescontent.transform.childCount-1;i>0;i--)
        {
            UnityEngine.Object.Destroy(directoriescontent.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Lists the files (stat bit 0 clear) whose parent is the selected directory; with nothing
    /// selected the list is emptied and its height set to 0.
    /// </summary>
    private void populatefiles(bool softmode=false)
    {
        clearfileslist();
        int childpos=0;
        if(curdirectory==-1)
        {
            filescontent.GetComponent<RectTransform>().sizeDelta=new Vector2(filescontent.GetComponent<RectTransform>().sizeDelta.x, (int)childpos*itemheight);
            filespopulated=true;
            return;
        }
        for(int i=0;i<cloud.dis.Count;i++)
        {
            if((cloud.dis[i].stat&1)==0 && cloud.dis[i].parent==curdirectory)
            {
                cloud.diritem di =cloud.dis[i];
                di.gvi=addfile(i,cloud.dis[i].shortname,cloud.dis[i].creationdate,cloud.dis[i].len,cloud.dis[i].stat,childpos,softmode);
                childpos++;
                cloud.dis[i]=di;
                
            }
        }
        filescontent.GetComponent<RectTransform>().sizeDelta=new Vector2(filescontent.GetComponent<RectTransform>().sizeDelta.x, (int)childpos*itemheight);
        filespopulated=true;
    }
    /// <summary>
    /// The user listing has arrived: the flags set here make Update rebuild both lists on its next
    /// frame.
    /// </summary>
    private void OnGetDirectorySuccess()
    {
        waitpanel.SetActive(false);
        cloud.OnGetDirectoryError-=OnGetDirectoryError;
        cloud.OnGetDirectorySuccess-=OnGetDirectorySuccess;
        // Soft refresh keeps each entry's expanded flag; a full refresh sets every entry to
        // expanded.
        if(pleasesoftrefresh)
        {
            pleasesoftrefresh=false;
            pleasesoftpoupulate=true;
            dirpopulated=false;
            filespopulated=false;
        }
        else
        {
            for(int i=0;i<cloud.dis.Count;i++)
            {
            	cloud.diritem di =cloud.dis[i];
            	di.expanded=true;
                cloud.dis[i]=di;
            }

            pleasepopulate=true;
            dirpopulated=false;
            filespopulated=false;
        }
    }
    /// <summary>
    /// After a listing error, dismissing the dialog closes the browser through oncancel.
    /// </summary>
    void ondirectoryerrordlgboxresult(int r)
    {
        dlgbox.OnDlgResult-=ondirectoryerrordlgboxresult;
        oncancel();
    }
    private void OnGetDirectoryError(int err)
    {
        waitpanel.SetActive(false);
        cloud.OnGetDirectoryError-=OnGetDirectoryError;
        cloud.OnGetDirectorySuccess-=OnGetDirectorySuccess;
        dlgbox.OnDlgResult+=ondirectoryerrordlgboxresult;
        dlgbox.errbox(asilanguage.gettranslation("Can't get samples directory content. Error "+err.ToString()));
    }
    /// <summary>
    /// True when the entry at pos is the directory with id parent or lies anywhere below it; the
    /// walk climbs parent ids and stops at a top-level entry (parent -1) or an id that cannot be
    /// found.
    /// </summary>
    bool isdescendantof(int pos,int parent)
    {
        if(cloud.dis[pos].id==parent)
            return(true);
        while(cloud.dis[pos].parent!=-1)
        {
            if(cloud.dis[pos].parent==parent)
                return(true);
            pos=cloud.getposfromid(cloud.dis[pos].parent);
            if(pos==-1)
                break;
        }
        return(false);
    }
    /// <summary>
    /// First stage of a refresh: picks the examples directory for the current language, keeping
    /// only it and what lies under it and marking every kept entry read-only, then asks for the
    /// user's listing with samples set only when that directory was found.
    /// </summary>
    private void OnGetDirectorySamplesSuccess()
    {
        waitpanel.SetActive(false);
        cloud.OnGetDirectoryError-=OnGetDirectorySamplesError;
        cloud.OnGetDirectorySuccess-=OnGetDirectorySamplesSuccess;
        bool samples=false;
        // Example: language code "de" looks up "EXAMPLESDE"; when that is missing, "EXAMPLESEN" is
        // tried, and when both are missing nothing is removed.
        int exampleid=cloud.getidfromname("EXAMPLES"+asilanguage.newlang.ToUpper());
        if(exampleid==-1)
            exampleid=cloud.getidfromname("EXAMPLESEN");

        if(exampleid!=-1)
        {
            // Runs from the end so that RemoveAt does not shift the indices still to be visited.
            for(int i=cloud.dis.Count-1;i>=0;i--)
            {
                if(!isdescendantof(i,exampleid))
                {
                    cloud.dis.RemoveAt(i);
                }
                else
                {
                    cloud.diritem di =cloud.dis[i];
                    // Bit 30 is the read-only mark: it adds "(read only)" to the rows and hides
                    // the edit, delete, import and save buttons for these entries in Update.
                    di.stat|=1<<30;
                    cloud.dis[i]=di;
                }
            }
            samples=true;
        }

        cloud.OnGetDirectoryError+=OnGetDirectoryError;
        cloud.OnGetDirectorySuccess+=OnGetDirectorySuccess;

        // This call's completion goes to OnGetDirectorySuccess and OnGetDirectoryError, which are
        // subscribed just above.
        int r=cloud.getdirectory(mainasi.userid,1,samples);
        if(r<0)
        {
            waitpanel.SetActive(false);
            cloud.OnGetDirectoryError-=OnGetDirectoryError;
            cloud.OnGetDirectorySuccess-=OnGetDirectorySuccess;
            dlgbox.errbox("Error in OnGetDirectorySamplesSuccess, can't read files directories");
        }


    }
    private void OnGetDirectorySamplesError(int err)
    {
        waitpanel.SetActive(false);
        cloud.OnGetDirectoryError-=OnGetDirectorySamplesError;
        cloud.OnGetDirectorySuccess-=OnGetDirectorySamplesSuccess;
        dlgbox.OnDlgResult+=ondirectoryerrordlgboxresult;
        dlgbox.errbox(asilanguage.gettranslation("Can't get directory content. Error "+err.ToString()));
    }
    /// <summary>
    /// Starts the two-stage refresh; the wait panel is shown only when the first request was really
    /// started.
    /// </summary>
    private void getdirectory()
    {
        dirpopulated=false;
        cloud.OnGetDirectoryError+=OnGetDirectorySamplesError;
        cloud.OnGetDirectorySuccess+=OnGetDirectorySamplesSuccess;
        int r=cloud.getdirectory(0,0,false);
        if(r<0)
        {
            cloud.OnGetDirectoryError-=OnGetDirectorySamplesError;
            cloud.OnGetDirectorySuccess-=OnGetDirectorySamplesSuccess;
            dlgbox.errbox("Error in getdirectory, can't read files directories");
        }
        else
        {
            waitpanel.SetActive(true);
        }
    }
    /// <summary>
    /// Closes the browser without acting: clears mainasi2's pending after-save actions, switches
    /// back to the main canvas and drops the bytes waiting to be saved.
    /// </summary>
    public void oncancel()
    {
        mainasi2.pleaseupdatebuttons=2;
        mainasi2.doloadaftersaveok=mainasi2.donewaftersaveok=mainasi2.dologoutaftersaveok=false;
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);
        tobesaved=null;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Builds a rectangle from corner 0 (bottom-left) and corner 2 (top-right) of the element's
    /// world corners; Update compares it against Input.mousePosition.
    /// </summary>
    public Rect GetScreenCoordinates(RectTransform uiElement)
                                                             {
                 var worldCorners = new Vector3[4];
                 uiElement.GetWorldCorners(worldCorners);
                 var result = new Rect(
                               worldCorners[0].x,
                               worldCorners[0].y,
                               worldCorners[2].x - worldCorners[0].x,
                               worldCorners[2].y - worldCorners[0].y);
                 return result;
                                                             }
    /// <summary>
    /// Move failure: ends the drop and cancels the drag so Update hides the dragged label.
    /// </summary>
    private void droperr(int err)
    {
        droping=0;
        cloud.OnRenamingError-=droperr;
        cloud.OnRenamingSuccess-=dropok;
        dlgbox.errbox("Can't move, droperr error "+err.ToString());
        dropdir=-1;
        dragedfileid=-1;

    }
    /// <summary>
    /// Move success: refreshes softly and reselects the target directory and the moved file.
    /// </summary>
    private void dropok()
    {
        droping=0;
        cloud.OnRenamingError-=droperr;
        cloud.OnRenamingSuccess-=dropok;
        pleasesoftrefresh=true;
        pleaseselectdirid=dropdir;
        pleaseselectfileid=dragedfileid;
        dropdir=-1;
        dragedfileid=-1;
        getdirectory();
    }

    // Update is called once per frame
    void Update()
    {
        // The scroll icons copy the visibility of their scrollbars.
        filescrolliconvert.SetActive(filescrollbarvert.activeSelf);
        dirscrolliconvert.SetActive(dirscrollbarvert.activeSelf);

        for(int i=0;i<cloud.dis.Count;i++)
        {
            if(cloud.dis[i].shortname=="MeasureXYZ")
            {
                Debug.Log(cloud.dis.Count.ToString()+" "+i.ToString()+" "+cloud.dis[i].id.ToString()+" "+cloud.dis[i].gvi);
            }
        }

        // Releasing the mouse over a directory row found on an earlier frame sends the move;
        // releasing it anywhere else cancels the drag.
        if(Input.GetMouseButtonUp(0))
        {
            if(dropdir!=-1)
            {
    	        cloud.OnRenamingError+=droperr;
    	        cloud.OnRenamingSuccess+=dropok;
                droping=1;
                // A move is a rename that keeps the short name and stat and sets the target
                // directory's id as the new parent.
                if(cloud.rename(mainasi.userid,dragedfileid,cloud.dis[dragedfilepos].shortname,dropdir,cloud.dis[dragedfilepos].stat)<0)
                {
                    droping=0;
                    cloud.OnRenamingError-=droperr;
                    cloud.OnRenamingSuccess-=dropok;
                    dlgbox.errbox("Can't move, Update error");
                }                
            }
            else
                dragedfileid=-1;
        }
        // While dragging, each frame finds the directory row under the pointer, selects it as the
        // drop target and moves the label to the pointer.
        if(dragedfileid>=0 && droping==0)
        {
            dropdir=-1;
            //The position of the mouse (in pixel)
            for(int i=0;i<cloud.dis.Count;i++)
            {
                if((cloud.dis[i].stat&1)!=0 && cloud.dis[i].gvi!=null)
                {
                    RectTransform rectTransform;
                    rectTransform=cloud.dis[i].gvi.GetComponent<RectTransform>();
                    // The loop stops at the first matching directory in list order.
                    if (GetScreenCoordinates(rectTransform).Contains(Input.mousePosition))
                    {
                        dropdir=cloud.dis[i].id;
                        onclikdir(i,cloud.dis[i].id);
                        break;
                    }
                }
            }
            Vector2 pos=Input.mousePosition;
            
            dragged.SetActive(true);
            dragged.GetComponent<TMP_Text>().text=cloud.dis[dragedfilepos].shortname;
            // Anchors are fractions of the screen size. Example: pointer (960,540) on a 1920x1080
            // screen puts both anchors at (0.5,0.5).
            dragged.GetComponent<RectTransform>().anchorMin=new Vector2(pos.x/(float)Screen.width,pos.y/(float)Screen.height);
            dragged.GetComponent<RectTransform>().anchorMax=new Vector2(pos.x/(float)Screen.width,pos.y/(float)Screen.height);
        }
        else
            dragged.SetActive(false);


        // True when the selected directory (or file) is a read-only entry, which hides the buttons
        // that would change it.
        bool isxamples=(cloud.getposfromid(curdirectory)>=0 && (cloud.dis[cloud.getposfromid(curdirectory)].stat&(1<<30))!=0);
        bool isxamplesfile=(cloud.getposfromid(curfile)>=0 && (cloud.dis[cloud.getposfromid(curfile)].stat&(1<<30))!=0);
        if(thisissave)
        {
            saveif.gameObject.SetActive(true);
            openfiletitle.SetActive(false);
            savefiletitle.SetActive(true);
            // Save needs a real directory (not the root), a non-empty name, and neither the
            // directory nor the selected file being read-only.
            savebutton.SetActive(curdirectory>=0 && saveif.text.Length>0 && !isxamples && !isxamplesfile);
            openbutton.SetActive(false);
            deletebutton.SetActive(false);
            renamebutton.SetActive(false);
            importbutton.SetActive(false);
        }
        else
        {
            saveif.gameObject.SetActive(false);
            openfiletitle.SetActive(true);
            savefiletitle.SetActive(false);
            savebutton.SetActive(false);
            openbutton.SetActive(true);
            deletebutton.SetActive(!insetname && curfile>=0 && !isxamplesfile);
            renamebutton.SetActive(!insetname && curfile>=0 && !isxamplesfile);
            importbutton.SetActive(!insetname && curdirectory>=0 && !isxamples);
        }
        deletedirbutton.SetActive(!insetname && curdirectory>=0 && !isxamples);
        renamedirbutton.SetActive(!insetname && curdirectory>=0 && !isxamples);
        createdirbutton.SetActive(!insetname && (curdirectory>=0 || curdirectory==-2) && !isxamples);
        // Example: OnEnable sets 10, so getdirectory runs on the tenth frame on which no save is
        // in progress.
        if(pleasegetdirectory>0 && cloud.saving!=1)
        {
            if(--pleasegetdirectory==0)
                getdirectory();
        }
        // When both a soft and a full rebuild are pending, both run in the same frame, the soft
        // one first.
        if(pleasesoftpoupulate)
        {
            pleasesoftpoupulate=false;
            populatedirectories(true);
            populatefiles(true);            
        }
        if(pleasepopulate)
        {
            pleasepopulate=false;
            populatedirectories(false);
            populatefiles(false);            
        }
        if(pleasepopulatefiles)
        {
            pleasepopulatefiles=false;
            populatefiles(false);
        }
        // Reselection waits until both lists exist and the entry has a row; each pending id stays
        // set and is retried every frame until it can be applied.
        if(!pleasesoftpoupulate && filespopulated && dirpopulated)
        {
            if(pleaseselectfileid>=0)
            {
                int pos=cloud.getposfromid(pleaseselectfileid);
                if(pos>=0 && cloud.dis[pos].gvi!=null)
                {
                    int v=pleaseselectfileid;
                    pleaseselectfileid=-1;
                    setfilevisible(v);
                    onclikfile(0,v);
                }
            }
            if(pleaseselectdirid>=0)
            {
                int pos=cloud.getposfromid(pleaseselectdirid);
                if(pos>=0 && cloud.dis[pos].gvi!=null)
                {
                    int v=pleaseselectdirid;
                    pleaseselectdirid=-1;
                    setdirectoryvisible(v);
                    onclikdir(0,v);
                }
            }
        }
    }
    /// <summary>
    /// Loads the selected file from its owner's storage and returns to the main canvas; the main
    /// side gets the result through its own load handlers.
    /// </summary>
    public void onopen()
    {
        if(cloud.getposfromid(curfile)<0)
            return;
        mainasi2.fullcurrentopenfile=null;
        for(int i=0;i<cloud.dis.Count;i++)
        {
            if(cloud.dis[i].id==curfile)
            {
                // fullcurrentopenfile stays null for read-only (example) entries.
                if((cloud.dis[i].stat&(1<<30))==0)
                {
                    mainasi2.fullcurrentopenfile=cloud.dis[i].fullname;
                    break;
                }
            }
        }
        cloud.OnLoadingError+=mainasi2.OnLoadError;
    	cloud.OnLoadingSuccess+=mainasi2.OnLoadSuccess;
        int pos=cloud.getposfromid(curfile);

        // A negative return means loading never started, so the handlers are removed and the
        // browser stays open.
        if(cloud.load(cloud.dis[pos].owner,curfile)<0)
    	{
    	    cloud.OnLoadingError-=mainasi2.OnLoadError;
    	    cloud.OnLoadingSuccess-=mainasi2.OnLoadSuccess;
            dlgbox.errbox("Error in cloud.load");
            return;
        }
        mainasi2.pleaseupdatebuttons=2;
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);
        tobesaved=null;

    }
    /// <summary>
    /// Shows the inline name editor on the selected file's row and gives it focus; insetname hides
    /// the action buttons until a rename ends.
    /// </summary>
    public void onrename()
    {
        if(curfile>=0)
        {
            filemodelref filemodelref=cloud.dis[cloud.getposfromid(curfile)].gvi.GetComponent<filemodelref>();
            filemodelref.setname.gameObject.SetActive(true);
	        EventSystem.current.SetSelectedGameObject(filemodelref.setname.gameObject);
            insetname=true;
            filemodelref.setname.text=cloud.dis[cloud.getposfromid(curfile)].shortname;
        }
    }
    public void ondelerror(int err)
    {
        cloud.OnDeletingError-=ondelerror;
        cloud.OnDeletingSuccess-=ondelok;

        dlgbox.errbox("Can't delete, ondelerror error "+err.ToString());
    }
    public void ondelok()
    {
        cloud.OnDeletingError-=ondelerror;
        cloud.OnDeletingSuccess-=ondelok;
        pleasesoftrefresh=true;
        pleaseselectdirid=curdirectory;
        pleaseselectfileid=curfile;
        getdirectory();
    }
    /// <summary>
    /// Result 0 of the confirmation dialog is read as consent; any other value only unsubscribes
    /// this handler.
    /// </summary>
    public void deletedlgresult(int b)
    {
        dlgbox.OnDlgResult-=deletedlgresult;    
        if(b==0)
        {
            cloud.OnDeletingError+=ondelerror;
            cloud.OnDeletingSuccess+=ondelok;

            if(cloud.delete(login.loginid,curfile)<0)
            {
                cloud.OnDeletingError-=ondelerror;
                cloud.OnDeletingSuccess-=ondelok;
                dlgbox.errbox("Can't delete, deletedlgresult error");
            }

        }
    }
    public void deleteddirlgresult(int b)
    {
        dlgbox.OnDlgResult-=deleteddirlgresult;    
        if(b==0)
        {
            cloud.OnDeletingError+=ondelerror;
            cloud.OnDeletingSuccess+=ondelok;

            if(cloud.delete(login.loginid,curdirectory)<0)
            {
                cloud.OnDeletingError-=ondelerror;
                cloud.OnDeletingSuccess-=ondelok;
                dlgbox.errbox("Can't delete, deletedlgresult error");
            }

        }
    }
    /// <summary>
    /// Asks for confirmation; the delete itself runs in deletedlgresult.
    /// </summary>
    public void ondelete()
    {
        dlgbox.OnDlgResult+=deletedlgresult;    
        dlgbox.okcancelbox("Do you really want to delete "+cloud.dis[cloud.getposfromid(curfile)].fullname+" ?");
    }
    /// <summary>
    /// Clears the save name and plans a refresh 10 frames later unless cloud.getingdirectory is 1.
    /// </summary>
    public void OnEnable()
    {
        saveif.text="";
        if(cloud.getingdirectory!=1)
        {
            pleasegetdirectory=10;
        }
    }


    public void onrenamedir()
    {
        if(curdirectory>=0)
        {
            dirmodelref dirmodelref=cloud.dis[cloud.getposfromid(curdirectory)].gvi.GetComponent<dirmodelref>();
            dirmodelref.setname.gameObject.SetActive(true);
	        EventSystem.current.SetSelectedGameObject(dirmodelref.setname.gameObject);
            insetname=true;
            dirmodelref.setname.text=cloud.dis[cloud.getposfromid(curdirectory)].shortname;
        }
    }
 
 
    public void ondeletedir()
    {
        dlgbox.OnDlgResult+=deleteddirlgresult;    
        dlgbox.okcancelbox("Do you really want to delete this directory and all the contained files "+cloud.dis[cloud.getposfromid(curdirectory)].fullname+" ?");
    }
    /// <summary>
    /// Directory creation failed: leaves edit mode and reports the error code.
    /// </summary>
    private void creaerr(int err)
    {
        insetname=false;
        cloud.OnCreatingError-=creaerr;
        cloud.OnCreatingSuccess-=creaok;

        dlgbox.errbox("Can't create directory, creaerr error "+err.ToString());

    }
    /// <summary>
    /// Creation succeeded; the refresh is started 20 frames later through pleasegetdirectory rather
    /// than at once.
    /// </summary>
    private void creaok()
    {
        insetname=false;
        cloud.OnCreatingError-=creaerr;
        cloud.OnCreatingSuccess-=creaok;

        pleasesoftrefresh=true;
        pleaseselectdirid=curdirectory;
        pleaseselectfileid=curfile;
        pleasegetdirectory=20;

    }
    /// <summary>
    /// Creates a subdirectory of the selected directory (or of the root) with the first name not
    /// yet used, comparing full names without regard to case.
    /// </summary>
    public void onadddir()
    {
        cloud.OnCreatingError+=creaerr;
        cloud.OnCreatingSuccess+=creaok;
        if(curdirectory>=0 || curdirectory==-2)
        {
            string curdirname=curdirectory==-2?"":cloud.getnamefromid(curdirectory);
            int pos=0;
            string fullname;
            // Tries pos = 0, 1, 2, ... up to 999. Example: if "docs/new directory" and "docs/new
            // directory 1" already exist, the loop ends at pos 2 and the new directory is
            // "docs/new directory 2".
            do
            {
                int i=0;
                for(; i<cloud.dis.Count; i++)
                {
                    string tmpname=curdirectory==-2?"new directory":curdirname+"/"+"new directory";
                    if(pos>0)
                        tmpname=tmpname+" "+pos.ToString();
                    if(String.Compare(cloud.dis[i].fullname,tmpname,true)==0)
                        break;
                }
                if(i==cloud.dis.Count)
                    break;
                pos++;
            } while(pos<1000);
            // For the root, curdirname is empty, so the full name starts with "/".
            fullname=curdirname+"/"+"new directory";
            if(pos>0)
                fullname=fullname+" "+pos.ToString();

            if(cloud.createfile(fullname,mainasi.userid,1)<0)
            {
                cloud.OnCreatingError-=creaerr;
                cloud.OnCreatingSuccess-=creaok;
                dlgbox.errbox("Can't createdirectory, onadddir error");
            }
	    }
    } 
    public void onrefresh()
    {
        pleasesoftrefresh=true;
        getdirectory();
    }
    /// <summary>
    /// Import is offered only for a real directory; the import dialog receives its id.
    /// </summary>
    public void onimport()
    {
        if(curdirectory>=0)
        {
            import.importdlg(curdirectory);
        }
    }
    /// <summary>
    /// Overwrite confirmed (result 0): saves the compressed bytes to the existing path and returns
    /// to the main canvas.
    /// </summary>
    public void onnewmodifiedresult(int r)
    {
        dlgbox.OnDlgResult-=onnewmodifiedresult;
        if(r!=0)
            return;
        // The path is the selected directory's name, then "/", then the text typed in the save
        // field.
        string f=cloud.getnamefromid(curdirectory)+"/"+saveif.text;

        mainasi2.lastsaveasname=f;
        cloud.OnSavingSuccess+=mainasi2.OnSaveAsSuccess;
        cloud.OnSavingError+=mainasi2.OnSaveAsError;
        if(cloud.save(mainasi.userid,f,CompressString.StringCompressor.Compress(tobesaved),0)<0)
        {
            cloud.OnSavingSuccess-=mainasi2.OnSaveAsSuccess;
            cloud.OnSavingError-=mainasi2.OnSaveAsError;
            dlgbox.errbox("Error while saving in onnewmodifiedresult");
            return;
        }
        mainasi2.pleaseupdatebuttons=2;
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);

    }
    /// <summary>
    /// Saves tobesaved under the selected directory; an existing name is confirmed through
    /// onnewmodifiedresult first.
    /// </summary>
    public void onsave()
    {
        if(curdirectory>=0)
        {
            string f=cloud.getnamefromid(curdirectory)+"/"+saveif.text;
            // getidfromname returning anything but -1 means an entry with this full name already
            // exists.
            if(cloud.getidfromname(f)!=-1)
            {
                dlgbox.OnDlgResult+=onnewmodifiedresult;
                dlgbox.okcancelbox(asilanguage.gettranslation("File")+" "+f+" "+asilanguage.gettranslation("already exists. Overwrite?"));
            }
            else
            {
                mainasi2.lastsaveasname=f;
                cloud.OnSavingSuccess+=mainasi2.OnSaveAsSuccess;
                cloud.OnSavingError+=mainasi2.OnSaveAsError;
                if(cloud.save(mainasi.userid,f,CompressString.StringCompressor.Compress(tobesaved),0)<0)
                {
                    dlgbox.errbox("Error while saving in onsave");
                    cloud.OnSavingSuccess-=mainasi2.OnSaveAsSuccess;
                    cloud.OnSavingError-=mainasi2.OnSaveAsError;
                }
                mainasi2.pleaseupdatebuttons=2;
                maincanvas.SetActive(true);
                filebrowsercanvas.SetActive(false);
                // The browser is hidden at this point, so the countdown runs only when the browser
                // is enabled again, and OnEnable may set it back to 10.
                pleasegetdirectory=20;

            }
       }
    }
    /// <summary>
    /// Finds the entry with this id by linear search and scrolls the tree so its row is at the top.
    /// Returns -1 when the id is unknown, -2 when it has no row, and 0 otherwise.
    /// </summary>
    public int setdirectoryvisible(int id)
    {
        int pos=0;
        for(;pos<cloud.dis.Count;pos++)
        {
            if(cloud.dis[pos].id==id)
                break;
        }
        if(pos==cloud.dis.Count)
            return(-1);
        if(cloud.dis[pos].gvi==null)
            return(-2);

        RectTransform rectTransform;
        rectTransform=directoriescontent.GetComponent<RectTransform>();
        // Example: a row at y = -105 sets content y to 105 - 15 = 90, which puts the row's top
        // edge at the top of the content area.
        rectTransform.localPosition=new Vector2(rectTransform.localPosition.x,-cloud.dis[pos].gvi.transform.localPosition.y-15);
        return(0);
    }
    /// <summary>
    /// File list version of setdirectoryvisible, with the same return codes and the same scroll
    /// rule.
    /// </summary>
    public int setfilevisible(int id)
    {
        int pos=0;
        for(;pos<cloud.dis.Count;pos++)
        {
            if(cloud.dis[pos].id==id)
                break;
        }
        if(pos==cloud.dis.Count)
            return(-1);
        if(cloud.dis[pos].gvi==null)
            return(-2);

        RectTransform rectTransform;
        rectTransform=filescontent.GetComponent<RectTransform>();
        rectTransform.localPosition=new Vector2(rectTransform.localPosition.x,-cloud.dis[pos].gvi.transform.localPosition.y-15);
        return(0);
    }
}
