/*
 * Lets an object report whether it acts as a null placeholder.
 */
namespace MITETOR.Utils.Client.NotificationCenter
{
    namespace Interfaces
    {
        public interface INullObject
        {
            bool IsNull();
        }
    }
}
