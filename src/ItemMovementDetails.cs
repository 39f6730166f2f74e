using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Where one planet slides to; for a merge, GOToAnimateScale is the other planet, which slides there
    /// too and then shrinks.
    /// </summary>
    public class ItemMovementDetails
    {
        public int NewRow;
        public int NewColumn;
        public GameObject GOToAnimatePosition;
        public GameObject GOToAnimateScale;

        public ItemMovementDetails(int newRow, int newColumn, GameObject goToAnimatePosition, GameObject goToAnimateScale)
        {
            NewRow = newRow;
            NewColumn = newColumn;
            GOToAnimatePosition = goToAnimatePosition;
            GOToAnimateScale = goToAnimateScale;
        }
    }
}
