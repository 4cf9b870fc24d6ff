/*
 * Parses a leaderboard reply once, in the constructor, into items holding position, player tag and
 * score, in the reply's order. GetEntries hands back that same list on every call.
 */
using System.Collections.Generic;
using LitJson;

namespace LanreTro
{
    /// <summary>
    /// The entries of a leaderboard reply's body, in the order the platform gave them.
    /// </summary>
    public class LeaderboardData
    {
        List<LeaderboardDataItem> entries = new List<LeaderboardDataItem>();

        public LeaderboardData(string response)
        {
            foreach (JsonData item in JsonMapper.ToObject(response)["body"])
            {
                // Position and score go through ToString and then int.Parse, so they may arrive as
                // JSON numbers or numeric strings; any other value throws.
                entries.Add(new LeaderboardDataItem
                {
                    position = int.Parse(item["position"].ToString()),
                    userPlayTag = (string)item["userPlayTag"],
                    score = int.Parse(item["score"].ToString())
                });
            }
        }

        public List<LeaderboardDataItem> GetEntries()
        {
            // The field itself is returned, so a caller's changes to the list show in later calls.
            return entries;
        }
    }

    public class LeaderboardDataItem
    {
        public int position;
        public string userPlayTag;
        public int score;
    }
}
