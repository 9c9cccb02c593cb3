namespace BRINOLIO.Managers {

/// <summary>
/// What a task counts: the game events TasksManager hears of. A task's database entry names one.
/// </summary>
public enum TaskEvent : byte {

    None = 0,
    BuildingCatched = 1,
    BuildingConverted = 2,
    GamePlayed = 3,
    GameWon = 4,
    CampaignMapCompleted = 5,

}

}
