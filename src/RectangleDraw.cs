/*
 * Builds a flat quad mesh the size of the object's BoxCollider2D at startup. It draws that area
 * with the default sprite shader at the sorting order set in m_SortingOrder.
 */
using UnityEngine;

public class RectangleDraw : MonoBehaviour
{

    BoxCollider2D m_Collider;
    MeshFilter m_MeshFilter;
    public int m_SortingOrder;
    // Use this for initialization
    void Start()
    {
        DrawObject();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void DrawObject()
    {
        m_Collider = GetComponent<BoxCollider2D>();
        MeshRenderer mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
        mMeshRenderer.material = new Material(Shader.Find("Sprites/Default"));
        m_MeshFilter = gameObject.AddComponent<MeshFilter>();
        // Half extents centre the quad on the object. A 2 by 1 collider gives corners (-1, 0.5),
        // (-1, -0.5), (1, -0.5) and (1, 0.5), in that order.
        float fW = m_Collider.size.x / 2;
        float fH = m_Collider.size.y / 2;
        Mesh mMesh = new Mesh();
        Vector2[] arrPoint = new Vector2[4] { new Vector2(-fW, fH), new Vector2(-fW, -fH), new Vector2(fW, -fH), new Vector2(fW, fH) };
        Vector3[] arrVertices = new Vector3[4];
        Vector2[] arrUV = new Vector2[4];
        for (int i = 0; i < arrPoint.Length; ++i)
        {
            arrVertices[i] = new Vector3(arrPoint[i].x, arrPoint[i].y, 0);
            arrUV[i] = new Vector3(arrPoint[i].x, arrPoint[i].y, 0);
        }

        // The two triangles share the diagonal from vertex 1 to vertex 3: top-left, bottom-left,
        // top-right, then top-right, bottom-left, bottom-right.
        int[] arrTriangles = new int[6] { 0, 1, 3, 3, 1, 2 };
        mMesh.vertices = arrVertices;
        mMesh.uv = arrUV;
        mMesh.triangles = arrTriangles;
        mMesh.RecalculateNormals();
        mMesh.RecalculateBounds();
        mMesh.name = "MyMesh";
        m_MeshFilter.mesh = mMesh;
        mMeshRenderer.sortingOrder = m_SortingOrder;
    }
}
