/*
 * Installs a formatter on the assigned bar chart so that vertical axis labels read as whole-number
 * prices; ExecuteInEditMode lets Start run in the editor as well.
 */
using AwesomeCharts;
using UnityEngine;

[ExecuteInEditMode]
public class CustomAxisValueFormatterExample : MonoBehaviour
{
    public BarChart barChart;

    private void Start()
    {
        SetupCustomValueFormatter();
    }

    private void SetupCustomValueFormatter()
    {
        if (barChart == null)
        {
            return;
        }

        barChart.CustomVerticalAxisValueFormatter = new PriceValueFormatter();
    }

    private class PriceValueFormatter : AxisValueFormatter
    {
        public string FormatAxisValue(int index, float value, float minValue, float maxValue)
        {
            // "F0" rounds to zero decimals, so 12.6 becomes "13 $".
            return value.ToString("F0") + " $";
        }
    }
}
