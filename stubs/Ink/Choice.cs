// Stand-in for the Ink runtime, written for this project (not the real runtime).
namespace Ink.Runtime
{
    /// <summary>One choice offered by Story.currentChoices.</summary>
    public class Choice
    {
        /// <summary>The choice line's text between "*"/"+" and "->", trimmed, markup kept.</summary>
        public string text { get; internal set; }

        /// <summary>Position in currentChoices; pass it to Story.ChooseChoiceIndex.</summary>
        public int index { get; internal set; }

        internal string targetPath;
        internal bool once;
        internal string id;
    }
}
