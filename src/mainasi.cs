/*
 * Pans and zooms the main canvas view. Each frame it reads middle-mouse drag, the scroll wheel, a
 * three-finger drag and a two-finger pinch, and updates the static zoom and orgpos. While zooming
 * it keeps the point under the cursor or pinch centre still, then applies the result to the
 * transform of every asiobj. setzoom and setorgpos queue requests that the next Update applies
 * after input, and panorzoomchanged reports whether that Update moved the view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainasi : MonoBehaviour
{
    /// <summary>
    /// Clamped to 0.2..10 in each Update.
    /// </summary>
    public static float zoom = 1;
    public static Vector2 orgpos = new Vector2(0, 0);
    public static int userid = -1;
    public static bool thisistouchscreen = false;
    private Vector2 panstartpos;
    bool lastpanbuttonstat = false;
    int lasttouchcount = 0;
    Vector2[] touchzoompos = new Vector2[3];
    float minzoom = 0.2f;
    float maxzoom = 10f;
    int zoomtouchphase = 0;
    int pantouchphase = 0;
    public GameObject maincanvas;
    public GameObject filebrowsercanvas;
    private Vector2 mp()
    {
        //Molette souris
        return new Vector2(0, Input.GetAxis("Mouse ScrollWheel"));
    }
    // Start is called before the first frame update
    void Start()
    {
        userid = login.loginid;
        asilanguage.oldlang = "en";
        asilanguage.init();
    }
    static bool porzc = false;
    /// <summary>
    /// Recomputed in each Update that gets past the canvas check; it is true when zoom or orgpos
    /// changed that frame.
    /// </summary>
    public static bool panorzoomchanged()
    {
        return porzc;
    }
    private draw2d d2d;
    static bool pleasesetorgpos = false;
    static Vector2 _setorgpos;
    static bool pleasesetzoom = false;
    static float _setzoom;
    /// <summary>
    /// Deferred: the value is applied inside the next Update, after gesture handling.
    /// </summary>
    public static void setzoom(float z)
    {
        pleasesetzoom = true;
        _setzoom = z;
    }
    public static void setorgpos(Vector2 v)
    {
        _setorgpos = v;
        pleasesetorgpos = true;
    }
    // Update is called once per frame
    void Update()
    {
        // While the main canvas is hidden, no input is read and queued requests wait.
        if (maincanvas.activeSelf == false)
            return;
        if (Input.touchCount > 0)
        {
            thisistouchscreen = true;
        }
        {
            Vector2 zincenter = new Vector2(0, 0);
            Vector2 oursorg = new Vector2(orgpos.x, orgpos.y);
            if (Input.GetMouseButton(2))
            {
                if (lastpanbuttonstat == false)
                {
                    lastpanbuttonstat = true;
                    panstartpos = Input.mousePosition;
                }
                else
                {
                    // Pixel deltas become view units through screensize/screensizeinpixel, e.g.
                    // 100 px on a 1000 px screen 20 units wide moves 2 units. panstartpos is reset
                    // each frame, so each delta is incremental.
                    float deltax = Input.mousePosition.x - panstartpos.x;
                    float deltay = Input.mousePosition.y - panstartpos.y;
                    orgpos.x += deltax / draw2d.screensizeinpixel.x * draw2d.screensize.x;
                    orgpos.y += deltay / draw2d.screensizeinpixel.y * draw2d.screensize.y;
                    panstartpos = Input.mousePosition;
                }
            }
            else
            {
                lastpanbuttonstat = false;
            }
            float lastzoom = zoom;
            // The wheel is ignored while the pointer is over the properties, library or graph
            // panels.
            if (!asiproperties.overproperties && !library.over && !graph.over)
            {
                zoom += mp().y;
            }
            zincenter = Input.mousePosition;
            if (Input.touchCount == 3)
            {
                // A three-finger pan starts when the count rises to 3 from fewer fingers and
                // follows the first touch.
                if (lasttouchcount == 0 || lasttouchcount == 1 || lasttouchcount == 2)
                {
                    pantouchphase = 1;
                    panstartpos = Input.touches[0].position;
                }
                if (lasttouchcount == 3 && pantouchphase == 1)
                {
                    float deltax = Input.touches[0].position.x - panstartpos.x;
                    float deltay = Input.touches[0].position.y - panstartpos.y;
                    orgpos.x += deltax / draw2d.screensizeinpixel.x * draw2d.screensize.x;
                    orgpos.y += deltay / draw2d.screensizeinpixel.y * draw2d.screensize.y;
                    panstartpos = Input.touches[0].position;
                }
            }
            else
            {
                pantouchphase = 0;
            }
            if (Input.touchCount == 2)
            {
                // A pinch starts only when the count rises to 2 from 0 or 1, and it updates only
                // when both touches moved.
                if (lasttouchcount == 0 || lasttouchcount == 1)
                {
                    zoomtouchphase = 1;
                    touchzoompos[0] = Input.touches[0].position;
                    touchzoompos[1] = Input.touches[1].position;
                }
                if (lasttouchcount == 2 && zoomtouchphase == 1 && Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
                {
                    float dbdist = Mathf.Sqrt(Mathf.Pow(touchzoompos[1].x - touchzoompos[0].x, 2) + Mathf.Pow(touchzoompos[1].y - touchzoompos[0].y, 2));
                    float dadist = Mathf.Sqrt(Mathf.Pow(Input.touches[1].position.x - Input.touches[0].position.x, 2) + Mathf.Pow(Input.touches[1].position.y - Input.touches[0].position.y, 2));
                    if (dbdist != 0)
                    {
                        // The ratio is the new finger distance over the old, clamped to 0.1..10.
                        // Fingers going from 100 to 110 px give 1.1, so zoom rises by 0.2, centred
                        // on the fingers' midpoint.
                        float ratio = dadist / dbdist;
                        if (ratio != 1)
                        {
                            if (ratio > 10)
                                ratio = 10;
                            if (ratio < 0.1)
                                ratio = 0.1f;
                            zoom -= 2 * (1 - ratio);
                            zincenter = new Vector2(Input.touches[0].position.x + (Input.touches[1].position.x - Input.touches[0].position.x) / 2, Input.touches[0].position.y + (Input.touches[1].position.y - Input.touches[0].position.y) / 2);
                        }
                    }
                    touchzoompos[0] = Input.touches[0].position;
                    touchzoompos[1] = Input.touches[1].position;
                }
            }
            else
            {
                zoomtouchphase = 0;
            }
            lasttouchcount = Input.touchCount;
            {
                if (zoom < minzoom)
                    zoom = minzoom;
                if (zoom > maxzoom)
                    zoom = maxzoom;
                porzc = false;
                if (zoom != lastzoom)
                {
                    // Converts the pixel centre to view units relative to the screen centre and
                    // the origin, then shifts the origin so that point stays put. For a point 10
                    // units from the origin, going from zoom 1 to 2 moves the origin by 10*(1-2)/1
                    // = -10.
                    zincenter.x /= draw2d.screensizeinpixel.x;
                    zincenter.x *= draw2d.screensize.x;
                    zincenter.x -= draw2d.screensize.x / 2f;
                    zincenter.y /= draw2d.screensizeinpixel.y;
                    zincenter.y *= draw2d.screensize.y;
                    zincenter.y -= draw2d.screensize.y / 2f;
                    
                    zincenter.x -= orgpos.x;
                    zincenter.y -= orgpos.y;
                    
                    orgpos.x += zincenter.x * (lastzoom - zoom) / lastzoom;
                    orgpos.y += zincenter.y * (lastzoom - zoom) / lastzoom;
                }
                // Overrides any pan from this frame.
                if (pleasesetorgpos)
                {
                    pleasesetorgpos = false;
                    orgpos = new Vector2(_setorgpos.x, _setorgpos.y);
                }
                if (pleasesetzoom)
                {
                    // The requested zoom is applied as given, after the clamp, and centred on the
                    // screen middle using the zoom from before this frame.
                    pleasesetzoom = false;
                    zoom = _setzoom;
                    
                    zincenter.x = draw2d.screensizeinpixel.x / 2f;
                    zincenter.y = draw2d.screensizeinpixel.y / 2f;
                    zincenter.x /= draw2d.screensizeinpixel.x;
                    zincenter.x *= draw2d.screensize.x;
                    zincenter.x -= draw2d.screensize.x / 2f;
                    zincenter.y /= draw2d.screensizeinpixel.y;
                    zincenter.y *= draw2d.screensize.y;
                    zincenter.y -= draw2d.screensize.y / 2f;
                    
                    zincenter.x -= orgpos.x;
                    zincenter.y -= orgpos.y;
                    
                    orgpos.x += zincenter.x * (lastzoom - zoom) / lastzoom;
                    orgpos.y += zincenter.y * (lastzoom - zoom) / lastzoom;
                }
                // On any change, every asiobj in the scene gets scale zoom and position orgpos.
                if (zoom != lastzoom || oursorg.x != orgpos.x || oursorg.y != orgpos.y)
                {
                    porzc = true;
                    var fods = FindObjectsOfType<asiobj>();
                    for (int iobj = 0; iobj < fods.Length; iobj++)
                    {
                        fods[iobj].transform.localScale = new Vector3(zoom, zoom, zoom);
                        fods[iobj].transform.localPosition = new Vector3(orgpos.x, orgpos.y, 0);
                    }
                }
            }
        }
    }
}
