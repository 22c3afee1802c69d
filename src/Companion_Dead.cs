using UnityEngine;

/// <summary>
/// Fails the level when a fixed count of 8 companions has died.
/// </summary>
public class Companion_Dead : MonoBehaviour
{
    /// <summary>
    /// Static, so the count is shared by every instance; GameManager.Awake clears it when a level
    /// starts.
    /// </summary>
    public static int NoOfCompanionDead;
    private static int CompanionCount = 8;
    public GameObject InGame;

    void Start ()
    {
	
	}
	
	void Update ()
    {
		
	}

    public void CompanionDead()
    {
        NoOfCompanionDead++;
        if (CompanionCount == NoOfCompanionDead)
        {
            Lost();
        }
    }

    void Lost()
    {
        GameManager.Level_Failed = true;
        GameManager.LevelFailed_Cause = "All your gang members are dead";
        InGame.SetActive(false);
    }
}
