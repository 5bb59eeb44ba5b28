/*
 * A plain two-member enum: START is 0 and END is 1, by declaration order.
 */
namespace AwesomeCharts
{
  /// <summary>
  /// where to draw the axis label in relation to the axis
  /// </summary>
  public enum AxisLabelGravity
  {
    START,
    END
  }
}
