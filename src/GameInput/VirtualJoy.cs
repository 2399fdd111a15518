/*
 * On-screen joystick that turns one tracked touch into axis values and a press flag in
 * GameInputManager. A press starts in OnPointerDown for PointDown or in PressCheck each frame for
 * AllTime, which records the finger id and, outside Absolute mode, moves the board under the
 * finger. Update then follows that finger. It clamps the knob offset to the board radius, lets
 * Swipe mode drag the board along and applies a dead zone. It then publishes the offset scaled by
 * axesValueMax over the radius. On release the board snaps home, and MoveBackJoy eases the knob
 * and axes back to zero over the following frames.
 */
using UnityEngine;

namespace GameInput{
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using DG.Tweening;
public class VirtualJoy : MonoBehaviour,IPointerDownHandler  {
	public Canvas cav;
	
	//使用的轴
	public enum AxesType{
		Both,
		Horizontal,
		Vertical
	};
	public ControlType controlType = ControlType.Swipe;

	//摇杆使用的类型
	public enum ControlType{
		Absolute,
		Relative,
		Swipe
	};
	public AxesType axesUse = AxesType.Both;
	public string axesNameX = "MoveX";
	public string axesNameY = "MoveY";
	public string shootPressName="PressShoot";

	//使用按压方式
	public enum PressType{
		PointDown,
		AllTime
	};
	public PressType pressType;
	public float axesValueMax = 1;
	
	private bool m_isPress=false;

	/// <summary>
	/// True while the knob eases back to center after a release.
	/// </summary>
	private bool m_isMove=false;
	/// <summary>
	/// Board center in the local space of the board's parent; touch offsets are measured from it.
	/// </summary>
	private Vector2 m_center2d=new Vector2();
	private float m_joyBoardRound;
	private bool m_useX=false;
	private bool m_useY=false;

	/// <summary>
	/// Finger id of the tracked touch, or -1 when none is tracked.
	/// </summary>
	private int m_touchid=-1;
	private Vector2 m_basePos;
	
	public GameObject joyboard;
	public GameObject joy;
	public GameObject joyarrow;
	public GameObject lightpic;
	
	
	public float joyMoveRound=0.5f;

	public float moveThreshold=0.2f;
	public float follow = 0.5f;   //跟随所需要的比例

