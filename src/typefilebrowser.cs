/*
 * Presents a fixed set of directories and files in a UI Toolkit TreeView and enables an OK button
 * only while a file is selected. fbcontroller.Initialize looks up named elements under the given
 * root, wires the buttons, fills the tree from treeRoots and subscribes to selection. Each row
 * gets an fbentrycontroller in makeItem, and bindItem feeds it an fbitemdata copy of that item's
 * name, date and length. Both buttons switch back to the main canvas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine.UIElements;
using static filebrowser3;

/// <summary>
/// Base for tree items; directories never set date or len, so those stay null.
/// </summary>
public class DirectoryOrFile
{
    public string name { get; set; }
    public string date { get; set; }
    public string len { get; set; }
}

public class Directory : DirectoryOrFile
{
    /// <summary>
    /// Each entry becomes a child item in treeRoots, which reads files.Count, so the list must not
    /// be null.
    /// </summary>
    public List<File> files;

    public Directory(string s, List<File> f)
    {
        name = s;
        files = f;
    }
}

public class File : DirectoryOrFile
{
    public File(string s, string s2, string s3)
    {
        name = s;
        date = s2;
        len = s3;
    }
}


public class fbcontroller
{

    VisualTreeAsset m_EntryTemplate;
    TreeView m_Tree;
    Button m_cancel;
    Button m_ok;
    public GameObject maincanvas;
    public GameObject filebrowsercanvas;
    /// <summary>
    /// Holds the selected File, or null; only OnSelected sets it.
    /// </summary>
    object curitem;

    /// <summary>
    /// Static sample data shared by every controller; repeated names are harmless because tree ids
    /// come from a counter in treeRoots.
    /// </summary>
    protected static readonly List<Directory> directories = new List<Directory>
    {
        new Directory("Sample",new List<File> {
                new File("pneumatic", "23/05/2022 16:00:15", "12ko"),
                new File("hydraulic", "23/05/2022 16:00:15", "12.5ko"),
                new File("electric", "23/05/2021 12:00:15", "2Mo")
        }),
        new Directory("My files",new List<File> {
                new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go"),
                  new File("C'est vraiment un nom très lmong pour un fichier, vraiment reop long", "23/05/2022 16:00:15", "21ko"),
                new File("Test2", "23/05/2022 16:00:15", "22ko"),
                new File("공압실습장비_실배선_test2", "23/05/2022 16:00:15", "1go")
        })
    };

    /// <summary>
    /// The root must contain a TreeView named "Treeview" and buttons named "cancel" and "ok";
    /// otherwise Q returns null and the member access that follows throws. Calling this twice
    /// subscribes the handlers twice.
    /// </summary>
    public void Initialize(VisualElement root, VisualTreeAsset ElementTemplate, GameObject mainc, GameObject fbc)
    {
        maincanvas = mainc;
        filebrowsercanvas = fbc;



        m_EntryTemplate = ElementTemplate;
        m_Tree = root.Q<TreeView>("Treeview");

        m_cancel = root.Q<Button>("cancel");
        m_cancel.clickable.clicked += oncancel;

        m_ok = root.Q<Button>("ok");
        m_ok.clickable.clicked += onok;




        // FillTree sets makeItem and bindItem before the roots, and ExpandAll then shows each
        // directory's files.
        FillTree();
        m_Tree.ExpandAll();

        // Selecting and choosing items both go through the same handler.
        m_Tree.onSelectionChange += OnSelected;
        m_Tree.onItemsChosen += OnSelected;
        curitem = null;
        // OK stays disabled until a file is selected.
        m_ok.SetEnabled(false);

    }

    public void oncancel()
    {
        // Returns to the main canvas and leaves curitem as it was.
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);
    }

    public void onok()
    {
        maincanvas.SetActive(true);
        filebrowsercanvas.SetActive(false);
    }
    /// <summary>
    /// Builds a new list on every read, numbering items depth-first with children before their
    /// parent: Sample's three files get ids 0, 1 and 2, Sample gets 3, and the next directory's
    /// first file gets 4.
    /// </summary>
    protected static IList<TreeViewItemData<DirectoryOrFile>> treeRoots
    {
        get
        {
            // Indexing Trees is a job performed by the populating method, not the Tree classes
            int i = 0;

            var tree = new List<TreeViewItemData<DirectoryOrFile>>(directories.Count);
            foreach (var directory1 in directories)
            {
                var childrenfiles = new List<TreeViewItemData<DirectoryOrFile>>(directory1.files.Count);
                foreach (var directory2 in directory1.files)
                {
                    // Post-increment keeps every id unique within the tree.
                    childrenfiles.Add(new TreeViewItemData<DirectoryOrFile>(i++, directory2));
                }
                tree.Add(new TreeViewItemData<DirectoryOrFile>(i++, directory1, childrenfiles));
            }
            return tree;
        }
    }
    void FillTree()
    {
        // Set a Make Item function to setup each TreeView entry when they are created
        m_Tree.makeItem = () =>
        {
            // Note - instantiating a VisualTreeAsset creates a new instance of the UXML Template (a copy)
            var newEntry = m_EntryTemplate.Instantiate();

            // Instantiate a controller for the data
            var newEntryLogic = new fbentrycontroller();

            // Assign the controller script to the visual element
            newEntry.userData = newEntryLogic;

            // Give link to where the VisualElement is to the controller
            newEntryLogic.SetVisualElement(newEntry);

            // Return the root of the instantiated visual tree
            return newEntry;
        };

        // Set a Bind Item function to connect each TreeView entry with its respective index
        m_Tree.bindItem = (item, index) =>
        {
            // A fresh fbitemdata is made on each bind and carries only the three display strings.
            fbitemdata itemdata = new fbitemdata();

            // The index is the row's position in the view, not the id assigned in treeRoots.
            itemdata.m_TheName = m_Tree.GetItemDataForIndex<DirectoryOrFile>(index).name;
            itemdata.m_Date = m_Tree.GetItemDataForIndex<DirectoryOrFile>(index).date;
            itemdata.m_Len = m_Tree.GetItemDataForIndex<DirectoryOrFile>(index).len;
            // Call a function on the entry controller to pass data to it
            (item.userData as fbentrycontroller).SetData(itemdata);
        };
        // Every row is laid out at a fixed height of 30.
        m_Tree.fixedItemHeight = 30;

        // Roots are set last so the row callbacks are already in place when rows are built.
        m_Tree.SetRootItems(treeRoots);
    }
    /// <summary>
    /// Only the first selected item matters; an empty selection or a directory clears curitem and
    /// disables OK.
    /// </summary>
    void OnSelected(IEnumerable<object> selectedItems)
    {
        object firstitem = selectedItems.FirstOrDefault();

        // An exact type comparison, so a subclass of File would not count as a file.
        if (firstitem != null && firstitem.GetType() == typeof(File))
        {
            curitem = firstitem;
            m_ok.SetEnabled(true);
        }
        else
        {
            curitem = null;
            m_ok.SetEnabled(false);
        }
    }
}
/// <summary>
/// Holds one row's three labels; SetVisualElement must run before SetData, which writes to them.
/// </summary>
public class fbentrycontroller
{
    Label m_NameLabel;
    Label m_DateLabel;
    Label m_LenLabel;

    public void SetVisualElement(VisualElement visualElement)
    {
        // The row template must contain labels named "name", "date" and "len".
        m_NameLabel = visualElement.Q<Label>("name");
        m_DateLabel = visualElement.Q<Label>("date");
        m_LenLabel = visualElement.Q<Label>("len");
    }

    // Function to pass the data to the UI
    public void SetData(fbitemdata Data)
    {
        m_NameLabel.text = Data.m_TheName;
        m_DateLabel.text = Data.m_Date;
        m_LenLabel.text = Data.m_Len;
    }
}
/// <summary>
/// Carries one row's strings from bindItem to SetData.
/// </summary>
public class fbitemdata : ScriptableObject
{
    public string m_TheName;
    public string m_Date;
    public string m_Len;
}
