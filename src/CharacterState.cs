/*
 * Serializable record of a character's combat and healing values, added to the world-object tag
 * and position fields.
 */
using System;

[Serializable]
public class CharacterState : WorldObjectState {
	public float health;
	
	public float maxHealth;
	
	public float attackDamage;
	
	public float speed;
	
	public float attackDelay;
	
	public float timeSinceLastAttack;
	
	public float healRate;
	
	public float healDelay;
	
	public float timeSinceLastDamage;
}
