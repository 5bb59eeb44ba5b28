/*
 * Imports .aso files and whole folders from the local file system into the cloud store, then
 * refreshes the file browser. importdlg opens a SimpleFileBrowser dialog through a coroutine. Each
 * picked folder is flattened into a list of filetocopy entries, where clouddestpos points at the
 * entry of the parent folder, or is -1 for the chosen destination. The entries are then handled
 * one at a time: a folder is created in the cloud and its new id looked up so its children can go
 * into it, while a file is read, passed through StringCompressor.Compress and saved. Each cloud
 * call is awaited by yielding while cloud.creating or cloud.saving is 1.
 */
using CompressString;
using SimpleFileBrowser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class import : MonoBehaviour
{
	public cloud cloud;
	public filebrowser3 fb3;
	int destcloudid;
	public static bool infilebrowser;
	public GameObject disablemask;
	public GameObject waitpanel;
	public int saveresult;
	/// <summary>
	/// 1 while the dialog is open, 2 while copying, and back to 0 when the coroutine ends.
	/// </summary>
	public int importing = 0;
	public Slider progress;
	public void importdlg(int _destcloudid)
	{
		importing = 1;
		destcloudid = _destcloudid;
		// Set filters
		FileBrowser.SetFilters(true, new FileBrowser.Filter("Automsim", ".aso"));

		// Set default filter that is selected when the dialog is shown
		FileBrowser.SetDefaultFilter(".aso");

		StartCoroutine(ShowLoadDialogCoroutine());
	}
	public struct filetocopy
	{
		public string shortname;
		public string fullname;
		/// <summary>
		/// Index in the list of the parent folder's entry, or -1 for the destination chosen in
		/// importdlg; clouddestid holds the cloud id once a folder entry has been created.
		/// </summary>
		public int clouddestpos;
		public int clouddestid;
		public int stat; //0 = aso file 1 = cloud dir
	}
	void sortdir(ref List<filetocopy> ftc)
	{
		// Swaps adjacent entries that share a parent when a folder comes before a file, or when
		// two entries of the same kind have names out of ascending order, and restarts the scan
		// after each swap. Any clouddestpos equal to either swapped index is exchanged, so
		// children still point at their parent.
		bool swapped = true;
		while (swapped)
		{
			swapped = false;
			for (int i = 0; i < ftc.Count-1; i++)
			{
				if(ftc[i].clouddestpos == ftc[i + 1].clouddestpos)
				{
					bool e1 = (ftc[i].stat & 1) != 0;
					bool e2 = (ftc[i + 1].stat & 1) != 0; 
					if((e1 && !e2) || ((!(e1 ^ e2)) && ftc[i].shortname.CompareTo(ftc[i+1].shortname)>0) )
					{
						filetocopy t = ftc[i];
						ftc[i] = ftc[i + 1];
						ftc[i+1] = t;
						for (int k = 0; k < ftc.Count; k++)
						{
							filetocopy c = ftc[k];
							if (c.clouddestpos == i) c.clouddestpos = i + 1;
							else if (c.clouddestpos == i + 1) c.clouddestpos = i;
							ftc[k] = c;
						}
						swapped = true;
						break;
					}

				}
			}
		}
	}
	IEnumerator ShowLoadDialogCoroutine()
	{
		infilebrowser = true;
		disablemask.SetActive(true);
		// Show a load file dialog and wait for a response from user
		// Load file/folder: both, Allow multiple selection: true
		yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.FilesAndFolders, true, null, null, asilanguage.gettranslation("Import Automsim files or folders"), asilanguage.gettranslation("Import"));
		infilebrowser = false;
		disablemask.SetActive(false);
		Debug.Log( FileBrowser.Success );

		if (FileBrowser.Success)
		{
			waitpanel.SetActive(true);
			importing = 2;
			for (int i = 0; i < FileBrowser.Result.Length; i++)
			{
				// Folders are listed first; if listing throws, the entries gathered before the
				// error are still imported.
				if (FileBrowserHelpers.DirectoryExists(FileBrowser.Result[i]))
				{
					List<filetocopy> ftc = new List<filetocopy>();
					dirimport = 0;
					try
					{
						generatelistfromdir(-1, FileBrowser.Result[i], ref ftc);
						sortdir(ref ftc);
					}
					catch (Exception e)
					{
						Debug.LogError("error listing " + FileBrowser.Result[i] + ": " + e.Message);
					}
					progress.gameObject.SetActive(true);
					 for (int j = 0; j < ftc.Count; j++)
					{
						// For example, at entry 3 of 12 the bar shows 0.25.
						progress.value=((float)j/ ftc.Count);
						Debug.Log(ftc[j].fullname);
						if ((ftc[j].stat & 1) != 0)
						{
							if (FileBrowserHelpers.DirectoryExists(ftc[j].fullname))
							{
								saveresult = 1000;
								int dcloudid = -1;
								try
								{
									if (ftc[j].clouddestpos == -1)
									{
										dcloudid = destcloudid;
									}
									else
									{
										// Reads the parent's clouddestid, so the parent's entry
										// must be handled earlier in the list; generatelistfromdir
										// adds each folder before its contents.
										dcloudid = ftc[ftc[j].clouddestpos].clouddestid;
									}
									createonedir(dcloudid, ftc[j].fullname);
								}
								catch (Exception e)
								{
								}
								while (cloud.creating == 1)
								{
									yield return null;
								}
								// A failed creation only logs and waits one frame. The lookup
								// below sets clouddestid only if a folder with that full name
								// exists; otherwise it stays -1, and the folder's children get -1
								// as their destination.
								if (cloud.creating < 0)
								{
									Debug.LogError("error createonedir");
									yield return null;
								}

								// The created folder is found by matching its full cloud name, the
								// parent name plus '/' plus the short name, against cloud.dis.
								string shortdestname = cloud.getnamefromid(dcloudid) + "/" + ftc[j].shortname;
								int setid = 0;
								for (; setid < cloud.dis.Count; setid++)
								{
									if (cloud.dis[setid].fullname == shortdestname)
									{
										break;

									}
								}
								if (setid < cloud.dis.Count)
								{
									filetocopy t = ftc[j];
									t.clouddestid = cloud.dis[setid].id;
									ftc[j] = t;
								}
								else
								{
									Debug.LogError("directory creation error");
								}

							}
						}
						else
						{
							if (FileBrowserHelpers.FileExists(ftc[j].fullname))
							{
								saveresult = 1000;
								try
								{
									int dcloudid;
									if (ftc[j].clouddestpos == -1)
									{
										dcloudid = destcloudid;
									}
									else
									{
										dcloudid = ftc[ftc[j].clouddestpos].clouddestid;
									}
									importeoneaso(dcloudid, ftc[j].fullname);

								}
								catch (Exception e)
								{
								}
								while (cloud.saving == 1)
								{
									yield return null;
								}
								if (cloud.saving < 0)
								{
									Debug.LogError("error importeoneaso");
									yield return null;
								}
							}
						}
					}
					progress.gameObject.SetActive(false);
					
				}
				else if (FileBrowserHelpers.FileExists(FileBrowser.Result[i]))
				{
					saveresult = 1000;
					try
					{
						importeoneaso(destcloudid, FileBrowser.Result[i]);
					}
					catch (Exception e)
					{
					}
					while (cloud.saving == 1)
					{
						yield return null;
					}
					if (cloud.saving < 0)
					{
						Debug.LogError("error importeoneaso");
						yield return null;
					}
				}

			}

		}
		progress.gameObject.SetActive(false);
		waitpanel.SetActive(false);
		importing = 0;
		fb3.onrefresh();
	}
	int dirimport=0;
	private void generatelistfromdir(int destdir, string path, ref List<filetocopy> items)
	{
		dirimport++;
		FileSystemEntry[] res = FileBrowserHelpers.GetEntriesInDirectory(path);
		for (int i = 0; i < res.Length; i++)
		{
			string fullname = System.IO.Path.Combine(path, res[i].Name);
			if (FileBrowserHelpers.DirectoryExists(fullname))
			{
				filetocopy ftc;
				ftc.shortname = res[i].Name;
				ftc.fullname = fullname;
				ftc.clouddestpos = destdir;
				ftc.clouddestid = -1;
				ftc.stat = 1;//directory
				items.Add(ftc);
				// Recursing with the index of the entry just added makes that folder the parent of
				// everything found inside it.
				generatelistfromdir(items.Count - 1, fullname, ref items);
			}
			else
			{
				// Files are kept only if they have an .aso extension, in any letter case.
				if (res[i].Extension.Equals(".aso",StringComparison.OrdinalIgnoreCase))
				{
					filetocopy ftc;
					ftc.shortname = res[i].Name;
					ftc.fullname = fullname;
					ftc.clouddestpos = destdir;
					ftc.clouddestid = -1;
					ftc.stat = 0;//file
					items.Add(ftc);
				}
			}
		}
		dirimport--;
	}


	private void importeoneaso(int dest,  string path)
	{

		string filename = System.IO.Path.GetFileName(path);
		string cloudname = cloud.getnamefromid(dest) + "/" + filename;
		var fileContent = FileBrowserHelpers.ReadBytesFromFile(path);

		// A null read skips the save; otherwise the bytes are compressed and stored for
		// mainasi.userid under the parent name plus '/' plus the file name.
		if (fileContent != null)
		{
			cloud.save(mainasi.userid, cloudname, StringCompressor.Compress(fileContent));
		}
		return;
	}
	private void createonedir(int dest, string path)
	{

		string filename = System.IO.Path.GetFileName(path);
		string cloudname = cloud.getnamefromid(dest) + "/" + filename;

		cloud.createfile(cloudname, mainasi.userid, 1);
		return;
	}
	private void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
