/*
 * Builds a w×h grid of floor tiles and keeps a numeric code for each tile in sd.terrianData, which
 * the virus scripts read and ChgFloor writes. Awake runs Init, which sizes the arrays and hides
 * the four defense objects, and then CreateFloor, which instantiates the tiles. Scripts that read
 * inst or FloorObj in their Start rely on this having already run. CreateDefense moves a
 * warning/effect pair onto a tile and starts AntiAttack. After 1.5 s, AntiAttack resets a 2×2
 * block or a whole column to plain floor, and it sets VirusA's IsDead if VirusA's pos is one of
 * those tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TerrainScript : MonoBehaviour
{
    public static TerrainScript inst;
    public GameObject objParent;    // 預置物父物件
    public GameObject objPre;       // 土地預置物

    /// <summary>
    /// Each defense has an effect object and an _H object; AntiAttack shows the _H object for 1.5 s
    /// before it shows the effect.
    /// </summary>
    public GameObject objPreDef_SQ; // 方式A殺毒
    public GameObject objPreDef_SQ_H;
    public GameObject objPreDef_VL; // 直式A殺毒
    public GameObject objPreDef_VL_H;

    [SerializeField]
    Texture[] texFloor; //地板貼圖
                        // SimData為種子時的回合
    [System.Serializable]
    public class SimData
    {
        //縱向長橫向寬
        public int w;
        public int h;
        [HideInInspector]
        public int[] terrianData = new int[50];
    }
    public SimData sd = new SimData(); // 初始土地資訊

    // RealData為土地實際的物件集合
    [System.Serializable]
    public class RealData
    {
        public GameObject[,] FloorObj;
        public List<GameObject>[,] TerrianObj;
        //每一塊地的長寬
        public float w;
        public float h;
    }
    public RealData rd = new RealData();
    public enum Floor
    {// 地版
        Floor,
        File
    }
    private void Awake()
    {
        inst = this; // 本script實體化
        Init();
        CreateFloor();
    }
    void Init()
    {
        rd.FloorObj = new GameObject[sd.w, sd.h]; // 地板實例化
        // Only the array is created here; each of its list elements stays null.
        rd.TerrianObj = new List<GameObject>[sd.w, sd.h]; // 土地庫實例化
        objPreDef_SQ.SetActive(false);
        objPreDef_SQ_H.SetActive(false);
        objPreDef_VL.SetActive(false);
        objPreDef_VL_H.SetActive(false);
    }
    void CreateFloor()// 生成土地
    {
        for (int i = 0; i < sd.w; i++)
        {
            for (int j = 0; j < sd.h; j++)
            {
                float posx = rd.w * i;
                float posy = rd.h * j;

                GameObject obj = Instantiate(objPre, objParent.transform);
                obj.transform.localPosition = new Vector3(posx, posy, 1);
                Renderer ren = obj.GetComponent<Renderer>();
                // Every tile starts with texture 0, whatever terrianData holds.
                ren.material.mainTexture = texFloor[0];
                rd.FloorObj[i, j] = obj;
            }
        }
    }
    public int V2ToData(Vector2 v2)
    {
        // Maps grid coordinates to a flat index in which row y=0 is stored last: with w=5 and h=5,
        // (2,1) gives 25 - 10 + 2 = 17, and (0,0) gives 20.
        return (int)(sd.w * sd.h - sd.w * (v2.y + 1) + v2.x);
    }
    public void ChgFloor(Vector2 v2, Floor _floor)
    { // 更改土地的樣貌

        int index = V2ToData(v2);
        int chgIndex = 0;
        switch (_floor)
        {
            case Floor.Floor:
                chgIndex = 0;
                break;
            case Floor.File:
                // Code 3 is the value VirusA requires before stepping onto a tile and the value
                // VirusB refuses to generate again.
                chgIndex = 3;
                break;
        }
        sd.terrianData[index] = chgIndex; // 在資訊記錄文件格式
        Renderer ren = rd.FloorObj[(int)v2.x, (int)v2.y].GetComponent<Renderer>();
        // The texture index is the enum value (0 or 1), not the stored code, so texFloor needs at
        // least two entries.
        ren.material.mainTexture = texFloor[(int)_floor];
    }
    public enum Defense
    {// 防禦方案
        方式,
        直式
    }
    public void CreateDefense(Vector2 v2, Defense _defense)
    { // 產生防禦攻擊
        switch (_defense)
        {
            case Defense.方式:
                // Each pair of objects is shared, so a call made while an earlier AntiAttack is
                // still running moves the same objects.
                objPreDef_SQ.transform.position = rd.FloorObj[(int)v2.x, (int)v2.y].transform.position;
                objPreDef_SQ_H.transform.position = rd.FloorObj[(int)v2.x, (int)v2.y].transform.position;
                break;
            case Defense.直式:
                objPreDef_VL.transform.position = rd.FloorObj[(int)v2.x, (int)v2.y].transform.position;
                objPreDef_VL_H.transform.position = rd.FloorObj[(int)v2.x, (int)v2.y].transform.position;
                break;
        }
        StartCoroutine(AntiAttack(v2, _defense));
    }
    IEnumerator AntiAttack(Vector2 v2, Defense _defense)
    {
        switch (_defense)
        {
            case Defense.方式:
                objPreDef_SQ_H.SetActive(true);
                AudioManager.inst.PlaySFX("Count1");
                yield return new WaitForSeconds(1.5f);
                objPreDef_SQ_H.SetActive(false);
                objPreDef_SQ.SetActive(true);
                AudioManager.inst.PlaySFX("Explosion1");
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        Vector2 newv2 = new Vector2(v2.x + i, v2.y + j);
                        // Only the +x and +y neighbours are covered, and cells past the edge are
                        // skipped: at (4,4) on a 5×5 grid, only (4,4) itself changes.
                        if (newv2.x >= sd.w || newv2.y >= sd.h)
                            continue;
                        ChgFloor(newv2, Floor.Floor);
                        // VirusA's pos moves in whole steps from (0,0), so exact Vector2 equality
                        // matches it when v2 holds whole numbers too.
                        if (VirusA._inst.pos == newv2)
                        {
                            VirusA._inst.IsDead = true;
                        }
                    }
                }
                yield return new WaitForSeconds(1.5f);
                objPreDef_SQ.SetActive(false);
                break;
            case Defense.直式:
                objPreDef_VL_H.SetActive(true);
                AudioManager.inst.PlaySFX("Count2");
                yield return new WaitForSeconds(1.5f);
                objPreDef_VL_H.SetActive(false);
                objPreDef_VL.SetActive(true);
                AudioManager.inst.PlaySFX("Laser");
                // Resets every row of column v2.x, from y=0 up to h-1.
                for (int i = 0; i < sd.h; i++)
                {
                    Vector2 newv2 = new Vector2(v2.x, i);
                    ChgFloor(newv2, Floor.Floor);
                    if (VirusA._inst.pos == newv2)
                    {
                        VirusA._inst.IsDead = true;
                    }
                }
                yield return new WaitForSeconds(1.5f);
                objPreDef_VL.SetActive(false);
                break;
        }
    }
}
