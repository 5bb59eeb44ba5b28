using UnityEngine;
using static mainasi;
using static draw2d;
using System.Transactions;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static asiproperties;

public class fieldoptions : MonoBehaviour
{
    public object min;
    public object max;
    public Fieldtype type;
    public int fieldnum;
    public Image colorimg;
    public int pos;
    public int posfield;
    public asiproperties AP;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void oncolorclick()
    {
        AP.oncoloredit(pos, posfield);
    }

}
