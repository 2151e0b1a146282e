/*
 * Checks Map's maze building and queries and Field's random split, all through the shared
 * Map.Instance. The tests cover a generated map's size and single exit, the shape and
 * repeatability of GenerateMaze, the Field thresholds and hint rotation, and possibleToMove and
 * Solve on a small hand-built map. Parallel runs are turned off because these tests and the script
 * tests overwrite static state such as Map.Instance's arrays and GameManager.hintEncounters.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapTests {

    /// <summary>
    /// A 3x2 map of empty fields: (0,0)-(1,0), (1,0)-(1,1), (1,1)-(0,1) and (2,0)-(2,1) are open,
    /// every other wall is closed.
    /// </summary>
    internal static void HandMaze() {
        Map map = Map.Instance;
        map.MSIZEX = 3;
        map.MSIZEY = 2;
        map.maze_data = new byte[3, 2];
        // A set bit opens the wall toward the lower coordinate: W on (1,0) joins it to (0,0) and N
        // on (1,1) joins it to (1,0), so north is the smaller y.
        map.maze_data[1, 0] = (byte) Map.Direction.W;
        map.maze_data[1, 1] = (byte) (Map.Direction.N | Map.Direction.W);
        map.maze_data[2, 1] = (byte) Map.Direction.N;
        map.mazeFields = new Field[3, 2];
        for (int x = 0; x < 3; ++x)
            for (int y = 0; y < 2; ++y)
                map.mazeFields[x, y] = new Field();
    }

    /// <summary>
    /// Feeds Field fixed draws: each Next() call returns the next queued value, and Dequeue throws
    /// once the queue is empty, so a Field given one value draws only once.
    /// </summary>
    class FixedRandom : System.Random {
        Queue<int> values;

        public FixedRandom(params int[] values) {
            this.values = new Queue<int>(values);
        }

        public override int Next() {
            return values.Dequeue();
        }
    }

    /// <summary>
    /// Reads the path entries as plain objects from the ArrayList, so x and y are fetched by
    /// reflection.
    /// </summary>
    static int X(object cell) {
        return (int) cell.GetType().GetField("x").GetValue(cell);
    }

    static int Y(object cell) {
        return (int) cell.GetType().GetField("y").GetValue(cell);
    }

    [Fact]
    public void ReInitMakesAFilledMapWithOneExit() {
        Map map = Map.Instance;
        map.ReInit();
        Assert.InRange(map.MSIZEX, 30, 39);
        Assert.InRange(map.MSIZEY, 30, 39);
        int exits = 0;
        foreach (Field field in map.mazeFields) {
            if (field.fieldType == Field.FieldType.Exit) exits++;
            if (field.fieldType == Field.FieldType.Encounter) Assert.NotNull(field.Encounter);
        }
        Assert.Equal(1, exits);
        Assert.Equal(Field.FieldType.Exit, map.getFieldOfMap(map.exitPosition.x, map.exitPosition.y).fieldType);

        map.ReInit(false);
        Assert.InRange(map.MSIZEX, 15, 19);
        Assert.InRange(map.MSIZEY, 15, 19);
    }

    [Fact]
    public void GenerateMazeMakesAPerfectMazeFromItsSeed() {
        Map map = Map.Instance;
        map.GenerateMaze(23, 17, 42, 5);
        byte[,] first = (byte[,]) map.maze_data.Clone();

        int openings = 0;
        foreach (byte walls in map.maze_data) {
            if ((walls & (int) Map.Direction.N) != 0) openings++;
            if ((walls & (int) Map.Direction.W) != 0) openings++;
        }
        // Each opening is one bit on the cell further south or east. So 391 cells with 390
        // openings, plus the flood fill below reaching all 391, make a spanning tree: connected
        // and free of loops.
        Assert.Equal(23 * 17 - 1, openings);

        bool[,] seen = new bool[23, 17];
        Stack<int[]> todo = new Stack<int[]>();
        todo.Push(new[] { 0, 0 });
        seen[0, 0] = true;
        int reached = 1;
        while (todo.Count > 0) {
            int[] c = todo.Pop();
            foreach (int[] d in new[] { new[] { 0, -1 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 1, 0 } }) {
                int x = c[0] + d[0], y = c[1] + d[1];
                if (map.possibleToMove(c[0], c[1], x, y) && !seen[x, y]) {
                    seen[x, y] = true;
                    reached++;
                    todo.Push(new[] { x, y });
                }
            }
        }
        Assert.Equal(23 * 17, reached);

        // The same arguments give the same walls; the clone kept the first result from being
        // overwritten.
        map.GenerateMaze(23, 17, 42, 5);
        Assert.Equal(first, map.maze_data);
    }

    [Fact]
    public void FieldSplitsAt15And75AndHandsHintsOutInOrder() {
        // 14 is below 15 and gives an armed trap; 15 and 74 fall in the empty band; 75 gives an
        // unarmed hint.
        Field trap = new Field(new FixedRandom(14, 0));
        Assert.Equal(Field.FieldType.Encounter, trap.fieldType);
        Assert.IsType<TrapEncounter>(trap.Encounter);
        Assert.True(trap.active);
        Assert.Equal(Field.FieldType.Empty, new Field(new FixedRandom(15)).fieldType);
        Assert.Equal(Field.FieldType.Empty, new Field(new FixedRandom(74)).fieldType);
        Field hint = new Field(new FixedRandom(75));
        Assert.IsType<HintEncounter>(hint.Encounter);
        Assert.False(hint.active);

        var hints = GameManager.hintEncounters;
        // With two hint types, the first and third fields get the same type and the second gets
        // the other, so hints rotate; the finally restores the shared static.
        GameManager.hintEncounters = new[] { typeof(HintEncounter), typeof(TrapEncounter) };
        try {
            Encounter first = new Field(new FixedRandom(99)).Encounter;
            Encounter second = new Field(new FixedRandom(99)).Encounter;
            Encounter third = new Field(new FixedRandom(99)).Encounter;
            Assert.NotEqual(first.GetType(), second.GetType());
            Assert.Equal(first.GetType(), third.GetType());
        }
        finally {
            GameManager.hintEncounters = hints;
        }
    }

    [Fact]
    public void PossibleToMoveOnlyThroughOpenWallsInsideTheMap() {
        HandMaze();
        Map map = Map.Instance;
        Assert.True(map.possibleToMove(0, 0, 1, 0));
        Assert.True(map.possibleToMove(1, 0, 0, 0));
        Assert.True(map.possibleToMove(1, 1, 1, 0));
        Assert.True(map.possibleToMove(2, 0, 2, 1));
        Assert.False(map.possibleToMove(0, 0, 0, 1));
        Assert.False(map.possibleToMove(1, 0, 2, 0));
        // Moves off each edge of the 3x2 map are refused: x of -1 or 3, y of -1 or 2.
        Assert.False(map.possibleToMove(0, 0, -1, 0));
        Assert.False(map.possibleToMove(0, 0, 0, -1));
        Assert.False(map.possibleToMove(2, 1, 3, 1));
        Assert.False(map.possibleToMove(2, 1, 2, 2));
    }

    [Fact]
    public void SolveGoesBackFromTheDestinationThroughOpenWalls() {
        HandMaze();
        ArrayList path = Map.Instance.Solve(0, 0, 0, 1);
        // A closed wall separates (0,0) and (0,1), so the path goes round through (1,0) and (1,1):
        // four cells listed from the destination back to the start.
        Assert.Equal(4, path.Count);
        Assert.Equal(new[] { 0, 1 }, new[] { X(path[0]), Y(path[0]) });
        Assert.Equal(new[] { 1, 1 }, new[] { X(path[1]), Y(path[1]) });
        Assert.Equal(new[] { 0, 0 }, new[] { X(path[3]), Y(path[3]) });

        // Column 2 is sealed off, so there is no path and the result is null; a start equal to the
        // goal gives one cell.
        Assert.Null(Map.Instance.Solve(0, 0, 2, 0));
        Assert.Single(Map.Instance.Solve(1, 1, 1, 1));
        Assert.Null(new Map().Solve(0, 0, 1, 1));
    }
}
