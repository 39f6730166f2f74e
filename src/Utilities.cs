using System;
using UnityEngine;

/// <summary>
/// Description: static class that contain useful function for the project
/// </summary>
public static class Utilities
{

	/// <summary>
	/// Parses a pipe-separated grid; the resource needs at least Globals.Rows non-empty lines, each
	/// with at least Globals.Columns cells, or indexing throws. Extra lines or cells are ignored.
	/// </summary>
	public static string[,] GetMatrixFromResourcesData()
	{
		// Initialize the new matrix
		string[,] matrix = new string[Globals.Rows, Globals.Columns];

		// Get the text asset (level data) from the resources
		TextAsset levelDataText = Resources.Load("debugLevel") as TextAsset;

		// Find all text and spilt it to lines which seperated by two seperators
		string data = levelDataText.text;
		// Splitting on both separators with empty entries removed handles CRLF and LF files, so
		// blank lines never count as rows.
		string[] lines = data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

		// parsing 
		for (int i = 0; i < Globals.Rows; i++)
		{
			string[] splitByPipe = lines[i].Split('|');
			for (int j = 0; j < Globals.Columns; j++)
			{
				matrix[i, j] = splitByPipe[j];
			}
		}

		return matrix;
	}

	/// <summary>
	/// Shows the matrix on console.
	/// </summary>
	/// <param name="matrix">Matrix.</param>
	public static String ShowMatrixOnConsole(ItemArray matrix)
	{
		string log = string.Empty;

		// Rows print from the highest index down, so row 0 appears as the last line of the log.
		for (int i = Globals.Rows - 1; i >= 0; i--)
		{
			for (int j = 0; j < Globals.Columns; j++)
			{
				if (matrix[i, j] != null)
				{
					log += matrix[i, j].Value + "|";
				}
				else
				{
					// Empty cells print as X to keep each column aligned.
					log += "X|";
				}
			}
			log += Environment.NewLine;
		}

		Debug.Log(log);
		return log;
	}

}
