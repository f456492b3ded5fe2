/*
 * Serializable enemy state that adds no fields to the character state.
 */
using System;

[Serializable]
public class EnemyState : CharacterState {
}
