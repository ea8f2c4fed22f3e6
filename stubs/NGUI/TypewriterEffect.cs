// Stand-in for NGUI's TypewriterEffect (NGUI is absent here): the label's whole text shows at once, so restarting does nothing.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public void ResetToBeginning() { }
}
