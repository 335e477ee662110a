/*
 * The build's platform; GameData defaults gamePlatform to Android.
 */
using UnityEngine;

public enum GamePlatform
{
	Android,
	IOS
}
