/*
 * Boots a battle straight into a chosen map. Start picks a guest id and launches a coroutine chain
 * that sets up the game manager for the mode and waits through its start phases. The chain then
 * authenticates as a guest, fetches the profile, waits for the post-auth phase, and loads the map
 * into the gameplay screen. Each network step continues in a coroutine started from its callback.
 * The chain stops at the first response with an error and logs its code and text, and a failed map
 * load is only logged.
 */
using System.Collections;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.MapEditor
{
    public class MapLoader : MonoBehaviour
    {
        public MapBaseInfo map;
        public Battle.Mode mode;
        /// <summary>
        /// When left empty, Start fills it with the device's unique identifier.
        /// </summary>
        public string uid;

        public void Start()
        {
            if (string.IsNullOrEmpty(uid))
            {
                uid = SystemInfo.deviceUniqueIdentifier;
            }
            StartCoroutine(CreateBattle());
        }

        private IEnumerator CreateBattle()
        {
            GameManager.Setup(mode);
            yield return StartCoroutine(GameManager.WaitForStart(null));
            yield return StartCoroutine(GameManager.WaitForStartLate(null));
            
            NetworkManager.AuthGuest(uid, response =>
            {
                StartCoroutine(OnAuth(response));
            });
        }
        
        private IEnumerator OnAuth(ResponseData<AuthResponseTO> response)
        {
            if (response.WithError() == true)
            {
                Debug.LogError("Response error: " + response.error.code + " (" + response.error.text + ")");
                yield break;
            }
            
            // Reached only when there is no error, since the error branch leaves the coroutine.
            if (response.WithError() == false)
            {
                Debug.Log("OnAuth");
                NetworkManager.GetProfile((resp) =>
                {
                    this.StartCoroutine(this.OnAuthOk(resp));
                });
            }
        }

        private IEnumerator OnAuthOk(ResponseData<ProfileResponseTO> response)
        {
            if ( response.WithError() == true )
            {
                Debug.LogError("Response error: " + response.error.code + " (" + response.error.text + ")");
                yield break;
            }

            if (response.WithError() == false)
            {
                // The local profile is stored before waiting for the post-auth start phase and
                // loading the map.
                SocialUtils.GetActive().SetLocalProfile(response.data);

                yield return StartCoroutine(GameManager.WaitForStartAfterAuth());
                
                Debug.Log("LoadMap: " + map.mapId);
                MapsManager.instance.LoadMap(map.mapId, (mapData) =>
                {
                    var gameplay = WindowSystem.Show<GameplayScreen>((w => w.OnParametersPass(mapData, mode, v => { }, null, new MultiplayerManager.Matching.Parameters())));
                    // Load end is signalled as soon as loading begins.
                    gameplay.OnLoadBegin(() =>
                    {
                        gameplay.OnLoadEnd();
                    });
                }, () =>
                {
                    Debug.LogError("Failed map");
                }, AIComplexity.Any, mode);
            }
        }
    }
}
