/*
 * Returns a pack URI to the audio icon for audio tracks and to the data icon for every other type,
 * except the lead-out, which gets null.
 */
using System;
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class TrackIconConverter : TrackConverter
	{
		protected override string ConvertInternal(Track track)
		{
			if (track.Type == TrackType.Lead_Out)
				return null;
			
			string ret = "pack://application:,,,/Burn.UI;Component/LayoutInfoIcons/";
			if (track.Type == TrackType.AudioMode)
				ret += "TrackAudio.png";
			else
				ret += "TrackData.png";
			
			return ret;
		}
	}
}
