// Server stand-in: the HTTP JSON API (POST /v/..., a RequestData body, a ResponseData answer), as the
// client's Connector calls it. Errors travel in the answer with HTTP 200, as the client reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BRINOLIO.ServerApi;
using FullSerializer;
using static ServerStandIn.State;

namespace ServerStandIn
{
    public class ApiError : Exception
    {
        public readonly ErrorCode code;
        public readonly string obj;
        public ApiError(ErrorCode code, string text, string obj = null) : base(text) { this.code = code; this.obj = obj; }
    }

    public class Call
    {
        public string path;
        public User user;
        public fsData body;
        public T Body<T>() where T : class => Json.Read<T>(body) ?? throw new ApiError(ErrorCode.BAD_REQUEST, "no data");
        public T BodyOrNull<T>() where T : class => Json.Read<T>(body);
    }

    public partial class HttpApi
    {
        /// <summary>Calls the client makes before it has a token.</summary>
        static readonly HashSet<string> open = new HashSet<string> { "v/checkServer", "v/profile/auth", "v/db/craft", "v/db/heroes", "v/db/chests", "v/db/seasons" };
        readonly Dictionary<string, Func<Call, ModelTO>> routes = new Dictionary<string, Func<Call, ModelTO>>();
        static readonly long started = Now;

        public void Start()
        {
            Routes();
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", Program.settings.host, Program.settings.httpPort));
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true, Name = "http" }.Start();
        }

