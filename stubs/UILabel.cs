// A stand-in for NGUI's UILabel (an outside asset): a component that holds the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text = "";
}
