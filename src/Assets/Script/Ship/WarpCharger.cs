/*
 * Tracks a warp charge level shown as "level/max" text, plays a completion sound and animation
 * when full, and on use hands out the stored level, resets it and restarts the charge animations.
 */
using UnityEngine;

public class WarpCharger : MonoBehaviour {

    public TextMesh WarpCountText;

    private AudioSource mChargingSound;
    private AudioSource mChargingCompleteSound;

    private int mChargingLevel;

    public int MaxChargingLevel = 4;

    public int ChargingLevel
    {
        set
        {
            mChargingLevel = value;
            WarpCountText.text = mChargingLevel + "/" + MaxChargingLevel;
        }
        get
        {
            return mChargingLevel;
        }
    }

	// Use this for initialization
	void Awake () {
        // Needs at least two AudioSources on the object: the first is the charge sound, the second
        // the completion sound.
        AudioSource[] tSounds = GetComponents<AudioSource>();
        mChargingSound = tSounds[0];
        mChargingCompleteSound = tSounds[1];

        WarpCountText.text = mChargingLevel + "/" + MaxChargingLevel;
	}

    void chargingUp()
    {
        if (mChargingLevel < MaxChargingLevel)
        {
            ++ChargingLevel;
        }
        // The IsPlaying check keeps repeated calls at full charge from restarting the completion
        // sound and animation.
        if (mChargingLevel == MaxChargingLevel)
        {
            if(!GetComponent<Animation>().IsPlaying("WarpEndCharge"))
            {
                mChargingCompleteSound.Play();
                GetComponent<Animation>().Play("WarpEndCharge");
            }
        }
    }

    void playCharginSound()
    {
        mChargingSound.Play();
    }

    public int getChargingEnergy(Vector3 warpPoint)
    {
        int tUseEnergyPoint = mChargingLevel;

        // While WarpOn is playing a request returns 0, so a warp in progress cannot draw charge
        // again.
        if (GetComponent<Animation>().IsPlaying("WarpOn"))
        {
            return 0;
        }

        if (tUseEnergyPoint < 0)
        {
            return 0;
        }
        GetComponent<Animation>().Play("WarpOn");
        GetComponent<Animation>().PlayQueued("WarpChargeWithEvent");
        ChargingLevel = 0;

        // Example: at level 3 this returns 3 and the text shows 0/4 with the default max.
        return tUseEnergyPoint;
    }

    public void stop()
    {
        GetComponent<Animation>().Stop();
    }

    void setShipGUIColor(GUITexture guiShip, Color color)
    {
        guiShip.GetComponent<GUITexture>().color = color;
    }
}
