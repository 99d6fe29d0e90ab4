  /*
   * Destroys a GameObject after a delay: add attaches this component with the delay, its Start
   * passes delayTime to destroy, and destroy calls Destroy only while the application is playing.
   */
  using UnityEngine;

  public class DelayedDestroy : MonoBehaviour
  {
      [SerializeField]
      private float delayTime;

      public float DelayTime
      {
          get { return delayTime; }
          set { delayTime = value; }
      }

      public static void add(GameObject go, float delay = 0)
      {
          DelayedDestroy dd = go.AddComponent<DelayedDestroy>();
          dd.DelayTime = delay;
      }

      public static void destroy(GameObject go, float delay = 0)
      {
          // Outside play mode nothing is destroyed.
          if (Application.isPlaying)
          {
              Destroy(go, delay);
          }
      }

      private void Start()
      {
          Logger.info("[DelayedDestroy] delay = " + delayTime);
          destroy(this.gameObject, delayTime);
      }
  }
