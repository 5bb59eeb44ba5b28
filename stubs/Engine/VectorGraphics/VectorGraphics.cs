// Stand-in for the Vector Graphics package (Unity.VectorGraphics): scene data, shape builders, a small SVG reader, and tessellation into geometry made of the contour points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;

namespace Unity.VectorGraphics
{
    public struct BezierPathSegment { public Vector2 P0, P1, P2; }

    public struct BezierContour
    {
        public BezierPathSegment[] Segments;
        public bool Closed;
    }

    public class Stroke
    {
        public Color Color;
        public float HalfThickness;
    }

    public struct PathProperties { public Stroke Stroke; }

    public interface IFill { }

    public class SolidFill : IFill { public Color Color; }

    public enum GradientFillType { Linear }

    public struct GradientStop
    {
        public Color Color;
        public float StopPercentage;
    }

    public class GradientFill : IFill
    {
        public GradientFillType Type;
        public GradientStop[] Stops;
    }

    public class Shape
    {
        public BezierContour[] Contours;
        public IFill Fill;
        public PathProperties PathProps;
    }

    public class SceneNode
    {
        public List<SceneNode> Children;
        public List<Shape> Shapes;
    }

    public class Scene { public SceneNode Root; }

    public static class VectorUtils
    {
        public struct TessellationOptions
        {
            public float StepDistance, MaxCordDeviation, MaxTanAngleDeviation, SamplingStepSize;
        }

        public class Geometry
        {
            public Vector2[] Vertices;
            public ushort[] Indices;
            public Color Color;
        }

        public enum Alignment { Center, SVGOrigin }

        static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        static Vector2 Polar(Vector2 c, float r, float a) => new Vector2(c.x + r * MathF.Cos(a), c.y + r * MathF.Sin(a));
        internal static BezierPathSegment Line(Vector2 a, Vector2 b) => new BezierPathSegment { P0 = a, P1 = Lerp(a, b, 1f / 3), P2 = Lerp(a, b, 2f / 3) };

        // Cubic pieces of at most a quarter turn each; the last segment holds only the end point.
        public static BezierPathSegment[] MakeArc(Vector2 center, float startAngleRads, float sweepAngleRads, float radius)
        {
            int n = Math.Max(1, (int)MathF.Ceiling(MathF.Abs(sweepAngleRads) / (MathF.PI / 2) - 1e-4f));
            float step = sweepAngleRads / n, k = 4f / 3 * MathF.Tan(step / 4) * radius;
            var segs = new BezierPathSegment[n + 1];
            for (int i = 0; i <= n; i++)
            {
                float a = startAngleRads + step * i;
                segs[i].P0 = Polar(center, radius, a);
                if (i == n) break;
                float b = a + step;
                segs[i].P1 = new Vector2(segs[i].P0.x - k * MathF.Sin(a), segs[i].P0.y + k * MathF.Cos(a));
                var end = Polar(center, radius, b);
                segs[i].P2 = new Vector2(end.x + k * MathF.Sin(b), end.y - k * MathF.Cos(b));
            }
            return segs;
        }

        static BezierContour Ellipse(Vector2 pos, float rx, float ry)
        {
            var segs = MakeArc(Vector2.zero, 0, 2 * MathF.PI, 1).Take(4).ToArray();
            Vector2 M(Vector2 p) => new Vector2(pos.x + p.x * rx, pos.y + p.y * ry);
            for (int i = 0; i < 4; i++) { segs[i].P0 = M(segs[i].P0); segs[i].P1 = M(segs[i].P1); segs[i].P2 = M(segs[i].P2); }
            return new BezierContour { Segments = segs, Closed = true };
        }

        public static void MakeEllipseShape(Shape ellipse, Vector2 pos, float radiusX, float radiusY)
        {
            ellipse.Contours = new[] { Ellipse(pos, radiusX, radiusY) };
        }

        public static void MakeRectangleShape(Shape rectShape, Rect rect)
        {
            rectShape.Contours = new[] { BuildRectangleContour(rect, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero) };
        }

