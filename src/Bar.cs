using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    public Image image;
    public Button button;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void SetColor(Color color)
    {
        image.color = color;
    }
}
