/*
 * Drives the intro screen. The first Escape or Return hides the splash and shows the subtitles,
 * which then scroll upward until their local y reaches finalY. The second press loads the Gameplay
 * scene.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour {

    private int state = 0;
    public GameObject splash;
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

        if (state == 1) {
            if (subtitles.transform.localPosition.y < finalY) {
                subtitles.transform.position += new Vector3(0, Time.deltaTime * speed, 0);
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Return)) {
            switch (state) {
                case 0:
                    splash.SetActive(false);
                    subtitles.SetActive(true);
                    break;
                case 1:
                    break;
                default:
                    break;
            }
            state++;
            // Only the second press loads the scene; the first is handled by case 0 above.
            if (state == 2) {
                Application.LoadLevel("Gameplay");
            }
        }
	}
}
