/*
 * Forwards clicks and rename edits from one directory row to filebrowser3, identifying the row by
 * the pos and id fields set on it.
 */
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using static mainasi;

public class dirmodelref : MonoBehaviour
{
    public TMP_Text treeicon;
    public TMP_Text name;
    public TMP_InputField setname;
    public int id;
    public int pos;
    public filebrowser3 fb3;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }
    public void onclick()
    {
        fb3.onclikdir(pos, id);
    }
    public void oniconclick()
    {
        // An icon click first does the same handling as a plain row click and then runs the
        // icon-specific handler.
        fb3.onclikdir(pos, id);
        fb3.oniconclik(pos, id);
    }

    public void onendsetname()
    {
        // The input field is hidden before the new name is passed on.
        setname.gameObject.SetActive(false);
        fb3.onDirRename(pos, id, setname.text);
    }

}
