#if SERVER_API
using System.Collections;
using System.Collections.Generic;

using BRINOLIO.ServerApi;
using BRINOLIO.Managers.Tournaments;


namespace BRINOLIO.Managers
{
    using UnityEngine;
    using BRINOLIO.Database.Tournaments;

    public class TournamentsManager : BaseManager<TournamentsManager>
    {

        public TournamentSettingsInfo settings;
        public Tournament currentTournament;

        public override IEnumerator InitializeLate(System.Action callback)
        {
            this.settings = BRINOLIO.Database.Managers.DatabaseManager.GetFilteredFirst<TournamentSettingsInfo>(null);
            return base.InitializeLate(callback);
        }

        public override IEnumerator InitializeAfterAuth(System.Action callback)
        {
            GetCurrentTournament(
                (t) =>
                {
                    SetCurrentTournament(t);
                });
            return base.InitializeAfterAuth(callback);
        }

        public void SetCurrentTournament(Tournament t)
        {
            this.currentTournament = t;
            this.currentTournament.UpdateTimer();
        }

        public static BRINOLIO.Managers.Tournaments.Tournament GetCurrentTournament()
        {
            return BaseManager<TournamentsManager>.instance.currentTournament;
        }

        public static BRINOLIO.Managers.Tournaments.Tournament CreateDefaultTournament()
        {
            BaseManager<TournamentsManager>.instance.SetCurrentTournament(new Tournament().Default());
            return GetCurrentTournament();
        }

        public static void GetCurrentTournament(System.Action<Tournament> callback)
        {
            NetworkManager.TournamentGetCurrent((ResponseData<TournamentTO> response) =>
            {
                if (null != callback && !response.WithError())
                {
                    TournamentTO to = response.GetData();
                    Tournament t = Tournament.FromTO(to);
                    callback(t);
                }
            });
        }

        public static void RegisterPlayer()
        {
            GetCurrentTournament().Register();
        }

        public static void UnregisterPlayer()
        {
            GetCurrentTournament().Unregister();
        }

        public static bool IsRegisteredPlayer()
        {
            return GetCurrentTournament().IsRegistered();
        }

        public static bool IsReadyToMatch()
        {
            return GetCurrentTournament().IsReadyToMatch();
        }

        public void LateUpdate()
        {
            Tournament t = TournamentsManager.GetCurrentTournament();
            if (null != t)
            {
                float deltaTime = Time.deltaTime;
                t.Update(deltaTime);
            }
        }

    }
}
#endif
