/*
 * Asset holding a grid of ints, edited as an array of CellRow rows. GetCells copies the grid into
 * a 2D array, and GetCountActiveCells scans it.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "LevelData", menuName = "LevelData")]
public class PieceData : ScriptableObject
{
    private const int defaultXGridSize = 3;

    //make it visible in the editor space
    [Range(1, 25)]
    public int newYSixeOFArray ;//column size
    [Range(1, 25)]
    public int gridXSize = defaultXGridSize;//row size

    //define the structure of the data
    [System.Serializable]
    public class CellRow
    {
        public int[] row = new int[3];
    }
    public CellRow[] cells = new CellRow[defaultXGridSize];

    /// <summary>
    /// Indexes [x, y] as cells[x].row[y], so cells needs gridXSize entries and each row at least
    /// newYSixeOFArray values. Otherwise IndexOutOfRangeException is thrown, since a new row holds
    /// only 3.
    /// </summary>
    public int[,] GetCells()
    {
        //create a multidim array
        int[,] newData = new int[gridXSize, newYSixeOFArray];

        //copy data
        for (int x = 0; x < gridXSize; x++)
        {
            for (int y = 0; y < newYSixeOFArray; y++)
            {
                newData[x, y] = cells[x].row[y];
            }
        }

        return newData;
    }

    /// <summary>
    /// Counts the cells that hold 0, logging the running count at every cell visited.
    /// </summary>
    public int GetCountActiveCells()
    {
        int count = 0;//初始化每次给它一个起始值

        for (int x = 0; x < gridXSize; x++)
        {
            for (int y = 0; y < newYSixeOFArray; y++)
            {
                if (cells[x].row[y] == 0)
                {
                    count += 1;
                }
                Debug.Log(count);
            }
        }

        return count;
    }
}
