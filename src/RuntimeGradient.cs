/*
 * Builds a 100-square rectangle with 10-unit corner radii and fills it with a blue-to-red linear
 * gradient. The shape is tessellated and set as this object's sprite. At 10 SVG units per world
 * unit it becomes a 10-unit sprite centred on the object, and its gradient is baked at resolution
 * 16. Both methods fetch the SpriteRenderer with GetComponent, so one must be on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.VectorGraphics;

public class RuntimeGradient : MonoBehaviour
{
    void Start()
    {
        // Lower chord and tangent deviations keep the tessellated edge closer to the true curves,
        // which adds triangles on the rounded corners.
        VectorUtils.TessellationOptions tessOptions = new VectorUtils.TessellationOptions ()
        {
            StepDistance = 100.0f,
            MaxCordDeviation = 0.5f,           
            MaxTanAngleDeviation = 0.1f,
            SamplingStepSize = 0.01f
        };
    
    // Set up gradient fill
    var gradientFill = new Unity.VectorGraphics.GradientFill ()
    {
        Type = GradientFillType.Linear,
        Stops = new[]
        {
        new GradientStop() { Color = Color.blue, StopPercentage = 0.0f},
        new GradientStop() { Color = Color.red, StopPercentage = 1.0f}
        }
    };

    // Create scene
    var contour = VectorUtils.BuildRectangleContour(new Rect(0, 0, 100, 100), 
        new Vector2(10, 10), new Vector2(10, 10), new Vector2(10, 10), new Vector2(10, 10));
    // The scene has one root node with one shape; the gradient stops at 0 and 1 span the full
    // width.
    var scene = new Unity.VectorGraphics.Scene()
    {
        Root = new Unity.VectorGraphics.SceneNode()
        {
            Shapes = new List<Unity.VectorGraphics.Shape>()
            {
                new Unity.VectorGraphics.Shape()
                {
                    Contours = new BezierContour[] { contour },
                    Fill = gradientFill,
                }
            }
        }
    };
        // Build geometry
        List<VectorUtils.Geometry> geoms = VectorUtils.TessellateScene(scene, tessOptions);

        // Build a sprite
        var sprite = VectorUtils.BuildSprite(geoms, 10.0f, VectorUtils.Alignment.Center, Vector2.zero, 16);
        // Set it on our SpriteRenderer
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    void OnDisable()
    {
        // When changing sprites at runtime, it's necessary to manually cleanup the old Sprite
        Destroy(GetComponent<SpriteRenderer>().sprite);
    }
    }
