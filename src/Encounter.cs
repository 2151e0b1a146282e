using System.Collections;

/// <summary>
/// What waits on an Encounter field; Meet returns the text the player reads.
/// </summary>
public abstract class Encounter {
    public abstract string Meet(Traveller traveller, Field field);
}

/// <summary>
/// Kills while its field is active (Field.Init arms it) and is spent when it does.
/// </summary>
public class TrapEncounter : Encounter {
    public override string Meet(Traveller traveller, Field field) {
        if (!field.active) {
            return "A spent trap lies here.";
        }
        field.active = false;
        traveller.Die();
        return "A trap! You died and wake up somewhere else in the labyrinth.";
    }
}

public class HintEncounter : Encounter {
    public override string Meet(Traveller traveller, Field field) {
        ArrayList path = Map.Instance.Solve(traveller.currentPlayerPosition.x, traveller.currentPlayerPosition.y, Map.Instance.exitPosition.x, Map.Instance.exitPosition.y);
        return "A hint: the exit is " + (path.Count - 1) + " steps away.";
    }
}
