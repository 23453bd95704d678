/*
 * Serializable record of the previous and current GameState values.
 */
using UnityEngine;
using System;

[Serializable]
public class GameStateInfo
{
	public GameState beforeState;
	public GameState currentState;
}
