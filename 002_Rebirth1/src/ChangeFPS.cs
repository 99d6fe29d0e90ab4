  using UnityEngine;

  public class ChangeFPS : MonoBehaviour
  {
      [SerializeField]
      private int FPS;

      /// <summary>
      /// Awake runs inside AddComponent, before FPS is assigned, so targetFrameRate is set again
      /// here once FPS holds the requested rate.
      /// </summary>
      public static void create(GameObject parent, int fps)
      {
          ChangeFPS go = parent.AddComponent<ChangeFPS>();
          go.FPS = fps;
          Application.targetFrameRate = fps;
      }

      void Awake()
      {
          Application.targetFrameRate = FPS;
      }
  }
