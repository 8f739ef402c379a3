/*
 * Gives an explosion sprite a random spin, then shrinks it each frame by a step that grows by
 * 0.005 per frame until it reaches zero and destroys itself.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour {

    private float _scaleDown;

	// Use this for initialization
	void Start () {
        _scaleDown = 0;
        transform.localEulerAngles = new Vector3 (0, 0, Random.Range (-180, 180));
    }
    
    // Update is called once per frame
    void Update () {
        _scaleDown += 0.005f;

        // Clamping at zero lets the equality test below be met exactly.
        float scale = Mathf.Max (0, (transform.localScale.x - _scaleDown));

        transform.localScale = new Vector3 (scale, scale, scale);

        if (scale == 0)
            Destroy (gameObject);
    }

}
