/*
 * Each frame, moves one marker to each active touch's screen position and hides the unused
 * markers. Touches beyond the number of markers are ignored.
 */
using System;
using UnityEngine;

public class showtouchpositions : MonoBehaviour
{
    public GameObject[] touchpos;
   
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        int i;
        for(i=0;i<Math.Min(touchpos.Length,Input.touchCount);++i)
        {
            touchpos[i].transform.position=new Vector2(Input.touches[i].position.x,Input.touches[i].position.y);  
           touchpos[i].SetActive(true);
        }
        for(;i<touchpos.Length;++i)
        touchpos[i].SetActive(false);
    }
}
