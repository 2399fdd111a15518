/*
 * Builds a roulette of gun pickups inside a map area and runs the draw. LoadLotteryItem reads a
 * mask texture centered in the area, hides a gun pickup under each red cell and shuffles the
 * pickups into lotteryList. The first turn-on raises them into view, and EnterCall starts the
 * StartLottery coroutine. That coroutine pulses the pickups in turn with shrinking waits and
 * enables collection only on a randomly chosen winner. lotteryState only moves forward, so the
 * items are shown once and the draw runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace AlbeVex {
    public class AutoRouletteTrigger : AutoTriggerBase {
        public AutoMapCreater mapcreater;
        public ActionInforBase actionInfor;
        /// <summary>
        /// 0 means items not yet shown, 1 means shown and waiting for the player to enter, and 2
        /// means the draw has started; the code only moves it forward.
        /// </summary>
        private int lotteryState = 0;
        private Rect picRect;
        private RewardConfig config;

        /// <summary>
        /// Gun pickups in shuffled order; StartLottery walks them by index, so this order is the
        /// order around the roulette.
        /// </summary>
        private List<GameObject> lotteryList;

        public override void InitData(){
            this.lotteryList = new List<GameObject>();
            this.lotteryList.Clear();
            this.config = RewardConfig.GetIns();
            this.lotteryState = 0;
            // These are masks for AutoTriggerBase. Turn-on fires as soon as bit 1 (a collider
            // inside) is set. Turn-off fires when bit 128 (has turned on before) and bit 2 (a
            // collider has exited) are both set: 128 + 2 = 130.
            this.triggerTurnOn = 1;
            this.triggerTurnOff = 130;
            // The roulette model sits at this object's origin.
            GameObject obj = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.rouletteCube);
            obj.transform.SetParent(transform);
            obj.transform.localPosition = new Vector3(0, 0, 0);
        }

        public override void TriggerTurnOn(){
            // Only the first turn-on raises the hidden pickups into view.
            if(this.lotteryState == 0){
                this.ShowLotteryItem();
                this.lotteryState = 1;
            }
            // Once the draw has started (state 2), the enter prompt is no longer offered.
            if(this.lotteryState<2){
                AutoGameControl.GetIns().uigame.enterBar.AddEnterObject(gameObject);
            }
            
        }

        public override void TriggerTurnOff(){
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
        }

        public void EnterCall(){
            // The draw starts only from state 1, and moving to state 2 first keeps a later press
            // from starting a second coroutine.
            if(this.lotteryState == 1) {
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
                this.lotteryState = 2;
                StartCoroutine("StartLottery");
             }
            else{
                AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(gameObject);
            }
        }

        public void InforCall(bool show){
            if (show) {
                AutoGameControl.GetIns().uigame.textinfor.ShowTextInfor(null,TextConfig.GetIns().GetText(354)+" "+ 100+" "+TextConfig.GetIns().GetText(358));
            } else {
                AutoGameControl.GetIns().uigame.textinfor.HideTextInfor();
            }
        }

        /// <summary>
        /// Needs lotteryList from InitData, so it must run after Awake. It appends to the list, so
        /// a second call adds a second set of pickups.
        /// </summary>
        public void LoadLotteryItem() {
            string filepath = "automap/roulettePic/roulette_0";
            Debug.Log(filepath);
            Texture2D tex = Resources.Load(filepath) as Texture2D;
            Vector2 size = new Vector2(tex.width, tex.height);
            // Centers the texture in the action area. For an area 20 wide and a texture 8 wide,
            // num_x = floor(12 / 2) = 6, so texture pixel 0 lands on area column 6.
            int num_x = Mathf.FloorToInt((actionInfor.rect.width - tex.width)/2f);
            int num_y = Mathf.FloorToInt((actionInfor.rect.height - tex.height) / 2f);
            Vector2 index = new Vector2(num_x, num_y);
            picRect = new Rect(index, size);
            List<GameObject> plist = new List<GameObject>();
            plist.Clear();
            List<MapGird> mlist = this.mapcreater.GetGirdListInActionByRect(actionInfor, picRect);
            for(int i = 0;i< mlist.Count;i++) {
                // Converts the grid cell to coordinates local to the action area, then to a
                // texture pixel by subtracting the centered offset; cells outside picRect are
                // skipped.
                float pixx = mlist[i].wIndex - actionInfor.rect.x;
                float pixy = mlist[i].hIndex - actionInfor.rect.y;
                if (picRect.Contains(new Vector2(pixx, pixy))) {
                    int r_x = (int)(pixx - picRect.x);
                    int r_y = (int)(pixy - picRect.y);
                    Color color = tex.GetPixel(r_x, r_y);
                    // Red is tested first and with a lower threshold, so a pixel high in both red
                    // and green becomes a gun. A gun pickup is hidden 2 units below the cell and a
                    // plane replaces cube 0. Green cells get a yellow corner in place of cube 1.
                    if (color.r > 0.5f) {
                        GameObject gun = AddGunReward();
                        gun.transform.SetParent(mlist[i].transform);
                        gun.transform.position = mlist[i].transform.position + new Vector3(0, -2, 0);
                        gun.SetActive(false);
                        plist.Add(gun);
                        mlist[i].RemoveCube(0);
                        GameObject plan = GameObject.Instantiate(this.mapcreater.config.cubeConfig.picPlanCube);
                        plan.name = "0";
                        plan.transform.SetParent(mlist[i].transform);
                        plan.transform.position = mlist[i].transform.position + new Vector3(0, -0.5f, 0);
                    } else if (color.g > 0.9f) {
                        mlist[i].RemoveCube(1);
                        GameObject corner = GameObject.Instantiate(this.mapcreater.config.cubeConfig.yellowConer);
                        corner.name = "1";
                        corner.transform.SetParent(mlist[i].transform);
                        corner.transform.position = mlist[i].transform.position + new Vector3(0, 0.5f, 0);
                    } else if (color.b > 0.9f) {

                    }
                } 
            }
            // Draws without replacement: each pass moves one random remaining pickup into
            // lotteryList, which gives a shuffled order.
            while (plist.Count>0) {
                int rndindex = Random.Range(0, plist.Count);
                this.lotteryList.Add(plist[rndindex]);
                plist.RemoveAt(rndindex);
            }
            
        }

        private void ShowLotteryItem() {
            for (int i = 0; i < this.lotteryList.Count; i++) {
                this.lotteryList[i].SetActive(true);
                // Raises each pickup 2 units, from its hidden spot up to cell level; the blendable
                // move lets it combine with other moves on the same transform.
                this.lotteryList[i].transform.DOBlendableLocalMoveBy(new Vector3(0,2,0),0.5f);
            }
        }


        private GameObject AddGunReward() {
            // Expects a non-empty gunList. The pickup's collider is turned off so it can't be
            // collected until the draw enables it for the winner.
            List<GameObject> unlocklist = this.GetUnlockGunTypeList();
            GameObject droptmp = GameObject.Instantiate(config.gunLoot);
            int skillcount = SkillConfig.GetIns().skillList.Length;
            // The integer Random.Range excludes its upper bound. The gun type is drawn from the
            // whole list, the third argument from 0 to 2, and the skill index from the full skill
            // list.
            Weapon wp = new Weapon(unlocklist[Random.Range(0, unlocklist.Count)].GetComponent<GunAttribute>().GunID,
                    GameManager.GetGameManager().GetPlayerLevel(),
                    Random.Range(0, 3),
                    0,
                    Random.Range(0, skillcount),-1);
            droptmp.GetComponent<AutoGunLoot>().weapon = wp;
            droptmp.GetComponent<SphereCollider>().enabled = false;
            return droptmp;
        }

        /// <summary>
        /// Returns every entry of gunList, in order.
        /// </summary>
        private List<GameObject> GetUnlockGunTypeList() {
            List<GameObject> tmplist = new List<GameObject>();
            tmplist.Clear();
            for (int i = 0; i < this.config.gunList.Length; i++) {
                int tp = GameManager.GetGameManager().GetGunTypeState(this.config.gunList[i].GetComponent<GunAttribute>().GunID);
                tmplist.Add(this.config.gunList[i]);
            }
            return tmplist;
        }

        IEnumerator StartLottery() {
            for (int i = 0; i < this.lotteryList.Count; i++) {
                // Lowers all pickups back by 2; the 0.5 s wait matches this tween, so pulsing
                // starts after they settle.
                this.lotteryList[i].transform.DOBlendableLocalMoveBy(new Vector3(0, -2, 0), 0.5f).SetEase(Ease.InOutBack);
            }
            yield return new WaitForSeconds(0.5f);
            float dl = 0.5f;
            float add = 0.8f;
            // The winner is chosen up front. The loop runs two full laps plus lootindex steps with
            // j wrapping to 0, so the last pulse lands just before the winner. With 4 items and
            // lootindex 1, it pulses 0,1,2,3,0,1,2,3,0 and then raises item 1.
            int lootindex = Random.Range(0, this.lotteryList.Count);
            for (int i =0, j = 0;i< this.lotteryList.Count*2+ lootindex; i++) {
                Sequence sq = DOTween.Sequence();
                sq.Append(this.lotteryList[j].transform.DOBlendableLocalMoveBy(new Vector3(0, 2, 0), 0.3f));
                sq.Append(this.lotteryList[j].transform.DOBlendableLocalMoveBy(new Vector3(0, -2, 0), 0.5f));
                GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().rouletteLightEffect);
                eff.transform.position = this.lotteryList[j].transform.position + new Vector3(0,2,0);
                Destroy(eff, 1.83f);
                
                j++;
                if (j>= this.lotteryList.Count) {
                    j = 0;
                }
                // The wait shrinks by a factor of 0.8 each step (0.64, 0.512, 0.41 s and so on)
                // and is held at 0.1 s. Each pulse lasts 0.8 s, so later pulses overlap.
                add = add*0.8f;
                if (add<0.1f) {
                    add = 0.1f;
                }
                dl = dl + add;
                yield return new WaitForSeconds(add);
            }
            // Only the winner's collider is enabled, which makes it the one pickup that can be
            // collected; it stays raised 2 units.
            this.lotteryList[lootindex].GetComponent<SphereCollider>().enabled = true;
            this.lotteryList[lootindex].transform.DOBlendableLocalMoveBy(new Vector3(0, 2, 0), 0.3f);
            GameObject effn = GameObject.Instantiate(AutoMapConfig.GetIns().rouletteLightEffect);
            effn.transform.position = this.lotteryList[lootindex].transform.position + new Vector3(0, 2, 0);
            Destroy(effn, 1.83f);
            yield return null;
        }



    }
}
