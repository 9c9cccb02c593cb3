// Server stand-in: the state it keeps in memory (profiles, heroes, chests, campaign, friends, history)
// and the game's rules it applies to them. One lock (State.Gate) guards all of it.
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.ServerApi;

namespace ServerStandIn
{
    public class Hero
    {
        public int clientId;
        public int level;
        public int skinIndex;
        public int skinBuildingIndex;
        public int souls;
        public int[] cards = new int[4];
        public int charges;
        /// <summary>Since when the missing charges come back (unix ms).</summary>
        public long chargedAt = State.Now;
        public ProfileResponseTO.StatisticTO stat = new ProfileResponseTO.StatisticTO();
    }

    public class SlotChest
    {
        public int slotId;
        public int clientId;
        public bool started;
        /// <summary>When the started chest is ready (unix ms).</summary>
        public long readyAt;
    }

    public class User
    {
        public long id;
        public string name;
        public bool nameIsDefault = true;
        public string duid, email, passHash, accessId, secureLink, token;
        public int gold, gems, exp, flags, testVariant;
        public int rating, bestRating;
        public int avatarIndex = 1, avatarBorderIndex;
        public List<int> avatars = new List<int>(), avatarBorders = new List<int>();
        public int heroClientId;
        public Dictionary<int, Hero> heroes = new Dictionary<int, Hero>();
        public ProfileResponseTO.StatisticTO stat = new ProfileResponseTO.StatisticTO();
        public int energy;
        public long energyAt;
        public int freeCount;
        public long freeAt;
        public int winsCount;
        public List<SlotChest> slots = new List<SlotChest>();
        public int dropIndex;
        /// <summary>Campaign stars per map id (stars = the highest complexity completed).</summary>
        public Dictionary<int, int> campaign = new Dictionary<int, int>();
        public HashSet<string> campaignChests = new HashSet<string>();
        public ClientDataTO data;
        public HashSet<int> awards = new HashSet<int>();
        public Dictionary<int, int> tasks = new Dictionary<int, int>();
        public Dictionary<int, string> socials = new Dictionary<int, string>();
        public List<ThingTO> things = new List<ThingTO>();
        public List<ThingSlotTO> thingSlots = new List<ThingSlotTO>();
        public Dictionary<string, string> values = new Dictionary<string, string>();
        public Dictionary<long, int> fairBought = new Dictionary<long, int>();
        public int rouletteStep;
        public int games, wins, defeats;
        public bool tournament;
        public bool rateUs;
        /// <summary>Users this one has asked to be friends (or accepted).</summary>
        public HashSet<long> friends = new HashSet<long>();

        public Hero Hero(int clientId) => heroes.TryGetValue(clientId, out var h) ? h : null;
    }

    public class MatchRecord
    {
        public HistoryListTO.HistoryItem item;
        /// <summary>Every NotifyGame package of the match in the order the server relayed it.</summary>
        public List<byte[]> packages = new List<byte[]>();
    }

    public static class State
    {
        public static readonly object Gate = new object();
        static readonly Random random = new Random();
        static long nextUserId = 1000;
        public static long nextRoomId = 5000;
        public static readonly Dictionary<long, User> users = new Dictionary<long, User>();
        public static readonly Dictionary<long, MatchRecord> history = new Dictionary<long, MatchRecord>();

        public static Data D => Program.data;
        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public static int Rand(int min, int maxInclusive) { lock (random) return random.Next(min, maxInclusive + 1); }
        public static string NewKey() => Guid.NewGuid().ToString("N");

        public static User ByToken(string token) => string.IsNullOrEmpty(token) ? null : users.Values.FirstOrDefault(u => u.token == token);
        public static User Get(long id) => users.TryGetValue(id, out var u) ? u : null;

        public static User Create()
        {
            var s = D.start;
            var u = new User { id = ++nextUserId, gold = s.gold, gems = s.gems, heroClientId = s.heroClientId, testVariant = s.testVariant };
            u.name = s.namePrefix + u.id;
            u.rating = u.bestRating = D.rating.start;
            u.avatars.AddRange(s.avatars ?? new int[0]);
            u.avatarBorders.AddRange(s.avatarBorders ?? new int[0]);
            foreach (var t in s.things ?? new ThingTO[0])
                u.things.Add(new ThingTO { id = u.things.Count + 1, type = t.type, ms = Now, caption = t.caption, description = t.description, icon = t.icon, data = t.data });
            u.energy = s.energyMax;
            u.energyAt = Now;
            u.freeCount = D.chestRules.freeCountMax;
            u.freeAt = Now;
            foreach (var h in D.heroes)
            {
                u.heroes[h.clientId] = new Hero { clientId = h.clientId, level = h.free ? 1 : 0, charges = s.heroChargesMax, cards = new int[h.skills] };
            }
            users[u.id] = u;
            return u;
        }

