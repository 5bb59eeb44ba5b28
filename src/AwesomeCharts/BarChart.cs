/*
 * Callback type for bar entries, carrying the entry and its data-set index.
 */
namespace AwesomeCharts
{
public delegate void BarChartAction(BarEntry entry, int dataSetIndex);
}
