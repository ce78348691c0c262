namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    /// <summary>
    /// Represent a Face found on an image/video file 
    /// </summary>
    public interface IFace
    {
        /// <summary>
        /// The unique Identifier of the Face
        /// </summary>
        FaceId FaceId { get; }

        /// <summary>
        /// The unique Identifier of the file that the Face is contained in
        /// </summary>
        MediaObjectId SourceFile { get; set; }

        /// <summary>
        /// Gets or sets the Rectangle used to crop 
        /// </summary>
        Rectangle FaceRegionOnImage { get; set; }

        /// <summary>
        /// The unique Identifier of the Person that the Face is associated with
        /// </summary>
        PersonId AssociatedPerson { get; }
    }
}
