/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class VirusController : MonoBehaviour {
    public void Start()
    {
    }

    private void Update()
    {
    }
}
