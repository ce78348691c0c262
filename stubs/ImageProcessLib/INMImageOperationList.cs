// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperationList: the operations applied to an image, with undo and redo.

namespace ImageProcessLib
{
    public interface INMImageOperationList
    {
        void AddOperation(INMImageOperation operation);
        int GetCanUndoCount();
        int GetCanRedoCount();
        void Undo(int count);
        void Redo(int count);
    }
}
