/*
 * Tracks the player's resource total and finds the gathering point nearest a position. FixedUpdate
 * adds AddResouce each physics step while IsAddResouce is on, and receiveResource adds any given
 * amount; nothing here subtracts. All gathering point lookups go through getGatheringPointObject,
 * so an empty GatherPointList yields null or Vector3.zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class ResourceManager : MonoBehaviour
{
    private static ResourceManager instance = null;
    public static ResourceManager Instance
    {
        get { return instance; }
    }

    public float CurrentResource = 0.0f;

    public List<GameObject> GatherPointList = new List<GameObject>();

    public bool IsAddResouce = true;
    public float AddResouce = 0.07f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs once per fixed step, so income depends on the fixed timestep: at Unity's default of
    /// 0.02 s, 0.07 per step comes to 3.5 per second.
    /// </summary>
    public void FixedUpdate()
    {
        if (this.IsAddResouce)
        {
            this.CurrentResource += this.AddResouce;
        }
    }

    public bool isExistGatheringPointInScene()
    {
        if (this.GatherPointList.Count < 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    public GatheringPoint getGatheringPoint(Vector3 pos)
    {
        GameObject go = this.getGatheringPointObject(pos);
        if (go != null)
        {
            return go.GetComponent<GatheringPoint>();
        }
        else
        {
            return null;
        }
    }

    public Vector3 getGatheringRandomPoint(Vector3 pos)
    {
        GatheringPoint gatheringPoint = this.getGatheringPoint(pos);
        if (gatheringPoint != null)
        {
            return gatheringPoint.getRandomWorkingPoint();
        }
        else
        {
            // Vector3.zero stands for "no point" here, so a caller cannot tell it apart from a
            // real working point at the origin.
            return Vector3.zero;
        }
    }

    public GameObject getGatheringPointObject(Vector3 pos)
    {
        if (!this.isExistGatheringPointInScene())
        {
            return null;
        }

        GameObject targetGatheringPoint = this.GatherPointList[0];

        foreach (GameObject currentGatheringPoint in this.GatherPointList)
        {
            // Keeps the closer point in one linear scan; on a tie the earlier entry stays, because
            // only a strictly greater distance replaces it.
            if (Vector3.Distance(targetGatheringPoint.transform.position, pos) > Vector3.Distance(currentGatheringPoint.transform.position, pos))
            {
                targetGatheringPoint = currentGatheringPoint;
            }
        }

        return targetGatheringPoint;
    }


    public void receiveResource(float receive)
    {
        this.CurrentResource += receive;
    }
}
