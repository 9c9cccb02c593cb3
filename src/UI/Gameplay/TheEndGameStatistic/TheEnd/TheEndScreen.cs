namespace BRINOLIO.UI.Gameplay.TheEndGameStatistic.TheEnd
{
}
