using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The file jobs (new, open, save, save as, delete, rename, create folder, move, import) through the player's scenes
// and input, against the cloud stand-in (with its examples); bob's files are kept in dir/1.
public class FileJobsTests : PlayerSession
{
    public FileJobsTests() => LogIn();

    // Runs the loop until the browser has been idle (no cloud request, no wait panel) for 40 frames in a row.
    static void Settle()
    {
        for (int quiet = 0, i = 0; quiet < 40 && i < 2000; i++, Thread.Sleep(5))
        {
            PlayerLoop.Frame();
            quiet = Editor.cloud.phase == 0 && !Shown("waitpanel") ? quiet + 1 : 0;
        }
    }

    static bool Showing(string text) => Player.Show().Contains(text);

    // A one-component project stored on the server as the program stores it (Deflate); PATH starts with the owner.
    void Put(string path, string aco)
    {
        string f = Path.Combine(dir, path);
        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(f));
        using var deflate = new DeflateStream(System.IO.File.Create(f), CompressionLevel.Optimal);
        deflate.Write(Encoding.UTF8.GetBytes(Project(aco)));
    }

    // Bob's stored file as text ("" while it is missing or empty), and the number of components in it.
    string Stored(string path)
    {
        var f = new FileInfo(Path.Combine(dir, "1", path));
        if (!f.Exists || f.Length == 0) return "";
        using var inflate = new DeflateStream(f.OpenRead(), CompressionMode.Decompress);
        return new StreamReader(inflate).ReadToEnd();
    }

    int Components(string path) => Regex.Matches(Stored(path), ":ACO=").Count;

    // A new project with one component (added as the library adds it), modified.
    static void NewProjectWithAComponent()
    {
        Play(() => Shown("saveasbutton"), "click newbutton");
        AddAComponent();
    }

    static void AddAComponent()
    {
        byte[] b = Encoding.UTF8.GetBytes(Project("alim24v.aco"));
        List<uint> added = null;
        Assert.Equal(0, Editor.addaso(null, b, ref added));
        Editor.myasi.modified = true;
    }

    // The centre of the browser row showing TEXT, as "show" prints it.
    static string At(string text) => Regex.Match(Player.Show(), "button \\S+ \"" + Regex.Escape(text) + "[^\"]*\" @(\\d+),(\\d+)") is var m && m.Success
        ? m.Groups[1].Value + " " + m.Groups[2].Value : throw new Exception("no row " + text);

    [Fact]
    public void New_OnAModifiedProject_AsksFirst_ThenGivesAnEmptyCanvas()
    {
        NewProjectWithAComponent();
        Play(() => Shown("yesnocanceldlg"), "click newbutton");
        Play(() => Editor.myasi.asiobjs.Count == 0 && Showing("text \"New\""), "click yesnocanceldlgno");
        Assert.True(Shown("saveasbutton") && !Shown("savebutton"));
    }

    [Fact]
    public void CreateFolder_SaveAs_ThenSave_StoreTheProject()
    {
        NewProjectWithAComponent();
        Play(() => Showing("\"/\""), "click saveasbutton");
        Play(() => Shown("fbcreatedir"), "click /");
        Play(() => System.IO.Directory.Exists(Path.Combine(dir, "1", "new directory")), "click fbcreatedir");
        Settle();
        Play(() => Shown("fbsave"), "click \"new directory\"", "type saveif p.aso");
        Play(() => Editor.fullcurrentopenfiletext.text == "new directory/p.aso" && Shown("savebutton"), "click fbsave");
        Assert.Equal(1, Components("new directory/p.aso"));
        AddAComponent();
        Play(() => !Editor.myasi.modified, "click savebutton");
        Assert.Equal(2, Components("new directory/p.aso"));
    }

    [Fact]
    public void SaveAs_OntoAFileOfThatName_AsksToOverwrite()
    {
        Put("1/work/a.aso", "alim0v.aco");
        NewProjectWithAComponent();
        Play(() => Showing("\"work\""), "click saveasbutton");
        Play(() => Shown("fbsave"), "click work", "type saveif A.aso");
        Play(() => Showing("File work/A.aso already exists. Overwrite?"), "click fbsave");
        Play(() => Stored("work/a.aso").Contains("alim24v") && mainasi2.fullcurrentopenfile == "work/A.aso", "click okcanceldlgok");
    }

    // Save As into a folder that does not exist: the save error shows and the cloud answers the next call.
    [Fact]
    public void SaveAs_IntoAMissingFolder_ShowsTheError_AndTheCloudStaysUsable()
    {
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "work"));
        NewProjectWithAComponent();
        Play(() => Showing("\"work\""), "click saveasbutton");
        Play(() => Shown("fbsave"), "click work", "type saveif sub/x.aso");
        Play(() => Showing("Error while saving in OnSaveAsError"), "click fbsave");
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "later"));
        Play(() => Showing("\"later\"") && !Shown("errdlg"), "click errdlgok", "click loadbutton", "click yesnocanceldlgno");
    }

    [Fact]
    public void Open_AFile_ThenAnExample_WhichIsNotSavedOverTheFile()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Shown("fbdelete"), "click work", "click a.aso");
        Play(() => Showing("asi_alim24v") && Editor.fullcurrentopenfiletext.text == "work/a.aso" && Shown("savebutton"), "click fbopen");
        Play(() => Showing("cylinder.aso (read only)"), "click loadbutton", "click \"EXAMPLESEN (read only)\"");
        Play(() => Showing("asi_cylpneu") && !Shown("savebutton"), "click \"cylinder.aso (read only)\"", "click \"cylinder.aso (read only)\"");
    }

    // A file gone from the server since the listing: the load fails and says so, rather than handing on the bytes of
    // the file loaded before.
    [Fact]
    public void Open_AFileGoneFromTheServer_ShowsTheError()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Put("1/work/b.aso", "cylpneu.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Shown("fbdelete"), "click work", "click a.aso");
        Play(() => Showing("asi_alim24v") && Shown("savebutton"), "click fbopen");
        Play(() => Showing("\"work\""), "click loadbutton");
        Settle();
        Play(() => Shown("fbdelete"), "click work", "click b.aso");
        System.IO.File.Delete(Path.Combine(dir, "1/work/b.aso"));
        Play(() => Shown("errdlg"), "click fbopen");
    }

    // Open on a modified, unnamed project: YES saves it (Save As) and then browses; logging out forgets the file.
    [Fact]
    public void Open_OnAModifiedUnnamedProject_SavesAsThenBrowses()
    {
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "work"));
        NewProjectWithAComponent();
        Play(() => Shown("yesnocanceldlg"), "click loadbutton");
        Play(() => Showing("\"work\""), "click yesnocanceldlgyes");
        Play(() => Shown("fbsave"), "click work", "type saveif p.aso");
        Play(() => Showing("Open a file from the cloud"), "click fbsave");
        Assert.Equal(1, Components("work/p.aso"));
        Play(() => Shown("login"), "click fbcancel", "click logoutbutton");
        LogIn();
        Play(() => Shown("newbutton"));
        Assert.False(Shown("savebutton"));
    }

    // New on a modified unnamed project, YES, then Cancel in the browser: the later Save As keeps the project.
    [Fact]
    public void New_SaveAsCancelled_ThenSaveAs_KeepsTheProject()
    {
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "work"));
        NewProjectWithAComponent();
        Play(() => Shown("yesnocanceldlg"), "click newbutton");
        Play(() => Shown("fbcancel"), "click yesnocanceldlgyes");
        Play(() => Showing("\"work\""), "click fbcancel", "click saveasbutton");
        Play(() => Shown("fbsave"), "click work", "type saveif p.aso");
        Play(() => mainasi2.fullcurrentopenfile == "work/p.aso", "click fbsave");
        Settle();
        Assert.Single(Editor.myasi.asiobjs);
    }

    // Job 28: the older browser, put on an object after the browser has listed the examples, lists bob's files by depth;
    // OK opens the selected one in the editor; Cancel closes it.
    [Fact]
    public void OlderBrowser_ListsBobsFiles_OkOpens_CancelCloses()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Showing("filebrowser2:\n  item \"work\"\n    item \"a.aso\""), "click fbcancel", "add filebrowser2 TreeViewControl");
        Assert.DoesNotContain("cylinder.aso", Player.Show());
        Play(() => Showing("asi_alim24v") && !Shown("filebrowser2") && mainasi2.fullcurrentopenfile == "work/a.aso", "click a.aso", "click m_ok0");
        Play(() => Shown("filebrowser2"), "add filebrowser2 TreeViewControl");
        Play(() => !Shown("filebrowser2"), "click m_cancel0");
    }

    // Job 28: the first browser (a UI document) lists its sample directories; OK is enabled on a file only; OK and
    // Cancel close it over the editor.
    [Fact]
    public void FirstBrowser_OkOnAFileOnly_OkAndCancelClose()
    {
        Play(() => Showing("    row \"Sample\"\n      row \"pneumatic\" \"23/05/2022 16:00:15\" \"12ko\"\n      row \"hydraulic\"") && Showing("button ok disabled"), "add filebrowser");
        Assert.Matches("row \"electric\".*\n    row \"My files\"\n      row \"C'est", Player.Show());
        Play(() => Showing("button ok\n"), "click pneumatic");
        Play(() => Showing("button ok disabled"), "click Sample");
        Play(() => !Shown("filebrowser") && Shown("maincanvas"), "click pneumatic", "click ok");
        Play(() => !Shown("filebrowser") && Shown("maincanvas"), "add filebrowser", "click cancel");
    }

    [Fact]
    public void Delete_AFileThenAFolder()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Put("1/old/b.aso", "alim24v.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Shown("fbdelete"), "click work", "click a.aso");
        Play(() => Showing("delete work/a.aso"), "click fbdelete");
        Play(() => !System.IO.File.Exists(Path.Combine(dir, "1/work/a.aso")) && !Showing("a.aso"), "click okcanceldlgok");
        Play(() => Shown("fbdeletedir"), "click old");
        Play(() => !System.IO.Directory.Exists(Path.Combine(dir, "1/old")) && !Showing("\"old\""), "click fbdeletedir", "click okcanceldlgok");
    }

    [Fact]
    public void Rename_AFileThenAFolder_RefusingANameInUse()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Put("1/work/b.aso", "alim24v.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Shown("fbrename"), "click work", "click a.aso");
        Play(() => Showing("This filename is already used"), "click fbrename", "type setname B.aso");
        Play(() => Showing("\"c.aso ") && !Showing("\"a.aso "), "click errdlgok", "click fbrename", "type setname c.aso");
        Play(() => System.IO.File.Exists(Path.Combine(dir, "1/done/c.aso")), "click fbrenamedir", "type setname done");
    }

    [Fact]
    public void Move_AFileByDraggingItOntoAFolder()
    {
        Put("1/work/a.aso", "alim24v.aco");
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "other"));
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Showing("a.aso"), "click work");
        string from = At("a.aso"), to = At("other");
        Play(() => Shown("dragged"), "mouse " + from, "mouse " + from + " left down", "mouse 960 300");
        Play(() => !Shown("dragged"), "mouse 960 300 left up"); // dropped on no folder: the drag ends
        Play(() => Shown("dragged"), "mouse " + from, "mouse " + from + " left down", "mouse 960 300", "mouse " + to, "wait 0");
        Play(() => System.IO.File.Exists(Path.Combine(dir, "1/other/a.aso")), "mouse " + to + " left up");
    }

    // A move onto a folder that holds a file of that name fails on the server: the error shows and the cloud is free again.
    [Fact]
    public void Move_OntoAFolderHoldingThatName_ShowsTheError_AndTheCloudStaysUsable()
    {
        Put("1/work/a.aso", "alim24v.aco");
        Put("1/other/a.aso", "alim0v.aco");
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Showing("a.aso"), "click work");
        string from = At("a.aso"), to = At("other");
        Play(() => Shown("dragged"), "mouse " + from, "mouse " + from + " left down", "mouse 960 300", "mouse " + to);
        Play(() => Showing("Can't move, droperr error -1"), "mouse " + to + " left up");
        Play(() => Showing("\"work\"") && !Shown("errdlg"), "click errdlgok", "click fbrefresh");
    }

    [Fact]
    public void Import_LocalFilesAndFolders()
    {
        string local = Path.Combine(dir, "local");
        System.IO.Directory.CreateDirectory(Path.Combine(local, "folder", "sub"));
        System.IO.File.WriteAllText(Path.Combine(local, "folder", "x.aso"), Project("alim24v.aco"));
        System.IO.File.WriteAllText(Path.Combine(local, "folder", "sub", "y.aso"), Project("alim24v.aco"));
        System.IO.File.WriteAllText(Path.Combine(local, "z.aso"), Project("alim24v.aco"));
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "1", "work"));
        Play(() => Showing("\"work\""), "click loadbutton");
        Play(() => Shown("importdialog"), "click work", "click fbimport");
        Play(() => Components("work/z.aso") == 1, "type importpaths " + Path.Combine(local, "folder") + ";" + Path.Combine(local, "z.aso"));
        Assert.True(Components("work/sub/y.aso") == 1 && Components("work/x.aso") == 1);
        Settle();
        Play(() => Showing("\"z.aso ") && Showing("\"x.aso "), "click work");
    }
}
