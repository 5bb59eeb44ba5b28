using UnityEngine;
using UnityEngine.UIElements;

public class filebrowser : MonoBehaviour
{
    // [Required] VisualTreeAsset to clone Tree Entries from
    [SerializeField]
    private VisualTreeAsset m_EntryTemplate;
    public GameObject maincanvas;
    public GameObject filebrowsercanvas;

    fbcontroller Controller;


    public UIDocument uiDocument;
    public VisualTreeAsset vta;

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        uiDocument.visualTreeAsset = vta;

        Controller = new fbcontroller();
        // Create controller and give it a link to the Unity visual tree
        Controller.Initialize(uiDocument.rootVisualElement,m_EntryTemplate, maincanvas, filebrowsercanvas
);
    }



    // Update is called once per frame
    void Update()
    {

    }

}
