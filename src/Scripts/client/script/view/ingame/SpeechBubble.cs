using UnityEngine;

/// <summary>
/// 유닛 위에 뜨는 말풍선. Show 로 지역화된 대사를 잠시 보여주고,
/// 유닛이 사라질 때(targetLost) 말풍선은 남은 시간 동안 그 자리에 있다가 없어진다.
/// </summary>
public class SpeechBubble : MonoBehaviour {

	public GameObject prefab;
	public float ShowTime = 3.0f;

	GameObject mBubble;
	UILabel mLabel;
	float mRemainTime = 0;

	public void Show(string textId) {
		if( mBubble == null ) {
			if( HUDRoot.go == null ) {
				return;
			}
			if( prefab == null ) {
				prefab = Refs.Instance.PlayerSpeechBubble.gameObject;
			}
			mBubble = NGUITools.AddChild(HUDRoot.go, prefab);

			UIFollowTarget follow = mBubble.GetComponent<UIFollowTarget>();
			if( follow == null ) {
				follow = mBubble.AddComponent<UIFollowTarget>();
			}
			follow.gameCamera = Camera.main;
			follow.target = transform;

			mLabel = mBubble.GetComponentInChildren<UILabel>();
		}

		mLabel.text = Localization.Get(textId);
		mBubble.SetActive(true);
		mRemainTime = ShowTime;
	}

	/// <summary>
	/// 유닛이 없어지므로 말풍선을 유닛에서 떼어낸다. 보이던 말풍선은 남은 시간 뒤에 없어진다.
	/// </summary>
	public void targetLost() {
		if( mBubble == null ) {
			return;
		}
		if( mRemainTime > 0 ) {
			Destroy(mBubble, mRemainTime);
		}else{
			Destroy(mBubble);
		}
		mBubble = null;
		mLabel = null;
		mRemainTime = 0;
	}

	void Update() {
		if( mRemainTime > 0 ) {
			mRemainTime -= Time.deltaTime;
			if( mRemainTime <= 0 && mBubble != null ) {
				mBubble.SetActive(false);
			}
		}
	}

	void OnDestroy() {
		if( mBubble != null ) {
			Destroy(mBubble);
		}
	}
}
