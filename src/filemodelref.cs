/*
 * Row view for one file entry that reports clicks, renames and drags to filebrowser3 by pos and
 * id. A first click is held for 200 ms: a second click inside that window reports a double click,
 * otherwise FixedUpdate reports a single click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class filemodelref : MonoBehaviour
{
	public TMP_Text name;
	public TMP_InputField setname;
	public TMP_Text dt;
	public TMP_Text size;
	
	public int id;
	public int pos;
    int notsooften = 0;
	public filebrowser3 fb3;
    int lastclicktick;
    bool firstclickdone;
    // Start is called before the first frame update
    void Start()
    {
        lastclicktick = System.Environment.TickCount;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {

        // FixedUpdate runs its body once every dtimeu steps. With fixedDeltaTime 0.001 this gives
        // 10, so the click check runs every tenth step; at 0.01 or more it is 1 or less, so it
        // runs every step.
        float dtimeu = 1 / Time.fixedDeltaTime / 100;
        if (++notsooften < (int)dtimeu)
        {
            return;
        }
        notsooften = 0;
        notsooften = 0;
        if (firstclickdone && System.Environment.TickCount > lastclicktick+200)
        {
            fb3.onclikfile(pos, id);
            firstclickdone = false;
        }

    }
    public void onendsetname()
    {
        setname.gameObject.SetActive(false);
        fb3.onRename(pos, id, setname.text);
    }
    public void onclick()
    {
        if (firstclickdone)
        {
            fb3.ondblclikfile(pos, id);
            firstclickdone = false;
        }
        else
        {
            firstclickdone = true;
            lastclicktick = System.Environment.TickCount;
        }
    }
    public void ondrag()
    {
        fb3.ondragfile(pos, id);
    }
}
