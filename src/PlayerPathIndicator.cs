/// <summary>
/// Builds a flat ribbon mesh along a list of points and shows it through the mesh renderer, while
/// Reset only hides the renderer. Each segment between neighbouring points gets its own quad,
/// pushed sideways by width on both sides, with UVs that repeat the texture along the segment. Each
/// Set replaces and destroys the previous mesh.
/// </summary>
public class PlayerPathIndicator : UnityEngine.MonoBehaviour
{
	public UnityEngine.MeshRenderer MeshRenderer; 
	public UnityEngine.MeshFilter MeshFilter;
	public float width = 0.5f;
	private UnityEngine.Mesh builtMesh;

	public void Set(System.Collections.Generic.List<UnityEngine.Vector3> path)
	{
		// Fewer than two points form no segment, so the previous mesh and renderer state stay as
		// they were.
		if (path.Count < 2)
			return;
		
		int numVertices = path.Count * 4;
		int numTriangles = path.Count * 2;
		
		UnityEngine.Vector3[] vertices = new UnityEngine.Vector3[numVertices];
		UnityEngine.Vector2[] uvs = new UnityEngine.Vector2[numVertices];
		int[] triangles = new int[numTriangles * 3];

		for (int i = 0; i < path.Count - 1; ++i)
		{
			// Crossing the segment direction with up gives a horizontal sideways vector; for a
			// segment along +z it points along -x.
			UnityEngine.Vector3 cross = UnityEngine.Vector3.Cross(path[i + 1] - path[i], UnityEngine.Vector3.up);
			UnityEngine.Vector3 curWidth = cross.normalized * width;
			float length = (path[i + 1] - path[i]).magnitude;
			
			int vertexBaseIndex = i * 4;
			vertices[vertexBaseIndex] = path[i] + curWidth;
			vertices[vertexBaseIndex + 1] = path[i] - curWidth;
			vertices[vertexBaseIndex + 2] = path[i + 1] + curWidth;
			vertices[vertexBaseIndex + 3] = path[i + 1] - curWidth;
			
			UnityEngine.Vector2 uv0 = UnityEngine.Vector2.right; 
			// The texture repeats once per 2 * width of length: a 3-unit segment with width 0.5
			// gets Round(3 * 0.5 / 0.5) = 3 repeats.
			UnityEngine.Vector2 uv1 = UnityEngine.Vector2.up * UnityEngine.Mathf.Round(length * 0.5f / width);
			uvs[vertexBaseIndex] = UnityEngine.Vector2.zero;
			uvs[vertexBaseIndex + 1] = uv0;
			uvs[vertexBaseIndex + 2] = uv1;
			uvs[vertexBaseIndex + 3] = uv0 + uv1;
			
			int triIdx = i * 2 * 3;
			triangles[triIdx] = vertexBaseIndex;
			triangles[triIdx + 1] = vertexBaseIndex + 2;
			triangles[triIdx + 2] = vertexBaseIndex + 1;
			triangles[triIdx + 3] = vertexBaseIndex + 1;
			triangles[triIdx + 4] = vertexBaseIndex + 2;
			triangles[triIdx + 5] = vertexBaseIndex + 3;
		}
		
		if (this.builtMesh != null)
		{
			// The old mesh is destroyed before the new one is assigned, so repeated Set calls do
			// not pile up meshes.
			UnityEngine.Object.Destroy(this.builtMesh);
		}
		UnityEngine.Mesh mesh = new UnityEngine.Mesh();
		this.builtMesh = mesh;
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		this.MeshFilter.mesh = mesh;
		if (this.MeshRenderer != null)
		{
			this.MeshRenderer.enabled = true;
		}
	}
	
	public void Reset()
	{
		if (this.MeshRenderer != null)
		{
			MeshRenderer.enabled = false;
		}		
	}
}
