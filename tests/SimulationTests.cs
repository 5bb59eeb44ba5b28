using System;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Circuits of each technology simulated by the program as the editor runs them: the player's editor scene, parts
// added by .aco name through mainasi2.addaso, links drawn as the program draws them, RUN, then the player loop in
// real time (FixedUpdate: hydraulic engine each tick, asi.run() each tenth; electric engine coroutine each frame).
public class SimulationTests : IDisposable
{
    readonly string oldEndpoint = cloud.endpoint;
    static mainasi2 m => UnityEngine.Object.FindObjectsOfType<mainasi2>().First();
    static lorvenor.asi a => m.myasi;

    public SimulationTests()
    {
        cloud.endpoint = "http://127.0.0.1:9/";
        PlayerLoop.Reset();
        Player.Build(1);
        PlayerLoop.Frame();
        m.initializeasi();
    }

    public void Dispose()
    {
        m.stop();
        PlayerLoop.Reset();
        cloud.endpoint = oldEndpoint;
    }

    // Adds a part by its .aco name at x,y (grid units), with a model, as the library and the properties do.
    internal static int Add(string aco, int x, int y, uint model = uint.MaxValue)
    {
        var nasi = new System.Collections.Generic.List<uint>();
        Assert.Equal(0, m.addaso(null, PlayerSession.Item(aco), ref nasi, true, false));
        int k = (int)nasi[0];
        var o = a.asiobjs[k];
        o.setconf___(model, o.getconf___(out _, out _));
        a.SetObjectPos((uint)k, x, y, 0);
        return k;
    }

    // A link from x1,y1 to x2,y2 (across, then down or up) as the editor makes it: tech "" pneumatic, "e" electric,
    // "h" hydraulic.
    internal static void Link(string tech, int x1, int y1, int x2, int y2)
    {
        string name(string d) => tech == "h" ? d + "linkh.aco" : tech + d + "link.aco";
        if (x1 != x2) Segment(name("h"), Math.Min(x1, x2), y1, Math.Abs(x2 - x1), 0);
        if (y1 != y2) Segment(name("v"), x2, Math.Min(y1, y2), 0, Math.Abs(y2 - y1));
    }

    static void Segment(string aco, int x, int y, int w, int h)
    {
        int k = Add(aco, x, y);
        a.SetObjectSize((uint)k, w * 10, h * 10);
    }

    // Runs the player loop in real time for the given seconds.
    static void Run(double seconds)
    {
        for (var w = System.Diagnostics.Stopwatch.StartNew(); w.Elapsed.TotalSeconds < seconds; ) { PlayerLoop.Frame(); Thread.Sleep(5); }
    }

    void Press(int k, int evt, int zone = 1)
    {
        a.eventobject = k;
        a.asiobjs[k].mouseevent___(evt, zone);
    }

    [Fact]
    public void Pneumatic_HandValveDrivesADoubleActingCylinderOutAndBack()
    {
        // supply (1,20) -> P (16,16) of a 5/2 valve at 10,10 (A 16,10, B 19,10, R 19,16); A -> cylinder cap side
        // (11,6), B -> rod side (24,6)
        Add("alimpneu.aco", 0, 20);
        var v = (asi_valvepneu)a.asiobjs[Add("valvepneu.aco", 10, 10, 3)];
        v.D.valve1___ = 5; // A-P, B-R
        v.D.valve2___ = 8; // A-R, B-P
        v.D.drive1___ = 10; // hand lever (action zone 0)
        var c = (asi_cylpneu)a.asiobjs[Add("cylpneu.aco", 10, 0, 2)];
        Link("", 1, 20, 16, 16); Link("", 16, 10, 11, 6); Link("", 19, 10, 24, 6);
        m.onrunstopbutton();
        Run(1.5);
        Assert.Equal(0u, c.D.position___);
        Press(a.asiobjs.IndexOf(v), 2, 0);
        Run(3);
        uint outpos = c.D.position___;
        Assert.True(outpos > 0);
        Press(a.asiobjs.IndexOf(v), 2, 0);
        Run(3);
        Assert.True(c.D.position___ < outpos);
    }

