// Stand-in for I2 Localization's I2.Loc.ScriptLocalization (no language data ships, so a term's text is the term).
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0)
        {
            return Term;
        }
    }
}
