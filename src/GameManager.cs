/*
 * Runs a sliding merge game on a Globals.Rows by Globals.Columns board. currentMatrix holds one
 * Item per occupied cell, and each Item's planet GameObject comes from a child pool of
 * planetPools, chosen by the tile's value. Each detected swipe first snapshots the board into
 * UndoManager and lets ItemArray move the items. A coroutine then animates the returned movements,
 * scores merges, spawns a tile and tests for game over. GridManager rebuilds saved or undone
 * integer boards by calling back into CreateNewItem, so currentMatrix must already point at the
 * matrix being built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake; GridManager, ScoreManager, UIManager and UndoManager
    /// all reach the game through it.
    /// </summary>
    public static GameManager instance = null;
    public FPS targetFps;
    /// <summary>
    /// Update acts on input only while this is Playing. StartGame and Undo set it to Playing, and
    /// GameOver sets it to GameOver.
    /// </summary>
    private GameState gameState;
    public Assets.Scripts.IInputDetector inputDetector;
    [Header("Managers")]
    public ScoreManager scoreManager;
    public UndoManager undoManager;
    public GridManager gridManager;
    public UIManager uiManager;

    [Header("Space Objects")]
    public GameObject planetPools;

    [Header("Audio")]
    public AudioSource audioSource;
    public delegate void OnGameOverDelegate();

    public delegate void OnGameWonDelegate();

    /// <summary>
    /// GameOver raises this. ScoreManager and UIManager add handlers in their Start, and OnDisable
    /// drops every handler.
    /// </summary>
    public OnGameOverDelegate OnGameOver;
    public OnGameWonDelegate OnGameWon;
    /// <summary>
    /// Shared z coordinate for spawned and moved tiles, so every planet sits on one plane.
    /// </summary>
    private int ZIndex;
    public ItemArray currentMatrix;
    public bool isTargetFps = true;
    /// <summary>
    /// Gap between cells as a fraction of one unit: a tile at column c has x offset c + c *
    /// distance, so column 3 with 0.2 gives 3.6.
    /// </summary>
    public float distance = 0.2f;

    /// <summary>
    /// fixedSize is the visible half-width in world units that FixAspectRatio keeps when
    /// fixedAspectRatio is on.
    /// </summary>
    [Header("Camera Setttings")]
    public float fixedSize = 2.810781f;
    public bool fixedAspectRatio = true;

    [Header("Animation Settings")]
    public float moveAnimDuration = .15f;
    
    /// <summary>
    /// Pause between a merged-away planet reaching its target and starting to shrink.
    /// </summary>
    public float dieDelay = 0.2f;
    public float scaleUpTime = .1f;
    public float scaleDownTime = 0.1f;
    /// <summary>
    /// Armed by the first Escape press and cleared one second later by ResetBackButton; a second
    /// press while it is armed quits.
    /// </summary>
    bool tryBack;
    public bool IsVibrations = true;

    void Awake()
    {
        // A later duplicate destroys its own GameObject, leaving the first instance in place.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);

        // Without the fixed ratio, the current visible half-width is printed, which is the value
        // fixedSize would need to keep this view.
        if (fixedAspectRatio)
            FixAspectRatio();
        else
            print(Camera.main.orthographicSize / Screen.height * Screen.width);

        // Any enum value other than FPS30 gives 60 frames per second.
        if (isTargetFps)
            Application.targetFrameRate = targetFps == FPS.FPS30 ? 30 : 60;

    }

    void Start()
    {
        //New Board
        Initialize();
        BpLineManager.instance.Init();
        inputDetector = GetComponent<Assets.Scripts.IInputDetector>();

        // Initialize has already spawned two tiles at this point; when a saved board exists, the
        // ClearGrid call in LoadSavedGame removes them.
        if (ES2.Exists("CurrentMatrixState"))
        {
            LoadSavedGame();

            // A loaded board that is already full with no merges left is discarded at once by
            // RestartGame.
            if (CheckForGameOver())
               RestartGame();
        }

    }

    private void LoadSavedGame()
    {
        // Hides the tiles Start just spawned before the saved values are rebuilt.
        gridManager.ClearGrid();

        int[,] intMatrix= ES2.Load2DArray<int>("CurrentMatrixState");

       // Assigned before GenerateGridByItemArrayMatrix, because that method places tiles through
       // CreateNewItem, which writes into currentMatrix.
       currentMatrix = gridManager.ConvertIntMatrixToItemArrayMatrix(intMatrix);

        gridManager.GenerateGridByItemArrayMatrix(currentMatrix);

        BpLineManager.instance.LoadOpenedPlanets();

        
    }

    public void Initialize()
    {
        // The planets of any previous board are destroyed before a fresh empty matrix replaces it.
        if (currentMatrix != null)
            for (int row = 0; row < Globals.Rows; row++)
                for (int col = 0; col < Globals.Columns; col++)
                    if (currentMatrix[row, col] != null)
                        if (currentMatrix[row, col].GO != null)
                            Destroy(currentMatrix[row, col].GO);

        currentMatrix = new ItemArray();
        StartGame();
    }


    private void StartGame()
    {
        

        // Two starting tiles, each at a random free cell.
        CreateNewItem(0);
        CreateNewItem(0);

        gameState = GameState.Playing;
    }

    /// <summary>
    /// Spawns one tile: value 0 picks 2 with a 90% chance and 4 otherwise. Row and column are
    /// either given together or both left null for a random free cell from ItemArray.
    /// </summary>
    internal void CreateNewItem(int value = 0, int? row = null, int? column = null)
    {
        int rndRow, rndCol;

        if (value == 0)
        {
            float rnd = Random.Range(0.0f, 1.0f);

            if (rnd < 0.9f)
                value = 2;
            else
                value = 4;
        }
        if (row == null && column == null)
        {
            currentMatrix.GetRandomRowColumn(out rndRow, out rndCol);
        }
        else
        {
            rndRow = (int)row;
            rndCol = (int)column;
        }

        Item newItem = new Item();
        newItem.Row = rndRow;
        newItem.Column = rndCol;
        newItem.Value = value;

        GameObject newGo;
        var pool = GetPoolBasedOnValue(value);
        // Position example: row 1, column 2 with distance 0.2 gives an offset of (2.4, 1.2,
        // ZIndex) from this transform.
        pool.TryGetNextObject(transform.position + new Vector3(rndCol + rndCol * distance, rndRow + rndRow * distance, ZIndex), Quaternion.identity, out newGo);

        newGo.GetComponent<PlanetEntity>().ScaleUp();
        newItem.GO = newGo;
        // The new item replaces whatever currentMatrix held at that cell.
        currentMatrix[rndRow, rndCol] = newItem;
    }

    private void ResetBackButton()
    {
        tryBack = false;
    }

    void Update()
    {
       


        if (Input.GetKeyDown(KeyCode.Escape))
        {
           
            if (!tryBack)
            {
                tryBack = true;
                // The board is saved on the first press, so quitting on the second press still
                // leaves it stored.
                SaveCurrentMatrixState();
                Invoke("ResetBackButton", 1);
            }
            else
            {
                Application.Quit();
          }
        }


        Assets.Scripts.InputDirection? direction = inputDetector.DetectInputDirection();

        // Input is read every frame but acted on only while Playing.
        if (gameState == GameState.Playing && direction != null)
        {
            // The snapshot is taken before the move so Undo restores the board as it was. If
            // nothing moved, the snapshot is popped again so a no-op swipe leaves no undo entry.
            SaveMatrixHistory();
            var moveOrCloneItems = new List<Assets.Scripts.ItemMovementDetails>();
            if (direction == Assets.Scripts.InputDirection.Left)
                moveOrCloneItems = currentMatrix.MoveHorizontal(HorizontalMovement.Left);

            else if (direction == Assets.Scripts.InputDirection.Right)
                moveOrCloneItems = currentMatrix.MoveHorizontal(HorizontalMovement.Right);

            else if (direction == Assets.Scripts.InputDirection.Top)
                moveOrCloneItems = currentMatrix.MoveVertical(VerticalMovement.Top);
            else if (direction == Assets.Scripts.InputDirection.Bottom)
                moveOrCloneItems = currentMatrix.MoveVertical(VerticalMovement.Bottom);


            if (moveOrCloneItems.Count > 0)
                
                StartCoroutine(AnimateItems(moveOrCloneItems));

            else
                undoManager.PopMatrixFromHistory();


        }
    }

    /// <summary>
    /// Returns true when no two neighbouring cells hold equal values. Assumes a grid with no empty
    /// cell, so call it only on a full board.
    /// </summary>
    private bool CheckForMoves()
    {
        //if there is no possible moves
        for (int i = 0; i < Globals.Rows; i++)
        {
            for (int j = 0; j < Globals.Columns; j++)
            {
                int value = currentMatrix[i, j].Value;

                // Example: a row of 2, 4, 4, 8 returns false at j = 1, because its right neighbour
                // also holds 4.
                if (j < Globals.Columns - 1 && value == currentMatrix[i, j + 1].Value)
                    return false;
                if (j > 0 && value == currentMatrix[i, j - 1].Value)
                    return false;
                if (i < Globals.Rows - 1 && value == currentMatrix[i + 1, j].Value)
                    return false;
                if (i > 0 && value == currentMatrix[i - 1, j].Value)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Starts every tween at once, then waits moveAnimDuration + scaleDownTime (0.25 s with the
    /// defaults) before spawning a tile and testing for game over; dieDelay is not part of that
    /// wait.
    /// </summary>
    private IEnumerator AnimateItems(IEnumerable<Assets.Scripts.ItemMovementDetails> movementDetails)
    {
        foreach (var item in movementDetails)
        {
            // Must use the same origin and spacing as CreateNewItem, or merged planets land off the cell
            // grid.
            Vector3 endPos = transform.position + new Vector3(item.NewColumn + item.NewColumn * distance, item.NewRow + item.NewRow * distance, ZIndex);
            // Every moved piece, merging or not, slides to its target cell.
            var anim = item.GOToAnimatePosition.transform.positionTo(moveAnimDuration, endPos);
            anim.autoRemoveOnComplete = true;


            // A non-null GOToAnimateScale marks a merge: both old planets slide in and vanish, and
            // a fresh planet for the merged value appears at the target.
            if (item.GOToAnimateScale != null)
            {
                // The item read from the target cell gives the value that is scored, the pool that
                // is used and the value passed to the planet line.
                Item DuplicatedItem = currentMatrix[item.NewRow, item.NewColumn];

                UpdateScore(DuplicatedItem.Value);

                GameObject newPlanetGO;
                var pool = GetPoolBasedOnValue(DuplicatedItem.Value);
                pool.TryGetNextObject(endPos, Quaternion.identity, out newPlanetGO);
                BpLineManager.instance.SetBp(DuplicatedItem.Value,false);
                newPlanetGO.GetComponent<PlanetEntity>().ScaleUp();
                // The new planet becomes the cell's GO; from here on the two old planets are only
                // animated.
                currentMatrix[item.NewRow, item.NewColumn].GO = newPlanetGO;

                GoTween oldPlanetAnimMove = new GoTween(item.GOToAnimateScale.transform, moveAnimDuration, new GoTweenConfig()
                    .position(endPos));

                oldPlanetAnimMove.setOnCompleteHandler(c =>
                {
                    // The merge effect and a sound with a random pitch between 1.5 and 2.0 play
                    // when the old planet arrives, before it shrinks.
                    MergeEffectManager.instance.Play(DuplicatedItem.Value, item.GOToAnimatePosition.transform.position);
                    audioSource.pitch = Random.Range(1.5f, 2.0f);
                    audioSource.Play();

                });

                GoTween oldPlanetAnimScale = new GoTween(item.GOToAnimateScale.transform, scaleDownTime, new GoTweenConfig()
                    .scale(0.1f));

                GoTweenChain goTweenChain = new GoTweenChain { autoRemoveOnComplete = true };
                // Order: move for moveAnimDuration, wait dieDelay, then shrink to 0.1 scale over
                // scaleDownTime; the completion handler then hides both old planets.
                goTweenChain.append(oldPlanetAnimMove).appendDelay(this.dieDelay).append(oldPlanetAnimScale);
                goTweenChain.play();


                goTweenChain.setOnCompleteHandler(c =>OnChainComplete(item.GOToAnimatePosition, item.GOToAnimateScale)
                );
            }

        }

        yield return new WaitForSeconds(moveAnimDuration + scaleDownTime);
        // A new tile spawns only if a free cell remains, and the game-over test runs after it so
        // the new tile is counted.
        if (!currentMatrix.IsFull)
            CreateNewItem(0);

        if (CheckForGameOver())
        {
            GameOver();
        }
    }

    /// <summary>
    /// Game over means a full board on which CheckForMoves finds no equal neighbours; any free cell
    /// keeps the game going.
    /// </summary>
    public bool CheckForGameOver()
    {
        if (currentMatrix.IsFull)
        {
            if (!CheckForMoves())
                
                return false;
            
            //game over
            return true;
        }
       
        //not full grid game continuee
        return false;
    }


    //disable game object and reset its scale

    private void OnChainComplete(GameObject toPos, GameObject toScale)
    {
        // Each old planet is handled on its own, so either one may be null.
        if (toPos != null)
        {
            toPos.SetActive(false);
            toPos.GetComponent<PlanetEntity>().ResetScale();
        }
        if (toScale != null)
        {
            toScale.SetActive(false);
            toScale.GetComponent<PlanetEntity>().ResetScale();
        }
    }

    public EZObjectPools.EZObjectPool GetPoolBasedOnValue(int value)
    {
        // Pools are children of planetPools in value order, with index = log2(value) - 1: value 2
        // maps to child 0, 4 to child 1 and 8 to child 2.
        int indx = (int)Mathf.Log(value, 2) - 1;

        var pool = planetPools.transform.GetChild(indx).GetComponent<EZObjectPools.EZObjectPool>();

        return pool;
    }
    
    void GameOver()
    {
        gameState = GameState.GameOver;

        if (OnGameOver != null)
        {
            OnGameOver();
        }

        print("GameOver");
    }

    void FixAspectRatio()
    {

        // Example: on a 1080 x 1920 screen, 2.810781 * 1920 / 1080 gives about 4.997, which keeps
        // the visible half-width at fixedSize whatever the screen height.
        Camera.main.orthographicSize = fixedSize * Screen.height / Screen.width;
    }

    void SaveMatrixHistory()
    {
        // The snapshot stores the board as integers plus both scores, which Undo writes back.
        undoManager.SaveMatrixToStack(currentMatrix.IntMatrix, scoreManager.Score, scoreManager.BestScore);
    }

    void UpdateScore(int toAdd)
    {
        scoreManager.Score += toAdd;
    }

    internal void RestartGame()
    {
            // The best score is stored before the saved keys are deleted; SaveBestScore does
            // nothing unless the best score has changed.
            scoreManager.SaveBestScore();


        // With these keys gone, the next launch finds no saved board and starts fresh.
        ES2.Delete("CurrentScore");
        ES2.Delete("CurrentMatrixState");
        ES2.Delete("MaxOpenedPlanetValue");

        uiManager.CloseSettings();
        uiManager.FadeGameOver(false);
        uiManager.gameOverPopUp.SetActive(false);
        undoManager.StopTimer();
        // Undo charges go back to one, and the button returns to its normal undo action.
        undoManager.UndoAmount = 1;
        undoManager.BtnState =  UndoBtnState.Normal; 
        undoManager.ClearMatrixHistory();
        gridManager.ClearGrid();
        BpLineManager.instance.CleanBpLine();
        // Score is zeroed after StartGame; setting Score also refreshes the score text.
        StartGame();
        scoreManager.Score = 0;
    }

    public void Undo()
    {
        // UseUndo refuses when there is no charge or the button is in watch-ad mode, and then
        // nothing changes.
        if (undoManager.StackSize() > 0)
        {
            if (undoManager.UseUndo())
            {
                UndoMoveWrapper undoMove = undoManager.GetPreviousMove();
                int[,] matrix = undoMove.matrix;
                // The score is restored before the best score, so the stored best overrides any
                // best that the Score setter raised.
                scoreManager.Score = undoMove.score;
                scoreManager.BestScore = undoMove.bestScore;
                gridManager.ClearGrid();

                currentMatrix = gridManager.ConvertIntMatrixToItemArrayMatrix(matrix);

                gridManager.GenerateGridByItemArrayMatrix(currentMatrix);

                // Hiding the game-over overlay and returning to Playing lets an undo recover a
                // lost game.
                uiManager.FadeGameOver(false);

                gameState = GameState.Playing;
            }
        }
    }

    void OnDisable()
    {
        // Dropping the handlers stops calls into listeners after this object is disabled.
        OnGameOver = null;
        OnGameWon = null;
    }

    void OnApplicationPause(bool pause)
    {
        // After a loss the saved board entry is deleted. When pausing, SaveCurrentMatrixState
        // writes the current board again, and Start restarts any loaded board that is already
        // over.
        if(gameState == GameState.GameOver)
        {
            ES2.Delete("CurrentMatrixState");
        }
        if (pause)
        {
            scoreManager.SaveCurrentScore();
            scoreManager.SaveBestScore();
            SaveCurrentMatrixState();
        }
    }

    void SaveCurrentMatrixState()
    {

        // The saved board has 0 for empty cells.
        int[,] matrix = new int[Globals.Rows, Globals.Columns];

        // With no board yet, nothing is saved, not even the planet value.
        if (currentMatrix == null)
            return;

        for (int i = 0; i < Globals.Rows; i++)
        {
            for (int j = 0; j < Globals.Columns; j++)
            {
                if (currentMatrix[i, j] == null)
                    matrix[i, j] = 0;
                else
                    matrix[i, j] = currentMatrix[i, j].Value;
            }
        }
       

  

        ES2.Save2DArray<int>(matrix, "CurrentMatrixState");
        // The highest opened planet value is stored with the board, and RestartGame deletes both.
        ES2.Save<int>(BpLineManager.instance.maxPlanetValue, "MaxOpenedPlanetValue");
    }


}
