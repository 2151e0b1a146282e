/*
 * Builds a rectangular maze and answers movement and path questions about it. ReInit picks a size,
 * carves the maze through GenerateMaze, then fills a parallel grid of Field objects and places the
 * exit. Carving is a randomized depth-first walk that uses a stack for backtracking and a
 * union-find forest over cell indices, so an opening is only cut between cells not yet connected.
 * Openings are stored as two bits per cell in maze_data, which possibleToMove and Solve both read.
 * Solve runs a breadth-first search and then walks back from the destination.
 */
using UnityEngine;
using System.Collections;
using System;

public class Map : Singleton<Map> {

    /// <summary>
    /// One Field per cell, indexed [x, y]; it is filled by ReInit, not by GenerateMaze, so it stays
    /// null until ReInit runs.
    /// </summary>
    public Field[,] mazeFields;

    Stack s_stack;
    System.Random r;

    public enum Direction {
        N = 1, W = 2
    }

    /// <summary>
    /// Union-find parent array indexed by cell_index: a negative entry marks a set root, otherwise
    /// the entry is the parent cell's index.
    /// </summary>
    public int[] maze_base;

    /// <summary>
    /// Opening bits per cell: bit 1 joins the cell to the one at y - 1, and bit 2 joins it to the
    /// one at x - 1. The other two sides are read from the neighbour below or to the right.
    /// </summary>
    public byte[,] maze_data;

    public Vec2Int exitPosition { get; set; }

    /// <summary>
    /// Chance out of 32, per step, of reusing the previous direction, which lengthens straight
    /// corridors.
    /// </summary>
    int iSmooth;

    //number of cells
    public int MSIZEX { get; set; }
    public int MSIZEY { get; set; }

