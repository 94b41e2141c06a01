/*
 * Initialises Android billing on Awake, then on every fixed-update step toggles two object groups
 * by whether Android or iOS billing reports ready: the first group is active only when ready, the
 * second only when not.
 */
using UnityEngine;

public class Billing : MonoBehaviour {

    public GameObject[] objectToEnbaleOnInit;
    public GameObject[] objectToDisableOnInit;
    
    void Awake()
    {
        BillingManager.init();   
    }

    void FixedUpdate()
    {
        if(BillingManager.isInited || IOSBillingManager.IsInit)
        {
            foreach( GameObject go in objectToEnbaleOnInit)
                go.SetActive(true);

            foreach( GameObject go in objectToDisableOnInit)
                go.SetActive(false);

        }
        else
        {
            foreach( GameObject go in objectToEnbaleOnInit)
                go.SetActive(false);

            foreach( GameObject go in objectToDisableOnInit)
                go.SetActive(true);
        }

    }
}
