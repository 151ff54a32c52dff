/*
 * Runs one round. Each frame it shows VirusA's size as the score, shows the merge marker while
 * both viruses share a cell, and ends the round once the size reaches Target. A repeating timer
 * spawns defenses through TerrainScript, aimed at VirusA's cell while Boot is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour 
{

	public static GameManager _Main;

	public Text Score; 

	public VirusA _Avirus; 
	public VirusB _Bvirus; 

	public GameObject Merge;
	public GameObject crash;
	public GameObject clean;
	public GameObject panel;

	public bool Boot = false;

	private float Target = 300f;

	public Button Fail;
	public Button Success;

	private void Awake () 
	{
		_Main = this;	
	}

	private void Start () {

		AudioManager.inst.PlayBGM ("Gaming1");

		Score.text = "0/300 MB";

		TerrainScript.inst.ChgFloor (new Vector2 (0, 0), TerrainScript.Floor.File);
		// The first spawn comes after 5 seconds, then one every 3 seconds until StopGame cancels
		// it by the same method name.
		InvokeRepeating ("InvokeAnti",5f,3f);
	}

	private void Update () {

		Score.text = _Avirus.size + "/300 MB";

		// A shared cell while A is transforming or dead matches neither branch, so Merge and Boot
		// keep their previous state.
		if (_Avirus.pos == _Bvirus.pos && !_Avirus.transforming && !_Avirus.IsDead) {
			Boot = true;
			Merge.transform.position = new Vector3 (_Avirus.gameObject.transform.position.x, _Avirus.gameObject.transform.position.y, -3.5f);
			Merge.SetActive (true);
		} else if(_Avirus.pos != _Bvirus.pos)
		{
			Boot = false;
			Merge.transform.position = new Vector3 (_Avirus.gameObject.transform.position.x, _Avirus.gameObject.transform.position.y, -3.5f);
			Merge.SetActive (false);
		}
		if (_Avirus.size >= Target) {
			// Clamping to Target keeps later frames from showing an overshoot such as 310/300.
			_Avirus.size = Target;
			StopGame ();
		}
	}

	public void StopGame()
	{
		_Avirus.enabled = false;
		_Bvirus.enabled = false;
		CancelInvoke ("InvokeAnti");
		panel.SetActive (true);
		crash.SetActive (true);
		AudioManager.inst.BGMStop ();
	}

	void InvokeAnti()
	{
		// Integer Range excludes the maximum, so index is 1 or 2 with equal odds.
		int index = Random.Range (1, 3);
		switch (index) {
		case 1:
			Vector2 pos1;
			// Without Boot, x is drawn from 0..8 and y from 0..2.
			if (Boot)
				pos1 = _Avirus.pos;
			else
				pos1 = new Vector2 (Random.Range (0,9), Random.Range (0,3)); 
			TerrainScript.inst.CreateDefense (pos1,TerrainScript.Defense.方式);
			break;
		case 2:
			Vector2 pos2;
			// Without Boot, only row 0 is used, with x from 0..9.
			if (Boot)
				pos2 = _Avirus.pos;
			else
				pos2 = new Vector2 (Random.Range (0, 10), 0);
			TerrainScript.inst.CreateDefense (pos2, TerrainScript.Defense.直式);
			break;

		}
	}



	public void Goblue(){
		SceneManager.LoadSceneAsync ("Crash");
	}
}
