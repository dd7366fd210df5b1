/*
 * Checks two rules on objects built by hand: BestScore only ever raises the stored best and keeps
 * it across a restart, and a group of ToggleBtnScript buttons keeps exactly one selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
	static void StartBestScore()
	{
		// The Step lets BestScore start before Score is read or set.
		new GameObject("Best").AddComponent<BestScore>();
		Engine.Step();
	}

	[Fact]
	public void BestScoreKeepsOnlyAHigherScoreAcrossARestart()
	{
		Harness.Fresh();
		StartBestScore();
		BestScore.Score = 120;
		BestScore.Score = 80;
		Assert.Equal(120, BestScore.Score);

		// Restart keeps the PlayerPrefs file, so 120 survives; a lower 100 is ignored and a higher
		// 130 replaces it.
		Harness.Restart();
		StartBestScore();
		BestScore.Score = 100;
		Assert.Equal(120, BestScore.Score);
		BestScore.Score = 130;
		Assert.Equal(130, BestScore.Score);
	}

	[Fact]
	public void ToggleButtonsKeepOneOfTheGroupSelected()
	{
		Harness.Fresh();
		Texture plain = new Texture(), selected = new Texture();
		ToggleBtnScript[] buttons = new ToggleBtnScript[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject g = new GameObject("Toggle" + i, typeof(RawImage));
			buttons[i] = g.AddComponent<ToggleBtnScript>();
			buttons[i].DefaultTexture = plain;
			buttons[i].SelectedTexture = selected;
		}
		for (int i = 0; i < 3; i++)
			buttons[i].OtherButtons = new[] { buttons[(i + 1) % 3], buttons[(i + 2) % 3] };
		buttons[0].DefaultButton = true;
		Engine.Step();
		Assert.True(buttons[0].Selected);

		// A second touch on the selected button keeps it selected instead of turning it off, and
		// only that button shows the selected texture.
		buttons[2].OnTouch();
		buttons[2].OnTouch();
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(buttons, b => b.Selected));
		Assert.Same(plain, buttons[0].GetComponent<RawImage>().texture);
		Assert.Same(selected, buttons[2].GetComponent<RawImage>().texture);
	}
}
