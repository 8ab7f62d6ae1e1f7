using UnityEngine;

/// <summary>
/// Draws one strand as a strip of two vertices per point. The points are laid along the strand's
/// control points and bent by the current curl and frizz frames. Until the holder merges the
/// strands, the arrays belong to the strand's own mesh; afterwards they are the merged mesh's
/// shared arrays and the strand writes at indexOffset.
/// </summary>
public class CustomLineRenderer : MonoBehaviour {
	
	// A factor of 0.96 picks the last frame: (int) (0.96 * 25) = 24 at most.
	public const int kNumberOfCurlFrames = 25;
	
	public struct LinePoint {
		public Vector3 position;
	}
	
	public int vertexCount;
	public LinePoint[] m_Points;
	public Mesh m_Mesh;
	public int indexOffset;
	public Vector3[] vertices;
	public Color32[] colors;
	public Vector2[] uv;
	// Mirrors the curl and frizz, so neighbouring strands do not all bend the same way.
	public bool flipped;
	public float width;
	
	private Vector2[] controlPoints;
	// Per frame and point: x is how far along the strand the point sits (0..1), y its sideways
	// offset in strand lengths.
	private Vector2[][] curlFrames;
	private float[][] frizzFrames;
	private int curlFrame;
	private int frizzFrame;
	private Material material;
	
	/// <summary>
	/// Allocates the strand's own arrays (indexOffset 0) and its curl and frizz frames.
	/// </summary>
	public void Create(int numberOfPoints) {
		vertexCount = numberOfPoints;
		m_Points = new LinePoint[numberOfPoints];
		vertices = new Vector3[numberOfPoints * 2];
		colors = new Color32[numberOfPoints * 2];
		uv = new Vector2[numberOfPoints * 2];
		material = renderer.sharedMaterial;
		
		float[] frizzPattern = new float[numberOfPoints];
		for (int i = 0; i < numberOfPoints; i++) {
			float along = i / (float) (numberOfPoints - 1);
			uv[i * 2] = new Vector2(0, along);
			uv[i * 2 + 1] = new Vector2(1, along);
			frizzPattern[i] = Random.value * 2 - 1;
		}
		
		curlFrames = new Vector2[kNumberOfCurlFrames][];
		frizzFrames = new float[kNumberOfCurlFrames][];
		for (int f = 0; f < kNumberOfCurlFrames; f++) {
			float amount = f / (float) (kNumberOfCurlFrames - 1);
			curlFrames[f] = new Vector2[numberOfPoints];
			frizzFrames[f] = new float[numberOfPoints];
			for (int i = 0; i < numberOfPoints; i++) {
				float along = i / (float) (numberOfPoints - 1);
				// Three turns from a straight root to the tip. A full curl takes up 40% of the
				// strand, so curly hair looks shorter.
				float swing = Mathf.Sin(along * 3 * 2 * Mathf.PI) * Mathf.Min(1, along * 4);
				curlFrames[f][i] = new Vector2(along * (1 - 0.4f * amount), swing * 0.06f * amount);
				frizzFrames[f][i] = frizzPattern[i] * along * 0.05f * amount;
			}
		}
	}
	
	/// <summary>
	/// Gives the strand's own mesh the strip as it stands; the holder merges this mesh.
	/// </summary>
	public void BuildMesh() {
		m_Mesh = CreateMeshFromIndex(0);
		GetComponent<MeshFilter>().mesh = m_Mesh;
	}
	
