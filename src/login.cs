/*
 * Runs the login screen. Start restores the language choice and, if remembered, the id and the
 * password, which is stored only after a cloud.CryptString pass and read back through
 * DecryptString. onlogin sends the credentials to cloud.login with a success and an error handler
 * attached, and each callback detaches both. Success copies the account data into static fields
 * for later scenes, saves or blanks the remembered credentials and loads scene 1.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class login : MonoBehaviour
{
    /// <summary>
    /// Static so later scenes can read it; mainasi copies loginid into its userid.
    /// </summary>
    public static int loginid = -1;
    public static int loginstatus = -1;
    public static System.DateTime logineoudate = System.DateTime.MinValue;
    public Button loginbutton;
    public Toggle remembermetoggle;
    public InputField id;
    public InputField password;
    public GameObject badcredential;
    public GameObject waitpanel;
    public cloud cloud;
    public Dropdown ddlanguage;
    public static string loginfullname;
    public void onddlanguage()
    {
        // An out-of-range dropdown value falls back to 0, which is English.
        if (ddlanguage.value < 0 || ddlanguage.value >= asilanguage.getlanguagenum())
        {
            ddlanguage.value = 0;
        }
        switch (ddlanguage.value)
        {
            case 0://EN
                PlayerPrefs.SetInt("language", 0);
                asilanguage.newlang = "en";
                break;
            case 1://FR
                PlayerPrefs.SetInt("language", 1);
                asilanguage.newlang = "fr";
                break;
        }
        PlayerPrefs.SetInt("language", ddlanguage.value);
        asilanguage.init();
    }
    public void onvisiblepassword()
    {
        if(password.inputType == InputField.InputType.Password)
        {
            password.inputType = InputField.InputType.Standard;
            // Clearing and restoring the text makes the field redraw its content under the new
            // input type.
            string hack = password.text;
            password.text = "";
            password.text = hack;
        }
        else
        {
            password.inputType = InputField.InputType.Password;
            string hack = password.text;
            password.text = "";
            password.text = hack;
        }
    }
    public void onloginerror(int err)
    {
        cloud.OnLoginError -= onloginerror;
        cloud.OnLoginSuccess -= onloginsuccess;
        badcredential.SetActive(true);
        waitpanel.SetActive(false);
    }
    public void onloginsuccess(int _id, int status, System.DateTime eout, string fullname)
    {
        cloud.OnLoginError -= onloginerror;
        cloud.OnLoginSuccess -= onloginsuccess;
        loginid = _id;
        loginstatus = status;
        logineoudate = eout;
        loginfullname = fullname;
        // With the toggle on, the id and the encrypted password are stored with flag 1. Otherwise
        // both are blanked and the flag is 0, so Start leaves the fields empty.
        if (remembermetoggle.isOn)
        {
            PlayerPrefs.SetString("loginid", id.text);
            string cryptpassword = "";
            cloud.CryptString(password.text, ref cryptpassword, 0);
            PlayerPrefs.SetString("loginpw", cryptpassword);
            PlayerPrefs.SetInt("loginremember", 1);
        }
        else
        {
            PlayerPrefs.SetString("loginid", "");
            PlayerPrefs.SetString("loginpw", "");
            PlayerPrefs.SetInt("loginremember", 0);
        }
        SceneManager.LoadScene(1);
    }
    public void onlogin()
    {
        // Both fields must be non-empty. The Return key in Update also calls this.
        if (id.text.Length > 0 && password.text.Length > 0)
        {
            cloud.OnLoginError += onloginerror;
            cloud.OnLoginSuccess += onloginsuccess;
            waitpanel.SetActive(true);
            cloud.login(id.text, password.text);
        }
    }
    public void onidchange()
    {
        // The button and the toggle appear only when both fields have text, and any edit hides the
        // bad-credential notice.
        loginbutton.gameObject.SetActive(id.text.Length > 0 && password.text.Length > 0);
        remembermetoggle.gameObject.SetActive(id.text.Length > 0 && password.text.Length > 0);
        badcredential.SetActive(false);
    }
    public void onpasswordchange()
    {
        loginbutton.gameObject.SetActive(id.text.Length > 0 && password.text.Length > 0);
        remembermetoggle.gameObject.SetActive(id.text.Length > 0 && password.text.Length > 0);
        badcredential.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Physics steps only when a script calls it.
        Physics.simulationMode = SimulationMode.Script;
        // A missing key reads as 0, so a first launch uses English.
        int lastlanguage = PlayerPrefs.GetInt("language");
        if (lastlanguage < 0 || lastlanguage >= asilanguage.getlanguagenum())
        {
            lastlanguage = 0;
        }
        switch (lastlanguage)
        {
            case 0://EN
                asilanguage.newlang = "en";
                break;
            case 1://FR
                asilanguage.newlang = "fr";
                break;
        }
        ddlanguage.value = lastlanguage;
        asilanguage.init();

        if (PlayerPrefs.GetInt("loginremember") == 1)
        {
            remembermetoggle.isOn = true;
            string cryptpassword = PlayerPrefs.GetString("loginpw");
            string outp = "";
            // The fields are filled only when decryption succeeds.
            if (cloud.DecryptString(cryptpassword, ref outp) == true)
            {
                password.text = outp;
                id.text = PlayerPrefs.GetString("loginid");
            }
        }
        else
        {
            remembermetoggle.isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Tab moves focus between the two fields only.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (id.isFocused)
            {
                password.Select();
            }
            else if (password.isFocused)
            {
                id.Select();
            }
        }
        // Return is ignored while the wait panel shows, so no second login starts while one is
        // pending.
        if (Input.GetKeyDown(KeyCode.Return) && !waitpanel.activeSelf)
        {
            onlogin();
        }
    }
}
