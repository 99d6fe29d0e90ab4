  /*
   * Calls a handler after a delay: create stores handler and timeout on the prefab's Alarm
   * component, Start schedules the object's own destruction after Timeout seconds, and OnDestroy
   * invokes the handler, so any earlier destruction fires it too.
   */
  using UnityEngine;

  public class Alarm : MyMonoBehaviour
  {
      private const string Alarm_Prefab = "Prefabs/Utils/Alarm";

      public delegate void TimeoutHandler();



      private TimeoutHandler Handler { get; set; }

      [SerializeField]
      private float Timeout { get; set; }



      public static GameObject create(TimeoutHandler handler, float timeout, string name = null)
      {
          GameObject go = PrefabFactory.create(Alarm_Prefab, name);

          Alarm alarm = go.GetComponent<Alarm>();
          DebugUtils.Assert(alarm != null);

          alarm.Handler = handler;
          alarm.Timeout = timeout;

          // Assigned before activation so Start reads them.
          go.SetActive(true);

          return go;
      }

      private void Start()
      {
          Logger.info("[Alarm] Started. Timeout => " + Timeout);

          suicide(Timeout);
      }

      void OnDestroy()
      {
          Logger.info("[Alarm] Timeout!!");

          Handler();
      }
  }
