/*
 * Shows the shackle text and button while the player is inside this trigger. In Level_1, when
 * isFirstLevel is set, entering also stops movement and moves focus to the shackle button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shackle_Trigger : MonoBehaviour
{
    public bool isFirstLevel;
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (SceneManager.GetActiveScene().name == "Level_1" && isFirstLevel)
            {
                GameManager.AllowMovement = false;
                GameManager.ChangeFocus(GameManager.UC.Btn_Shackle);
            }
            GameManager.Txt_Shackle(true);
            GameManager.ShackleButton(true);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.Txt_Shackle(false);
            GameManager.ShackleButton(false);
        }
    }
}
