// Stand-in for the Ink runtime, written for this project (not the real runtime).
using System.Collections.Generic;
using System.Text.Json;

namespace Ink.Runtime
{
    /// <summary>
    /// Where a story is and what it has used: the current knot and line, and which once-only
    /// choices were chosen (as "knot.n", n counting the knot's choice lines from 0).
    /// </summary>
    public class StoryState
    {
        private class Data
        {
            public string knot { get; set; }
            public int line { get; set; }
            public List<string> usedChoices { get; set; }
        }

        private readonly Story story;
        internal string knot = string.Empty;
        internal int line;
        internal HashSet<string> usedChoices = new HashSet<string>();

        internal StoryState(Story story)
        {
            this.story = story;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(new Data
            {
                knot = knot,
                line = line,
                usedChoices = new List<string>(usedChoices)
            });
        }

        public void LoadJson(string json)
        {
            Data data = JsonSerializer.Deserialize<Data>(json);
            knot = data.knot;
            line = data.line;
            usedChoices = new HashSet<string>(data.usedChoices ?? new List<string>());
            story.Settle();
        }
    }
}
