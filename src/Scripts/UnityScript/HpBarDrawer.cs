/*
 * Draws every unit's bars with immediate-mode GL after the attached camera renders. For each entry
 * in GameManager.UnitValueList that can show a bar, the first pass fills quads stacked downward
 * from the unit position plus HPBarPos: shield, then health, then energy, each only if its maximum
 * is above 0. The second pass draws a line from the unit to that anchor and outlines each bar at
 * its maximum width. Widths are points * 0.01 * BarWidthPer100, so 100 points span BarWidthPer100
 * world units.
 */
using UnityEngine;

public class HpBarDrawer : MonoBehaviour
{
    /// <summary>
    /// One material shared by all copies, created on first use.
    /// </summary>
    public static Material mLineMaterial;

	public float BarHeight = 0.1f;

	public float BarGap = 0.02f;

	public float BarWidthPer100 = 0.2f;

	/// <summary>
	/// Color used for the bar outlines.
	/// </summary>
	private static Color mTransparentWhite = new Color(1, 1, 1, 0.5f);

	public static void addLine(Vector3 startPosition, Vector3 endPosition, Color color)
	{
	}

    /// <summary>
    /// Unity calls OnPostRender only on scripts attached to a camera, after that camera has
    /// rendered.
    /// </summary>
    void OnPostRender()
    {
        CreateMaterial();

        // PushMatrix and the matching PopMatrix restore the GL matrices, so other drawing code is
        // unaffected.
        GL.PushMatrix();
        mLineMaterial.SetPass(0);
		
		int count = GameManager.UnitValueList.Count;
		
        GL.Begin(GL.QUADS);
		for(int i = 0; i < count; i++)
		{
			UnitValue unit = GameManager.UnitValueList[i];
			if(unit == null || !unit.canShowHPBar() || unit.transform == null)
			{
				continue;
			}
			// Offset grows only for bars that are drawn, so a missing bar leaves no gap.
			float offset = 0;
			
			Vector3 pos = unit.transform.position + unit.HPBarPos;


			float value = 0;
			if(unit.MaxShieldPoint > 0)
			{
				// Example: 150 shield points with BarWidthPer100 0.2 give a width of 0.3. Unlike
				// health, shield is not clamped.
				value = unit.ShieldPoint * 0.01f * BarWidthPer100;
				GL.Color(unit.ShieldGageFillColor);
				
				GL.Vertex3(pos.x, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset - BarHeight, 0);
				GL.Vertex3(pos.x, pos.y - offset - BarHeight, 0);
				
				// The next bar starts BarHeight + BarGap lower, which is 0.12 with the defaults.
				offset += BarHeight + BarGap;
			}

			if(unit.MaxHealthPoint > 0)
			{
                float healthValue = unit.HealthPoint;

                // Health is clamped to the range 0 to max, so its fill never runs backward or past
                // its outline.
                if (unit.HealthPoint < 0)
                {
                    healthValue = 0;
                }else if(unit.HealthPoint > unit.MaxHealthPoint)
                {
                    healthValue = unit.MaxHealthPoint;
                }

                value = healthValue * 0.01f * BarWidthPer100;
                

				GL.Color(unit.HPBarFillColor);
				GL.Vertex3(pos.x, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset - BarHeight, 0);
				GL.Vertex3(pos.x, pos.y - offset - BarHeight, 0);
				
				offset += BarHeight + BarGap;
			}
			if(unit.MaxEnergyPoint > 0)
			{
				// Energy is used without clamping.
				value = unit.EnergyPoint * 0.01f * BarWidthPer100;
				GL.Color(unit.EnergyGageFillColor);
				GL.Vertex3(pos.x, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset, 0);
				GL.Vertex3(pos.x + value, pos.y - offset - BarHeight, 0);
				GL.Vertex3(pos.x, pos.y - offset - BarHeight, 0);
			}
		}
		// In QUADS mode, each group of four vertices is one rectangle.
		GL.End();

        //-LINE START-
        GL.Begin(GL.LINES);

        for (int i = 0; i < count; i++)
        {
			UnitValue unit = GameManager.UnitValueList[i];
			if(unit == null || !unit.canShowHPBar() || unit.transform == null)
			{
				continue;
			}
			Vector3 pos = unit.transform.position + unit.HPBarPos;

            //----------------------LINE P1
			if(unit.unit.IsCombat)
			{
				// The connector line is drawn in a different color while the unit is in combat.
				GL.Color(unit.HPBarLineColorInCombat);
			}else{
				GL.Color(unit.HPBarLineColor);
			}
            // The connector runs from the unit's center to the bar's top-left corner.
            GL.Vertex(unit.transform.position);
			GL.Vertex(pos);

            //----------------------LINE P3

            GL.Color(mTransparentWhite);

            float width = 0;
            float LineStartPointX = pos.x;
            float LineEndPointX = 0;

			float LineStartPointY = pos.y;
			// Bottom edge of the current outline box.
			float BoxEndPointY = pos.y - BarHeight;
			
			if(unit.MaxShieldPoint > 0)
			{
            	// Outlines use the maximum and fills use the current value, so the filled share
            	// shows the fraction left; for example, a max of 200 with 50 health gives an
            	// outline of 0.4 and a fill of 0.1.
            	width = unit.MaxShieldPoint * 0.01f * BarWidthPer100;
            	LineEndPointX = LineStartPointX + width;
            
				
				// LINES mode takes vertex pairs; these four pairs are the top, right, bottom and
				// left edges.
				GL.Vertex3(LineStartPointX, LineStartPointY, 0);
            	GL.Vertex3(LineEndPointX, LineStartPointY, 0);

            	GL.Vertex3(LineEndPointX, LineStartPointY, 0);
            	GL.Vertex3(LineEndPointX, BoxEndPointY, 0);

            	GL.Vertex3(LineEndPointX, BoxEndPointY, 0);
            	GL.Vertex3(LineStartPointX, BoxEndPointY, 0);

            	GL.Vertex3(LineStartPointX, BoxEndPointY, 0);
            	GL.Vertex3(LineStartPointX, LineStartPointY, 0);

				// Steps down by the same amount as the fill offset, so each outline stays on its
				// fill.
				LineStartPointY -= BarHeight + BarGap;
				BoxEndPointY -= BarHeight + BarGap;
			}

			if(unit.MaxHealthPoint > 0)
			{
	            width = unit.MaxHealthPoint * 0.01f * BarWidthPer100;
	            LineEndPointX = LineStartPointX + width;
	            
				
				GL.Vertex3(LineStartPointX, LineStartPointY, 0);
	            GL.Vertex3(LineEndPointX, LineStartPointY, 0);

	            GL.Vertex3(LineEndPointX, LineStartPointY, 0);
	            GL.Vertex3(LineEndPointX, BoxEndPointY, 0);

	            GL.Vertex3(LineEndPointX, BoxEndPointY, 0);
	            GL.Vertex3(LineStartPointX, BoxEndPointY, 0);

	            GL.Vertex3(LineStartPointX, BoxEndPointY, 0);
	            GL.Vertex3(LineStartPointX, LineStartPointY, 0);

				LineStartPointY -= BarHeight + BarGap;
            	BoxEndPointY -= BarHeight + BarGap;
			}

			if(unit.MaxEnergyPoint > 0)
			{
				width = unit.MaxEnergyPoint * 0.01f * BarWidthPer100;
				LineEndPointX = LineStartPointX + width;
				
				GL.Vertex3(LineStartPointX, LineStartPointY, 0);
				GL.Vertex3(LineEndPointX, LineStartPointY, 0);
				
				GL.Vertex3(LineEndPointX, LineStartPointY, 0);
				GL.Vertex3(LineEndPointX, BoxEndPointY, 0);
				
				GL.Vertex3(LineEndPointX, BoxEndPointY, 0);
				GL.Vertex3(LineStartPointX, BoxEndPointY, 0);
				
				GL.Vertex3(LineStartPointX, BoxEndPointY, 0);
				GL.Vertex3(LineStartPointX, LineStartPointY, 0);
			}
		}
        GL.End();
        //-LINE END-

        GL.PopMatrix();
    }

    /// <summary>
    /// Only the first call creates the material, using a built-in shader found by name.
    /// </summary>
    public static void CreateMaterial()
    {
        if (mLineMaterial != null)
            return;

        // Unity has a built-in shader that is useful for drawing simple colored things
        mLineMaterial = new Material(Shader.Find("Lines/Colored Blended"));
    }
}
