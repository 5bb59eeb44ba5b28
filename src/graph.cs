/*
 * Side panel that plots live values of monitored objects as scrolling line charts while the
 * simulation runs. refreshconfig builds one chart per monitoring variable of each monitored object
 * from the model prefab, and refreshref maps each chart to an element index in Program_e.yelms or
 * Program.yelms. FixedUpdate samples every value every 200 ms, keeps the last 100 points per chart
 * and widens the vertical bounds to fit. It also slides the panel in or out by animating
 * panelrt.offsetMin.x between 400 and 800. pleaserefreshrefs is static, so any caller can request
 * a new mapping on the next step.
 */
using AwesomeCharts;
using SharpCircuit;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;
using static lorvenor.asi;
public class graph : MonoBehaviour
{
	List<graphitem> graphitems= new List<graphitem>();
	public struct graphitem
	{
		public int techno;
		public int yref;
		public bool inverted;
		public int asiobj;
		public int indexprop;
		public int datasetindex;
		public LineChart lc;
		public TMP_Text title;
		/// <summary>
		/// Factor applied to each sampled value before it is plotted.
		/// </summary>
		public double coef;
    }
	bool pleaseshow;
	int etime = 200;
	int e;
	int startime;
	public mainasi2 mainasi2;
	public GameObject content;
	public GameObject model;
	public static bool pleaserefreshrefs;
    public UnityEngine.UI.Slider Scale;
    public RectTransform panelrt;
    private void clear()
	{
	
		// Only active children are destroyed, so inactive ones under content stay; the content
		// height then goes back to 300.
		for(int i=content.transform.childCount-1;i>=0; i--)
		{
			if(content.transform.GetChild(i).gameObject.activeSelf)
			Destroy(content.transform.GetChild(i).gameObject);
		}

		content.GetComponent<RectTransform>().sizeDelta=new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, 300);
	}
	private void OnDisable()
	{
		clear();
	}
		private void OnEnable()
	{
		refreshconfig();
		// Chart x values are seconds since startime, which is reset on each enable.
		startime = e = System.Environment.TickCount;
		pleaseshow = true;
	}
	void Start()
	{
		startime = e = System.Environment.TickCount;
		pleaserefreshrefs = true;
	}

	public bool refreshref()
	{
		// For techno 2 or 3, finds the element whose userparam equals the item's object index. If
		// that element was replaced, yref takes the replacing index and inverted takes its flag;
		// otherwise yref is the element's own index. Other techno values keep yref -1. Returning
		// false while a list is still null lets FixedUpdate retry on later steps.
		for (int i = 0; i < graphitems.Count; i++)
		{
			graphitem gi = graphitems[i];
			gi.yref = -1;
			gi.inverted = false;
			switch (gi.techno)
			{
				case 2:
					if (Program_e.yelms == null) return false; 
					for (int re = 0; re < Program_e.yelms.Count; re++)
					{
						if ((long)Program_e.yelms[re].userparam == gi.asiobj)
						{
							if (Program_e.yelms[re].replacedby != -1)
							{
								gi.yref = Program_e.yelms[re].replacedby;
								gi.inverted = Program_e.yelms[re].replaceinverted;
							}
							else
							{
								gi.yref = re;
							}
							break;
						}
					}

					break;
				case 3:
					if (Program.yelms == null) return false;
					for (int re = 0; re < Program.yelms.Count; re++)
					{
						if ((long)Program.yelms[re].userparam == gi.asiobj)
						{
							if (Program.yelms[re].replacedby != -1)
							{
								gi.yref = Program.yelms[re].replacedby;
								gi.inverted = Program.yelms[re].replaceinverted;
							}
							else
							{
								gi.yref = re;
							}
							break;
						}
					}
					break;
			}
			graphitems[i] = gi;
		}
		return true;
	}
	public void refreshconfig()
	{
		clear();

        graphitems = new List<graphitem>();
		// Charts are built only while myasi exists and is running; otherwise the panel stays
		// empty.
		if (mainasi2.myasi != null)
		if (mainasi2.myasi.runing)
		{
			for (int sel=0; sel< mainasi2.monitoredobjects.Count; sel++)
			{
				List<lorvenor.asi.asiobj.monotoringvariable> mvs= new List<lorvenor.asi.asiobj.monotoringvariable>();

				int asiobj = mainasi2.monitoredobjects[sel];
				// Object indices past the end of asiobjs are skipped.
				if (mainasi2.myasi.asiobjs.Count > asiobj)
				{
					mainasi2.myasi.asiobjs[asiobj].getmonitoringvariables___(ref mvs);
					for (int i = 0; i < mvs.Count; i++)
					{

						graphitem g = new graphitem();
						g.coef = mvs[i].coef;
						g.techno = mvs[i].techno;
						g.yref = -1;
						g.inverted = false;
						g.indexprop = i;
						GameObject go = Instantiate(model, content.transform);
						go.SetActive(true);
						graphmodelref gmr = go.GetComponent<graphmodelref>();
						g.lc = gmr.lc;
						g.title = gmr.title;
                        string unitname = mvs[i].unitname;
						// A [PU] marker in the unit name is replaced, all four characters, by the
						// pressure unit for this technology.
						int index = unitname.IndexOf("[PU]");
						if (index >= 0)
							unitname = unitname.Substring(0, index) + asiproperties.getpressureunit(mvs[i].techno) + unitname.Substring(index + 4);
						g.title.text = asilanguage.gettranslation(mvs[i].name) +" ("+ unitname +")";
                        g.asiobj = asiobj;
						// Read before the Add below, so it is the index of this item's new
						// dataset.
						g.datasetindex = g.lc.GetChartData().DataSets.Count;
						graphitems.Add(g);
						LineDataSet lds = new LineDataSet(mvs[i].name);
						lds.LineColor = Color.black;
						g.lc.GetChartData().DataSets.Add(lds);
						g.lc.GetChartData().DataSets[g.lc.GetChartData().DataSets.Count - 1].UseBezier = true;
						g.lc.SetDirty();
						// Each chart gets 300 units of content height.
						content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, 300 * graphitems.Count); ;
					}
				}
			}
		}
		refreshref();
	}
	bool pleasehide;
	public void hide()
	{
		if(gameObject.activeSelf)
			pleasehide = true;
	}
	void FixedUpdate()
	{
		// Retried every step until a mapping pass finds the lists it needs.
		if (pleaserefreshrefs) if (refreshref()) pleaserefreshrefs = false;

		if ((System.Environment.TickCount- e) >= etime)
		{
			e = System.Environment.TickCount;
			if (mainasi2.myasi != null)
			if (mainasi2.myasi.runing)
			{
				for (int i = 0; i < graphitems.Count; i++)
				{
					double y = 0;

					// The top two bits of techno are flags, so only the low 30 bits select the
					// source. Case 1, and cases 2 and 3 with notitfromitech set, read the object's
					// own measure; otherwise the element is read after following replacedby to its
					// last replacement.
					switch(graphitems[i].techno & 0x3FFFFFFF)
					{
						case 1:
							y = mainasi2.myasi.asiobjs[graphitems[i].asiobj].getmeasure(graphitems[i].indexprop) * graphitems[i].coef;
							break;
						case 3:
							if ((graphitems[i].techno & lorvenor.asi.notitfromitech) != 0)
							{
								y = mainasi2.myasi.asiobjs[graphitems[i].asiobj].getmeasure(graphitems[i].indexprop) * graphitems[i].coef;
							}
							else
							{
                                int p = graphitems[i].yref;
								if (Program.yelms != null && Program.yelms.Count > p && p >= 0)
								{
									for (; Program.yelms[p].replacedby != -1;)
									{
										p = Program.yelms[p].replacedby;
									}
									y = Program.geatmeasure(p, graphitems[i].indexprop) * graphitems[i].coef;
								}
							}
							break;
						case 2:
							if ((graphitems[i].techno & lorvenor.asi.notitfromitech) != 0)
							{
								y = mainasi2.myasi.asiobjs[graphitems[i].asiobj].getmeasure(graphitems[i].indexprop) * graphitems[i].coef;
							}
							else
							{
								int p = graphitems[i].yref;
								if (Program_e.yelms != null && Program_e.yelms.Count > p && p >= 0)
								{
									for (; Program_e.yelms[p].replacedby != -1;)
									{
										p = Program_e.yelms[p].replacedby;
									}
									y = Program_e.geatmeasure(p, graphitems[i].indexprop) * graphitems[i].coef;
								}
							}
							break;
					}
					if (graphitems[i].inverted) y = -y;
					// Bounds only ever widen here to fit new values.
					if (graphitems[i].lc.AxisConfig.VerticalAxisConfig.Bounds.Min > y)
					{
						graphitems[i].lc.AxisConfig.VerticalAxisConfig.Bounds.Min = (float)y;
					}
					if (graphitems[i].lc.AxisConfig.VerticalAxisConfig.Bounds.Max < y)
					{
						graphitems[i].lc.AxisConfig.VerticalAxisConfig.Bounds.Max = (float)y;
					}
					LineEntry le = new LineEntry((e - startime) / 1000f, (float)y);
					int sel = graphitems[i].datasetindex;
					{
						graphitems[i].lc.GetChartData().DataSets[sel].AddEntry(le);

						// At one point per 200 ms, 100 points keep roughly the last 20 seconds.
						if (graphitems[i].lc.GetChartData().DataSets[sel].Entries.Count > 100)
						{
							graphitems[i].lc.GetChartData().DataSets[sel].RemoveEntry(0);
						}
						graphitems[i].lc.SetDirty();

					}
				}
			}
			
		}
        if (pleasehide)
        {
            // Moves offsetMin.x a fifth of the way from its value toward 800 each step, so from
            // 400 it goes to 480, then 544 and on. Past 795 it snaps to 800, deactivates the panel
            // and sets mainasi2.pleaseupdatebuttons.
            float v = panelrt.offsetMin.x;
			v -= 400;
            v += (400 - v) / 5 ;
            v += 400;
            if (v > 795)
            {
                v = 800;
                pleasehide = false;
                gameObject.SetActive(false);
				mainasi2.pleaseupdatebuttons = 1;
			}
			panelrt.offsetMin = new Vector2(v, panelrt.offsetMin.y);

        }
        if (pleaseshow)
        {
            // Moves offsetMin.x a fifth of the way toward 400 each step, for example 800, 720,
            // 656, and snaps to 400 once it falls below 405.
            float v = panelrt.offsetMin.x;
			v -= 400;
            v -= (v / 5);
			v += 400;
			if (v < 405)
            {
                v = 400;
                pleaseshow = false;
            }
			panelrt.offsetMin = new Vector2(v, panelrt.offsetMin.y);
		}
    }
	public static bool over=false;
    public void onpointerenter()
    {
        over = true;
    }
    public void onpointerexit()
    {
        over = false;
    }
    // Update is called once per frame
    void Update()
	{
        // The slider shrinks the content vertically: a value of 0.25 gives a y scale of 0.75.
        content.transform.localScale = new Vector3(content.transform.localScale.x, 1-Scale.value, content.transform.localScale.z);
	}
}