    int SEED = 1; //randomizing seed

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// Width and height are each 30..39 for a big map and 15..19 otherwise, chosen independently.
    /// The maze seed is drawn from the same generator, so both the layout and the field contents
    /// change on every call.
    /// </summary>
    public void ReInit(bool bigMap = true, bool dangerousMap = true) {
        System.Random r = new System.Random();

        int mapSizeX = (bigMap) ? r.Next()%10 + 30 : r.Next()%5 + 15;
        int mapSizeY = (bigMap) ? r.Next()%10 + 30 : r.Next()%5 + 15;
        int labirynthSmothes = 5;

        GenerateMaze(mapSizeX, mapSizeY, r.Next(), labirynthSmothes);

        mazeFields = new Field[mapSizeX, mapSizeY];

        for (int x = 0; x < mapSizeX; ++x) {
            for (int y = 0; y < mapSizeY; ++y) {
                mazeFields[x, y] = new Field(r);
            }
        }

        // The exit overwrites whatever field was rolled at that cell, and it carries no encounter.
        int exitx = r.Next()%mapSizeX, exity = r.Next()%mapSizeY;
        mazeFields[exitx, exity] = new Field(Field.FieldType.Exit);

        exitPosition = new Vec2Int(exitx, exity);
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Resets all maze state and carves a new maze from a random start cell; the same size, seed
    /// and smoothness give the same maze.
    /// </summary>
    public void GenerateMaze(int sizeX, int sizeY, int seed, int smoothness) {

        iSmooth = smoothness;
        MSIZEX = sizeX;
        MSIZEY = sizeY;
        maze_base = new int[MSIZEX*MSIZEY]; //gdje vodi.. da li je upisano ili ne..
        maze_data = new byte[MSIZEX, MSIZEY]; //koje su granice..
        s_stack = new Stack();
        r = new System.Random(seed);

        MazeInit();

        //random cell
        cMazeState s = new cMazeState(r.Next()%MSIZEX, r.Next()%MSIZEY, 0);
        //create maze
        analyze_cell(s, r);
    }

    /// <summary>
    /// Depth-first carving. s.dir is a 4-bit mask of the directions already tried at the current
    /// cell. At 15 the walk backtracks by popping saved states, and it ends when the stack is
    /// empty. Each carve merges two distinct union-find sets, so the openings never form a loop.
    /// </summary>
    void analyze_cell(cMazeState s, System.Random r) {
        bool cont = false;
        bool b;

        int cell, next_cell;

        int dir = 0;
        int newdir = 0;

        while (true) {
            if (s.dir == 15) {

                while ((s.dir == 15)) {
                    if (s_stack.Count <= 0) {
                        s = null;
                        cont = true;
                        break;
                    }

                    s = (cMazeState) s_stack.Pop();
                }
                if (cont) break;
            }

            //NWSE directions
            do {

                // newdir holds the last direction tried or moved in. With smoothness 5, about 5
                // times in 32 it is reused if it is still untried at this cell.
                newdir = dir;
                // One of 1, 2, 4 or 8. The loop redraws until an untried bit comes up, and one
                // exists because s.dir is below 15 at this point.
                dir = (int) Math.Pow(2, r.Next()%4);

                if ((r.Next()%32 < iSmooth) && ((s.dir & newdir) == 0)) {
                    dir = newdir;
                }

                if ((s.dir & dir) != 0) {
                    b = true;
                }
                else {
                    b = false;
                }

            } while (b && s.dir != 15);
            // The direction counts as tried even if the move below fails at the border or meets an
            // already-joined neighbour.
            s.dir = s.dir | dir;

            //get actual cell position
            cell = cell_index(s.x, s.y);

            // Bit 1 steps to x - 1 and records the opening as bit 2 on the current cell.
            if (dir == (int) Direction.N && s.x > 0) {
                next_cell = cell_index(s.x - 1, s.y);

                if (base_cell(cell) != base_cell(next_cell)) {
                    merge(cell, next_cell);
                    maze_data[s.x, s.y] |= (int) Direction.W;
                    // A copy is pushed because s is changed in place right after; on backtracking
                    // the copy resumes here with its tried mask.
                    s_stack.Push(new cMazeState(s));
                    s.x--;
                    s.dir = 0;
                }
            }

            // Bit 2 steps to x + 1 and records the opening as bit 2 on that right-hand neighbour.
            if (dir == (int) Direction.W && s.x < (MSIZEX - 1)) {
                next_cell = cell_index(s.x + 1, s.y);

                if (base_cell(cell) != base_cell(next_cell)) {
                    merge(cell, next_cell);
                    maze_data[s.x + 1, s.y] |= (int) Direction.W;
                    s_stack.Push(new cMazeState(s));
                    s.x++;
                    s.dir = 0;
                }
            }

            // Bit 4 steps to y - 1 and is stored as bit 1 on the current cell; bit 8 below steps
            // to y + 1 and is stored as bit 1 on the cell below.
            if (dir == 4 && s.y > 0) {
                next_cell = cell_index(s.x, s.y - 1);

                if (base_cell(cell) != base_cell(next_cell)) {
                    merge(cell, next_cell);
                    maze_data[s.x, s.y] |= (int) Direction.N;
                    s_stack.Push(new cMazeState(s));
                    s.y--;
                    s.dir = 0;
                }
            }

            if (dir == 8 && s.y < (MSIZEY - 1))
            {
                next_cell = cell_index(s.x, s.y + 1);

                if (base_cell(cell) != base_cell(next_cell)) {
                    merge(cell, next_cell);
                    maze_data[s.x, s.y + 1] |= (int) Direction.N;
                    s_stack.Push(new cMazeState(s));
                    s.y++;
                    s.dir = 0;
                }
            }
        }
        //maze - done with maze array
    }

    /// <summary>
    /// Looks only at which side of the source the destination lies on, then tests the one opening
    /// bit for that side. Example: from (3, 4) to (3, 3) it returns true when maze_data[3, 4] has
    /// bit 1 set. Out-of-range destinations, the same cell, and a map with no maze all give false.
    /// </summary>
    public bool possibleToMove(int xSource, int ySource, int xDest, int yDest) {
        if (maze_data == null) return false;
        if (xDest < 0 || xDest > MSIZEX - 1) return false;
        if (yDest < 0 || yDest > MSIZEY - 1) return false;
        if (xSource == xDest && ySource == yDest) return false;

        //if going up, check bit identifying N wall
        if (ySource > 0 && yDest < ySource && (maze_data[xSource, ySource] & (int) Direction.N) != 0)
            return true;
        //if going left, check bit identifying W wall
        if (xSource > 0 && xDest < xSource && (maze_data[xSource, ySource] & (int) Direction.W) != 0)
            return true;
        //if going down, need to check cell directly below current and see if N wall is set
        if (ySource < MSIZEY - 1 && yDest > ySource && (maze_data[xSource, ySource + 1] & (int) Direction.N) != 0)
            return true;
        //if going right, need to check cell directly to right of current to see if W wall is set
        if (xSource < MSIZEX - 1 && xDest > xSource && (maze_data[xSource + 1, ySource] & (int) Direction.W) != 0)
            return true;

        return false;
    }

    /// <summary>
    /// No bounds check; ReInit must have built mazeFields first.
    /// </summary>
    public Field getFieldOfMap(int x, int y) {
        return mazeFields[x, y];
    }

    /// <summary>
    /// Returns the shortest path as cCellPosition entries ordered from the destination back to the
    /// source, both included. It returns null when no maze exists or the destination is
    /// unreachable, and a one-element list when start and end are equal.
    /// </summary>
    public ArrayList Solve(int xSource, int ySource, int xDest, int yDest) {

        if (maze_data == null) {
            return null;
        }

        // Breadth-first depth of each cell from the source; -1 means the cell has not been reached
        // yet.
        int[,] dist_val = new int[MSIZEX, MSIZEY]; //mark number of tries(bfs)
        bool found = false;
        ArrayList cell_list = new ArrayList();
        cell_list.Add(new cCellPosition(xSource, ySource));

        int dist = 0;

        for (int col = 0; col < MSIZEX; ++col)
            for (int row = 0; row < MSIZEY; ++row)
                dist_val[col, row] = -1;

        dist_val[xSource, ySource] = dist; //start is first in stack..

        if (xSource == xDest && ySource == yDest) {
            return cell_list;
        }

        //breadth first search
        while ((!found) && (cell_list.Count > 0)) {

            // dist is now the depth of the layer being built. Each pass expands a whole layer, so
            // the loop stops at the end of the layer where the destination is first reached.
            ++dist;

            ArrayList new_list = new ArrayList();

            // check all cells in list to see if the following cells have been visited 
            for (int i = 0; i < cell_list.Count; i++) {
                // Neighbour tests use the same bit layout as possibleToMove: the cell's own bits
                // for up and left, and the neighbour's bits for down and right.
                cCellPosition c = (cCellPosition) cell_list[i]; //next cell in array lits
                //check if available to move in 4 dirs, and direction not visited
                if (c.y > 0 && dist_val[c.x, c.y - 1] == -1 && (maze_data[c.x, c.y] & (int) Direction.N) != 0) {
                    dist_val[c.x, c.y - 1] = dist;
                    cCellPosition d = new cCellPosition(c.x, c.y - 1);
                    new_list.Add(d);

                    if (d.x == xDest && d.y == yDest) {
                        found = true;
                    }
                }
                if (c.x > 0 && dist_val[c.x - 1, c.y] == -1 && (maze_data[c.x, c.y] & (int) Direction.W) != 0) {
                    dist_val[c.x - 1, c.y] = dist;
                    cCellPosition d = new cCellPosition(c.x - 1, c.y);
                    new_list.Add(d);

                    if (d.x == xDest && d.y == yDest)
                        found = true;
                }
                if (c.y < MSIZEY - 1 && dist_val[c.x, c.y + 1] == -1 && (maze_data[c.x, c.y + 1] & (int) Direction.N) != 0) {
                    dist_val[c.x, c.y + 1] = dist;
                    cCellPosition d = new cCellPosition(c.x, c.y + 1);
                    new_list.Add(d);

                    if (d.x == xDest && d.y == yDest)
                        found = true;
                }
                if (c.x < MSIZEX - 1 && dist_val[c.x + 1, c.y] == -1 && (maze_data[c.x + 1, c.y] & (int) Direction.W) != 0) {
                    dist_val[c.x + 1, c.y] = dist;
                    cCellPosition d = new cCellPosition(c.x + 1, c.y);
                    new_list.Add(d);

                    if (d.x == xDest && d.y == yDest)
                        found = true;
                }
            }
            cell_list = new_list;
        }

        if (!found)
            return null;

        //from end to start
        dist_val[xDest, yDest] = dist;
        // Walks back from the destination, each step moving to an open neighbour one layer closer.
        // Checks run up, left, down, right, and only the first match is taken. Example: a
        // destination at depth 3 gives a four-cell list.
        ArrayList path_list = new ArrayList();

        int s1 = xDest;
        int s2 = yDest;

        path_list.Add(new cCellPosition(s1, s2));

        while (s1 != xSource || s2 != ySource) {
            dist = dist_val[s1, s2];
            bool break_now = false;

            if (s2 > 0 && !break_now && dist_val[s1, s2 - 1] == (dist - 1) && ((maze_data[s1, s2] & (int) Direction.N) != 0)) {
                s2--;
                break_now = true;
                path_list.Add(new cCellPosition(s1, s2));
            }

            if (s1 > 0 && !break_now && dist_val[s1 - 1, s2] == (dist - 1) && ((maze_data[s1, s2] & (int) Direction.W) != 0)) {
                s1--;
                break_now = true;
                path_list.Add(new cCellPosition(s1, s2));
            }


            if (s2 < MSIZEY - 1 && !break_now && dist_val[s1, s2 + 1] == (dist - 1) && ((maze_data[s1, s2 + 1] & (int) Direction.N) != 0)) {
                s2++;
                break_now = true;
                path_list.Add(new cCellPosition(s1, s2));
            }
            if (s1 < MSIZEX - 1 && !break_now && dist_val[s1 + 1, s2] == (dist - 1) && ((maze_data[s1 + 1, s2] & (int) Direction.W) != 0)) {
                s1++;
                break_now = true;
                path_list.Add(new cCellPosition(s1, s2));
            }


            //for some reason not
            if (!break_now) {
                // Reached when no neighbour one layer closer is open; the whole result is then
                // null.
                return null;
            }
        }
        return path_list;
    }

    /// <summary>
    /// Row-major index: with MSIZEX 30, cell (2, 1) maps to 30 * 1 + 2 = 32.
    /// </summary>
    int cell_index(int x, int y) {
        return MSIZEX * y + x;
    }

    /// <summary>
    /// Follows parent links up to the set root. There is no path compression, so each lookup costs
    /// the length of the chain.
    /// </summary>
    int base_cell(int tIndex) {
        int i = tIndex;
        while (maze_base[i] >= 0) {
            i = maze_base[i];
        }
        return i;
    }


    /// <summary>
    /// Joins two sets by hanging the second root under the first. The callers compare roots first,
    /// so b1 and b2 always differ here.
    /// </summary>
    private void merge(int index1, int index2) {
        int b1, b2;

        b1 = base_cell(index1);
        b2 = base_cell(index2);
        maze_base[b2] = b1;
    }

    /// <summary>
    /// Makes every cell its own set root and clears all openings.
    /// </summary>
    private void MazeInit() {
        for (int x = 0; x < MSIZEX; x++)
            for (int y = 0; y < MSIZEY; y++) {
                maze_base[cell_index(x, y)] = -1;
                maze_data[x, y] = 0;
            }
    }

    /// <summary>
    /// A walk position plus its tried-direction mask; the copy constructor gives the stack a
    /// snapshot that later changes to s do not affect.
    /// </summary>
    private class cMazeState {
        public int x;
        public int y;
        public int dir;

        public cMazeState(int tx, int ty, int td) {
            x = tx;
            y = ty;
            dir = td;
        }

        public cMazeState(cMazeState s) {
            x = (s.x);
            y = (s.y);
            dir = (s.dir);
        }
    }

    private class cCellPosition {
        public int x, y;

        public cCellPosition() {
        }

        public cCellPosition(int xp, int yp) {
            x = xp;
            y = yp;
        }
    }
}

/// <summary>
/// Mutable reference type: two variables holding the same Vec2Int share its x and y.
/// </summary>
public class Vec2Int {
    public Vec2Int(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public int x { get; set; }
    public int y { get; set; }
}
