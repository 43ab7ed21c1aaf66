/*
 * The scenes' asset data, read from data/*.json: the BasicTextObj and ItemTextObj text tables and
 * Q_Manager's answer lists, in the shape of the game's own classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Host
{
    static class GameData
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static T Read<T>(string file)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)), options);
        }

        public static BasicTextObj BasicText() { return Read<BasicTextObj>("BasicText.json"); }
        public static ItemTextObj ItemText() { return Read<ItemTextObj>("ItemText.json"); }
        public static List<Answers> AnswersList() { return Read<List<Answers>>("Answers.json"); }
    }
}
