/*
 * Audio test keys. Q plays the BGM named in me, W plays the SFX named in se, Z and X stop each
 * channel, and C and V call the reset methods with 1.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboradControl : MonoBehaviour 
{
	public string me;
	public string se;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each key is checked on its own, so several actions can fire in the same frame.
		if(Input.GetKeyDown(KeyCode.Q))
		{
			AudioManager.inst.PlayBGM(me);
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			AudioManager.inst.PlaySFX(se);
		}
		if (Input.GetKeyDown(KeyCode.Z))
		{
			AudioManager.inst.BGMStop ();
		}
		if (Input.GetKeyDown(KeyCode.X))
		{
			AudioManager.inst.SFXStop ();
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			AudioManager.inst.BGMReset (1.0f);
		}
		if(Input.GetKeyDown(KeyCode.V))
		{
			AudioManager.inst.SFXReset (1.0f);
		}
	}
}
