using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 컨트롤러 다이어그램
/// ###########################################################
/// AudioController
/// - instance(싱글톤)
/// - DEFAULT_POOL_SIZE   기본 오디오 오브젝트 풀 사이즈
/// - DEFAULT_POOL_BLOCK_SIZE  블록 추가 시 재 할당 크기
/// 
/// - _pools      오브젝트의 풀
/// - _poolCount    풀의 크기
/// 
/// - categorys    카테고리 리스트
/// - items      아이템 리스트
/// - itemCount    아이템 개수
/// 
/// 
/// AudioObject
/// - pitch, volume 조절 가능 (사운드 성격에 맞게)
/// - fadeIn 효과 있음.
/// - 사운드 상태별 functor 가짐. (_updateAction의 따라 Fadein, Fadeout 처리함)
/// - 매 프레임 마다 볼륨을 검사하여 0 이하가 되면 알아서 반납함. (폴링 방식)
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController> {
  public static readonly string ASSET_PATH  = "Prefab/Manager/AudioController";
  public static readonly int  DEFAULT_POOL_SIZE = 30;
  public static int       DEFAULT_POOL_BLOCK_SIZE = 5;

  private static AudioController _instance;

  public static AudioController instance
  {
    get {
      if (_instance == null)
      {
        _instance = NewInstance (ASSET_PATH, true);
      }

      return _instance;
    }
  }

  /// <summary>
  /// 베이스가 될 오디오 오브젝트 프리팹
  /// </summary>
  public AudioObject    baseAudioObject;
  /// <summary>
  /// Slots start empty, so early plays instantiate new objects. A filled slot holds an idle object
  /// waiting for reuse.
  /// </summary>
  private AudioObject[] _pools        = new AudioObject[DEFAULT_POOL_SIZE];
  private int         _poolCount      = DEFAULT_POOL_SIZE;

  // 어플리케이션 일시 정지
  [System.NonSerialized]
  public bool applicationPause;

  /// <summary>
  /// 전체: 1 ~ -1, 카테고리
  /// </summary>
  public float allVolume  = 1.0f;

  public List<Category> categorys;
  public Item[]       items;
  public int          itemCount;

  private Item _item;

  /// <summary>
  /// Links each of the first itemCount items to the category with a matching ID. category is not
  /// serialized, so an unmatched item keeps it null.
  /// </summary>
  protected override void OnInstance()
  {
    foreach(var c in categorys)
    {
      for(int i=0; i<itemCount; i++)
      {
        var item = items[i];
        if(item.categoryID == c.ID)
        {
          item.category = c;
        }
      }
    }
  }

  /// <summary>
  /// Also leaves the match in _item, which the ID-based Play overloads read for volume, pitch and
  /// fade settings. Those overloads pass this call as the first argument, and C# evaluates
  /// arguments left to right, so _item is set before it is read.
  /// </summary>
  public Item IDToBaseItem(string ID)
  {
    for(int i=0; i<itemCount; i++)
    {
      _item = items[i];
      if(_item.ID == ID)
      {
        return _item;
      }
    }

    return null;
  }



  #region pool list 

  // 풀 블록 추가
  private void AddPoolBlock()
  {
    // Grows by DEFAULT_POOL_BLOCK_SIZE and keeps the existing slots, so 30 slots become 35.
    var newSize = _poolCount + DEFAULT_POOL_BLOCK_SIZE;
    var newPools = new AudioObject[newSize];
    for(int i=0; i<_poolCount; i++)
    {
      newPools[i] = _pools[i];
    }
    _pools = newPools;
    _poolCount = newSize;
  }


  public void InsertPool(AudioObject audioObject)
  {
    for(int i=0; i<_poolCount; i++)
    {
      if(_pools[i] == null)
      {
        _pools[i] = audioObject;
        return;
      }
    }
    
    // Read before growing because AddPoolBlock raises _poolCount, so the object lands in the first
    // slot of the new block.
    var index = _poolCount;
    AddPoolBlock();
    _pools[index] = audioObject;
  }

  private AudioObject _audioObject;

  /// <summary>
  /// The result goes to _audioObject. The first idle object is taken and its slot cleared so it is
  /// not handed out twice. With no idle object, a new copy of baseAudioObject is made, which joins
  /// the pool only when passed to InsertPool.
  /// </summary>
  private void AllocationAudioObject()
  {
    for(int i=0; i<_poolCount; i++)
    {
      _audioObject = _pools[i];
      if(_audioObject != null)
      {
        _pools[i] = null;
        return;
      }
    }

    // 오브젝트 할당 실패
    _audioObject = Instantiate<AudioObject>(baseAudioObject);
  }

  #endregion
  #region public func

  public AudioObject Play(string ID, Transform parent = null)
  {
    AllocationAudioObject();
    _audioObject.InitializePlay(IDToBaseItem(ID), parent, _item.volume, _item.pitch, _item.fadeIn, _item.fadeInTime);
    return _audioObject;
  }

  public AudioObject Play(string ID, Transform parent, float volume, float pitch = 0)
  {
    AllocationAudioObject();
    _audioObject.InitializePlay(IDToBaseItem(ID), parent, volume, pitch, _item.fadeIn, _item.fadeInTime);
    return _audioObject;
  }

  public AudioObject Play(Item item, Transform parent = null)
  {
    AllocationAudioObject();
    _audioObject.InitializePlay(item, parent, item.volume, item.pitch, item.fadeIn, item.fadeInTime);
    return _audioObject;
  }

  public AudioObject Play(Item item, Transform parent, float volume, float pitch = 0)
  {
    AllocationAudioObject();
    _audioObject.InitializePlay(item, parent, volume, pitch, item.fadeIn, item.fadeInTime);
    return _audioObject;
  }

  public AudioObject PlayFadeIn(string ID, Transform parent, float fadeInTime)
  {
    AllocationAudioObject();
    _audioObject.InitializePlay(IDToBaseItem(ID), parent, _item.volume, _item.pitch, true, fadeInTime);
    return _audioObject;
  }

  #endregion


  #region life cycle

  /// <summary>
  /// Only records the state; applicationPause is not serialized.
  /// </summary>
  public void OnApplicationPause(bool pauseStatus) {
    if(applicationPause != pauseStatus)
    {
      applicationPause = pauseStatus;
    }
  }
  #endregion

  [System.Serializable]
  public class Category
  {
    // Indices of the two categories in categorys (the asset lists BGM first, then 효과 = effects).
    public const int BGM = 0, 효과 = 1;

    public string ID;
    /// <summary>
    /// 카테고리 볼륨 (수동 곱 가능)
    /// </summary>
    public float  volume = 1.0f;
  }

  [System.Serializable]
  public class Item
  {
    public enum PickClipMode
    {
      Sequence,
      Random,
    }

    public string   categoryID;
    [System.NonSerialized]
    public Category category;

    public string ID;
    /// <summary>
    /// 오디오 클립
    /// </summary>
    public AudioClip[] clips     = new AudioClip[1];

    /// <summary>
    /// 볼륨 (0 ~ 1.0)
    /// </summary>
    public float volume = 1.0f;
    public float maxVolume = 1.0f;

    /// <summary>
    /// 최종 계산된 볼륨
    /// </summary>
    [HideInInspector]
    public float diffVolume = 1.0f;
    public float minVolume;

    /// <summary>
    /// 피치
    /// </summary>
    public float pitch;
    public float minPitch = 1.0f;
    public float maxPitch = 2.0f;

    /// <summary>
    /// 최종 계산된 피치
    /// </summary>
    [HideInInspector]
    public float diffPitch = 1.0f;

    /// <summary>
    /// 페이드 인 적용
    /// </summary>
    public bool fadeIn;
    /// <summary>
    /// 페이드 인 해당 시간만큼 걸림
    /// </summary>
    public float fadeInTime = 0.1f;

    /// <summary>
    /// 클립 재생 방식
    /// </summary>
    public PickClipMode pickClipMode;
    
    public bool loop;
    
    [HideInInspector]
    public bool show = true;
  }
}
