using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;

/// <summary>
/// The board: row 0 is the bottom row, column 0 the left one; null is an empty cell.
/// </summary>
public class ItemArray
{
    private readonly Item[,] matrix = new Item[Globals.Rows, Globals.Columns];

    public Item this[int row, int column]
    {
        get { return matrix[row, column]; }
        set { matrix[row, column] = value; }
    }

    public bool IsFull
    {
        get
        {
            foreach (var item in matrix)
                if (item == null)
                    return false;
            return true;
        }
    }

    /// <summary>
    /// The values, 0 for an empty cell.
    /// </summary>
    public int[,] IntMatrix
    {
        get
        {
            int[,] values = new int[Globals.Rows, Globals.Columns];
            for (int row = 0; row < Globals.Rows; row++)
                for (int col = 0; col < Globals.Columns; col++)
                    values[row, col] = matrix[row, col] == null ? 0 : matrix[row, col].Value;
            return values;
        }
    }

    /// <summary>
    /// Picks a random empty cell; the board must have one.
    /// </summary>
    public void GetRandomRowColumn(out int row, out int column)
    {
        do
        {
            row = Random.Range(0, Globals.Rows);
            column = Random.Range(0, Globals.Columns);
        }
        while (matrix[row, column] != null);
    }

    public List<ItemMovementDetails> MoveHorizontal(HorizontalMovement horizontalMovement)
    {
        return Move(false, horizontalMovement == HorizontalMovement.Right);
    }

    public List<ItemMovementDetails> MoveVertical(VerticalMovement verticalMovement)
    {
        return Move(true, verticalMovement == VerticalMovement.Top);
    }

    /// <summary>
    /// Slides each line toward its first cell (the last one when reversed); two equal planets that meet
    /// merge into the first of them, and a merged planet does not merge again in the same move.
    /// </summary>
    private List<ItemMovementDetails> Move(bool vertical, bool reversed)
    {
        var details = new List<ItemMovementDetails>();
        int lines = vertical ? Globals.Columns : Globals.Rows;
        int length = vertical ? Globals.Rows : Globals.Columns;

        for (int line = 0; line < lines; line++)
        {
            int target = 0;
            Item last = null;
            ItemMovementDetails lastDetails = null;

            for (int i = 0; i < length; i++)
            {
                int pos = reversed ? length - 1 - i : i;
                int row = vertical ? pos : line, col = vertical ? line : pos;
                Item item = matrix[row, col];
                if (item == null)
                    continue;
                matrix[row, col] = null;

                if (last != null && last.Value == item.Value)
                {
                    last.Value *= 2;
                    if (lastDetails == null)
                        details.Add(lastDetails = new ItemMovementDetails(last.Row, last.Column, last.GO, null));
                    lastDetails.GOToAnimateScale = item.GO;
                    last = null;
                    continue;
                }

                int newPos = reversed ? length - 1 - target : target;
                target++;
                item.Row = vertical ? newPos : line;
                item.Column = vertical ? line : newPos;
                matrix[item.Row, item.Column] = item;
                lastDetails = null;
                if (newPos != pos)
                    details.Add(lastDetails = new ItemMovementDetails(item.Row, item.Column, item.GO, null));
                last = item;
            }
        }
        return details;
    }
}