        // Closed contour around rect with elliptic corners of the given radii (zero radius: a sharp corner).
        public static BezierContour BuildRectangleContour(Rect rect, Vector2 radiusTL, Vector2 radiusTR, Vector2 radiusBR, Vector2 radiusBL)
        {
            float x0 = rect.xMin, y0 = rect.yMin, x1 = rect.xMax, y1 = rect.yMax;
            // Corners in order, each with its radii and the angle where its quarter arc starts.
            var corners = new (Vector2 r, Vector2 c, float a)[]
            {
                (radiusTL, new Vector2(x0 + radiusTL.x, y0 + radiusTL.y), MathF.PI),
                (radiusTR, new Vector2(x1 - radiusTR.x, y0 + radiusTR.y), 1.5f * MathF.PI),
                (radiusBR, new Vector2(x1 - radiusBR.x, y1 - radiusBR.y), 0),
                (radiusBL, new Vector2(x0 + radiusBL.x, y1 - radiusBL.y), 0.5f * MathF.PI),
            };
            var points = new List<(Vector2 p, bool arc, BezierPathSegment s)>();
            foreach (var (r, c, a) in corners)
            {
                if (r.x <= 0 || r.y <= 0) { points.Add((c, false, default)); continue; }
                var s = MakeArc(Vector2.zero, a, MathF.PI / 2, 1);
                Vector2 M(Vector2 p) => new Vector2(c.x + p.x * r.x, c.y + p.y * r.y);
                points.Add((M(s[0].P0), true, new BezierPathSegment { P0 = M(s[0].P0), P1 = M(s[0].P1), P2 = M(s[0].P2) }));
                points.Add((M(s[1].P0), false, default));
            }
            var segs = new List<BezierPathSegment>();
            for (int i = 0; i < points.Count; i++)
                segs.Add(points[i].arc ? points[i].s : Line(points[i].p, points[(i + 1) % points.Count].p));
            return new BezierContour { Segments = segs.ToArray(), Closed = true };
        }

        static IEnumerable<Vector2> Points(BezierContour c, int samples)
        {
            var s = c.Segments ?? new BezierPathSegment[0];
            for (int i = 0; i < s.Length; i++)
            {
                yield return s[i].P0;
                if (i == s.Length - 1 && !c.Closed) break;
                var end = s[(i + 1) % s.Length].P0;
                for (int k = 1; k < samples; k++)
                {
                    float t = (float)k / samples, u = 1 - t;
                    yield return new Vector2(
                        u * u * u * s[i].P0.x + 3 * u * u * t * s[i].P1.x + 3 * u * t * t * s[i].P2.x + t * t * t * end.x,
                        u * u * u * s[i].P0.y + 3 * u * u * t * s[i].P1.y + 3 * u * t * t * s[i].P2.y + t * t * t * end.y);
                }
            }
        }

        // One geometry per shape: the points along its contours, fanned into triangles; nothing is rasterised.
        public static List<Geometry> TessellateScene(Scene scene, TessellationOptions tessellationOptions)
        {
            var result = new List<Geometry>();
            // Only SamplingStepSize is read here. For example, 0.25 gives round(1 / 0.25) = 4
            // points per segment, and anything at or below 0.01 is capped at 16. StepDistance,
            // MaxCordDeviation and MaxTanAngleDeviation are ignored, whereas the package uses them
            // to decide how finely curves are subdivided.
            int samples = Math.Clamp((int)MathF.Round(1 / Math.Max(tessellationOptions.SamplingStepSize, 0.01f)), 1, 16);
            void Walk(SceneNode node)
            {
                if (node == null) return;
                foreach (var shape in node.Shapes ?? new List<Shape>())
                {
                    var verts = (shape.Contours ?? new BezierContour[0]).SelectMany(c => Points(c, samples)).ToArray();
                    var idx = new List<ushort>();
                    // All contours of the shape share one fan from their first point. As a result,
                    // holes are not cut and outlines that are not convex overlap themselves. The
                    // package triangulates fills properly and also builds separate geometry for
                    // strokes, which get none here.
                    for (int i = 1; i + 1 < verts.Length; i++) idx.AddRange(new[] { (ushort)0, (ushort)i, (ushort)(i + 1) });
                    // The colour is taken from the solid fill, or else from the first gradient
                    // stop, or else from the stroke, or else it is clear. The package renders
                    // gradients across the shape instead of as one colour.
                    var color = shape.Fill is SolidFill f ? f.Color : shape.Fill is GradientFill g && g.Stops?.Length > 0 ? g.Stops[0].Color : shape.PathProps.Stroke?.Color ?? Color.clear;
                    result.Add(new Geometry { Vertices = verts, Indices = idx.ToArray(), Color = color });
                }
                foreach (var child in node.Children ?? new List<SceneNode>()) Walk(child);
            }
            Walk(scene?.Root);
            return result;
        }

        public static void FillMesh(Mesh mesh, List<Geometry> geoms, float svgPixelsPerUnit)
        {
            var verts = new List<Vector3>(); var tris = new List<int>(); var colors = new List<Color>();
            foreach (var g in geoms)
            {
                int b = verts.Count;
                verts.AddRange(g.Vertices.Select(v => new Vector3(v.x / svgPixelsPerUnit, v.y / svgPixelsPerUnit, 0)));
                colors.AddRange(g.Vertices.Select(_ => g.Color));
                tris.AddRange(g.Indices.Select(i => b + i));
            }
            mesh.Clear();
            mesh.vertices = verts.ToArray(); mesh.triangles = tris.ToArray(); mesh.colors = colors.ToArray();
        }

