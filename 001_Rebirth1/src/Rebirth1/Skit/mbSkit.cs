using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Skit
{
    /// <summary>
    /// Driver of the "SimpleChat" scene: holds the scene's atlas and sounds, shows the lines of the
    /// skit SkitID (the mission's, set with NextScene by the mission start that routed here) one by
    /// one (a tap goes on), and goes on to NextScene after the last line or once the chat is skipped.
    /// </summary>
    public class mbSkit : MonoBehaviour
    {
        public static string NextScene = null;
        public static int SkitID = 0;

        public cAtlasManager SkitAtlas = null;
        public mbAudioStore m_AudioStore = null;

        private mbChatAttachment m_Attachment = null;
        private bool m_Leaving = false;

        // 表示中のせりふ
        private cPhraseData[] m_Phrases = null;
        private int m_PhraseIndex = -1;
        private cTextObj m_Text = null;
        private GameObject m_TextObj = null;

        /// <summary> 表示中のせりふ（話者名と本文）。無ければ null </summary>
        public string Message { get; private set; }

        void Start()
        {
            m_AudioStore = GetComponentInChildren<mbAudioStore>();
            SkitAtlas = new cAtlasManager(GetComponentInChildren<mbAtlas>());
            m_Attachment = mbChatAttachment.createObj(this);
            m_Attachment.open();

            // スキットのせりふを集める
            cSkitData data = new cSkitData(SkitID, cMissionData.instance.mapID);
            data.loadCharacter();
            m_Phrases = data.single_datas;
            m_Text = new cTextObj(new cTextObjParam());
            nextPhrase();
        }

        void Update()
        {
            if (m_Leaving)
            {
                return;
            }
            // タップで次のせりふへ
            if (!m_Attachment.isSkipped && cInput.GetTouchUp())
            {
                nextPhrase();
            }
            if (m_Attachment.isSkipped || m_PhraseIndex >= m_Phrases.Length)
            {
                m_Leaving = true;
                m_Attachment.close();
                cSceneManager.ChangeScene(NextScene, true);
            }
        }

        private void nextPhrase()
        {
            m_PhraseIndex++;
            if (m_TextObj != null)
            {
                Destroy(m_TextObj);
                m_TextObj = null;
            }
            if (m_PhraseIndex >= m_Phrases.Length)
            {
                Message = null;
                return;
            }
            cPhraseData phrase = m_Phrases[m_PhraseIndex];
            Message = cSkitUtility.getCharacterName(phrase.character_id) + "\n" + phrase.phrase;
            m_TextObj = m_Text.GenerateObj(Message, eOriginIs.LEFT_TOP);
            m_TextObj.transform.parent = transform;
            cLayout.SetPosition(m_TextObj.transform, eLayout.CENTER, 64.0f, 480.0f, -100.0f);
        }
    }
}
