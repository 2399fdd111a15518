/*
 * Weapon selection panel built on UIBase: Start prepares the scroll view, hides the icon template
 * and slides the panel off to the right, while HideUI refreshes the current actor's weapon before
 * moving the panel away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AlbeVex
{
	public class WeaponList : UIBase {
		public RectTransform content;
		//武器信息显示
		public Image iconmodule;//图标模板
		
		private ScrollRect m_scrollrect;
		
		
		public GameObject[] weaponlist;//武器列表
		private UIButtonGun m_select = null;//按钮本身
		
		Dictionary<GameObject,UIButtonGun> m_weaponInforList = new Dictionary<GameObject, UIButtonGun>();
		
		
		void Start () {
			InitUI ();
			m_weaponInforList.Clear();
			
			// The ScrollRect is looked up on content's grandparent, so content must sit two levels
			// below it.
			m_scrollrect = content.transform.parent.parent.GetComponent<ScrollRect>();
			m_select = null;//按钮本身	 
			
			iconmodule.gameObject.SetActive(false);
			
			loadWeaponIcon();
			//先隐藏
			HideUI(HideUIDir.Right);
			
			
		}
		
		private void loadWeaponIcon()
		{
		}
		
		
		public void ResetScrollPos()
		{
		}
		
		public void ChooseWeapon(GameObject gun)
		{
				
		}
		
		
		public override void HideUI ()
		{
				uilvsc.GetCurrectActor().ResetWeapon();//同时刷新主角的武器信息
				uilvsc.UIMove(gameObject,uilvsc.pageCureve,hidepos-basepos,1f*0.5f,1);
		}
		
		
	}
}
