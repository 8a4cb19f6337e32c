/*
 * Start caches the mesh instance and its vertex array. Each Update then rewrites that array and
 * uploads it, recalculating normals and bounds. Perlin noise is sampled at each vertex's x and z,
 * scaled by wawesScale and shifted over time. border holds the vertex grid's column count (x) and
 * row count (y), not margin widths.
 */
using UnityEngine;

// Displaces the inner vertices of a mesh with animated Perlin noise,
// leaving the border vertices in place.

[AddComponentMenu("Scripts/FX/FXWave")]
[RequireComponent(typeof(MeshFilter))]
public class FXWave : MonoBehaviour
{
	#region Variables
	Vector3[] mBaseVercs;
	MeshFilter mMeshFilter;
	Mesh mMesh;

	public float scale = 2;
	public float speed = 0.7f;
	public Vector2 wawesScale = new Vector2(0.25f, 1.5f);
    public Vector2 border = Vector2.zero;
    #endregion

    #region Event methods
    void Start()
    {
        mMeshFilter = GetComponent<MeshFilter>();
        mMesh = mMeshFilter.mesh;
        mBaseVercs = mMesh.vertices;
    }

    void Update()
    {
		Vector3 v;
		float rndOffset = Time.time * speed + 0.1365143f;
		float rndOffset2 = Time.time * speed + 1.21688f;

		int c = mBaseVercs.Length;
        for (int i = 0; i < c; ++i)
        {
            v = mBaseVercs[i];
			// Row and column come from the vertex index; with border.x = 10, vertex 23 is row 2,
			// column 3.
			int iy = (int)(i / border.x);
			int ix = i - (int)(iy * border.x);

			if (iy == 0 || iy == border.y-1 || ix == 0 || ix == border.x-1)
			{
				continue;
			}

            // Only y is overwritten while x and z are read, so the cached array serves as both
            // source and output without drift.
            v.y = Mathf.PerlinNoise(rndOffset + v.x * wawesScale.x, rndOffset2 + v.z * wawesScale.y) * scale;
            mBaseVercs[i] = v;
        }

        mMesh.vertices = mBaseVercs;
        mMesh.RecalculateNormals();
        mMesh.RecalculateBounds();
    }
    #endregion Event methods
}
