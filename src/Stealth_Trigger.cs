/*
 * Shows the sneak text and stealth button when a crouching player enters this trigger, and hides
 * them when the player leaves. In Level_1, when isFirstLevel is set, entering also stops movement
 * and focuses the stealth button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Stealth_Trigger : MonoBehaviour
{
    public bool isFirstLevel;
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" && GameManager.IsCrouch)
        {
            if (SceneManager.GetActiveScene().name == "Level_1" && isFirstLevel)
            {
                GameManager.AllowMovement = false;
                GameManager.ChangeFocus(GameManager.UC.Btn_Stealth);
            }
            GameManager.Txt_Sneak(true);
            GameManager.StealthButton(true);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.Txt_Sneak(false);
            GameManager.StealthButton(false);
        }
    }
}
