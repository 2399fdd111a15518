/*
 * Runs the gun shop screen: rolls a random weapon for gold, gem or video purchases and lets the
 * player refresh the shop stock. Awake gives each of the three purchase panels a reference back to
 * this screen, and Start prices a paid refresh and starts a coroutine. Every 0.3 seconds that
 * coroutine compares the saved refresh time with the clock, redraws the countdown and sets
 * m_isfree. ReloadGunShop reads m_isfree to decide whether a refresh is free or costs gems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace AlbeVex{
	
	public class UIGunShop : MonoBehaviour {

		public GameObject uiBuy;
		public UIVideoBuy videobuy;
		public UICurrecyBuy goldbuy;
		public UICurrecyBuy gembuy;

		public Text refreshtime;
		public Text refreshprice;
		public Image refreshgem;
		public Text refreshFree;

		/// <summary>
		/// Number of seconds after the last refresh before the next one is free.
		/// </summary>
		public int freetime = 10;
		/// <summary>
		/// Gem cost of a refresh when it is not free; Start replaces the default.
		/// </summary>
		private int m_freshprice = 5;

		/// <summary>
		/// Written only by TimeTick, so a refresh is free only after that coroutine has run once
		/// past the wait.
		/// </summary>
		private bool m_isfree;


		void Awake(){
			m_isfree = false;
			goldbuy.gunui = this;
			videobuy.gunui = this;
			gembuy.gunui = this;
		}

		void Start () {
			// Integer division by 5, so a gem price of 23 gives a refresh cost of 4.
			m_freshprice = ActorAttributeConfig.GetIns().GetWeaponData(GameManager.GetGameManager().GetPlayerLevel()).gemprice /5;
			StartCoroutine("TimeTick");
		}

		public void ReloadGunList(){

		}

		public void CloseUI(){
			AutoGameControl.GetIns().uigame.RemoveUI(this.gameObject);
		}

		public void ReloadGunShop(){
			// Both branches reset the saved refresh time and all three panels. Only the paid
			// branch charges gems and refreshes the currency display; when gems are short it opens
			// the gem shop and nothing resets.
			if(m_isfree){
				GameManager.GetGameManager().ResetShopRefreshTime();
				goldbuy.ResetModule();
				gembuy.ResetModule();
				videobuy.ResetModule();
				TrackingManager.GetIns().RefreshShop("free");
			}else{
				if(GameManager.GetGameManager().GetCurrencyByType(CurrencyType.Gem)>=m_freshprice){
					GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gem,-m_freshprice);
					TrackingManager.GetIns().UseGem(m_freshprice,"refresh_shop");
					GameManager.GetGameManager().ResetShopRefreshTime();
					goldbuy.ResetModule();
					gembuy.ResetModule();
					videobuy.ResetModule();
					AutoGameControl.GetIns().uigame.RefreshGold();
					TrackingManager.GetIns().RefreshShop("gem");
				}else{
					AutoGameControl.GetIns().uigame.ShowGemShop();
				}
			}
		}

		public void ShowBuy(int gunindex,CurrencyType ctype){
			GameObject go = AutoGameControl.GetIns().uigame.PushUI(uiBuy);

			// Star level and skill ranges depend on the purchase type; the gem purchase is the
			// only one that rolls a second skill. The int overload of Random.Range excludes its
			// maximum, so stars fall in [minstar, maxstar-1]. Unrolled skill slots stay at -1.
			GameObject gun = RewardConfig.GetIns().gunList[gunindex];
			int starindex = 1;
			int skillindex = -1;
			int skillindex2 = -1;
			int minstar = 0;
			if(ctype ==CurrencyType.Gold){
				starindex = UnityEngine.Random.Range(goldbuy.minstar,goldbuy.maxstar);
				skillindex = UnityEngine.Random.Range(0,SkillConfig.GetIns().skillList.Length);
				minstar = goldbuy.minstar;
			}else if(ctype ==CurrencyType.Gem){
				starindex = UnityEngine.Random.Range(gembuy.minstar,gembuy.maxstar);
				skillindex = UnityEngine.Random.Range(0,SkillConfig.GetIns().skillList.Length);
				skillindex2 = UnityEngine.Random.Range(0,SkillConfig.GetIns().skillList.Length);
				minstar = gembuy.minstar;
			}else if(ctype ==CurrencyType.Video){
				starindex = UnityEngine.Random.Range(videobuy.minstar,videobuy.maxstar);
				skillindex = UnityEngine.Random.Range(0,SkillConfig.GetIns().skillList.Length);
				minstar = videobuy.minstar;
			}
			Weapon w = new Weapon(gun.GetComponent<GunAttribute>().GunID,GameManager.GetGameManager().GetPlayerLevel(),starindex,0,skillindex,skillindex2);
			// The new weapon is added to the unequipped list and saved before the result window
			// shows it.
			List<Weapon> weaponlist = GameManager.GetGameManager().GetPlayerWeaponList();
			weaponlist.Add(w);
			GameManager.GetGameManager().SetPlayerWeaponList(weaponlist);

			go.GetComponent<UIBuyWeapon>().SetGunInfor(w,minstar);
			AutoGameControl.GetIns().uigame.RefreshGold();

			TrackingManager.GetIns().GetGun(w.gunID,w.baseLevel,w.starLevel,ctype.ToString()+"buy");
		}

		public GameObject GetTutorialBuyButton(){
			return gembuy.buybtn.gameObject;
		}

		IEnumerator TimeTick(){
			while(true){
				DateTime dt =  GameManager.GetGameManager().GetShopRefreshTime();
				// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole elapsed
				// seconds.
				long scd =DateTime.Now.Ticks - dt.Ticks;
				scd = scd/10000000;
				if(scd>=freetime){
					refreshtime.text = "00:00";
					refreshgem.gameObject.SetActive(false);
					refreshprice.gameObject.SetActive(false);
					refreshFree.gameObject.SetActive(true);
					m_isfree = true;
				}else{
					// Seconds left are shown as zero-padded mm:ss. For example, 125 seconds gives
					// f = 2, then 125 % 60 = 5, so the text is "02:05".
					long delta = freetime - scd;

					long f = Mathf.FloorToInt(delta/60f);
					if(f>=10){
						refreshtime.text = ""+f+":";
					}else{
						refreshtime.text = "0"+f+":";
					}

					f = delta%60;
					if(f>=10){
						refreshtime.text = refreshtime.text + f;
					}else{
						refreshtime.text = refreshtime.text+"0"+f;
					}

					refreshprice.text = ""+m_freshprice;
					refreshgem.gameObject.SetActive(true);
					refreshprice.gameObject.SetActive(true);
					refreshFree.gameObject.SetActive(false);
					m_isfree = false;

				}
				yield return new WaitForSeconds(0.3f);
			}
		}

	}

}
