/*
 * Loads a profile's battle history from the server and fills this list with one replay row per
 * history item. SetInfo hides the retry button and shows a loading state, then requests the
 * history. When the response arrives, it either offers a retry or builds the rows asynchronously.
 * Each row's play action hands its history item to the callback supplied by the caller.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Replays;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Profile.Replays.Components
{
    public class ReplaysComponent : ListComponent
    {

        public LinkerComponent linker;

        private ButtonComponent button;

        public void SetInfo(IProfile profile, Action<HistoryItem>callback)
        {
            // The linker resolves the retry button here, so SetInfo must run before the response
            // handler touches it.
            linker.Get(out this.button);
            this.button.Hide();

            BeginLoad();

            NetworkManager.GetBattlesHistory(profile.serverUserId, (ResponseData<HistoryListTO> response) =>
            {
                // The request is asynchronous, so the response is dropped if the component is gone
                // or hidden by the time it arrives.
                if (this == null || IsVisible() == false) return;

                if (response.WithError() == true)
                {
                    UnityEngine.Debug.LogError(string.Format("Err: {0}", response.error.text));
                    button.Show();
                    // A retry calls SetInfo again with the same profile and callback. That hides
                    // the button and issues a fresh request.
                    button.SetCallback(()=> 
                    {
                        SetInfo(profile, callback);
                    });
                    EndLoad();
                    return;
                }

                var list = response.data.list;
                // The loading state ends only once every row has been created, not when the
                // response arrives.
                SetItemsAsync<ReplaysItemComponent>(list.Count, () =>
                {
                    EndLoad();
                }, (item, index) =>
                {
                    item.SetTransformAs(this.source);
                    item.SetInfo(list[index], () =>
                    {
                        // The lambda captures list and index, so each row reports its own history
                        // item. For example, pressing the row at index 2 passes list[2].
                        callback(list[index]);
                    });
                });
            });
        }

    }
}