    // 24 V (port 2,5) -> push button (10,3)-(17,3) -> coil K1 (20,2)-(27,2), or (20,4)-(27,4) for a counting one,
    // -> 0 V (32,5); 24 V (port 2,5) -> contact K1 (10,13)-(17,13) -> lamp (20,12)-(27,12) -> 0 V (32,5)
    (int pb, asi_light lamp) Relay(uint coilmodel = 0)
    {
        Add("alim24v.aco", 0, 0);
        Add("alim0v.aco", 30, 0);
        int pb = Add("contact.aco", 10, 0, 4);
        int coil = Add("coil.aco", 20, 0, coilmodel), y = coilmodel == 10 ? 4 : 2;
        int k1 = Add("contact.aco", 10, 10, 0);
        int lamp = Add("light.aco", 20, 10, 0);
        a.asiobjs[coil].setproperties___(0x500, "K1".PadRight(512, '\0').ToCharArray());
        a.asiobjs[k1].setproperties___(0x500, "K1".PadRight(512, '\0').ToCharArray());
        Link("e", 2, 5, 10, 3); Link("e", 17, 3, 20, y); Link("e", 27, y, 32, 5);
        Link("e", 2, 5, 10, 13); Link("e", 17, 13, 20, 12); Link("e", 27, 12, 32, 5);
        return (pb, (asi_light)a.asiobjs[lamp]);
    }

    [Fact]
    public void Electric_PushButtonDrivesACoilWhoseContactLightsTheLamp()
    {
        var (pb, l) = Relay();
        var wires = a.asiobjs.OfType<asi_linkvelec>().ToList();
        foreach (var w in wires) // the wires in a colour of their own, shown once the editor redraws them
            foreach (var (p, v) in new[] { (10, 1), (12, (int)lorvenor.asi.RGB(0, 255, 0)), (13, (int)lorvenor.asi.RGB(0, 255, 0)) })
                w.setproperties___(p, v);
        m.onrunstopbutton();
        Run(1);
        Assert.Equal(0, l.D.lightstate___);
        wires.ForEach(w => w.setproperties___(0x4FFFFFFF, 2));
        PlayerLoop.Frame();
        Assert.All(wires, w => Assert.Contains(new Color(0, 1, 0, 1), w.d2dvisudrawstatic.GetComponent<MeshFilter>().mesh.colors));
        Press(pb, 2);
        Run(1);
        Assert.Equal(1, l.D.lightstate___);
        Assert.Equal(24 / 100.0, l.D.intensity___, 3); // 24 V over the lamp's 100 ohm
        Press(pb, 1);
        Run(1);
        Assert.Equal(0, l.D.lightstate___);
    }

    [Fact]
    public void Stop_EndsTheRun_AndASecondRunStartsClean()
    {
        var (pb, l) = Relay();
        m.onrunstopbutton();
        Run(1);
        Press(pb, 2);
        Run(1);
        Assert.Equal(1, l.D.lightstate___);
        m.onrunstopbutton();
        Assert.False(a.runing);
        Assert.Null(lorvenor.asi.tovaldalor_e);
        m.onrunstopbutton();
        Run(1);
        Assert.Equal(0, l.D.lightstate___);
        Press(pb, 2);
        Run(1);
        Assert.Equal(1, l.D.lightstate___);
    }

    [Fact]
    public void Electric_ACountingRelayStaysPickedUp_WhenAPropertyChangesDuringTheRun()
    {
        var (pb, l) = Relay(10);
        a.asiobjs.OfType<asi_coil>().Single().D.counter___ = 1;
        m.onrunstopbutton();
        Run(1);
        Press(pb, 2);
        Run(1);
        Press(pb, 1);
        Run(1);
        Assert.Equal(1, l.D.lightstate___); // one pulse counted: picked up until reset
        a.ydynmodifrequired_e = 1; // as a property validated during the run asks
        Run(1.5);
        Assert.Equal(1, l.D.lightstate___);
    }

