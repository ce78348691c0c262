// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexProductId: the ids of the suite's products that the parts name.

namespace Ellemex.License
{
    public enum EllemexProductId
    {
        MoviewizardDvdMoviebox,
        MoviewizardBlurayMoviebox,
        MoViewizard,
        MoviewizardBluray,
        Platinum,
        eBlueUltra,
        eBlueUltraTrial,
        eBlueEx,
        eBlueExTrial,
        eBlueExBox,
        eBlueExBoxTrial,
        eBluePlayerTrial,
        eBlueCreativePack,
        eBlueCreativePackTrial,
        eBlueBDModja,
        eBlueBDModjaTrial,
        eFontCollection,
        eFontCollectionTrial,
        eEllemexVision,
        eEllemexVisionTrial,
    }
}
