/*
 * A grid cursor moved with WASD that turns its tile into a file tile, code 3 in TerrainScript,
 * when Space is released. Moves have no terrain check and snap the transform straight to the tile,
 * at z -2.7 compared with VirusA's -3. GenerateFile sets spawning, which blocks moves and new
 * spawns, plays the "Add" trigger and converts the tile after SpawnTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VirusB : IVirus {
    public static VirusB _inst;
    public Animator _ani;
    bool spawning;
    public float SpawnTime = 1.5f;
    
    void Start()
    {
        _inst = this;
        pos = new Vector2(0, 0);
        Vector3 startPos = new Vector3(
            TerrainScript.inst.rd.FloorObj[0, 0].transform.position.x,
            TerrainScript.inst.rd.FloorObj[0, 0].transform.position.y,
            -2.7f);
        this.transform.position = startPos;
    }
    void Update()
    {
        if (!spawning)
        {
            // Each key is checked in turn, so two keys pressed in the same frame give two steps,
            // each one clamped to the grid.
            if (Input.GetKeyDown(KeyCode.A) && pos.x > 0)
            {
                pos.x--;
                Vector3 pos2 = new Vector3(
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.x,
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.y,
                    -2.7f);
                this.transform.position = pos2;
            }
            if (Input.GetKeyDown(KeyCode.S) && pos.y > 0)
            {
                pos.y--;
                Vector3 pos2 = new Vector3(
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.x,
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.y,
                    -2.7f);
                this.transform.position = pos2;
            }
            if (Input.GetKeyDown(KeyCode.D) && pos.x < TerrainScript.inst.sd.w - 1)
            {
                pos.x++;
                Vector3 pos2 = new Vector3(
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.x,
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.y,
                    -2.7f);
                this.transform.position = pos2;
            }
            if (Input.GetKeyDown(KeyCode.W) && pos.y < TerrainScript.inst.sd.h - 1)
            {
                pos.y++;
                Vector3 pos2 = new Vector3(
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.x,
                    TerrainScript.inst.rd.FloorObj[(int)pos.x, (int)pos.y].transform.position.y,
                    -2.7f);
                this.transform.position = pos2;
            }
            if (Input.GetKeyUp(KeyCode.Space))
            {
                int index = TerrainScript.inst.V2ToData(pos);
                // Tiles that already hold code 3 are left alone, which also skips the wait and the
                // animation.
                if (TerrainScript.inst.sd.terrianData[index] != 3)
                {
                    StartCoroutine(GenerateFile(pos));
                }
            }
        }
    }
    IEnumerator GenerateFile(Vector2 _pos)
    {
        spawning = true;
        _ani.SetTrigger("Add");
        yield return new WaitForSeconds(SpawnTime);
        // Uses the pos field rather than _pos; the two agree because pos cannot change while
        // spawning is set.
        TerrainScript.inst.ChgFloor(pos, TerrainScript.Floor.File);
        spawning = false;
    }
}
