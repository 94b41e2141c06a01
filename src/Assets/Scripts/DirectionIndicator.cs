/*
 * Spawns the Displayer prefab under the HUD root once at start and, if it has a DirectionDisplay,
 * points it at this object's transform.
 */
using UnityEngine;

/// <summary>
/// 方向表示をHUDに追加するクラス
/// </summary>
public class DirectionIndicator : MonoBehaviour
{
    public GameObject Displayer;

    void Start()
    {
        if (Displayer == null) {
            return;
        }
        GameObject displayerInstance = NGUITools.AddChild(HUDRoot.go, Displayer);
        DirectionDisplay display = displayerInstance.GetComponent<DirectionDisplay>();
        if (display) {
            display.target = transform;
        }
    }
}