        public static bool IsAdmin(User u) => Program.settings.adminUserIds != null && Program.settings.adminUserIds.Contains(u.id);

        public static int Flags(User u)
        {
            // Admin only where the settings say so, whatever was stored before.
            var flags = u.flags & ~(int)BRINOLIO.User.UserFlags.Admin;
            if (IsAdmin(u)) flags |= (int)BRINOLIO.User.UserFlags.Admin;
            if (u.rateUs) flags |= (int)BRINOLIO.User.UserFlags.RateUs;
            return flags;
        }

        // ---- timers: energy and the free chest charge over time; they are worked out when read ----

        public static void Tick(User u)
        {
            var now = Now;
            var s = D.start;
            if (u.energy >= s.energyMax) u.energyAt = now;
            else
            {
                var gained = (int)((now - u.energyAt) / (s.energyChargeSec * 1000L));
                if (gained > 0)
                {
                    u.energy = Math.Min(s.energyMax, u.energy + gained);
                    u.energyAt = u.energy >= s.energyMax ? now : u.energyAt + gained * s.energyChargeSec * 1000L;
                }
            }
            var r = D.chestRules;
            if (u.freeCount >= r.freeCountMax) u.freeAt = now;
            else
            {
                var gained = (int)((now - u.freeAt) / (r.freeSec * 1000L));
                if (gained > 0)
                {
                    u.freeCount = Math.Min(r.freeCountMax, u.freeCount + gained);
                    u.freeAt = u.freeCount >= r.freeCountMax ? now : u.freeAt + gained * r.freeSec * 1000L;
                }
            }
        }

        public static void SpendEnergy(User u)
        {
            if ((Flags(u) & (int)BRINOLIO.User.UserFlags.EnergyUnlim) != 0) return;
            Tick(u);
            if (u.energy <= 0) return;
            if (u.energy >= D.start.energyMax) u.energyAt = Now;
            u.energy--;
        }

        static int SecLeft(long at, long periodMs) => (int)Math.Max(0, (at + periodMs - Now + 999) / 1000);

        public static ChestDataTO.Chest ChestInfo(int clientId) => D.chests.chests.FirstOrDefault(c => c.id == clientId);

        public static ChestsTO Chests(User u)
        {
            Tick(u);
            var r = D.chestRules;
            var to = new ChestsTO
            {
                free = new ChestsTO.FreeTO { id = r.freeChestId, clientId = r.freeChestId, count = u.freeCount, countMax = r.freeCountMax, ready = u.freeCount > 0, secMax = r.freeSec, sec = u.freeCount >= r.freeCountMax ? 0 : SecLeft(u.freeAt, r.freeSec * 1000L) },
                wins = new ChestsTO.WinsTO { id = r.winsChestId, clientId = r.winsChestId, count = u.winsCount, countMax = r.winsCountMax, ready = u.winsCount >= r.winsCountMax, secMax = r.winsSec, sec = 0 },
                slots = u.slots.Select(SlotTO).ToArray(),
            };
            return to;
        }

        public static ChestsTO.SlotTO SlotTO(SlotChest c)
        {
            var info = ChestInfo(c.clientId);
            var secMax = (int)((info?.hours ?? 0) * 3600);
            var left = c.started ? (int)Math.Max(0, (c.readyAt - Now + 999) / 1000) : secMax;
            return new ChestsTO.SlotTO { id = c.slotId, slotId = c.slotId, clientId = c.clientId, started = c.started && left > 0, ready = c.started && left <= 0, sec = left, secMax = secMax };
        }

