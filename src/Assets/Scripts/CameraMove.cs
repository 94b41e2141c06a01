/*
 * Eases the camera toward FieldScroll's target position and shifts objects tagged BackgroundObject
 * to give a parallax effect. Awake adds an NGUI UICamera with 3D world events if none is present,
 * and it keeps the camera's Z fixed. checkBackgroundObjects takes a snapshot of the tagged objects
 * and their base positions. Until it is called, Update moves only the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMove : MonoBehaviour {

    public FieldScroll scroll;

    public float CameraFollowSpeed = 0.2f;
    private Vector3 velocity = Vector3.zero;
    private Vector3 mToMovePos = Vector3.zero;

    private GameObject[] mBackgroundObjects = null;
    private List<Vector3> mBackgroundObjectPositionList = new List<Vector3>();

    void Awake()
    {
        if (transform.GetComponent<UICamera>() == null)
        {
            UICamera cameraAdd = gameObject.AddComponent<UICamera>();
            cameraAdd.eventType = UICamera.EventType.World_3D;
        }
        mToMovePos.z = transform.position.z;
    }

    public void checkBackgroundObjects()
    {
        mBackgroundObjectPositionList.Clear();

        mBackgroundObjects = GameObject.FindGameObjectsWithTag("BackgroundObject");
        foreach (var go in mBackgroundObjects)
        {
            mBackgroundObjectPositionList.Add(go.transform.position);
        }
    }

	void Update () {

        mToMovePos.x = scroll.ToMovePos.x;
        mToMovePos.y = scroll.ToMovePos.y;

        transform.position = Vector3.SmoothDamp(transform.position, mToMovePos, ref velocity, CameraFollowSpeed);

        if (mBackgroundObjects == null)
        {
            return;
        }

        Vector3 targetPos = new Vector3(transform.position.x, transform.position.y, 0);

        // Indexes the position list by the same index as the array, so the two lists must be
        // filled together.
        for(int i = 0; i < mBackgroundObjects.Length; i++)
        {
                if (mBackgroundObjects[i]==null)
                {
                    continue;
                }
                
                // The offset scales with each object's base Z: at z = 10 the object follows the
                // full camera XY, and at z = 0 it does not move.
                mBackgroundObjects[i].transform.position = mBackgroundObjectPositionList[i] + targetPos * (mBackgroundObjectPositionList[i].z * 0.1f);
        } 


	}
}
