using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

// The scene host as mainasi2 makes it (new lorvenor.asi()), fed with .aso text and containers.
public class AsiCoreTests
{
    static readonly string[] links = { "hlink.aco:asi_linkhpneu", "vlink.aco:asi_linkvpneu", "ehlink.aco:asi_linkhelec",
        "evlink.aco:asi_linkvelec", "hlinkh.aco:asi_linkhhydr", "vlinkh.aco:asi_linkvhydr" };

    static readonly string[] others = { "7seg", "acuh", "acup", "affi", "alim0v", "alim24v", "alimechap", "alimexhydr", "alimhydr",
        "aliml1", "aliml2", "aliml3", "alimn", "alimobtur", "alimpneu", "alimv", "coil", "comp4", "compt", "conn", "contact",
        "cylhydr", "cylpneu", "dethydr", "detpneu", "diode", "dummy", "flipflop", "inpu", "light", "logic", "logice", "manod",
        "miscelec", "mischydr", "miscpneu", "mot", "rcod", "regulhydr", "regulpneu", "transf", "valvehydr", "valvepneu", "static" };

    static bool add(lorvenor.asi a, string aco, bool freeplace = false)
    {
        byte[] b = Encoding.UTF8.GetBytes("//ASIITEM:BEGINOBJECT___$\r\n//ASIITEM___$:ACO=" + aco + "\r\n//ASIITEM:ENDOBJECT___$");
        return load(a, b, freeplace);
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
    public void EveryAcoNameCreatesItsComponent()
    {
        var a = new lorvenor.asi();
        var expected = links.Select(l => l.Split(':')).Concat(others.Select(o => new[] { o + ".aco", "asi_" + o })).ToList();
        foreach (var e in expected)
            Assert.True(add(a, e[0].ToUpper()), e[0]);
        Assert.Equal(expected.Select(e => e[1]), a.asiobjs.Select(o => o.GetType().Name));
        Assert.False(add(a, "nothing.aco"));
        Assert.Equal(expected.Count, a.asiobjs.Count);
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

    [Fact]
    public void CopyPastesTheSelectionOnly()
    {
        var a = new lorvenor.asi();
        add(a, "hlink.aco");
        add(a, "alimpneu.aco");
        a.SelectThisObject(1, 1);
        byte[] clip = a.save(-1);
        a.SelectAllObjects(0);
        Assert.True(load(a, clip, true));
        Assert.Equal("asi_linkhpneu asi_alimpneu asi_alimpneu", string.Join(" ", a.asiobjs.Select(o => o.GetType().Name)));
        Assert.Equal(0, a.nselectedobjects);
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
        Assert.Equal("asi_linkhpneu asi_linkvpneu", string.Join(" ", a.asiobjs.Select(o => o.GetType().Name)));
        Assert.Contains("//ASIITEM___1:ACO=vlink.aco", a.txt);

        byte[] d = a.popundo();
        var b = new lorvenor.asi();
        Assert.True(load(b, d));
        Assert.Equal("asi_linkhpneu asi_alimpneu asi_linkvpneu", string.Join(" ", b.asiobjs.Select(o => o.GetType().Name)));
    }
}
