/*
 * Turns the icon clockwise by one degree at a time, about 100 times a second, or on every physics
 * step when there are fewer than 100 steps a second.
 */
using UnityEngine;

public class rotatewaiticon : MonoBehaviour
{
    int notsooften;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void FixedUpdate()
    {  float f1=1.0f/Time.fixedDeltaTime;
        if(++notsooften<(int)(f1/100))
           return; 
        notsooften=0;
        transform.Rotate(new Vector3(0,0,-1));
      
    }
}
