/*
 * Parses an inline SVG holding grey line segments, a red curve and small blue and black circles.
 * It tessellates the result into triangles and sets the sprite on this object's SpriteRenderer.
 * Each step in Start feeds the next: SVG text, parsed scene, geometry, sprite. The sprite is
 * destroyed in OnDisable, and both methods need a SpriteRenderer on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.VectorGraphics;
using System.IO;

public class SVGRuntimeLoad : MonoBehaviour
{
    void Start()
    {
        // Text of a test SVG
        const string svgString = "<svg width=\"283.9\" height=\"283.9\" xmlns=\"http://www.w3.org/2000/svg\">\n                <line x1=\"170.3\" y1=\"226.99\" x2=\"177.38\" y2=\"198.64\" fill=\"none\" stroke=\"#888\" stroke-width=\"1\"/>\n                <line x1=\"205.73\" y1=\"198.64\" x2=\"212.81\" y2=\"226.99\" fill=\"none\" stroke=\"#888\" stroke-width=\"1\"/>\n                <line x1=\"212.81\" y1=\"226.99\" x2=\"219.9\" y2=\"255.33\" fill=\"none\" stroke=\"#888\" stroke-width=\"1\"/>\n                <line x1=\"248.25\" y1=\"255.33\" x2=\"255.33\" y2=\"226.99\" fill=\"none\" stroke=\"#888\" stroke-width=\"1\"/>\n                <path d=\"M170.08,226.77c7.09-28.34,35.43-28.34,42.52,0s35.43,28.35,42.52,0\" transform=\"translate(0.22 0.22)\" fill=\"none\" stroke=\"red\" stroke-width=\"1.2\"/>\n                <circle cx=\"170.3\" cy=\"226.99\" r=\"1.2\" fill=\"blue\" stroke-width=\"0.6\"/>\n                <circle cx=\"212.81\" cy=\"226.99\" r=\"1.2\" fill=\"blue\" stroke-width=\"0.6\"/>\n                <circle cx=\"255.33\" cy=\"226.99\" r=\"1.2\" fill=\"blue\" stroke-width=\"0.6\"/>\n                <circle cx=\"177.38\" cy=\"198.64\" r=\"1\" fill=\"black\" />\n                <circle cx=\"205.73\" cy=\"198.64\" r=\"1\" fill=\"black\" />\n                <circle cx=\"248.25\" cy=\"255.33\" r=\"1\" fill=\"black\" />\n                <circle cx=\"219.9\" cy=\"255.33\" r=\"1\" fill=\"black\" />\n            </svg>";

        // These tolerances set how finely the strokes, the curve and the circle outlines are cut
        // into triangles. BuildSprite then uses 10 SVG units per world unit. The drawing's x
        // coordinates run from about 170 to 255, so it comes out about 8.5 units wide, centred on
        // the object. The gradient resolution is 128.
        VectorUtils.TessellationOptions tessOptions = new VectorUtils.TessellationOptions ()
        {
            StepDistance = 100.0f,
            MaxCordDeviation = 0.5f,           
            MaxTanAngleDeviation = 0.1f,
            SamplingStepSize = 0.01f
        };
        // Import the SVG string
        var sceneInfo = SVGParser.ImportSVG(new StringReader(svgString));

        // Build geometry
        List<VectorUtils.Geometry> geoms = VectorUtils.TessellateScene(sceneInfo.Scene, tessOptions);

        // Build a sprite
        var sprite = VectorUtils.BuildSprite(geoms, 10.0f, VectorUtils.Alignment.Center, Vector2.zero,128);
        // Set it on our SpriteRenderer
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    /// <summary>
    /// The renderer keeps its sprite reference, so after Destroy it shows nothing until another
    /// sprite is assigned.
    /// </summary>
    void OnDisable()
    {
        // When changing sprites at runtime, it's necessary to manually cleanup the old Sprite
        Destroy (GetComponent<SpriteRenderer>().sprite);
    }
    }
