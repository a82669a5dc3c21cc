/*
 * Serializable data for one area: its name, type, screenshot and lock state.
 */
using UnityEngine;

[System.Serializable]
public class Area
{
	public string Name;
	public AreaType type;
	public Sprite ScreenShot;
	public bool IsLocked;
}
