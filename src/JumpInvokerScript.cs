/*
 * A trigger that calls OnJump on any entering object with a CharacterScript. In the editor it
 * draws a translucent orange 10 × 10 × 1 box, centred one unit along each local axis.
 */
using UnityEngine;

public class JumpInvokerScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider _other)
    {
        if (_other.GetComponent<CharacterScript>())
        {
            _other.gameObject.GetComponent<CharacterScript>().OnJump();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.8f, 0f, 0.7f);
        Matrix4x4 tmp = Gizmos.matrix;
        Matrix4x4 pos_and_rot = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.matrix = pos_and_rot;
        Gizmos.DrawCube(Vector3.one, new Vector3(10f, 10f, 1f));
        Gizmos.matrix = tmp;
    }
}
