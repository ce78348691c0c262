// Stands in for the native burn engine's interop (BurnAPILib): the audio compilation. The engine
// creates it by its class ID, which no class here answers, so audio compilations stay unavailable.
namespace BurnAPILib
{
    public interface AudioCompilation : ICompilation
    {
    }
}
