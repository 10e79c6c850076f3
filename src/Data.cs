/*
 * Serializable holder for the player's point total and high score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[Serializable]
public class Data 
{
	public int Points;
	public int HighScore;

}
