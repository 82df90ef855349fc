// Stand-in for the Ink runtime, written for this project (not the real runtime). It reads the
// plainest ink-like source and offers only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace Ink.Runtime
{
    /// <summary>
    /// A dialog read from ink-like source:
    /// "=== knot ===" starts a knot; a plain line is one Continue() result; "* text -> knot"
    /// (once-only) and "+ text -> knot" (sticky) are choices; "-> knot" on its own line diverts;
    /// "-> END" (or "-> DONE") ends. Lines before the first knot are the top of the story.
    /// Blank lines and lines starting with "//" are skipped. Everything else in a line is kept.
    /// </summary>
    public class Story
    {
        internal enum Kind { Text, Divert, Choice }

        internal class Line
        {
            public Kind kind;
            public string text;
            public string target;
            public bool once;
            public string id;
        }

        private readonly Dictionary<string, List<Line>> knots = new Dictionary<string, List<Line>>();
        private readonly List<Choice> choices = new List<Choice>();

        public StoryState state { get; }

        public Story(string source)
        {
            string knot = string.Empty;
            knots[knot] = new List<Line>();
            int choiceNo = 0;
            foreach (string raw in (source ?? string.Empty).Split('\n'))
            {
                string t = raw.Trim();
                if (t.Length == 0 || t.StartsWith("//"))
                {
                    continue;
                }
                if (t.StartsWith("=="))
                {
                    knot = t.Trim('=', ' ', '\t');
                    if (knot.Length == 0 || knots.ContainsKey(knot))
                    {
                        throw new StoryException("Empty or duplicate knot name: " + t);
                    }
                    knots[knot] = new List<Line>();
                    choiceNo = 0;
                }
                else if (t[0] == '*' || t[0] == '+')
                {
                    // A choice with no "-> knot" ends the story when chosen.
                    string rest = t.Substring(1).Trim();
                    int arrow = rest.LastIndexOf("->", StringComparison.Ordinal);
                    Line line = new Line { kind = Kind.Choice, once = t[0] == '*', id = knot + "." + choiceNo++ };
                    line.text = arrow < 0 ? rest : rest.Substring(0, arrow).Trim();
                    line.target = arrow < 0 ? "END" : rest.Substring(arrow + 2).Trim();
                    knots[knot].Add(line);
                }
                else if (t.StartsWith("->"))
                {
                    knots[knot].Add(new Line { kind = Kind.Divert, target = t.Substring(2).Trim() });
                }
                else
                {
                    knots[knot].Add(new Line { kind = Kind.Text, text = t });
                }
            }
            state = new StoryState(this);
            Settle();
        }

        /// <summary>True while a text line is next (diverts already followed).</summary>
        public bool canContinue
        {
            get { return Current() is Line line && line.kind == Kind.Text; }
        }

        /// <summary>
        /// The choices offered where the flow stopped: the run of choice lines it reached, less
        /// the once-only ones already chosen. Index is the position in this list.
        /// </summary>
        public List<Choice> currentChoices
        {
            get { return choices; }
        }

        /// <summary>Returns the next text line, ending in "\n", and moves past it.</summary>
        public string Continue()
        {
            if (!canContinue)
            {
                throw new StoryException("Can't continue: no more content here (check canContinue first).");
            }
            string text = Current().text;
            state.line++;
            Settle();
            return text + "\n";
        }

        public void ChooseChoiceIndex(int choiceIdx)
        {
            if (choiceIdx < 0 || choiceIdx >= choices.Count)
            {
                throw new StoryException("Choice out of range: " + choiceIdx + " (" + choices.Count + " choices)");
            }
            Choice choice = choices[choiceIdx];
            if (choice.once)
            {
                state.usedChoices.Add(choice.id);
            }
            Enter(choice.targetPath);
            Settle();
        }

        /// <summary>Jumps to the start of the named knot. Throws StoryException if there is none.</summary>
        public void ChoosePathString(string path)
        {
            Enter(path);
            Settle();
        }

        private Line Current()
        {
            if (state.knot == null || !knots.TryGetValue(state.knot, out List<Line> lines) || state.line >= lines.Count)
            {
                return null;
            }
            return lines[state.line];
        }

        private void Enter(string target)
        {
            target = (target ?? string.Empty).Trim();
            if (target == "END" || target == "DONE")
            {
                state.knot = null;
                state.line = 0;
                return;
            }
            if (target.Length == 0 || !knots.ContainsKey(target))
            {
                throw new StoryException("Path not found: '" + target + "'");
            }
            state.knot = target;
            state.line = 0;
        }

        /// <summary>
        /// Follows diverts until a text line, a run of choices or the end is reached, and fills
        /// currentChoices when the flow stopped at choices.
        /// </summary>
        internal void Settle()
        {
            choices.Clear();
            Line line = Current();
            for (int guard = 0; line != null && line.kind == Kind.Divert; guard++)
            {
                if (guard > 1000)
                {
                    throw new StoryException("Diverts loop without content at '" + state.knot + "'");
                }
                Enter(line.target);
                line = Current();
            }
            if (line == null)
            {
                // Ran out of content (end of a knot, or an unknown saved knot): the story ends.
                state.knot = null;
                state.line = 0;
                return;
            }
            if (line.kind != Kind.Choice)
            {
                return;
            }
            List<Line> lines = knots[state.knot];
            for (int i = state.line; i < lines.Count && lines[i].kind == Kind.Choice; i++)
            {
                Line c = lines[i];
                if (c.once && state.usedChoices.Contains(c.id))
                {
                    continue;
                }
                choices.Add(new Choice { text = c.text, index = choices.Count, targetPath = c.target, once = c.once, id = c.id });
            }
        }
    }

    public class StoryException : Exception
    {
        public StoryException(string message) : base(message)
        {
        }
    }
}
