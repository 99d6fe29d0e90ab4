  /*
   * Base class with shortcuts that act on its own GameObject: toggling activity, surviving scene
   * loads, and destroying itself or its children through DelayedDestroy.destroy, which acts only
   * in play mode.
   */
  using UnityEngine;

  public class MyMonoBehaviour : MonoBehaviour
  {
      public void activate(bool flag = true)
      {
          this.gameObject.SetActive(flag);
      }

      public void deactivate()
      {
          this.activate(false);
      }

      public void immortal()
      {
          MonoBehaviour.DontDestroyOnLoad(this.gameObject);
      }

      public void suicide()
      {
          DelayedDestroy.destroy(this.gameObject);
      }

      public void suicide(float delay)
      {
          DelayedDestroy.destroy(this.gameObject, delay);
      }

      public void destroyAllChilds(GameObject parent)
      {
          foreach (Transform child in parent.transform)
          {
              // Deactivated first because Destroy takes effect only at the end of the frame.
              child.gameObject.SetActive(false);
              DelayedDestroy.destroy(child.gameObject);
          }
      }

      public void destroyAllChilds()
      {
          this.destroyAllChilds(this.gameObject);
      }
  }
