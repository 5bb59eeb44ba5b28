using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnitvaldaLor;
using Xunit;

// The player loop and its objects are shared by the whole process: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the start (log in, language, log out) through the player's scenes and input, against the cloud stand-in.
public class PlayerTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "playertests" + Guid.NewGuid().ToString("N"));
    readonly CloudServer server;
    readonly string oldEndpoint = cloud.endpoint, oldPrefs = PlayerPrefs.path;

    public PlayerTests()
    {
        server = CloudServer.Start(0, dir);
        cloud.endpoint = server.Endpoint;
        PlayerPrefs.path = Path.Combine(dir, "prefs.txt");
        Player.Start();
        PlayerLoop.Frame();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        SimpleFileBrowser.FileBrowser.answers.Clear();
        cloud.endpoint = oldEndpoint;
        PlayerPrefs.path = oldPrefs;
        server.Dispose();
        System.IO.Directory.Delete(dir, true);
    }

    // Runs the given input lines, then the loop in real time until the condition holds (at most 10 s).
    static void Play(Func<bool> until, params string[] lines)
    {
        foreach (var l in lines) { Assert.True(Player.Do(l)); PlayerLoop.Frame(); }
        for (int i = 0; i < 2000 && !until(); i++) { PlayerLoop.Frame(); Thread.Sleep(5); }
        Assert.True(until());
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    static void LogIn(params string[] more) =>
        Play(() => Shown("loadbutton"), new[] { "type id bob", "type password secret" }.Concat(more).Append("click loginbutton").ToArray());

    [Fact]
    public void LogIn_GoodPassword_OpensTheEditor()
    {
        LogIn();
        Play(() => Player.Show().Contains("button loadbutton \"LOAD\""));
        Assert.Contains("button newbutton \"NEW\"", Player.Show());
        Assert.Contains("button logoutbutton \"LOGOUT\"", Player.Show());
        Assert.Contains("button setupbutton \"SETUP\"", Player.Show());
        Assert.Equal(1, login.loginid);
    }

    [Fact]
    public void LogIn_BadPassword_ShowsTheError_AndButtonNeedsBothFields()
    {
        Play(() => !Shown("loginbutton"), "type id bob");
        Play(() => Player.Show().Contains("input password = \"wrong\""), "type password wrong", "click showpassword");
        Play(() => Shown("badcredential"), "toggle rememberme on", "click loginbutton");
        Assert.False(Shown("waitpanel"));
        Assert.False(Shown("loadbutton"));
    }

    [Fact]
    public void Language_French_TranslatesTheScenes_AndIsKept()
    {
        Play(() => Player.Show().Contains("button loginbutton \"S'identifier\""), "type id bob", "type password secret", "choose language 1");
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Play(() => Shown("loadbutton"), "click loginbutton");
        Play(() => Player.Show().Contains("\"OUVRIR\""));
    }

    [Fact]
    public void LogOut_AsksToSaveAModifiedProject_ThenRemembersTheUser()
    {
        LogIn("toggle rememberme on");
        Play(() => UnitvaldaLor.Object.FindObjectsOfType<mainasi2>()[0].myasi != null, "click newbutton");
        UnitvaldaLor.Object.FindObjectsOfType<mainasi2>()[0].myasi.modified = true;
        Play(() => Shown("yesnocanceldlg"), "click logoutbutton");
        Play(() => Shown("login"), "click yesnocanceldlgno");
        Play(() => Player.Show().Contains("input id = \"bob\""));
        Assert.Contains("input password = \"******\"", Player.Show());
    }
}
