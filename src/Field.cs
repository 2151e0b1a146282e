/*
 * Describes one maze cell as empty, the exit, or holding an encounter, plus visit and body
 * counters set from outside. A cell is either rolled at random, with the encounter built from the
 * game manager's type lists, or given a fixed type.
 */
using UnityEngine;
using System;

public class Field {

    public enum FieldType {
        Exit, Empty, Encounter
    }

    public Field(System.Random r) {
        Init(r);
    }

    public Field(FieldType type) {
        Init(type, null);
    }

    public Field() {
        fieldType = FieldType.Empty;
    }

    /// <summary>
    /// Roll 0..99: below 15 gives an active trap (15%), 15..74 empty (60%), 75..99 a hint (25%).
    /// </summary>
    public void Init(System.Random r) {
        int rv = r.Next()%100;
        if (rv < 15) {
            fieldType = FieldType.Encounter;
            active = true;
            Encounter = (Encounter)Activator.CreateInstance(GameManager.trapsEncounters[r.Next()%GameManager.trapsEncounters.Length]);
        } else if (rv < 75) {
            fieldType = FieldType.Empty;
        } else {
            fieldType = FieldType.Encounter;
            // Hints cycle in list order through a counter shared by every field.
            Encounter = (Encounter)Activator.CreateInstance(GameManager.hintEncounters[currentHint%GameManager.hintEncounters.Length]);
            currentHint++;
        }
    }

    static int currentHint = 0;

    public void Init(FieldType type, Encounter encounter = null) {
        fieldType = type;
        if (type == FieldType.Encounter) {
            Encounter = encounter;
        }
    }

    #region properties

    public FieldType fieldType { get; private set; }
    public Encounter Encounter { get; private set; }

    #endregion

    public bool active { get; set; }

    public int numberOfVisits { get; set; }
    public int lastTeamNumber { get; set; }

    public int bodiesOnField { get; set; }
}
