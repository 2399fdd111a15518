/*
 * Draws a grid minimap of an ActionPath and reveals it room by room. SetMiniMapData sizes one cell
 * from the panel size and the path's grid width and height. ReLoadMiniMap then clones one room
 * image per action, adding a type icon and a connector bar for each open side. It leaves every
 * room transparent and inactive. LightRoom is then called with the current room index. It slides
 * the highlight frame there, marks the room visited, and fades in that room and its GetRoundPoint
 * neighbours with an alpha set by type and visit state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace AlbeVex
{
    public class UIMiniMap : MonoBehaviour
    {
        /// <summary>
        /// These are templates cloned for rooms, connectors and type icons, and Awake hides them.
        /// indexpic is the highlight frame that moves onto the current room.
        /// </summary>
        public Image roompic;
        public Image roadpic;
        public Image indexpic; 
        public Image typepic;
        public Text level;
        public Sprite start;
        public Sprite end;
        public Sprite action;
        public Sprite minigame;

        private float mapwidth;
        private float mapheight;

        private Vector2 roomSize;

        private ActionPath actionPath;

        /// <summary>
        /// roomlist holds one image per action, in action-list order. sercheFlagList runs parallel
        /// to it and marks the rooms LightRoom has already visited.
        /// </summary>
        List<Image> roomlist;
        List<bool> sercheFlagList;

        // Use this for initialization
        void Awake()
        {
            // The panel size is read only once, so resizing the panel later leaves roomSize based
            // on the old size.
            mapwidth = GetComponent<RectTransform>().rect.width;
            mapheight = GetComponent<RectTransform>().rect.height;

            roompic.gameObject.SetActive(false);
            roadpic.gameObject.SetActive(false);
            typepic.gameObject.SetActive(false);
            roomlist = new List<Image>();
            roomlist.Clear();
            sercheFlagList = new List<bool>();
            sercheFlagList.Clear();
        }

        public void SetMiniMapData(ActionPath autoact)
        {
            actionPath = autoact;

            // Cell size per grid step. For example, a 300 x 200 panel over a 5 x 4 grid gives 60 x
            // 50.
            roomSize.x = mapwidth / actionPath.GetActionWidth();
            roomSize.y = mapheight / actionPath.GetActionHigh();

            ReLoadMiniMap();
        }

        void ReLoadMiniMap()
        {
            // Tutorial step 0 and try mode show text entries 375 and 389. Otherwise the floor
            // number is shown one-based.
            if (GameManager.GetGameManager().GetTutoriolStep() == 0)
            {
                level.text = TextConfig.GetIns().GetText(375);
            }
            else if (GameManager.GetGameManager().GetIsTry())
            {
                level.text = TextConfig.GetIns().GetText(389);
            }
            else
            {
                level.text = "F:" + (GameManager.GetGameManager().GetAutoLevel() + 1);
            }
            // Rooms from a previous load are destroyed, and their connectors and icons go with
            // them as children.
            for (int i = 0; i < roomlist.Count; ++i)
            {
                Destroy(roomlist[i].gameObject);
            }
            roomlist.Clear();
            sercheFlagList.Clear();

            List<ActionInforBase> actionlist = actionPath.GetActionList();
            for (int i = 0; i < actionlist.Count; ++i)
            {
                Image ima = Instantiate(roompic);
                ima.gameObject.SetActive(true);
                ima.transform.SetParent(transform);
                ima.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                // Rooms fill two thirds of their cell, leaving gaps for the connector bars.
                ima.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x / 1.5f);
                ima.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y / 1.5f);
                Vector2 pos = new Vector2();
                // Index i maps to column i % width and row i / width, centred on the panel. With
                // the 300 x 200 panel and 5 x 4 grid, i = 7 gives column 2, x = 120 - 150 + 30 =
                // 0, and row 1, y = 50 - 100 + 25 = -25. The y value grows with the row.
                pos.x = (i % actionPath.GetActionWidth()) * roomSize.x - mapwidth / 2 + roomSize.x / 2;
                pos.y = (i / actionPath.GetActionWidth()) * roomSize.y - mapheight / 2 + roomSize.y / 2;

                ima.GetComponent<RectTransform>().anchoredPosition = pos;

                // Bars are 1/6 of a cell thick. For rooms they are 1/6 long, which exactly spans
                // the gap from the room edge (1/3) to the cell edge (1/2). Road cells use 5/12,
                // which reaches from the cell edge to the small 1/6 centre square.
                float roadpicwidth = 1.0f / 6.0f;
                float roadpicheigth = 1.0f / 6.0f;
                if (actionlist[i].type == ActionType.Road)
                {
                    roadpicheigth = 5.0f / 12.0f;

                    // Road cells replace the two-thirds size with a small 1/6 square and get no
                    // type icon.
                    ima.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x / 6);
                    ima.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y / 6);
                }
                else if(actionlist[i].type == ActionType.Start)
                {
                    // The highlight frame starts on the start room, 6 units larger than the room
                    // on each axis.
                    indexpic.GetComponent<RectTransform>().sizeDelta = ima.GetComponent<RectTransform>().sizeDelta + new Vector2(6, 6);
                    indexpic.transform.position = ima.transform.position;
                    Image roomtype = Instantiate(typepic);

                    roomtype.gameObject.SetActive(true);
                    roomtype.sprite = start;
                    roomtype.transform.SetParent(ima.transform);
                    roomtype.transform.localScale = new Vector3(1, 1, 1);
                    roomtype.GetComponent<RectTransform>().anchoredPosition = new Vector2();
                    // Type icons are centred in the room at two thirds of its size.
                    roomtype.GetComponent<RectTransform>().sizeDelta = ima.GetComponent<RectTransform>().sizeDelta * 0.6666f;
                }
                else if (actionlist[i].type == ActionType.End)
                {
                    Image roomtype = Instantiate(typepic);
                    roomtype.gameObject.SetActive(true);
                    roomtype.sprite = end;
                    roomtype.transform.SetParent(ima.transform);
                    roomtype.transform.localScale = new Vector3(1, 1, 1);
                    roomtype.GetComponent<RectTransform>().anchoredPosition = new Vector2();
                    roomtype.GetComponent<RectTransform>().sizeDelta = ima.GetComponent<RectTransform>().sizeDelta * 0.6666f;
                }
                else if (actionlist[i].type == ActionType.Action || actionlist[i].type == ActionType.Tutorial)
                {
                    Image roomtype = Instantiate(typepic);
                    roomtype.gameObject.SetActive(true);
                    roomtype.sprite = action;
                    roomtype.transform.SetParent(ima.transform);
                    roomtype.transform.localScale = new Vector3(1, 1, 1);
                    roomtype.GetComponent<RectTransform>().anchoredPosition = new Vector2();
                    roomtype.GetComponent<RectTransform>().sizeDelta = ima.GetComponent<RectTransform>().sizeDelta * 0.6666f;
                }

                int cross = actionlist[i].cross;
                // cross is a bit mask of open sides. Each set bit adds one half-transparent bar as
                // a child of the room.
                if ((cross & (int)AutoCross.Up) != 0)
                {
                    Image ia = Instantiate(roadpic);
                    ia.gameObject.SetActive(true);
                    ia.color = new Color(1, 1, 1, 0.5f);
                    ia.transform.SetParent(ima.transform);
                    ia.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x * roadpicwidth);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y * roadpicheigth);
                    // The bar's outer end lands half a cell from the room. With a 50-high cell and
                    // length 1/6, y = 50 - 4.17 - 25 = 20.8, so the bar spans 16.7 to 25: from the
                    // room's top edge to the cell's top edge.
                    ia.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, roomSize.y - roomSize.y * roadpicheigth / 2 - roomSize.y / 2);
                }
                if ((cross & (int)AutoCross.Down) != 0)
                {
                    Image ia = Instantiate(roadpic);
                    ia.gameObject.SetActive(true);
                    ia.color = new Color(1, 1, 1, 0.5f);
                    ia.transform.SetParent(ima.transform);
                    ia.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x * roadpicwidth);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y * roadpicheigth);
                    ia.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, roomSize.y * roadpicheigth / 2 - roomSize.y / 2);
                }
                if ((cross & (int)AutoCross.Left) != 0)
                {
                    Image ia = Instantiate(roadpic);
                    ia.gameObject.SetActive(true);
                    ia.color = new Color(1, 1, 1, 0.5f);
                    ia.transform.SetParent(ima.transform);
                    ia.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    // Left and right bars swap the axes, so roadpicheigth becomes the horizontal
                    // length and roadpicwidth the thickness.
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x * roadpicheigth);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y * roadpicwidth);
                    ia.GetComponent<RectTransform>().anchoredPosition = new Vector2(roomSize.x * roadpicheigth / 2 - roomSize.x / 2, 0);
                }
                if ((cross & (int)AutoCross.Right) != 0)
                {
                    Image ia = Instantiate(roadpic);
                    ia.gameObject.SetActive(true);
                    ia.color = new Color(1, 1, 1, 0.5f);
                    ia.transform.SetParent(ima.transform);
                    ia.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, roomSize.x * roadpicheigth);
                    ia.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, roomSize.y * roadpicwidth);
                    ia.GetComponent<RectTransform>().anchoredPosition = new Vector2(roomSize.x - roomSize.x * roadpicheigth / 2 - roomSize.x / 2, 0);
                }
                
                // Every room starts transparent and inactive; only LightRoom reveals them.
                ima.color = new Color(1, 1, 1, 0.0f);
                ima.gameObject.SetActive(false);
                roomlist.Add(ima);

                sercheFlagList.Add(false);
            }

        }

        public void LightRoom(int index)
        {
            // The frame tween starts only when the target room differs. DOKill first stops any
            // unfinished move, so two tweens never pull the frame at once.
            if (indexpic.transform.localPosition != roomlist[index].transform.localPosition)
            {
                indexpic.GetComponent<RectTransform>().sizeDelta = roomlist[index].GetComponent<RectTransform>().sizeDelta + new Vector2(8, 8);
                indexpic.transform.DOKill();
                indexpic.transform.DOLocalMove(roomlist[index].transform.localPosition, 0.5f);
            }

            List<ActionInforBase> actionlist = actionPath.GetActionList();
            // The current room is added to its neighbour list so that the same loop styles it.
            List<int> roundpointList = actionPath.GetRoundPoint(index);
            roundpointList.Add(index);

            // The room is marked before the loop, but the index check below comes first, so the
            // current room still gets 0.8 rather than the visited 0.5.
            sercheFlagList[index] = true;

            for (int i = 0; i < roundpointList.Count; ++i)
            {
                Color targetcolor = new Color(1, 1, 1, 1.0f);
                // Cells of type None stay hidden and skip the fade.
                if (actionlist[roundpointList[i]].type == ActionType.None)
                {
                    roomlist[roundpointList[i]].gameObject.SetActive(false);
                    continue; 
                }
                else
                {
                    roomlist[roundpointList[i]].gameObject.SetActive(true);
                }
                // Alpha rules: road 0.5, current room 0.8, visited room 0.5, seen but unvisited
                // neighbour 0.2. Each is reached by a 1.5 second DOColor fade.
                if (actionlist[roundpointList[i]].type == ActionType.Road)
                {
                    targetcolor.a = 0.5f;
                }
                else if (roundpointList[i] == index)
                {
                    targetcolor.a = 0.8f;
                }
                else if (sercheFlagList[roundpointList[i]])
                {
                    targetcolor.a = 0.5f;
                }
                else
                {
                    targetcolor.a = 0.2f;
                }
                roomlist[roundpointList[i]].DOColor(targetcolor, 1.5f);
            }
        }
    }
}
