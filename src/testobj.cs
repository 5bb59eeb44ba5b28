/*
 * Draws an outlined square through draw2d at start and redraws it in Update whenever either
 * refresh flag is set, while FixedUpdate counts steps and resets the counter.
 */
using UnityEngine;

[ExecuteInEditMode]
public class testobj : MonoBehaviour
{
    draw2d d2d;
    float pos;
    bool needrefresh;

    // Start is called before the first frame update
    void Start()
    {
        d2d = GetComponent<draw2d>();
        draw();
    }

    void draw()
    {
        d2d.init();
        d2d.addRect(-.5f + pos, -.5f + pos, .5f + pos, .5f + pos, Color.black, Color.clear, .01f);
        d2d.cook(8);
    }

    // Update is called once per frame
    void Update()
    {
        if (needrefresh || d2d.needrefresh())
        {
            needrefresh = false;
            draw();
        }
    }

    int sign = 1;

    int notsooften;

    private void FixedUpdate()
    {
        // Steps per second over 100; a 0.02 step gives 0.5, truncated to 0, so the counter resets
        // every step.
        float thenew = 1 / Time.fixedDeltaTime / 100;

        if (++notsooften < (int)thenew)
            return;

        notsooften = 0;
    }
}
