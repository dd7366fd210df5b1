/*
 * An obstacle that kills a CharacterScript on contact and shakes the camera. A physical hit or
 * controller hit kills any character. The trigger path acts only on objects carrying CatScript,
 * and only while that character is alive and the game has started. A glideable obstacle spares a
 * gliding runner unless it is in the hit lane.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    /// <summary>
    /// When true, LaneIndex names the only lane that escapes instead of the lane that gets hit.
    /// </summary>
    public bool LaneIndexForEscape;
    public bool isGlideable;
    public int LaneIndex = 2;

	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnControllerColliderHit(ControllerColliderHit _other)
    {
        if (_other.gameObject.GetComponent<CharacterScript>())
        {
            CharacterScript characterScript = _other.gameObject.GetComponent<CharacterScript>();
            {
                Debug.Log("OnControllerColliderHit");

                GameStats.CamScript.Shake(0.08f, 0.01f, false);
                characterScript.OnKilled();
            }
        }
    }
    
    void OnCollisionEnter(Collision _other)
    {
        if (_other.gameObject.GetComponent<CharacterScript>())
        {
            Debug.Log("OnCollisionWithBox");
            CharacterScript characterScript = _other.gameObject.GetComponent<CharacterScript>();

            {
                GameStats.CamScript.Shake(0.08f, 0.01f, false);
                characterScript.OnKilled();
            }
        }
    }

    void OnTriggerEnter(Collider _other)
    {

        if (_other.GetComponent<CatScript>())
        {
            // The CharacterScript is read from the same object that carries the CatScript.
            CharacterScript characterScript = _other.gameObject.GetComponent<CharacterScript>();

            if (!characterScript.IsAlive || !CatScript.isGameStarted)
            {
                Debug.Log("ERROR ABOUT TO HAPPEN");
                return;
            }
            //Glide
            if (isGlideable)
            {
                if (!characterScript.isGLiding)
                {
                    Debug.Log("!Gliding");
                    characterScript.OnKilled();
                    GameStats.Audio.PlayBoxSound();
                    GameStats.CamScript.Shake(0.08f, 0.01f, false);
                }
                else
                {
                    // For a gliding runner, the lane rule still applies: a hit lane kills even
                    // while gliding.
                    if ((!LaneIndexForEscape && characterScript.currentTrackIndex == LaneIndex) ||
                        (LaneIndexForEscape && characterScript.currentTrackIndex != LaneIndex))
                    {
                        Debug.Log("Direct HIT");
                        GameStats.CamScript.Shake(0.08f, 0.01f, false);
                        characterScript.OnKilled();
                        GameStats.Audio.PlayBoxSound();
                    }
                }
                return;
            }
            // A LaneIndex of -1 kills in every lane; this applies only to obstacles that are not
            // glideable.
            if ((!LaneIndexForEscape && characterScript.currentTrackIndex == LaneIndex) ||
                    (LaneIndexForEscape && characterScript.currentTrackIndex != LaneIndex)
                    || LaneIndex == -1)
            {
                Debug.Log("Direct HIT");
                GameStats.CamScript.Shake(0.08f, 0.01f, false);
                characterScript.OnKilled();
                GameStats.Audio.PlayBoxSound();
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
    }
}
