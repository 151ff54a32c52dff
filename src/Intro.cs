/*
 * Plays the firstboss2 music on start, and Gotomenu loads the start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.Playables;

public class Intro : MonoBehaviour
{
    void Start()
    {
        AudioManager.inst.PlayBGM("firstboss2");
    }

    public void Gotomenu()
    {
        SceneManager.LoadSceneAsync("start");
    }
}
