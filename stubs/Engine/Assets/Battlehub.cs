// Stand-in for the Battlehub UIControls store asset: a TreeView that makes one presenter object per visible item and fires its binding, expanding, selection and drag events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.UIControls
{
    public class ItemArgs : EventArgs
    {
        public object[] Items { get; }
        public ItemArgs(object[] items) { Items = items; }
    }

    public class TreeViewItemDataBindingArgs : EventArgs
    {
        public object Item { get; set; }
        public GameObject ItemPresenter { get; set; }
        public bool HasChildren { get; set; }
    }

    public class ItemExpandingArgs : EventArgs
    {
        public object Item { get; }
        public IEnumerable Children { get; set; }
        public ItemExpandingArgs(object item) { Item = item; }
    }

    public class SelectionChangedArgs : EventArgs
    {
        public object[] OldItems { get; }
        public object[] NewItems { get; }
        public object NewItem => NewItems.FirstOrDefault();
        public SelectionChangedArgs(object[] oldItems, object[] newItems) { OldItems = oldItems; NewItems = newItems; }
    }

    public class PopupWindowArgs { }

    // The presenter of one tree item. Stand-in: it also carries a Button (click selects the item) and a Toggle (on expands it),
    // and its object is named after the text the binding handler gave it, so the player can address it by name.
    public class ItemContainer : MonoBehaviour
    {
        public object Item;
    }

    public class TreeView : MonoBehaviour
    {
        public event EventHandler<TreeViewItemDataBindingArgs> ItemDataBinding;
        public event EventHandler<ItemExpandingArgs> ItemExpanding;
        public event EventHandler<ItemArgs> ItemBeginDrag;
        public event EventHandler<SelectionChangedArgs> SelectionChanged;

        class Row { public object item; public int depth; public bool expanded; }
        readonly List<Row> rows = new List<Row>();
        readonly List<ItemContainer> presenters = new List<ItemContainer>();
        IEnumerable items;
        object[] selected = new object[0];

        public IEnumerable Items
        {
            get => items;
            set
            {
                items = value;
                rows.Clear();
                if (value != null) foreach (var i in value) rows.Add(new Row { item = i });
                selected = new object[0];
                Refresh();
            }
        }

        public object SelectedItem
        {
            get => selected.FirstOrDefault();
            set
            {
                var now = value == null ? new object[0] : new[] { value };
                if (now.SequenceEqual(selected)) return;
                var old = selected;
                selected = now;
                SelectionChanged?.Invoke(this, new SelectionChangedArgs(old, now));
            }
        }

        public void Expand(object item)
        {
            int at = rows.FindIndex(r => Equals(r.item, item));
            if (at < 0 || rows[at].expanded) return;
            var args = new ItemExpandingArgs(item);
            ItemExpanding?.Invoke(this, args);
            rows[at].expanded = true;
            if (args.Children != null)
                rows.InsertRange(at + 1, args.Children.Cast<object>().Select(c => new Row { item = c, depth = rows[at].depth + 1 }));
            Refresh();
        }

        public void Collapse(object item)
        {
            int at = rows.FindIndex(r => Equals(r.item, item));
            if (at < 0 || !rows[at].expanded) return;
            rows[at].expanded = false;
            int end = at + 1;
            while (end < rows.Count && rows[end].depth > rows[at].depth) end++;
            rows.RemoveRange(at + 1, end - at - 1);
            Refresh();
        }

        // Stand-in only: the player starts dragging item out of the tree.
        public void BeginDrag(object item) { ItemBeginDrag?.Invoke(this, new ItemArgs(new[] { item })); }

        // Presenters are reused in row order; the ones left over are deactivated.
        void Refresh()
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (i == presenters.Count) presenters.Add(MakePresenter());
                var p = presenters[i];
                var row = rows[i];
                p.Item = row.item;
                p.gameObject.SetActive(true);
                var args = new TreeViewItemDataBindingArgs { Item = row.item, ItemPresenter = p.gameObject };
                // HasChildren, which the handler may set, is never read here, so every presenter
                // keeps a usable Toggle; Battlehub uses it to decide whether the item shows an
                // expander.
                ItemDataBinding?.Invoke(this, args);
                var label = p.GetComponentInChildren<Text>(true);
                p.gameObject.name = label != null && label.text != "" ? label.text : row.item?.ToString();
                p.GetComponent<Toggle>().isOn = row.expanded;
            }
            for (int i = rows.Count; i < presenters.Count; i++) presenters[i].gameObject.SetActive(false);
        }

        ItemContainer MakePresenter()
        {
            var go = new GameObject("Item", typeof(RectTransform));
            go.transform.SetParent(transform, false);
            var label = new GameObject("Text", typeof(RectTransform));
            label.transform.SetParent(go.transform, false);
            label.AddComponent<Text>();
            var p = go.AddComponent<ItemContainer>();
            go.AddComponent<Button>().onClick.AddListener(() => SelectedItem = p.Item);
            go.AddComponent<Toggle>().onValueChanged.AddListener(on =>
            {
                var row = rows.FirstOrDefault(r => Equals(r.item, p.Item));
                if (row == null || row.expanded == on) return;
                if (on) Expand(p.Item); else Collapse(p.Item);
            });
            return p;
        }
    }
}
