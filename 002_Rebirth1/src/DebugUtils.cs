  /*
   * Debug helpers: Assert throws only where DEBUG is defined, since the Conditional attribute
   * removes its calls elsewhere, and showHierarchy logs each root GameObject returned by
   * FindObjectsOfType with its descendants indented beneath it.
   */
  using UnityEngine;
  using System;
  using System.Diagnostics;

  public class DebugUtils
  {
      [System.Diagnostics.Conditional("DEBUG")]
      static public void Assert(bool condition)
      {
          if (!condition)
          {
              throw new Exception("!!!!Assetion Failed!!!!");
          }
      }

      private static string getIndent(int hierarchy)
      {
          string indent = string.Empty;
          for (int i = 0; i < hierarchy; i++)
          {
              indent += "  ";
          }
          return indent;
      }

      private static string getHierarchyString(GameObject parent, int hierarchy = 1)
      {
          string dump = getIndent(hierarchy - 1) + parent.name;

          for (int i = 0; i < parent.transform.childCount; i++)
          {
              // Both this line's getIndent(hierarchy) and the callee's getIndent(hierarchy - 1)
              // indent a child's first line, so each level adds four spaces: root A, child B and
              // grandchild C print as A, four spaces then B, eight spaces then C.
              dump += "\n" + getIndent(hierarchy) + getHierarchyString(parent.transform.GetChild(i).gameObject, hierarchy + 1);
          }

          return dump;
      }

      private static string getHierarchyString()
      {
          string dump = string.Empty;

          GameObject[] goes = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
          foreach (GameObject go in goes)
          {
              if (!go.transform.parent)
              {
                  dump += getHierarchyString(go) + "\n";
              }
          }

          return dump;
      }

      public static void showHierarchy()
      {
          Logger.info(getHierarchyString());
      }
  }
