/*
 * Adapts an external face SDK to the scanner's FaceRecognitionImpl contract. Initialize configures
 * the SDK with the output folders and thresholds. FindFacesFromPhotoes passes a photo path to the
 * SDK, collects faces from the per-face callbacks into a list, and raises one FaceDetected event.
 * IdentifyFaces maps each face guid to its identify-record file path and hands the path lists to
 * the SDK. It turns each SDK callback back into a FaceIdentified event through that same
 * path-to-face map. The other two methods do nothing unless initialization has succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using CognitecConnectorLib;

using Ellemex.Framework.Toolkit;
using Ellemex.Framework.MediaLibrary;


namespace Elnolin.Plugin.FaceScannerLib.FrSDKWrapper
{
    sealed class CognitecFaceRecognitionImpl :FaceRecognitionImpl
    {
        #region Private member

        /// <summary>
        /// Receives one callback per face the SDK finds and appends a Face to the list owned by
        /// FindFacesFromPhotoes.
        /// </summary>
        private class FaceDetectedFeedback : ICognitecFrSDKFaceDetectedCallback
        {
            private ICollection<Face> faceCollection;

            public FaceDetectedFeedback(ICollection<Face> faceCollection)
            {
                this.faceCollection = faceCollection;
            }

            #region ICognitecFrSDKFaceDetectedCallback Members

            public void OnFaceDetected(string bstrFaceName, double posX, double posY, int width, int height)
            {
                if (faceCollection == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(bstrFaceName))
                {
                    return;
                }

                FaceLocation faceLocation = new FaceLocation();
                // A non-positive width yields the shared Empty location instead of the reported
                // coordinates.
                if (width > 0)
                {
                    faceLocation.PosX = posX;
                    faceLocation.PosY = posY;
                    faceLocation.Width = width;
                    faceLocation.Height = height;
                }
                else
                {
                    faceLocation = FaceLocation.Empty;
                }

                Face face = new Face
                {
                    Guid = MediaLibrary.GetGuidFromPath(bstrFaceName),
                    Location = faceLocation
                };

                faceCollection.Add(face);
            }

            #endregion
        }

        /// <summary>
        /// Gives the SDK a name for each new face, built from the configured image and record
        /// folders.
        /// </summary>
        private class GetFaceNameCallback :ICognitecConnectorGetFaceNameCallback
        {
            private CognitecSettings settings;

            public GetFaceNameCallback(CognitecSettings settings)
            {
                this.settings = settings;
            }

            #region ICognitecConnectorGetFaceNameCallback Members

            public string GetFaceName()
            {
                return FaceScanner.GetFaceName(settings.FaceImageOutputDir, settings.FaceIdentifyRecordOutputDir);
            }
            #endregion
        }

        /// <summary>
        /// Maps each SDK identify result back to Face objects and reports it through the owning
        /// implementor.
        /// </summary>
        private class FaceIdentifiedFeedback : ICognitecFrSDKFaceIdentifiedCallback
        {
            private Func<bool> stopCallback;
            private CognitecFaceRecognitionImpl implementor;
            private IDictionary<string, Face> firPathToFaceDictionary;

            public FaceIdentifiedFeedback(CognitecFaceRecognitionImpl implementor, IDictionary<string, Face> dictionary, Func<bool> stopCallback)
            {
                this.stopCallback = stopCallback;
                this.implementor = implementor;
                this.firPathToFaceDictionary = dictionary;
            }

            #region ICognitecFrSDKFaceIdentifiedCallback Members

            public void OnFaceIdentified(string bstrOriginFace, string bstrBestMatchedFace, double matchedScore)
            {
                // A stop request asks the SDK to stop, but the current result is still reported.
                if (stopCallback.Invoke())
                {
                    implementor.sdkProvider.StopIdentifyFace();
                }

                if (string.IsNullOrEmpty(bstrOriginFace))
                {
                    System.Diagnostics.Trace.TraceError("The origni face parameter is invalid");
                    return;
                }

                // Results for paths not in the map are dropped without notice.
                if (firPathToFaceDictionary.ContainsKey(bstrOriginFace))
                {
                    Face recognizedFace = firPathToFaceDictionary[bstrOriginFace];

                    Face matedFace = null;
                    if (bstrBestMatchedFace != null
                        && firPathToFaceDictionary.ContainsKey(bstrBestMatchedFace))
                    {
                        matedFace = firPathToFaceDictionary[bstrBestMatchedFace];

                        // When the probe face is already stored and the match has an equal or
                        // higher key, the result is reported with no match and score 0. Example:
                        // probe key 5 with match key 7 is cleared, while match key 3 is kept, so
                        // only a match pointing to a lower key survives.
                        if (recognizedFace.FaceKey > 0
                            && matedFace.FaceKey >= recognizedFace.FaceKey)
                        {
                            //已识别过
                            matedFace = null;
                            matchedScore = 0;
                        }
                    }

                    implementor.ReportFaceIdentified(
                        new FaceIdentifiedEventArgs
                        {
                            RecognizedFace = recognizedFace,
                            MatchedFace = matedFace,
                            MatchedScore = matchedScore
                        });
                }
            }
            #endregion
        }

        #endregion

        const string FaceIdentifyExtension = "fir";

        private ICognitecFrSDK sdkProvider;
        private GetFaceNameCallback getFaceNameCallback;
        private DirectoryInfo faceImageDir;
        private DirectoryInfo firDir;

        /// <summary>
        /// Returns false and leaves the SDK null when setup fails with an IO-related or COM
        /// exception, and lets other exceptions propagate. The directory objects are created only
        /// after the SDK has initialized.
        /// </summary>
        internal override bool Initialize(FaceScannerSettings settings)
        {
            System.Diagnostics.Trace.TraceInformation("The minEyeDistance is " + settings.MinEyeDistance);

            bool result = false;

            try
            {
                CognitecSettings cognitecSettings = new CognitecSettingsClass
                {
                    MinEyeDistance = settings.MinEyeDistance,
                    MaxEyeDistance = settings.MaxEyeDistance,
                    FaceMatchScore = settings.FaceMatchScore,
                    FaceImageOutputDir = settings.FaceImageFolderPath,
                    FaceIdentifyRecordOutputDir = settings.FaceIdentifyFolderPath
                };

                sdkProvider = new CognitecFrSDKClass();

                getFaceNameCallback = new GetFaceNameCallback(cognitecSettings);

                sdkProvider.Initialize(cognitecSettings);

                faceImageDir = new DirectoryInfo(settings.FaceImageFolderPath);
                firDir = new DirectoryInfo(settings.FaceIdentifyFolderPath);

                // The result comes from the base implementation only when all the SDK setup above
                // succeeded.
                result = base.Initialize(settings);
            }
            catch (System.Exception e)
            {
                if (e.IsIORelatedException() || e.IsComException())
                {
                    sdkProvider = null;
                    result = false;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        internal override void FindFacesFromPhotoes(Photo photo, Func<bool> stopCallback)
        {
            // None of these early returns raises FaceDetected, so a caller waiting on that event
            // gets nothing for this photo.
            if (!IsInitialized())
            {
                //人脸识别组件尚未初始化，请检查相关的配置
                return;
            }

            if (faceImageDir == null || !faceImageDir.Exists)
            {
                //人脸剪裁图导出路径出错，请检查是否存在剪裁图导出路径
                return;
            }

            if (firDir == null || !firDir.Exists)
            {
                //fir文件导出路径出错，请检查是否存在fir文件导出路径
                return;
            }

            // Stop is checked only once, before the SDK call.
            if (stopCallback.Invoke())
            {
                sdkProvider.StopDetectFace();
                return;
            }

            IList<Face> list = new List<Face>();

            try
            {
                ICognitecFrSDKFaceDetectedCallback callBack = new FaceDetectedFeedback(list);

                sdkProvider.DetectFaceFromPhoto(photo.PhotoPath, getFaceNameCallback, callBack);

                // An empty list becomes null, so listeners see null both when no faces are found
                // and when detection fails.
                if (list != null && !list.Any())
                {
                    list = null;
                }
            }
            catch (AccessViolationException)
            {
                list = null;
            }
            catch (System.Exception e)
            {
                if (e.IsIORelatedException() || e.IsComException())
                {
                    list = null;
                }
                else
                {
                    throw;
                }
            }

            // Raised on every path that reaches the SDK call, including the caught failures.
            ReportFaceDetected(new FaceDetectedEventArgs
            {
                DetectedFaces = list,
                BasePhoto = photo
            });
        }

        internal override void IdentifyFaces(IEnumerable<Face> newFaces, Func<IEnumerable<Face>> getComparedFaces, Func<bool> stopCallback)
        {
            if (!IsInitialized())
            {
                return;
            }

            // Each new face guid must give a distinct path, because Dictionary.Add throws on a
            // duplicate key. The same holds within the compared faces.
            Dictionary<string, Face> firPathToFace = new Dictionary<string, Face>();
            List<string> firPathList = new List<string>();
            
            foreach (Face face in newFaces)
            {
                string firPath = GetFaceIdentifyFilePath(face.Guid);
                firPathList.Add(firPath);
                firPathToFace.Add(firPath, face);
            }

            ICognitecFrSDKFaceIdentifiedCallback callback = new FaceIdentifiedFeedback(this, firPathToFace, stopCallback);

            List<string> comparedFirPathList = null;
            IEnumerable<Face> comparedFaces = getComparedFaces.Invoke();
            if (comparedFaces != null)
            {
                comparedFirPathList = new List<string>();
                foreach (Face face in comparedFaces)
                {
                    string firPath = GetFaceIdentifyFilePath(face.Guid);
                    comparedFirPathList.Add(firPath);
                    // A face present in both sets is removed from the probe list, and its map
                    // entry is replaced by the compared face. It is then only compared against,
                    // not identified itself.
                    if (firPathToFace.ContainsKey(firPath))
                    {
                        firPathList.Remove(firPath);
                        firPathToFace.Remove(firPath);
                    }

                    firPathToFace.Add(firPath, face);
                }

                // The map holds both probe and compared faces, so the callback can resolve either
                // path.
                sdkProvider.IdentifyFaces(firPathList.ToArray(), comparedFirPathList.ToArray(), callback);
            }
            else
            {
                // When there is no compared set, the SDK receives null for it.
                sdkProvider.IdentifyFaces(firPathList.ToArray(), null, callback);
            }
        }

        /// <summary>
        /// Builds the record path for a face guid under the local library, using the record file
        /// extension.
        /// </summary>
        private static string GetFaceIdentifyFilePath(string itemGuid)
        {
            return Ellemex.MediaLibrary.Extensions.GetFaceItemPath(Ellemex.Framework.MediaLibrary.MediaLibraries.LocalLibrary, itemGuid, FaceIdentifyExtension);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }
    }
}
