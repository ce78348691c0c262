using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using ImageProcessLib;
using Ellemex.Framework.Toolkit;
using EvdaZa.Diagnostics;
using EvdaZa.Helper;
using EvdaZa.Extensions;
using Ellemex.License;

namespace EvdaZa
{
    /// <summary>
    /// Abstrakteine Bildmanipulationsmethode.
    /// </summary>
    [Serializable]
    public abstract class ImageEditOperation : IEquatable<ImageEditOperation>
    {
        #region Object Construction

        // Make sure that the static initializer does not cross assembly boundaries
        [DebuggerNonUserCode]
        static ImageEditOperation()
        {
            Diagnostics.Trace.SetMark(typeof(ImageEditOperation).FullName + " (.cctor)");

            // The three factories are shared by all operations and created once per AppDomain by
            // this static constructor.
            try
            {
                // If COM creation fails, Trace.Fail is raised and the factories stay null, so
                // later CreateOperation calls in derived types receive null factories. Any non-COM
                // exception still propagates as a TypeInitializationException.
                imageFactory = new ImageFactoryClass() as INMImageFactory;
                operationFactory = new ImageOperationFactoryClass();
                effectsFactory = new NMImageEffectsFactoryClass() as INMImageEffectFactory;
            }
            catch (Exception e)
            {
                // ignore library not available exceptions. This cannot happen
                // in real applications, but it can happen in unit test
                if (e.IsComException())
                    System.Diagnostics.Trace.Fail("Image processing components not avialable");
                else
                    throw;
            }
        }

        [DebuggerNonUserCode]
        protected ImageEditOperation()
        {
            Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Apply the operation to an image manager.
        /// </summary>
        /// <param name="image">The image to use</param>
        public virtual void Apply(ImageProcessLib.INMImageManager image)
        {
            // Apply only queues the operation on the image's operation list; nothing is rendered
            // here.
            if (image == null)
                throw new ArgumentNullException("image");

            var operation = CreateOperation(image);

            if (operation != null)
            {
                // The list is assumed to keep its own reference, so the local COM reference is
                // released right after adding. A null operation adds nothing.
                image.OperationList.AddOperation(operation);
                Marshal.ReleaseComObject(operation);
            }
        }

        /// <summary>
        /// Erstellt  die Vorschau des Images mit dieser Bildmanipulation
        /// </summary>
        /// <param name="image">Image für welches Vorschau erstellt werden soll</param>
        /// <returns></returns>
        public virtual Stream Preview(INMImageManager image)
        {
            // default(Size) is 0 x 0, which is passed to CalculateTargetSize as the frame size.
            return Preview(image, default(Size));
        }

        /// <summary>
        /// Preview with specified size
        /// </summary>
        /// <param name="image">Bild von welchem Preview erstellt werden soll</param>
        /// <param name="frameSize">gewünschte Vorschaugröße</param>
        /// <returns>Preview image (bmp)</returns>
        public virtual Stream Preview(INMImageManager image, Size frameSize)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            // The adapter wraps the MemoryStream for the COM preview call; DetachOriginal hands
            // the underlying stream out so disposing the adapter does not close it. The caller
            // owns the returned stream.
            using (var stream = new StreamAdapter(new MemoryStream()))
            {
                // A null operation is still passed to Preview, which then renders the image
                // without this edit.
                var operation = CreateOperation(image);
                // Preview(ipfBGRXIntel) is not supported by ImageManipulationLib
                image.Preview(operation, ImageProcess_ImageFormat.ImageProcess_ImageFormat_Bmp, image.CalculateTargetSize(frameSize), stream);

                if (operation != null)
                    Marshal.ReleaseComObject(operation);

                // The returned stream is rewound so that callers read the preview from its start.
                stream.OriginalStream.Position = 0L;
                return stream.DetachOriginal();
            }
        }

        /// <summary>
        /// Erzeugt einen Preview für ein gegebenes Bild direkt im Speicher
        /// </summary>
        /// <param name="image">Das Quellbild.</param>
        /// <param name="frameSize">Die gewünschte Größe des Preview. Der Preview ist
        /// so ausgelegt das er der Slide bzw. dem Selection-Rechteck des Objektes, welchem die Bildmanipulation hinzugefügt wird, entspricht. 
        /// Hier bei wird die Ausgabe der Bilder möglichst auf die zur Verfügung stehende Fläche des Selection-Rechtecks optimiert,
        /// das Bildverhältnis wird dabei nicht angepaßt.</param>
        /// <returns></returns>
        public virtual INMImageData PreviewDirect(INMImageManager image, Size frameSize)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            // Unlike Preview, this renders to raw BGRX pixel data in memory rather than encoding a
            // bitmap stream.
            var operation = CreateOperation(image);
            var data = image.PreviewDirect(operation, ImageProcess_PixelFormat.ipfBGRX, image.CalculateTargetSize(frameSize));

