/*
 * Keeps two dropdowns in step with default units stored in lorvenor.asi. ufpneu reads and writes unit
 * slot 1 and ufhydr slot 3: each change is written as it happens, and the stored values are loaded
 * back into the dropdowns whenever the panel is enabled.
 */
using UnityEngine;
using TMPro;

using RTC.Core;
public class setup : MonoBehaviour
{
   
    public TMP_Dropdown ufhydr,ufpneu;
   
    public void onbackbutton ()
    {
        gameObject.SetActive(false);
    }
    
   

    public void onvaluechangeufpneu()
    {
        int val=ufpneu.value;
        // Indices 0 to 3 pass through unchanged, and any other index is stored as -1.
        val =val==0?0:val==1?1:val==2?2:val==3?3:-1;
        lorvenor.asi.setdefunit___(1, val); 
       
    }
   
     public void onvaluechangeufhydr()
    {
        int val=ufhydr.value;
        val =val==0?0:val==1?1:val==2?2:val==3?3:-1;
        lorvenor.asi.setdefunit___(3, val); 
       
    }
    void OnEnable()
    {
        // A stored value outside 0 to 3 matches no case and leaves the dropdown's selection as it
        // was.
        switch(lorvenor.asi.getdefunit___(1))
         {
            case 0: ufpneu.value=0;break;
            case 1: ufpneu.value=1;break;
            case 2: ufpneu.value=2;break;
            case 3: ufpneu.value=3;break;
         }
         switch(lorvenor.asi.getdefunit___(3))
         {
            case 0: ufhydr.value=0;break;
            case 1: ufhydr.value=1;break;
            case 2: ufhydr.value=2;break;
            case 3: ufhydr.value=3;break;
         }
    }
    // Start is called before the first frame update
    void Start()
    {
       

    }
    void Update()
    {
       
    }
  
}
