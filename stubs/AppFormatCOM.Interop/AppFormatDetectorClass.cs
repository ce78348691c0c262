// Stand-in for the native disc format detector's COM interop (AppFormatCOM.Interop), which the first commit lacks.
// AppFormatDetectorClass: detects the copy protection of a video DVD. The plain detector reads only the folder it
// is given: a DVD whose video objects (VIDEO_TS\*.VOB, in the folder or in its VIDEO_TS folder) have scrambled
// packets in their first packs carries CSS; anything else carries no protection it can see.
using System;
using System.IO;
using System.Linq;

namespace AppFormatCOM.Interop
{
    public class AppFormatDetectorClass
    {
        private const int PackSize = 2048;
        private const int PacksRead = 64;

        public AppFormat Detect(string path)
        {
            var mask = ProtectionTypes.ReCode_NoProtection;
            foreach (string vob in VideoObjects(path))
            {
                if (IsScrambled(vob))
                {
                    mask |= ProtectionTypes.ReCode_CSS;
                    break;
                }
            }
            return new DetectedFormat(mask);
        }

        private static string[] VideoObjects(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return new string[0];
            }
            var folders = new[] { path }.Concat(Directory.GetDirectories(path).Where(d => string.Equals(Path.GetFileName(d), "VIDEO_TS", StringComparison.OrdinalIgnoreCase)));
            return folders.SelectMany(f => Directory.GetFiles(f).Where(v => v.EndsWith(".VOB", StringComparison.OrdinalIgnoreCase))).ToArray();
        }

        /// <summary>
        /// Whether a PES packet of the first packs (MPEG-2 program stream, one packet after each pack
        /// header) has its scrambling control bits set.
        /// </summary>
        private static bool IsScrambled(string vob)
        {
            var pack = new byte[PackSize];
            using (var stream = File.OpenRead(vob))
            {
                for (int i = 0; i < PacksRead && stream.Read(pack, 0, PackSize) == PackSize; i++)
                {
                    if (pack[0] != 0 || pack[1] != 0 || pack[2] != 1 || pack[3] != 0xBA || (pack[4] & 0xC0) != 0x40)
                    {
                        continue;
                    }
                    int pes = 14 + (pack[13] & 0x07);
                    if (pes + 7 > PackSize || pack[pes] != 0 || pack[pes + 1] != 0 || pack[pes + 2] != 1)
                    {
                        continue;
                    }
                    int streamId = pack[pes + 3];
                    bool payload = streamId == 0xBD || (streamId >= 0xC0 && streamId <= 0xEF);
                    if (payload && (pack[pes + 6] & 0xC0) == 0x80 && (pack[pes + 6] & 0x30) != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
