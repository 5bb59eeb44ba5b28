/*
 * Drop placement for an item: none, last child, or previous or next sibling, with fixed values 0
 * to 3.
 */
namespace Battlehub.UIControls
{
  
    public enum ItemDropAction
    {
        None = 0,
        SetLastChild = 1,
        SetPrevSibling = 2,
        SetNextSibling = 3
    }
}
