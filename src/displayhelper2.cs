/*
 * Builds and draws a link preview as a polyline of axis-aligned segments. addpoint snaps input to
 * a 10-unit grid and inserts an elbow point when the new point differs from the last one on both
 * axes. Points added with temppoint are removed on the next addpoint call, which lets a moving end
 * be replaced. The state is static so other code can feed points, and the dirty flag asks Update
 * to redraw through draw2d with the pan and zoom transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static mainasi;
using static draw2d;
using System.Transactions;
using UnityEngine.UIElements;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using Application = UnityEngine.Application;

public class displayhelper2 : MonoBehaviour
{
    static public bool dirty = false;
    static public int lastpointtemp = 0;

    static public List<Vector2> createlinkpreview = new List<Vector2>();
    private draw2d d2d;

    static public void clearallpoints()
    {
        createlinkpreview = new List<Vector2>();
        dirty = true;
    }

    static public void addpoint(int x, int y, bool temppoint = false)
    {
        // Integer division truncates toward zero, so x=47, y=123 become grid cell (4, 12); draw
        // multiplies back by 10.
        int xx2 = (int)(x / 10);
        int yy2 = (int)(y / 10);

        float x2 = (float)xx2;
        float y2 = (float)yy2;
        


        int nbnewpoint=0;

        // Removes the points the previous temporary call added, but never the first point in the
        // list.
        while (lastpointtemp > 0)
        {
            if (createlinkpreview.Count > 1) createlinkpreview.RemoveAt(createlinkpreview.Count - 1);
            lastpointtemp--;
        }



        if (createlinkpreview.Count > 0)
        {
            Vector2 lastpos = createlinkpreview[createlinkpreview.Count - 1];

            // Sharing an x or a y with the last point gives a straight segment, so one point
            // suffices.
            if (lastpos.x == x2 || lastpos.y == y2)
            {
                createlinkpreview.Add(new Vector2(x2, y2));
                nbnewpoint = 1;
            }
            else if (Math.Abs(lastpos.x - x2) > Math.Abs(lastpos.y - y2))
            {
                createlinkpreview.Add(new Vector2(x2, lastpos.y));
                createlinkpreview.Add(new Vector2(x2, y2));
                nbnewpoint = 2;
            }
            else
            {
                createlinkpreview.Add(new Vector2(lastpos.x, y2));
                createlinkpreview.Add(new Vector2(x2, y2));
                nbnewpoint = 2;

            }
        }
        else
        {
            createlinkpreview.Add(new Vector2(x2, y2));
            nbnewpoint = 1;
        }

        // Remembers how many points the next call should remove.
        if (temppoint) lastpointtemp = nbnewpoint;


        dirty = true;
    }


    private void draw()
    {

        d2d.init();

        // A segment needs two points, so a single point draws nothing.
        if (createlinkpreview.Count > 1)
        {
            for (int p=0;p< createlinkpreview.Count-1;p++)
            {
                d2d.addline(orgpos.x + zoom * (createlinkpreview[p].x*10 * screencoef.x), -orgpos.y + zoom * (createlinkpreview[p].y *10 * screencoef.y), orgpos.x + zoom * (createlinkpreview[p+1].x*10 * screencoef.x), -orgpos.y + zoom * (createlinkpreview[p + 1].y*10 * screencoef.y), new Color32(191, 32, 114, 128));
            }
        }

        
        d2d.cook(7);
    }
    // Start is called before the first frame update
    void Start()
    {
        d2d = GetComponent<draw2d>();
        draw();
    }

    // Update is called once per frame
    void Update()
    {
        if (d2d.needrefresh() || panorzoomchanged() || dirty)
        {
            draw();
            dirty = false;
        }
     
    }
}
