/// <summary>
/// Compass directions in counter-clockwise order, and turns relative to facing.
/// </summary>
public enum ObjectiveDirection {
    N = 0,
    W = 1,
    S = 2,
    E = 3
}

public enum SubjectiveDirection {
    Forward = 0,
    Left = 1,
    TurnBack = 2,
    Right = 3,
    None = -1
}
