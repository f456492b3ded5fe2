/*
 * Its Start and Update hooks are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class EditorController : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
