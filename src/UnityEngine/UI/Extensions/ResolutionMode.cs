namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// How to decide the resolution for each curve
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// No curve will be drawn.
        /// </summary>
        None,

        /// <summary>
        /// "resolution" parameter will be applied as calculation resolution per segment.
        /// </summary>
        PerSegment,

        /// <summary>
        /// The "resolution" parameter will be used as the number of calculation per line.
        /// </summary>
        PerLine,
    }
}
