/*
 * Melee weapon that hits each touched Enemy at most once per swing while the owner is attacking. A
 * HashSet records who was hit, and attack empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Like DoesEnemyDamage but skips the owner's own colliders.
/// </summary>
public class DoesEnemyMeleeDamage : Weapon
{
	public float attackDamage;

	private HashSet<Character> attackedCharacters = new HashSet<Character> ();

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
		if (!ownerColliders.Contains (other)) {
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			
			// owner stays null until setOwner is called, and until then no damage is dealt.
			if (enemy && !attackedCharacters.Contains(enemy) && owner)
			{
				CharacterAnimatorBase characterAnimator = owner.getCharacterAnimator();
				
				if (characterAnimator.isAttacking())
				{
					enemy.takeDamage(attackDamage);
					attackedCharacters.Add (enemy);
				}
			}
		}
	}
	
	public override void attack (Character other)
	{
		attackedCharacters.Clear ();
	}
}
