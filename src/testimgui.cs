/*
 * Draws an IMGUI scroll view 100 square with both bars forced on, over 10-by-10 content, holding a
 * text box larger than that content.
 */
using UnityEngine;

public class testimgui : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
     protected void OnGUI()
    {     var pos = new Vector2 (-30, 30);
      GUI.BeginScrollView (new Rect (0,0,100,100), pos, 
    			                  new Rect (0, 0, 10, 10), true,true);
          GUI.TextArea (new Rect (0,0,50,20), "test");
        
          GUI.EndScrollView();
       
    }  
}
