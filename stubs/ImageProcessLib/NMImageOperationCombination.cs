// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageOperationCombination: an operation made of several operations run in order. An operation
// leaves its input to its caller: it gives it back unchanged or a new image.
using System.Collections.Generic;
using System.Drawing;

namespace ImageProcessLib
{
    public class NMImageOperationCombination : NMImageOperation, INMImageOperationCombination
    {
        private readonly List<INMImageOperation> operations = new List<INMImageOperation>();

        public void AddOperation(INMImageOperation operation)
        {
            operations.Add(operation);
        }

        internal override Bitmap Apply(Bitmap image, int exifOrientation)
        {
            var current = image;
            foreach (NMImageOperation operation in operations)
            {
                var next = operation.Apply(current, exifOrientation);
                if (next != current && current != image)
                    current.Dispose();
                current = next;
            }
            return current;
        }
    }
}
