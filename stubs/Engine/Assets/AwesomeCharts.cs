// Stand-in for the AwesomeCharts store asset: line and bar charts keep their data sets, entries and axis settings; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeCharts
{
    [Serializable]
    public class LineEntry
    {
        public float Position;
        public float Value;
        public LineEntry(float position, float value) { Position = position; Value = value; }
    }

    public class BarEntry { }

    public class AxisLabelRendererExtry { }

    [Serializable]
    public class LineDataSet
    {
        public string Title;
        public Color LineColor = Color.black;
        public bool UseBezier;
        public List<LineEntry> Entries = new List<LineEntry>();
        public LineDataSet(string title) { Title = title; }
        public void AddEntry(LineEntry entry) { Entries.Add(entry); }
        public void RemoveEntry(int index) { Entries.RemoveAt(index); }
    }

    [Serializable]
    public class LineData
    {
        public List<LineDataSet> DataSets = new List<LineDataSet>();
    }

    [Serializable]
    public class AxisBounds
    {
        public float Min = 0;
        public float Max = 100;
    }

    [Serializable]
    public class AxisConfig
    {
        public AxisBounds Bounds = new AxisBounds();
    }

    [Serializable]
    public class LineChartAxisConfig
    {
        public AxisConfig VerticalAxisConfig = new AxisConfig();
    }

    public class LineChart : MonoBehaviour
    {
        public LineData data = new LineData();
        public LineChartAxisConfig AxisConfig = new LineChartAxisConfig();
        public LineData GetChartData() => data;
        // Redraw request: drawing is a no-op.
        public void SetDirty() { }
    }

    public class BarChart : MonoBehaviour
    {
        public AxisValueFormatter CustomVerticalAxisValueFormatter;
    }
}
