/*
 * Hides every renderer under theObject while something is inside this trigger and shows them again
 * on exit.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {
	
    public GameObject theObject;
    private Renderer[] renders;

    void Start(){
        // Collected once, so renderers added later are not affected.
        Component[] rends = theObject.transform.GetComponentsInChildren(typeof(Renderer));
        renders = new Renderer[rends.Length];

        for(int i=0; i<rends.Length; i++){
            renders[i] = rends[i] as Renderer;
        }       

        if (renders == null) renders = new Renderer[0];

    }

    void OnTriggerEnter(){
       
        foreach (Renderer rend in renders)
        {
            rend.enabled = false;
        }   

    }
    void OnTriggerExit () {
        
        foreach (Renderer rend in renders)
        {
            rend.enabled = true;
        }   
        
    }
}
