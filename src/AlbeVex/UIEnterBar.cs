/*
 * Keeps a list of interactable objects that are registered and unregistered from outside, and
 * shows this bar while any of them remain, highlighting the one nearest the current hero. Update
 * and OnPointerClick both drop destroyed entries first and then call ShowCheck. ShowCheck compares
 * the nearest object with the stored highlightObj. When they differ, it moves the flashing
 * HighlightableObject component and the "InforCall" true/false messages to the new object and pops
 * the bar in. When the list empties, it clears the highlight and shrinks the bar to zero. A click
 * sends "EnterCall" to the nearest object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace AlbeVex
{
	public class UIEnterBar : MonoBehaviour,IPointerClickHandler
    {

        private List<GameObject> enterObject = new List<GameObject>();

		private GameObject highLightObj;


		void Awake()
		{
			// The bar starts hidden. With an empty list and no highlight, the ShowCheck below
			// leaves it at zero scale.
			transform.localScale = Vector3.zero;
			highLightObj = null;
			enterObject.Clear();

			ShowCheck();
		}
        //记录视野范围内的可交互对象
        public void AddEnterObject(GameObject obj)
        {
            // Duplicates are ignored, so each object is listed once and one RemoveEnterObject(obj)
            // removes it fully.
            if (enterObject.Contains(obj))
                return;
            enterObject.Add(obj);
        }
        /// <summary>
        /// Empties the list without un-highlighting anything. The next ShowCheck sees the empty
        /// list and performs the hide.
        /// </summary>
        public void RemoveEnterObject()
        {
            enterObject.Clear();
        }
        public void RemoveEnterObject(GameObject obj)
        {
            if (enterObject.Contains(obj))
                enterObject.Remove(obj);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
			NullObjectCheck();
			ShowCheck();

            // Pruning runs before this count check, so destroyed entries cannot receive the
            // message.
            if (enterObject.Count > 0)
				GetEnterObj().SendMessage("EnterCall");
        }
		void Update()
		{
			NullObjectCheck();
			ShowCheck();
		}



		public GameObject GetEnterObj()
		{
			Vector3 heroPosition = AutoGameControl.GetIns().currectHero.transform.position;
			// The strict comparison keeps the earlier entry on ties: distances 3, 3, 5 pick index
			// 0. Objects 10000 or more units away are never chosen, so the result is null if every
			// entry is that far.
			float dis = 10000f;
			GameObject nearobj = null;
			if(enterObject.Count > 0)
			{
				for (int i = 0; i < enterObject.Count; i++)
				{
					float objdis = (enterObject[i].transform.position - heroPosition).magnitude;
					if(objdis < dis)
					{
						dis = objdis;
						nearobj = enterObject[i];
					}
				}
			}
			return nearobj;
		}

		public void ShowCheck()
		{
			if (enterObject.Count > 0)
			{
				GameObject showobj = GetEnterObj();
				if(showobj != highLightObj)
				{
					// Finishes any running scale tween so the restart from zero is not overridden
					// by a half-finished show or hide.
					transform.DOComplete();
					transform.localScale = Vector3.zero;
					transform.DOScale(new Vector3(1f,1f,1f),0.2f).SetEase(Ease.OutBack);
					if(highLightObj != null)
					{
						if(highLightObj.GetComponent<HighlightableObject>() != null)
						{
							highLightObj.GetComponent<HighlightableObject>().FlashingOff();
							// DestroyImmediate removes the component at once, so a later
							// GetComponent on this object sees none.
							DestroyImmediate(highLightObj.GetComponent<HighlightableObject>());
						}
						highLightObj.SendMessage("InforCall",false,SendMessageOptions.DontRequireReceiver);
					}
					highLightObj = showobj;
					// A fresh component is added every time the nearest object changes; the block
					// above removes it when the highlight moves away.
					HighlightableObject ho = highLightObj.AddComponent<HighlightableObject>();
					ho.FlashingOn(Color.white,new Color(1f,1f,1f,0.5f),2f);
					highLightObj.SendMessage("InforCall",true,SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				// A destroyed object compares equal to null but still hides the bar.
				if((object)highLightObj != null)
				{
					// Unity's overloaded null test skips calls on a destroyed object, but the
					// reset and the hide tween still run.
					if(highLightObj != null && highLightObj.GetComponent<HighlightableObject>() != null)
					{
						highLightObj.GetComponent<HighlightableObject>().FlashingOff();
						DestroyImmediate(highLightObj.GetComponent<HighlightableObject>());
					}
					if(highLightObj != null)
						highLightObj.SendMessage("InforCall",false,SendMessageOptions.DontRequireReceiver);
					highLightObj = null;
					transform.DOComplete();
					transform.localScale = new Vector3(1f,1f,1f);
					transform.DOScale(Vector3.zero,0.2f).SetEase(Ease.InBack);
				}

			}
		}

		public void NullObjectCheck()
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // element into slot i.
            for (int i = 0; i < enterObject.Count; )
            {
                if (enterObject[i] == null)
                {
                    enterObject.RemoveAt(i);
                }
                else
                    i++;
            }
        }

    }
}
