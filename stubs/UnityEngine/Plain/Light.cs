// Stand-in for UnityEngine's Light (the engine is absent here): keeps its colour and intensity and lights nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
	}
}
