/// <summary>
/// Keeps the current stage number and fallen-star count in static fields that persist across
/// scenes; NextStage adds one to the stage.
/// </summary>
public static class GameData
{
    private static int stage, fallenStars;

    public static int GetStage() {
        return stage;
    }

    public static int GetAllStars() {
        return fallenStars;
    }

    public static void SetStage(int stag) {
        stage = stag;
    }

    public static void SetAllStars(int fallenS) {
        fallenStars = fallenS;
    }

    public static void NextStage() {
        stage++;
    }
}
