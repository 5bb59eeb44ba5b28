using AwesomeCharts;
using TMPro;
using UnityEngine;

public class graphmodelref : MonoBehaviour
{
	public TMP_Text title;
	public  LineChart lc;
	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
