/*
 * Enum with two members: VERTICAL is 0 and HORIZONTAL is 1.
 */
namespace AwesomeCharts
{
  public enum AxisOrientation
  {
    VERTICAL,
    HORIZONTAL
  }
}
