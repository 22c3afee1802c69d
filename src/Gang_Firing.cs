/*
 * Runs a character that fires hitscan shots at targets inside its vision trigger and can itself be
 * damaged. Targets enter and leave EnemiesInRange through PlayerEnter and PlayerExit. FixedUpdate
 * turns the animator's Fire flag on in random bursts while that list has entries. Shoot calls
 * Look_Enemy, which prunes dead targets; Distance_Calculator then turns toward the nearest one,
 * and Fire_AI casts a ray whose hit handling depends on CharacterType. Health_Decrease and Dead
 * handle incoming damage, and Dead clears the tag so other shooters drop this character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gang_Firing : MonoBehaviour {

    public enum Character_Type { Player, Enemy, Companion }
    public Character_Type CharacterType;
    /// <summary>
    /// Tag names that PlayerEnter and PlayerExit accept; colliders with any other tag are ignored.
    /// </summary>
    public List<string> Tags = new List<string>();

    public int Fire_Range;
    public int Car_Damage;
    public float Inaccuracy;
    public GameObject Muzzle;
    public GameObject Origin;

    RaycastHit R_Hit;
    Animator animator;

    public bool isDead;

    /// <summary>
    /// Rebuilt from EnemiesInRange on each Look_Enemy call so Distance_Calculator can compare
    /// positions.
    /// </summary>
    List<Transform> Enemies_Pos = new List<Transform>();
    public Transform Nearest_Enemy;
    /// <summary>
    /// Lets FixedUpdate start or stop the burst cycle only when EnemiesInRange changes between
    /// empty and non-empty.
    /// </summary>
    bool isFiring;

    public LayerMask LayerToIgnore;
    public bool DebugRay;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}
    void FixedUpdate()
    {
      
        if (EnemiesInRange.Count > 0 && !isFiring)
        {
            isFiring = true;
            animator.SetBool("Fire", true);
            StartCoroutine(WaitForIdle());
        }
        else if (EnemiesInRange.Count == 0 && isFiring)
        {
            isFiring = false;
            animator.SetBool("Fire", false);
            // Ends any pending WaitForIdle so it cannot set Fire back to true once the targets are
            // gone.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// With int arguments Random.Range excludes its upper bound, so Fire stays on for 2 to 5
    /// seconds and then off for 1 or 2; the cycle restarts only while targets remain.
    /// </summary>
    IEnumerator WaitForIdle()
    {
        yield return new WaitForSeconds(Random.Range(2, 6));
        animator.SetBool("Fire", false);
        yield return new WaitForSeconds(Random.Range(1, 3));
        if (EnemiesInRange.Count > 0)
        {
            animator.SetBool("Fire", true);
            StartCoroutine(WaitForIdle());
        }
        else
        {
            StopCoroutine(WaitForIdle());
        }
    }

    public Damage damage;
    public int Health;
    public void Health_Decrease(int value)
    {
        // Health is not clamped, so it can go negative; any hit that leaves it at or below zero
        // calls Dead.
        Health -= value;
        if (Health <= 0)
        {
            Dead();
        }
    }

    public void Dead()
    {
        GetComponent<CapsuleCollider>().enabled = false;
        isDead = true;
        animator.SetTrigger("Death");
        // With the tag cleared, other shooters' Look_Enemy removes this object from their
        // EnemiesInRange, and the tag checks in Fire_AI no longer match it.
        this.gameObject.tag = "Untagged";
        if (CharacterType == Character_Type.Enemy)
        {
            if (GetComponent<OnEnemyDead>() !=null)
            {
                GetComponent<OnEnemyDead>().EnemyDead();
            }
        }
        else
            if (CharacterType == Character_Type.Companion)
        {
            if (GetComponent<Companion_Dead>() != null)
            {
                GetComponent<Companion_Dead>().CompanionDead();
            }
        }
    }

    void Shoot()
    {
        // AI Section
        Look_Enemy();
    }

    void Fire_AI()
    {
        Vector3 AI_Dir = transform.forward;

        // Calculating with the inaccuracy
        if (Inaccuracy != 0)
        {
            Vector2 Circular_Inaccuracy = Random.insideUnitCircle;
            // Only the world X component is offset. For example, forward (0,0,1) with Inaccuracy
            // 0.2 and a circle sample x of 0.5 gives (0.1,0,1), which the next line normalizes and
            // scales to Fire_Range.
            AI_Dir += new Vector3(Circular_Inaccuracy.x, 0, 0) * Inaccuracy;
        }
        AI_Dir = AI_Dir.normalized * Fire_Range;
        // Muzzle enable
        Muzzle.SetActive(true);

        // for enemy AI
        if (CharacterType == Character_Type.Enemy)
        {
            GameManager.AKSound(0.5f);

            // The ray starts at Origin, not at this transform, and stops at Fire_Range; hits on
            // colliders with other tags do nothing.
            if (Physics.Raycast(Origin.transform.position, AI_Dir, out R_Hit, Fire_Range))
            {
                if (DebugRay)
                    Debug.DrawRay(Origin.transform.position, AI_Dir, Color.green);
                
                GameObject HitObject = R_Hit.collider.gameObject;
                if (HitObject.tag == "Player")
                {
                    Transform target = HitObject.transform;
                    // The Damage object goes by message, so any component on the player with a
                    // TakeDamage method handles it.
                    target.SendMessage("TakeDamage", damage);
                    
                }
                else if (HitObject.tag == "CompanionAI")
                {
                    // Companions that use this script lose Health directly; other companion
                    // objects fall back to the TakeDamage message.
                    if (HitObject.GetComponent<Gang_Firing>() != null)
                    {
                        HitObject.GetComponent<Gang_Firing>().Health_Decrease(damage.value);

                    }
                    else
                    {
                        Transform target = HitObject.transform;
                        target.SendMessage("TakeDamage", damage);
                    }
                }
            }
        }
        else if (CharacterType == Character_Type.Companion)
        {
            GameManager.AKSound(0.5f);
            if (Physics.Raycast(Origin.transform.position, AI_Dir, out R_Hit, Fire_Range))
            {
                if (DebugRay)
                    Debug.DrawRay(Origin.transform.position, AI_Dir, Color.green);

                GameObject HitObject = R_Hit.collider.gameObject;
                if (HitObject.tag == ("Enemy"))
                {
                    HitObject.GetComponent<Gang_Firing>().Health_Decrease(damage.value);
                }               
            }
        }   
        else if (CharacterType == Character_Type.Player)
        {
            GameManager.AKSound(0.8f);
            if (Physics.Raycast(Origin.transform.position, AI_Dir, out R_Hit, Fire_Range))
            {
                if (DebugRay)
                    Debug.DrawRay(Origin.transform.position, AI_Dir, Color.green);

                GameObject HitObject = R_Hit.collider.gameObject;
             
                if (HitObject.tag == ("Enemy"))
                {
                    HitObject.GetComponent<Gang_Firing>().Health_Decrease(damage.value);
                }
            }
        }
     }

    public List<GameObject> EnemiesInRange = new List<GameObject>();
    public void Look_Enemy()
    {
        Enemies_Pos.Clear();

        // Iterates backwards so that removing an element does not skip the one after it.
        for (int i = EnemiesInRange.Count - 1; i > -1; i--)
        {
            if (EnemiesInRange[i].gameObject.tag == "Untagged")
            {
                EnemiesInRange.Remove(EnemiesInRange[i]);
            }
        }

        for (int i = 0; i < EnemiesInRange.Count; i++)
        {
            Enemies_Pos.Add(EnemiesInRange[i].transform);
        }
        // calcul distance
        Distance_Calculator();
    }
    void Distance_Calculator()
    {
        Nearest_Enemy = null;
        // Targets 100 units or more away are never chosen, so Nearest_Enemy can stay null and the
        // shot follows the current facing.
        float Max_Distance = 100;
        for (int i = 0; i < Enemies_Pos.Count; i++)
        {
            float Distance = Vector3.Distance(this.gameObject.transform.position, Enemies_Pos[i].transform.position);
            if (Distance < Max_Distance)
            {
                Max_Distance = Distance;
                Nearest_Enemy = Enemies_Pos[i];
            }
        }
        if(Nearest_Enemy != null)
            transform.LookAt(Nearest_Enemy.transform);

        // Called even with no target, so every Shoot shows the muzzle and plays the sound.
        Fire_AI();
    }

    public void PlayerEnter(Collider col)
    {
        // Called by the child vision trigger; the tag check keeps everything but the listed
        // targets out of EnemiesInRange.
        if (Tags.Contains(col.gameObject.tag))
        {
            EnemiesInRange.Add(col.gameObject);
        }
    }
    public void PlayerExit(Collider col)
    {
        if (Tags.Contains(col.gameObject.tag))
        {
            EnemiesInRange.Remove(col.gameObject);
        }
    }
}
