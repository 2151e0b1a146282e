using UnityEngine;

public class TimeCounter : MonoBehaviour {
    public UILabel TimeLabel;
    private float timer = 0;
    
    // Use this for initialization
	void Start () {
        timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        // Counts down from one hour; after 3600 seconds the value becomes negative and so does the
        // label.
        int time = (int)(3600 - timer);
        // For example 3599 remaining gives sec 59, min 59, shown as "59:59".
        int sec = time % 60, min = (time - sec) / 60;

        TimeLabel.text = min.ToString("D2") + ":" + sec.ToString("D2");
	}
}
