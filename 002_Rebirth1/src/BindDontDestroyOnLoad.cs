  /*
   * Keeps the attached object alive across scene loads from its Awake.
   */
  using UnityEngine;

  /// <summary>
  /// 継承先のオブジェクトをDontDestroyOnLoadにする
  /// </summary>
  public class BindDontDestroyOnLoad : MonoBehaviour
  {
      void Awake()
      {
          DontDestroyOnLoad(this.gameObject);
      }
  }
