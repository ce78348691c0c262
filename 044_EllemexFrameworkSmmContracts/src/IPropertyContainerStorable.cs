/*
 * Lets an object write itself into and read itself back from an IPropertyContainer, identified by
 * a SharedObjectId and exposing a SimpleIpcMessage as ChangeMessageId.
 */
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("B0C4E3F2-DFBA-4205-AE03-A952166803AA")]
    public interface IPropertyContainerStorable
    {
        void ToPropertyContainer(IPropertyContainer container);
        void FromPropertyContainer(IPropertyContainer container);

        SharedObjectId Id { get; }
        SimpleIpcMessage ChangeMessageId { get; }
    }
}
