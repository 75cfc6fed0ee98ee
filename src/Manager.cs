/*
 * Runs a tic-tac-toe game on a 3x3 grid of Node objects, where a keypad press places the player's
 * mark (plValue 1) and the computer answers with its own mark (plValue 2). Each frame, Update
 * calls Inputs, which first asks gameOver whether the board is full or the computer has three in a
 * row, and writes the result text if so. After each player move, checkMinMax rebuilds childScores
 * by running MinMax on the current board. BestMove then picks the highest-scoring free cell from
 * that list. MinMax writes its trial marks into the same grid that canMove, the win checks and
 * BestMove read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Board state indexed [x, y], each index 0..2. A null entry is a free cell; otherwise plValue
    /// gives the owner, 1 for the keypad player and 2 for the computer. When a mark is spawned, x
    /// becomes world X and y becomes world Z.
    /// </summary>
    private Node[,] grid = new Node[3, 3];


    /// <summary>
    /// Prefabs and clips for the player's mark (x) and the computer's mark (o); each placed mark
    /// spawns one prefab and plays one clip.
    /// </summary>
    public GameObject xPrefab;
    public GameObject oPrefab;
    public AudioClip xSound;
    public AudioClip oSound;
    /// <summary>
    /// Cached in Awake from this GameObject, so each move plays its clip without another lookup.
    /// </summary>
    AudioSource source;
    /// <summary>
    /// gameOver writes the draw or loss message into this object's Text component.
    /// </summary>
    public GameObject resultText;

    /// <summary>
    /// Root-level results of the latest search: the computer's candidate cells from the real board,
    /// each with the score MinMax gave it. checkMinMax replaces the list before every search, and
    /// BestMove reads it.
    /// </summary>
    public List<MovementAndScore> childScores;

    void Awake()
    {
        // Runs in Awake so source is set before the first Update can play a clip.
        source = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Polls the keyboard every frame; one keypad press drives a whole player-then-computer
        // turn.
        Inputs();
    }

    /// <summary>
    /// Maps the numeric keypad onto the board: keys 7-8-9 are row x=0, 4-5-6 are x=1 and 1-2-3 are
    /// x=2, with y following the key's column. The key branches are separate ifs checked in order,
    /// so several keys pressed in the same frame are each handled.
    /// </summary>
    public void Inputs()
    {
        // A full board or a computer line stops all further moves.
        if (!gameOver())
        {


            // Key 7 is cell (0, 0). canMove keeps a key from overwriting an occupied cell.
            if (Input.GetKeyDown(KeyCode.Keypad7) && canMove(0, 0))

            {
                // Spawns at world (x, 1, y), so the board lies on the XZ plane one unit up.
                Instantiate(xPrefab, new Vector3(0, 1, 0), Quaternion.identity);
                source.PlayOneShot(xSound);
                // The player's Node goes into the grid before the search, so MinMax sees the new
                // mark.
                Node newNode = new Node();
                newNode.xValue = 0;
                newNode.yValue = 0;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                // Searches from depth 0 with turn 1, meaning the computer moves next; this call
                // refills childScores.
                checkMinMax(0, 1);
                // BestMove falls back to (0, 0) when no listed cell is free, so the canMove check
                // below keeps that fallback from overwriting a taken cell.
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    // The Node taken from childScores carries only coordinates, so its owner is
                    // set to the computer before it is stored.
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }

            }



            // Key 8 is cell (0, 1); the body follows the key 7 branch with these coordinates.
            if (Input.GetKeyDown(KeyCode.Keypad8) && canMove(0, 1))

            {
                Instantiate(xPrefab, new Vector3(0, 1, 1), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 0;
                newNode.yValue = 1;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }

            }


            // Key 9 is cell (0, 2), the last cell of row x=0.
            if (Input.GetKeyDown(KeyCode.Keypad9) && canMove(0, 2))

            {
                Instantiate(xPrefab, new Vector3(0, 1, 2), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 0;
                newNode.yValue = 2;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }

            // Key 4 starts row x=1 at cell (1, 0).
            if (Input.GetKeyDown(KeyCode.Keypad4) && canMove(1, 0))

            {
                Instantiate(xPrefab, new Vector3(1, 1, 0), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 1;
                newNode.yValue = 0;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }

            // Key 5 is the centre cell (1, 1).
            if (Input.GetKeyDown(KeyCode.Keypad5) && canMove(1, 1))

            {
                Instantiate(xPrefab, new Vector3(1, 1, 1), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 1;
                newNode.yValue = 1;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }
            if (Input.GetKeyDown(KeyCode.Keypad6) && canMove(1, 2))

            {
                Instantiate(xPrefab, new Vector3(1, 1, 2), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 1;
                newNode.yValue = 2;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }


            // Key 1 starts row x=2 at cell (2, 0).
            if (Input.GetKeyDown(KeyCode.Keypad1) && canMove(2, 0))

            {
                Instantiate(xPrefab, new Vector3(2, 1, 0), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 2;
                newNode.yValue = 0;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }

            if (Input.GetKeyDown(KeyCode.Keypad2) && canMove(2, 1))

            {
                Instantiate(xPrefab, new Vector3(2, 1, 1), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 2;
                newNode.yValue = 1;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }

            // Key 3 is cell (2, 2), the last cell of row x=2.
            if (Input.GetKeyDown(KeyCode.Keypad3) && canMove(2, 2))

            {
                Instantiate(xPrefab, new Vector3(2, 1, 2), Quaternion.identity);
                source.PlayOneShot(xSound);
                Node newNode = new Node();
                newNode.xValue = 2;
                newNode.yValue = 2;
                newNode.plValue = 1;
                grid[newNode.xValue, newNode.yValue] = newNode;
                checkMinMax(0, 1);
                Node compMove = BestMove();
                if (canMove(compMove.xValue, compMove.yValue))
                {
                    Instantiate(oPrefab, new Vector3(compMove.xValue, 1, compMove.yValue), Quaternion.identity);
                    source.PlayOneShot(oSound);
                    compMove.plValue = 2;
                    grid[compMove.xValue, compMove.yValue] = compMove;
                }
            }
        }
    }

    /// <summary>
    /// A cell is free exactly when its grid entry is null. x and y must be 0..2, or the array
    /// access throws.
    /// </summary>
    public bool canMove(int x, int y)
    {
        if (grid[x, y] == null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Clears childScores before searching, because MinMax only appends to it at depth 0. Without
    /// the reset, entries from earlier turns would be mixed with the new ones.
    /// </summary>
    public void checkMinMax(int depth, int turn)
    {
        childScores = new List<MovementAndScore>();
        // Starts with alfa -1000000 and beta 1000000, bounds far outside the -1..1 scores MinMax
        // returns.
        MinMax(depth, turn, -1000000, 1000000);
    }

    /// <summary>
    /// Checks both diagonals, then, for each i, row grid[i, 0..2] and column grid[0..2, i]. It
    /// returns true on the first line whose three cells are all set and all owned by plValue 2. The
    /// null checks come first, so an empty cell's plValue is never read.
    /// </summary>
    public bool hasAIWon()
    {

        if (grid[0, 0] != null && grid[1, 1] != null && grid[2, 2] != null)
        {
            if (grid[0, 0].plValue == grid[1, 1].plValue && grid[0, 0].plValue == grid[2, 2].plValue && grid[0, 0].plValue == 2)
            {
                return true;
            }
        }
        if (grid[0, 2] != null && grid[1, 1] != null && grid[2, 0] != null)
        {
            if (grid[0, 2].plValue == grid[1, 1].plValue && grid[0, 2].plValue == grid[2, 0].plValue && grid[0, 2].plValue == 2)
            {
                return true;
            }
        }

        for (int i = 0; i < 3; i++)
        {

            if (grid[i, 0] != null && grid[i, 1] != null && grid[i, 2] != null)
            {
                if (grid[i, 0].plValue == grid[i, 1].plValue && grid[i, 0].plValue == grid[i, 2].plValue && grid[i, 0].plValue == 2)
                {
                    return true;
                }
            }
            if (grid[0, i] != null && grid[1, i] != null && grid[2, i] != null)
            {
                if (grid[0, i].plValue == grid[1, i].plValue && grid[0, i].plValue == grid[2, i].plValue && grid[0, i].plValue == 2)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same line checks as hasAIWon but for plValue 1; MinMax scores such a board as -1.
    /// </summary>
    public bool hasPlayerWon()
    {

        if (grid[0, 0] != null && grid[1, 1] != null && grid[2, 2] != null)
        {
            if (grid[0, 0].plValue == grid[1, 1].plValue && grid[0, 0].plValue == grid[2, 2].plValue && grid[0, 0].plValue == 1)
            {
                return true;
            }
        }
        if (grid[0, 2] != null && grid[1, 1] != null && grid[2, 0] != null)
        {
            if (grid[0, 2].plValue == grid[1, 1].plValue && grid[0, 2].plValue == grid[2, 0].plValue && grid[0, 2].plValue == 1)
            {
                return true;
            }
        }

        for (int i = 0; i < 3; i++)
        {

            if (grid[i, 0] != null && grid[i, 1] != null && grid[i, 2] != null)
            {
                if (grid[i, 0].plValue == grid[i, 1].plValue && grid[i, 0].plValue == grid[i, 2].plValue && grid[i, 0].plValue == 1)
                {
                    return true;
                }
            }
            if (grid[0, i] != null && grid[1, i] != null && grid[2, i] != null)
            {
                if (grid[0, i].plValue == grid[1, i].plValue && grid[0, i].plValue == grid[2, i].plValue && grid[0, i].plValue == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new Node for every null cell in x-major order, (0,0), (0,1) through (2,2), with
    /// plValue left at 0. These nodes are not placed in the grid.
    /// </summary>
    List<Node> getMoves()
    {
        List<Node> freeMoves = new List<Node>();
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (grid[i, j] == null)
                {
                    Node node = new Node();
                    node.xValue = i;
                    node.yValue = j;
                    freeMoves.Add(node);
                }
            }
        }
        return freeMoves;
    }

    /// <summary>
    /// Returns the highest finalScore whose cell is still free. The strict comparison keeps the
    /// first of equal scores, so ties go to the earliest cell in getMoves order. For example,
    /// scores 0, 1, 1 at (0,1), (1,1), (2,2) return (1,1).
    /// </summary>
    public Node BestMove()
    {
        int max = -1000000;
        int foundIndex = -1;
        for (int i = 0; i < childScores.Count; i++)
        {
            if (max < childScores[i].finalScore && canMove(childScores[i].node.xValue, childScores[i].node.yValue))
            {
                max = childScores[i].finalScore;
                foundIndex = i;
            }
        }
        if (foundIndex > -1)
        {
            return childScores[foundIndex].node;
        }
        return new Node() { xValue = 0, yValue = 0 };
    }

    /// <summary>
    /// Tracks the index of the smallest entry, starting from a bound of 1000000 that lies above any
    /// score. foundIndex stays -1 for an empty list, so the list needs at least one value under
    /// that bound.
    /// </summary>
    public int getMin(List<int> list)
    {
        int min = 1000000;
        int foundIndex = -1;
        for (int i = 0; i < list.Count; i++) {
            if (list[i] < min)
            {
                min = list[i];
                foundIndex = i;
            }
        }
        return list[foundIndex];
    }

    /// <summary>
    /// Mirror of getMin: the largest entry, with a starting bound of -1000000 and the same need for
    /// a non-empty list.
    /// </summary>
    public int getMax(List<int> list)
    {
        int max = -1000000;
        int foundIndex = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] > max)
            {
                max = list[i];
                foundIndex = i;
            }
        }
        return list[foundIndex];
    }

    /// <summary>
    /// Scores the current grid recursively. A computer line scores +1, a player line scores -1 and
    /// a full board scores 0. Otherwise the result is the max over children when turn is 1 (the
    /// computer places plValue 2), or the min when turn is 2 (the player places plValue 1). Each
    /// child is tried by writing a temporary Node into the grid and recursing with the other turn.
    /// </summary>
    public int MinMax(int depth, int turn, int alfa, int beta)
    {
        if (hasAIWon())
        {
            return 1;
        }
        if (hasPlayerWon())
        {
            return -1;
        }

        List<Node> availableMoves = getMoves();
        // A newly built list has Capacity 0 only when nothing was added, so this is the full-board
        // test.
        if (availableMoves.Capacity == 0)
        {
            return 0;
        }

        List<int> scores = new List<int>();

        for (int i = 0; i < availableMoves.Count; i++)
        {
            Node move = availableMoves[i];
            if (turn == 1)
            {
                // A separate Node goes into the grid, so the candidate Node later stored in
                // childScores keeps plValue 0.
                Node newMove = new Node();
                newMove.xValue = move.xValue;
                newMove.yValue = move.yValue;
                newMove.plValue = 2;
                grid[move.xValue, move.yValue] = newMove;
                int result = MinMax(depth + 1, 2, alfa, beta);
                alfa = Mathf.Min(alfa, result);
                if (beta <= alfa) break;
                scores.Add(result);
                // Only the root level records per-cell scores, so BestMove sees the computer's
                // options on the real board.
                if (depth == 0)
                {
                    MovementAndScore moveScore = new MovementAndScore(result, move);
                    moveScore.node = move;
                    moveScore.finalScore = result;
                    childScores.Add(moveScore);
                }
            }
            else if (turn == 2)
            {
                Node newMove = new Node();
                newMove.xValue = move.xValue;
                newMove.yValue = move.yValue;
                newMove.plValue = 1;
                grid[move.xValue, move.yValue] = newMove;
                int result = MinMax(depth + 1, 1, alfa, beta);
                beta = Mathf.Max(beta, result);
                if (beta <= alfa) break;
                scores.Add(result);
            }
            // Clears the trial cell so the next candidate starts from the same board.
            grid[move.xValue, move.yValue] = null;
        }

        // The computer maximizes and the player minimizes: children scoring -1, 0 and 1 give 1 on
        // the computer's turn and -1 on the player's.
        if (turn == 1)
        {
            return getMax(scores);
        }
        return getMin(scores);
    }

    /// <summary>
    /// Sets resultText and returns true when no cell is free ("Draw!") or when the computer has a
    /// line ("Lost again..."). The full-board test runs first.
    /// </summary>
    public bool gameOver()
    {
        Text text = resultText.GetComponent<Text>();
        if (getMoves().Capacity == 0)
        {
            text.text = "Draw!";
            return true;
        }
        else if (hasAIWon())
        {
            text.text = "Lost again...";
            return true;
        }
        return false;
    }
}

/// <summary>
/// Board cell record: coordinates into grid, plus plValue, which is 1 for the player, 2 for the
/// computer and 0 for an unplaced candidate.
/// </summary>
public class Node
    {
    public int xValue;
    public int yValue;
    public int plValue;
    }
/// <summary>
/// Pairs a root-level candidate Node with the score MinMax gave it; BestMove reads these pairs.
/// </summary>
public class MovementAndScore
{
    public int finalScore;
public Node node;
public MovementAndScore(int final_score, Node nodePoint)
    {
        finalScore = final_score;
        node = nodePoint;
    }
}