        void Serve(HttpListenerContext ctx)
        {
            string answer;
            var path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            try
            {
                string text;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
                answer = Handle(path, ctx.Request.Headers["token"], text);
            }
            catch (Exception e)
            {
                answer = ErrorAnswer(ErrorCode.INTERNAL_ERROR, e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string ErrorAnswer(ErrorCode code, string text, string obj = null) =>
            Json.Write(new ResponseData<ModelTO> { error = new Error { code = code, text = text, obj = obj } });

        /// <summary>One call: the token checked (but on the open calls), the body read, the answer written.</summary>
        public string Handle(string path, string token, string text)
        {
            if (!routes.TryGetValue(path, out var route)) return ErrorAnswer(ErrorCode.NOT_IMPLEMENTED, "unknown call " + path);
            var root = Json.Parse(text);
            var call = new Call { path = path, body = root.IsDictionary && root.AsDictionary.TryGetValue("data", out var d) ? d : fsData.Null };
            string answer;
            lock (Gate)
            {
                call.user = ByToken(token);
                try
                {
                    if (call.user == null && !open.Contains(path)) throw new ApiError(ErrorCode.NOT_AUTHORIZED, "no session for this token");
                    var result = route(call);
                    var type = typeof(ResponseData<>).MakeGenericType(result.GetType());
                    var response = Activator.CreateInstance(type);
                    type.GetField("data").SetValue(response, result);
                    answer = Json.Write(response, type);
                }
                catch (ApiError e)
                {
                    answer = ErrorAnswer(e.code, e.Message, e.obj);
                }
            }
            if (Program.settings.logCalls) Program.Log(string.Format("http {0} user {1}: {2}", path, call.user?.id, answer.Length > 300 ? answer.Substring(0, 300) + "..." : answer));
            return answer;
        }

        void On(string path, Func<Call, ModelTO> handler) => routes["v/" + path] = handler;

        static ModelTO Ok => new ModelTO();
        static void Require(bool condition, ErrorCode code, string text) { if (!condition) throw new ApiError(code, text); }

        void Routes()
        {
            On("checkServer", c =>
            {
                var to = c.Body<CheckServerTO>();
                CheckVersion(to.client, to.api);
                return new CheckServerResponseTO();
            });
            ProfileRoutes();
            DbRoutes();
            MarketRoutes();
            SocialRoutes();
            GameRoutes();
        }

        /// <summary>The client's version is accepted unless the settings name another one; the api level must match.</summary>
        static void CheckVersion(string client, int api)
        {
            var wanted = Program.settings.clientVersion;
            if (api != Constants.API_LEVEL || (!string.IsNullOrEmpty(wanted) && client != wanted))
                throw new ApiError(ErrorCode.NEED_CLIENT_UPGRADE, "client " + client + " api " + api, Program.settings.upgradeUrl);
        }

        // ---------------------------------------------------------------- auth and profile

        void ProfileRoutes()
        {
            On("profile/auth", c =>
            {
                var to = c.Body<AuthTO>();
                CheckVersion(to.client, to.api);
                User u = null;
                bool isNew = false;
                switch ((AuthTO.AuthType)to.authType)
                {
                    case AuthTO.AuthType.GUEST:
                        var duid = string.IsNullOrEmpty(to.guid) ? to.duid : to.guid;
                        Require(!string.IsNullOrEmpty(duid), ErrorCode.VALIDATION, "no device id");
                        u = users.Values.FirstOrDefault(x => x.duid == duid);
                        if (u == null) { u = Create(); u.duid = duid; isNew = true; }
                        break;
                    case AuthTO.AuthType.EMAIL:
                        Require(!string.IsNullOrEmpty(to.email) && !string.IsNullOrEmpty(to.password), ErrorCode.VALIDATION, "e-mail and password needed");
                        var email = to.email.Trim().ToLowerInvariant();
                        u = users.Values.FirstOrDefault(x => x.email == email);
                        if (u == null) { u = Create(); u.email = email; u.passHash = to.password; isNew = true; }
                        else Require(u.passHash == to.password, ErrorCode.WRONG_AUTH, "wrong e-mail or password");
                        break;
                    case AuthTO.AuthType.ACCESS_ID:
                        u = users.Values.FirstOrDefault(x => x.accessId != null && x.accessId == to.accessId);
                        Require(u != null, ErrorCode.WRONG_AUTH, "unknown access id");
                        break;
                    case AuthTO.AuthType.SECURE_LINK:
                        u = users.Values.FirstOrDefault(x => x.secureLink != null && x.secureLink == (to.accessToken ?? to.secureLink));
                        Require(u != null, ErrorCode.WRONG_AUTH, "unknown secure link");
                        break;
                    default:
                        // Steam and PSN tickets, Game Center ids and social tokens can't be checked here.
                        throw new ApiError(ErrorCode.WRONG_AUTH, "sign-in by " + (AuthTO.AuthType)to.authType + " can't be verified by this server");
                }
                u.values["client"] = to.client;
                u.token = NewKey();
                u.accessId = u.accessId ?? NewKey();
                u.secureLink = u.secureLink ?? NewKey();
                var s = Program.settings;
                return new AuthResponseTO
                {
                    userId = u.id, accessId = u.accessId, token = u.token, secureLink = u.secureLink, isNew = isNew,
                    result = (int)AuthResponseTO.AuthResult.OK,
                    // httpHost stays empty: the client puts https:// before it, and keeps its
                    // local.xml address (plain http with a port) when it is empty.
                    httpHost = null,
                    gameHost = s.host, gamePort = s.gamePort, chatHost = s.host, chatPort = s.chatPort,
                };
            });
            On("profile/get", c => Profile(c.user));
            On("profile/byId", c =>
            {
                var other = Get(c.Body<IdTO>().id);
                Require(other != null, ErrorCode.NOT_FOUND, "no such user");
                return OtherProfile(other);
            });
            On("profile/linkgc", c => throw new ApiError(ErrorCode.WRONG_AUTH, "Game Center ids can't be verified by this server"));
            On("profile/merge", c => throw new ApiError(ErrorCode.WRONG_AUTH, "Game Center ids can't be verified by this server"));
            On("profile/binDataUpdate", c =>
            {
                c.user.values["binData"] = c.Body<LegacyBinDataTO>().binData;
                return Ok;
            });
            On("profile/dataUpdate", c =>
            {
                c.user.data = c.Body<ClientDataTO>();
                return Ok;
            });
            On("profile/things/setIntoSlot", c =>
            {
                var to = c.Body<ProfileSetIntoSlotTO>();
                Require(to.objId == 0 || c.user.things.Any(t => t.id == to.objId), ErrorCode.NOT_FOUND, "no such thing");
                c.user.thingSlots.RemoveAll(s => s.slotId == to.slotId || (to.objId != 0 && s.objId == to.objId));
                if (to.objId != 0) c.user.thingSlots.Add(new ThingSlotTO { slotId = to.slotId, objId = to.objId });
                return Ok;
            });
            On("profile/setValue", c =>
            {
                var to = c.Body<ProfileKeyValue>();
                Require(!string.IsNullOrEmpty(to.key), ErrorCode.VALIDATION, "no key");
                // OpenShop starts the shop's sale once; a later call keeps the first time.
                if (to.key == "OpenShop") { if (!c.user.values.ContainsKey(to.key)) c.user.values[to.key] = Now.ToString(); }
                else c.user.values[to.key] = to.value;
                return Ok;
            });
            On("profile/rateUs", c => { c.user.rateUs = true; return Ok; });
            On("profile/charge", c =>
            {
                var u = c.user;
                var h = u.Hero(u.heroClientId);
                Require(h != null, ErrorCode.NOT_FOUND, "no hero");
                TickCharges(h);
                var cost = D.chests.chargeInGems * (D.start.heroChargesMax - h.charges);
                Require(u.gems >= cost, ErrorCode.NOT_ENOUGH_MONEY, "gems");
                u.gems -= cost;
                h.charges = D.start.heroChargesMax;
                h.chargedAt = Now;
                return new ChargeResponseTO();
            });
            On("profile/rouletteSpin", c =>
            {
                var u = c.user;
                var prices = D.roulette.prices;
                var price = prices[Math.Min(u.rouletteStep, prices.Length - 1)];
                Require(u.gems >= price, ErrorCode.NOT_ENOUGH_MONEY, "gems");
                u.gems -= price;
                u.rouletteStep++;
                var hero = D.heroes[Rand(0, D.heroes.Count - 1)];
                var h = u.Hero(hero.clientId);
                var need = hero.souls != null && h.level < hero.souls.Length ? hero.souls[h.level] : -1;
                // Souls for the hero, or gold once its souls are full.
                if (need < 0 || h.souls >= need) u.gold += D.roulette.gold; else h.souls += D.roulette.souls;
                return new RouletteSpinResponseTO { step = u.rouletteStep, gems = price, nextGems = prices[Math.Min(u.rouletteStep, prices.Length - 1)], heroId = hero.clientId, gold = D.roulette.gold };
            });
            On("profile/startchest", c =>
            {
                var u = c.user;
                var id = (int)c.Body<IdTO>().id;
                var slot = u.slots.FirstOrDefault(s => s.slotId == id);
                Require(slot != null, ErrorCode.NOT_FOUND, "no chest in slot " + id);
                Require(!slot.started, ErrorCode.ALREADY_HAVE, "chest already started");
                Require(!u.slots.Any(s => s.started && s.readyAt > Now), ErrorCode.NOT_AVAILABLE, "another chest is opening");
                slot.started = true;
                slot.readyAt = Now + (long)((ChestInfo(slot.clientId)?.hours ?? 0) * 3600000);
                return Ok;
            });
            On("profile/openchest", c =>
            {
                var u = c.user;
                var to = c.Body<OpenChestTO>();
                var r = D.chestRules;
                Tick(u);
                int chest;
                if (to.id == r.freeChestId)
                {
                    Require(u.freeCount > 0, ErrorCode.NOT_AVAILABLE, "no free chest yet");
                    if (u.freeCount == r.freeCountMax) u.freeAt = Now;
                    u.freeCount--;
                    chest = r.freeChestId;
                }
                else if (to.id == r.winsChestId)
                {
                    Require(u.winsCount >= r.winsCountMax, ErrorCode.NOT_AVAILABLE, "not enough wins");
                    u.winsCount = 0;
                    chest = r.winsChestId;
                }
                else
                {
                    var slot = u.slots.FirstOrDefault(s => s.slotId == to.id);
                    Require(slot != null, ErrorCode.NOT_FOUND, "no chest in slot " + to.id);
                    var state = SlotTO(slot);
                    if (!state.ready)
                    {
                        Require(to.byGems, ErrorCode.NOT_AVAILABLE, "chest not ready");
                        var seconds = state.sec > 0 ? state.sec : state.secMax;
                        var cost = (int)Math.Ceiling(seconds / (double)D.chests.gemSeconds);
                        Require(u.gems >= cost, ErrorCode.NOT_ENOUGH_MONEY, "gems");
                        u.gems -= cost;
                    }
                    u.slots.Remove(slot);
                    chest = slot.clientId;
                }
                var drop = Drop(u, chest);
                Apply(u, drop);
                return drop;
            });
            On("profile/openCampaignChest", c =>
            {
                var u = c.user;
                var to = c.Body<CampaignChestTO>();
                var season = D.seasons.FirstOrDefault(s => s.id == to.seasonId);
                var chest = season?.chests.FirstOrDefault(x => x.id == to.id);
                Require(chest != null, ErrorCode.NOT_FOUND, "no such campaign chest");
                var key = to.seasonId + "/" + to.id;
                Require(!u.campaignChests.Contains(key), ErrorCode.ALREADY_HAVE, "chest already opened");
                Require(SeasonStars(u, season) >= chest.stars, ErrorCode.NOT_AVAILABLE, "not enough stars");
                u.campaignChests.Add(key);
                var drop = Drop(u, chest.clientId);
                Apply(u, drop);
                return drop;
            });
            On("profile/craft", c =>
            {
                var u = c.user;
                var hero = D.heroes.FirstOrDefault(x => x.clientId == (int)c.Body<IdTO>().id);
                Require(hero != null, ErrorCode.NOT_FOUND, "no such hero");
                var h = u.Hero(hero.clientId);
                var item = D.craft.FirstOrDefault(x => x.level == h.level);
                var next = D.craft.Any(x => x.level == h.level + 1) || h.level == 0;
                Require(item != null && next, ErrorCode.NOT_AVAILABLE, "no next level");
                Require(u.gold >= item.gold, ErrorCode.NOT_ENOUGH_MONEY, "gold");
                if (h.level == 0)
                {
                    var souls = hero.souls != null && hero.souls.Length > 0 ? hero.souls[0] : -1;
                    Require(souls >= 0 && h.souls >= souls, ErrorCode.NOT_AVAILABLE, "not enough souls");
                    h.souls = 0;
                }
                else
                {
                    Require(h.cards.All(x => x >= item.cards), ErrorCode.NOT_AVAILABLE, "not enough cards");
                    for (int i = 0; i < h.cards.Length; i++) h.cards[i] -= item.cards;
                }
                u.gold -= item.gold;
                u.exp += item.exp;
                h.level++;
                return Ok;
            });
            On("profile/addSocial", c =>
            {
                var to = c.Body<ProfileSocialsAddItemTO>();
                Require(!string.IsNullOrEmpty(to.account), ErrorCode.VALIDATION, "no account");
                c.user.socials[to.networkId] = to.account;
                return new ProfileSocialsResponseTO();
            });
            On("profile/removeSocial", c =>
            {
                Require(c.user.socials.Remove(c.Body<ProfileSocialsRemoveItemTO>().networkId), ErrorCode.NOT_FOUND, "no such social link");
                return new ProfileSocialsResponseTO();
            });
            On("profile/saveAvatar", c =>
            {
                var i = c.Body<SaveAvatarTO>().avatarIndex;
                Require(c.user.avatars.Contains(i), ErrorCode.NOT_AVAILABLE, "avatar not available");
                c.user.avatarIndex = i;
                return new SaveAvatarResponseTO { avatarIndex = i };
            });
            On("profile/saveAvatarBorder", c =>
            {
                var i = c.Body<SaveAvatarBorderTO>().avatarBorderIndex;
                Require(i == 0 || c.user.avatarBorders.Contains(i), ErrorCode.NOT_AVAILABLE, "border not available");
                c.user.avatarBorderIndex = i;
                return new SaveAvatarBorderResponseTO { avatarBorderIndex = i };
            });
            On("profile/saveName", c =>
            {
                var name = (c.Body<ProfileNameTO>().name ?? "").Trim();
                Require(name.Length >= 3 && name.Length <= 20, ErrorCode.VALIDATION, "a name has 3 to 20 characters");
                Require(!users.Values.Any(x => x != c.user && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase)), ErrorCode.ALREADY_HAVE, "name taken");
                c.user.name = name;
                c.user.nameIsDefault = false;
                return new ProfileNameResponseTO { name = name };
            });
            On("hero/buyHero", c =>
            {
                var u = c.user;
                var hero = D.heroes.FirstOrDefault(x => x.clientId == c.Body<BuyHeroTO>().heroId);
                Require(hero != null, ErrorCode.NOT_FOUND, "no such hero");
                var h = u.Hero(hero.clientId);
                Require(h.level == 0, ErrorCode.ALREADY_HAVE, "hero already bought");
                Require(u.gold >= hero.priceGold && u.gems >= hero.priceGems, ErrorCode.NOT_ENOUGH_MONEY, "price");
                u.gold -= hero.priceGold;
                u.gems -= hero.priceGems;
                h.level = 1;
                u.heroClientId = h.clientId;
                return new BuyHeroResponseTO { gold = u.gold, gems = u.gems, item = HeroTO(h) };
            });
            On("hero/saveHero", c =>
            {
                var u = c.user;
                var to = c.Body<SetSkinTO>();
                var hero = D.heroes.FirstOrDefault(x => x.clientId == to.heroId);
                var h = u.Hero(to.heroId);
                Require(h != null && (h.level > 0 || hero.free), ErrorCode.NOT_AVAILABLE, "hero not available");
                u.heroClientId = h.clientId;
                h.skinIndex = to.skinIndex;
                h.skinBuildingIndex = to.skinBuildingIndex;
                return new BuyHeroResponseTO { gold = u.gold, gems = u.gems, item = HeroTO(h) };
            });
            On("award/complete", c =>
            {
                var u = c.user;
                var award = D.awards.FirstOrDefault(x => x.id == c.Body<AwardTO>().awardId);
                Require(award != null, ErrorCode.NOT_FOUND, "no such award");
                Require(!u.awards.Contains(award.id), ErrorCode.ALREADY_HAVE, "award already given");
                Require(u.exp >= award.exp, ErrorCode.NOT_AVAILABLE, "not enough experience");
                u.awards.Add(award.id);
                u.gold += award.gold;
                u.gems += award.gems;
                return new AwardResponseTO { gold = award.gold, gems = award.gems };
            });
            On("task/event", c =>
            {
                var u = c.user;
                var to = c.Body<TaskEventTO>();
                var task = D.tasks.FirstOrDefault(x => x.clientId == to.id);
                Require(task != null, ErrorCode.NOT_FOUND, "no such task");
                Require(u.exp >= task.minExperience, ErrorCode.NOT_AVAILABLE, "task locked");
                u.tasks.TryGetValue(task.clientId, out var count);
                var done = count >= task.needCount;
                count = Math.Min(task.needCount, count + Math.Max(0, to.weight));
                u.tasks[task.clientId] = count;
                var complete = !done && count >= task.needCount;
                if (complete) u.gold += task.awardGold;
                return new TaskEventResponseTO { complete = complete, gold = complete ? task.awardGold : 0 };
            });
        }

        // ---------------------------------------------------------------- static data and campaign

        void DbRoutes()
        {
            On("db/craft", c => new CraftDataTO { heroes = D.craft });
            On("db/heroes", c => new HeroResponseTO { heroes = D.heroes.Select(h => new HeroResponseTO.Hero { clientId = h.clientId, unlocked = h.free, souls = h.souls }).ToList() });
            On("db/chests", c => D.chests);
            Func<Call, ModelTO> seasons = c => new CampaignSeasonDataTO
            {
                seasons = D.seasons.Select(s => new CampaignSeasonDataTO.SeasonTO { id = s.id, stars = s.stars, chests = s.chests }).ToArray(),
            };
            On("db/seasons", seasons);
            On("campaign/game", c =>
            {
                CampaignGame(c.user, c.Body<CampaignGameTO>());
                return new CampaignResponseTO { gold = c.user.gold, gems = c.user.gems };
            });
            On("campaign/games", c =>
            {
                foreach (var g in c.Body<CampaignGamesTO>().items ?? new List<CampaignGameTO>()) CampaignGame(c.user, g);
                return new CampaignResponseTO { gold = c.user.gold, gems = c.user.gems };
            });
            On("news/get", c => new NewsResponseTO { items = D.news });
        }

        /// <summary>A map completed at a complexity (1 Easy ... 4 Expert) holds that many stars; each new star pays one gold.</summary>
        static void CampaignGame(User u, CampaignGameTO g)
        {
            Require(g.stars >= 1 && g.stars <= 4, ErrorCode.VALIDATION, "complexity 1 to 4");
            Require(D.seasons.Any(s => s.mapIds.Any(r => g.game >= r[0] && g.game <= r[r.Length - 1])), ErrorCode.NOT_FOUND, "not a campaign map: " + g.game);
            u.campaign.TryGetValue(g.game, out var had);
            if (g.stars <= had) return;
            u.campaign[g.game] = g.stars;
            u.gold += g.stars - had;
            if (had == 0 && u.testVariant == 1 && (D.chestRules.firstMaps ?? new int[0]).Contains(g.game) && u.slots.Count < D.chests.capacity.slots && D.chestRules.winDrops.Length > 0)
            {
                var used = u.slots.Select(x => x.slotId).ToList();
                u.slots.Add(new SlotChest { slotId = Enumerable.Range(1, D.chests.capacity.slots).First(i => !used.Contains(i)), clientId = D.chestRules.winDrops[u.dropIndex++ % D.chestRules.winDrops.Length] });
            }
        }

        // ---------------------------------------------------------------- market

        void MarketRoutes()
        {
            On("market/receipt", c => throw new ApiError(ErrorCode.VALIDATION, "store receipts can't be verified by this server"));
            On("market/shop", c => D.shop);
            On("market/get", c =>
            {
                var ids = new List<string>();
                ids.AddRange(D.shop.gemsItems?.Select(p => p.id) ?? new string[0]);
                ids.AddRange(D.shop.campaignItems?.Select(p => p.id) ?? new string[0]);
                ids.AddRange(D.shop.starterPacks?.Select(p => p.id) ?? new string[0]);
                ids.AddRange(D.shop.avatarBorders?.Select(p => p.id) ?? new string[0]);
                var sale = 0;
                if (c.user.values.TryGetValue("OpenShop", out var since) && long.TryParse(since, out var ms)) sale = (int)Math.Max(0, (ms + 86400000L - Now) / 1000);
                // Nothing is ever bought here: receipts are refused.
                return new UserShopTO { saleSecs = sale, purchases = ids.Select(id => new PurchaseTO { id = id, purchased = false, visibleInShop = true, saleSecs = sale }).ToArray() };
            });
            On("market/fair", c => new FairDataTO
            {
                items = D.fair.items, cardStepGold = D.fair.cardStepGold, validSec = D.fair.validSec, starterPack = D.fair.starterPack,
                cards = D.fair.cards.Select(x => new FairDataTO.CardTO { id = x.id, heroId = x.heroId, skillId = x.skillId, step = c.user.fairBought.TryGetValue(x.id, out var n) ? n : 0 }).ToArray(),
            });
            On("market/buyGold", c =>
            {
                var u = c.user;
                var gold = c.Body<BuyFairTO>().count;
                Require(gold > 0, ErrorCode.VALIDATION, "no gold asked");
                var step = D.goldToGems.First(s => s.upTo == 0 || gold <= s.upTo);
                var gems = (int)Math.Ceiling(gold * step.rate);
                Require(u.gems >= gems, ErrorCode.NOT_ENOUGH_MONEY, "gems");
                u.gems -= gems;
                u.gold += gold;
                return Ok;
            });
            On("market/buy", c =>
            {
                var u = c.user;
                var to = c.Body<BuyFairTO>();
                var card = D.fair.cards.FirstOrDefault(x => x.id == to.id);
                if (card != null)
                {
                    var count = Math.Max(1, to.count);
                    u.fairBought.TryGetValue(card.id, out var step);
                    var price = (step * count + count * (count + 1) / 2) * D.fair.cardStepGold;
                    Require(u.gold >= price, ErrorCode.NOT_ENOUGH_MONEY, "gold");
                    u.gold -= price;
                    u.fairBought[card.id] = step + count;
                    var drop = new ChestDropResponseTO { cards = new[] { new ChestDropResponseTO.CardTO { heroId = card.heroId, skillId = card.skillId, count = count } } };
                    Apply(u, drop);
                    return drop;
                }
                var item = D.fair.items.FirstOrDefault(x => x.id == to.id);
                Require(item != null, ErrorCode.NOT_FOUND, "no such fair item");
                Require(u.gems >= item.price, ErrorCode.NOT_ENOUGH_MONEY, "gems");
                u.gems -= item.price;
                var result = item.chestId > 0 ? Drop(u, item.chestId) : new ChestDropResponseTO { gold = item.gold, cards = new ChestDropResponseTO.CardTO[0] };
                Apply(u, result);
                return result;
            });
            On("market/video", c =>
            {
                // A watched video shortens the opening slot chest, as the client shows it.
                var u = c.user;
                var opening = u.slots.FirstOrDefault(s => s.started && s.readyAt > Now);
                if (c.BodyOrNull<IdTO>() != null && opening != null) opening.readyAt -= D.chests.videoSeconds * 1000L;
                return Ok;
            });
        }

        // ---------------------------------------------------------------- leaderboard, friends, history

        static BoardTO Board(User me)
        {
            var ordered = users.Values.OrderByDescending(u => u.rating).ThenBy(u => u.id).ToList();
            BoardTO.UserScore Score(User u, int i)
            {
                var s = Fill(new BoardTO.UserScore(), u);
                s.position = i + 1; s.score = u.rating; s.games = u.games; s.wins = u.wins; s.defeats = u.defeats;
                return s;
            }
            var mine = me == null ? -1 : ordered.IndexOf(me);
            return new BoardTO
            {
                list = ordered.Take(10).Select(Score).ToList(),
                myList = mine < 0 ? new List<BoardTO.UserScore>() : ordered.Select(Score).Skip(Math.Max(0, mine - 2)).Take(5).ToList(),
            };
        }

        void SocialRoutes()
        {
            On("board/get", c => Board(Get(c.BodyOrNull<IdTO>()?.id ?? c.user.id) ?? c.user));
            On("arena/get", c => new ArenaTO { board = Board(c.user), conditions = D.arena.conditions, finishTs = started + D.arena.hours * 3600000L });
            On("tournament/get", c => new TournamentTO
            {
                // members: the registered players, as reg/unreg answer it (the client counts its own registration into it).
                conditions = D.tournament.conditions, members = users.Values.Count(u => u.tournament), startTs = started + D.tournament.startInHours * 3600000L,
                currentMembers = users.Values.Count(u => u.tournament), takePart = c.user.tournament,
            });
            On("tournament/reg", c =>
            {
                Require(c.user.tournament || users.Values.Count(u => u.tournament) < D.tournament.members, ErrorCode.NOT_AVAILABLE, "tournament full");
                c.user.tournament = true;
                return new StateTO { members = users.Values.Count(u => u.tournament), takePart = true };
            });
            On("tournament/unreg", c =>
            {
                c.user.tournament = false;
                return new StateTO { members = users.Values.Count(u => u.tournament), takePart = false };
            });
            On("friend/search", c =>
            {
                var text = (c.Body<SearchUsersTO>().search ?? "").Trim();
                Require(text.Length > 0, ErrorCode.VALIDATION, "nothing to search");
                return new SearchUsersResponseTO
                {
                    profiles = users.Values.Where(u => u != c.user && (u.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || u.id.ToString() == text))
                        .Take(20).Select(u => FriendItem(c.user, u)).ToArray(),
                };
            });
            On("friend/getAll", c => new FriendListTO
            {
                list = users.Values.Where(u => u != c.user && Connection(c.user, u) != FriendConnection.None).Select(u => FriendItem(c.user, u)).ToList(),
            });
            On("friend/add", c =>
            {
                var other = Get(c.Body<IdTO>().id);
                Require(other != null && other != c.user, ErrorCode.NOT_FOUND, "no such user");
                // Asked already (the list cell and the friends screen both send it): done as it is.
                if (!c.user.friends.Add(other.id)) return Ok;
                var accepted = other.friends.Contains(c.user.id);
                ChatServer.Forget(c.user.id, n => n is BRINOLIO.ServerApi.Chat.NotifyFriendRequestTO r && r.senderId == other.id);
                ChatServer.Notify(other.id, accepted
                    ? (BRINOLIO.ServerApi.Chat.NotifyFriendTO)new BRINOLIO.ServerApi.Chat.NotifyFriendAcceptTO { senderId = c.user.id, senderName = c.user.name }
                    : new BRINOLIO.ServerApi.Chat.NotifyFriendRequestTO { senderId = c.user.id, senderName = c.user.name });
                return Ok;
            });
            On("friend/remove", c =>
            {
                var other = Get(c.Body<IdTO>().id);
                Require(other != null, ErrorCode.NOT_FOUND, "no such user");
                var was = Connection(c.user, other);
                // Removed already (sent twice, as by the list cell and the friends screen): done as it is.
                if (was == FriendConnection.None) return Ok;
                c.user.friends.Remove(other.id);
                other.friends.Remove(c.user.id);
                ChatServer.Forget(c.user.id, n => n is BRINOLIO.ServerApi.Chat.NotifyFriendRequestTO r && r.senderId == other.id);
                ChatServer.Forget(other.id, n => n is BRINOLIO.ServerApi.Chat.NotifyFriendRequestTO r && r.senderId == c.user.id);
                // Removing a request someone sent declines it.
                if (was == FriendConnection.BtoA) ChatServer.Notify(other.id, new BRINOLIO.ServerApi.Chat.NotifyFriendDeclineTO { senderId = c.user.id, senderName = c.user.name });
                return Ok;
            });
            // Platform friend lists (Steam...) can't be checked here: they are taken and left unused.
            On("friend/push", c => { c.Body<FriendPushTO>(); return Ok; });
            On("history/get", c =>
            {
                var id = c.BodyOrNull<IdTO>()?.id ?? c.user.id;
                return new HistoryListTO { list = history.Values.Select(m => m.item).Where(i => i.endBattleTime > 0 && i.players.Any(p => p.userInfo.userId == id)).OrderByDescending(i => i.endBattleTime).Take(30).ToList() };
            });
            On("history/getById", c =>
            {
                Require(history.TryGetValue(c.Body<IdTO>().id, out var m), ErrorCode.NOT_FOUND, "no such match");
                return m.item;
            });
            On("history/game", c =>
            {
                Require(history.TryGetValue(c.Body<IdTO>().id, out var m), ErrorCode.NOT_FOUND, "no such match");
                return new GameHistoryTO { list = m.packages.Select(Convert.ToBase64String).ToArray() };
            });
        }

        // ---------------------------------------------------------------- game server choice and rooms

        void GameRoutes()
        {
            var s = Program.settings;
            On("game/choose", c =>
            {
                var to = c.Body<ChooseGameServerTO>();
                var h = c.user.Hero(to.heroClientId == 0 ? c.user.heroClientId : to.heroClientId);
                Require(h != null && (h.level > 0 || D.heroes.First(x => x.clientId == h.clientId).free), ErrorCode.NOT_AVAILABLE, "hero not available");
                return new ChooseGameServerResponseTO { isLike = true, host = s.host, port = s.gamePort };
            });
            On("game/find", c =>
            {
                var roomId = c.Body<CustomGameCheckTO>().roomId;
                var like = GameServer.CanSpectate(roomId);
                return new GameCheckResponseTO { isLike = like, host = like ? s.host : null, port = like ? s.gamePort : 0 };
            });
            On("game/like", c =>
            {
                var roomId = c.Body<CustomGameCheckTO>().roomId;
                var like = GameServer.IsInvited(roomId, c.user.id);
                return new GameCheckResponseTO { isLike = like, host = like ? s.host : null, port = like ? s.gamePort : 0 };
            });
            On("game/decline", c =>
            {
                Require(GameServer.Decline(c.Body<IdTO>().id, c.user.id), ErrorCode.NOT_FOUND, "no invitation to that room");
                return Ok;
            });
        }
    }
}
