/*
 * Builds meshes through the level-building editors, checks their vertices, triangle indices and
 * UVs, and exports them as OBJ text and files. Quad is the shared four-vertex mesh for the editor
 * test and the export test. The export test points the static ObjExporter.TARGET_FOLDER at a
 * temporary directory before writing. It also swaps the current culture, restoring both folder
 * cleanup and culture before it returns.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The level-building tools: meshes built in code and exported as OBJ.</summary>
	public class ToolsTests
	{
		static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

		/// <summary>
		/// Vertices 0 and 1 form the left edge and 2 and 3 the right edge, so the UVs span 0..1 on
		/// both axes.
		/// </summary>
		static Mesh Quad()
		{
			var editor = new MeshEditor();
			editor.AddVertices(V(1, 0, 0), V(1, 1, 0), V(2, 0, 0), V(2, 1, 0));
			editor.AddUV(new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1));
			editor.MakePoly(0, 1, 2, 3);
			Mesh quad = editor.BuildMesh();
			quad.name = "Quad";
			return quad;
		}

		[Fact]
		public void MeshEditorBuildsAQuadAndHeightPlaneGeneratorAWall()
		{
			Mesh quad = Quad();
			Assert.Equal(new[] { V(1, 0, 0), V(1, 1, 0), V(2, 0, 0), V(2, 1, 0) }, quad.vertices);
			// MakePoly(0,1,2,3) splits the quad into (0,2,1) and (1,2,3), which share the edge
			// between vertices 1 and 2.
			Assert.Equal(new[] { 0, 2, 1, 1, 2, 3 }, quad.triangles);

			var wall = new HeightPlaneGenerator { height = 2f };
			wall.AddVertices(V(0, 0, 0));
			wall.AddVertices(V(4, 0, 0));
			wall.AddVertices(V(4, 0, 3));
			// Each base point yields a bottom vertex and a top vertex at y = height 2. Each pair
			// of neighbouring points yields one quad with the 0,2,1 / 1,2,3 pattern, shifted by 2
			// per point. The points are 4 and then 3 apart, so u runs 0, -4/2 = -2 and -7/2 =
			// -3.5.
			Mesh m = wall.BuildMesh();
			Assert.Equal(new[] { V(0, 0, 0), V(0, 2, 0), V(4, 0, 0), V(4, 2, 0), V(4, 0, 3), V(4, 2, 3) }, m.vertices);
			Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 2, 4, 3, 3, 4, 5 }, m.triangles);
			// u = -(length along the wall) * (uv height 1 / height 2); v is heightUV's min at the bottom, max at the top.
			Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(-2, 0), new Vector2(-2, 1), new Vector2(-3.5f, 0), new Vector2(-3.5f, 1) }, m.uv);
		}

		[Fact]
		public void ObjExporterWritesMirroredObjTextAndFile()
		{
			Mesh quad = Quad();
			string obj = ObjExporter.MeshToString(quad);
			// The OBJ flips the sign of every x, so the normal's zero x prints as -0. Indices are
			// 1-based, and each triangle is written in reverse order: (0,2,1) becomes 1,3,2 and is
			// written as f 3 1 2.
			Assert.Equal("g Quad\nv -1 0 0\nv -1 1 0\nv -2 0 0\nv -2 1 0\n\n" +
				"vn -0 0 1\nvn -0 0 1\nvn -0 0 1\nvn -0 0 1\n\nvt 0 0\nvt 0 1\nvt 1 0\nvt 1 1\n\n" +
				"usemtl none\nusemap none\nf 3/3/3 1/1/1 2/2/2\nf 3/3/3 2/2/2 4/4/4\n", obj);

			string folder = Directory.CreateTempSubdirectory("obj-export-").FullName;
			// TARGET_FOLDER is static, so it has to be set before MeshToFile uses it.
			ObjExporter.TARGET_FOLDER = folder + "/";
			ObjExporter.MeshToFile(quad);
			Assert.Equal(obj, File.ReadAllText(Path.Combine(folder, "Quad.obj")));

			// A MeshFilter's export is grouped under its object and names its renderer's material.
			var go = new GameObject("Wall", typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshFilter>().sharedMesh = quad;
			go.renderer.sharedMaterial = new Material { name = "Concrete" };
			// With a MeshFilter, the group line takes the GameObject's name and usemtl/usemap take
			// the renderer's material name. The rest of the text matches the plain mesh export.
			ObjExporter.MeshToFile(go.GetComponent<MeshFilter>(), "Wall.obj");
			Object.DestroyImmediate(go);
			Assert.Equal(obj.Replace("g Quad", "g Wall").Replace("none", "Concrete"), File.ReadAllText(Path.Combine(folder, "Wall.obj")));
			Directory.Delete(folder, true);

			// a machine that writes decimals with a comma still exports them with a point
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// de-DE formats decimals with a comma. The second argument scales positions, so x = 1
			// becomes -0.5, and the culture is put back even if the assertion fails.
			try { Assert.StartsWith("g Quad\nv -0.5 0 0\n", ObjExporter.MeshToString(quad, 0.5f)); }
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void ContinuousStripEndSectionStartsANewUnjoinedStrip()
		{
			var road = new ContinuousMeshEditor { width = 4f };
			road.Add(V(-2, 0, 0), V(2, 0, 0));
			road.Add(V(-2, 0, 4), V(2, 0, 4));
			road.EndSection();
			road.Add(V(-2, 0, 20), V(2, 0, 20));
			road.Add(V(-2, 0, 24), V(2, 0, 24));
			Mesh m = road.meshEditor.BuildMesh();
			// After EndSection no quad joins vertices 2,3 to 4,5, and the UVs restart at 0. uv[7]
			// has v = 4 along the road / width 4 = 1.
			Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 }, m.triangles);
			Assert.Equal(new Vector2(0, 0), m.uv[4]);
			Assert.Equal(new Vector2(1, 1), m.uv[7]);
		}

		[Fact]
		public void TheReadmesRoadBridgesBackToItsStartAndItsKerbsShadowStepsItsUVsByTheWidestGapPlusPadding()
		{
			var road = new ContinuousMeshEditor { width = 8f };
			road.Add(V(-4, 0, 0), V(4, 0, 0));
			road.Add(V(-4, 0, 10), V(4, 0, 10));
			road.Add(V(-4, 0, 20), V(4, 0, 20));
			road.Bridge();
			Mesh roadMesh = road.meshEditor.BuildMesh();
			// Bridge appends a copy of the first pair as vertices 6 and 7 and a closing quad 4,6,5
			// / 5,6,7.
			Assert.Equal(new[] { V(-4, 0, 0), V(4, 0, 0) }, new[] { roadMesh.vertices[6], roadMesh.vertices[7] });   // the loop closes on the first pair
			Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 2, 4, 3, 3, 4, 5, 4, 6, 5, 5, 6, 7 }, roadMesh.triangles);
			Assert.Equal(new Vector2(1, 5), roadMesh.uv[7]);   // 10 + 10 + 20 along the road over its width 8

			var kerb = new ContinuousHeightModelMeshEditor(
				new[] { V(0.25f, 0, 0), V(0.25f, 0.3f, 0) },
				new[] { V(-0.25f, 0, 0), V(-0.25f, 0.3f, 0) });
			kerb.Add(V(4, 0, 0), Vector3.right);
			kerb.Add(V(4, 0, 10), Vector3.right);
			kerb.LastCap();
			Mesh kerbShadow = kerb.shadowMeshEditor.meshEditor.BuildMesh();
			// LastCap is called before the shadow mesh is built. The profiles lie 0.25 - (-0.25) =
			// 0.5 apart, so the strip is 1.5 wide and v = 10 / 1.5, printed as the float
			// 6.6666665.
			string obj = ObjExporter.MeshToString(kerbShadow);
			// 10 along the line over a 1.5 wide strip (gap 0.5 + padding 1)
			Assert.Contains("vt 0 0\nvt 1 0\nvt 0 6.6666665\nvt 1 6.6666665\n", obj);
		}
	}
}