            // The operation is released only after PreviewDirect returned; if that call throws,
            // this release is skipped.
            if (operation != null)
                Marshal.ReleaseComObject(operation);

            return data;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// May return null; all callers treat null as "no operation" and skip adding or releasing
        /// it.
        /// </summary>
        protected abstract INMImageOperation CreateOperation(ImageProcessLib.INMImageManager image);
        #endregion

        #region Public Methods (Testing Only)

        /// <summary>
        /// Only for testing purposes
        /// </summary>
        public INMImageOperation GetNMImageOperation(ImageProcessLib.INMImageManager image)
        {
            // The caller receives an unreleased COM object and is responsible for releasing it.
            return CreateOperation(image);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Determines if the Operation has an influence on the zoom factor that
        /// is either needed to fill, or best fit the window or slide the image in
        /// </summary>
        [DebuggerNonUserCode]
        public virtual bool DoesAffectZoom
        {
            get { return false; }
        }

        /// <summary>
        /// Gibt an ob diese Bildmanipulation als Probeversion (trial) zählt.
        /// </summary>
        /// <remarks>
        /// Gibt z.Z. immer false zurück, sonst wird die Bildbearbeitung in der Laura.Add-Version disabled.
        /// </remarks>
        [DebuggerNonUserCode]
        public virtual bool IsTrial
        {
            get { return false; }
        }

        [DebuggerNonUserCode]
        public virtual bool UseBackground
        {
            get { return false; }
        }

        [DebuggerNonUserCode]
        public virtual WebLinkId WebLinkId
        {
            get { return WebLinkId.None; }
        }

        [DebuggerNonUserCode]
        public virtual string AppName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Abfrage-Flag ob ein dazugehöriger Thumbnail vorhanden ist.
        /// </summary>
        [DebuggerNonUserCode]
        public virtual bool HasThumbnail
        {
            get { return false; }
        }

        [DebuggerNonUserCode]
        public virtual ImageSource Thumbnail
        {
            get { return null; }
        }

        /// <summary>
        /// Abfrage-Flag ob eine dazugehöriger Name auf Benutzeroberfläche angezeigt werden kann
        /// </summary>
        [DebuggerNonUserCode]
        public virtual bool HasDisplayName
        {
            get { return true; }
        }
        #endregion

        #region protected Properties

        [DebuggerNonUserCode]
        protected static INMImageFactory ImageFactory
        {
            get { return imageFactory; }
        }

        /// <summary>
        /// Gets one shared instance of the NxMImageOperationFactory. 
        /// It makes stuff easier and should be thread safe according to the documentation.
        /// </summary>
        [DebuggerNonUserCode]
        public static INMImageOperationFactory OperationFactory
        {
            get { return operationFactory; }
        }

        [DebuggerNonUserCode]
        protected static INMImageEffectFactory EffectsFactory
        {
            get { return effectsFactory; }
        }
        #endregion

        #region Object Overrides

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // The hash depends only on the runtime type, matching the default Equals; subclasses
            // that refine Equals can keep this hash since equal objects still share a type.
            return GetType().GetHashCode();
        }

        [DebuggerNonUserCode]
        public override bool Equals(object obj)
        {
            return Equals(obj as ImageEditOperation);
        }
        #endregion

        #region IEquatable<ImageEditOperation> Members

        /// <summary>
        /// Determines whethre this operation is equal to another one.
        /// </summary>
        /// <remarks>
        /// By default operations are equal when they have the same basic type.
        /// Derived operation can override this function to be more specific
        /// when they depend on other data as well.
        /// </remarks>
        [DebuggerNonUserCode]
        public virtual bool Equals(ImageEditOperation other)
        {
            // Equality requires the exact same runtime type, so a subclass instance never equals
            // its base type.
            if (other == null)
                return false;

            return GetType() == other.GetType();
        }
        #endregion

        #region Private Fields

        private static INMImageFactory imageFactory;
        private static ImageOperationFactoryClass operationFactory;
        private static INMImageEffectFactory effectsFactory;
        #endregion
    }
}
