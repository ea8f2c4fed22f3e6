/*
 * Serialises a mesh into Wavefront OBJ text and writes it under TARGET_FOLDER. Positions and
 * normals have x negated to convert Unity's left-handed space to OBJ's right-handed one, and each
 * face swaps its first two corners so the winding still faces outward after the mirror. Indices
 * gain one because OBJ counts from 1, and each corner uses one index for position, UV and normal
 * alike, so those arrays are expected to line up.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

public class ObjExporter {
	public static string TARGET_FOLDER = "Exported/";
	
	public static string MeshToString(MeshFilter mf, float scale = 1f) {
		Mesh mesh = mf.mesh;
		Material[] mats = mf.renderer.sharedMaterials;
		var sb = new System.Text.StringBuilder();
		sb.Append("g ").Append(mf.name).Append("\n");
		foreach (var v in mesh.vertices) {
			// InvariantCulture keeps a dot as the decimal separator whatever the system locale is.
			sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n", -v.x * scale, v.y * scale, v.z * scale));
		}
		sb.Append("\n");
		foreach (var n in mesh.normals) {
			sb.Append(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}\n", -n.x, n.y, n.z));
		}
		sb.Append("\n");
		foreach (Vector3 v in mesh.uv) {
			sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", v.x, v.y));
		}
		for (int material = 0; material < mesh.subMeshCount; material++) {
			sb.Append("\n");
			// Needs at least as many shared materials as submeshes, since each submesh opens its
			// own usemtl block indexed into mats.
			sb.Append("usemtl ").Append(mats[material].name).Append("\n");
			sb.Append("usemap ").Append(mats[material].name).Append("\n");

			int[] triangles = mesh.GetTriangles(material);
			for (int i = 0; i < triangles.Length; i += 3) {
				// Triangle (0,1,2) is written as f 2/2/2 1/1/1 3/3/3.
				sb.Append(string.Format("f {1}/{1}/{1} {0}/{0}/{0} {2}/{2}/{2}\n", 
				                        triangles[i] + 1, triangles[i + 1] + 1, triangles[i + 2] + 1));
			}
		}
		return sb.ToString();
	}
	/// <summary>
	/// Writes the same layout for a bare Mesh: one group under the material name none, with faces
	/// from all submeshes combined through mesh.triangles.
	/// </summary>
	public static string MeshToString(Mesh mesh, float scale = 1f){
		string mat = "none";

		var sb = new System.Text.StringBuilder();
		sb.Append("g ").Append(mesh.name).Append("\n");
		foreach (var v in mesh.vertices) {
			sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n", -v.x * scale, v.y * scale, v.z * scale));
		}
		sb.Append("\n");
		foreach (var n in mesh.normals) {
			sb.Append(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}\n", -n.x, n.y, n.z));
		}
		sb.Append("\n");
		foreach (Vector3 v in mesh.uv) {
			sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", v.x, v.y));
		}

		sb.Append("\n");
		sb.Append("usemtl ").Append(mat).Append("\n");
		sb.Append("usemap ").Append(mat).Append("\n");
		
		int[] triangles = mesh.triangles;
		for (int i = 0; i < triangles.Length; i += 3) {
			sb.Append(string.Format("f {1}/{1}/{1} {0}/{0}/{0} {2}/{2}/{2}\n", 
			                        triangles[i] + 1, triangles[i + 1] + 1, triangles[i + 2] + 1));
		}
		return sb.ToString();
	}

	public static void MeshToFile(MeshFilter mf, string filename, float scale = 1f) {
		// The path is relative to the process working directory, and StreamWriter throws if the
		// folder does not exist.
		using (StreamWriter sw = new StreamWriter(TARGET_FOLDER + filename)) {
			sw.Write(MeshToString(mf, scale));
		}
	}
	public static void MeshToFile(Mesh mesh, float scale = 1f){
		using (StreamWriter sw = new StreamWriter(TARGET_FOLDER + mesh.name + ".obj")) {
			sw.Write(MeshToString(mesh, scale));
		}
	}

	public static void CleanTargetFolder(){
		string[] files = Directory.GetFiles(TARGET_FOLDER);
		foreach(string file in files){
			// Attributes are reset first so that read-only files can be deleted; subfolders are
			// left untouched.
			File.SetAttributes(file, FileAttributes.Normal);
			File.Delete(file);
		}
	}
}
