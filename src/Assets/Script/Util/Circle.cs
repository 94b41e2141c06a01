/*
 * Draws an ellipse with a local-space LineRenderer whose width follows the main camera's
 * orthographic size.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Circle : MonoBehaviour {

    public int segments;
    public float xradius;
    public float yradius;
    protected LineRenderer line;
    public Color LineColor = new Color(1,0,0,0.4f);
    public float lineWidth = 0.003f;

    public virtual void Start()
    {
        if(segments <= 0)
        {
            // Without a set count, uses xradius + yradius segments but never fewer than 14.
            segments = Mathf.Max((int)((xradius + yradius) * 1f), 14);
        }
        line = gameObject.GetComponent<LineRenderer>();
        if(line == null)
        {
            line = gameObject.AddComponent<LineRenderer>();
        }
        // One extra vertex lets the last point land on the first and close the loop.
        line.SetVertexCount(segments + 1);
        line.useWorldSpace = false;
        CreatePoints();
        transform.GetComponent<Renderer>().material.SetColor("_Color", LineColor);

        GetComponent<Renderer>().receiveShadows = false;
        GetComponent<Renderer>().castShadows = false;
    }

    void CreatePoints()
    {
        float x,y;
        float z = 0f;
        // Points start 20 degrees round from the +y axis and step 360/segments degrees, e.g. about
        // 25.7 with 14 segments.
        float angle = 20f;
        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xradius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yradius;
            line.SetPosition(i, new Vector3(x, y, z));
            angle += (360f / segments);
            
        }
    }

    void FixedUpdate()
    {
        if(Camera.main == null)
        {
            return;
        }
        // Width scales with the zoom, e.g. size 10 gives 0.03 with the default lineWidth.
        float tWidth = Camera.main.orthographicSize * lineWidth;
        line.SetWidth(tWidth, tWidth);
    }

}
