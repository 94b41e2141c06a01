/*
 * Each physics step until EnemyMainAI.MainAI exists, then adds this Unit to its waiting list and
 * removes itself.
 */
using UnityEngine;

public class EnemyUnitDelayedRegister : MonoBehaviour {

	void FixedUpdate () {
        if(EnemyMainAI.MainAI != null)
        {
            EnemyMainAI.MainAI.WaitingUnitList.Add(GetComponent<Unit>());
            Destroy(this);
        }
	}
}
