/*
 * Describes one square cell of a row-major map grid and decides, for each local grid position and
 * layer, which cube prefab to place and how far to turn it about y. The cross bitmask marks which
 * sides have a road leading out: bit 1 is +y, 4 is −y, 2 is −x and 8 is +x. IsRoadGird and
 * GetRoadCube use it to shape a cross-shaped road through the cell's centre. WallInit has to run
 * before GetGridCube or IsDoorGird, since it sets planeRect and, for PlayAction, the picture that
 * PlayAction reads floor pieces, walls and dynamic objects from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AlbeVex
{
	/// <summary>
	/// The answer to a single cell query; GetGridCube returns null instead where nothing goes on
	/// that layer.
	/// </summary>
	public class GirdCubeInfor
	{
		public GameObject cubeobj;
		public float rotatey;//绕y轴（向上）的轴旋转多少度
	}

	/// <summary>
	/// Base cell. x and y passed to its methods are local to the cell (0 to width−1), because only
	/// rect's size is used, never its position.
	/// </summary>
	public class ActionInforBase
	{
		public List<GameObject> dynamicObject=new List<GameObject>();

		//地格配置
		public AutoCubeConfig cubeconfig;
		//地格索引
		public int actionIndex;
		//矩形
		public Rect rect;
		//建造方块的范围
		public Rect planeRect;
		//方向
		public int cross;
		//地格类型
		public ActionType type;
		
		public Transform triggerPare;

		protected Rect picRect;
		protected Texture2D wallTexture;

		/// <summary>
		/// Lays cells out row by row. For example, index 7 with 5 cells per row and size 15 gives
		/// rect.x = (7%5)*15 = 30 and rect.y = (7/5)*15 = 15.
		/// </summary>
		public ActionInforBase(int index,int actionsize,int actionRowNum)
		{
			actionIndex=index;
			rect=new Rect();
			rect.x=(index%actionRowNum)*actionsize;
			rect.y=(index/actionRowNum)*actionsize;
			rect.width=actionsize;
			rect.height=actionsize;

			cross=0;
			type=ActionType.Null;
		}

		/// <summary>
		/// Counts the open road sides among the four direction bits; for example, cross = 5 (bits 1
		/// and 4) gives 2.
		/// </summary>
		public int GetCrossNumber()
		{
			int num=0;
			if((cross&1)>0)
				num++;
			if((cross&4)>0)
				num++;
			if((cross&2)>0)
				num++;
			if((cross&8)>0)
				num++;
			return num;
		}

		/// <summary>
		/// Picks the piece for a road cell, with road edges at centre ± roadadd. The meaning of
		/// enclosLine[0] (edge wall), enclosLine[1] (corner where neither adjoining side is open)
		/// and enclosLine[2] (corner where both adjoining sides are open) follows from the branches
		/// below; the road's inside is planeCube[0].
		/// </summary>
		public virtual GirdCubeInfor GetRoadCube(int x,int y,float roadadd)
		{
			GirdCubeInfor gicube=new GirdCubeInfor();
			// Left edge of the vertical road band; the corner pieces below depend on whether the
			// −x side and the ±y sides are open.
			if(x == Mathf.FloorToInt(rect.width/2)-roadadd)
			{
				if(y == Mathf.FloorToInt(rect.height/2)-roadadd)
				{
					if((cross&2)>0)
					{
						if((cross&4)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[2];
							gicube.rotatey=90;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=0;
						}
					}
					else
					{
						if((cross&4)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=90;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[1];
							gicube.rotatey=90;
						}
					}
				}
				else if(y == Mathf.FloorToInt(rect.height/2)+roadadd)
				{
					if((cross&2)>0)
					{
						if((cross&1)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[2];
							gicube.rotatey=180;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=180;
						}
					}
					else
					{
						if((cross&1)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=90;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[1];
							gicube.rotatey=180;
						}
					}
				}
				else if( y <Mathf.FloorToInt(rect.height/2)-roadadd
				        || y >Mathf.FloorToInt(rect.height/2)+roadadd )
				{
					// Left edge beyond the horizontal band, that is, along the vertical branch: a
					// straight wall turned 90°.
					gicube.cubeobj=cubeconfig.enclosLine[0];
					gicube.rotatey=90;
				}
				else
				{
					// Middle of the left edge: floor where the −x branch opens, otherwise a wall
					// closing the crossing.
					if((cross&2)>0)
					{
						gicube.cubeobj=cubeconfig.planeCube[0];
						gicube.rotatey=0;
					}
					else
					{
						gicube.cubeobj=cubeconfig.enclosLine[0];
						gicube.rotatey=90;
					}
				}
			}
			else if(x == Mathf.FloorToInt(rect.width/2)+roadadd)
			{
				if(y == Mathf.FloorToInt(rect.height/2)-roadadd)
				{
					if((cross&8)>0)
					{
						if((cross&4)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[2];
							gicube.rotatey=0;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=0;
						}
					}
					else
					{
						if((cross&4)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=270;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[1];
							gicube.rotatey=0;
						}
					}
				}
				else if(y == Mathf.FloorToInt(rect.height/2)+roadadd)
				{
					if((cross&8)>0)
					{
						if((cross&1)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[2];
							gicube.rotatey=270;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=180;
						}
					}
					else
					{
						if((cross&1)>0)
						{
							gicube.cubeobj=cubeconfig.enclosLine[0];
							gicube.rotatey=270;
						}
						else
						{
							gicube.cubeobj=cubeconfig.enclosLine[1];
							gicube.rotatey=270;
						}
					}
				}
				else if( y <Mathf.FloorToInt(rect.height/2)-roadadd
				        || y >Mathf.FloorToInt(rect.height/2)+roadadd )
				{
					gicube.cubeobj=cubeconfig.enclosLine[0];
					gicube.rotatey=270;
				}
				else
				{
					if((cross&8)>0)
					{
						gicube.cubeobj=cubeconfig.planeCube[0];
						gicube.rotatey=0;
					}
					else
					{
						gicube.cubeobj=cubeconfig.enclosLine[0];
						gicube.rotatey=270;
					}
				}
			}
			else if(x <Mathf.FloorToInt(rect.width/2)-roadadd
			   || x >Mathf.FloorToInt(rect.width/2)+roadadd )
			{
				// Outside the vertical band, only the horizontal branch's top and bottom edges are
				// walls.
				if(y == Mathf.FloorToInt(rect.height/2)-roadadd)
				{
					gicube.cubeobj=cubeconfig.enclosLine[0];
					gicube.rotatey=0;
				}
				else if(y == Mathf.FloorToInt(rect.height/2)+roadadd)
				{
					gicube.cubeobj=cubeconfig.enclosLine[0];
					gicube.rotatey=180;
				}
				else
				{
					gicube.cubeobj=cubeconfig.planeCube[0];
					gicube.rotatey=0;
				}
			}
			else
			{
				// Inside the vertical band: the bottom and top edge cells are floor only when the
				// −y (bit 4) or +y (bit 1) side is open.
				if(y == Mathf.FloorToInt(rect.height/2)-roadadd)
				{
					if((cross&4)>0)
					{
						gicube.cubeobj=cubeconfig.planeCube[0];
						gicube.rotatey=0;
					}
					else
					{
						gicube.cubeobj=cubeconfig.enclosLine[0];
						gicube.rotatey=0;
					}
				}
				else if(y == Mathf.FloorToInt(rect.height/2)+roadadd)
				{
					if((cross&1)>0)
					{
						gicube.cubeobj=cubeconfig.planeCube[0];
						gicube.rotatey=180;
					}
					else
					{
						gicube.cubeobj=cubeconfig.enclosLine[0];
						gicube.rotatey=180;
					}
				}
				else
				{
					gicube.cubeobj=cubeconfig.planeCube[0];
					gicube.rotatey=0;
				}
			}

			return gicube;
		}

		/// <summary>
		/// Nothing is placed on any layer unless a subclass overrides this.
		/// </summary>
		public virtual GirdCubeInfor GetGridCube(int layer,int x ,int y)
		{
			return null;
		}

		/// <summary>
		/// The road is a band three cells wide around the floored centre. For width 15, floor(7.5)
		/// = 7, so the band is 6 to 8. Cell (7,2) is road only if bit 4 is set, cell (12,7) only if
		/// bit 8 is set, and the centre square 6 to 8 by 6 to 8 always is.
		/// </summary>
		public bool IsRoadGird(int x,int y)
		{
			float road=1;
			if(x>=Mathf.FloorToInt(rect.width/2)-road && x <=Mathf.FloorToInt(rect.width/2)+road)
			{
				if(y < Mathf.FloorToInt(rect.height/2)-road)
				{
					if((cross&4) >0)
						return true;
				}
				else if( y > Mathf.FloorToInt(rect.height/2)+road)
				{
					if((cross&1) >0)
						return true;
				}
				else
					return true;
			}

			if(y>=Mathf.FloorToInt(rect.height/2)-road && y <=Mathf.FloorToInt(rect.height/2)+road)
			{
				if(x < Mathf.FloorToInt(rect.width/2)-road)
				{
					if((cross&2) >0)
						return true;
				}
				else if( x > Mathf.FloorToInt(rect.width/2)+road)
				{
					if((cross&8) >0)
						return true;
				}
				else
					return true;
			}

			return false;
		}

		/// <summary>
		/// The same test with a chosen half-width. With roadadd 0 it keeps only the centre lines,
		/// which PlayAction uses to tell centre cells from the band's side cells.
		/// </summary>
		public bool IsRoadGird(int x,int y,float roadadd)
		{
			if(x>=Mathf.FloorToInt(rect.width/2)-roadadd && x <=Mathf.FloorToInt(rect.width/2)+roadadd)
			{
				if(y < Mathf.FloorToInt(rect.height/2)-roadadd)
				{
					if((cross&4) >0)
						return true;
				}
				else if( y > Mathf.FloorToInt(rect.height/2)+roadadd)
				{
					if((cross&1) >0)
						return true;
				}
				else
					return true;
			}
			
			if(y>=Mathf.FloorToInt(rect.height/2)-roadadd && y <=Mathf.FloorToInt(rect.height/2)+roadadd)
			{
				if(x < Mathf.FloorToInt(rect.width/2)-roadadd)
				{
					if((cross&2) >0)
						return true;
				}
				else if( x > Mathf.FloorToInt(rect.width/2)+roadadd)
				{
					if((cross&8) >0)
						return true;
				}
				else
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// A door is a road cell on planeRect's outermost ring, so planeRect must be set by
		/// WallInit first.
		/// </summary>
		public bool IsDoorGird(int x,int y)
		{
			bool ret=false;
			if(x==(int)planeRect.xMin || y ==(int)planeRect.yMin || x+1==(int)planeRect.xMax ||y+1 ==(int)planeRect.yMax)
			{
				if(IsRoadGird(x,y))
					ret=true;
			}
			return ret;
		}

		/// <summary>
		/// The base cell uses its whole square as the built area and has no picture.
		/// </summary>
		public virtual void WallInit()
		{
			wallTexture=null;
			planeRect=rect;
		}
	}

	/// <summary>
	/// An empty cell: nothing on any layer.
	/// </summary>
	public class NullAction:ActionInforBase
	{
		public NullAction(int index,int actionsize,int actionRowNum):base(index,actionsize,actionRowNum)
		{
			type=ActionType.Null;
		}

		public override GirdCubeInfor GetGridCube(int layer,int x ,int y)
		{
			return null;
		}
	}

	/// <summary>
	/// Layer 0 only: road pieces on the road band, and the config's empty piece everywhere else.
	/// </summary>
	public class RoadAction:ActionInforBase
	{
		public RoadAction(int index,int actionsize,int actionRowNum):base(index,actionsize,actionRowNum)
		{
			type=ActionType.Road;
		}

		public override GirdCubeInfor GetGridCube(int layer,int x ,int y)
		{
			if(layer==0)
			{
				if(IsRoadGird(x,y))
					return GetRoadCube(x,y,1);
				else
					return new GirdCubeInfor(){cubeobj=cubeconfig.empty,rotatey=0};
			}
			return null;
		}
	}

	/// <summary>
	/// A cell with a built area. Layer 0 gives floor and road; layer 1 gives a fence, doors, walls
	/// and dynamic objects. Both come partly from a picture whose pixels map one-to-one onto grid
	/// cells.
	/// </summary>
	public class PlayAction:ActionInforBase
	{
		public PlayAction(int index,int actionsize,int actionRowNum):base(index,actionsize,actionRowNum)
		{
			type=ActionType.Action;
		}

		public override GirdCubeInfor GetGridCube(int layer,int x ,int y)
		{
			if(layer==0)
			{
				if(planeRect.Contains(new Vector2(x,y)))
				{
					GirdCubeInfor gi=new GirdCubeInfor();
					// Outer ring: road cells get road pieces, and the other cells plain floor.
					if(x==(int)planeRect.xMin || y ==(int)planeRect.yMin || x+1==(int)planeRect.xMax ||y+1 ==(int)planeRect.yMax)
					{
						if(IsRoadGird(x,y))
							return GetRoadCube(x,y,1);
						gi.cubeobj=cubeconfig.planeCube[0];
						return gi;
					}
					// Second ring, inside the outer one. Checks run in order: outer ring, second
					// ring, picture, then plain floor, so the rings win over picture pixels.
					if(x==(int)planeRect.xMin+1 || y ==(int)planeRect.yMin+1 || x+2==(int)planeRect.xMax ||y+2 ==(int)planeRect.yMax)
					{
						if(IsRoadGird(x,y))
						{
							// A road cell on the centre line is plain floor. The band's side cells
							// get an open corner piece, turned by the quadrant of the unfloored
							// centre (7.5 for width 15).
							if(IsRoadGird(x,y,0))
							{
								gi.cubeobj=cubeconfig.planeCube[0];
								gi.rotatey=0;
							}
							else
							{
								gi.cubeobj=cubeconfig.enclosLine[2];
								if(x>rect.width/2)
								{
									if(y>rect.height/2)
										gi.rotatey=270;
									else
										gi.rotatey=0;
								}
								else
								{
									if(y>rect.height/2)
										gi.rotatey=180;
									else
										gi.rotatey=90;
								}
							}
						}
						else if(x==(int)planeRect.xMin+1)
						{
							// Non-road cells of the second ring form a wall loop: corner pieces at
							// the four corners, and straight walls turned 90° on the left, 270° on
							// the right, 0° at the bottom and 180° at the top.
							if(y==(int)planeRect.yMin+1)
							{
								gi.cubeobj=cubeconfig.enclosLine[1];
								gi.rotatey=90;
							}
							else if(y+2 ==(int)planeRect.yMax)
							{
								gi.cubeobj=cubeconfig.enclosLine[1];
								gi.rotatey=180;
							}
							else
							{
								gi.cubeobj=cubeconfig.enclosLine[0];
								gi.rotatey=90;
							}
						}
						else if(x+2 == (int)planeRect.xMax)
						{
							if(y==(int)planeRect.yMin+1)
							{
								gi.cubeobj=cubeconfig.enclosLine[1];
								gi.rotatey=0;
							}
							else if(y+2 ==(int)planeRect.yMax)
							{
								gi.cubeobj=cubeconfig.enclosLine[1];
								gi.rotatey=270;
							}
							else
							{
								gi.cubeobj=cubeconfig.enclosLine[0];
								gi.rotatey=270;
							}
						}
						else if(y==(int)planeRect.yMin+1)
						{
							gi.cubeobj=cubeconfig.enclosLine[0];
							gi.rotatey=0;
						}
						else if(y+2 ==(int)planeRect.yMax)
						{
							gi.cubeobj=cubeconfig.enclosLine[0];
							gi.rotatey=180;
						}
						else
						{
							gi=null;
						}

						return gi;
					}
					else if(picRect.Contains(new Vector2(x,y)))
					{
						// picRect is in local cell coordinates. For a 9×9 picture in a 15 cell,
						// picRect starts at (3,3), and cell (5,4) reads pixel (2,1).
						int pixelx=(int)(x-picRect.x);
						int pixely=(int)(y-picRect.y);
						Color gridcolor=wallTexture.GetPixel(pixelx,pixely);
						if(gridcolor.r>0.4f)
						{
							// Red above 0.4 marks a floor piece. Its index is the red byte minus
							// 128 and its turn is the green byte times 90; for example, red 130
							// and green 3 give planeLine[2] at 270°.
							int borad=Mathf.RoundToInt(255*gridcolor.r-128);
							int rot=Mathf.RoundToInt(255*gridcolor.g)*90;
							// These lines log the cell, the colour and the index when the index
							// runs past planeLine.
							if(borad>=cubeconfig.planeLine.Length)
							{
								Debug.Log("xy:"+x+" "+y);
								Debug.Log("color:"+gridcolor);
								Debug.Log("index:"+borad);
								Debug.Log("planeline:"+cubeconfig.planeLine.Length);
							}
							gi.cubeobj=cubeconfig.planeLine[borad];
							gi.rotatey=rot;
							return gi;
						}
					}

					gi.cubeobj=cubeconfig.planeCube[0];
					gi.rotatey=0;
					return gi;
				}
				else
				{
					// Outside the built area the cell behaves like a RoadAction cell.
					if(IsRoadGird(x,y))
						return GetRoadCube(x,y,1);
					else
						return new GirdCubeInfor(){cubeobj=cubeconfig.empty,rotatey=0};
				}
			}
			else if(layer==1)
			{
				// Layer 1 reads the same pixel as layer 0 but different channels: green picks
				// dynamic objects and blue picks walls.
				if(planeRect.Contains(new Vector2(x,y)))
				{
					if(x==(int)planeRect.xMin || y ==(int)planeRect.yMin || x+1==(int)planeRect.xMax ||y+1 ==(int)planeRect.yMax)
					{
						// The outer ring is fenced except at door cells, where a road leaves the
						// built area.
						if(IsDoorGird(x,y))
						{
							return null;
						}
						else
							return new GirdCubeInfor(){cubeobj=cubeconfig.Enclos,rotatey=0};
					}
					else if(picRect.Contains(new Vector2(x,y)))
					{
						int pixelx=(int)(x-picRect.x);
						int pixely=(int)(y-picRect.y);
						Color gridcolor=wallTexture.GetPixel(pixelx,pixely);
						// Green is tested first, so a pixel with both green and blue above 0.4
						// gives a dynamic object, not a wall.
						if(gridcolor.g>0.4f)
						{
							int borad=Mathf.RoundToInt(255*gridcolor.g-128);
							int rot=Mathf.RoundToInt(255*gridcolor.b)*90;

							// The modulo wraps any index too large for dynamaicList back into its
							// range.
							borad%=DynamicConfig.GetIns().dynamaicList.Length;

							return new GirdCubeInfor(){cubeobj=DynamicConfig.GetIns().dynamaicList[borad],rotatey=rot};
						}
						else if(gridcolor.b>0.4f)
						{
							// A wall: the index is the blue byte minus 128 and the turn is the red
							// byte times 90.
							int borad=Mathf.RoundToInt(255*gridcolor.b-128);
							int rot=Mathf.RoundToInt(255*gridcolor.r)*90;

							return new GirdCubeInfor(){cubeobj=cubeconfig.wall[borad],rotatey=rot};
						}
					}
					return null;
				}

				return null;
			}

			return null;
		}

		/// <summary>
		/// Sets up the picture, then centres a built area whose size depends on the type inside the
		/// cell.
		/// </summary>
		public override void WallInit()
		{
			//tempwall init
			if(type==ActionType.Action)
			{
				// The integer Random.Range excludes its upper bound, so one of ten pictures,
				// numbered 0 to 9, is chosen.
				string wallname="automap/mapPic/mapwall_"+UnityEngine.Random.Range(0,10);
				Debug.Log(wallname);
				wallTexture=Resources.Load(wallname) as Texture2D;
				Vector2 size=new Vector2(wallTexture.width,wallTexture.height);
				// Centres the picture; a 9-wide texture in a 15-wide cell starts at floor(6/2) =
				// 3.
				int picstartx=Mathf.FloorToInt((rect.width-wallTexture.width)/2);
				int picstarty=Mathf.FloorToInt((rect.height-wallTexture.height)/2);
				Vector2 start=new Vector2(picstartx,picstarty);
				picRect=new Rect(start,size);
			}
			else
			{
				wallTexture=null;
				// A zero-width Rect contains no point, so cells of other types never sample a
				// picture.
				picRect=new Rect(-1,-1,0,0);
			}

			//planeRect init
			float planewidth=rect.width;
			float planeheight=rect.height;
			// Types not listed keep the full cell size.
			switch (type) {
			case ActionType.Null:
				break;
			case ActionType.Road:
				break;
			case ActionType.Start:
				planewidth=7;
				planeheight=7;
				break;
			case ActionType.Action:
				break;
			case ActionType.End:
				planewidth=7;
				planeheight=7;
				break;
			case ActionType.Lottery:
				planewidth=13;
				planeheight=13;
				break;
			case ActionType.Roulette:
				planewidth=13;
				planeheight=13;
				break;
			case ActionType.Chests:
				planewidth=9;
				planeheight=9;
				break;
			case ActionType.LightCube:
				planewidth=9;
				planeheight=9;
				break;
			case ActionType.Shop:
				planewidth=13;
				planeheight=13;
				break;
			case ActionType.All:
				break;
			default:
				break;
			}
			//格子占正常格子转大于占的格子就用格子的本来大小
			if(planewidth>rect.width)
				planewidth=rect.width;
			if(planeheight>rect.height)
				planeheight=rect.height;
			// For example, a Start cell of size 15 gets a 7×7 area starting at floor(8/2) = 4,
			// covering x 4 to 10 (xMax 11).
			int startx=Mathf.FloorToInt((rect.width-planewidth)/2);
			int starty=Mathf.FloorToInt((rect.height-planeheight)/2);
			planeRect=new Rect(startx,starty,planewidth,planeheight);
		}
	}
}