	public float backSpeed = 8f;  //回复速度
	void Awake()
	{
		// The position the board returns to on every release.
		m_basePos =  joyboard.GetComponent<RectTransform>().anchoredPosition;
		m_center2d = joyboard.GetComponent<RectTransform>().anchoredPosition;
		joyboard.GetComponent<Image>().raycastTarget = false;
		joy.GetComponent<Image>().raycastTarget = false;
		// Radius in board units: a board 200 wide with joyMoveRound 0.5 gives 100, the offset that
		// maps to a full axis value.
		m_joyBoardRound = joyboard.GetComponent<RectTransform>().rect.width * joyMoveRound;
		m_useX = true;
		m_useY = true;
		if(axesUse == AxesType.Horizontal)
		{
			m_useY = false;
		}
		if(axesUse == AxesType.Vertical)
		{
			m_useX = false;
		}
		UpdateValueToInputManager (Vector3.zero);
		if(joyarrow!=null)
		{
			joyarrow.SetActive(false);
		}

		if(lightpic!=null)
		{
			lightpic.SetActive(false);
		}
	}
	void Update () {
		PressCheck ();
		
		if(!m_isPress)
		{
			MoveBackJoy();//回归
			// When released, a joystick bound to "Skill2" keeps its axes untouched, while the
			// others mirror the keyboard or gamepad axes scaled back into board units once the knob is home.
			if(shootPressName!="Skill2"&&!m_isMove)
			{
				float x = Input.GetAxis(axesNameX)*m_joyBoardRound;
				float y = Input.GetAxis(axesNameY)*m_joyBoardRound;
				UpdateValueToInputManager(new Vector3(x,y,0));
			}
			
			return ;
		}
		Vector2 touchP = m_center2d;
		bool istap = false;
		// The press continues only while the tracked finger is Began, Stationary or Moved; if it
		// ended, was canceled or is not found, the else branch releases.
		for(int i=0;i<Input.touchCount;i++)
		{
			if(Input.touches[i].fingerId==m_touchid)
			{
				if(Input.touches[i].phase==TouchPhase.Began||Input.touches[i].phase==TouchPhase.Stationary||Input.touches[i].phase==TouchPhase.Moved)
				{//是这个手指 并且手指没抬起
					Vector2 p = Input.touches[i].position;
					RectTransformUtility.ScreenPointToLocalPointInRectangle(joyboard.transform.parent as RectTransform, p, cav.worldCamera, out touchP);
					istap = true;
					break;
				}
			}
		}
		if(istap)
		{
			Vector2 dis = touchP-m_center2d;
			//限制摇杆的转动幅度
			if(dis.magnitude > m_joyBoardRound)
			{
				// In Swipe mode the overshoot past the radius drags the board: with radius 100 and
				// offset (150,0), the board moves 50 to the right and the knob sits at (100,0).
				if(controlType == ControlType.Swipe )
				{//作为滑动的 那么计算一下
					//点到摇杆圆中心的距离

					Vector2 b = dis - dis.normalized*m_joyBoardRound;
					//扳机圆范围内的位置
					dis = dis.normalized*m_joyBoardRound;
					//移动扳机圆
					m_center2d = joyboard.GetComponent<RectTransform>().anchoredPosition + b;
					// The dragged board is pulled back inside GetCenterRect one axis at a time.
					Rect centerRect = GetCenterRect();
					if(!centerRect.Contains(m_center2d))//超出范围要收回
					{
						if(m_center2d.x<centerRect.xMin)
						{
							m_center2d.x = centerRect.xMin;
						}
						else if(m_center2d.x>centerRect.xMax)
						{
							m_center2d.x = centerRect.xMax;
						}
						if(m_center2d.y<centerRect.yMin)
						{
							m_center2d.y = centerRect.yMin;
						}
						else if(m_center2d.y>centerRect.yMax)
						{
							m_center2d.y = centerRect.yMax;
						}
					}	
					joyboard.GetComponent<RectTransform>().anchoredPosition = m_center2d;
				}
				else
				{
					// The other modes only clamp the knob to the rim.
					dis = dis.normalized*m_joyBoardRound;
				}
			}
			if(controlType == ControlType.Swipe )
			{
				float disMag = dis.magnitude;
				// Past follow times the radius (50 for 100 and 0.5), the board creeps toward the
				// finger at one radius per second, capped so it never passes the knob. An offset
				// of (100,0) with a 0.02 s frame moves the board 2 and leaves 98.
				if(disMag>m_joyBoardRound*follow)
				{ //小圆的移动幅度
					Vector2 m = dis.normalized*m_joyBoardRound*Time.deltaTime;

					
					if(m.magnitude > disMag) m = dis;
					m_center2d = joyboard.GetComponent<RectTransform>().anchoredPosition +m;
					joyboard.GetComponent<RectTransform>().anchoredPosition =m_center2d;
					dis -=  m;
				}
			}

			// Dead zone: offsets under moveThreshold of the radius (20 for 0.2 and 100) report
			// zero.
			if(dis.magnitude < moveThreshold*m_joyBoardRound)
			{
				dis=Vector2.zero;
			}
			joy.GetComponent<RectTransform>().anchoredPosition = dis;
			// Saved so that MoveBackJoy eases back from the last knob position after release.
			m_lastVector = dis;
			
			UpdateValueToInputManager(dis);
			if(joyarrow != null)
			{
				if(dis.magnitude>0)
				{
					//强制显示
					if(!joyarrow.activeInHierarchy)
					{
						joyarrow.SetActive(true);
						joyarrow.GetComponent<Image>().color = new Color(1,1,1,0f);
						//有淡入的动画
						joyarrow.GetComponent<Image>().DOColor(new Color(1,1,1,1),1);

					}

					//求夹角
					float ang = Vector2.Angle(new Vector2(1,0),dis);
					//计算一下当前的角度
					if(Vector2.Angle(new Vector2(0,1),dis)<90)
					{
						// Vector2.Angle is unsigned, 0 to 180, so the sign depends on whether dis
						// points into the upper half: (0,-1) gives 90 and turns into -90.
						joyarrow.transform.localEulerAngles = new Vector3(0,0,ang);
					}
					else
					{
						joyarrow.transform.localEulerAngles = new Vector3(0,0,-ang);
					}

				}
				else
				{
					if(joyarrow.activeInHierarchy)
					{
						joyarrow.SetActive(false);
					}
				}
			}

			if(lightpic != null)
			{
				if(!lightpic.activeInHierarchy)
				{
					//强制显示
					
						lightpic.SetActive(true);
						lightpic.GetComponent<Image>().color = new Color(1,1,1,0f);
						//有淡入的动画
						lightpic.GetComponent<Image>().DOColor(new Color(1,1,1,1),0.5f);
					
					
				}
			}
		}
		else
		{
			// The board snaps home at once, while m_isMove lets MoveBackJoy ease the knob and axes
			// to zero; the press value drops to 0.
			m_touchid = -1;
			
			m_isPress = false;

			m_isMove = true;
			RectTransform t =joyboard.GetComponent<RectTransform>();
			t.anchoredPosition = m_basePos;
			m_center2d = t.anchoredPosition;
			GameInputManager.gameInput.SetValue(shootPressName,0);
			if(joyarrow!=null)
			{
				joyarrow.SetActive(false);
			}

			if(lightpic!=null)
			{
				// Ends the fade tween so it cannot keep running on the hidden image.
				lightpic.GetComponent<Image>().DOKill(true);
				lightpic.SetActive(false);
			}
		}

	}

