/*
 * Draws fog over the map as a Precision-by-Precision alpha texture built from the registered
 * beacons on a background thread. Beacons join and leave StaticBeacons through AddBeacon and
 * RemoveBeacon. Each frame, Update checks the nested Viewport. When no drawing thread is running,
 * Update uploads the colors from the last pass, sets the material's shader parameters and starts a
 * new pass with a fresh copy of the beacon data. The Viewport's colors, Area, IsEmpty and
 * BaseAlpha are shared between the worker and the main thread. The worker marks the end of a pass
 * by setting its own thread reference to null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System;

public class FogOfWar : MonoBehaviour {
    [Range(0f, 1f)]
    public float FogStrength = 1.0f;
    /// <summary>
    /// Side length of the beacon map in texels, so the color buffer holds 64 * 64 = 4096 entries.
    /// </summary>
    public const int Precision = 64;

    public List<Beacon> StaticBeacons = new List<Beacon>();

    void Awake()
    {
        IsFogUse = true;
        _currentStaticViewport = new Viewport();
    }


    /// <summary>
    /// Static so that setFogUse can switch it through whichever instance FindExisting returns.
    /// Update does nothing while it is false, and Awake sets it to true.
    /// </summary>
    public static bool IsFogUse = false;
    Viewport _currentStaticViewport;

    /// <summary>
    /// Finds the fog by the object name "FogOfWar". Returns null when the object is missing or
    /// inactive in the hierarchy, so callers check for null.
    /// </summary>
    public static FogOfWar FindExisting
    {
        get
        {
            GameObject fog = GameObject.Find("FogOfWar");
            if(fog != null && fog.activeInHierarchy)
                return fog.GetComponent<FogOfWar>();

            return null;
        }
    }

    /// <summary>
    /// Changes the flag and the renderer's visibility only when a fog object is found; otherwise
    /// IsFogUse keeps its old value.
    /// </summary>
    public static void setFogUse(bool isUse)
    {
        FogOfWar fog = FogOfWar.FindExisting;
        if(fog != null)
        {
            IsFogUse = isUse;
            fog.gameObject.GetComponent<Renderer>().enabled = isUse;
        }
    }

    public void AddBeacon(Beacon beacon)
    {
        this.StaticBeacons.Add(beacon);
    }

    public void RemoveBeacon(Beacon beacon)
    {
        this.StaticBeacons.Remove(beacon);
    }


    Material mMaterial;
    void Update()
    {
        if (!IsFogUse || !this.gameObject.activeInHierarchy) return;
        // Renderer.material returns a per-renderer material instance, which OnDestroy destroys.
        if(this.mMaterial == null)
        {
            this.mMaterial = this.GetComponent<MeshRenderer>().material;
        }

        if(this._currentStaticViewport == null)
        {
            this._currentStaticViewport = new Viewport();
        }

        // A new pass starts only after the previous one has finished, so the texture always shows
        // beacon positions from one pass earlier.
        if (!this._currentStaticViewport.isDrawing())
        {
            this._currentStaticViewport.afterDrawingThread();

            // Empty means no beacon widened the area. The shader then gets a zero viewport, no map
            // and plain FogStrength.
            if (this._currentStaticViewport.IsEmpty)
            {
                this.mMaterial.SetFloat("Strength", this.FogStrength);
                this.mMaterial.SetVector("CurrentViewport", new Vector4(0, 0, 0, 0));
                this.mMaterial.SetTexture("CurrentBeaconMap", null);
            }
            else
            {
                this.mMaterial.SetFloat("Strength", this._currentStaticViewport.BaseAlpha);
                this.mMaterial.SetVector("CurrentViewport", this._currentStaticViewport.ToVector4());
                this.mMaterial.SetTexture("CurrentBeaconMap", this._currentStaticViewport.Map);
            }
            // Passing false lets the worker skip drawing entirely when there are no beacons.
            this._currentStaticViewport.DrawMap(this.StaticBeacons, false, this.FogStrength);
        }
    }

    /// <summary>
    /// Releases the viewport texture and the material instance created in Update.
    /// </summary>
    void OnDestroy()
    {
        if (this._currentStaticViewport != null)
        {
            this._currentStaticViewport.Dispose();
        }
        if (this.mMaterial != null)
        {
            Destroy(this.mMaterial);
        }
    }


    /// <summary>
    /// Holds the world rectangle that the beacon map covers, the map texture, and the buffers
    /// shared with the worker thread. The worker reads only the copies of beacon data made in
    /// DrawMap.
    /// </summary>
    class Viewport : System.IDisposable
    {
        #region " Field "
        public Rect Area = new Rect(0, 0, 0, 0);
        public Texture2D Map = new Texture2D(Precision, Precision);
        public float BaseAlpha = 0;
        public bool IsEmpty = true;


        private Color[] colors = new Color[Precision * Precision];
        private float mHeightPrecision;
        private float mWidthPrecision;
        private List<Vector2> mPositionList = new List<Vector2>();
        private List<float> mPowOfRangeList = new List<float>();
        private List<float> mRangeList = new List<float>();
        private bool mIsRequired = false;
        private float mFogStrength = 0.0f;
        protected Thread mThread = null;
        #endregion " Field "


        /// <summary>
        /// Widens Area to include a square around position, with a 10% margin on the range. For
        /// example, position (10,5) with range 2 gives a margin of 2.2, so the first call sets x
        /// from 7.8 to 12.2 and y from 2.8 to 7.2.
        /// </summary>
        void Expand(Vector3 position, float range)
        {

            range = range * 1.10f;

            if (IsEmpty)
                this.Area = new Rect(position.x - range, position.y - range, range * 2, range * 2);
            else
            {
                this.Area.xMin = Math.Min(this.Area.xMin, position.x - range);
                this.Area.yMin = Math.Min(this.Area.yMin, position.y - range);
                this.Area.xMax = Math.Max(this.Area.xMax, position.x + range);
                this.Area.yMax = Math.Max(this.Area.yMax, position.y + range);
            }

            this.IsEmpty = false;
        }

        public Vector4 ToVector4()
        {
            return new Vector4(this.Area.xMin, this.Area.yMin, this.Area.xMax, this.Area.yMax);
        }

        public void Dispose()
        {
            if (this.Map != null)
            {
                UnityEngine.Object.Destroy(this.Map);
                this.Map = null;
                this.IsEmpty = true;
            }
        }


        /// <summary>
        /// A non-null thread means a pass is still running; the worker sets mThread to null when it
        /// finishes.
        /// </summary>
        public bool isDrawing()
        {
            if (this.mThread != null) return true;

            return false;
        }

        /// <summary>
        /// Does nothing while a pass is running. Otherwise it copies each beacon's x/y position,
        /// squared range and range into lists on the main thread, then starts a lowest-priority
        /// worker.
        /// </summary>
        public void DrawMap(List<Beacon> list, bool isRequired, float fogStrength)
        {
            if (this.mThread == null)
            {
                this.mIsRequired = isRequired;
                this.mFogStrength = fogStrength;

                this.mPositionList.Clear();
                this.mPowOfRangeList.Clear();
                this.mRangeList.Clear();

                foreach (var beacon in list)
                {
                    this.mPositionList.Add(new Vector2(beacon.Position.x, beacon.Position.y));
                    this.mPowOfRangeList.Add(beacon.PowOfRange);
                    this.mRangeList.Add(beacon.Range);
                }

                this.mThread = new Thread(this.drawMapBackground);
                this.mThread.Priority = System.Threading.ThreadPriority.Lowest;
                this.mThread.Start();
            }
        }

        void drawMapBackground()
        {
            // Update starts a new pass as soon as the last one ends, so this 100 ms wait sets a
            // minimum spacing between passes.
            System.Threading.Thread.Sleep(100);
            this.Area.Set(0, 0, 0, 0);
            this.IsEmpty = true;

            int beaconCount = this.mPositionList.Count;
            for (int i = 0; i < beaconCount; i++)
            {
                this.Expand(mPositionList[i], mRangeList[i]);
            }

            // With no beacons and no request to draw, the pass ends without touching colors.
            if (this.IsEmpty && !this.mIsRequired)
            {
                mThread = null;
                return;
            }

            // World size of one texel; for example, an Area 64 units wide gives one unit per
            // texel.
            this.mHeightPrecision = this.Area.height / Precision;
            this.mWidthPrecision = this.Area.width / Precision;
            float defaultAlpha = this.mFogStrength;

            int index = 0;

            for (int y = 0; y < Precision; y++)
            {
                // Each texel samples at its cell's minimum corner, not at its center.
                float currentHeight = this.Area.yMin + y * this.mHeightPrecision;

                for (int x = 0; x < Precision; x++)
                {
                    float currentWidth = this.Area.xMin + x * this.mWidthPrecision;

                    float negativeAlpha = 0;
                    float positiveAlpha = 0;
                    for (int i = 0; i < beaconCount; i++)
                    {
                        float xRange = Math.Abs(mPositionList[i].x - currentWidth);
                        float yRange = Math.Abs(mPositionList[i].y - currentHeight);
                        float range = mRangeList[i];
                        float powRange = this.mPowOfRangeList[i];

                        // This cheap square test rules out far beacons before the squared distance
                        // is computed.
                        if (xRange < range && yRange < range)
                        {
                            var calcRange = xRange * xRange + yRange * yRange;
                            if (calcRange < powRange)
                            {
                                // alpha is the squared-distance ratio. At half the range, alpha =
                                // 0.25 and result = 1 - 0.0625 = 0.9375. The strongest beacon wins
                                // through Max.
                                var alpha = calcRange / powRange;

                                var result = 1 - (alpha * alpha);
                                if (result > 0)
                                    positiveAlpha = Mathf.Max(positiveAlpha, result);
                                else
                                    negativeAlpha = Mathf.Max(negativeAlpha, -result);
                            }
                        }
                    }

                    colors[index].r = 0.0f;
                    colors[index].g = 0.0f;
                    colors[index].b = 0.0f;

                    // Positive values fade from the fog strength toward clear. For example,
                    // FogStrength 1 with calcAlpha 0.9375 gives alpha 0.0625. A texel that no
                    // beacon reaches keeps the fog strength.
                    float calcAlpha = positiveAlpha - negativeAlpha;
                    if (calcAlpha > 0)
                        colors[index].a = Mathf.Lerp(defaultAlpha, 0, calcAlpha);
                    else
                        colors[index].a = Mathf.Lerp(defaultAlpha, 1, -calcAlpha);

                    index++;
                }
            }

            // Squared alpha of the texel at Area's minimum corner; for example, 0.5 becomes 0.25.
            this.BaseAlpha = colors[0].a * colors[0].a;

            mThread = null;
        }

        /// <summary>
        /// Uploads the color buffer to the texture on the main thread. Update calls this only when
        /// no pass is writing the buffer.
        /// </summary>
        public void afterDrawingThread()
        {
            this.Map.SetPixels(colors);
            this.Map.Apply();
        }
    }
}
