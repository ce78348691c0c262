/*
 * Runs three one-time phases over a hierarchy of initializers: dictionary merge, startup and exit.
 * Each phase visits every parent before running the instance's own hook, and parents are Lazy, so
 * a parent object is created when a phase first touches it. A flag is set only after the hook
 * returns, so a throwing hook leaves the phase unmarked and a later call runs it again. Parents
 * deriving from this class skip phases they already finished.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Base class for IEllemexWpfInitializer. Designed so implementation
    /// has to only override Parents and, if needed, OnMergeGlobalDictionaries(), OnStartupImpl() and OnExitImpl().
    /// </summary>
    public abstract class EllemexWpfInitializerBase : IEllemexWpfInitializer
    {
        /// <summary>
        /// Read again on each phase call; null means there are no parents.
        /// </summary>
        protected abstract IEnumerable<Lazy<IEllemexWpfInitializer>> Parents { get; }
        protected virtual void OnMergeGlobalDictionaries(){}
        protected virtual void OnStartupImpl() { }
        protected virtual void OnExitImpl() { }

        private bool areDictionariesMerged;
        private bool isStarted;
        private bool isExited;


        public void MergeGlobalDictionaries()
        {
            if (areDictionariesMerged) return;
            if (Parents != null)
            {
                foreach (var p in Parents)
                {
                    p.Value.MergeGlobalDictionaries();
                }
            }
            OnMergeGlobalDictionaries();
            areDictionariesMerged = true;
        }

        public void OnStartup()
        {
            if (isStarted) return;
            if (Parents != null)
            {
                foreach (var p in Parents)
                {
                    p.Value.OnStartup();
                }
            }
            OnStartupImpl();
            isStarted = true;
        }

        public void OnExit()
        {
            if (isExited) return;
            if (Parents != null)
            {
                foreach (var p in Parents)
                {
                    p.Value.OnExit();
                }
            }
            OnExitImpl();
            isExited = true;
        }


    }
}
