// Stands in for the game-memory reader library (Sharlayan): its reading entry points. The game isn't here: the
// player's details are read from the file named by the environment variable RENVONO_PLAYER_FILE, one
// "Property=Value" line each, named as CurrentPlayer's properties (Job by its name, e.g. "Job=CPT").
using System;
using System.IO;
using System.Reflection;
using Sharlayan.Core;
using Sharlayan.Models.ReadResults;

namespace Sharlayan
{
    /// <summary>
    /// Reads the game's data.
    /// </summary>
    public static class Reader
    {
        /// <summary>
        /// Environment variable naming the player file.
        /// </summary>
        public const string ENV_PLAYER_FILE = "RENVONO_PLAYER_FILE";

        /// <summary>
        /// True while the player's details can be read (the player file is there).
        /// </summary>
        public static bool CanGetPlayerInfo()
        {
            string path = Environment.GetEnvironmentVariable(ENV_PLAYER_FILE);
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// The player's details; lines naming no property are skipped.
        /// </summary>
        public static CurrentPlayerResult GetCurrentPlayer()
        {
            CurrentPlayer player = new CurrentPlayer();
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable(ENV_PLAYER_FILE)))
            {
                int eq = line.IndexOf('=');
                PropertyInfo property = eq < 0 ? null : typeof(CurrentPlayer).GetProperty(line.Substring(0, eq).Trim());
                if (property == null)
                {
                    continue;
                }
                string value = line.Substring(eq + 1).Trim();
                property.SetValue(player, property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, value)
                    : Convert.ChangeType(value, property.PropertyType));
            }
            return new CurrentPlayerResult() { CurrentPlayer = player };
        }
    }
}
