/*
 * Shifts the water texture offset by -0.1 per second in x and disables any MeshCollider on the
 * object at start.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour
{

    private Renderer renderer;
    private Vector2 position;

    // Use this for initialization
    void Start()
    {
        renderer = GetComponent<Renderer>();  // Cache the renderer for performance
      
       
        if(transform.GetComponent<MeshCollider>())
        transform.GetComponent<MeshCollider>().enabled = false;
    }



    void FixedUpdate()
    {
       
            position -= new Vector2(Time.deltaTime * 0.1f, 0);
            
            // Renderer.material gives this renderer its own material copy, so the offset affects
            // only this object.
            renderer.material.SetTextureOffset("_MainTex", position);
        
        
    }
}
