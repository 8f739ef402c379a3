/*
 * Bobs the object up to 0.10 units above and below its start height on a sine of game time, and
 * flaps the two named child wings in mirrored rotations of up to 15 degrees.
 */
using UnityEngine;

public class FloatingBirdScript : MonoBehaviour {

    private Vector3 _startPos;
    
    // Use this for initialization
    void Start () {
        _startPos = transform.localPosition;
    }
    
    // Update is called once per frame
    void Update () {
        transform.localPosition = new Vector3 (_startPos.x, 
            (_startPos.y + (Mathf.Sin (Time.time) * 0.10f)),
            _startPos.z);

        transform.Find ("bird_wing_right").transform.eulerAngles = new Vector3 (
            0, 0, Mathf.Sin (Time.time * 10) * 15);
        
        transform.Find ("bird_wing_left").transform.eulerAngles = new Vector3 (
            0, 0, -Mathf.Sin (Time.time * 10) * 15);
    }
}
