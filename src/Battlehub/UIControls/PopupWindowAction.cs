/*
 * Callback type invoked with a PopupWindowArgs instance for popup window actions.
 */
namespace Battlehub.UIControls
{
    public delegate void PopupWindowAction(PopupWindowArgs args);
}
