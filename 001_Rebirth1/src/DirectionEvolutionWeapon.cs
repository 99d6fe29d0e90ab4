/*
 * Plays the evolution result scene. The instance starts hidden, then one coroutine loads three
 * things in turn: the base weapon model, either a second weapon model or an icon for addTicket,
 * and the resulting weapon from the response. Only after all three are loaded does it show the
 * content. Each model load swaps a placeholder under a slot object for a freshly instantiated
 * prefab. The icon path stores atlas crops in fields, and Update applies them once to the hidden
 * frame renderers.
 */
using System.Diagnostics;
using System.Collections;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// 究極生成タブによる success の演出クラス
/// </summary>
public partial class DirectionEvolutionWeapon : MonoBehaviour {

    [SerializeField]
    private GameObject[] success;
    [SerializeField]
    private GameObject[] greatSuccess;
    [SerializeField]
    private GameObject baseWeaponParent;
    [SerializeField]
    private GameObject addWeaponParent;
    [SerializeField]
    private GameObject evolveWeaponParent;
    [SerializeField]
    private GameObject ticketParent;
    [SerializeField]
    private Renderer ticketIconRenderer;
    [SerializeField]
    private Renderer ticketBgIconRenderer;
    [SerializeField]
    private Renderer ticketRarityRenderer;
    [SerializeField]
    private UIAtlas bgAtlas; 

    /// <summary>
    /// Cleared by loadIcon and set by Update once it has copied the crops onto the ticket
    /// materials. Because it starts false, Update also runs that step on the first frame with zero
    /// vectors, before loadIcon clears it again.
    /// </summary>
    private bool isSetBgTextureSize;
    /// <summary>
    /// Offset and scale that crop bgAtlas to the background sprite; the two fields below do the
    /// same for the rarity sprite.
    /// </summary>
    private Vector2 bgOffset;
    private Vector2 bgScale;
    private Vector2 rarityOffset;
    private Vector2 rarityScale;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static GameObject create( GameObject direction,
        Rebirth1.Model.Weapon baseWeapon,
        Rebirth1.Model.Weapon addWeapon,
        Rebirth1.Model.Item addTicket,
        OverLimitWeaponResponse response )
    {
        // The direction prefab must carry a DirectionEvolutionWeapon component, since the result
        // of GetComponent is used without a check.
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionEvolutionWeapon script = obj.GetComponent<DirectionEvolutionWeapon>();
        script.setData( baseWeapon, addWeapon, addTicket, response );
        return obj;
    }

    /// <summary>
    /// 表示データを設定し、モデルのロードを始める
    /// </summary>
    private void setData( Rebirth1.Model.Weapon baseWeapon, Rebirth1.Model.Weapon addWeapon, Item addTicket, OverLimitWeaponResponse response ) {
        StartCoroutine( loadModel( baseWeapon, addWeapon, addTicket, response ) );
    }

    /// <summary>
    /// 武器のロードを行う. 
    /// </summary>
    private IEnumerator loadModel( Rebirth1.Model.Weapon baseWeapon,
                                   Rebirth1.Model.Weapon addWeapon,
                                   Item addTicket,
                                   OverLimitWeaponResponse response )
    {
        // Each yield waits for the previous coroutine to finish, so the slots fill in order: base
        // first, then the added weapon or addTicket's icon, then the result.
        yield return StartCoroutine( loadModel( baseWeaponParent, baseWeapon.WeaponId ) );
        // A non-null addWeapon gets a second model and the ticket display is hidden. Otherwise
        // addTicket must be non-null, because loadIcon reads its fields.
        if( addWeapon != null ) {
            ticketParent.SetActive( false );
            yield return StartCoroutine( loadModel( addWeaponParent, addWeapon.WeaponId ) );
        } else {
            addWeaponParent.SetActive( false );
            yield return StartCoroutine( loadIcon( ticketIconRenderer, ticketBgIconRenderer, ticketRarityRenderer, addTicket ) );
        }
        yield return StartCoroutine( loadModel( evolveWeaponParent, response.OverLimitWeapon.WeaponId ) );

        yield return 0;
        setActive( true );
    }

