/*
 * Snapshots the scene hierarchy into a list that pairs each GameObject with its slash-separated
 * path from the root, so lookups are plain string comparisons. Update must run before Find, and
 * the list ignores later scene changes until Update runs again. FindAll builds its own fresh
 * snapshot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// GameObject を階層の親から名前で取得できます。
/// </summary>
public class GameObjectFinder {
	List<Info> _infors = new List<Info>();

	public GameObjectFinder Update(){
		_infors.Clear();
		GameObject go;
		// FindObjectsOfType returns only active objects, so inactive roots are skipped along with
		// their subtrees, while the true below still collects inactive children of active roots.
		foreach(GameObject root in GameObject.FindObjectsOfType<GameObject>()){
			if(root.transform.parent == null){
				_infors.Add(new Info(root));
				foreach(Transform t in root.GetComponentsInChildren<Transform>(true)){
					go = t.gameObject;
					// GetComponentsInChildren includes the root's own Transform, which has already
					// been added.
					if(go != root)
						_infors.Add(new Info(go));
				}
			}
		}

		return this;
	}

	/// <summary>
	/// パスからGameObjectを取得します。名前でスラッシュ区切り。
	/// </summary>
	public GameObject Find(string path){
		// Returns the first match; same-named siblings share a path, so only the earliest stored
		// one can be reached.
		foreach(Info e in _infors){
			if(e.path == path)
				return e.gameObject;
		}
		return null;
	}
	/// <summary>
	/// パスからコンポーネントを取得します。名前でスラッシュ区切り。
	/// </summary>
	public T Find<T>(string path) where T : Component{
		GameObject go = Find(path);
		if(go == null)
			return null;
		return go.GetComponent<T>();
	}

	/// <summary>
	/// シーン内から指定した型のコンポーネントすべてを取得します。
	/// </summary>
	public static T[] FindAll<T>() where T : Component{
		GameObjectFinder finder = new GameObjectFinder().Update();
		List<T> _list = new List<T>();
		T c;
		foreach(Info e in finder._infors){
			if((c = e.gameObject.GetComponent<T>()) != null){
				_list.Add(c);
			}
		}
		return _list.ToArray();
	}

	/// <summary>
	/// Find対象から外します。
	/// </summary>
	private void Remove(string path){
		for(int i=0; i<_infors.Count; i++){
			// i-- makes the loop re-examine the index that the following element shifted into.
			if(_infors[i].path == path)
				_infors.RemoveAt(i--);
		}
	}

	public static string GetPath(GameObject gameObject){
		return GetPath(gameObject.transform);
	}
	public static string GetPath(Transform transform){
		string path = null;
		StringBuilder sb = new StringBuilder();
		// Walks upward, prepending each parent's name: Leaf, then Mid/Leaf, then Root/Mid/Leaf.
		do{
			path = path == null ? transform.name :
				StringBuilderTool.Empty(sb).Append(transform.name).Append('/').Append(path).ToString();
			transform = transform.parent;
		}while(transform != null);
		return path;
	}

	class Info{
		public GameObject gameObject;
		public string path;

		public Info(GameObject gameObject){
			this.gameObject = gameObject;
			this.path = GameObjectFinder.GetPath(gameObject);
		}
	}
}
