/*
 * Starts the firstboss1 music on the menu and wires the Play and intro buttons to load the Game
 * and Intro scenes asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

    public Button Play;
    public Button intro;

    void Start()

    {
        AudioManager.inst.PlayBGM("firstboss1");

        Play.onClick.AddListener(() =>
        {
            SceneManager.LoadSceneAsync("Game");
        });
        intro.onClick.AddListener(() =>
        {
            SceneManager.LoadSceneAsync("Intro");
        });
    }



}
