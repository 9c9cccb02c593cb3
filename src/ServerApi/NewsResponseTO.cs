/*
 * Carries an array of news items. Each item has header, date and text strings, image settings,
 * localization include and exclude lists, and tab and map indices.
 */
namespace BRINOLIO.ServerApi
{
    public class NewsResponseItemTO : ModelTO
    {
        /// <summary>
        /// The three index fields default to -1 rather than 0, so an item that never assigns them
        /// can be told apart from one pointing at index 0.
        /// </summary>
        public int openTabIndex = -1;
        public int openSubTabIndex = -1;
        public int campaignCenterToMapId = -1;
        public string[] includeLocalizations;
        public string[] excludeLocalizations;
        public int seenIndex;
        public bool imageWebRequest;
        public string imagePath;
        public string header;
        public string date;
        public string text;
        public string buttonTab;
        public string buttonMore;
        public string showMoreLink;
        public bool bakerVoting;
    }

    public class NewsResponseTO : ModelTO
    {
        public NewsResponseItemTO[] items;
    }
}