        /// <summary>A chest's drop: gold, cards of the heroes the user has, sometimes gems.</summary>
        public static ChestDropResponseTO Drop(User u, int chestClientId)
        {
            var info = ChestInfo(chestClientId);
            var drop = new ChestDropResponseTO { cards = new ChestDropResponseTO.CardTO[0] };
            if (info == null) return drop;
            drop.gold = Rand(info.gold.min, info.gold.max);
            if (info.gems != null && Rand(1, 100) <= info.gems.chance) drop.gems = Rand(info.gems.min, info.gems.max);
            var owned = u.heroes.Values.Where(h => h.level > 0).Select(h => h.clientId).ToList();
            if (owned.Count > 0 && info.cards != null)
            {
                var total = Rand(info.cards.min, info.cards.max);
                var kinds = Math.Max(1, Math.Min(total, info.cards.kind != null ? Rand(info.cards.kind.min, info.cards.kind.max) : 1));
                var cards = new List<ChestDropResponseTO.CardTO>();
                for (int i = 0; i < kinds; i++)
                {
                    var count = i == kinds - 1 ? total - cards.Sum(c => c.count) : total / kinds;
                    var heroId = owned[Rand(0, owned.Count - 1)];
                    var card = new ChestDropResponseTO.CardTO { heroId = heroId, skillId = Rand(1, u.Hero(heroId).cards.Length), count = count };
                    var same = cards.FirstOrDefault(c => c.heroId == card.heroId && c.skillId == card.skillId);
                    if (same != null) same.count += count; else cards.Add(card);
                }
                drop.cards = cards.Where(c => c.count > 0).ToArray();
            }
            return drop;
        }

        public static void Apply(User u, ChestDropResponseTO drop)
        {
            u.gold += drop.gold;
            u.gems += drop.gems;
            foreach (var c in drop.cards ?? new ChestDropResponseTO.CardTO[0])
            {
                var h = u.Hero(c.heroId);
                if (h != null && c.skillId >= 1 && c.skillId <= h.cards.Length) h.cards[c.skillId - 1] += c.count;
            }
            if (drop.souls != null) { var h = u.Hero(drop.souls.heroId); if (h != null) h.souls += drop.souls.count; }
        }

        // ---- profile answers ----

        public static int League(int rating)
        {
            var l = D.rating.leagues;
            int index = 0;
            for (int i = 0; i < l.Length; i++) if (rating >= l[i]) index = i;
            return index;
        }

        public static int Place(User u) => users.Values.Count(o => o.rating > u.rating) + 1;

        public static T Fill<T>(T to, User u) where T : UserInfoSocialBaseTO
        {
            to.userId = u.id;
            to.name = u.name;
            to.exp = u.exp;
            to.leagueRating = u.rating;
            to.leagueIndex = League(u.rating);
            to.leaguePlace = Place(u);
            to.bestLeagueRating = u.bestRating;
            to.bestLeagueIndex = League(u.bestRating);
            to.bestLeaguePlace = to.leaguePlace;
            to.avatarIndex = u.avatarIndex;
            to.avatarBorderIndex = u.avatarBorderIndex;
            return to;
        }

        /// <summary>A hero's missing charges come back one each heroChargeSec, worked out when read.</summary>
        public static void TickCharges(Hero h)
        {
            var max = D.start.heroChargesMax;
            var period = D.start.heroChargeSec * 1000L;
            if (h.charges >= max || period <= 0) { h.chargedAt = Now; return; }
            var gained = (int)((Now - h.chargedAt) / period);
            if (gained <= 0) return;
            h.charges = Math.Min(max, h.charges + gained);
            h.chargedAt = h.charges >= max ? Now : h.chargedAt + gained * period;
        }

        public static ProfileResponseTO.HeroClientTO HeroTO(Hero h)
        {
            TickCharges(h);
            return new ProfileResponseTO.HeroClientTO
            {
                clientId = h.clientId,
                level = h.level,
                skinIndex = h.skinIndex,
                skinBuildingIndex = h.skinBuildingIndex,
                stat = h.stat,
                cards = (int[])h.cards.Clone(),
                souls = h.souls,
                charges = new ProfileResponseTO.ChargesTO
                {
                    count = h.charges, countMax = D.start.heroChargesMax,
                    secMax = D.start.heroChargesMax * D.start.heroChargeSec,
                    sec = Math.Max(0, (D.start.heroChargesMax - h.charges) * D.start.heroChargeSec - (int)((Now - h.chargedAt) / 1000)),
                },
            };
        }

        public static ThingsTO Things(User u) => new ThingsTO { things = u.things.ToArray(), slots = u.thingSlots.ToArray(), lastMs = u.things.Count > 0 ? u.things.Max(t => t.ms) : 0 };

        public static ProfileSocialsTO Socials(User u) => new ProfileSocialsTO { items = u.socials.Select(s => new ProfileSocialsItemTO { networkId = s.Key, account = s.Value }).ToList() };

