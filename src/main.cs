/*
 * Spline draws a grey horizontal and vertical axis through orgpos using a draw2d on the same
 * GameObject. It redraws them when the screen size or the pan and zoom change.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.VectorGraphics;
using static lorvenor.asi;
using static mainasi;

[ExecuteInEditMode]
public class main : MonoBehaviour
{
    
    public List<Shape> shapes = new List<Shape>();

    Scene m_Scene;
    Shape m_Path;
    VectorUtils.TessellationOptions m_Options;
    Mesh m_Mesh;

    public Transform[] controlPoints;
    public GameObject objrenderer;

    // Start is called before the first frame update
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Scene == null)
        {
            Start();
        }
    }
}
public class Spline : MonoBehaviour
{

    draw2d d2d;
    void draw()
    {
        d2d.init();
        // orgpos.y is negated here and again inside addline, so the line sits at world y =
        // orgpos.y and spans the full width.
        d2d.addline(-d2d.screenBounds.x, -orgpos.y, d2d.screenBounds.x, -orgpos.y, new Color(0.7f, 0.7f, 0.7f),0.01f);
        d2d.addline(orgpos.x, -d2d.screenBounds.y, orgpos.x, d2d.screenBounds.y, new Color(0.7f, 0.7f, 0.7f), 0.01f);
        d2d.cook(6);
    }
    void Start()
    {
        // Needs a draw2d component on this GameObject; a missing component makes draw throw.
        d2d = GetComponent<draw2d>();
        draw();
    }

    void Update()
    {
    if (d2d.needrefresh() || panorzoomchanged())
            draw();
    }
}
