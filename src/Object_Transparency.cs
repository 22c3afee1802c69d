/*
 * Plays this object's animation only while the player is inside its trigger and GameManager.Spray_
 * is set; otherwise Update holds the Animator at speed 0 every frame. Entering or leaving the
 * trigger shows or hides the spray button. AnimEnd plays the spray sound, resets the spray state
 * and reports the object through OnEnemyDead.
 */
using UnityEngine;

public class Object_Transparency : MonoBehaviour
{
    
	// Use this for initialization
	void Start ()
    {       
        GetComponent<Animator>().speed = 0;
    }
    bool PlayerEnter;
    // Update is called once per frame
    void Update ()
    {
        if (GameManager.Spray_ && PlayerEnter)
        {
            GetComponent<Animator>().speed = 1;
        }
        else
        {
            GetComponent<Animator>().speed = 0;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.SprayButton(true);
            PlayerEnter = true;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.SprayButton(false);
            PlayerEnter = false;
        }
    }
    void AnimEnd()
    {
        GameManager.SpraySound();
        GameManager.Spray_ = false;
        // Also stops the player's Spray animation, so setting Spray_ false alone would leave the
        // player's pose running.
        GameManager._Player.GetComponent<Animator>().SetBool("Spray", false);
        GetComponent<OnEnemyDead>().EnemyDead();
    }
}
