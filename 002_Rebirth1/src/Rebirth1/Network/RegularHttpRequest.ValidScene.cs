using UnityEngine;

namespace Rebirth1.Network {
    public partial class RegularHttpRequest {

        /// <summary>
        /// Keep-alives stay off in the scenes named in IgnoreScenes; run at start and on each scene
        /// load.
        /// </summary>
        void setValidScene() {
            DisabledScene = null != IgnoreScenes && IgnoreScenes.Contains(Application.loadedLevelName);
        }
    }
}
