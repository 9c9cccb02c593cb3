/*
 * Holds the player's things and the slots they are placed into, built from a ThingsTO. Things are
 * kept in the order they were added, so GetLast returns the newest one. Slots link a slot id to a
 * thing id, and PutThingIntoSlot updates an existing slot or creates one. Each ProfileThing builds
 * its typed data object from JSON, using type names taken from ThingsManager.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.Database;
    using BRINOLIO.Database.Things;
    using BRINOLIO.ServerApi;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class ProfileThings
    {
        public long lastMs;
        public string imagePath;
        public List<ProfileThing> things;
        public List<ProfileThingSlot> slots;

        public ProfileThings(ThingsTO data)
        {
            if (data == null)
            {
                // With no server data, both lists are empty and lastMs and imagePath keep their
                // default values.
                this.things = new List<ProfileThing>();
                this.slots = new List<ProfileThingSlot>();
            }
            else
            {
                this.lastMs = data.lastMs;
                this.imagePath = LocalizationSystem.Get("Trophies|Settings|ImagePath");
                this.things = new List<ProfileThing>();
                if (data.things != null)
                {
                    for (int i = 0; i < data.things.Length; i++)
                    {
                        this.Add(data.things[i]);
                    }
                }
                this.slots = new List<ProfileThingSlot>();
                if (data.slots != null)
                {
                    for (int j = 0; j < data.slots.Length; j++)
                    {
                        this.slots.Add(new ProfileThingSlot(data.slots[j]));
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there are no things.
        /// </summary>
        public ProfileThing GetLast() =>
            this.things.LastOrDefault<ProfileThing>();

        public void Add(ThingTO thing)
        {
            this.things.Add(new ProfileThing(thing));
        }

        /// <summary>
        /// Matches by thing id, so any slot holding this thing counts.
        /// </summary>
        public bool IsContainsInSlot(ProfileThing thing)
        {
            for (int i = 0; i < this.slots.Count; i++)
            {
                if (this.slots[i].thingId == thing.id)
                {
                    return true;
                }
            }
            return false;
        }

        public void PutThingIntoSlot(int slotId, ProfileThing thing)
        {
            // An existing slot is reassigned to the thing, and an unknown slot id gets a new slot
            // entry.
            ProfileThingSlot slotById = this.GetSlotById(slotId);
            if (slotById != null)
            {
                slotById.thingId = thing.id;
            }
            else
            {
                ThingSlotTO item = new ThingSlotTO {
                    slotId = slotId,
                    objId = thing.id
                };
                this.slots.Add(new ProfileThingSlot(item));
            }
        }

        public ProfileThingSlot GetSlotById(int id)
        {
            for (int i = 0; i < this.slots.Count; i++)
            {
                if (this.slots[i].id == id)
                {
                    return this.slots[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search that returns null when no thing has this id.
        /// </summary>
        public ProfileThing GetById(long id)
        {
            for (int i = 0; i < this.things.Count; i++)
            {
                if (this.things[i].id == id)
                {
                    return this.things[i];
                }
            }
            return null;
        }

        public ProfileThing GetByIndex(int index) =>
            this.things[index];

        public int Count() =>
            this.things.Count;

        [Serializable]
        public class ProfileThingSlot
        {
            public int id;
            public long thingId;

            public ProfileThingSlot(ThingSlotTO data)
            {
                this.id = data.slotId;
                this.thingId = data.objId;
            }
        }

        [Serializable]
        public class ProfileThing
        {
            public long id;
            public string type;
            public long ms;
            public LocalizationKey caption;
            public LocalizationKey description;
            public int icon;
            public ThingDataBase data;
            public ThingInfo info;

            public ProfileThing(ThingTO data)
            {
                this.id = data.id;
                this.type = data.type;
                this.ms = data.ms;
                // The info for this type is dereferenced below to read its type names, so a type
                // ThingsManager does not know would throw there.
                this.info = ThingsManager.GetInfoByType(this.type);
                this.caption = new LocalizationKey(data.caption);
                this.description = new LocalizationKey(data.description);
                this.icon = data.icon;
                Type type = Type.GetType(this.info.classTypeTO);
                Type type2 = Type.GetType(this.info.classType);
                // The raw JSON is first read into the type named by classTypeTO, and that object
                // is passed to the constructor of the type named by classType. If the result is
                // not a ThingDataBase, data is null.
                this.data = Activator.CreateInstance(type2, new object[] { JSON.Deserialize(data.data, type) }) as ThingDataBase;
            }
        }
    }
}
