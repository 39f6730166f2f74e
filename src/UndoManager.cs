/*
 * Keeps a capped history of board snapshots and a count of undo charges, and drives the undo
 * button. Each move pushes a snapshot; GameManager.Undo spends a charge through UseUndo and pops
 * the latest snapshot. Spending the last charge starts a countdown that refills one charge and
 * requests a rewarded video. If the video loads while no charges remain, the button switches to
 * showing it, and the reward adds charges. The button is interactable only while the history holds
 * snapshots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System.Collections;
using System;

/// <summary>
/// One undo entry: the board as integers, with 0 for empty cells, and both scores at that moment.
/// </summary>
public class UndoMoveWrapper
{
    public UndoMoveWrapper(int[,] matrix, int currentScore,int bestScore)
    {
        this.matrix = matrix;
        this.score = currentScore;
        this.bestScore = bestScore;
    }

    public int[,] matrix;
    public int score;
    public int bestScore;

}

public class UndoManager : MonoBehaviour
{
    UndoBtnState btnState;
    public AdmobManager admobManager;
    public Button undoBtn;
    public Text undoText, undoTimer;
    public Image videoImg;
    bool isTimer;
    IEnumerator timerCoroutine;
    /// <summary>
    /// Created in Start with stackCapacity; StackSize and the push and pop methods rely on Start
    /// having run.
    /// </summary>
    EnumerableDropOutStack.EnumerableDropOutStack<UndoMoveWrapper> undoMoves;

    int undoAmount, timer;
    public int timerTime = 30;
    RewardBasedVideoAd undoVideo;
    public int stackCapacity = 20;

    /// <summary>
    /// Setting the state also rewires the button. Listeners are removed first so repeated state
    /// changes do not stack click handlers; a click then shows the video in WatchAd or calls
    /// GameManager.Undo in Normal.
    /// </summary>
    internal UndoBtnState BtnState { get => btnState; set
        {
            btnState = value;
            if (btnState == UndoBtnState.WatchAd)
            {
                undoText.text = string.Empty;
                videoImg.enabled = true;
                undoBtn.onClick.RemoveAllListeners();
                undoBtn.onClick.AddListener(() => {
                    // A click before the video has loaded does nothing.
                    if (undoVideo.IsLoaded())
                        undoVideo.Show();
                    });
            }

            else if (btnState == UndoBtnState.Normal)
            {
                videoImg.enabled = false;
                undoText.text = undoAmount.ToString();
                undoBtn.onClick.RemoveAllListeners();
                undoBtn.onClick.AddListener(() =>
                {
                    GameManager.instance.Undo();
                });
            }

        } } 

    void Start()
    {
        UndoAmount = 1;
        BtnState = UndoBtnState.Normal;
        undoMoves = new EnumerableDropOutStack.EnumerableDropOutStack<UndoMoveWrapper>(stackCapacity);

        if (StackSize() <= 0)
        {
            undoBtn.interactable = false;
        }
        InitAds();
    }

    private void InitAds()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        //Rewarded Video
        undoVideo = RewardBasedVideoAd.Instance;
        undoVideo.OnAdLoaded += OnUndoVideoLoaded;
        undoVideo.OnAdRewarded += OnUndoVideoRewarded;
        undoVideo.OnAdClosed += OnUndoVideoClosed;

    }

    public void OnUndoVideoClosed(object sender, EventArgs e)
    {
        BtnState = UndoBtnState.Normal;
        // A video closed before its reward leaves no charge: the next video is asked for.
        if (UndoAmount < 1)
            RequestUndoVideo();
    }

    public void OnUndoVideoLoaded(object sender, EventArgs e)
    {
        if (UndoAmount < 1)
        {
            BtnState = UndoBtnState.WatchAd;
        }
    }

    public void OnUndoVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("User rewarded with: " + amount.ToString() + " " + type);
        // A reward amount of 0 or less still grants two charges; an amount of 1 adds 1.
        if (amount > 0)
            UndoAmount += (int)amount;
        else
            UndoAmount += 2;

        BtnState = UndoBtnState.Normal;
    }

    public int UndoAmount { get => undoAmount; set
        {
            undoAmount = value;
            undoText.text = undoAmount.ToString();
        } }
    public int Timer
    {
        get => timer; set
        {
            timer = value;
            undoTimer.text = timer.ToString();
        }
    }

    /// <summary>
    /// Peek then Pop removes the newest snapshot, and the button is disabled once the history is
    /// empty.
    /// </summary>
    public UndoMoveWrapper GetPreviousMove()
    {
        UndoMoveWrapper previouseMove = undoMoves.Peek();
        undoMoves.Pop();

        if (StackSize() <= 0)
        {
            undoBtn.interactable = false;
        }

        return previouseMove;
    }
    public void SaveMatrixToStack(int[,] matrix, int score, int bestScore)
    {
        undoMoves.Push(new UndoMoveWrapper(matrix,score,bestScore));
        if (StackSize() > 0)
        {
            undoBtn.interactable = true;
        }
    }

    void SaveMatrixStack()
    {
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveMatrixStack();
        }
    }
    void OnApplicationQuit()
    {
        SaveMatrixStack();
    }

    internal void PopMatrixFromHistory()
    {
        // Drops the snapshot taken for a swipe that moved nothing.
        undoMoves.Pop();
        if (StackSize() <= 0)
        {
            undoBtn.interactable = false;
        }

    }

    public int StackSize()
    {
        return undoMoves.Count();
    }

    void StartTimer()
    {
        // A countdown that is already running is not restarted by another undo that empties the
        // charges.
        if (!isTimer)
        {

            isTimer = true;
            Timer = timerTime;
            undoTimer.gameObject.SetActive(true);
            timerCoroutine = CustomTimer();
            StartCoroutine(timerCoroutine);
            RequestUndoVideo();
        }
    }

   public void StopTimer()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            isTimer = false;
            undoTimer.gameObject.SetActive(false);
        }
    }

    IEnumerator CustomTimer()
    {
        // With timerTime 30, the display runs from 29 down to 1, one step a second, so the charge
        // arrives after about 29 seconds.
        while (Timer > 1)
        {

            Timer--;
            yield return new WaitForSeconds(1.0f);
        }
        OnTimerCountDown();
    }

    void OnTimerCountDown()
    {
        isTimer = false;
       undoTimer.gameObject.SetActive(false);
        // The countdown grants one charge and returns the button to normal undo, even if it was
        // showing the video.
        UndoAmount++;
        BtnState = UndoBtnState.Normal;
    }

    public bool UseUndo()
    {
        // A charge is spent only in Normal state with at least one charge left; WatchAd and zero
        // charges both return false.
        if (BtnState == UndoBtnState.Normal)
        {
            if (UndoAmount > 0)
            {
               
                UndoAmount--;
                // Spending the last charge starts the refill countdown, which also requests the
                // video.
                if (UndoAmount <= 0)
                {
                    StartTimer();
                }


                return true;
            }
            else
            {
                return false;
            }
        }
        else if (BtnState == UndoBtnState.WatchAd)
        {
            return false;
        }
        return false;
    }

    public void RequestUndoVideo()
    {
        
        string adUnitId = "YOUR_ADMOB_REWARDED_UNIT_ID";
        
        // Two test devices are registered on the request before the rewarded video is loaded.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
                .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
                .Build();
        undoVideo.LoadAd(request, adUnitId);

        print("Requested");
    }

    internal void ClearMatrixHistory()
    {
        undoMoves.Clear();
        // Emptying the history also disables the button.
        undoBtn.interactable = false;


    }
}
