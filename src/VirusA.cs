/*
 * A grid piece moved with the arrow keys that may only step onto tiles whose TerrainScript code is
 * 3, and that grows in size every second. Update tries a step, and when the step succeeds it
 * starts DataTransfer, which waits size/75 seconds with the loading bar visible before it moves
 * the transform. While transforming is set, new steps and growth are blocked. GrowUp is started by
 * InvokeRepeating in Start and cancelled in OnDisable; it adds 20 when GameManager._Main.Boot is
 * set and 5 otherwise. TerrainScript sets IsDead, after which Update fires the "IsHit" trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VirusA : IVirus
{
    public static VirusA _inst;
    public TextMesh _Text;
    public GameObject Loadingbar;
    public bool transforming;
    public Animator _ani;
    public bool IsDead;
    /// <summary>
    /// Starts at 10, so the first transfer takes 10/75 ≈ 0.13 s; at a size of 160 a transfer takes
    /// about 2.13 s.
    /// </summary>
    public float size = 10f;
    void Start()
    {
        _inst = this;
        // pos comes from the base type and holds whole-number grid coordinates; the object starts
        // at z -3 over tile (0,0).
        pos = new Vector2(0, 0);

        Vector3 startPos = new Vector3(
            TerrainScript.inst.rd.FloorObj[0, 0].transform.position.x,
            TerrainScript.inst.rd.FloorObj[0, 0].transform.position.y,
            -3);
        this.transform.position = startPos;
        InvokeRepeating("GrowUp", 0, 1f);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (!transforming)
            {
                if (pos.x > 0)
                {
                    // pos is stepped first so that V2ToData can test the target tile, and it is
                    // stepped back if that tile is not code 3. On success, pos already names the
                    // destination while the transform is still waiting, so TerrainScript's hit
                    // test sees the destination during the transfer.
                    pos.x--;
                    int index = TerrainScript.inst.V2ToData(pos);
                    if (TerrainScript.inst.sd.terrianData[index] == 3)
                    {
                        // The bar is turned toward the direction of the step: 180 for left, 270
                        // for down, 0 for right and 90 for up.
                        Loadingbar.transform.eulerAngles = new Vector3(0, 0, 180);
                        StartCoroutine(DataTransfer(pos));
                    }
                    else
                    {
                        pos.x++;
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (!transforming)
            {
                if (pos.y > 0)
                {
                    pos.y--;
                    int index = TerrainScript.inst.V2ToData(pos);
                    if (TerrainScript.inst.sd.terrianData[index] == 3)
                    {
                        Loadingbar.transform.eulerAngles = new Vector3(0, 0, 270);
                        StartCoroutine(DataTransfer(pos));
                    }
                    else
                    {
                        pos.y++;
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (!transforming)
            {
                if (pos.x < TerrainScript.inst.sd.w - 1)
                {
                    pos.x++;
                    int index = TerrainScript.inst.V2ToData(pos);
                    if (TerrainScript.inst.sd.terrianData[index] == 3)
                    {
                        Loadingbar.transform.eulerAngles = new Vector3(0, 0, 0);
                        StartCoroutine(DataTransfer(pos));
                    }
                    else
                    {
                        pos.x--;
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (!transforming)
            {
                if (pos.y < TerrainScript.inst.sd.h - 1)
                {
                    pos.y++;
                    int index = TerrainScript.inst.V2ToData(pos);
                    if (TerrainScript.inst.sd.terrianData[index] == 3)
                    {
                        Loadingbar.transform.eulerAngles = new Vector3(0, 0, 90);
                        StartCoroutine(DataTransfer(pos));
                    }
                    else
                    {
                        pos.y--;
                    }
                }
            }
        }

        // IsDead is never cleared here, so once it is true the trigger is set again every frame.
        if (IsDead)
        {
            _ani.SetTrigger("IsHit");
        }
    }
    /// <summary>
    /// Hides the virus, shows the game manager's panel and clean objects, stops the game and
    /// changes the background music.
    /// </summary>
    public void DisableObj()
    {
        this.gameObject.SetActive(false);
        GameManager._Main.panel.SetActive(true);
        GameManager._Main.clean.SetActive(true);
        GameManager._Main.StopGame();
        AudioManager.inst.PlayBGM("11");
    }
    IEnumerator DataTransfer(Vector2 _pos)
    {
        AudioManager.inst.PlaySFX("Atransport1");
        // StartCoroutine runs this coroutine up to its first yield at once, so an arrow key
        // checked later in the same Update already sees transforming as true.
        transforming = true;
        Loadingbar.SetActive(true);
        yield return new WaitForSeconds(size / 75f);
        Loadingbar.SetActive(false);

        Vector3 m_pos = new Vector3(
            TerrainScript.inst.rd.FloorObj[(int)_pos.x, (int)_pos.y].transform.position.x,
            TerrainScript.inst.rd.FloorObj[(int)_pos.x, (int)_pos.y].transform.position.y,
            -3);
        this.transform.position = m_pos;
        transforming = false;
        AudioManager.inst.PlaySFX("AFinTransport1");
    }
    void GrowUp()
    {
        // Growth pauses during a transfer, so a transfer's delay is fixed by the size when it
        // began.
        if (!transforming)
        {
            if (GameManager._Main.Boot)
            {
                size += 20;
            }
            else
            {
                size += 5;
            }
            _Text.text = size + " MB";
        }
    }
    private void OnDisable()
    {
        CancelInvoke("GrowUp");
    }
}
