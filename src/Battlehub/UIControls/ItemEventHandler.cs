/*
 * Callback type that receives the ItemContainer involved and Unity pointer event data.
 */
using UnityEngine.EventSystems;


namespace Battlehub.UIControls
{
    public delegate void ItemEventHandler(ItemContainer sender, PointerEventData eventData);
}
