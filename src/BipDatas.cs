/*
 * Keeps a named set of bone motions inside a loaded asset, so a motion can be added, replaced or
 * looked up by its name.
 */
using UnityEngine;

public class BipDatas : EasyScriptableObject< BipDatas >{

	public static readonly string ASSET_PATH = "Prefab/Tool/BipDatas";
	
	/// <summary>
	/// Set by the static initializer when the type is first used, loading the asset at ASSET_PATH.
	/// </summary>
	public static BipDatas instance = LoadAsset(ASSET_PATH);
	
	public BipManager.BipMotion[] bipMotions;

	public void AddMotion( BipManager.BipMotion motion ){
		
		// The first entry with the same name is dropped and the new motion is appended, so a
		// replaced motion moves to the end.
		System.Collections.Generic.List< BipManager.BipMotion > datas = new System.Collections.Generic.List< BipManager.BipMotion >( bipMotions );
		for( int i = 0, max = bipMotions.Length; i < max; ++i ){
			
			if( motion.name == bipMotions[i].name )
			{
				datas.RemoveAt( i );
				break;
			}
		}
		
		datas.Add( motion );
		bipMotions = datas.ToArray();
	}

	public BipManager.BipMotion GetMotion( string name ){
		
		for( int i = 0, max = bipMotions.Length; i < max; ++i ){
			
			if( name == bipMotions[i].name ){
				return bipMotions[i];
			}
		}
		
		// Null when no stored motion has this name.
		return null;
	}
}
