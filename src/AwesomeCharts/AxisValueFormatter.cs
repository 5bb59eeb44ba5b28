namespace AwesomeCharts
{
  /// <summary>
  /// Custom formatter that is used to format axis label values before rendering
  /// them to the screen.
  /// </summary>
  public interface AxisValueFormatter
  {
    /// <summary>
    /// Called when a value from an axis is formatted before being drawn.
    /// 
    /// For performance reasons, avoid excessive calculations and memory allocations inside this method.
    /// </summary>
    /// <param name="index">the axis label index</param>
    /// <param name="value">the value that is currently being drawn</param>
    /// <param name="minValue">the minimum value on the axis</param>
    /// <param name="maxValue">the maximum value on the axis</param>
    string FormatAxisValue(int index, float value, float minValue, float maxValue);
  }
}
