/*
 * Plays the WIN1 music on start, then after ten seconds loads the start scene asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.Playables;

public class Crash : MonoBehaviour
{
    private void Start()
    {
        AudioManager.inst.PlayBGM("WIN1");
        StartCoroutine(backToMenu());
    }
    IEnumerator backToMenu()
    {
        // WaitForSeconds counts scaled time, so the wait stretches with Time.timeScale.
        yield return new WaitForSeconds(10);
        SceneManager.LoadSceneAsync("start");
    }
}
