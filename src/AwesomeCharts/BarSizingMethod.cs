/*
 * Bar width policy with two members: STANDARD is 0 and SIZE_TO_FIT is 1.
 */
namespace AwesomeCharts
{
  public enum BarSizingMethod
  {
    STANDARD,

    SIZE_TO_FIT
  }
}
