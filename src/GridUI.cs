/*
 * Shows one grid cell's snapshot as a coloured tile with unit counts, total power and target
 * number; passing null resets the tile to dim gray with no text.
 */
using UnityEngine;

public class GridUI : MonoBehaviour {

    public SpriteRenderer SprRenderer;

    public TextMesh Info;
    public TextMesh Number;

    public void set(GridInfo info)
    {
        if (info == null)
        {
            Info.text = string.Empty;
            Number.text = string.Empty;
            SprRenderer.color = new Color(0.1f, 0.1f, 0.1f, 0.3f);
            return;
        }

        string playerInfo = "\nPlayer Count : " + info.PlayerCount;
        playerInfo += "\nPlayer TotalPower : " + info.PlayerTotalPower;
        string enemyInfo = "\nEnemy Count : " + info.EnemyCount;
        enemyInfo += "\nEnemy TotalPower : " + info.EnemyTotalPower;

		if( info.IsExistEnemyPlatform )
		{
			enemyInfo += "\nEnemy Platform is Exist!";
		}

        if (info.TargetOrder > 0)
        {
            Number.text = info.TargetOrder.ToString();
        }
        else
        {
            Number.text = string.Empty;
        }

        // Magenta marks cells holding both sides, blue marks player only and red marks enemy only;
        // when neither count is positive, the text and colour from the previous call stay.
        if (info.PlayerCount > 0 && info.EnemyCount > 0)
        {
            Info.text = playerInfo + "\n\n" + enemyInfo; 
            SprRenderer.color = new Color(1, 0.1f, 1, 0.85f);
        }
        else if (info.PlayerCount > 0)
        {
            Info.text = playerInfo;
            SprRenderer.color = new Color(0.1f, 0.1f, 1, 0.65f);
        }
        else if (info.EnemyCount > 0)
        {
            Info.text = enemyInfo;
            SprRenderer.color = new Color(1, 0.1f, 0.1f, 0.65f);
        }
        
    }
}
