// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.Detectors namespace (src only imports it; nothing is detected here).
namespace CodeStage.AntiCheat.Detectors
{
    public class ObscuredCheatingDetector
    {
    }
}
