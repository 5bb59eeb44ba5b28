using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 21, 22, 26 and 28 (properties, units, toolbar and bubbles, other behaviours) through the player's editor scene.
public class PanelJobsTests : PlayerSession
{
    public PanelJobsTests() => LogIn();

    static void Run(int ms) { var end = DateTime.Now.AddMilliseconds(ms); while (DateTime.Now < end) { PlayerLoop.Frame(); Thread.Sleep(5); } }

    // A new project holding one component of the given .aco, added as the program adds library items.
    static void NewWith(string aco)
    {
        Play(() => Editor.myasi != null, "click newbutton");
        var num = new List<uint>();
        Editor.addaso(null, Item(aco), ref num);
        Run(1200);
    }

    static void Click(int x, int y) { Play(() => true, $"mouse {x} {y} left down", $"mouse {x} {y} left up"); Run(100); }

    static asi_light.datas Light => (asi_light.datas)Editor.myasi.asiobjs[0].getD();

    // A click on empty canvas first (which asks the closed panel to hide), then two clicks on the light open its properties.
    [Fact]
    public void Properties_FieldsModelAndColour_ValidateKeeps_CancelRestores()
    {
        NewWith("light.aco");
        Click(700, 300);
        Click(980, 520);
        Run(1100);
        Click(980, 520);
        Run(1000);
        Assert.Contains("text \"Resistance (Ohm)\"", Player.Show());
        Play(() => Light.resistance___ == 47, "type input 47");
        Play(() => Light.color___ == 0x0000FF, "click colorbutton", "type colorvalue FF0000", "click colorok");
        Assert.False(GameObject.Find("colorpicker"));
        Play(() => !GameObject.Find("properties") && Editor.myasi.modified, "click validate");
        Assert.Equal(47, Light.resistance___);
        Click(980, 520);
        Run(1000);
        Play(() => Player.Show().Contains("Capacity"), "choose model 9", "type input 5");
        Assert.Equal(5, Light.capacitor___);
        Play(() => !GameObject.Find("properties"), "click cancel");
        Assert.Equal(0u, Light.model___);
        Assert.NotEqual(5, Light.capacitor___);
    }

    // Choosing the default units keeps them in the preferences file; the properties of a pneumatic supply then use bar.
    [Fact]
    public void Setup_DefaultUnits_AreKeptAndUsedByProperties()
    {
        Play(() => Player.Show().Contains("dropdown ufpneu = 1 hPa"), "click setupbutton");
        Assert.Contains("dropdown ufhydr = 0 mPa", Player.Show());
        Play(() => !GameObject.Find("setup"), "choose ufpneu 2", "choose ufhydr 3", "click setupback");
        Assert.Contains("defaultpneumaticunity\ti\t2", System.IO.File.ReadAllText(PlayerPrefs.path));
        Play(() => Player.Show().Contains("dropdown ufhydr = 3 psi"), "click setupbutton");
        Play(() => !GameObject.Find("setup"), "click setupback");
        NewWith("alimpneu.aco");
        Click(980, 520);
        Run(1100);
        Click(980, 520);
        Play(() => Player.Show().Contains("text \"Pressure (bar)\""));
    }

    // A rod wider than the piston is clamped to the piston's diameter, in its field and in the part.
    [Fact]
    public void Properties_RodWiderThanThePiston_IsClamped()
    {
        NewWith("cylpneu.aco");
        Click(980, 520);
        Run(1100);
        Click(980, 520);
        Play(() => Player.Show().Contains("Rod diameter"));
        Play(() => ((asi_cylpneu.datas)Editor.myasi.asiobjs[0].getD()).tidia___ == 80, "type \"Piston diameter (mm)\" 80", "type \"Rod diameter (mm)\" 200");
        Assert.Contains("d 80(mm)", Player.Show());
    }

    static float X(string name) => ((RectTransform)GameObject.Find(name).transform).anchoredPosition.x;

