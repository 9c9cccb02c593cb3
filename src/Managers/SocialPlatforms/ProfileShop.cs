/*
 * Holds the shop offer from a FairDataTO: chest items, gold items and card offers. SetInfo sorts
 * the server items into chests or gold, and fills in five random card offers when the server sends
 * none. Card prices rise with each purchase, because Buy advances stepIndex, which GetPrice uses
 * as the starting step.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.ServerApi;
    using System;
    using UnityEngine;

    public class ProfileShop : IProfileShop
    {
        private ChestItem[] chestItems;
        private GoldItem[] goldItems;
        private CardItem[] cards;

        public void SetInfo(FairDataTO data)
        {
            // Pooled lists are used for sorting and released right after being copied into arrays.
            var goldItems = ME.ListPool<GoldItem>.Get();
            var chestItems = ME.ListPool<ChestItem>.Get();
            for (int i = 0; i < data.items.Length; i++)
            {
                FairDataTO.ItemTO itemData = data.items[i];
                // An item with a chestId is treated as a chest even if it also has gold; items
                // with neither are dropped.
                if (itemData.chestId > 0)
                {
                    chestItems.Add(new ChestItem(data.items[i]));
                }
                else if (itemData.gold > 0)
                {
                    goldItems.Add(new GoldItem(data.items[i]));
                }
            }
            this.chestItems = chestItems.ToArray();
            ME.ListPool<ChestItem>.Release(chestItems);
            this.goldItems = goldItems.ToArray();
            ME.ListPool<GoldItem>.Release(goldItems);
            if (data.cards == null)
            {
                // The generated cards are written back into the data object passed in, along with
                // a price step of 2.
                data.cards = new FairDataTO.CardTO[5];
                // Random.Range(1, 5) with ints yields skill ids from 1 to 4.
                data.cards[0] = new FairDataTO.CardTO {
                    heroId = HeroesManager.GetRandomItem().info.clientId,
                    skillId = UnityEngine.Random.Range(1, 5),
                    step = 0
                };
                data.cards[1] = new FairDataTO.CardTO {
                    heroId = HeroesManager.GetRandomItem().info.clientId,
                    skillId = UnityEngine.Random.Range(1, 5),
                    step = 0
                };
                data.cards[2] = new FairDataTO.CardTO {
                    heroId = HeroesManager.GetRandomItem().info.clientId,
                    skillId = UnityEngine.Random.Range(1, 5),
                    step = 0
                };
                data.cards[3] = new FairDataTO.CardTO {
                    heroId = HeroesManager.GetRandomItem().info.clientId,
                    skillId = UnityEngine.Random.Range(1, 5),
                    step = 0
                };
                data.cards[4] = new FairDataTO.CardTO {
                    heroId = HeroesManager.GetRandomItem().info.clientId,
                    skillId = UnityEngine.Random.Range(1, 5),
                    step = 0
                };
                data.cardStepGold = 2;
            }
            this.cards = new CardItem[data.cards.Length];
            for (int j = 0; j < this.cards.Length; j++)
            {
                // The same cardStepGold value is passed as both the starting price and the step.
                this.cards[j] = new CardItem(data.cards[j], data.cardStepGold, data.cardStepGold);
            }
        }

        public void Buy(CardItem card, int count)
        {
            // Buying count cards moves the step forward, so the next GetPrice starts higher.
            card.stepIndex += count;
        }

        CardItem[] IProfileShop.GetCards() =>
            this.cards;

        ProfileShop.GoldItem[] IProfileShop.GetGoldItems() =>
            this.goldItems;

        ProfileShop.ChestItem[] IProfileShop.GetChestItems() =>
            this.chestItems;

        public abstract class ItemBase
        {
            public long id;
            public int clientId;
            public int price;

            public ItemBase(FairDataTO.ItemTO data)
            {
                this.id = data.id;
                this.clientId = data.clientId;
                this.price = data.price;
            }
        }

        public class GoldItem : ItemBase
        {
            public int gold;

            public GoldItem(FairDataTO.ItemTO data) : base(data)
            {
                this.gold = data.gold;
            }
        }

        public class ChestItem : ItemBase
        {
            public int chestId;

            public ChestItem(FairDataTO.ItemTO data) : base(data)
            {
                this.chestId = data.chestId;
            }
        }

        public class CardItem
        {
            public long id;
            public int heroId;
            public int skillId;
            public int stepIndex;
            public int cardPriceStart;
            public int cardPriceStep;

            public CardItem(FairDataTO.CardTO data, int cardPriceStart, int cardPriceStep)
            {
                this.id = data.id;
                this.heroId = data.heroId;
                this.skillId = data.skillId;
                this.stepIndex = data.step;
                this.cardPriceStart = cardPriceStart;
                this.cardPriceStep = cardPriceStep;
            }

            /// <summary>
            /// Sums the prices of the next count cards step by step. With stepIndex 2, count 3 and
            /// cardPriceStep 2, it is (2*3 + 3*4/2) * 2 = (6 + 6) * 2 = 24, the same as (3 + 4 + 5)
            /// * 2.
            /// </summary>
            public int GetPrice(int count) =>
                (((this.stepIndex * count) + ((count * (count + 1)) / 2)) * this.cardPriceStep);

            public int GetPrice() =>
                this.GetPrice(1);
        }
    }
}
