/*
 * Watches the AI's health each frame. When health changes to a value between 0 and 35 exclusive,
 * it makes the AI passive and blind and swaps the buttons for the dialogue panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector;

public class GetHealth : MonoBehaviour
{
    public v_AIController AI;
    float CurrentHealth;
    Animator AI_Anim;
    public GameObject Dialogues,Btns;
	// Use this for initialization
	void Start ()
    {
        AI_Anim = this.GetComponent<Animator>();
        CurrentHealth = AI.currentHealth;    
	}
	// Update is called once per frame
	void Update ()
    {
        // Comparing against the cached value means CheckHealth runs only when health changes.
        if (AI.currentHealth != CurrentHealth)
        {
            CurrentHealth = AI.currentHealth;
            CheckHealth();
        }
	}
    void CheckHealth()
    {
        if (CurrentHealth < 35 && CurrentHealth > 0)
        {
            AI.agressive = false;
            AI.maxDetectDistance = 0;
            AI.distanceToLostTarget = 0;
            Dialogues.SetActive(true);
            Btns.SetActive(false);
        }
    }
}
