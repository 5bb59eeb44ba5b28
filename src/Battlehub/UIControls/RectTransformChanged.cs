/*
 * Parameterless, void-returning callback type for RectTransform change notifications.
 */
namespace Battlehub.UIControls
{

    public delegate void RectTransformChanged();
}
