using UnityEngine;
using UnityEngine.UI;

public class BatteryFillScript : MonoBehaviour
{
    /// <summary>
    /// Expected range 0 to 100, mapped to Image fill 0 to 1.
    /// </summary>
    public float percentFull = 100;

    // Start is called before the first frame update
    void Start()
    {
       GetComponent<Image>().fillMethod = Image.FillMethod.Vertical;
       GetComponent<Image>().type = Image.Type.Filled; 
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Image>().fillAmount = percentFull / 100;
    }
}
