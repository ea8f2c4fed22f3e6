using UnityEngine;


//! 게임 오브젝트 데이터 클래스
public class GameObjectData : MonoBehaviour
{
	[Tooltip("이름")]
	public string name;

	[Tooltip("모델")]
	public GameObject model;

	[Tooltip("모델 LOD1")]
	public GameObject modelLOD1;

	[Tooltip("모델 LOD2")]
	public GameObject modelLOD2;


	[Tooltip("프리팹")]
	public GameObject prefab;


	[Tooltip("프리샷 스프라이트 이름")]
	public string preshotSpriteName;


	[Tooltip("클래스")]
	public string class_;

	[Tooltip("회사 이름")]
	public string companyName;

	[Tooltip("년식")]
	public int year;

	[Tooltip("모델 이름")]
	public string modelName;

	[Tooltip("색 이름")]
	public string colorName;

	[Tooltip("설명1")]
	[Multiline]
	public string contents1;

	[Tooltip("설명2")]
	[Multiline]
	public string contents2;


	[Tooltip("새로운 제품")]
	public bool newProduct;

	[Tooltip("히트 제품")]
	public bool hitProduct;

	[Tooltip("광고")]
	public bool advertise;


	[Tooltip("현금 가격")]
	public float cash;


	[Tooltip("코인 가격")]
	public int coin;


	[Tooltip("오일 가격")]
	public int oil;


	[Tooltip("무료")]
	public bool free;


	[Tooltip("플랫폼")]
	public Platform platform = Platform.All;


	[Tooltip("ID")]
	public int ID = -1;


	[Tooltip("레벨")]
	public int level = 1;



	/// <summary>
	/// 전체 이름
	/// </summary>
	///
	/// <value>
	/// 전체 이름
	/// </value>
	public string fullName
	{
		get
		{
			// The builder is shared, so it must be emptied first, or it will still hold text from
			// the previous call.
			StringBuilderTool.Empty();


			// 회사 이름이 존재할 때
			if(string.IsNullOrEmpty(this.companyName) == false)
			{
				StringBuilderTool.sb.Append(this.companyName); // 회사 이름
			}

			// 년식이 존재할 때
			if(this.year != 0)
			{
				// 스트링 빌드 길이가 0보다 클 때
				if(StringBuilderTool.sb.Length > 0)
				{
					StringBuilderTool.sb.Append(' '); // 공간
				}

				StringBuilderTool.sb.Append(this.year); // 년식
			}

			// 모델 이름이 존재할 때
			if(string.IsNullOrEmpty(this.modelName) == false)
			{
				// 스트링 빌드 길이가 0보다 클 때
				if(StringBuilderTool.sb.Length > 0)
				{
					StringBuilderTool.sb.Append(' '); // 공간
				}

				StringBuilderTool.sb.Append(this.modelName); // 모델 이름
			}

			// 색 이름이 존재할 때
			if(string.IsNullOrEmpty(this.colorName) == false)
			{
				// 스트링 빌드 길이가 0보다 클 때
				if(StringBuilderTool.sb.Length > 0)
				{
					StringBuilderTool.sb.Append(' '); // 공간
				}

				StringBuilderTool.sb.Append(this.colorName); // 색 이름
			}


			// If every part is empty, the result is an empty string rather than null.
			return StringBuilderTool.sb.ToString(); // 문자열 반환
		}
	}

	/// <summary>
	/// 회사, 모델 이름
	/// </summary>
	///
	/// <value>
	/// 회사, 모델 이름
	/// </value>
	public string companyModelName
	{
		// This builds the same output as fullName except that colorName is left out.
		get
		{
			StringBuilderTool.Empty();


			// 회사 이름이 존재할 때
			if(string.IsNullOrEmpty(this.companyName) == false)
			{
				StringBuilderTool.sb.Append(this.companyName); // 회사 이름
			}

			// 년식이 존재할 때
			if(this.year != 0)
			{
				// 스트링 빌드 길이가 0보다 클 때
				if(StringBuilderTool.sb.Length > 0)
				{
					StringBuilderTool.sb.Append(' '); // 공간
				}

				StringBuilderTool.sb.Append(this.year); // 년식
			}

			// 모델 이름이 존재할 때
			if(string.IsNullOrEmpty(this.modelName) == false)
			{
				// 스트링 빌드 길이가 0보다 클 때
				if(StringBuilderTool.sb.Length > 0)
				{
					StringBuilderTool.sb.Append(' '); // 공간
				}

				StringBuilderTool.sb.Append(this.modelName); // 모델 이름
			}


			return StringBuilderTool.sb.ToString(); // 문자열 반환
		}
	}
}
