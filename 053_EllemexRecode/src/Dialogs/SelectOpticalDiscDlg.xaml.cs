/*
 * Lists each drive of type CDRom as a task whose caption and result are the drive's root name, for
 * example "E:\". The description is the volume label or a no-disc text, and the image comes from
 * ExtractIcon.GetIcon for that drive. The result stays an empty string when no drive is chosen.
 */
using System;
using System.IO;
using System.Drawing;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.Dialogs
{
    public class SelectOpticalDiscDlg : CustomTaskListDlg<string>
    {
        public SelectOpticalDiscDlg(MediaSourceType mediaType = MediaSourceType.DVD)
            : base("")
        {
            txtHeader.Text = StringLoader.LoadString("idsImportDVDTooltip");
            base.Title = StringLoader.LoadString("idsImportDVD");

            // switch both caption for DVD/BD
            switch (mediaType)
            {
                // BD, BDPlaylist and AVCHD switch to the BD texts; every other type keeps the DVD
                // texts set above.
                case MediaSourceType.BD:
                case MediaSourceType.BDPlaylist:
                case MediaSourceType.AVCHD:
                    txtHeader.Text = StringLoader.LoadString("idsImportBDTooltip");
                    base.Title = StringLoader.LoadString("idsImportBD");
                    break;
            }

            DriveInfo[] allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo oneDriveInfo in allDrives)
            {
                if (oneDriveInfo.DriveType == DriveType.CDRom)
                {
                    string strVolumeLabel = string.Empty;
                    // IsReady and VolumeLabel can throw on drive access errors; the exception is
                    // dropped and the label stays empty, so the drive is still listed.
                    try
                    {
                        if (oneDriveInfo.IsReady)
                        {
                            strVolumeLabel = oneDriveInfo.VolumeLabel;
                        }
                        else
                        {
                            strVolumeLabel = StringLoader.LoadString("idsNoDiscInDrive");
                        }
                    }
                    catch (Exception) { }

                    Icon icon = ExtractIcon.GetIcon(oneDriveInfo.Name);
                    AddTask(oneDriveInfo.Name, strVolumeLabel,
                        oneDriveInfo.Name, icon.ToBitmap().BitmapToBitmapImage());
                }
            }
        }
    }
}
