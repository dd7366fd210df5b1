using UnityEngine;

/// <summary>
/// Places a mouse beside the track: instantiates its mouse prefab where it stands and sends it to
/// its target point on the track. The mouse counts itself out of GameStats.MiceCount when it is
/// caught or left behind.
/// </summary>
public class MouseInvokerScript : MonoBehaviour
{
	public MouseRunnerScript MousePrefab;
	public Transform Target;

	void Start()
	{
		MouseRunnerScript mouse = (MouseRunnerScript)Instantiate(MousePrefab);
		mouse.transform.position = transform.position;
		mouse.Initialize(transform);
		mouse.TargetPosition = Target.position;
		GameStats.MiceCount++;
	}
}
