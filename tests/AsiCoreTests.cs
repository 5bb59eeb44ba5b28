/*
 * Checks the lorvenor.asi scene host, both alone and inside the mainasi2 editor scene that
 * Editor() loads. The add and load helpers push one item's bytes into a scene through AddObject.
 * The describe and names helpers render a scene as one string, so a single assert compares it. The
 * joints helper reads each component's connection points through the non-public
 * getmatrixconnexions and counts how many meet at each point. Each test builds its own scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// The scene host as mainasi2 makes it (new lorvenor.asi()), fed with .aso text and containers; and the editor scene
// as the player builds it, where mainasi2 adds, edits and draws (asi.loop every frame) the components.
public class AsiCoreTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so every test starts
    /// from a reset player loop.
    /// </summary>
    public void Dispose() => PlayerLoop.Reset();

    static mainasi2 Editor()
    {
        mainasi.zoom = 1;
        mainasi.orgpos = Vector2.zero;
        Player.Start();
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        // One frame runs so the loaded scene's objects exist before FindObjectsOfType looks for
        // the editor; onnew then starts a new project before the tests read m.myasi.
        PlayerLoop.Frame();
        var m = UnityEngine.Object.FindObjectsOfType<mainasi2>()[0];
        m.onnew();
        return m;
    }

    /// <summary>
    /// Each entry pairs an item file with the class it must create, split at the colon.
    /// </summary>
    static readonly string[] links = { "hlink.aco:asi_linkhpneu", "vlink.aco:asi_linkvpneu", "ehlink.aco:asi_linkhelec",
        "evlink.aco:asi_linkvelec", "hlinkh.aco:asi_linkhhydr", "vlinkh.aco:asi_linkvhydr" };

    /// <summary>
    /// For these, name.aco must create asi_name, e.g. 7seg.aco gives asi_7seg.
    /// </summary>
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
        // Every call gets fresh counters, since AddObject takes the list and count by ref; its
        // bool result is passed back so tests can assert on it.
        List<uint> num = new List<uint>();
        uint n = 0;
        return a.AddObject(null, ref b, ref num, ref n, true, freeplace, true);
    }

    static string describe(lorvenor.asi a)
    {
        // One entry per object, "TypeName x,y,r wxh", joined with semicolons, so two scenes
        // compare as single strings.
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
        // The saved scene holds a moved, turned and resized link and a group; a fresh host must
        // load back the same positions, sizes, text lines and group.
        byte[] f = a.save(-2);

        var b = new lorvenor.asi();
        Assert.True(load(b, f));
        Assert.Equal(describe(a), describe(b));
        Assert.Equal(a.txt, b.txt);
        Assert.Equal(new uint[] { 0, 2 }, b.grouplist.Single());
    }

    [Fact]
    public void ALineWithTwoMarkers_IsKeptOnce_WithBothNumbered()
    {
        var a = new lorvenor.asi();
        add(a, "alimpneu.aco");
        // The appended line holds the marker ___$ twice; after loading, it must appear once, with
        // both markers replaced by 1.
        Assert.True(load(a, Encoding.UTF8.GetBytes(PlayerSession.Project("alimpneu.aco") + "\r\n//ASIITEM___$:NOTE=___$")));
        Assert.Equal(new[] { "//ASIITEM___1:NOTE=___1" }, a.txt.Where(l => l.Contains("NOTE")));
    }

    [Fact]
    public void ScaleCodesBelow64_DivideTheCoordinate()
    {
        var a = new lorvenor.asi();
        // Worked values: code 1 gives 5, code 129 (bit 128 set) gives -5, and code 65 gives 20.
        Assert.Equal(new[] { 5, -5, 20 }, new[] { 1, 128 | 1, 65 }.Select(c => a.scale(10, c))); // 128 | 1: minus one
    }

    static string names(lorvenor.asi a) => string.Join(" ", a.asiobjs.Select(o => o.GetType().Name));

    // How many connection points of the components meet at each grid point, as the link drawing and the simulation join them.
    static string joints(lorvenor.asi a)
    {
        var ends = new List<string>();
        for (uint o = 0; o < a.asiobjs.Count; o++)
        {
            // Reflection writes ref and out values back into the args array, so after Invoke
            // args[1] holds the point count, and args[2] and args[3] hold the x and y values.
            object[] args = { o, 0u, new decimal[100], new decimal[100], new int[100] };
            typeof(lorvenor.asi).GetMethod("getmatrixconnexions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, args);
            for (int k = 0; k < (uint)args[1]; k++) ends.Add(((decimal[])args[2])[k] + "," + ((decimal[])args[3])[k]);
        }
        // Equal "x,y" strings are grouped and the group sizes listed in ascending order; three
        // points, each met by two ends, give "2 2 2".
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
        // At ten drawing units a grid step, 10,200 is grid 1,20, 10,60 is the bend at 1,6 and
        // 110,60 is grid 11,6; each point is pressed, then released.
        foreach (var (x, y) in new[] { (10, 200), (10, 60), (110, 60) }) // click the point, a bend, the other point
        {
            a.loop(x, y, true, false);
            a.loop(x, y, false, false);
        }
        Assert.Equal("asi_alimpneu asi_cylpneu asi_linkvpneu asi_linkhpneu", names(a));
        // The run yields a vertical, then a horizontal link, and each of the three points is met
        // by exactly two ends.
        Assert.Equal("2 2 2", joints(a));
        a.SelectAllObjects(1);
        foreach (Action edit in new Action[] { m.onrotatebutton, m.onrotatebutton, m.onfliph, m.onrotatebutton, m.onflipv })
        {
            edit();
            Assert.Equal("2 2 2", joints(a));
        }
    }

    [Fact]
    public void DoubleRodCylinderWithEndBlocks_OffersFiveMechanicalPoints()
    {
        // What a valve with a mechanical drive asks of each part: the piston and two points at each rod end.
        var a = new lorvenor.asi();
        Assert.True(add(a, "cylhydr.aco"));
        Assert.True(add(a, "cylpneu.aco"));
        ((asi_cylhydr)a.asiobjs[0]).D.tige___ = 1;
        ((asi_cylhydr)a.asiobjs[0]).D.btige___ = 1;
        ((asi_cylpneu)a.asiobjs[1]).D.tige___ = 1;
        ((asi_cylpneu)a.asiobjs[1]).D.btige___ = 1;
        // Both cylinders, with both flags set, must report five points, and none of the first five
        // rectangles may be null.
        foreach (var o in a.asiobjs)
        {
            int n = 0;
            lorvenor.asi.Rect[] rects = null;
            o.getmecconnexion___(ref n, ref rects);
            Assert.Equal(5, n);
            Assert.All(rects.Take(n), r => Assert.NotNull(r));
        }
    }
}
