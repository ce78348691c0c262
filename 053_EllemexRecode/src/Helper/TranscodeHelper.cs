/*
 * Wraps calls into the NMT transcoder library to list supported hardware acceleration modes,
 * create transcoder profiles by type or from XML, and walk trees of item configurators. It also
 * points a transcoder's source and target at files or folders through configurators fetched by
 * identifier string. The acceleration and generic profile helpers swallow errors and return an
 * empty or partial list or null. CreateProfile and SetTargetFolder let failures reach the caller.
 */
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Toolkit.Devices;
using NMCoFoundationLib;
using NMTTranscoderLib;
using System;
using System.Collections.Generic;

namespace Ellemex.Recode.Helper
{
    public static class TranscodeHelper
    {
        public static IEnumerable<CommonContracts.Encoding.HardwareAccelerationMode> CreateAccelerationEnumerator()
        {
            List<CommonContracts.Encoding.HardwareAccelerationMode> acceleratorList =
                new List<CommonContracts.Encoding.HardwareAccelerationMode>();
            // Any exception ends the scan but keeps the modes already added, so the result can be
            // partial or empty rather than an error.
            try
            {
                NMHardwareAccelerationEnumerator accEnumerator = new NMHardwareAccelerationEnumeratorClass();
                if (null != accEnumerator)
                {
                    #region CurrentCode
                    for (int i = 0; i < accEnumerator.Count; i++)
                    {
                        string name = accEnumerator.get_TypeByIndex(i);
                        if (accEnumerator.get_IsSupported(name))
                        {
                            // Each supported type name is matched exactly against the identifier
                            // string of the ATI, Nvidia and Intel modes; other names are dropped,
                            // and the list follows the enumerator's index order.
                            if (name == CommonContracts.Encoding.HardwareAccelerationMode.ATI.ToEllemexGuid())
                            {
                                acceleratorList.Add(CommonContracts.Encoding.HardwareAccelerationMode.ATI);
                            }
                            else if (name == CommonContracts.Encoding.HardwareAccelerationMode.Nvidia.ToEllemexGuid())
                            {
                                acceleratorList.Add(CommonContracts.Encoding.HardwareAccelerationMode.Nvidia);
                            }
                            else if (name == CommonContracts.Encoding.HardwareAccelerationMode.Intel.ToEllemexGuid())
                            {
                                acceleratorList.Add(CommonContracts.Encoding.HardwareAccelerationMode.Intel);
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception)
            { 
                
            }

            return acceleratorList;
        }

        public static INMTranscoderProfileGeneric CreateProfileNG(string type)
        {
            // Returns null when the factory cannot be created or rejects the type, so callers must
            // check for null.
            try
            {
                NMProfileFactoryGeneric factoryNG = new NMProfileFactoryGenericClass();
                return factoryNG.CreateProfileByType(type);
            }
            catch (Exception)
            {
                
            }
            return null;
        }

        public static INMTranscoderProfileGeneric CreateProfileFromXml(string xmlData)
        {
            // Same null-on-failure contract as CreateProfileNG, with the profile built from XML
            // text instead of a type name.
            try
            {
                NMProfileFactoryGeneric factoryNG = new NMProfileFactoryGenericClass();
                return factoryNG.CreateProfileByXml(xmlData);
            }
            catch (Exception)
            { 

            }
            return null;
        }


        public static INMTranscoderProfile CreateProfile(string type)
        {
            // There is no try block here, so failures from the factory propagate; the second
            // argument to CreateProfile is passed as null.
            NMTranscoderProfileFactoryClass factory = new NMTranscoderProfileFactoryClass();
            return factory.CreateProfile(type,null);
        }

        /// <summary>
        /// Walks from the root item configurator to the child at the given position, looking it up
        /// by its id, and returns that child's options.
        /// </summary>
        private static INMTranscoderOptions GetOptions(this INMTranscoder transcoder, int index)
        {
            var rootConfigurator = transcoder.GetRootItemConfigurator();
            int count = rootConfigurator.GetChildItemCount();

            if (index > count)
            {
                throw new System.Exception("shit");
            }

            string id = rootConfigurator.GetChildItemId(index);
            var childConfigurator = rootConfigurator.GetChildItemConfigurator(id);
            var options = childConfigurator.GetItemOptions();

            return options;
        }

        public static void AddSourceFile(this INMTranscoder transcoder, string path)
        {
            // A null transcoder is ignored silently here and in SetSourcePath, whereas
            // SetTargetFolder throws ArgumentNullException.
            if (null != transcoder)
            {
                INMTranscoderSource transcoderSource = transcoder.GetTranscoderSource();
                INMTranscoderConfiguratorSourceFilesList sourceFilesList = transcoderSource.GetSourceConfigurator("NMT.Configurator.Source.FilesList..{AC731C3E-B4CB-4369-9966-84BC8EA84F77}") as INMTranscoderConfiguratorSourceFilesList;
                sourceFilesList.AddFile(-1, path);
            }
        }

        public static void SetTargetFolder(this INMTranscoder transcoder, string folder)
        {
            if (transcoder == null)
                throw new ArgumentNullException("transcoder");

            INMTranscoderTarget transcoderTarget = transcoder.GetTranscoderTarget();
            INMTranscoderConfiguratorFolderPath path = transcoderTarget.GetTargetConfigurator("NMT.Configurator.FolderPath..{89A43AF7-51A1-48a3-B6FE-A144745657D5}") as INMTranscoderConfiguratorFolderPath;

            path.SetPath(folder);
        }

        public static void SetSourcePath(this INMTranscoder transcoder, string folder)
        {
            if (null != transcoder)
            {
                INMTranscoderSource transcoderSource = transcoder.GetTranscoderSource();
                INMTranscoderConfiguratorFolderPath path = transcoderSource.GetSourceConfigurator("NMT.Configurator.FolderPath..{89A43AF7-51A1-48a3-B6FE-A144745657D5}") as INMTranscoderConfiguratorFolderPath;

                path.SetPath(folder);
            }
        }

        public static void SetPath(this INMTranscoderSource transcoderSource, string folder)
        {
            INMTranscoderConfiguratorFolderPath path = transcoderSource.GetSourceConfigurator("NMT.Configurator.FolderPath..{89A43AF7-51A1-48a3-B6FE-A144745657D5}") as INMTranscoderConfiguratorFolderPath;
            // The set is skipped when the source returns no folder-path configurator for this
            // identifier.
            if (null != path)
            {
                path.SetPath(folder);
            }
        }

        /// <summary>
        /// Lazily yields the whole subtree in depth-first pre-order, each child before its own
        /// descendants. Example: a root with children A, which has child A1, and B yields A, A1, B.
        /// A null item gives an empty sequence, and a null child is skipped together with
        /// everything below it.
        /// </summary>
        public static IEnumerable<INMTranscoderItemConfigurator> Descendants(this INMTranscoderItemConfigurator item)
        {
            if (null != item)
            {
                int count = item.GetChildItemCount();
                for (int i = 0; i < count; ++i)
                {
                    INMTranscoderItemConfigurator child = item.GetChildItemConfigurator(item.GetChildItemId(i));
                    if (null != child)
                    {
                        yield return child;
                        foreach (INMTranscoderItemConfigurator c in child.Descendants())
                        {
                            yield return c;
                        }
                    }
                }
            }
        }
    }
}
