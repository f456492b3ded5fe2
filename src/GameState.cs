/*
 * Serializable root of a saved game, holding the player, every world object's state, a tile count
 * and the current time.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameState
{
	
	/// <summary>
	/// Each new GameState starts with this value as its versionNumber.
	/// </summary>
	public const int CURRENT_VERSION = 5;
	
	public int versionNumber = CURRENT_VERSION;
	
  public List<WorldObjectState> worldObjectStates = new List<WorldObjectState> ();
	
	public PlayerState playerState;
	
	public int tileCount;
	
	public float currentTime;

  public void addWorldObjectState (WorldObjectState worldObjectState)
  {
    worldObjectStates.Add (worldObjectState);
  }
  
  public void addWorldObjectStates (List<WorldObjectState> worldObjectStates)
  {
    this.worldObjectStates.AddRange (worldObjectStates);
  }

}