        public static ProfileResponseTO Profile(User u)
        {
            Tick(u);
            var p = Fill(new ProfileResponseTO(), u);
            p.nameIsDefault = u.nameIsDefault;
            p.flags = Flags(u);
            p.stars = u.campaign.Values.Sum();
            p.gold = u.gold;
            p.gems = u.gems;
            p.heroClientId = u.heroClientId;
            p.heroes = u.heroes.Values.Select(HeroTO).ToList();
            p.stat = u.stat;
            p.things = Things(u);
            p.socials = Socials(u);
            p.chests = Chests(u);
            p.energy = u.energy;
            p.energyMax = D.start.energyMax;
            p.energyChargeSec = D.start.energyChargeSec;
            p.energySec = u.energy >= D.start.energyMax ? 0 : SecLeft(u.energyAt, D.start.energyChargeSec * 1000L);
            p.testVariant = u.testVariant;
            p.availableAvatars = u.avatars.ToArray();
            p.availableAvatarBorders = u.avatarBorders.ToArray();
            p.data = ClientData(u);
            var dayEnd = DateTimeOffset.UtcNow.Date.AddDays(1);
            p.dailyTaskDeadlineTs = new DateTimeOffset(dayEnd, TimeSpan.Zero).ToUnixTimeMilliseconds();
            p.tasks = (D.tasks ?? new List<ProfileResponseTO.TaskTO>()).Select(t => new ProfileResponseTO.TaskTO
            {
                clientId = t.clientId, inOneSession = t.inOneSession, isDaily = t.isDaily, isOnce = t.isOnce, awardGold = t.awardGold,
                needCount = t.needCount, currentCount = u.tasks.TryGetValue(t.clientId, out var c) ? c : 0, minExperience = t.minExperience,
                heroClientIds = t.heroClientIds, locked = u.exp < t.minExperience,
            }).ToList();
            return p;
        }

        public static int SeasonStars(User u, SeasonData season) =>
            u.campaign.Where(m => season.mapIds.Any(r => m.Key >= r[0] && m.Key <= r[r.Length - 1])).Sum(m => m.Value);

        /// <summary>
        /// The profile's client data from the server's own state: the campaign maps completed with
        /// their stars, each season's stars with the chests not yet opened, and the awards given.
        /// </summary>
        public static ClientDataTO ClientData(User u) => new ClientDataTO
        {
            campaign = new ClientDataTO.CampaignTO
            {
                items = u.campaign.Select(m => new ClientDataTO.CampaignTO.ItemTO { mapIds = new[] { m.Key }, stars = m.Value }).ToArray(),
                seasons = D.seasons.Select(s => new ClientDataTO.CampaignTO.SeasonTO
                {
                    id = s.id,
                    stars = SeasonStars(u, s),
                    chests = s.chests.Where(x => !u.campaignChests.Contains(s.id + "/" + x.id)).Select(x => new ClientDataTO.CampaignTO.ChestTO { id = x.id, clientId = x.clientId }).ToArray(),
                }).ToArray(),
            },
            awards = new ClientDataTO.AwardsTO { ids = u.awards.ToArray() },
        };

        public static UserProfileResponseTO OtherProfile(User u)
        {
            var p = Fill(new UserProfileResponseTO(), u);
            p.heroClientId = u.heroClientId;
            p.heroes = u.heroes.Values.Where(h => h.level > 0).Select(HeroTO).ToList();
            p.stat = u.stat;
            p.things = Things(u);
            p.socials = Socials(u);
            return p;
        }

        // ---- friends: a connection is A->B where A asked B; Both once B asked A too ----

        public static FriendConnection Connection(User me, User other)
        {
            var a = me.friends.Contains(other.id);
            var b = other.friends.Contains(me.id);
            return a && b ? FriendConnection.Both : a ? FriendConnection.AtoB : b ? FriendConnection.BtoA : FriendConnection.None;
        }

        public static FriendListTO.FriendItem FriendItem(User me, User other)
        {
            var f = Fill(new FriendListTO.FriendItem(), other);
            f.listType = (byte)FriendsListType.Common;
            f.connectionType = (byte)Connection(me, other);
            return f;
        }

        // ---- matches ----

        public static MatchRecord NewMatch(long id)
        {
            var m = new MatchRecord();
            history[id] = m;
            return m;
        }
    }
}
