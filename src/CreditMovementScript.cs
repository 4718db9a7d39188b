/*
 * Scrolls a credits object to its y-mirrored local position and returns to the TitleScreen scene
 * on arrival.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class CreditMovementScript : MonoBehaviour
{
    bool reachedDestination;
    Vector3 destination;
    float moveSpeed = 150;

    // Start is called before the first frame update
    void Start()
    {
        // Mirrors y about the parent's origin: starting at y = -400, the target is y = 400.
        destination = new Vector3(gameObject.transform.localPosition.x, -1 * gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

        Debug.Log(destination.y);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves at most 150 * fixedDeltaTime local units per physics step.
        transform.localPosition = Vector2.MoveTowards(transform.localPosition, destination, moveSpeed * Time.fixedDeltaTime);
    
        if(transform.localPosition == destination)
        {
            reachedDestination = true;
            LoadMainMenu();
        }
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("TitleScreen");
    }
}
