/*
 * On enable or on a Player_Pos call, moves Position_Obj onto this object's position with no
 * offset.
 */
using UnityEngine;

public class Set_Positions : MonoBehaviour
{
    public GameObject Position_Obj;
    void OnEnable()
    {
        Player_Pos();
    }
    // Update is called once per frame
    void Update ()
    {
	
	}
    public void Player_Pos()
    {
        Position_Obj.transform.position = this.gameObject.transform.position; 
    }
}
