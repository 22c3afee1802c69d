/*
 * Toggles four configured lists of objects when this object is enabled or disabled. In each case
 * activation runs before deactivation, so an object in both lists of one case ends up inactive.
 */
using UnityEngine;

public class Enable_Disable : MonoBehaviour
{
    [SerializeField]
    public GameObject[] Activate_On_Enable, Deactivate_On_Enable;
  
    [SerializeField]
    public GameObject[] Activate_On_Disable, Deactivate_On_Disable;

    void OnEnable()
    {
        for (int i = 0; i < Activate_On_Enable.Length; i++)
        {
            Activate_On_Enable[i].SetActive(true);
        }
        for (int i = 0; i < Deactivate_On_Enable.Length; i++)
        {
            Deactivate_On_Enable[i].SetActive(false);
        }
    }
    void OnDisable()
    {
        // Unlike the enable case, null entries are skipped here, so destroyed targets are passed
        // over on disable.
        for (int i = 0; i < Activate_On_Disable.Length; i++)
        {
            if (Activate_On_Disable[i] != null)
            {
                Activate_On_Disable[i].SetActive(true);
            }
        }
        for (int i = 0; i < Deactivate_On_Disable.Length; i++)
        {
            if (Deactivate_On_Disable[i] != null)
            {
                Deactivate_On_Disable[i].SetActive(false);
            }
        }
    }
}
