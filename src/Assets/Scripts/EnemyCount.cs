/*
 * After the attached camera renders, draws one red line in pixel coordinates from the bottom-left
 * corner of the screen to (10, 10). CreateMaterial builds a shared, hidden, blended line material
 * once and reuses it on later calls. Start and FixedUpdate are empty.
 */
using UnityEngine;


public class EnemyCount : MonoBehaviour
{


    public static Material lineMaterial = null;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {

    }

    void OnPostRender()
    {

        CreateMaterial();

        // PushMatrix and PopMatrix keep the pixel matrix set here from affecting other rendering.
        GL.PushMatrix();

        lineMaterial.SetPass(0);

        // Maps vertices to screen pixels with the origin at the bottom-left corner.
        GL.LoadPixelMatrix();

        // Draw lines
        GL.Begin(GL.LINES);
        GL.Color(new Color(1, 0, 0, 1));
        GL.Vertex(new Vector3(0, 0, 0));
        GL.Vertex(new Vector3(10, 10, 0));


        GL.End();
        GL.PopMatrix();
    }

    public static void CreateMaterial()
    {
        if (lineMaterial != null)
        {
            return;
        }

        // Unity has a built-in shader that is useful for drawing
        // simple colored things.
        lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
            "SubShader { Pass { " +
            "    Blend SrcAlpha OneMinusSrcAlpha " +
            "    ZWrite Off Cull Off Fog { Mode Off } " +
            "    BindChannels {" +
            "      Bind \"vertex\", vertex Bind \"color\", color }" +
            "} } }");
        // HideAndDontSave keeps the material out of the hierarchy and stops it being saved or
        // unloaded with scenes.
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
    }
}
