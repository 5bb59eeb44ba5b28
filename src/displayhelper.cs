/*
 * Draws the current selection rectangle as a translucent overlay through the draw2d component on
 * the same object. Update redraws only when draw2d asks for it, when pan or zoom changed, or when
 * the static selrect, which other code sets, differs from the copy saved at the last redraw.
 */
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

public class displayhelper : MonoBehaviour
{
    static public Rect oldselrect;
    private draw2d d2d;
    static public Rect selrect = new Rect(0, 0, 0, 0);
    private void draw()
    {

        d2d.init();


        // A zero width means there is no selection, so only the init and cook calls run.
        if (selrect.width != 0)
        {
            // Each edge is scaled by screencoef and zoom and then offset by orgpos, with the y
            // offset negated.
            d2d.addRect(orgpos.x + zoom * (selrect.left * screencoef.x), -orgpos.y + zoom * (selrect.top * screencoef.y), orgpos.x + zoom * (selrect.right * screencoef.x), -orgpos.y + zoom * (selrect.bottom * screencoef.y), new Color32(191, 32, 114, 128), Color.clear);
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
        if (d2d.needrefresh() || panorzoomchanged() || (oldselrect.left != selrect.left || oldselrect.top != selrect.top || oldselrect.right != selrect.right || oldselrect.bottom != selrect.bottom))
        {
            // A fresh copy is saved so the next frame compares against this drawn state.
            oldselrect = new Rect(selrect.x, selrect.y, selrect.width, selrect.height);
            draw();
        }
    }
}
