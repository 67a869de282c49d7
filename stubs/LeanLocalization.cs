// Stand-in for the Lean Localization asset (Lean.Localization, not served by any registry): the languages of
// phrases, which the scene's phrase objects fill, and the current one.
using System.Collections.Generic;

namespace Lean.Localization
{
    public class LeanLocalization
    {
        public static string CurrentLanguage = "English";
        public static readonly Dictionary<string, Dictionary<string, string>> Languages = new Dictionary<string, Dictionary<string, string>>();

        public static string GetTranslationText(string name)
        {
            return Languages.TryGetValue(CurrentLanguage, out var phrases) && phrases.TryGetValue(name, out var text) ? text : null;
        }
    }
}
