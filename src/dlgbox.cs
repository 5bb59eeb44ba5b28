/*
 * Shows one of three dialogs (ok/cancel, error, yes/no/cancel) on a shared canvas with a message,
 * setting dlgresult to -1 while it is pending. Each result handler stores the int it receives,
 * hides the canvas and its own dialog, and raises OnDlgResult, so a caller can either subscribe or
 * poll dlgresult.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using static mainasi;

public class dlgbox : MonoBehaviour
{
    public GameObject dlgcanvas;

    public GameObject okcanceldlg;
    public Text okcanceldlgtxt;

    public GameObject errdlg;
    public Text errdlgtxt;

    public GameObject yesnocanceldlg;
    public Text yesnocanceldlgtxt;

    //Results: 0: ok 1: cancel
    public int dlgresult;

    /// <summary>
    /// Subscribers receive the same int that was passed to the result handler.
    /// </summary>
    public delegate void OnDlgResultDelegate(int result);
    public event OnDlgResultDelegate OnDlgResult;


    public void yesnocancelbox(string txt)
    {
        dlgcanvas.SetActive(true);
        yesnocanceldlg.SetActive(true);
        yesnocanceldlgtxt.text = txt;
        // -1 marks the dialog as still open until a result handler runs.
        dlgresult = -1;
    }

    public void okcancelbox(string txt)
    {
        dlgcanvas.SetActive(true);
        okcanceldlg.SetActive(true);
        okcanceldlgtxt.text = txt;
       dlgresult = -1;
    }

    public void errbox(string txt)
    {
        dlgcanvas.SetActive(true);
        errdlg.SetActive(true);
        errdlgtxt.text = txt;
        dlgresult = -1;
        }
    public void onerrresult(int r)
    {
        // The result is stored before the event fires, so subscribers reading dlgresult see the
        // new value.
        dlgresult = r;
        dlgcanvas.SetActive(false);
        errdlg.SetActive(false);
        // Hide and fire event
        if (OnDlgResult != null)
            OnDlgResult(r);
    }

    public void onokcancelresult(int r)
    {
        dlgresult = r;
        dlgcanvas.SetActive(false);
        okcanceldlg.SetActive(false);
        // Hide and fire event
        if (OnDlgResult != null)
            OnDlgResult(r);
    }


    public void ontyesnocancelresult(int r)
    {
        dlgresult = r;
        dlgcanvas.SetActive(false);
        yesnocanceldlg.SetActive(false);
        // Hide and fire event
        if (OnDlgResult != null)
            OnDlgResult(r);
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
