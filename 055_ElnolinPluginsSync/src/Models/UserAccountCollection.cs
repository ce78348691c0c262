/*
 * Names a list of UserAccount objects, with all of its behavior coming from List<UserAccount>.
 */
using System.Collections.Generic;

namespace Elnolin.Plugins.Sync.Models
{
    public class UserAccountCollection : List<UserAccount>
    {
    }
}
