/*
 * Plain data types for command-line parsing: the parse result for one switch, a switch definition
 * with its ID string and post-string flag, and a set of allowed sub-characters.
 */
using System.Collections;
namespace SevenZip.CommandLineParser
{
    public class SwitchResult
    {
        public bool ThereIs;
        public bool WithMinus;
        public ArrayList PostStrings = new ArrayList();
        public int PostCharIndex;
        public SwitchResult()
        {
            // A new result starts out as having found no switch.
            ThereIs = false;
        }
    }

    public class CommandForm
    {
        public string IDString = "";
        public bool PostStringMode = false;
        public CommandForm(string idString, bool postStringMode)
        {
            this.IDString = idString;
            this.PostStringMode = postStringMode;
        }
    }

    class CommandSubCharsSet
    {
        public string Chars = "";
        public bool EmptyAllowed = false;
    }
}
