using System.IO;
using UnityEngine;

/// <summary>
/// The main scene's ground, kept as baked bytes (a vertex count, then x, y, z floats per vertex,
/// little-endian) and turned back into the mesh of its MeshFilter when the scene is made.
/// </summary>
public class UnitNodePos : MonoBehaviour
{
	public TextAsset meshBytes;
	public MeshFilter meshFilter;

	public void BuildBytesToMesh()
	{
		if (meshBytes == null || meshFilter == null)
		{
			return;
		}
		using (BinaryReader reader = new BinaryReader(new MemoryStream(meshBytes.bytes)))
		{
			int count = reader.ReadInt32();
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			for (int i = 0; i < count; i++)
			{
				Vector3 v = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				min = i == 0 ? v : Vector3.Min(min, v);
				max = i == 0 ? v : Vector3.Max(max, v);
			}
			Mesh mesh = new Mesh();
			mesh.name = meshBytes.name;
			mesh.bounds = new Bounds((min + max) * 0.5f, max - min);
			meshFilter.sharedMesh = mesh;
		}
	}
}
