/*
 * Moves a dropdown's opened list so it lines up with the selected option, once per enable. Update
 * keeps checking until the parent Dropdown has at least five children, then applies the shift a
 * single time.
 */
using UnityEngine;

using UnityEngine.UI;


public class overddd : MonoBehaviour
{
    bool pleaseinitddpos;
    void Start()
    {
    }
   void OnEnable()
    {
        pleaseinitddpos=true;
    }
    void Update()
    {
        if(pleaseinitddpos)
    { Dropdown mydd;
    int ddop;
        if(transform.parent)
            if(mydd=transform.parent.GetComponent<Dropdown>())
            {
            ddop=mydd.options.Count;
            if(mydd.transform.childCount>=5)
            {
                pleaseinitddpos=false;

    RectTransform ddpos=transform.GetChild(0).gameObject.transform.GetChild(0).gameObject
    .GetComponent<RectTransform>();
            // Example: a list 300 high with 5 options gives 60 per row, so value 2 moves it up by
            // 2*(60+20)=160.
            float  hint=(ddpos.sizeDelta.y/ddop);
            float  offset=mydd.value*(hint+20);
            ddpos.transform.position=new Vector2(ddpos.transform.position.x,
            ddpos.transform.position.y+offset);
            }
            }
        }
    }
}
