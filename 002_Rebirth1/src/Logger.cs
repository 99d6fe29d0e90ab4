  /*
   * Static logging front end: each message carries a Level, and log drops it when it is below the
   * threshold set by setLevel or tagged None, then routes errors, warnings and the rest to Unity's
   * matching Debug methods; the Hashtable, Dictionary and Vector3 overloads format their input as
   * text and log it at Info.
   */
  using UnityEngine;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  [ExecuteInEditMode]
  public class Logger
  {
      /// <summary>
      /// Filtering compares these values by declaration order, so new levels must be inserted by
      /// severity; None is highest, so setLevel(None) silences everything.
      /// </summary>
      public enum Level
      {
          Verbose,
          Debug,
          Info,
          Warning,
          Error,
          None
      }

      private static AndroidJavaObject plugin = new AndroidJavaObject("com.velranex.utils.Logger");

      // Messages below this level are dropped; nothing sets it at the start, so warnings and errors show.
      private static Level s_level = Level.Warning;

      public static void setLevel(Level level)
      {
          s_level = level;
      }

      public static void log(string message, Level level)
      {
          // With s_level at Info, verbose and debug are dropped while info, warning and error
          // pass; at the default Warning, info output, including the overloads below, is dropped.
          if (level < s_level || level == Level.None) return;
          if (level == Level.Error) Debug.LogError(message);
          else if (level == Level.Warning) Debug.LogWarning(message);
          else Debug.Log(message);
      }

      public static void verbose(string message)
      {
          log(message, Logger.Level.Verbose);
      }

      public static void debug(string message)
      {
          log(message, Logger.Level.Debug);
      }

      public static void info(string message)
      {
          log(message, Logger.Level.Info);
      }

      public static void warning(string message)
      {
          log(message, Logger.Level.Warning);
      }

      public static void error(string message)
      {
          log(message, Logger.Level.Error);
      }

      public static void log(Hashtable hash)
      {
          if (hash == null)
          {
              error("Hashtable is null");
              return;
          }

          StringBuilder builder = new StringBuilder();

          builder.Append("{\n");

          foreach (DictionaryEntry d in hash)
          {
              // An entry with key a and value 1 becomes a tab, "a" : "1" and a newline, in the
              // hashtable's enumeration order.
              builder.Append("\t\"" + d.Key + "\" : \"" + d.Value + "\"\n");
          }

          builder.Append("}");

          info(builder.ToString());
      }

      public static void log(Dictionary<string, string> hash)
      {
          StringBuilder builder = new StringBuilder();

          builder.Append("{\n");

          foreach (KeyValuePair<string, string> d in hash)
          {
              builder.Append("\t\"" + d.Key + "\" : \"" + d.Value + "\"\n");
          }

          builder.Append("}");

          info(builder.ToString());
      }

      public static void log(Vector3 v)
      {
          Logger.info("Vector => x: " + v.x + ", y: " + v.y + ", z: " + v.z);
      }
  }
