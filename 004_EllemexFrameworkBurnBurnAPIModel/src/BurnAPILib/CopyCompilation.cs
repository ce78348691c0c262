// Stands in for the native burn engine's interop (BurnAPILib): the copy compilation. The engine
// creates it by its class ID, which no class here answers, so disc copies stay unavailable.
namespace BurnAPILib
{
    public interface CopyCompilation : ICopyCompilation
    {
    }
}
