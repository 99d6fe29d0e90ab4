/*
 * Resolves file names against Application.persistentDataPath and wraps file existence checks and
 * deletion for that directory. delete reports failure as false instead of throwing.
 */
using System;
using UnityEngine;
using System.IO;

namespace UnityLibs
{
    public class File
    {
        public static string getFullPath(string name)
        {
            // Every resolved path is logged, including each call made from exists and delete.
            Logger.info(Application.persistentDataPath + "/" + name);
            return Application.persistentDataPath + "/" + name;
        }

        public static bool exists(string name)
        {
            return System.IO.File.Exists(getFullPath(name));
        }

        public static bool delete(string name)
        {
            bool isSuccess = false;

            try
            {
                System.IO.File.Delete(getFullPath(name));
                isSuccess = true;
            }
            catch (Exception)
            {
                // Any exception becomes false. System.IO.File.Delete does not throw for a missing
                // file, so deleting a file that does not exist returns true.
                isSuccess = false;
            }

            return isSuccess;
        }
    }
}
