using UnityEngine;

/// <summary>
/// The best-planet line: one icon for each planet from 2 up to the last, opened up to the highest
/// planet reached on this board.
/// </summary>
public class BpLineManager : MonoBehaviour
{
    public static BpLineManager instance;
    public GameObject[] planets;
    public int maxPlanetValue;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        CleanBpLine();
    }

    /// <summary>
    /// Opens 2 and 4, the planets that spawn, and hides the rest.
    /// </summary>
    public void CleanBpLine()
    {
        maxPlanetValue = 0;
        SetBp(4, true);
    }

    /// <summary>
    /// Opens the icons up to value. Opening the last planet in play wins the game; a restored line
    /// (isLoaded) never does.
    /// </summary>
    public void SetBp(int value, bool isLoaded)
    {
        if (value <= maxPlanetValue)
            return;

        maxPlanetValue = value;
        for (int i = 0; i < planets.Length; i++)
            planets[i].SetActive(2 << i <= value);

        if (!isLoaded && value == 2 << (planets.Length - 1))
            GameManager.instance.OnGameWon?.Invoke();
    }

    public void LoadOpenedPlanets()
    {
        if (ES2.Exists("MaxOpenedPlanetValue"))
            SetBp(ES2.Load<int>("MaxOpenedPlanetValue"), true);
    }
}