    /// <summary>
    /// Loads one weapon model into target. target must have a first child (the slot) whose own
    /// first child is a placeholder, because both GetChild(0) calls rely on that layout.
    /// </summary>
    private IEnumerator loadModel( GameObject target, string id ) {
        GameObject prefab = null;
        GameObject weapon = null;
        eWeapon weaponId = cGM.intParse( id, eWeapon.w001001 );
        string prefabPath = cGM.getModelPrefabPath( weaponId );

        // When the debug setting isn't INCLUSION, the bundle is registered for loading. The
        // do-while then yields at least one frame and polls once per frame until cResources
        // reports the bundle as registered.
        if( Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION ) {
            string assetName = cGM.getAssetBundleName( weaponId );
            cResources.RegistAssetBundleLoad( assetName );

            // AssetBundleが組み込まれるまで待つ
            do {
                yield return 0;
            } while( !cResources.IsRegistAssetBundle( assetName ) );
        }

        prefab = cResources.Load( prefabPath ) as GameObject;
        weapon = Instantiate( prefab ) as GameObject;
        cMisc.SetLayerRecursively( weapon, eLayer.mdl_enemy );

        // ロード完了時点での処理
        target = target.transform.GetChild( 0 ).gameObject;

        // target now refers to the slot, and its first child is the placeholder being replaced.
        // Destroy only takes effect at the end of the frame.
        GameObject org = target.transform.GetChild( 0 ).gameObject;
        Destroy( org );

        // Assigning parent keeps world values, so local position, rotation and scale are reset to
        // snap the model onto the slot.
        weapon.transform.parent = target.transform;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        weapon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Loads the item's icon texture, then computes the crops for the background and rarity
    /// sprites. The y term flips a rect measured from the atlas top into a bottom-origin offset.
    /// For example, a 128x128 sprite at x 256, y 0 in a 1024x1024 atlas gives offset (0.25, 0.875)
    /// and scale (0.125, 0.125).
    /// </summary>
    private IEnumerator loadIcon(Renderer icon, Renderer iconBg, Renderer rarity, Item item) {
        AssetBundleHelper.Instance.loadTexture(icon.material, item.AssetName);

        Texture texture = this.bgAtlas.texture;
        var sprite = this.bgAtlas.GetSprite( MenuHelper.getIconBgSpriteName( GameEnum.Item.Consume, item.Rarity, item.IconBackground ) );
        float x = (float)sprite.x / (float)texture.width;
        float y = 1.0f - ( (float)( sprite.y + sprite.height ) / (float)texture.height );
        float w = (float)sprite.width / (float)texture.width;
        float h = (float)sprite.height / (float)texture.height;
        this.bgOffset = new Vector2( x, y );
        this.bgScale = new Vector2( w, h );
        iconBg.material.mainTexture = texture;
        // This renderer stays hidden until Update applies the crop, which is triggered by clearing
        // isSetBgTextureSize below.
        iconBg.enabled = false;
        sprite = this.bgAtlas.GetSprite( MenuHelper.getRaritySpriteName( item.Rarity ) );
        x = (float)sprite.x / (float)texture.width;
        y = 1.0f - ( (float)( sprite.y + sprite.height ) / (float)texture.height );
        w = (float)sprite.width / (float)texture.width;
        h = (float)sprite.height / (float)texture.height;
        this.rarityOffset = new Vector2( x, y );
        this.rarityScale = new Vector2( w, h );
        rarity.material.mainTexture = texture;
        rarity.enabled = false;
        this.isSetBgTextureSize = false;
        yield return 0;
    }

    /// <summary>
    /// Loads the same weapon id, given as its numeric string, into all three slots and then shows
    /// the content.
    /// </summary>
    private IEnumerator testLoadModel( eWeapon id ) {
        string idStr = ( (int)id ).ToString();
        yield return StartCoroutine( loadModel( baseWeaponParent, idStr ) );
        yield return StartCoroutine( loadModel( addWeaponParent, idStr ) );
        yield return StartCoroutine( loadModel( evolveWeaponParent, idStr ) );

        yield return 0;
        setActive( true );
    }

    /// <summary>
    /// Hides the content as soon as the component wakes; loadModel shows it again when every load
    /// is done.
    /// </summary>
    private void Awake() {
        setActive( false );
    }

    /// <summary>
    /// 表示/非表示の切り替えを行います
    /// </summary>
    /// <param name="f"></param>
    private void setActive( bool f ) {
        GameObject obj = transform.GetChild( 0 ).gameObject;
        obj.SetActive( f );
    }

    private void Update() {
        // Runs once after each reset of the flag, then sets the flag so later frames skip it.
        if( !this.isSetBgTextureSize ) {
            this.ticketBgIconRenderer.material.mainTextureOffset = this.bgOffset;
            this.ticketBgIconRenderer.material.mainTextureScale = this.bgScale;
            this.ticketBgIconRenderer.enabled = true;
            this.ticketRarityRenderer.material.mainTextureOffset = this.rarityOffset;
            this.ticketRarityRenderer.material.mainTextureScale = this.rarityScale;
            this.ticketRarityRenderer.enabled = true;
            this.isSetBgTextureSize = true;
        }
    }

}
