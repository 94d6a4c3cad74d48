// Stand-in for AudioController (ClockStone Audio Toolkit): prints what plays and keeps the playing
// music and the category volumes.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

public static class AudioController
{
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

	/// <summary>The music playing now (it plays on until another replaces it), or null.</summary>
	public static string CurrentMusic { get; private set; }

	static AudioController()
	{
		Engine.resetHooks.Add(() => { CurrentMusic = null; volumes.Clear(); });
	}

	public static void Play(string audioID) { Console.WriteLine("[Audio] Play " + audioID); }

	public static void PlayMusic(string audioID)
	{
		CurrentMusic = audioID;
		Console.WriteLine("[Audio] PlayMusic " + audioID);
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		volumes[name] = volume;
		Console.WriteLine("[Audio] SetCategoryVolume " + name + " " + volume);
	}

	public static void FadeInCategory(string name, float fadeInTime, bool stopCurrentFadeOut = true)
	{
		Console.WriteLine("[Audio] FadeInCategory " + name + " " + fadeInTime);
	}

	public static bool IsPlaying(string audioID) { return audioID == CurrentMusic; }

	/// <summary>A category's volume as last set (1 until set).</summary>
	public static float GetCategoryVolume(string name) { return volumes.TryGetValue(name, out float volume) ? volume : 1f; }
}
