using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnitvaldaLor;
using Xunit;

// The scene host as mainasi2 makes it (new lorvenor.asi()), fed with .aso text and containers; and the editor scene
// as the player builds it, where mainasi2 adds, edits and draws (asi.loop every frame) the components.
public class AsiCoreTests : IDisposable
{
    public void Dispose() => PlayerLoop.Reset();

    static mainasi2 Editor()
    {
        mainasi.zoom = 1;
        mainasi.orgpos = Vector2.zero;
        Player.Start();
        UnitvaldaLor.SceneManagement.SceneManager.LoadScene(1);
        PlayerLoop.Frame();
        var m = UnitvaldaLor.Object.FindObjectsOfType<mainasi2>()[0];
        m.onnew();
        return m;
    }

    static readonly string[] links = { "hlink.aco:asi_linkhpneu", "vlink.aco:asi_linkvpneu", "ehlink.aco:asi_linkhelec",
        "evlink.aco:asi_linkvelec", "hlinkh.aco:asi_linkhhydr", "vlinkh.aco:asi_linkvhydr" };

    static readonly string[] others = { "7seg", "acuh", "acup", "affi", "alim0v", "alim24v", "alimechap", "alimexhydr", "alimhydr",
        "aliml1", "aliml2", "aliml3", "alimn", "alimobtur", "alimpneu", "alimv", "coil", "comp4", "compt", "conn", "contact",
        "cylhydr", "cylpneu", "dethydr", "detpneu", "diode", "dummy", "flipflop", "inpu", "light", "logic", "logice", "manod",
        "miscelec", "mischydr", "miscpneu", "mot", "rcod", "regulhydr", "regulpneu", "transf", "valvehydr", "valvepneu", "static" };

    static bool add(lorvenor.asi a, string aco, bool freeplace = false)
    {
        return load(a, PlayerSession.Item(aco), freeplace);
    }

    static bool load(lorvenor.asi a, byte[] b, bool freeplace = false)
    {
        List<uint> num = new List<uint>();
        uint n = 0;
        return a.AddObject(null, ref b, ref num, ref n, true, freeplace, true);
    }

    static string describe(lorvenor.asi a)
    {
        return string.Join(";", Enumerable.Range(0, a.asiobjs.Count).Select(i =>
        {
            int x = 0, y = 0, r = 0;
            uint w = 0, h = 0;
            a.GetObjectPos(i, ref x, ref y, ref r);
            a.GetObjectSize(i, ref w, ref h);
            return a.asiobjs[i].GetType().Name + " " + x + "," + y + "," + r + " " + w + "x" + h;
        }));
    }

    [Fact]
    public void EveryAcoNameCreatesItsComponent_AndTheEditorDrawsIt()
    {
        var m = Editor();
        var expected = links.Select(l => l.Split(':')).Concat(others.Select(o => new[] { o + ".aco", "asi_" + o })).ToList();
        List<uint> added = null;
        foreach (var e in expected)
            Assert.Equal(0, m.addaso(null, PlayerSession.Item(e[0].ToUpper()), ref added));
        var a = m.myasi;
        Assert.Equal(expected.Select(e => e[1]), a.asiobjs.Select(o => o.GetType().Name));
        Assert.Equal(-1, m.addaso(null, PlayerSession.Item("nothing.aco"), ref added));
        Assert.Equal(expected.Count, a.asiobjs.Count);

        PlayerLoop.Frame();
        PlayerLoop.Frame();
        // every component but the two that draw nothing (dummy, static) leaves its shapes in its mesh
        var drawn = a.asiobjs.Where(o => o.d2ddrawstatic.GetComponent<MeshFilter>().mesh?.vertices.Length > 0).Select(o => o.GetType().Name);
        Assert.Equal(expected.Select(e => e[1]).Except(new[] { "asi_dummy", "asi_static" }), drawn);
    }

    [Fact]
    public void SavedSceneLoadsBackTheSame()
    {
        var a = new lorvenor.asi();
        add(a, "hlink.aco");
        add(a, "alimpneu.aco");
        add(a, "vlinkh.aco");
        a.SetObjectPos(0, 3, 4, 1);
        a.SetObjectSize(0, 70, 0);
        a.SetObjectPos(1, -2, 9, 2);
        a.grouplist.Add(new List<uint> { 0, 2 });
        byte[] f = a.save(-2);

        var b = new lorvenor.asi();
        Assert.True(load(b, f));
        Assert.Equal(describe(a), describe(b));
        Assert.Equal(a.txt, b.txt);
        Assert.Equal(new uint[] { 0, 2 }, b.grouplist.Single());
    }

    static string pos(lorvenor.asi a, int i)
    {
        int x = 0, y = 0, r = 0;
        a.GetObjectPos(i, ref x, ref y, ref r);
        return x + "," + y + "," + r.ToString("X");
    }

    static string names(lorvenor.asi a) => string.Join(" ", a.asiobjs.Select(o => o.GetType().Name));

    static void select(lorvenor.asi a, params uint[] objects)
    {
        a.SelectAllObjects(0);
        foreach (uint o in objects) a.SelectThisObject(o, 1);
    }

