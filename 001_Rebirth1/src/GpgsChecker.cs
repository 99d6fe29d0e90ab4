/*
 * Polls the sign-in state every frame so isSignin stays current.
 */
using UnityEngine;

/// <summary>
/// シーン遷移前に GPGSのログイン状態の確認をするためのスクリプト
/// </summary>
public class GpgsChecker : MonoBehaviour {


  public bool isSignin { get; private set; }

  void Update() {
    // Logs before polling, so each line shows the previous frame's value.
    Logger.info("======SocialPlatforms.Instance.isSignedIn==========" + isSignin);
    isSignin = UniqueComponent<SocialPlatforms>.Instance.isSignedIn();
  }
}
