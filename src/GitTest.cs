/*
 * MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;

public class GitTest : MonoBehaviour {

    void Start()
    {
    }
	
	void Update () {
    }
}
