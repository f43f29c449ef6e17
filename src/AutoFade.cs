using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by name behind a colour fade (LevelLoadFade does the fading).
/// </summary>
public class AutoFade : MonoBehaviour
{
	public static void LoadLevel(string sceneName, float fadeOutTime, float fadeInTime, Color color)
	{
		// LevelLoadFade uses one length for both halves of the fade; the fade-out one is taken.
		int level = SceneUtility.GetBuildIndexByScenePath(sceneName);
		LevelLoadFade.Instance.FadeAndLoadLevel(level, color, fadeOutTime);
	}
}
