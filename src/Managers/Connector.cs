/*
 * Sends game client requests to an HTTP server as JSON POSTs and hands typed responses back
 * through callbacks. Most public methods only pick an endpoint path, build a request object and
 * pass both to Call, which serializes the body and hands it to OfflineManager. That either starts
 * a network request or passes back a stored response string. Network requests run as coroutines on
 * this MonoBehaviour through JsonPostWWW, and their text is deserialized into ResponseData. The
 * session token set by Auth or SetToken is sent as a header on every request. It is cleared by
 * CallbackIfNotAuth when the server answers with NOT_AUTHORIZED.
 */
namespace BRINOLIO.Managers
{
    using UnityEngine;
    using System.Collections.Generic;
    using System.Collections;
    using System;
    using System.Text;
    using ServerApi;

    public class Connector : MonoBehaviour, IConnector
    {
        /// <summary>
        /// Session token sent in the "token" header of each request; null means not logged in,
        /// which is what IsConnected reports.
        /// </summary>
        private string token;
        /// <summary>
        /// Invoked by CallbackIfNotAuth only when a NOT_AUTHORIZED reply arrives while a token is
        /// still held, so it fires once per loss of session.
        /// </summary>
        private System.Action callbackLogout;
        /// <summary>
        /// Invoked by CallbackIfNotAuth on every NOT_AUTHORIZED reply, whether or not a token was
        /// held, and receives that reply.
        /// </summary>
        private System.Action<ServerApi.IResponse> callbackNotAuth;

        /// <summary>
        /// Stores both handlers and returns this, so the result can be chained with SetToken on the
        /// same instance.
        /// </summary>
        public IConnector Init(Action callbackLogout, Action<ServerApi.IResponse> callbackNotAuth)
        {
            this.callbackLogout = callbackLogout;
            this.callbackNotAuth = callbackNotAuth;
            return this;
        }
        /// <summary>
        /// Replaces the token with no validation; passing null logs the connector out as far as
        /// IsConnected is concerned.
        /// </summary>
        public IConnector SetToken(string token)
        {
            this.token = token;
            return this;
        }
        public bool IsConnected()
        {
            return this.token != null;
        }
        public string GetToken()
        {
            return this.token;
        }

        /// <summary>
        /// Coroutine that posts the JSON body and reports the result through exactly one of the two
        /// callbacks. The byte type argument only matters to the yield; StartCoroutine accepts it
        /// as a plain IEnumerator.
        /// </summary>
        public IEnumerator<byte> JsonPostWWW(string host, string func, string jsonString, System.Action<string> callback, System.Action<string,bool> callbackFail)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(jsonString);

            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            // The token header is always present here; a missing token is sent as an empty value
            // rather than left out.
            postHeader.Add("token", this.token == null ? string.Empty : this.token);
            postHeader.Add("Content-Type", "application/json; charset=utf-8");
            postHeader.Add("Accept", "application/json, text/javascript, text/json, */*");
            // Content-Length is the UTF-8 byte count, not the character count: "{}" gives 2, and a
            // body with one two-byte character such as é counts it twice.
            postHeader.Add("Content-Length", bytes.Length.ToString());
            // Host and path are joined with one slash, so host "h" and func "v/news/get" give
            // "h/v/news/get"; a trailing slash on host would produce a double slash.
            var url = string.Format("{0}/{1}", host, func);
            WWW www = new WWW(url, bytes, postHeader);

            // Yields once per frame until the download completes, so the callbacks run on a later
            // frame inside Unity's coroutine loop.
            while (!www.isDone)
            {
                yield return 0;
            }

            if (www.error != null)
            {
                // The error text is lower-cased before the substring test, so the timeout flag
                // does not depend on the case the platform uses.
                var isTimeout = www.error.ToLower().Contains("the request timed out");
                Debug.LogError("WWW Error: " + www.error + " :: " + www.text + " :: " + url);
                callbackFail(www.error, isTimeout); 
            }
            else
            {
                callback(www.text);
            }
            www.Dispose();
            www = null;
        }
        /// <summary>
        /// Same contract as JsonPostWWW but built on UnityWebRequest; Call uses JsonPostWWW, not
        /// this one.
        /// </summary>
        public IEnumerator JsonPostWeb(string host, string func, string jsonString, System.Action<string> callback, System.Action<string,bool> callbackFail) {

            byte[] bytes = Encoding.UTF8.GetBytes(jsonString);
            
            var url = string.Format("{0}/{1}", host, func);
            // Post form-encodes jsonString, which is why the upload handler is replaced below with
            // the raw UTF-8 bytes.
            UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, jsonString);
            // Unlike JsonPostWWW, the token header is omitted entirely when there is no token.
            if (this.token != null)
            {
                www.SetRequestHeader("token", this.token);
            }
            
