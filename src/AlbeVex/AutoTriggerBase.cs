/*
 * Gives map objects a trigger state machine driven by a bit set. Physics trigger callbacks, Start
 * and the per-frame Update each set or clear bits in triggerCondition and then call TriggerCheck.
 * TriggerCheck compares those bits against four public masks and calls the matching virtual hook,
 * which fires only when every bit of its mask is set. Turn-on fires from state 0, stay and
 * turn-off from states 1 or 2, and destroy once; state 3 then lets no other hook fire. Subclasses
 * set their masks in InitData, which runs in Awake.
 */
using UnityEngine;

namespace AlbeVex {
    public class AutoTriggerBase : MonoBehaviour {
        [HideInInspector]
        public GameObject triggerObj;
        [HideInInspector]
        public Transform child;
        [HideInInspector]
        public Transform hold;
        [HideInInspector]
        public Transform staticObj;

        /// <summary>
        /// Bits: 1 a collider is inside and not yet handled, 2 a collider has exited, 4 a collider
        /// stays, 8 hold missing or empty, 16 child missing or empty, 32 Start has run, 128 turned
        /// on, 256 stay hook ran, 512 turned off. Bits 128, 256 and 512 are never cleared.
        /// </summary>
        private int triggerCondition = 0;
        /// <summary>
        /// 0 is idle, 1 turned on, 2 staying, 3 destroyed.
        /// </summary>
        private int triggerstate = 0;
        public int triggerTurnOn = 64;
        public int triggerTurnOff = 64;
        /// <summary>
        /// No code here sets bit 64, so any mask that includes it, as these defaults do, keeps its
        /// hook from firing until the mask is changed.
        /// </summary>
        public int triggerDestroy = 64;

        public int triggerStay = 64;

        private void Awake() {
            triggerCondition = 0;
            triggerstate = 0;
            // The three holders exist before InitData runs, so subclasses can parent objects to
            // them there.
            child = new GameObject("child").transform;
            child.SetParent(transform, false);
            hold = new GameObject("hold").transform;
            hold.SetParent(transform, false);
            staticObj = new GameObject("staticObj").transform;
            staticObj.SetParent(transform, false);

            InitData();
        }

        public virtual void InitData() {

        }

        public virtual void StartLoad() {

        }

        public virtual void UpdateTrigger() {

        }

        // Use this for initialization
        void Start() {
            // Bit 32 is set before StartLoad, marking that Start has run.
            triggerCondition = triggerCondition | 32;
            StartLoad();
        }

        // Update is called once per frame
        void Update() {
            UpdateTrigger();
            TriggerCheck();
        }

        private void OnTriggerEnter(Collider other) {
            triggerCondition = triggerCondition | 1;
            triggerCondition = triggerCondition & ~2;
            triggerCondition = triggerCondition & ~4;
            triggerObj = other.gameObject;
            TriggerCheck();
        }

        private void OnTriggerStay(Collider other) {
            triggerCondition = triggerCondition | 1;
            triggerCondition = triggerCondition | 4;
            // While turned on or staying, bit 1 is cleared so that staying inside doesn't count as
            // a new entry. After a turn-off (state 0), staying sets it again and turn-on can fire
            // anew.
            if (this.triggerstate != 0) {
                triggerCondition = triggerCondition & ~1;
            }
            triggerCondition = triggerCondition & ~2;
            this.triggerObj = other.gameObject;
            TriggerCheck();
        }

        private void OnTriggerExit(Collider other) {
            triggerCondition = triggerCondition | 2;
            triggerCondition = triggerCondition & ~1;
            triggerCondition = triggerCondition & ~4;
            triggerObj = other.gameObject;
            TriggerCheck();
        }

        private void RecheckHoldAndChild() {
            // A missing holder and an empty one count the same, so destroying the last child sets
            // bit 8 or 16 on the next check.
            if (hold == null) {
                triggerCondition = triggerCondition | 8;
            } else if (hold.childCount == 0) {
                triggerCondition = triggerCondition | 8;
            } else {
                triggerCondition = triggerCondition & ~8;
            }
            if (child == null) {
                triggerCondition = triggerCondition | 16;
            } else if (child.childCount == 0) {
                triggerCondition = triggerCondition | 16;
            } else {
                triggerCondition = triggerCondition & ~16;
            }
        }

        protected void TriggerCheck() {
            // Bits 8 and 16 are refreshed before each test because the hook just called may add or
            // remove children. Tests run in the order on, stay, off, destroy, so one call can pass
            // through several states. With triggerTurnOn 1 and triggerTurnOff 130, an entry sets
            // bit 1 and turns on. A later exit sets bit 2 and clears bit 1; together with 128 that
            // matches 130 and turns off.
            RecheckHoldAndChild();

            if ((this.triggerTurnOn & triggerCondition) == this.triggerTurnOn) {
                if (this.triggerstate == 0) {
                    TriggerTurnOn();
                    this.triggerstate = 1;
                    triggerCondition = triggerCondition | 128;
                }
            }

            RecheckHoldAndChild();
            if ((this.triggerStay & triggerCondition) == this.triggerStay) {
                if (this.triggerstate == 1 || this.triggerstate == 2) {
                    TriggerTurnStay();
                    this.triggerstate = 2;
                    triggerCondition = triggerCondition | 256;
                }
            }
            RecheckHoldAndChild();
            if ((this.triggerTurnOff & triggerCondition) == this.triggerTurnOff) {
                if (this.triggerstate == 1 || this.triggerstate == 2) {
                    TriggerTurnOff();
                    this.triggerstate = 0;
                    triggerCondition = triggerCondition | 512;
                }
            }
            RecheckHoldAndChild();
            if ((this.triggerDestroy & triggerCondition) == this.triggerDestroy) {
                if (this.triggerstate != 3) {
                    TriggerDestroy();
                    this.triggerstate = 3;
                }
            }
        }

        public virtual void TriggerTurnOn() {

        }

        public virtual void TriggerTurnStay() {

        }

        public virtual void TriggerTurnOff() {

        }

        public virtual void TriggerDestroy() {

        }


    }
}
