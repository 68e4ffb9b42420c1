// Stand-in for Plugin.MediaManager.Forms (not served by the registries here): a video view that
// keeps its source for the text screen, and the device volume. No video is played.
namespace MediaManager.Forms
{
    public class VideoView : Xamarin.Forms.View
    {
        public object Source { get; set; }
        public bool AutoPlay { get; set; }
        public bool ShowControls { get; set; }
    }
}

namespace MediaManager
{
    public class VolumeManager
    {
        public int CurrentVolume { get; set; }
    }

    public class MediaManagerImplementation
    {
        public VolumeManager Volume { get; } = new VolumeManager();
    }

    public static class CrossMediaManager
    {
        public static MediaManagerImplementation Current { get; } = new MediaManagerImplementation();
    }
}