	private Vector2 m_lastVector=new Vector2();

	public void MoveBackJoy()
	{
		if(m_isMove)
		{
			// Shrinks the knob offset by the radius times backSpeed per second: radius 100 and
			// backSpeed 8 bring a full offset home in 0.125 s. It stops once the offset is under
			// 0.01 or would pass zero.
			float m = m_lastVector.magnitude;
			if(m<0.01f)
			{
				m_isMove = false;
				return;
			}
			//速度应该成 回归圆半径和
			m -= Time.deltaTime*m_joyBoardRound*backSpeed;

			if(m<0)
			{
				m_isMove = false;
				m=0;
			}
			m_lastVector = m_lastVector.normalized*m;

			joy.GetComponent<RectTransform>().anchoredPosition = m_lastVector;
			UpdateValueToInputManager(m_lastVector);
		}
	}
	//停止摇杆的控制
	public void StopJoyTouch()
	{
		// Unlike a finger release, this snaps the knob to center and zeroes the axes at once, with
		// no easing.
		m_isPress = false;
		m_touchid = -1;
		RectTransform t =joyboard.GetComponent<RectTransform>();
		t.anchoredPosition = m_basePos;
		joy.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		//重置
		UpdateValueToInputManager(Vector3.zero);
		GameInputManager.gameInput.SetValue(shootPressName,0);
		if(joyarrow!=null)
		{
			joyarrow.SetActive(false);
		}

		if(lightpic!=null)
		{
			lightpic.GetComponent<Image>().DOKill(true);
			lightpic.SetActive(false);
		}
	}

	void UpdateValueToInputManager(Vector3 vp)
	{
		// The axis value is axesValueMax times the offset over the radius, so a knob on the rim
		// gives ±axesValueMax; a disabled axis is forced to 0.
		if(m_useX)
		{
			
			GameInputManager.gameInput.SetValue(axesNameX,axesValueMax*vp.x/m_joyBoardRound);
		}
		else
		{
			GameInputManager.gameInput.SetValue(axesNameX,0);
		}
		if(m_useY)
		{
			GameInputManager.gameInput.SetValue(axesNameY,axesValueMax*vp.y/m_joyBoardRound);
		}

		else
		{
			GameInputManager.gameInput.SetValue(axesNameY,0);
		}
	}

	Rect GetCenterRect()
	{
		Vector2 center = new Vector2();
		// Area the board center may occupy: this object's size minus the board's, centered on the
		// origin. A 600x400 area with a 200x200 board gives x from -200 to 200 and y from -100 to
		// 100.
		Vector2 border = GetComponent<RectTransform>().sizeDelta-joyboard.GetComponent<RectTransform>().sizeDelta;
		//计算正中心的那个区域
		return new Rect (center.x-border.x/2,center.y-border.y/2,border.x,border.y);
	}
	
	
	
