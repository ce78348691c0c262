/*
 * Passes update queries and the update call to the calling thread's pooled plugin instance without
 * selecting a community provider first.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using MITETOR.WebCommunity.Core.Interfaces;

    /// <summary>
    /// Encapsulate manual update tasks exposed in the MITETOR Web API.
    /// </summary>
    public class WebUpdateManager : IWebUpdateManager
    {
        private IWebInstancePool WebInstancePool { get; set; }

        public WebUpdateManager(IWebInstancePool webInstancePool)
        {
            this.WebInstancePool = webInstancePool;
        }

        public bool IsUpdateAvailable
        {
            get
            {
                try
                {
                    return this.WebInstancePool.MITETORWebUpdate.IsUpdateAvailable();
                }
                catch (Exception)
                {                    
                    // Any exception, not only a plugin failure, reads as no update available;
                    // IsUpdateRequired treats failures the same way.
                    return false;
                }
            }
        }

        public bool IsUpdateRequired
        {
            get
            {
                try
                {
                    return this.WebInstancePool.MITETORWebUpdate.IsUpdateRequired();
                }
                catch (Exception)
                { 
                    return false;
                }
            }
        }

        public void Update()
        {
            try
            {
                // Every exception from Update is swallowed, and the method returns normally.
                this.WebInstancePool.MITETORWebUpdate.Update();
            }
            catch (Exception)
            { }
        }
    }
}
