// Stand-in for MeshCombineUtility, the helper that CombineChildren calls: merges mesh instances,
// each placed by its matrix, into one mesh with the triangles of each instance's submesh.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshCombineUtility
{
	/// <summary>A struct, so that each copy keeps its own submesh index.</summary>
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>Strips are a drawing detail; the result is always a triangle list.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines.Where(c => c.mesh != null))
		{
			int offset = vertices.Count;
			vertices.AddRange(combine.mesh.vertices.Select(combine.transform.MultiplyPoint));
			triangles.AddRange(combine.mesh.GetTriangles(combine.subMeshIndex).Select(i => i + offset));
		}
		return new Mesh { name = "Combined mesh", vertices = vertices.ToArray(), triangles = triangles.ToArray() };
	}
}
