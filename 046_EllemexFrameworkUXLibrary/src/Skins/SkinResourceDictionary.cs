/*
 * Resource dictionaries that carry a readable name for logging. Each instance takes a sequence
 * number from a static counter that starts at 1100 and records the managed id of the thread that
 * created it. SkinResourceDictionary adds the owning ISkinPart as AddOn, which skin parts use to
 * find their own dictionaries among the merged ones.
 */
using System.Windows;
using System.Threading;
using System.Globalization;

namespace Ellemex.Framework.UXLibrary.Skins {

    public class NamedResourceDictionary : ResourceDictionary {
        static int s_objectId = 1100;

        string name = null;
        public NamedResourceDictionary(string name) {
            ObjectId = s_objectId++;
            this.name = name;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
        }
        public NamedResourceDictionary()
            : this("noname") {
        }

        public override string ToString() {
            return Helper.ResourcesHelper.ToLogString(this);
        }

        public virtual string Name {
            get {
                var name = string.IsNullOrEmpty(this.name) || this.name == "noname"
                                  ? this.Source != null && this.Source.IsAbsoluteUri
                                        ? this.Source.Segments[this.Source.Segments.Length - 1]
                                        : this.Source != null
                                              ? this.Source.ToString()
                                              : this.name
                                  : this.name;
                name += ":" + ObjectId.ToString(CultureInfo.InvariantCulture);
                name = name + " tid:" + ThreadId.ToString(CultureInfo.InvariantCulture) + '.';
                return name;
            }
        }


        protected int ObjectId { get; set; }
        protected int ThreadId { get; set; }
    }

    internal abstract class SkinResourceDictionary : NamedResourceDictionary {
        public ISkinPart AddOn { get; protected set; }

        /// <summary>
        /// AddOn must be set before ToString or Name is used, since both call ToString on it.
        /// </summary>
        public override string ToString() {
            return "RD of: " + AddOn.ToString();
        }

        public override string Name {
            get {
                return "RD of: " + AddOn.ToString() + ":" + ObjectId.ToString(CultureInfo.InvariantCulture)
                     + " tid:" + ThreadId.ToString(CultureInfo.InvariantCulture) + '.';
            }
        }
    }

    /// <summary>
    /// Sets AddOn; the skin part building the dictionary passes itself.
    /// </summary>
    internal class SystemColorSkinResourceDictionary : SkinResourceDictionary {
        public SystemColorSkinResourceDictionary(ISkinPart addOn) {
            AddOn = addOn;
        }
    }
}
