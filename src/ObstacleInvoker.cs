/*
 * A trigger that reacts to a CharacterScript according to the blocked lanes in ObstacleIndices
 * (values 0 to 2). With one blocked lane, a runner in it moves to a neighbouring lane. With two,
 * it moves to the open lane if that lane is adjacent, otherwise it jumps. With three, it always
 * jumps. Any other count does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleInvoker : MonoBehaviour {
    public List<int> ObstacleIndices;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider _other)
    {

        if (_other.GetComponent<CharacterScript>())
        {
            CharacterScript characterScript = _other.gameObject.GetComponent<CharacterScript>();
            if (ObstacleIndices.Count == 1)
            {
                if (characterScript.currentTrackIndex == ObstacleIndices[0])
                {
                    switchLaneSimple(characterScript, ObstacleIndices[0]);
                }
                return;
            }
            if (ObstacleIndices.Count == 2)
            {
                if (characterScript.currentTrackIndex == ObstacleIndices[0] ||
                    characterScript.currentTrackIndex == ObstacleIndices[1])
                {
                    // Finds the single lane not in the list; index and value match in this fresh
                    // list. Example: for indices 0 and 2, RemoveAt(0) leaves [1,2]; 2 is not
                    // remaining_index[0], so RemoveAt(1) leaves [1].
                    List<int> remaining_index = new List<int>
                    {
                        0,
                        1,
                        2
                    };

                    remaining_index.RemoveAt(ObstacleIndices[0]);
                    if (ObstacleIndices[1] == remaining_index[0])
                    {
                        remaining_index.RemoveAt(0);
                    }
                    else
                    {
                        remaining_index.RemoveAt(1);
                    }

                    // A runner in lane 0 with lane 2 open is two lanes away, so it jumps instead
                    // of switching.
                    if (Mathf.Abs(characterScript.currentTrackIndex - remaining_index[0]) == 1)
                    {
                        characterScript.OnLaneSwitchExternal(remaining_index[0]);
                    }
                    else
                    {
                        characterScript.OnJump();
                    }
                }
                return;
            }
            if (ObstacleIndices.Count == 3)
            {
                characterScript.OnJump();
                return;
            }
        }
	}

    private void switchLaneSimple(CharacterScript characterScript, int fromIndex)
    {
        if (fromIndex == 2)
        {
            characterScript.OnLaneSwitchExternal(fromIndex - 1);
        }
        else if (fromIndex == 0)
        {
            characterScript.OnLaneSwitchExternal(fromIndex + 1);
        }
        else
        {
            // Integer Random.Range(0, 10) gives 0..9, so odd (lane 0) and even (lane 2) each come
            // up five times in ten.
            characterScript.OnLaneSwitchExternal(Random.Range(0, 10) % 2 == 1 ? 0 : 2);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.color = new Color(0, 1, 0, 0.4f);
        Matrix4x4 tmp = Gizmos.matrix;
        Matrix4x4 pos_and_rot = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.matrix = pos_and_rot;
        Gizmos.DrawCube(Vector3.zero, new Vector3(10f, 10f, 1f));
        Gizmos.matrix = tmp;
    }
}
