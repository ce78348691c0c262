/*
 * Hands out one media detector and one license manager, each created on first request and reused
 * by every later call. WPFHost.Init installs an instance of this class as the Router's external
 * function manager.
 */
using Ellemex.Vision.Utilities.ExternalFunction;
using Ellemex.NBase;

//impl of external function manager
internal class CExternalFunctionManager : IExternalFunctionManager
{
    private IMediaDetector _mediaDetector; //the media detector 
    private ILicenseManager _licenseManager; //the license munager

    public CExternalFunctionManager()
    {
        
        _mediaDetector = null;
        _licenseManager = null;
    }
  
    public virtual IMediaDetector GetMediaDetector()
    {
        // Lazy creation is not synchronized, so concurrent first calls could each build an
        // instance.
        if (_mediaDetector == null)   
        {
            _mediaDetector = new CMediaDetector();
        }
        return _mediaDetector;
    }

    public virtual ILicenseManager GetLicenseManager()
    {
        if (_licenseManager == null)
        {
            _licenseManager = new CExternalLicenseManager();
        }
        return _licenseManager;
    }
}
