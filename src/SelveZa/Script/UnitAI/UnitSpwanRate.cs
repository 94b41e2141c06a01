/*
 * Serializable spawn settings for one unit prefab. It holds a random rate drawn between MinRate
 * and MaxRate and a count cap checked against CurrentCount.
 */
using UnityEngine;

[System.Serializable]
public class UnitSpwanRate {
    public GameObject UnitPrefab;
    public string UnitName;
    public float Rate;
    public int MinRate;
    public int MaxRate;

    public int ExpectCount;
    public int CurrentCount;
    /// <summary>
    /// A negative value, the default -1, means isReachMax never reports a cap.
    /// </summary>
    public int MaxCount = -1;

    [Range(0, 1)]
    public float Weight = 0.5f;

    public void setRandomRate()
    {
        // The integer Random.Range excludes MaxRate, so MinRate 1 and MaxRate 4 give 1, 2 or 3.
        this.Rate = Random.Range(this.MinRate, this.MaxRate);
    }

    public bool isReachMax()
    {
        if (this.MaxCount >= 0 && this.MaxCount <= this.CurrentCount)
            return true;

        return false;
    }
}
