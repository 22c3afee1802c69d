/*
 * Handles one enemy's death. After an optional delay it counts the kill in GameManager and shows
 * and hides objects according to per-object rules. It can also destroy the object, hide its map
 * marker or fail the level. Five seconds later it strips the body of colliders, physics,
 * animation, navigation and scripts so that it stays as a static remain. The rule arrays are
 * parallel to the object arrays, index by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnEnemyDead : MonoBehaviour
{
    /// <summary>
    /// Compared against the global kill count, not against kills of this enemy alone.
    /// </summary>
    public int NoOfEnemies;
   
    [SerializeField]
    public GameObject[] ObjectsToActivate;
    public EnabelAfter[] enableAfter;
    [SerializeField]
    public GameObject[] ObjectsToDeActivate;
    public DisableAfter[] disableAfter;

    public int DestroyTime;
    public bool ToDestroy;
    public bool RemoveMarker;
    public bool LooseCondition;
    public enum DisableAfter
    {
        AllEnemyKilled,
        ThisEnemyKilled,
        NoOfEnemyKilled
    }
    public enum EnabelAfter
    {
        AllEnemyKilled,
        ThisEnemyKilled,
        NoOfEnemyKilled
    }
    void Start ()
    {
        
	}
	
	void Update ()
    {
		
	}

    public void EnemyDead(float WaitTime)
    {
        StartCoroutine("WaitForFunction",WaitTime);
    }
    public void EnemyDead()
    {
        // Both overloads start the same coroutine by name, passing the delay as its one argument.
        StartCoroutine("WaitForFunction", 0);
    }
    IEnumerator WaitForFunction(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        GameManager.EnemiesKilled++;

        for (int i = 0; i < ObjectsToActivate.Length; i++)
        {
            // enableAfter must have at least as many entries as ObjectsToActivate, or this
            // indexing throws.
            if (enableAfter[i] == EnabelAfter.AllEnemyKilled)
            {
                // Equality means only the kill that brings the count to EnemiesToKill triggers
                // this. Example: with 5 to kill, the fifth kill activates the object and later
                // kills do not.
                if (GameManager.EnemiesToKill == GameManager.EnemiesKilled)
                {
                    ObjectsToActivate[i].SetActive(true);
                }
            }
            else if (enableAfter[i] == EnabelAfter.NoOfEnemyKilled)
            {
                if (GameManager.EnemiesKilled == NoOfEnemies)
                {
                    ObjectsToActivate[i].SetActive(true);
                }
            }
            else if (enableAfter[i] == EnabelAfter.ThisEnemyKilled)
            {
                // No count check here: this runs on every death handled by this component.
                ObjectsToActivate[i].SetActive(true);
            }
        }

        for (int j = 0; j < ObjectsToDeActivate.Length; j++)
        {
            if (disableAfter[j] == DisableAfter.AllEnemyKilled)
            {
                if (GameManager.EnemiesToKill == GameManager.EnemiesKilled)
                {
                    ObjectsToDeActivate[j].SetActive(false);
                }
            }
            else if (disableAfter[j] == DisableAfter.NoOfEnemyKilled)
            {
                if (GameManager.EnemiesKilled == NoOfEnemies)
                {
                    ObjectsToDeActivate[j].SetActive(false);
                }
            }
            else if (disableAfter[j] == DisableAfter.ThisEnemyKilled)
            {
                ObjectsToDeActivate[j].SetActive(false);
            }
        }

        if (ToDestroy)
        {
            // Delay in seconds; if it is shorter than five, the object is gone before
            // WaitToDisable runs.
            Destroy(this.gameObject,DestroyTime);
        }
        if (RemoveMarker)
        {
            if (this.GetComponent<MapMarker>())
            {
                this.GetComponent<MapMarker>().isActive = false;
            }
        }
        if (LooseCondition)
        {
            GameManager.LevelFailed_Cause = "You donot need to kill him";
            GameManager.Level_Failed = true;
        }
        StartCoroutine("WaitToDisable");
    }
    IEnumerator WaitToDisable()
    {
        yield return new WaitForSeconds(5);

        if (this.GetComponent<CapsuleCollider>() != null)
        {
            Destroy(this.GetComponent<CapsuleCollider>());
        }
        if (this.GetComponent<Rigidbody>() != null)
        {
            Destroy(this.GetComponent<Rigidbody>());
        }
        if (this.GetComponent<Animator>() != null)
        {
            Destroy(this.GetComponent<Animator>());
        }
        if (this.GetComponent<NavMeshAgent>() != null)
        {
            Destroy(this.GetComponent<NavMeshAgent>());
        }

        MonoBehaviour[] cs = GetComponentsInChildren<MonoBehaviour>();
        foreach (Component c in cs)
        {
            // GetComponentsInChildren includes this object's own scripts, this one too. Destroy
            // takes effect after the frame's update, so the rest of this coroutine still runs.
            Destroy(c);
        }

        MonoBehaviour[] comps = GetComponents<MonoBehaviour>();
        foreach (Component comp in comps)
        {
            Destroy(comp);
        }

        if (this.GetComponentInChildren<SphereCollider>() != null)
        {
            Destroy(this.GetComponentInChildren<SphereCollider>());
        }
    }
}
