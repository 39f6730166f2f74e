/*
 * Converts integer boards into Item matrices and tiles, and clears the live board held in
 * GameManager.instance.currentMatrix. Saved games and undos use it in this order: ClearGrid,
 * convert, assign currentMatrix, generate.
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public  void ClearGrid()
    {
        var itemArray = GameManager.instance.currentMatrix;
        for (int i = 0; i < Globals.Rows; i++)
        {
            for (int j = 0; j < Globals.Columns; j++)
            {
                if (itemArray[i, j] != null)
                {
                    // Tiles are hidden rather than destroyed, and the cell is emptied.
                    itemArray[i, j].GO.SetActive(false);
                    itemArray[i, j] = null;
                }
            }
        }

    }

    public void GenerateGridByItemArrayMatrix(ItemArray matrix)
    {
        for (int i = 0; i < Globals.Rows; i++)
        {
            for (int j = 0; j < Globals.Columns; j++)
            {
                if (matrix[i, j] != null)
                {
                    // CreateNewItem writes into GameManager's currentMatrix, not into the matrix
                    // passed here.
                    GameManager.instance.CreateNewItem(matrix[i, j].Value, i, j);
                }

            }
        }

    }
    public ItemArray ConvertIntMatrixToItemArrayMatrix(int[,] matrix)
    {
        ItemArray tempModel = new ItemArray();

        for (int row = 0; row < Globals.Rows; row++)
        {
            for (int col = 0; col < Globals.Columns; col++)
            {
                // 0 marks an empty cell; the new Items get no GO until the grid is generated.
                if (matrix[row, col] == 0) continue;
                Item newItem = new Item();
                newItem.Row = row;
                newItem.Column = col;
                newItem.Value = matrix[row, col];
                tempModel[row, col] = newItem;  

            }
        }
        return tempModel;
    }
}
