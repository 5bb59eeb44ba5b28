/*
 * Drives the editor through PlayerSession: each Play call pairs input lines (click, key, type,
 * mouse, wheel, touch) with the condition it waits for. The constructor logs in and waits for a
 * new project. Put places components on the grid, At turns drawing points into mouse lines, and
 * Pos and Names read the scene back as strings. Drawing units are ten per grid step, so At(10,200)
 * is grid 1,20.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The editing jobs through the player's editor scene and input, against the cloud stand-in.
public class EditingJobsTests : PlayerSession
{
    readonly mainasi2 m;

    public EditingJobsTests()
    {
        LogIn();
        m = Editor;
        Play(() => m.myasi != null, "click newbutton");
    }

    // The mouse line for a drawing point (drawing units: 10 a grid step), as mainasi2.Update maps the screen.
    static string At(double x, double y, string button = "") =>
        $"mouse {x * mainasi.zoom + Screen.width / 2f + mainasi.orgpos.x / draw2d.screencoef.x:0} {Screen.height / 2f - y * mainasi.zoom + mainasi.orgpos.y / draw2d.screencoef.y:0} {button}";

    // Components placed on the drawing (kind at grid x,y), as the library's Add leaves them, then moved in place.
    void Put(params (string aco, int x, int y)[] items)
    {
        foreach (var (aco, x, y) in items)
        {
            // Each new component is added at the end, so Count - 1 is its index when it is moved
            // to grid x,y unturned.
            m.OnAddSuccess(Item(aco + ".aco"));
            m.myasi.SetObjectPos((uint)m.myasi.asiobjs.Count - 1, x, y, 0);
        }
        Play(() => Shown("bestfitbutton"));
    }

    /// <summary>
    /// The rotation is printed in hex, so flag values read as they are written in the asserts, e.g.
    /// 60601.
    /// </summary>
    string Pos(int i) { int x = 0, y = 0, r = 0; m.myasi.GetObjectPos(i, ref x, ref y, ref r); return $"{x},{y},{r:X}"; }
    /// <summary>
    /// Drops the first four characters, the asi_ prefix: asi_cylpneu gives cylpneu.
    /// </summary>
    string Names => string.Join(" ", m.myasi.asiobjs.Select(a => a.GetType().Name.Substring(4)));

    [Fact]
    public void AddComponent_FromTheLibrary()
    {
        // An empty sub folder in the library lets the test check that a folder offers no Add.
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "0", "LIBEN", "sub"));
        Play(() => Shown("valvepneu"), "click libbutton");
        Play(() => Shown("libadd") && m.cloud.loading != 1, "click valvepneu"); // Add once the preview is loaded
        Play(() => System.Text.RegularExpressions.Regex.IsMatch(Player.Show(), "previewobj: [1-9][0-9]* vertices")); // the item's preview is drawn
        Play(() => m.myasi.asiobjs.Count == 1, "click libadd");
        Assert.Equal("valvepneu", Names);
        Assert.Equal("-48,0,0", Pos(0));
        Play(() => !Shown("libadd"), "click sub"); // a folder: no Add
        Play(() => Shown("playbutton") && Shown("undobutton") && Shown("bestfitbutton"), "click libclose");
    }

    [Fact]
    public void Select_Move_RubberBand()
    {
        Put(("alimpneu", 0, 0), ("cylpneu", 10, 0));
        // A click at drawing 10,10, grid 1,1, lands on the supply only; while something is
        // selected, the library button hides.
        Play(() => Shown("deletebutton") && !Shown("libbutton"), At(10, 10), At(10, 10, "left down"), At(10, 10, "left up"));
        Assert.True(m.myasi.IsSelectedObject(0) && !m.myasi.IsSelectedObject(1));
        // Dragging from 150,30 to 180,60 moves the cylinder three grid steps along x, from 10 to
        // 13.
        Play(() => true, At(150, 30), At(150, 30, "left down"), At(150, 40), At(180, 60), At(180, 60, "left up"));
        Assert.Equal("13,2,0", Pos(1));
        Play(() => m.myasi.nselectedobjects == 0 && Shown("libbutton"), At(-50, 200), At(-50, 200, "left down"), At(-50, 200, "left up"));
        Play(() => m.myasi.nselectedobjects == 2, At(-50, -50, "left down"), At(0, 0), At(200, 100), At(200, 100, "left up"));
    }

    [Fact]
    public void RotateAndMirror()
    {
        Put(("valvepneu", 10, 0)); // 20 x 6 grid: turned about its centre (20,3), then mirrored within the same box
        Play(() => Shown("rotatebutton"), At(110, 30), At(110, 30, "left down"), At(110, 30, "left up"));
        Play(() => Pos(0) == "17,-7,1", "click rotatebutton");
        Play(() => Pos(0) == "17,13,601", "click mirrorhbutton"); // turned a quarter: the x scale mirrors it top to bottom
        Play(() => Pos(0) == "11,13,60601", "click mirrorvbutton");
    }

    // A group is mirrored within its box (here 20 x 8 grid): a second flip gives back the first positions.
    [Fact]
    public void MirrorAGroup_TwiceGivesItBack()
    {
        Put(("valvepneu", 10, 0), ("coil", 22, 1));
        Play(() => m.myasi.nselectedobjects == 2 && Shown("mirrorhbutton"), At(-50, -50, "left down"), At(0, 0), At(400, 200), At(400, 200, "left up"));
        // The box runs from x 10 to 30 and y 0 to 8. A top-to-bottom mirror maps y to 8 - y, so 0
        // becomes 8 and 1 becomes 7. A side mirror maps x to 40 - x, so 10 becomes 30 and 22
        // becomes 18.
        Play(() => Pos(0) + " " + Pos(1) == "10,8,60000 22,7,60000", "click mirrorhbutton");
        Play(() => Pos(0) + " " + Pos(1) == "10,0,0 22,1,0", "click mirrorhbutton");
        Play(() => Pos(0) + " " + Pos(1) == "30,0,600 18,1,600", "click mirrorvbutton");
        Play(() => Pos(0) + " " + Pos(1) == "10,0,0 22,1,0", "click mirrorvbutton");
    }

    [Fact]
    public void CopyAndPaste()
    {
        Put(("alimpneu", 0, 0));
        Play(() => Shown("copybutton"), At(10, 10), At(10, 10, "left down"), At(10, 10, "left up"));
        Play(() => Shown("pastebutton"), "click copybutton");
        Play(() => m.myasi.asiobjs.Count == 2 && m.myasi.IsSelectedObject(1) && !m.myasi.IsSelectedObject(0), "click pastebutton");
        Assert.Equal("alimpneu alimpneu", Names);
        Assert.Equal("2,2,0", Pos(1)); // clear of the first
        Play(() => !Shown("pastebutton"));
    }

    [Fact]
    public void Delete_WithTheKey()
    {
        Put(("alimpneu", 0, 0), ("cylpneu", 10, 0));
        Play(() => Shown("deletebutton"), At(10, 10), At(10, 10, "left down"), At(10, 10, "left up"));
        // The Delete key removes the selected supply, leaving the cylinder at index 0.
        Play(() => m.myasi.asiobjs.Count == 1, "key Delete");
        Assert.Equal("cylpneu", Names);
        Play(() => !Shown("deletebutton"));
    }

    [Fact]
    public void Undo_GivesBackTheDeletedComponent()
    {
        Put(("alimpneu", 0, 0), ("cylpneu", 10, 0));
        // The click at grid 15,3 selects the cylinder; undo must restore it after the supply, with
        // its position unchanged.
        Play(() => Shown("deletebutton"), At(150, 30), At(150, 30, "left down"), At(150, 30, "left up"));
        Play(() => m.myasi.asiobjs.Count == 1, "click deletebutton");
        Play(() => m.myasi.asiobjs.Count == 2, "click undobutton");
        Assert.Equal("alimpneu cylpneu", Names);
        Assert.Equal("0,0,0 10,0,0", Pos(0) + " " + Pos(1));
    }

    [Fact]
    public void DrawLinks_BetweenConnectionPoints()
    {
        Put(("alimpneu", 0, 20), ("cylpneu", 10, 0)); // connection points at grid 1,20 and 11,6
        Play(() => Shown("editlinksbutton"), At(10, 200), At(10, 200, "left down"), At(10, 200, "left up"));
        // The click at 10,60 sets a bend at grid 1,6, and the click at 110,60 ends on the
        // cylinder's point, giving a vertical and a horizontal link.
        Play(() => m.myasi.asiobjs.Count == 4, At(10, 150), At(10, 60), At(10, 60, "left down"), At(10, 60, "left up"), At(60, 60), At(110, 60, "left down"), At(110, 60, "left up"));
        Assert.Equal("alimpneu cylpneu linkvpneu linkhpneu", Names);
        Assert.Equal("1,6,0 1,6,0", Pos(2) + " " + Pos(3));
        uint w = 0, h = 0, w2 = 0, h2 = 0;
        m.myasi.GetObjectSize(2, ref w, ref h);
        m.myasi.GetObjectSize(3, ref w2, ref h2);
        // Both links start at the bend 1,6. The vertical one spans y 6 to 20, 14 steps or 140
        // units; the horizontal one spans x 1 to 11, 10 steps or 100 units.
        Assert.Equal((140u, 100u), (h, w2));
        Assert.Equal(0, m.myasi.drawlinephase);
    }

    [Fact]
    public void BestFit_Zoom_Pan()
    {
        Put(("alimpneu", 0, 20), ("cylpneu", 10, 0));
        // Merges the bounds of every renderer under the scene parent; their centre tells whether
        // the drawing sits at the origin.
        Func<Bounds> drawn = () => m.parentasiobjs.GetComponentsInChildren<Renderer>().Select(r => r.bounds).Aggregate((a, b) => { a.Encapsulate(b); return a; });
        Assert.True(Math.Abs(drawn().center.x) > 1);
        // Trim drops the trailing space At leaves when no button is given, so a button can be
        // appended.
        string onthecylinder = At(120, 30).Trim();
        Play(() => mainasi.zoom == 2, onthecylinder, "wheel 1");
        // The same pixel still selects the cylinder, so the wheel zoom keeps the point under the
        // mouse in place.
        Play(() => m.myasi.IsSelectedObject(1), onthecylinder + " left down", onthecylinder + " left up"); // still under the mouse
        Play(() => mainasi.zoom > 2 && Math.Abs(drawn().center.x) + Math.Abs(drawn().center.y) < 0.01, "click bestfitbutton");
        float zoom = mainasi.zoom;
        Play(() => mainasi.zoom == zoom + 1, "mouse 960 540", "wheel 1");
        Vector2 org = mainasi.orgpos;
        // A middle drag of 100,50 pixels must shift the origin by 100 times screencoef.x and 50
        // times screencoef.y.
        Play(() => true, "mouse 960 540 middle down", "mouse 1060 590", "mouse 1060 590 middle up");
        Assert.Equal(100 * draw2d.screencoef.x, mainasi.orgpos.x - org.x, 3);
        Assert.Equal(50 * draw2d.screencoef.y, mainasi.orgpos.y - org.y, 3);
        Play(() => Math.Abs(drawn().center.x) + Math.Abs(drawn().center.y) < 0.01, "click bestfitbutton");
    }

    // Job 20 on a touch screen: two fingers spreading apart zoom in about the point between them, three moved together
    // pan by their move; the touch markers follow the touches and hide when lifted.
    [Fact]
    public void Touch_PinchZoomsAboutTheFingers_ThreeFingersPan_MarkersFollow()
    {
        Put(("alimpneu", 0, 20), ("cylpneu", 10, 0));
        string onthecylinder = At(120, 30).Trim();
        // The pixel coordinates of the cylinder point, skipping the word mouse.
        var p = onthecylinder.Split(' ').Skip(1).Select(int.Parse).ToArray();
        // Two fingers 100, then 200 pixels apart, centred on that pixel, then lifted.
        Play(() => mainasi.zoom == 3, $"touch {p[0] - 50} {p[1]} {p[0] + 50} {p[1]}", $"touch {p[0] - 100} {p[1]} {p[0] + 100} {p[1]}", "touch");
        // The cylinder point maps to the same pixel, so the zoom was about the point between the
        // fingers.
        Assert.Equal(onthecylinder, At(120, 30).Trim());
        Play(() => m.myasi.IsSelectedObject(1), onthecylinder + " left down", onthecylinder + " left up");
        Vector2 org = mainasi.orgpos;
        // All three fingers move by 40,-30 pixels, and the origin must move by those amounts times
        // the screen coefficients.
        Play(() => true, "touch 100 100 200 100 300 100", "touch 140 70 240 70 340 70", "touch");
        Assert.Equal(40 * draw2d.screencoef.x, mainasi.orgpos.x - org.x, 3);
        Assert.Equal(-30 * draw2d.screencoef.y, mainasi.orgpos.y - org.y, 3);
        Play(() => Player.Show().Contains("showtouchpositions:\n  touchpos0: at 100,200\n  touchpos1: at 300,400\n  touchpos2: hidden"),
            "add showtouchpositions", "touch 100 200 300 400");
        Play(() => Player.Show().Contains("touchpos0: hidden at 100,200\n  touchpos1: hidden at 300,400\n  touchpos2: hidden"), "touch");
    }
}