        // The sprite's vertices, in units, placed so that the pivot (the centre, or customPivot as a fraction of the size) is at the origin.
        public static Sprite BuildSprite(List<Geometry> geoms, float svgPixelsPerUnit, Alignment alignment, Vector2 customPivot, ushort gradientResolution)
        {
            // gradientResolution is ignored and no texture is made. The sprite keeps only the
            // scaled, shifted points and no triangles, unlike the package, which builds a full
            // sprite mesh.
            var pts = geoms.SelectMany(g => g.Vertices).Select(v => new Vector2(v.x / svgPixelsPerUnit, v.y / svgPixelsPerUnit)).ToArray();
            if (pts.Length > 0 && alignment != Alignment.SVGOrigin)
            {
                float minx = pts.Min(p => p.x), maxx = pts.Max(p => p.x), miny = pts.Min(p => p.y), maxy = pts.Max(p => p.y);
                var pivot = alignment == Alignment.Center ? new Vector2(.5f, .5f) : customPivot;
                var o = new Vector2(minx + (maxx - minx) * pivot.x, miny + (maxy - miny) * pivot.y);
                pts = pts.Select(p => p - o).ToArray();
            }
            return new Sprite { vertices = pts };
        }
    }

    // Reads the basic SVG elements (line, rect, circle, ellipse, path, g) with their fill, stroke and translate.
    public static class SVGParser
    {
        public struct SceneInfo
        {
            public Scene Scene;
            public Rect SceneViewport;
        }

        static float F(XElement e, string a) => float.TryParse((string)e.Attribute(a), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

        static readonly Dictionary<string, Color> named = new Dictionary<string, Color>
        { ["black"] = Color.black, ["white"] = Color.white, ["red"] = Color.red, ["blue"] = Color.blue, ["green"] = new Color(0, 0.5f, 0), ["none"] = Color.clear };

        static Color? Paint(string s)
        {
            if (string.IsNullOrEmpty(s) || s == "none") return null;
            if (named.TryGetValue(s, out var c)) return c;
            // Any colour that is neither in the small table above nor written in hex gives black
            // here, such as rgb(...) or another SVG colour name. The package's parser reads the
            // full SVG colour syntax. In hex, only the first six digits are read, so an alpha pair
            // is dropped.
            if (s[0] != '#') return Color.black;
            string h = s.Substring(1);
            if (h.Length == 3) h = string.Concat(h.Select(ch => new string(ch, 2)));
            int v = Convert.ToInt32(h.Substring(0, 6), 16);
            return new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
        }

        static IEnumerable<float> Numbers(string s) =>
            Regex.Matches(s ?? "", @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture));

        // Path data: M, L, H, V, C, S, Z in absolute and relative forms; each subpath is a contour.
        static IEnumerable<BezierContour> PathData(string d)
        {
            // Q, T and A are not interpreted here, whereas the package reads the full SVG path
            // syntax. An unrecognised letter only skips one token per pass through the loop.
            var tokens = Regex.Matches(d ?? "", @"[MmLlHhVvCcSsZz]|[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?").Select(m => m.Value).ToList();
            var segs = new List<BezierPathSegment>();
            Vector2 cur = Vector2.zero, start = Vector2.zero, lastCtrl = Vector2.zero;
            char cmd = 'M'; int pos = 0;
            float N() => float.Parse(tokens[pos++], CultureInfo.InvariantCulture);
            Vector2 P(bool rel) { var p = new Vector2(N(), N()); return rel ? cur + p : p; }
            void Curve(Vector2 c1, Vector2 c2, Vector2 end) { segs.Add(new BezierPathSegment { P0 = cur, P1 = c1, P2 = c2 }); lastCtrl = c2; cur = end; }
            void LineTo(Vector2 end) { var l = VectorUtils.Line(cur, end); Curve(l.P1, l.P2, end); }
            IEnumerable<BezierContour> Flush(bool closed)
            {
                if (segs.Count > 0)
                {
                    if (!closed) segs.Add(new BezierPathSegment { P0 = cur, P1 = cur, P2 = cur });
                    yield return new BezierContour { Segments = segs.ToArray(), Closed = closed };
                }
                segs = new List<BezierPathSegment>();
            }
            while (pos < tokens.Count)
            {
                if (char.IsLetter(tokens[pos][0])) cmd = tokens[pos++][0];
                bool rel = char.IsLower(cmd);
                switch (char.ToUpper(cmd))
                {
                    case 'M': foreach (var c in Flush(false)) yield return c; cur = start = P(rel); cmd = rel ? 'l' : 'L'; break;
                    case 'L': LineTo(P(rel)); break;
                    case 'H': LineTo(new Vector2(rel ? cur.x + N() : N(), cur.y)); break;
                    case 'V': LineTo(new Vector2(cur.x, rel ? cur.y + N() : N())); break;
                    case 'C': { var c1 = P(rel); var c2 = P(rel); Curve(c1, c2, P(rel)); break; }
                    case 'S': { var c1 = cur + (cur - lastCtrl); var c2 = P(rel); Curve(c1, c2, P(rel)); break; }
                    case 'Z': if (cur != start) LineTo(start); foreach (var c in Flush(true)) yield return c; cur = start; break;
                    default: pos++; break;
                }
                if (char.ToUpper(cmd) != 'C' && char.ToUpper(cmd) != 'S') lastCtrl = cur;
            }
            foreach (var c in Flush(false)) yield return c;
        }

