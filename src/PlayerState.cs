/*
 * Serializable player record holding a blue-bytes count and a nested character state.
 */
using System;


[Serializable]
public class PlayerState : WorldObjectState {
	public int blueBytesCount;
	
	public CharacterState characterState;
}
