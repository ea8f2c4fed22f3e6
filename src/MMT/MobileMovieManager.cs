/*
 * StreamingAssetsLinkAttribute carries a type and a label for marking inspector fields.
 * MobileMovieManager keeps a static Instance while it exists and, while enabled, sends a decode
 * event to the native rendering plugin after every frame.
 */
using UnityEngine;
using System.Collections;

namespace MMT
{
	public class StreamingAssetsLinkAttribute : PropertyAttribute
	{

		public StreamingAssetsLinkAttribute(System.Type a_type, string a_label)
		{
			this.LinkType = a_type;
			this.Label = a_label;
		}

		public System.Type LinkType { get; private set; }

		public string Label { get; private set; }
	}

    public class MobileMovieManager : MonoBehaviour {
		public static MobileMovieManager Instance;
			
		private void Awake()
		{
			Instance = this;
		}
		
		private void OnDestroy()
		{
			Instance = null;
		}

		private void OnEnable()
		{
			// The coroutine is started by name because StopCoroutine with a string only stops
			// coroutines that were started by that same string.
			StartCoroutine("DecodeCoroutine");
		}

		private void OnDisable()
		{
			StopCoroutine("DecodeCoroutine");
		}
		
		private IEnumerator DecodeCoroutine()
		{
			while(true)
			{
				yield return new WaitForEndOfFrame();
				GL.IssuePluginEvent((int)MMPEvent.DECODE);
			}
		}
	}
}
