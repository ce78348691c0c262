/*
 * Sets the NullSkin and DefaultSkin members and lists the available skins, with Default first and
 * Null last. AvailableSkins refers to the same list object, so skins added after the assignment
 * still appear.
 */
using System.Collections.Generic;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins
{
    internal class ConcreteSkins : SkinBase
    {
        internal ConcreteSkins()
            : base()
        {

            NullSkin = new NullSkin();
            DefaultSkin = new DefaultSkin();

            var skins = new List< ISkinInfo >();
            AvailableSkins = skins;
            skins.Add(DefaultSkin);
            skins.Add(new DebugSkin());
            skins.Add(new HighContrastSkin());
            skins.Add(new HighContrastFakeSkin());
            skins.Add(new HighContrastFake2Skin());
            skins.Add(new Derived1Skin());
            skins.Add(NullSkin);
        }
    }
}
