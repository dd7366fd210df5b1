using UnityEngine;

/// <summary>
/// A bubble on the track: the cat that touches it adds one to its bubbles, plays the coin sound
/// and spins the HUD's bubble fast; the bubble is taken away.
/// </summary>
public class BubbleScript : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CatScript>())
		{
			GameStats.Cat.bubblesCount++;
			GameStats.Audio.PlayCoinSound();
			GameStats.Hud3D.MoveFast();
			Destroy(gameObject);
		}
	}
}
