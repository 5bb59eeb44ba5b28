using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 23-25 (run and stop, operate components while running, monitor and graph) through the player's editor scene and
// input, against the cloud stand-in; the results are read as `show` prints them.
public class RunJobsTests : PlayerSession
{
    public RunJobsTests() => LogIn();

    // What `show` prints for component k, and a value in it ("Voltage 24" or a drawn text "24.00").
    static string Line(int k) => Player.Show().Split('\n').First(l => l.StartsWith($"  {k} "));
    static double Value(int k, string name) => double.Parse(Regex.Match(Line(k), Regex.Escape(name) + " ?(-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    // The mouse line on action zone z of component k (or its middle when it has none), where the screen shows it.
    static string Mouse(int k, int z, string button)
    {
        var a = Editor.myasi;
        int x = 0, y = 0, r = 0;
        uint w = 0, h = 0;
        a.GetObjectPos(k, ref x, ref y, ref r);
        a.GetObjectSize(k, ref w, ref h);
        decimal[] n = { 0 };
        int[] rect = { 0, 0, (int)w, (int)h }, id = new int[128];
        Array.Resize(ref rect, 512);
        a.asiobjs[k].getactionzones___(r, ref n, ref rect, ref id);
        double dx = x * 10 + (rect[4 * z] + rect[4 * z + 2]) / 2.0, dy = y * 10 + (rect[4 * z + 1] + rect[4 * z + 3]) / 2.0;
        return $"mouse {dx * mainasi.zoom + Screen.width / 2f + mainasi.orgpos.x / draw2d.screencoef.x:0} {Screen.height / 2f - dy * mainasi.zoom + mainasi.orgpos.y / draw2d.screencoef.y:0} left {button}";
    }

    static void Click(int k, int z = 0) { Play(() => true, Mouse(k, z, "down")); Play(() => true, Mouse(k, z, "up")); }

    // RUN, once the toolbar shows it.
    static void ClickRun()
    {
        Play(() => GameObject.Find("playbutton"));
        Play(() => Player.Show().Contains("running"), "click playbutton");
    }

    // A new project: a hydraulic supply piped to a single-acting cylinder (returned).
    static int NewHydraulicCylinder()
    {
        Play(() => Editor.myasi != null, "click newbutton");
        SimulationTests.Add("alimhydr.aco", 0, 20);
        int cylinder = SimulationTests.Add("cylhydr.aco", 10, 0);
        SimulationTests.Link("h", 1, 20, 11, 6);
        return cylinder;
    }

    [Fact]
    public void RunAndStop_EachTechnologyGivesItsResults()
    {
        // pneumatic: owner 0's example, a supply piped to a cylinder
        Play(() => Player.Show().Contains("EXAMPLESEN (read only)"), "click loadbutton");
        Play(() => Player.Show().Contains("cylinder.aso (read only)"), "click \"EXAMPLESEN (read only)\"");
        Play(() => GameObject.Find("playbutton"), "click \"cylinder.aso (read only)\"", "click \"cylinder.aso (read only)\"");
        Assert.Contains("Rod position 0 mm", Line(1));
        ClickRun();
        Play(() => Line(1).Contains("Rod position 100 mm"));
        Play(() => Player.Show().Contains("stopped") && Line(1).Contains("Rod position 0 mm"), "click playbutton");
        Assert.False(GameObject.Find("graphicbutton"));

        // hydraulic: the supply pushes the cylinder's rod out; electric: 24 V across a voltmeter to 0 V
        Play(() => Editor.myasi.asiobjs.Count == 0, "click newbutton", "click yesnocanceldlgno");
        int cylinder = NewHydraulicCylinder();
        SimulationTests.Add("alim0v.aco", 30, 0);
        int voltmeter = SimulationTests.Add("light.aco", 40, 0, 3);
        SimulationTests.Add("alim24v.aco", 50, 0);
        SimulationTests.Link("e", 32, 5, 40, 2); SimulationTests.Link("e", 47, 2, 52, 5);
        ClickRun();
        Play(() => Value(cylinder, "Rod position") > 50 && Line(voltmeter).Contains("\"24.00\""));
        Assert.Equal(24, Value(voltmeter, "Voltage"), 1);
        Play(() => Player.Show().Contains("stopped") && Line(voltmeter).Contains("Voltage 0 V"), "click playbutton");
    }

    // The pump still feeds the single-acting cylinder at its end: the rod stays out (2 s of engine time).
    [Fact]
    public void Run_APumpHoldsASingleActingCylinderAtItsEnd()
    {
        int cylinder = NewHydraulicCylinder();
        ClickRun();
        Play(() => Value(cylinder, "Rod position") == 100);
        double end = SharpCircuit.Program.ges + 2;
        Play(() => SharpCircuit.Program.ges > end || Value(cylinder, "Rod position") < 100);
        Assert.Equal(100, Value(cylinder, "Rod position"));
    }

    // 24 V -> push button -> voltmeter -> 0 V; 24 V -> switch (at rest closed) -> voltmeter -> 0 V; adjustable supply ->
    // voltmeter -> 0 V; a preset counter.
    [Fact]
    public void Operate_PushButtonSwitchPresetAndAdjustableSupply()
    {
        Play(() => Editor.myasi != null, "click newbutton");
        SimulationTests.Add("alim24v.aco", 0, 0);
        SimulationTests.Add("alim0v.aco", 30, 0);
        int button = SimulationTests.Add("contact.aco", 10, 0, 4), v1 = SimulationTests.Add("light.aco", 20, 0, 3);
        int @switch = SimulationTests.Add("contact.aco", 10, 10, 12), v2 = SimulationTests.Add("light.aco", 20, 10, 3);
        int supply = SimulationTests.Add("alimv.aco", 0, 20), v3 = SimulationTests.Add("light.aco", 20, 20, 3);
        ((asi_alimv.datas)Editor.myasi.asiobjs[supply].getD()).adjustable___ = 1; // as an adjustable supply's file holds it
        int preset = SimulationTests.Add("compt.aco", 40, 0, 1);
        SimulationTests.Link("e", 2, 5, 10, 3); SimulationTests.Link("e", 17, 3, 20, 2); SimulationTests.Link("e", 27, 2, 32, 5);
        SimulationTests.Link("e", 2, 5, 10, 13); SimulationTests.Link("e", 17, 13, 20, 12); SimulationTests.Link("e", 27, 12, 32, 5);
        SimulationTests.Link("e", 2, 25, 20, 22); SimulationTests.Link("e", 27, 22, 32, 5);
        ClickRun();
        Play(() => Line(v1).Contains("\"0.00\"") && Line(v2).Contains("\"24.00\"") && Line(v3).Contains("\"24.00\""));

        Play(() => Line(v1).Contains("\"24.00\""), Mouse(button, 0, "down"));
        Play(() => Line(v1).Contains("\"0.00\""), Mouse(button, 0, "up"));
        Click(@switch);
        Play(() => Line(v2).Contains("\"0.00\""));
        Assert.Contains("\"+\"; \"1\"; \"0\"; \"0\"", Line(preset));
        Click(preset, 1); // the hundreds' "+"
        Assert.Contains("\"+\"; \"2\"; \"0\"; \"0\"", Line(preset));

        Click(supply);
        Play(() => Player.Show().Contains("slider sliderforasiobj(Clone) = 1"));
        Play(() => Line(supply).Contains("\"12.0V\"") && Line(v3).Contains("\"12.00\""), "slide \"sliderforasiobj(Clone)\" 0.5");
    }

    // A hydraulic 4/2 valve with a hand lever: at rest P-B, A-T; switched, P-A, B-T. Supply -> P (16,16), A (16,10) ->
    // cap side (11,6) and B (19,10) -> rod side (24,6) of a double-acting cylinder, T (19,16) -> tank (31,20).
    [Fact]
    public void Operate_HydraulicValveByHand_DrivesTheCylinderOutThenBack()
    {
        Play(() => Editor.myasi != null, "click newbutton");
        SimulationTests.Add("alimhydr.aco", 0, 20);
        SimulationTests.Add("alimexhydr.aco", 30, 20);
        int valve = SimulationTests.Add("valvehydr.aco", 10, 10, 3), cylinder = SimulationTests.Add("cylhydr.aco", 10, 0, 2);
        var v = (asi_valvehydr)Editor.myasi.asiobjs[valve];
        (v.D.valve1___, v.D.valve2___, v.D.drive1___) = (5, 8, 10);
        SimulationTests.Link("h", 1, 20, 16, 16); SimulationTests.Link("h", 16, 10, 11, 6);
        SimulationTests.Link("h", 19, 10, 24, 6); SimulationTests.Link("h", 19, 16, 31, 20);
        ClickRun();
        Click(valve);
        Play(() => Value(cylinder, "Rod position") > 50);
        Click(valve);
        Play(() => Value(cylinder, "Rod position") < 10);
    }

    // A pneumatic 3/2 valve with a hand lever: at rest A-T; switched, P-A. Supply -> P (16,16), A (16,10) -> cylinder
    // (11,6), T (19,16) -> exhaust (31,20).
    [Fact]
    public void Operate_PneumaticValveByHand_DrivesTheCylinderOutThenBack()
    {
        Play(() => Editor.myasi != null, "click newbutton");
        SimulationTests.Add("alimpneu.aco", 0, 20);
        SimulationTests.Add("alimechap.aco", 30, 20);
        int valve = SimulationTests.Add("valvepneu.aco", 10, 10), cylinder = SimulationTests.Add("cylpneu.aco", 10, 0);
        ((asi_valvepneu)Editor.myasi.asiobjs[valve]).D.drive1___ = 10;
        SimulationTests.Link("", 1, 20, 16, 16); SimulationTests.Link("", 16, 10, 11, 6); SimulationTests.Link("", 19, 16, 31, 20);
        ClickRun();
        Click(valve);
        Play(() => Value(cylinder, "Rod position") > 50);
        Click(valve);
        Play(() => Value(cylinder, "Rod position") < 10);
    }

    // Selecting the running cylinder shows MONITOR; MONITOR opens the graph with the rod position the engine reports.
    [Fact]
    public void Monitor_TheSelectedComponent_InTheGraph()
    {
        int cylinder = NewHydraulicCylinder();
        ClickRun();
        Assert.DoesNotContain("\"MONITOR\"", Player.Show());
        Click(cylinder);
        Play(() => Player.Show().Contains("\"MONITOR\""));
        Play(() => Regex.IsMatch(Player.Show(), "chart linechart: [1-9][0-9]* points, last [1-9]"), "click monitoringbutton");
        Assert.Contains("text \"Rod position (mm)\"", Player.Show());
        Play(() => !Player.Show().Contains("\"MONITOR\"")); // it is monitored now
        Play(() => !GameObject.Find("graph"), "click graphclose");
        Play(() => Regex.IsMatch(Player.Show(), "chart linechart: [1-9][0-9]* points, last [1-9]"), "click graphicbutton"); // GRAPH
        Play(() => !GameObject.Find("graph"), "click playbutton");
    }
}
