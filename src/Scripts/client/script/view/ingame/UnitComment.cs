/*
 * Spawns a comment prefab under the HUD root, choosing player or enemy text when none is assigned.
 * It makes the spawned object follow this object on screen and removes it when this component is
 * destroyed.
 */
using UnityEngine;

public class UnitComment : MonoBehaviour {

	public GameObject prefab;
	GameObject mChild;
	public bool IsPlayer=true;

	// Use this for initialization
	void Start () {

		// With no HUD root there is nowhere to parent the child, so only this component is removed
		// and the object stays.
		if (HUDRoot.go == null) {
			// 실행이 충분히 초기화 되지 않았을 수 있음
			Destroy(this);
			return;
		}

		if (prefab == null) {
			if( IsPlayer ) {
				prefab = Refs.Instance.PlayerCommentText.gameObject;
			}else{
				prefab = Refs.Instance.EnemyCommentText.gameObject;
			}
		}

		mChild = NGUITools.AddChild(HUDRoot.go, prefab);

		// The spawned instance becomes the unit's HPBar, found through the HPBarLine target on
		// this object.
		transform.GetComponent<HPBarLine>().Target.GetComponent<Unit>().HPBar = mChild.transform;

		UIFollowTarget follow = mChild.AddComponent<UIFollowTarget>();
		follow.gameCamera = Camera.main;
		follow.target = transform;

	}
	
	void OnDestroy(){
		if( mChild != null ) {
			Destroy(mChild);
		}
	}
}
