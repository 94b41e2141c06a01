/*
 * Registers a beacon with the scene's fog object while it is enabled, and unregisters it when it
 * is disabled or destroyed. It gives the fog its world position, range and squared range, which
 * the fog uses to work out what each beacon reveals.
 */
using UnityEngine;

public class Beacon : MonoBehaviour {
    [HideInInspector]
    public Vector3 FixPosition = Vector3.zero;


    /// <summary>
    /// When positive, Awake copies this into Range, which also sets PowOfRange. Otherwise Range
    /// stays 1 while PowOfRange stays 0, because only the Range setter writes it.
    /// </summary>
    public float RangeForStatic;
    [HideInInspector]
    public float PowOfRange;

    private float _strength = 1.0f;
    private float _range = 1.0f;
    private bool mIsAdded = false;

    public FogOfWar Fog { get; private set; }
    public BeaconType Type { get; private set; }

    public Vector3 Position
    {
        get { return this.transform.position; }
    }

    public float Strength
    {
        get { return this._strength; }
        set { this._strength = value; }
    }

    public float Range
    {
        get { return this._range; }
        set
        {
            this._range = value;
            // The square is cached so the fog can compare squared distances; for example, range 3
            // stores 9.
            this.PowOfRange = this._range * this._range;
        }
    }



    public void Awake()
    {
        this.Type = BeaconType.Static;
        // Fog is looked up once here. If no active fog object exists at Awake, the beacon never
        // registers.
        this.Fog = FogOfWar.FindExisting;

        if (this.RangeForStatic > 0) this.Range = this.RangeForStatic;
    }

    public void OnDestroy()
    {
        if (this.Fog != null)
        {
            if(this.mIsAdded) this.Fog.RemoveBeacon(this);
        }
    }
    
    public void OnEnable()
    {
        if (this.Fog != null)
        {
            // mIsAdded stops the same beacon from entering the fog's list twice across repeated
            // enable events.
            if(!this.mIsAdded)
            {
                this.Fog.AddBeacon(this);
                this.mIsAdded = true;
            }
        }
    }
    
    public void OnDisable()
    {
        if (this.Fog != null)
        {
            if(this.mIsAdded)
            {
                this.Fog.RemoveBeacon(this);
                this.mIsAdded = false;
            }
        }
    }
}