	public void PressCheck()
	{
		// Only AllTime presses are found by polling; PointDown presses come through OnPointerDown.
		if(pressType!=PressType.AllTime)return;
		if(m_isPress)
		{
			return;
		}
		Vector2 sizeDelta =  GetComponent<RectTransform>().sizeDelta;
		
		// The hit area is this object's rect centered on its local origin, and the first touch
		// inside it becomes the tracked finger.
		Rect bgarea = new Rect(-sizeDelta.x/2,-sizeDelta.y/2,sizeDelta.x,sizeDelta.y);	
		Vector3 p = new Vector3();
		for(int i=0;i<Input.touchCount;i++)
		{
			p = Input.touches[i].position;
			
			Vector2 v;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, p, cav.worldCamera, out v);
			if(bgarea.Contains(v))
			{
				m_touchid = Input.touches[i].fingerId;
				m_isPress=true;
				break;
			}
		}
		if(m_isPress)
		{//只是按下
			// Outside Absolute mode the board jumps under the finger, clamped to the center rect.
			if(controlType!= ControlType.Absolute)
			{
				//将屏幕坐标转换成以joy轴的矩阵坐标
				RectTransformUtility.ScreenPointToLocalPointInRectangle (joyboard.transform.parent as RectTransform, (Vector2)p, cav.worldCamera, out m_center2d);
				Rect centerRect = GetCenterRect();
				if(!centerRect.Contains(m_center2d))//超出范围要收回
				{
					if(m_center2d.x<centerRect.xMin)
					{
						m_center2d.x = centerRect.xMin;
					}
					else if(m_center2d.x>centerRect.xMax)
					{
						m_center2d.x = centerRect.xMax;
					}
					if(m_center2d.y<centerRect.yMin)
					{
						m_center2d.y = centerRect.yMin;
					}
					else if(m_center2d.y>centerRect.yMax)
					{
						m_center2d.y = centerRect.yMax;
					}
				}			
				joyboard.GetComponent<RectTransform>().anchoredPosition = m_center2d;
			}
			GameInputManager.gameInput.SetValue(shootPressName,1);//按下按钮
			
		}

	}
		
	
	
	
	public void OnPointerDown(PointerEventData eventData)
	{
		// A second press while one is already tracked is ignored.
		if(pressType!=PressType.PointDown)return;
		//如果已经按下
		if(m_isPress)
		{
			return;
		}
		if(controlType!= ControlType.Absolute)
		{
			//将屏幕坐标转换成以joy轴的矩阵坐标
			RectTransformUtility.ScreenPointToLocalPointInRectangle (joyboard.transform.parent as RectTransform, eventData.pressPosition, cav.worldCamera, out m_center2d);
			
			Rect centerRect = GetCenterRect();
			if(!centerRect.Contains(m_center2d))//超出范围要收回
			{
				if(m_center2d.x<centerRect.xMin)
				{
					m_center2d.x = centerRect.xMin;
				}
				else if(m_center2d.x>centerRect.xMax)
				{
					m_center2d.x = centerRect.xMax;
				}
				if(m_center2d.y<centerRect.yMin)
				{
					m_center2d.y = centerRect.yMin;
				}
				else if(m_center2d.y>centerRect.yMax)
				{
					m_center2d.y = centerRect.yMax;
				}
			}
			joyboard.GetComponent<RectTransform>().anchoredPosition = m_center2d;
		}
		
		
		//按下 该设备被标记成已经按下
		m_isPress=true;
		
		
		// The finger id comes from the touch whose current position equals the press position.
		for(int i=0;i<Input.touchCount;i++)
		{
			if(Input.touches[i].position == eventData.pressPosition)
			{
				m_touchid = Input.touches[i].fingerId;
				break;
			}
		}

		//摇杆按下按钮的输入类型
		
		GameInputManager.gameInput.SetValue(shootPressName,1);//按下按钮
	}
	
	
	

}
}
