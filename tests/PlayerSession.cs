using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// A start of the program through the player, against the cloud stand-in on a loopback port, with the preferences and
// the server's files in a folder of the session's own (bob's files are in dir/1).
public abstract class PlayerSession : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "player" + Guid.NewGuid().ToString("N"));
    readonly CloudServer server;
    readonly string oldEndpoint = cloud.endpoint, oldPrefs = PlayerPrefs.path;

    protected PlayerSession()
    {
        server = CloudServer.Start(0, dir);
        cloud.endpoint = server.Endpoint;
        PlayerPrefs.path = Path.Combine(dir, "prefs.txt");
        mainasi.zoom = 1; // the view of a new start: these statics outlive an earlier session in this process
        mainasi.orgpos = Vector2.zero;
        Player.Start();
        PlayerLoop.Frame();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        mainasi2.fullcurrentopenfile = null;
        SimpleFileBrowser.FileBrowser.answers.Clear();
        cloud.endpoint = oldEndpoint;
        PlayerPrefs.path = oldPrefs;
        server.Dispose();
        System.IO.Directory.Delete(dir, true);
    }

    // Runs the given input lines (two frames each: the engine applies one queued input change a frame), then the loop
    // in real time until the condition holds (at most 10 s).
    protected static void Play(Func<bool> until, params string[] lines)
    {
        foreach (var l in lines) { Assert.True(Player.Do(l)); PlayerLoop.Frame(); PlayerLoop.Frame(); }
        for (int i = 0; i < 2000 && !until(); i++) { PlayerLoop.Frame(); Thread.Sleep(5); }
        if (!until()) Assert.Fail(Player.Show());
    }

    protected static void LogIn(params string[] more) =>
        Play(() => Shown("loadbutton"), new[] { "type id bob", "type password secret" }.Concat(more).Append("click loginbutton").ToArray());

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static mainasi2 Editor => UnityEngine.Object.FindObjectsOfType<mainasi2>()[0];

    // One component as the program's text form of an .aco item (ACO names a file of the .aco table).
    internal static string Project(string aco) => "//ASIITEM:BEGINOBJECT___$\r\n//ASIITEM___$:ACO=" + aco + "\r\n//ASIITEM:ENDOBJECT___$";
    internal static byte[] Item(string aco) => Encoding.UTF8.GetBytes(Project(aco));
}
