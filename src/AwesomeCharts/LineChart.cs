/*
 * Callback type for line entries, carrying the entry and its data-set index.
 */
namespace AwesomeCharts
{
public delegate void LineChartAction(LineEntry entry, int dataSetIndex);
}
