/*
 * Sends a periodic keep-alive request through RequestHelper.keepAlive. Update adds frame time and
 * sends once the elapsed time passes IntervalTime or the date has moved past the server time's
 * date. Requesting blocks further sends until onKeepAlive or onKeepAliveFailed calls reset, which
 * also zeroes the timer. sleep and resume stop and restart the timer, and setInterval changes the
 * period. When ResumeRequest is set, returning from an application pause sends one request at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Network;

namespace Rebirth1.Network {
    public partial class RegularHttpRequest : UniqueComponent<RegularHttpRequest>, KeepAliveListener.IEventListener {

        [SerializeField]
        List<string> IgnoreScenes;

        private bool DisabledScene {
            get;
            set;
        }

        private bool Sleeping {
            get;
            set;
        }

        private bool Requesting {
            get;
            set;
        }

        public bool ResumeRequest {
            get;
            set;
        }

        private float ElapsedTime {
            get;
            set;
        }

        private float IntervalTime {
            get;
            set;
        }

        /// <summary>
        /// Elapsed time only grows while neither DisabledScene nor Sleeping is set, and stopping
        /// does not clear it.
        /// </summary>
        bool Enabled {
            get {
                return !DisabledScene && !Sleeping;
            }
        }

        #region UniqueComponent
        protected override void initialize() {
            setValidScene();
            // gv.KeepAliveSecond is the keep-alive interval; the login reply sets it again.
            if (null != UniqueComponent<gv>.Instance) {
                setInterval(UniqueComponent<gv>.Instance.KeepAliveSecond);
            }
        }
        #endregion

        #region Unity Method
        private void OnLevelWasLoaded(int level) {
            setValidScene();
        }
        #endregion

        /// <summary>
        /// Example: with IntervalTime 60 and ElapsedTime 60.5 this gives true. At 59 it still gives
        /// true if the date of DateTimeNow is later than the date of ServerTime. An in-flight
        /// request always gives false.
        /// </summary>
        bool canAbleRequest() {
            if (Requesting) {
                return false;
            } else if (ElapsedTime > IntervalTime) {
                return true;
            }

            System.DateTime currentTime = UniqueComponent<gv>.Instance.Now.DateTimeNow;
            return currentTime.Date > UniqueComponent<gv>.Instance.Now.ServerTime.Date;
        }

        void reset() {
            Requesting  = false;
            ElapsedTime = 0.0f;
        }

        void Update() {
            if (Enabled) {
                ElapsedTime += Time.deltaTime;
                if (canAbleRequest()) {
                    // Set before sending so later frames do not send again; only reset, called
                    // from the listener callbacks, clears it.
                    Requesting = true;
                    RequestHelper.keepAlive(this);
                }
            }
        }

        private void OnApplicationPause(bool pauseStatus) {
            if (!pauseStatus) {
                Logger.info("Resume to KeepAlive");
                // Sends at once on resume and leaves ElapsedTime as it was.
                if (ResumeRequest && !Requesting) {
                    Requesting = true;
                    RequestHelper.keepAlive(this);
                }
            }
        }

        #region KeepAliveListener.IEventListener
        public void onKeepAlive() {
            this.reset();
            Logger.info("[RegularHttpRequest] Success KeepAlive");
        }

        public void onKeepAliveFailed(int errorCode) {
            this.reset();
            Logger.info("[RegularHttpRequest] Failed KeepAlive");
        }
        #endregion

        public void setInterval(float interval) {
            // Zeroing here makes the full new interval pass before the next timed request.
            this.ElapsedTime = 0.0f;
            this.IntervalTime = interval;
        }

        /// <summary>
        /// With resetTime false the time from before sleep is kept, so a request may go out on the
        /// very next frame.
        /// </summary>
        public void resume(bool resetTime = false) {
            Sleeping = false;
            if (resetTime) {
                ElapsedTime = 0.0f;
            }
        }

        public void sleep() {
            Sleeping = true;
        }

        public void setResumeRequest(bool enable) {
            ResumeRequest = enable;
        }
    }
}
