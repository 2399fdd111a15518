/*
 * Tuning panel for the Windows editor: sliders read and write the hero's move acceleration, the
 * joystick return speed and the camera offset. InitData fills the sliders one second after start,
 * ReloadData does the same on request, and each Change method writes a slider back to its target
 * and refreshes its label. ShowHide slides the panel in or out, and Update shows the hero's speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using AlbeVex;
using GameInput;

public class UITestManager : MonoBehaviour 
{
    public UITestValue moveAddSpeed;
    public UITestValue joybackspeed;
    public UITestValue camdes;
    public UITestValue camdegree;

    public Text actorspeed;

    public VirtualJoy movejoy;

    Vector2 basepos;

    /// <summary>
    /// Set true and then flipped by ShowHide in Start, so the panel starts hidden.
    /// </summary>
    bool isshow = true;

    // Use this for initialization
	void Start () 
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Outside the Windows editor the panel destroys itself and does nothing else.
            Destroy(gameObject);
            return;
        }

        isshow = true;
        basepos = GetComponent<RectTransform>().anchoredPosition;
        ShowHide();
        StartCoroutine("InitData");
	}


    /// <summary>
    /// Waits one second before reading the hero, joystick and camera values.
    /// </summary>
    IEnumerator InitData()
    {
        yield return new WaitForSeconds(1f);
        moveAddSpeed.slider.value = AutoGameControl.GetIns().currectHero.moveAddSpeed;
        moveAddSpeed.SliderChange();

        joybackspeed.slider.value = movejoy.backSpeed;
        joybackspeed.SliderChange();

        
        // The camdes slider edits addPos.y and the camdegree slider edits addPos.z of the camera
        // offset.
        camdes.slider.value = AutoGameControl.GetIns().heroCamera.addPos.y;
        camdes.SliderChange();


        camdegree.slider.value = AutoGameControl.GetIns().heroCamera.addPos.z;
        camdegree.SliderChange();
    }

    public void ReloadData()
    {
        moveAddSpeed.slider.value = AutoGameControl.GetIns().currectHero.moveAddSpeed;
        moveAddSpeed.SliderChange();

        joybackspeed.slider.value = movejoy.backSpeed;
        joybackspeed.SliderChange();


        camdes.slider.value = AutoGameControl.GetIns().heroCamera.addPos.y;
        camdes.SliderChange();


        camdegree.slider.value = AutoGameControl.GetIns().heroCamera.addPos.z;
        camdegree.SliderChange();
    }

    public void ChangeMoveAddSpeed()
    {
        AutoGameControl.GetIns().currectHero.moveAddSpeed = moveAddSpeed.slider.value;
        moveAddSpeed.SliderChange(); 
    }

    public void ChangeJoyBackSpeed()
    {
        movejoy.backSpeed = joybackspeed.slider.value;
        joybackspeed.SliderChange();
    }

    public void ChangeCameraDes()
    {
        AutoGameControl.GetIns().heroCamera.addPos.y = camdes.slider.value;
        camdes.SliderChange();
    }

    public void ChangeCameraDegree()
    {
        AutoGameControl.GetIns().heroCamera.addPos.z = camdegree.slider.value;
        camdegree.SliderChange();
    }


    /// <summary>
    /// Toggles isshow, then places the panel at its base spot or one panel width to the left.
    /// </summary>
    public void ShowHide()
    {       
        if (isshow)
        {
            isshow = false;
        }
        else
        {
            isshow = true;
        }


        if (isshow)
        {
            GetComponent<RectTransform>().anchoredPosition = basepos;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = basepos + new Vector2(-GetComponent<RectTransform>().sizeDelta.x,0);
        }
    }

	// Update is called once per frame
	void Update () 
    {
        Hero hero = AutoGameControl.GetIns().currectHero;

        if (hero != null)
        {
            Vector3 v = hero.GetComponent<Rigidbody>().velocity;
            // Drops vertical motion, so the number is ground speed only; the full velocity vector
            // is appended after it.
            v.y = 0;
            // "f2" gives two decimals, for example 3.46 for a ground velocity of (3, 0, 1.73).
            actorspeed.text = v.magnitude.ToString("f2") + hero.GetComponent<Rigidbody>().velocity;
        }

	}
}