            www.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
            www.SetRequestHeader("Accept", "application/json, text/javascript, text/json, */*");
            UnityEngine.Networking.UploadHandlerRaw uploader = new UnityEngine.Networking.UploadHandlerRaw(bytes);
            www.uploadHandler = uploader;
            // Yielding the send operation suspends the coroutine until the request finishes, with
            // no per-frame polling.
            yield return www.Send();

            if (www.isError || !string.IsNullOrEmpty(www.error))
            {
                var isTimeout = www.error.ToLower().Contains("the request timed out");
                Debug.LogError("WWW Error: " + www.error + " :: " + www.downloadHandler.text);
                callbackFail(www.error, isTimeout);
            }
            else
            {
                callback(www.downloadHandler.text);
            }
            www.Dispose();
            www = null;
        }

        /// <summary>
        /// Builds a reply that looks like a server error so callers handle network failures the
        /// same way as API errors. timeout true gives ErrorCode.TIMEOUT; false gives
        /// TRANSPORT_ERROR. The data field keeps its default value.
        /// </summary>
        public ServerApi.ResponseData<T> GetTransportErrorResponse<T>(string errorText, bool timeout) where T : IModelTO {
            ServerApi.ResponseData<T> data = new ServerApi.ResponseData<T>();
            data.error = new Error();
            data.error.code = timeout ? ErrorCode.TIMEOUT : ErrorCode.TRANSPORT_ERROR;
            data.error.text = errorText;
            return data;
        }

        /// <summary>
        /// Authenticates against the host returned by GetHostAuth instead of the default link host.
        /// </summary>
        public void Auth(AuthTO to, Action<ServerApi.ResponseData<AuthResponseTO>> callback) {
            Call<ServerApi.AuthResponseTO>("v/profile/auth", to, (result) => {
                if (!result.WithError()) {
                    // The token is stored before the caller's callback runs, so requests made from
                    // inside that callback already carry it.
                    this.SetToken(result.data.token);
                }
                callback(result);
            },BaseManager<UsersManager>.instance.GetHostAuth());
        }

        public void GetMyProfile(Action<ServerApi.ResponseData<ProfileResponseTO>> callback)  {
            // A null transfer object is still wrapped in RequestData by Call, so the server
            // receives an envelope with an empty payload.
            Call<ServerApi.ProfileResponseTO>("v/profile/get", null, callback);
        }

        public void GetProfileById(long userId, System.Action<ServerApi.ResponseData<ServerApi.UserProfileResponseTO>> callback)
        {
            // The user id travels wrapped in an IdTO; the match and room lookups below use the
            // same wrapper.
            IdTO to = new IdTO(userId);
            Call<ServerApi.UserProfileResponseTO>("v/profile/byId", to, callback);
        }

        public void GetCraftInfo(Action<ResponseData<CraftDataTO>> callback) {
            Call<ServerApi.CraftDataTO>("v/db/craft", null, callback);
        }

        public void GetHeroes(Action<ResponseData<HeroResponseTO>> callback)
        {
            Call<ServerApi.HeroResponseTO>("v/db/heroes", null, callback);
        }

        public void GetChestData(Action<ResponseData<ChestDataTO>> callback)
        {
            Call<ServerApi.ChestDataTO>("v/db/chests", null, callback);
        }

        public void GetSeasonData(Action<ResponseData<CampaignSeasonDataTO>> callback)
        {
            Call<ServerApi.CampaignSeasonDataTO>("v/db/seasons", null, callback);
        }

        public void GetLeaderBoard(long userId, Action<ResponseData<BoardTO>> callback)
        {
            IdTO to = new IdTO(userId);
            Call<ServerApi.BoardTO>("v/board/get", to, callback);
        }

        public void GetArenaInfo(Action<ResponseData<ArenaTO>> callback)
        {
            Call<ServerApi.ArenaTO>("v/arena/get", null, callback);
        }

        public void GetBattlesHistory(long userId, Action<ResponseData<HistoryListTO>> callback)
        {
            IdTO to = new IdTO(userId);
            Call<ServerApi.HistoryListTO>("v/history/get", to, callback);
        }

        public void GetBattleHistory(long matchId, Action<ResponseData<HistoryListTO.HistoryItem>> callback) {
            Call<ServerApi.HistoryListTO.HistoryItem>("v/history/getById", new IdTO(matchId), callback);
        }

        public void GetReplayRPCs(long matchId, Action<ResponseData<GameHistoryTO>> callback) {
            Call<ServerApi.GameHistoryTO>("v/history/game", new IdTO(matchId), callback);
        }

        public void LinkGameCenter(string gameCenterId, string duid, Action<ResponseData<ProfileLinkResponseTO>> callback) {
            // Links the given uid and duid pair to the current profile; AcceptProfileMerge sends
            // the same type with userId also set.
            ProfileLinkTO to = new ProfileLinkTO() {
                uid = gameCenterId,
                duid = duid,
            };
            Call<ServerApi.ProfileLinkResponseTO>("v/profile/linkgc", to, callback);
        }

        public void AcceptProfileMerge(string gameCenterId, string duid,  long userId, Action<ResponseData<ProfileMergeResponseTO>> callback) {
            ProfileLinkTO to = new ProfileLinkTO() {
                uid = gameCenterId,
                duid = duid,
                userId = userId,
            };
            Call<ServerApi.ProfileMergeResponseTO>("v/profile/merge", to, callback);
        }

        public void BinDataUpdateLegacy(LegacyBinDataTO to, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/profile/binDataUpdate", to, callback);
        }

        public void BinDataUpdate(ClientDataTO to, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/profile/dataUpdate", to, callback);
        }

        /// <summary>
        /// Sends slotId and the object id together in one request; the server's reply arrives as a
        /// plain ModelTO.
        /// </summary>
        public void PutThingIntoSlot(int slotId, long thingId, Action<ResponseData<ModelTO>> callback) {
            ProfileSetIntoSlotTO to = new ProfileSetIntoSlotTO();
            to.slotId = slotId;
            to.objId = thingId;
            Call<ServerApi.ModelTO>("v/profile/things/setIntoSlot", to, callback);
        }

        /// <summary>
        /// Both OnVideoAdFinished overloads hit the same path; this one sends an id, the other an
        /// empty payload.
        /// </summary>
        public void OnVideoAdFinished(IdTO data, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/market/video", data, callback);
        }

        public void OnVideoAdFinished(Action<ResponseData<ModelTO>> callback)
        {
            Call<ServerApi.ModelTO>("v/market/video", null, callback);
        }

        public void Purchase(ReceiptTO to, Action<ResponseData<PurchaseResultTO>> callback) {
            Call<ServerApi.PurchaseResultTO>("v/market/receipt", to, callback);
        }

        public void GetMyPurchases(Action<ResponseData<UserShopTO>> callback)
        {
            Call<ServerApi.UserShopTO>("v/market/get", null, callback);
        }

        /// <summary>
        /// Answers immediately with a locally built shop state and no network traffic or token use.
        /// The nine ids are the same in both branches; only the purchased and visibleInShop flags
        /// differ.
        /// </summary>
        public void GetMyPurchasesFake(Action<ResponseData<UserShopTO>> callback)
        {
            UserShopTO data = new UserShopTO();
            // The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1
            // and each branch is taken about half the time.
            if (UnityEngine.Random.Range(0, 2) == 0) {
                Debug.Log("Test 1");
                data.purchases = new PurchaseTO[9];
                data.purchases[0] = new PurchaseTO() {
                    id = "sp4",
                    purchased = false,
                    visibleInShop = false,
                };
                data.purchases[1] = new PurchaseTO() {
                    id = "sp3",
                    purchased = false,
                    visibleInShop = false,
                };
                data.purchases[2] = new PurchaseTO() {
                    id = "sp2",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[3] = new PurchaseTO() {
                    id = "s1",
                    purchased = true,
                    visibleInShop = true,
                };
                data.purchases[4] = new PurchaseTO() {
                    id = "s2",
                    purchased = true,
                    visibleInShop = true,
                };
                data.purchases[5] = new PurchaseTO() {
                    id = "s3",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[6] = new PurchaseTO() {
                    id = "s4",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[7] = new PurchaseTO() {
                    id = "silver",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[8] = new PurchaseTO() {
                    id = "gold",
                    purchased = false,
                    visibleInShop = true,
                };
            } else {
                Debug.Log("Test 2");
                data.purchases = new PurchaseTO[9];
                data.purchases[0] = new PurchaseTO() {
                    id = "sp4",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[1] = new PurchaseTO() {
                    id = "sp3",
                    purchased = false,
                    visibleInShop = false,
                };
                data.purchases[2] = new PurchaseTO() {
                    id = "sp2",
                    purchased = false,
                    visibleInShop = false,
                };
                data.purchases[3] = new PurchaseTO() {
                    id = "s1",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[4] = new PurchaseTO() {
                    id = "s2",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[5] = new PurchaseTO() {
                    id = "s3",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[6] = new PurchaseTO() {
                    id = "s4",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[7] = new PurchaseTO() {
                    id = "silver",
                    purchased = false,
                    visibleInShop = true,
                };
                data.purchases[8] = new PurchaseTO() {
                    id = "gold",
                    purchased = false,
                    visibleInShop = true,
                };
            }

            // error is set to null explicitly so the caller treats the result as a success.
            ResponseData<UserShopTO> result = new ResponseData<UserShopTO>();
            result.data = data;
            result.error = null;
            callback(result);
        }

        public void GetShopView(Action<ResponseData<ShopTO>> callback) {
            ServerApi.MarketViewRequestTO to = new  MarketViewRequestTO();
            // The request carries the current platform, so the shop contents returned depend on
            // where the client runs.
            to.platform = NetworkManager.GetCurrentPlatform();
            Call<ServerApi.ShopTO>("v/market/shop", to, callback);
        }

        public void GetShopFair(Action<ResponseData<FairDataTO>> callback) {
            Call<ServerApi.FairDataTO>("v/market/fair", null, callback);
        }

        public void BuyShopGold(BuyFairTO data, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/market/buyGold", data, callback);
        }

        public void BuyShopFair(BuyFairTO to, Action<ResponseData<ChestDropResponseTO>> callback) {
            Call<ServerApi.ChestDropResponseTO>("v/market/buy", to, callback);
        }

        /// <summary>
        /// Overload taking a batch of games and posting to "v/campaign/games"; the CampaignGameTO
        /// overload below posts a single game to "v/campaign/game".
        /// </summary>
        public void SetCampaignProgress(CampaignGamesTO to, Action<ResponseData<CampaignResponseTO>> callback)
        {
            Call<ServerApi.CampaignResponseTO>("v/campaign/games", to, callback);
        }

        public void SetServerValue(string key, string value, Action<ResponseData<ModelTO>> callback)
        {
            var to = new ProfileKeyValue();
            to.key = key;
            to.value = value;
            Call<ServerApi.ModelTO>("v/profile/setValue", to, callback);
        }

        public void SetCampaignProgress(CampaignGameTO to, Action<ResponseData<CampaignResponseTO>> callback) {
            Call<ServerApi.CampaignResponseTO>("v/campaign/game", to, callback);
        }

        public void CraftCharge(Action<ResponseData<ChargeResponseTO>> callback) {
            Call<ServerApi.ChargeResponseTO>("v/profile/charge", null, callback);
        }

        public void RouletteSpin(Action<ResponseData<RouletteSpinResponseTO>> callback)
        {
            Call<ServerApi.RouletteSpinResponseTO>("v/profile/rouletteSpin", null, callback);
        }

        public void RateUsShown(Action<ResponseData<ModelTO>> callback)
        {
            Call<ServerApi.ModelTO>("v/profile/rateUs", null, callback);
        }


        public void StartChest(IdTO data, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/profile/startchest", data, callback);
        }

        public void OpenChest(OpenChestTO data, Action<ResponseData<ChestDropResponseTO>> callback) {
            Call<ServerApi.ChestDropResponseTO>("v/profile/openchest", data, callback);
        }

        public void OpenCampaignChest(CampaignChestTO data, Action<ResponseData<ChestDropResponseTO>> callback) {
            Call<ServerApi.ChestDropResponseTO>("v/profile/openCampaignChest", data, callback);
        }

        public void Craft(IdTO data, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/profile/craft", data, callback);
        }

        public void CheckServer(CheckServerTO to, Action<ResponseData<CheckServerResponseTO>> callback) {
            // Like Auth, this goes to the auth host, so it works before a link host is known.
            Call<ServerApi.CheckServerResponseTO>("v/checkServer", to, callback, BaseManager<UsersManager>.instance.GetHostAuth());
        }

        public void ProfileAddSocial(ProfileSocialsAddItemTO data, Action<ResponseData<ProfileSocialsResponseTO>> callback) {
            Call<ServerApi.ProfileSocialsResponseTO>("v/profile/addSocial", data, callback);
        }

        public void ProfileRemoveSocial(ProfileSocialsRemoveItemTO data, Action<ResponseData<ProfileSocialsResponseTO>> callback) {
            Call<ServerApi.ProfileSocialsResponseTO>("v/profile/removeSocial", data, callback);
        }

        public void SearchUsers(SearchUsersTO data, Action<ResponseData<ServerApi.SearchUsersResponseTO>> callback) {
            Call<ServerApi.SearchUsersResponseTO>("v/friend/search", data, callback);
        }

        public void GetNews(Action<ResponseData<ServerApi.NewsResponseTO>> callback) {
            Call<ServerApi.NewsResponseTO>("v/news/get", null, callback);
        }

        public void ChooseGameServer(ChooseGameServerTO data, Action<ResponseData<ServerApi.ChooseGameServerResponseTO>> callback) {
            Call<ServerApi.ChooseGameServerResponseTO>("v/game/choose", data, callback);
        }

        public void CanSpectateMatch(CustomGameCheckTO data, Action<ResponseData<ServerApi.GameCheckResponseTO>> callback) {
            Call<ServerApi.GameCheckResponseTO>("v/game/find", data, callback);
        }

        public void CanJoinCustom(CustomGameCheckTO data, Action<ResponseData<ServerApi.GameCheckResponseTO>> callback) {
            Call<ServerApi.GameCheckResponseTO>("v/game/like", data, callback);
        }

        public void SetGamePreview(long matchId, byte[] bytes) {
        }

        /// <summary>
        /// Starts the download as a coroutine on this component, so the callback only fires while
        /// the GameObject stays active.
        /// </summary>
        public void GetGamePreview(long matchId, Action<Texture2D> callback) {
            StartCoroutine(GetGamePreview_INTERNAL(matchId, callback));
        }

        private IEnumerator GetGamePreview_INTERNAL(long matchId, Action<Texture2D> callback) {
            string url = "http://test.game-store.example/store/pw-game.png?id=" + matchId;
            WWW www = new WWW(url);
            while (!www.isDone) {
                yield return 0;
            }
            // After the download, waits a further 2, 3 or 4 whole seconds, since the integer Range
            // excludes 5, before invoking the callback.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
            if (string.IsNullOrEmpty(www.error)) {
                // On failure the callback receives null rather than a texture, so callers must
                // check for null.
                callback(www.texture);
            } else {
                callback(null);
            }
            www.Dispose();
            www = null;
        }

        public void SaveAvatar(SaveAvatarTO data, Action<ResponseData<SaveAvatarResponseTO>> callback) {
            Call<ServerApi.SaveAvatarResponseTO>("v/profile/saveAvatar", data, callback);
        }

        public void SaveAvatarBorder(SaveAvatarBorderTO data, Action<ResponseData<SaveAvatarBorderResponseTO>> callback) {
            Call<ServerApi.SaveAvatarBorderResponseTO>("v/profile/saveAvatarBorder", data, callback);
        }

        public void SendTaskEvent(TaskEventTO to, Action<ResponseData<TaskEventResponseTO>> callback) {
            Call<ServerApi.TaskEventResponseTO>("v/task/event", to, callback);
        }

        public void TryToCompleteAward(AwardTO to, Action<ResponseData<AwardResponseTO>> callback) {
            Call<ServerApi.AwardResponseTO>("v/award/complete", to, callback);
        }

        public void BuyHero(BuyHeroTO to, Action<ResponseData<BuyHeroResponseTO>> callback) {
            Call<ServerApi.BuyHeroResponseTO>("v/hero/buyHero", to, callback);
        }

        public void SaveHero(SetSkinTO to, Action<ResponseData<BuyHeroResponseTO>> callback) {
            Call<ServerApi.BuyHeroResponseTO>("v/hero/saveHero", to, callback);
        }

        public void SaveName(ProfileNameTO to, Action<ResponseData<ProfileNameResponseTO>> callback) {
            Call<ServerApi.ProfileNameResponseTO>("v/profile/saveName", to, callback);
        }

        public void TournamentGetCurrent(Action<ResponseData<TournamentTO>> callback) {
            Call<ServerApi.TournamentTO>("v/tournament/get", null, callback);
        }

        /// <summary>
        /// Central handling of the session expiring; null results and replies with other error
        /// codes pass through untouched.
        /// </summary>
        public void CallbackIfNotAuth(IResponse result) {
            if (result == null) return;
            if (result.WithError() && result.error.code == ErrorCode.NOT_AUTHORIZED) {
                // Checking the token before clearing it limits the logout handler to the first
                // NOT_AUTHORIZED reply of a session.
                if (this.token != null && this.callbackLogout != null) this.callbackLogout();
                this.token = null;
                // Runs after the token is cleared, so IsConnected already returns false inside
                // this handler.
                if (this.callbackNotAuth != null) this.callbackNotAuth(result);
            }
        }

        /// <summary>
        /// Generic request path used by almost every public method. It serializes the payload, lets
        /// OfflineManager choose between a live request and a stored answer, and turns either into
        /// ResponseData&lt;T&gt;. The callback always receives a non-null result, on success, on
        /// bad JSON and on transport failure.
        /// </summary>
        public void Call<T>(string path, ServerApi.ModelTO to, Action<ResponseData<T>> callback, string hostHttp = null) where T : IModelTO {

            // The payload is wrapped in a RequestData envelope before serialization; a null
            // payload is wrapped too.
            RequestData<ModelTO> data = new RequestData<ModelTO>(to);
            string request = JSON.Serialize(data);

            // The path and serialized request are passed along with two handlers; the first sends
            // a live request and the second parses a string that OfflineManager passes back.
            OfflineManager.Call(
                path,
                request,
                () => {
                    // The host is resolved only when the live request starts, so changing the link
                    // host between the call and the send is picked up.
                    var host = hostHttp == null ? BaseManager<UsersManager>.instance.GetLinkHostHttp() : hostHttp;
                    StartCoroutine(
                        JsonPostWWW(host, path, request, (response) => {

                            // The raw response text is passed to OfflineManager before parsing,
                            // along with its path and request.
                            OfflineManager.UpdateCache(path, request, response);

                            // Raw response logging is controlled by a board flag on
                            // NetworkManager.
                            if (BaseManager<NetworkManager>.instance.board.logTcp) {
                                Debug.Log(response);
                            }
                            ResponseData<T> data1 = JSON.Deserialize<ResponseData<T>>(response);
                            // A response that deserializes to null becomes a TRANSPORT_ERROR
                            // result instead of reaching the callback as null.
                            if (data1 == null) {
                                data1 = new ResponseData<T>() {
                                    error = new Error() {
                                        code = ErrorCode.TRANSPORT_ERROR,
                                    }
                                };
                            }

                            // The caller's callback runs before CallbackIfNotAuth, so on
                            // NOT_AUTHORIZED it still sees the old token while handling the error.
                            callback(data1);
                            CallbackIfNotAuth(data1);
                        }, (errorText, timeout) => {
                            // Network failures skip CallbackIfNotAuth; their TIMEOUT or
                            // TRANSPORT_ERROR codes could not match NOT_AUTHORIZED anyway.
                            callback(GetTransportErrorResponse<T>(errorText, timeout));
                        })
                    );
                },
                (offlineData) => {
                    // Stored responses are parsed and checked for NOT_AUTHORIZED exactly like live
                    // ones, including the TRANSPORT_ERROR fallback on a null parse.
                    ResponseData<T> ret = JSON.Deserialize<ResponseData<T>>(offlineData);
                    if (ret == null) {
                        ret = new ResponseData<T>() {
                            error = new Error() {
                                code = ErrorCode.TRANSPORT_ERROR,
                            }
                        };
                    }

                    callback(ret);
                    CallbackIfNotAuth(ret);
                }
            );
        }
        
        public void FriendGetAll(Action<ResponseData<ServerApi.FriendListTO>> callback) {
            Call<ServerApi.FriendListTO>("v/friend/getAll", null, callback);
        }

        public void FriendAdd(long userId, Action<ResponseData<ServerApi.ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/friend/add", new IdTO(userId), callback);
        }

        public void FriendRemove(long userId, Action<ResponseData<ServerApi.ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/friend/remove", new IdTO(userId), callback);
        }

        public void FriendPush(string[] socialUserUids, FriendsListType listType, Action<ResponseData<ServerApi.ModelTO>> callback) {
            // The list type enum is cast to byte for the wire, so its underlying values must fit
            // in 0 to 255.
            Call<ServerApi.ModelTO>("v/friend/push", new FriendPushTO() {
                socialUserUids = socialUserUids,
                listType = (byte)listType,
            }, callback);
        }

        public void DeclineRoomRequest(long roomId, Action<ResponseData<ModelTO>> callback) {
            Call<ServerApi.ModelTO>("v/game/decline", new IdTO(roomId), callback);
        }
    }
}
