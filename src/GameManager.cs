using UnityEngine;
using System;

/// <summary>
/// The Gameplay scene's script: makes the maze, drops the traveller in, moves it by the arrow keys
/// and handles what it meets on each field.
/// </summary>
public class GameManager : MonoBehaviour {

    public static Type[] trapsEncounters = { typeof(TrapEncounter) };
    public static Type[] hintEncounters = { typeof(HintEncounter) };

    public UILabel MessageLabel;
    public Traveller traveller;

    // Use this for initialization
    void Start() {
        Map.Instance.ReInit();
        traveller = new Traveller();
        traveller.ParentGameManager = this;
        traveller.DropInLabirynth();
    }

    // Update is called once per frame
    void Update() {
        SubjectiveDirection direction = SubjectiveDirection.None;
        if (Input.GetKeyUp(KeyCode.UpArrow)) direction = SubjectiveDirection.Forward;
        if (Input.GetKeyUp(KeyCode.LeftArrow)) direction = SubjectiveDirection.Left;
        if (Input.GetKeyUp(KeyCode.RightArrow)) direction = SubjectiveDirection.Right;
        if (Input.GetKeyUp(KeyCode.DownArrow)) direction = SubjectiveDirection.TurnBack;

        if (direction != SubjectiveDirection.None && traveller.IsSubjectiveMovePossible(direction)) {
            traveller.SubjectiveMove(direction);
        }
    }

    public void HandleArrival(int x, int y, Encounter encounter) {
        Field field = Map.Instance.getFieldOfMap(x, y);
        if (field.fieldType == Field.FieldType.Exit) {
            Application.LoadLevel("Outro");
        }
        else if (field.fieldType == Field.FieldType.Encounter) {
            if (encounter == null) encounter = field.Encounter;
            MessageLabel.text = encounter.Meet(traveller, field);
            if (!traveller.Alive) {
                traveller.DropInLabirynth();
            }
        }
    }
}