	/// <summary>
	/// A new mesh holding the strip from point index to the tip, in the strand's space.
	/// </summary>
	public Mesh CreateMeshFromIndex(int index) {
		int count = vertexCount - index;
		Vector3[] pieceVertices = new Vector3[count * 2];
		Color32[] pieceColors = new Color32[count * 2];
		Vector2[] pieceUv = new Vector2[count * 2];
		Vector3[] normals = new Vector3[count * 2];
		System.Array.Copy(vertices, indexOffset + index * 2, pieceVertices, 0, count * 2);
		System.Array.Copy(colors, indexOffset + index * 2, pieceColors, 0, count * 2);
		System.Array.Copy(uv, indexOffset + index * 2, pieceUv, 0, count * 2);
		
		int[] triangles = new int[(count - 1) * 6];
		for (int i = 0; i < count * 2; i++) {
			normals[i] = Vector3.back;
		}
		for (int i = 0; i < count - 1; i++) {
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 2;
			triangles[i * 6 + 2] = i * 2 + 1;
			triangles[i * 6 + 3] = i * 2 + 1;
			triangles[i * 6 + 4] = i * 2 + 2;
			triangles[i * 6 + 5] = i * 2 + 3;
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = pieceVertices;
		mesh.normals = normals;
		mesh.colors32 = pieceColors;
		mesh.uv = pieceUv;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		return mesh;
	}
	
	/// <summary>
	/// A piece of strand that falls off, drawn with the hair's material and gone after the fall.
	/// </summary>
	public void DropPieceFromIndex(int index) {
		GameObject piece = new GameObject("HairCutoff");
		piece.transform.position = transform.position;
		piece.transform.rotation = transform.rotation;
		piece.AddComponent<MeshFilter>().mesh = CreateMeshFromIndex(index);
		piece.AddComponent<MeshRenderer>().sharedMaterial = material;
		
		Vector3[] path = new Vector3[2];
		path[0] = path[1] = piece.transform.position;
		path[1].y -= 2.8f;
		iTween.MoveTo(piece, iTween.Hash("path", path, "time", 0.8f, "easetype", "easeInQuad"));
		Destroy(piece, 0.8f);
	}
	
	/// <summary>
	/// Lays the points along the given control points; the array is kept for later frame changes.
	/// </summary>
	public void SetControlPoints(Vector2[] p) {
		controlPoints = p;
		LayPoints();
	}
	
	public void setCurlFrame(int frame) {
		curlFrame = frame;
		LayPoints();
	}
	
	/// <summary>
	/// Takes effect with the next curl frame or control points.
	/// </summary>
	public void setFrizzFrame(int frame) {
		frizzFrame = frame;
	}
	
	public void SetPointColor(int index, Color32 color) {
		colors[indexOffset + index * 2] = color;
		colors[indexOffset + index * 2 + 1] = color;
	}
	
	void LayPoints() {
		float length = 0;
		for (int i = 1; i < 4; i++) {
			length += Vector2.Distance(controlPoints[i - 1], controlPoints[i]);
		}
		float side = flipped ? -length : length;
		
		Vector2[] curl = curlFrames[curlFrame];
		float[] frizz = frizzFrames[frizzFrame];
		for (int i = 0; i < vertexCount; i++) {
			float along = curl[i].x;
			Vector2 tangent = PointOnStrand(along + 0.01f) - PointOnStrand(along - 0.01f);
			Vector2 normal = new Vector2(-tangent.y, tangent.x).normalized;
			m_Points[i].position = PointOnStrand(along) + normal * (curl[i].y + frizz[i]) * side;
		}
		
		// The strip narrows to 40% of the width at the tip.
		for (int i = 0; i < vertexCount; i++) {
			Vector3 direction = m_Points[Mathf.Min(i + 1, vertexCount - 1)].position - m_Points[Mathf.Max(i - 1, 0)].position;
			Vector3 offset = new Vector3(-direction.y, direction.x, 0).normalized * width * 0.5f * (1 - 0.6f * i / (vertexCount - 1));
			vertices[indexOffset + i * 2] = m_Points[i].position + offset;
			vertices[indexOffset + i * 2 + 1] = m_Points[i].position - offset;
		}
	}
	
	/// <summary>
	/// Catmull-Rom through the four control points, 0 at the root and 1 at the tip. Outside that
	/// range the ends are held.
	/// </summary>
	Vector2 PointOnStrand(float along) {
		float f = Mathf.Clamp01(along) * 3;
		int k = Mathf.Min((int) f, 2);
		float u = f - k;
		Vector2 b = controlPoints[k];
		Vector2 c = controlPoints[k + 1];
		Vector2 a = k > 0 ? controlPoints[k - 1] : 2 * b - c;
		Vector2 d = k < 2 ? controlPoints[k + 2] : 2 * c - b;
		return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * u * u + (3 * b - a - 3 * c + d) * u * u * u);
	}
}
