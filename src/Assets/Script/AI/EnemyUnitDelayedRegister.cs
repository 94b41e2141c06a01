using UnityEngine;

public class EnemyUnitDelayedRegister : MonoBehaviour {

	void FixedUpdate () {
        if(EnemyMainAI.MainAI != null)
        {
            Unit tUnit = GetComponent<Unit>();
            EnemyMainAI.MainAI.WaitingUnitList.Add(tUnit);
            Destroy(this);
        }
	}
}
