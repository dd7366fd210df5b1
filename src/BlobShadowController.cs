using UnityEngine;

public class BlobShadowController : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        // Follows the parent at a fixed height and faces straight down, turning with the parent's
        // forward.
        transform.position = transform.parent.position + Vector3.up * 8.246965f;
        transform.rotation = Quaternion.LookRotation(-Vector3.up, transform.parent.forward);
	}
}
