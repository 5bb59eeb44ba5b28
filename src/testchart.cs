/*
 * Fills the chart's first data set with 200 random points. Then, every 50 ms, it adds one point at
 * the next x and removes the oldest, so 200 points scroll past.
 */
using UnityEngine;
using AwesomeCharts;
using System;
public class testchart : MonoBehaviour
{
    public LineChart LC;

    float pos=200;
    float val=100;

    int t;
    // Start is called before the first frame update
    void Start()
    {
        t=System.Environment.TickCount;
        for(int i=0;i<200;++i)
        {
            // The integer Range excludes its maximum, so values are whole numbers from -10 to 9.
            val=UnityEngine.Random.Range(-10,10);
            LC.GetChartData().DataSets[0].AddEntry(new LineEntry(pos, val));
            pos++;
        }
    }

  
    void Update()
    {
        // TickCount is in milliseconds; t holds the earliest tick for the next point.
        if(System.Environment.TickCount>=t)
        {
            t=System.Environment.TickCount+50;
        val=UnityEngine.Random.Range(-10,10);
        LC.GetChartData().DataSets[0].AddEntry(new LineEntry(pos, val));
        LC.GetChartData().DataSets[0].RemoveEntry(0);

        // Update the graph
        pos++;

        LC.SetDirty();
        }
    }
}