        /// <summary>
        /// dpi, pixelsPerUnit, the window size and clipViewport are ignored, and so is viewBox. The
        /// package takes all of these into account when building the scene.
        /// </summary>
        public static SceneInfo ImportSVG(TextReader textReader, float dpi = 0, float pixelsPerUnit = 1, int windowWidth = 0, int windowHeight = 0, bool clipViewport = false)
        {
            var svg = XDocument.Load(textReader).Root;
            SceneNode Node(XElement parent)
            {
                var node = new SceneNode { Shapes = new List<Shape>(), Children = new List<SceneNode>() };
                foreach (var e in parent.Elements())
                {
                    string kind = e.Name.LocalName;
                    // A g element's transform is never read, so its children keep their own
                    // coordinates. The package applies group transforms to everything inside the
                    // group.
                    if (kind == "g") { node.Children.Add(Node(e)); continue; }
                    IEnumerable<BezierContour> contours = kind switch
                    {
                        "line" => new[] { new BezierContour { Segments = new[] { VectorUtils.Line(new Vector2(F(e, "x1"), F(e, "y1")), new Vector2(F(e, "x2"), F(e, "y2"))), new BezierPathSegment { P0 = new Vector2(F(e, "x2"), F(e, "y2")) } } } },
                        "rect" => new[] { VectorUtils.BuildRectangleContour(new Rect(F(e, "x"), F(e, "y"), F(e, "width"), F(e, "height")), Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero) },
                        "circle" => new[] { Ellipse(e, F(e, "r"), F(e, "r")) },
                        "ellipse" => new[] { Ellipse(e, F(e, "rx"), F(e, "ry")) },
                        "path" => PathData((string)e.Attribute("d")).ToArray(),
                        _ => null,
                    };
                    if (contours == null) continue;
                    // Only the first translate in the attribute is applied, with a missing y taken
                    // as 0, as in translate(5) becoming (5, 0). Rotate, scale and matrix are
                    // skipped here, while the package applies the whole transform list.
                    var shift = Regex.Match((string)e.Attribute("transform") ?? "", @"translate\(([^)]*)\)");
                    var t = shift.Success ? Numbers(shift.Groups[1].Value).Concat(new[] { 0f, 0f }).ToArray() : new[] { 0f, 0f };
                    var moved = contours.Select(c => new BezierContour
                    {
                        Closed = c.Closed,
                        Segments = c.Segments.Select(s => new BezierPathSegment { P0 = s.P0 + new Vector2(t[0], t[1]), P1 = s.P1 + new Vector2(t[0], t[1]), P2 = s.P2 + new Vector2(t[0], t[1]) }).ToArray(),
                    }).ToArray();
                    var fill = Paint((string)e.Attribute("fill") ?? (kind == "line" ? "none" : "black"));
                    var stroke = Paint((string)e.Attribute("stroke"));
                    node.Shapes.Add(new Shape
                    {
                        Contours = moved,
                        Fill = fill.HasValue ? new SolidFill { Color = fill.Value } : null,
                        PathProps = new PathProperties { Stroke = stroke.HasValue ? new Stroke { Color = stroke.Value, HalfThickness = (e.Attribute("stroke-width") != null ? F(e, "stroke-width") : 1) / 2 } : null },
                    });
                }
                return node;
            }
            // A width or height written with a unit, such as 100px, fails to parse and gives 0
            // here. The package converts such sizes instead.
            return new SceneInfo { Scene = new Scene { Root = Node(svg) }, SceneViewport = new Rect(0, 0, F(svg, "width"), F(svg, "height")) };
        }

        static BezierContour Ellipse(XElement e, float rx, float ry)
        {
            var s = new Shape();
            VectorUtils.MakeEllipseShape(s, new Vector2(F(e, "cx"), F(e, "cy")), rx, ry);
            return s.Contours[0];
        }
    }
}
