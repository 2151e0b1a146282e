/*
 * Scrolls the outro subtitles upward each frame and quits the application once their local y
 * reaches finalY. R reloads the Gameplay scene at any time. Escape or Return quits only on the
 * second press, since the first merely moves state from 0 to 1.
 */
using UnityEngine;

public class OutroScript : MonoBehaviour {

    private int state = 0;
    public GameObject subtitles;
    private float counter = 0f;
    public float speed = 0.3f;
    public float finalY = 850;

	// Use this for initialization
	void Start () {
        state = 0;
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.R)) {
            Application.LoadLevel("Gameplay");
        }

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Return)) {
            switch (state) {
                case 0:
                    break;
                case 1:
                    Application.Quit();
                    break;
                default:
                    break;
            }
            state++;
        }

        if (subtitles.transform.localPosition.y < finalY) {
            // Multiplying by deltaTime makes speed units per second, independent of frame rate.
            subtitles.transform.position += new Vector3(0, Time.deltaTime * speed, 0);
        }
        else {
            Application.Quit();
       }
	}
}
