using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Scene names must match the build settings entries.
    /// </summary>
    public void LoadInstructionScreen()
    {
        SceneManager.LoadScene("InstructionScreen");
    }

    public void LoadCreditsScreen()
    {
        SceneManager.LoadScene("CreditsScene");
    }
}
