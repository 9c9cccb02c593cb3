/*
 * Admin-only console commands, aliased as th, that add things to the local profile. Each command
 * builds a new ThingTO with a caption, description, data, id, icon and type. It then passes the
 * thing to AddThing on the editable local profile of the active social platform. The overloads
 * differ only in which fields come from arguments and which are fixed strings. AddTest repeats the
 * same steps with generated values.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows;
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("th")]
    [AccessLevel(AccessGroup.Admin)]
    public class Things : SubModuleBase
    {
        [Executable]
        [Help("Adds season with caption and description")]
        public string AddSeason(int id, int place, int icon, string caption, string description)
        {
            var thing = new ThingTO();
            thing.caption = caption;
            thing.description = description;
            // The data is JSON built by string concatenation. For example, place 3 gives
            // {"p":3,"r":5324,"li":2}.
            thing.data = "{\"p\":" + place + ",\"r\":5324,\"li\":2}";
            thing.id = id;
            thing.icon = icon;
            thing.type = "season";
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Adds season")]
        public string AddSeason(int id, int place, int icon)
        {
            var thing = new ThingTO();
            // Without caption and description arguments, this overload uses the fixed Season1
            // caption and description strings.
            thing.caption = "Trophies|Season1|Caption";
            thing.description = "Trophies|Season1|Description";
            thing.data = "{\"p\":" + place + ",\"r\":5324,\"li\":2}";
            thing.id = id;
            thing.icon = icon;
            thing.type = "season";
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Add custom thing")]
        public string Add(string type, int id, int icon, string data)
        {
            var thing = new ThingTO();
            thing.caption = "Trophies|Season1|Caption";
            thing.description = "Trophies|Season1|Description";
            // The data string is stored exactly as given, so the caller must supply whatever
            // format the given type expects.
            thing.data = data;
            thing.id = id;
            thing.icon = icon;
            thing.type = type;
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Add custom thing")]
        public string Add(string type, int id, int icon, string data, string caption, string description)
        {
            // This overload sets every field of the thing from its arguments.
            var thing = new ThingTO();
            thing.caption = caption;
            thing.description = description;
            thing.data = data;
            thing.id = id;
            thing.icon = icon;
            thing.type = type;
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Add streamer thing")]
        public string AddStreamer(int id)
        {
            var thing = new ThingTO();
            thing.caption = "Trophies|Streamer|Caption";
            thing.description = "Trophies|Streamer|Description";
            thing.data = "{\"u\":\"https://www.youtube.com/channel/UC0000000000000000000000\", \"b\":\"Trophies|Streamer|Youtube\"}";
            thing.id = id;
            // The icon and data are fixed, and only the id comes from the argument.
            thing.icon = 200;
            thing.type = "streamer";
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Add esl thing")]
        public string AddESL(int id, int place)
        {
            var thing = new ThingTO();
            thing.caption = "Trophies|ESL1|Caption";
            thing.description = "Trophies|ESL1|Description";
            // ESL things carry empty data and use the type custom1.
            thing.data = string.Empty;
            thing.id = id;
            // The icon is offset by place, so place 1 gives icon 100 and place 3 gives icon 102.
            thing.icon = 100 + place - 1;
            thing.type = "custom1";
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.AddThing(thing);
            return string.Empty;
        }

        [Executable]
        [Help("Add test things")]
        public string AddTest(int count)
        {
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            // A count of zero or less adds nothing; otherwise ids run from 1 to count.
            for (int i = 0; i < count; ++i)
            {
                var thing = new ThingTO();
                thing.caption = "Trophies|Season1|Caption";
                thing.description = "Trophies|Season1|Description";
                // UnityEngine.Random.Range with integer arguments excludes the upper bound, so
                // place ranges from 1 to 999 and icon ranges from 1 to 6.
                thing.data = "{\"p\":" + UnityEngine.Random.Range(1, 1000) + ",\"r\":5324,\"li\":2}";
                thing.id = i + 1;
                thing.icon = UnityEngine.Random.Range(1, 7);
                thing.type = "season";
                profile.AddThing(thing);
            }
            return string.Empty;
        }
    }
}
