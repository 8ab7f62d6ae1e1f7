/*
 * Combines several meshes into one skinned mesh on this object. Each source's transform becomes a
 * bone carrying all of that source's vertices at full weight. create sizes the combined arrays
 * from the sources and copies vertices, colours, UVs and re-indexed triangles into them. It then
 * hides the source renderers and attaches a SkinnedMeshRenderer for the result. Moving a source
 * transform afterwards moves its part of the combined mesh.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {

	public MeshFilter[] meshFilters;
	public Material material;

	public SkinnedMeshRenderer create () { 
		// An empty array is filled from the MeshFilters on this object and its children.
		if (meshFilters.Length == 0) { 
			Component[] meshFiltersComponents = GetComponentsInChildren(typeof(MeshFilter)); 
			meshFilters = new MeshFilter[meshFiltersComponents.Length];
			int i = 0;
			foreach (Component filter in meshFiltersComponents) { 
				meshFilters[i++] = (MeshFilter)filter;
			} 
		}		
		int numVertices = 0; 
		int numNormals = 0;
		int numFaces = 0;
		int numUvs = 0;
		foreach (MeshFilter filter in meshFilters) { 
			numVertices += filter.mesh.vertices.Length;
			numNormals += filter.mesh.normals.Length;
			numFaces += filter.mesh.triangles.Length;
			numUvs += filter.mesh.uv.Length;
			// When no material is assigned, the first source's material is taken, and every part
			// is drawn with that one material.
			if(material == null)
			{
				material = filter.gameObject.renderer.material;
			}
		} 
		Vector3[] vertices = new Vector3[numVertices]; 
		Vector3[] normals = new Vector3[numNormals];
		Transform[] transforms = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[numVertices];
		int[] triangles = new int[numFaces];
		Vector2[] uvs = new Vector2[numUvs];
		// Sized per vertex; vertices of meshes without colours keep the default zero entries.
		Color32[] colors = new Color32[numVertices];
		int v=0,n=0,t=0,u=0,tr = 0, c = 0; 
		foreach (MeshFilter filter in meshFilters) { 
			foreach (int i in filter.mesh.triangles) {
				// Indices are offset by the vertices already copied: if the first mesh has 4
				// vertices, the second mesh's index 0 becomes 4.
				triangles[t++] = i + v;
			}
			transforms[tr] = filter.transform;
			// An identity bind pose uses each vertex as it is in its source's local space, with
			// that bone's transform applied.
			bindPoses[tr] = Matrix4x4.identity;
			// A mesh's colours start at its first vertex, even after meshes without colours.
			c = v;
			foreach (Vector3 vertex in filter.mesh.vertices) {
				boneWeights[v].weight0 = 1;
				boneWeights[v].boneIndex0 = tr;
				vertices[v++] = vertex;
			} 
			foreach (Color32 color in filter.mesh.colors32){
				colors[c++] = color;
			}
			foreach (Vector3 normal in filter.mesh.normals) {
				normals[n++] = normal;
			} 
			foreach (Vector2 uv in filter.mesh.uv) {
				uvs[u++] = uv;
			} 
			++tr;
			MeshRenderer r = (MeshRenderer)filter.gameObject.GetComponent(typeof(MeshRenderer));
			if(r)
			{
				// Source renderers are disabled so no part is drawn twice.
				r.enabled = false;
			}
		}
		Mesh combinedMesh = new Mesh();
		combinedMesh.name = gameObject.name;
		combinedMesh.vertices = vertices; 
		combinedMesh.boneWeights = boneWeights;
		combinedMesh.uv = uvs;
		combinedMesh.triangles = triangles;
		combinedMesh.bindposes = bindPoses;
		combinedMesh.colors32 = colors;
		combinedMesh.RecalculateBounds();
		// Normals are computed from the combined triangles.
		combinedMesh.RecalculateNormals ();
		combinedMesh.Optimize ();
		
		SkinnedMeshRenderer r2 = (SkinnedMeshRenderer) gameObject.AddComponent(typeof(SkinnedMeshRenderer));
		r2.updateWhenOffscreen = true;
		r2.sharedMaterial = material;
		// One bone per vertex matches the single full-weight bone given each vertex.
		r2.quality = SkinQuality.Bone1;
		r2.castShadows = false;
		r2.receiveShadows = false;
		r2.sharedMesh = combinedMesh;
		r2.bones = transforms;
		// After this meshFilters is null, so a later call needs a new array assigned first.
		meshFilters = null;
		return r2;
	}
	
	/// <summary>
	/// Removes the MeshFilter on this same object when it is destroyed.
	/// </summary>
	void OnDestroy () {
		MeshFilter filter = gameObject.GetComponent<MeshFilter> ();
		GameObject.Destroy (filter);
	}
}
