// Stand-in for the Invector third-person/top-down controller and AI asset: health, AI state and
// the melee weapon bookkeeping that the scripts read. No movement or animation logic.
using UnityEngine;

[System.Serializable]
public class Damage
{
    public int value;
}

public class vMeleeWeapon : MonoBehaviour
{
    public int ATK_ID;
}

public class vMeleeManager : MonoBehaviour
{
    public vMeleeWeapon currentMeleeWeaponRA;

    /// <summary>The current weapon's ATK_ID, 0 with none.</summary>
    public int GetCombatID()
    {
        return currentMeleeWeaponRA != null ? currentMeleeWeaponRA.ATK_ID : 0;
    }

    /// <summary>Takes as current weapon the vMeleeWeapon on an active child of this object, or none.</summary>
    public void UpdateHandler()
    {
        currentMeleeWeaponRA = GetComponentInChildren<vMeleeWeapon>();
    }
}

namespace Invector
{
    public class v_AIMotor : MonoBehaviour
    {
        public enum AIStates { Idle, PatrolWaypoints, Wander, Chase }
    }

    public class v_AIController : v_AIMotor
    {
        public AIStates currentState;
        public float currentHealth = 100f;
        public bool agressive = true;
        public float maxDetectDistance = 10f;
        public float distanceToLostTarget = 20f;

        public void TakeDamage(Damage damage)
        {
            currentHealth -= damage.value;
        }
    }
}

namespace Invector.CharacterController
{
    public class vTopDownController : MonoBehaviour
    {
        public float currentHealth = 100f;

        public void TakeDamage(Damage damage)
        {
            currentHealth -= damage.value;
        }
    }
}
