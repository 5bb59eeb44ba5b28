using UnityEngine;
using static lorvenor.asi;
using static mainasi;
using static draw2d;
using UnityEngine.Networking;
using TMPro;
using Unity.VectorGraphics;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class asiobj : MonoBehaviour
{
    public lorvenor.asi.asiobj refasiobj;
    public draw2d d2ddrawstatic;
    public draw2d d2ddrawdynamic;
    public draw2d d2dvisudrawstatic;
    public draw2d d2dvisudrawdynamic;
    public draw2d d2ddrawmisc;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {   
    }
}
