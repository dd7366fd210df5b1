using UnityEngine;

/// <summary>
/// Leaves the end of a run: puts every IReset of the scene back, the platforms first, since the
/// runners take their platform from them, then starts a new run or goes back to the main menu.
/// </summary>
public class ResetScript : MonoBehaviour
{
	public void Reset()
	{
		ResetAll();
		GameStats.CurrentScreen = GameScreen.GAME_SCREEN;
	}

	public void ShowMainMenu()
	{
		ResetAll();
		GameStats.CurrentScreen = GameScreen.SPLASH_SCREEN;
	}

	void ResetAll()
	{
		GameStats.EndScreen.Hide();
		GameStats.PlatformMgr.Reset();
		foreach (Object o in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (o is IReset && o != GameStats.PlatformMgr)
			{
				((IReset)o).Reset();
			}
		}
	}
}
