/*
 * Lists the player's equipped weapons and then the stored ones as one scrolling column, and lets
 * the player upgrade, equip, swap or sell the selected weapon. One combined index covers both
 * lists, with equipped weapons first. GetWeaponByIndex maps that index back to the right list, and
 * m_index holds the current selection. Each change to a list follows the same order: edit the
 * list, save both lists to GameManager, then rebuild the column with ReloadWeaponList, which
 * reselects a row through ChooseWeapon. Changes that affect the equipped set also tell the hero
 * and the main HUD to update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace AlbeVex{
	public class UIGunUpgrade : MonoBehaviour {

		public Image uiequep;
		public Image uicell;
		public ScrollRect m_scroll;
		public UIChooseScene uichoose;

		public GameObject content;
		public Text equepnum;
		public UIGunModule gunmodule;
		public Button upgrade;
		public Button equep;
		public Button cellbtn;
		public Image gempic;
		public Image goldpic;
		public Text price;
		public Text sellPrice;
		public UIGunInfor currectguninfor;

		public Image gunIndexPic;
		public Text needLevelup;


		public Button[] equepminilist;
		public Sprite[] equeppics;

		public AudioClip upgradeclip;

		public AudioClip callShop;

		/// <summary>
		/// One row per weapon, in combined-index order.
		/// </summary>
		private List<UIGunModule> m_moduleList;

		private List<Weapon> m_weaponlist;
		private List<Weapon> m_equepList;

		/// <summary>
		/// Combined index of the selected row, or -1 when none is selected. ChooseWeapon does
		/// nothing when asked for the row already selected, so callers set this to -1 to force a
		/// redraw.
		/// </summary>
		private int m_index;

		/// <summary>
		/// Upgrade cost for the selected weapon, set in ChooseWeapon and charged in UpgradeWeapon.
		/// </summary>
		private int m_currecPrice;
		private int m_cellPrice;

		/// <summary>
		/// Currency charged for upgrades; ChooseWeapon always sets it to Gold.
		/// </summary>
		private CurrencyType ctype;


		void Awake(){
			m_index = -1;
			uiequep.gameObject.SetActive(false);
			uicell.gameObject.SetActive(false);

			m_moduleList = new List<UIGunModule>();
			ReloadWeaponList(GameManager.GetGameManager().GetPlayerWeaponIndex());

		}

		/// <summary>
		/// Destroys and recreates every row, so any index held before the call refers to the new
		/// layout. If chooseindex is -1, which happens after the last weapon is sold, nothing is
		/// selected because m_index has just been reset to -1.
		/// </summary>
		private void ReloadWeaponList(int chooseindex){
			m_index = -1;
			for(int i=0 ;i<m_moduleList.Count ;i++){
				Destroy(m_moduleList[i].gameObject);
			}
			m_moduleList.Clear();

			m_equepList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
			m_weaponlist = GameManager.GetGameManager().GetPlayerWeaponList();

			// Content height is (row height + 5) times the weapon count, so the scroll range fits
			// every row.
			content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (gunmodule.GetComponent<RectTransform>().sizeDelta.y+5)*GetWeaponNum());
			for(int i=0 ;i<m_equepList.Count ;i++){
				UIGunModule module = Instantiate(gunmodule,content.transform,false);
				module.gunui = this.gameObject;
				module.index = m_moduleList.Count;
				module.SetGunInfor(m_equepList[i],true);
				module.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				m_moduleList.Add(module);
			}
			for(int i=0 ;i<m_weaponlist.Count ;i++){
				UIGunModule module = Instantiate(gunmodule,content.transform,false);
				module.gunui = this.gameObject;
				module.index = m_moduleList.Count;
				module.SetGunInfor(m_weaponlist[i],false);
				module.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				m_moduleList.Add(module);
			}
			// The row template is detached after cloning.
			gunmodule.transform.SetParent(null);
			equepnum.text = TextConfig.GetIns().GetText(387)+" "+m_equepList.Count;

			ChooseWeapon( chooseindex);
		}

		public int GetWeaponNum(){
			return m_equepList.Count + m_weaponlist.Count;
		}

		/// <summary>
		/// With 2 equipped and 3 stored weapons, index 1 returns m_equepList[1] and index 3 returns
		/// m_weaponlist[1]; anything outside 0 to 4 returns null.
		/// </summary>
		private Weapon GetWeaponByIndex(int index){
			if(index>=0 && index <GetWeaponNum()){
				if(index < m_equepList.Count){
					return m_equepList[index];
				}else{
					return m_weaponlist[index-m_equepList.Count];
				}
			}else{
				return null;
			}
		}

		public void ScrollToWeapon(int index){
			if(index<0){
				index = 0;
			}
			if(index>=GetWeaponNum()){
				index = GetWeaponNum()-1;
			}
			// Index 0 maps to the top (1) and the last index to the bottom (0); a single weapon
			// stays at the top.
			m_scroll.verticalNormalizedPosition = GetWeaponNum() > 1 ? 1-(float)index/(float)(GetWeaponNum()-1) : 1;
		}

		public void ChooseWeapon(int index){
			uiequep.gameObject.SetActive(false);
			if(index == m_index){
				return;
			}
			m_index = index;
			currectguninfor.SetGunInfor(GetWeaponByIndex(m_index));

			// A copy of the weapon with gunLevel one higher is used to highlight next-level stats
			// and to check against MaxLevel. The real weapon is not changed.
			Weapon standard =new Weapon(GetWeaponByIndex(m_index).gunID,GetWeaponByIndex(m_index).baseLevel,GetWeaponByIndex(m_index).starLevel,GetWeaponByIndex(m_index).gunLevel
				,GetWeaponByIndex(m_index).skillID1,GetWeaponByIndex(m_index).skillID2);
			upgrade.gameObject.SetActive(true);
			standard.gunLevel = standard.gunLevel+1;

			gempic.gameObject.SetActive(false);
			goldpic.gameObject.SetActive(true);
			ctype = CurrencyType.Gold;

			Weapon wp = GetWeaponByIndex(m_index);
			var gunprefeb = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject;
			// The price is computed from the weapon's current levels through its gun prefab loaded
			// from Resources.
			m_currecPrice = gunprefeb.GetComponent<GunAttribute>().GetGunUpgradePrice(wp.baseLevel,wp.starLevel,wp.gunLevel);
			price.text = ""+m_currecPrice;

			currectguninfor.SetHightLightColor(standard);


			// Once the next level would exceed MaxLevel, the upgrade button is replaced with a
			// notice.
			if(standard.gunLevel > standard.MaxLevel){
				upgrade.gameObject.SetActive(false);
				needLevelup.gameObject.SetActive(true);
				needLevelup.text = TextConfig.GetIns().GetText(388);
			}else{
				upgrade.gameObject.SetActive(true);
				needLevelup.gameObject.SetActive(false);
			}



			for(int i=0 ;i<m_moduleList.Count ;i++){
				if(m_index ==i){
					m_moduleList[i].selectpic.gameObject.SetActive(true);
				}else{
					m_moduleList[i].selectpic.gameObject.SetActive(false);
				}
			}


			// Equip and sell buttons appear only for stored weapons, meaning combined indexes at
			// or after the equipped count.
			if(m_index >= m_equepList.Count){
				equep.gameObject.SetActive(true);
				cellbtn.gameObject.SetActive(true);
			}else{
				equep.gameObject.SetActive(false);
				cellbtn.gameObject.SetActive(false);
			}
		}

		public void UpgradeWeapon(){

			uiequep.gameObject.SetActive(false);
			int tmpcurrecy = GameManager.GetGameManager().GetCurrencyByType(ctype);
			// When the player cannot pay, the gem shop opens and a sound plays; nothing is charged
			// or upgraded.
			if( tmpcurrecy < m_currecPrice){
				AutoGameControl.GetIns().uigame.ShowGemShop();
				GameSound.GetIns().PlaySound(callShop);
				return;
			}

			GameSound.GetIns().PlaySound(upgradeclip);

			GameManager.GetGameManager().AddCurrencyByType(ctype,-m_currecPrice);
			AutoGameControl.GetIns().uigame.RefreshGold();
			if(ctype == CurrencyType.Gold){
				TrackingManager.GetIns().UseGold(m_currecPrice,"upgrade_gun");
			}else if(ctype == CurrencyType.Gem){
				TrackingManager.GetIns().UseGem(m_currecPrice,"upgrade_gun");
			}

			// The level is raised on the weapon object inside the list, so saving both lists
			// afterwards persists it.
			GetWeaponByIndex(m_index).gunLevel = GetWeaponByIndex(m_index).gunLevel +1 ;

			int index = m_index;
			// Clearing m_index makes ChooseWeapon redraw the same row, which recomputes the price
			// for the new level.
			m_index = -1;
			ChooseWeapon(index);

			bool isequep = false;
			if(m_index < m_equepList.Count){
				isequep = true;
			}
			m_moduleList[m_index].SetGunInfor(GetWeaponByIndex(m_index),isequep);

			GameManager.GetGameManager().SetPlayerWeaponList(m_weaponlist);
			GameManager.GetGameManager().SetPlayerEquepWeaponList(m_equepList);

			// The hero's attributes are reset after the lists are saved, so the upgraded weapon is
			// included.
			AutoGameControl.GetIns().currectHero.ResetAttribute(0,GameManager.GetGameManager().GetPlayerLevel());
			AutoGameControl.GetIns().uigame.heroBar.RefreshLifeBar();
			
			AutoGameControl.GetIns().uigame.SwapBtnShowCheck();

			TrackingManager.GetIns().UpgradeGun(GetWeaponByIndex(m_index).gunID,GetWeaponByIndex(m_index).baseLevel,GetWeaponByIndex(m_index).starLevel,GetWeaponByIndex(m_index).gunLevel.ToString());
		}

		public void CloseUI(){
			AutoGameControl.GetIns().uigame.RemoveUI(this.gameObject);
		}

		public void EquepWeapon(){
			// When the equipped list is full, the stored weapon is not moved. Instead the slot
			// picker opens, and choosing a slot calls ChangeEquep.
			if(m_equepList.Count <GameManager.GetGameManager().GetPlayerEquepMaxNumber()){
				if(m_index >= m_equepList.Count){
					Weapon wp = m_weaponlist[m_index -  m_equepList.Count];
					m_weaponlist.RemoveAt(m_index -  m_equepList.Count);
					m_equepList.Add(wp);

					GameManager.GetGameManager().SetPlayerWeaponList(m_weaponlist);
					GameManager.GetGameManager().SetPlayerEquepWeaponList(m_equepList);

					// The newly equipped weapon is last among the equipped weapons, so it is
					// selected at index m_equepList.Count-1.
					ReloadWeaponList(m_equepList.Count-1);

					AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
					AutoGameControl.GetIns().currectHero.ResetWeapon();

					TrackingManager.GetIns().EquepGun(wp.gunID,wp.baseLevel,wp.starLevel,wp.gunLevel.ToString());
				}
			}else{
				uiequep.gameObject.SetActive(true);
				ResetMiniEquep();
			}
		}

		private void ResetMiniEquep(){
			for(int i=0 ;i<equepminilist.Length ;i++){
				if(i>=m_equepList.Count){
					equepminilist[i].gameObject.SetActive(false);
				}else{
					equepminilist[i].gameObject.SetActive(true);
					var gunprefeb = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(m_equepList[i].gunID)) as GameObject;
					// The frame sprite is indexed by starLevel, so equeppics needs an entry for
					// every star level used.
					equepminilist[i].GetComponent<Image>().sprite = equeppics[m_equepList[i].starLevel];
					equepminilist[i].transform.GetChild(0).GetComponent<Image>().sprite = gunprefeb.GetComponent<GunAttribute>().icon;
				}
			}
		}

		/// <summary>
		/// Swaps the selected stored weapon with the equipped slot equepindex, so each list keeps
		/// its length. After the rebuild, the selection and scroll move to that slot.
		/// </summary>
		public void ChangeEquep(int equepindex){
			if(m_index >= m_equepList.Count){
				Weapon wp = m_weaponlist[m_index -  m_equepList.Count];

				m_weaponlist[ m_index -  m_equepList.Count] = m_equepList[equepindex];
				m_equepList[equepindex] = wp;

				GameManager.GetGameManager().SetPlayerWeaponList(m_weaponlist);
				GameManager.GetGameManager().SetPlayerEquepWeaponList(m_equepList);

				ReloadWeaponList(equepindex);
				ScrollToWeapon(equepindex);

				ResetMiniEquep();

				uiequep.gameObject.SetActive(false);
				AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
				AutoGameControl.GetIns().currectHero.ResetWeapon();

				TrackingManager.GetIns().EquepGun(wp.gunID,wp.baseLevel,wp.starLevel,wp.gunLevel.ToString());
			}
		}

		public void ShowSell(){
			// Equipped weapons cannot be sold from here.
			if(m_index < m_equepList.Count){
				return;
			}
			uicell.gameObject.SetActive(true);

			Weapon wp = GetWeaponByIndex(m_index);
			var gunprefeb = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wp.gunID)) as GameObject;
			m_cellPrice = gunprefeb.GetComponent<GunAttribute>().GetGunCellPrice(wp.baseLevel,wp.starLevel,wp.gunLevel);
			sellPrice.text = ""+m_cellPrice;
		}

		/// <summary>
		/// Called with false to cancel, which only hides the confirmation panel.
		/// </summary>
		public void CellConfim(bool iscell){
			if(iscell){
				TrackingManager.GetIns().SellGun(GetWeaponByIndex(m_index).gunID,GetWeaponByIndex(m_index).baseLevel,GetWeaponByIndex(m_index).starLevel,GetWeaponByIndex(m_index).gunLevel.ToString());

				GameManager.GetGameManager().AddCurrencyByType(CurrencyType.Gold,m_cellPrice);
				AutoGameControl.GetIns().uigame.RefreshGold();

				TrackingManager.GetIns().GetGold(m_cellPrice,"cell_gun");

				int index = m_index;
				// The sale is tracked and paid before the weapon is removed, while m_index still
				// points at it.
				if(index < m_equepList .Count){
					m_equepList.RemoveAt(index);
				}else{
					m_weaponlist.RemoveAt(index- m_equepList .Count);
				}

				GameManager.GetGameManager().SetPlayerWeaponList(m_weaponlist);
				GameManager.GetGameManager().SetPlayerEquepWeaponList(m_equepList);

				// If the sold weapon was the last row, the selection moves back to the new last
				// row. With 3 rows and index 2, it moves to index 1.
				if(index >=  m_weaponlist.Count + m_equepList .Count){
					index =  m_weaponlist.Count + m_equepList .Count -1;
				}
				ReloadWeaponList(index);
				ScrollToWeapon(index);

				ResetMiniEquep();

				uiequep.gameObject.SetActive(false);

				AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
				AutoGameControl.GetIns().currectHero.ResetWeapon();
			}
			uicell.gameObject.SetActive(false);
		}

	}

}
