/*
 * Holds spline control points and vector-graphics fields, also running in edit mode; Update calls
 * Start each frame while m_Scene is null.
 */
using UnityEngine;
using Unity.VectorGraphics;

[ExecuteInEditMode]

public class ZSpline : MonoBehaviour
{
   public Transform[] controlPoints;

    private Scene m_Scene;
    private Shape m_Path;
    private VectorUtils.TessellationOptions m_Options;
    private Mesh m_Mesh;

    void Start()
    {
    }

  
    void Update()
    {
         if (m_Scene == null)
            Start();
    }
}
