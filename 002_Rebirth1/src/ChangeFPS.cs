  using UnityEngine;

  public class ChangeFPS : MonoBehaviour
  {
      [SerializeField]
      private int FPS;

      /// <summary>
      /// Awake runs inside AddComponent, before FPS is assigned, so targetFrameRate is set from the
      /// field's default, 0.
      /// </summary>
      public static void create(GameObject parent, int fps)
      {
          ChangeFPS go = parent.AddComponent<ChangeFPS>();
          go.FPS = fps;
      }

      void Awake()
      {
          Application.targetFrameRate = FPS;
      }
  }
