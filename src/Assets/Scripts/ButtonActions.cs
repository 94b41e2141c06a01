/*
 * Destroys its own object, first sending DestroyEventName to the assigned PlayMaker FSM when one
 * is set.
 */
using UnityEngine;

public class ButtonActions : MonoBehaviour
{
    [HideInInspector]
    public PlayMakerFSM FSM;
    [HideInInspector]
    public string DestroyEventName = "ImageClose";
    

    public void DestroySelf()
    {
        if (FSM != null)
        {
            FSM.SendEvent(DestroyEventName);
        }

        Destroy(gameObject);
    }

}
