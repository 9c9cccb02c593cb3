namespace BRINOLIO.Managers {

/// <summary>
/// Arena rules as a bit mask: the server sends the mask, and every condition info whose key shares
/// a bit with it is applied.
/// </summary>
[System.Flags]
public enum ArenaConditions {

    None = 0,
    Condition1 = 1 << 0,
    Condition2 = 1 << 1,
    Condition3 = 1 << 2,
    Condition4 = 1 << 3,
    Condition5 = 1 << 4,
    Condition6 = 1 << 5,
    Condition7 = 1 << 6,

}

/// <summary>
/// One arena rule: it is told of the match request and of each stage of the battle.
/// </summary>
public interface IArenaCondition {

    void OnMatching(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters parameters);

    void OnBattleCreate(BRINOLIO.Gameplay.Battle battle);

    void OnBattleBegin(BRINOLIO.Gameplay.Battle battle);

    void OnBattleUpdate(BRINOLIO.Gameplay.Battle battle);

    void OnBattleEnd(BRINOLIO.Gameplay.Battle battle);

}

/// <summary>
/// Marks the object that holds the arena's conditions and passes the events on to each of them.
/// </summary>
public interface IArenaConditionController {

}

}
