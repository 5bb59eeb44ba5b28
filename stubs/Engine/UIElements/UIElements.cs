// Stand-in for the engine's UI Toolkit (UnityEngine.UIElements): a tree of plain data-holding elements, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
        public string name;
        public object userData;
        public bool enabledSelf { get; private set; } = true;
        public readonly List<VisualElement> children = new List<VisualElement>();
        public void Add(VisualElement child) { children.Add(child); }
        public void SetEnabled(bool value) { enabledSelf = value; }
    }

    public static class UQueryExtensions
    {
        // First element of type T named name (any name when null), searched depth first from e itself.
        public static T Q<T>(this VisualElement e, string name = null) where T : VisualElement
        {
            if (e is T t && (name == null || e.name == name)) return t;
            foreach (var c in e.children) { var r = c.Q<T>(name); if (r != null) return r; }
            return null;
        }
    }

    public class TextElement : VisualElement
    {
        public string text = "";
    }

    public class Label : TextElement { }

    public class Clickable
    {
        public event Action clicked;
        // Stand-in only: a click on the owning element.
        public void Click() { clicked?.Invoke(); }
    }

    public class Button : TextElement
    {
        public Clickable clickable = new Clickable();
    }

    public class TemplateContainer : VisualElement { }

    public class VisualTreeAsset : Object
    {
        // Stand-in only: builds the elements the asset's template describes.
        public Func<IEnumerable<VisualElement>> build;
        public TemplateContainer Instantiate()
        {
            var c = new TemplateContainer();
            if (build != null) foreach (var e in build()) c.Add(e);
            return c;
        }
    }

    public class UIDocument : MonoBehaviour
    {
        VisualTreeAsset asset;
        public VisualElement rootVisualElement { get; private set; } = new TemplateContainer();
        public VisualTreeAsset visualTreeAsset
        {
            get => asset;
            set { asset = value; rootVisualElement = value != null ? value.Instantiate() : new TemplateContainer(); }
        }
    }

    public interface ITreeViewItem
    {
        int id { get; }
        object data { get; }
        IEnumerable<ITreeViewItem> childItems { get; }
    }

    public struct TreeViewItemData<T> : ITreeViewItem
    {
        public int id { get; }
        public T data { get; }
        public IEnumerable<TreeViewItemData<T>> children { get; }
        public TreeViewItemData(int id, T data, List<TreeViewItemData<T>> children = null)
        {
            this.id = id; this.data = data; this.children = children ?? new List<TreeViewItemData<T>>();
        }
        object ITreeViewItem.data => data;
        IEnumerable<ITreeViewItem> ITreeViewItem.childItems { get { foreach (var c in children) yield return c; } }
    }

    // Rows are the visible items in tree order; each row gets an element from makeItem, filled by bindItem.
    public class TreeView : VisualElement
    {
        public Func<VisualElement> makeItem;
        public Action<VisualElement, int> bindItem;
        public float fixedItemHeight;
        public event Action<IEnumerable<object>> onSelectionChange;
        public event Action<IEnumerable<object>> onItemsChosen;
        readonly List<ITreeViewItem> roots = new List<ITreeViewItem>();
        readonly HashSet<int> expanded = new HashSet<int>();
        // Stand-in only: the visible items with their depths, row by row (children holds their elements).
        public readonly List<(ITreeViewItem item, int depth)> rows = new List<(ITreeViewItem, int)>();

        public void SetRootItems<T>(IList<TreeViewItemData<T>> items)
        {
            roots.Clear();
            foreach (var i in items) roots.Add(i);
            Rebuild();
        }
        public T GetItemDataForIndex<T>(int index) => (T)rows[index].item.data;
        public void ExpandAll()
        {
            void Walk(ITreeViewItem i) { expanded.Add(i.id); foreach (var c in i.childItems) Walk(c); }
            foreach (var r in roots) Walk(r);
            Rebuild();
        }
        // Stand-in only: a tap on the row at index selects its item.
        public void SetSelection(int index) { onSelectionChange?.Invoke(new[] { rows[index].item.data }); }
        void Rebuild()
        {
            rows.Clear(); children.Clear();
            void Walk(ITreeViewItem i, int depth) { rows.Add((i, depth)); if (expanded.Contains(i.id)) foreach (var c in i.childItems) Walk(c, depth + 1); }
            foreach (var r in roots) Walk(r, 0);
            for (int k = 0; k < rows.Count; k++)
            {
                var e = makeItem != null ? makeItem() : new VisualElement();
                bindItem?.Invoke(e, k);
                Add(e);
            }
        }
    }
}
