/*
 * Spins its object steadily about the world Y axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    // Start is called before the first frame update

    Vector3 angle;
    void Start(){
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update() {
        // At 100 degrees per second, a 0.02 s frame adds 2 degrees.
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
    }
}
