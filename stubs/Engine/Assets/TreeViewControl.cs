// Stand-in for the TreeViewControl store asset (an immediate-mode tree view, with the fields this project added to it); compiled with src/ since it refers to filebrowser2. Nothing is drawn; the player selects items through Select.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeViewItem
{
    public TreeViewControl ParentControl;
    public TreeViewItem Parent;
    public int Id;
    public string Header = "", Date = "", Length = "";
    public bool IsExpanded;
    public List<TreeViewItem> Items = new List<TreeViewItem>();
    public EventHandler Click, Selected, Unselected;

    public TreeViewItem(TreeViewControl parentControl, TreeViewItem parent) { ParentControl = parentControl; Parent = parent; }

    public TreeViewItem AddItem(int id, string header, string date, string length)
    {
        var item = new TreeViewItem(ParentControl, this) { Id = id, Header = header, Date = date, Length = length };
        Items.Add(item);
        return item;
    }
}

public class TreeViewControl : MonoBehaviour
{
    public static float scaleX = 1, scaleY = 1;
    public int X, Y, Width, Height;
    public string Header = "";
    public List<TreeViewItem> Items = new List<TreeViewItem>();
    public TreeViewItem SelectedItem;
    // Fields of this project: 0 browse, 1 rename SelectedItem to filename, 2 delete SelectedItem; Id is the item the browser works in.
    public int mode;
    public int Id = -1;
    public string filename = "";
    public filebrowser2 fb2;
    public InputField saveif;
    TreeViewItem root;

    public TreeViewItem RootItem
    {
        get
        {
            if (root == null || root.Items != Items) root = new TreeViewItem(this, null) { Id = -1, Items = Items, IsExpanded = true };
            root.Header = Header;
            return root;
        }
    }

    void Awake() { fb2 = GetComponent<filebrowser2>(); }

    // Stand-in only: the player clicks item (its events fire as a click on it would; the browser's buttons become usable).
    public void Select(TreeViewItem item)
    {
        if (SelectedItem != null && SelectedItem != item) SelectedItem.Unselected?.Invoke(SelectedItem, EventArgs.Empty);
        SelectedItem = item;
        Id = item.Id;
        item.Click?.Invoke(item, EventArgs.Empty);
        item.Selected?.Invoke(item, EventArgs.Empty);
        if (fb2 != null) { fb2.m_ok.interactable = true; fb2.m_import.interactable = true; }
    }
}
