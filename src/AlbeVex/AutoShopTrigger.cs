/*
 * Lays out a shop inside a map area from two mask textures, both centered in the area. StartLoad
 * first replaces floor cubes with planes wherever shop_0 is red. LoadShop then loads shop_1 and
 * stores its rectangle, and LoadShopCube reads that texture to place lights, counters with a gun
 * item on top, and corner pieces. LoadShop must run before LoadShopCube, which reads shoptxture
 * and picRect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex {
    public class AutoShopTrigger : AutoTriggerBase {
        public ActionInforBase actioninfor;
        public AutoMapCreater mapcreater;
        private Texture2D shoptxture;
        private Rect picRect;

        public override void StartLoad() {
            this.LoadPlan();
            this.LoadShop();
            this.LoadShopCube();
        }

        private void LoadPlan() {
            string filepath = "automap/shopPic/shop_0";
            Debug.Log(filepath);
            Texture2D tex = Resources.Load(filepath) as Texture2D;
            Vector2 size = new Vector2(tex.width, tex.height);
            int num_x = Mathf.FloorToInt((actioninfor.rect.width - tex.width) / 2f);
            int num_y = Mathf.FloorToInt((actioninfor.rect.height - tex.height) / 2f);
            Vector2 index = new Vector2(num_x, num_y);
            // Centering: an area 16 tall with a texture 6 tall gives num_y = floor(10 / 2) = 5.
            Rect rrect = new Rect(index, size);
            List<MapGird> mlist = this.mapcreater.GetGirdListInActionByRect(actioninfor,rrect);
            for (int i = 0; i < rrect.width; i++) {
                for (int j=0;j< rrect.height;j++) {
                    if (tex.GetPixel(i, j).r > 0.9f) {
                        // The flat index i * height + j treats the grid list as laid out column by
                        // column, height cells per column; pixel (2, 3) in a 6-tall texture maps
                        // to entry 15.
                        mlist[(int)(i * rrect.height + j)].RemoveCube(0);
                    GameObject plan = GameObject.Instantiate(this.mapcreater.config.cubeConfig.picPlanCube);
                    plan.name = "0";
                    plan.transform.SetParent(mlist[(int)(i * rrect.height + j)].transform);
                    plan.transform.position = mlist[(int)(i * rrect.height + j)].transform.position + new Vector3(0, -0.5f, 0);
                    }
                }
            }
        }

        private void LoadShop() {
            string filepath = "automap/shopPic/shop_1";
            Debug.Log(filepath);
            this.shoptxture = Resources.Load(filepath) as Texture2D;
            Vector2 size = new Vector2(this.shoptxture.width, this.shoptxture.height);
            int num_x = Mathf.FloorToInt((actioninfor.rect.width - this.shoptxture.width) / 2f);
            int num_y = Mathf.FloorToInt((actioninfor.rect.height - this.shoptxture.height) / 2f);
            Vector2 index = new Vector2(num_x, num_y);
            picRect = new Rect(index, size);
        }

        private void LoadShopCube() {
            List<MapGird> mlist = this.mapcreater.GetGirdListInActionByRect(actioninfor, picRect);
            // Pixel (i, j) maps to list entry i * height + j, the same column order as LoadPlan.
            // Only the first channel above 0.9 counts, tested red, then green, then blue.
            for (int i = 0; i < picRect.width; i++) {
                for (int j = 0; j < picRect.height; j++) {
                Color c = this.shoptxture.GetPixel(i, j);
                    if (c.r > 0.9f) {
                        GameObject plan = GameObject.Instantiate(this.mapcreater.config.cubeConfig.shopLight);
                        // Lights, counters and corners go under staticObj and shop items under
                        // hold, so the base class's hold check tracks only the items for sale.
                        plan.transform.SetParent(staticObj);
                        plan.transform.position = mlist[(int)(i * this.picRect.height + j)].transform.position + new Vector3(0, 0.5f, 0);
                    } else if (c.g > 0.9f) {
                        GameObject plan = GameObject.Instantiate(this.mapcreater.config.cubeConfig.shopCube);
                        plan.transform.SetParent(staticObj);
                        plan.transform.position = mlist[(int)(i * this.picRect.height + j)].transform.position + new Vector3(0, 0.5f, 0);

                        GameObject gunshop = GameObject.Instantiate(this.mapcreater.config.shopItem);
                        gunshop.transform.SetParent(hold);
                        // The shop item floats 1 unit above the cell: 0.5 for the counter plus 0.5
                        // above it.
                        gunshop.transform.position = plan.transform.position + new Vector3(0, 0.5f, 0);
                        gunshop.GetComponent<AutoShopItem>().itemType = ItemType.Gun;
                    } else if (c.b>0.9f) {
                        // Blue cells replace cube 1 of the grid cell with a purple corner.
                        mlist[(int)(i * this.picRect.height + j)].RemoveCube(1);
                        GameObject corner = GameObject.Instantiate(this.mapcreater.config.cubeConfig.perpleConer);
                        corner.name = "1";
                        corner.transform.SetParent(staticObj);
                        corner.transform.position = mlist[(int)(i * this.picRect.height + j)].transform.position + new Vector3(0, 0.5f, 0);
                    }

                    
                }
            }
        }


    }
}
