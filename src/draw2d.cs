/*
 * Builds 2D vector shapes (lines, polygons, arcs, ellipses, rectangles) in a world space whose y
 * axis points up, from caller coordinates whose y axis points down, and turns them into a mesh.
 * Text is placed separately as TextMeshPro child objects cloned from textmodel. The call order is
 * init to reset the shapes and the screen metrics, then any add calls to queue shapes, then cook
 * to tessellate every queued shape into this object's MeshFilter. The static screen metrics are
 * shared by all instances, so the last init sets them for everyone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity.VectorGraphics;
using TMPro;
using UnityEngine.UI;
using static lorvenor.asi;
using static mainasi;

public class draw2d : MonoBehaviour
{
    /// <summary>
    /// Shapes are queued here by the add methods and only tessellated by cook. They build up across
    /// cooks until init replaces the list.
    /// </summary>
    public List<Shape> shapes = new List<Shape>();
    Scene m_Scene;
    /// <summary>
    /// Scratch slot that each add method overwrites with the shape it builds.
    /// </summary>
    Shape m_Path;
    VectorUtils.TessellationOptions m_Options;
    Mesh m_Mesh;
    public bool created = false;
    public GameObject textmodel;
    static public Vector2 screensize;
    static public Vector2 screensizeinpixel;
    static public Vector2 screencoef;
    /// <summary>
    /// ncook counts cook calls, and reason and objnum keep the arguments of the latest cook, across
    /// all instances.
    /// </summary>
    static public int ncook = 0;
    static public int reason = 0;
    static public int objnum = 0;
    public Vector2 screenBounds;
    Vector2 lastscreenBounds;
    public Vector2 pixscreenBounds;
    Vector2 lastpixscreenBounds;

    /// <summary>
    /// A segment's P0 is its start and P1/P2 are its control points, with the next segment's P0 as
    /// its end. Setting P1 and P2 equal to the start makes the curve straight. Each y is negated to
    /// go from y-down input to y-up world.
    /// </summary>
    public void addline(float x1,float y1,float x2,float y2,Color col,float thichness=0.1f)
    {
        m_Path = new Shape
        {
            Contours = new BezierContour[]
            {
                new BezierContour
                {
                    Segments = new BezierPathSegment[2]
                }
            },
            PathProps = new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness
                }
            }
        };

        m_Path.Contours[0].Segments[0].P0 = new Vector2(x1, -y1);
        m_Path.Contours[0].Segments[0].P1 = new Vector2(x1, -y1);
        m_Path.Contours[0].Segments[0].P2 = new Vector2(x1, -y1);

        m_Path.Contours[0].Segments[1].P0 = new Vector2(x2, -y2);
        shapes.Add(m_Path);
    }

    /// <summary>
    /// Needs at least one row in point and at least len rows. Row 0 is read even when len is 0. The
    /// array has len+1 segments, so the last one can return to the first vertex.
    /// </summary>
    public void addpolygon(decimal [,] point, int len, Color col, float thichness = 0.1f)
    {
        int i;
        int j;
        m_Path = new Shape
        {
            Contours = new BezierContour[]
            {
                new BezierContour
                {
                    Segments = new BezierPathSegment[len+1]
                }
            },
            Fill = new SolidFill
            {
                Color = col
            },
            PathProps = new PathProperties()
            {
                
            }
        };

        // Each vertex has its control points placed on itself, so every edge is straight. Each row
        // is column 0 for x and column 1 for y, which is negated.
        for (i = 0, j = 0; i < len; i++) 
        {   
            m_Path.Contours[0].Segments[j].P0 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            m_Path.Contours[0].Segments[j].P1 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            m_Path.Contours[0].Segments[j].P2 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            j++;
        }
        // complete the polygon
        m_Path.Contours[0].Segments[j].P0 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        m_Path.Contours[0].Segments[j].P1 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        m_Path.Contours[0].Segments[j].P2 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        shapes.Add(m_Path);
    }


    /// <summary>
    /// Same layout as addpolygon but stroked instead of filled. The extra last segment brings the
    /// path back to point 0 too.
    /// </summary>
    public void addpolylines(decimal[,] point, int len, Color col, float thichness = 0.1f)
    {
        int i;
        int j;
        m_Path = new Shape
        {
            Contours = new BezierContour[]
            {
                new BezierContour
                {
                    Segments = new BezierPathSegment[len+1]
                }
            },
            PathProps = new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness
                }
            }
        };

        for (i = 0, j = 0; i < len; i++)
        {
            m_Path.Contours[0].Segments[j].P0 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            m_Path.Contours[0].Segments[j].P1 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            m_Path.Contours[0].Segments[j].P2 = new Vector2((float)point[i, 0], (float)-point[i, 1]);
            j++;
        }

        m_Path.Contours[0].Segments[j].P0 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        m_Path.Contours[0].Segments[j].P1 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        m_Path.Contours[0].Segments[j].P2 = new Vector2((float)point[0, 0], (float)-point[0, 1]);
        shapes.Add(m_Path);
    }

    /// <summary>
    /// Draws a stroked arc centred in the box (x1,y1)-(x2,y2) with radius half its width. For
    /// example, (0,0)-(4,2) gives centre (2,-1) and radius 2. Angles are only picked when (x2,y2)
    /// equals (x3,y3); otherwise both stay 0.
    /// </summary>
    public void addChord(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, Color col, float thichness = 0.1f, int modifier = 0)
    {
        float startangle = 0.0f;
        float endangle = 0.0f;
        if ((x2 == x3) && (y2 == y3))
        {
            int egalx = lorvenor.asi.getscalex(modifier);
            int egaly = lorvenor.asi.getscaley(modifier);
            // The low two bits of modifier choose the case. Cases 0 and 2 give start π/2 and end
            // π. Cases 1 and 3 give start 0 and end π when exactly one of the two scale values is
            // -64, else end -π.
            long scaletype = (modifier & 3);

            switch (scaletype)
            {
                case 0:
                    startangle = (float)(Math.PI / 2);
                    endangle = (float)Math.PI; 
                    break;
                case 1:
                    startangle = (float)(Math.PI / 2);
                    if ((egaly == -64) ^ (egalx == -64))
                    {
                        startangle = (float)0.0;
                        endangle = (float)(Math.PI);
                    }
                    else
                    {
                        startangle = (float)0.0;
                        endangle = (float)(-Math.PI);
                    }
                    break;
                case 2:
                    startangle = (float)(Math.PI / 2);
                    endangle = (float)Math.PI; 
                    break;    
                case 3:
                    startangle = (float)(Math.PI / 2);
                    if ((egaly == -64) ^ (egalx == -64))
                    {
                        startangle = (float)0.0;
                        endangle = (float)(Math.PI);
                    }
                    else
                    {
                        startangle = (float)0.0;
                        endangle = (float)(-Math.PI);
                    }
                    break;
            }
        }
        // Flips the sign of the angle passed to MakeArc when arcdirection is 0, which reverses the
        // arc's direction.
        if (lorvenor.asi.arcdirection == 0)
            endangle = (float)(-endangle);
        BezierPathSegment[] segs = VectorUtils.MakeArc(new Vector2(x1 + (x2 - x1) / 2, -y1 + (-y2 + y1) / 2), startangle, endangle, (x2-x1)/2);
        m_Path = new Shape
        {
            Contours = new BezierContour[]
            {
                new BezierContour
                {
                    Segments = segs
                }
            },
            PathProps = new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness
                }
                
            }
        };

        shapes.Add(m_Path);
    }
    /// <summary>
    /// Builds one cubic Bézier from A to B. Control points C and D are used when arcdirection is 0,
    /// and E and F otherwise. The remaining coordinates are not read.
    /// </summary>
    public void addArc(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, float xA, float yA, float xB, float yB, float xC, float yC, float xD, float yD, float xE, float yE,float xF, float yF, Color col, float thichness=0.1f, int modifier = 0)
    {
        m_Path = new Shape
        {
            Contours = new BezierContour[]
            {
                new BezierContour
                {
                    Segments = new BezierPathSegment[2]
                }
            },
            PathProps = new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness
                }
            }
        };

        m_Path.Contours[0].Segments[0].P0 = new Vector2(xA, -yA);
        if (lorvenor.asi.arcdirection == 0)
        {
            m_Path.Contours[0].Segments[0].P1 = new Vector2(xC, -yC);
            m_Path.Contours[0].Segments[0].P2 = new Vector2(xD, -yD);
        }
        else
        {
            m_Path.Contours[0].Segments[0].P1 = new Vector2(xE, -yE);
            m_Path.Contours[0].Segments[0].P2 = new Vector2(xF, -yF);
        }
        m_Path.Contours[0].Segments[1].P0 = new Vector2(xB, -yB);
        shapes.Add(m_Path);
    }

    public void addEllipse(float x1, float y1, float x2, float y2, Color col,Color backcolor, float thichness = 0.1f)
    {
        {
            m_Path = new Shape();
            // Negates and swaps the y values in one step. For example, y1=1 and y2=3 become y1=-3
            // and y2=-1, so the box is already in y-up order.
            float va = y1;
            y1 = -y2;
            y2 = -va;
            // Sorts the corners so the centre and the radii come out positive whichever corner was
            // passed first. For example, (0,1)-(4,3) gives centre (2,-2) and radii 2 and 1.
            if (x2 < x1)
            {
                float v = x1;
                x1 = x2;
                x2 = v;
            }
            if (y2 < y1)
            {
                float v = y1;
                y1 = y2;
                y2 = v;
            }

            VectorUtils.MakeEllipseShape(m_Path, new Vector2(x1 + (x2 - x1) / 2, y1 + (y2 - y1) / 2), (x2 - x1) / 2, (y2 - y1) / 2);
            // The ellipse is always filled, even when backcolor is clear, unlike addRect.
            m_Path.Fill = new SolidFill
            {
                // which color you wish to fill the shape
                Color = backcolor
            };
            m_Path.PathProps = (new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness,
                }
            }
            );
            shapes.Add(m_Path);
        }
    }
    public void addRect(float x1, float y1, float x2, float y2, Color col,Color backcolor, float thichness = 0.1f)
    {
            m_Path = new Shape();

        // Same y flip and corner sorting as addEllipse, so the Rect gets a non-negative width and
        // height.
        float va = y1;
        y1 = -y2;
        y2 = -va;
        if (x2 < x1)
        {
            float v = x1;
            x1 = x2;
            x2 = v;
        }
        if (y2 < y1)
        {
            float v = y1;
            y1 = y2;
            y2 = v;
        }

        VectorUtils.MakeRectangleShape(m_Path, new UnityEngine.Rect(x1, y1, x2-x1, y2-y1));
           // Leaves out the fill for Color.clear, so the rectangle is outline only.
           if(backcolor!=Color.clear)
            {
            m_Path.Fill = new SolidFill
            {
                Color = backcolor,
            };
            }
            m_Path.PathProps = new PathProperties()
            {
                Stroke = new Stroke
                {
                    Color = col,
                    HalfThickness = thichness,

                }
            };
            shapes.Add(m_Path);
    }

    /// <summary>
    /// Measures text by laying it out on a temporary clone of textmodel at the same scaled font
    /// size that addText uses. It then converts the world-unit size back to pixels. Only r.right
    /// and r.bottom carry the size, truncated to int.
    /// </summary>
    public void measureText(string s, ref lorvenor.asi.Rect r, float fontsize, uint format, float rotation = 0)
    {
        GameObject goText = Instantiate(textmodel, transform);
        TextMeshPro tmp = goText.GetComponent<TextMeshPro>();
        tmp.fontSize = screencoef.y * fontsize;
        tmp.text = s;
        Vector2 size = tmp.GetPreferredValues(s);
        r.left = 0;
        r.top = 0;
        // For rotated text the axes are crossed: width is divided by the y coefficient and height
        // by the x one.
        if (rotation != 0)
        {
        r.right = (int)((float)size.x/(float)draw2d.screencoef.y);
        r.bottom= (int)((float)size.y / (float)draw2d.screencoef.x);
           
        }
        else
        {
            r.right = (int)((float)size.x / (float)draw2d.screencoef.x);
            r.bottom = (int)((float)size.y / (float)draw2d.screencoef.y);
        }
        // Unity destroys the clone at the end of the frame, so it stays a child until then.
        Destroy(goText);
    }
    /// <summary>
    /// Places text with its top-left corner at (left, -top) in world units. It stays as a child
    /// GameObject until clear or init destroys it.
    /// </summary>
    public void addText(string s, float left, float top, float right, float bottom, Color col, float fontsize, uint format,float rotation=0)
    {
        GameObject goText = Instantiate(textmodel,transform);
        goText.SetActive(true);
        TextMeshPro tmp = goText.GetComponent<TextMeshPro>();
        tmp.verticalAlignment = VerticalAlignmentOptions.Top;
        tmp.horizontalAlignment = HorizontalAlignmentOptions.Left;
        // The font size is scaled by the world units per pixel on the y axis.
        tmp.fontSize = screencoef.y * (fontsize);
        Vector2 size = tmp.GetPreferredValues(s);

        float xposint=left;
        float yposint=-top;
        if ((format&((uint)lorvenor.asi.DT_CENTER))!=0)
        {
            // Adds half of the free width. If DT_RIGHT is also set, the full free width is added
            // as well.
            xposint = xposint + ((float)(right - left - size.x) / 2);
        }
        if ((format&((uint)lorvenor.asi.DT_RIGHT)) != 0)
        {
            xposint = xposint +(float)(right - left - size.x);
        }
        if ((format&((uint)lorvenor.asi.DT_VCENTER)) != 0)
        {
            // Moves the text down by half of the free height, since world y points up.
            yposint = yposint - ((float)(bottom - top - size.y) / 2);
        }
        goText.transform.localPosition = new Vector3(xposint, yposint, 0);

        if (rotation != 0)
        {
            goText.transform.Rotate(new Vector3(0, 0, rotation));
        }
        tmp.rectTransform.sizeDelta = new Vector2(0, 0);
        // Alpha is forced to 1, so text is always opaque.
        col = new Color(col.r, col.g, col.b, 1);
        tmp.color = col;
        tmp.text = s;
    }
    /// <summary>
    /// Removes the text children and the mesh but keeps the shapes list, so a later cook redraws
    /// the same shapes.
    /// </summary>
    public void clear()
    {
        // Clear (delete) all the children in the object
        for (int i = transform.childCount-1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        GetComponent<MeshFilter>().mesh = null;
        created = false;
        if (m_Mesh != null)
        {
            Destroy(m_Mesh);
            m_Mesh = null;
        }
    }
    public void init()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        shapes = new List<Shape>();
        // ScreenToWorldPoint of the pixel size gives the top-right corner. Doubling it gives the
        // full world extent only when the camera is centred on the origin. For example, 1920x1080
        // pixels with a corner at (8.89,5) give size (17.78,10) and a coefficient of about 0.00926
        // world units per pixel on each axis.
        screensizeinpixel = new Vector2(Screen.width, Screen.height);
        screenBounds = Camera.main.ScreenToWorldPoint(screensizeinpixel);
        screensize = new Vector2(screenBounds.x * 2, screenBounds.y * 2);
        screencoef.x = (float)screensize.x / (float)screensizeinpixel.x;
        screencoef.y= (float)screensize.y / (float)screensizeinpixel.y;
        lastscreenBounds = screenBounds;
        created = false;
         if (m_Mesh != null)
        {
            Destroy(m_Mesh);
            m_Mesh = null;
        }
    }
    /// <summary>
    /// Tessellates every queued shape into a new mesh. The GameObject needs a MeshFilter. The
    /// arguments are only stored in the static diagnostic fields.
    /// </summary>
    public void cook(int _reason = -1, int _objnum = -1)
    {
        ncook++;
        reason = _reason;
        objnum = _objnum;
        m_Scene = new Scene
        {
            Root = new SceneNode
            {
                Shapes = shapes
            }
        };
      
        m_Options = new VectorUtils.TessellationOptions
        {
                StepDistance = 100.0f,
                MaxCordDeviation = 0.05f,
                MaxTanAngleDeviation = 0.05f,
                SamplingStepSize = 0.05f
        };
        // Clear (delete) the previous mesh
        if (m_Mesh != null )
        {
            // The old mesh is destroyed before it is replaced so that it does not stay alive.
            Destroy(m_Mesh);
        }

        m_Mesh = new Mesh();
        // And add the new mesh to the Mesh Filter
        GetComponent<MeshFilter>().mesh = m_Mesh;

        var geoms = VectorUtils.TessellateScene(m_Scene, m_Options);
        // Uses 1 pixel per unit, so mesh vertices are in the same world units as the shape
        // coordinates.
        VectorUtils.FillMesh(m_Mesh, geoms, 1.0f);
        created = true;
    }

    /// <summary>
    /// Returns true when the screen size in pixels differs from the last call. The first call with
    /// a non-zero screen returns true, because the stored size starts at (0,0). It also refreshes
    /// screenBounds each time.
    /// </summary>
    public bool needrefresh()
    {
        pixscreenBounds = new Vector2(Screen.width, Screen.height);
        screenBounds = Camera.main.ScreenToWorldPoint(pixscreenBounds);
        if (lastpixscreenBounds != pixscreenBounds)
        {
            lastpixscreenBounds = pixscreenBounds;
            return true;
        }
        return false;
    }
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {}
}
