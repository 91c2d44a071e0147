/*
 * Holds one community level's fields as filled in by UserLevelsServices from the server's text
 * reply.
 */
using UnityEngine;
using System;

public class UserLevel : ScriptableObject
{
	public string Reference;
	public DateTime DateAdded;
	public int Rating;
	public string Data;
	public string LevelName;
	public string UserName;
	public int NumberOfTimesPlayed;
	public bool HasUserPlayed;
	public string FBSig;
}
