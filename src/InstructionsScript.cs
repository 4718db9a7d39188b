/*
 * Pages through a set of instruction panels, showing one at a time, and loads Level1 from a
 * button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InstructionsScript : MonoBehaviour
{
    public GameObject[] instructions;

    int currentInstruction;
    // Start is called before the first frame update
    void Start()
    {
        // Hides every panel first so that only the first one shows; instructions must hold at
        // least one entry.
        for(int i = 0; i < instructions.Length; i++)
        {
            instructions[i].SetActive(false);
        }
        
        instructions[0].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadLevel1()
    {
        SceneManager.LoadScene("Level1");
    }

    /// <summary>
    /// Hides the current panel, steps the shared index by one and shows the new panel; the
    /// previous-page method mirrors this.
    /// </summary>
    public void DisplayNextIntruction()
    {
        instructions[currentInstruction].SetActive(false);
        currentInstruction++;
        instructions[currentInstruction].SetActive(true);
    }

    public void DisplayPreviousIntruction()
    {
        instructions[currentInstruction].SetActive(false);
        currentInstruction--;
        instructions[currentInstruction].SetActive(true);
    }
}
