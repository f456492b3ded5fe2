using UnityEngine;

/// <summary>
/// Tracks a character's attack; isAttacking holds for attackDuration seconds after an attack starts.
/// </summary>
public class CharacterAnimatorBase : MonoBehaviour
{
    public float attackDuration = 0.3f;

    private float attackTimeLeft;

    void Update()
    {
        if (attackTimeLeft > 0)
        {
            attackTimeLeft -= Time.deltaTime;
        }
    }

    public void attack()
    {
        attackTimeLeft = attackDuration;
    }

    public bool isAttacking()
    {
        return attackTimeLeft > 0;
    }
}
