// Stand-in for the native movie wizard engine's COM interop (EllemexMovieWizard), which loads movie-wizard
// templates. The engine is native and not installed here; the callers get its objects from the host,
// so only the interfaces they call are declared.
// INeMovieWizard: the movie wizard; LoadTemplate loads a template file into it.
namespace EllemexMovieWizard
{
    public interface INeMovieWizard
    {
        INeMWTemplate LoadTemplate(string templateFile);
    }
}