    // A pneumatic circuit through the editor's own handlers: the library's Add (OnAddSuccess), a mouse drag (asi.loop),
    // ROTATE, FLIP HOR./VERT., COPY, PASTE, DELETE and UNDO.
    [Fact]
    public void PneumaticCircuit_EditedThroughTheEditorHandlers()
    {
        var m = Editor();
        foreach (string aco in new[] { "alimpneu", "valvepneu", "cylpneu", "hlink", "vlink" })
            m.OnAddSuccess(PlayerSession.Item(aco + ".aco"));
        var a = m.myasi;
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("-48,0,0", pos(a, i))); // a quarter screen left of the centre
        Assert.Equal(5, a.undo.Count);
        a.SetObjectPos(1, -40, 0, 0);
        a.SetObjectPos(2, -10, 0, 0);

        // press on the cylinder, drag: it follows the mouse from where the drag began (1 grid = 10 units)
        a.loop(-50, 30, true, false);
        a.loop(-50, 40, true, false);
        a.loop(-20, 60, true, false);
        a.loop(-20, 60, false, false);
        Assert.Equal("-7,2,0", pos(a, 2));
        Assert.Equal("-40,0,0", pos(a, 1));

        select(a, 1); // the valve, 20 x 6 grid: turns a quarter about its centre, then back after four turns
        m.onrotatebutton();
        Assert.Equal("-33,-7,1", pos(a, 1));
        for (int i = 0; i < 3; i++) m.onrotatebutton();
        Assert.Equal("-40,0,0", pos(a, 1));
        m.onfliph();
        Assert.Equal("-40,6,60000", pos(a, 1)); // y scale -64, drawn upward from its bottom
        m.onfliph();
        m.onflipv();
        Assert.Equal("-20,0,600", pos(a, 1));
        m.onflipv();
        Assert.Equal("-40,0,0", pos(a, 1));

        // copy a link, the valve and the cylinder; paste puts the copies where they overlap nothing, and once only
        select(a, 1, 2, 3);
        m.oncopybutton();
        m.onpastebutton();
        m.onpastebutton();
        Assert.Equal("asi_alimpneu asi_valvepneu asi_cylpneu asi_linkhpneu asi_linkvpneu asi_valvepneu asi_cylpneu asi_linkhpneu", names(a));
        Assert.Equal("16,8,0 49,10,0 8,8,0", pos(a, 5) + " " + pos(a, 6) + " " + pos(a, 7));
        string pasted = describe(a);

        select(a, 7, 5, 1);
        m.ondeletebutton();
        Assert.Equal("asi_alimpneu asi_cylpneu asi_linkhpneu asi_linkvpneu asi_cylpneu", names(a));
        m.onundo();
        Assert.Equal(pasted, describe(m.myasi));
    }

    // How many connection points of the components meet at each grid point, as the link drawing and the simulation join them.
    static string joints(lorvenor.asi a)
    {
        var ends = new List<string>();
        for (uint o = 0; o < a.asiobjs.Count; o++)
        {
            object[] args = { o, 0u, new decimal[100], new decimal[100], new int[100] };
            typeof(lorvenor.asi).GetMethod("getmatrixconnexions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, args);
            for (int k = 0; k < (uint)args[1]; k++) ends.Add(((decimal[])args[2])[k] + "," + ((decimal[])args[3])[k]);
        }
        return string.Join(" ", ends.GroupBy(e => e).Select(g => g.Count()).OrderBy(n => n));
    }

    [Fact]
    public void DrawnLinksJoinThePoints_AndStayJoinedWhenTurnedOrMirrored()
    {
        var m = Editor();
        m.OnAddSuccess(PlayerSession.Item("alimpneu.aco"));
        m.OnAddSuccess(PlayerSession.Item("cylpneu.aco"));
        var a = m.myasi;
        a.SetObjectPos(0, 0, 20, 0); // its point at grid 1,20; the cylinder's at 11,6
        a.SetObjectPos(1, 10, 0, 0);
        foreach (var (x, y) in new[] { (10, 200), (10, 60), (110, 60) }) // click the point, a bend, the other point
        {
            a.loop(x, y, true, false);
            a.loop(x, y, false, false);
        }
        Assert.Equal("asi_alimpneu asi_cylpneu asi_linkvpneu asi_linkhpneu", names(a));
        Assert.Equal("2 2 2", joints(a));
        a.SelectAllObjects(1);
        foreach (Action edit in new Action[] { m.onrotatebutton, m.onrotatebutton, m.onfliph, m.onrotatebutton, m.onflipv })
        {
            edit();
            Assert.Equal("2 2 2", joints(a));
        }
    }

    [Fact]
    public void DeleteRenumbersAndUndoGivesTheSceneBack()
    {
        var a = new lorvenor.asi();
        add(a, "hlink.aco");
        add(a, "alimpneu.aco");
        add(a, "vlink.aco");
        int reported = -1;
        a.OnSelectedObjectsChanged += n => reported = n;
        a.SelectAllObjects(1);
        Assert.Equal(3, reported);
        a.SelectAllObjects(0);
        a.SelectThisObject(1, 1);
        Assert.Equal(1, reported);

        a.setmodified(false, false);
        uint[] sel = null;
        a.GetSelectedObjects(ref sel);
        Assert.True(a.deleteobject(sel.Single()));
        Assert.Equal("asi_linkhpneu asi_linkvpneu", names(a));
        Assert.Contains("//ASIITEM___1:ACO=vlink.aco", a.txt);

        byte[] d = a.popundo();
        var b = new lorvenor.asi();
        Assert.True(load(b, d));
        Assert.Equal("asi_linkhpneu asi_alimpneu asi_linkvpneu", names(b));
    }
}
