/*
 * Manages the objects of an asi machine, each kept twice: as text lines in txt tagged "___N" with
 * the object's list index, and as an instance in asiobjs whose native state block sits at the same
 * index in the parallel lists acodata and acodatasize. AddObject imports one or more objects from
 * an .aso text or a signed binary container, rewrites their index tags to fresh numbers, creates
 * each instance through addobject and restores its saved state; deleteobject reverses this and
 * shifts higher tags down by one. loadasifile rebuilds every object from a text file plus a
 * matching .bin state file. Run and stop mode reset the shared buffers and call per-object init
 * hooks, and the remaining helpers read positions, sizes and connection points through numbered
 * properties and decode the scale bits packed in a modifier word.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UITextMesh = TMPro.TextMeshProUGUI;
using System.Runtime.InteropServices;
using System.Text;

namespace lorvenor
{
public partial class asi
{
    /// <summary>
    /// Imports objects from objectfile, or from objectbuff when objectfile is null, appending them
    /// after the current ones. The input is either plain object text or, when it starts with
    /// AUTOMSIMFILESIGN, a binary container holding one or more records of group number, state
    /// bytes and embedded text. Each new index goes into num and nadded counts them. Returns false
    /// when the object limit is reached, the input can't be read or a class is unknown; an empty
    /// container returns true with nadded 0.
    /// </summary>
    public bool AddObject(string objectfile,ref byte[] objectbuff, ref List<uint> num,ref uint nadded,bool dontaddextrafolder,bool putinafreeplace,bool dontchangepos=false,bool pleasepushundo=false)
    {
        // The undo snapshot is taken before anything changes, so undoing restores the state from
        // before the import.
        if(pleasepushundo)
        {
            pushundo(save(-2));
        }
        uint todo = 0;
        nadded = 0;
        int where = 0;
        int end;
        // New objects take indices from the current count upward; orgnum keeps that first index so
        // the free-place search later checks only the objects that were already present.
        uint objnum=(uint)GetObjectNumber();
        uint orgnum = objnum;

        string fname = "";
        if(objnum==MAXASIOBJECT) return false;
        byte[] buff;
        try
        {
            buff=(objectfile==null ? objectbuff : System.IO.File.ReadAllBytes(objectfile));

        }
        catch(Exception e)
        {
            return false;
        }
        end = buff.Length;

        byte[] headsign = new byte[AUTOMSIMFILESIGN.Length];

        byte[] extracode=null;
        byte[] extracodeblocks = null;
        uint extracodeblockssize = 0;
        uint extracodesize = 0;

        int groupnumber = -1;
      
        List<uint>[] grouparray = new List<uint>[MAXASIOBJECT];

        int datapos=0;
        bool prepend = false; // object prepending false normally
        // The signature is followed by one carriage return byte, skipped by the +1, and then a
        // 4-byte version.
        Array.Copy(buff, datapos, headsign, 0, AUTOMSIMFILESIGN.Length); datapos += (AUTOMSIMFILESIGN.Length+1); // +1 is for carriage return byte
        int i;
        // i reaches the signature length only when every byte matched; any mismatch treats the
        // whole input as plain text.
        for(i=0;i<AUTOMSIMFILESIGN.Length;i++)
        {
            if(headsign[i]!=AUTOMSIMFILESIGN[i])break;
        }
        uint fileversion=0;
        while(true)
        {
            // The first pass over a signed buffer, and every later record, takes the binary
            // branch; prepend is set only when a record leaves bytes beyond where.
            if(prepend || i==AUTOMSIMFILESIGN.Length)
            {
                if(!prepend)
                {
                    // The version and the lists asn and asr are set only once per call, so later
                    // records reuse the version read from the header.
                    fileversion = BitConverter.ToUInt32(buff,datapos); datapos += 4;
                    asn=new List<int>();
                    asr=new List<int>();
                }

                groupnumber = -1;
                // A header with nothing after it counts as an empty file and succeeds without
                // adding anything.
                if(datapos==buff.Length) // if empty file
                {
                    nadded=0;
                    return true;
                }

                // Older versions carry no group field; -1 means the object joins no group.
                if(fileversion>=AUTOMSIMFILEVERSION){ groupnumber = BitConverter.ToInt32(buff,datapos); datapos += 4; }
                extracodeblockssize = BitConverter.ToUInt32(buff,datapos); datapos += 4;
                if(extracodeblockssize>0)
                {
                    extracodeblocks = new byte[extracodeblockssize];
                    Array.Copy(buff, datapos, extracodeblocks, 0, (int)extracodeblockssize);
                    datapos += (int)extracodeblockssize;
                    int datapos2 = datapos;
                    // After the code blocks an optional marker introduces the state block: 4-byte
                    // marker, 4-byte size, then size bytes. datapos2 moves past all three only
                    // when the marker is present, so without it the 4 bytes read as marker are not
                    // consumed. Example: extracodesize 40 moves datapos2 by 48.
                    uint id1 = BitConverter.ToUInt32(buff,datapos); datapos += 4;
                    if(id1==0x12345678)
                    {
                        extracodesize = BitConverter.ToUInt32(buff,datapos); datapos+=4;
                        extracode=new byte[extracodesize];
                        Array.Copy(buff,datapos,extracode,0,(int)extracodesize); datapos+=(int)extracodesize;
                        datapos2+= ((int)extracodesize + 8);
                    }
                    datapos=datapos2;
                }
            
                fname=Path.GetTempPath() + "AGN7ASO.ASO";
                
                byte[] ext = new byte[0];
                // From this version on the embedded text is length-prefixed, so further records
                // can follow it; older files take the whole remainder as text, which leaves where
                // equal to end and ends the loop after one record.
                if(fileversion>=28673)
                {
                    uint extsize = BitConverter.ToUInt32(buff,datapos); datapos+=4;
                    for(uint t=0;t<extsize;t++){byte c=buff[datapos++]; Array.Resize(ref ext,ext.Length+1);ext[ext.Length-1]=c;}
                }
                else
                {
                    while(datapos<buff.Length){byte c=buff[datapos++]; Array.Resize(ref ext,ext.Length+1);ext[ext.Length-1]=c;}
                }
                
                where=datapos;

                if(where==-1) return false;
                try
                {
                    System.IO.File.WriteAllBytes(fname,ext); // write the .aso file joined to a temp file
                }
                catch(Exception e)
                {
                    return false;
                }
                // Writing the text to a temp file lets the same ReadAllLines path below serve both
                // kinds of input; objectfile now points at that file.
                objectfile=fname;
            }
            else //base file
            {
                where=end;
                // Plain text input is a single record covering the whole buffer, so where equals
                // end and no second pass happens.
                datapos=0;
            }

            try
            {
              
                // Buffer text is split on CRLF only, while a file goes through ReadAllLines, which
                // also accepts a bare LF.
                string []sat=(objectfile==null ? Encoding.UTF8.GetString(objectbuff).Split(new string[]{"\r\n"},StringSplitOptions.None) : System.IO.File.ReadAllLines(objectfile));
                atxt = sat.ToList();
            }
            catch(Exception e)
            {
                 return false;
            }
            // The temp file is deleted once read; fname stays set, so each later record writes and
            // deletes the same path.
            if(fname.Length>0)System.IO.File.Delete(fname);

            for(uint t=0;t<atxt.Count;t++)
            {
                string s=atxt[(int)t];
                // Header count lines are dropped from the imported text. t-- on the unsigned index
                // wraps when t is 0 and the loop's t++ brings it back to 0, so the line that
                // slides into the removed slot is still checked.
                if(s.Length>=21 && s.Substring(0,21)== "//ASIHEADER:NOBJECTS=")
                {
                    atxt.RemoveAt((int)t);
                    t--;
                }

                // renumber local variables
                int iu=s.IndexOf("___");
                // Each "___" followed by a digit has its digits replaced by "$", turning old
                // indices into placeholders; a "___" not followed by a digit ends the scan for
                // that line. Example: "X___12.y" becomes "X___$.y".
                if(iu>=0 && iu<s.Length-3 && (s[iu+3] <'0' || s[iu+3]>'9'))
                {
                    iu=-1;
                }
                while(iu>=0)
                {
                    uint ju;
                    for(ju=4;iu+ju<s.Length && (s[iu+(int)ju] >='0' && s[iu+(int)ju]<=0x9);ju++){}
                    s=s.Substring(0,iu+3)+"$"+s.Substring(iu+(int)ju);
                    atxt[(int)t]=s;
                    iu=s.IndexOf("___$");
                    if(iu>=0)
                    {
                        if(s[iu+3] <'0' || s[iu+3]>'9')
                        {
                            iu=-1;
                        }
                    }
                }
            }
                

            // txt is copied so it can be put back if creating the instance fails after the
            // renumbered lines were appended.
            List<string> origtext = new List<string>();
            for(int n=0;n<txt.Count;n++)
            {
                origtext.Add(txt[n]);
            }

            for(uint t=0;t<atxt.Count;t++)
            {
                string s=atxt[(int)t];
                // Each "___$" placeholder gets objnum, and the line is appended to txt once no
                // placeholder is left, so only lines containing "___" reach txt. Example with
                // objnum 7: "X___$.y" becomes "X___7.y".
                int v=s.IndexOf("___");
                while(v!=-1)
                {
                    string s2=s.Substring(0,v+3);
                    string s3=objnum.ToString();
                    string s4=s.Substring(v+4);
                    while(s4.Length>0 && (s4[0] >='0' && s4[0]<='9')) s4=s4.Substring(1);
                    s=s2+s3+s4;
                    v=s.IndexOf("___$");
                    if(v==-1) txt.Add(s);
                }
            }
            
            SetObjectNumber(objnum+1);
            num.Add(objnum);

            nadded++;

            addedobjects[todo++]=objnum;
           
           
            // The ACO value names the library class to instantiate; it is looked up in txt, so the
            // renumbered lines must already be appended.
            string searchkey = "//ASIITEM___"+ objnum.ToString() + ":ACO=";
            string acofile=getvalue(searchkey);
            if(acofile==null || acofile.Length==0)
            {
                // Without a class name the index is taken back out of addedobjects, while num and
                // nadded keep it.
                todo--;
                Debug.LogError("null acofile name found");
            }
            else
            {
                // objcount is the index the new instance will get: the list length before
                // addobject appends.
                uint objcount=(uint)asiobjs.Count;
                
                int lr=addobject(acofile);
                if(lr <0)
                {
                    // On an unknown class the text is rolled back to its state before this record
                    // and the call fails.
                    txt=origtext;
                    return false;
                }

                uint co = (uint)acodata.Count;
                if(acodata[(int)objcount]!=IntPtr.Zero)
                {
                    if(extracodesize!=0)
                    {
                        // Saved state is copied into the native block only up to the smaller of
                        // the two sizes. Example: 120 saved bytes into an 80-byte block copies 80.
                        uint size = (uint)Mathf.Min(extracodesize,acodatasize[(int)objcount]);
                        if(size>0)
                        {
                            Marshal.Copy(extracode,0,acodata[(int)objcount],(int)size);
                            asiobjs[(int)objcount].validatedata___(false);
                            SelectThisObject(objcount, 0,false);
                        }
                    }
                    asiobjs[(int)objnum].setexternals___(objnum);
                    asiobjs[(int)objcount].afterloadinit___();
                
                    // Group numbers index grouparray, local to this call, so members from several
                    // records of one import join the same list; a group's list is added to the
                    // shared grouplist with its first member.
                    if(groupnumber != -1)
                    {
                        if(grouparray[groupnumber] == null)
                        {
                            grouparray[groupnumber] = new List<uint>{objcount};
                            grouplist.Add(grouparray[groupnumber]);
                        }
                        else
                        {
                            grouparray[groupnumber].Add(objcount);
                        }
                    }

                }
            }

            // Bytes past this record's text hold another record; the object number is read again
            // because addobject has grown the list, and the loop restarts at where.
            if(where < end)
            {
                objnum = (uint)GetObjectNumber();
                if(objnum == MAXASIOBJECT) return false;
                datapos = where;
                prepend = true; // we need to read the prepended file
                continue;
            }

            break;
        }

        // Nothing was created, so there is nothing to place or select.
        if(todo==0) return true; //skip for empty file

        // Shifts the added objects so the smallest x and y among them become 0, keeping their
        // layout. Example: objects at (12,7) and (15,3) move to (0,4) and (3,0). The third value
        // read is the rotation word and is written back unchanged.
        if(!dontchangepos) // reposition the objects to avoid overlappings
        {
            int mindx=0,mindy=0,mindz=0;
            int minix=0,miniy=0;
            int minz=0;
            GetObjectPos((int)(addedobjects[0]), ref mindx, ref mindy, ref minz);
            for(uint t=1;t<todo;t++)
            {
                GetObjectPos((int)(addedobjects[t]), ref minix, ref miniy, ref minz);
                if(minix<mindx) mindx=minix;
                if(miniy<mindy) mindy=miniy;
            }
            for(uint t=0;t<todo;t++)
            {
                GetObjectPos((int)(addedobjects[t]), ref minix, ref miniy, ref minz);
                minix-=mindx;
                miniy-=mindy;
                SetObjectPos(addedobjects[t],minix,miniy,minz);
            }

            int xshift=0,yshift=0;

            // Takes the bounding box of the added objects, with sizes divided by 10 before being
            // added to positions, then moves it diagonally one step at a time until it overlaps
            // none of the orgnum objects present before the import. Example: a box blocked at
            // offsets 0 and 1 but free at 2 shifts by 2 on both axes.
            if(putinafreeplace) // find a free place
            {
                int ax=0,ay=0;
                int minx=0,miny=0;

                GetObjectPos((int)(addedobjects[0]), ref ax, ref ay, ref minz);
                uint swidth = 0, sheight=0;
                GetObjectSize((int)(addedobjects[0]), ref swidth, ref sheight);
                swidth=swidth/10;
                sheight=sheight/10;
                mindx=ax;
                mindy=ay;
                minx=mindx+(int)swidth;
                miny=mindy+(int)sheight;
                for(uint t=1;t<todo;t++)
                {
                    GetObjectPos((int)(addedobjects[t]), ref ax, ref ay, ref minz);
                    if(ax<mindx) mindx=ax;
                    if(ay<mindy) mindy=ay;
                    GetObjectSize((int)(addedobjects[t]), ref swidth, ref sheight);
                    swidth=swidth/10;
                    sheight=sheight/10;
                    if(ax+swidth>minx) minx=ax+(int)swidth;
                    if(ay+sheight>miny) miny=ay+(int)sheight;
                }
                
                while(true) // find a free place
                {
                        
                    Rect r=new Rect(mindx+xshift,mindy+yshift,minx-mindx,miny-mindy);
                    uint num2=orgnum;
                    uint i2=0;
                    // Stops at the first earlier object that overlaps; reaching num2 means the
                    // spot is free.
                    while(i2<num2)
                    {
                        int ax2=0;
                        int ay2=0;
                        GetObjectPos((int)(i2), ref ax2, ref ay2, ref minz);
                        uint width2=0;
                        uint height2=0;
                        GetObjectSize((int)(i2), ref width2, ref height2);
                        width2=width2/10;
                        height2=height2/10;
                        Rect r2=new Rect(ax2,ay2,(int)width2,(int)height2);
                        if(r2.left<r.left+r.right && r.left<r2.left+r2.right && r2.top<r.top+r.bottom && r.top<r2.top+r2.bottom) break; // both hold x, y, width, height
                        i2++;
                    }
                        
                    if(i2==num2)
                    {
                        break;
                    }
                    xshift+=1;
                    yshift+=1;
                }

                for(uint t=0;t<todo;t++)
                {
                    GetObjectPos((int)(addedobjects[t]), ref ax, ref ay, ref minz);
                    ax+=xshift;
                    ay+=yshift;
                    SetObjectPos(addedobjects[t],ax,ay,minz);
                }
            }
        }

        // The current selection is saved into selectedobject and cleared, so the added objects can
        // be toggled without losing it; it is restored afterwards.
        uint selnum=0;
        uint nobjects=(uint)GetObjectNumber();
        for(uint t=0;t<nobjects;t++)
        {
            if(IsSelectedObject(t))
            {
                selectedobject[selnum++]=t;
                SelectThisObject(t,0,false); // deselect selected objects
            }
        }

        
        // asi_static objects are selected and then every added object is deselected, so all added
        // objects end unselected.
        for(uint t=0;t<todo;t++)
        {
            if(asiobjs[(int)addedobjects[t]].GetType()==typeof(asi_static))
            {
                SelectThisObject(addedobjects[t],1,false);
            }
        }
        for(uint t=0;t<todo;t++)
        {
            SelectThisObject(addedobjects[t], 0,false);
        }

        for(uint t=0;t<selnum;t++)
        {
            SelectThisObject(selectedobject[t],1,false);
        }

        // init___ runs last, once state, position and selection are settled.
        for(uint t=0;t<todo;t++)
        {
            asiobjs[(int)addedobjects[t]].init___();
        }
        
        return true;
    }

/// <summary>
/// Creates an instance of the library class whose txtname equals the lowercased classname, appends
/// it to asiobjs, and appends the native block pointer and size from dllinit___ to acodata and
/// acodatasize, keeping the three lists aligned by index. Returns the new index, -1 with a log
/// entry for an unknown name, or 0 without creating anything when the entry's classtype is void.
/// </summary>
public int addobject(string classname)
{
    string lowername=classname.ToLower();
    int i=0;
    for(i=0;i<libasiobjs.Length;i++)
    {
        if(lowername==libasiobjs[i].txtname)
        {
            if(libasiobjs[i].classtype==typeof(void))
                return 0;
            asiobjs.Add((asiobj)Activator.CreateInstance(libasiobjs[i].classtype));
            break;
        }
    }
    if(i==libasiobjs.Length)
    {
        Debug.LogError("unknown " + classname +"");
        return -1;
    }
   
    uint len=0;
    acodata.Add(asiobjs[(int)(asiobjs.Count-1)].dllinit___(this,ref len));
    acodatasize.Add(len);
    return asiobjs.Count-1;
}

/// <summary>
/// Loads an .aso from file or buffer with repositioning on, no free-place search and no undo entry;
/// the result is discarded.
/// </summary>
public void startup(string asofilename, ref byte[] asobuff)
{
    List<uint> added = new List<uint>();
    uint nadded = 0;
    AddObject(asofilename, ref asobuff, ref added, ref nadded, false, false, false, false);
}

/// <summary>
/// Removes object num: deselects it, deletes its text between the BEGINOBJECT and ENDOBJECT marker
/// lines, destroys its linked Unity object, releases its native state and drops it from the three
/// lists. When either marker is missing it returns false with only the deselection done.
/// </summary>
public unsafe bool deleteobject(uint num)
{
    SelectThisObject(num,0,true);
  
    int i;

	int a=-1;
    int b=-1;

    string startdel="//ASIITEM:BEGINOBJECT___"+num.ToString();
    string enddel="//ASIITEM:ENDOBJECT___"+num.ToString();

    // The scan stops as soon as both markers are found.
    for(i=0;i<txt.Count && (a==-1 || b==-1);i++)
    {
		if(txt[i]==startdel)
		{
			a=i;
		}
		if(txt[i]==enddel)
		{
			b=i;
		}
	}
    if(b==-1 || a==-1) return false;

    if(asiobjs[(int)num].linkedo != null)
    {
        UnityEngine.Object.Destroy(asiobjs[(int)num].linkedo);
    }
 
    // Removing from b down to a keeps the lower indices valid during deletion.
    for(i=b;i>=a;i--)
    {
        txt.RemoveAt(i);
    }

    // Every "___N" tag with N above num drops by one so tags keep matching list positions after
    // RemoveAt. Example: deleting object 2 turns "___4" into "___3" and leaves "___1". A line's
    // scan stops at the first "___" not followed by a digit.
    for(i=0;i<txt.Count;i++)
    {
        string t=txt[i];
        int v=t.IndexOf("___");
        while(t.Length > v+3 && (v>=0 && (t[v+3] >='0' && t[v+3]<='9')))
        {
            int n=1;
            while(t.Length>v+3+n && (t[v+3+n] >='0' && t[v+3+n]<='9')) n++;
            uint index=0;
            uint.TryParse(t.Substring(v+3,n),out index);
            if(index>num)
            {
                string restofit=t.Substring(v+3+n);
                t=t.Substring(0,v+3);
                t=t+(index-1).ToString()+restofit;
                txt[i]=t;
                v=t.IndexOf("___",v+3);
            }
            else
            {
                v=t.IndexOf("___",v+3);
            }
        }
	}

	// Native data is released before the entries are removed, while the pointer is still at hand.
	asiobjs[(int)num].dlluninit___(acodata[(int)num]);
	acodata[(int)num]=IntPtr.Zero;
	asiobjs[(int)num]=null;
	asiobjs.RemoveAt((int)num);
	acodata.RemoveAt((int)num);
	acodatasize.RemoveAt((int)num);
    return true;
}

/// <summary>
/// Returns the rest of the first txt line that starts with key, "" when the line equals key, or
/// null when no line matches.
/// </summary>
string getvalue(string key)
{
    
    for(int i=0;i<txt.Count;i++)
    {
        if(key.Length<= txt[i].Length && key==txt[i].Substring(0,key.Length))
        {
            return txt[i].Substring(key.Length);
        }
    }
    return null;
}
/// <summary>
/// A missing key leaves n untouched; an unparsable value sets n to 0, as int.TryParse writes 0 on
/// failure. Returns the raw string.
/// </summary>
string getintvalue(string key, ref int n)
{
    string val = getvalue(key);
    if(val==null) return null;
    int.TryParse(val, out n);
    return val;
}

/// <summary>
/// Releases every native block and zeroes its pointer but keeps the list entries; loadallaco clears
/// them right after.
/// </summary>
void freeallaco()
{
    int n=asiobjs.Count;
    for(int i=0;i<n;i++)
    {
        asiobjs[i].dlluninit___(acodata[i]);
        acodata[i]=IntPtr.Zero;
	}
}

/// <summary>
/// Rebuilds all instances from the NOBJECTS header and the per-index ACO lines in txt; a missing
/// header means zero objects. An index with no ACO line is skipped, so later objects take lower
/// positions. Returns -1 on an unknown class, leaving the lists partly filled.
/// </summary>
int loadallaco()
{
	int asiobjs_count = 0;
	getintvalue("//ASIHEADER:NOBJECTS=", ref asiobjs_count);
	freeallaco();
	asiobjs.Clear(); acodata.Clear(); acodatasize.Clear();

	for(int i=0;i<asiobjs_count;i++)
    {
		string searchkey = "//ASIITEM___"+ i.ToString() + ":ACO=";
		
        string acofile=getvalue(searchkey);
        if(acofile!=null)
        {
            if(addobject(acofile)<0) return -1;
        }
		
	}
	return 0;
}
/// <summary>
/// Loads a project: text into txt, instances through loadallaco, then native state from the .bin
/// beside it. The .bin name cuts the file name at its first dot: "/x/plant.v2.asi" gives
/// "/x/plant.bin". Any exception while reading the .bin, a missing file included, is caught and the
/// load still returns true.
/// </summary>
unsafe bool loadasifile(string name)
{
    int groupnumber=0;

    try{
        string[] sat=System.IO.File.ReadAllLines(name);
        txt=sat.ToList();
    }
    catch(Exception e)
    {
        return false;
    }
    
    List<uint>[] grouparray = new List<uint>[MAXASIOBJECT];
    if(loadallaco()<0) return false;

    string binname=name;
    int points=binname.IndexOf('.', binname.Length - Path.GetFileName(binname).Length);
    if(points>=0) binname=binname.Substring(0,points);
    binname+=".bin";
    try
    {
        uint fileversion=28673;
        byte[] filedata = System.IO.File.ReadAllBytes(binname);
        // validate that the .bin is an asi file
        
        string b = AUTOMSIMFILESIGN;
        int pos=0;
        int l;
        for(l=0;l<b.Length;l++)
        {
            if(b[l]!=filedata[pos++])
                break;
        }
        // A .bin without the signature is read from offset 0 and treated as version 28673.
        if(l<b.Length){ pos=0; }else{ pos+=1; fileversion=BitConverter.ToUInt32(filedata,pos);pos+=4;}
        
        groupnumber=-1;
        int lim = GetObjectNumber();
        for(int i=0;i<lim;i++)
        {
            if(fileversion>=AUTOMSIMFILEVERSION){ groupnumber = BitConverter.ToInt32(filedata,pos); pos += 4; }
            // Objects without a native block have no size or state stored beyond the group field.
            if(acodatasize[i]>0)
            {
                uint datasize=BitConverter.ToUInt32(filedata,pos);pos+=4;
                // Stored state larger than the block: only the block size is copied and the rest
                // skipped; otherwise exactly datasize bytes are copied. Example: 100 stored bytes
                // into a 64-byte block copies 64 and moves pos by 100.
                if(acodata[i]!=(IntPtr)0 && datasize>acodatasize[i])
                {
                    byte *p2=(byte *)(void *)(IntPtr)acodata[i];
                    int i2=0; // using memcopy from filedata intostructure was trashing all data!!
                    for(i2=0;i2<acodatasize[i];i2++)
                    {
                        *((byte *)((IntPtr)p2+i2))=filedata[pos+i2];
                    }
                    asiobjs[i].validatedata___(false);
                    pos+=(int)acodatasize[i];
                    for(i2=(int)acodatasize[i];i2<datasize;i2++)
                    {
                        pos++;
                    }
                }
                else if(acodata[i]!=IntPtr.Zero)
                {
                    Marshal.Copy(filedata,pos,acodata[i],(int)datasize);
                    asiobjs[i].validatedata___(false);
                    pos+=(int)datasize;
                }
                else
                {
                    pos+=(int)datasize;
                }
                // load___ reads any extra data following the state and advances pos; a negative
                // result aborts the load with false.
                if( acodata[i] != IntPtr.Zero && asiobjs[i].load___(filedata,ref pos)<0)
                {
                    return false;
                }
        
                asiobjs[i].afterloadinit___();

                if(groupnumber != -1)
                {
                    if(grouparray[groupnumber] == null)
                    {
                        grouparray[groupnumber] = new List<uint>{(uint)i};
                        grouplist.Add(grouparray[groupnumber]);
                    }
                    else
                    {
                        grouparray[groupnumber].Add((uint)i);
                    }
                }
            }
        }
    }
    catch(Exception e)
    {
        
    }

    return true;
}
/// <summary>
/// Environment.TickCount is milliseconds since system start; cast to uint it wraps about every 49.7
/// days, and differences taken in uint stay correct across the wrap.
/// </summary>
public static uint GetTickCount()
{
    return (uint)Environment.TickCount;
}

/// <summary>
/// Clears both sets of exchange buffers, plain and _e, with their read positions, phase counters
/// and pending-modification flags, back to the starting state.
/// </summary>
public void reserdlgbuffers()
{
    yphase_e=0;
    yphase=0;

	tovaldalor=null;
	tovaldalorpos=0;

    tovaldalor_e=null;
	tovaldalorpos_e=0;

    tovaldalorfast_e=null;
	tovaldalorfastpos_e=0;

    fromvaldalor=null;
	fromvaldalorpos=0;

    fromvaldalor_e=null;
    fromvaldalorpos_e=0;

	ydynmodifrequired=0;
    ydynmodifrequired_e=0;
}

/// <summary>
/// Enters run mode: buffers are reset before objects are initialized, then both initvaldalor calls
/// run and each object's initvd___. dwLastRun records the tick count at entry. Always returns true.
/// </summary>
public bool gotorunmode()
{
	setmodified(true,true);
    reserdlgbuffers();
	
	asiinit(-1);

	runing=true;

    if(initvaldalor_e(0) < 0)  // if the dll haven't implemented wit own library, it's inity is empty and the initvaldalor() must be called...
    {
        yphase_e=4;
    }
    if(initvaldalor(0) < 0)
    {
        yphase=4;
    }
    gpleaseredraw=20;
    
    int n=asiobjs.Count;
    
    for(int i=0;i<n;i++)
    {
        asiobjs[i].initvd___();
    }

    dwLastRun= GetTickCount();
    return true;
}

/// <summary>
/// Leaves run mode: buffers reset, each object's uninitvd___ runs, and the connection map and list
/// are replaced by empty ones with capacity 1024, discarding the connections recorded while
/// running.
/// </summary>
public bool gotostopmode()
{
    reserdlgbuffers();

    setmodified(true,false);

    int n=asiobjs.Count;
    for(int i=0;i<n;i++)
    {
        asiobjs[i].uninitvd___();
    }

    runing=false;

    gpleaseredraw=20;
    asimatrix = new Dictionary<ulong, asimatrixitem>(1024);
    asimatrixconnexions = new List<asimatrixconnexion>(1024);

    return true;
}

/// <summary>
/// Initializes every object when num is -1, otherwise only object num, and flags each for a
/// refresh.
/// </summary>
bool asiinit(int num)
{
	if(num==-1)
    { //all
    	uint n=(uint)GetObjectNumber();
        for(uint i=0;i<n;i++)
        {
			asiobjs[(int)i].init___();
            asiobjs[(int)i].d2dmiscneedrefresh = 1;
		}
	}
	else 
    { // just one object
		asiobjs[num].init___();
        asiobjs[num].d2dmiscneedrefresh = 1;
	}
	return true;
}

/// <summary>
/// Reads properties 5, 6 and 4 into x, y and rotation. All three are zeroed first, and the first
/// missing property returns false leaving later outputs 0. x and y must be boxed int for the
/// unboxing cast; rotation goes through Convert.ToInt32 and accepts any numeric type. The rotation
/// value is the modifier word: low two bits give the quarter turn, higher bits the scales read by
/// getscalex and getscaley.
/// </summary>
public bool GetObjectPos(int o, ref int x, ref int y, ref int rotation)
{
    x=0;
    y=0;
    rotation=0;

    object j=null;
    asiobjs[o].getproperties___(5, ref j);
    if(j==null) 
    { 
        return false;
    }
    x = (int)(j);
    asiobjs[o].getproperties___(6, ref j);
    if(j==null) 
    { 
        return false;
    }
    y = (int)(j);
    asiobjs[o].getproperties___(4, ref j);

    if(j==null) 
    {
        return false;
    }
    rotation = Convert.ToInt32(j);
    return true;
}

/// <summary>
/// Reads properties 0 and 1 as boxed uint; on failure the outputs keep the caller's values. Callers
/// divide these sizes by 10 before using them with positions.
/// </summary>
public bool GetObjectSize(int o, ref uint dx, ref uint dy)
{
    object j=null;
    asiobjs[o].getproperties___(0, ref j);
    if(j==null) return false;

    dx = (uint)(j);

    asiobjs[o].getproperties___(1, ref j);
    if(j==null) return false;

    dy = (uint)(j);

    return true; 
}

/// <summary>
/// The count is also the next free index, as indices run from 0 to count-1.
/// </summary>
public int GetObjectNumber()
{  
    return asiobjs.Count;
}

/// <summary>
/// Reads the x scale from bits 3 upward, masked by ASI_SCALEX_MASK, as sign and magnitude: bit 7
/// set means negative. Example: field 0x85 gives -5, 0x05 gives 5.
/// </summary>
public static int getscalex(int modifier)
{
	// we are contracting'ing the int here to turn it in a signed char within the 0-127...

    int scale = (int)((modifier >> 3) & asi.ASI_SCALEX_MASK); 

	if((scale&128)!=0) scale=-(scale&127);
		
	return scale;
}
/// <summary>
/// The y scale is the byte at bits 11 to 18 with the same sign-and-magnitude rule. Example: 0x82
/// gives -2.
/// </summary>
public static int getscaley(int modifier)
{
    int scale = ((modifier >> 11) & 255);

    if((scale&128) != 0) scale=-(scale&127);

    return scale;
}

/// <summary>
/// Char overload with the same arithmetic as scale(int, int) below.
/// </summary>
int scale(int val, char scale)
{
	int d=1;
	// we are contracting'ing the int here to turn it in a signed char within the 0-127...
	if(scale==0) return val;
	int sc=scale;

	if((sc&128)!=0) sc=-(sc&127);
	if(sc>0)
	{
		if(sc >=asi.MAXFUTUREVALUES)
		{
			d= sc - 63;
		}
		else
		{
			return val / (sc + 1);
		}
	}
	else // sc<0
	{
		if(sc <= asi.ASI_SCALE_MINUSONE)
		{
			d= sc + 63;
		}
		else
		{
			return val / (sc - 1);
		}
	}

	val*=d;

	return val;
}
/// <summary>
/// Applies a sign-and-magnitude scale code: 0 keeps val; positive codes below MAXFUTUREVALUES
/// divide by code+1, higher ones multiply by code-63; negative codes above ASI_SCALE_MINUSONE
/// divide by code-1, which also flips the sign, the rest multiply by code+63. Example: code 3 in
/// the dividing branch turns 12 into 3. Division truncates toward zero.
/// </summary>
public int scale(int val, int scale)
{
    int d=1;
    // we are contracting'ing the int here to turn it in a signed char within the 0-127...
    if(scale==0) return val;
    int sc=scale;

    if((sc&128)!=0) sc=-(sc&127);
    if(sc>0)
    {
        if(sc >=asi.MAXFUTUREVALUES)
        {
            d= sc - 63;
        }
        else
        {
            return val / (sc + 1);
        }
    }
    else // sc<0
    {
        if(sc <= asi.ASI_SCALE_MINUSONE)
        {
            d= sc + 63;
        }
        else
        {
            return val / (sc - 1);
        }
    }

    val*=d;

    return val;
}

/// <summary>
/// Scales a point by the modifier's x and y scales, then rotates it by the low two bits in quarter
/// turns, adding dx or dy so the result stays in the box's positive range. Example: (2,5) in a 10
/// by 20 box gives (15,2) for 1, (8,15) for 2 and (5,8) for 3.
/// </summary>
private void rotatepoint_(uint modifier,ref int x1, ref int y1, uint dx,uint dy)
{
    int sx = getscalex ((int)modifier);
    int sy = getscaley ((int)modifier);

    if(sx!=0) x1=scale(x1,sx);
    if(sy!=0) y1=scale(y1,sy);

    int temp;
	switch(modifier&3)
    {
		case 0:
			return;
		case 1:
			temp=x1;
			x1= -y1;
			y1=temp;
			x1+=(int)dy;
			return ;
		case 2:
			x1= -x1;
			y1= -y1;
			x1+=(int)dx;
            y1+=(int)dy;
			return ;
		case 3:
			temp=x1;
			x1=y1;
			y1= -temp;
			y1+=(int)dx;
			return ;
	}
}

/// <summary>
/// Finds the other objects attached at connection co of object num and, for each, which of its
/// connections sits there with technology tech. Objects go to list and matching connection indices
/// to cons at the same position; n counts them. cons[n] is written only on a match and otherwise
/// keeps the caller's value. Returns -1 if co is out of range, else 0.
/// </summary>
private int getconnectedobjects3(uint num, uint co, uint tech,ref uint []list, ref uint []cons, ref uint n)
{
    uint con=0;
    uint contrano=0;
    n=0;
    getmatrixconnexions(num,ref contrano,ref connexionx, ref connexiony, ref technology);
	if(co>=contrano) return -1;
	con=co;

    // The coordinates are copied before GetObjectsFromConnexion, which refills the shared
    // connexionx and connexiony arrays.
    int oldx=(int)connexionx[con];
    int oldy=(int)connexiony[con];

    // first search for all the herds around the connexion
    uint []array = new uint[128];
    uint count=(uint)GetObjectsFromConnexion(oldx,oldy,ref array);

    for(uint i=0;i<count;i++)
    {
        uint orign=array[i];
        if(orign!=num)
        {
            uint otherconcount=0;
            decimal []otherconx= new decimal[128];
            decimal []othercony= new decimal[128];
            int []othertech= new int[128];

		    getmatrixconnexions(orign,ref otherconcount,ref otherconx,ref othercony,ref othertech);

		    for(uint k=0;k<otherconcount;k++)
            {
			    if(otherconx[k]==oldx && othercony[k]==oldy && othertech[k]==tech) 
                {
				    cons[n]=k;
				    break;
                }
			}
		    list[n++] = orign;
        }
    }
	return 0;
}

/// <summary>
/// Fills objs with every object having a connection point at (xt, yt) and returns the count. Each
/// point is divided by 10, mirrored on an axis whose scale is negative, and turned inside the
/// object's box as in rotatepoint_, using the size divided by 10. Example: object at (4,6), size 30
/// by 20, point (10,0), rotation 1: cdx 3, cdy 2, result (6,7). An object with several points there
/// is listed once per point.
/// </summary>
int GetObjectsFromConnexion(int xt, int yt, ref uint []objs)
{
    int count=0;
   
    uint n=(uint)GetObjectNumber();
    for(uint i=0;i<n;i++)
    {

        int x=0;
        int y=0;
        int rot=0;

        GetObjectPos((int)i, ref x, ref y,ref rot);
        uint dx=0;
        uint dy=0;

        GetObjectSize((int)i, ref dx, ref dy);

        int rx = getscalex(rot);
        int ry = getscaley(rot);

        int []conexcount= new int[1];

        asiobjs[(int)i].getconnexion___(ref conexcount, ref connexiontype, ref connexionx, ref connexiony);
            
        uint cdx = dx/10;
        uint cdy = dy/10;

        for(int j=0;j<conexcount[0];j++)
        {
            int rx1,ry1;
            rx1=(int)(connexionx[j] / 10);
            ry1=(int)(connexiony[j] / 10);

            int xx=0;
            int yy=0;
            if(rx<0) rx1=-rx1;
            if(ry<0) ry1=-ry1;

            switch(rot&3)
            {
            case 0:
                xx=(int)(x+rx1);
                yy=(int)(y+ry1);
                break;
            case 1:
                xx=(int)(x+cdy-ry1);
                yy=(int)(y+rx1);
                break;
            case 2:
                xx=(int)(x+cdx-rx1);
                yy=(int)(y+cdy-ry1);
                break;
            case 3:
                xx=(int)(x+ry1);
                yy=(int)(y+cdx-rx1);
                break;
            }

            if(xt==xx && yt==yy)
            {
                objs[count]=i;
                count++;

                if(count==128)
                    break;
            }
        }
    }
    return count;
}

/// <summary>
/// A boxed uint or int comes back as int; any other type, a status other than 1 or an index past
/// the end gives 0.
/// </summary>
public int getintproperty(int count, uint propnumber)
{
	object o=0;
    if(count >= asiobjs.Count) return 0;
	if(asiobjs[count].getproperties___((int)propnumber, ref o)==1)
	{
        try{
            if(o.GetType()==typeof(uint)) return (int)(uint)o;
            return (int)o;
        }
        catch(Exception e)
        {
            
            Type ot=o.GetType();
        }
        try{
            return (int)((uint)o);
        }
        catch(Exception e)
        {
        }
	}
	return 0;
}
/// <summary>
/// A boxed double is returned as is and a boxed float widened; any other type throws
/// InvalidCastException from the catch block to the caller. A status other than 1 gives 0.
/// </summary>
double getdoubleproperty(int count, uint propnumber)
{
	object o=0;
	double r;
	if(asiobjs[count].getproperties___((int)propnumber,ref o)==1)
	{
        try
        {
		    r=(double)(o);
        }  
        catch(Exception e)
        {
            r=(double)(float)(o);
        }
	}
	else return 0;
	return r;
}
/// <summary>
/// Expects a char[] value, turned into a string by tostr; another type or a status other than 1
/// gives null.
/// </summary>
string getstrproperty(int count, uint propnumber)
{
    object o=0;
    
    if(asiobjs[count].getproperties___((int)propnumber,ref o)==1)
    {
        try
        {
            return tostr((char[])o);
        }
        catch(Exception e)
        {
        }
    }
    return null;
}

/// <summary>
/// Stores count in eventobject before the call, then returns 0 when setproperties___ reports 1,
/// else -1.
/// </summary>
public int setintproperty(int count, uint propnumber, int i)
{
    eventobject = (int)count;
    object v=i;
	if(asiobjs[count].setproperties___((int)propnumber,v)==1)
    {
		return 0;
    }
	return -1;
}
/// <summary>
/// The value is boxed as float, so precision beyond float is lost.
/// </summary>
int setdoubleproperty(uint count, uint propnumber, double i)
{
	eventobject = (int)count;
			object v = (float)i;
	if(asiobjs[(int)count].setproperties___((int)propnumber,v)==1)
    {
		return 0;
    }
	return -1;
}

}
}
