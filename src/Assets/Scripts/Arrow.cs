/*
 * Every frame, in the editor as well as in play, stretches this object's UIWidget from its parent
 * (or from itself when it has no parent) to the target, less MarginHeight, and turns it about Z to
 * face the target.
 */
using UnityEngine;

using System.Xml.Serialization;


[ExecuteInEditMode]
public class Arrow : MonoBehaviour {

    [SerializeField]
    private Transform _target;
    public Transform Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    public int MarginHeight = 0;

    public bool isUpdateInPlay = false;

    void Update()
    {

        if (_target != null)
        {
            Transform trans = transform;
            if (transform.parent!=null)
            {
                trans = transform.parent;
            }

            float dis = Vector3.Distance(trans.localPosition, _target.localPosition);
            
            // The distance is cut to an int before the margin is taken off: a distance of 120.7
            // with margin 10 gives a height of 110.
            transform.GetComponent<UIWidget>().height = (int)dis-MarginHeight;
            
            float angle = AttributeUtil.getAngle(trans.localPosition, _target.localPosition);
            transform.localRotation = Quaternion.AngleAxis(angle + 90, new Vector3(0, 0, 1));
        }
    }

}
