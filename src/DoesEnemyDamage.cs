/*
 * Base weapon that damages enemies its trigger touches while the owner's animator reports an
 * attack. Enter and stay events both go to recordDamage. The attackedCharacters list allows each
 * enemy one hit until attack clears it for the next swing.
 */
using System;
using UnityEngine;

public abstract class DoesEnemyDamage : Weapon
{
	public float attackDamage;

	/// <summary>
	/// Without this list, OnTriggerStay would deal damage again on every physics step of the same
	/// contact.
	/// </summary>
	private System.Collections.Generic.List<Character> attackedCharacters = new System.Collections.Generic.List<Character> ();

    protected virtual void OnTriggerEnter(Collider other)
    {
        recordDamage(other);

    }

    protected virtual void OnTriggerStay(Collider other)
    {
        recordDamage(other);
    }
    
    protected virtual void recordDamage(Collider other)
    {

        Enemy enemy = other.gameObject.GetComponent<Enemy>();

        if (enemy && !attackedCharacters.Contains(enemy))
        {
            CharacterAnimatorBase characterAnimator = owner.getCharacterAnimator();

            // Contact only counts while the owner is mid attack, so touching an enemy while idle
            // does nothing.
            if (characterAnimator.isAttacking())
            {
                enemy.takeDamage(attackDamage);
			    attackedCharacters.Add (enemy);
            }
        }
    }

    protected bool isEnemy(Collider other)
    {
        Enemy enemy = other.gameObject.GetComponent<Enemy>();

        if (enemy)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	public override void attack (Character other)
	{
		attackedCharacters.Clear ();
	}
}