    [Fact]
    public void Electric_ShortCircuitCutsTheSupply()
    {
        // 24 V wired straight to 0 V: the client sees the huge current and has the engine cut the source
        // (set value AB12 on the fast channel).
        Add("alim24v.aco", 0, 0);
        Add("alim0v.aco", 10, 0);
        int link = a.asiobjs.Count;
        Link("e", 2, 5, 12, 5);
        m.onrunstopbutton();
        Run(1.5);
        object i = null;
        a.asiobjs[link].getproperties___(258, ref i);
        Assert.Equal(0f, (float)i);
    }
    [Fact]
    public void Electric_MotorCounterAndMiscPartReachTheEngineAndShowItsValues()
    {
        // 24 V (2,5) -> emergency stop S1 (15,10)-(15,17) -> stepper motor (20,20)-(24,20) -> 0 V (32,5);
        // 24 V (2,5) -> counter pulse input (0,31); 24 V (2,5) -> a valve's solenoid (37,11)-(37,15) -> 0 V (32,5)
        Add("alim24v.aco", 0, 0);
        Add("alim0v.aco", 30, 0);
        int s1 = Add("miscelec.aco", 10, 10, 9);
        var mot = (asi_mot)a.asiobjs[Add("mot.aco", 20, 20, 3)];
        mot.D.seuilminimotor___ = 6; // the stepper's own threshold (the part keeps the DC motor's 50 V from creation)
        var cpt = (asi_compt)a.asiobjs[Add("compt.aco", 0, 30, 1)];
        var v = (asi_valvehydr)a.asiobjs[Add("valvehydr.aco", 40, 10)];
        v.D.drive1___ = 12;
        a.asiobjs[s1].setproperties___(0x500, "S1".PadRight(512, '\0').ToCharArray());
        Link("e", 2, 5, 15, 10); Link("e", 15, 17, 20, 20); Link("e", 24, 20, 32, 5); Link("e", 2, 5, 0, 31);
        Link("e", 2, 5, 37, 11); Link("e", 37, 15, 32, 5);
        m.onrunstopbutton();
        Run(1.5);
        Assert.Equal(1, cpt.D.value); // one rising edge counted
        Assert.True(mot.D.moteurangle___ > 0); // turning: 24 V over its 6 V threshold
        Assert.Equal(0, ((asi_miscelec)a.asiobjs[s1]).D.value___);
        Assert.Equal(1, v.D.drive1elecmecvalue___); // the solenoid energised
        Press(s1, 1);
        Run(1);
        Assert.Equal(1, ((asi_miscelec)a.asiobjs[s1]).D.value___); // the engine's switch state: open
        double angle = mot.D.moteurangle___;
        Run(0.5);
        Assert.Equal(angle, mot.D.moteurangle___);
    }

    [Fact]
    public void Hydraulic_AProportionalValveOfEveryModelReachesTheEngine()
    {
        // The client sizes the create message before writing it: a proportional valve whose model sends no
        // resistors (1, 8) must not be counted as sending them, or nothing is sent and the run shows nothing.
        Add("alimhydr.aco", 0, 0);
        var v = (asi_valvehydr)a.asiobjs[Add("valvehydr.aco", 10, 10, 1)];
        v.D.proportionnal___ = 1;
        m.onrunstopbutton();
        Run(0.5);
        Assert.NotNull(SharpCircuit.Program.yelms);
    }

    [Fact]
    public void Electric_CounterModel0CountsItsClockInput()
    {
        // 24 V (2,5) -> the clock input (0,33) of a counter of model 0; its reset input (0,31) open.
        Add("alim24v.aco", 0, 0);
        var cpt = (asi_compt)a.asiobjs[Add("compt.aco", 0, 30, 0)];
        Link("e", 2, 5, 0, 33);
        m.onrunstopbutton();
        Run(1.5);
        Assert.Equal(1, cpt.D.value);
    }
}
