/*
 * Loads textures through cWWW with a limited number of downloads at once. Requests go into a
 * first-in, first-out queue, and startLoad moves the head of the queue into each free slot. Each
 * finished download frees its slot in endLoad, which refills it from the queue. The arrays
 * m_LoadObjects and m_LoadNames run in parallel, a null object marks a free slot, and loaded
 * textures are cached under the name originally requested.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Sys
{
    public class cWWWResources
    {
        bool m_Loading;

        /// <summary>
        /// Values below 1 become 4, and this fixes the slot count for the life of the object.
        /// </summary>
        int m_OneTimeLoadNumber;

        string m_Url;

        List<string> m_LoadList = new List<string>();

        cWWW[] m_LoadObjects;

        string[] m_LoadNames;

        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public cWWWResources(string url, int one_time_load_number)
        {
            m_Url = url;

            if (one_time_load_number < 1)
            {
                m_OneTimeLoadNumber = 4;
            }
            else
            {
                m_OneTimeLoadNumber = one_time_load_number;
            }

            m_LoadObjects = new cWWW[OneTimeLoadNumber];
            m_LoadNames = new string[OneTimeLoadNumber];
        }

        public void loadTextureList(string[] file_list)
        {
            if (file_list == null)
            {
                return;
            }

            // Skips nulls and names that are already loaded, queued or downloading, so a name
            // repeated in one list is queued once.
            foreach (string file_name in file_list)
            {
                if (file_name == null)
                {
                    continue;
                }
                if (m_Textures.ContainsKey(file_name))
                {
                    continue;
                }
                if (m_LoadList.Contains(file_name))
                {
                    continue;
                }
                if (isLoading(file_name))
                {
                    continue;
                }

                m_LoadList.Add(file_name);
            }

            startLoad();
        }

        public void startLoad()
        {
            if (m_LoadList.Count > 0)
            {
                // Example: four free slots and six queued names start four downloads and leave two
                // queued.
                for (int i = 0; i < m_LoadObjects.Length; i++)
                {
                    if (m_LoadObjects[i] == null)
                    {
                        string file = m_LoadList[0];
                        cWWW www = new cWWW(m_Url, file, onSuccess, onError);

                        m_LoadObjects[i] = www;
                        m_LoadNames[i] = file;
                        m_LoadList.Remove(file);
                    }

                    if (m_LoadList.Count == 0)
                    {
                        break;
                    }
                }

                // Set even if every slot was busy, since queued work is still pending.
                m_Loading = true;
            }
        }

        public bool isLoading()
        {
            return m_Loading;
        }

        public bool isLoading(string name)
        {
            for (int i = 0; i < m_LoadObjects.Length; i++)
            {
                if (m_LoadObjects[i] == null)
                {
                    continue;
                }

                if (m_LoadNames[i] == name)
                {
                    return true;
                }
            }

            return false;
        }

        public Texture getTexture(string file_name)
        {
            if (m_Textures.ContainsKey(file_name) == false)
            {
                return null;
            }

            return m_Textures[file_name];
        }

        public void onError(cWWW www)
        {
            Logger.error(www.name + ": load error!");
            // No texture is stored, so the same name can be requested again later.
            endLoad(www);
        }

        public void onSuccess(cWWW www)
        {
            Logger.info(www.name + ": load success!");
            string name = www.name;
            for (int i = 0; i < m_LoadObjects.Length; i++)
            {
                if (m_LoadObjects[i] == www)
                {
                    name = m_LoadNames[i];
                }
            }
            // The indexer overwrites an existing name instead of throwing.
            m_Textures[name] = www.texture;

            endLoad(www);
        }

        void endLoad(cWWW www)
        {
            for (int i = 0; i < m_LoadObjects.Length; i++)
            {
                if (m_LoadObjects[i] == www)
                {
                    m_LoadObjects[i] = null;
                    // The freed slot is refilled at once, so the count below includes downloads
                    // that have just started.
                    startLoad();
                }
            }

            int count = 0;

            for (int i = 0; i < m_LoadObjects.Length; i++)
            {
                if (m_LoadObjects[i] != null)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                // Cleared only when no slot holds a download.
                m_Loading = false;
            }
        }

        //すべての読み込みを解放し、初期化する
        public void releaseAll()
        {
            m_LoadList.Clear();

            for (int i = 0; i < m_LoadObjects.Length; i++)
            {
                m_LoadObjects[i] = null;
            }

            m_Loading = false;

            foreach (KeyValuePair<string, Texture> item in m_Textures)
            {
                if (item.Value != null)
                {
                    // Textures are destroyed, so references handed out by getTexture stop being
                    // usable.
                    GameObject.Destroy(item.Value);
                }
            }

            m_Textures.Clear();
        }

        public int OneTimeLoadNumber
        {
            get { return m_OneTimeLoadNumber; }
        }
    }
}
