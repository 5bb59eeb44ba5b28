/*
 * Shows the bubble at most once: showbubble activates it only if it was never enabled, and a
 * second enable hides it again.
 */
using UnityEngine;


public class onlyonetimebubble : MonoBehaviour
{
    int count;
    void OnEnable() { 
        if(++count==2)
            gameObject.SetActive(false);
    }
    public void onclick() { 
        gameObject.SetActive(false);
    }
    public void showbubble()
    {
        if(count==0)
            gameObject.SetActive(true);
    }
    void Start()
    {
    }

    
    void Update()
    {
        
    }
}
