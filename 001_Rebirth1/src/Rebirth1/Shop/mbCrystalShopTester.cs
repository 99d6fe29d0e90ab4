/*
 * Runs the crystal shop by itself. Start fetches the shared shop, starts its sequence and prepares
 * the screen, and Update waits for the shop to end before returning to HomeTop.
 */
namespace Rebirth1.Shop {
    using UnityEngine;
    using Rebirth1.Sys;
    using Rebirth1.Common;

    public class mbCrystalShopTester : MonoBehaviour {
        private mbCrystalShop m_Shop = null;

        private void Start() {
            m_Shop = mbCrystalShop.getInstance();
            m_Shop.startSequence();
            cCommonScreen.caption = eCaption.GACHA;
            cCommonScreen.message = "ジェムショップ";
            cCommonMenu.Close();
            cScreen.FadeIn();
        }

        private void Update() {
            if( m_Shop != null && m_Shop.isEnd() ) {
                mbCrystalShop.deleteInstance();
                // Clearing the field keeps later frames out of this branch, so the instance is
                // deleted and the scene changed only once.
                m_Shop = null;
                cSe.PlayOneShot(eSeId.CANCEL);
                cSceneManager.ChangeScene( "HomeTop", true, false );
            }
        }
    }
}
