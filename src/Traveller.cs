/*
 * Tracks the player's cell and compass facing inside the Map singleton's maze. Relative turns
 * become compass directions by adding 0 to 3 to the facing modulo 4, which works because
 * ObjectiveDirection runs counter-clockwise. The query methods check walls through
 * Map.possibleToMove. The moving methods skip that check and report each arrival to the parent
 * GameManager.
 */
using UnityEngine;

public class Traveller {
    public Vec2Int currentPlayerPosition;
    public ObjectiveDirection FacingDirection;

    public GameManager ParentGameManager;


    public bool Alive = true;

    /// <summary>
    /// Needs a generated map first. It picks a random facing 0..3 and a random cell, rerolling the
    /// cell until the spot qualifies. The loop has no limit, so it depends on such a cell existing.
    /// </summary>
    public void DropInLabirynth() {
        Alive = true;
        FacingDirection = (ObjectiveDirection) Random.Range(0, 4);
        System.Random r = new System.Random();
        currentPlayerPosition = new Vec2Int(r.Next()%Map.Instance.MSIZEX, r.Next()%Map.Instance.MSIZEY);

        // Rerolls while the spot is closer than 5 steps (Manhattan) to the exit or not empty.
        while (Mathf.Abs(currentPlayerPosition.x - Map.Instance.exitPosition.x) + Mathf.Abs(currentPlayerPosition.y - Map.Instance.exitPosition.y) < 5 ||
               Map.Instance.getFieldOfMap(currentPlayerPosition.x, currentPlayerPosition.y).fieldType != Field.FieldType.Empty) {
            currentPlayerPosition = new Vec2Int(r.Next()%Map.Instance.MSIZEX, r.Next()%Map.Instance.MSIZEY);
        }

        Debug.Log("Traveller's dropped in at: " + currentPlayerPosition.x + ", " + currentPlayerPosition.y + ", facing " + FacingDirection);
    }

    /// <summary>
    /// Returns a new Vec2Int one step away, with no bounds check. N decreases y, which matches the
    /// map's bit 1 opening toward y - 1.
    /// </summary>
    public Vec2Int GetMoveNextPosition(ObjectiveDirection direction) {
        var newPosition = new Vec2Int(currentPlayerPosition.x, currentPlayerPosition.y);
        switch (direction) {
            case ObjectiveDirection.N:
                newPosition.y--;
                break;
            case ObjectiveDirection.W:
                newPosition.x--;
                break;
            case ObjectiveDirection.S:
                newPosition.y++;
                break;
            case ObjectiveDirection.E:
                newPosition.x++;
                break;
        }

        return newPosition;
    }

    public bool IsSubjectiveMovePossible(SubjectiveDirection direction) {
        ObjectiveDirection objdir = FacingDirection;
        switch (direction) {
            case SubjectiveDirection.Forward:
                break;
            case SubjectiveDirection.Left:
                // Example: facing E (3), Left gives 4, which wraps to N (0); facing N, Right gives
                // 0 + 3, which is E.
                objdir++;
                break;
            case SubjectiveDirection.TurnBack:
                objdir += 2;
                break;
            case SubjectiveDirection.Right:
                objdir += 3;
                break;
        }
        // The enum arithmetic can produce 4..6, and the modulo maps those back into 0..3.
        objdir = (ObjectiveDirection)((int)objdir % 4);

        return IsMovePossible(objdir);
    }

    /// <summary>
    /// Changes the facing first, even for TurnBack, then steps without checking walls or bounds.
    /// IsSubjectiveMovePossible answers the same question without changing any state.
    /// </summary>
    public void SubjectiveMove(SubjectiveDirection direction) {
        switch (direction) {
            case SubjectiveDirection.Forward:
                break;
            case SubjectiveDirection.Left:
                FacingDirection++;
                break;
            case SubjectiveDirection.TurnBack:
                FacingDirection += 2;
                break;
            case SubjectiveDirection.Right:
                FacingDirection += 3;
                break;
        }
        FacingDirection = (ObjectiveDirection)((int) FacingDirection % 4);

        Move(FacingDirection);
    }

    public bool IsMovePossible(ObjectiveDirection direction) {
        var newPosition = GetMoveNextPosition(direction);
        return Map.Instance.possibleToMove(currentPlayerPosition.x, currentPlayerPosition.y, newPosition.x, newPosition.y);
    }

    /// <summary>
    /// Replaces the position object instead of mutating it, then notifies the game manager, so
    /// ParentGameManager must be set before any move.
    /// </summary>
    public void Move(ObjectiveDirection direction) {
        currentPlayerPosition = GetMoveNextPosition(direction);
        HandleArrival();
    }

    public void HandleArrival() {
        Debug.Log("Traveller's new position: " + currentPlayerPosition.x + ", " + currentPlayerPosition.y);
        ParentGameManager.HandleArrival(currentPlayerPosition.x, currentPlayerPosition.y, null);
    }

    public void Die() {
        Alive = false;
    }

}