    // With a component selected the edit row is longer than the toolbar: its right arrow scrolls it left, the left arrow back.
    [Fact]
    public void Toolbar_LongRowScrollsBehindItsArrows()
    {
        NewWith("light.aco");
        Click(980, 520);
        Play(() => GameObject.Find("rightarrow1") != null);
        Assert.Equal(30, X("bestfitbutton"));
        Play(() => X("bestfitbutton") == -10 && GameObject.Find("leftarrow1"), "click rightarrow1");
        Run(1500);
        Assert.Equal(-10, X("bestfitbutton"));
        Play(() => X("bestfitbutton") == 30 && !GameObject.Find("leftarrow1"), "click leftarrow1");
    }

    // Opening the file browser arms the run bubble: it shows beside RUN once RUN appears, "Got it" closes it, and it stays closed.
    [Fact]
    public void RunBubble_ShowsOnceBesideRun()
    {
        Play(() => GameObject.Find("fbcancel"), "click loadbutton");
        Play(() => GameObject.Find("loadbutton"), "click fbcancel");
        Assert.DoesNotContain("Create a new project", Player.Show());
        NewWith("light.aco");
        Play(() => Player.Show().Contains("text \"Launch the simulation\""));
        Play(() => !GameObject.Find("runbubble"), "click runbubbleok");
        Play(() => GameObject.Find("fbcancel"), "click loadbutton");
        Play(() => GameObject.Find("playbutton"), "click fbcancel");
        Run(500);
        Assert.False(GameObject.Find("runbubble"));
    }

    // Job 28: the console's log counters count the engine's logs of their type from their start; its command status
    // shows the last command, a success once the console runs it (clear, which also empties the counts).
    [Fact]
    public void Console_CountsLogsByType_ClearRuns_UnknownCommandFails()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Play(() => true, "add LogTypeCounter", "set _type Log", "add LogTypeCounter", "set _type Error", "add CommandStatusText Text");
        Console.SetOut(log);
        try
        {
            Play(() => Shown("valvepneu"), "click newbutton", "click libbutton");
            Play(() => Shown("libadd") && Editor.cloud.loading != 1, "click valvepneu");
            Play(() => Editor.myasi.asiobjs.Count == 1, "click libadd");
        }
        finally { Console.SetOut(console); }
        var logged = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Contains(logged, l => l.StartsWith("setmodified (asi)"));
        Assert.Contains($"LogTypeCounter:\n  text \"{logged.Count(l => !Regex.IsMatch(l, "^(Warning|Error): |^(GET|POST) .* -> "))}\"\nLogTypeCounter:\n  _countLabel0: at", Player.Show());
        Play(() => Player.Show().Contains("LogTypeCounter:\n  text \"0\"\nLogTypeCounter:\n  text \"0\"\ntext \"Success: clear\""), "console clear");
        Play(() => Player.Show().Contains("text \"Failed: nosuchcommand\""), "console nosuchcommand");
    }

    // The demo, test and older scripts, each put on an object of the editor scene with what it expects beside it, run some frames.
    [Fact]
    public void OtherBehaviours_RunOnAnObject_WithoutException()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            foreach (var line in new[] { "main", "orispline", "ZSpline", "Spline MeshFilter MeshRenderer draw2d", "testobj MeshFilter MeshRenderer draw2d",
                "testchart", "testimgui", "RuntimeGradient SpriteRenderer", "SVGRuntimeLoad SpriteRenderer", "CustomAxisValueFormatterExample",
                "filebrowser", "filebrowser2 TreeViewControl", "showtouchpositions", "Bar", "CommandStatusText Text", "LogTypeCounter", "overddd", "rotatewaiticon", "asilanguage" })
                Assert.True(Player.Do("add " + line));
            Run(1500);
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Contains("testchart:\n  chart LC0: 200 points", Player.Show()); // what they make shows
        Assert.Matches("testobj: [1-9][0-9]* vertices", Player.Show());
    }
}
