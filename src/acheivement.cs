/*
 * Serializable entry pairing an achievement's display name with its kill threshold.
 */
using UnityEngine;

[System.Serializable]
public class acheivement
{
	public string acheivementName;
	public int zombieKilled;
}
