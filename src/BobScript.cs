/*
 * Every frame, the two attached objects are shown or hidden to match showHat and showCap.
 */
using UnityEngine;

public class BobScript : MonoBehaviour
{
    public GameObject hatObject;  
    public GameObject capObject;  

     public bool showHat = false;
     public bool showCap = false;

    void Start()
    {

    }

    void Update()
    {
        hatObject.SetActive(showHat);
        capObject.SetActive(showCap);
    }
}
