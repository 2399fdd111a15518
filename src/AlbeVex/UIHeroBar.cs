/*
 * Draws the hero's portrait, level, experience bar and animated life bar, and converts gained
 * experience into levels. The life bar uses two masks: the green one jumps straight to the new
 * life and the red one shrinks to it after a delay, with a flash overlay faded on each change.
 * m_showLife remembers the value last drawn, so unchanged life only updates the text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex{
	public class UIHeroBar : MonoBehaviour {

		[HideInInspector]
		public Hero hero;
		public RectTransform redmask;
		public RectTransform greenmask;
		/// <summary>
		/// Full bar width, read from the red mask in Awake; both masks are scaled against it.
		/// </summary>
		private float lifebarw;
		public Text level;
		public Text expvalue;
		public Image expBar;

		public Image namepic;
		public Image icon;
		public Image lightpic;
		public Text life;

		private Tweener m_currectw;
		private Tweener m_flashtw;
		private float m_showLife;

		void Awake(){
			lifebarw = redmask.sizeDelta.x;
			m_currectw = null;
			m_flashtw = null;
			lightpic.color = new Color(1.0f,1.0f,1.0f,0.0f);
		}

		public void  SetHero(Hero nh){
			hero = nh;
			namepic.sprite = ActorConfig.GetIns().GetActorLifeBarNamePic(hero.actorID);
			icon.sprite = hero.icon;
			m_showLife =hero.m_currectLife;

			float lifemax = hero.GetActorAttribute(BuffType.Life, false);

			redmask.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_showLife/lifemax*lifebarw);
			greenmask.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_showLife/lifemax*lifebarw);
			RefreshExpLevel();
			RefreshLifeBar();
		}

		public void RefreshExpLevel(){
			level.text = ""+GameManager.GetGameManager().GetPlayerLevel();

			expvalue.text = ""+GameManager.GetGameManager().GetPlayerExp()+"/"+ActorAttributeConfig.GetIns().GetPlayerExp();
			float f = (float)GameManager.GetGameManager().GetPlayerExp()/(float)(ActorAttributeConfig.GetIns().GetPlayerExp());
			expBar.fillAmount =  f;
		}

		public void AddExp(int exp){
			int pcurexp = GameManager.GetGameManager().GetPlayerExp() + exp;
			bool islevelup = false;
			// The loop leaves a remainder, and the threshold is re-read after each level rise.
			// Strict > means reaching the threshold exactly does not level up. For example, 80 +
			// 50 against 100 leaves 30 and adds one level. Hero.LevelUp runs once even if several
			// levels are gained.
			while(pcurexp > ActorAttributeConfig.GetIns().GetPlayerExp()){
				pcurexp -= ActorAttributeConfig.GetIns().GetPlayerExp();
				GameManager.GetGameManager().SetPlayerLevel(GameManager.GetGameManager().GetPlayerLevel()+1);
				islevelup = true;
			}
			GameManager.GetGameManager().SetPlayerExp(pcurexp);
			if(islevelup){
				hero.LevelUp();
			}
			RefreshExpLevel();
		}

		public void RefreshLifeBar(){
			if(hero == null){
				return;
			}
			float curlife = hero.m_currectLife;
			float curmaxlife =hero.GetActorAttribute(BuffType.Life, false);
			// Negative life is shown as 0 in both the text and the bar widths.
			if(curlife < 0){
				curlife = 0;
			}
			life.text = ""+curlife+"/"+curmaxlife;

			if(m_showLife == curlife){
				return;
			}

			// Any running shrink tween is stopped, so the red bar does not end at an older value.
			if(m_currectw!=null){
				m_currectw.Kill(false);
			}

			m_showLife = curlife;
			greenmask.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_showLife/curmaxlife*lifebarw);

			float curp = curlife/curmaxlife;
			if(curp<0)
				curp =0;
			// The red mask waits 0.5 s, then shrinks over 0.5 s, which leaves the lost part
			// visible between the two masks.
			m_currectw = redmask.DOSizeDelta(new Vector2(curp*lifebarw,redmask.sizeDelta.y),0.5f).SetDelay(0.5f);

			if(m_flashtw !=null){
				m_flashtw.Kill(false);
			}
			// The overlay is set fully opaque and fades to transparent over 0.5 s; a new change
			// restarts the fade.
			lightpic.color = new Color(1.0f,1.0f,1.0f,1.0f);
			m_flashtw = lightpic.DOColor(new Color(1.0f,1.0f,1.0f,0.0f),0.5f);
		}


	}

}
