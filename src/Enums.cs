public enum GameState { Playing, GameOver }

public enum HorizontalMovement { Left, Right }

public enum VerticalMovement { Top, Bottom }

/// <summary>
/// The first value gives 30 frames per second, the second 60.
/// </summary>
public enum FPS { FPS30, FPS60 }

public enum UndoBtnState { Normal, WatchAd }
