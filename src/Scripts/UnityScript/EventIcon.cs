/*
 * Shows one battle stage as a clickable map icon and starts that stage's mission briefing when
 * clicked. On Start, if the stage is already cleared, every child color tween begins at its end
 * color, so the icon holds its finished look. On mouse release, the stage scene, reward and
 * follow-up prefab are copied into GameManager's static fields and both mission flags are reset.
 * The MissionBrief singleton is then shown and its labels are filled. A label that exists as a
 * Localization key is shown translated; any other text is shown as written.
 */
using UnityEngine;

public class EventIcon : MonoBehaviour
{
	/// <summary>
	/// 전투씬 이름.
	/// </summary>
	public string StageSceneName;
	
	/// <summary>
	/// 보상 자원.
	/// </summary>
	public float RewardResource;

	/// <summary>
	/// 난이도.
	/// </summary>
	public int Difficulty;

    public GameObject AfterMissionFsmPrefab;

	public bool IsForceCleared;

	public string EnemyFleetLevelLabel = string.Empty;
    public string MainTitleLabel = string.Empty;
    public string MissionClassTitleLabel = string.Empty;
    /// <summary>
    /// The default briefing text is shown as literal text unless it also exists as a localization
    /// key.
    /// </summary>
    public string ContentsLabel = "레이더에 적 함대가 포착되었습니다.\n블루스타의 생존함대를 노리기 위한 별동함대로 보입니다.\n다행히도 적은 우리를 발견하지 못한 것 같습니다.\n함장님. 지금 공격하면 적의 후방으로 접근하여 효과적으로 기습할 수 있을 것으로 보입니다.";
	public string RewardContentsLabel = "Mission success brief";
	
	private void Start()
	{
		// Setting from equal to to makes each tween start and end on the same color, so a cleared
		// stage shows no color change.
		if(SaveLoadManager.isClearStage(StageSceneName))
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				TweenColor tcolor = transform.GetChild(i).GetComponent<TweenColor>();
				if(tcolor != null)
				{
					tcolor.from = tcolor.to;
				}
			}
		}
	}

	public void OnMouseUp()
	{
          // 지도 상의 적 함대에 지도 클릭시 전투화면으로 이전하는 로직.
		GameManager.SetNextScene(StageSceneName);
		GameManager.RewardResource = RewardResource;
		if(Localization.Exists(RewardContentsLabel))
		{
			GameManager.RewardContents = Localization.Get(RewardContentsLabel);
		}else{
			GameManager.RewardContents = RewardContentsLabel;
		}
		// RewardDetail gets the fleet level text as it stands, without a localization lookup.
		GameManager.RewardDetail = EnemyFleetLevelLabel;
		
		// Both flags start false so the new attempt counts as neither cleared nor failed until the
		// battle sets one of them.
		GameManager.IsMissionClear = false;
		GameManager.IsMissionFail = false;

        GameManager.AfterMissionFsmPrefab = AfterMissionFsmPrefab;

        // The brief is shown first and its label texts are written afterwards.
        MissionBrief.Instance.Show();
        
        MissionBrief.Instance.EnemyFleetLevelLabel.text = EnemyFleetLevelLabel;

        if (Localization.Exists(MainTitleLabel))
            MissionBrief.Instance.MainTitleLabel.text = Localization.Get(MainTitleLabel);
        else
            MissionBrief.Instance.MainTitleLabel.text = MainTitleLabel;

        if (Localization.Exists(MissionClassTitleLabel))
            MissionBrief.Instance.MissionClassTitleLabel.text = Localization.Get(MissionClassTitleLabel);
        else
            MissionBrief.Instance.MissionClassTitleLabel.text = MissionClassTitleLabel;

        if(Localization.Exists(ContentsLabel))
            MissionBrief.Instance.ContentsLabel.text = Localization.Get(ContentsLabel);
        else
            MissionBrief.Instance.ContentsLabel.text = ContentsLabel;
			
	}
}
