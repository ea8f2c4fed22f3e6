// Stand-in for UnityEngine's Material and Shader (the engine is absent here): they keep their colour, texture and shader and draw nothing.
namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;

		public Material() { }
		/// <summary>A copy of another material's settings.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}
}
