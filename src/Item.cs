using UnityEngine;

/// <summary>
/// One planet on the board: its cell, its value and the object that shows it.
/// </summary>
public class Item
{
    public int Row;
    public int Column;
    public int Value;
    public GameObject GO;
}
