using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Skit
{
    /// <summary>
    /// Driver of the "SimpleChat" scene: holds the scene's atlas and sounds, shows the skip
    /// attachment and goes on to NextScene once the chat is skipped.
    /// </summary>
    public class mbSkit : MonoBehaviour
    {
        public static string NextScene = null;

        public cAtlasManager SkitAtlas = null;
        public mbAudioStore m_AudioStore = null;

        private mbChatAttachment m_Attachment = null;
        private bool m_Leaving = false;

        void Start()
        {
            m_AudioStore = GetComponentInChildren<mbAudioStore>();
            SkitAtlas = new cAtlasManager(GetComponentInChildren<mbAtlas>());
            m_Attachment = mbChatAttachment.createObj(this);
            m_Attachment.open();
        }

        void Update()
        {
            if (!m_Leaving && m_Attachment.isSkipped)
            {
                m_Leaving = true;
                m_Attachment.close();
                cSceneManager.ChangeScene(NextScene, true);
            }
        }
    }
}
