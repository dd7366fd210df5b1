/*
 * Swings the object back and forth about its local Z axis, from -Range to Range degrees; Start
 * picks a random phase and direction.
 */
using UnityEngine;

public class TreeLog : MonoBehaviour
{
    public Transform TargetCharacter;

    public float Range =10.0f;
    float transitionFactor = 0.0f;
    bool isReversed = false;



    // Use this for initialization
    void Start () {

        transitionFactor = Random.Range(-Range,Range);
        isReversed = Random.Range(-Range,Range)< 0.0f;
    }
	

    void FixedUpdate()
    {
        if (isReversed)
        {
            // Moving 0.5 per second, one full sweep takes two seconds.
            transitionFactor = transitionFactor -  Time.deltaTime*0.5f;
             
        }
        else
        {
            transitionFactor = transitionFactor + Time.deltaTime * 0.5f;
            
        }

        // A random start outside 0 to 1 is clamped here and turns direction.
        if (transitionFactor > 1.0f)
        {
            transitionFactor = 1.0f;
            isReversed = true;
        }
        else if (transitionFactor < 0.0f)
        {
            transitionFactor = 0.0f;
            isReversed = false;
        }



        // With Range 10, phase 0.5 gives 0 degrees.
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(new Vector3(0, 0, -Range), new Vector3(0, 0,Range), transitionFactor));
    }
}
