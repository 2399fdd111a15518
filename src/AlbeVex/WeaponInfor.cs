/*
 * Holds the inspector references for one weapon's shop entry: currency icons, price and DPS text,
 * line images, action buttons and a view transform, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
	public class WeaponInfor : MonoBehaviour {
		
		
		
		
		
		public Image goldIcon;
		public Image gemIcon;
		//显示这个武器的售价
		public Text price;
		public Text dps;
		public Image lvbline;
		public Image priceline;
		
		
		[HideInInspector]
		private GameObject gun = null;
		
		private bool m_isLock = true;
		
		public UILevelScene uilvsc;
		
		
		public GameObject viewBtn;
		public GameObject buyBtn;
		public GameObject equipBtn;
		public GameObject levelupBtn;
		public Transform viewTransform;
	}
}
