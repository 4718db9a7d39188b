using UnityEngine;

public class BatteryScript : MonoBehaviour
{
    public AudioClip pickupSound;

    bool hasBeenTouched;

    // Start is called before the first frame update
    void Start()
    {
       hasBeenTouched = false; 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {

        // The flag stops a second player contact from counting the same battery twice, since the
        // object stays in the scene after pickup.
        if (col.gameObject.tag == "Player" && !hasBeenTouched)
        {
            GetComponent<AudioSource>().clip = pickupSound;
            GetComponent<AudioSource>().Play();

            hasBeenTouched = true;
            GetComponent<SpriteRenderer>().enabled = false;
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().BatteryGrabbed();
        }
    }
}
