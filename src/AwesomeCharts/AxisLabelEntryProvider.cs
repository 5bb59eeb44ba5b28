/*
 * Declares a source of AxisLabelRendererExtry items for axis label drawing.
 */
using System.Collections.Generic;
namespace AwesomeCharts
{
public interface AxisLabelEntryProvider
{
    List<AxisLabelRendererExtry> getLabelRendererEntries();
}
}
